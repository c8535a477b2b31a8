/*
 * Connects to the platform social service: Start authenticates the local user and, on success,
 * loads achievements into Achievements. The rest shows the leaderboard and achievement screens and
 * reports scores and achievement progress, logging each step.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class RateScript : MonoBehaviour
{
    private const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
    [HideInInspector]
    public bool InitializedAndConnected;
    public IAchievement[] Achievements;

    // Use this for initialization
    void Start()
    {
        Social.localUser.Authenticate(success =>
        {
            // The flag is set only from this callback, so it stays false until authentication
            // answers.
            InitializedAndConnected = success;
            if (success)
            {
                Social.LoadAchievements(AchivementCallBack);
            }
        });
    }

    public bool IsAchievementCompleted(string achievementId)
    {
        // The result is false until the achievements have loaded, and also for an unknown id.
        if (Achievements == null)
        {
            return false;
        }
        IAchievement targetAchivement = null;
        foreach (IAchievement item in Achievements)
        {
            if (item.id == achievementId)
            {
                targetAchivement = item;
                break;
            }
        }
        if (targetAchivement != null)
        {
            return targetAchivement.completed;
        }
        return false;
    }

    void AchivementCallBack(IAchievement[] achievements)
    {
        Achievements = achievements;
    }

    public void ShowRateWindow()
    {
        // show leaderboard UI
        Log("ShowRateWindow " + InitializedAndConnected);
        // Without a successful authentication the leaderboard request is only logged.
        if (InitializedAndConnected)
            Social.Active.ShowLeaderboardUI();
    }

    public void ShowAchievementWinfow()
    {
        Social.Active.ShowAchievementsUI();
    }

    public void RegisterScore(int value)
    {
        Log("try to register score value: " + value);
        // This checks the user's live authentication state rather than InitializedAndConnected.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(value, LEADERBOARD_ID, rateScoreCallBack);
        }
    }

    public void RegistarAchivement(string achivement, int value)
    {
        Log("Register Achivement " + achivement + " value: " + value);
        // Progress is reported without an authentication check, and its result only reaches the
        // console.
        Social.Active.ReportProgress(achivement, value, achivementCallback);
    }

    void achivementCallback(bool val)
    {
        Debug.Log("achivementCallback " + val);
    }

    void rateScoreCallBack(bool result)
    {
        Log("score registred " + result);
    }

    private void Log(string messge)
    {
        Debug.Log("RateScript: " + messge);
    }
}
