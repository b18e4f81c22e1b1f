/*
 * Drives the view shown while the player visits friends' farms to steal eggs. InitInfo sets the
 * current friend and loads the avatar. The next button asks FriendManager for the following friend
 * and reloads eggs from a bundled resource. Random steal builds a success reply locally and passes
 * it to HorseRaceLamp. While enabled, the view listens for REFRESH_STEALEGG_DATA to reload the
 * current friend. Going home loads the player's own egg data from resources and, after GameMain
 * processes it, restores the home UI.
 */
using TigerForge;
using UnityEngine;
using UnityEngine.UI;

public class StealUI : MonoBehaviour
{
    public Button backHomeBtn;
    public Button randomStealEggBtn;
    public Button backBtn;
    public Button nextBtn;
    public Image friendIcon;
    public Text friendNameText;
    private FriendInfo friendInfo;
    void Start()
    {
        this.backHomeBtn.onClick.AddListener(() =>
        {
            OnClickBackHomeBtn();
        });
        this.randomStealEggBtn.onClick.AddListener(() =>
        {
            OnClickRandomStealEggBtn();
        });
        this.backBtn.onClick.AddListener(() =>
        {
            OnClickBackHomeBtn();
        });
        this.nextBtn.onClick.AddListener(() =>
        {
            OnClickNextBtn();
        });
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means refresh events reach this view
        // only while it is shown.
        EventBus.GetInstance().AddListener(EventDef.REFRESH_STEALEGG_DATA, OnRefreshStealEgg);
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.REFRESH_STEALEGG_DATA, OnRefreshStealEgg);
    }

    private void OnRefreshStealEgg(object obj)
    {
        if (friendInfo != null)
        {
            //获取好友手里果实
            InitInfo(friendInfo);
            //获取好友成长列表
            JSONObject jo = new JSONObject(Resources.Load<TextAsset>("Data/otherEggData").text);
            FriendManager.GetInstance().UpdateFriendEggs(jo["data"]);
            GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
        }
    }

    //偷好友蛋下个玩家点击
    private void OnClickNextBtn()
    {
        // Switching friends is refused while HorseRaceLamp reports isOnClickPlaying.
        if (HorseRaceLamp.GetInstance().isOnClickPlaying)
        {
            GameCtrl.GetInstance().OpenToastUI("正在偷好友蛋中，暂不能跳转");
            return;
        }

        if (friendInfo != null)
        {
            // A null result overwrites the field. After that, random steal also reports that all
            // friends are done until InitInfo sets a friend again.
            friendInfo = FriendManager.GetInstance().GetNextFriendInfo(friendInfo.nickname);
        }

        if (friendInfo != null)
        {
            Debug.Log(friendInfo.nickname);
            JSONObject jo = new JSONObject(Resources.Load<TextAsset>("Data/otherEggData").text);
            InitInfo(friendInfo);
            FriendManager.GetInstance().UpdateFriendEggs(jo["data"]);
            // The halo image is hidden before the eggs are redrawn for the new friend.
            HorseRaceLamp.GetInstance().HideHaloImg();
            GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("好友已偷完,稍等");
        }
    }

    private void OnClickRandomStealEggBtn()
    {
        if (friendInfo == null)
        {
            //好友已偷完
            GameCtrl.GetInstance().OpenToastUI("好友已偷完,稍等");
            return;
        }
        GameMain.GetInstance().FingerShowOrHide(false);
        //偷好友蛋随机模拟数据
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("code", 0);
        jsonObject.AddField("msg", "");
        JSONObject dataObject = new JSONObject();
        // Random.Range with int arguments excludes the upper bound, so pos runs from 1 to 11. Code
        // is fixed at 0 and price at 50, so StealEggSuccess takes its success branch.
        dataObject.AddField("pos", Random.Range(1, 12));
        dataObject.AddField("price", 50);
        jsonObject.AddField("data", dataObject);
        StealEggSuccess(jsonObject);
    }

    private void OnClickBackHomeBtn()
    {
        JSONObject jo = new JSONObject(Resources.Load<TextAsset>("Data/eggData").text);
        LoadEggsDataSuccessCallBack(jo);
    }

    /// <summary>
    /// 加载蛋的数据回调
    /// </summary>
    private void LoadEggsDataSuccessCallBack(JSONObject obj)
    {
        // A null object or a non-zero code shows the generic toast and leaves the player on the
        // friend's farm.
        if (obj != null && obj["code"].ToInt() == 0)
        {
            GameMain.GetInstance().CallBackMature(obj, () =>
            {
                BackHomeSuccess();
            });

        }
        else
        {
            GameMain.GetInstance().OpenToast();
        }
    }

    /// <summary>
    /// Setting isSelfHome to true here makes ReceiveCompleteUI play its coin effects again.
    /// </summary>
    private void BackHomeSuccess()
    {
        GameMain.GetInstance().isSelfHome = true;
        GameCtrl.GetInstance().CloseStealEggUI();
        GameCtrl.GetInstance().OpenFriendUI();
        GameCtrl.GetInstance().OpenLowBar();
        HorseRaceLamp.GetInstance().HideHaloImg();
        GameMain.GetInstance().RefreshNoticePlay(false);
    }

    private void StealEggSuccess(JSONObject obj)
    {
        if (obj.HasField("code") && obj["code"].ToInt() == 0)
        {
            // friendInfo cannot be null here, because random steal returns early when it is.
            HorseRaceLamp.GetInstance().OnClickDrawFun(obj["data"], friendInfo.nickname);
            MySentManager.GetInstance().reportAppLog("complete_stealEgg");
        }
        else
        {
            GameCtrl.GetInstance().OpenToastUI("该用户可偷取次数已达上限！");
        }
    }
    public void InitInfo(FriendInfo info)
    {
        friendInfo = info;
        // Without an avatar URL the icon keeps whatever sprite it already had.
        if (!string.IsNullOrEmpty(friendInfo.avatar))
        {
            MySentManager.GetInstance().LoadImageByURL(friendInfo.avatar, (s) =>
           {
               // The image arrives later, so the sprite and the icon are checked for null, and the
               // friend for being the one still shown, before the sprite is assigned.
               if (s != null && friendIcon != null && friendInfo == info)
               {
                   friendIcon.sprite = s;
               }

           });
        }
        friendNameText.text = info.nickname;
    }
}
