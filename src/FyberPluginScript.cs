/*
 * Wraps the Fyber SDK. Start initialises it with the app id and token, then tries a banner and
 * asks for a currency payout. The request methods only ask the SDK. Results come back through
 * FyberCallback events, which OnEnable subscribes and OnDisable removes. FyberCallback_AdAvailable
 * starts ads depending on the top window of UIController, and currency rewards are added to
 * GameScript's balance and saved.
 */
using FyberPlugin;
using UnityEngine;

public class FyberPluginScript : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static FyberPluginScript Instance;
    /// <summary>
    /// Checked by every public request method except ShowBanner, so calls made before Start return
    /// without effect.
    /// </summary>
    private bool IsStarted = false;
    /// <summary>
    /// Filled only when a banner becomes available; TryHideBanner hides it and clears it so the
    /// next banner can be stored.
    /// </summary>
    BannerAd bannerAd;
    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        Fyber.With(AppId)
            .WithSecurityToken(SecurityToken)
            .Start();
        // Set before the two calls below because both return early while it is false.
        IsStarted = true;

        TryShowBanner();
        RequestVirtualCurency();
    }

    public void TryShowBanner()
    {
        if (!IsStarted)
            return;
        
        // A banner is requested only while the top window is the main menu; otherwise nothing
        // happens.
        MyWindow _window = UIController.Instance.GetLastWindow();
        if (_window != null && _window.WindowTag == WindowTag.MainMenu)
        {
             ShowBanner();
        }
    }

    public void TryHideBanner()
    {
        if (!IsStarted)
            return;
        if (bannerAd != null)
        {
            bannerAd.Hide();
            bannerAd = null;
        }
    }

    public void RequestVirtualCurency()
    {
        if (!IsStarted)
            return;
        // The coins themselves are credited in FyberCallback_VirtualCurrencySuccess.
        VirtualCurrencyRequester.Create()
        .NotifyUserOnReward(true) // set to false to turn off the notification
            .Request();
    }

    public void ShowOfferWall()
    {
        if (!IsStarted)
            return;
        // Only a request: the offer wall opens later in FyberCallback_AdAvailable, and only if the
        // top window is not the game; the interstitial and video requests below work the same way.
        OfferWallRequester.Create()
          .Request();
    }

    public void ShowInterstetial()
    {
        if (!IsStarted)
            return;
        InterstitialRequester.Create().Request();
    }

    public void ShowVideoBanner()
    {
        if (!IsStarted)
            return;
        RewardedVideoRequester.Create().Request();
    }
    /// <summary>
    /// Each subscription here has a matching removal in OnDisable; a new event needs both, or the
    /// static event keeps calling this object.
    /// </summary>
    private void OnEnable()
    {
        FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
        FyberCallback.AdAvailable += FyberCallback_AdAvailable;
        FyberCallback.AdNotAvailable += OnAddNotAvailible;
        FyberCallback.AdFinished += FyberCallback_AdFinished;
        FyberCallback.AdStarted += FyberCallback_AdStarted;
        FyberCallback.RequestFail += FyberCallback_RequestFail;

        FyberCallback.VirtualCurrencyError += FyberCallback_VirtualCurrencyError;
        FyberCallback.VirtualCurrencySuccess += FyberCallback_VirtualCurrencySuccess;
    }

    void FyberCallback_RequestFail(RequestError obj)
    {
        Debug.Log("OnRequestError: " + obj.Description);
    }

    void FyberCallback_VirtualCurrencyError(VirtualCurrencyErrorResponse obj)
    {
        Debug.Log("FyberCallback_VirtualCurrencyError " + obj);
    }

    void FyberCallback_AdStarted(Ad obj)
    {
        Debug.Log("FyberCallback_AdStarted " + obj);
    }

    /// <summary>
    /// Only logs how each full-screen format closed; any other format falls through the switch.
    /// </summary>
    void FyberCallback_AdFinished(AdResult result)
    {
        switch (result.AdFormat)
        {
            case AdFormat.OFFER_WALL:
                Debug.Log("OFFER_WALL closed with result: " + result.Status + " and message: " + result.Message);
                break;
            case AdFormat.REWARDED_VIDEO:
                Debug.Log("REWARDED_VIDEO closed with result: " + result.Status + " and message: " + result.Message);
                break;
            case AdFormat.INTERSTITIAL:
                Debug.Log("INTERSTITIAL closed with result: " + result.Status + " and message: " + result.Message);
                break;
            
        }
    }

    void FyberCallback_AdAvailable(Ad ad)
    {
        Debug.Log("FyberCallback_AdAvailable " + ad.AdFormat);

        // Read once; the three full-screen formats start only when it is not the game window, so
        // they are not shown over play.
        var _window = UIController.Instance.GetLastWindow();
        switch (ad.AdFormat)
        {
            case AdFormat.OFFER_WALL:
                if (_window.WindowTag != WindowTag.Game)
                {
                    ad.Start();
                }
                break;
            case AdFormat.INTERSTITIAL:
                if (_window.WindowTag != WindowTag.Game)
                {
                    ad.Start();
                }
                break;
            case AdFormat.REWARDED_VIDEO:
                if (_window.WindowTag != WindowTag.Game)
                {
                    ad.Start();
                }
                break;
            case AdFormat.BANNER:
                // Stored so TryHideBanner can hide it, then shown at the bottom of the screen.
                bannerAd = ad as BannerAd;
                bannerAd.DisplayAtBottom().Start();
                break;
        }
    }

    void FyberCallback_VirtualCurrencySuccess(VirtualCurrencyResponse response)
    {
        Debug.Log("FyberCallback_VirtualCurrencySuccess " + response);
        float amount = response.DeltaOfCoins;

        // A delta of 0 or less changes nothing; otherwise it is truncated when added, so 2.7 adds
        // 2 coins while the message shows 2.7.
        if (amount > 0)
        {
            GameScript.CurrentBalance += (int)amount;
            // Saved at once so the credited coins persist without waiting for another save.
            GameScript.SavePlayer();
            StandartMessageScreen.Create(MessageType.FyberCurrncyAchieved, UIController.Instance.GetLastWindow().transform, amount.ToString(), null);
        }

    }

    void OnDisable()
    {
        FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
        FyberCallback.AdAvailable -= FyberCallback_AdAvailable;
        FyberCallback.AdNotAvailable -= OnAddNotAvailible;
        FyberCallback.AdFinished -= FyberCallback_AdFinished;
        FyberCallback.AdStarted -= FyberCallback_AdStarted;
        FyberCallback.RequestFail -= FyberCallback_RequestFail;


        FyberCallback.VirtualCurrencyError -= FyberCallback_VirtualCurrencyError;
        FyberCallback.VirtualCurrencySuccess -= FyberCallback_VirtualCurrencySuccess;
    }

     void OnAddNotAvailible(AdFormat adFormat)
     {
        Debug.Log("OnAddNotAvailible "+ adFormat);
        switch (adFormat)
        {
            default:
                break;
        }
     }
     public void ShowBanner()
     {
         // Does not check IsStarted; the banner appears only when FyberCallback_AdAvailable
         // receives it.
         BannerRequester.Create().WithNetworkSize(AdMobNetworkBannerSizes.BANNER).Request();
     }



    public void OnNativeExceptionReceivedFromSDK(string message)
    {
        Debug.Log("OnNativeExceptionReceivedFromSDK " + message);
    }

    /// <summary>
    /// Passed to Fyber.With and WithSecurityToken in Start.
    /// </summary>
    string SecurityToken = "YOUR_SECURITY_TOKEN";
    string AppId = "YOUR_APP_ID";
}
