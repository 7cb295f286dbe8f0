/*
 * Presses the lucky button on the pre-fight view in its middle step.
 */
using UnityEngine;
public class NewbieStep34 : NewbieBigStep
{

    public void Step_34_0_0()
    {
    }

    public void Step_34_1_0()
    {
        NewbieGuideView.Instance.preFightView.OnClickLuckyButton();
    }

    public void Step_34_2_0()
    {
    }

}
