/*
 * Holds game settings and player statistics as static fields shared across the app. It also saves
 * and restores the balance and four counters in PlayerPrefs under fixed keys. LoadPlayer must run
 * before saved values are read. SavePlayer writes all five keys together.
 */
using UnityEngine;

public class GameScript
{
    public static RivalType RivalType;

    public static GameComplicacy Complicacy = GameComplicacy.Hard;

    public static GameType GameType = GameType.Simple;

    public static int CardsAmount = 1;
    public static int PlayersAmount = 3;
    public static int Bet = 100;
    static int curentBalance = 1000;
    public static string GetLangName()
    {
        return "RU";
    }

    /// <summary>
    /// Clamps negatives to 0, so setting -50 stores 0. It then raises BalanceUpdated on every set,
    /// even when the value did not change.
    /// </summary>
    public static int CurrentBalance
    {
        set
        {
            curentBalance = value;

            if (curentBalance < 0)
            {
                curentBalance = 0;
            }
            if (BalanceUpdated != null)
                BalanceUpdated();
        }
        get
        {
            return curentBalance;
        }
    }

    

    public static int TotalGames = 0;
    public static int TotalGamesWin = 0;
    public static int TotalMoneyWin = 0;
    public static int MaxMoneyWin = 0;

    /// <summary>
    /// Raised by the CurrentBalance setter, including the sets made inside LoadPlayer.
    /// </summary>
    public static System.Action BalanceUpdated;

    public static void LoadPlayer()
    {
        if (PlayerPrefs.HasKey("Balance"))
        {
            CurrentBalance = PlayerPrefs.GetInt("Balance");
        }
        else
        {
            // With no saved balance it starts at 1000 and writes that at once. A counter whose key
            // is missing keeps its current value.
            CurrentBalance = 1000;
            PlayerPrefs.SetInt("Balance", CurrentBalance);
        }

        if (PlayerPrefs.HasKey("TotalGames"))
        {
            TotalGames = PlayerPrefs.GetInt("TotalGames");
        }

        if (PlayerPrefs.HasKey("TotalGamesWin"))
        {
            TotalGamesWin = PlayerPrefs.GetInt("TotalGamesWin");
        }

        if (PlayerPrefs.HasKey("TotalMoneyWin"))
        {
            TotalMoneyWin = PlayerPrefs.GetInt("TotalMoneyWin");
        }

        if (PlayerPrefs.HasKey("MaxMoneyWin"))
        {
            MaxMoneyWin = PlayerPrefs.GetInt("MaxMoneyWin");
        }
    }

    public static void SavePlayer()
    {
        PlayerPrefs.SetInt("Balance", CurrentBalance);
        PlayerPrefs.SetInt("TotalGames", TotalGames);
        PlayerPrefs.SetInt("TotalGamesWin", TotalGamesWin);
        PlayerPrefs.SetInt("TotalMoneyWin", TotalMoneyWin);
        PlayerPrefs.SetInt("MaxMoneyWin", MaxMoneyWin);
    }
}
