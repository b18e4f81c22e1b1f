/*
 * Runs the daily sign-in and online reward panel. Each claim button plays a rewarded video first
 * and, only on success, posts to its server endpoint with no body. A successful response swaps
 * that button's sprite to its claimed look, while request failures are only logged. The Init
 * methods fill every item with an empty title, an amount of 12 and CantSignIn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到界面
/// </summary>
public class SignInUI : MonoBehaviour
{
    public Button closeBtn;
    public Button signInBtn; //签到
    public Button getBtn; // 在线奖励领取

    public List<SignInItem> signInList; //签到4个（含抽奖）
    public List<SignInItem> onlineList; //在线5个（不含抽奖）

    public Sprite getbtn;
    public Sprite alreadygetbtn;
    public Sprite signinbtn;
    public Sprite alreadysigninbtn;


    private void Start()
    {
        this.closeBtn.onClick.AddListener(OnClickCloseBtn);
        this.signInBtn.onClick.AddListener(OnClickSignInBtn);
        this.getBtn.onClick.AddListener(OnClickGetBtn);
    }

    /// <summary>
    /// 领取按钮
    /// </summary>
    private void OnClickGetBtn()
    {
        // The video callback object is sent empty, with no pos or ui_type fields.
        JSONObject call_back_object = new JSONObject();

        MySentManager.GetInstance().ADVideo(call_back_object, (res) =>
        {
            OnLinePlayVideoSuccess();
        }, (err) =>
        {
            // A video error shows a toast and skips the request, so nothing is claimed.
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    /// <summary>
    /// 在线奖励播放视频成功后回调
    /// </summary>
    private void OnLinePlayVideoSuccess()
    {
        // 请求在线奖励领取
        RequestUtils.Request("game/egg/online", null,
            OnCallBackGetOnLineRewardSuccess,
            (errCode, err) =>
            {
                // On failure the sprite is left unchanged, so the button still shows its unclaimed
                // look.
                Debug.Log($"在线奖励领奖失败：{err}");
            });
    }

    private void OnCallBackGetOnLineRewardSuccess(JSONObject obj)
    {
        // Only the sprite changes. The button stays interactable and keeps its listener, so
        // pressing it again plays another video.
        getBtn.GetComponent<Image>().sprite = alreadygetbtn;
    }

    /// <summary>
    /// 初始化在线奖励
    /// </summary>
    public void InitOnLineReward()
    {
        for (int i = 0; i < onlineList.Count; i++)
        {
            onlineList[i].Init("", 12, SignInItem.Status.CantSignIn);
        }
    }



    private void OnClickSignInBtn()
    {
        JSONObject call_back_object = new JSONObject();

        MySentManager.GetInstance().ADVideo(call_back_object, (res) =>
        {
            SigninPlayVideoSuccess();
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    /// <summary>
    /// 签到播放视频成功后回调
    /// </summary>
    private void SigninPlayVideoSuccess()
    {
        // 请求签到领取
        RequestUtils.Request("game/egg/signin", null,
            OnCallBackSignInSuccess,
            (errCode, err) =>
            {
                Debug.Log($"签到失败：{err}");
            });
    }

    private void OnCallBackSignInSuccess(JSONObject obj)
    {
        signInBtn.GetComponent<Image>().sprite = alreadysigninbtn;
    }

    /// <summary>
    /// 初始化签到的项
    /// </summary>
    public void InitSignInItem()
    {
        for (int i = 0; i < signInList.Count; i++)
        {
            signInList[i].Init("", 12, SignInItem.Status.CantSignIn);
        }
    }

    private void OnClickCloseBtn()
    {
        // Closing goes through GameCtrl instead of deactivating this object directly.
        GameCtrl.GetInstance().CloseSignInUI();
    }
}
