/*
 * Svara popup with a subtitle, a win text and a row of opponent icons. Init says whether the
 * player is among the winners and shows the given amount. LastSvara shows the last-turn variant
 * with a win amount and keeps a close callback. Closing runs and clears that callback, unpauses,
 * hides the popup and requests an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SvaraPopUp : MonoBehaviour {
    public Text SubTitle;
    public Text WinText;

    public Transform EnemyesContainer;

    System.Action LastSvaraCloseHandler;

    /// <summary>
    /// Both branches show bankAmount unchanged; only the subtitle differs.
    /// </summary>
    public void Init(bool isIInclude, List<Enemy> enemyes, string bankAmount)
    {
        if (isIInclude)
        {
            SubTitle.text = GameLanguage.GetText(GameLange.gamewindow_plain_svara_sub_title);
            WinText.text = bankAmount;
        }
        else
        {
            SubTitle.text = GameLanguage.GetText(GameLange.gamewindow_plain_svara_sub_title_only_enemyes);
            WinText.text = bankAmount;
        }
        RenderEnemyes(enemyes);
    }

    /// <summary>
    /// Init does not touch the stored callback, so it stays pending until the next close.
    /// </summary>
    public void LastSvara(float winAmount, List<Enemy> enemyes, System.Action lastSvaraCloseHandler)
    {
        SubTitle.text = GameLanguage.GetText(GameLange.gamewindow_plain_svara_sub_title_last_turn);
        WinText.text = GameLanguage.GetText(GameLange.gamewindow_plain_svara_sub_title_last_turn_win) + "+" + winAmount;
        LastSvaraCloseHandler = lastSvaraCloseHandler;
        RenderEnemyes(enemyes);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so old icons vanish on the next frame while new
    /// ones are added now. A null list leaves the container empty.
    /// </summary>
    private void RenderEnemyes(List<Enemy> enemyes)
    {
        foreach (Transform child in EnemyesContainer)
        {
            Destroy(child.gameObject);
        }
        if (enemyes != null)
        {
            foreach (var enemy in enemyes)
            {
                GameObject go = new GameObject("renderer", typeof(Image), typeof(LayoutElement));
                go.transform.SetParent(EnemyesContainer, false);

                LayoutElement le = go.GetComponent<LayoutElement>();
                le.preferredHeight = 200;
                le.preferredWidth = 200;

                Image image = go.GetComponent<Image>();
                image.sprite = enemy.GetIconSprite();
                image.preserveAspect = true;
                image.color = new Color32(112, 55, 15, 255);
            }
        }
    }


    public void handler_closeButton()
    {
        if (LastSvaraCloseHandler != null)
        {
            LastSvaraCloseHandler();
        }
        // Cleared so that a later close after Init does not run the old callback again.
        LastSvaraCloseHandler = null;
        GameWindow.IsPaused = false;
        gameObject.SetActive(false);
        FyberPluginScript.Instance.ShowInterstetial();
    }
}
