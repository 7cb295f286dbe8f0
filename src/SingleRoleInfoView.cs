/*
 * Shows one role's detail page with four tabs: introduction and equipment, skills, ring
 * attributes, and relations. InitView reads the role id and team list from the controller and
 * finds the role. It then fills the attribute labels and the introduction tab; if the team or the
 * role is missing, it shows a toast and returns before filling anything. Each tab button goes
 * through SetButtonSelectState, which swaps button sprites, shows the matching panel and rebuilds
 * that tab. The controller's isOtherPlayer flag decides where equipment, ring data and team
 * membership are read from.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[AppearEffect(AppearType.SHRINK)]
public class SingleRoleInfoView : EasyBaseView<SingleRoleInfoController>
{
    public int roleId;

    // 按钮
    public List<UISprite> buttonList;
    // 面板
    public List<GameObject> panelList ;
    // 扩展信息
    public List<RoleConfig> roleConfigList;
    // 角色配置
    private RoleConfig roleConfig;
    //角色列表
    public List<PlayerRole> palyerRoleList;
    public PlayerRole playerRole;

    //  -------------------角色属性显示,进入时更新------------------start
    public UILabel label_name;
    public UILabel label_lv;
    public UILabel label_start;
    public UILabel label_fight;
    public UILabel label_ground;
    public UILabel label_water;
    public UILabel label_fire;
    public UILabel label_wind;
    public UILabel label_attact;
    public UILabel label_hitTarget;
    public UILabel label_defend;
    public UILabel label_dodge;
    public UILabel label_speed;
    public UILabel label_critical;
    public UILabel label_blood;
    public UILabel label_avoidCrit;
    public HeadIconItem headInfo;
    //  -------------------角色属性显示,end------------------
    // 人物介绍
    public UILabel label_introduce;
    // 人物评价
    public UILabel label_special;
    // 武器装备1
    public List<Transform> equipTransf;
    /// <summary>
    /// Keyed by equipment type, which is also the 1-based slot in equipTransf (slot 1 shows the
    /// weapon icon); filled by InitIntroduceData and read by GetEquipFrameOrBgLv and the level
    /// labels.
    /// </summary>
    private Dictionary<int, RoleEquipConf> equipData = new Dictionary<int, RoleEquipConf>();
    public GameObject grid_skill;
    public GameObject item_skill;
    /// <summary>
    /// InitSkillData reads these three lists in parallel by index: skill id, the player's level for
    /// that skill, and the slot's open level.
    /// </summary>
    private List<int> skillIdList = new List<int>();
    private List<int> skillLvList = new List<int>();
    private List<int> skillOpenLv = new List<int>();
    //玲珑
    public GameObject sophisButton;
    public List<RefreshAttrubute> haveAttr;

    //缘印
    public GameObject grid_relation;
    public GameObject item_relation;
    public UIScrollView scrollView;
    /// <summary>
    /// Relation configs for roleId, split into bright and dark entries when the relation tab is
    /// built.
    /// </summary>
    private List<RelationConf> roleRelation;

    public override void InitView()
    {
        roleId = GetController().RoleId;

        // The List constructor copies the global role config list, so the lookups below run on a
        // local list.
        roleConfigList = new List<RoleConfig>(XmlSysConfig.RoleList);

        palyerRoleList = GetController().palyerRoleList;
        if (palyerRoleList == null)
        {
            GlobalManager._instance.msgToastController.Show("当前队伍不存在");
            return;
        }
        // The role must be in the controller's list; everything after uses this instance for
        // level, rebirth, attributes and skills.
        playerRole = palyerRoleList.Find(a => a.roleId == roleId);
       
        if (playerRole == null)
        {
            GlobalManager._instance.msgToastController.Show("没有找到当前角色");
            return;
        }
        UpdateRoleProperty();
        InitIntroduceData();
    }
    /// <summary>
    /// 更新角色属性
    /// </summary>
    private void UpdateRoleProperty()
    {
        //更新 图片 名字 级别 职业，以及 地火水风属性, 
        headInfo.SetHeadIcon(roleId, playerRole.rebirth);

        // Takes the first config whose id matches; if none exists, only the head icon is set and
        // the labels keep their old text.
        roleConfig = roleConfigList.Where(a => a.id == playerRole.roleId).FirstOrDefault();
        if (roleConfig == null)
            return;
        RoleNameRebirthColor.SetBrightColor(label_name, playerRole.rebirth, roleConfig.name);
        // For example, level 12 is shown as "Lv:12".
        label_lv.text = "Lv:" + playerRole.level + "";

        label_fight.text = playerRole.attr.fighting.ToString();
        label_attact.text = playerRole.attr.attack.ToString();
        label_hitTarget.text = playerRole.attr.hit.ToString();
        label_defend.text = playerRole.attr.defence.ToString();
        label_dodge.text = playerRole.attr.hitRes.ToString();
        label_speed.text = playerRole.attr.speed.ToString();
        label_critical.text = playerRole.attr.crit.ToString();
        label_blood.text = playerRole.attr.maxhp.ToString();
        label_avoidCrit.text = playerRole.attr.critRes.ToString();
        // The four element labels get fixed colours by index 0 to 3, in ground, water, fire, wind
        // order; only their colour is set here, not their text.
        label_ground.color = RoleItem.getElementColor(0);
        label_water.color = RoleItem.getElementColor(1);
        label_fire.color = RoleItem.getElementColor(2);
        label_wind.color = RoleItem.getElementColor(3);
    }
    /// <summary>
    /// 设置按钮状态
    /// </summary>
    /// <param name="index"></param>
    private void SetButtonSelectState(int index)
    {
        // buttonList and panelList are parallel, so panelList needs at least as many entries as
        // buttonList. With index 1, button 1 gets "button_3" and its panel is shown, while every
        // other button gets "button_01" and its panel is hidden.
        for (int i = 0; i < buttonList.Count; i++)
        {
            string spName = i == index ? "button_3" : "button_01";
            buttonList[i].GetComponent<UISprite>().spriteName = spName;
            buttonList[i].GetComponent<UIButton>().normalSprite = string.Empty;
            bool isShow = i == index ? true : false;

            panelList[i].SetActive(isShow);
        }
        // The tab's contents are rebuilt each time it is selected, after the panel visibility is
        // set.
        UpDateDataByIndex(index);
    }

    private void UpDateDataByIndex(int index)
    {
        // Indices other than 0 to 3 change only the buttons and panels.
        switch (index)
        {

            case 0:
                InitIntroduceData();
                break;
            case 1:
                InitSkillData();
                break;
            case 2:
                GetRoleSohpData();
                break;
            case 3:
                InitRelationShip();
                break;
        }
    }

    /// <summary>
    /// weapon_1
    //头盔equip_common_1
    //衣服equip_common_2
    //靴子equip_common_3
    //饰品equip_common_4
    /// </summary>
    private void InitIntroduceData()
    {
        if (roleConfig == null)
            return;

        label_introduce.text = roleConfig.description;
        label_special.text = roleConfig.attribute;

        // Another player's equipment comes from the controller; your own comes from the global
        // player data.
        var equipList = GetController().isOtherPlayer ? GetController().roleEquipList : Global.playerExtra.roleEquipList;

        var partRoleEquipList = equipList.FindAll(a => a.roleId == playerRole.roleId);

        //取情况分类，装备等级最高的，为角色装备的数据
        foreach (var roleEquip in partRoleEquipList)
        {
            var roleEquipConf = XmlSysConfig.RoleEquip(roleEquip.type, roleEquip.level);
            if (roleEquipConf != null)
            {
                // A later entry of the same type replaces an earlier one, so the last matching
                // entry in the list decides what the slot shows.
                if (!equipData.ContainsKey(roleEquip.type))
                    equipData.Add(roleEquip.type, roleEquipConf);
                else
                    equipData[roleEquip.type] = roleEquipConf;

            }
        }
        // Slots run from 1 to equipTransf.Count and map to equipTransf[i - 1]. The weapon icon for
        // role 105 is "weapon_105"; slot 3 with sex 1 gives "equip_common_31".
        for (int i = 1; i <= equipTransf.Count; i++)
        {
            string ico = (i == 1) ? "weapon_" + playerRole.roleId : "equip_common_" + i + roleConfig.sex;
            // The same band number picks both the frame sprite and its background; for example,
            // band 3 gives "headframe_03" and "headframe_bg_03".
            int frameLv = GetEquipFrameOrBgLv(i);
            string higlights = "headframe_0" + frameLv;
            string equipBg = "headframe_bg_0" + frameLv;

            equipTransf[i - 1].GetComponent<UISprite>().spriteName = higlights;
            equipTransf[i - 1].FindChild("Sprite_bg").GetComponent<UISprite>().spriteName = equipBg;
            equipTransf[i - 1].FindChild("Sprite_weapon").GetComponent<UITexture>().mainTextureLateCache = "Icos/EquipIco/" + ico;
            RoleEquipConf roleEquipConf = null;
            equipData.TryGetValue(i, out roleEquipConf);
            // The level label is written only when the slot has a config; otherwise it keeps its
            // previous text.
            if (equipData != null && roleEquipConf != null)
            {
                equipTransf[i - 1].FindChild("Label").GetComponent<UILabel>().text = "Lv." + roleEquipConf.level;
            }
        }
    }

    /// <summary>
    /// Maps the slot's equipment level to a band of 20: 0–19 gives 1, 20–39 gives 2, 40–59 gives 3,
    /// 60–79 gives 4, and 80 or more gives 5. A slot with no config counts as level 0, so level 45
    /// gives 3 and an empty slot gives 1.
    /// </summary>
    private int GetEquipFrameOrBgLv(int type)
    {
        RoleEquipConf re = null;
        int lv = 0;
        if (equipData.TryGetValue(type, out re))
            lv = re.level;

        if (lv < 20)
            return 1;
        else if (lv >= 20 && lv < 40)
            return 2;
        else if (lv >= 40 && lv < 60)
            return 3;
        else if (lv >= 60 && lv < 80)
            return 4;
        else
            return 5;
    }

    /// <summary>
    /// 每位角色携带的技能图标与名称 Skill_1
    /// </summary>
    private void InitSkillData()
    {
        skillIdList.Clear();
        // Removes old skill items from the grid so that reopening the tab does not stack
        // duplicates.
        GameTool.DeleteGridChild(grid_skill);
        skillIdList.Add(roleConfig.skill1);
        skillIdList.Add(roleConfig.skill2);
        skillIdList.Add(roleConfig.skill3);
        skillIdList.Add(roleConfig.skill4);

        skillLvList.Add(playerRole.skill1Level);
        skillLvList.Add(playerRole.skill2Level);
        skillLvList.Add(playerRole.skill3Level);
        skillLvList.Add(playerRole.skill4Level);

        // Open levels 0, 10, 20 and 30 belong to skill slots 1 to 4 in order.
        skillOpenLv.Add(0);
        skillOpenLv.Add(10);
        skillOpenLv.Add(20);
        skillOpenLv.Add(30);

        //读表
        SkillConst skillConst = null;
        // One item is created per skill id. An id missing from SkillList still gets an active
        // item, but Init is not called on it, so it keeps the prefab's contents.
        for (int i = 0; i < skillIdList.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid_skill, item_skill);
            go.SetActive(true);
            SingleSkillInfo skillInfo = go.GetComponent<SingleSkillInfo>();
            skillConst = XmlSysConfig.SkillList.Where(a => a.id == skillIdList[i]).FirstOrDefault();
            if (skillConst != null)
            {
                PlayerRole playerRole2 = palyerRoleList.Where(a => a.roleId == roleId).FirstOrDefault();
                // The slot index is passed so that SingleSkillInfo can apply that slot's rebirth
                // requirement.
                skillInfo.Init(skillConst, skillLvList[i], skillOpenLv[i], playerRole2,i);
            }
        }

    }

    private void GetRoleSohpData()
    {
        // The ring button is hidden when the role is not among the local player's fighters, but
        // the ring request below is still sent.
        PlayerRole role = UserInstance.instance.playerExtra.fighters.Where(a => a.roleId == roleId).FirstOrDefault();
        if (role == null)
        {
            sophisButton.SetActive(false);
        }

        ReqRoleRing req = new ReqRoleRing();
        // Another player's ring data is fetched by that player's id and the role id; your own is
        // fetched by role id alone.
        if (GetController().isOtherPlayer)
            req.ViewOneRole(GetArribute, GetController().PlayerId, roleId);
        else
            req.View(GetArribute, roleId);
    }

    /// <summary>
    /// Fills attribute slots up to the smaller of the two counts. With four slots and two entries,
    /// slots 0 and 1 are filled and slots 2 and 3 keep their previous contents.
    /// </summary>
    private void GetArribute(List<RingPassiveSkill> have, List<RingPassiveSkill> random)
    {
        for (int i = 0; i < haveAttr.Count; i++)
        {
            if (i >= have.Count)
            {
                break;
            }
            haveAttr[i].Init(have[i]);
        }
    }
    public void OnClickGoToSophButton()
    {
        // Opens the role module for the same role with flags that lead it to the detail page and
        // the ring section.
        var m = new RoleController();
        m.RoleId = roleId;
        m.goToDetailRole = true;
        m.goToSophi = true;
        UIManager.instance.NextMoudle(m);
    }
    /// <summary>
    /// 缘分显示
    /// </summary>
    private void InitRelationShip()
    {
        roleRelation = PlayerRoleInfo.ShowRoleConf(roleId);
        // Old relation items are removed before the grid is rebuilt.
        GameTool.DeleteGridChild(grid_relation);
        //先亮的
        List<RelationConf> list_bright = new List<RelationConf>();
        //在暗的
        List<RelationConf> list_dark = new List<RelationConf>();
        foreach (RelationConf rela in roleRelation)
        {
            // A relation is bright only when every role it lists is in the team, as isInTeam
            // decides.
            if (isHaveRelation(rela) == true)
            {
                list_bright.Add(rela);
            }
            else
            {
                list_dark.Add(rela);
            }
        }
        // Bright relations are added first, so they appear before dark ones in the grid.
        CreateItem(list_bright);
        CreateItem(list_dark);
        // The grid is repositioned only after all items exist, then the scroll view is reset to
        // its start.
        grid_relation.GetComponent<UIGrid>().Reposition();
        scrollView.ResetPosition();
    }

    private void CreateItem(List<RelationConf> list)
    {
        foreach (RelationConf rela in list)
        {
            GameObject go = NGUITools.AddChild(grid_relation, item_relation);
            RelationShipItem com = go.GetComponent<RelationShipItem>();
            com.Init(roleConfig, rela, GetController().isOtherPlayer, palyerRoleList);
            go.SetActive(true);
        }
    }

    private bool isHaveRelation(RelationConf rela)
    {
        // An empty role id list returns true, so such a relation counts as bright.
        var rList = RelationShip.getRoleIdList(rela);
        foreach (int rId in rList)
        {
            if (isInTeam(rId) == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// 当前角色是否在队伍里
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool isInTeam(int id)
    {
        // For another player the check uses the controller's role list; for yourself it uses the
        // ids of your default team.
        if (GetController().isOtherPlayer)
        {
            for (int i = 0; i < palyerRoleList.Count; i++)
            {
                if (id == palyerRoleList[i].roleId)
                    return true;
            }
        }
        else
        {
            var defaultFighters = Global.UserInstance.playerExtra.playerDefaultRole.rIds;
            for (int i = 0; i < defaultFighters.Count; i++)
            {
                if (id == defaultFighters[i])
                    return true;
            }
        }
        return false;
    }
    #region 按钮事件
    /// <summary>
    /// 角色介绍按钮
    /// </summary>
    public void OnClickIntroduceButton()
    {
        SetButtonSelectState(0);
    }
    /// <summary>                               
    /// 角色口诀按钮
    /// </summary>
    public void OnClickSkillButton()
    {
        SetButtonSelectState(1);
    }
    /// <summary>
    /// 角色玲珑按钮
    /// </summary>
    public void OnClickSopiButton()
    {
        SetButtonSelectState(2);
    }

    public void OnClickLuckButton()
    {

        SetButtonSelectState(3);
    }
    public void OnClickCompoundButton()
    {
        CompoundController controller = new CompoundController();
        // Looks up the role's card item and its combine type; a negative type means the card
        // cannot be combined, so a toast is shown and nothing opens.
        int itemId = ChapterHelper.ShowRoleCardId(roleId);
        controller.type = Global.GetCombineTypeById(itemId);
        if (controller.type < 0)
        {
            GlobalManager.instance.msgToastController.Show("This item cannot be combined!");
            return;
        }
        controller.isDefalut = false;
        controller.itemId = itemId;
        UIManager.instance.NextMoudle(controller);
        // After the compound module is requested, any open other-player info view is destroyed.
        if (OtherPlayerInfoView.Instance != null)
        {
            Object.DestroyObject(OtherPlayerInfoView.Instance.gameObject);
        }
    }
    #endregion

    public override void ClickBack()
    {
        base.ClickBack();
    }

}
