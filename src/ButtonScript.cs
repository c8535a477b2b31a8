/*
 * Tints the linked text while the pointer holds the button down and switches to the other color on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Text text;

    public void OnPointerUp(PointerEventData eventData)
    {
        text.color = new Color32(100, 58, 25, 255);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        text.color = new Color32(200, 91, 94, 255);
    }
}
