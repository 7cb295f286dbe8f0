/*
 * Runs the PVP search and enters the "Pk" challenge through NewbieStep23.GetChallengeItem. It then
 * closes the guide view and reports 40, 0 through ReqGuide.UpdateStep, with CallBack receiving the
 * bool result.
 */
using System;
using UnityEngine;

public class NewbieStep27 : NewbieBigStep
{
    public void Step_27_0_0()
    {
        NewbieGuideView.Instance.mainGameView.ClickPVPSearch();
    }

    public void Step_27_0_1()
    {
        ChallengeItem challengeItem = NewbieStep23.GetChallengeItem("Pk");
        if (challengeItem != null)
        {
            challengeItem.EnterModule();
        }
    }

    public void Step_27_0_2()
    {
    }

    public void Step_27_1_0()
    {
    }

    public void Step_27_1_1()
    {
    }

    public void Step_27_1_2()
    {
    }

    public void Step_27_2_0()
    {
    }

    public void Step_27_2_1()
    {
    }

    public void Step_27_2_2()
    {
        NewbieGuideView.Instance.Close();
        ReqGuide reqGuide = new ReqGuide();
        reqGuide.SetContext(EmptyContext.GetDefault());
        reqGuide.UpdateStep(new Action<bool>(CallBack), 40, 0);
    }

    public void Step_27_2_3()
    {
    }
}
