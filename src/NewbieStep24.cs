/*
 * Repeats the gold flow of NewbieStep23 for the "Exp" challenge. It runs the PVP search, enters
 * the challenge found by NewbieStep23.GetChallengeItem, then starts a friend-help battle on the
 * first entry of goldBattleView's grid, closing the guide view even when that view is missing.
 */
using UnityEngine;

public class NewbieStep24 : NewbieBigStep
{
    public void Step_24_0_0()
    {
    }

    public void Step_24_1_0()
    {
        NewbieGuideView.Instance.mainGameView.ClickPVPSearch();
    }

    public void Step_24_1_1()
    {
        ChallengeItem challengeItem = NewbieStep23.GetChallengeItem("Exp");

        if (challengeItem != null)
        {
            challengeItem.EnterModule();
        }
    }

    public void Step_24_1_2()
    {
        if (NewbieGuideView.Instance.goldBattleView != null)
        {
            GoldBattleItem goldBattleItem = NewbieGuideView.Instance.goldBattleView.gateGrid.GetChild(0).GetComponent<GoldBattleItem>();
            if (goldBattleItem != null)
            {
                goldBattleItem.FriendHelpBattle(0L);
            }
        }
        NewbieGuideView.Instance.Close();
    }
}
