/*
 * Bridges the Unity game to the Android activity that hosts it, using JNI. Each call looks up
 * UnityPlayer.currentActivity and invokes a Java method on it or on a Java helper class. Host
 * messages go through a probe that runs once: the first SendHostMessage call tries
 * activity.isHost() and caches the outcome in sAndroidHost. After that, calls either reach the
 * activity or only log their arguments. Vibration is skipped entirely when
 * GlobalRunningData.vibrateSwitch is off.
 */
using System;
using UnityEngine;

public class AppUtil
{

	/// <summary>
	/// Duration in milliseconds handed to the activity's vibration method by MakeVibrate.
	/// </summary>
	private const int VIBRATE_TIME_MILLSEC = 100;

	/// <summary>
	/// Static, so both SendHostMessage overloads share one probe result, and nothing here resets
	/// it.
	/// </summary>
	private static int sAndroidHost; // 0表示未检测，1支持，-1不支持

	private static bool HasAndroidHost()
	{
		if (sAndroidHost == 0)
		{
			// The class and activity lookups sit outside the try, so a failure there reaches the
			// caller and leaves sAndroidHost at 0, letting the next call probe again.
			AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
			try
			{
				// The Java return value is ignored; only whether the call throws decides the
				// cached result.
				activity.Call("isHost");
				sAndroidHost = 1;
			}
			catch (Exception)
			{
				// Any exception counts as no host, and the -1 stays for the rest of the process.
				sAndroidHost = -1;
				Debug.Log("HasAndroidHost: -1");
			}
		}
		return sAndroidHost > 0;
	}

	/**
	 * 跳转商店
	 */
	public static void GotoPlayStore()
	{
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		// The Java helper receives the activity as its argument.
		AndroidJavaClass clsCallback = new AndroidJavaClass("com.game.twirltower.util.AppUtil");
		clsCallback.CallStatic("goToGooglePlayStore", activity);
	}

	// 移动端震动功能 vibrate
	public static void MakeVibrate()
	{
		if (!GlobalRunningData.vibrateSwitch)
		{
			return;
		}
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("makebrate", VIBRATE_TIME_MILLSEC);
	}

	public static bool SendHostMessage(int what, int arg1, int arg2)
	{
		// With no host, the call only logs and returns false, so true tells the caller the Java
		// method was invoked.
		if (!HasAndroidHost())
		{
			Debug.Log("SendMessage: what=" + what + " arg1=" + arg1 + " arg2=" + arg2);
			return false;
		}
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("sendMessage", what, arg1, arg2);
		return true;
	}

	public static bool SendHostMessage(int what, int arg1, int arg2, string extra)
	{
		if (!HasAndroidHost())
		{
			Debug.Log("SendMessage: what=" + what + " arg1=" + arg1 + " arg2=" + arg2 + " extra=" + extra);
			return false;
		}
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("sendMessage", what, arg1, arg2, extra);
		return true;
	}

	public static bool GetDebugSwitch()
	{
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		return activity.CallStatic<bool>("isDebug");
	}

	public static string GetPackageName()
	{
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = cls.GetStatic<AndroidJavaObject>("currentActivity");
		return activity.CallStatic<string>("getPackName");
	}
}
