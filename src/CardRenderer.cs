/*
 * Draws the player's card and handles both cell clicks and line or card declarations. Init binds
 * each CellRenderer to the model cell with the same index, and cell clicks toggle highlights and
 * light a line or whole-card frame once the model reports it fully selected. handler_lineClick
 * checks a declaration against gameWindow.ShownKegs through the model. It then moves money between
 * GameScript.CurrentBalance and gameWindow.CurrentBank, records the declared target and opens the
 * matching popup. A wrong declaration charges one bet into the bank and pauses play until the
 * message closes, when CloseHandler uses lastLine to clear highlights.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardRenderer : MonoBehaviour {

    /// <summary>
    /// Entry i is bound to model cell id i, so the array order must follow the model's cell ids.
    /// </summary>
    public CellRenderer[] cells;
    
    /// <summary>
    /// Both references are set only by Init; the click and close handlers dereference them, so Init
    /// must run first.
    /// </summary>
    private CardModel cardModel;
    private GameWindow gameWindow;

    public Transform LineOne;
    public Transform LineTwo;
    public Transform LineThree;

    /// <summary>
    /// Whole-card frame, toggled by HightlightCompleteCard.
    /// </summary>
    public Transform CompleteLines;

    public CardModel CardModel
    {
        get { return cardModel; }
    }

    /// <summary>
    /// Asks the model for ids 0 to cells.Length - 1, so the model needs at least that many cells.
    /// </summary>
    public void Init(CardModel cModel, GameWindow gWindow)
    {
        cardModel = cModel;
        gameWindow = gWindow;
        for (int i = 0; i < cells.Length; i++)
        {
            var cell = cModel.GetCellById(i);
            cells[i].Init(cell, this);
        }
    }

    /// <summary>
    /// IsSelected is read before the renderer call, so the branch follows the cell state from
    /// before this click.
    /// </summary>
    public void CellClicked(Cell cell, CellRenderer ren)
    {
        if (cell.IsSelected == false)
        {
            ren.Highlight();

            if (TryToHightlight(cell))
            {
                GameWindow.IsPaused = true;
            }
        }
        else
        {
            ren.UnHighlight();
        }
    }

    /// <summary>
    /// The check depends on the game type: Short and TheeVSThree light the clicked cell's line when
    /// the model reports that line selected, while Simple lights the whole-card frame once every
    /// cell is selected.
    /// </summary>
    bool TryToHightlight(Cell cell)
    {
        if (GameScript.GameType == GameType.Short)
        {
            if (cardModel.IsLineSelected(cell))
            {
                HightLightLine(cell.LineId, true);
            }
        }
        else if (GameScript.GameType == GameType.Simple)
        {
            if (cardModel.IsCardSelected())
            {
                HightlightCompleteCard(true);
            }
        }
        else if (GameScript.GameType == GameType.TheeVSThree
                && cardModel.IsLineSelected(cell))
        {
            HightLightLine(cell.LineId, true);
        }
        return false;
    }

    

    /// <summary>
    /// A return of 0 from the model means the card matches the shown kegs; PlayerRenderer treats 1
    /// as one step from complete.
    /// </summary>
    bool CheckSimple(List<int> shownKegs)
    {
        return cardModel.CheckSimple(shownKegs) == 0;
    }

    /// <summary>
    /// Failed target of the last wrong declaration: -1 for the whole card, otherwise the line id;
    /// CloseHandler reads it after the message closes.
    /// </summary>
    int lastLine = -1;
    // возвращает TRUE - если объявил линию правильно
    // FALSE - объявил неправильно
    bool CheckShort(List<int> shownKegs, int lineId)
    {
        bool aboutToClose = false; // нельзя объявлять последнюю линию
        int result = cardModel.CheckShort(shownKegs, out aboutToClose, lineId);
        // The flag is checked before the result, so a declaration made while it is set is wrong
        // even if the model found a line.
        if (aboutToClose)
        {
            return false;
        }
        if (result != -1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Declared line ids are kept as the strings passed in ("1", "2", "3"); CardClicked is set only
    /// after a correct full-card declaration and blocks every later declaration.
    /// </summary>
    public List<string> ClickedLines = new List<string>();
    public bool CardClicked;
    /// <summary>
    /// lineId is either "full" or a numeric string; any other text makes Convert.ToInt32 throw
    /// FormatException.
    /// </summary>
    public void handler_lineClick(string lineId)
    {
        if (CardClicked || ClickedLines.Contains(lineId))
        {
            return;
        }

        List<Enemy> clickedEnemyes = new List<Enemy>();
        bool isSuccessed = false;

        if (lineId == "full")
        {
            if (CheckSimple(gameWindow.ShownKegs) == true)
            {
                isSuccessed = true;
                // The returned opponents are used below as co-winners: each one's LastWinCard is
                // inspected.
                clickedEnemyes = gameWindow.CheckEnemyes(false);
            }
            else
            {
                // Returning here skips all bookkeeping, so the card can be declared again after
                // paying the penalty.
                ShowWrongDeclare(-1);
                return;
            }
        }
        else if (CheckShort(gameWindow.ShownKegs, System.Convert.ToInt32(lineId)))
        {
            clickedEnemyes = gameWindow.CheckEnemyes(false);
            if (GameScript.GameType == GameType.Short)
            {
                isSuccessed = true;   
            }
            else if (GameScript.GameType == GameType.TheeVSThree)
            {
                if (clickedEnemyes.Count == 0)
                {
                    if (lineId == "1")
                    {
                        Debug.Log("[три на три], все кероме меня доставляют в банк");
                        // Example: Bet 100 and PlayersAmount 3 add 200 to the bank.
                        gameWindow.CurrentBank += GameScript.Bet * (GameScript.PlayersAmount - 1);
                        GameScript.SavePlayer();
                        ClickedLines.Add(lineId);
                        // Returns before the common bookkeeping, which is why the line is added to
                        // ClickedLines just above.
                        gameWindow.Show3Vs3PopUp(1, clickedEnemyes);
                        return;
                    }
                    else if (lineId == "2")
                    {
                        Debug.Log("[три на три], я забираю пол банка, все доставляют, БЫЛО " +
                                  "CurrentBalance: " + GameScript.CurrentBalance + ", CurrentBank: " + gameWindow.CurrentBank);
                        // Example: bank 400, Bet 100, 3 players: the player gets 200, then the
                        // bank becomes 400 - 200 + 200 = 400.
                        var win = gameWindow.CurrentBank/2;
                        GameScript.CurrentBalance += win;
                        GameScript.TotalMoneyWin += win;
                        // The score is registered only when a RateScript exists in the scene.
                        var rateScript = FindObjectOfType<RateScript>();
                        if (rateScript != null)
                        {
                            rateScript.RegisterScore(GameScript.TotalMoneyWin);   
                        }
                        // Half the bank is removed before the other players' bets are added, so
                        // the payout and the removal use the same bank value.
                        gameWindow.CurrentBank -= gameWindow.CurrentBank / 2;
                        gameWindow.CurrentBank += GameScript.Bet*(GameScript.PlayersAmount - 1);
                        GameScript.SavePlayer();
                        ClickedLines.Add(lineId);
                        gameWindow.Show3Vs3PopUp(2, clickedEnemyes);
                        Debug.Log("[три на три], я забираю пол банка, все доставляют, СТАЛО " +
                                  "CurrentBalance: " + GameScript.CurrentBalance + ", CurrentBank: " + gameWindow.CurrentBank);
                        return;
                    }
                    else if (lineId == "3")
                    {
                        Debug.Log("[три на три], я выииграл");
                        isSuccessed = true;
                    }
                }
                else
                {
                    // isSuccessed stays false here, so the line is not recorded and the svara
                    // block below is skipped.
                    gameWindow.Show3Vs3PopUp(-1, clickedEnemyes);
                }
            }
        }
        else
        {
            // lastLine receives the line id, so CloseHandler clears only that line.
            ShowWrongDeclare(System.Convert.ToInt32(lineId));
            return;
        }

        // если линию объявили праильно _successed - то закрываем её
        if (isSuccessed)
        {
            // A full-card success sets CardClicked instead of adding "full" to ClickedLines.
            if (lineId == "full")
            {
                CardClicked = true;
            }
            else
            {
                ClickedLines.Add(lineId);    
            }
        }

        if (isSuccessed == true && clickedEnemyes.Count > 0)
        {
            Debug.Log("СВАРА едрить её " + clickedEnemyes.Count);
            if (GameScript.GameType == GameType.Short
                || GameScript.GameType == GameType.TheeVSThree)
            {
                // Keeps only the co-winners whose winning card has every line closed.
                List<Enemy> enemyes = new List<Enemy>();
                foreach (Enemy e in clickedEnemyes)
                {
                    if (e.LastWinCard.IsAllLinesClosed())
                    {
                        enemyes.Add(e);
                    }
                }

                // There are four outcomes. If both the player's card and some co-winner's card are
                // closed, the player takes a share. If only the player's card is closed, the
                // player wins. If only a co-winner's card is closed, the popup excludes the
                // player. If neither is closed, the player pays a bet.
                if (cardModel.IsCardClosed()
                    && enemyes.Count > 0)
                {
                    // The divisor is the count of opponents who did not share the win, and at
                    // least 1, so with all of them sharing it the player's share is one bet.
                    int win = GameScript.Bet / Mathf.Max(1, GameScript.PlayersAmount-1 - clickedEnemyes.Count);
                    GameScript.CurrentBalance += win;
                    GameScript.SavePlayer();
                    gameWindow.ShowLastSvaraPopUp(true, clickedEnemyes, win);
                }
                else if (cardModel.IsCardClosed())
                {
                        gameWindow.IAmWin();
                }
                else if(enemyes.Count > 0)
                {
                    gameWindow.ShowLastSvaraPopUp(false, clickedEnemyes, 0);
                }
                else
                {
                    GameScript.CurrentBalance -= GameScript.Bet;
                    // Example: Bet 100, 4 players, 1 co-winner: the balance loses 100 and the bank
                    // gains 100 * (4 - 1 - 1) = 200.
                    gameWindow.CurrentBank += GameScript.Bet*(GameScript.PlayersAmount - 1 - clickedEnemyes.Count);
                    gameWindow.Show3Vs3PopUp(-1, clickedEnemyes);
                }
            }
            else if (GameScript.GameType == GameType.Simple)
            {
                // Simple mode filters on a fully closed card instead and splits the outcomes on
                // whether gameWindow still has free cards.
                List<Enemy> enemyes = new List<Enemy>();
                foreach (Enemy e in clickedEnemyes)
                {
                    if (e.LastWinCard.IsCardClosed())
                    {
                        enemyes.Add(e);
                    }
                }
                if (gameWindow.HasFreeCards() == false
                    && enemyes.Count > 0)
                {
                    // Integer division: Bet 100, 5 players and 1 co-winner give 100 / 3 = 33, and
                    // the remainder is dropped.
                    int win = GameScript.Bet / Mathf.Max(1, GameScript.PlayersAmount - 1 - clickedEnemyes.Count);
                    GameScript.CurrentBalance += win;
                    GameScript.SavePlayer();
                    gameWindow.ShowLastSvaraPopUp(true, clickedEnemyes, win);
                }
                else if (enemyes.Count > 0)
                {
                    gameWindow.ShowLastSvaraPopUp(false, clickedEnemyes, 0);
                }
                else
                {
                    GameScript.CurrentBalance -= GameScript.Bet;
                    gameWindow.CurrentBank += GameScript.Bet * (GameScript.PlayersAmount - 1 - clickedEnemyes.Count);
                    gameWindow.Show3Vs3PopUp(-1, clickedEnemyes);
                }
            }
        }
        else if (isSuccessed == true)
        {
            // Success with no co-winners is a plain win.
            gameWindow.IAmWin();
        }
    }


    public void HightlightCompleteCard(bool val)
    {
        CompleteLines.gameObject.SetActive(val);
    }

    /// <summary>
    /// Ids outside 1 to 3 change nothing.
    /// </summary>
    private void HightLightLine(int lineId, bool val)
    {
        if (lineId == 1)
        {
            LineOne.gameObject.SetActive(val);
        }
        if (lineId == 2)
        {
            LineTwo.gameObject.SetActive(val);
        }
        if (lineId == 3)
        {
            LineThree.gameObject.SetActive(val);
        }
    }

    /// <summary>
    /// Moves one bet from the player's balance into the bank. The message shows the bet and keeps
    /// the game paused until its close button runs CloseHandler.
    /// </summary>
    void ShowWrongDeclare(int _lastLine)
    {
        lastLine = _lastLine;
        GameScript.CurrentBalance -= GameScript.Bet;
        var gameWindow = FindObjectOfType<GameWindow>();
        gameWindow.CurrentBank += GameScript.Bet;
        StandartMessageScreen.Create(MessageType.WrongDeclare, this.gameWindow.transform, GameScript.Bet.ToString(), CloseHandler);
        GameWindow.IsPaused = true;
    }

    /// <summary>
    /// Unpauses, then unhighlights the failed target's cells whose numbers have not been shown, so
    /// cells matching called kegs stay marked; -1 covers every cell of the card.
    /// </summary>
    private void CloseHandler()
    {
        GameWindow.IsPaused = false;
        if (lastLine == -1)
        {
            HightlightCompleteCard(false);
            foreach (CellRenderer c in cells)
            {
                if ((gameWindow.ShownKegs.Contains(c.Cell.Num) == false))
                {
                    c.UnHighlight();
                }
            }
        }
        else
        {
            HightLightLine(lastLine, false);
            foreach (CellRenderer c in cells)
            {
                if (c.Cell.LineId == lastLine && (gameWindow.ShownKegs.Contains(c.Cell.Num) == false))
                {
                    c.UnHighlight();
                }
            }
        }
    }
}
