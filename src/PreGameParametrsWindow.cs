/*
 * Pre-game setup screen. OnEnable shows the balance and mirrors GameScript's difficulty, game type
 * and card count into three toggle groups, with button ids one, two and three. The click handlers
 * write choices back to GameScript, each clamped to 1–3. handler_playGame takes the bet from the
 * balance, counts the game, saves, sends a startGame analytics event and opens the game window,
 * where the bank counts this bet together with the enemies'. The balance label follows
 * GameScript.BalanceUpdated while the screen is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class PreGameParametrsWindow : MyWindow
{
    public Text CurentBalance;

    public ToggleGroup Сomplicacy;
    public ToggleGroup GameTypeGroup;
    public ToggleGroup CardAmount;

    private void OnEnable()
    {
        // Unsubscribed in OnDisable, so showing the screen again adds no second handler.
        GameScript.BalanceUpdated += OnBalanceUpdated;

        CurentBalance.text = (string)GameLanguage.GetText("pregame_balance") + ": " + GameScript.CurrentBalance.ToString();
        // Runs on every enable, so the selection always reflects the current GameScript values.
        switch (GameScript.Complicacy)
        {
            case GameComplicacy.Simple:
                Сomplicacy.SelectButton("one");
                break;
            case GameComplicacy.Middle:
                Сomplicacy.SelectButton("two");
                break;
            case GameComplicacy.Hard:
                Сomplicacy.SelectButton("three");
                break;
        }

        switch (GameScript.GameType)
        {
            case GameType.Simple:
                GameTypeGroup.SelectButton("one");
                break;
            case GameType.Short:
                GameTypeGroup.SelectButton("two");
                break;
            case GameType.TheeVSThree:
                GameTypeGroup.SelectButton("three");
                break;
        }

        switch (GameScript.CardsAmount)
        {
            case 1:
                CardAmount.SelectButton("one");
                break;
            case 2:
                CardAmount.SelectButton("two");
                break;
            case 3:
                CardAmount.SelectButton("three");
                break;
        }
    }

    private void OnDisable()
    {
        GameScript.BalanceUpdated -= OnBalanceUpdated;
    }


    private void OnBalanceUpdated()
    {
        CurentBalance.text = (string)GameLanguage.GetText("pregame_balance") + ": " + GameScript.CurrentBalance.ToString();
    }


    public void handler_playGame()
    {
        // A balance equal to the bet is enough: balance 100 with bet 100 plays and leaves 0.
        if (GameScript.CurrentBalance < GameScript.Bet)
        {
            StandartMessageScreen.Create(MessageType.NoMoneyError, this.transform, string.Empty, null);
        }
        else
        {
            // The bet leaves the balance here, before the game window opens.
            GameScript.CurrentBalance -= GameScript.Bet;
            GameScript.TotalGames ++ ;
            GameScript.SavePlayer();

            Analytics.CustomEvent("startGame", new Dictionary<string, object>
            {
                { "gameType", GameScript.GameType },
                { "bet", GameScript.Bet },
                { "playersAmount", GameScript.PlayersAmount },
                { "cardsAmount", GameScript.CardsAmount },
                { "balance", GameScript.CurrentBalance },
            });

            // The single-argument GoToScreen hides this window instead of closing it.
            UIController.Instance.GoToScreen(WindowTag.Game);
        }
    }

    public void handler_complicacyClicked(int val)
    {
        // The clamped number is cast straight to the enum, so the buttons must pass the enum's
        // underlying values.
        int newVal = Mathf.Clamp(val, 1, 3);
        GameScript.Complicacy = (GameComplicacy)newVal;
    }

    public void handler_gameTypeClicked(int val)
    {
        int newVal = Mathf.Clamp(val, 1, 3);
        GameScript.GameType = (GameType)newVal;
    }



    public void handler_cardAmountSelected(int cardAmount)
    {
        GameScript.CardsAmount = Mathf.Clamp(cardAmount, 1, 3);
    }

    public void handler_rivalButtonClicked()
    {
        // The rival button only shows a network-game message.
        StandartMessageScreen.Create(MessageType.NetworkGame, 
            this.transform, string.Empty, null);
    }

    public void handler_freeCoinsClick() {
        FyberPluginScript.Instance.ShowOfferWall();
    }
}
