
/// <summary>
/// Begins the battle after closing the guide view, then presses the data button on the victory view
/// when that view exists. It finally calls BattleView.ins.OutTime if a battle view exists, before
/// closing the guide view.
/// </summary>
public class NewbieStep17 : NewbieBigStep
{
    public void Step_17_0_0()
    {
    }

    public void Step_17_1_0()
    {
        NewbieGuideView.Instance.Close();
        ScenceInit.instance.l.BeginBattle();
    }

    public void Step_17_2_0()
    {
        if (NewbieGuideView.Instance.battleVictoryView != null)
        {
            NewbieGuideView.Instance.battleVictoryView.OnClickDataButton();
        }
    }

    public void Step_17_2_1()
    {
    }

    public void Step_17_2_2()
    {
        if (BattleView.ins != null)
        {
            BattleView.ins.OutTime();
        }
        NewbieGuideView.Instance.Close();
    }
}
