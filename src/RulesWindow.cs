/*
 * Rules screen with two states: a list of buttons, or one rule text. Picking a button swaps to the
 * text, and the return handler goes back to the list or leaves the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class RulesWindow : MyWindow
{
    public Text RuleText;
    public GameObject RuleContainer;
    public GameObject ButtonsContainer;

    public void handler_changeRuleButtonClick(string buttonName)
    {
        ButtonsContainer.SetActive(false);
        RuleContainer.SetActive(true);
        // An unknown name still opens the text container but leaves the previous text in it.
        switch (buttonName)
        {
            case "btn1":
                RuleText.text = GameLanguage.GetText("rules_text_simple");
                break;
            case "btn2":
                RuleText.text = GameLanguage.GetText("rules_text_short");
                break;
            case "btn3":
                RuleText.text = GameLanguage.GetText("rules_text_3vs3");
                break;
            case "btn4":
                RuleText.text = GameLanguage.GetText("rules_text_general");
                break;
        }
    }

    public void hanlder_returnToMain()
    {
        // The active container decides the meaning of return: close the text, or leave the screen.
        if (!RuleContainer.activeSelf)
        {
            UIController.Instance.Back();
        }
        else
        {
            RuleContainer.SetActive(false);
            ButtonsContainer.SetActive(true);
        }
    }

    public void handler_showAchievementWindow() {
        UIController.Instance.ShowAchievementWinfow();
    }
}
