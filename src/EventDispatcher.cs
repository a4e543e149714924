/*
 * Named events between the Receiver and the controllers. Handlers are kept per event name, with no
 * argument (Action) or one argument (Action<T>); a dispatch calls the handlers of its own shape.
 * A dispatch walks a copy of the list, so handlers may subscribe or unsubscribe while it runs (a
 * handler removed during the dispatch is not called any more).
 */
using System;
using System.Collections.Generic;

public class EventDispatcher
{
    private static EventDispatcher instance;
    public static EventDispatcher Instance
    {
        get
        {
            if (instance == null) instance = new EventDispatcher();
            return instance;
        }
    }

    private readonly Dictionary<string, List<Delegate>> handlers = new Dictionary<string, List<Delegate>>();

    public void Subscribe(string eventName, Action handler) { Add(eventName, handler); }
    public void Subscribe<T>(string eventName, Action<T> handler) { Add(eventName, handler); }
    public void Unsubscribe(string eventName, Action handler) { Remove(eventName, handler); }
    public void Unsubscribe<T>(string eventName, Action<T> handler) { Remove(eventName, handler); }

    public void Dispatch(string eventName)
    {
        foreach (Delegate d in Snapshot(eventName))
        {
            Action a = d as Action;
            if (a == null || !IsSubscribed(eventName, d)) continue;
            a();
        }
    }

    public void Dispatch<T>(string eventName, T arg)
    {
        foreach (Delegate d in Snapshot(eventName))
        {
            Action<T> a = d as Action<T>;
            if (a == null || !IsSubscribed(eventName, d)) continue;
            a(arg);
        }
    }

    private void Add(string eventName, Delegate handler)
    {
        List<Delegate> list;
        if (!handlers.TryGetValue(eventName, out list))
        {
            list = new List<Delegate>();
            handlers[eventName] = list;
        }
        list.Add(handler);
    }

    private void Remove(string eventName, Delegate handler)
    {
        List<Delegate> list;
        if (!handlers.TryGetValue(eventName, out list)) return;
        int i = list.LastIndexOf(handler);
        if (i >= 0) list.RemoveAt(i);
        if (list.Count == 0) handlers.Remove(eventName);
    }

    private Delegate[] Snapshot(string eventName)
    {
        List<Delegate> list;
        if (!handlers.TryGetValue(eventName, out list)) return new Delegate[0];
        return list.ToArray();
    }

    private bool IsSubscribed(string eventName, Delegate handler)
    {
        List<Delegate> list;
        return handlers.TryGetValue(eventName, out list) && list.Contains(handler);
    }
}
