/*
 * Runs the newbie guide. Guide steps form a linked list of GuiderInfoLinked nodes taken from
 * XmlSysConfig. NewbieBigStep.invokeNext runs the current node by reflection: it calls the public
 * method Step_big_small_tiny on the runtime subclass (NewbieStep0 to NewbieStep9, one per big
 * step). It reports progress to the server when a small step ends, then moves UserInstance.Guider
 * and NewbieGuideView.current to the next node. Step methods mostly drive UI views held by
 * NewbieGuideView.Instance, as if the player had tapped the highlighted control.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Assets.Script.UI.Model;
using Assets.Script;
using System;
using System.Reflection;

public class NewbieBigStep
{

    /// <summary>
    /// Runs one guide action and advances. The order is: run the current node, report progress if
    /// this ends a small step, then move the guider forward. After that it fires AfterNext and
    /// finally sets NewbieGuideView.current to the next node. It needs NewbieGuideView.current to
    /// be non-null on entry.
    /// </summary>
    public void invokeNext()
    {
        GuiderInfoLinked next = NewbieGuideView.current.Next;

        bool isLast = false;
        // A small step ends when there is no next node, or when the next node's smallid differs
        // from the current one's. For example, going from 2_5_0 to 2_6_0 counts as the end, but
        // 7_1_0 to 7_1_1 does not.
        if (next != null && next.guiderInfo.smallid != NewbieGuideView.current.guiderInfo.smallid)
        {
            isLast = true;
        }
        else if (next == null)
        {
            isLast = true;
            Debug.LogError("最后一步");
        }
            
        //执行当前步骤

        inovke(NewbieGuideView.current.guiderInfo.bigid, NewbieGuideView.current.guiderInfo.smallid, NewbieGuideView.current.guiderInfo.tinyId);



        // The report uses the guider's stored BigStep and SmallStep, which have not yet been
        // advanced to the next node at this point. At step 9/0 the end of phase one is reported as
        // well.
        if (isLast)
        {
                ReqGuide rg = new ReqGuide();
            rg.SetContext(EmptyContext.GetDefault());
            rg.UpdateStep(CallBack,UserInstance.Guider.BigStep,UserInstance.Guider.SmallStep);
            Debug.LogError(UserInstance.Guider.BigStep+":"+UserInstance.Guider.SmallStep);
            if (UserInstance.Guider.IsStep(9, 0))
            {
                rg.PhaseOneEnd(CallBack);
            }

            //该域的最后一个，发送请求 

        }

        if (next != null)
        {
            // When Guider.Next returns true, the method returns here. AfterNext is then not called
            // and NewbieGuideView.current stays on the node just run.
            bool isAllOver = UserInstance.Guider.Next(next.guiderInfo);
            if (isAllOver)
            {
                return;
            }

        }
        else
        {
            // End of the chain: guide views are cleared, the guider is reset and the current guide
            // is dropped.
            NewbieGuideView.Instance.ClearAllInstance();

            UserInstance.Guider.Reset();

			//引导结束
			UserInstance.instance.guiderCurrent = null;
        }

        if (UserInstance.Guider.AfterNext != null)
        {
            UserInstance.Guider.AfterNext(UserInstance.Guider.SmallStep);
        }

        NewbieGuideView.current = next;

        // Reaching node 16/20 stops the guide: current is cleared even though the chain continues.
        if (NewbieGuideView.current != null && NewbieGuideView.current.guiderInfo.bigid == 16 && NewbieGuideView.current.guiderInfo.smallid == 20)
        {
            NewbieGuideView.current = null;
        }

    }

    /// <summary>
    /// Builds the method name from the three ids: big 3, small 5, tiny 0 gives "Step_3_5_0".
    /// GetType() returns the subclass, so its methods are found. A step method has to be public and
    /// parameterless, since no arguments are passed. If no such method exists, method is null and
    /// Invoke throws, so every node reached needs a matching method.
    /// </summary>
    public void inovke(int big, int small, int tiny)
    {
        MethodInfo method = GetType().GetMethod("Step_" + big + "_" + small + "_" + tiny);

        method.Invoke(this, null);

        Debug.LogError("执行：class:" + GetType().Name + "     method:" + method.Name);
    }

    /// <summary>
    /// Result handler for guide requests whose outcome is ignored.
    /// </summary>
    public void CallBack(bool b)
    {

    }
}

public class NewbieStep0 : NewbieBigStep
{
    /// <summary>
    /// Read by FirstBattleDone 20 seconds after the first battle's end request is sent; a false
    /// value then forces a re-login prompt.
    /// </summary>
    public static bool FirstNetBack = false;

    public void Step_0_0_0()
    {
       

    }
    public void Step_0_1_0()
    {

    }
    public void Step_0_2_0()
    {

    }
    public void Step_0_3_0()
    {

    }
    public void Step_0_4_0()
    {
        NewbieGuideView.Instance.Close();
    }
    public void Step_0_5_0()
    {
        // Resets the game time scale to 1 so the game runs at normal speed after the guide closes.
        Time.timeScale = 1;

        NewbieGuideView.Instance.Close();
    }

    public void Step_0_6_0()
    {
        Time.timeScale = 1;
        NewbieGuideView.Instance.Close();

    }

    public void Step_0_7_0()
    {
        Time.timeScale = 1;
        NewbieGuideView.Instance.Close();
    }

    public void Step_0_8_0()
    {
        Time.timeScale = 1;

        NewbieGuideView.Instance.Close(); 
    }
    public void Step_0_9_0()
    {
        Time.timeScale = 1;

        NewbieGuideView.Instance.Close();
    }

    /// <summary>
    /// Sends the end of the first battle, with BattleDialogueView.NewbieFrisetBattleOver as the
    /// callback. The timeout coroutine runs on the guide view only when that view exists and is
    /// enabled, because a coroutine needs a live host.
    /// </summary>
    public void Step_0_10_0()
    {
        ReqGuide rg = new ReqGuide();
        rg.SetContext(StrictContext.GetDefault());
        if (NewbieGuideView.Instance != null && NewbieGuideView.Instance.enabled)
        {
            NewbieGuideView.Instance.StartCoroutine(FirstBattleDone());
        }
        Debug.LogError("ddwwweee");
        rg.NewbieBattleOneEnd(BattleDialogueView.NewbieFrisetBattleOver);
    }

    /// <summary>
    /// Waits 20 seconds of scaled time, then treats a still-false FirstNetBack as a network
    /// failure.
    /// </summary>
    IEnumerator FirstBattleDone()
    {

        yield return new WaitForSeconds(20);

        if (!FirstNetBack)
        {
            GlobalManager.instance.messageServerController.TokenTimeOut("The network status is not good, please log in again");
        }

    }
    void FristBattleEnd(bool b)
    {
        Debug.LogError("b value:" + b);

        GetSingleRoleConroller controller = new GetSingleRoleConroller();
        controller.RoleId = 3010;
        controller.isEnable = false;
        
        UIManager.instance.NextMoudle(controller);
        
    }

   
}

/// <summary>
/// 链表的引导信息，数据引导的节点
/// </summary>
public class GuiderInfoLinked
{
    public GuiderInfo guiderInfo;
    /// <summary>
    /// 指向下一个的动作
    /// </summary>
    public GuiderInfoLinked Next;

    public int index;

    public GuiderInfoLinked() { }
    public GuiderInfoLinked(GuiderInfo curr, GuiderInfoLinked next, int index)
    {
        this.guiderInfo = curr;
        this.Next = next;
        this.index = index;
    }


    /// <summary>
    /// 根据大步骤获取当前的引导节点
    /// </summary>
    /// <param name="currBigStep"></param>
    /// <returns></returns>
    public static GuiderInfoLinked GetCurrGuiderInfo(int currBigStep)
    {
        var list = XmlSysConfig.GuiderLinkedListInfo;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].guiderInfo.bigid == currBigStep)
            {
                return list[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same as the overload above, but the node must also match smallStep; it returns null when no
    /// node has that pair.
    /// </summary>
    public static GuiderInfoLinked GetCurrGuiderInfo(int currBigStep, int smallStep)
    {
        var list = XmlSysConfig.GuiderLinkedListInfo;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].guiderInfo.bigid == currBigStep && list[i].guiderInfo.smallid == smallStep)
            {
                return list[i];
            }
        }

        return null;
    }
}

public class NewbieStep1 :NewbieBigStep
{
    private static Action ass;

    /// <summary>
    /// Leaves the single-role view, closes the guide overlay and restores normal time. It then
    /// switches to the main game with a loading screen, and once loading finishes the main view
    /// plays its greeting.
    /// </summary>
    public void Step_1_0_0()
    {
        NewbieGuideView.Instance.getSingleRoleView.ClickBack();
        NewbieGuideView.Instance.Close();

        Time.timeScale = 1;

        UIManager.instance.TurnNextMoudleWithLoading(new MainGameController(), null, 0.35f, 1.0f,
            () => { UIMainGameView.Instance.SayHello(); });

		UIManager.LoadLevel("Main");

    }

    public void Step_1_1_0()
    {

    }
    public void Step_1_2_0()
    {
        NewbieGuideView.Instance.mainGameView.OnClick_Magic();
    }

    //发送请求
    public void Step_1_3_0()
    {
        
		// First guided magic-shop purchase. The result goes to the lucky-draw view's BuyCallBack,
		// and the overlay closes right away without waiting for the reply.
		ReqGuide rg = new ReqGuide ();
		rg.SetContext (StrictContext.GetDefault ()); 
		rg.MagicShopBuy1(NewbieGuideView.Instance.tenLuckyDrawView.BuyCallBack);
		NewbieGuideView.Instance.Close();
    }

    public void Step_1_4_0()
    {
        NewbieGuideView.Instance.getSingleRoleView.ClickBack();
    }
    //点击每日抽奖界面返回箭头
    public void Step_1_5_0()
    {
        NewbieGuideView.Instance.tenLuckyDrawView.OnClick_Leave();
    }

}

/// <summary>
/// 抽卡
/// </summary>
public class NewbieStep2 :NewbieBigStep
{
    public void Step_2_0_0()
    {

		ReqGuide rg = new ReqGuide ();
		rg.SetContext (StrictContext.GetDefault ()); 
		// Second guided magic-shop purchase, with the same callback and close as in Step_1_3_0.
		rg.MagicShopBuy2(NewbieGuideView.Instance.tenLuckyDrawView.BuyCallBack);
		NewbieGuideView.Instance.Close();
    }

    public void Step_2_0_1()
    {
        NewbieGuideView.Instance.getSingleRoleView.ClickBack();
    }

    //每日抽奖界面返回箭头
	public void Step_2_1_0()
	{
		NewbieGuideView.Instance.tenLuckyDrawView.OnClick_Leave();
	}
    public void Step_2_2_0()
    {
        NewbieGuideView.Instance.tenLuckyDrawView.ClickBack();
    }

    //开始战斗按钮
    public void Step_2_3_0()
    {
        NewbieGuideView.Instance.mainGameView.OnClick_PreFight();
    }

    public void Step_2_4_0()
    {
        
    }
    public void Step_2_5_0()
    {

    }
    public void Step_2_6_0()
    {
        // The pre-fight view may not exist yet, so saving is skipped when it is null.
        if (NewbieGuideView.Instance.preFightView != null)
            NewbieGuideView.Instance.preFightView.OnClickSaveButton();

    }

    public void Step_2_7_0()
    {
        NewbieGuideView.Instance.preFightView.GuiderCallbackToHome();
    }

}

/// <summary>
/// 副本
/// </summary>
public class NewbieStep3 : NewbieBigStep
{

    public void Step_3_0_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_3_3_0()
    {
        NewbieGuideView.Instance.transView.GuiderCallBack();
    }

    public void Step_3_4_0()
    {
        NewbieGuideView.Instance.chapterView.GuiderCallBack();
    }
    public void Step_3_4_1()
    {

    }

    public void Step_3_5_0()
    {
        // The gate view is given 1 here; steps 5_4_0 and 7_3_0 pass 2 and 3 at later stages of the
        // guide.
        NewbieGuideView.Instance.gateView.GuiderCallBack(1);
    }

    //开始战斗
    public void Step_3_6_0()
    {
        // Starts the battle before closing the overlay.
        NewbieGuideView.Instance.gateView.MakeWar();
        NewbieGuideView.Instance.Close();
    }

    public void Step_3_7_0()
    {

    }
    public void Step_3_8_0()
    {

        NewbieGuideView.Instance.Close();
    }
}

/// <summary>
/// 升级
/// </summary>
public class NewbieStep4 : NewbieBigStep
{
    public void Step_4_0_0()
    {
        // Closes the team level-up popup only if it is open.
        if (GlobalManager.instance.teamLevelUpController.goView != null)
        {
            GlobalManager.instance.teamLevelUpController.goView.Close();
        }
    }

    public void Step_4_1_0()
    {
        NewbieGuideView.Instance.battleVictoryView.OnClickDataButton();
    }

    //点击英雄页面
    public void Step_4_2_0()
    {
        NewbieGuideView.Instance.gateView.OnClickRoleButton();
    }

    public void Step_4_10_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_4_14_0()
    {
        // Opens the first role in the role grid. GetChild(0) throws if the grid has no children,
        // so the grid must already be filled.
        var trans = NewbieGuideView.Instance.roleView.grid.transform.GetChild(0);
        RoleItem ri = trans.gameObject.GetComponent<RoleItem>();
        ri.OnTouchRole(RoleController.GotoType.NON);
    }

    public void Step_4_15_0()
    {
        if (NewbieGuideView.Instance.roleShowView != null)
        {
            NewbieGuideView.Instance.roleShowView.ToucEquipment();
        }
    }

}

public class NewbieStep5 : NewbieBigStep
{
    public void Step_5_0_0()
    {
        if (NewbieGuideView.Instance.roleShowView != null)
            NewbieGuideView.Instance.roleShowView.UpgradeEquopment(3);
    }
    public void Step_5_1_0()
    {

    }
    public void Step_5_2_0()
    {
        if (NewbieGuideView.Instance.roleShowView != null)
        {
            NewbieGuideView.Instance.roleShowView.ClickBack();

        }
    }
    public void Step_5_2_1()
    {
        if (NewbieGuideView.Instance.roleView != null)
            NewbieGuideView.Instance.roleView.ClickBack();
    }

    public void Step_5_3_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_5_4_0()
    {
        // Rebinds gateView to the live gate selection instance before use, because the stored
        // reference may point to a view that is gone.
        NewbieGuideView.Instance.gateView = GateSlectView.Instacne;
        NewbieGuideView.Instance.gateView.GuiderCallBack(2);
    }
    public void Step_5_4_1()
    {
        NewbieGuideView.Instance.Close();
    }

    public void Step_5_5_0()
    {
        // Closes the overlay before starting the battle, the reverse of the order in Step_3_6_0.
        NewbieGuideView.Instance.Close();
        NewbieGuideView.Instance.gateView.MakeWar();
    }
    public void Step_5_6_0()
    {
        NewbieGuideView.Instance.Close();
    }
    public void Step_5_7_0()
    {
        if (GlobalManager.instance.teamLevelUpController.goView != null)
        {
            GlobalManager.instance.teamLevelUpController.goView.Close();
        }
    }
}

public class NewbieStep6 : NewbieBigStep
{
    public void Step_6_0_0()
    {
        NewbieGuideView.Instance.battleVictoryView.OnClickDataButton();
    }

    //点击英雄页面
    public void Step_6_1_0()
    {
        NewbieGuideView.Instance.gateView.OnClickRoleButton();
    }


    public void Step_6_3_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_6_4_0()
    {
        // Same as Step_4_14_0: it taps the first role in the grid, which must already exist.
        var trans = NewbieGuideView.Instance.roleView.grid.transform.GetChild(0);
        RoleItem ri = trans.gameObject.GetComponent<RoleItem>();
        ri.OnTouchRole(RoleController.GotoType.NON);
    }


    public void Step_6_5_0()
    {
        if (NewbieGuideView.Instance.roleShowView != null)
            NewbieGuideView.Instance.roleShowView.ToucSkillTab();
    }
}

/// <summary>
/// 技能升级
/// </summary>
public class NewbieStep7 : NewbieBigStep
{
    public void Step_7_0_0()
    {
        // Passes 2 to UpgradeSkill only when the role detail view is open.
        if (NewbieGuideView.Instance.roleShowView != null)
            NewbieGuideView.Instance.roleShowView.UpgradeSkill(2);
    }

    public void Step_7_1_0()
    {
    }

    public void Step_7_1_1()
    {
        if (NewbieGuideView.Instance.roleShowView != null)
        {
            NewbieGuideView.Instance.roleShowView.ClickBack();
        }
    }

    public void Step_7_1_2()
    {
        if (NewbieGuideView.Instance.roleView != null)
            NewbieGuideView.Instance.roleView.ClickBack();
    }

    public void Step_7_2_0()
    {
        NewbieGuideView.Instance.mainGameView.OnTranscriptClick();
    }

    public void Step_7_3_0()
    {
        NewbieGuideView.Instance.gateView = GateSlectView.Instacne;
        NewbieGuideView.Instance.gateView.GuiderCallBack(3);
    }

    public void Step_7_4_0()
    {
        NewbieGuideView.Instance.gateView.MakeWar();
    }

    public void Step_7_5_0()
    {
    }
    public void Step_7_6_0()
    {
        if (GlobalManager.instance.helpBattleConroller.goView != null)
        {
            // When the helper-battle list is open, its first entry starts the fight. The overlay
            // closes either way.
            var obj = GlobalManager.instance.helpBattleConroller.goView.grid.GetChild(0);
            var hbi = obj.GetComponent<HelpBattleItem>();
            hbi.ClickFight();
        }
        NewbieGuideView.Instance.Close();
    }

    public void Step_7_4_1()
    {
        NewbieGuideView.Instance.Close();
    }
}

/// <summary>
/// 更换时装
/// </summary>
public class NewbieStep8 : NewbieBigStep
{
    public void Step_8_0_1()
    {
    }

    public void Step_8_0_2()
    {
        NewbieGuideView.Instance.battleVictoryView.OnClickDataButton();
    }

    public void Step_8_0_3()
    {
    }

    public void Step_8_1_0()
    {
    }

    //点击英雄页面
    public void Step_8_2_0()
    {
        NewbieGuideView.Instance.gateView.OnClickRoleButton();
    }

    public void Step_8_3_0()
    {
        // Uses the second role in the grid (index 1), so at least two roles must already be
        // listed.
        var trans = NewbieGuideView.Instance.roleView.grid.transform.GetChild(1);
        RoleItem ri = trans.gameObject.GetComponent<RoleItem>();
        ri.OnTouchRole(RoleController.GotoType.NON);
    }

    public void Step_8_4_0()
    {
        NewbieGuideView.Instance.roleShowView.TouchFashion();
    }

    public void Step_8_5_0()
    {
        NewbieGuideView.Instance.roleShowView.BuyFashion();
    }

    public void Step_8_6_0()
    {
        // Destroys the face-change view's GameObject if one exists.
        if (FaceChangeView.instance != null)
            UnityEngine.Object.Destroy(FaceChangeView.instance.gameObject);
        
    }

    public void Step_8_7_0()
    {
        NewbieGuideView.Instance.roleShowView.DressFashion();
    }
}

public class NewbieStep9 : NewbieBigStep
{
    public void Step_9_0_1()
    {
        NewbieGuideView.Instance.gateView.ClickHome();
    }

    public void Step_9_1_0()
    {


    }

    public void Step_9_2_0()
    {
        NewbieGuideView.Instance.mainGameView.OnClick_Task();

        // The SDK controller is notified only when its instance exists.
        if(LJSDKController.ins!=null)
            LJSDKController.ins.AdOverGuider();

    }

    public void Step_9_3_0()
    {
        NewbieGuideView.Instance.gateView.MakeWar();
        NewbieGuideView.Instance.Close();
    }

    public void Step_9_4_0()
    {
    }

    public void Step_9_5_0()
    {
        NewbieGuideView.Instance.Close();
        ScenceInit.instance.l.BeginBattle();
    }
    public void Step_9_6_0()
    {
        NewbieGuideView.Instance.battleVictoryView.OnClickDataButton();
    }
}
