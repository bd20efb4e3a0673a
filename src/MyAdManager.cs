/*
 * The game's ad layer over CommonCode.AdsManager. It reads ad unit ids from a release or debug
 * JSON config, passes them to AdsManager, and only forwards show requests when ads have not been
 * removed and the ad is loaded. Show methods return false when nothing will be shown. A purchase
 * event carrying the remove-ads product id hides the banner.
 */
using CommonCode;
using SimpleJSON;
using UnityEngine;

public class MyAdManager : SingletonManager<MyAdManager>
{
    // Use this for initialization
    public override void Initialize()
    {
        // Listens for purchases so a remove-ads purchase hides the banner at once.
        EventSingleton<EventManager>.Instance.addEventListener<string>(EventName.BuySomething, OnBuyRemoveAds);
        base.Initialize();
    }

    public override void UnInitialize()
    {
        base.UnInitialize();
    }

    public void Init(bool isRelease)
    {
        string file_name = string.Empty;
        if (isRelease)
        {
            file_name = ResourceDef.ADS_CONFIG_ANDROID_RELEASE;
        }
        else
        {
            file_name = ResourceDef.ADS_CONFIG_ANDROID_DEBUG;
        }

        // The config path is ADS_CONFIG_PATH plus the chosen file name, and the JSON keys come
        // from AdsDef.
        TextAsset text = ResourceManager.LoadResource<TextAsset>(ResourceDef.ADS_CONFIG_PATH + file_name);
        JSONNode json = JSON.Parse(text.text);
        GameConstants.ADS_APPID = json[AdsDef.ADS_APPID];
        GameConstants.ADS_BANNER = json[AdsDef.ADS_BANNER];
        GameConstants.ADS_INTERSTITIAL = json[AdsDef.ADS_INTERSTITIAL];
        GameConstants.ADS_REWARDED_VIDEO = json[AdsDef.ADS_REWARDED_VIDEO];
        GameConstants.ADS_NATIVE_ADVANCED = json[AdsDef.ADS_NATIVE_ADVANCED];

        // The SDK init must come before the banner, interstitial and rewarded setup calls. The
        // NativeAdvanced id is stored in GameConstants but not passed to AdsManager.
        AdsManager.instance.init(GameConstants.ADS_APPID);
        AdsManager.instance.initBanner(GameConstants.ADS_BANNER);
        AdsManager.instance.addInterstitialId(GameConstants.ADS_INTERSTITIAL);
        AdsManager.instance.addRewardedVideoId(GameConstants.ADS_REWARDED_VIDEO);
    }

    private void OnBuyRemoveAds(string proId)
    {
        if(proId== IapDef.IAP_REMOVE_ADS)
        {
            AdsManager.instance.setBannerVisible(false);
            
        }
    }

    public bool ShowBanner(bool showBanner)
    {
        // Once ads are removed, no banner call is made at all, not even a hide.
        if (GlobalRunningData.hasRemoveAds)
        {
            return false;
        }
        // Hiding works even before the banner has loaded; showing needs a loaded banner.
        if (!showBanner)
        {
            AdsManager.instance.setBannerVisible(showBanner);
            return true;
        }
        if (AdsManager.instance.isBannerValid() == false)
        {
            return false;
        }
        AdsManager.instance.setBannerVisible(showBanner);
        return true;
    }

    public bool ShowInterstitial(System.Action callback = null)
    {
        if (GlobalRunningData.hasRemoveAds)
        {
            return false;
        }
        if (AdsManager.instance.isInterstitialValid(GameConstants.ADS_INTERSTITIAL) == false)
        {
            return false;
        }
        // The callback runs after the interstitial closes, through AdsManager's flag and Update.
        AdsManager.instance.interstitialAds(GameConstants.ADS_INTERSTITIAL, callback);
        return true;
    }

    public bool ShowRewardVideo(System.Action finishCallback,System.Action failCallback = null)
    {
        // Rewarded videos are not checked against hasRemoveAds, so they stay available after the
        // purchase.
        if (AdsManager.instance.isRewardedVideoValid(GameConstants.ADS_REWARDED_VIDEO) == false)
        {
            return false;
        }
        AdsManager.instance.rewardedVideo(GameConstants.ADS_REWARDED_VIDEO, finishCallback, failCallback);
        return true;
    }

    public bool IsRewardVideoReady()
    {
        return AdsManager.instance.isRewardedVideoValid(GameConstants.ADS_REWARDED_VIDEO);
    }
}
