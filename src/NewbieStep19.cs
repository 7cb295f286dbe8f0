
/// <summary>
/// Begins a battle, answers the message item view, opens the transcript, calls
/// gateView.GuiderCallBack with 10 and runs MakeWar, then picks a helper for the battle.
/// </summary>
public class NewbieStep19 : NewbieBigStep
{
    public void Step_19_0_0()
    {
        NewbieGuideView.Instance.Close();
        ScenceInit.instance.l.BeginBattle();
    }

    public void Step_19_0_1()
    {
        GlobalManager.instance.messageItemController.view.GuiderCallBack();
    }

    public void Step_19_1_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_19_1_1()
    {
        NewbieGuideView.Instance.gateView.GuiderCallBack(10);
    }

    public void Step_19_1_2()
    {
        NewbieGuideView.Instance.gateView.MakeWar();
    }

    public void Step_19_2_0()
    {
        // When the help-battle view is open, the first entry of its grid fights; the guide view
        // closes either way.
        if (GlobalManager.instance.helpBattleConroller.goView != null)
        {
            HelpBattleItem helpBattleItem = GlobalManager.instance.helpBattleConroller.goView.grid.GetChild(0).GetComponent<HelpBattleItem>();
            helpBattleItem.ClickFight();
        }
        NewbieGuideView.Instance.Close();
    }
}
