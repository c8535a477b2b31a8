/*
 * Runs one round of a number-drawing card game. OnEnable clears the last round, refills a pool
 * with the numbers 1 to 90, shuffles the card models parsed from CardsAsset, and deals them from
 * one running index: first to the player, then to each of PlayersAmount − 1 enemies. It then sets
 * the bank to bet × players and starts the SpawnKeg coroutine. Each draw removes a random number
 * from the pool, updates the labels, checks enemy cards, and lets CheckSvaraWithEnemyes decide by
 * GameType whether play goes on, a tie popup opens or the lose popup opens. The static IsPaused
 * flag is the shared brake: popups set it, the draw loop skips while it is set, and CloseMe clears
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;


public class GameWindow : MyWindow
{
    /// <summary>
    /// Parsed afresh by XMLHelper.ParceCards on every OnEnable, so each round shuffles a new list.
    /// </summary>
    public TextAsset CardsAsset;
    public CardRenderer CardInstance;
    public LoosePopUp LooseGameObject;
    public ThreeVsThreePopUp ThreeVSThree;
    public SvaraPopUp SvaraPopUp;
    public GameQuitConfirm GameQuitConfirmPopUp;
    [Space(20)]
    public Image KegBg;
    public Text KegText;
    public Text SvaraText;
    public Text TurnAmountText;
    public Text TotalBalanceText;

    /// <summary>
    /// Lastcard1 shows the newest entry of ShownKegs and Lastcard5 the fifth newest;
    /// AddToLastestCard fills them.
    /// </summary>
    public Text Lastcard1;
    public Text Lastcard2;
    public Text Lastcard3;
    public Text Lastcard4;
    public Text Lastcard5;

    [Space(20)]
    public Text BankAmount;
    public Transform CardsList;
    /// <summary>
    /// Parent of the enemy renderers; the PlayerRenderer prefab must carry a PlayerRenderer
    /// component, or GetComponent in SpawnEnemyes returns null.
    /// </summary>
    [Space(20)]
    public Transform PlayersList;
    public GameObject PlayerRenderer;

    /// <summary>
    /// Numbers not yet drawn this round. Each draw removes its number, so no number repeats within
    /// a round.
    /// </summary>
    private List<int> kegs;
    /// <summary>
    /// Every draw of the round in order, oldest first; enemy cards are checked against it.
    /// </summary>
    public List<int> ShownKegs;

    private int CurentKeg;

    /// <summary>
    /// One renderer per enemy, created lazily in SpawnEnemyes and destroyed by the next OnEnable.
    /// </summary>
    private List<PlayerRenderer> Enemyes;
    private List<CardRenderer> MyCards;
    /// <summary>
    /// Draw counter shown on TurnAmountText.
    /// </summary>
    private int TursPassed;
    private float spawnDelay = 4f;


    /// <summary>
    /// The pot. It starts at bet × players, grows or is halved in the tie branches, and IAmWin pays
    /// all of it to the player.
    /// </summary>
    [HideInInspector]
    public int CurrentBank;

    /// <summary>
    /// Used only by Shuffle; the draws use UnityEngine.Random.
    /// </summary>
    private System.Random rng = new System.Random();

    public static bool IsPaused;

    /// <summary>
    /// Next position in the shuffled deck. With 3 cards and 4 players, the player takes 0–2 and the
    /// enemies take 3–11, so the deck needs at least CardsAmount × PlayersAmount entries.
    /// </summary>
    private int nextCardIndex;

    private void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so showing the window again never adds a
        // second handler.
        GameScript.BalanceUpdated += OnBalanceUpdated;
        // A reused window first drops the last round's draws, turns, cards and enemies.
        ShownKegs = new List<int>();
        TursPassed = 0;
        if (MyCards != null)
        {
            MyCards.ForEach(card => Destroy(card.gameObject));
            MyCards.Clear();
        }
        if (Enemyes != null)
        {
            Enemyes.ForEach(enemy => Destroy(enemy.gameObject));
            Enemyes.Clear();
        }
        kegs = new List<int>();
        for (int i = 1; i <= 90; i++)
        {
            kegs.Add(i);
        }

        var allCards = XMLHelper.ParceCards(CardsAsset.text);
        Shuffle(allCards);

        // Reset before dealing, so the player's cards always come from the top of the new deck.
        nextCardIndex = 0;

        SpawnMyCards(allCards);
        SpawnEnemyes(allCards);
        IsPaused = false;

        // The player's own bet was already taken from the balance in
        // PreGameParametrsWindow.handler_playGame. Example: bet 100 with 4 players gives a bank of
        // 400.
        CurrentBank = GameScript.Bet * GameScript.PlayersAmount;
        BankAmount.text = (string)GameLanguage.GetText("gamewindow_bank") + CurrentBank.ToString();
        // Delay per draw: Simple 6 s, Middle 4 s, anything else 2.5 s. The coroutine reads this
        // field on each loop, so it starts once the field is set.
        if (GameScript.Complicacy == GameComplicacy.Simple)
        {
            spawnDelay = 6f;
        }
        else if (GameScript.Complicacy == GameComplicacy.Middle)
        {
            spawnDelay = 4f;
        }
        else {
            spawnDelay = 2.5f;
        }
        // Unity stops coroutines when the object is deactivated, so each enable starts a single
        // fresh draw loop.
        StartCoroutine(SpawnKeg());
    }

    private void OnDisable()
    {
        GameScript.BalanceUpdated -= OnBalanceUpdated;
    }

    /// <summary>
    /// Event-driven refresh; Update also catches balance changes that raise no event.
    /// </summary>
    private void OnBalanceUpdated()
    {
        TotalBalanceText.text = (string)GameLanguage.GetText("gamewindow_balance") + GameScript.CurrentBalance.ToString();
    }

    /// <summary>
    /// Last values written to the labels. Both start at 0, so a nonzero bank or balance is written
    /// on the first Update.
    /// </summary>
    private int cashedBank;
    private int cashedBalance;
    private void Update()
    {
        //временный костыль чтобы лишний раз не устанавливать строку будем проверять
        if (cashedBank != CurrentBank) {
            cashedBank = CurrentBank;
            BankAmount.text = (string)GameLanguage.GetText("gamewindow_bank") + CurrentBank.ToString();
        }
        if (cashedBalance != GameScript.CurrentBalance) {
            cashedBalance = GameScript.CurrentBalance;
            TotalBalanceText.text = (string)GameLanguage.GetText("gamewindow_balance") + GameScript.CurrentBalance.ToString();
        }
    }

    public void handler_backButtonClick() {
        // Stops draws while the quit confirmation is open.
        IsPaused = true;
        GameQuitConfirmPopUp.gameObject.SetActive(true);
    }


    /// <summary>
    /// Clears the pause, saves, then pops this window through UIController.Back, which closes it.
    /// </summary>
    public void CloseMe() {
        IsPaused = false;
        GameScript.SavePlayer();
        Analytics.CustomEvent("closeGame", new Dictionary<string, object> { });
        UIController.Instance.Back();
        FyberPluginScript.Instance.ShowInterstetial();
    }


    public void IAmWin()
    {
        // The message screen shows the bank and calls CloseMe when dismissed.
        StandartMessageScreen.Create(MessageType.GameWin, transform,
            CurrentBank.ToString(),
            CloseMe);

        IsPaused = true;
        GameScript.CurrentBalance += CurrentBank;
        GameScript.TotalGamesWin ++;

        // Keeps the largest single bank ever won.
        GameScript.MaxMoneyWin = Mathf.Max(GameScript.MaxMoneyWin, CurrentBank);
        GameScript.TotalMoneyWin += CurrentBank;
        GameScript.SavePlayer();
        Analytics.CustomEvent("finishGame", new Dictionary<string, object>
        {
            { "isWin", true },
            { "bank", CurrentBank },
        });
        CollectAchievement();
    }

    /// <summary>
    /// Returns quietly when the scene has no RateScript. Otherwise it registers the total won as a
    /// score. In each sequence it advances only the first achievement not yet completed: by 1 for
    /// game wins, and by the bank for coins. Example: if the first win achievement is done, the
    /// second one gets 1.
    /// </summary>
    private void CollectAchievement() {
        var rateScript = FindObjectOfType<RateScript>();
        if (rateScript == null)
        {
            return;
        }
        rateScript.RegisterScore(GameScript.TotalMoneyWin);
        foreach (var achievementName in MainGoogleRate.GAME_WIN_SEQUENCE)
        {
            if (!rateScript.IsAchievementCompleted(achievementName))
            {
                rateScript.RegistarAchivement(achievementName, 1);
                break;
            }
        }

        foreach (var achievementName in MainGoogleRate.GAME_COINST_WIN_SEQUENCE)
        {
            if (!rateScript.IsAchievementCompleted(achievementName))
            {
                rateScript.RegistarAchivement(achievementName, CurrentBank);
                break;
            }
        }
    }

    /// <summary>
    /// Given to SvaraPopUp.LastSvara as the callback for the player's tie win; it reports the win
    /// and leaves the game.
    /// </summary>
    private void WinWindowHandler() {
        Analytics.CustomEvent("finishGame", new Dictionary<string, object>
        {
            { "isWin", true },
            { "bank", CurrentBank },
        });
        IsPaused = false;
        CloseMe();
    }



    private IEnumerator SpawnKeg()
    {

        // The wait runs even while paused, so the pause is polled once per spawnDelay, and a draw
        // comes at most one delay after unpausing.
        while (true) {
            yield return new WaitForSeconds(spawnDelay);
            if (!GameWindow.IsPaused)
            {
                // An empty pool ends the loop for good.
                if (kegs.Count == 0)
                {
                    Debug.Log("list is over, game over, до сюда по идее невозможно дойти так как кто нить да закроет всё карту или линию");
                    yield break;
                }

                // Picks an index, then removes the entry by value; the numbers are unique, so
                // exactly that entry goes.
                var random = UnityEngine.Random.Range(0, kegs.Count);
                CurentKeg = kegs[random];
                kegs.Remove(CurentKeg);
                KegText.text = CurentKeg.ToString();
                //register keg to latest s
                AddToLastestCard();
                ShownKegs.Add(CurentKeg);
                // With true, the newest draw is dropped from the check while more than one draw
                // exists: [5, 17, 42] is checked as [5, 17], but a first draw [5] is checked as
                // [5].
                var enemyesWin = CheckEnemyes(true);
               
                // True ends the loop. False keeps it running, and the turn counter still rises
                // even when a popup has just paused play.
                if (CheckSvaraWithEnemyes(enemyesWin)) {
                    yield break;
                }

                TursPassed++;
                TurnAmountText.text = (string)GameLanguage.GetText("gamewindow_turn") + " " + TursPassed.ToString();
                TotalBalanceText.text = (string)GameLanguage.GetText("gamewindow_balance") + " " + GameScript.CurrentBalance.ToString();
            }
        }
    }

    /// <summary>
    /// Returns true only for a loss in Short, with a single winner, or in Simple. Every other
    /// outcome stops draws through IsPaused and returns false.
    /// </summary>
    public bool CheckSvaraWithEnemyes(List<Enemy> enemyesWin) {
        // With no winners, every GameType branch does nothing and false is returned.
        if (GameScript.GameType == GameType.TheeVSThree)
        {
            var allLinesClosed = new List<Enemy>();
            foreach (var next in enemyesWin)
            {
                if (next.LastWinCard.IsAllLinesClosed())
                {
                    allLinesClosed.Add(next);
                }
            }
            // Two or more winners whose last winning card has every line closed lose the game
            // outright. A single such winner falls through to the LastWinLine checks.
            if (allLinesClosed.Count > 1)
            {
                ShowLoseWindow(allLinesClosed);
            }
            else if (enemyesWin.Count > 1)
            {
                Debug.Log("СВАРА СРЕДИ ВРАГОВ, последние линии проверили выше");
                InitOnlyEnemyesSvara(enemyesWin);
                // The bank grows by one bet per enemy not in the tie. Example: bet 100, 5 players
                // and 2 tied enemies add 100 × (5 − 1 − 2) = 200.
                CurrentBank += GameScript.Bet * (GameScript.PlayersAmount - 1 - enemyesWin.Count);
                enemyesWin.Clear();
            }
            else if (enemyesWin.Count == 1)
            {
                if (enemyesWin[0].LastWinLine == 1)
                {
                    Debug.Log("у врага первая линия, у меня уменьшется балланс на ставку, стопаем отображаем окно");
                    GameScript.CurrentBalance -= GameScript.Bet;
                    CurrentBank += GameScript.Bet * (GameScript.PlayersAmount - 1);
                    Show3Vs3PopUp(1, enemyesWin);
                    IsPaused = true;
                    enemyesWin.Clear();
                }
                else if (enemyesWin[0].LastWinLine == 2)
                {
                    Debug.Log("у врага вторая линия, выпиливаем пол банка");
                    GameScript.CurrentBalance -= GameScript.Bet;
                    // Integer division: a bank of 401 becomes 200 before the enemies' bets are
                    // added.
                    CurrentBank = CurrentBank / 2;
                    CurrentBank += GameScript.Bet * (GameScript.PlayersAmount - 1);
                    Show3Vs3PopUp(2, enemyesWin);
                    enemyesWin.Clear();
                }
                else if (enemyesWin[0].LastWinLine == 3)
                {
                    Debug.Log("у врага третья линия, геймовер");
                    ShowLoseWindow(enemyesWin);
                }
            }
        }
        else if (GameScript.GameType == GameType.Short)
        {
            var allLinesClosed = new List<Enemy>();
            foreach (var next in enemyesWin)
            {
                if (next.LastWinCard.IsAllLinesClosed())
                {
                    allLinesClosed.Add(next);
                }
            }

            if (allLinesClosed.Count > 1)
            {
                ShowLoseWindow(allLinesClosed);
            }
            else if (enemyesWin.Count > 1)
            {
                Debug.Log("СВАРА СРЕДИ ВРАГОВ, здесь над только проверить не последние это у них линии если да, то распиливаем среди них банк");
                InitOnlyEnemyesSvara(enemyesWin);
                CurrentBank += GameScript.Bet * (GameScript.PlayersAmount - 1 - enemyesWin.Count);
                enemyesWin.Clear();
            }
            else if (enemyesWin.Count == 1)
            {
                Debug.Log("проигрыш вызвался тут ");
                ShowLoseWindow(enemyesWin);
                return true;
            }
        }
        else if (GameScript.GameType == GameType.Simple)
        {
            // Collects the winners with no open card left.
            var noFreeCard = new List<Enemy>();
            foreach (var next in enemyesWin) {
                if (!next.HasFreeCard()) {
                    noFreeCard.Add(next);
                }
            }


            // A tie counts only when every tied enemy still has an open card. Several winners of
            // whom any has no open card left end the game as a single winner does.
            if (enemyesWin.Count > 1 && noFreeCard.Count == 0)
            {
                Debug.Log("СВАРА СРЕДИ ВРАГОВ, здесь над только проверить не последние это у них линии если да, то распиливаем среди них банк");
                InitOnlyEnemyesSvara(enemyesWin);
                CurrentBank += GameScript.Bet * (GameScript.PlayersAmount - 1 - enemyesWin.Count);
                enemyesWin.Clear();
            }
            else if (enemyesWin.Count > 0)
            {
                ShowLoseWindow(enemyesWin);
                return true;
            }
        }
        return false;
    }

    public List<Enemy> CheckEnemyes(bool isSubstacted)
    {
        // Works on a copy, so dropping the newest draw leaves ShownKegs intact.
        List<int> tempShownKegs = new List<int>();
        tempShownKegs.AddRange(ShownKegs);
        if (isSubstacted && tempShownKegs.Count > 1)
        {
            tempShownKegs.RemoveAt(tempShownKegs.Count - 1);
        }
        List<Enemy> winners = new List<Enemy>();
        foreach (var enemy in Enemyes)
        {
            if (enemy.CheckCard(tempShownKegs))
            {
                // Returns the Enemy models, not the renderers, of the enemies whose CheckCard
                // accepts the draws.
                winners.Add(enemy.Enemy);
            }
        }
        return winners;
    }



    public void InitOnlyEnemyesSvara(List<Enemy> enemyesWin) {
        // The popup is activated before Init, then draws pause until something clears IsPaused.
        ThreeVSThree.gameObject.SetActive(true);
        ThreeVSThree.InitOnlyEnemyesSvara(enemyesWin);
        IsPaused = true;
    }

    public void Show3Vs3PopUp(int lineId, List<Enemy> enemyesWin) {
        ThreeVSThree.gameObject.SetActive(true);
        ThreeVSThree.Init(lineId, enemyesWin);
        IsPaused = true;
    }

    public void ShowLastSvaraPopUp(bool isIInclude, List<Enemy> enemyes, int winAmount) {
        // Stops the draw loop itself rather than just pausing it, so play cannot resume in this
        // window.
        StopAllCoroutines();
        IsPaused = true;
        if (isIInclude)
        {
            SvaraPopUp.gameObject.SetActive(true);
            SvaraPopUp.LastSvara(winAmount, enemyes, WinWindowHandler);
        }
        else {
            InitOnlyEnemyesSvara(enemyes);
        }
    }

    /// <summary>
    /// Passes this window so the popup can call back into it; the player is saved because the bet
    /// is already spent.
    /// </summary>
    public void ShowLoseWindow(List<Enemy> enemyesWin)
    {
        LooseGameObject.gameObject.SetActive(true);
        LooseGameObject.Init(enemyesWin, this);
        GameScript.SavePlayer();
        IsPaused = true;
    }


    /// <summary>
    /// Each clone takes the next deck entry; SetParent with false lets CardsList's layout place the
    /// card.
    /// </summary>
    private void SpawnMyCards(List<CardModel> cards)
    {

        for (int i = 0; i < GameScript.CardsAmount; i++)
        {
            var cardInstance = Instantiate(CardInstance);
            var tempCardModel = cards[nextCardIndex];
            nextCardIndex++;
            cardInstance.Init(tempCardModel, this);
            cardInstance.transform.SetParent(CardsList, false);
            if (MyCards == null)
            {
                MyCards = new List<CardRenderer>();
            }
            MyCards.Add(cardInstance);
        }
    }

    /// <summary>
    /// True while at least one of the player's cards is not closed.
    /// </summary>
    public bool HasFreeCards()
    {
        // Counts the player's cards that are not closed; an empty MyCards yields false.
        int openCards = 0;
        foreach (var card in MyCards)
        {
            if (!card.CardModel.IsCardClosed())
            {
                openCards++;
            }
        }
        return openCards > 0;
    }

    /// <summary>
    /// In-place Fisher–Yates. Each step swaps position n with a random index in 0..n. For 3 items:
    /// n=2 picks from 0..2, then n=1 picks from 0..1. Lists of 0 or 1 item stay unchanged.
    /// </summary>
    public void Shuffle<T>(IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Fills up to five labels newest first; labels beyond ShownKegs.Count keep their current text.
    /// </summary>
    private void AddToLastestCard() {
        if (ShownKegs.Count > 0)
        {
            Lastcard1.text = ShownKegs[ShownKegs.Count - 1].ToString();
        }
        if (ShownKegs.Count > 1)
        {
            Lastcard2.text = ShownKegs[ShownKegs.Count - 2].ToString();
        }
        if (ShownKegs.Count > 2)
        {
            Lastcard3.text = ShownKegs[ShownKegs.Count - 3].ToString();
        }
        if (ShownKegs.Count > 3)
        {
            Lastcard4.text = ShownKegs[ShownKegs.Count - 4].ToString();
        }
        if (ShownKegs.Count > 4)
        {
            Lastcard5.text = ShownKegs[ShownKegs.Count - 5].ToString();
        }
    }


    private void SpawnEnemyes(List<CardModel> cards)
    {
       
        // Eight ids are shuffled, so enemies get distinct random ids; PlayersAmount must not
        // exceed 9.
        var enemyIds = new List<int> {0,1,2,3,4,5,6,7 };
        Shuffle(enemyIds);
        for (int i = 0; i < GameScript.PlayersAmount - 1; i++)
        {
            var enemy = new Enemy(enemyIds[i]);
            for (int j = 0; j < GameScript.CardsAmount; j++)
            {
                var tempCardModel = cards[nextCardIndex];
                nextCardIndex++;
                enemy.AddCard(tempCardModel);
            }
            var enemyRendererObj = Instantiate(PlayerRenderer);
            // Each enemy takes CardsAmount consecutive deck entries after the player's cards.
            enemyRendererObj.transform.SetParent(PlayersList, false);
            var rendererInstance = enemyRendererObj.GetComponent<PlayerRenderer>();
            rendererInstance.Init(enemy);
            if (Enemyes == null)
            {
                Enemyes = new List<PlayerRenderer>();
            }
            Enemyes.Add(rendererInstance);
        }
    }

}
