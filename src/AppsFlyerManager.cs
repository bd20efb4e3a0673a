/*
 * Configures AppsFlyer tracking on Initialize: sets the dev key, uses the package name from
 * AppUtil as the app id, starts the SDK with the dev key and a callback name, then turns on debug
 * mode from GlobalRunningData.isDebug.
 */
using UnityEngine;

public class AppsFlyerManager : SingletonManager<AppsFlyerManager>
{
    private const string APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    // Use this for initialization
    public override void Initialize()
    {
        base.Initialize();

        AppsFlyer.setAppsFlyerKey(APPSFLYER_DEV_KEY);
        string packageName = AppUtil.GetPackageName();
        Debug.Log(">>>>包名：" + packageName);
        AppsFlyer.setAppID(packageName);
        AppsFlyer.init(APPSFLYER_DEV_KEY, "AppsFlyerTrackerCallbacks");
        AppsFlyer.setIsDebug(GlobalRunningData.isDebug);

    }

    void AppsFlyerTrackerCallbacks()
    {
        Debug.Log(">>>AppsFlyerTrackerCallbacks");
    }

    public override void UnInitialize()
    {
        base.UnInitialize();
    }


}
