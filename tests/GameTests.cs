using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Set in the type initializer, so the server starts once, before the first test uses Port, and
    /// every test talks to that same server.
    /// </summary>
    static readonly int Port = StartServer();

    /// <summary>
    /// Binding to port 0 lets the system pick a free port; the probe is stopped again so GameServer
    /// can bind that same number.
    /// </summary>
    static int StartServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Start(port);
        return port;
    }

    /// <summary>
    /// Both are looked up on every access rather than cached, so no reference from before a later
    /// Boot is held here.
    /// </summary>
    GameCtrl Ctrl => GameCtrl.GetInstance();
    GameData Data => GameMain.GetInstance().GetGameData();

    /// <summary>A fresh start: no PlayerPrefs, a new player on the server.</summary>
    void Boot(bool approve = false)
    {
        // Passing null deletes the variable, so GAME_APPROVE is absent unless approve is true, and
        // AD_VIDEO_INCOMPLETE is cleared so a test that set it cannot leak into the next one.
        Environment.SetEnvironmentVariable("GAME_SERVER", $"http://127.0.0.1:{Port}/");
        Environment.SetEnvironmentVariable("GAME_APPROVE", approve ? "1" : null);
        Environment.SetEnvironmentVariable("AD_VIDEO_INCOMPLETE", null);
        // The stub PlayerPrefs rereads this file on every call, so deleting it empties every key
        // at once; the last test relies on this to bring the guidelines screen back.
        File.Delete("PlayerPrefs.json");
        Player.Boot();
        // Player.Boot has already run Awake and the first Start pass, so the new token applies to
        // what happens from here on.
        Data.playerInfo.token = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Player.Do answers "no active button at PATH" when the path is missing, inactive, not
    /// interactable or not a raycast target, so this fails the test in each of those cases; tests
    /// that expect a refusal call Player.Do directly.
    /// </summary>
    void Click(string path) => Assert.StartsWith("clicked", Player.Do("click " + path));

    [Fact]
    public void StartShowsMainScreenAndButtonsOpenScreens()
    {
        Boot();
        // show lists each active object by path with its text, so these checks prove the sign-in
        // button is visible and the red packet total starts at 1000.
        string show = Player.Do("show");
        Assert.Contains("mainUI/signInBtn", show);
        Assert.Contains("mainUI/redpacketText text=\"1000\"", show);
        Click("mainUI/signInBtn");
        Assert.Contains("signInUI/signInBtn", Player.Do("show"));
        // The friend list has not been opened, so friend0 fails Do's click checks.
        Assert.Contains("no active button", Player.Do("click friendUI/friend0"));
    }

    [Fact]
    public void SignInAndOnlineClaimAreRefusedPastTheirDailyTimes()
    {
        Boot();
        Click("mainUI/signInBtn");
        Click("signInUI/signInBtn");
        Assert.Equal(Ctrl.signInUI.alreadysigninbtn, Ctrl.signInUI.signInBtn.GetComponent<Image>().sprite);
        // The sprite is cleared as a marker: an accepted second sign-in would set alreadysigninbtn
        // again, so a null sprite afterwards shows the repeat was refused.
        Ctrl.signInUI.signInBtn.GetComponent<Image>().sprite = null;
        Click("signInUI/signInBtn");
        Assert.Null(Ctrl.signInUI.signInBtn.GetComponent<Image>().sprite);

        // Claims exactly the server's daily count; the same null-sprite marker then shows that one
        // more claim is refused.
        for (int i = 0; i < GameServer.OnlineDayTimes; i++) Click("signInUI/getBtn");
        Assert.Equal(Ctrl.signInUI.alreadygetbtn, Ctrl.signInUI.getBtn.GetComponent<Image>().sprite);
        Ctrl.signInUI.getBtn.GetComponent<Image>().sprite = null;
        Click("signInUI/getBtn");
        Assert.Null(Ctrl.signInUI.getBtn.GetComponent<Image>().sprite);
    }

    [Fact]
    public void UnfinishedVideoToastsAndClaimsNothing()
    {
        Boot();
        // Set after Boot, which clears it, so only this test's video is reported unfinished.
        Environment.SetEnvironmentVariable("AD_VIDEO_INCOMPLETE", "1");
        Sprite before = Ctrl.signInUI.signInBtn.GetComponent<Image>().sprite;
        Click("mainUI/signInBtn");
        Click("signInUI/signInBtn");
        // The toast shows while the button keeps the sprite it had before the click, so nothing
        // was claimed.
        Assert.True(Ctrl.toastUI.gameObject.activeSelf);
        Assert.Equal(before, Ctrl.signInUI.signInBtn.GetComponent<Image>().sprite);
    }

    [Fact]
    public void OnlineRewardPaysServerRewardCountsDownAndStopsAtDailyCap()
    {
        Boot();
        Click("mainUI/onLineRewardBtn");
        Assert.Equal("x 20", Ctrl.receiveCompleteUI.textReceiveNum.text);
        Player.Do("wait 1");
        Assert.Equal("00:04:58", Ctrl.mainUI.onlineRewardIntervalText.text);
        // The amount is paid only on sureBtn: 1000 + 20 = 1020.
        Click("receiveCompleteUI/sureBtn");
        Assert.Equal(1020, Data.config.total_packet);
        Click("mainUI/onLineRewardBtn");
        // After four clicks in all, used_times stands at 3 and the last toast is the daily-limit
        // one.
        Click("mainUI/onLineRewardBtn");
        Click("mainUI/onLineRewardBtn");
        Assert.Equal("在线奖励今日已领取完毕！", Ctrl.toastUI.text);
        Assert.Equal(3, Data.gameConfig.online_config.used_times);
    }

    [Fact]
    public void BubbleRedPacketPaysOnConfirmAndWindfallCanBeGivenUp()
    {
        Boot();
        // 5.5 simulated seconds let the first bubble appear; the approve test waits 6 and finds it
        // still hidden.
        Player.Do("wait 5.5");
        Click("mainUI/bubble0/randomRewardBtn");
        // Right after the screen opens, getBtn fails Do's click checks; one more simulated second
        // makes it clickable.
        Assert.Contains("no active button", Player.Do("click redPacketUI/getBtn"));
        Player.Do("wait 1");
        Click("redPacketUI/getBtn");
        Assert.False(Ctrl.redPacketUI.gameObject.activeSelf);
        Assert.False(Ctrl.mainUI.bubbleArr[0].gameObject.activeSelf);
        Assert.Equal(1, Data.gameConfig.bubble_config.used_times);
        // Payment waits for sureBtn: 1000 + 30 = 1030, shown in redpacketText as well.
        Click("receiveCompleteUI/sureBtn");
        Assert.Equal(1030, Data.config.total_packet);
        Assert.Equal("1030", Ctrl.mainUI.redpacketText.text);

        // After 121 more seconds the red packet screen comes up with the second title sprite;
        // giving it up closes it and leaves the total at 1030.
        Player.Do("wait 121");
        Assert.Equal(Ctrl.redPacketUI.titleSpriteArr[1], Ctrl.redPacketUI.titleImg.sprite);
        Click("redPacketUI/giveupBtn");
        Assert.False(Ctrl.redPacketUI.gameObject.activeSelf);
        Assert.Equal(1030, Data.config.total_packet);
    }

    [Fact]
    public void HighRewardRaisesItsFlagOnce()
    {
        Boot();
        Click("mainUI/highRewardBtn");
        // A single click sets the flag to 1 both on the manager and in PlayerPrefs.
        Assert.Equal(1, TDManager.GetInstance().isParttakeHighReward);
        Assert.Equal(1, PlayerPrefs.GetInt("isParttakeHighReward"));
    }

    [Fact]
    public void HarvestRewardShowsButtonsByAdTypeAndClaimsOnce()
    {
        Boot();
        // Feeds the eggData resource to GameMain as a maturity reply, with null as the second
        // argument; eggs/egg1 to egg3 are clickable afterwards.
        GameMain.GetInstance().CallBackMature(new JSONObject(Resources.Load<TextAsset>("Data/eggData").text), null);
        ReceiveUI ui = Ctrl.receiveUI;
        Click("eggs/egg1");
        Assert.Equal("x 250", ui.textReceiveNum.text);
        // egg1 shows 250 with the free button hidden, so only the ad button claims it.
        Assert.False(ui.btnReceiveFree.gameObject.activeSelf);
        Click("receiveUI/btnReceiveAd");
        Assert.False(ui.gameObject.activeSelf);

        Click("eggs/egg2");
        Assert.Equal(ui.spRates[2], ui.imgRate.sprite);
        // For egg2 the free button shows once 3 simulated seconds have passed.
        Player.Do("wait 3");
        Assert.True(ui.btnReceiveFree.gameObject.activeSelf);
        Click("receiveUI/btnReceiveAd");
        Assert.False(ui.gameObject.activeSelf);

        Click("eggs/egg3");
        // Two clicks on egg3 leave the amount blank ("x ") and the ad button not interactable
        // until 1.5 seconds pass.
        Click("eggs/egg3");
        Assert.Equal("x ", ui.textReceiveNum.text);
        Assert.False(ui.btnReceiveAd.interactable);
        Player.Do("wait 1.5");
        Click("receiveUI/btnReceiveAd");
        Assert.False(ui.gameObject.activeSelf);

        // A second claim on egg3 is refused: the receive screen stays open with the failure toast.
        Click("eggs/egg3");
        Player.Do("wait 1.5");
        Click("receiveUI/btnReceiveAd");
        Assert.True(ui.gameObject.activeSelf);
        Assert.Equal("领取失败：奖励已领取", Ctrl.toastUI.text);
    }

    [Fact]
    public void StealEggsFromEachFriendThenGoHome()
    {
        Boot();
        Click("mainUI/stealEggBtn");
        // Visiting friend0 leaves home, names Alice and shows the fifth egg slot (index 4).
        Click("friendUI/friend0");
        Assert.False(GameMain.GetInstance().isSelfHome);
        Assert.Equal("Alice", Ctrl.stealEggUI.friendNameText.text);
        Assert.True(GameMain.GetInstance().eggSlots[4].gameObject.activeSelf);

        Click("stealEggUI/randomStealEggBtn");
        // While the steal runs, nextBtn only gives a toast; after 5 seconds the lamp has stopped,
        // its halo shows and the total has gone from 1000 to 1050.
        Click("stealEggUI/nextBtn");
        Assert.Equal("正在偷好友蛋中，暂不能跳转", Ctrl.toastUI.text);
        Player.Do("wait 5");
        Assert.False(HorseRaceLamp.GetInstance().isOnClickPlaying);
        Assert.True(HorseRaceLamp.GetInstance().haloImg.gameObject.activeSelf);
        Assert.Equal(1050, Data.config.total_packet);

        Click("stealEggUI/nextBtn");
        Assert.Equal("Bob", Ctrl.stealEggUI.friendNameText.text);
        // After Bob, two more nextBtn clicks end on the no-more-friends toast.
        Click("stealEggUI/nextBtn");
        Click("stealEggUI/nextBtn");
        Assert.Equal("好友已偷完,稍等", Ctrl.toastUI.text);

        // backHomeBtn restores home: slot 4 hides again while slot 3 shows.
        Click("stealEggUI/backHomeBtn");
        Assert.True(GameMain.GetInstance().isSelfHome);
        Assert.False(Ctrl.stealEggUI.gameObject.activeSelf);
        Assert.False(GameMain.GetInstance().eggSlots[4].gameObject.activeSelf);
        Assert.True(GameMain.GetInstance().eggSlots[3].gameObject.activeSelf);
    }

    [Fact]
    public void ReceiveTapsFillTheSliderPopAtTheRandomStepAndPayTheRound()
    {
        Boot();
        // Each of the first seven taps adds an eighth to the slider, so tap 3 gives 3/8 = 0.375.
        for (int i = 1; i <= 7; i++)
        {
            Click("mainUI/receiveBtn");
            Assert.Equal(i / 8f, Ctrl.mainUI.receiveSlider.size);
        }
        Assert.Equal("x 20", Ctrl.accelerateTipsUI.text);
        // The eighth tap empties the slider, pays 20 (1000 to 1020) and counts one accelerate use.
        Click("mainUI/receiveBtn");
        Assert.Equal(0, Ctrl.mainUI.receiveSlider.size);
        Assert.Equal(1020, Data.config.total_packet);
        Assert.Equal(1, Data.config.egg_accelerate_used_times);

        // The next round pops after three taps and brings the total to 1050, 30 more.
        for (int i = 1; i <= 3; i++) Click("mainUI/receiveBtn");
        Assert.Equal(1050, Data.config.total_packet);
    }

    [Fact]
    public void AccelerateCutsGrowTimeMaturesTheEggThenRefusesOrCoolsDown()
    {
        Boot();
        // Eight taps bring egg_now_grow_time down to 360 seconds, shown as 00:06:00.
        for (int i = 0; i < 8; i++) Click("mainUI/accelerateBtn");
        Assert.Equal(360, Data.config.egg_now_grow_time);
        Assert.Equal("00:06:00", Ctrl.accelerateUI.growTimeText.text);

        // Do clicks by path and ignores any mask over a button, so these taps still reach it;
        // afterwards the cooldown mask is up.
        for (int i = 0; i < 8; i++) Click("mainUI/accelerateBtn");
        Assert.True(Ctrl.mainUI.accelerateIntervalMask.gameObject.activeSelf);

        // The third batch lays the egg: three eggs and a fresh 01:00:00 grow time, and a further
        // tap only gives a toast.
        for (int i = 0; i < 8; i++) Click("mainUI/accelerateBtn");
        Assert.True(Data.config.is_layed);
        Assert.Equal(3, GameMain.GetInstance().eggCount);
        Assert.Equal("01:00:00", Ctrl.accelerateUI.growTimeText.text);
        Click("mainUI/accelerateBtn");
        Assert.Equal("清理完所有格子才能下蛋!!!", Ctrl.toastUI.text);
        // Claiming egg1 pays 250 and closes the receive screen.
        Click("eggs/egg1");
        Click("receiveUI/btnReceiveAd");
        Assert.Equal("x 250", Ctrl.receiveUI.textReceiveNum.text);
        Assert.False(Ctrl.receiveUI.gameObject.activeSelf);
    }

    [Fact]
    public void LayoutFollowsApproveAndShowXianwan()
    {
        Boot();
        Assert.True(Ctrl.mainUI.highRewardBtn.gameObject.activeSelf);
        // With show_xianwan on, onLineRewardBtn sits at x 34.5; turning it off and refreshing
        // hides the high reward button and moves onLineRewardBtn to -166.5.
        Assert.Equal(34.5f, Ctrl.mainUI.onLineRewardBtn.GetComponent<RectTransform>().anchoredPosition.x);
        Data.config.show_xianwan = false;
        GameMain.GetInstance().RefreshAllUI();
        Assert.False(Ctrl.mainUI.highRewardBtn.gameObject.activeSelf);
        Assert.Equal(-166.5f, Ctrl.mainUI.onLineRewardBtn.GetComponent<RectTransform>().anchoredPosition.x);

        // With GAME_APPROVE set, sign-in hides, stealing shows, no bubble appears within 6 seconds
        // and settings show contactWay but not signoutBtn.
        Boot(approve: true);
        Assert.False(Ctrl.mainUI.signInBtn.gameObject.activeSelf);
        Assert.True(Ctrl.mainUI.stealEggBtn.gameObject.activeSelf);
        Player.Do("wait 6");
        Assert.False(Ctrl.mainUI.bubbleArr[0].gameObject.activeSelf);
        Click("settingBtn");
        Assert.True(Ctrl.settingUI.contactWay.activeSelf);
        Assert.False(Ctrl.settingUI.signoutBtn.gameObject.activeSelf);
    }

    [Fact]
    public void GuidelinesShowUntilAcceptedAndOpenPolicyAndSettings()
    {
        // On a first start okBtn closes the guidelines.
        Boot();
        Click("protectionGuidelinesUI/okBtn");
        Assert.False(Ctrl.protectionGuidelinesUI.gameObject.activeSelf);

        // Boot deletes PlayerPrefs.json, so the guidelines return; exitBtn leaves them open.
        Boot();
        Assert.True(Ctrl.protectionGuidelinesUI.gameObject.activeSelf);
        Click("protectionGuidelinesUI/exitBtn");
        Assert.True(Ctrl.protectionGuidelinesUI.gameObject.activeSelf);
        Click("protectionGuidelinesUI/privacyPolicyBtn");
        Assert.Contains("我是农场主", Ctrl.privacyPolicyUI.infoText.text);
        Click("privacyPolicyUI/closeBtns");
        Assert.False(Ctrl.privacyPolicyUI.gameObject.activeSelf);
        Click("protectionGuidelinesUI/okBtn");
        Assert.False(Ctrl.protectionGuidelinesUI.gameObject.activeSelf);
        // Player.Boot keeps PlayerPrefs.json and sets no new token, so the acceptance from okBtn
        // survives and the guidelines stay closed.
        Player.Boot();
        Assert.False(Ctrl.protectionGuidelinesUI.gameObject.activeSelf);

        // Without approve, settings show the game's Version and hide contactWay;
        // accountCancellationBtn opens its screen and closeBtns closes settings.
        Click("settingBtn");
        Assert.Equal(GameMain.GetInstance().Version, Ctrl.settingUI.versionText.text);
        Assert.False(Ctrl.settingUI.contactWay.activeSelf);
        Click("settingUI/accountCancellationBtn");
        Assert.True(Ctrl.accountCancellationUI.activeSelf);
        Click("settingUI/closeBtns");
        Assert.False(Ctrl.settingUI.gameObject.activeSelf);
    }
}
