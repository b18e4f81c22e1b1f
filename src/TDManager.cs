/*
 * The first-time participation flags, read from PlayerPrefs where their callers save them.
 */
using UnityEngine;

public class TDManager : MonoBehaviour
{
    public int isParttakeHighReward;
    public int isParttakeManualAcc;
    public int isParttakeSurpurse;
    private static TDManager instance;

    public static TDManager GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
        // A flag never saved reads 0, the PlayerPrefs default. The values are read once here, so
        // later saves by callers are not picked up until the next start.
        isParttakeHighReward = PlayerPrefs.GetInt("isParttakeHighReward");
        isParttakeManualAcc = PlayerPrefs.GetInt("isParttakeManualAcc");
        isParttakeSurpurse = PlayerPrefs.GetInt("isParttakeSurpurse");
    }
}
