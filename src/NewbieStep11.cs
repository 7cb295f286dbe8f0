/*
 * Repeats the doll-house entry: when a main game view exists, it closes the guide view, opens the
 * doll house from that view and clears all three gesture flags; otherwise nothing happens.
 */
using UnityEngine;

public class NewbieStep11 : NewbieBigStep
{
    public void Step_11_0_0()
    {
        if (NewbieGuideView.Instance.mainGameView != null)
        {
            NewbieGuideView.Instance.Close();
            NewbieGuideView.Instance.mainGameView.OnClickDollHourse();
            MainDollHouseView.GuiderMove = false;
            MainDollHouseView.GuiderScale = false;
            MainDollHouseView.GuiderRotate = false;
        }
    }

    public void Step_11_1_0()
    {
    }
}
