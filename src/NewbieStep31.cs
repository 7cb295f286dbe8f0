
/// <summary>
/// Leaves a battle result: it backs out of the single role view if open, shows the team level
/// dialog with null, and closes the team level-up view and victory panel when present. It then
/// returns to the main game view, opens the pet pre-fight screen, enables its guide box collider
/// and saves.
/// </summary>
public class NewbieStep31 : NewbieBigStep
{
    public void Step_31_0_0()
    {
        if (NewbieGuideView.Instance.getSingleRoleView != null)
        {
            NewbieGuideView.Instance.getSingleRoleView.ClickBack();
        }

        BattleVictoryView.ShowTeamLevel(null);
    }

    public void Step_31_0_1()
    {
        if (GlobalManager.instance.teamLevelUpController.goView != null)
        {
            GlobalManager.instance.teamLevelUpController.goView.Close();
        }
    }

    public void Step_31_0_2()
    {
        if (NewbieGuideView.Instance.battleVictoryView != null)
        {
            NewbieGuideView.Instance.battleVictoryView.CloseCurPanel();
        }
    }

    public void Step_31_0_3()
    {
        UIManager.instance.BackUIMainGameView();
    }

    public void Step_31_1_0()
    {
        NewbieGuideView.Instance.mainGameView.OnClick_PetPerFight();
    }

    public void Step_31_1_1()
    {
        NewbieGuideView.Instance.petPreFight.SetGuiderBoxCollider(true);
    }

    public void Step_31_1_2()
    {
        NewbieGuideView.Instance.petPreFight.GuideOnClickSave();
    }
}
