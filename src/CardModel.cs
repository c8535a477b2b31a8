/*
 * Models one lotto card of 27 cells in three rows of nine, where a nonzero number counts as
 * covered only once it has been shown and its cell is selected. CheckSimple closes the whole card
 * when no number is left. CheckShort closes rows one at a time and remembers each closed row, so
 * each row is reported once. Reset clears these flags and all selections so the card can be
 * reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class CardModel
{
    List<Cell> cells;
    public int CardId;
    /// <summary>
    /// Set by CheckSimple once every number is covered, after which later CheckSimple calls return
    /// 10 at once.
    /// </summary>
    bool alreadyChecked;
    bool line1AlreadyChecked;
    bool line2AlreadyChecked;
    bool line3AlreadyChecked;

    public CardModel(int _cardId)
    {

        cells = new List<Cell>();
        CardId = _cardId;
    }

    public void Reset()
    {
        alreadyChecked = false;
        line1AlreadyChecked = false;
        line2AlreadyChecked = false;
        line3AlreadyChecked = false;
        IsEnemyCard = false;

        foreach (Cell item in cells)
        {
            item.IsSelected = false;
        }
    }

    /// <summary>
    /// Setting true marks every cell selected, so only whether a number was shown matters, and
    /// false clears all selections.
    /// </summary>
    public bool IsEnemyCard
    {
        set
        {
            foreach (Cell item in cells)
            {
                item.IsSelected = value;
            }
        }
    }

    public void AddCell(string cell, int line)
    {
        // Convert.ToInt32 needs integer text; a zero cell is a blank and every check skips it.
        cells.Add(new Cell { Num = Convert.ToInt32(cell), LineId = line });
    }

    public bool IsAllLinesClosed()
    {
        return line1AlreadyChecked && line2AlreadyChecked && line3AlreadyChecked;
    }

    /// <summary>
    /// True when no nonzero cell on the given cell's line is still unselected; shown numbers are
    /// not consulted here.
    /// </summary>
    public bool IsLineSelected(Cell cell)
    {
        foreach (Cell item in cells)
        {
            if (item.LineId == cell.LineId && item.Num != 0 && !item.IsSelected)
            {
                return false;
            }
        }
        return true;
    }

    public bool IsCardSelected()
    {
        foreach (Cell item in cells)
        {
            if (item.Num != 0 && !item.IsSelected)
            {
                return false;
            }
        }
        return true;
    }

    public Cell GetCellById(int id)
    {
        // Ids at or past the cell count give null.
        if (id < cells.Count)
        {
            return cells[id];
        }
        return null;
    }

    public bool IsCardClosed()
    {
        return alreadyChecked;
    }

    public int CheckShort(List<int> shownKegs, out bool aboutToClose, int lineId)
    {
        aboutToClose = false;
        // With an explicit line only that row is checked, giving its id if complete or else -1,
        // and its closed flag is left as is.
        if (lineId != -1)
        {
            if (checkLine(lineId, shownKegs) == 0)
            {
                return lineId;
            }
            else
            {
                return -1;
            }
        }

        // Closed lines are checked first, then lines one number short, each in order; only the
        // first match is reported, and one remaining number sets aboutToClose for that line.
        if (!line1AlreadyChecked && checkLine(1, shownKegs) == 0)
        {
            line1AlreadyChecked = true;
            return 1;
        }
        if (!line2AlreadyChecked && checkLine(2, shownKegs) == 0)
        {
            line2AlreadyChecked = true;
            return 2;
        }
        if (!line3AlreadyChecked && checkLine(3, shownKegs) == 0)
        {
            line3AlreadyChecked = true;
            return 3;
        }
        if (!line1AlreadyChecked && checkLine(1, shownKegs) == 1)
        {
            aboutToClose = true;
            return 1;
        }
        if (!line2AlreadyChecked && checkLine(2, shownKegs) == 1)
        {
            aboutToClose = true;
            return 2;
        }
        if (!line3AlreadyChecked && checkLine(3, shownKegs) == 1)
        {
            aboutToClose = true;
            return 3;
        }
        return -1;
    }

    public int CheckSimple(List<int> shownKegs)
    {
        if (alreadyChecked)
        {
            return 10;
        }

        // Counts nonzero cells not yet covered: 15 numbers with 14 shown and selected gives 1, and
        // the card stays open.
        int notShownKegs = 0;
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i].Num != 0)
            {
                if (!shownKegs.Contains(cells[i].Num))
                {
                    notShownKegs++;
                }
                else if (!cells[i].IsSelected)
                {
                    notShownKegs++;
                }
            }
        }

        alreadyChecked = notShownKegs == 0;
        return notShownKegs;
    }

    public int CheckThreeVsThree(List<int> shownKegs)
    {
        return -1;
    }

    int checkLine(int lId, List<int> shownKegs)
    {
        // Rows map to cell ranges 0–8, 9–17 and 18–26, and any lId other than 2 or 3 reads row 1;
        // fewer than 27 cells makes the indexing throw.
        int start = 0;
        int end = 8;
        if (lId == 2)
        {
            start = 9;
            end = 17;
        }
        else if (lId == 3)
        {
            start = 18;
            end = 26;
        }
        int notShownKegs = 0;
        for (int i = start; i <= end; i++)
        {
            if (cells[i].Num != 0)
            {
                if (!shownKegs.Contains(cells[i].Num))
                {
                    notShownKegs++;
                }
                else if (!cells[i].IsSelected)
                {
                    notShownKegs++;
                }
            }
        }
        return notShownKegs;
    }

    bool isSelected(int numId)
    {
        Debug.Log("isSelected " + numId);
        return true;
    }

}
