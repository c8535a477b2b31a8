// Stand-in for the sign-in, leaderboard and achievements service (Social, UnityEngine.SocialPlatforms).
// The local user signs in at once; scores and achievement progress are recorded in memory, and
// the leaderboard and achievements "UI" print what is recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active has no public setter, unlike Social.Active in Unity, which can be set to another
        /// platform.
        /// </summary>
        public static LocalPlatform Active { get; private set; } = new LocalPlatform();

        public static LocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
    }

    public class LocalUser
    {
        public bool authenticated { get; private set; }

        /// <summary>
        /// Sign-in never fails, and the callback runs before Authenticate returns.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public class LocalPlatform
    {
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public LocalUser localUser { get; } = new LocalUser();

        /// <summary>
        /// Keeps the highest score per board.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            }
            callback?.Invoke(localUser.authenticated);
        }

        /// <summary>
        /// Keeps the highest progress per achievement; 100 completes it.
        /// </summary>
        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                if (!achievements.TryGetValue(id, out Achievement achievement))
                {
                    achievements[id] = achievement = new Achievement { id = id };
                }
                achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
            }
            callback?.Invoke(localUser.authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievements.Values.Select(a => new Achievement { id = a.id, percentCompleted = a.percentCompleted }).ToArray());
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboard:" + string.Concat(scores.Select(p => " " + p.Key + "=" + p.Value)));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements:" + string.Concat(achievements.Values.Select(a => " " + a.id + "=" + a.percentCompleted + (a.completed ? "(completed)" : ""))));
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }

            public bool completed
            {
                get { return percentCompleted >= 100; }
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// Only so that the scripts' using line compiles.
    /// </summary>
    public class GameCenterPlatform
    {
    }
}
