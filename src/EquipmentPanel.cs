/*
 * Shows one equipment slot of a role and upgrades it, one slot at a time or all slots at once.
 * Init reads the role's saved equipment and looks up configs for the current and next level.
 * InitPanel then sets the fixed parts, and UpdatePanel fills in stats, gold cost, frame and
 * material counts. Upgrade replies from the server write the new levels into
 * Global.playerExtra.roleEquipList, reload both configs from that list and redraw. The panel also
 * plays effects and a delayed sound and updates red points. While the panel is enabled, pack
 * update events refresh the material counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
public class EquipmentPanel : MonoBehaviour
{
    public UISprite equBg;
    public UISprite equFrame;
    public UITexture equipIcon;
    public PropItem material1;
    public PropItem material2;
    public UILabel equipName;
    public UILabel equipLevel;
    public UISprite curIcon1;
    public UISprite curIcon2;
    public UILabel curLabel1;
    public UILabel curLabel2;
    public UISprite nextIcon1;
    public UISprite nextIcon2;
    public UILabel nextLabel1;
    public UILabel nextLabel2;
    public UILabel costlabel;  //升级金币数量
    public UILabel mat1Number;
    public UILabel mat2Number;
    public GameObject BtnUpLevelAll;
    public GameObject BtnUpLevel;

    /// <summary>
    /// Taken from propertyPanel in Init. It supplies the equipment slot objects that upgrade
    /// effects attach to.
    /// </summary>
    private RoleShowView roleShow;

    public PlayerProperty propertyPanel;
    private static GameObject upLevelEff = null;

    private RoleConfig roleConf;
    /// <summary>
    /// Config rows for the shown slot at its saved level and at the level above it. nextEquip is
    /// null when no row exists for the next level.
    /// </summary>
    private RoleEquipConf curEquip;
    private RoleEquipConf nextEquip;
    /// <summary>
    /// Indexed by equipment type 1 to 6, with index 0 left empty. GetEquipName uses it for every
    /// type except 1.
    /// </summary>
    string[] EquipName = new string[] { string.Empty, "Weapons", "clothes", "belts", "trousers", "necklaces", "shoes" };

    //界面内所有用到的参数
    string iconName;       //装备图片
    string Attrib1Icon;
    string Attrib2Icon;
    string curAttrib1Num;
    string curAttrib2Num;
    string nextAttrib1Num;
    string nextAttrib2Num;

    /// <summary>
    /// The slot type passed to Init. CallBackUpLevelAll uses it to pick which slot to redisplay
    /// after upgrading all slots.
    /// </summary>
    int equipType;
    /// <summary>
    /// 装备强化
    /// </summary>
    ReqRoleEquip _ReqRoleEquip;

    /// <summary>
    /// propertyPanel must be assigned before this call, because roleShow and roleConf are read from
    /// it and every later method uses them.
    /// </summary>
    public void Init(int type)
    {
        roleShow = propertyPanel.roleShow;
        roleConf = propertyPanel.playConfig;
        equipType = type;

        // Stops before drawing when the current level has no config; a capped item shows its own
        // values as the next level.
        curEquip = GetEquipInfo(type);
        if (curEquip == null)
        {
            return;
        }
        // For example, if the item is saved at level 5, this asks for the level 6 config.
        nextEquip = GetEquipInfo(type, curEquip.level + 1);
        // Uses the current slot type, so curEquip must already be set.
        GetIconName(roleConf.sex);
        InitPanel();
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means only an enabled panel reacts to
        // pack changes.
        GlobalManager.instance.eventController.PushPackUpdateEvent += DoRefresh;
    }

    void OnDisable()
    {
        GlobalManager.instance.eventController.PushPackUpdateEvent -= DoRefresh;
    }

    #region 响应和请求方法
    /// <summary>
    /// 初始化界面
    /// </summary>
    void InitPanel()
    {
        // Sets the parts that do not change between levels: name, equipment icon and the two
        // attribute sprites. UpdatePanel fills in the values that change with level.
        equipName.text = GetEquipName(roleConf.id, curEquip.type);

        equipIcon.mainTextureLateCache = "Icos/EquipIco/" + iconName;

        // The current and next columns share the same attribute sprite, so only the numbers differ
        // between them.
        curIcon1.spriteName = nextIcon1.spriteName = Attrib1Icon;
        curIcon2.spriteName = nextIcon2.spriteName = Attrib2Icon;

        UpdatePanel();
    }


    /// <summary>
    /// 刷新界面
    /// </summary>
    void UpdatePanel()
    {
        // Must run before the labels below are filled in, because it writes the four attribute
        // strings they display.
        GetAttribNum();//获取属性值

        equipLevel.text = "LV" + curEquip.level;
        curLabel1.text = curAttrib1Num;
        curLabel2.text = curAttrib2Num;
        nextLabel1.text = nextAttrib1Num;
        nextLabel2.text = nextAttrib2Num;
        costlabel.text = curEquip.gold + string.Empty;
        SetIconFrame(curEquip);
        Setmaterial(curEquip);
    }

    /// <summary>
    ///  升级操作
    /// </summary>
    private ReqRoleEquip ReqRoleEquip()
    {
        // Creates the request object on first use with the default context. Later upgrade requests
        // reuse the same instance.
        if (_ReqRoleEquip == null)
        {
            _ReqRoleEquip = new ReqRoleEquip();
            _ReqRoleEquip.SetContext(SimpleContext.GetDefault());
        }
        return _ReqRoleEquip;
    }

    public void OnClickUpLevel()
    {
        Debug.LogError("OnClickUpLevel");
        // Asks the server to raise this role's slot to one level above the level currently shown.
        ReqRoleEquip().UpLevel(CallBackUpLevel, roleConf.id, curEquip.type, curEquip.level + 1);
    }

    private void CallBackUpLevel(RoleEquip re, List<Award> AwardList)
    {
        //刷新Data
        var equip = Global.playerExtra.roleEquipList.Find(a => a.roleId == roleConf.id && a.type == re.type);
        // The saved level is updated first because GetEquipInfo reads levels from roleEquipList.
        // Without this step the panel would reload the old level's config.
        equip.level = re.level;

        //刷新show
        curEquip = GetEquipInfo(re.type);
        nextEquip = GetEquipInfo(re.type, curEquip.level + 1);
        SetUpLevelEff(curEquip.type);//播放升级装备特效
        PlayUpLevelEffAndUpdateRedPoint();
        UpdatePanel();
        roleShow.InitEquipmentData();
        roleShow.ShowModelInfo(roleShow.isHave);

        //DataEye统计
        GlobalManager.instance.dataEyeController.ItemConsume(AwardList, DataEyeController.ProduceSource.EquipUpgrade);
        GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.EquipUpgrade, curEquip.gold);
    }

    /// <summary>
    /// 一键强化
    /// </summary>
    public void OnClickUpLevelAll()
    {
        Debug.LogError("OnClickUpLevelAll");
        // The confirmation dialog appears only once outside the guide. The flag is set as soon as
        // the dialog is shown, whether or not the player confirms. After that, upgrade-all
        // requests are sent directly.
        if (UserInstance.Guider.IsNotInGuide() && !UserInstance.instance.userConfig.hasFirstEquipAllUpLevel)
        {
            GlobalManager.instance.messageController.Show("Tips", "Will all the materials and gold coins needed to strengthen the 6 equipment to the current highest level be strengthened?", "确认", "取消", () =>
            {
                ReqRoleEquip().AllUpLevel(CallBackUpLevelAll, roleConf.id);
            }, null);
            UserInstance.instance.userConfig.hasFirstEquipAllUpLevel = true;
        }
        else
            ReqRoleEquip().AllUpLevel(CallBackUpLevelAll, roleConf.id);
    }

    private void CallBackUpLevelAll(List<RoleEquip> equipList, List<Award> AwardList)
    {
        // Writes the returned equipment levels into the player data before the lookup below, so
        // the configs reloaded for the shown slot use the new level.
        DataHelper.MergeEquip(equipList);
        // Matches on this role and the shown type.
        var tmp = Global.playerExtra.roleEquipList.Find(a => a.roleId == roleConf.id && a.type == equipType);
        if (tmp != null)
        {
            curEquip = GetEquipInfo(tmp.type);
            nextEquip = GetEquipInfo(tmp.type, tmp.level + 1);
        }
        // Plays an effect on each slot the server returned, not only on the slot shown in this
        // panel.
        for (int i = 0; i < equipList.Count; i++)
        {
            SetUpLevelEff(equipList[i].type);//播放升级装备特效
        }
        PlayUpLevelEffAndUpdateRedPoint();
        UpdatePanel();
        roleShow.InitEquipmentData();
        roleShow.ShowModelInfo(roleShow.isHave);
        roleShow.UpdateRedPointInfo();

        //DataEye统计
        GlobalManager.instance.dataEyeController.ItemConsume(AwardList, DataEyeController.ProduceSource.EquipUpgrade);
        // Reports the num of the last entry in AwardList as the gold spent, so the list must
        // contain at least one entry.
        GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.EquipUpgrade, AwardList[AwardList.Count - 1].num);
    }

    /// <summary>
    /// Selects the icon texture and the two attribute sprites for the slot type. Only the weapon
    /// icon depends on the role id; the others depend on sex. For example, type 2 with sex 1 gives
    /// "equip_common_21". Any type outside 1 to 6 leaves the previous values unchanged.
    /// </summary>
    private void GetIconName(int sex)
    {
        switch (curEquip.type)
        {
            case 1:
                iconName = "weapon_" + roleConf.id;
                Attrib1Icon = "32001";
                Attrib2Icon = "32005";
                break;
            case 2:
                iconName = "equip_common_2" + sex;
                Attrib1Icon = "32002";
                Attrib2Icon = "32003";
                break;
            case 3:
                iconName = "equip_common_4" + sex;
                Attrib1Icon = "32003";
                Attrib2Icon = "32008";
                break;
            case 4:
                iconName = "equip_common_3" + sex;
                Attrib1Icon = "32002";
                Attrib2Icon = "32007";
                break;
            case 5:
                iconName = "equip_common_5" + sex;
                Attrib1Icon = "32001";
                Attrib2Icon = "32004";
                break;
            case 6:
                iconName = "equip_common_6" + sex;
                Attrib1Icon = "32004";
                Attrib2Icon = "32006";
                break;
        }
    }

    private void GetAttribNum()
    {
        // When the item is at its top level, nextEquip is null, so the next column shows the
        // current values again.
        RoleEquipConf nextEquip = this.nextEquip ?? curEquip;
        // Each slot type shows two fixed stats, and the order here matches the sprites chosen in
        // GetIconName. For example, type 1 shows attack and hit, and type 6 shows speed and
        // hitRes.
        switch (curEquip.type)
        {
            case 1:
                curAttrib1Num = "+" + curEquip.attack;
                curAttrib2Num = "+" + curEquip.hit;
                nextAttrib1Num = "+" + nextEquip.attack;
                nextAttrib2Num = "+" + nextEquip.hit;
                break;
            case 2:
                curAttrib1Num = "+" + curEquip.defence;
                curAttrib2Num = "+" + curEquip.hp;
                nextAttrib1Num = "+" + nextEquip.defence;
                nextAttrib2Num = "+" + nextEquip.hp;
                break;
            case 3:
                curAttrib1Num = "+" + curEquip.hp;
                curAttrib2Num = "+" + curEquip.critRes;
                nextAttrib1Num = "+" + nextEquip.hp;
                nextAttrib2Num = "+" + nextEquip.critRes;
                break;
            case 4:
                curAttrib1Num = "+" + curEquip.defence;
                curAttrib2Num = "+" + curEquip.crit;
                nextAttrib1Num = "+" + nextEquip.defence;
                nextAttrib2Num = "+" + nextEquip.crit;
                break;
            case 5:
                curAttrib1Num = "+" + curEquip.attack;
                curAttrib2Num = "+" + curEquip.speed;
                nextAttrib1Num = "+" + nextEquip.attack;
                nextAttrib2Num = "+" + nextEquip.speed;
                break;
            case 6:
                curAttrib1Num = "+" + curEquip.speed;
                curAttrib2Num = "+" + curEquip.hitRes;
                nextAttrib1Num = "+" + nextEquip.speed;
                nextAttrib2Num = "+" + nextEquip.hitRes;
                break;
        }
    }

    /// <summary>
    /// The parameter hides the field with the same name, so the frame follows whichever config is
    /// passed in.
    /// </summary>
    private void SetIconFrame(RoleEquipConf curEquip)
    {

        string frameName = string.Empty;
        string frameBgName = string.Empty;

        // Frames change every 20 levels. For example, level 35 gets headframe_02, level 60 gets
        // headframe_04, and level 80 or above gets headframe_05.
        if (curEquip.level < 20)
        {
            frameName = "headframe_01";
            frameBgName = "headframe_bg_01";
        }
        else if (curEquip.level >= 20 && curEquip.level < 40)
        {
            frameName = "headframe_02";
            frameBgName = "headframe_bg_02";
        }
        else if (curEquip.level >= 40 && curEquip.level < 60)
        {
            frameName = "headframe_03";
            frameBgName = "headframe_bg_03";
        }
        else if (curEquip.level >= 60 && curEquip.level < 80)
        {
            frameName = "headframe_04";
            frameBgName = "headframe_bg_04";
        }
        else
        {
            frameName = "headframe_05";
            frameBgName = "headframe_bg_05";
        }
        equFrame.spriteName = frameName;
        equBg.spriteName = frameBgName;
    }

    private void DoRefresh(List<Pack> list)
    {
        // Pack events can arrive while the object is inactive. The check skips the redraw in that
        // case.
        if (gameObject.activeSelf)
            Setmaterial(curEquip);
    }

    /// <summary>
    /// 设置升级材料
    /// </summary>
    /// <param name="equConf"></param>
    private void Setmaterial(RoleEquipConf equConf)
    {
        string mat1Num;
        string mat2Num;
        Color mat1Color;
        Color mat2Color;
        // Both materials come from the first two entries of equConf.upgrade, so every config row
        // needs at least two entries.
        GetMaterialNum(equConf, out mat1Num, out mat2Num, out mat1Color, out mat2Color);
        material1.InitTexture(equConf.upgrade[0].itemId);
        material2.InitTexture(equConf.upgrade[1].itemId);
        mat1Number.text = mat1Num;
        mat2Number.text = mat2Num;
        mat1Number.color = mat1Color;
        mat2Number.color = mat2Color;
        // Clicking a material icon opens its details. The item id is passed through the listener's
        // parameter.
        UIEventListener.Get(material1.gameObject).onClick = GlobalManager._instance.goodsDetailsGotController.ShowDetails;
        UIEventListener.Get(material1.gameObject).parameter = equConf.upgrade[0].itemId;
        UIEventListener.Get(material2.gameObject).onClick = GlobalManager._instance.goodsDetailsGotController.ShowDetails;
        UIEventListener.Get(material2.gameObject).parameter = equConf.upgrade[1].itemId;
    }

    /// <summary>
    /// 播放升级特效
    /// </summary>
    private void SetUpLevelEff(int equipType)
    {
        // Looks up the slot object at equipType - 1, so types 1 to 6 map to roleShow.equpment
        // indices 0 to 5.
        GameObject upLevelEff = UIManager.instance.Load("GamePrefab/UIFxs/zhuangbeiqianhua2") as GameObject;
        if (upLevelEff != null)
        {
            GameObject equGo = roleShow.equpment[equipType - 1].gameObject;
            GameObject tmpGo = (GameObject)Object.Instantiate(upLevelEff, equGo.transform.position, Quaternion.identity);
            // After the effect is parented to the slot, its local position and scale are reset so
            // it sits on the slot at unit scale. It is moved to the UI layer and destroyed after
            // 2.5 seconds.
            tmpGo.transform.parent = equGo.transform;
            tmpGo.transform.localPosition = Vector3.zero;
            tmpGo.transform.localScale = Vector3.one;
            tmpGo.SetActive(true);
            ModelAnimationControl.ChangeLayer(tmpGo, LayerMask.NameToLayer("UI"));
            Destroy(tmpGo, 2.5f);
        }
    }

    public void PlayUpLevelEffAndUpdateRedPoint()
    {
        GameObject upLevelEff = UIManager.instance.Load("GamePrefab/UIFxs/zhuangbeiqianhua") as GameObject;
        if (upLevelEff != null)
        {
            GameObject tmpGo = (GameObject)Object.Instantiate(upLevelEff, propertyPanel.transform.localPosition, Quaternion.identity);
            tmpGo.transform.parent = propertyPanel.transform;
            // Places the effect at a fixed local offset inside the property panel and destroys it
            // after 2 seconds.
            tmpGo.transform.localPosition = new Vector3(22, 50, 0);
            tmpGo.transform.localScale = Vector3.one;
            tmpGo.SetActive(true);
            ModelAnimationControl.ChangeLayer(tmpGo, LayerMask.NameToLayer("UI"));
            Destroy(tmpGo, 2f);
        }

        RoleRedPoint roleRedPoint = UserInstance.instance.GetRoleRedPoint(roleConf.id);
        if (roleRedPoint != null)
        {
            roleRedPoint.UpdateEquipRedPoint();
        }

        // The sound plays 1 second after the effect starts. OnClickClose stops this coroutine, so
        // closing the panel within that second cancels the sound.
        StartCoroutine(daleyPlaySoundEff(1.0f));
    }

    IEnumerator daleyPlaySoundEff(float s)
    {
        yield return new WaitForSeconds(s);
        GameTool.PlaySoundEffect("uiCommon/EqUp");
    }

    #endregion

    #region 逻辑方法
    /// <summary>
    /// 计算材料相关数据
    /// </summary>
    /// <param name="equConf"></param>
    /// <param name="mat1Num"></param>
    /// <param name="mat2Num"></param>
    /// <param name="mat1Color"></param>
    /// <param name="mat2Color"></param>
    private void GetMaterialNum(RoleEquipConf equConf, out string mat1Num, out string mat2Num, out Color mat1Color, out Color mat2Color)
    {
        var pack = Global.UserInstance.GetPack(equConf.upgrade[0].itemId);
        var num = pack == null ? 0 : pack.goodsCount;
        // White when the player owns enough, red otherwise. For example, owning 3 of a required 5
        // gives "3/5" in red. A missing pack entry counts as 0.
        mat1Color = num >= equConf.upgrade[0].num ? new Color32(255, 255, 255, 255) : new Color32(255, 0, 0, 255);
        mat1Num = num + "/" + equConf.upgrade[0].num;
        pack = Global.UserInstance.GetPack(equConf.upgrade[1].itemId);
        num = pack == null ? 0 : pack.goodsCount;
        mat2Color = num >= equConf.upgrade[1].num ? new Color32(255, 255, 255, 255) : new Color32(255, 0, 0, 255);
        mat2Num = num + "/" + equConf.upgrade[1].num;
    }

    /// <summary>
    /// 获取等级装备
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    RoleEquipConf GetEquipInfo(int type, int level = 0)
    {
        // If the role has no saved item of this type, the level stays 0 even when a level is
        // passed in. Otherwise a level of 0 means the saved level. The result is whatever
        // XmlSysConfig.RoleEquip returns for that type and level, or null.
        RoleEquip equip = Global.playerExtra.roleEquipList.Find(a => a.roleId == roleConf.id && a.type == type);
        int curlevel = 0;
        if (equip != null)
        {
            curlevel = level == 0 ? equip.level : level;
        }
        var conf = XmlSysConfig.RoleEquip(type, curlevel);
        if (conf != null)
            return conf;
        return null;
    }

    /// <summary>
    /// 获取装备名称
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    string GetEquipName(int roleId, int type)
    {
        // Weapons take their name from the role's config entry. All other types use the fixed
        // EquipName table.
        if (type == 1)
        {
            List<RoleConfig> AllRoleConf = new List<RoleConfig>(XmlSysConfig.RoleList);
            RoleConfig conf = AllRoleConf.Find(a => a.id == roleId);
            return conf.weaponName;
        }
        return EquipName[type];
    }
    #endregion

    /// <summary>
    /// 关闭WindowPanel
    /// </summary>
    public void OnClickClose(GameObject go)
    {
        // Stops the pending upgrade sound before the panel is hidden.
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
