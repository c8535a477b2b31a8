using System.Globalization;
using System.IO;
using System.Linq;
using FyberPlugin;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the program, run from the start through the scene, as a person taps it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The UI culture is switched to French only around Play.Start and restored in finally, so a
    /// failing start does not leave later tests running in French; with lang: null the game is
    /// expected to pick FR from that culture.
    /// </summary>
    [Fact]
    public void StartLoadsTheMachinesLanguageTheBalanceAndTheServices()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        try
        {
            Play.Start(lang: null);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        Assert.Equal("FR", GameLanguage.CurrentLang);
        Assert.Equal(WindowTag.MainMenu, Play.Top());
        Assert.Equal("Nouvelle partie", Device.Find("NewGame").GetComponentInChildren<Text>().text);
        Assert.Equal(1000, GameScript.CurrentBalance);
        Assert.NotNull(BannerAd.Shown);
        // The virtual-currency reply, the store and the rating services are checked only after one
        // frame has run.
        Host.Frame();
        Assert.Contains("VirtualCurrencySuccess", Play.Log());
        Assert.True(MyStoreClass.Instance.IsInitialized());
        Assert.True(Play.Find<RateScript>().InitializedAndConnected);
        Assert.NotNull(Play.Find<RateScript>().Achievements);
    }

    [Fact]
    public void MainMenuOpensEachScreenShowsTheLeaderboardAndVideoAndResets()
    {
        Play.Start();
        // Each main menu button must open its window, and Back must return to the menu before the
        // next button is tried.
        foreach (var (button, tag) in new[] { ("NewGame", WindowTag.PreGameSetting), ("Settings", WindowTag.Setting), ("Rules", WindowTag.Rules), ("Rate", WindowTag.Rate), ("Shop", WindowTag.Shop) })
        {
            Play.Click(button);
            Assert.Equal(tag, Play.Top());
            Play.Click("Back");
            Assert.Equal(WindowTag.MainMenu, Play.Top());
        }
        Play.Log();
        Play.Click("Leaderboard");
        Play.Click("Video");
        string log = Play.Log();
        Assert.Contains("Leaderboard:", log);
        Assert.Contains("REWARDED_VIDEO closed", log);

        // Non-default values are saved first so that Reset has something to clear: afterwards the
        // balance is 1000, both statistics are 0, and even the saved language key is gone.
        GameScript.CurrentBalance = 40;
        GameScript.TotalGames = 5;
        GameScript.MaxMoneyWin = 300;
        GameScript.SavePlayer();
        Play.Click("Reset");
        Assert.Equal(1000, GameScript.CurrentBalance);
        Assert.Equal(0, GameScript.TotalGames + GameScript.MaxMoneyWin);
        Assert.False(PlayerPrefs.HasKey("Balance") || PlayerPrefs.HasKey("lang"));
    }

    [Fact]
    public void PreGameShowsTheStoredSettingsAndChangesThem()
    {
        Play.Start();
        // Middle complicacy is set before the window opens, so the window must show that stored
        // choice as Medium, along with Simple and OneCard.
        GameScript.Complicacy = GameComplicacy.Middle;
        Play.Click("NewGame");
        Assert.True(Play.Selected("Medium") && Play.Selected("Simple") && Play.Selected("OneCard"));
        Assert.False(Play.Selected("Hard"));

        Play.Click("Easy");
        Play.Click("Short");
        Play.Click("ThreeCards");
        // One BetUp tap takes the bet from 100 to 125, and one PlayersUp tap gives 4 players, as
        // the asserts below read.
        Play.Click("BetUp");
        Play.Click("PlayersUp");
        Assert.Equal(GameComplicacy.Simple, GameScript.Complicacy);
        Assert.Equal(GameType.Short, GameScript.GameType);
        Assert.Equal(3, GameScript.CardsAmount);
        Assert.Equal(125, GameScript.Bet);
        Assert.Equal(4, GameScript.PlayersAmount);
        Assert.True(Play.Selected("Easy"));
        Assert.False(Play.Selected("Medium"));
        BetView bet = Play.Find<BetView>();
        // The bet is shown one digit per field, so 125 reads as 1, 2 and 5 joined.
        Assert.Equal("125", bet.TextField1.text + bet.TextField2.text + bet.TextField3.text);
        Assert.Equal("4", Play.Find<PlayersAmountView>().TextField.text);

        // The balance label follows a change made outside the window without another click.
        GameScript.CurrentBalance = 700;
        Assert.Equal("Balance: 700", Play.Find<PreGameParametrsWindow>().CurentBalance.text);
    }

    [Fact]
    public void PlayTakesTheBetOrShowsTheNoMoneyMessage()
    {
        Play.Start();
        // 99 is one short of the bet of 100, so Play must refuse, stay on the settings window and
        // show the no-money message with the balance.
        GameScript.CurrentBalance = 99;
        Play.Click("NewGame");
        Play.Click("Play");
        Assert.Equal(WindowTag.PreGameSetting, Play.Top());
        Assert.Equal(Play.Text(GameLange.message_no_money_title), Play.Message().TitleText.text);
        Assert.Equal("Balance: 99", Play.Message().MoneyChangedText.text);
        Play.Click("Close");

        // With 1000 the bet is taken at once: 900 remains and one game is counted, both in memory
        // and in PlayerPrefs.
        GameScript.CurrentBalance = 1000;
        Play.Click("Play");
        Assert.Equal(WindowTag.Game, Play.Top());
        Assert.Equal(900, GameScript.CurrentBalance);
        Assert.Equal(1, GameScript.TotalGames);
        Assert.Equal(900, PlayerPrefs.GetInt("Balance"));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalGames"));
    }

    [Fact]
    public void ARoundDealsTheDeckAndDrawsKegsAtThePace()
    {
        Play.Start();
        GameScript.Complicacy = GameComplicacy.Middle;
        // Eight players with three cards each means the player plus 7 opponents and 24 dealt cards
        // whose ids must all differ; the bank is 8 × 100 = 800.
        GameWindow game = Play.Game(GameType.Simple, players: 8, cards: 3);
        Enemy[] opponents = Play.Opponents(game);
        Assert.Equal(7, opponents.Length);
        var dealt = Play.Cards(game).Select(c => c.CardModel).Concat(opponents.SelectMany(e => e.cards));
        Assert.Equal(24, dealt.Select(c => c.CardId).Distinct().Count());
        Assert.Equal("Bank: 800", game.BankAmount.text);

        // No keg is out after 3.9 seconds, and after 28.9 seconds in all exactly seven are, which
        // fixes the pace of the draw.
        Host.Run(3.9f);
        Assert.Empty(game.ShownKegs);
        Host.Run(25);
        Assert.Equal(7, game.ShownKegs.Count);
        Assert.Equal(7, game.ShownKegs.Distinct().Count(n => n >= 1 && n <= 90));
        // The newest keg shows in KegText and the earlier ones fill Lastcard1 onward, newest
        // first: with seven kegs, index 5 is in Lastcard1 and index 1 in Lastcard5.
        Assert.Equal(game.ShownKegs[6].ToString(), game.KegText.text);
        Assert.Equal(game.ShownKegs[5].ToString(), game.Lastcard1.text);
        Assert.Equal(game.ShownKegs[1].ToString(), game.Lastcard5.text);
        Assert.Equal("Turn 7", game.TurnAmountText.text);
        Assert.Equal("Balance:  900", game.TotalBalanceText.text);

        // An opponent one number from closing blinks and moves to the front.
        PlayerRenderer last = game.PlayersList.Cast<Transform>().Last().GetComponent<PlayerRenderer>();
        // All numbers of the opponent's second card except one not yet drawn are put out, leaving
        // that opponent one number short.
        int[] numbers = Play.Numbers(last.Enemy.cards[1]);
        int missing = numbers.First(n => !game.ShownKegs.Contains(n));
        Play.Draw(game, numbers.Where(n => n != missing).ToArray());
        Play.NextKeg(game);
        Assert.Same(last.transform, game.PlayersList.Cast<Transform>().First());
        Assert.Equal("minicard_selected", last.CardTwo.sprite.name);
        // The icon colour is read before and after 0.32 seconds; a different red channel shows
        // that the blink is running.
        Color32 before = last.Icon.color;
        Host.Run(0.32f);
        Assert.NotEqual(before.r, ((Color32)last.Icon.color).r);

        // The window shown again deals a new round.
        UIController.Instance.GoToScreen(WindowTag.Game);
        Play.NextKeg(game);
        Assert.Single(game.ShownKegs);
        Assert.Equal("Turn 1", game.TurnAmountText.text);
        Assert.Equal(3, Play.Cards(game).Length);
        Assert.Equal(7, Play.Opponents(game).Length);
    }

    [Fact]
    public void TappingMarksAndUnmarksAndLightsACompleteLineOrCard()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.Short);
        CardRenderer card = Play.Cards(game)[0];
        int[] line = Play.Line(card.CardModel, 2);
        Play.Mark(card, line);
        Assert.True(card.LineTwo.gameObject.activeSelf);
        Assert.False(card.LineOne.gameObject.activeSelf || card.CompleteLines.gameObject.activeSelf);
        // Tapping a marked number again must clear its mark.
        Play.Mark(card, line[0]);
        Assert.False(card.cells.First(c => c.Cell.Num == line[0]).Cell.IsSelected);

        // A second start, now with the full-card game: the card mark lights only with the last
        // number, not while one is still unmarked.
        Play.Start();
        game = Play.Game(GameType.Simple);
        card = Play.Cards(game)[0];
        Play.Mark(card, Play.Numbers(card.CardModel).Skip(1).ToArray());
        Assert.False(card.CompleteLines.gameObject.activeSelf);
        Play.Mark(card, Play.Numbers(card.CardModel)[0]);
        Assert.True(card.CompleteLines.gameObject.activeSelf);
    }

    [Fact]
    public void AWrongCallCostsABetAndARightOneWinsTheBank()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.Short);
        CardRenderer card = Play.Cards(game)[0];
        int[] line1 = Play.Line(card.CardModel, 1);
        int[] line2 = Play.Line(card.CardModel, 2);
        Play.Draw(game, line2[0]);
        Play.Mark(card, line2);
        Play.Click("Line2");
        Assert.Equal(800, GameScript.CurrentBalance);
        Assert.Equal(400, game.CurrentBank);
        Assert.True(GameWindow.IsPaused);
        Assert.Equal(Play.Text(GameLange.message_wrongdeclare), Play.Message().TitleText.text);
        Play.Click("Close");
        Assert.False(GameWindow.IsPaused);
        Assert.False(card.LineTwo.gameObject.activeSelf);
        // Closing the message unpauses the game and leaves only the drawn number, line2[0],
        // marked.
        Assert.Equal(new[] { line2[0] }, card.cells.Where(c => c.Cell.IsSelected).Select(c => c.Cell.Num));

        Play.Draw(game, line1);
        Play.Mark(card, line1);
        Play.Click("Line1");
        Assert.Equal(1200, GameScript.CurrentBalance);
        Assert.Equal(1, GameScript.TotalGamesWin);
        Assert.Equal(400, GameScript.MaxMoneyWin);
        Assert.Equal("+ 400", Play.Message().MoneyChangedText.text);
        Assert.Equal(1200, PlayerPrefs.GetInt("Balance"));
        Play.Click("Close");
        Assert.Equal(WindowTag.PreGameSetting, Play.Top());
    }

    [Fact]
    public void AWinRecordsTheScoreAndMovesAlongTheAchievements()
    {
        Play.Start();
        WinALine();
        Assert.Contains("finishGame isWin=True bank=300", Play.Log());
        Play.Click("Back");
        Play.Click("Rate");
        Play.Click("Leaderboard");
        Play.Click("Achievements");
        string log = Play.Log();
        Assert.Contains("LEADERBOARD_ID_PLACEHOLDER=300", log);
        // The trailing space keeps ACHIEVEMENT_ID_WIN_ONES=1 from matching a longer count such as
        // 10.
        Assert.Contains("ACHIEVEMENT_ID_WIN_ONES=1 ", log);
        // The 300 won is at least 100, so that achievement shows as completed.
        Assert.Contains("ACHIEVEMENT_ID_WIN_100_COINS=300(completed)", log);

        // The next start loads the completed achievement, and the coins go to the next one.
        Play.Start(sameAccount: true);
        WinALine();
        Play.Click("Back");
        Play.Click("Rate");
        Play.Click("Achievements");
        Assert.Contains("ACHIEVEMENT_ID_WIN_500_COINS=300", Play.Log());
    }

    static void WinALine()
    {
        GameWindow game = Play.Game(GameType.Short);
        CardRenderer card = Play.Cards(game)[0];
        Play.CloseLine(game, card, 1);
        Play.Click("Line1");
        Play.Click("Close");
    }

    [Fact]
    public void AnOpponentsLineEndsTheGameWithTheLossPopup()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.Short);
        Enemy winner = Play.Opponents(game)[1];
        CardModel card = winner.cards[0];
        // A whole line of opponent 1's first card is drawn, and the next keg ends the game in that
        // opponent's favour.
        Play.Draw(game, Play.Line(card, 1));
        Play.NextKeg(game);
        Assert.True(game.LooseGameObject.gameObject.activeSelf);
        var shown = game.LooseGameObject.EnemyesPanel.Cast<Transform>().Single().GetComponent<LooseWindowPlayerRenderer>();
        Assert.Equal(winner.GetPlayerName(), shown.PlayerName.text);
        var lit = shown.cells.Where(c => ((Color32)c.GetComponent<Image>().color).r == 200).Select(c => c.Cell.Num);
        Assert.Equal(Play.Line(card, 1), lit);

        Play.Click("Close");
        Assert.Equal(WindowTag.PreGameSetting, Play.Top());
        Assert.Contains("finishGame isWin=False bank=300", Play.Log());
    }

    [Fact]
    public void SvaraAmongOpponentsAndWithThePlayerMovesTheBank()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.Short, players: 4);
        Enemy[] opponents = Play.Opponents(game);
        // Lines of two opponents are both completed before the next keg, so they tie among
        // themselves and the player's balance stays at 900.
        Play.Draw(game, Play.Line(opponents[0].cards[0], 1));
        Play.Draw(game, Play.Line(opponents[1].cards[0], 1));
        Play.NextKeg(game);
        Assert.Equal(Play.Text(GameLange.gamewindow_plain_svara_sub_title_only_enemyes), game.ThreeVSThree.SubTitleTwo.text);
        Assert.Equal(2, game.ThreeVSThree.HorizontalList.childCount);
        // 400 and a bet from the one opponent outside the tie
        Assert.Equal(500, game.CurrentBank);
        Assert.Equal(900, GameScript.CurrentBalance);
        Play.Click("Close");

        CardRenderer card = Play.Cards(game)[0];
        Play.Draw(game, Play.Line(opponents[2].cards[0], 1));
        Play.CloseLine(game, card, 1);
        Play.Click("Line1");
        Assert.Equal(Play.Text(GameLange.gamewindow_plain_svara_sub_title_me_and_enemyes), game.ThreeVSThree.SubTitleTwo.text);
        Assert.Equal(800, GameScript.CurrentBalance);
        Assert.Equal(700, game.CurrentBank);
    }

    [Fact]
    public void ThreeLinesPayTheirOwnWayForThePlayer()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.TheeVSThree);
        CardRenderer card = Play.Cards(game)[0];
        // All three lines of one card are closed first, and then each one is called in turn.
        for (int line = 1; line <= 3; line++)
        {
            Play.CloseLine(game, card, line);
        }
        Play.Click("Line1");
        Assert.Equal(500, game.CurrentBank);
        // The first line keeps the round going: the subtitle carries the line number, 1, and the
        // bank stands at 500.
        Assert.Equal(Play.Text(GameLange.gamewindow_3v3_subtitle_1) + "1", game.ThreeVSThree.SubTitleOne.text);
        Assert.Equal(Play.Text(GameLange.gamewindow_3v3_subsubtitle_3), game.ThreeVSThree.SubTitleTwo.text);
        Play.Click("Close");

        Play.Click("Line2");
        Assert.Equal(1150, GameScript.CurrentBalance);
        Assert.Equal(450, game.CurrentBank);
        Assert.Equal(Play.Text(GameLange.gamewindow_3v3_subsubtitle_4), game.ThreeVSThree.SubTitleTwo.text);
        Play.Click("Close");

        Play.Click("Line3");
        // The third line takes what is left of the bank: 1150 + 450 = 1600, and the message shows
        // + 450.
        Assert.Equal(1600, GameScript.CurrentBalance);
        Assert.Equal("+ 450", Play.Message().MoneyChangedText.text);
    }

    [Fact]
    public void BackPausesAndAsksThenOkLeavesTheGame()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.Simple);
        Play.Click("Back");
        Assert.True(GameWindow.IsPaused);
        Assert.True(game.GameQuitConfirmPopUp.gameObject.activeSelf);
        // Eight seconds pass while the game is paused, and no keg may be drawn.
        Host.Run(8);
        Assert.Empty(game.ShownKegs);
        Play.Click("Cancel");
        Assert.False(GameWindow.IsPaused || game.GameQuitConfirmPopUp.gameObject.activeSelf);

        Play.Click("Back");
        Play.Log();
        Play.Click("Ok");
        Assert.Equal(WindowTag.PreGameSetting, Play.Top());
        // The GameWindow is destroyed on leaving, and a destroyed Object compares equal to null.
        Assert.True(game == null);
        Assert.Contains("INTERSTITIAL closed", Play.Log());
        // Leaving the game does not give back the bet: the saved balance stays at 900.
        Assert.Equal(900, PlayerPrefs.GetInt("Balance"));
    }

    [Fact]
    public void SettingsChangeTheLanguageAtOnceAndSaveIt()
    {
        Play.Start();
        Play.Click("Settings");
        // btn2 is the language selected before the change, and btn3 the one selected after Deutsch
        // is chosen.
        Assert.True(Play.Selected("btn2"));
        Play.Click("Deutsch");
        Assert.Equal("DE", GameLanguage.CurrentLang);
        Assert.Equal("DE", PlayerPrefs.GetString("lang"));
        Assert.True(Play.Selected("btn3"));
        Assert.False(Play.Selected("btn2"));
        Assert.Equal("Sprache", Play.Find<ParametresWindow>().GetComponentInChildren<Text>().text);
        // The back button is found by its new German label, which shows that the change reaches
        // labels already on screen.
        Play.Click("Zurück");
        Assert.Equal("Neues Spiel", Device.Find("NewGame").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void RulesShowEachTextAndBackClosesTheRuleFirst()
    {
        Play.Start();
        Play.Click("Rules");
        RulesWindow rules = Play.Find<RulesWindow>();
        Play.Click("btn3");
        Assert.StartsWith("Three lines\nEach line pays its own way.", rules.RuleText.text);
        Assert.False(rules.ButtonsContainer.activeSelf);
        // On an open rule text, Back first returns to the list of rules and stays on the Rules
        // window; the second Back goes to the menu.
        Play.Click("Back");
        Assert.Equal(WindowTag.Rules, Play.Top());
        Assert.True(rules.ButtonsContainer.activeSelf);
        Play.Click("Achievements");
        Assert.Contains("Achievements:", Play.Log());
        Play.Click("Back");
        Assert.Equal(WindowTag.MainMenu, Play.Top());
    }

    [Fact]
    public void RateScreenShowsTheLeaderboardAndAchievements()
    {
        Play.Start();
        Play.Click("Rate");
        Play.Log();
        Play.Click("Leaderboard");
        Play.Click("Achievements");
        string log = Play.Log();
        Assert.Contains("Leaderboard:", log);
        Assert.Contains("Achievements:", log);
        Play.Click("Back");
        Assert.Equal(WindowTag.MainMenu, Play.Top());
    }

    [Fact]
    public void ShopListsTheProductsAndCreditsOnlyAPaidPurchase()
    {
        Play.Start();
        Play.Click("Shop");
        ShopWindow shop = Play.Find<ShopWindow>();
        Assert.Equal(6, shop.ButtonsContainer.childCount);
        Play.Click("free_button_02");
        Assert.Equal(Play.Text(GameLange.message_payment_problem_title), Play.Message().TitleText.text);
        Assert.Equal(1000, GameScript.CurrentBalance);
        Play.Click("Close");

        // With Paying set, the same product credits 2500: 1000 + 2500 = 3500, shown in the label,
        // the message and PlayerPrefs.
        UnityPurchasing.Paying = true;
        Play.Click("free_button_02");
        Assert.Equal(3500, GameScript.CurrentBalance);
        Assert.Equal("3500", shop.BalanceLabel.text);
        Assert.Equal("2500", Play.Message().MoneyChangedText.text);
        Assert.Equal(3500, PlayerPrefs.GetInt("Balance"));
    }

    [Fact]
    public void FreeCoinsComeFromTheOfferWallAndAreCreditedOnAScreenChangeButTheGame()
    {
        Play.Start();
        Play.Click("NewGame");
        Play.Log();
        Play.Click("FreeCoins");
        Assert.Contains("OFFER_WALL closed", Play.Log());

        // The 12.7 coins granted are not credited when the game starts, leaving 900; by the time
        // the Settings screen opens, the balance is 900 + 12 = 912, while the message shows 12.7.
        VirtualCurrencyRequester.Grant(12.7f);
        Play.Click("Play");
        Assert.Equal(900, GameScript.CurrentBalance);
        Play.Click("Back");
        Play.Click("Ok");
        Play.Click("Back");
        Play.Click("Settings");
        Assert.Equal(912, GameScript.CurrentBalance);
        Assert.Equal(912, PlayerPrefs.GetInt("Balance"));
        Assert.Equal("12.7", Play.Message().MoneyChangedText.text);
        // The message must sit on the last window opened.
        Assert.Same(UIController.Instance.GetLastWindow().transform, Play.Message().transform.parent);
    }

    [Fact]
    public void RivalShowsTheNetworkGameMessage()
    {
        Play.Start();
        Play.Click("NewGame");
        Play.Click("Rival");
        Assert.Equal(Play.Text(GameLange.message_networkgame_title), Play.Message().TitleText.text);
    }

    [Fact]
    public void DeviceBackGoesOneScreenBackAndQuitsFromTheMenu()
    {
        Play.Start();
        Play.Game(GameType.Short);
        Play.Click("Back");
        // Each Press is followed by a frame so that the key is handled; Escape over the quit
        // prompt leaves the game for the settings window.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(WindowTag.PreGameSetting, Play.Top());
        // The next game starts unpaused and draws.
        Play.Click("Play");
        GameWindow game = Play.Find<GameWindow>();
        Play.NextKeg(game);
        Assert.Single(game.ShownKegs);
        Play.Click("Back");
        Play.Click("Ok");
        Host.Press(KeyCode.Escape);
        Host.Frame();

        Play.Click("Rules");
        Play.Click("btn1");
        // Unlike the Back button, one Escape from an open rule goes straight to the main menu.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(WindowTag.MainMenu, Play.Top());
        Assert.False(Host.HasQuit);
        // Escape on the main menu quits.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void TheBannerShowsOnTheMenuOnlyAndInterstitialsWaitForTheGameToEnd()
    {
        Play.Start();
        Assert.NotNull(BannerAd.Shown);
        Play.Click("NewGame");
        Assert.Null(BannerAd.Shown);
        Play.Click("Back");
        Assert.NotNull(BannerAd.Shown);

        GameWindow game = Play.Game(GameType.TheeVSThree);
        CardRenderer card = Play.Cards(game)[0];
        Play.CloseLine(game, card, 1);
        Play.Click("Line1");
        Play.Log();
        Play.Click("Close");
        string log = Play.Log();
        // After a line is won in the three-lines game, an interstitial is ready but not shown; it
        // shows only once the player leaves through Back and Ok.
        Assert.Contains("AdAvailable INTERSTITIAL", log);
        Assert.DoesNotContain("INTERSTITIAL closed", log);
        Play.Click("Back");
        Play.Click("Ok");
        Assert.Contains("INTERSTITIAL closed", Play.Log());
    }

    [Fact]
    public void BalanceAndStatisticsAreLoadedAtTheNextStart()
    {
        // A new temporary file holds PlayerPrefs across the two starts.
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Play.Start(prefsFile: file);
        Play.Game(GameType.Simple);
        Play.Click("Back");
        Play.Click("Ok");
        PlayerPrefs.Save();

        Play.Start(lang: null, prefsFile: file);
        // The file is deleted before the asserts, so a failing assert does not leave it behind.
        File.Delete(file);
        Assert.Equal(900, GameScript.CurrentBalance);
        Assert.Equal(1, GameScript.TotalGames);
        Assert.Equal("EN", GameLanguage.CurrentLang);
    }

    [Fact]
    public void LanguageFilesGiveTitledTextsAndLabelsFollowAChange()
    {
        Play.Start(lang: "RU");
        Text title = Play.Find<MainMenuWindow>().GetComponentInChildren<Text>();
        Assert.Equal("Лото", title.text);
        // A rule text comes back split into its title and the texts below it.
        GameLanguage.TextBlock rule = GameLanguage.GetText("rules_text_simple");
        Assert.Equal("Полная карта", rule.titles.text);
        Assert.StartsWith("\nЗакройте всю карту", rule.textsWithoutTitles.text);

        // Loading French and calling OnChangeLanguage relabels the same Text object, without
        // opening a new window.
        GameLanguage.InitFromXML(Resources.Load<TextAsset>("FR").text);
        GameLanguage.OnChangeLanguage();
        Assert.Equal("Loto", title.text);
    }

    [Fact]
    public void OpponentsListScrollsWithinItsEnds()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.Simple, players: 8);
        ScrollRect scroll = game.GetComponentInChildren<ScrollRect>();
        scroll.horizontalNormalizedPosition = 0.5f;
        // After 0.2 seconds the list is back at its start, 0.
        Host.Run(0.2f);
        Assert.Equal(0f, scroll.horizontalNormalizedPosition);
        Play.Click("Right");
        Play.Click("Right");
        // Two Right taps reach 0.1, so one tap moves 0.05; three Left taps would give -0.05, which
        // the clamp holds at 0.
        Assert.Equal(0.1f, scroll.horizontalNormalizedPosition, 3);
        Play.Click("Left");
        Play.Click("Left");
        Play.Click("Left");
        Assert.Equal(0f, scroll.horizontalNormalizedPosition);
    }

    [Fact]
    public void TheLogOverlayReceivesTheStoresMessages()
    {
        Play.Start();
        Play.Click("Shop");
        Play.Click("free_button_01");
        // A purchase without Paying set fails, and both the attempt and the failure must reach the
        // on-screen log text.
        Assert.Contains("Purchasing product asychronously: 'free_button_01'", Logger.Instance.Text.text);
        Assert.Contains("OnPurchaseFailed", Logger.Instance.Text.text);
    }
}
