using System.Collections.Generic;
using UnityEngine;
using XControls.Xml;

/// <summary>
/// Класс создает глобальный экземпляр языка и подгружает его
/// </summary>
public class GameLanguage
{
    /// <summary>
    /// Зарезервированные действия языковых переменных.
    /// GameLanguage.RegisterName(string text_id, Localized action)
    /// Вставлять текст в place_holder
    /// </summary>
    private static Dictionary<string, List<Localized>> registeredActions;
    /// <summary>
    /// Синглтон
    /// </summary>
    private static GameLanguage instance;
    /// <summary>
    /// Словарь для работы с содержимым локализаций
    /// </summary>
    private Dictionary<string, TextBlock> guiTexts = new Dictionary<string, TextBlock>();

    /// <summary>
    /// Возвращает Был ли загружен язык в текущей игровой сессии
    /// </summary>
    public static bool IsInit
    {
        // The singleton is created only by InitFromXML, so this stays false until some language
        // XML has been loaded.
        get
        {
            return instance != null;
        }
    }

    /// <summary>
    /// Текущий язык
    /// </summary>
    public static string CurrentLang { get; private set; }

    /// <summary>
    /// Возвращает текущий фрагмент изображения флага, у которое соответствует играемому языку
    /// </summary>
    public static Rect CurrentFlagUV { get; private set; }
    /// <summary>
    /// Параметры текста в блоке
    /// </summary>
    public struct TextBlock
    {
        /// <summary>
        /// Текст как есть
        /// </summary>
        public GUIContent fullText;
        /// <summary>
        /// Текст с заголовком разделяется символом <:>
        /// </summary>
        public GUIContent textsWithoutTitles;
        /// <summary>
        /// Быстрый доступ к заголовку без параметров
        /// </summary>
        public GUIContent titles;

        private static TextBlock empty = new TextBlock();

        public static TextBlock Empty
        {
            get
            {
                // The shared empty block is filled lazily on first use, so callers can read its
                // GUIContent fields without a null check.
                if (empty.fullText == null)
                {
                    empty.fullText = new GUIContent();
                    empty.textsWithoutTitles = new GUIContent();
                    empty.titles = new GUIContent();
                }
                return empty;
            }
        }

        /// <summary>
        /// Выделяется время, к которому обратится при выплнении опрации бегущей строки
        /// </summary>
        private float time;
        /// <summary>
        /// Строка запущена
        /// </summary>
        public bool IsStartedRuningLine { get; private set; }

        /// <summary>
        /// Текст минуя обычное отображение, с эффектом бегущей строки
        /// </summary>
        public string RuningLineText
        {
            get
            {
                if (fullText == null)
                    return string.Empty;

                // One character is revealed every 0.05 seconds after StartRuningLine; for example,
                // 1.0 s gives 20 characters.
                int len = (int)((Time.time - time) / 0.05f);
                // The clamp keeps Substring in range before the line starts (negative time) and
                // after the whole text is shown.
                len = Mathf.Clamp(len, 0, fullText.text.Length);
                return fullText.text.Substring(0, len);
            }
        }

        /// <summary>
        /// Старт бегущей строки
        /// </summary>
        public void StartRuningLine()
        {
            // TextBlock is a struct, so this only affects the copy it is called on; a block
            // fetched again from the dictionary has not started.
            time = Time.time;
            IsStartedRuningLine = true;
        }

        /// <summary>
        /// Остановить бегущую строку
        /// </summary>
        public void StopRuningLine()
        {
            IsStartedRuningLine = false;
        }

        /// <summary>
        /// Неявное преобразование, позволяющие указывать *ссылки для компонентов Подсказки
        /// </summary>
        /// <param name="lang">Ссылка на класс GameLanguage.TextBlock</param>
        /// <returns>сылка на GUIContent</returns>
        public static implicit operator GUIContent(TextBlock lang)
        {
            return lang.fullText;
        }
        /// <summary>
        /// Неявное преобразование *ссылки для компонентов Подсказки
        /// </summary>
        /// <param name="lang">Ссылка на класс GameLanguage.TextBlock</param>
        /// <returns>Полный текст как строка</returns>
        public static implicit operator string(TextBlock lang)
        {
            // This throws for a default TextBlock, whose fullText is null; GetText gives the empty
            // block instead.
            return lang.fullText.text;
        }
    }

    private GameLanguage() {; }

    /// <summary>
    /// Инициализировать Языковые переменные из xml строки
    /// </summary>
    /// <param name="XML">xml-строка с языковыми переменными</param>
    public static void InitFromXML(string XML)
    {
        XMLParser parser = new XMLParser();
        parser.Load(XML);

        // Reusing the instance keeps registered controls valid across language switches; old texts
        // are cleared so no key from the previous language survives.
        if (instance != null)
        {
            instance.guiTexts.Clear();
        }
        else
        {
            instance = new GameLanguage();
        }

        // The root element must carry a "lang" attribute, or this throws after the old texts have
        // already been cleared.
        CurrentLang = parser.MainNode.Attributes["lang"].Value;

        foreach (XmlParserNode node in parser.MainNode.ChildNodes)
        {
            // A duplicate id overwrites the earlier entry, so the last one in the file wins.
            if (node.Name == "text" && node.Attributes["id"] != null)
            {
                string id = node.Attributes["id"].Value;

                //текст сейчас
                instance.guiTexts[id] = new TextBlock()
                {
                    fullText = new GUIContent(node.InnerText),
                    titles = new GUIContent(node.InnerText),
                    textsWithoutTitles = new GUIContent(node.InnerText)
                };

                //Плюс подготовленные формы под требования компонентов подсказки (GUI tooltip)
                instance.SetComponentsGUIContent(id, node.InnerText);
            }
        }

        //Сохраняем текущий язык по умолчанию
        PlayerPrefs.SetString("lang", CurrentLang);
    }

    /// <summary>
    /// Регистрация action ссылки на Текст для активации смены языка
    /// </summary>
    /// <param name="text_id">id текста</param>
    /// <param name="action">Ссылка на текст компонента, работа с которым происходит через метод SetText. Вы можете вносить свои изменения, сопоставимымми с SetText</param>
    /// <returns>Область видимости локализации, информация используемая для смены языка</returns>
    public static Localized RegisterName(string text_id, UnityEngine.UI.Text control)
    {
        if (control == null)
        {
            Debug.LogError("control must be not null");
            return null;
        }
        Localized action = new Localized(control);
        RegisterName(text_id, action);
        return action;
    }

    /// <summary>
    /// The control receives the current text at once, so it shows the right language even if
    /// registered after loading.
    /// </summary>
    public static void RegisterName(string text_id, Localized action)
    {
        //Сохраняем ссылку на контроллер
        if (action == null)
        {
            Debug.LogError("action must be not null");
            return;
        }
        if (registeredActions == null)
        {
            registeredActions = new Dictionary<string, List<Localized>>();
        }

        if (!registeredActions.ContainsKey(text_id))
        {
            List<Localized> list = new List<Localized>();
            list.Add(action);
            registeredActions[text_id] = list;
        }
        else if (!registeredActions[text_id].Contains(action))
            registeredActions[text_id].Add(action);

        // If no language is loaded, GetText returns the empty block, so the control gets an empty
        // text.
        action.SetText(GetText(text_id));
    }

    /// <summary>
    /// Отменить регистрацию action ссылки на Текст для активации смены языка
    /// </summary>
    /// <param name="action">Ссылка на текст компонента, работа с которым происходит через метод SetText. Вы можете вносить свои изменения, сопоставимымми с SetText</param>
    public static void UnregisterNameAction(Localized action)
    {
        if (registeredActions == null)
            return;
        if (action == null)
            return;
        foreach (var item in registeredActions)
        {
            // Null entries left by destroyed owners are purged here along with the removed action.
            item.Value.RemoveAll(val => val == null || val.Equals(action));
        }
    }

    /// <summary>
    /// Получить текст по имени
    /// </summary>
    /// <param name="text_id">имя в файле локализации</param>
    /// <returns>Текст найденый в файле локализации, иначе string.Empty</returns>
    public static TextBlock GetText(string text_id)
    {
        if (instance == null)
            return TextBlock.Empty;

        return instance[text_id];
    }

    TextBlock this[string id]
    {
        get
        {
            if (string.IsNullOrEmpty(id))
            {
                return TextBlock.Empty;
            }
            if (!guiTexts.ContainsKey(id))
            {
                return TextBlock.Empty;
            }
            return guiTexts[id];
        }
    }

    /// <summary>
    /// Перезагрузить все зарегистрированные элементы
    /// </summary>
    public static void OnChangeLanguage()
    {
        // The dictionary is created only on the first registration, so before it there is nothing
        // to reload.
        if (registeredActions == null)
            return;
        foreach (KeyValuePair<string, List<Localized>> item in registeredActions)
        {
            if (item.Value == null)
                continue;
            item.Value.RemoveAll(val => val == null);
            string value = GetText(item.Key);
            foreach (var action in item.Value)
            {
                action.SetText(value);
            }
        }
    }

    //Отдельно хранить в словарь заголовок и подготовленное содержимое
    void SetComponentsGUIContent(string id, string text)
    {
        // The empty-string check comes last, so a null text throws on StartsWith before reaching
        // it.
        if (text.StartsWith("//") || text.StartsWith("\r") || text.StartsWith("\n") || string.IsNullOrEmpty(text))
            return;

        string sTitleText = text;
        //Заменяем в xml тексте \n на \n
        string fixedText = sTitleText.Replace("\\n", "\n");
        //Текст без заголовка, Текст только содержимое
        string fixedOnlyText = string.Empty;
        string titleText = string.Empty;
        int indexOfSeparator = fixedText.IndexOf("<:>");
        // Without the separator, titles and textsWithoutTitles stay empty and only fullText
        // carries the text.
        if (indexOfSeparator >= 0)
        {
            titleText = fixedText.Substring(0, indexOfSeparator).TrimEnd(new char[] { '\n', '\r', ' ' });
            // The separator is three characters long, hence the offset of 3.
            fixedOnlyText = fixedText.Substring(indexOfSeparator + 3).TrimEnd(new char[] { '\n', '\r', ' ' });
        }

        guiTexts[id] = new TextBlock
        {
            fullText = new GUIContent(fixedText.Replace("<:>", string.Empty)),
            titles = new GUIContent(titleText),
            textsWithoutTitles = new GUIContent(fixedOnlyText)
        };
    }
}
