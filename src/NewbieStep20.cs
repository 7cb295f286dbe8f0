
/// <summary>
/// Shows role 3040 through GetSingleRoleConroller with isEnable false, returns to the main game by
/// loading the Main level, and opens and then backs out of the lucky chance screen from the
/// pre-fight view. One step sets the guide view's IsDisable to true.
/// </summary>
public class NewbieStep20 : NewbieBigStep
{
    public void Step_20_0_0()
    {
        GetSingleRoleConroller getSingleRoleConroller = new GetSingleRoleConroller();
        getSingleRoleConroller.RoleId = 3040;
        getSingleRoleConroller.isEnable = false;
        UIManager.instance.NextMoudle(getSingleRoleConroller);
        NewbieGuideView.Instance.Close();
    }

    public void Step_20_1_0()
    {
        NewbieGuideView.Instance.Close();
        UIManager.instance.TurnNextMoudle(new MainGameController(), null);
        ABHleper.LoadLevel("Main");
    }

    public void Step_20_2_0()
    {
        NewbieGuideView.Instance.Close();
    }

    public void Step_20_1_1()
    {
        NewbieGuideView.Instance.IsDisable = true;
    }

    public void Step_20_1_2()
    {
    }

    public void Step_20_1_3()
    {
        NewbieGuideView.Instance.preFightView.OnClickLuckyButton();
    }

    public void Step_20_1_4()
    {
    }

    public void Step_20_1_5()
    {
        LuckyChanceView.Instance.ClickBack();
    }
}
