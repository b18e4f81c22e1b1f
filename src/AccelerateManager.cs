/*
 * Holds the shared tap counter of the receive and accelerate buttons. The counters MainUI saves
 * are restored from PlayerPrefs; the rest comes from the game data for the current round, which
 * is the number of accelerate rounds completed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AccelerateManager : MonoBehaviour
{
    public int manual_add_energy_value;
    public int manual_random_value;
    public int manual_add_energy_interval_time;
    public int manual_add_energy_interval_now_time;
    public int manual_add_energy_total_value;
    public GameData.PopupReward CurPopup;
    public GameData.PopupReward CurPopupReward;
    private static AccelerateManager instance;

    public static AccelerateManager GetInstance()
    {
        return instance;
    }

    public GameData.EggConfigInfo CurEggConfigInfo => Current(GameMain.GetInstance().GetGameData().gameConfig.accelerate_config);

    public GameData.EggAccelerateRewards CurEggAccelerateRewards => Current(GameMain.GetInstance().GetGameData().gameConfig.accelerate_rewards);

    private void Awake()
    {
        instance = this;
        manual_add_energy_value = PlayerPrefs.GetInt("manual_add_energy_value");
        InitPopupReward(true);
        manual_add_energy_interval_now_time = PlayerPrefs.GetInt("manual_add_energy_interval_now_time", manual_add_energy_interval_time);
    }

    /// <summary>
    /// Takes the current round's settings and popup. At start the saved popup step is kept; a new
    /// round takes its step from the config and saves it.
    /// </summary>
    public void InitPopupReward(bool isRestore)
    {
        manual_add_energy_total_value = CurEggConfigInfo.manual_add_energy_total_value;
        manual_add_energy_interval_time = CurEggConfigInfo.manual_add_energy_interval_time;
        manual_random_value = isRestore ? PlayerPrefs.GetInt("manual_random_value", CurEggConfigInfo.manual_random_value) : CurEggConfigInfo.manual_random_value;
        PlayerPrefs.SetInt("manual_random_value", manual_random_value);
        CurPopup = CurPopupReward = Current(GameMain.GetInstance().GetGameData().gameConfig.finger_tap);
    }

    private T Current<T>(List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default;
        }
        return list[Math.Min(GameMain.GetInstance().GetGameData().config.egg_accelerate_used_times, list.Count - 1)];
    }
}
