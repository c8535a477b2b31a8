/*
 * Keeps a static instance set in Awake, so Log works only after that; each message goes to the
 * Unity console and is appended to the Text with a separator.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logger : MonoBehaviour
{
    public Text Text;
    public static Logger Instance;
    Image BGImage;

    void Awake()
    {
        Instance = this;
        BGImage = GetComponent<Image>();
        Text.gameObject.SetActive(false);
    }

    public static void Log(string logText)
    {
        Logger.Instance.Text.gameObject.SetActive(false);
        Logger.Instance.BGImage.gameObject.SetActive(false);
        Debug.Log("log: " + logText);
        Logger.Instance.Text.text += logText + "||  \n";
    }

	// Update is called once per frame
	void Update () {
        
    }
}
