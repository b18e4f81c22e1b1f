/*
 * Opens and closes the screens. The screens are its public fields, made as the scene would make
 * them; Awake hides all but the main screen and gives the lists and arrays their counts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour
{
    public MainUI mainUI;
    public AccelerateUI accelerateUI;
    public RedPacketUI redPacketUI;
    public ReceiveUI receiveUI;
    public ReceiveCompleteUI receiveCompleteUI;
    public SignInUI signInUI;
    public FriendUI friendUI;
    public StealUI stealEggUI;
    public SettingUI settingUI;
    public PrivacyPolicyUI privacyPolicyUI;
    public ProtectionGuidelinesUI protectionGuidelinesUI;
    public Text toastUI, accelerateTipsUI;
    public GameObject homeUI, taskUI, withdrawUI, luckyTurntableUI, clockInUI, userAgreementUI, accountCancellationUI;
    public Button settingBtn;
    private static GameCtrl instance;

    public static GameCtrl GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
        // Each listed screen must be assigned before this Awake runs. All of them are switched off
        // so only the main screen shows at start.
        foreach (Component screen in new Component[] { redPacketUI, receiveUI, receiveCompleteUI, signInUI, friendUI, stealEggUI, settingUI,
            privacyPolicyUI, protectionGuidelinesUI, toastUI, accelerateTipsUI })
        {
            screen.gameObject.SetActive(false);
        }
        // settingUI.contactWay is hidden along with these panels, so SettingUI must have it
        // assigned as well.
        foreach (GameObject panel in new[] { homeUI, taskUI, withdrawUI, luckyTurntableUI, clockInUI, userAgreementUI, accountCancellationUI,
            settingUI.contactWay })
        {
            panel.SetActive(false);
        }
        // MainUI gets three bubble buttons, bubble0 to bubble2, all hidden until something shows
        // them.
        mainUI.bubbleArr = AddChildren<RandomRewardBtn>(mainUI.transform, "bubble", 3);
        foreach (RandomRewardBtn bubble in mainUI.bubbleArr)
        {
            bubble.gameObject.SetActive(false);
        }
        // The sign-in screen gets signIn0 to signIn3 and online0 to online4 as its two item lists.
        signInUI.signInList = AddChildren<SignInItem>(signInUI.transform, "signIn", 4).ToList();
        signInUI.onlineList = AddChildren<SignInItem>(signInUI.transform, "online", 5).ToList();
        // The sprite arrays are sized 6, 6, 4 and 3, so any index the screens use into them must
        // stay below those counts.
        receiveUI.spRates = Sprites(6);
        receiveCompleteUI.spRates = Sprites(6);
        redPacketUI.titleSpriteArr = Sprites(4);
        redPacketUI.raidersSpriteArr = Sprites(3);
        receiveUI.objReceiveInfo.AddComponent<ContentSizeFitter>();
        new GameObject("dlg").transform.SetParent(receiveCompleteUI.transform);
        settingBtn.onClick.AddListener(OpenSettingUI);
    }

    /// <summary>
    /// Creates a new object under parent and returns the component added to it. SetParent with its
    /// default keeps the object's world position rather than moving it to the parent's origin.
    /// </summary>
    public static T AddChild<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    public static T[] AddChildren<T>(Transform parent, string name, int count) where T : Component
    {
        // The index is appended from 0: name bubble with count 3 gives bubble0, bubble1 and
        // bubble2.
        return Enumerable.Range(0, count).Select(i => AddChild<T>(parent, name + i)).ToArray();
    }

    private static Sprite[] Sprites(int count)
    {
        // Names are numbered from 1: count 3 gives x1, x2 and x3.
        return Enumerable.Range(1, count).Select(i => new Sprite { name = "x" + i }).ToArray();
    }

    public void OpenHomeUI() => homeUI.SetActive(true);
    public void OpenTaskUI() => taskUI.SetActive(true);
    public void OpenWithdrawUI() => withdrawUI.SetActive(true);
    public void OpenLuckyTurntableUI() => luckyTurntableUI.SetActive(true);
    public void OpenClockInUI() => clockInUI.SetActive(true);
    public void OpenUserAgreementUI() => userAgreementUI.SetActive(true);
    public void OpenAccountCancellationUI() => accountCancellationUI.SetActive(true);
    public void OpenPrivacyPolicyUI() => privacyPolicyUI.gameObject.SetActive(true);
    public void ClosePrivacyPolicyUI() => privacyPolicyUI.gameObject.SetActive(false);
    public void CloseProtectionGuidelinesUI() => protectionGuidelinesUI.gameObject.SetActive(false);
    public void OpenFriendUI() => friendUI.gameObject.SetActive(true);
    public void CloseStealEggUI() => stealEggUI.gameObject.SetActive(false);
    public void OpenLowBar() => mainUI.lowBar.SetActive(true);
    public void CloseSignInUI() => signInUI.gameObject.SetActive(false);
    public void CloseReceiveUI() => receiveUI.gameObject.SetActive(false);
    public void CloseReceiveCompleteUI() => receiveCompleteUI.gameObject.SetActive(false);
    public void CloseRedPacketUI() => redPacketUI.gameObject.SetActive(false);

    public void OpenSettingUI()
    {
        settingUI.gameObject.SetActive(true);
        // The approve layout of the setting screen is set up only when GameMain.isApprove is on.
        if (GameMain.GetInstance().isApprove)
        {
            settingUI.InitApproveUI();
        }
    }

    public void OpenSignInUI()
    {
        signInUI.gameObject.SetActive(true);
        signInUI.InitSignInItem();
        signInUI.InitOnLineReward();
    }

    /// <summary>Init runs before the dialog is enabled, as ReceiveUI expects.</summary>
    public void OpenReceiveUI(JSONObject jo, string uiType)
    {
        // A call while the dialog is already open is ignored, so the data of the first call stays
        // shown.
        if (receiveUI.gameObject.activeSelf) return;
        receiveUI.Init(jo, uiType);
        receiveUI.gameObject.SetActive(true);
    }

    public void OpenReceiveCompleteUI(string amount)
    {
        // Here the screen is enabled first and Init runs after it, the reverse of OpenReceiveUI.
        receiveCompleteUI.gameObject.SetActive(true);
        receiveCompleteUI.Init(amount);
    }

    /// <summary>
    /// Nothing here checks whether the screen is already open; GameMain.OpenWindFall makes that
    /// check itself before it opens index 2.
    /// </summary>
    public void OpenRedPacketUI(int index, Action action)
    {
        redPacketUI.gameObject.SetActive(true);
        redPacketUI.InitData(index, action);
    }

    public void OpenAccelerateTipsUI(GameData.EggAccelerateRewards reward)
    {
        // A PopupReward shows its reward as "x N"; any other EggAccelerateRewards shows its
        // acc_tips_state.
        accelerateTipsUI.text = reward is GameData.PopupReward popup ? "x " + popup.reward : "acc_tips_state " + reward.acc_tips_state;
        accelerateTipsUI.gameObject.SetActive(true);
    }

    /// <summary>The toast shows its text for two seconds.</summary>
    public void OpenToastUI(string msg, string title = "")
    {
        toastUI.text = title + msg;
        toastUI.gameObject.SetActive(true);
        // Cancelling the toast's pending tween first makes each new message get its full two
        // seconds, so an earlier timer cannot hide a newer toast.
        LeanTween.cancel(toastUI.gameObject);
        LeanTween.delayedCall(toastUI.gameObject, 2f, () => toastUI.gameObject.SetActive(false));
    }

    public void CheckShowInsterAD(string pos = "")
    {
        // An interstitial shows only when the config's show_instl is set and the SDK reports an
        // instl ad ready.
        if (GameMain.GetInstance().GetGameData().config.show_instl && MySentManager.GetInstance().isReadyToShow("instl"))
        {
            MySentManager.GetInstance().ShowInsterAd(pos);
        }
    }
}
