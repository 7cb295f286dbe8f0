/*
 * Scripts the doll-house part of the guide. The first steps enable one MainDollHouseView gesture
 * at a time through the static GuiderMove, GuiderScale and GuiderRotate flags, along with a
 * matching SetGetstrueByType index of 0, 1 or 2; later steps clear all three flags. Other steps
 * press edit, pick item categories, confirm and save in dollHouseView, query house data with
 * ReqGuide, and open the furniture card and furniture info screens through UIManager. No method
 * calls another, and each one reads its views from NewbieGuideView.Instance or
 * MainDollHouseView.Instance when it runs, so those must already be set at that point.
 */
using UnityEngine;

public class NewbieStep10 : NewbieBigStep
{
    public void Step_10_0_0()
    {
        NewbieGuideView.Instance.mainDollHouseView.Guider();
        NewbieGuideView.Instance.IsDisable = false;
        // Only the move flag is raised here; Step_10_2_0 and then Step_10_3_0 move on to scale and
        // rotate, each clearing the previous flag.
        MainDollHouseView.GuiderMove = true;
        NewbieGuideView.Instance.mainDollHouseView.SetGetstrueByType(0, true);
    }

    public void Step_10_2_0()
    {
        MainDollHouseView.GuiderMove = false;
        MainDollHouseView.GuiderScale = true;
        NewbieGuideView.Instance.mainDollHouseView.SetGetstrueByType(1, true);
    }

    public void Step_10_1_0()
    {
        NewbieGuideView.Instance.getSingleRoleView.ClickBack();
        NewbieGuideView.Instance.Close();
        UIManager.instance.TurnNextMoudle(new MainGameController(), null);
        // A timeScale of 1 is Unity's normal speed, so any pause or slowdown set earlier does not
        // carry into the Main level loaded next.
        Time.timeScale = 1f;
        ABHleper.LoadLevel("Main");
    }

    public void Step_10_3_0()
    {
        MainDollHouseView.GuiderScale = false;
        MainDollHouseView.GuiderRotate = true;
        NewbieGuideView.Instance.mainDollHouseView.SetGetstrueByType(2, true);
    }

    public void Step_10_4_0()
    {
        // With no main game view nothing runs, and the three gesture flags keep whatever values
        // earlier steps left them with.
        if (NewbieGuideView.Instance.mainGameView != null)
        {
            NewbieGuideView.Instance.Close();
            NewbieGuideView.Instance.mainGameView.OnClickDollHourse();
            MainDollHouseView.GuiderMove = false;
            MainDollHouseView.GuiderScale = false;
            MainDollHouseView.GuiderRotate = false;
        }
    }

    public void Step_10_5_0()
    {
    }

    public void Step_10_10_0()
    {
        NewbieGuideView.Instance.Close();
        MainDollHouseView.Instance.OnClicEiditButton();
    }

    public void Step_10_11_0()
    {
        NewbieGuideView.Instance.dollHouseView.InitSmallTypeByKey("sofa");
    }

    public void Step_10_12_0()
    {
        NewbieGuideView.Instance.dollHouseView.GuiderCallBackClickItem();
    }

    public void Step_10_12_1()
    {
        NewbieGuideView.Instance.dollHouseView.GuiderCallBackOnOk();
    }

    public void Step_10_12_2()
    {
        NewbieGuideView.Instance.dollHouseView.InitBigType();
    }

    public void Step_10_13_0()
    {
        NewbieGuideView.Instance.dollHouseView.InitSmallTypeByKey("doll");
    }

    public void Step_10_14_0()
    {
        NewbieGuideView.Instance.dollHouseView.GuiderCallBackClickItem();
        NewbieGuideView.Instance.dollHouseView.SetControlButtonState();
        NewbieGuideView.Instance.dollHouseView.GuiderBoxlider.SetActive(true);
        NewbieGuideView.Instance.IsDisable = false;
    }

    public void Step_10_15_0()
    {
    }

    public void Step_10_16_0()
    {
        NewbieGuideView.Instance.dollHouseView.GuiderCallBackOnOk();
    }

    public void Step_10_18_0()
    {
        NewbieGuideView.Instance.Close();
        NewbieGuideView.Instance.dollHouseView.SaveDollHouse();
    }

    public void Step_10_20_0()
    {
        MainDollHouseView.GuiderMove = false;
        MainDollHouseView.GuiderScale = false;
        MainDollHouseView.GuiderRotate = false;
        NewbieGuideView.Instance.mainDollHouseView.OnClickFriendButton();
    }

    public void Step_10_21_0()
    {
        ReqGuide req = new ReqGuide();
        req.SetContext(StrictContext.GetDefault());
        // The reply goes to MainDollHouseView.Instance.GetGMHouseDataCallback, so that instance
        // must exist when this step runs.
        req.QueryGmHouse(MainDollHouseView.Instance.GetGMHouseDataCallback);
    }

    public void Step_10_22_0()
    {
    }

    public void Step_10_23_0()
    {
        MainDollHouseView.Instance.GuiderOver();
    }

    public void Step_10_24_0()
    {
        CollFurnCardsController collFurnCardsController = new CollFurnCardsController();
        // The controller is marked as guided and given the house set of the current
        // MainDollHouseView before UIManager shows it.
        collFurnCardsController.isGuirder = true;
        collFurnCardsController.tHouseSet = MainDollHouseView.Instance.tHouseSet;
        UIManager.instance.NextMoudle(collFurnCardsController);
    }

    public void Step_10_25_0()
    {
    }

    public void Step_10_26_0()
    {
    }

    public void Step_10_27_0()
    {
        SingleFurnitureInfoController singleFurnitureInfoController = new SingleFurnitureInfoController();
        singleFurnitureInfoController.isShowUpgrade = false;
        // Item 9050 is shown with upgrading hidden, against the player's own house item list, in a
        // new window.
        singleFurnitureInfoController.itemBase = Global.GetItemBaseById(9050);
        singleFurnitureInfoController.dollhouseList = Global.UserInstance.playerExtra.houseItemList;
        UIManager.instance.NextMoudleForNewWin(singleFurnitureInfoController);
    }

    public void Step_10_28_0()
    {
        MainDollHouseView.Instance.GuiderComplete();
    }
}
