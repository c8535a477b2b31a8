/*
 * Collects achievement and leaderboard identifier constants and groups the achievements into two
 * ordered arrays, one for win counts and one for coin totals.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class MainGoogleRate
{
    public const string achievement_win_ones = "ACHIEVEMENT_ID_WIN_ONES";
    public const string achievement_win_3_times = "ACHIEVEMENT_ID_WIN_3_TIMES";
    public const string achievement_win_5_times = "ACHIEVEMENT_ID_WIN_5_TIMES";
    public const string achievement_win_10_times = "ACHIEVEMENT_ID_WIN_10_TIMES";
    public const string achievement_win_50_times = "ACHIEVEMENT_ID_WIN_50_TIMES";
    public const string achievement_win_100_times = "ACHIEVEMENT_ID_WIN_100_TIMES";

    public const string achievement_win_100_coins = "ACHIEVEMENT_ID_WIN_100_COINS";
    public const string achievement_win_500_coins = "ACHIEVEMENT_ID_WIN_500_COINS";
    public const string achievement_win_1000_coins = "ACHIEVEMENT_ID_WIN_1000_COINS";
    public const string achievement_win_2500_coins = "ACHIEVEMENT_ID_WIN_2500_COINS";
    public const string achievement_win_5000_coins = "ACHIEVEMENT_ID_WIN_5000_COINS";

    public const string leaderboard_rating = "LEADERBOARD_ID_RATING";
    /// <summary>
    /// Same order as the constants above, from achievement_win_ones to achievement_win_100_times;
    /// neither the field nor its elements are read-only.
    /// </summary>
    public static string[] GAME_WIN_SEQUENCE = new string[] {
       achievement_win_ones,
       achievement_win_3_times,
       achievement_win_5_times,
       achievement_win_10_times,
       achievement_win_50_times,
       achievement_win_100_times,

    };
    /// <summary>
    /// Holds the five coin achievements from achievement_win_100_coins to
    /// achievement_win_5000_coins; leaderboard_rating is in neither array.
    /// </summary>
    public static string[] GAME_COINST_WIN_SEQUENCE = new string[] {
       achievement_win_100_coins,
       achievement_win_500_coins,
       achievement_win_1000_coins,
       achievement_win_2500_coins,
       achievement_win_5000_coins,
    };
};
