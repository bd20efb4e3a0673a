using UnityEngine;

/// <summary>
/// Keys of the ads config JSON, read by MyAdManager.Init.
/// </summary>
public class AdsDef   {
    public const string ADS_APPID = "AppId";
    public const string ADS_BANNER = "Banner";
    public const string ADS_INTERSTITIAL = "Interstitial";
    public const string ADS_REWARDED_VIDEO = "RewardedVideo";
    public const string ADS_NATIVE_ADVANCED = "NativeAdvanced";
}
