/*
 * Shows one row of a goods-source list and sets up its two buttons so that they send the player to
 * the module where the goods can be got. Init stores the module name, the parent
 * GoodsDetailsGotView and the goods id, then MakeShow picks a Show method by module name; that
 * method sets the button labels and assigns action1/action2. OnClick1/OnClick2 later run those
 * actions. The parent's isRequesting flag works as a click lock shared by the rows: OnClick sets
 * it and a coroutine clears it after 1.5s, and sweep callbacks also clear it and refresh the
 * parent. For PVE rows, gateId and isElite must be set before Init, because ShowPVE reads them
 * during Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoodsDetailsItemView : EasySmallView
{
    public UILabel title;//材料名字

    public UILabel subTitle;//详情说明

    public PropItem spIcon;//图标

    public UIButton btn1;//按钮1

    public UIButton btn2;//按钮2

    public System.Action action1;//按钮操作

    public System.Action action2;//按钮操作

    public int gateId;//PVE关卡id

    public bool isElite;//PVE是否是精英副本

    public string moduleName;

    public GoodsDetailsGotView superView;

    public int goodsId;

    private int robCount = 0;
    /// <summary>
    /// 进入
    /// </summary>
    /// <param name="tipText"></param>
    public void Init(string moduleName, string tipText, string tipExtra,int goodsID, GoodsDetailsGotView superView)
    {
        title.text = tipText;

        subTitle.text = tipExtra;
        // For PVP and ROB rows the subtitle text is replaced by the number of snatches left today.
        if (moduleName == "PVP"|| moduleName== "ROB")
        {
            subTitle.color = Color.white;
            VipConst vc = XmlSysConfig.VipConst.Find(a=>a.vipLevel == UserInstance.UserData.vipLevel);
            // The daily limit is a base of 10 plus purchased snatches plus the VIP row's revenge
            // bonus. Example: robBuyCount 2 and pvpRevenge 3 give 15; with robCount 16 used, the
            // result is -1, which is clamped to 0 on the next line.
            var count = UserInstance.instance.DailyInfo.robBuyCount + vc.pvpRevenge + 10;
            this.robCount = count - UserInstance.instance.DailyInfo.robCount;
            this.robCount = this.robCount <= 0 ? 0 : this.robCount;
            // The brackets are NGUI color markup: the count is drawn in the given color and "[-]"
            // restores the previous color.
            subTitle.text = "Snach Limit:[ff3000]" + robCount + "[-]";
            subTitle.MakePixelPerfect();
        }

        this.moduleName = moduleName;
        this.superView = superView;
        goodsId = goodsID;
        // MakeShow must come after moduleName and goodsId are stored, because it dispatches on
        // moduleName and the button actions capture goodsId.
        MakeShow();
    }

    public void MakeShow()
    {
        // spIcon may be left unassigned in the prefab, so the module texture is only set when it
        // exists.
        if (spIcon != null)
        {
            spIcon.InitTexture(this.moduleName);
        }
        // A name that matches no branch assigns no actions, and the buttons keep their prefab
        // labels. "ROB" reuses the PVP layout.
        if (this.moduleName == "PVE")
        {
            ShowPVE();
        }
        else if (this.moduleName == "PVP")
        {
            ShowPVP();
        }
        else if (this.moduleName == "STARPVE")
        {
            ShowStarPVE();
        }
        else if (this.moduleName == "SHOP")
        {
            ShowShop();
        }
        else if (this.moduleName == "COMBINE")
        {
            ShowCombine();
        }
        else if (this.moduleName == "QUEST")
        {
            ShowQuest();
        }
        else if (this.moduleName == "SHOP")
        {
            ShowShop();
        }
        else if (this.moduleName == "ARENA")
        {
            ShowArena();
        }
        else if (this.moduleName == "ARMY")
        {
            ShowArmy();
        }
        else if (this.moduleName == "RANK")
        {
            ShowRank();
        }
        else if (this.moduleName == "DOLLHOUSE")
        {
            ShowDollHouse();
        }
        else if (this.moduleName == "ROB")
        {
            ShowPVP();
        }
        else if (this.moduleName == "FRIENDS")
        {
            ShowFriends();
        }
        else if (this.moduleName == "MAGICSHOP")
        {
            ShowMagicShop();
        }
        else if (this.moduleName == "EXPERIENCE")
        {
            ExperiencePVE();
        }
    }

    /// <summary>
    /// Looks up the child named "Title" on each call; the button prefab must contain it.
    /// </summary>
    private UILabel spText1()
    {
        return btn1.transform.FindChild("Title").GetComponent<UILabel>();
    }
    private UILabel spText2()
    {
        return btn2.transform.FindChild("Title").GetComponent<UILabel>();
    }
    private void ShowArena()
    {
        this.GotoMoudle(new ArenaController());
    }
    private void ShowShop()
    {
        this.GotoMoudle(new ShopMallController());
    }

    private void ShowArmy()
    {
        this.GotoMoudle(new ArmyInformationController());
    }
    private void ShowRank()
    {
        this.GotoMoudle(new RankListController(0));
    }
    private void ShowDollHouse()
    {
        this.GotoMoudle(new DollHouseController());
    }
    private void ShowFriends()
    {
        this.GotoMoudle(new FriendsController());
    }
    private void ShowRob()
    {
        new GotoHelper(this).OnClickCompound();
    }
    private void ShowQuest()
    {
        this.GotoMoudle(new TaskAchievementController());
    }

    private void ShowPVE()
    {
        // Every NPC placed on this gate is collected, and the last one in config order is shown as
        // the boss head icon.
        List<NpcRole> npcList = XmlSysConfig.NcpRoleList.FindAll(a => a.gateId == gateId);//查找boss故方法，显示boss头像

        if (npcList != null && npcList.Count > 0)
        {
            NpcRole nr = npcList[npcList.Count - 1];
            spIcon.InitTextureWithPrefix("BigHeadIco", nr.modelId + "");
        }
        // Energy threshold compared with the player's energy: 12 for elite gates, 6 for normal
        // ones.
        int minEnergy = this.isElite ? 12 : 6;//看是否是精英关

        // A gate cleared with three stars offers sweeping; any other gate gets a single "Go"
        // button.
        if (ChapterHelper.FindGateStar(gateId, isElite) >= 3)
        {
            ChapterHelper.ChangeButtonSprite(btn1, "button_3");

            UILabel Text1 = spText1();

            int maxTime = ChapterHelper.FindMaxWipeTime(gateId, isElite);//可以扫荡的次数

            // With sweeps left, button 1 sweeps them all. With none left, it either restores
            // energy or resets the gate's tries.
            if (maxTime > 0)
            {
                InitEliteItem(Text1, maxTime, minEnergy);
            }
            else
            {
                if (UserInstance.instance.USER_DATA.energy < minEnergy)
                {
                    Text1.text = "Restore Sp";
                    action1 = () =>
                    {
                        // ShowPVE is the purchase callback, so the row rebuilds its buttons once
                        // the energy is bought.
                        GlobalManager.instance.buyGoldEnergyController.BuyEnergy(this.ShowPVE);
                    };
                    // Returns before button 2 is configured, so btn2 keeps whatever label and
                    // action2 it already had.
                    return;
                }
                else
                {
                    Text1.text = "Reset";
                    action1 = () =>
                    {
                        // The reset goes through ResetEliteTime, whose server reply rebuilds
                        // button 1 in ResetGateCallBack.
                        ChapterHelper.ResetEliteTimesOrUpgradeVip(this.gateId, () =>
                        {
                            ResetEliteTime(gateId);
                        });
                    };
                }
            }
            UILabel Text2 = spText2();
            Text2.text = "Swipe";

            action2 = () =>
            {
                // A single sweep; when it finishes, RefreshParent releases the lock and redraws
                // the list.
                GlobalManager.instance.sweepController.Req(this.RefreshParent, gateId, isElite, 1);
            };
        }
        else
        {
            btn2.gameObject.SetActive(false);
            ChapterHelper.ChangeButtonSprite(btn1, "button_3");
            UILabel Text1 = spText1();
            Text1.text = "Go";
            action1 = () =>
            {
                // The window closes only when GotoFB reports that the gate was entered.
                bool isSuccess = ChapterHelper.GotoFB(gateId, isElite);
                if (isSuccess)
                {
                    superView.CloseWindow();
                }
            };
        }
    }

    /// <summary>
    /// 初始化精英副本按钮
    /// </summary>
    /// <param name="Text1">按钮</param>
    /// <param name="maxTime">最大扫荡次数</param>
    /// <param name="minEnergy">能量值</param>
    private void InitEliteItem(UILabel Text1, int maxTime, int minEnergy)
    {
        // Shared by ShowPVE and ResetGateCallBack. Example: maxTime 3 with enough energy shows
        // "Swipe x3", and the click requests 3 sweeps.
        if (UserInstance.instance.USER_DATA.energy < minEnergy)
        {
            Text1.text = "Restore";
            action1 = () =>
            {
                GlobalManager.instance.buyGoldEnergyController.BuyEnergy(this.ShowPVE);
            };
        }
        else
        {
            Text1.text = "Swipe x" + maxTime;
            action1 = () =>
            {
                GlobalManager.instance.sweepController.Req(this.RefreshParent, gateId, isElite, maxTime);
            };
        }
    }

    /// <summary>
    /// Sweep completion callback: clears the shared lock before the parent rebuilds its rows.
    /// </summary>
    private void RefreshParent()
    {
        this.superView.isRequesting = false;
        this.superView.Refresh();
    }

    /// <summary>
    /// A null controller tells GotoMoudle to use the CompoundView snatch screen.
    /// </summary>
    private void ShowPVP()
    {
        GotoMoudle(null); 
    }

    void ShowStarPVE()
    {
        this.GotoMoudle(new StarpveController()); 
    }


    void ShowCombine()
    {
        this.GotoMoudle(new CompoundController()); 
    }


    private void ShowMagicShop()
    {
        this.GotoMoudle(new TenLuckyDrawController()); 

    }

    private void ExperiencePVE()
    {
        // Looks up the challenge definition keyed "Exp" and hands it to the battle controller
        // before navigating.
        List<ChallengeDefine> challengeList = XmlSysConfig.ChallengeDefineList;
        ChallengeDefine challengePerSecond = challengeList.Find(a => a.module == "Exp");
        GoldBattleController gold = new GoldBattleController();
        gold.challengeDefine = challengePerSecond;
        this.GotoMoudle(gold); 
    }


    /// <summary>
    /// Common single-button layout: button 2 and the "TitleTimes" child are hidden and button 1
    /// reads "Go". action1 captures bc, and the navigation happens only on click.
    /// </summary>
    private void GotoMoudle(BaseController bc)
    {
        btn2.gameObject.SetActive(false);
        ChapterHelper.ChangeButtonSprite(btn1, "button_3");
        UILabel Text1 = spText1();
        Text1.text = "Go";
        btn1.transform.FindChild("TitleTimes").gameObject.SetActive(false);
        action1 = () =>
        {
            // With no controller, the window closes, and if a CompoundView is open it switches to
            // its rob-player screen for this goods id.
            if (bc == null)
            {
                superView.CloseWindow();
                if(CompoundView.Instance != null)
                {
                    CompoundView.Instance.GoToRobplayerUI(this.goodsId);
                    superView.CloseWindow();
                }
            }
            else
            {
                // A compound target is replaced by a fresh controller preset to this goods'
                // combine type and item id. It is routed through GotoHelper, which applies the
                // compound open-level check.
                if (bc is CompoundController)
                {
                    var temp = new CompoundController();
                    temp.type = Global.GetCombineTypeById(this.goodsId);
                    temp.isDefalut = false;
                    temp.itemId = this.goodsId;
                    bc = temp;
                    new GotoHelper(this).OnClickCompound(temp);
                }
                else
                {
                    UIManager.instance.NextMoudle(bc);
                }
                // The window closes even if GotoHelper refused the compound module for level.
                superView.CloseWindow();
            }

        };
    }

    public void OnClick1()
    {
        OnClick(action1);
    }
    public void OnClick2()
    {
        OnClick(action2);
    }

    /// <summary>
    /// The lock result is the default, but for PVP, EXPERIENCE and STARPVE the level check's result
    /// replaces it entirely.
    /// </summary>
    private void OnClick(System.Action action)
    {
        bool isCanGo = true;
     

        if (!superView.isRequesting)
        {
          
            isCanGo = true;
        }
        else
        {
            isCanGo = false;
        }

        switch (moduleName)
        {
            case "PVP":
                {
                    isCanGo = CheckCanEnter("Pk");
                    break;
                }
            case "EXPERIENCE":
                {
                    isCanGo = CheckCanEnter("Exp");
                    break;
                }
            case "STARPVE":
                {
                    isCanGo = CheckCanEnter("Starpve");
                    break;
                }
        }
        if (isCanGo)
        {
            // The lock is taken before the action runs, even when the action is null, and it is
            // released 1.5s later or earlier by RefreshParent.
            superView.isRequesting = true;
            StartCoroutine(SetRequestingValue());
            if (action != null)
            {
                action.Invoke();
            }
        }
    }

    /// <summary>
    /// Releases the shared lock 1.5 seconds after a click, so a stalled request cannot block the
    /// row forever.
    /// </summary>
    public System.Collections.IEnumerator SetRequestingValue()
    {
        yield return new WaitForSeconds(1.5f);
        superView.isRequesting = false;
        yield return null;
    }

    /// <summary>
    /// The parameter shadows the moduleName field and holds a challenge key ("Pk", "Exp",
    /// "Starpve"). A player below enterLimit gets a toast and false.
    /// </summary>
    private bool CheckCanEnter(string moduleName)
    {
        List<ChallengeDefine> challengeList = XmlSysConfig.ChallengeDefineList;
        ChallengeDefine challenge = challengeList.Find(a => a.module == moduleName);
        if(UserInstance.UserData.level < challenge.enterLimit)
        {
            GlobalManager.instance.msgToastController.Show("Opened at level " + challenge.enterLimit);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Asks the server to reset this gate's tries; the reply arrives in ResetGateCallBack.
    /// </summary>
    public void ResetEliteTime(int gateId)
    {
        Log.b("gateId:" + gateId);
        new ReqCareer().ResetGate(this.ResetGateCallBack, gateId);
    }

    void ResetGateCallBack(List<GateTry> list)
    {
        // An empty reply changes nothing. Otherwise the cached daily tries are replaced first, and
        // then the sweep count is recomputed and button 1 is rebuilt with the same elite/normal
        // energy threshold.
        if (list.Count > 0)
        {
            UserInstance.instance.playerExtra.dailyInfo.careerTry = list;

            UILabel Text1 = spText1();

            int maxTime = ChapterHelper.FindMaxWipeTime(gateId, isElite);

            InitEliteItem(Text1, maxTime, this.isElite ? 12 : 6);
        }
    }
}
