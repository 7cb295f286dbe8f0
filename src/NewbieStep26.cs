/*
 * Guides the arena. It enters the "Pk" challenge, fights the first rank tip, stores a per-player
 * PVP flag and opens and closes the award panel; it then enters again to buy the second exchange
 * item and close the exchange panel. Most steps first check that arenaView or the relevant
 * controller view exists, and do nothing without it.
 */
using UnityEngine;

public class NewbieStep26 : NewbieBigStep
{
    public void Step_26_0_0()
    {
    }

    public void Step_26_1_0()
    {
        ChallengeItem challengeItem = NewbieStep23.GetChallengeItem("Pk");
        if (challengeItem != null)
        {
            challengeItem.EnterModule();
        }
    }

    public void Step_26_2_0()
    {
        if (NewbieGuideView.Instance.arenaView != null)
        {
            NewbieGuideView.Instance.arenaView.rankTips[0].GuiderPVPFight();
        }
        // PlayerPrefs keeps the value across sessions under a key built from the player id, so
        // each player on the device gets its own entry; the value is written even when no arena
        // view was found.
        PlayerPrefs.SetString(UserInstance.UserData.playerId + "PVP", "PVP");
        NewbieGuideView.Instance.Close();
    }

    public void Step_26_10_0()
    {
        if (NewbieGuideView.Instance.battleVictoryView != null)
        {
            NewbieGuideView.Instance.battleVictoryView.OnClickDataButton();
        }
    }

    public void Step_26_11_0()
    {
        if (NewbieGuideView.Instance.arenaView != null)
        {
            NewbieGuideView.Instance.arenaView.OpenAward();
        }
    }

    public void Step_26_12_0()
    {
    }

    public void Step_26_13_0()
    {
        if (NewbieGuideView.Instance.arenaView != null)
        {
            NewbieGuideView.Instance.arenaView.CloseAward();
        }

        // A score below 200, such as 150, passes 26, 32, 0 to ForceNext, the numbers of the step
        // that only closes the guide view; at 200 or more no call is made.
        if (UserInstance.UserData.arenaScore < 200)
        {
            UserInstance.Guider.ForceNext(26, 32, 0);
        }
    }

    public void Step_26_20_0()
    {
        ChallengeItem challengeItem = NewbieStep23.GetChallengeItem("Pk");
        if (challengeItem != null)
        {
            challengeItem.EnterModule();
        }
    }

    public void Step_26_20_1()
    {
    }

    public void Step_26_21_0()
    {
        if (NewbieGuideView.Instance.arenaView != null)
        {
            NewbieGuideView.Instance.arenaView.OnClickExchange();
        }
    }

    public void Step_26_22_0()
    {
        if (NewbieGuideView.Instance.arenaView != null)
        {
            // Index 1 picks the second goods entry, and OnClickBuy receives that entry's own
            // GameObject.
            ArenaGoodsItem arenaGoodsItem = NewbieGuideView.Instance.arenaView.goodsGrid.GetChild(1).GetComponent<ArenaGoodsItem>();
            arenaGoodsItem.OnClickBuy(arenaGoodsItem.gameObject);
        }
    }

    public void Step_26_23_0()
    {
        if (GlobalManager.instance.goodsAttributeController.goView != null)
        {
            GlobalManager.instance.goodsAttributeController.goView.OnClickBuy();
        }
        NewbieGuideView.Instance.Close();
    }

    public void Step_26_30_0()
    {
        if (GlobalManager.instance.messageItemController.view != null)
        {
            GlobalManager.instance.messageItemController.view.ClickNot();
        }

        if (NewbieGuideView.Instance.getSingleRoleView != null)
        {
            NewbieGuideView.Instance.getSingleRoleView.ClickBack();
        }
    }

    public void Step_26_31_0()
    {
        if (NewbieGuideView.Instance.arenaView != null)
        {
            NewbieGuideView.Instance.arenaView.CloseExchangePanel();
        }

        // Both the guide's arena view and the static guiderArenaView are checked, so the exchange
        // panel is closed on either or both.
        if (ArenaView.guiderArenaView != null)
        {
            ArenaView.guiderArenaView.CloseExchangePanel();
        }
    }

    public void Step_26_32_0()
    {
        NewbieGuideView.Instance.Close();
    }
}
