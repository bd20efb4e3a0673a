using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Plays the example's game as a person would: typed commands, what the screens show, what was printed.
public class Play
{
    readonly Printed output = new Printed();

    public Play()
    {
        Console.SetOut(output);
        Program.Start();
    }

    public static GameData Data => GameData.GetInstance();
    public static GameController Game => EventSingleton<GameController>.Instance;
    public static GameModel Model => Singleton<GameModel>.Instance;
    public static Ball Ball => GameObject.Find("Ball").GetComponent<Ball>();

    // Runs the commands and gives what was printed since the last call.
    public string Do(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
        return output.TakeNew();
    }

    // Whether a line that starts so was printed since the start or the last Forget.
    public bool Saw(string start)
    {
        foreach (string line in output.Lines) if (line.StartsWith(start)) return true;
        return false;
    }

    public void Forget() => output.Lines.Clear();

    // Clicks a button and waits for its press animation.
    public string Click(string path)
    {
        if (Program.Find(path) == null) throw new Xunit.Sdk.XunitException("no button " + path);
        return Do("click " + path, "wait 0.2");
    }

    public static string Text(string path) => Program.Find(path).GetComponent<Text>().text;
    public static Image Image(string path) => Program.Find(path).GetComponent<Image>();
    public static bool Shown(string path) => Program.Find(path) != null;

    // Runs frames until the condition holds, at most the given game time.
    public bool WaitFor(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) EngineHost.RunFrame(1f / 60);
        return condition();
    }

    // Plays rounds, from the home screen or the one under way, going on after each, until the condition holds.
    public void RoundsUntil(Func<bool> condition, int rounds = 300)
    {
        for (int i = 0; i < rounds; i++)
        {
            if (Shown("BtnStart")) Click("BtnStart");
            if (WaitFor(() => condition() || Shown("Failed/BtnRestart") || Shown("Passed/Next/BtnNext"), 120) && condition()) return;
            Click(Shown("Failed/BtnRestart") ? "Failed/BtnRestart" : "Passed/Next/BtnNext");
        }
        throw new Xunit.Sdk.XunitException("not reached in " + rounds + " rounds");
    }

    class Printed : TextWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
        public readonly HashSet<string> Lines = new HashSet<string>();
        readonly StringBuilder line = new StringBuilder(), fresh = new StringBuilder();

        public override void Write(char value)
        {
            fresh.Append(value);
            if (value == '\n') { Lines.Add(line.ToString().TrimEnd('\r')); line.Clear(); }
            else line.Append(value);
        }

        public string TakeNew()
        {
            string text = fresh.ToString();
            fresh.Clear();
            return text;
        }
    }
}
