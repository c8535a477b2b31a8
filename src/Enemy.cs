/*
 * Represents an opponent whose cards are all marked selected when added, so only their shown
 * numbers decide progress. The Id picks a localized name and an icon sprite, and HasFreeCard tells
 * whether any card is still open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Enemy
{
    public List<CardModel> cards;
    public int Id;
    public CardModel LastWinCard;
    public int LastWinLine;

    public Enemy(int id)
    {
        Id = id;
    }

    public void AddCard(CardModel cModel)
    {
        // The list is created on the first card, so cards stays null until AddCard is called.
        if (cards == null)
        {
            cards = new List<CardModel>();
        }
        cModel.IsEnemyCard = true;
        cards.Add(cModel);
    }

    public string GetPlayerName()
    {
        // Ids 0 to 7 map to player_1_name through player_8_name, and any other id gives "unknown".
        switch (Id)
        {
            case 0:
                return GameLanguage.GetText("player_1_name");
            case 1:
                return GameLanguage.GetText("player_2_name");
            case 2:
                return GameLanguage.GetText("player_3_name");
            case 3:
                return GameLanguage.GetText("player_4_name");
            case 4:
                return GameLanguage.GetText("player_5_name");
            case 5:
                return GameLanguage.GetText("player_6_name");
            case 6:
                return GameLanguage.GetText("player_7_name");
            case 7:
                return GameLanguage.GetText("player_8_name");
            default:
                return "unknown";
        }
    }

    public Sprite GetIconSprite()
    {
        // Ids outside 0 to 7 fall back to the first icon.
        switch (Id)
        {
            case 0:
                return Resources.Load<Sprite>("man1");
            case 1:
                return Resources.Load<Sprite>("man2");
            case 2:
                return Resources.Load<Sprite>("man3");
            case 3:
                return Resources.Load<Sprite>("man4");
            case 4:
                return Resources.Load<Sprite>("man5");
            case 5:
                return Resources.Load<Sprite>("man6");
            case 6:
                return Resources.Load<Sprite>("man7");
            case 7:
                return Resources.Load<Sprite>("man8");
            default:
                return Resources.Load<Sprite>("man1");
        }
    }

    public bool HasFreeCard()
    {
        // A card counts as closed only after its CheckSimple call has found no number left. With
        // no card added, cards is null and the loop throws, and an empty list gives false.
        int closdCardCount = 0;
        foreach (CardModel item in cards)
        {
            if (item.IsCardClosed())
            {
                closdCardCount++;
            }
        }
        return closdCardCount < cards.Count;

    }
}
