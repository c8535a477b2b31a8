/*
 * Resets the player scroll view to its left edge 0.2 seconds after start, and the arrow buttons
 * move it by 0.05 of the range per click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayersScroller : MonoBehaviour {
    public ScrollRect scrollRect;
    
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.2f);
        scrollRect.horizontalNormalizedPosition = 0f;
    }

    public void handler_leftButtonClick()
    {
        scrollRect.horizontalNormalizedPosition -= 0.05f;
    }

    public void handler_rightButtonClick()
    {
        scrollRect.horizontalNormalizedPosition += 0.05f;
    }
}
