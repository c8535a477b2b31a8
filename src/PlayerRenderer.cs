/*
 * Shows one opponent in the side panel: name, tinted icon and up to three mini cards. CheckCard
 * tests each of the opponent's cards against the shown kegs under GameScript.GameType. A winning
 * card is stored on the Enemy, along with the line in line modes, and stops the coroutines. A card
 * one step from closing swaps its mini card sprite, moves this row to the top of its parent and
 * starts the icon blinking once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerRenderer : MonoBehaviour {
    public Image Icon;
    public Text NameText;

    public Image CardOne;
    public Image CardTwo;
    public Image CardThree;

    public Enemy Enemy;

    bool alreadyBlinking;

    public void Init(Enemy _enemy)
    {
        Enemy = _enemy;
        NameText.text = Enemy.GetPlayerName();
        Icon.sprite = Enemy.GetIconSprite();
        // Base brown tint, also used by Blink's off phase.
        Icon.color = new Color32(112, 55, 15, 255);

        // Hides slots beyond the opponent's card count: one card hides slots two and three.
        if (Enemy.cards.Count < 3)
        {
            CardThree.gameObject.SetActive(false);
        }
        if (Enemy.cards.Count < 2)
        {
            CardTwo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// cardId runs 1, 2, 3 to match the mini card slots. When several cards win, the last one
    /// checked is left in LastWinCard, and the result is true if any card won.
    /// </summary>
    public bool CheckCard(List<int> shownCard)
    {
        int cardId = 1;
        bool isWin = false;
        foreach (CardModel card in Enemy.cards)
        {
            switch (GameScript.GameType)
            {
                case GameType.Simple:
                {
                    // 0 means the card is complete and 1 means it is one step away; other codes
                    // change nothing.
                    int result = card.CheckSimple(shownCard);
                    if (result == 0)
                    {
                        Enemy.LastWinCard = card;
                        StopAllCoroutines();
                        isWin = true;
                    }
                    else if (result == 1)
                    {
                        HiglightCard(cardId);
                        transform.SetAsFirstSibling();
                    }
                    break;
                }
                case GameType.Short:
                {
                    bool aboutToClose = false;
                    int lineId = card.CheckShort(shownCard, out aboutToClose, -1);
                    // A found line counts as a win only without the aboutToClose flag; the flag
                    // alone marks the card as near complete.
                    if (lineId != -1 && aboutToClose == false)
                    {
                        Enemy.LastWinCard = card;
                        Enemy.LastWinLine = lineId;
                        StopAllCoroutines();
                        isWin = true;
                    }
                    else if (aboutToClose)
                    {
                        HiglightCard(cardId);
                        transform.SetAsFirstSibling();
                    }
                    break;
                }
                case GameType.TheeVSThree:
                {
                    bool aboutToClose = false;
                    int lineId = card.CheckShort(shownCard, out aboutToClose, -1);
                    if (lineId != -1 && aboutToClose == false)
                    {
                        Enemy.LastWinCard = card;
                        Enemy.LastWinLine = lineId;
                        StopAllCoroutines();
                        isWin = true;
                    }
                    else if (aboutToClose)
                    {
                        HiglightCard(cardId);
                        transform.SetAsFirstSibling();
                    }
                    break;
                }
            }
            cardId++;
        }
        return isWin;
    }

    /// <summary>
    /// Loads the selected sprite from Resources on every call; other ids change no sprite but still
    /// start blinking.
    /// </summary>
    private void HiglightCard(int cardId)
    {
        if (cardId == 1)
        {
            CardOne.sprite = Resources.Load<Sprite>("minicard_selected");
        }
        else if (cardId == 2)
        {
            CardTwo.sprite = Resources.Load<Sprite>("minicard_selected");
        }
        else if (cardId == 3)
        {
            CardThree.sprite = Resources.Load<Sprite>("minicard_selected");
        }

        // The flag keeps at most one Blink coroutine started from here.
        if (alreadyBlinking == false)
        {
            StartCoroutine(Blink());
        }
    }

    /// <summary>
    /// Alternates between the red highlight and the base brown every 0.3 seconds until the
    /// coroutines are stopped.
    /// </summary>
    IEnumerator Blink()
    {
        alreadyBlinking = true;
        while (true)
        {
            Icon.color = new Color32(200, 91, 94, 255);
            yield return new WaitForSeconds(0.3f);
            Icon.color = new Color32(112, 55, 15, 255);
            yield return new WaitForSeconds(0.3f);
        }
    }

    private void StopBlinking()
    {
        Icon.color = new Color32(200, 91, 94, 255);
        StopAllCoroutines();
    }
}
