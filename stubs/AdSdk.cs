/*
 * Stand-in for the ad SDK (not a rebuild): the rewarded video, interstitial, flow ad and offer
 * wall "play" at once and report completed. The setting AD_VIDEO_INCOMPLETE=1 makes the video
 * report not completed.
 */
using System;
using UnityEngine;

public static class AdSdk
{
    public static void ShowRewardVideo(Action<bool> done) => done(Environment.GetEnvironmentVariable("AD_VIDEO_INCOMPLETE") != "1");
    public static bool IsReady(string type) => true;
    public static void ShowInterstitial(string pos) => Debug.Log("ad: interstitial " + pos);
    public static void ShowFlowAd(string pos) => Debug.Log("ad: flow " + pos);
    public static void ShowOfferWall(Action done) => done();
}
