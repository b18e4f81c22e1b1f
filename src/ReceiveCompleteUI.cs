/*
 * Shows a dialog that confirms a cash reward and credits it when the player dismisses it. Init
 * stores the reward amount as a string and displays it. Once the novice guide is complete,
 * OnEnable also shows an ad. The confirm button scales the dialog away, adds the parsed amount to
 * the player's packet total and refreshes all UI. The amount is parsed with int.Parse in several
 * places, so Init must receive a numeric string before the button is pressed.
 */
using TigerForge;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 恭喜领取获得XXX奖励界面
/// </summary>
public class ReceiveCompleteUI : MonoBehaviour
{
    public Image imgTitle;
    public GameObject objReceiveInfo;
    public Image imgReceiveIcon;
    public Text textReceiveNum;
    public Button sureBtn;
    public Sprite[] spRates; // x1-6

    string price;
    public GameObject obj;

    private void Start()
    {
        this.sureBtn.onClick.AddListener(OnClickSureBtn);
    }

    private void OnEnable()
    {
        sureBtn.interactable = true;
        // No ads run until the novice guide is complete. After that, an interstitial is preferred
        // when one is ready; otherwise a flow ad is shown after 0.6 seconds.
        if (GameMain.GetInstance().isCompleteNoviceGuide)
        {
            if (MySentManager.GetInstance().isReadyToShow("instl"))
            {//插屏
                GameCtrl.GetInstance().CheckShowInsterAD("receive");
            }
            else
            {
                LeanTween.delayedCall(0.6f, () =>
                {
                    MySentManager.GetInstance().ShowFlowAd("");
                });
            }
        }
    }

    private void OnClickSureBtn()
    {
        // During the guide, confirming also moves help to HelpOver.
        if (!GameMain.GetInstance().isCompleteNoviceGuide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpOver);
        }
        sureBtn.interactable = false;
        DoClose();

        // DoClose only starts a 0.3 second tween that closes the dialog, so the total is credited
        // before the coin animation plays. For example, Init("30") adds 30 to total_packet.
        GameMain.GetInstance().GetGameData().config.total_packet += int.Parse(price);
        GameMain.GetInstance().RefreshAllUI();
    }

    public void Init(string amount)
    {
        price = amount;
        textReceiveNum.text = "x " + amount;
    }

    private void DoClose()
    {
        LeanTween.scale(transform.Find("dlg").gameObject, Vector3.zero, 0.3f).setOnComplete(() =>
        {
            GameCtrl.GetInstance().CloseReceiveCompleteUI();
            // The flying coin and count-up effects play only when the player is on their own farm;
            // elsewhere the dialog just closes.
            if (GameMain.GetInstance().isSelfHome)
            {
                EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, true, () =>
                {
                    GameMain.GetInstance().PlayCoinNumTextJumpAnimation(int.Parse(price), () => { });
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(int.Parse(price));
                });
            }
        });
    }

    public void MovePos(bool isOpen)
    {
        if (isOpen)
        {
            // When open, the object sits half a screen height below its anchor, and a quarter when
            // closed. On a screen 1920 pixels tall, y is -960 open and -480 closed.
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(Screen.height / 2f));
        }
        else
        {
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(Screen.height / 4f));
        }
    }
}
