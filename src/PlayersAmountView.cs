/*
 * Steps the player count between 2 and 8, starting from 3, and writes it to the label and
 * GameScript.PlayersAmount.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayersAmountView : MonoBehaviour {

    public Text TextField;

    int fieldValue = 3;

    /// <summary>
    /// Any value other than "up" steps down.
    /// </summary>
    public void handler_buttonClick(string val)
    {
        if (val == "up")
        {
            fieldValue = Mathf.Min(fieldValue + 1, 8);
        }
        else // down
        {
            fieldValue = Mathf.Max(fieldValue - 1, 2);
        }

        TextField.text = fieldValue.ToString();
        GameScript.PlayersAmount = fieldValue;
    }
}
