/*
 * Passes named events with one argument to the listeners registered for them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventBus : MonoBehaviour
{
    /// <summary>
    /// Each key holds one multicast delegate. Adding the same listener twice makes it run twice for
    /// each Emit, and a removal takes off only its last-added copy.
    /// </summary>
    private Dictionary<string, Action<object>> listeners = new Dictionary<string, Action<object>>();
    private static EventBus instance;

    public static EventBus GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void AddListener(string key, Action<object> listener)
    {
        listeners.TryGetValue(key, out Action<object> current);
        listeners[key] = current + listener;
    }

    public void RemoveListener(string key, Action<object> listener)
    {
        if (listeners.TryGetValue(key, out Action<object> current))
        {
            // Removing the only listener leaves the key mapped to null, which the null check in
            // Emit skips.
            listeners[key] = current - listener;
        }
    }

    /// <summary>
    /// A key with no listeners does nothing. A listener that throws stops the ones after it in the
    /// chain.
    /// </summary>
    public void Emit(string key, object arg = null)
    {
        if (listeners.TryGetValue(key, out Action<object> current))
        {
            current?.Invoke(arg);
        }
    }
}

public static class EventDef
{
    public const string REFRESH_ALL_UI = "REFRESH_ALL_UI";
    public const string REFRESH_CASH_DATA = "REFRESH_CASH_DATA";
    public const string REFRESH_STEALEGG_DATA = "REFRESH_STEALEGG_DATA";
}
