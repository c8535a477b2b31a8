/*
 * Forwards pointer press and release on this UI element to BetView, passing ButtonName so one
 * BetView can tell several buttons apart.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BetButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public BetView BetView;

    public string ButtonName;

    public void OnPointerDown(PointerEventData eventData)
    {
        BetView.ButtonPressing(ButtonName);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        BetView.ButtonUp(ButtonName);
    }
}
