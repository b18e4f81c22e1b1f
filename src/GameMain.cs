/*
 * The start of the game: loads the bundled game data, adds the managers and GameCtrl with its
 * screens, joins MainUI once it has started and redraws the shared UI on REFRESH_ALL_UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

public class GameMain : MonoBehaviour
{
    public Canvas mainCanvas;
    public GameObject guideHand, finger, notice, eggs;
    public Scrollbar energySlider;
    /// <summary>
    /// These are the twelve egg text slots laid out in Awake and indexed by an egg's pos.
    /// </summary>
    public Text[] eggSlots;
    public int eggCount;
    public bool isApprove;
    /// <summary>
    /// This is true on the player's own farm. FriendUI clears it on a visit, and egg clicks open
    /// nothing while it is false.
    /// </summary>
    public bool isSelfHome = true;
    public bool isCompleteNoviceGuide;
    public string Version = "1.0.0";
    private GameData gameData;
    /// <summary>
    /// Holds the eggs last drawn by RefreshEggs; OnClickEgg searches them by pos.
    /// </summary>
    private List<JSONObject> eggList = new List<JSONObject>();
    private static GameMain instance;

    public static GameMain GetInstance()
    {
        return instance;
    }

    public GameData GetGameData()
    {
        return gameData;
    }

    private void Awake()
    {
        instance = this;
        // The data is loaded before any manager is added, because AddComponent runs each Awake at
        // once and AccelerateManager reads this config in its own. IncludeFields lets
        // System.Text.Json fill public fields, which it skips by default.
        gameData = JsonSerializer.Deserialize<GameData>(Resources.Load<TextAsset>("Data/gameData").text, new JsonSerializerOptions { IncludeFields = true });
        // The approve (review) layout is a setting: GAME_APPROVE=1.
        isApprove = Environment.GetEnvironmentVariable("GAME_APPROVE") == "1";
        isCompleteNoviceGuide = !gameData.guideInfo.is_tutorial;
        // EventBus is added first because the REFRESH_ALL_UI listener at the end of Awake needs
        // its instance.
        gameObject.AddComponent<EventBus>();
        gameObject.AddComponent<TDManager>();
        gameObject.AddComponent<AccelerateManager>();
        gameObject.AddComponent<FriendManager>();
        gameObject.AddComponent<HorseRaceLamp>();
        eggSlots = GameCtrl.AddChildren<Text>(eggs.transform, "egg", 12);
        for (int i = 0; i < eggSlots.Length; i++)
        {
            // pos copies the loop index so that each button's click keeps its own slot instead of
            // sharing the loop variable.
            int pos = i;
            // Slots sit four to a row, 150 units apart: slot 5 is in column 1, row 1, at (150,
            // -150).
            eggSlots[i].transform.localPosition = new Vector3(i % 4 * 150, -(i / 4) * 150, 0);
            eggSlots[i].gameObject.AddComponent<Button>().onClick.AddListener(() => OnClickEgg(pos));
            eggSlots[i].gameObject.SetActive(false);
        }
        gameObject.AddComponent<GameCtrl>();
        // The event's argument is passed on as obj, and RefreshAllUI hands it to
        // RefreshRedpacketText.
        EventBus.GetInstance().AddListener(EventDef.REFRESH_ALL_UI, (obj) => RefreshAllUI(obj));
    }

    private void Start()
    {
        // MainUI reads the game data in its own Start, so it is joined once every Start has run.
        Invoke("JoinMainUI", 0);
    }

    /// <summary>
    /// This runs once, from Start. Running it again would add RefreshRedpacketText to
    /// REFRESH_CASH_DATA a second time, so each cash event would redraw twice.
    /// </summary>
    private void JoinMainUI()
    {
        MainUI mainUI = GameCtrl.GetInstance().mainUI;
        EventBus.GetInstance().AddListener(EventDef.REFRESH_CASH_DATA, mainUI.RefreshRedpacketText);
        mainUI.ShowOrHideReceiveBtn();
        // These events are matched only by exact key string, so a listener must register under the
        // same text.
        EventBus.GetInstance().Emit("--reset-redpacket-time--");
        EventBus.GetInstance().Emit("--refresh-lay-egg-state--");
        SetWindFallTimeInterval();
        RefreshAllUI();
    }

    public void RefreshAllUI(object obj = null, float delay = 0)
    {
        // A delay reschedules the call and drops obj, so the delayed refresh runs with obj null.
        if (delay > 0)
        {
            LeanTween.delayedCall(delay, () => RefreshAllUI());
            return;
        }
        MainUI mainUI = GameCtrl.GetInstance().mainUI;
        mainUI.RefreshRedpacketText(obj);
        mainUI.SetHighAndOnlinePos();
        mainUI.SetActiveObjByApprove();
        // Until PlayerPrefs isProtocolOK is 1, every full refresh opens the protection guidelines
        // screen again.
        if (PlayerPrefs.GetInt("isProtocolOK") != 1)
        {
            GameCtrl.GetInstance().protectionGuidelinesUI.gameObject.SetActive(true);
        }
    }

    /// <summary>The guide hand points at the withdraw button until the novice guide is complete.</summary>
    public void GuideWithDrawBtn()
    {
        // The hand shows only while the guide is incomplete; HelpUI's HelpOver sets the flag and
        // hides the hand.
        guideHand.SetActive(!isCompleteNoviceGuide);
    }

    public void GuideWithDrawMain()
    {
        HideGuideHand();
    }

    public void HideGuideHand()
    {
        guideHand.SetActive(false);
    }

    public void FingerShowOrHide(bool isShow)
    {
        finger.SetActive(isShow);
    }

    public void SentUserPacket()
    {
        Debug.Log("SentUserPacket: " + gameData.config.total_packet);
    }

    public void PlayCoinNumTextJumpAnimation(int num, Action done)
    {
        LeanTween.delayedCall(0.5f, () =>
        {
            // The coin text is redrawn with num itself, after the half-second delay and before
            // done runs.
            GameCtrl.GetInstance().mainUI.RefreshRedpacketText(num);
            done();
        });
    }

    public void EnergySliderRun(float add, float seconds)
    {
        // The bar moves in one step after the delay and is capped at 1: a size of 0.8 plus 0.3
        // gives 1.
        LeanTween.delayedCall(seconds, () => energySlider.size = Math.Min(1, energySlider.size + add));
    }

    /// <summary>Applies the data of a matured egg: laid eggs, lay state and grow time.</summary>
    public void CallBackMature(JSONObject eggData, Action done)
    {
        JSONObject data = eggData["data"];
        // The data must have is_layed, egg_now_grow_time and an eggs array; if one is missing, the
        // call throws before done runs.
        gameData.config.is_layed = data["is_layed"].b;
        gameData.config.egg_now_grow_time = data["egg_now_grow_time"].ToInt();
        // eggCount counts every egg in the answer, including any whose pos has no slot.
        eggCount = data["eggs"].list.Count;
        RefreshEggs(data["eggs"].list);
        EventBus.GetInstance().Emit("--refresh-lay-egg-state--");
        done?.Invoke();
    }

    public void RefreshEggs(List<JSONObject> eggs)
    {
        eggList = eggs;
        for (int i = 0; i < eggSlots.Length; i++)
        {
            // An egg with pos outside 0 to 11 gets no slot. If two eggs share a pos, the first in
            // the list is shown. Slots without an egg are hidden.
            JSONObject egg = eggs.FirstOrDefault(e => e["pos"].ToInt() == i);
            eggSlots[i].gameObject.SetActive(egg != null);
            // egg_type is printed as JSON, so a string type shows with its quotes.
            eggSlots[i].text = egg?["egg_type"].ToString();
        }
    }

    /// <summary>At home a laid egg is harvested through its reward dialog.</summary>
    private void OnClickEgg(int pos)
    {
        JSONObject egg = eggList.FirstOrDefault(e => e["pos"].ToInt() == pos);
        // A harvest needs the home farm, an egg at this pos and a harvest field; that field is
        // what ReceiveUI gets, with type egg.
        if (isSelfHome && egg != null && egg.HasField("harvest"))
        {
            GameCtrl.GetInstance().OpenReceiveUI(egg["harvest"], "egg");
        }
    }

    public void OpenToast()
    {
        GameCtrl.GetInstance().OpenToastUI("网络异常，请稍后再试");
    }

    public void RefreshNoticePlay(bool isPlay)
    {
        notice.SetActive(isPlay);
    }

    /// <summary>Restarts the timer that opens the windfall red packet (index 2).</summary>
    public void SetWindFallTimeInterval()
    {
        // Cancelling first means a restart never leaves two windfall timers pending.
        CancelInvoke("OpenWindFall");
        // fly_box_left_time is the delay in seconds. The timer fires once and starts again only
        // through another call to this method.
        Invoke("OpenWindFall", gameData.config.fly_box_left_time);
    }

    private void OpenWindFall()
    {
        // If a red packet screen is already open, this windfall is skipped rather than opened over
        // it.
        if (!GameCtrl.GetInstance().redPacketUI.gameObject.activeSelf)
        {
            GameCtrl.GetInstance().OpenRedPacketUI(2, null);
        }
    }
}
