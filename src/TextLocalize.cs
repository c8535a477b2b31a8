using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Скрипт авто локализации текста. Определяет ID по которому будет работать механизм локализации GameLanguage
/// </summary>
[RequireComponent(typeof(Text))]
public class TextLocalize : MonoBehaviour
{
    /// <summary>
    /// Маркер (ключ), под которым будет определен курсор, если указать листнер для онного 
    /// </summary>
    public string localizeID;

    public string prefix;
    public string postfix;

    private Localized TextParams;
    void Start()
    {
        // With no language loaded the component turns itself off and leaves the text as authored.
        if (!GameLanguage.IsInit)
        {
            enabled = false;
            return;
        }
        if (!string.IsNullOrEmpty(localizeID))
        {
            TextParams = new Localized(GetComponent<Text>());
            TextParams.prefix = prefix;
            TextParams.postfix = postfix;
            GameLanguage.RegisterName(localizeID, TextParams);
        }
    }

    void OnDestroy()
    {
        // This unregisters so the static registry does not keep calling a destroyed Text.
        if(TextParams != null)
        {
            GameLanguage.UnregisterNameAction(TextParams);
            TextParams = null;
        }
    }
}
