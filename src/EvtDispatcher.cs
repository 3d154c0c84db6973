using System.Collections.Generic;

public delegate void EvtCallback(params object[] args);

/// <summary>
/// Global event hub keyed by Events. A listener may be added more than once; Trigger calls the
/// listeners registered when it starts, in order, with the arguments as given.
/// </summary>
public static class EvtDispatcher
{
    private static readonly Dictionary<Events, List<EvtCallback>> listeners = new Dictionary<Events, List<EvtCallback>>();

    public static void AddListener(Events e, EvtCallback cb)
    {
        List<EvtCallback> list;
        if (!listeners.TryGetValue(e, out list))
            listeners[e] = list = new List<EvtCallback>();
        list.Add(cb);
    }

    /// <summary>
    /// Without a callback every listener of the event is removed; with one, every registration of
    /// that callback is.
    /// </summary>
    public static void RemoveListener(Events e, EvtCallback cb = null)
    {
        List<EvtCallback> list;
        if (!listeners.TryGetValue(e, out list))
            return;
        if (cb == null)
            list.Clear();
        else
            list.RemoveAll(l => l == cb);
    }

    public static void Trigger(Events e, params object[] args)
    {
        List<EvtCallback> list;
        if (!listeners.TryGetValue(e, out list) || list.Count == 0)
            return;
        foreach (EvtCallback cb in list.ToArray())
            cb(args ?? new object[0]);
    }
}
