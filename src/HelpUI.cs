/*
 * The novice guide's steps; HelpOver completes the guide.
 */
public class HelpUI
{
    public enum HelpState
    {
        HelpOver
    }

    private static HelpUI instance = new HelpUI();

    public static HelpUI GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Only HelpOver does anything: it marks the guide complete and hides the hand, so later
    /// GuideWithDrawBtn calls keep the hand hidden.
    /// </summary>
    public void CheckHelp(HelpState state)
    {
        if (state == HelpState.HelpOver)
        {
            GameMain.GetInstance().isCompleteNoviceGuide = true;
            GameMain.GetInstance().HideGuideHand();
        }
    }
}
