/*
 * Edits the shared GameScript.Bet in steps of 25 within 25–975 and shows it as hundreds, tens and
 * units digits in three text fields. A click steps once, and while a button is held FixedUpdate
 * repeats the step at a growing rate until ButtonUp clears the press.
 */
using UnityEngine;
using UnityEngine.UI;


public class BetView : MonoBehaviour {
    public Text TextField1;
    public Text TextField2;
    public Text TextField3;
    int fieldValue;
    float timeFromPress;
    string pressedButton;

	// Use this for initialization
    void Start()
    {
        fieldValue = GameScript.Bet;
        DisplayValue(fieldValue);
    }

    public void handler_buttonClick(string val)
    {
        if (val == "up")
        {
            fieldValue = Mathf.Min(fieldValue + 25, 975);
        }
        else
        {
            fieldValue = Mathf.Max(fieldValue - 25, 25);
        }
        GameScript.Bet = fieldValue;
        DisplayValue(fieldValue);
    }

    public void ButtonPressing(string buttonName)
    {
        pressedButton = buttonName;
    }

    void FixedUpdate()
    {
        if (pressedButton == null)
            return;
        // Counts fixed-update ticks since the press, and nothing repeats for the first 10, so a
        // short tap gives only the click step.
        timeFromPress++;
        if (timeFromPress < 10)
        {
            return;
        }
        
        if (pressedButton == "up")
        {
            // The step grows with hold time: ticks 10–19 give 0, 20–39 give 25 and 40–59 give 50
            // per tick, capped at 975.
            fieldValue = Mathf.Min(fieldValue + 25 * (int)(timeFromPress / 20), 975);
        }
        else
        {
            fieldValue = Mathf.Max(fieldValue - 25 * (int)(timeFromPress / 20), 25);
        }
        GameScript.Bet = fieldValue;
        DisplayValue(fieldValue);        
    }

    public void ButtonUp(string buttonName)
    {
        pressedButton = null;
        timeFromPress = 0;
    }

    void DisplayValue(float val)
    {
        // Integer division splits the value into digits: 375 gives 3, then the remainder 75 gives
        // 7, leaving 5.
        TextField1.text = Mathf.Floor(fieldValue / 100).ToString();
        int tmp = fieldValue - (int)Mathf.Floor(fieldValue / 100) * 100;
        TextField2.text = Mathf.Floor(tmp / 10).ToString();
        tmp -= (int)Mathf.Floor(tmp / 10) * 10;
        TextField3.text = tmp.ToString();
    }
}
