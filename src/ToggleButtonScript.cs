/*
 * Colours a text label for pointer presses: red while held down and brown when released.
 * ToggleGroup also calls SetState, matching Id to mark the selected button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ToggleButtonScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Text text;

    public string Id;

    public void OnPointerUp(PointerEventData eventData)
    {
        SetState(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SetState(true);
    }


    public void SetState(bool state)
    {
        if (state)
        {
            text.color = new Color32(200, 91, 94, 255);
        }
        else
        {
            text.color = new Color32(100, 58, 25, 255);
        }
    }
}
