/*
 * The game's bridge to the ad SDK and the game server. A completed rewarded video is reported to
 * the server with its callback object, and the server's answer carries the reward.
 */
using System;
using UnityEngine;

public class MySentManager
{
    private static MySentManager instance = new MySentManager();

    public static MySentManager GetInstance()
    {
        return instance;
    }

    public void ADVideo(JSONObject call_back_object, Action<JSONObject> ok, Action<string> err = null)
    {
        AdSdk.ShowRewardVideo((completed) =>
        {
            if (!completed)
            {
                err?.Invoke("视频未看完，无法领取奖励");
                return;
            }
            RequestUtils.Request("ad/callback", call_back_object, ok, (code, msg) => err?.Invoke(msg));
        });
    }

    public void ShowMgxq(Action<JSONObject> done)
    {
        AdSdk.ShowOfferWall(() => done(new JSONObject()));
    }

    public void ShowInsterAd(string pos)
    {
        AdSdk.ShowInterstitial(pos);
    }

    public void ShowFlowAd(string pos)
    {
        AdSdk.ShowFlowAd(pos);
    }

    public bool isReadyToShow(string type)
    {
        return AdSdk.IsReady(type);
    }

    public bool IsSpread()
    {
        return GameMain.GetInstance().GetGameData().config.show_cpd;
    }

    public void reportAppLog(string eventName)
    {
        Debug.Log("reportAppLog: " + eventName);
    }

    /// <summary>No image is downloaded here: the avatar gets a blank sprite named after its URL.</summary>
    public void LoadImageByURL(string url, Action<Sprite> done)
    {
        done(new Sprite { name = url });
    }
}
