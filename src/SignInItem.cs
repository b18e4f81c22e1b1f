/*
 * Renders one sign-in or online-reward cell from a title, an amount and a status. Init sets both
 * texts, then picks the background sprite and a shared text colour for the status from serialized
 * fields, and shows the tick only for SignedIn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 签到item
/// </summary>
public class SignInItem : MonoBehaviour
{
    /// <summary>
    /// 签到状态
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// 已签到（可领取）
        /// </summary>
        SignedIn,
        /// <summary>
        /// 待签到（等待领取）
        /// </summary>
        WatingSignIn,
        /// <summary>
        /// 未签到（未到签到时机）
        /// </summary>
        CantSignIn
    }

    public Text textTitle;
    public Text textNum;
    public Image signInBg;
    public Image imgTick;
    public Sprite spBgSignedIn;
    public Sprite spBgWatingSignIn;
    public Sprite spBgCantSignIn;
    public Color colorTextSignedIn;
    public Color colorTextWatingSignIn;
    public Color colorTextCantSignIn;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="num">奖励数量</param>
    /// <param name="status">签到状态</param>
    public void Init(string title, int num, Status status)
    {
        this.textTitle.text = title;
        // No space follows the x, so an amount of 12 shows as "x12".
        this.textNum.text = "x" + num;
        this.signInBg.sprite = GetBackground(status);
        this.imgTick.gameObject.SetActive(status == Status.SignedIn);

        // Title and amount always share one colour per status.
        Color textColor = GetTextColor(status);
        this.textTitle.color = textColor;
        this.textNum.color = textColor;
    }

    /// <summary>
    /// The switches cover all three states. The throw is reached only for an integer cast to Status
    /// outside them, and by then the texts are already set.
    /// </summary>
    private Sprite GetBackground(Status status)
    {
        switch (status)
        {
            case Status.SignedIn:
                return this.spBgSignedIn;
            case Status.WatingSignIn:
                return this.spBgWatingSignIn;
            case Status.CantSignIn:
                return this.spBgCantSignIn;
            default:
                throw new Exception("Unsupported sign in status.");
        }
    }

    private Color GetTextColor(Status status)
    {
        switch (status)
        {
            case Status.SignedIn:
                return this.colorTextSignedIn;
            case Status.WatingSignIn:
                return this.colorTextWatingSignIn;
            case Status.CantSignIn:
                return this.colorTextCantSignIn;
            default:
                throw new Exception("Unsupported sign in status.");
        }
    }
}
