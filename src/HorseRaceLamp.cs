/*
 * The steal lamp: a halo runs over the egg slots on the clock and stops on the drawn pos; then the
 * price is credited, the result toasted and the friend's eggs refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorseRaceLamp : MonoBehaviour
{
    public Image haloImg;
    public bool isOnClickPlaying;
    private static HorseRaceLamp instance;

    public static HorseRaceLamp GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void HideHaloImg()
    {
        haloImg.gameObject.SetActive(false);
    }

    /// <summary>Two rounds over the slots, then on to data pos, one slot every 0.1 seconds.</summary>
    public void OnClickDrawFun(JSONObject data, string nickname)
    {
        isOnClickPlaying = true;
        haloImg.gameObject.SetActive(true);
        Text[] slots = GameMain.GetInstance().eggSlots;
        int steps = slots.Length * 2 + data["pos"].ToInt();
        for (int i = 0; i <= steps; i++)
        {
            Transform slot = slots[i % slots.Length].transform;
            LeanTween.delayedCall(0.1f * i, () => haloImg.transform.localPosition = slot.localPosition);
        }
        int price = data["price"].ToInt();
        LeanTween.delayedCall(0.1f * steps + 0.5f, () =>
        {
            isOnClickPlaying = false;
            GameMain.GetInstance().GetGameData().config.total_packet += price;
            GameMain.GetInstance().RefreshAllUI();
            GameCtrl.GetInstance().OpenToastUI("偷取" + nickname + "的蛋，获得" + price);
            EventBus.GetInstance().Emit(EventDef.REFRESH_STEALEGG_DATA);
        });
    }
}
