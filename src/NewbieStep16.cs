
/// <summary>
/// Steps through a pet search and the first pet battle: the radar searches and picks a pet, and the
/// gate view selects the pet head and starts the pet battle. The battle is then begun through
/// ScenceInit.instance.l. Later steps enable the pet pre-fight box collider and save, clear
/// guiderCurrent, and call BattleView.ins.OutTime when a battle view exists before clearing
/// AfterNext.
/// </summary>
public class NewbieStep16 : NewbieBigStep
{
    public void Step_16_0_0()
    {
    }

    public void Step_16_1_0()
    {
        NewbieGuideView.Instance.petRadar.OnClickSearch();
    }

    public void Step_16_2_0()
    {
        NewbieGuideView.Instance.petRadar.OnClickPetItem();
    }

    public void Step_16_3_0()
    {
        NewbieGuideView.Instance.gateView.OnClickPetItemHead();
    }

    public void Step_16_4_0()
    {
        NewbieGuideView.Instance.gateView.FristPetBattle();
        NewbieGuideView.Instance.Close();
    }

    public void Step_16_5_0()
    {
        NewbieGuideView.Instance.Close();
        ScenceInit.instance.l.BeginBattle();
    }

    public void Step_16_10_0()
    {
    }

    public void Step_16_11_0()
    {
        NewbieGuideView.Instance.petPreFight.SetGuiderBoxCollider(true);
    }

    public void Step_16_12_0()
    {
    }

    public void Step_16_13_0()
    {
        NewbieGuideView.Instance.petPreFight.GuideOnClickSave();
        NewbieGuideView.Instance.Close();
        UserInstance.instance.guiderCurrent = null;
    }

    public void Step_16_20_0()
    {
    }

    public void Step_16_21_0()
    {
        if (BattleView.ins != null)
        {
            BattleView.ins.OutTime();
        }
        NewbieGuideView.Instance.Close();
        UserInstance.Guider.AfterNext = null;
    }
}
