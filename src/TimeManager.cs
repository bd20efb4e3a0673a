using System;
using System.Collections.Generic;

/// <summary>
/// One-shot timers, counted down by GameEntry's Update in scaled or unscaled time.
/// </summary>
public class TimeManager : Singleton<TimeManager>
{
    private class Timer
    {
        public float left;
        public bool unscaled;
        public Action<object[]> callback;
        public object[] args;
    }

    private List<Timer> timers = new List<Timer>();

    public void AddOnceTimer(float seconds, bool unscaled, Action<object[]> callback, object[] args = null)
    {
        timers.Add(new Timer { left = seconds, unscaled = unscaled, callback = callback, args = args });
    }

    public void Update(float deltaTime, float unscaledDeltaTime)
    {
        // Works on a copy, so a callback may add timers; those start counting next frame.
        foreach (Timer timer in timers.ToArray())
        {
            timer.left -= timer.unscaled ? unscaledDeltaTime : deltaTime;
            if (timer.left <= 0)
            {
                timers.Remove(timer);
                timer.callback(timer.args);
            }
        }
    }
}
