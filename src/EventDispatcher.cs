using System;
using System.Collections.Generic;

/// <summary>
/// Named events. Listeners run in the order added; a dispatch works on a copy of the list, so
/// listeners may be added or removed while it runs. A plain Action listener runs for any dispatch
/// of its name, an Action&lt;T&gt; listener only when the dispatched value is a T.
/// </summary>
public class EventDispatcher
{
    private Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

    public void addEventListener(string name, Action listener)
    {
        Add(name, listener);
    }

    public void addEventListener<T>(string name, Action<T> listener)
    {
        Add(name, listener);
    }

    public void removeEventListener(string name, Action listener)
    {
        Remove(name, listener);
    }

    public void removeEventListener<T>(string name, Action<T> listener)
    {
        Remove(name, listener);
    }

    private void Remove(string name, Delegate listener)
    {
        List<Delegate> list;
        if (listeners.TryGetValue(name, out list))
        {
            list.Remove(listener);
        }
    }

    public void dispatchEvent(string name)
    {
        foreach (Delegate d in GetListeners(name))
        {
            if (d is Action)
            {
                ((Action)d)();
            }
        }
    }

    public void dispatchEvent<T>(string name, T arg)
    {
        foreach (Delegate d in GetListeners(name))
        {
            if (d is Action<T>)
            {
                ((Action<T>)d)(arg);
            }
            else if (d is Action)
            {
                ((Action)d)();
            }
        }
    }

    private void Add(string name, Delegate listener)
    {
        List<Delegate> list;
        if (!listeners.TryGetValue(name, out list))
        {
            list = new List<Delegate>();
            listeners.Add(name, list);
        }
        list.Add(listener);
    }

    private Delegate[] GetListeners(string name)
    {
        List<Delegate> list;
        return listeners.TryGetValue(name, out list) ? list.ToArray() : new Delegate[0];
    }
}
