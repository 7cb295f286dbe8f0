/*
 * Guides compounding. It opens the faery panel, picks an item and its debris, goes to robbing and
 * starts a rob while storing a per-player flag. It then returns to the compound screen, compounds,
 * and goes back to the main game.
 */
using System;

public class NewbieStep28 : NewbieBigStep
{
    public void Step_28_0_0()
    {
    }

    public void Step_28_1_0()
    {
        NewbieGuideView.Instance.compound.OnClickFaeryButton();
    }

    public void Step_28_2_0()
    {
        NewbieGuideView.Instance.compound.GuiderOnclickTiePi();
    }

    public void Step_28_3_0()
    {
        NewbieGuideView.Instance.compound.GuiderClickDebirs();
    }

    public void Step_28_4_0()
    {
        GoodsDetailsGotController.Instance.GuiderGoToRob();
    }

    public void Step_28_5_0()
    {
        NewbieGuideView.Instance.Close();
        RobPlayerView.Instance.GuiderStartRob();
        // The key is built from the player id, so each player on the device has its own saved
        // entry.
        UnityEngine.PlayerPrefs.SetString(UserInstance.UserData.playerId + "compound", "compound");
    }

    public void Step_28_6_0()
    {
        NewbieGuideView.Instance.Close();
        UIManager.instance.TurnNextMoudleLater(new CompoundController(), null);
        ABHleper.LoadLevel("Main");
    }

    public void Step_28_10_0()
    {
        NewbieGuideView.Instance.Close();
        CompoundView.Instance.GuiderCompound();
    }

    public void Step_28_11_0()
    {
        NewbieGuideView.Instance.getSingleRoleView.ClickBack();
        MainGameController mainGameController = new MainGameController();
        // The action is only stored here; when MainGameController invokes it, the guide is
        // re-initialised at big step 28, small step 12.
        mainGameController.action = new Action(() =>
        {
            PlayerGuide playerGuider2 = new PlayerGuide();
            playerGuider2.bigStep = 28;
            playerGuider2.smallStep = 12;
            UserInstance.Guider.Init(playerGuider2);
        });
        UIManager.instance.TurnNextMoudle(mainGameController, null);
        ABHleper.LoadLevel("Main");
    }

    public void Step_28_12_0()
    {
    }
}
