/*
 * Returns to the main game view, then opens the task panel and reports 40, 0 through
 * ReqGuide.UpdateStep, whose bool result goes to CallBack.
 */
using System;

public class NewbieStep22 : NewbieBigStep
{
    public void Step_22_0_0()
    {
    }

    public void Step_22_0_1()
    {
        UIManager.instance.BackUIMainGameView();
    }

    public void Step_22_1_0()
    {
        NewbieGuideView.Instance.mainGameView.OnClick_Task();
        ReqGuide reqGuide = new ReqGuide();
        reqGuide.SetContext(EmptyContext.GetDefault());
        reqGuide.UpdateStep(new Action<bool>(CallBack), 40, 0);
    }

    public void Step_22_1_1()
    {
    }
}
