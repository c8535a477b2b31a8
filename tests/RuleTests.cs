/*
 * Checks the card rules on a hand-built card and drives the running game through the Play helpers
 * for money, bet limits, screens, languages and the ways a game ends. Card rule tests call
 * CardModel directly and need no scene; every other test first calls Play.Start, which clears
 * static state and loads a fresh scene, so one test's balance, language or screens never reach the
 * next. Game tests then set numbers as drawn with Play.Draw, tap cells or buttons, and read
 * balance, bank and the top window.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    // Lines of 5 numbers: 1 20 40 60 80 / 2 11 31 51 81 / 12 22 42 62 72.
    static readonly int[] Cells = { 1, 0, 20, 0, 40, 0, 60, 0, 80, 2, 11, 0, 31, 0, 51, 0, 0, 81, 0, 12, 22, 0, 42, 0, 62, 72, 0 };

    static CardModel Card()
    {
        var card = new CardModel(1);
        for (int i = 0; i < Cells.Length; i++)
        {
            card.AddCell(Cells[i].ToString(), i / 9 + 1);
        }
        return card;
    }

    [Fact]
    public void CheckShortReportsClosedLinesBeforeALineOneNumberShort()
    {
        CardModel card = Card();
        card.IsEnemyCard = true;
        var drawn = new List<int> { 1, 20, 40, 60, 2, 11, 31, 51, 81 };
        Assert.Equal(2, card.CheckShort(drawn, out bool aboutToClose, -1));
        Assert.False(aboutToClose);
        Assert.Equal(1, card.CheckShort(drawn, out aboutToClose, -1));
        Assert.True(aboutToClose);

        drawn.Add(80);
        Assert.Equal(1, card.CheckShort(drawn, out aboutToClose, -1));
        Assert.False(aboutToClose);
        Assert.Equal(-1, card.CheckShort(drawn, out aboutToClose, -1));
        Assert.False(card.IsAllLinesClosed());

        // A named line is checked without being recorded as closed.
        CardModel other = Card();
        other.IsEnemyCard = true;
        Assert.Equal(2, other.CheckShort(drawn, out aboutToClose, 2));
        Assert.Equal(-1, other.CheckShort(drawn, out aboutToClose, 3));
        Assert.Equal(1, other.CheckShort(drawn, out aboutToClose, -1));
    }

    [Fact]
    public void CheckSimpleCountsWhatIsNotDrawnAndMarkedThenAnswers10()
    {
        CardModel card = Card();
        List<int> all = Cells.Where(n => n != 0).ToList();
        // On the player's card nothing is marked, so all 15 numbers count as left.
        Assert.Equal(15, card.CheckSimple(all));
        card.IsEnemyCard = true;
        // As an opponent's card, skipping one number leaves exactly 1 left.
        Assert.Equal(1, card.CheckSimple(all.Skip(1).ToList()));
        Assert.Equal(0, card.CheckSimple(all));
        Assert.True(card.IsCardClosed());
        // A closed card answers 10 whatever is drawn, even with an empty list.
        Assert.Equal(10, card.CheckSimple(new List<int>()));
        card.Reset();
        Assert.False(card.IsCardClosed());
        // Reset undoes the closed state, so the full list counts 15 again.
        Assert.Equal(15, card.CheckSimple(all));
    }

    [Fact]
    public void SelectedLinesAndCardsSkipBlankCells()
    {
        CardModel card = Card();
        for (int i = 0; i < 9; i++)
        {
            card.GetCellById(i).IsSelected = card.GetCellById(i).Num != 0;
        }
        Assert.True(card.IsLineSelected(card.GetCellById(1)));
        Assert.False(card.IsLineSelected(card.GetCellById(9)));
        Assert.False(card.IsCardSelected());
        for (int i = 9; i < 27; i++)
        {
            card.GetCellById(i).IsSelected = card.GetCellById(i).Num != 0;
        }
        Assert.True(card.IsCardSelected());
    }

    [Fact]
    public void TheDeckHasValidCardsOf27CellsIn3LinesAndIsResetOnTheNextDeal()
    {
        Play.Start();
        // The deck comes from the Cards text resource.
        List<CardModel> deck = XMLHelper.ParceCards(Resources.Load<TextAsset>("Cards").text);
        Assert.True(deck.Count >= 24);
        Assert.Equal(deck.Count, deck.Select(c => c.CardId).Distinct().Count());
        foreach (CardModel card in deck)
        {
            Assert.Null(card.GetCellById(27));
            var cells = Enumerable.Range(0, 27).Select(card.GetCellById).ToList();
            Assert.All(cells, c => Assert.Equal(cells.IndexOf(c) / 9 + 1, c.LineId));
            Assert.All(cells.GroupBy(c => c.LineId), line => Assert.Equal(5, line.Count(c => c.Num != 0)));
            // The column of a number is its tens digit, with 80 to 90 sharing the last column: 7
            // sits at index 0, 62 at index 6, 90 at index 8.
            Assert.All(cells.Where(c => c.Num != 0), c => Assert.Equal(cells.IndexOf(c) % 9, System.Math.Min(c.Num / 10, 8)));
            Assert.Equal(15, cells.Where(c => c.Num != 0).Select(c => c.Num).Distinct().Count());
        }

        deck[0].IsEnemyCard = true;
        // Parsing again with empty text returns the same list instance, and the cells of the first
        // card carry no selection afterwards.
        Assert.Same(deck, XMLHelper.ParceCards(string.Empty));
        Assert.DoesNotContain(Enumerable.Range(0, 27).Select(deck[0].GetCellById), c => c.IsSelected);
    }

    [Fact]
    public void ABalanceBelowZeroIsKeptAsZeroAndAFirstStartSeeds1000()
    {
        Play.Start();
        // The setter clamps a negative balance to 0.
        GameScript.CurrentBalance = -50;
        Assert.Equal(0, GameScript.CurrentBalance);
        PlayerPrefs.SetInt("Balance", -5);
        GameScript.LoadPlayer();
        Assert.Equal(0, GameScript.CurrentBalance);

        PlayerPrefs.DeleteAll();
        // With no saved Balance key, loading seeds 1000 and writes it back to the prefs.
        GameScript.LoadPlayer();
        Assert.Equal(1000, GameScript.CurrentBalance);
        Assert.Equal(1000, PlayerPrefs.GetInt("Balance"));
    }

    [Fact]
    public void BetAndPlayersStayInTheirBoundsAndAHeldBetButtonSpeedsUp()
    {
        Play.Start();
        // Four taps down reach the floors of bet 25 and 2 players; seven taps up stop at the
        // ceiling of 8 players.
        Play.Click("NewGame");
        for (int i = 0; i < 4; i++)
        {
            Play.Click("BetDown");
            Play.Click("PlayersDown");
        }
        Assert.Equal(25, GameScript.Bet);
        Assert.Equal(2, GameScript.PlayersAmount);
        for (int i = 0; i < 7; i++)
        {
            Play.Click("PlayersUp");
        }
        Assert.Equal(8, GameScript.PlayersAmount);

        GameObject up = Device.Find("BetUp");
        Device.Press(up);
        // Holding BetUp changes nothing for the first 0.38 seconds, then each frame adds 25.
        Host.Run(0.38f);
        Assert.Equal(25, GameScript.Bet);
        Host.Frame();
        Assert.Equal(50, GameScript.Bet);
        Host.Run(0.38f);
        // After a further 0.38 seconds the bet has risen by 475, from 50 to 525; on the next frame
        // the step is 50.
        Assert.Equal(525, GameScript.Bet);
        Host.Frame();
        Assert.Equal(575, GameScript.Bet);
        Host.Run(1);
        Assert.Equal(975, GameScript.Bet);
        // After release one BetDown takes 25 off, and a further second of frames leaves the bet at
        // 950.
        Device.Release(up);
        Play.Click("BetDown");
        Host.Run(1);
        Assert.Equal(950, GameScript.Bet);
    }

    [Fact]
    public void BackShowsTheScreenBelowAndAnUnknownScreenOpensNothing()
    {
        Play.Start();
        UIController ui = UIController.Instance;
        MyWindow setting = ui.GoToScreen(WindowTag.Setting);
        ui.GoToScreen(WindowTag.Rules);
        Assert.False(setting.gameObject.activeSelf);
        ui.Back();
        Host.Frame();
        Assert.Equal(WindowTag.Setting, Play.Top());
        Assert.True(setting.gameObject.activeSelf);
        // An unknown tag only logs a message and leaves the top screen as it was.
        ui.GoToScreen("Nothing");
        Assert.Equal(WindowTag.Setting, Play.Top());
        Assert.Contains("there are no screen for tag Nothing", Play.Log());
        // Closing the screen below destroys all of it.
        GameObject closed = setting.gameObject;
        // The third argument closes the screen below; after a frame its GameObject compares equal
        // to null, as Unity does for destroyed objects.
        ui.GoToScreen(WindowTag.Rules, null, true);
        Host.Frame();
        Assert.True(closed == null);
    }

    [Fact]
    public void TheSavedLanguageWinsOverTheMachinesOne()
    {
        Play.Start(lang: "FR");
        // The language saved by Start decides, whatever the machine's culture.
        Assert.Equal("FR", UIController.GetLangName());
        PlayerPrefs.DeleteAll();
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            // With prefs cleared the culture decides: German maps to DE and Russian to RU,
            // Japanese falls back to EN, and Spanish maps to RU.
            foreach (var (name, lang) in new[] { ("de-DE", "DE"), ("ru-RU", "RU"), ("ja-JP", "EN"), ("es-ES", "RU") })
            {
                CultureInfo.CurrentUICulture = new CultureInfo(name);
                Assert.Equal(lang, UIController.GetLangName());
            }
        }
        finally
        {
            // The culture is set back so that later tests see the machine's own.
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void LanguageTextsSplitTheTitleAndFollowAChangeWhileRegistered()
    {
        Play.Start();
        // Before any language is loaded and any label registered.
        typeof(GameLanguage).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(GameLanguage).GetField("registeredActions", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // A language change with nothing loaded or registered must not throw.
        GameLanguage.OnChangeLanguage();
        Text early = new GameObject("early", typeof(Text)).GetComponent<Text>();
        GameLanguage.RegisterName("b", early);
        // A label registered before any language is loaded gets empty text.
        Assert.Equal(string.Empty, early.text);

        // The escaped <:> marks the end of the title, and the two characters backslash and n in
        // the XML become a newline.
        GameLanguage.InitFromXML("<l lang=\"XX\"><text id=\"a\">Title &lt;:&gt;\\nBody</text><text id=\"b\">plain</text><note id=\"c\">x</note></l>");
        GameLanguage.TextBlock a = GameLanguage.GetText("a");
        Assert.Equal("Title", a.titles.text);
        Assert.Equal("\nBody", a.textsWithoutTitles.text);
        // The full text drops the marker but keeps the space in front of it, while the title is
        // trimmed.
        Assert.Equal("Title \nBody", a.fullText.text);
        Assert.Equal(string.Empty, GameLanguage.GetText("b").titles.text);
        // Only text elements are read, so the note id gives empty text; the lang attribute is
        // saved under the lang key.
        Assert.Equal(string.Empty, GameLanguage.GetText("c").fullText.text);
        Assert.Equal("XX", PlayerPrefs.GetString("lang"));

        Text label = new GameObject("label", typeof(Text)).GetComponent<Text>();
        Localized registered = GameLanguage.RegisterName("b", label);
        Assert.Equal("plain", label.text);
        GameLanguage.InitFromXML("<l lang=\"YY\"><text id=\"b\">other</text></l>");
        GameLanguage.OnChangeLanguage();
        Assert.Equal("other", label.text);
        // A new load replaces every earlier text, so id a no longer exists.
        Assert.Equal(string.Empty, GameLanguage.GetText("a").fullText.text);
        GameLanguage.UnregisterNameAction(registered);
        GameLanguage.InitFromXML("<l lang=\"ZZ\"><text id=\"b\">third</text></l>");
        GameLanguage.OnChangeLanguage();
        // After unregistering, the label keeps the last text it was given.
        Assert.Equal("other", label.text);
    }

    [Fact]
    public void EveryLanguageHasEveryTextThatTheGameShows()
    {
        Play.Start();
        // The ids come from the constants of GameLange, fixed ids used in code, the eight player
        // names and the TextLocalize ids found in the screen, message and card prefabs.
        var ids = typeof(GameLange).GetFields().Select(f => (string)f.GetValue(null)).ToList();
        ids.AddRange(new[] { "gamewindow_bank", "gamewindow_balance", "gamewindow_turn", "pregame_balance", "rules_text_simple", "rules_text_short", "rules_text_3vs3", "rules_text_general" });
        ids.AddRange(Enumerable.Range(1, 8).Select(i => "player_" + i + "_name"));
        MyWindow[] windows = UIController.Instance.screenPrefabs;
        var prefabs = windows.Select(w => w.gameObject)
            .Append(Resources.Load<GameObject>("StandarMessagetScreen"))
            .Append(windows.OfType<GameWindow>().Single().CardInstance.gameObject);
        ids.AddRange(prefabs.SelectMany(Tree).Select(go => go.GetComponent<TextLocalize>()).Where(t => t != null).Select(t => t.localizeID));
        foreach (string lang in new[] { "RU", "EN", "DE", "FR" })
        {
            GameLanguage.InitFromXML(Resources.Load<TextAsset>(lang).text);
            Assert.Equal(lang, GameLanguage.CurrentLang);
            // The cast reads a text block as a string; each of the four languages must give
            // non-empty text for every id.
            Assert.All(ids, id => Assert.NotEmpty((string)GameLanguage.GetText(id)));
        }
    }

    /// <summary>
    /// Lists the object and then all of its descendants, depth first.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject go)
    {
        return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
    }

    [Fact]
    public void AWrongFullCardCallUnmarksOnlyTheNumbersNotDrawn()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.Simple);
        CardRenderer card = Play.Cards(game)[0];
        int[] numbers = Play.Numbers(card.CardModel);
        Play.Draw(game, numbers.Take(3).ToArray());
        // All 15 cells are marked but only three are drawn, so the card looks full and the claim
        // is wrong.
        Play.Mark(card, numbers);
        Assert.True(card.CompleteLines.gameObject.activeSelf);
        Play.Click("Full");
        // The wrong claim takes 200 from the starting 1000, and the bank shows 400.
        Assert.Equal(800, GameScript.CurrentBalance);
        Assert.Equal(400, game.CurrentBank);
        Play.Click("Close");
        Assert.False(card.CompleteLines.gameObject.activeSelf);
        // Closing the message unmarks the undrawn numbers and keeps the three drawn ones.
        Assert.Equal(numbers.Take(3).OrderBy(n => n), card.cells.Where(c => c.Cell.IsSelected).Select(c => c.Cell.Num).OrderBy(n => n));
    }

    [Fact]
    public void AFullCardClosedWithAnOpponentsOnTheLastCardEndsTheGameInASvara()
    {
        // One opponent in the tie, then both: the player's share is the bet of the one opponent
        // outside it, and at least one bet.
        GameWindow game = null;
        for (int sharing = 1; sharing <= 2; sharing++)
        {
            Play.Start();
            game = Play.Game(GameType.Simple);
            CardRenderer card = Play.Cards(game)[0];
            foreach (Enemy opponent in Play.Opponents(game).Take(sharing))
            {
                // Drawing an opponent's whole card closes it together with the player's, so the
                // claim ends in a shared win.
                Play.Draw(game, Play.Numbers(opponent.cards[0]));
            }
            Play.Draw(game, Play.Numbers(card.CardModel));
            Play.Mark(card, Play.Numbers(card.CardModel));
            Play.Click("Full");
            Assert.True(game.SvaraPopUp.gameObject.activeSelf);
            // In both cases the balance stays at 1000.
            Assert.Equal(1000, GameScript.CurrentBalance);
        }
        Play.Click("Close");
        Assert.Equal(WindowTag.PreGameSetting, Play.Top());

        // Two opponents closing their last cards on one keg win together, and the draw stops.
        Play.Start();
        game = Play.Game(GameType.Simple, players: 4);
        Enemy[] opponents = Play.Opponents(game);
        Play.Draw(game, Play.Numbers(opponents[0].cards[0]));
        Play.Draw(game, Play.Numbers(opponents[1].cards[0]));
        // Both opponents' cards close on the same check, and one loss window lists both of them.
        Play.NextKeg(game);
        Assert.True(game.LooseGameObject.gameObject.activeSelf);
        Assert.Equal(2, game.LooseGameObject.EnemyesPanel.childCount);
        int drawn = game.ShownKegs.Count;
        // No further keg is drawn within NextKeg's 500 frames.
        Play.NextKeg(game);
        Assert.Equal(drawn, game.ShownKegs.Count);
    }

    [Fact]
    public void ThreeLinesAnOpponentsLinesCostABetAndHalveTheBankThenEndTheGame()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.TheeVSThree);
        CardModel card = Play.Opponents(game)[0].cards[0];
        Play.Draw(game, Play.Line(card, 1));
        Play.NextKeg(game);
        Assert.Equal(800, GameScript.CurrentBalance);
        Assert.Equal(500, game.CurrentBank);
        Assert.Equal(Play.Text(GameLange.gamewindow_3v3_subtitle) + "1", game.ThreeVSThree.SubTitleOne.text);
        Assert.Equal(Play.Text(GameLange.gamewindow_3v3_subsubtitle_1), game.ThreeVSThree.SubTitleTwo.text);
        Play.Click("Close");

        Play.Draw(game, Play.Line(card, 2));
        Play.NextKeg(game);
        Assert.Equal(700, GameScript.CurrentBalance);
        Assert.Equal(450, game.CurrentBank);
        Play.Click("Close");
        game.Show3Vs3PopUp(3, new List<Enemy> { Play.Opponents(game)[0] });
        Assert.Equal(Play.Text(GameLange.gamewindow_3v3_subsubtitle_1), game.ThreeVSThree.SubTitleTwo.text);
        Play.Click("Close");

        Play.Draw(game, Play.Line(card, 3));
        Play.NextKeg(game);
        // The opponent's third line ends the game with the loss window.
        Assert.True(game.LooseGameObject.gameObject.activeSelf);
    }

    [Fact]
    public void ThreeLinesThePlayersLine2TakesHalfAnOddBankRoundedDown()
    {
        Play.Start();
        GameWindow game = Play.Game(GameType.TheeVSThree);
        CardRenderer card = Play.Cards(game)[0];
        // An odd bank, so half of it is 150 after integer division.
        game.CurrentBank = 301;
        Play.CloseLine(game, card, 2);
        Play.Click("Line2");
        // The claim pays out 150, and the bank ends at 351.
        Assert.Equal(1050, GameScript.CurrentBalance);
        Assert.Equal(150, GameScript.TotalMoneyWin);
        Assert.Equal(351, game.CurrentBank);
    }
}
