/*
 * Drives the main game screen. Start wires the buttons to their handlers, OnEnable subscribes to
 * event-bus messages for the egg-laying state and bubble timers, and OnDisable removes those
 * subscriptions. The accelerate and receive buttons share one tap counter in AccelerateManager.
 * That counter fills an eight-step slider, opens a popup at a randomly chosen step and pays out or
 * cuts growth time on the eighth. Once-per-second InvokeRepeating loops drive the cooldown masks,
 * bubble countdowns and the idle timer for the guide hand, while LeanTween runs the scale pulses
 * and delayed hides.
 */
using Kawaii;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainUI : MonoBehaviour
{
    public Button homePageBtn, taskBtn, cashOutBtn, stealEggBtn, highRewardBtn, onLineRewardBtn, accelerateBtn, receiveBtn, signInBtn, turnTableBtn, clockInBtn, withdrawBtn;
    public Text redpacketText;
    public Scrollbar manualaccelerateslider;
    public Scrollbar receiveSlider;
    public GameObject energyFlyObj, randomRewardBtn;
    public Image accelerateIntervalMask;
    public Text accelerateIntervalText;
    public Image onlineRewardIntervalMask;
    public Text onlineRewardIntervalText;
    public Image moneyIcon;
    public GameObject accelerateEnergyPos;
    private Canvas canvas;

    private RectTransform rectTransform;
    public GameObject lowBar;
    private GameData gameData;
    /// <summary>
    /// Seconds left on the manual-accelerate cooldown. SetAccelerateCountDownText counts it down
    /// and mirrors it to PlayerPrefs on every tick.
    /// </summary>
    private int accelerateIntervalTime;
    /// <summary>
    /// Seconds left before the online reward can be claimed again. It starts from
    /// online_config.interval after a watched ad.
    /// </summary>
    private int onLineRewardIntervalTime;
    private Vector3 energyFlyObjPos;
    public RandomRewardBtn[] bubbleArr;
    public GameObject hand, accelerateObj, receiveObj;
    /// <summary>
    /// Idle seconds before the guide hand reappears. SetTimeDown sets it to 60 after each receive
    /// tap and StartTimeDown counts it down. It starts at 0, so the hand can show on the first
    /// tick.
    /// </summary>
    private int downtime;
    /// <summary>
    /// Growth seconds removed by one full slider. OnClickAccelerateBtn or MoveEnergySlider(int)
    /// sets it, and SliderRun and LaySliderRun read it later to size the energy-bar animation.
    /// </summary>
    private int accelerateTime;
    // Use this for initialization
    void Start()
    {
        rectTransform = transform as RectTransform;
        canvas = GameMain.GetInstance().mainCanvas;
        energyFlyObj.SetActive(false);
        energyFlyObjPos = new Vector3(370.5f, -536.8f, 0);
        gameData = GameMain.GetInstance().GetGameData();
        // Start runs once per component, so each listener is added a single time. cashOutBtn and
        // withdrawBtn share the same handler.
        homePageBtn.onClick.AddListener(() => OnClickHomePageBtn());
        taskBtn.onClick.AddListener(() => OnClickTaskBtn());
        cashOutBtn.onClick.AddListener(() => OnClickCashOutBtn());
        withdrawBtn.onClick.AddListener(() => OnClickCashOutBtn());
        highRewardBtn.onClick.AddListener(() => OnClickHighRewardBtn());
        onLineRewardBtn.onClick.AddListener(() => OnClickOnlineRewardBtn());
        stealEggBtn.onClick.AddListener(() => OnClickStealEggBtn());
        accelerateBtn.onClick.AddListener(() => OnClickAccelerateBtn());
        receiveBtn.onClick.AddListener(() => OnClickReceiveBtn());
        signInBtn.onClick.AddListener(() => OnClickSignInBtn());
        turnTableBtn.onClick.AddListener(() => OnClickTurntableBtn());
        clockInBtn.onClick.AddListener(() => OnClickClockInBtn());
        HorseRaceLamp.GetInstance().HideHaloImg();

        // Both animations keep looping on their own from here for the life of the object.
        BubblePlayAnimation();
        PlayFingerAnimation();

    }
    /// <summary>
    /// Runs every second once ShowOrHideReceiveBtn starts it. The hand stays hidden when
    /// egg_accelerate_used_times exceeds the number of finger_tap entries or fewer than three eggs
    /// exist. Otherwise downtime ticks down and the hand appears at zero or below, so after a
    /// receive tap sets 60 it returns after 60 idle ticks.
    /// </summary>
    void StartTimeDown()
    {
        if (GameMain.GetInstance().GetGameData().config != null
             && GameMain.GetInstance().GetGameData().gameConfig.finger_tap != null
              && GameMain.GetInstance().GetGameData().gameConfig.finger_tap.Count > 0)
        {
            if (GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times > GameMain.GetInstance().GetGameData().gameConfig.finger_tap.Count ||
                GameMain.GetInstance().eggCount < 3)
            {
                hand.SetActive(false);
                return;
            }
            downtime--;
            if (downtime <= 0)
            {
                hand.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Keeps the receive control and starts the idle-hand timer only when finger_tap has entries.
    /// With a null or empty list the receive object is hidden instead.
    /// </summary>
    public void ShowOrHideReceiveBtn()
    {

        if (GameMain.GetInstance().GetGameData().gameConfig.finger_tap != null &&
            GameMain.GetInstance().GetGameData().gameConfig.finger_tap.Count > 0)
        {
            InvokeRepeating("StartTimeDown", 0f, 1f); 
            return;
        }
        receiveObj.SetActive(false);
    }

    /// <summary>
    /// Called at the end of the receive tap, so the hand hides while the player is tapping and only
    /// returns after 60 seconds without a tap.
    /// </summary>
    private void SetTimeDown()
    {
        downtime = 60;
        hand.SetActive(false);
    }


    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so gameData is still null then and
    /// the packet text is only refreshed on later enables. Both subscriptions are removed again in
    /// OnDisable, which keeps one subscription per enable.
    /// </summary>
    void OnEnable()
    {
        EventBus.GetInstance().AddListener("--refresh-lay-egg-state--", RefreshLayEggState);
        EventBus.GetInstance().AddListener("--reset-redpacket-time--", SetBubble);
        if (gameData != null)
        {
            redpacketText.text = gameData.config.total_packet.ToString();
        }
        if (GameMain.GetInstance() != null)
        {
            GameMain.GetInstance().GuideWithDrawBtn();
        }
    }

    /// <summary>
    /// Lays out the top row from the show_xianwan flag. With the flag, the high-reward button takes
    /// the left slot and the online reward moves right. Without it, the high-reward button is
    /// hidden and the online reward takes the left slot. The cooldown mask moves with its button so
    /// the overlay stays on top of it.
    /// </summary>
    public void SetHighAndOnlinePos()
    { 
        //现玩按钮显示，提现按钮放在中间，在线奖励放在最右边
        if (GameMain.GetInstance().GetGameData().config.show_xianwan)
        {
            highRewardBtn.gameObject.SetActive(true);
            highRewardBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-166.5f, -0.5f);
            onLineRewardBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(34.5f, -0.5f);
            onlineRewardIntervalMask.GetComponent<RectTransform>().anchoredPosition = new Vector2(34.5f, -0.5f);
        }
        else//否则将在线奖励放到最左边，只有两个一级按钮
        {
            highRewardBtn.gameObject.SetActive(false);
            onLineRewardBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(-166.5f, -0.5f);
            onlineRewardIntervalMask.GetComponent<RectTransform>().anchoredPosition = new Vector2(-166.5f, -0.5f);
        }
    }
    /// <summary>
    /// Undoes what OnEnable set up and hides the guide hand while the screen is inactive.
    /// </summary>
    void OnDisable()
    {
        if (IsInvoking("ShowBubbleRedPacket"))
        {
            CancelInvoke("ShowBubbleRedPacket");
        }
        EventBus.GetInstance().RemoveListener("--refresh-lay-egg-state--", RefreshLayEggState);
        EventBus.GetInstance().RemoveListener("--reset-redpacket-time--", SetBubble);
        GameMain.GetInstance().HideGuideHand();
    }

    public void RefreshRedpacketText(object obj)
    {
        redpacketText.text = gameData.config.total_packet.ToString();
    }

    /// <summary>
    /// Handles the refresh-lay-egg-state event. While no egg is laid, the slider is redrawn from
    /// the saved tap count, so 3 taps gives 3 / 8 = 0.375. The mask is also hidden when
    /// manual_add_energy_interval_time is 0.
    /// </summary>
    private void RefreshLayEggState(object obj)
    {
        if (!gameData.config.is_layed && AccelerateManager.GetInstance().manual_add_energy_interval_time == 0)
        {
            accelerateIntervalMask.gameObject.SetActive(false);
        }
        if (!gameData.config.is_layed)
        {
            manualaccelerateslider.size = AccelerateManager.GetInstance().manual_add_energy_value / 8f;
        }
        // Cancelling first restarts the five-second window on each event, so the slider hides five
        // seconds after the latest refresh rather than the first.
        LeanTween.cancel(manualaccelerateslider.gameObject);
        LeanTween.delayedCall(manualaccelerateslider.gameObject, 5f, () =>
        {
            manualaccelerateslider.gameObject.SetActive(false);
        });


        // A laid egg hides the cooldown mask; otherwise the countdown resumes from the manager's
        // current remaining time.
        StartRefreshAccelerateTime(gameData.config.is_layed);
        receiveSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// When isApprove is set, hides the money, reward and accelerate controls. Only the home and
    /// steal-egg buttons stay, placed symmetrically at x = -240 and x = 240. Nothing is re-shown
    /// when the flag is false, so the default layout stays as set in the scene.
    /// </summary>
    public void SetActiveObjByApprove()
    {
        if (GameMain.GetInstance().isApprove)
        {
            cashOutBtn.gameObject.SetActive(false);
            highRewardBtn.gameObject.SetActive(false);
            turnTableBtn.gameObject.SetActive(false);
            withdrawBtn.gameObject.SetActive(false);
            randomRewardBtn.SetActive(false);
            signInBtn.gameObject.SetActive(false);
            onLineRewardBtn.gameObject.SetActive(false);
            taskBtn.gameObject.SetActive(false);
            stealEggBtn.gameObject.SetActive(true);
            lowBar.SetActive(false);
            accelerateBtn.gameObject.SetActive(false);
            manualaccelerateslider.gameObject.SetActive(false);
            clockInBtn.gameObject.SetActive(false);
            homePageBtn.transform.localPosition = new Vector3(-240f, 66, 0f);
            stealEggBtn.transform.localPosition = new Vector3(240f, 66f, 0f);
            receiveObj.SetActive(false);
        }
    }

    private void StartRefreshAccelerateTime(bool isLayed)
    {
        if (isLayed)
        {
            accelerateIntervalMask.gameObject.SetActive(false);
        }
        else
        {
            // Both the manager and its current egg config must exist before the countdown starts.
            // Without them the mask keeps its current state.
            if (AccelerateManager.GetInstance() != null && AccelerateManager.GetInstance().CurEggConfigInfo != null)
            {
                accelerateIntervalMask.gameObject.SetActive(true);
                accelerateIntervalTime = AccelerateManager.GetInstance().manual_add_energy_interval_now_time;
                InvokeRepeating("SetAccelerateCountDownText", 0, 1);
            }
        }
    }

    /// <summary>
    /// Ticks once per second and writes the remaining seconds to PlayerPrefs each time, so the
    /// cooldown can resume across sessions. The fill is remaining / interval, so 30 of 60 seconds
    /// draws a half-filled mask. At zero the repeat is cancelled and the mask hidden.
    /// </summary>
    private void SetAccelerateCountDownText()
    {
        accelerateIntervalTime--;
        PlayerPrefs.SetInt("manual_add_energy_interval_now_time", accelerateIntervalTime);
        accelerateIntervalText.text = Constant.FormatTime(accelerateIntervalTime);
        accelerateIntervalMask.fillAmount = (float)accelerateIntervalTime / AccelerateManager.GetInstance().manual_add_energy_interval_time;
        if (accelerateIntervalTime <= 0)
        {
            CancelInvoke("SetAccelerateCountDownText");
            accelerateIntervalMask.gameObject.SetActive(false);
        }
    }

    private void OnClickHomePageBtn()
    {
        GameCtrl.GetInstance().OpenHomeUI();
    }

    private void OnClickTaskBtn()
    {
        GameCtrl.GetInstance().OpenTaskUI();
    }

    private void OnClickCashOutBtn()
    {
        GameCtrl.GetInstance().OpenWithdrawUI();
        GameMain.GetInstance().GuideWithDrawMain();
    }

    /// <summary>
    /// The participation flag is set, persisted and logged only on the first tap ever. After
    /// ShowMgxq calls back, packets are sent and REFRESH_CASH_DATA tells listeners to reload cash
    /// figures.
    /// </summary>
    private void OnClickHighRewardBtn()
    {
        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeHighReward))
        {
            TDManager.GetInstance().isParttakeHighReward = 1;
            PlayerPrefs.SetInt("isParttakeHighReward", TDManager.GetInstance().isParttakeHighReward);
            MySentManager.GetInstance().reportAppLog("parttake_highReward");
        }
        MySentManager.GetInstance().ShowMgxq((res) =>
        {
            GameMain.GetInstance().SentUserPacket();
            EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA, null);
        });
    }

    /// <summary>
    /// Shows a toast and stops once used_times reaches day_times. Otherwise it plays a rewarded
    /// video tagged pos = onlinereward, and only a completed video reaches
    /// OnLineRewardVideoSuccess.
    /// </summary>
    private void OnClickOnlineRewardBtn()
    {
        if (gameData.gameConfig.online_config.used_times >= gameData.gameConfig.online_config.day_times)
        {
            GameCtrl.GetInstance().OpenToastUI("在线奖励今日已领取完毕！", "");
            return;
        } 
         

        JSONObject jsonTemp = new JSONObject();
        jsonTemp.AddField("pos", "onlinereward");
        MySentManager.GetInstance().ADVideo(jsonTemp,OnLineRewardVideoSuccess, (string str) =>
        {
            Debug.Log("在线奖励广告播放未完成");
        });
    }
  
    /// <summary>
    /// Of the fields built here, only cost is read; it is copied from the ad result's reward and
    /// becomes the amount shown on the completion screen. The claim then starts the cooldown and
    /// counts the use in the local used_times, which the daily cap in OnClickOnlineRewardBtn
    /// checks.
    /// </summary>
    private void OnLineRewardVideoSuccess(JSONObject json)
    { 
        JSONObject jsonTemp = new JSONObject();
        jsonTemp.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jsonTemp.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        jsonTemp.AddField("packet_type", 4);
        jsonTemp.AddField("reward_times", 1);
        if (json.HasField("reward"))
        {
            jsonTemp.AddField("cost", json["reward"]);
            GameCtrl.GetInstance().OpenReceiveCompleteUI(jsonTemp["cost"].ToString());
        }
        onlineRewardIntervalMask.gameObject.SetActive(true);
        onLineRewardIntervalTime = gameData.gameConfig.online_config.interval;
        InvokeRepeating("RefreshOnLineIntervalTime", 0, 1);
        gameData.gameConfig.online_config.used_times++;

    }

    /// <summary>
    /// Uses the same once-per-second pattern as the accelerate cooldown. With an interval of 300,
    /// the mask is half filled after 150 ticks; at zero it hides and the repeat stops.
    /// </summary>
    private void RefreshOnLineIntervalTime()
    {
        onLineRewardIntervalTime--;
        onlineRewardIntervalMask.fillAmount = (float)onLineRewardIntervalTime / gameData.gameConfig.online_config.interval;
        onlineRewardIntervalText.text = Constant.FormatTime(onLineRewardIntervalTime);
        if (onLineRewardIntervalTime <= 0)
        {
            onlineRewardIntervalMask.gameObject.SetActive(false);
            CancelInvoke("RefreshOnLineIntervalTime");
        }
    }

    /// <summary>
    /// Friends come from the bundled Data/friendData text resource and are loaded into
    /// FriendManager before the friend screen opens.
    /// </summary>
    private void OnClickStealEggBtn()
    {
        JSONObject obj = new JSONObject(Resources.Load<TextAsset>("Data/friendData").text);
        FriendManager.GetInstance().InitFriend(obj); 
        GameCtrl.GetInstance().OpenFriendUI();
    }

    /// <summary>
    /// A receive tap adds to the same persisted tap counter the accelerate button uses and fills
    /// receiveSlider in eighths. The slider stays visible until five seconds after the latest tap.
    /// Every path except the early return for state 3 ends in SetTimeDown, restarting the idle-hand
    /// timer.
    /// </summary>
    private void OnClickReceiveBtn()
    {
        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeManualAcc))
        {
            TDManager.GetInstance().isParttakeManualAcc = 1;
            PlayerPrefs.SetInt("isParttakeManualAcc", TDManager.GetInstance().isParttakeManualAcc);
            MySentManager.GetInstance().reportAppLog("parttake_manualAcc");
        }

        Vector3 startVec = accelerateEnergyPos.GetComponent<Transform>().position;
        EffectsManager.GetInstance().PlayEnergyReleaseAni(startVec);

        receiveSlider.gameObject.SetActive(true);
        LeanTween.cancel(receiveSlider.gameObject);
        LeanTween.delayedCall(receiveSlider.gameObject, 5f, () =>
        {
            receiveSlider.gameObject.SetActive(false);
        });

        LeanTween.scale(receiveBtn.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(receiveBtn.gameObject, Vector3.one, 0.1f).setOnComplete(() =>
            {

            });
        });
        AccelerateManager.GetInstance().manual_add_energy_value += 1;
        PlayerPrefs.SetInt("manual_add_energy_value", AccelerateManager.GetInstance().manual_add_energy_value);
        receiveSlider.size = AccelerateManager.GetInstance().manual_add_energy_value / 8f;
        // At the randomly chosen tap, the popup state decides the outcome. State 3 shows an
        // interstitial ad and returns before the fill check. State 2 pays the popup reward into
        // total_packet when on the player's own home. Any other value, including 0 when there is
        // no popup, opens the tips screen.
        if (AccelerateManager.GetInstance().manual_add_energy_value == AccelerateManager.GetInstance().manual_random_value)
        {
            int tipsState = 0;
            if (AccelerateManager.GetInstance().CurPopup != null)
            {
                tipsState = AccelerateManager.GetInstance().CurPopup.acc_tips_state;
            }
            if (tipsState == 3)
            {
                MySentManager.GetInstance().ShowInsterAd("");
                return;
            }
            if (tipsState == 2)
            {
                if (GameMain.GetInstance().isSelfHome)
                {
                    // The reward is copied into a local, so the delayed coin animation shows this
                    // tap's amount even if CurPopupReward changes later.
                    int reward = AccelerateManager.GetInstance().CurPopupReward.reward;
                    EffectsManager.GetInstance().PlayFlyEggOrCoin(energyFlyObj.transform.position, true, () =>
                    {
                        GameMain.GetInstance().PlayCoinNumTextJumpAnimation(reward, () =>
                        {

                        });
                        EffectsManager.GetInstance().PlayAddCoinTextEffect(reward, null);
                    });
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(receiveSlider.gameObject.transform, AccelerateManager.GetInstance().CurPopupReward.reward, null);
                    GameMain.GetInstance().GetGameData().config.total_packet += reward;
                }
            }
            else
            {
                GameCtrl.GetInstance().OpenAccelerateTipsUI(AccelerateManager.GetInstance().CurPopupReward);
            }
        }
        // 8 / 8f is exactly 1, so the eighth tap completes a round and resets the counter and
        // slider. The UI refreshes unless the state is 1. Coins are paid on the own home unless
        // the state is 1 or 2, since state 2 pays at the random tap instead.
        if (receiveSlider.size == 1)
        {
            receiveSlider.size = 0;
            AccelerateManager.GetInstance().manual_add_energy_value = 0;
            if (AccelerateManager.GetInstance().CurPopup != null && AccelerateManager.GetInstance().CurPopup.acc_tips_state != 1)
            {
                GameMain.GetInstance().RefreshAllUI(null, 0.2f);
            }
            if (AccelerateManager.GetInstance().CurPopup != null
                && AccelerateManager.GetInstance().CurPopup.acc_tips_state != 1
                && AccelerateManager.GetInstance().CurPopup.acc_tips_state != 2
                && GameMain.GetInstance().isSelfHome)
            {
                int reward = AccelerateManager.GetInstance().CurPopupReward.reward;
                EffectsManager.GetInstance().PlayFlyEggOrCoin(energyFlyObj.transform.position, true, () =>
                {
                    GameMain.GetInstance().PlayCoinNumTextJumpAnimation(reward, () =>
                    {

                    });
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(reward, null);
                });
                EffectsManager.GetInstance().PlayAddCoinTextEffect(receiveSlider.gameObject.transform, AccelerateManager.GetInstance().CurPopupReward.reward, null);
                GameMain.GetInstance().GetGameData().config.total_packet += reward;
            }
            // Each completed round raises egg_accelerate_used_times, which StartTimeDown compares
            // with finger_tap to decide whether the hand still shows.
            GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times++;
            AccelerateManager.GetInstance().InitPopupReward(false);
            MySentManager.GetInstance().reportAppLog("complete_manualAcc");
        }
        SetTimeDown();
    }
    /// <summary>
    /// Refused with a toast while an egg is laid. Otherwise the tap counts like a receive tap, but
    /// it fills manualaccelerateslider and uses CurEggAccelerateRewards for the popup.
    /// </summary>
    private void OnClickAccelerateBtn()
    {
        if (gameData.config.is_layed)
        {
            GameCtrl.GetInstance().OpenToastUI("清理完所有格子才能下蛋!!!", "");
            return;
        }

        if (!Convert.ToBoolean(TDManager.GetInstance().isParttakeManualAcc))
        {
            TDManager.GetInstance().isParttakeManualAcc = 1;
            PlayerPrefs.SetInt("isParttakeManualAcc", TDManager.GetInstance().isParttakeManualAcc);
            MySentManager.GetInstance().reportAppLog("parttake_manualAcc");
        }

        Vector3 startVec = accelerateEnergyPos.GetComponent<Transform>().position;
        EffectsManager.GetInstance().PlayEnergyReleaseAni(startVec);

        LeanTween.scale(accelerateBtn.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(accelerateBtn.gameObject, Vector3.one, 0.1f).setOnComplete(() =>
            {

            });
        });
        AccelerateManager.GetInstance().manual_add_energy_value +=1;
        PlayerPrefs.SetInt("manual_add_energy_value", AccelerateManager.GetInstance().manual_add_energy_value);
        manualaccelerateslider.size = AccelerateManager.GetInstance().manual_add_energy_value / 8f;
        if (AccelerateManager.GetInstance().manual_add_energy_value == AccelerateManager.GetInstance().manual_random_value)
        {
            GameCtrl.GetInstance().OpenAccelerateTipsUI(AccelerateManager.GetInstance().CurEggAccelerateRewards);
        }
        // On the eighth tap, a new popup step is drawn with Random.Range(2, 8). With integer
        // bounds this gives 2 to 7, so the next popup comes between the second and seventh tap;
        // the step is persisted with the counter.
        if (manualaccelerateslider.size == 1)
        {
            manualaccelerateslider.size = 0;
            AccelerateManager.GetInstance().manual_add_energy_value = 0;
            AccelerateManager.GetInstance().manual_random_value = Random.Range(2, 8);
            PlayerPrefs.SetInt("manual_random_value", AccelerateManager.GetInstance().manual_random_value);
            // Unless the state is 2, a full slider cuts growth time by egg_grow_time /
            // manual_add_energy_total_value, rounded: 3600 over 10 removes 360 seconds. At zero or
            // below, the egg matures using the bundled Data/eggData resource. State 2 starts the
            // accelerate cooldown instead.
            if (AccelerateManager.GetInstance().CurEggAccelerateRewards.acc_tips_state != 2)
            {
                accelerateTime = Mathf.RoundToInt(gameData.config.egg_grow_time / AccelerateManager.GetInstance().manual_add_energy_total_value);
                gameData.config.egg_now_grow_time -= accelerateTime;
                if (GameMain.GetInstance().GetGameData().config.egg_now_grow_time <= 0)
                {
                    JSONObject jsonTemp = new JSONObject(Resources.Load<TextAsset>("Data/eggData").text);
                    GameMain.GetInstance().CallBackMature(jsonTemp, null);
                }
                GameCtrl.GetInstance().accelerateUI.RefreshGrowTime();
                // The energy-bar animation is skipped only when the remaining time is exactly
                // zero.
                if (gameData.config.egg_now_grow_time != 0)
                    MoveEnergySlider();
            }
            else
            {
                accelerateIntervalMask.gameObject.SetActive(true);
                accelerateIntervalTime = AccelerateManager.GetInstance().manual_add_energy_interval_now_time;
                InvokeRepeating("SetAccelerateCountDownText", 0, 1);
            }
            GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times++;
            MySentManager.GetInstance().reportAppLog("complete_manualAcc");
        }
    }

    /// <summary>
    /// Plays the energy fly effect from a fixed local start point and moves the energy bar 1.5
    /// seconds later. If an earlier SliderRun is still pending, it is cancelled and applied at once
    /// with zero duration through LaySliderRun, so that step is shown rather than dropped.
    /// </summary>
    void MoveEnergySlider()
    {
        energyFlyObj.transform.localPosition = energyFlyObjPos;
        Vector3 startPos = energyFlyObj.transform.position;
        Vector3 originScale = energyFlyObj.transform.localScale;
        EffectsManager.GetInstance().MoveToAccelerateSlider(originScale, startPos, () =>
        {
        }); 
        if (IsInvoking("SliderRun"))
        {
            CancelInvoke("SliderRun");
            LaySliderRun();
        }
        Invoke("SliderRun", 1.5f);
    }

    /// <summary>
    /// Public overload that takes its acceleration seconds from the caller. It schedules SliderRun
    /// after one second and does not flush a pending run.
    /// </summary>
    public void MoveEnergySlider(int acceleTime)
    {
        accelerateTime = acceleTime;
        energyFlyObj.transform.localPosition = energyFlyObjPos;
        Vector3 startPos = energyFlyObj.transform.position;
        Vector3 originScale = energyFlyObj.transform.localScale;
        EffectsManager.GetInstance().MoveToAccelerateSlider(originScale, startPos, () =>
        {
        });
        Invoke("SliderRun", 1f);
    }

    /// <summary>
    /// Advances the energy bar by accelerateTime / egg_grow_time over one second, so 360 of 3600
    /// seconds moves it by 0.1.
    /// </summary>
    private void SliderRun()
    {
        energyFlyObj.SetActive(false);
        GameMain.GetInstance().EnergySliderRun(1f / GameMain.GetInstance().GetGameData().config.egg_grow_time * accelerateTime, 1f);
        CancelInvoke("SliderRun");
    }

    private void LaySliderRun()
    {
        energyFlyObj.SetActive(false);
        GameMain.GetInstance().EnergySliderRun(1f / GameMain.GetInstance().GetGameData().config.egg_grow_time * accelerateTime, 0);
    }

    private void OnClickSignInBtn()
    {
        GameCtrl.GetInstance().OpenSignInUI();
    }

    private void OnClickTurntableBtn()
    {
        GameCtrl.GetInstance().OpenLuckyTurntableUI();
    }

    private void OnClickClockInBtn()
    {
        GameCtrl.GetInstance().OpenClockInUI();
    }

    /// <summary>
    /// Pulses the hand between scale 1 and 1.2, one second each way, and restarts itself from the
    /// last callback so it loops indefinitely. Cancelling first keeps a repeated call from running
    /// two chains on the same object.
    /// </summary>
    private void PlayFingerAnimation()
    {

        LeanTween.cancel(hand);
        LeanTween.scale(hand, Vector3.one * 1.2f, 1f).setOnComplete(() =>
        {
            LeanTween.scale(hand, Vector3.one, 1f).setOnComplete(() =>
            {
                PlayFingerAnimation();
            });
        });

    }

    /// <summary>
    /// Builds one countdown entry per bubble slot, limited to the uses left today. With day_times
    /// 10 and three bubbles, used_times 3 gives three entries, used_times 8 gives two, and
    /// used_times past day_times gives none. Each countdown is read from bubble_config.list
    /// starting at used_times, and RefreshBubbleTime then ticks them every second.
    /// </summary>
    private void SetBubble(object obj = null)
    {
        int count = 0;
        if (gameData.gameConfig.bubble_config.day_times > gameData.gameConfig.bubble_config.used_times + bubbleArr.Length)
        {
            count = bubbleArr.Length;
        }
        else
        {
            count = gameData.gameConfig.bubble_config.day_times - gameData.gameConfig.bubble_config.used_times;
        }
        for (int i = 0; i < count; i++)
        {
            if (gameData.gameConfig.bubble_config.used_times >= gameData.gameConfig.bubble_config.day_times)
            {
                break;
            }
            GameData.Bubble bubble = new GameData.Bubble();
            bubble.index = i;
            bubble.downtime = gameData.gameConfig.bubble_config.list[gameData.gameConfig.bubble_config.used_times + i];
            bubbleList.Add(bubble);
        }
        InvokeRepeating("RefreshBubbleTime", 0, 1);
    }

    /// <summary>
    /// For a collected bubble, the entry restarts with the countdown at used_times + 2 in
    /// bubble_config.list while at least a full set of uses remains. Otherwise the entry is removed
    /// and the finger guide hidden.
    /// </summary>
    public void SetBubbleTime(RandomRewardBtn obj)
    {
        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (obj == bubbleArr[i])
            {
                GameData.Bubble bubble = bubbleList.Find(b => b.index == i);
                if (gameData.gameConfig.bubble_config.day_times >= gameData.gameConfig.bubble_config.used_times + bubbleArr.Length)
                {
                    bubble.downtime = gameData.gameConfig.bubble_config.list[gameData.gameConfig.bubble_config.used_times + 2];

                }
                else
                {
                    bubbleList.Remove(bubble);
                    GameMain.GetInstance().FingerShowOrHide(false);
                }
            }
        }
    }

    /// <summary>
    /// Entries pair with bubbleArr by their index. Ticking stops while every bubble is showing,
    /// and an entry at zero or below shows its bubble unless isApprove is set.
    /// </summary>
    private void RefreshBubbleTime()
    {
        if (!IsAllShowBubble() && gameData.gameConfig.bubble_config.day_times >= gameData.gameConfig.bubble_config.used_times)
        {
            for (int i = 0; i < bubbleList.Count; i++)
            {
                bubbleList[i].downtime--;
                if (bubbleList[i].downtime <= 0 && !GameMain.GetInstance().isApprove)
                {
                    bubbleArr[bubbleList[i].index].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Every 2.5 seconds, repeating forever, one bubble is chosen to sway. Integer Random.Range
    /// excludes its upper bound, so the pick runs from index 0 to Length - 1.
    /// </summary>
    void BubblePlayAnimation()
    {
        LeanTween.delayedCall(2.5f, () =>
        {
            if (bubbleArr.Length != 0)
            {
                Constant.StartSwayAnimation(bubbleArr[Random.Range(0, bubbleArr.Length)].gameObject);

            }
        }).setRepeat(-1);
    }

    /// <summary>
    /// Returns the index of the first visible bubble, or bubbleArr.Length when none is visible, for
    /// example 3 with three hidden bubbles.
    /// </summary>
    public int GetShowBubbleRedPacketIndex()
    {
        int pos = bubbleArr.Length;

        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (bubbleArr[i].gameObject.activeSelf)
            {
                pos = i;
                break;
            }
        }

        return pos;
    }

    /// <summary>
    /// True when every bubble is active, and also for an empty array, which stops RefreshBubbleTime
    /// from ticking.
    /// </summary>
    private bool IsAllShowBubble()
    {
        bool isShowBubble = true;

        for (int i = 0; i < bubbleArr.Length; i++)
        {
            if (!bubbleArr[i].gameObject.activeSelf)
            {
                isShowBubble = false;
                break;
            }
        }

        return isShowBubble;
    }


    /// <summary>
    /// Countdown entries created by SetBubble and matched to bubbleArr by their index.
    /// </summary>
    List<GameData.Bubble> bubbleList = new List<GameData.Bubble>();
}
