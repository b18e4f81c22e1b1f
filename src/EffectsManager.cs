/*
 * The effects play on the clock and call back when done; there is nothing drawn to animate.
 */
using System;
using UnityEngine;

public class EffectsManager
{
    private static EffectsManager instance = new EffectsManager();

    public static EffectsManager GetInstance()
    {
        return instance;
    }

    public void PlayEnergyReleaseAni(Vector3 pos)
    {
    }

    public void PlayFlyEggOrCoin(Vector3 pos, bool isCoin, Action done)
    {
        LeanTween.delayedCall(0.5f, done);
    }

    public void PlayAddCoinTextEffect(int num, Action done = null)
    {
        LeanTween.delayedCall(0.5f, () => done?.Invoke());
    }

    public void PlayAddCoinTextEffect(Transform parent, int num, Action done)
    {
        PlayAddCoinTextEffect(num, done);
    }

    public void MoveToAccelerateSlider(Vector3 scale, Vector3 startPos, Action done)
    {
        LeanTween.delayedCall(1f, done);
    }
}
