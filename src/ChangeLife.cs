/*
 * Shows a role's rebirth (tier) tab. Init finds the owned PlayerRole for the chosen config.
 * Rebirth then builds stats for the current tier and, below the last tier, the next one, and
 * RebirthDataBack fills either the compare panel or the max panel. SetMaterial reads the "JINJIE-"
 * mall row for the current tier and counts two pack items against it; OnTouchChangeLife checks
 * those counts before confirming and sending the request. The server callback logs consumption,
 * plays the success panel and redraws the tab, while pack pushes re-run SetMaterial from Init
 * until OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ChangeLife : RoleTab, IRoleTab
{
    #region 升阶属性
    public List<UIProgressBar> PlayerAttributeList;
    private int propNumTemp = 0;                    //升阶需要的材料消耗数量
    #endregion
    #region 角色属性面板
    /////面板0
    //***角色当前阶级         
    public UILabel lbCurLevel;
    //***角色下一阶级
    public UILabel lbNextLevel;
    //***角色满阶级
    public UILabel lbMaxLevel;
    //***当前阶级角色头像
    public HeadIconItem curHeadIcon;
    //***下一阶级角色头像
    public HeadIconItem nextHeadIcon;
    //***满阶角色头像
    public HeadIconItem maxHeadIcon;
    //**顶部属性展示 
    public GameObject TopAttrPanel;
    //**满阶展示面板
    public GameObject MaxPhasePanel;

    //**当前阶级展示层
    public List<UILabel> curArr;
    //**下一阶级展示层
    public List<UILabel> nextArr;
    //**满阶展示层
    public List<UILabel> maxArr;
    //**帮助按钮
    public UISprite helpSprite;
    //**帮助面板
    public GameObject helpPanel;
    //**问号除的遮罩
    public UISprite mask;
    //** 升阶材料
    public List<PropItem> spMaterial;
    //** 花费金币
    public UILabel lbCost;
    #endregion
    /// <summary>
    /// 当前玩家角色
    /// </summary>
    private PlayerRole tempPr = null;
    /// <summary>
    /// Required counts for the two materials: 1 is the role pack (3000 + id*10), 2 is the star pack
    /// (7000 + (starId-1)*10). SetMaterial fills them and OnTouchChangeLife compares them with the
    /// owned counts below.
    /// </summary>
    private int needCount1 = 0;
    private int needCount2 = 0;
    /// <summary>
    /// Owned counts read from the packs by SetMaterial; a missing pack counts as zero.
    /// </summary>
    private int haveCount1 = 0;
    private int haveCount2 = 0;

    #region 升阶成功面板
    public GameObject successPanel;
    public GameObject contentPanel;
    public GameObject bigBG;
    public GameObject smallBG;
    //***角色当前阶级头像
    public HeadIconItem headIcon;
    //***显示的技能
    public PropItem skillIcon;
    /// <summary>
    /// 左边角色属性
    /// </summary>
    public List<UILabel> oldArrt;
    /// <summary>
    /// 右边角色属性
    /// </summary>
    public List<UILabel> curArrt;
    #endregion

    #region

    public GameObject SucceessMask;
    /// <summary>
    /// Effect instance created by PlayEffect and destroyed by CloseSuccessPanel.
    /// </summary>
    private GameObject fx;
    public UIButton makBtn;
    public UITexture SuccessTexture;
    #endregion 
    /// <summary>
    /// Shrink transition for the help panel; OnTouchHelp and OnTouchHelpMask share it with
    /// helpActiveScript.
    /// </summary>
    AppearEffect ae = new AppearEffect(AppearType.SHRINK);
    //isFirst为ture表示第一次执行Init
    private bool isFirstCallBack = true;


    /// <summary>
    /// Passed by ref to the transition so opening and closing act on the same running script.
    /// </summary>
    private MonoBehaviour helpActiveScript;

    //人物阶级对应的名称
    private static string[] RebirthInfo =
    {
        "[82969c]White",
		"[479a70]Green",
		"[5197bf]Blue",
		"[ca6b98]Purple",
        "[ca6b98]Purple+1",
		"[ce945a]Orange",
        "[ce945a]Orange+1",
        "[ce945a]Orange+2",
		"[cab449]Gold",
        "[cab449]Gold+1",
        "[cab449]Gold+2",
        "[cab449]Gold+3"
    };

    /// <summary>
    /// Can be called repeatedly for different roles; the counts are cleared first so the previous
    /// role's requirements don't block the upgrade button.
    /// </summary>
    public void Init(RoleConfig pr, bool isHave, bool flag = true)
    {

        //清除材料的个数
        needCount1 = 0;
        needCount2 = 0;
        haveCount1 = 0;
        haveCount2 = 0;
        playConfig = pr;
        // Null when the role isn't owned; then Rebirth is skipped and the panels keep whatever
        // they showed before.
        tempPr = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == playConfig.id);
        if (tempPr != null)
        {
            Rebirth(tempPr);
        }
        // Click handlers are assigned rather than added, so repeated Init calls leave one handler
        // each.
        UIEventListener.Get(helpSprite.gameObject).onClick = OnTouchHelp;
        UIEventListener.Get(mask.gameObject).onClick = OnTouchHelpMask;
        // Removing before adding keeps exactly one DoRefresh subscription however many times Init
        // runs.
        GlobalManager.instance.eventController.PushPackUpdateEvent -= DoRefresh;
        GlobalManager.instance.eventController.PushPackUpdateEvent += DoRefresh;//刷新背包的时候更新 背包物品的个数
    }

    /// <summary>
    /// 升阶数据 刷新roleBaseList 当升阶后 数据应该实时刷新
    /// </summary>  
    private void RebirthDataBack(List<RoleBase> roleBaseList)
    {
        //*********角色变化从C走*************
        lbCurLevel.text = GetStrNameByLevel(tempPr.rebirth);
        // At the last tier, rebirth+1 equals RebirthInfo.Length, so GetStrNameByLevel returns an
        // empty string here.
        lbNextLevel.text = GetStrNameByLevel(tempPr.rebirth+1);
 
        // Two entries mean a next tier exists, because Rebirth adds the second only below the last
        // tier. Otherwise the single current entry fills the max panel; Rebirth always adds that
        // first entry.
        if (roleBaseList != null && roleBaseList.Count >= 2)
        {
            curHeadIcon.SetHeadIcon(tempPr.roleId, tempPr.rebirth);
            nextHeadIcon.SetHeadIcon(tempPr.roleId, tempPr.rebirth+1);
            curArr[0].text = roleBaseList[0].attack.ToString();
            curArr[1].text = roleBaseList[0].defence.ToString();
            curArr[2].text = roleBaseList[0].speed.ToString();
            curArr[3].text = roleBaseList[0].maxhp.ToString();
            nextArr[0].text = roleBaseList[1].attack.ToString();
            nextArr[1].text = roleBaseList[1].defence.ToString();
            nextArr[2].text = roleBaseList[1].speed.ToString();
            nextArr[3].text = roleBaseList[1].maxhp.ToString();
            TopAttrPanel.SetActive(true);
            MaxPhasePanel.SetActive(false);
            // Materials are looked up only when a next tier exists; the max panel shows no cost.
            SetMaterial(tempPr.rebirth);
        }
        else
        {
            maxHeadIcon.SetHeadIcon(tempPr.roleId, tempPr.rebirth);
            lbMaxLevel.text = GetStrNameByLevel(tempPr.rebirth);
            maxArr[0].text = roleBaseList[0].attack.ToString();
            maxArr[1].text = roleBaseList[0].defence.ToString();
            maxArr[2].text = roleBaseList[0].speed.ToString();
            maxArr[3].text = roleBaseList[0].maxhp.ToString();
            TopAttrPanel.SetActive(false);
            MaxPhasePanel.SetActive(true);
        }
    }




    #region "材料"
    /// <summary>
    /// 设置材料
    /// </summary>
    /// <param name="rebirthLevel">升到阶级的等级</param>
    private void SetMaterial(int rebirthLevel)
    {
        // Cleared first so a pack that GetPack doesn't return reads as zero owned.
        haveCount1 = 0;
        haveCount2 = 0;
        // The row is keyed by the tier passed in, which callers give as the current tier; e.g.
        // tier 3 reads "JINJIE-3".
        string strKey = "JINJIE-" + rebirthLevel;
        FuncMall mall = null;
        // An absent row leaves mall null; both slots then stay hidden and lbCost keeps its old
        // text.
        XmlSysConfig.FuncMall.TryGetValue(strKey, out mall);
        //背包有的个数
        Pack p = UserInstance.instance.GetPack(3000 + playConfig.id * 10);
        if (p != null)
        {
            haveCount1 = p.goodsCount;
        }
        // Star-based pack id, e.g. starId 3 gives 7000 + 20 = 7020.
        Pack pp = UserInstance.instance.GetPack(7000 + (playConfig.starId - 1) * 10);
        if (pp != null)
        {
            haveCount2 = pp.goodsCount;

        }


        // Both slots are hidden first and reappear only when the row asks for them.
        spMaterial[0].gameObject.SetActive(false);
        spMaterial[1].gameObject.SetActive(false);

        if (mall != null)
        {

            // extra holds three comma-separated fields: [0] role pack amount, [1] star pack
            // amount, [2] gold cost. For example "20,5,10000" requires 20 and 5 items and shows
            // 10000. Fewer than three fields throws IndexOutOfRangeException below.
            string[] costrebirth = mall.extra.Split(',');//配表升阶的角色升阶需要的材料个数 解析

            if (costrebirth[2] != "0")  //如果等于0 则不是满阶 反之最高阶级
            {
                // A "0" in field [1] means the tier needs no star pack item, so slot 1 stays
                // hidden.
                if (costrebirth[1] != "0") //风暴觉醒刀  1
                {

                    spMaterial[1].InitTextureWithoutGD(7000 + (playConfig.starId - 1)*10);  //初始化材料图片
                    //设置材料的显示颜色
                    spMaterial[1].transform.FindChild("Num").GetComponent<UILabel>().color = haveCount2 >= int.Parse(costrebirth[1]) ? new Color32(255, 255, 255, 255) : new Color32(255, 0, 0, 255);
                    // Shows owned over required, e.g. "3/5". The line above colours it red when
                    // owned is below required and white otherwise.
                    spMaterial[1].transform.FindChild("Num").GetComponent<UILabel>().text = haveCount2 + "/" + costrebirth[1]; //赋值 个数

                    spMaterial[1].gameObject.SetActive(true);
                    needCount2 = int.Parse(costrebirth[1]);
                    // Clicking a slot opens the goods details; the pack id is passed as the
                    // listener parameter.
                    UIEventListener.Get(spMaterial[1].gameObject).onClick = GlobalManager.instance.goodsDetailsGotController.ShowDetails;
                    UIEventListener.Get(spMaterial[1].gameObject).parameter = 7000 + (playConfig.starId - 1) * 10;
                }
                //白金碎片 1
                spMaterial[0].InitTextureWithoutGD(3000 + playConfig.id * 10); //初始化材料图片
                //设置材料的显示颜色
                spMaterial[0].transform.FindChild("Num").GetComponent<UILabel>().color = haveCount1 >= int.Parse(costrebirth[0]) ? new Color32(255, 255, 255, 255) : new Color32(255, 0, 0, 255);
                spMaterial[0].transform.FindChild("Num").GetComponent<UILabel>().text = haveCount1 + "/" + costrebirth[0];    //赋值 个数


                spMaterial[0].gameObject.SetActive(true);

                // int.Parse throws FormatException if the field isn't numeric.
                needCount1 = int.Parse(costrebirth[0]);
                UIEventListener.Get(spMaterial[0].gameObject).onClick = GlobalManager.instance.goodsDetailsGotController.ShowDetails;
                UIEventListener.Get(spMaterial[0].gameObject).parameter = 3000 + playConfig.id * 10;
                lbCost.text = costrebirth[2];

            }
            else
            {
                // Field [2] being "0" marks the top tier; nothing in the UI changes here.
                Debug.LogError("升到最高阶");
            }

        }
    }

    /// <summary>
    /// 加载材料图片
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    private Texture2D SetTexture(Award a)
    {
        // The path is "Icos/Props/" plus the image name ChapterHelper.AwardToImg gives for the
        // award. The loaded texture is returned, or null when loading fails.
        var sourcePath = "Icos/Props/";
        var awardIdIsStr = a.itemId;
        var itemIdStr = ((int)a.itemId).ToString();

        sourcePath += ChapterHelper.AwardToImg(a);
        Texture2D itemIcon = GameTool.LoadTextture2DCachedSwitch(sourcePath, null);
        if (itemIcon != null)
        {
            return itemIcon;
        }
        return null;
    }
    #endregion

    #region "角色升阶"
    /// <summary>
    /// Compares the counts from the last SetMaterial; any shortfall shows a toast and returns.
    /// Otherwise a confirm dialog opens whose OK sends the request.
    /// </summary>
    public void OnTouchChangeLife()
    {


        if (haveCount1 < needCount1 || haveCount2 < needCount2)
        {
            GlobalManager.instance.msgToastController.Show("Upgrade orders are insufficient!");
            return;
        }
        GlobalManager.instance.messageController.Show("", "Confirm upgrade?", OkClick, null);

    }

    /// <summary>
    /// Sends the rebirth request for this config id; RebirthCallBack receives the updated role.
    /// </summary>
    private void OkClick()
    {
        ReqRole role = new ReqRole();
        role.Rebirth(RebirthCallBack, playConfig.id);
    }

    /// <summary>
    /// Logging runs first and uses tempPr's tier before Rebirth looks tempPr up again. The success
    /// panel then compares playerRole's previous and new tiers, and Rebirth redraws the tab.
    /// </summary>
    private void RebirthCallBack(PlayerRole playerRole)
    {
        SetDataEyeItemUse();
        InitSuccessPanel(playerRole);
        Rebirth(playerRole);
    }


    private void Rebirth(PlayerRole playerRole)
    {
        // Looked up again so tempPr follows the fighters list. RebirthDataBack reads names and
        // icons from tempPr, but stats come from playerRole.
        tempPr = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == playConfig.id);
        List<RoleBase> roleBaseList = new List<RoleBase>();
        RoleBase roleBaseCur = ChapterHelper.ShowRoleBase(playerRole.rebirth, playerRole.level, playConfig);
        roleBaseList.Add(roleBaseCur);  //之前的数据
        // RebirthInfo holds 12 names, so tiers 0 to 10 get a next-tier entry. Tier 11 gets only
        // its current entry, which sends RebirthDataBack to the max panel.
        if (playerRole.rebirth < RebirthInfo.Length -1)
        {
            RoleBase roleBaseLater = ChapterHelper.ShowRoleBase(playerRole.rebirth + 1, playerRole.level, playConfig);  //升级后数据
            roleBaseList.Add(roleBaseLater);
        }
        RebirthDataBack(roleBaseList);
        // Red points depend on material counts and tier, so they are refreshed after every redraw.
        RoleShowView.Instance.UpdateRedPointInfo();
    }
    #endregion

    /// <summary>
    /// 推送背包
    /// </summary>
    /// <param name="list"></param>
    private void DoRefresh(List<Pack> list)
    {
        //未拥有的角色没有阶级数据
        if (tempPr == null)
            return;
        // Each pack push re-reads the owned counts and recolours the material labels.
        SetMaterial(tempPr.rebirth);
    }

    #region "升阶成功弹板"
    /// <summary>
    /// 标记数据平台 道具 消耗
    /// </summary>
    private void SetDataEyeItemUse()
    {
        // Parses the same row as SetMaterial with the same "0" checks, so it logs exactly the
        // items and gold that SetMaterial showed.
        FuncMall mall = null;
        XmlSysConfig.FuncMall.TryGetValue("JINJIE-" + tempPr.rebirth, out mall);
        if (mall != null)
        {
            string[] costrebirth = mall.extra.Split(',');
            if (costrebirth[2] != "0")
            {
                if (costrebirth[1] != "0") //风暴觉醒刀
                {
                    GlobalManager.instance.dataEyeController.ItemConsume(7000 + (playConfig.starId - 1) * 10, int.Parse(costrebirth[1]), DataEyeController.ProduceSource.ChangeLife);
                }
                //白金碎片
                GlobalManager.instance.dataEyeController.ItemConsume(3000 + playConfig.id * 10, int.Parse(costrebirth[0]), DataEyeController.ProduceSource.ChangeLife);
                //金币本地计算
                GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.ChangeLife,int.Parse(costrebirth[2]));

            }
        }
    }

    /// <summary>
    /// 初始化升阶成功的面板
    /// </summary>
    private void InitSuccessPanel(PlayerRole playerRole)
    {
        // Stats compare the previous tier with the new one, e.g. new tier 3 shows tier 2 on the
        // left and tier 3 on the right.
        headIcon.SetHeadIcon(playerRole.roleId, playerRole.rebirth);
        RoleBase roleBaseCur = ChapterHelper.ShowRoleBase(playerRole.rebirth - 1, playerRole.level, playConfig);
        RoleBase roleBaseLater = ChapterHelper.ShowRoleBase(playerRole.rebirth, playerRole.level, playConfig);
        SetRoleArrt(roleBaseCur, roleBaseLater);
        // A skill is shown only for tiers 2, 3 and 5; the big background makes room for it.
        bool isShowSkill = SetSkillIcon(playerRole.rebirth);
        Log.err("isShowSkill: " + isShowSkill);
        bigBG.SetActive(isShowSkill ? true : false);
        smallBG.SetActive(isShowSkill ? false : true);
        PlayEffect();
        successPanel.SetActive(true);
        // The mask button is disabled until DelayShowSuccessPanel re-enables it 3.5 seconds later,
        // so the panel can't be closed mid-effect.
        SucceessMask.GetComponent<UIButton>().enabled = false;
        StartCoroutine(DelayShowSuccessPanel());
        GameTool.PlaySoundEffect("uiCommon/RoleStrong");
    }

    /// <summary>
    /// 加载特效
    /// </summary>
    void PlayEffect()
    {
        // If the prefab doesn't load, fx keeps its previous value.
        GameObject obj = UIManager.instance.Load("GamePrefab/UIFxs/jueseshengjie");
        if (obj != null)
        {
            GameObject go = Instantiate(obj, successPanel.transform.localPosition, Quaternion.identity) as GameObject;
            // After reparenting under the UI root, the position and scale are reset so the effect
            // sits centred at natural size.
            go.transform.parent = UIManager.instance.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            // Moved to the UI layer so the UI camera renders it.
            ModelAnimationControl.ChangeLayer(go, LayerMask.NameToLayer("UI"));
            fx = go;
        }
    }
    /// <summary>
    /// 特效播放 赋值
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayShowSuccessPanel()
    {

        // Waits 2.5 seconds for the effect, then shows the content; one more second later the mask
        // becomes clickable.
        yield return new WaitForSeconds(2.5f);
        contentPanel.SetActive(true);              //内容面板                
        SuccessTexture.mainTextureLater = "UI/Role/succeed";//升阶成功纹理
        yield return new WaitForSeconds(1);
        SucceessMask.GetComponent<UIButton>().enabled = true;//升阶成功遮罩
    }

    /// <summary>
    /// Indices 0 to 3 are attack, defence, speed and max HP; both label lists need at least four
    /// entries.
    /// </summary>
    private void SetRoleArrt(RoleBase old, RoleBase cur)
    {
        oldArrt[0].text = old.attack.ToString();
        oldArrt[1].text = old.defence.ToString();
        oldArrt[2].text = old.speed.ToString();
        oldArrt[3].text = old.maxhp.ToString();
        curArrt[0].text = cur.attack.ToString();
        curArrt[1].text = cur.defence.ToString();
        curArrt[2].text = cur.speed.ToString();
        curArrt[3].text = cur.maxhp.ToString();
    }

    /// <summary>
    /// 两个阶级可以学一技能
    /// </summary>
    /// <returns></returns>
    private bool SetSkillIcon(int rebirth)
    {
        // Tier 2 maps to skill2, tier 3 to skill3 and tier 5 to skill4. For any other tier the
        // icon is initialised with "0" and hidden, and the small background is used.
        bool isShow = false;
        Debug.LogError("rebirth: " + rebirth);
        int stillId = 0;
        if (rebirth == 2)
        {
            stillId = playConfig.skill2;
            isShow = true;
        }
        else if (rebirth == 3)
        {
            stillId = playConfig.skill3;
            isShow = true;
        }
        else if (rebirth == 5)
        {
            stillId = playConfig.skill4;
            isShow = true;
        }
        skillIcon.InitSkillTexture(stillId.ToString());
        skillIcon.gameObject.SetActive(isShow);
        return isShow;
    }

    /// <summary>
    /// Destroys the effect kept in fx.
    /// </summary>
    public void CloseSuccessPanel()
    {
        contentPanel.SetActive(false);
        successPanel.SetActive(false);
        //隐藏特效 
        Destroy(fx);
    }
    #endregion

    #region 帮助按钮的打开
    private void OnTouchHelp(GameObject obj)
    {

        // Both help handlers pass the same ref field, so closing stops the script that opening
        // started.
        ae.EasyTurnIn(helpPanel, ref helpActiveScript);
    }
    private void OnTouchHelpMask(GameObject go)
    {
        ae.EasyTurnOut(helpPanel, ref helpActiveScript);
    }
    #endregion
    public void SetRoleModelShow(RoleModelShow model)
    {
    }

    /// <summary>
    /// 通过等级获取索引
    /// 升阶   0到2:等级+1
    ///        小于5:4
    ///        小于8:5
    ///        小于12:6
    ///        其余:0
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    private int GetIndexByLevel(int level)
    {
        // A negative level fails the first test and returns 4. Other examples: 2 gives 3, 6 gives
        // 5, 12 gives 0.
        if (level >= 0 && level < 3)
        {
            return level + 1;
        }
        else if (level < 5)
        {
            return 4;
        }
        else if (level < 8)
        {
            return 5;
        }
        else if (level < 12)
        {
            return 6;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 获取升阶之名
    /// </summary>
    private string GetStrNameByLevel(int level)
    {
        // Out-of-range tiers, such as the tier after the last, return an empty string. Each name
        // carries an NGUI colour prefix.
        if (level < 0 || level >= RebirthInfo.Length)
            return "";
        return RebirthInfo[level];
    }

    private void OnDestroy()
    {
        // Removes the details handler from each material slot.
        for (var i = 0; i < spMaterial.Count; i++)
        {
            if (UIEventListener.Get(spMaterial[i].gameObject).onClick != null)
                UIEventListener.Get(spMaterial[i].gameObject).onClick -= GlobalManager.instance.goodsDetailsGotController.ShowDetails;
        }
        // Matches the subscription made in Init.
        GlobalManager.instance.eventController.PushPackUpdateEvent -= DoRefresh;//***
    }
}
