// Stand-in for the app's Java side (its activity and util class), which AndroidJavaClass and AndroidJavaObject reach.
// The purchase request (sendMessage 4004) is answered unpaid: nothing comes back. No purchase reply (4007) is ever
// delivered from here, nor by any command, setting or start; only a test's own call to MessageRev.HandleMessage may deliver one.
using System;

namespace UnityEngine
{
    public static class PhoneApp
    {
        const string Player = "com.unity3d.player.UnityPlayer";
        const string Activity = "com.unity3d.player.UnityPlayerActivity";
        const string Util = "com.game.twirltower.util.AppUtil";

        // Answers a field read or method call; an unknown class or member throws, as a missing Java method would.
        public static object Invoke(string className, string name, object[] args)
        {
            switch (className + "." + name)
            {
                case Player + ".currentActivity":
                    return new AndroidJavaObject(Activity);
                case Activity + ".isHost":
                    return null;
                case Activity + ".isDebug":
                    return Environment.GetEnvironmentVariable("GAME_DEBUG") == "1";
                case Activity + ".getPackName":
                    return Environment.GetEnvironmentVariable("GAME_PACKAGE_NAME") ?? "com.example.balltower";
                case Activity + ".sendMessage":
                    Console.WriteLine("host: sendMessage " + string.Join(" ", args));
                    return null;
                case Activity + ".makebrate":
                    Console.WriteLine("host: vibrate " + args[0]);
                    return null;
                case Util + ".goToGooglePlayStore":
                    Console.WriteLine("host: open store");
                    return null;
            }
            throw new MissingMethodException(className, name);
        }
    }
}
