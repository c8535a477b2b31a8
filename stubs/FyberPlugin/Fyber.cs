// Stand-in for the FyberPlugin ad SDK (banner, interstitial, rewarded video, offer wall and free
// coins). Nothing is shown: every request answers through FyberCallback, at once, but for free
// coins, which answer on the next frame, as a reply from the network comes.
using System;
using UnityEngine;

namespace FyberPlugin
{
    public class Fyber
    {
        /// <summary>
        /// The app id is ignored and nothing is contacted, so Start always succeeds and the
        /// Settings it returns carry nothing.
        /// </summary>
        public static Fyber With(string appId)
        {
            return new Fyber();
        }

        /// <summary>
        /// The token is ignored.
        /// </summary>
        public Fyber WithSecurityToken(string securityToken)
        {
            return this;
        }

        public Settings Start()
        {
            return new Settings();
        }
    }

    public class Settings
    {
    }

    public enum AdFormat
    {
        OFFER_WALL,
        REWARDED_VIDEO,
        INTERSTITIAL,
        BANNER
    }

    public enum AdMobNetworkBannerSizes
    {
        BANNER
    }

    public class Ad
    {
        public AdFormat AdFormat { get; internal set; }

        /// <summary>
        /// Plays the ad: AdStarted, then AdFinished.
        /// </summary>
        public virtual void Start()
        {
            FyberCallback.Played(this);
        }

        public override string ToString()
        {
            return "Ad " + AdFormat;
        }
    }

    public class BannerAd : Ad
    {
        /// <summary>
        /// The banner on the screen now, or null.
        /// </summary>
        public static BannerAd Shown { get; private set; }

        /// <summary>
        /// Placement is ignored here, as is the size passed to WithNetworkSize.
        /// </summary>
        public BannerAd DisplayAtBottom()
        {
            return this;
        }

        public override void Start()
        {
            Shown = this;
        }

        public void Hide()
        {
            if (Shown == this)
            {
                Shown = null;
            }
        }
    }

    public class AdResult
    {
        public AdFormat AdFormat;
        public string Status;
        public string Message;
    }

    public class RequestError
    {
        public string Description;
    }

    public class VirtualCurrencyResponse
    {
        public float DeltaOfCoins;

        public override string ToString()
        {
            return "DeltaOfCoins " + DeltaOfCoins;
        }
    }

    public class VirtualCurrencyErrorResponse
    {
    }

    public static class FyberCallback
    {
#pragma warning disable CS0067 // the stand-in never fails
        public static event Action<string> NativeError;
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<AdResult> AdFinished;
        public static event Action<Ad> AdStarted;
        public static event Action<RequestError> RequestFail;
        public static event Action<VirtualCurrencyErrorResponse> VirtualCurrencyError;
        public static event Action<VirtualCurrencyResponse> VirtualCurrencySuccess;
#pragma warning restore CS0067

        internal static void Available(AdFormat format)
        {
            AdAvailable?.Invoke(format == AdFormat.BANNER ? new BannerAd { AdFormat = format } : new Ad { AdFormat = format });
        }

        internal static void Played(Ad ad)
        {
            AdStarted?.Invoke(ad);
            AdFinished?.Invoke(new AdResult { AdFormat = ad.AdFormat, Status = "OK", Message = "closed" });
        }

        internal static void Coins(float delta)
        {
            VirtualCurrencySuccess?.Invoke(new VirtualCurrencyResponse { DeltaOfCoins = delta });
        }
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create()
        {
            return new InterstitialRequester();
        }

        public void Request()
        {
            FyberCallback.Available(AdFormat.INTERSTITIAL);
        }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        public void Request()
        {
            FyberCallback.Available(AdFormat.REWARDED_VIDEO);
        }
    }

    public class OfferWallRequester
    {
        public static OfferWallRequester Create()
        {
            return new OfferWallRequester();
        }

        public void Request()
        {
            FyberCallback.Available(AdFormat.OFFER_WALL);
        }
    }

    public class BannerRequester
    {
        public static BannerRequester Create()
        {
            return new BannerRequester();
        }

        public BannerRequester WithNetworkSize(AdMobNetworkBannerSizes size)
        {
            return this;
        }

        public void Request()
        {
            FyberCallback.Available(AdFormat.BANNER);
        }
    }

    public class VirtualCurrencyRequester
    {
        static float granted;

        /// <summary>
        /// Coins that the ad service grants; the next request answers them.
        /// </summary>
        public static void Grant(float coins)
        {
            granted += coins;
        }

        public static VirtualCurrencyRequester Create()
        {
            return new VirtualCurrencyRequester();
        }

        /// <summary>
        /// The flag is ignored, so no notice of the reward is shown to the user, whatever is
        /// passed.
        /// </summary>
        public VirtualCurrencyRequester NotifyUserOnReward(bool notify)
        {
            return this;
        }

        /// <summary>
        /// Answers the coins granted since the last request on the next frame.
        /// </summary>
        public void Request()
        {
            float delta = granted;
            granted = 0;
            Host.Reply(() => FyberCallback.Coins(delta));
        }
    }
}
