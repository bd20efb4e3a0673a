// Stand-in for the AppsFlyer analytics plugin: the service is not rebuilt; the values set are only kept.
public static class AppsFlyer
{
    public static string AppsFlyerKey { get; private set; }
    public static string AppID { get; private set; }
    public static string DevKey { get; private set; }
    public static string CallbackObject { get; private set; }
    public static bool IsDebug { get; private set; }

    public static void setAppsFlyerKey(string key) { AppsFlyerKey = key; }
    public static void setAppID(string appId) { AppID = appId; }
    public static void init(string devKey, string callbackObject) { DevKey = devKey; CallbackObject = callbackObject; }
    public static void setIsDebug(bool isDebug) { IsDebug = isDebug; }
}
