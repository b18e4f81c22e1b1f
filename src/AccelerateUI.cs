/*
 * Shows the egg's remaining grow time.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelerateUI : MonoBehaviour
{
    public Text growTimeText;

    private void OnEnable()
    {
        RefreshGrowTime();
    }

    /// <summary>
    /// The text is set once from the stored grow time, cast to int; it changes only on enable or on
    /// another call, not by itself.
    /// </summary>
    public void RefreshGrowTime()
    {
        growTimeText.text = Constant.FormatTime((int)GameMain.GetInstance().GetGameData().config.egg_now_grow_time);
    }
}
