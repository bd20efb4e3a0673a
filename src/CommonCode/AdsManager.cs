/*
 * Wraps the Google Mobile Ads SDK for one banner, any number of interstitial ids and the shared
 * rewarded-video instance, all owned by a single persistent GameObject created the first time the
 * class is used. Callers run init, then initBanner, addInterstitialId and addRewardedVideoId. Each
 * ad unit retries 6 seconds after a failed load and reloads after it is closed. Show calls store
 * the caller's delegates, while SDK close events only raise needRunOnAdsFinish or
 * needRunOnAdsFail, which Update later turns into one delegate call. For rewarded video, finish or
 * fail depends on whether a reward event arrived.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using System;

namespace CommonCode
{
    public class AdsManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned by the static constructor; callers reach the component through this field
        /// instead of searching for it.
        /// </summary>
        public static AdsManager instance;
        public const string TAG = "AdsManager ";
        /// <summary>
        /// Delegates for the current show, cleared by Update as it runs them; only rewardedVideo
        /// sets the fail delegate.
        /// </summary>
        public System.Action onAdsFinishDelegate = null;
        public System.Action onAdsFailDelegate = null;

        static public int BannerHeight = 60;
        /// <summary>
        /// Runs once before the type is first used, so instance is already set when read;
        /// DontDestroyOnLoad keeps the GameObject across scene loads.
        /// </summary>
        static AdsManager()
        {
            GameObject go = new GameObject("AdsManager");
            instance = go.AddComponent<AdsManager>();
            DontDestroyOnLoad(go);
        }

        /// <summary>
        /// One interstitial per ad unit id. After each close and each failed load the entry is
        /// replaced and the old ad destroyed, so callers must look ads up by id each time and not
        /// keep the object.
        /// </summary>
        Dictionary<String , InterstitialAd> interstitials = new Dictionary<string, InterstitialAd>();

        bool isBannerLoaded = false;
        /// <summary>
        /// Set by OnAdRewarded and cleared at the start of rewardedVideo; AfterRewardAdClosed reads
        /// it to choose between finish and fail.
        /// </summary>
        bool needRewardWhenVideoClose = false;

        // Update is called once per frame
        void Update()
        {
            // Callbacks run here rather than inside SDK event handlers. Each flag is cleared
            // before its delegate runs, and each delegate is set to null before its one call, so it
            // fires at most once per show and a callback may store the next show's delegate. A flag
            // raised while no delegate is set is simply consumed.
            if (needRunOnAdsFinish)
            {
                needRunOnAdsFinish = false;
                if (onAdsFinishDelegate != null)
                {
                    System.Action onFinish = onAdsFinishDelegate;
                    onAdsFinishDelegate = null;
                    onFinish();
                }
            }
            if (needRunOnAdsFail)
            {
                needRunOnAdsFail = false;
                if (onAdsFailDelegate != null)
                {
                    System.Action onFail = onAdsFailDelegate;
                    onAdsFailDelegate = null;
                    onFail();
                }
            }
        }
        #region banner
        /// <summary>
        /// MyAdManager.Init calls this before any banner, interstitial or rewarded setup; the app
        /// id goes straight to MobileAds.Initialize.
        /// </summary>
        public void init(string appid)
        {
            // Initialize the Google Mobile Ads SDK.
            MobileAds.Initialize(appid);
        }
        /// <summary>
        /// The single banner; it stays null until initBanner runs, and setBannerVisible does
        /// nothing while it is null.
        /// </summary>
        BannerView bannerView = null;
        String bannerID = null;
        public void initBanner(string adid)
        {
            Debug.Log(TAG + "initBanner " + adid);
            // Standard banner size, anchored at the bottom of the screen.
            bannerView = new BannerView(adid, AdSize.Banner, AdPosition.Bottom);
            bannerID = adid;
            bannerView.LoadAd(getBannerAdRequest());

            // Called when an ad request has successfully loaded.
            bannerView.OnAdLoaded += (object sender, EventArgs args) => {
                Debug.Log(TAG + "bannerView.OnAdLoaded");
                isBannerLoaded = true;

                // Every successful load applies the stored bannerVisible value, so a
                // setBannerVisible call made before the ad arrived still takes effect; with the
                // default of false the banner starts hidden.
                if (bannerVisible)
                {
                    bannerView.Show();
                }
                else
                {
                    bannerView.Hide();
                }
            };
            // Called when an ad request failed to load.
            bannerView.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => {
               Debug.Log(TAG + "bannerView.OnAdFailedToLoad");
                // Reloads the same BannerView after 6 s; every failure schedules another attempt,
                // so retries continue until a load succeeds.
                StartCoroutine(loadBannerAdDelay(6f,adid));
            };
            // Called when an ad is clicked.
            bannerView.OnAdOpening += (object sender, EventArgs args) => {
                Debug.Log(TAG + "bannerView.OnAdOpening");
            };
            // Called when the user returned from the app after an ad click.
            bannerView.OnAdClosed += (object sender, EventArgs args) => {
                Debug.Log(TAG + "bannerView.OnAdClosed");
            };
            // Called when the ad click caused the user to leave the application.
            bannerView.OnAdLeavingApplication += (object sender, EventArgs args) => {
               Debug.Log(TAG + "bannerView.OnAdLeavingApplication");
            };
        }
      
        IEnumerator loadBannerAdDelay(float time , string adid)
        {
            yield return new WaitForSeconds(time);
            bannerView.LoadAd(getBannerAdRequest());
        }

        private AdRequest getBannerAdRequest()
        {
            AdRequest request = new AdRequest.Builder().Build()
                ;
            return request;
        }
        #endregion

        #region InterstitialAd
        /// <summary>
        /// Ids already present are ignored, so a second call for the same id keeps one ad and sends
        /// one load.
        /// </summary>
        public void addInterstitialId(string adid)
        {
            Debug.Log(TAG + "addInterstitialId " + adid);
            if (interstitials.ContainsKey(adid) == false)
            {
                InterstitialAd interstitial = getNewInterstitialAd(adid);
                
                interstitials.Add(adid, interstitial);
                interstitial.LoadAd(getInterstitialAdAdRequest());
            }
        }

        /// <summary>
        /// The handlers capture adid. The close and failure handlers both build their replacement
        /// through this same method, so every later ad for the id gets the same handlers.
        /// </summary>
        private InterstitialAd getNewInterstitialAd(string adid)
        {
            InterstitialAd interstitial = new InterstitialAd(adid);
            // Called when an ad request has successfully loaded.
            interstitial.OnAdLoaded += (object sender, EventArgs args) => {
                Debug.Log(TAG + "interstitial.OnAdLoaded");
            };
            // Called when an ad request failed to load.
            interstitial.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => {
                Debug.Log(TAG + "interstitial.OnAdFailedToLoad");
                // After 6 s the retry replaces this ad object with a new one instead of reloading
                // it.
                StartCoroutine(loadInterstitialAdDelay(6f, adid));
                //开始重新加载
            };
            // Called when an ad is shown.
            interstitial.OnAdOpening += (object sender, EventArgs args) => {
                Debug.Log(TAG + "interstitial.OnAdOpening");
            };
            // Called when the ad is closed.
            interstitial.OnAdClosed += (object sender, EventArgs args) => {
                Debug.Log(TAG + "interstitial.OnAdClosed");

                //在关闭时加载
                InterstitialAd interstitial1 = getNewInterstitialAd(adid);
                if (interstitials.ContainsKey(adid))
                {
                    interstitials[adid].Destroy();
                    interstitials.Remove(adid);
                }                
                interstitials.Add(adid, interstitial1);
                interstitial1.LoadAd(getInterstitialAdAdRequest());
                // Only raises the flag; Update then runs the delegate that was passed to
                // interstitialAds.
                onAdsFinish();
            };
            // Called when the ad click caused the user to leave the application.
            interstitial.OnAdLeavingApplication += (object sender, EventArgs args) => {
                Debug.Log(TAG + "interstitial.OnAdLeavingApplication");
            };
            return interstitial;
        }
        /// <summary>
        /// Same destroy, replace and load steps as the close handler, but signals neither finish
        /// nor fail.
        /// </summary>
        IEnumerator loadInterstitialAdDelay(float time, string adid)
        {
            yield return new WaitForSeconds(time);
            InterstitialAd newInterstitial = getNewInterstitialAd( adid);

            if (interstitials.ContainsKey(adid))
            {
                interstitials[adid].Destroy();
                interstitials.Remove(adid);
            }
            interstitials.Add(adid, newInterstitial);
            newInterstitial.LoadAd(getInterstitialAdAdRequest());

        }

        private AdRequest getInterstitialAdAdRequest()
        {
            AdRequest request = new AdRequest.Builder()
                .Build();
            return request;
        }
        #endregion
        #region RewardedVideoAd

        /// <summary>
        /// Rewarded video uses the SDK's shared RewardBasedVideoAd.Instance; the first request and
        /// every reload from the close and failure handlers use this adid.
        /// </summary>
        public void addRewardedVideoId(string adid)
        {
            Debug.Log(TAG + "addRewardedVideoId " + adid);
            RewardBasedVideoAd.Instance.LoadAd(getRewardedVideoAdRequest(), adid);

            // Called when an ad request has successfully loaded.
            RewardBasedVideoAd.Instance.OnAdLoaded += (object sender, EventArgs args) => {
                Debug.Log(TAG + "RewardBasedVideoAd.Instance.OnAdLoaded");
            };
            // Called when an ad request failed to load.
            RewardBasedVideoAd.Instance.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => {
                Debug.Log(TAG + "RewardBasedVideoAd.Instance.OnAdFailedToLoad " + args.Message);
                // Retries 6 s after a failed load.
                StartCoroutine(loadRewardedVideoDelay(6, adid));
            };
            // Called when an ad is shown.
            RewardBasedVideoAd.Instance.OnAdOpening += (object sender, EventArgs args) => {
                Debug.Log(TAG + "RewardBasedVideoAd.Instance.OnAdOpening");
            };
            // Called when the ad starts playing.
            RewardBasedVideoAd.Instance.OnAdStarted += (object sender, EventArgs args) => {
                Debug.Log("RewardBasedVideoAd.Instance.OnAdStarted");
            };

            // Called when the user should be rewarded for interacting with the ad.
            RewardBasedVideoAd.Instance.OnAdRewarded += (object sender, Reward args) => {
                Debug.Log(TAG + "RewardBasedVideoAd.Instance.OnAdRewarded");
                needRewardWhenVideoClose = true;
            };
            // Called when the ad is closed.
            RewardBasedVideoAd.Instance.OnAdClosed += (object sender, EventArgs args) => {
                Debug.Log(TAG + "RewardBasedVideoAd.Instance.OnAdClosed");
                // Asks for the next video as soon as this one closes, before the outcome is
                // decided.
                RewardBasedVideoAd.Instance.LoadAd(getRewardedVideoAdRequest(), adid);

                StartCoroutine(AfterRewardAdClosed());
            };
            // Called when the ad click caused the user to leave the application.
            RewardBasedVideoAd.Instance.OnAdLeavingApplication += (object sender, EventArgs args) => {
                Debug.Log(TAG + "RewardBasedVideoAd.Instance.OnAdLeavingApplication");
            };
        }

        /// <summary>
        /// Waits 0.25 s so that an OnAdRewarded arriving just after the close still counts, then
        /// raises finish if a reward was recorded since rewardedVideo and fail otherwise. Example:
        /// the user closes before the reward, the flag stays false, onAdsFail runs and Update calls
        /// the fail delegate.
        /// </summary>
        IEnumerator AfterRewardAdClosed()
        {
            yield return new WaitForSeconds(0.25f);
            Debug.Log(TAG + "RewardBasedVideoAd.Instance.AfterRewardAdClosed");
            if (needRewardWhenVideoClose)
            {
                onAdsFinish();
            }
            else
            {
                onAdsFail();
            }
        }
        IEnumerator loadRewardedVideoDelay(float time, string adid)
        {
            yield return new WaitForSeconds(time);
            RewardBasedVideoAd.Instance.LoadAd(getRewardedVideoAdRequest(), adid);
        }

        private AdRequest getRewardedVideoAdRequest()
        {
            AdRequest request = new AdRequest.Builder()
                .Build();
            return request;
        }
        #endregion

        /// <summary>
        /// Returns false for an unknown id instead of throwing.
        /// </summary>
        public bool isInterstitialValid(string adid)
        {
            if (interstitials.ContainsKey(adid))
            {
                return interstitials[adid].IsLoaded();
            }
            return false;
        }
        /// <summary>
        /// When the ad is missing or not loaded, nothing happens and the previously stored delegate
        /// stays. Otherwise only the finish delegate is set, and Update runs it after the close
        /// handler raises the flag.
        /// </summary>
        public void interstitialAds(string adid,System.Action onAdsFinishDelegate)
        {
            if (interstitials.ContainsKey(adid)&& isInterstitialValid( adid))
            {
                this.onAdsFinishDelegate = onAdsFinishDelegate;
                interstitials[adid].Show();
            }
        }
        /// <summary>
        /// The rewarded instance is shared, so the result is the same whatever adid is passed.
        /// </summary>
        public bool isRewardedVideoValid(string adid)
        {
            
            return RewardBasedVideoAd.Instance.IsLoaded();
        }
        //可以连续广告方式，并且设置回调
        public void rewardedVideo(string adid, System.Action onAdsFinishDelegate, System.Action onAdsFailDelegate = null)
        {
            // The reward flag and both delegates are reset before the load check. If no video is
            // loaded, nothing is shown and the new delegates stay stored until a later close.
            needRewardWhenVideoClose = false;
            this.onAdsFinishDelegate = onAdsFinishDelegate;
            this.onAdsFailDelegate = onAdsFailDelegate;
            if (RewardBasedVideoAd.Instance.IsLoaded())
            {
                RewardBasedVideoAd.Instance.Show();
            }
        }

        public bool IsBannerVisible { get { return bannerVisible;  } }
        /// <summary>
        /// The last requested visibility. It changes only once a banner exists, and the banner load
        /// handler reapplies it.
        /// </summary>
        bool bannerVisible = false;
        public void setBannerVisible(bool visible)
        {
            Debug.Log(TAG+"setBannerVisible " + visible);
            if (bannerView == null)
            {
                return;
            }
            bannerVisible = visible;
            if (visible)
            {
                bannerView.Show();
            }
            else
            {
                bannerView.Hide();
            }
        }


        /// <summary>
        /// Raised by onAdsFinish and onAdsFail from SDK handlers and consumed by Update.
        /// </summary>
        bool needRunOnAdsFinish = false;
        bool needRunOnAdsFail = false;

        /// <summary>
        /// Becomes true after the first successful banner load and is never set back to false here.
        /// </summary>
        public bool isBannerValid()
        {
            return isBannerLoaded;
        }
        /// <summary>
        /// Only sets a flag; the delegate runs on the next Update.
        /// </summary>
        public void onAdsFinish()
        {
            needRunOnAdsFinish = true;
        }
        public void onAdsFail()
        {
            needRunOnAdsFail = true;
        }
    }
}
