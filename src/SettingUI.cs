/*
 * Wires the settings panel buttons once in Start. Close hides the panel; the agreement, privacy
 * and account cancellation buttons open their screens through GameCtrl; about and sign-out only
 * log. The version label is filled from GameMain at start. InitApproveUI switches to a reduced
 * layout that shows the contact block and hides account cancellation and sign-out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : MonoBehaviour
{
    public GameObject contactWay;
    public Button closeBtns;
    public Button userAgreementBtn;//用户协议
    public Button privacyPolicyBtn;//隐私政策
    public Button accountCancellationBtn;//注销账号
    public Button aboutBtn;//关于游戏
    public Button signoutBtn;//退出登录
    public Text versionText;
    private void Start()
    {
        this.closeBtns.onClick.AddListener(() =>
        {
            // Closing only deactivates this object, so reactivating it keeps the listeners from
            // Start and does not add them again.
            this.transform.gameObject.SetActive(false);
        });
        this.userAgreementBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenUserAgreementUI();
        });
        this.privacyPolicyBtn.onClick.AddListener(() =>
        {
            //隐私政策
            GameCtrl.GetInstance().OpenPrivacyPolicyUI();
        });
        this.accountCancellationBtn.onClick.AddListener(() =>
        {
            //注销账号
            GameCtrl.GetInstance().OpenAccountCancellationUI();
        });
        this.aboutBtn.onClick.AddListener(() =>
        {
            //关于游戏
            AboutGame();
        });
        this.signoutBtn.onClick.AddListener(() =>
        {
            //退出登录
            Signout();
        });
        this.versionText.text = GameMain.GetInstance().Version;
    }

    public void InitApproveUI()
    {
        contactWay.gameObject.SetActive(true);
        accountCancellationBtn.gameObject.SetActive(false);
        signoutBtn.gameObject.SetActive(false);
    }

    //关于游戏
    private void AboutGame()
    {
        Debug.Log("-----------AboutGames");
    }
    //退出登录
    private void Signout()
    {
        Debug.Log("-----------Signout");
    }
}
