// Stand-in for Unity's player loop, time, input, logging and saved preferences; EngineHost is the host's entry that runs frames and delivers taps and clicks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static int frameCount;
        static double fixedBacklog;
        static bool tapPending;
        internal static int tapFrame = -1;

        // Raised once a frame after every Update, for the stand-ins that advance with the frames.
        public static event Action AfterUpdate;

        // Runs one frame of the given length: fixed steps of 0.02 s with their physics, then Update, then coroutines, then destroys.
        public static void RunFrame(float seconds)
        {
            frameCount++;
            Time.deltaTime = Time.unscaledDeltaTime = seconds;
            Time.timeAsDouble += seconds;
            if (tapPending) { tapFrame = frameCount; tapPending = false; }
            Scene.Broadcast("Start");
            fixedBacklog += seconds;
            while (fixedBacklog >= Time.fixedDeltaTime - 1e-6)
            {
                fixedBacklog -= Time.fixedDeltaTime;
                Scene.Broadcast("FixedUpdate");
                Physics.Step();
                Scene.Resume(true);
            }
            Scene.Broadcast("Update");
            AfterUpdate?.Invoke();
            Scene.Resume(false);
            Scene.Broadcast("OnGUI");
            foreach (Object obj in Scene.destroyQueue.ToArray()) Scene.DestroyNow(obj);
            Scene.destroyQueue.Clear();
        }

        // A tap on the screen: the mouse button is down during the next frame.
        public static void Tap() => tapPending = true;

        // A click on a UI object: its click handlers are called.
        public static void Click(GameObject target)
        {
            foreach (EventTrigger trigger in target.GetComponents<EventTrigger>()) trigger.OnPointerClick(new PointerEventData());
        }

        // An exception in a script is printed and the frame goes on, as in Unity.
        internal static void ReportError(Exception e) => Console.Error.WriteLine("exception: " + e);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static double timeAsDouble { get; internal set; }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button) => button == 0 && EngineHost.tapFrame == EngineHost.frameCount;
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();
        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Log(message);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
    }

    // Saved in playerprefs.json in the folder that GAME_SAVE_DIR names (else the user's local data folder).
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BallTower");
                return Path.Combine(dir, "playerprefs.json");
            }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static bool TryGet(string key, JsonValueKind kind, out JsonElement value) => Values.TryGetValue(key, out value) && value.ValueKind == kind;

        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, JsonValueKind.Number, out JsonElement v) && v.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => TryGet(key, JsonValueKind.Number, out JsonElement v) ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => TryGet(key, JsonValueKind.String, out JsonElement v) ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetFloat(string key, float value) => Values[key] = JsonSerializer.SerializeToElement(value + 0.0);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
