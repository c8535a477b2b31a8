using UnityEngine;
using UnityEngine.UI;

public class LooseWindowPlayerRenderer : MonoBehaviour {
    public Image Icon;
    public Text PlayerName;

    public CellRenderer[] cells;

    /// <summary>
    /// Shows an opponent's winning card with either all of its cells or only the cells of the
    /// winning line highlighted.
    /// </summary>
    public void Init(Enemy enemy)
    {
        Icon.sprite = enemy.GetIconSprite();
        PlayerName.text = enemy.GetPlayerName();

        // Карточка с объявленной линией или картой
        CardModel lastWinCard = enemy.LastWinCard;

        for (int i = 0; i < cells.Length; i++)
        {
            Cell cell = lastWinCard.GetCellById(i);
            cells[i].Init( cell, null);
            // Cells with number 0 are left unhighlighted.
            if (cell.Num == 0)
            {
                continue;
            }
            if (enemy.LastWinLine == 0)// когда объявлена карта, показываются все линии
            {
                cells[i].Highlight();
            }
            else // если объявлена линия, то показывается только нужна линия
            {
                if (cell.LineId == enemy.LastWinLine)
                {
                    cells[i].Highlight();
                }
            }
        }
        // Clearing the card here means the same win cannot be shown again; Init must not be called
        // twice for one win.
        enemy.LastWinCard = null;
    }
}
