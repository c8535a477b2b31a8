/*
 * Draws one card cell as a button. A Num of 0 becomes a blank with no click listener; any other
 * number shows its text and reports clicks to the owning CardRenderer. Highlight and UnHighlight
 * switch the background and keep cell.IsSelected in step with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellRenderer : MonoBehaviour
{

    private Image bgImage;
    private Text text;
    private Button button;
    private Cell cell;
    private CardRenderer cardRenderer;
    /// <summary>
    /// Must run before any click, Highlight or UnHighlight, because it caches the components and
    /// the Cell those methods use.
    /// </summary>
    public void Init(Cell _cell,CardRenderer _cardRenderer)
    {
        cell = _cell;
        cardRenderer = _cardRenderer;
        bgImage = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
        button = GetComponent<Button>();

        if (cell.Num == 0)
        {
            bgImage.enabled = false;
            text.text = string.Empty;
        }
        else
        {
            button.onClick.AddListener(handler_onClickListener);
            text.text = cell.Num.ToString();
            bgImage.color = new Color32(255, 255, 255, 0);
        }
    }

    void handler_onClickListener()
    {
        if (cardRenderer != null)
        {
            cardRenderer.CellClicked(cell,this); 
        }
    }

    public void Highlight()
    {
        cell.IsSelected = true;
        bgImage.enabled = true;
        bgImage.color = new Color32(200, 91, 94,255);
    }

    public void UnHighlight()
    {
        cell.IsSelected = false;
        bgImage.enabled = false;
        bgImage.color = new Color32(255,255,255,255);
    }

    public Cell Cell
    {
        get { return cell; }
    }
}
