/*
 * Persistent singleton that drives window navigation. A static dictionary holds one window per
 * WindowTag, and the last value in its enumeration counts as the current window. GoToScreen hides
 * or closes that window, then reactivates or instantiates the target. Back closes the current
 * window and reactivates the new last one. Escape calls Back, or quits from the main menu. Awake
 * loads the language before showing the main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;




public class UIController : MonoBehaviour {
    /// <summary>
    /// Set by the first UIController to wake; later copies destroy themselves in Awake.
    /// </summary>
    public static UIController Instance;

    public MyWindow[] screenPrefabs;

    /// <summary>
    /// Static, so it outlives this component. One entry per tag means reopening a tag reuses its
    /// window.
    /// </summary>
    private static Dictionary<WindowTag, MyWindow> openeedScreens = new Dictionary<WindowTag, MyWindow>();

    public RateScript RateScript;

    private void Awake()
    {
        // Unity reads this in seconds, so the screen may sleep after 360 seconds without input.
        Screen.sleepTimeout = 360;
        // A duplicate is removed at once and returns before touching shared state.
        if (Instance != null) {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);


        // The language texts must exist before the first screen builds its labels.
        var lang = Resources.Load<TextAsset>(GetLangName());
        GameLanguage.InitFromXML(lang.text);
        GoToScreen(WindowTag.MainMenu);
        GameScript.LoadPlayer();

    }

    /// <summary>
    /// Meant for UI events that pass a name. A name that fails to parse logs an error and navigates
    /// nowhere, as does "Undefind".
    /// </summary>
    public void GoToScreen(string screenName) {

        WindowTag tag = WindowTag.Undefind;
        try {
            tag = (WindowTag)Enum.Parse(typeof(WindowTag), screenName);
        }
        catch {
            Debug.LogError("there are no screen for tag " + screenName);
        }
       
        if (tag != WindowTag.Undefind) {
            GoToScreen(tag);
        }
    }

    /// <summary>
    /// Does nothing when no window is open; otherwise it removes and closes the current window,
    /// then shows the new last window.
    /// </summary>
    public void Back() {
        var outWindow = GetLastWindow();
        if (outWindow != null) {
            openeedScreens.Remove(outWindow.WindowTag);
            outWindow.Close();
            if (openeedScreens.Count > 0) {
                openeedScreens.Last().Value.gameObject.SetActive(true);
                FyberPluginScript.Instance.TryShowBanner();
            }
        }
    }


    public MyWindow GoToScreen(WindowTag screenName) {
        // Keeps the previous window in the dictionary, only hidden.
        return GoToScreen(screenName, null, false);
    }



    public MyWindow GoToScreen(WindowTag screenName, UnityEngine.Object param, bool closePrevious) {
        // Virtual currency is refreshed on every navigation except into the game.
        if (screenName != WindowTag.Game && FyberPluginScript.Instance != null) {
            FyberPluginScript.Instance.RequestVirtualCurency();
        }
        
        var lastWindow = GetLastWindow();
        if (closePrevious && lastWindow != null)
        {
            openeedScreens.Remove(lastWindow.WindowTag);
            lastWindow.Close();
        }
        else if (lastWindow != null) {
            lastWindow.gameObject.SetActive(false);
        }

        MyWindow window;
        // An existing window is reactivated with its state. A new one is cloned from the first
        // prefab with a matching tag and added to the dictionary.
        if (openeedScreens.TryGetValue(screenName, out window))
        {
            window.gameObject.SetActive(true);
        }
        else {
            var screenPrefab = Array.Find(screenPrefabs, val => (val.WindowTag == screenName));
            window = Instantiate(screenPrefab);
            openeedScreens.Add(screenName, window);
        }
        // The banner is hidden for every screen except the main menu.
        if (screenName != WindowTag.MainMenu)
        {
            FyberPluginScript.Instance.TryHideBanner();
        }
        return window;
    }

    /// <summary>
    /// Returns null when no window is open.
    /// </summary>
    public MyWindow GetLastWindow() {
        var windows = openeedScreens.Values.ToArray();
        if (windows.Length > 0)
        {
            return windows[windows.Length - 1];
        }
        else {
            return null;
        }
    }




    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            var lastWindow = GetLastWindow();
            if (lastWindow != null) {
                // Escape on the main menu quits the app; on any other window it acts as Back.
                if (lastWindow.WindowTag == WindowTag.MainMenu)
                {
                    Application.Quit();
                }
                else {
                    Back();
                }
            }
        }
    }

    public static string GetLangName() {
        var langName = "";
        // A saved "lang" preference wins over the system language.
        if(PlayerPrefs.HasKey("lang"))
        {
            langName = PlayerPrefs.GetString("lang");
            Debug.Log("language exist in player prefs " + langName);
        }
        else
        {
            // RU is the start value, and the default case keeps it: a system language not listed,
            // such as Spanish, gets RU.
            langName = "RU";
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Afrikaans:
                case SystemLanguage.Arabic:
                case SystemLanguage.Basque:
                case SystemLanguage.Bulgarian:
                case SystemLanguage.Catalan:
                case SystemLanguage.Chinese:
                case SystemLanguage.Czech:
                case SystemLanguage.Danish:
                case SystemLanguage.Dutch:
                case SystemLanguage.English:
                case SystemLanguage.Estonian:
                case SystemLanguage.Faroese:
                case SystemLanguage.Finnish:
                case SystemLanguage.Greek:
                case SystemLanguage.Hebrew:
                case SystemLanguage.Hungarian:
                case SystemLanguage.Icelandic:
                case SystemLanguage.Indonesian:
                case SystemLanguage.Italian:
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                case SystemLanguage.Latvian:
                case SystemLanguage.Lithuanian:
                case SystemLanguage.Norwegian:
                case SystemLanguage.Polish:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Romanian:
                case SystemLanguage.SerboCroatian:
                case SystemLanguage.Slovak:
                case SystemLanguage.Slovenian:
                case SystemLanguage.Swedish:
                case SystemLanguage.Thai:
                case SystemLanguage.Turkish:
                case SystemLanguage.Ukrainian:
                case SystemLanguage.Vietnamese:
                case SystemLanguage.Unknown:
                    langName = "EN";
                    break;
                case SystemLanguage.French:
                    langName = "FR";
                    break;
                case SystemLanguage.German:
                    langName = "DE";
                    break;
                case SystemLanguage.Belarusian:
                case SystemLanguage.Russian:
                    langName = "RU";
                    break;
                default:
                    break;
            }
        }
        return langName;
    }

    /// <summary>
    /// RateScript is an inspector reference; when it is unassigned, only a log line is written.
    /// </summary>
    public void ShowRateWindow() {
        if (RateScript != null)
        {
            RateScript.ShowRateWindow();
        }
        else {
            Debug.Log("This is not instance");
        }
    }

    public void ShowAchievementWinfow() {
        if (RateScript != null)
        {
            RateScript.ShowAchievementWinfow();
        }
        else
        {
            Debug.Log("This is not instance");
        }
    }


}
