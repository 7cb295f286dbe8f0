
/// <summary>
/// Walks the upgrade view: one step builds a DollItem keyed "sofa" with id 5 and passes it with 0
/// to InitDetailTypeData, later steps press quick-put-cards, the first furniture upgrade and the
/// check button, and one backs out of faceChange.
/// </summary>
public class NewbieStep14 : NewbieBigStep
{
    public void Step_14_0_0()
    {
    }

    public void Step_14_1_0()
    {
        DollItem doll = new DollItem();
        doll.Key = "sofa";
        doll.id = 5;
        NewbieGuideView.Instance.upgradeView.InitDetailTypeData(doll, 0);
    }

    public void Step_14_2_0()
    {
    }

    public void Step_14_3_0()
    {
        NewbieGuideView.Instance.upgradeView.OnClickQuickPutCardsButton();
    }

    public void Step_14_4_0()
    {
        NewbieGuideView.Instance.upgradeView.OnFirstUpgradeFurniture();
    }

    public void Step_14_10_0()
    {
        NewbieGuideView.Instance.faceChange.ClickBack();
    }

    public void Step_14_20_0()
    {
        NewbieGuideView.Instance.upgradeView.OnClickCheckButton();
    }

    public void Step_14_30_0()
    {
    }
}
