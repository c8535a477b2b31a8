/*
 * Main menu handlers that open the rate window, play a video banner, and reset the player's stats.
 */
using UnityEngine;


public class MainMenuWindow : MyWindow
{
    public void handler_showRateWindow() {
        UIController.Instance.ShowRateWindow();
    }

    public void handler_videoButtonShown() {
        FyberPluginScript.Instance.ShowVideoBanner();
    }

    public void handler_reset() {
        // Balance returns to 1000 and the stats to zero. DeleteAll also drops the saved "lang"
        // key, so UIController.GetLangName falls back to the system language.
        GameScript.CurrentBalance = 1000;
        GameScript.TotalGames = 0;
        GameScript.TotalGamesWin = 0;
        GameScript.TotalMoneyWin = 0;
        GameScript.MaxMoneyWin = 0;
        PlayerPrefs.DeleteAll();
    }

}
