/*
 * Generic message dialog. Create loads the prefab from Resources and parents the instance under
 * the given transform. Init then fills four text fields by MessageType, putting value on the money
 * line where the type shows one. Closing runs the stored callback, if any, and then destroys the
 * dialog; CardRenderer uses that callback to resume play after a wrong declaration. SetGameWindow
 * is a separate step that overwrites the money line with the game window's bank.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StandartMessageScreen : MonoBehaviour
{
    public Text TitleText;
    public Text SubTitleText;
    public Text MoneyChangedText;
    public Text DescriptionText;

    private GameWindow GameWindow;

    /// <summary>
    /// Replaces whatever Init wrote to the money line with "+" and the current bank.
    /// </summary>
    public void SetGameWindow(GameWindow gw)
    {
        GameWindow = gw;
        MoneyChangedText.text = "+" + gw.CurrentBank;
        Debug.Log("SetGameWindow");
    }

    private MessageType MessageType;
    private Action CloseHandler;

    /// <summary>
    /// value is used only by GameWin, prefixed with "+ ", and by SuccesedPrchase, WrongDeclare and
    /// FyberCurrncyAchieved as given. Types without a case keep the prefab's texts.
    /// </summary>
    public void Init(MessageType type, string value, Action closeHandler)
    {
        MessageType = type;
        CloseHandler = closeHandler;

        switch (MessageType)
        {
            // AcquireRate, ConfirmLeaveGame and GeneralError all blank every field.
            case MessageType.AcquireRate:
                TitleText.text = string.Empty;
                SubTitleText.text = string.Empty;
                MoneyChangedText.text = string.Empty;
                DescriptionText.text = string.Empty;
                break;
            case MessageType.ConfirmLeaveGame:
                TitleText.text = string.Empty;
                SubTitleText.text = string.Empty;
                MoneyChangedText.text = string.Empty;
                DescriptionText.text = string.Empty;
                break;
            case MessageType.ErrorWhilePurchase:
				TitleText.text = GameLanguage.GetText(GameLange.message_payment_problem_title);
				SubTitleText.text = GameLanguage.GetText(GameLange.message_payment_problem_description_1);
                MoneyChangedText.text = string.Empty;
                DescriptionText.text = GameLanguage.GetText(GameLange.message_payment_problem_description_2);
                break;
            case MessageType.GameWin:
				TitleText.text = GameLanguage.GetText(GameLange.message_gamewin);
                SubTitleText.text = string.Empty;
                MoneyChangedText.text = "+ " + value;
                DescriptionText.text = GameLanguage.GetText(GameLange.message_gamewin_description);
                break;
            case MessageType.GeneralError:
                TitleText.text = string.Empty;
                SubTitleText.text = string.Empty;
                MoneyChangedText.text = string.Empty;
                DescriptionText.text = string.Empty;
                break;
            case MessageType.SuccesedPrchase:
				TitleText.text = GameLanguage.GetText(GameLange.message_payment_success_title);
				SubTitleText.text = GameLanguage.GetText(GameLange.message_payment_success_description_1);
                MoneyChangedText.text = value;
				DescriptionText.text = GameLanguage.GetText(GameLange.message_payment_success_description_2);
                break;
            case MessageType.WrongDeclare:
				TitleText.text = GameLanguage.GetText(GameLange.message_wrongdeclare);
				SubTitleText.text = GameLanguage.GetText(GameLange.message_wrongdeclare_description);
                // For a wrong declaration, CardRenderer passes the bet as the value.
                MoneyChangedText.text = value;
				DescriptionText.text = GameLanguage.GetText(GameLange.message_wrongdeclare_description_2);
                break;
            case MessageType.Undefined:
                TitleText.text = "Undefined";
                SubTitleText.text = "Undefined";
                MoneyChangedText.text = "Undefined";
                DescriptionText.text = "Undefined";
                break;
            case MessageType.NoMoneyError:
				TitleText.text = GameLanguage.GetText(GameLange.message_no_money_title);
				SubTitleText.text = GameLanguage.GetText(GameLange.message_no_money_description);
				// The balance is read once, when the dialog is created.
				MoneyChangedText.text = GameLanguage.GetText(GameLange.message_no_money_description_2) + GameScript.CurrentBalance;
				DescriptionText.text = GameLanguage.GetText(GameLange.message_no_money_description_3);
                break;
            case MessageType.NetworkGame:
				TitleText.text = GameLanguage.GetText(GameLange.message_networkgame_title);
				SubTitleText.text = GameLanguage.GetText(GameLange.message_networkgame_subtitle);
                MoneyChangedText.text = string.Empty;
                DescriptionText.text = string.Empty;
                break;
			case MessageType.FyberCurrncyAchieved:
				TitleText.text = GameLanguage.GetText(GameLange.message_fyber_success_title);
				SubTitleText.text = string.Empty;
				MoneyChangedText.text = value;
				DescriptionText.text = GameLanguage.GetText(GameLange.message_fyber_success_subtitle);
				break;
			
        }
    }

    /// <summary>
    /// The callback runs before Destroy; if it throws, the dialog is not destroyed.
    /// </summary>
    public void handler_closeButton()
    {
        if (CloseHandler != null)
        {
            CloseHandler();
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// The prefab name must match a StandartMessageScreen prefab under Resources, since a failed
    /// load leaves nothing to instantiate. value defaults to empty and closeHandler to none.
    /// </summary>
    public static StandartMessageScreen Create(MessageType type, Transform parentTransform, string value = "", Action closeHandler = null)
    {
        StandartMessageScreen loadScreen
            = Resources.Load<StandartMessageScreen>("StandarMessagetScreen");
        StandartMessageScreen createdScreen = Instantiate(loadScreen);
        createdScreen.transform.SetParent(parentTransform, false);
        createdScreen.Init(type, value, closeHandler);
        return createdScreen;
    }
}
