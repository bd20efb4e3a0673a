// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): a load ends on the next engine frame; shows print what a person would see.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// This stub does nothing here, while the real plugin starts the Mobile Ads SDK with this
        /// app ID.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs { }

    // The part the three ad kinds share: loading, and the events they all raise.
    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // never raised: no one leaves the app here
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067
        protected bool loaded, destroyed;

        // The answer comes on the next EngineHost.AfterUpdate: no fill where ADS_NO_FILL is "1".
        protected void Load()
        {
            bool noFill = Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1";
            Action done = null;
            done = () =>
            {
                EngineHost.AfterUpdate -= done;
                if (destroyed) return;
                if (noFill)
                {
                    if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            };
            EngineHost.AfterUpdate += done;
        }

        // Shows a loaded ad: opening, what happens while it is up, closed.
        protected void Present(string seen, Action during)
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine(seen);
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (during != null) during();
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }

    public class BannerView : AdBase
    {
        /// <summary>
        /// This stub ignores the ad unit, size and position, while the real plugin places a banner
        /// of that size at that position.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) { Load(); }
        public void Show() { Console.WriteLine("ad: banner shown"); }
        public void Hide() { Console.WriteLine("ad: banner hidden"); }
        public void Destroy() { destroyed = true; }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { Load(); }
        public bool IsLoaded() { return loaded; }
        /// <summary>
        /// In this stub, OnAdOpening and OnAdClosed are raised at once in one call, while the real
        /// interstitial raises OnAdClosed only when the user dismisses it.
        /// </summary>
        public void Show() { Present("ad: interstitial shown", null); }
        public void Destroy() { destroyed = true; }
    }

    public class RewardBasedVideoAd : AdBase
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }
        public void LoadAd(AdRequest request, string adUnitId) { Load(); }
        public bool IsLoaded() { return loaded; }

        // Closed before the reward where ADS_CLOSE_EARLY is "1".
        public void Show()
        {
            Present("ad: rewarded video shown", () =>
            {
                if (Environment.GetEnvironmentVariable("ADS_CLOSE_EARLY") == "1")
                {
                    Console.WriteLine("ad: rewarded video closed early");
                    return;
                }
                if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
                if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
            });
        }
    }
}
