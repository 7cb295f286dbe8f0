/*
 * Drives the team-setup screen. It loads a 3D scene whose six slot transforms hold hero models,
 * keeps an editable copy of the player's stored slot list in joinRoles, and lists every owned hero
 * not on the team in a grid. Dragging a model in LateUpdate either hands the source and target
 * slots to MangPrefight.DoMoveRoleData or, when the model is released over nothing, removes the
 * hero and rebuilds the grid. The stored list in UserInstance is written back by a confirmed save
 * or replaced by the PushUpdatePlayerDefault event, so ClickBack can compare the two lists to
 * detect unsaved edits. A tutorial mode, set up from the guide state, blocks picking and back
 * navigation and can route saves through guide requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

[NoBackAppearEffect]
public class PreFightView : EasyBaseView<PreFightController>
{
    /// <summary>
    /// Set in InitView; the static guide accessor and the roster loop read state through it.
    /// </summary>
    public static PreFightView Instance;

    /// <summary>
    /// Filled in GetRoleRelateData as a copy of XmlSysConfig.RoleList; grid items and head items
    /// look up each hero's config in it.
    /// </summary>
    public List<RoleConfig> roleConfig;//获取所有配置数据
    /// <summary>
    /// Starts as the player's fighters list; SortFighterData replaces it with a new list holding
    /// unjoined heroes first and joined heroes at the end.
    /// </summary>
    public List<PlayerRole> allRoleData;//拥有的所有武将信息
    /// <summary>
    /// Its rIds holds one role id per slot, with 0 for an empty slot, copied from the stored team
    /// so edits stay local until a save succeeds.
    /// </summary>
    public PlayerDefaultRole joinRoles;//参战List
    public PlayerDefaultRole backJoinRoles;
    public GameObject roleItem;//角色prefab实例
    public UIGrid grid;//拥有的武将列表实例
    public UILabel fightStrongthLabel;//总战斗力

    /// <summary>
    /// True only while a model is being dragged; set when a press picks a filled slot and cleared
    /// on release.
    /// </summary>
    public bool selectRole;//是否选中了实例
    /// <summary>
    /// Transform of the picked model; LateUpdate only starts a new pick while this is null, and
    /// each drop resets it to null.
    /// </summary>
    public Transform selectTrans;
    /// <summary>
    /// Role id in the picked slot, read from joinRoles.rIds by slot index and later passed to the
    /// detail window.
    /// </summary>
    public int selectRoleId;
    /// <summary>
    /// Index of the picked slot, or -1 when none is picked.
    /// </summary>
    public int selectIndex = -1;
    public GameObject mangPrefight;


    public GameObject scrollBgObj;
    public UITexture textureBg;
    public Camera showCamera;


    public PreFightGuider guiderIns;
    public GameObject obj_finger;
    /// <summary>
    /// Three local positions for obj_finger, chosen by index in SetFingerPosByIndex, so valid
    /// indexes run from 0 to 2.
    /// </summary>
    List<Vector3> fingerPosLis = new List<Vector3>
    {
        new Vector3(-51,-115,0),
        new Vector3(24,49,0),
        new Vector3(-144,20,0),
    };

    /// <summary>
    /// Power shown before the latest rebuild; InitScrollViewData passes it with the change so the
    /// text controller can show the difference.
    /// </summary>
    private int oldFighting;
    private int curFighting;

    /// <summary>
    /// One head item per slot, indexed the same way as joinRoles.rIds.
    /// </summary>
    public List<PrefightRoleItem> prefightRoleItem;//头像
    public GameObject objNoIcon;
    private bool isRlGuider;
    /// <summary>
    /// Offset from the cursor's world point to the model at pick time; adding it while dragging
    /// keeps the model from jumping onto the cursor.
    /// </summary>
    private Vector3 offsetPos;
    private Ray ray;
    /// <summary>
    /// Reads through Instance, so it only works after InitView has run.
    /// </summary>
    public static PreFightGuider GuiderIns { get { return Instance.guiderIns; } }
    /// <summary>
    /// Instance is set and the 3D scene is loaded first because GetRoleRelateData,
    /// InitScrollViewData and AddClickEvent all go through Instance or MangPrefight.Instacne, which
    /// the scene's SetInstance call fills.
    /// </summary>
    public override void InitView()
    {
        base.StartCoroutine(LoadingManager.instance.FinishLoading(this));
        Instance = this;
        LoadPreFight3DResources();//必须走
        GetRoleRelateData();
        // Starting both values equal makes the first rebuild show a power change of zero.
        oldFighting = curFighting = PlayerRoleInfo.FindAllFighting(joinRoles);
        InitScrollViewData();
        // Subscribed on every InitView; any earlier handler is removed first, and OnDestroy
        // removes it.
        GlobalManager.instance.eventController.PushUpdatePlayerDefault -= DoRefresh;
        GlobalManager.instance.eventController.PushUpdatePlayerDefault += DoRefresh;
        SetGuiderInitData();
        AddClickEvent();
    }
    /// <summary>
    /// Binds the first six slot transforms, each with its own index as click parameter;
    /// posTransform must hold at least six entries.
    /// </summary>
    void AddClickEvent()
    {
        List<Transform> posList = MangPrefight.Instacne.posTransform;
        for (int i = 0; i < 6; i++)
        {
            UIEventListener.Get(posList[i].gameObject).onClick = OnClickRole;
            UIEventListener.Get(posList[i].gameObject).parameter = i;
        }
    }
    public void OnClickRole(GameObject go)
    {
       // The parameter set in AddClickEvent comes back here as the slot index; it is only logged.
       int parmaer= Convert.ToInt32( UIEventListener.Get(go).parameter);
       Debug.LogError("parmaer = " + parmaer);
    }
    /// <summary>
    /// Destroys any scene left from an earlier call, loads a fresh copy of the prefab, then
    /// registers the MangPrefight component on its child "PreFightMang" as the shared instance; if
    /// that child is missing, no instance is registered.
    /// </summary>
    void LoadPreFight3DResources()
    {
        if (mangPrefight != null)
        {
            Destroy(mangPrefight);
            mangPrefight = null;
        }
        mangPrefight = GameTool.LoadPrefabByPath("UIPrefab/PreFight/PreFight3D");
        mangPrefight = (GameObject)GameObject.Instantiate(mangPrefight);

        Transform tramesh = mangPrefight.transform.FindChild("PreFightMang");
        if (tramesh)
        {
            MangPrefight mangPrefight = tramesh.GetComponent<MangPrefight>();
            mangPrefight.SetInstance();
        }
    }

    /// <summary>
    /// Builds joinRoles from the stored team and lets the 3D scene set up and mark its slots from
    /// it; DoRefresh also calls it after the stored list is replaced.
    /// </summary>
    void GetRoleRelateData()
    {
        //初始化参战队列，默认6个，0值占位
        roleConfig = new List<RoleConfig>(XmlSysConfig.RoleList);
        allRoleData = UserInstance.instance.playerExtra.fighters;
        joinRoles = new PlayerDefaultRole();
        GetJoinTeamData();
        joinRoles.gIds = UserInstance.instance.playerExtra.playerDefaultRole.gIds;
        MangPrefight.Instacne.InitRoleMange();
        MangPrefight.Instacne.UpdateJoinTeamState();
    }

    /// <summary>
    /// Copies the stored rIds instead of referencing them, so moving heroes changes only joinRoles
    /// until a save, and ClickBack can find differences between the two lists.
    /// </summary>
    void GetJoinTeamData()
    {
        joinRoles.rIds = new List<int>();
        List<int> tmpJoinRoles = UserInstance.instance.playerExtra.playerDefaultRole.rIds;
        for (int i = 0; i < tmpJoinRoles.Count; i++)
        {
            joinRoles.rIds.Add(tmpJoinRoles[i]);
        }
    }

    /// <summary>
    /// Rebuilds the roster: sorts heroes, updates the power text, clears the grid, then gives
    /// joined heroes a model in their slot and unjoined heroes a grid item. With isAddRole true, as
    /// after a hero is dragged off the team, joined heroes whose model "M"+id already sits in a
    /// slot are skipped so no second model is created.
    /// </summary>
    public void InitScrollViewData(bool isAddRole = false)
    {
        SortFighterData();//根据上阵情况，进行排序
        int tmpfightingPower = PlayerRoleInfo.FindAllFighting(joinRoles);
        curFighting = tmpfightingPower;
        // For example, old 1000 and current 1200 give Show(1000, 200), after which oldFighting
        // becomes 1200.
        GlobalManager.instance.fightingPowerTextController.Show(oldFighting, curFighting - oldFighting);
        oldFighting = curFighting;
        fightStrongthLabel.text = LocalizationManager.GetInstance.Get("key:value:fighting", tmpfightingPower);//置控件
        GameTool.DeleteGridChild(this.grid.gameObject);
        bool flag = false;
        // SortFighterData puts joined heroes last, so walking backwards handles them first, then
        // unjoined heroes from highest rebirth to lowest.
        for (int i = allRoleData.Count - 1; i >= 0; i--)
        {
            int index = 0;
            if (Instance.JudeGetCurRoleIsJoin(allRoleData[i].roleId, out index))
            {
                if (!isAddRole)
                {
                    Instance.AddRoleToPos(allRoleData[i].roleId, index);
                }
                else
                {
                    if (RoleAlreadyAddToPos(allRoleData[i].roleId))
                    {
                        continue;
                    }
                    else
                    {
                        Instance.AddRoleToPos(allRoleData[i].roleId, index);
                    }
                }
            }
            else
            {
                flag = true;
                GameObject itm = grid.gameObject.AddChild(roleItem);
                itm.SetActive(true);
                itm.transform.name = allRoleData[i].roleId.ToString();
                PreFightItem tmpIns = itm.GetComponent<PreFightItem>();
                tmpIns.Init(allRoleData[i], roleConfig, isAddRole);
                // Stores the hero's index in the sorted allRoleData.
                tmpIns.sigleNum = i;
            }
        }
        // flag is set once any unjoined hero gets a grid item; the no-icon object shows only when
        // the grid stays empty.
        objNoIcon.SetActive(!flag);
    }

    /// <summary>
    /// Looks under each of six slots for a child named "M"+roleId, the name AddRoleToPos gives each
    /// model.
    /// </summary>
    private bool RoleAlreadyAddToPos(int roleId)
    {
        for (int i = 0; i < 6; i++)
        {
            Transform tmpTran = MangPrefight.Instacne.posTransform[i].FindChild("M" + roleId);
            if (tmpTran != null)
            {
                return true;
            }
        }
        return false;
    }

    public void InitRoleInfor(int index, int id)
    {
        // Fills the head item of slot index from the owned hero with this id.
        PlayerRole tmpA = allRoleData.Where(a => a.roleId == id).FirstOrDefault();
        prefightRoleItem[index].Init(tmpA, roleConfig);
    }


    //判断当前角色是否已经加入到队伍中
    public bool JudeGetCurRoleIsJoin(int id,out int index)
    {
        // Linear scan over slots; returns the first slot holding id, or -1 with false when none
        // does.
        for (int i = 0; i < joinRoles.rIds.Count; i++)
        {
            if (joinRoles.rIds[i] == id)
            {
                index = i;
                return true;
            }
        }
        index = -1;
        return false;
    }

    /// <summary>
    /// Instantiates the hero's fashion model, names it "M"+roleId so later lookups find it, parents
    /// it to the slot and fills that slot's head item.
    /// </summary>
    public void AddRoleToPos(int roleId,int index)
    {
        GameObject model = Fashion.GetFashionModel(roleId);
        model = (GameObject)GameObject.Instantiate(model);
        model.transform.name = "M" + roleId;
        ModofyRoleProperty(index, model);
        SetRoleAnimationALayer(index, model);
        InitRoleInfor(index, roleId);
    }


    public void MoudleGuier()
    {   
        bool isHasRelation = false;
        foreach (int var in joinRoles.rIds)
        {
            if (var == 0)
            {
                continue;
            }
            isHasRelation = GetRelationResult(var);
            if (isHasRelation)
            {
                break;
            }
        }
    }

    /// <summary>
    /// A relation counts when role1 and role2 are both on the team and role3 and role4, where
    /// nonzero, are too; the first match ends the search. For example, role1=5, role2=8, role3=0,
    /// role4=0 matches any team holding 5 and 8.
    /// </summary>
    private bool GetRelationResult(int roleId)
    {
        List<RelationConf> list = PlayerRoleInfo.ShowRoleConf(roleId);
        bool hasThisRelation = false;
        foreach (RelationConf var in list)
        {
            if (!CheckRoleId(var.role1))
            {
                continue;
            }
            if (!CheckRoleId(var.role2))
            {
                continue;
            }
            if (var.role3 != 0 && !CheckRoleId(var.role3))
            {
                continue;
            }
            if (var.role4 != 0 && !CheckRoleId(var.role4))
            {
                continue;
            }
            hasThisRelation = true;
            break;
        }
        return hasThisRelation;
    }

    private bool CheckRoleId(int id)
    {
        // List.Find returns the matching value or 0 when nothing matches, so the result is true
        // only for a nonzero id present in the team; an id of 0 always gives false.
        int index = joinRoles.rIds.Find((a) => { return a == id; });
        return index == 0 ? false : true;
    }

    public void ModofyRoleProperty(int index, GameObject role)
    {
        role.transform.parent = MangPrefight.Instacne.posTransform[index];
        role.transform.localPosition = MangPrefight.Instacne.roleRelateTrans.localPosition;
        role.transform.localScale = MangPrefight.Instacne.roleRelateTrans.localScale;
        role.transform.localRotation = MangPrefight.Instacne.roleRelateTrans.localRotation;
        SetRoleAnimationALayer(index, role);
    }

    /// <summary>
    /// Starts the idle animation if the model has an Animator; models in slots 0 to 2, with all
    /// their children, move to layer 20, while other slots keep the prefab's layers.
    /// </summary>
    private static void SetRoleAnimationALayer(int index, GameObject role)
    {
        Animator tmpAnimator = role.transform.GetComponent<Animator>();
        if (tmpAnimator != null)
        {
            tmpAnimator.CrossFade("f_TinyIdle", 0.1f);
        }
        if (index < 3)
        {
            role.layer = 20;
            Transform[] tmpTrans = role.transform.GetComponentsInChildren<Transform>();
            foreach (Transform var in tmpTrans)
            {
                var.gameObject.layer = 20;
            }
        }
    }

    /// <summary>
    /// Runs when a dragged hero is dropped over nothing. At least two filled slots are needed: with
    /// one or none, ModofyRoleProperty snaps the model back under its slot and a message is shown.
    /// Otherwise the slot is cleared in MangPrefight's dictionary and in joinRoles, the model is
    /// destroyed and its head item hidden.
    /// </summary>
    private void UnloadCurSelectRoleFromTeam()
    {
        int totalJoin = 0;
        for (int i = 0; i < joinRoles.rIds.Count; i++)
        {
            if (joinRoles.rIds[i] > 0)
            {
                totalJoin++;
            }
        }
        if (totalJoin <= 1)
        {
            ModofyRoleProperty(selectIndex, selectTrans.gameObject);
            GlobalManager.instance.messageController.Show("Keep at least one hero in the team!!!");
            return;
        }
        // The slot is only cleared when MangPrefight tracks this slot index.
        if (MangPrefight.Instacne.dictRoleMange.ContainsKey(selectIndex))
        {
            MangPrefight.Instacne.dictRoleMange[selectIndex] = 0;
            joinRoles.rIds[selectIndex] = 0;
            Destroy(selectTrans.gameObject);
            MangPrefight.Instacne.UpdateJoinTeamState();
            prefightRoleItem[selectIndex].gameObject.SetActive(false);
        }
    }


    bool isClick = false;
    public Vector3 lastPos = Vector3.zero;
    /// <summary>
    /// Handles picking, dragging and dropping hero models with mouse button 0. A press picks a
    /// model when nothing is selected and no tutorial runs, holding moves it, and release moves it
    /// to the slot under the cursor or removes it from the team. A press and release with no
    /// movement also opens the hero's detail window.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (selectTrans == null)
            {

                if (IsGuider)
                {
                    return;
                }
                selectIndex = -1;
                selectRole = false;
                Vector3 clickPoint = Input.mousePosition;
                // Depth 1 gives a world point in front of the camera; the ray runs from the camera
                // through that point.
                clickPoint.z = 1;
                clickPoint = MangPrefight.Instacne.mainCamera.ScreenToWorldPoint(clickPoint);
                Vector3 direction = clickPoint - MangPrefight.Instacne.mainCamera.transform.position;
                Ray ray = new Ray(MangPrefight.Instacne.mainCamera.transform.position, direction * 9999f);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 99999f))
                {
                    // The over-UI check comes after the raycast hits, so a press on a UI widget
                    // never picks a model.
                    if (UICamera.isOverUI)//如果鼠标指针是否在UI上
                    {
                        return;
                    }
                    if (hit.transform.tag.Equals("role"))
                    {
                        // Slot objects tagged "role" are named by their slot index, which parses
                        // to the index into joinRoles.rIds.
                        selectIndex = System.Convert.ToInt32(hit.transform.name);
                        selectRoleId = Instance.joinRoles.rIds[selectIndex];//根据点击不同方格获取角色ID，方便武将上下阵判断
                        // An empty slot holds id 0, so no "M0" child is found and nothing is
                        // picked.
                        selectTrans = hit.transform.FindChild("M" + selectRoleId);
                        if (selectTrans != null)
                        {
                            isClick = true;
                            // The slot's head item is hidden once its model is picked.
                            prefightRoleItem[selectIndex].gameObject.SetActive(false);
                            Vector3 tmpScreenposition = MangPrefight.Instacne.mainCamera.WorldToScreenPoint(selectTrans.transform.position);
                            Vector3 mousePoint = Input.mousePosition;
                            // Projecting the cursor at the model's screen depth measures the
                            // offset in the model's own depth plane.
                            mousePoint.z = tmpScreenposition.z;
                            mousePoint = MangPrefight.Instacne.mainCamera.ScreenToWorldPoint(mousePoint);
                            offsetPos = selectTrans.transform.position - mousePoint;
                            selectRole = true;
                            lastPos = selectTrans.transform.position;
                        }
                    }
                }

            }

        }
        if (Input.GetMouseButton(0))
        {

            if (selectRole)
            {
                Vector3 tmpScreenposition = MangPrefight.Instacne.mainCamera.WorldToScreenPoint(selectTrans.position);
                Vector3 mousePoint = Input.mousePosition;
                mousePoint.z = tmpScreenposition.z;
                mousePoint = MangPrefight.Instacne.mainCamera.ScreenToWorldPoint(mousePoint);
                mousePoint = mousePoint + offsetPos;
                // Keeping the model's current y makes it slide on a horizontal plane while
                // dragged.
                mousePoint.y = selectTrans.position.y;
                selectTrans.position = mousePoint;
                // Any move away from the pick position turns the press into a drag, so the release
                // will not open the detail window.
                if (lastPos != mousePoint)
                {
                    isClick = false;
                }
            }

        }
        if (Input.GetMouseButtonUp(0))
        {

            if (selectRole)
            {
                selectRole = false;
                Vector3 clickPoint = Input.mousePosition;
                clickPoint.z = 1;
                clickPoint = MangPrefight.Instacne.mainCamera.ScreenToWorldPoint(clickPoint);
                Vector3 direction = clickPoint - MangPrefight.Instacne.mainCamera.transform.position;
                ray = new Ray(MangPrefight.Instacne.mainCamera.transform.position, direction * 9999f);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 99999f))
                {
                    // The hit object's name is parsed as the target slot index, so only objects
                    // named with a number can serve as drop targets.
                    MoveSelectRoleThePutDown(hit.transform.name);
                }
                else
                {
                    // Released over nothing: the hero leaves the team unless it is the last, and
                    // the roster is rebuilt with isAddRole true so models still on slots are not
                    // duplicated.
                    UnloadCurSelectRoleFromTeam();
                    selectTrans = null;
                    InitScrollViewData(true);
                }
                // A release without movement still runs the drop handling above before the detail
                // window opens.
                if (isClick)
                {
                    GoToRoleDetailInfo();
                }
            }
        }
    }

    private void GoToRoleDetailInfo()
    {
        SingleRoleInfoController controllor = new SingleRoleInfoController();
        controllor.RoleId = selectRoleId;
        controllor.isOtherPlayer = false;
        controllor.palyerRoleList = UserInstance.instance.playerExtra.fighters;
        UIManager.instance.NextMoudleForNewWin(controllor);
    }

    public void MoveSelectRoleThePutDown(string name)
    {
        // The move itself happens in DoMoveRoleData from the source slot, target slot, role id and
        // model; clearing selectTrans afterwards lets the next press pick again.
        int index = System.Convert.ToInt32(name);
        //武将的上下阵信息进行交换
        MangPrefight.Instacne.DoMoveRoleData(selectIndex, index, selectRoleId, selectTrans);
        selectTrans = null;
    }

    /// <summary>
    /// 上阵武将排在后面
    /// </summary>
    private void SortFighterData()
    {
        List<PlayerRole> tmpNoJoinList = new List<PlayerRole>();//未上阵列表
        List<PlayerRole> tmpJoinLsit = new List<PlayerRole>();//已上阵列表
        //区分上阵武将和非上阵武将进行分类
        for (int i = 0; i < allRoleData.Count; i++)
        {
            // FirstOrDefault yields 0 when the hero is in no slot, so fInfo above 0 means joined;
            // joined heroes keep their allRoleData order.
            int fInfo = joinRoles.rIds.Where(a => a == allRoleData[i].roleId).FirstOrDefault();
            if (fInfo > 0)
            {
                tmpJoinLsit.Add(allRoleData[i]);
            }
            else
            {
                tmpNoJoinList.Add(allRoleData[i]);
            }
        }
        SortNonJoinTeamData(tmpNoJoinList);//针对非上阵的武将进行排序
        //然后把已上阵的武将接在后面
        for (int i = 0; i < tmpJoinLsit.Count; i++)
        {
            tmpNoJoinList.Add(tmpJoinLsit[i]);
        }
        // allRoleData now refers to this new list rather than the player's fighters list.
        allRoleData = tmpNoJoinList;
    }
    /// <summary>
    /// 非上阵的武将按转生由低到高排序
    /// </summary>
    /// <param name="tmpData"></param>
    private void SortNonJoinTeamData(List<PlayerRole> tmpData)
    {
        // Selection sort by rebirth, ascending and in place; the comparison keeps equal values, so
        // ties pick the later element. For example, rebirths [2,0,1]: k=0 finds 0 at index 1 and
        // swaps to [0,2,1]; k=1 finds 1 at index 2 and swaps to [0,1,2].
        PlayerRole lowestRebirthRole;
        for (int k = 0; k < tmpData.Count; k++)
        {
            int pos = k;
            lowestRebirthRole = tmpData[k];
            for (int i = k + 1; i < tmpData.Count; i++)
            {
                lowestRebirthRole = tmpData[i].rebirth > lowestRebirthRole.rebirth ? lowestRebirthRole : tmpData[i];
                // This test runs against the already updated lowestRebirthRole, so pos becomes i
                // exactly when the line above just replaced it with tmpData[i].
                pos = tmpData[i].rebirth > lowestRebirthRole.rebirth ? pos : i;
            }
            if (pos != k)
            {
                PlayerRole tmpChange = tmpData[k];
                tmpData[k] = lowestRebirthRole;
                tmpData[pos] = tmpChange;
            }
        }
    }

    /// <summary>
    /// Returns a warning for the first missing role type, checked in order Defender (class 2),
    /// Healer (class 4), Attacker (class 1 or 3); empty slots are skipped and an empty string means
    /// all three are present. For example, a team of classes 2 and 1 returns the Healer warning.
    /// </summary>
    private string checkPreFight()
    {
        List<int> list = joinRoles.rIds;
        bool tankHas = false;
        bool healerHas = false;
        bool dpsHas = false;
        foreach (var id in list)
        {
            if (id!=0)
            {
                RoleConfig roleConfig = XmlSysConfig.FindRole(id);
                if (roleConfig.roleClass == 2)
                {
                    tankHas = true;
                }
                else if (roleConfig.roleClass == 4)
                {
                    healerHas = true;
                }
                else if (roleConfig.roleClass == 1 || roleConfig.roleClass == 3)
                {
                    dpsHas = true;
                }
            }
        }
        if (!tankHas)
        {
            return "There is no Defender hero in this team you configured, is it sure to save?";
        }
        else if (!healerHas)
        {
            return "There is no Healer hero in this team you configured, is it sure to save?";
        }
        else if (!dpsHas)
        {
            return "There is no Attacker hero in this team you configured, is it sure to save?";
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// At guide step 2 the team is saved by a guide request and the composition check is skipped.
    /// Otherwise an incomplete team asks for confirmation, whose confirm button calls Save while
    /// cancel does nothing.
    /// </summary>
    public void OnClickSaveButton()
    {
        if (IsGuider&&GuiderIns.GetGuiderStep==2)
        {
            ReqGuide reqTest = new ReqGuide();
            reqTest.SetContext(StrictContext.GetDefault());
            reqTest.SaveBattleArray(GuiderSaveFuncCallBack);
            return;
        }
        string needReminder = checkPreFight();
        if (needReminder == string.Empty)
        {
            Save();
        }
        else
        {
            GlobalManager.instance.messageController.Show("Tips", needReminder, LocalizationManager.GetInstance.Get("confirm"), LocalizationManager.GetInstance.Get("cancel"), Save, null);
           
        }
        
    }

    public void Save()
    {
        ReqBattle reqSeverData = new ReqBattle();
        // Sends the current slot ids and gIds; SaveFuncBack handles the answer.
        reqSeverData.SaveBattleArray(SaveFuncBack, joinRoles.rIds, joinRoles.gIds);
    }

    /// <summary>
    /// On success the confirmed slots are written back into the stored team and the main team panel
    /// is rebuilt; on failure only a toast is shown and the stored team keeps its old ids.
    /// </summary>
    void SaveFuncBack(bool isSave)
    {
        if (isSave)
        {
            GlobalManager.instance.msgToastController.Show("Save Success!!!");

            UpDateRidsData();
            UIMainGameTeam.Instance.InitTeamData();
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Save Fail!!!");
        }
    }

    /// <summary>
    /// Copies element by element into the existing stored list, so that list must be at least as
    /// long as joinRoles.rIds and stays a separate object from it.
    /// </summary>
    void UpDateRidsData()
    {
        for (int i = 0; i < joinRoles.rIds.Count; i++)
        {
            UserInstance.instance.playerExtra.playerDefaultRole.rIds[i] = joinRoles.rIds[i];
        }
    }

    /// <summary>
    /// Replaces the stored list with the pushed one and rebuilds joinRoles as a fresh copy; the
    /// grid itself is not rebuilt here.
    /// </summary>
    void DoRefresh(PlayerDefaultRole playerDefault)
    {
        UserInstance.instance.playerExtra.playerDefaultRole.rIds = playerDefault.rIds;
        GetRoleRelateData();
    }
    /// <summary>
    /// Blocked during the tutorial. Compares edited and stored slots by index; any difference
    /// offers save-and-leave or leave-without-saving, otherwise it leaves at once. The stored list
    /// must have at least as many entries as joinRoles.rIds.
    /// </summary>
    public override void ClickBack()
    {
        if (isGuider)
        {
            return;
        }
        List<int> initialTemp = UserInstance.instance.playerExtra.playerDefaultRole.rIds;
        bool tmpNeedSave = false;
        for (int i = 0; i < joinRoles.rIds.Count; i++)
        {
            if (joinRoles.rIds[i] != initialTemp[i])
            {
                tmpNeedSave = true;
                break;
            }
        }
        if (tmpNeedSave)
        {
            GlobalManager.instance.messageController.Show("Tips",
                                                  "The team has changed, do you need to save?",
                                                  LocalizationManager.GetInstance.Get("confirm"),
                                                  LocalizationManager.GetInstance.Get("cancel"),
                                                  BackToHomeWithSave,
                                                  BackToHomeWitoutN);
        }
        else
        {
            BackToHome();
        }
    }

    /// <summary>
    /// Destroys the 3D scene, shows the background texture again and reloads the main team's
    /// resources, then the controller's isDefalutBack flag decides between going home and going
    /// back one step.
    /// </summary>
    void BackToHome()
    {
        if (Instance != null)
        {
            if (Instance.mangPrefight != null)
            {
                GameObject.Destroy(Instance.mangPrefight);
                Instance.mangPrefight = null;
            }
        }
        textureBg.gameObject.SetActive(true);
        UIMainGameView.Instance.ReloadTeamResources();
        if (GetController().isDefalutBack)
        {
            base.ClickHome();
        }
        else
        {
            base.ClickBack();
        }

    }
    /// <summary>
    /// Sends home presses through ClickBack so unsaved changes are still offered for saving.
    /// </summary>
    public override void ClickHome()
    {
        if (isGuider)
        {
            return;
        }
        ClickBack();
    }
    public void BackToHomeWitoutN()
    {
        BackToHome();
    }

    /// <summary>
    /// Saves and leaves through SaveFuncCallBack, which returns home only when the save succeeds.
    /// An incomplete team first shows the composition warning through the message view's PopUpLater
    /// wrapper, invoked right away; cancelling it keeps the player on this screen.
    /// </summary>
    public void BackToHomeWithSave()
    {
        Action action = () =>
        {
            ReqBattle reqSeverData = new ReqBattle();
            reqSeverData.SaveBattleArray(SaveFuncCallBack, joinRoles.rIds, joinRoles.gIds);

            return;
        };
        string needReminder = checkPreFight();
        if (needReminder == string.Empty)
        {
            action();
        }
        else
        {
            Action showMsgView = GlobalManager.instance.messageController.view.PopUpLater(() => 
            {
                GlobalManager.instance.messageController.Show("Tips", needReminder, LocalizationManager.GetInstance.Get("confirm"), LocalizationManager.GetInstance.Get("cancel"), action, null);
            });
            showMsgView();
        }
    }

    /// <summary>
    /// After the ordinary save handling, a successful guide save advances the guide step and sets
    /// the box colliders for step 1; a failure leaves the step as it was.
    /// </summary>
    public void GuiderSaveFuncCallBack(bool isSave)
    {
        SaveFuncBack(isSave);
        if (isSave)
        {
            GuiderIns.GetGuiderStep++;
            GuiderIns.SetBoxColliderByStep(1);
            return;
        }
    }

    public void GuiderCallbackToHome()
    {
        BackToHome();
    }

    public void SaveFuncCallBack(bool isSave)
    {
        SaveFuncBack(isSave);
        if (isSave)
        {
            BackToHome();
        }
    }

    public void OnClickLuckyButton()
    {
        // Opens the lucky-chance window with the current team, including edits that are not saved
        // yet.
        LuakyChanceController contro = new LuakyChanceController();
        contro.joinRoles = joinRoles;
        UIManager.instance.NextMoudleForNewWin(contro);
    }


    public void OnClickPet()
    {
        // GotoHelper decides whether the pet module opens; only then, and only while the 3D scene
        // still exists, are the scene and this view destroyed.
        GotoHelper gotoHelp = new GotoHelper(this);
        bool sign = gotoHelp.OnClickPet();
        if (!sign)
        {
            return;
        }
        if (Instance != null)
        {
            if (Instance.mangPrefight != null)
            {
                GameObject.Destroy(Instance.mangPrefight);
                Instance.mangPrefight = null;
                GameObject.Destroy(Instance.gameObject);
            }
        }
    }


    /// <summary>
    /// When the view is enabled again, the 3D scene kept in mangPrefight is activated with it.
    /// </summary>
    void OnEnable()
    {
        if (mangPrefight != null)
        {
            mangPrefight.SetActive(true);
        }
    }

    void OnDestroy()
    {
        // These checks skip the unsubscribe when the global manager or its event controller no
        // longer exists.
        if (GlobalManager.instance != null && GlobalManager.instance.eventController != null)
        {
            GlobalManager.instance.eventController.PushUpdatePlayerDefault -= DoRefresh;
        }
    }


    /// <summary>
    /// Set from NewbieGuideView.Open in SetGuiderInitData; while true, model picking, ClickBack and
    /// ClickHome do nothing.
    /// </summary>
    bool isGuider = false;//true表示新手引导
    /// <summary>
    /// Set to true when the guide is at step 20,1.
    /// </summary>
    public bool isGuiderSiSi = false;
    public bool IsGuider { get { return isGuider; }
        set
        {
            isGuider = value;
        }
    }
    public GameObject panel_guider;
    void SetGuiderInitData()
    {
        // The tutorial setup runs only while the guide's BigStep is 9 or lower, or at SiSi's step 20,1.
        if (UserInstance.Guider.BigStep > 9 && !UserInstance.Guider.IsStep(20, 1))
        {
            return;
        }
        // The guide view reports whether it opened; only then is the guide panel created as a
        // child of this view with zero local position and unit scale, and its component becomes
        // guiderIns.
        isGuider = NewbieGuideView.Open();
        if (IsGuider)
        {
            NewbieGuideView.Instance.preFightView = this;
            NewbieGuideView.Instance.IsDisable = false;
            NewbieGuideView.Instance.finger.SetActive(false);
            GameObject panelGuider = GameObject.Instantiate(panel_guider);
            panelGuider.SetActive(true);
            panelGuider.transform.parent = transform;
            panelGuider.transform.localPosition = Vector3.zero;
            panelGuider.transform.localScale = Vector3.one;
            PreFightGuider guiderCompont = panelGuider.GetComponent<PreFightGuider>();
            guiderIns = guiderCompont;
            if (UserInstance.Guider.IsStep(20, 1))
            {
                isGuiderSiSi = true;
                // Set before Init so that Init already sees step -1.
                GuiderIns.GetGuiderStep = -1;
                NewbieGuideView.Instance.finger.SetActive(false);
            }
            guiderCompont.Init();
        }
    }

    /// <summary>
    /// index must be 0 to 2; the finger is moved even when state hides it.
    /// </summary>
    public void SetFingerPosByIndex(int index, bool state)
    {
        obj_finger.SetActive(state);
        obj_finger.transform.localPosition = fingerPosLis[index];
    }

    /// <summary>
    /// Guide save request for the step 20,1 path, answered by the ordinary SaveFuncBack.
    /// </summary>
    public void OnClickSaveSiSi()
    {
        ReqGuide reqTest = new ReqGuide();
        reqTest.SetContext(StrictContext.GetDefault());
        reqTest.SaveBattleChenSS(SaveFuncBack);
    }
}
