
/// <summary>
/// Opens the transcript from the main game view, calls gateView.GuiderCallBack with 7, then runs
/// MakeWar and closes the guide view; after that it closes the team level-up view if one is open,
/// and closes the battle victory panel.
/// </summary>
public class NewbieStep15 : NewbieBigStep
{
    public void Step_15_0_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_15_0_1()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_15_0_2()
    {
        NewbieGuideView.Instance.gateView.GuiderCallBack(7);
    }

    public void Step_15_1_0()
    {
        NewbieGuideView.Instance.gateView.MakeWar();
        NewbieGuideView.Instance.Close();
    }

    public void Step_15_1_1()
    {
        if (GlobalManager.instance.teamLevelUpController.goView != null)
        {
            GlobalManager.instance.teamLevelUpController.goView.Close();
        }
    }

    public void Step_15_1_2()
    {
        NewbieGuideView.Instance.battleVictoryView.CloseCurPanel();
    }
}
