/*
 * Builds card models from XML once and caches them. The root "main" holds one element per card,
 * each with an id attribute and its cells in order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class XMLHelper
{
    static List<CardModel> cards = null;

    public static List<CardModel> ParceCards(string str)
    {

        if (cards != null)
        {
            // Later calls reset and return the cached cards and ignore the new string.
            foreach (CardModel item in cards)
            {
                item.Reset();
            }
            return cards;
        }
        cards = new List<CardModel>();
        XmlDocument doc = new XmlDocument();
        // With no resolver, the parser does not fetch external resources named in the document.
        doc.XmlResolver = null;
        doc.LoadXml(str);
        XmlNode root = doc["main"];

        foreach (XmlNode card in root.ChildNodes)
        {
            XmlAttribute att = card.Attributes["id"];
            int cardId = Convert.ToInt32(att.Value);
            CardModel cardModel = new CardModel(cardId);
            int line = 1;
            int cellCount = 0;
            foreach (XmlNode cell in card.ChildNodes)
            {
                cellCount++;
                cardModel.AddCell(cell.InnerText, line);
                // Every ninth cell starts the next row, so cells 1–9 go to row 1, 10–18 to row 2
                // and 19–27 to row 3.
                if (cellCount >= 9)
                {
                    line++;
                    cellCount = 0;
                }
            }
            cards.Add(cardModel);
        }


        return cards;
    }
}
