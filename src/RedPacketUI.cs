/*
 * Shows a red-packet offer that pays out only after a rewarded video. It has two modes, chosen by
 * which InitData overload ran last. With UIParams it serves the egg-smashing flow and uses pos
 * "surprise". With an index it serves system entry points, and the index picks both the title and
 * the pos tag. After the video, the callback's reward goes to ReceiveCompleteUI, this panel
 * closes, and either the UIParams close handler or the stored action runs. Giving up in UIParams
 * mode reports a cost of 0. Both the success and give-up paths reset the windfall timer.
 */
using System;
using TigerForge;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包界面
/// </summary>
public class RedPacketUI : MonoBehaviour
{
    public Button giveupBtn;
    public Button getBtn;
    UIParams _uiParams;
    public Sprite[] titleSpriteArr;
    public Sprite[] raidersSpriteArr;
    public Image titleImg;
    public Image methodImage;
    int _index = 0;
    bool isAd = false;
    string nickName;
    System.Action _action;

    int openRedPacketUICount = 0;

    private void Start()
    {
        this.giveupBtn.onClick.AddListener(OnClickGiveUpBtn);
        this.getBtn.onClick.AddListener(OnClickGetBtn);
    }

    private void OnEnable()
    {
        // Taps on the get button do nothing until the delayed call below re-enables raycasts 0.6
        // seconds after opening.
        getBtn.GetComponent<Image>().raycastTarget = false;
        GameCtrl.GetInstance().CheckShowInsterAD();
        // The tips image shows only when raiders_value is at most ecpm used_times and IsSpread is
        // true. The counter increments before use and is never reset, so successive openings pick
        // raidersSpriteArr indices 1, 2, 0, 1 and so on; the array needs at least three sprites.
        if (GameMain.GetInstance().GetGameData().gameConfig.raiders_value <= GameMain.GetInstance().GetGameData().gameConfig.ecpm_config.used_times && MySentManager.GetInstance().IsSpread())
        {
            methodImage.gameObject.SetActive(true);
            openRedPacketUICount++;
            methodImage.sprite = raidersSpriteArr[openRedPacketUICount % 3];
            methodImage.SetNativeSize();
        }
        else
        {
            methodImage.gameObject.SetActive(false);
        }
        LeanTween.delayedCall(0.6f, (res) =>
        {
            getBtn.GetComponent<Image>().raycastTarget = true;
        });
    }

    private void OnClickGetBtn()
    {
        JSONObject call_back_object = new JSONObject();

        // 从砸蛋界面过来
        if (_uiParams != null)
        {
            call_back_object.AddField("pos", "surprise");
        }
        // 从系统界面过来
        else
        {
            // In index mode, 1 maps to "login", 2 to "windfall" and 3 to "bubble"; any other index
            // adds no pos field.
            if (_index == 1)//摇钱树
            {
                call_back_object.AddField("pos", "login");
            }
            else if (_index == 2)//斩金蛋红包
            {
                call_back_object.AddField("pos", "windfall");
            }
            else if (_index == 3)//湖水
            {
                call_back_object.AddField("pos", "bubble");
            }
        }
        MySentManager.GetInstance().ADVideo(call_back_object, VideoRedPacketSuccess);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="uiParams"></param>
    public void InitData(UIParams uiParams, string nickname = null)
    {
        _uiParams = uiParams;
        nickName = nickname;
        // Surprise mode always uses the fourth title sprite.
        titleImg.sprite = titleSpriteArr[3];
        // isParttakeSurpurse is an int flag. The first surprise opening sets it to 1, saves it to
        // PlayerPrefs and reports parttake_surpurse; later openings skip this block.
        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeSurpurse))
        {
            TDManager.GetInstance().isParttakeSurpurse = 1;
            PlayerPrefs.SetInt("isParttakeSurpurse", TDManager.GetInstance().isParttakeSurpurse);
            MySentManager.GetInstance().reportAppLog("parttake_surpurse");
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="index"></param>
    /// <param name="action"></param>
    public void InitData(int index, System.Action action)
    {
        _action = action;
        _index = index;
        // Indices 1 to 3 pick title sprites 0 to 2; an index of 0 or below throws here.
        titleImg.sprite = titleSpriteArr[index - 1];
        // Clearing _uiParams sends OnClickGetBtn, the video callback and give-up into their
        // index-mode branches.
        _uiParams = null;
    }

    private void VideoRedPacketSuccess(JSONObject json)
    {
        isAd = true;
        JSONObject obj = new JSONObject();
        obj.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        obj.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        //收菜后触发
        if (_uiParams != null)
        {
            obj.AddField("pos", _uiParams.pos);
            obj.AddField("egg_type", _uiParams.growState);
            obj.AddField("is_ad", isAd);
            if (json.HasField("reward"))
            {
                obj.AddField("cost", json["reward"]);
            }

            // When the player is not on their own farm, surprise mode opens no complete dialog,
            // does not close this panel and does not call the close handler.
            if (GameMain.GetInstance().isSelfHome)
            {
                // The reward from the video callback becomes the amount that ReceiveCompleteUI
                // shows and later adds to the packet total.
                GameCtrl.GetInstance().OpenReceiveCompleteUI(json["reward"].ToString());
                GameCtrl.GetInstance().CloseRedPacketUI();
                _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, obj);
            }
        }
        else
        {
            obj.AddField("packet_type", _index);
            obj.AddField("reward_times", 1);
            if (json.HasField("reward"))
            {
                obj.AddField("cost", json["reward"]);
            }
            GameCtrl.GetInstance().CloseRedPacketUI();
            GameCtrl.GetInstance().OpenReceiveCompleteUI(json["reward"].ToString());
            // The action from the index overload runs after the complete dialog opens.
            _action?.Invoke();
        }
        GameMain.GetInstance().SetWindFallTimeInterval();
    }

    private void Success(JSONObject js)
    {
    }

    private void OnClickGiveUpBtn()
    {
        // Giving up in surprise mode still reports through the close handler with the same
        // sellSuccess type as the paid path, but with is_ad false and cost 0.
        if (_uiParams != null)
        {
            isAd = false;
            JSONObject obj = new JSONObject();
            obj.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
            obj.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
            obj.AddField("ip", "192.168.1.1");
            obj.AddField("pos", _uiParams.pos);
            obj.AddField("egg_type", _uiParams.growState);
            obj.AddField("is_ad", isAd);
            obj.AddField("cost", 0);
            GameCtrl.GetInstance().CloseRedPacketUI();
            _uiParams._closeHandler(AppleCollectUICloseType.sellSuccess, obj);
        }
        else
        {
            GameCtrl.GetInstance().CloseRedPacketUI();
        }
        GameMain.GetInstance().SetWindFallTimeInterval();
        // An interstitial check follows the close in both modes.
        GameCtrl.GetInstance().CheckShowInsterAD();
    }
}
