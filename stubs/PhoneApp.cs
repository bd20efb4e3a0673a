// Stand-in for the app's Java side (its activity and util class), which AndroidJavaClass and AndroidJavaObject reach.
// The purchase request (sendMessage 4004) is answered unpaid: nothing comes back. No purchase reply (4007) is ever
// delivered from here, nor by any command, setting or start; only a test's own call to MessageRev.HandleMessage may deliver one.
using System;

namespace UnityEngine
{
    public static class PhoneApp
    {
        // Answers a field read or method call by its member name; an unknown member throws, as a missing Java method would.
        public static object Invoke(string className, string name, object[] args)
        {
            switch (name)
            {
                case "currentActivity":
                    return new AndroidJavaObject("activity");
                case "isHost":
                    return null;
                case "isDebug":
                    return Environment.GetEnvironmentVariable("GAME_DEBUG") == "1";
                case "getPackName":
                    return Environment.GetEnvironmentVariable("GAME_PACKAGE_NAME") ?? "com.example.balltower";
                case "sendMessage":
                    Console.WriteLine("host: sendMessage " + string.Join(" ", args));
                    return null;
                case "makebrate":
                    Console.WriteLine("host: vibrate " + args[0]);
                    return null;
                case "goToGooglePlayStore":
                    Console.WriteLine("host: open store");
                    return null;
            }
            throw new MissingMethodException(className, name);
        }
    }
}
