/*
 * Builds a harvest reward dialog whose buttons depend on the ad reward type in a JSON payload:
 * watch a video for the reward, watch for a multiplied reward with a free fallback, or claim
 * directly. Init fills UIParams, wires the claim listeners and stores a handler that OnEnable runs
 * to reveal buttons after a delay through Invoke. Init is expected to run before the object is
 * enabled, because OnEnable is what runs that handler. Claiming sends the stored pos to "rewardad"
 * for the multiplied path and to "reward" otherwise. OnDisable cancels pending invokes and clears
 * the params, the handler and every listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收菜的奖励界面
/// </summary>
public class ReceiveUI : MonoBehaviour
{
    /// <summary>
    /// 阳光/水滴/普通水果/金币/铜锣
    /// </summary>
    public enum ReceiveType
    {
        Sunlight, Drip, Fruit, Coin, Barrel
    }

    /// <summary>
    /// UI参数对象
    /// </summary>
    public class UIParams
    {
        /// <summary>
        /// Per-showing values read from Init's payload and used by the claim handlers; OnDisable
        /// sets the whole object back to null.
        /// </summary>
        public int adRewardType;
        public ReceiveType receiveType;
        public long receiveNum;
        public int maxTimes;
        public int crtTimes;
        public int adRate;
        public string pos;
        public string uiType;
    }

    public GameObject objReceiveInfo;
    public Image imgReceiveIcon;
    public Text textReceiveNum;
    public Text textTimes; // X / total（翻倍领取）
    public Button btnReceiveAd; // 翻倍领取（观看视频）或者直接领取
    public Image singleRate;
    public GameObject multiRate;
    public Image imgRate;
    public Button btnReceiveFree; // 直接领取
    public Button btnClose; // closeBtn,3s后显现
    public Sprite[] spRates; // x1-6

    /// <summary>
    /// Deferred button reveal chosen by one of the SetBtns methods and run in OnEnable. It is null
    /// until Init runs, so enabling without Init reveals nothing.
    /// </summary>
    Action _enableHandler;
    UIParams _uiParams;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="jo"></param>
    /// <param name="uiType"></param>
    /// <returns></returns>
    public void Init(JSONObject jo,string uiType)
    {
        Debug.Log("ReceiveUI------------------Init");
        string rewardKey = GetRewardName(jo["reward"]);
        _uiParams = new UIParams()
        {
            adRewardType = jo["ad"]["reward_type"].ToInt(),
            receiveType = GetRewardType(rewardKey),
            receiveNum = jo["reward"][rewardKey].ToInt(),
            adRate = jo["rate"].ToInt(),
            pos = jo["pos"].str,
            uiType = uiType
        };

        // receiveNum
        if (_uiParams.receiveType != ReceiveType.Drip)
        {
            // Drip rewards show only "x " with no count; other types show the count, so 250
            // becomes "x 250".
            textReceiveNum.text = "x " + _uiParams.receiveNum;
        }
        else
        {
            textReceiveNum.text = "x ";
        }

        // objReceiveInfo layout refresh
        LayoutRebuilder.ForceRebuildLayoutImmediate(objReceiveInfo.GetComponent<RectTransform>());
        // The layout is rebuilt immediately and the fitter re-applied, so the info row fits the
        // new text in this frame rather than at the next layout pass.
        objReceiveInfo.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();

        // Type 1 needs a video for a single reward. Type 2 shows the server rate and offers a
        // video for the multiplied reward, with a free claim revealed after a delay. Type 3 is a
        // direct claim enabled after a delay. Any other value throws after the count text is
        // already set.
        switch (_uiParams.adRewardType)
        {
            case 1: // 加倍领取
                SetBtnsAdReceive();
                break;
            case 2: // 概率红包（领取翻倍/直接领取）
                SetBtnsRateReceive();
                break;
            case 3: // 直接领取
                SetBtnsDirectReceive();
                break;
            default:
                throw new Exception("ad reward_type error.");
        }
    }

    private void SetBtnsAdReceive()
    {
        multiRate.gameObject.SetActive(true);
        // Rate 1 selects spRates[0], the x1 badge, because this video path claims without a
        // multiplier.
        imgRate.sprite = GetSpriteRate(1);
        imgRate.SetNativeSize();
        singleRate.gameObject.SetActive(false);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);

        // Only the close button is delayed here. The ad button works at once and the free button
        // stays hidden.
        _enableHandler = () =>
        {
            Invoke("ShowCloseBtn", 3);
        };
        textTimes.gameObject.SetActive(false);
        btnReceiveAd.onClick.AddListener(OnClickedAdSingleReceive);
    }

    private void SetBtnsRateReceive()
    {
        multiRate.gameObject.SetActive(true);
        // The server rate selects the badge: a rate of 3 picks spRates[2], and a rate outside 1 to
        // spRates.Length throws in GetSpriteRate.
        imgRate.sprite = GetSpriteRate(_uiParams.adRate);
        imgRate.SetNativeSize();
        singleRate.gameObject.SetActive(false);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);

        // The free claim and the close button both appear after 3 seconds, so for that time the
        // video button is the only choice.
        _enableHandler = () =>
        {
            Invoke("ShowReceiveFreeBtn", 3);
            Invoke("ShowCloseBtn", 3);
        };
        btnReceiveAd.onClick.AddListener(OnClickedAdMultiReceive);
        btnReceiveFree.onClick.AddListener(OnClickedFreeReceive);
    }

    private void SetBtnsDirectReceive()
    {
        multiRate.gameObject.SetActive(false);
        singleRate.gameObject.SetActive(true);
        btnReceiveFree.gameObject.SetActive(false);
        btnClose.gameObject.SetActive(false);
        // The claim button starts disabled and becomes usable together with the close button after
        // 1.5 seconds. It triggers the free claim, not a video.
        btnReceiveAd.interactable = false;


        _enableHandler = () =>
        {
            Invoke("EnableReceiveAdBtn", 1.5f);
            Invoke("ShowCloseBtn", 1.5f);
        };
        textTimes.gameObject.SetActive(false);
        btnReceiveAd.onClick.AddListener(OnClickedFreeReceive);
    }


    private void ShowCloseBtn()
    {
        btnClose.gameObject.SetActive(true);
    }

    private void ShowReceiveFreeBtn()
    {
        btnReceiveFree.gameObject.SetActive(true);
    }

    private void EnableReceiveAdBtn()
    {
        btnReceiveAd.interactable = true;
    }

    private void OnEnable()
    {
        Debug.Log("ReceiveUI------------------OnEnable");
        _enableHandler?.Invoke();
        // The close listener is added on each enable and removed in OnDisable, so it is attached
        // once per showing.
        btnClose.onClick.AddListener(OnClickedClose);
    }


    private void OnDisable()
    {
        Debug.Log("ReceiveUI------------------OnDisable");
        // Stops reveal timers that are still pending if the dialog closes early, so they cannot
        // fire on a later showing.
        CancelInvoke();
        _uiParams = null;
        _enableHandler = null;
        btnClose.onClick.RemoveAllListeners();
        btnReceiveAd.onClick.RemoveAllListeners();
        btnReceiveFree.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Maps a 1-based rate to the sprite array. With six sprites, rates 1 to 6 are valid and 0 or 7
    /// throws.
    /// </summary>
    Sprite GetSpriteRate(int adRate)
    {
        if (adRate < 1 || adRate > this.spRates.Length)
            throw new Exception("Unsupported ad rate.");

        return spRates[adRate - 1];
    }

    private void OnClickedClose()
    {
        GameCtrl.GetInstance().CloseReceiveUI();
    }

    /// <summary>
    /// 翻倍领取
    /// </summary>
    private void OnClickedAdMultiReceive()
    {
        Debug.Log("看广告翻倍领取: " + _uiParams);
        JSONObject call_back_object = new JSONObject();
        call_back_object.AddField("pos", this._uiParams.pos);
        call_back_object.AddField("ui_type", this._uiParams.uiType);

        // The claim request is sent only from the video success callback. On failure the error is
        // toasted and the dialog stays open for another try.
        MySentManager.GetInstance().ADVideo(call_back_object, (res) =>
        {
            DoReceive(true);
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    private void OnClickedAdSingleReceive()
    {
        Debug.Log($"看广告单倍领取: {_uiParams}");
        JSONObject call_back_object = new JSONObject();
        call_back_object.AddField("pos", this._uiParams.pos);
        call_back_object.AddField("ui_type", this._uiParams.uiType);
        MySentManager.GetInstance().ADVideo(call_back_object, (res) =>
        {
            DoReceive(false);
        }, (err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    private void OnClickedFreeReceive()
    {
        Debug.Log($"直接领取: {_uiParams}");
        DoReceive(false);
    }

    private void DoReceive(bool isRateReceive)
    {
        Debug.Log("DoReceive:" + (isRateReceive ? "翻倍领取" : "直接领取"));

        JSONObject sendJson = new JSONObject();
        sendJson.AddField("pos", _uiParams.pos);

        // Both endpoints receive only the pos field. On success the dialog closes and
        // REFRESH_ALL_UI is emitted; on failure a toast appears and the dialog stays open.
        RequestUtils.Request(isRateReceive ? "rewardad" : "reward", sendJson,
            (res) =>
            {
                Debug.Log("DoReceive 领取成功");
                GameCtrl.GetInstance().CloseReceiveUI();
                EventBus.GetInstance().Emit(EventDef.REFRESH_ALL_UI);
            },
            (errorCode, err) =>
            {
                Debug.Log("DoReceive 领取失败：" + err);
                GameCtrl.GetInstance().OpenToastUI("领取失败：" + err);
            });
    }
    /// <summary>
    /// 奖励名称
    /// </summary>
    /// <param name="rewardJson"></param>
    private string GetRewardName(JSONObject rewardJson)
    {
        return rewardJson.keys[0];
    }

    /// <summary>
    /// 奖励类型
    /// </summary>
    /// <param name="rewardName"></param>
    private ReceiveType GetRewardType(string rewardName)
    {
        if (Enum.TryParse(rewardName, true, out ReceiveType receiveType))
        {
            return receiveType;
        }
        throw new Exception("Unsupported reward type.");
    }
}
