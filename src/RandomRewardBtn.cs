/*
 * Opens red-packet popup 3 on click; the callback it passes counts a bubble use, hides this button
 * and hands it to MainUI.SetBubbleTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomRewardBtn : MonoBehaviour
{
    public Button randomRewardBtn;

    private void Start()
    {
        randomRewardBtn.onClick.AddListener(OnClickRandomRewardBtn);
    }

    private void OnClickRandomRewardBtn()
    {
        // A click does nothing while the popup is already showing.
        if (!GameCtrl.GetInstance().redPacketUI.gameObject.activeSelf)
        {
            GameCtrl.GetInstance().OpenRedPacketUI(3, delegate
            {
                GameMain.GetInstance().GetGameData().gameConfig.bubble_config.used_times++;
                gameObject.SetActive(false);
                GameCtrl.GetInstance().mainUI.GetComponent<MainUI>().SetBubbleTime(this);
            });
        }
    }
}
