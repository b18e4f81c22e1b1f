/*
 * Stand-in for the LeanTween asset: tweens and delayed calls run on the simulated clock; a scale
 * sets localScale when it completes.
 */
using System;
using UnityEngine;

public class LTDescr
{
    internal Clock.Timer timer;
    internal Action onComplete;
    int repeat = 1;
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    /// <summary>-1 repeats forever.</summary>
    public LTDescr setRepeat(int count) { repeat = count; timer.every = timer.due - Clock.now; return this; }
    internal void Fire()
    {
        if (repeat > 0 && --repeat == 0) Clock.timers.Remove(timer);
        onComplete?.Invoke();
    }
}

public static class LeanTween
{
    public static void cancel(GameObject go) => Clock.timers.RemoveAll(t => t.owner == go);
    public static LTDescr delayedCall(float delay, Action action) => delayedCall(null, delay, action);
    public static LTDescr delayedCall(float delay, Action<object> action) => delayedCall(null, delay, () => action(null));
    public static LTDescr delayedCall(GameObject go, float delay, Action action)
    {
        LTDescr d = new LTDescr { onComplete = action };
        d.timer = Clock.Add(go, null, delay, 0, d.Fire);
        return d;
    }
    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        LTDescr d = new LTDescr();
        d.timer = Clock.Add(go, null, time, 0, () =>
        {
            // LeanTween moves localScale through in-between values over the time; this stub keeps
            // the start value until now, then jumps.
            go.transform.localScale = to;
            d.Fire();
        });
        return d;
    }
}
