/*
 * Provides GetChallengeItem, which other step classes also use, and uses it here to open the
 * "Gold" challenge after the PVP search. It then starts a friend-help battle on the first gold
 * battle entry and closes the guide view.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewbieStep23 : NewbieBigStep
{
    /// <summary>
    /// Scans the challenge grid in child order and returns the first ChallengeItem whose cd.module
    /// equals name exactly, case included; with no challenge view or no match it returns null.
    /// </summary>
    public static ChallengeItem GetChallengeItem(string name)
    {
        if (NewbieGuideView.Instance.challengeView != null)
        {
            List<Transform> childList = NewbieGuideView.Instance.challengeView.grid.GetChildList();

            foreach (Transform item in childList)
            {
                if (item.GetComponent<ChallengeItem>().cd.module == name)
                {
                    return item.GetComponent<ChallengeItem>();
                }
            }
        }
        return null;
    }

    public void Step_23_0_0()
    {
    }

    public void Step_23_1_0()
    {
        NewbieGuideView.Instance.mainGameView.ClickPVPSearch();
    }

    public void Step_23_1_1()
    {
        ChallengeItem challengeItem = NewbieStep23.GetChallengeItem("Gold");

        if (challengeItem != null)
        {
            challengeItem.EnterModule();
        }
    }

    public void Step_23_1_2()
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
