using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Plays the example's game as a person would: typed commands, what the screens show, what was printed.
public class Play
{
    readonly StringWriter output = new StringWriter();
    int read;

    public Play()
    {
        Console.SetOut(output);
        Program.Start();
    }

    public static GameData Data => GameData.GetInstance();
    public static GameController Game => EventSingleton<GameController>.Instance;

    // Runs the commands and gives what was printed since the last call.
    public string Do(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
        string text = output.ToString().Substring(read);
        read = output.GetStringBuilder().Length;
        return text;
    }

    // Clicks a button and waits for its press animation.
    public string Click(string path)
    {
        Assert(Program.Find(path) != null, "no button " + path);
        return Do("click " + path, "wait 0.2");
    }

    public static string Text(string path) => Program.Find(path).GetComponent<Text>().text;
    public static bool Shown(string path) => Program.Find(path) != null;

    // Runs frames until the condition holds, at most the given game time.
    public bool WaitFor(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++) EngineHost.RunFrame(1f / 60);
        return condition();
    }

    // Plays rounds from the home screen, restarting after each, until the condition holds during one.
    public void RoundsUntil(Func<bool> condition, int rounds = 60)
    {
        for (int i = 0; i < rounds; i++)
        {
            Click("BtnStart");
            if (WaitFor(() => condition() || Game.state == GameState.OVER) && condition()) return;
            WaitFor(() => condition() || Shown("Failed/BtnRestart") || Shown("Passed/Next/BtnNext"), 5);
            if (condition()) return;
            Click(Shown("Failed/BtnRestart") ? "Failed/BtnRestart" : "Passed/Next/BtnNext");
        }
        Assert(false, "not reached in " + rounds + " rounds");
    }

    static void Assert(bool ok, string message)
    {
        if (!ok) throw new Xunit.Sdk.XunitException(message);
    }
}
