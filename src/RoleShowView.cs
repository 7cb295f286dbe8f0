/*
 * Drives the role detail screen. It picks which role list to browse (owned, unowned or all) and
 * keeps index on the shown role. It builds one tab object per goList prefab and pairs
 * toggleList[i] with tabList[i]. InitView sets up the data, the red-point timer and the
 * fighter-update event; the first Update then creates the tabs, and GotoModule jumps to a
 * requested tab at end of frame. Next and Previous move index with wraparound, then refresh
 * equipment data, the right-hand panel, the model and the open tab. tabList[0] is treated as
 * PlayerProperty throughout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class RoleShowView : EasyBaseView<RoleShowController>
{
    /// <summary>
    /// Set in InitView; SkillItem calls UpdateRedPointInfo through it.
    /// </summary>
    public static RoleShowView Instance;

    /// <summary>
    /// Tab prefabs; each must carry an IRoleTab and a RoleTab component, and the first must be the
    /// PlayerProperty tab because tabList[0] is cast to it everywhere.
    /// </summary>
    public List<GameObject> goList;

    /// <summary>
    /// Tab toggles by position, as the Touch methods use them: 0 property, 1 skill, 2 fashion, 3
    /// relation, 4 shift, 5 soph, 6 grade.
    /// </summary>
    public List<UIToggle> toggleList;

    public RoleModelShow roleModelShow;

    #region TAB
    private List<IRoleTab> tabList;

    private IRoleTab currTab;

    public IRoleTab CurrTab
    {
        get
        {
            return currTab;
        }
    }

    #endregion

    #region 右边角色信息面板
    //职业(新)

    public UISprite roleClassSp;

    //角色名称
    public UILabel roleName;

    //等级
    public UILabel roleLevel;

    //角色种族
    public UISprite starIcon;

    /// <summary>
    /// 角色属性
    /// </summary>
    public UISprite attributeIcon;

    /// <summary>
    /// 装备图标
    /// </summary>
    public List<UISprite> equpment;

    /// <summary>
    /// 装备图标底框
    /// </summary>
    public List<UISprite> equpmentBg;

    /// <summary>
    /// 装备
    /// </summary>
    public List<UIToggle> equmentClickStatusList;

    /// <summary>
    /// 角色解释
    /// </summary>
    public UILabel roleExplainLabel;

    /// <summary>
    /// 、角色属性
    /// </summary>
    public UILabel rolePointLabel;

    #endregion

    /// <summary>
    /// 相机
    /// </summary>
    public Camera roleCamera;

    /// <summary>
    /// Role whose name and red points are shown; taken from the controller at start and updated by
    /// ShowModelInfo on every role change.
    /// </summary>
    private int curRoleId;

    //index是角色显示的当前位置,tabIndex是当前选中的tab位置
    public bool isRefresh = true;
    public bool isHave = false;
    /// <summary>
    /// Position of the shown role in showRoleList; stays 0 when the starting role is not found.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Position of the open tab; on a role change, the new role is initialised into
    /// tabList[tabIndex].
    /// </summary>
    private int tabIndex = 0;
    public bool isShowExperience = false;
    private List<TempRole> showRoleList;

    /// <summary>
    /// Makes Update run AddMiniMudel and GoToSophis once, on the first frame.
    /// </summary>
    private bool isFrist = true;

    /// <summary>
    /// Counts toggle onChange calls for OnToggleChange.
    /// </summary>
    private int num = 0;

    public override void InitView()
    {
        Instance = this;

        if (NewbieGuideView.Instance != null)
        {
            NewbieGuideView.Instance.roleShowView = this;
        }
        GameTool.SetCarmera(roleCamera, 1f, 960f, 540f);
        tabList = new List<IRoleTab>();

        // curRoleId must be set before GetShowRoleList, which searches for it, and showRoleList
        // before InitEquipmentData, which reads showRoleList[index].
        curRoleId = GetController().roleConfig.id;

        showRoleList = GetShowRoleList();
        InitEquipmentData();
        // Refreshes red points after 1 second and then every 2 seconds.
        InvokeRepeating("UpdateRedPointInfo",1,2);
        // Removed again in OnDestroy; a fighter update only re-renders the name and level.
        GlobalManager.instance.eventController.PushFighterUpdateEvent += DoRefresh;
        // GotoModule resumes at end of frame; the Touch methods it calls index tabList, which
        // AddMiniMudel fills on the first Update.
        StartCoroutine(GotoModule());
    }

    //角色列表
    private List<TempRole> GetShowRoleList()
    {
        List<TempRole> roleList = GetController().tempList;//全部角色列表
        List<TempRole> myOwnRoleList = GetController().myOwnRoleList;//拥有的角色列表
        List<TempRole> noMyOwnRoleList = GetController().noMyOwnRoleList;//未拥有的角色列表
        // With both split lists present, the owned list is browsed if it holds the current role,
        // otherwise the unowned one, and index becomes the role's position in that list. Otherwise
        // the full list is searched and isHave comes from the entry's isHave flag. If the role
        // appears nowhere, index keeps 0 and isHave stays false.
        if (myOwnRoleList != null && noMyOwnRoleList != null)
        {
            for (int i = 0; i < myOwnRoleList.Count; i++ )
            {
                if (myOwnRoleList[i].roleId == curRoleId)
                {
                    isHave = true;
                    index = i;
                }
            }
            if (!isHave)
            {
                for (int i = 0; i < noMyOwnRoleList.Count; i++)
                {
                    if (noMyOwnRoleList[i].roleId == curRoleId)
                    {
                        index = i;
                    }
                }
                return noMyOwnRoleList;
            }
            else
            {
                return myOwnRoleList;
            }
            
        }
        else
        {
            if (roleList != null)
            {
                for (int i = 0; i < roleList.Count; i++)
                {
                    if (roleList[i].roleId == curRoleId)
                    {
                        if (roleList[i].isHave > 0)
                        {
                            isHave = true;
                        }
                        index = i;
                    }
                }
            }
          
            return roleList;
        }
   
    }

    private void DoRefresh(List<PlayerRole> list)
    {
        SetRoleName(curRoleId);
    }

    public void SetRoleName(int roleId)
    {
        // pr is null for roles the player does not own, so the colour index then comes from the
        // config's quality instead of rebirth.
        PlayerRole pr = UserInstance.instance.playerExtra.fighters.Find((a) => a.roleId == roleId);

        int fighterQuality = pr == null ? XmlSysConfig.FindRole(roleId).quality : pr.rebirth;
        roleName.color = RoleNameRebirthColor.GetRoleNameColorByRebirth(fighterQuality);
        // Colour and name suffix use the same index; for example, rebirth 3 picks colour 3 and
        // RebirthInfo[3]. The level label is blank for unowned roles.
        roleName.text = showRoleList[index].roleConfig.name + RoleNameRebirthColor.RebirthInfo[fighterQuality];
        roleLevel.text = isHave ? pr.level.ToString() : string.Empty;
    }
    
    IEnumerator GotoModule()
    {
        yield return new WaitForEndOfFrame();
        // Maps the controller's requested entry point to a tab; NON and unknown values leave tab 0
        // open.
        switch (GetController().gotoType)
        {
            case RoleController.GotoType.NON:
                break;
            case RoleController.GotoType.LEVELUP:
                TouchExp();
                break;
            case RoleController.GotoType.EQUIP:
                ToucEquipment();
                break;
            case RoleController.GotoType.SKILL:
                ToucSkillTab();
                break;
            case RoleController.GotoType.SOPHI:
                TouchSophTab();
                break;
            case RoleController.GotoType.FASHION:
                TouchFashion();
                break;
            case RoleController.GotoType.SHIFT:
                TouchSHIFT();
                break;
            case RoleController.GotoType.GRADE:
                TouchGRADE();
                break;
            case RoleController.GotoType.RELATION:
                TouchRELATION();
                break;
            default:
                break;
        }
    }

    private void GoToSophis()
    {
        // One-shot flag from the controller: it is cleared first, then tab 0 is unchecked and tab
        // 5 checked before GoToOtherPanel reads the toggle states.
        if (GetController().goToRoleSophis)
        {
            GetController().goToRoleSophis = false;
            toggleList[0].value = false;
            toggleList[5].value = true;
            GoToOtherPanel();
        }
    }

    private void Update()
    {
        if (isFrist)
        {
            isFrist = false;
            AddMiniMudel();
            GoToSophis();
        }
    }

    /// <summary>
    /// 初始化TAB的公用动画形象。
    /// </summary>
    private void AddMiniMudel()
    {
        for (int i = 0; i < goList.Count; i++)//加载界面资源
        {
            GameObject tabObj = goList[i];
            // Each tab is created inactive under this view; BuyFashion, DressFashion and
            // UpgradeSkill later find these instances by child name.
            GameObject tabchildObj = NGUITools.AddChild(this.gameObject, tabObj);
            tabchildObj.SetActive(false);
            IRoleTab roleframeTable = tabchildObj.GetComponent<IRoleTab>();
            // All tabs share the same showRoleList instance and a back reference to this view.
            tabchildObj.GetComponent<RoleTab>().roleList = showRoleList;
            tabchildObj.GetComponent<RoleTab>().roleShow = this;
            roleframeTable.SetRoleModelShow(roleModelShow);
            tabList.Add(roleframeTable);
        }
        ((MonoBehaviour)(object)tabList[0]).gameObject.SetActive(true);

        // Wires toggle i to activate tab i and deactivate every other tab, so toggleList must not
        // be longer than tabList; for example, with 7 tabs, toggle 2 shows tab 2 and hides the
        // other 6.
        for (int i = 0; i < toggleList.Count; i++)
        {
            UIToggledObjects item = toggleList[i].GetComponent<UIToggledObjects>();
            if (item == null)
            {
                item = toggleList[i].gameObject.AddComponent<UIToggledObjects>();
            }
            item.activate = new List<GameObject>();
            item.activate.Add(((MonoBehaviour)(object)tabList[i]).gameObject);
            item.deactivate = new List<GameObject>();
            for (int j = 0; j < tabList.Count; j++)
            {
                if (j != i)
                {
                    item.deactivate.Add(((MonoBehaviour)(object)tabList[j]).gameObject);
                }
            }
            EventDelegate.Add(toggleList[i].onChange, OnToggleChange);  
        }

        // Checking toggle 0 and initialising tab 0 directly makes the property tab the starting
        // panel for the role at index.
        toggleList[0].value = true;
        ShowModelInfo(isHave);
        tabList[0].Init(showRoleList[index].roleConfig, isHave, true);
        SetModel(showRoleList[index].roleId);
        currTab = tabList[0];
    }

    private void OnToggleChange()
    {
        // Runs GoToOtherPanel only on every second onChange call and then resets the counter; a
        // switch that turns one toggle off and another on raises two calls, which gives one panel
        // change per switch.
        lock (o)
        {
            num++;
        }
        if (num < 2)
        {
            return;
        }
        num = 0;
        GoToOtherPanel();
    }

    private void GoToOtherPanel()
    {
        // Follows the checked toggle, and if several are checked the last one wins. The property
        // tab's equipment info is closed before the new tab is initialised with the shown role.
        for (int i = 0; i < toggleList.Count; i++)
        {
            if (toggleList[i].value)
            {
                Debug.Log("toggle:" + i);
                tabIndex = i;
                currTab = tabList[i];
                PlayerProperty pp = (PlayerProperty)(object)tabList[0];
                pp.CloseEquipmentInfo();
                currTab.Init(showRoleList[index].roleConfig, isHave, true);
            }
        }
    }

    private void OnClickTab(GameObject go)
    {
        // The toast shows the level-20 message for tab 3 and the level-30 message for any other
        // index.
        int touchIndex = (int)UIEventListener.Get(go).parameter;
        string stringName = "";
        if (touchIndex == 3)
        {
            stringName = "该功能20级开启";
        }
        else
        {
            stringName = "该功能30级开启";
        }
        GlobalManager.instance.msgToastController.Show(stringName);
    }

    /// <summary>
    /// 检查按钮状态是否可点。
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private bool CheckToggleStatus(int index)
    {
        // Every tab is enabled by default. A player level below 20 locks tab 3, and a level below
        // 30 locks tab 4 when the role at index has angerMax 0; for example, at level 25 tab 3 is
        // open and tab 4 depends on angerMax.
        bool value = true;
        PlayerRole pr = showRoleList[index].role;
        int fighterLvl = Global.UserInstance.USER_DATA.level;
        if (fighterLvl < 20)
        {
            if (index == 3)
            {
                value = false;
            }
        }
        if (fighterLvl < 30)
        {
            if (pr.angerMax == 0 && index == 4)
            {
                value = false;
            }
        }
        return value;
    }

    //初始化加载动态人物
    public void SetModel(int roleid)
    {
        StartCoroutine(LoadLeftModel(roleid));
    }
    
    IEnumerator LoadLeftModel(int roleid)
    {
        // Owned roles (non-null role) load their fashion model after two end-of-frame waits; the
        // others load "M" plus the given id at once, so roleid matters only for unowned roles.
        PlayerRole roleTemp = showRoleList[index].role;
        if (roleTemp != null)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            string roleModelName = Fashion.GetGarmentModleName(roleTemp);
            roleModelShow.LoadRoleModel(roleModelName);
        }
        else
        {
            roleModelShow.LoadRoleModel("M" + roleid);
        }
    }

    public void OnMoveBack()
    {
        isRefresh = false;
    }
    
    public void Next()
    {
        isRefresh = true;
        // Wraps around: with 4 roles, index 3 becomes 0.
        if (index + 1 < showRoleList.Count)
        {
            index++;
        }
        else
        {
            index = 0;
        }
        // isHave must be updated before ShowModelInfo and the tab Init, which show or hide the
        // owned-only controls.
        isHave = showRoleList[index].isHave > 0;
        // Unchecks every equipment slot toggle so no slot selection carries over to the next role.
        setEquipmentClick();
        // dict is cleared and rebuilt, so slots the new hero lacks fall back to their defaults.
        InitEquipmentData();
        ShowModelInfo(isHave);
        SetModel(showRoleList[index].roleId);

        PlayerProperty pp = (PlayerProperty)(object)tabList[0];
        // The open tab is reinitialised for the new role, and the property tab's experience view
        // is refreshed even when another tab is open.
        tabList[tabIndex].Init(showRoleList[index].roleConfig, isHave, true);
        pp.DoRefreshExperience(showRoleList[index].roleConfig);
        currTab = tabList[tabIndex];
    }

    public void Previous()
    {
        isRefresh = true;
        // Mirror of Next: with 4 roles, index 0 wraps to 3.
        if (index - 1 >= 0)
        {
            index--;
        }
        else
        {
            index = showRoleList.Count - 1;
        }
        isHave = showRoleList[index].isHave > 0;
        setEquipmentClick();
        InitEquipmentData();
        ShowModelInfo(isHave);
        SetModel(showRoleList[index].roleId);

        PlayerProperty pp = (PlayerProperty)(object)tabList[0];
        tabList[tabIndex].Init(showRoleList[index].roleConfig, isHave, true);
        pp.DoRefreshExperience(showRoleList[index].roleConfig);
        currTab = tabList[tabIndex];
    }

    private void setEquipmentClick()
    {
        for (int i = 0; i < equmentClickStatusList.Count; i++)
        {
            equmentClickStatusList[i].value = false;
        }
    }

    /// <summary>
    /// 刷新信息界面，拥有和未拥有角色各个按钮显示都不一样。
    /// </summary>
    public void ShowModelInfo(bool isHave)
    {
        // Toggles from 5 on are shown only for owned roles, and toggle 4 moves to one of two
        // positions to match. If an unowned role is shown while tab 5 or 6 is open, the view falls
        // back to tab 0.
        for (int i = 5; i < toggleList.Count; i++)
        {
            toggleList[i].enabled = isHave;
            Transform tempTra = toggleList[i].transform;
            tempTra.gameObject.SetActive(isHave);
            if (isHave == false)
            {
                toggleList[4].transform.localPosition = new Vector3(378f, 26, 0);
                if (tabIndex == 5 || tabIndex == 6)
                {
                    toggleList[0].value = true;
                    GoToOtherPanel();
                }
            }
            else
            {
                toggleList[4].transform.localPosition = new Vector3(378f, -24, 0);
            }
        }
        //显示右边角色信息面板
        RoleConfig roleConfig = showRoleList[index].roleConfig;
        // Keeps curRoleId in step with the shown role for DoRefresh and the red-point timer.
        curRoleId = roleConfig.id;
        int position = roleConfig.sex;
        // Sprite name comes from the master flag and sex; for example, isMaster true with sex 1
        // gives "human_male", and isMaster false with sex 2 gives "fairy_female".
        string classStr = roleConfig.isMaster ? "human" : "fairy";
        string sexStr = position == 1 ? "male" : "female";
        roleClassSp.spriteName = classStr + "_" + sexStr;

        SetRoleName(roleConfig.id);
        starIcon.spriteName = "element_" + roleConfig.element;
        attributeIcon.spriteName = "class_" + roleConfig.roleClass;
        roleExplainLabel.text = roleConfig.description;
        rolePointLabel.text = roleConfig.attribute;
        // Owned roles get clickable slots whose parameter is the 1-based slot type, matching the
        // dict keys; for unowned roles the click handler is removed and the slot toggles are
        // disabled.
        if (isHave)
        {
            for (int i = 0; i < equpment.Count; i++)
            {
                equpment[i].gameObject.GetComponent<UIToggle>().enabled = true;
                UIEventListener.Get(equpment[i].gameObject).onClick = OnToucEquipment;
                UIEventListener.Get(equpment[i].gameObject).parameter = i + 1;
                RoleEquipConf cur;
                int level = 0;
                if (dict.TryGetValue(i + 1, out cur))
                {
                    level = dict[i + 1].level;
                }
                string frameName;
                string frameBgName;
                // Frame by slot level in bands of 20: below 20 gives 01, 20-39 gives 02, 40-59
                // gives 03, 60-79 gives 04, and 80 and up gives 05. For example, level 45 gives
                // headframe_03, and a slot missing from dict counts as level 0.
                if (level < 20)
                {
                    frameName = "headframe_01";
                    frameBgName = "headframe_bg_01";
                }
                else if (level >= 20 && level < 40)
                {
                    frameName = "headframe_02";
                    frameBgName = "headframe_bg_02";
                }
                else if (level >= 40 && level < 60)
                {
                    frameName = "headframe_03";
                    frameBgName = "headframe_bg_03";
                }
                else if (level >= 60 && level < 80)
                {
                    frameName = "headframe_04";
                    frameBgName = "headframe_bg_04";
                }
                else
                {
                    frameName = "headframe_05";
                    frameBgName = "headframe_bg_05";
                }
                equpment[i].spriteName = frameName;
                equpmentBg[i].spriteName = frameBgName;
            }
            for (int i = 0, count = equpment.Count; i < count; i++)
            {
                UISprite t = equpment[i];
                t.color = Color.white;
            }
            SetRedPoint(roleConfig.id);
        }
        else
        {
            for (int i = 0, count = equpment.Count; i < count; i++)
            {
                UIEventListener.Get(equpment[i].gameObject).onClick -= OnToucEquipment;
                equpment[i].gameObject.GetComponent<UIToggle>().enabled = false;
                UIEventListener.Get(equpment[i].gameObject).parameter = i + 1;
            }
            ClearRedPoint();
        }
        
        //装备等级显示
        for (int i = 0; i < equpment.Count; i++)
        {
            // Slots missing from dict show level 1. The level label and its background are visible
            // only for owned roles, while the icon is always set.
            Transform arms = equpment[i].transform;
            RoleEquipConf equpLevel;
            if (dict.ContainsKey(i + 1) == true)
            {
                equpLevel = dict[i + 1];
            }
            else
            {
                equpLevel = new RoleEquipConf();
                equpLevel.type = i + 1;
                equpLevel.level = 1;
            }
            int armsType = i + 1;
            arms.FindChild("Icon").GetComponent<UITexture>().mainTextureLateCache = GetEquipIconName(armsType, roleConfig);
            if (isHave)
            {
                arms.FindChild("Label").GetComponent<UILabel>().text = "Lv." + equpLevel.level;
            }
            arms.FindChild("Label").transform.gameObject.SetActive(isHave);
            arms.FindChild("LvBg").transform.gameObject.SetActive(isHave);
        }
    }

    /// <summary>
    /// 获取小装备的图标
    /// </summary>
    /// <param name="armsType"></param>
    /// <returns></returns>
    private string GetEquipIconName(int armsType, RoleConfig roleConf)
    {
        // Slot 1 uses the role's own weapon icon; slots 2-6 use a shared icon per slot with the
        // role's sex appended, for example slot 2 with sex 1 gives
        // "Icos/EquipIco/equip_common_21". Other values return an empty string.
        switch (armsType)
        {
            case 1:
                return "Icos/EquipIco/weapon_" + roleConf.id;
            case 2:
                return "Icos/EquipIco/equip_common_2" + roleConf.sex;
            case 3:
                return "Icos/EquipIco/equip_common_4" + roleConf.sex;
            case 4:
                return "Icos/EquipIco/equip_common_3" + roleConf.sex;
            case 5:
                return "Icos/EquipIco/equip_common_5" + roleConf.sex;
            case 6:
                return "Icos/EquipIco/equip_common_6" + roleConf.sex;
            default:
                return "";
        }
        
    }

    /// <summary>
    /// 初始化装备数据
    /// </summary>
    public void InitEquipmentData()
    {
        // Rebuilds dict for the role at index only. Entries with no config for their type and
        // level are skipped, and a later entry of the same type replaces an earlier one.
        dict.Clear();
        List<RoleEquip> list = Global.playerExtra.roleEquipList.FindAll(a => a.roleId == showRoleList[index].roleId);
        foreach (RoleEquip item in list)
        {
            RoleEquipConf temp = XmlSysConfig.RoleEquip(item.type, item.level);
            if (temp != null)
            {
                if (!dict.ContainsKey(item.type))
                {
                    dict.Add(item.type, temp);
                }
                else
                {
                    dict[item.type] = temp;
                }
            }
        }
    }

    public void UpdateFashionTempData(int roleid)
    {
        PlayerRole pr = UserInstance.instance.playerExtra.fighters.Find((a) => a.roleId == roleid);
        if (pr != null)
        {
            // Copies the new suit into the shown list entry so the next LoadLeftModel picks the
            // right garment; nothing changes if the player does not own the role.
            showRoleList[index].role.suit = pr.suit;
        }
    }

    /// <summary>
    /// Slot type to equipment config for the shown role; filled by InitEquipmentData and read by
    /// ShowModelInfo.
    /// </summary>
    private Dictionary<int, RoleEquipConf> dict = new Dictionary<int, RoleEquipConf>();
    public int touchEquIndex = 1;
    /// <summary>
    /// Slot whose equipment info is open, or -1 when none is; a second tap on that slot closes it.
    /// </summary>
    public int equmentShowIndex = -1;
    private static object o = new object();
    /// <summary>
    /// Set when equipment info or level-up is opened; the Upgrade methods read it, so one of those
    /// paths must run first.
    /// </summary>
    private PlayerProperty playerProperty;
    private SkillShow skillShow;

    private void OnToucEquipment(GameObject go)
    {
        touchEquIndex = (int)UIEventListener.Get(go).parameter;
        // Tapping the open slot again closes its info and unchecks its toggle at end of frame.
        // Tapping another slot of an owned role opens the property tab and shows that slot; for
        // example, parameter 3 checks equmentClickStatusList[2].
        if (equmentShowIndex == touchEquIndex)
        {
            playerProperty.CloseEquipmentInfo();
            equmentShowIndex = -1;
            StartCoroutine(delay(go));
        }
        else
        {
            if (isHave == false)
            {
                return;
            }
            toggleList[0].value = true;
            equmentClickStatusList[touchEquIndex - 1].value = true;
            PlayerProperty pp = (PlayerProperty)(object)tabList[0];
            pp.SetEquipmentInfoShow(touchEquIndex);
            playerProperty = pp;
            equmentShowIndex = touchEquIndex;
        }
    }

    IEnumerator delay(GameObject go)
    {
        yield return new WaitForEndOfFrame();
        go.GetComponent<UIToggle>().Set(false); 
    }

    public override void ClickHome()
    {
        // Destroys the pet screen's 3D object, if there is one, before the base home handling.
        if(PetPreFightView.Instance != null && PetPreFightView.Instance.goFight3D != null)
        {
            Destroy(PetPreFightView.Instance.goFight3D);
            PetPreFightView.Instance.goFight3D = null;
        }
        base.ClickHome();
    }

    public void UpdateRedPointInfo()
    {
        if (!isHave)
        {
            return;
        }
        SetRedPoint(curRoleId);
        // While the fashion tab is open, its flag is cleared after SetRedPoint has drawn it, so
        // the dot disappears on the next 2-second tick.
        if (tabIndex == 2)
        {
            RoleRedPoint prfp = UserInstance.instance.GetRoleRedPoint(curRoleId);
            if (prfp != null)
            {
                prfp.isShowFashionRedPoint = false;
            }
        }
    }
    
    void SetRedPoint(int roleId)
    {
        RoleRedPoint prfp = UserInstance.instance.GetRoleRedPoint(roleId);
        if (prfp != null)
        {
            // Toggles 1, 2, 4 and 6 show the skill, fashion, Henshin and Changelife flags; slot i
            // shows a dot when equipRedPoint contains its type i + 1. Nothing changes when the
            // role has no red-point record.
            DisplayHelper.ShowRedPoint(toggleList[1].transform, prfp.isShowSkillRedPoint);
            DisplayHelper.ShowRedPoint(toggleList[2].transform, prfp.isShowFashionRedPoint);
            DisplayHelper.ShowRedPoint(toggleList[4].transform, prfp.isShowHenshinRedPoint);
            DisplayHelper.ShowRedPoint(toggleList[6].transform, prfp.isShowChangelifeRedPoint);
            for (int i = 0; i < equpment.Count; i++)
            {
                int type = i + 1;
                bool value = prfp.equipRedPoint.Contains(type);
                DisplayHelper.ShowRedPoint(equpment[i].transform, value);
            }
        }
    }

    void ClearRedPoint()
    {
        DisplayHelper.ShowRedPoint(toggleList[1].transform, false);
        DisplayHelper.ShowRedPoint(toggleList[2].transform, false);
        DisplayHelper.ShowRedPoint(toggleList[4].transform, false);
        DisplayHelper.ShowRedPoint(toggleList[6].transform, false);
        for (int i = 0; i < equpment.Count;i++ )
        {
            DisplayHelper.ShowRedPoint(equpment[i].transform, false);
        }
    }

    public void ToucEquipment()
    {
        // Owned roles only: opens the property tab with slot 1 checked and its info shown, and
        // stores the tab in playerProperty for the Upgrade methods.
        if (isHave == false)
        {
            return;
        }
        toggleList[0].value = true;
        equmentClickStatusList[0].Set(true);
        playerProperty = (PlayerProperty)(object)tabList[0];
        playerProperty.SetEquipmentInfoShow(1);
    }

    public void ToucSkillTab()
    {
        toggleList[1].Set(true);
        GoToOtherPanel();
    }

    public void TouchSophTab()
    {
        toggleList[5].Set(true);
        GoToOtherPanel();
    }

    public void TouchFashion()
    {
        toggleList[2].Set(true);
        GoToOtherPanel();
    }

    public void BuyFashion()
    {
        // Acts on the instantiated fashion tab found by child name and does nothing when it is
        // absent.
        Transform fashionTra = this.transform.FindChild("Prefab_Fashion(Clone)");
        Fashion fash = null;
        if (fashionTra != null)
        {
            fash = fashionTra.GetComponent<Fashion>();
        }
        if (fash != null)
        {
            fash.Buy();
        }
    }

    public void DressFashion()
    {
        Transform fashionTra = this.transform.FindChild("Prefab_Fashion(Clone)");
        Fashion fash = null;
        if (fashionTra != null)
        {
            fash = fashionTra.GetComponent<Fashion>();
        }
        if (fash != null)
        {
            fash.Dress();
        }
    }

    public void TouchSHIFT()
    {
        toggleList[4].Set(true);
        GoToOtherPanel();
    }

    public void TouchGRADE()
    {
        toggleList[6].Set(true);
        GoToOtherPanel();
    }
    
    public void TouchRELATION()
    {
        toggleList[3].Set(true);
        GoToOtherPanel();
    }
    
    /// <summary>
    /// 主角升级提示。
    /// </summary>
    public void TouchExp()
    {
        if (isHave == false)
        {
            return;
        }
        toggleList[0].value = true;
        equmentClickStatusList[0].Set(true);
        playerProperty = (PlayerProperty)(object)tabList[0];
        // Like ToucEquipment, but clears isShowExperience and starts the level-up view instead of
        // the slot info.
        isShowExperience = false;
        playerProperty.OnClickLevelUp();
    }

    public void UpgradeEquopment(float s = 2f)
    {
        // Performs an action for the newbie guide and reopens the guide after s seconds if it has
        // closed; playerProperty must already be set.
        playerProperty.equipPnaelView.OnClickUpLevel();
        StartCoroutine(delay(s));
    }

    public void UpgradeAllEquipment(float s = 2f)
    {
        playerProperty.equipPnaelView.OnClickUpLevelAll();
        StartCoroutine(delay(s));
    }

    public void UpgradeSkill(float s = 2f)
    {
        // Upgrades the first skill of the instantiated skill tab, and schedules the guide reopen
        // only when that item has a SkillItem.
        Transform skillShowTra = this.transform.FindChild("Prefab_Skill(Clone)");
        SkillShow ss = null;
        if (skillShowTra != null)
        {
            ss = skillShowTra.GetComponent<SkillShow>();
        }
        SkillItem sitem = ss.SkillList[0].GetComponent<SkillItem>();
        if (sitem != null)
        {
            sitem.OnClickUpGrade();
            StartCoroutine(delay(s));
        }
    }

    public void UpgradeRoleFiveLevel(float s = 2f)
    {
        playerProperty.experienceObj.GetComponent<ExperiencebottlePanel>().OnClickLevelUpFive(null);
        StartCoroutine(delay(s));
    }

    IEnumerator delay(float s)
    {
        // After the wait, opens the guide if no instance exists and hands it this view again.
        yield return new WaitForSeconds(s);
        if (NewbieGuideView.Instance == null)
        {
            NewbieGuideView.Open();
            NewbieGuideView.Instance.roleShowView = this;
        }
    }

    void OnDestroy()
    {
        // Pairs with the subscription in InitView.
        GlobalManager.instance.eventController.PushFighterUpdateEvent -= DoRefresh;
    }
    
}
