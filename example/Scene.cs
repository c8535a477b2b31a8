/*
 * Builds the game's scene in code: five root objects, seven window prefabs handed to the UI
 * controller, and a message popup registered with Resources. Every object comes from Node. The
 * helpers above it add what a screen needs: Label makes a Text with an optional TextLocalize id,
 * Tap makes a button whose onClick holds a persistent listener naming a handler by string, and
 * Toggle and Group make toggle buttons tied to a ToggleGroup. Popups, the quit confirm, line
 * frames and the rule panel are made inactive, so Device skips them until game code turns them on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene and the prefabs that the editor holds, built in code as the engine would load them:
/// every inspector field is set and every button wired, as the editor's OnClick lists are.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Builds the prefabs, registers the message popup and returns the scene's root objects, to be
    /// loaded by the host.
    /// </summary>
    public static GameObject[] Build()
    {
        // The roots are made first because the window builders below take ui as the target of
        // their buttons.
        var ui = new GameObject("UIController").AddComponent<UIController>();
        var fyber = new GameObject("FyberPluginScript").AddComponent<FyberPluginScript>();
        var store = new GameObject("MyStoreClass").AddComponent<MyStoreClass>();
        var rate = new GameObject("RateScript").AddComponent<RateScript>();
        // Logger gets an Image when it is created. Its Text child is stored in its Text field on
        // the next line.
        var logger = new GameObject("Logger", typeof(Image)).AddComponent<Logger>();
        logger.Text = Label("Text", logger.transform);

        // The rate script is passed to the controller by reference and also stays one of the
        // returned roots.
        ui.RateScript = rate;
        // Each prefab carries the WindowTag it was given in Window, as well as its place in this
        // array.
        ui.screenPrefabs = new MyWindow[]
        {
            MainMenu(ui), PreGameSetting(ui), Game(), Setting(ui), Rules(), Rate(ui), Shop(ui)
        };
        // The message popup is not returned as a root. It is only registered under this key as
        // written, so any lookup must use the same string.
        Resources.Register("StandarMessagetScreen", MessageScreen().gameObject);
        // The windows are not in this array. They are reached only through ui.screenPrefabs.
        return new[] { ui.gameObject, fyber.gameObject, store.gameObject, rate.gameObject, logger.gameObject };
    }

    static MyWindow MainMenu(UIController ui)
    {
        var window = Window<MainMenuWindow>("MainMenu", WindowTag.MainMenu, "menu_title");
        Transform t = window.transform;
        // The argument of each GoToScreen button is the GameObject name given to Window by the
        // matching builder below. For example, "PreGameSetting" matches the name in
        // PreGameSetting().
        Tap("NewGame", t, "pregame_title", ui, "GoToScreen", "PreGameSetting");
        Tap("Settings", t, "settings_title", ui, "GoToScreen", "Setting");
        Tap("Rules", t, "rules_title", ui, "GoToScreen", "Rules");
        Tap("Rate", t, "rate_title", ui, "GoToScreen", "Rate");
        Tap("Shop", t, "shop_title", ui, "GoToScreen", "Shop");
        // These three buttons call methods on the menu window itself rather than on the
        // controller.
        Tap("Leaderboard", t, "leaderboard", window, "handler_showRateWindow");
        Tap("Video", t, "menu_video", window, "handler_videoButtonShown");
        Tap("Reset", t, "menu_reset", window, "handler_reset");
        return window;
    }

    static MyWindow PreGameSetting(UIController ui)
    {
        var window = Window<PreGameParametrsWindow>("PreGameSetting", WindowTag.PreGameSetting, "pregame_title");
        Transform t = window.transform;
        // The balance label starts empty and is not localized.
        window.CurentBalance = Label("Balance", t);
        // Group passes 1, 2 or 3 to the window's handler in list order. For example, a click on
        // Hard calls handler_complicacyClicked with "3".
        window.Сomplicacy = Group(t, "Difficulty", "pregame_difficulty", window, "handler_complicacyClicked",
            ("Easy", "pregame_easy"), ("Medium", "pregame_medium"), ("Hard", "pregame_hard"));
        window.GameTypeGroup = Group(t, "GameType", "pregame_game_type", window, "handler_gameTypeClicked",
            ("Simple", "pregame_simple"), ("Short", "pregame_short"), ("ThreeVsThree", "pregame_3vs3"));
        // The card toggles have no text id, so Group writes the literal texts 1, 2 and 3.
        window.CardAmount = Group(t, "Cards", "pregame_cards", window, "handler_cardAmountSelected",
            ("OneCard", null), ("TwoCards", null), ("ThreeCards", null));

        // Bet keeps its three digit labels in TextField1 to TextField3, followed by the two step
        // buttons.
        var bet = Node("Bet", t, typeof(BetView)).GetComponent<BetView>();
        Label("BetTitle", bet.transform, "", "pregame_bet");
        bet.TextField1 = Label("Digit1", bet.transform);
        bet.TextField2 = Label("Digit2", bet.transform);
        bet.TextField3 = Label("Digit3", bet.transform);
        foreach (string direction in new[] { "up", "down" })
        {
            // With no text id, the label stays blank until the next line writes + or -. The click
            // passes "up" or "down" to the view's handler_buttonClick.
            var button = Tap(direction == "up" ? "BetUp" : "BetDown", bet.transform, null, bet, "handler_buttonClick", direction);
            button.GetComponentInChildren<Text>().text = direction == "up" ? "+" : "-";
            // Each step button also gets a BetButtonController that points at the same BetView and
            // uses the same direction name as its click argument.
            var holder = button.AddComponent<BetButtonController>();
            holder.BetView = bet;
            holder.ButtonName = direction;
        }

        var players = Node("Players", t, typeof(PlayersAmountView)).GetComponent<PlayersAmountView>();
        Label("PlayersTitle", players.transform, "", "pregame_players");
        // The player count starts as the literal text 3, not a localized one.
        players.TextField = Label("Amount", players.transform, "3");
        // GetComponentInChildren finds the label that Tap added, which is the button's only Text.
        Tap("PlayersUp", players.transform, null, players, "handler_buttonClick", "up").GetComponentInChildren<Text>().text = "+";
        Tap("PlayersDown", players.transform, null, players, "handler_buttonClick", "down").GetComponentInChildren<Text>().text = "-";

        Tap("Play", t, "pregame_play", window, "handler_playGame");
        Tap("Rival", t, "pregame_rival", window, "handler_rivalButtonClicked");
        Tap("FreeCoins", t, "pregame_free_coins", window, "handler_freeCoinsClick");
        Tap("Back", t, "back", ui, "Back");
        return window;
    }

    static MyWindow Game()
    {
        var window = Window<GameWindow>("Game", WindowTag.Game, "game_title");
        Transform t = window.transform;
        Tap("Back", t, "back", window, "handler_backButtonClick");
        // KegBg is an Image, and the keg label is its child.
        window.KegBg = Node("KegBg", t, typeof(Image)).GetComponent<Image>();
        window.KegText = Label("Keg", window.KegBg.transform);
        // LastKegs holds a localized title followed by five labels, which are kept in order as
        // Lastcard1 to Lastcard5.
        Transform last = Node("LastKegs", t).transform;
        Label("LastKegsTitle", last, "", "game_last_kegs");
        window.Lastcard1 = Label("Last1", last);
        window.Lastcard2 = Label("Last2", last);
        window.Lastcard3 = Label("Last3", last);
        window.Lastcard4 = Label("Last4", last);
        window.Lastcard5 = Label("Last5", last);
        Transform info = Node("Info", t).transform;
        window.BankAmount = Label("Bank", info);
        window.TurnAmountText = Label("Turn", info);
        window.TotalBalanceText = Label("Balance", info);
        window.SvaraText = Label("Svara", info);
        // CardsList is an empty container at build time. Nothing is added to it here.
        window.CardsList = Node("CardsList", t).transform;

        // ScrollRect is added together with PlayersScroller so that the next line can point
        // scrollRect at this same object's component.
        var scroller = Node("PlayersScroller", t, typeof(ScrollRect), typeof(PlayersScroller)).GetComponent<PlayersScroller>();
        scroller.scrollRect = scroller.GetComponent<ScrollRect>();
        // Left, PlayersList and Right are added in that order, so the list sits between the two
        // arrows among the scroller's children.
        Tap("Left", scroller.transform, null, scroller, "handler_leftButtonClick").GetComponentInChildren<Text>().text = "<";
        window.PlayersList = Node("PlayersList", scroller.transform).transform;
        Tap("Right", scroller.transform, null, scroller, "handler_rightButtonClick").GetComponentInChildren<Text>().text = ">";

        // The card data is not built here. It is loaded from Resources under the key Cards.
        window.CardsAsset = Resources.Load<TextAsset>("Cards");
        // The card, opponent and winner templates are separate objects with no parent, kept only
        // in fields.
        window.CardInstance = Card();
        window.PlayerRenderer = Opponent();

        // Each popup is an inactive child of the window with a localized Title. Its own fields are
        // filled on the following lines.
        window.LooseGameObject = Popup<LoosePopUp>("LoosePopUp", t, "popup_loose_title");
        window.LooseGameObject.EnemyesPanel = Node("Winners", window.LooseGameObject.transform).transform;
        window.LooseGameObject.PlayerPrefab = Winner();

        window.ThreeVSThree = Popup<ThreeVsThreePopUp>("ThreeVsThreePopUp", t, "popup_3v3_title");
        window.ThreeVSThree.SubTitleOne = Label("SubTitleOne", window.ThreeVSThree.transform);
        window.ThreeVSThree.SubTitleTwo = Label("SubTitleTwo", window.ThreeVSThree.transform);
        window.ThreeVSThree.HorizontalList = Node("Players", window.ThreeVSThree.transform).transform;

        window.SvaraPopUp = Popup<SvaraPopUp>("SvaraPopUp", t, "popup_svara_title");
        window.SvaraPopUp.SubTitle = Label("SubTitle", window.SvaraPopUp.transform);
        window.SvaraPopUp.WinText = Label("Win", window.SvaraPopUp.transform);
        window.SvaraPopUp.EnemyesContainer = Node("Players", window.SvaraPopUp.transform).transform;

        // The quit confirm starts inactive like the popups and holds a reference back to its
        // window. Its Ok and Cancel buttons call the confirm's own handlers.
        var confirm = Node("GameQuitConfirm", t, typeof(GameQuitConfirm)).GetComponent<GameQuitConfirm>();
        confirm.gameObject.SetActive(false);
        confirm.GameWindowInstance = window;
        window.GameQuitConfirmPopUp = confirm;
        Label("Question", confirm.transform, "", "quit_confirm");
        Tap("Ok", confirm.transform, "ok", confirm, "handler_OkClick");
        Tap("Cancel", confirm.transform, "cancel", confirm, "handler_cancelClick");

        // The popups close with their Close button, placed last so that it shows under their texts.
        foreach (MonoBehaviour popup in new MonoBehaviour[] { window.LooseGameObject, window.ThreeVSThree, window.SvaraPopUp })
        {
            Tap("Close", popup.transform, "close", popup, "handler_closeButton");
        }
        return window;
    }

    static CardRenderer Card()
    {
        var card = new GameObject("Card").AddComponent<CardRenderer>();
        // Winner() uses the same Cells layout, so both renderers address a cell as row*9+column.
        card.cells = Cells(card.transform);
        // The four frames start inactive.
        card.LineOne = Frame("LineOne", card.transform);
        card.LineTwo = Frame("LineTwo", card.transform);
        card.LineThree = Frame("LineThree", card.transform);
        card.CompleteLines = Frame("CompleteLines", card.transform);
        foreach (string line in new[] { "1", "2", "3" })
        {
            // All three line buttons share the card_line id. The TextLocalize postfix adds the
            // number, so Line2 gets " 2", and the click argument is the same digit.
            Tap("Line" + line, card.transform, "card_line", card, "handler_lineClick", line).GetComponentInChildren<TextLocalize>().postfix = " " + line;
        }
        // Full sends "full" to the same handler_lineClick that the numbered lines use.
        Tap("Full", card.transform, "card_full", card, "handler_lineClick", "full");
        return card;
    }

    static GameObject Opponent()
    {
        var opponent = new GameObject("Opponent").AddComponent<PlayerRenderer>();
        opponent.Icon = Node("Icon", opponent.transform, typeof(Image)).GetComponent<Image>();
        opponent.NameText = Label("Name", opponent.transform);
        // One Sprite instance is shared by all three mini cards. They have no children, so Device
        // prints each one as (minicard).
        var minicard = new Sprite { name = "minicard" };
        opponent.CardOne = MiniCard("CardOne", opponent.transform, minicard);
        opponent.CardTwo = MiniCard("CardTwo", opponent.transform, minicard);
        opponent.CardThree = MiniCard("CardThree", opponent.transform, minicard);
        return opponent.gameObject;
    }

    static GameObject Winner()
    {
        var winner = new GameObject("Winner").AddComponent<LooseWindowPlayerRenderer>();
        winner.Icon = Node("Icon", winner.transform, typeof(Image)).GetComponent<Image>();
        winner.PlayerName = Label("Name", winner.transform);
        winner.cells = Cells(winner.transform);
        return winner.gameObject;
    }

    /// <summary>
    /// 27 cells in 3 rows of 9, each with an Image, a Button and a child Text.
    /// </summary>
    static CellRenderer[] Cells(Transform card)
    {
        // Cells are filled row by row. For example, the second row's fourth cell is 1*9+3 = 12,
        // and the last cell is 2*9+8 = 26.
        var cells = new CellRenderer[27];
        for (int row = 0; row < 3; row++)
        {
            Transform line = Node("Row" + (row + 1), card).transform;
            for (int column = 0; column < 9; column++)
            {
                // Cells have an empty name, so Device shows each one by its label text, or as [  ]
                // while the label is empty.
                var cell = Node(string.Empty, line, typeof(Image), typeof(Button), typeof(CellRenderer));
                // The cell's label is its child Text, which GetComponentInChildren finds later.
                Label("Text", cell.transform);
                cells[row * 9 + column] = cell.GetComponent<CellRenderer>();
            }
        }
        return cells;
    }

    static MyWindow Setting(UIController ui)
    {
        var window = Window<ParametresWindow>("Setting", WindowTag.Setting, "settings_title");
        var group = Node("Languages", window.transform, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        window.ToggleButtonGroup = group;
        // The language names are set as literal texts and are never localized. btn1 to btn4 follow
        // this order.
        string[] names = { "Русский", "English", "Deutsch", "Français" };
        group.buttons = new ToggleButtonScript[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            string id = "btn" + (i + 1);
            // The same id is used as the toggle's Id, the group's argument and the window
            // handler's argument.
            group.buttons[i] = Toggle(id, group, id, window, "handler_buttonClick", id);
            group.buttons[i].text.text = names[i];
        }
        Tap("Back", window.transform, "back", ui, "Back");
        return window;
    }

    static MyWindow Rules()
    {
        var window = Window<RulesWindow>("Rules", WindowTag.Rules, "rules_title");
        window.ButtonsContainer = Node("Rules", window.transform);
        string[] titles = { "pregame_simple", "pregame_short", "pregame_3vs3", "rules_general" };
        for (int i = 0; i < titles.Length; i++)
        {
            // Each rule button passes its own name, btn1 to btn4, to the window's handler.
            Tap("btn" + (i + 1), window.ButtonsContainer.transform, titles[i], window, "handler_changeRuleButtonClick", "btn" + (i + 1));
        }
        // The rule panel starts inactive, so Device omits it and its RuleText until code activates
        // it.
        window.RuleContainer = Node("Rule", window.transform);
        window.RuleContainer.SetActive(false);
        window.RuleText = Label("RuleText", window.RuleContainer.transform);
        Tap("Achievements", window.transform, "achievements", window, "handler_showAchievementWindow");
        // This Back button calls the rules window's own handler, not ui.Back as the other screens
        // do.
        Tap("Back", window.transform, "back", window, "hanlder_returnToMain");
        return window;
    }

    static MyWindow Rate(UIController ui)
    {
        var window = Window<RateWindow>("Rate", WindowTag.Rate, "rate_title");
        // These buttons call the controller directly. The method strings are used exactly as
        // written.
        Tap("Leaderboard", window.transform, "leaderboard", ui, "ShowRateWindow");
        Tap("Achievements", window.transform, "achievements", ui, "ShowAchievementWinfow");
        Tap("Back", window.transform, "back", ui, "Back");
        return window;
    }

    static MyWindow Shop(UIController ui)
    {
        var window = Window<ShopWindow>("Shop", WindowTag.Shop, "shop_title");
        window.BalanceLabel = Label("Balance", window.transform);
        window.ButtonsContainer = Node("Products", window.transform).transform;

        // The product template has no parent and is kept only as ButtonPrefab. Its own Image
        // doubles as SelectedImage, and Device reads that Image's colour for the * mark.
        var product = new GameObject("Product", typeof(Image), typeof(Button)).AddComponent<ShopButton>();
        product.SelectedImage = product.GetComponent<Image>();
        product.AmountText = Label("Amount", product.transform);
        product.PriceText = Label("Price", product.transform);
        // text and AmountText refer to the same Text component.
        product.text = product.AmountText;
        // handler_click is added with no argument.
        product.GetComponent<Button>().onClick.AddPersistentListener(product, "handler_click");
        window.ButtonPrefab = product.gameObject;

        Tap("Back", window.transform, "back", ui, "Back");
        return window;
    }

    static StandartMessageScreen MessageScreen()
    {
        // The popup has four unlocalized labels and a localized Close button that calls its own
        // handler.
        var screen = new GameObject("StandartMessageScreen").AddComponent<StandartMessageScreen>();
        screen.TitleText = Label("Title", screen.transform);
        screen.SubTitleText = Label("SubTitle", screen.transform);
        screen.MoneyChangedText = Label("Money", screen.transform);
        screen.DescriptionText = Label("Description", screen.transform);
        Tap("Close", screen.transform, "close", screen, "handler_closeButton");
        return screen;
    }

    static T Window<T>(string name, WindowTag tag, string titleId) where T : MyWindow
    {
        // Windows are created without a parent.
        var window = new GameObject(name).AddComponent<T>();
        window.WindowTag = tag;
        // Title is added before the caller adds anything, so it is always each window's first
        // child.
        Label("Title", window.transform, string.Empty, titleId);
        return window;
    }

    static T Popup<T>(string name, Transform parent, string titleId) where T : MonoBehaviour
    {
        var popup = Node(name, parent, typeof(T)).GetComponent<T>();
        // The popup is deactivated before its children are added. The children keep activeSelf
        // true, but they are not shown while the popup is off.
        popup.gameObject.SetActive(false);
        Label("Title", popup.transform, string.Empty, titleId);
        return popup;
    }

    /// <summary>
    /// A toggle group with its title and three toggles, Ids "one", "two", "three"; each toggle
    /// selects itself in the group and calls the window's handler with 1, 2 or 3.
    /// </summary>
    static ToggleGroup Group(Transform parent, string name, string titleId, MonoBehaviour window, string handler, params (string name, string textId)[] toggles)
    {
        var group = Node(name, parent, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        Label("Title", group.transform, string.Empty, titleId);
        // Only three ids exist, so a group can hold at most three toggles. Every call in this
        // class passes exactly three.
        string[] ids = { "one", "two", "three" };
        group.buttons = new ToggleButtonScript[toggles.Length];
        for (int i = 0; i < toggles.Length; i++)
        {
            // The handler argument is 1-based: toggle i passes (i+1), while ids[i] gives its Id.
            group.buttons[i] = Toggle(toggles[i].name, group, ids[i], window, handler, (i + 1).ToString());
            if (toggles[i].textId != null)
            {
                Localize(group.buttons[i].text, toggles[i].textId);
            }
            else
            {
                group.buttons[i].text.text = (i + 1).ToString();
            }
        }
        return group;
    }

    static ToggleButtonScript Toggle(string name, ToggleGroup group, string id, MonoBehaviour target, string handler, string argument)
    {
        var go = Node(name, group.transform, typeof(Image), typeof(Button));
        var toggle = go.AddComponent<ToggleButtonScript>();
        toggle.Id = id;
        toggle.text = Label("Text", go.transform);
        var onClick = go.GetComponent<Button>().onClick;
        // The group's listener is added before the window's listener. The group receives the
        // toggle id, and the window receives the argument.
        onClick.AddPersistentListener(group, "handler_buttonClick", id);
        onClick.AddPersistentListener(target, handler, argument);
        return toggle;
    }

    /// <summary>
    /// A button with a ButtonScript and a label; a click calls the target's method with the
    /// argument, as the editor's OnClick list does.
    /// </summary>
    static GameObject Tap(string name, Transform parent, string textId, UnityEngine.Object target, string method, string argument = null)
    {
        var go = Node(name, parent, typeof(Image), typeof(Button));
        // The label starts empty. With a textId, the TextLocalize added by Label supplies the
        // text; without one, the caller writes it.
        var label = Label("Text", go.transform, string.Empty, textId);
        go.AddComponent<ButtonScript>().text = label;
        go.GetComponent<Button>().onClick.AddPersistentListener(target, method, argument);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "", string textId = null)
    {
        var label = Node(name, parent, typeof(Text)).GetComponent<Text>();
        // The text is set literally. A textId only adds a TextLocalize and leaves this text as
        // given.
        label.text = text;
        if (textId != null)
        {
            Localize(label, textId);
        }
        return label;
    }

    static void Localize(Text label, string textId)
    {
        label.gameObject.AddComponent<TextLocalize>().localizeID = textId;
    }

    static Transform Frame(string name, Transform card)
    {
        // Frames are Images that start inactive.
        var frame = Node(name, card, typeof(Image));
        frame.SetActive(false);
        return frame.transform;
    }

    static Image MiniCard(string name, Transform parent, Sprite sprite)
    {
        var image = Node(name, parent, typeof(Image)).GetComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        // Passing a Type list to the GameObject constructor adds those components at creation, so
        // GetComponent on the result finds them.
        var go = new GameObject(name, components);
        if (parent != null)
        {
            // With worldPositionStays false, the node keeps its local transform values. When
            // parent is null, the object stays a root.
            go.transform.SetParent(parent, false);
        }
        return go;
    }
}
