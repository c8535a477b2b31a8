/*
 * Quit confirmation: Cancel unpauses and hides the dialog, and OK hands off to
 * GameWindowInstance.CloseMe.
 */
using UnityEngine;

public class GameQuitConfirm : MonoBehaviour {

    public GameWindow GameWindowInstance;

	public void handler_cancelClick()
    {
        GameWindow.IsPaused = false;
        gameObject.SetActive(false);
    }

    public void handler_OkClick()
    {
        GameWindowInstance.CloseMe();
    }
}
