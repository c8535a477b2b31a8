/*
 * Language settings screen. The buttons btn1 to btn4 stand for RU, EN, DE and FR, and the mapping
 * is used in both directions. Start highlights the current language. A click loads the TextAsset
 * of that language code from Resources, re-initialises GameLanguage from it, and raises the
 * language-change notification. Unknown button ids fall back to EN, and a missing resource changes
 * nothing.
 */
using UnityEngine;

public class ParametresWindow : MyWindow
{
    public ToggleGroup ToggleButtonGroup;
    // Use this for initialization
    public void Start()
    {
        // Any other language code selects no button.
        switch (GameLanguage.CurrentLang)
        {
            case "RU":
                ToggleButtonGroup.SelectButton("btn1");
                break;
            case "EN":
                ToggleButtonGroup.SelectButton("btn2");
                break;
            case "DE":
                ToggleButtonGroup.SelectButton("btn3");
                break;
            case "FR":
                ToggleButtonGroup.SelectButton("btn4");
                break;
        }
    }

    public void handler_buttonClick(string btnId)
    {
        string newLangName = "EN";
        switch (btnId)
        {
            case "btn1":
                newLangName = "RU";
                break;
            case "btn2":
                newLangName = "EN";
                break;
            case "btn3":
                newLangName = "DE";
                break;
            case "btn4":
                newLangName = "FR";
                break;
        }
        // Choosing the current language skips the reload.
        if (GameLanguage.CurrentLang != newLangName)
        {
            var langRes = Resources.Load<TextAsset>(newLangName);
            Debug.Log("try to load  " + langRes + " for language " + newLangName);
            if (langRes != null)
            {
                GameLanguage.InitFromXML(langRes.text);
                GameLanguage.OnChangeLanguage();
            }
        }
    }
}
