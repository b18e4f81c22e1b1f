/*
 * Holds game state and server settings as public fields grouped into nested types: the player's
 * Config and PlayerInfo, plus GameConfig and GuideInfo. GameConfig nests per-feature settings for
 * bubbles, online packets, ads, login, wheel, sign-in and clock-in. BubbleConfig, RPConfig and
 * EcpmConfig each pair a day_times value with a used_times counter. No code here checks or limits
 * any value; callers read and change them, as RandomRewardBtn does with the bubble counter.
 */
using System.Collections.Generic;

public class GameData
{
    public Config config;

    public PlayerInfo playerInfo;

    public GameConfig gameConfig;

    public GuideInfo guideInfo;

    /// <summary>
    /// [System.Serializable] lets Unity serializers such as JsonUtility fill this nested type when
    /// it appears as a field of another object.
    /// </summary>
    [System.Serializable]
    public class Config
    {
        public long total_packet;

        public bool is_layed;

        /// <summary>
        /// Declared as an int here, while PlayerInfo.is_new_user is a bool.
        /// </summary>
        public int is_new_user;

        public int fly_box_left_time;

        public float egg_mature_day_times;

        public int egg_mature_used_times;

        public float egg_accelerate_day_times;

        public int egg_accelerate_used_times;

        public float egg_mature_interval;

        public long egg_now_grow_time;

        public float egg_grow_time;

        public List<EggItem> eggs;

        public int egg_gain_rate_times;

        public int accelerate_batch;

        public bool show_instl;

        public bool show_xianwan;

        public bool show_mgxq;

        public bool show_cpd;

        public bool is_pay_guide;
    }

    [System.Serializable]
    public class EggItem
    {
        public int pos;

        public int egg_type;
    }

    [System.Serializable]
    public class PlayerInfo
    {
        public string avatar;

        public string invite_code;

        public bool is_bind_wechat;

        public bool is_new_user;

        public string nickname;

        public string status;

        public string token;

        public string uid;

        public string wxkey;

        public string platform;

        public string group;
    }

    [System.Serializable]
    public class GameConfig
    {
        public List<EggConfigInfo> accelerate_config;

        public List<EggAccelerateRewards> accelerate_rewards;

        public BubbleConfig bubble_config;

        public RPConfig online_config;

        public LoginConfig login_config;

        public WheelConfig wheel_config;

        public EcpmConfig ecpm_config;

        public int raiders_value;

        /// <summary>
        /// Each entry pairs a platform string with a delay, and the list can hold any number of
        /// entries.
        /// </summary>
        public List<InsterDelay> instl_delay;

        public List<PopupReward> finger_tap;

        public SignConfig sign_config;

        public ClockinConfig clockin_config;
    }

    [System.Serializable]
    public class BubbleConfig
    {
        public int day_times;

        /// <summary>
        /// RandomRewardBtn raises this by one each time its popup callback runs, and nothing here
        /// caps it at day_times.
        /// </summary>
        public int used_times;

        public List<int> list;
    }

    [System.Serializable]
    public class RPConfig
    {
        public int day_times;

        public int used_times;

        public int interval;
    }

    [System.Serializable]
    public class EcpmConfig
    {
        public int day_times;

        public int day_limit;

        public int used_times;

        public int interval;
    }

    [System.Serializable]
    public class LoginConfig
    {
        public bool login_reward;
    }

    [System.Serializable]
    public class WheelConfig
    {
        public int wheel_limit;
    }

    [System.Serializable]
    public class GuideInfo
    {
        public bool is_tutorial;

        public int tutorial_packet;
    }

    /// <summary>
    /// Bubble is the only nested type here without [System.Serializable], so Unity serializers skip
    /// it when it appears as a field.
    /// </summary>
    public class Bubble
    {
        public int index;

        public int downtime;
    }

    [System.Serializable]
    public class InsterDelay
    {
        public string platform;

        public float delay_time;
    }

    [System.Serializable]
    public class SignConfig
    {
        public int sign_days;

        public int ad_count;

        public int is_withdraw;

        public int is_signed;
    }

    [System.Serializable]
    public class EggConfigInfo
    {
        public int manual_add_energy_total_value;

        public int manual_add_energy_interval_time;

        public int manual_random_value;
    }

    [System.Serializable]
    public class EggAccelerateRewards
    {
        public int acc_tips_state;
    }

    [System.Serializable]
    public class PopupReward : EggAccelerateRewards
    {
        public int reward;
    }

    [System.Serializable]
    public class ClockinConfig
    {
        public int limit;
        public int gold_eggs;
    }
}
