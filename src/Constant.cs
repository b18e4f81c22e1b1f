/*
 * Shared helpers: a countdown's text and a bubble's sway.
 */
using UnityEngine;

public static class Constant
{
    /// <summary>3725 seconds shows as "01:02:05".</summary>
    public static string FormatTime(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static void StartSwayAnimation(GameObject obj)
    {
        LeanTween.scale(obj, Vector3.one * 1.1f, 0.2f).setOnComplete(() => LeanTween.scale(obj, Vector3.one, 0.2f));
    }
}
