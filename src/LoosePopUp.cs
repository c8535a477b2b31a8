/*
 * Loss popup. Init stores the game window and rebuilds the opponent list, one PlayerPrefab
 * instance per enemy. Closing unpauses and hides the popup, sends a finishGame analytics event
 * with isWin false and the bank, closes the game window and requests an interstitial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class LoosePopUp : MonoBehaviour
{
    public GameObject PlayerPrefab;

    public Transform EnemyesPanel;

    GameWindow gameWindow;

    public void Init(List<Enemy> enemyes, GameWindow _gameWindow)
    {
        gameWindow = _gameWindow;
        // A null list returns before clearing, so rows from an earlier Init remain, while
        // gameWindow is already set for closing.
        if (enemyes == null)
        {
            return;
        }
        foreach (Transform child in EnemyesPanel)
        {
            Destroy(child.gameObject);
        }

        foreach (var enemy in enemyes)
        {
            var go = Instantiate(PlayerPrefab);
            LooseWindowPlayerRenderer ren = go.GetComponent<LooseWindowPlayerRenderer>();
            ren.Init(enemy);
            // Passing false keeps the prefab's local layout values rather than its world position.
            go.transform.SetParent(EnemyesPanel, false);
        }
    }

    public void handler_closeButton()
    {
        GameWindow.IsPaused = false;
		gameObject.SetActive(false);

		// COMPLETE GAME
		string eventName = "finishGame";
		Dictionary<string, object> eventValues = new Dictionary<string, object>
            {
                { "isWin", false },
                { "bank", gameWindow.CurrentBank }
            };

		Analytics.CustomEvent(eventName, eventValues);
        gameWindow.CloseMe();
        FyberPluginScript.Instance.ShowInterstetial();
    }
}
