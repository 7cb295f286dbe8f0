/*
 * Lets the player arrange up to four pets into a saved battle lineup, using a tabbed list of pet
 * head icons beside a 3D scene that shows the pets already placed. InitView loads the 3D prefab
 * and builds petJoinList, a slot-indexed list of pet ids padded to four. It then filters and sorts
 * curPetData for a tab, and UpdateTabPanel starts the ShowPanel coroutine. That coroutine spawns
 * heads for pets not on stage and, on the first pass, places the on-stage models through
 * PetRolePos. LateUpdate raycasts mouse input so a model can be dragged to another slot, or
 * released over empty space to take it off the team. Saving sends petJoinList and, on success,
 * writes it back into UserInstance; leaving compares it with the saved ids and offers to save
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

[NoBackAppearEffect]
public class PetPreFightView : EasyBaseView<PetPreFightController>
{
    /// <summary>
    /// Set in InitView and read by Clear3DScene and BackToHome to reach the live view and its 3D
    /// scene.
    /// </summary>
    public static PetPreFightView Instance;

    /// <summary>
    /// Root of the instantiated 3D lineup scene; this view creates it and destroys it before it
    /// leaves.
    /// </summary>
    [NonSerialized]
    public GameObject goFight3D;

    public GameObject goItem;
    public GameObject grid;
    public GameObject raiseFaceBtn;
    public GameObject saveBtn;
    public GameObject manualBtn;
    public GameObject PrefightBtn;
    public GameObject AutoOnstageBtn;
    public GameObject headGrid;

    /// <summary>
    /// Tab 0 is the All tab and tabs 1 to 4 are the elements; SetRedPoint does nothing unless there
    /// are exactly five tabs.
    /// </summary>
    public List<Transform> tabList;
    /// <summary>
    /// Indexed in step with tabList, so it needs at least as many labels as there are tabs.
    /// </summary>
    public List<UILabel> tabCountLableList;
    /// <summary>
    /// Original local tab positions captured by InitTabPosData; SetTabListAndGridPos pushes tabs
    /// down from these and ResetTabListAndGridPos restores them.
    /// </summary>
    private List<Vector3> orgTabPos = new List<Vector3>();

    /// <summary>
    /// All owned pets, taken from UserInstance; curPetData is the filtered and sorted subset for
    /// the open tab.
    /// </summary>
    private List<PetRoleData> petData;
    public List<PetRoleData> curPetData;

    private List<GameObject> goItemList = new List<GameObject>();

    /// <summary>
    /// Slot-indexed pet ids, where 0 marks an empty slot; GetPetJoinList guarantees at least four
    /// entries.
    /// </summary>
    public List<int> petJoinList;
    /// <summary>
    /// Slot index parsed from the name of the clicked slot object, or -1 when nothing is picked.
    /// </summary>
    private int _selectIndex = -1;
    /// <summary>
    /// Model currently held by the mouse; while it is non-null, a new press does not pick another
    /// model.
    /// </summary>
    private Transform selectTrans;

    public GameObject guideBoxCollider;
    public UITexture guiderBg;

    /// <summary>
    /// Becomes -1 when the player collapses the open tab, and LateUpdate maps that back to tab 0
    /// when it rebuilds.
    /// </summary>
    public int curTabIndex = 0;
    private Vector3 _offsetPos;
    private Ray _ray;

    /// <summary>
    /// Stays true from a successful pick on press until release, and drives the drag in LateUpdate.
    /// </summary>
    private bool _selectPetRole = false;
    private bool _hitPet = false;
    /// <summary>
    /// Counts frames since a pet was pressed, so LateUpdate can tell a quick tap from a drag.
    /// </summary>
    private int _hitFrame = 0;
    private PetRoleData _hitPetRole;

    private bool isAutoOnStage = false;
    private UISprite autoSprite;
    private UIButton aotoSpriteBtn;
    public bool isNewbieGuidMode = false;
    /// <summary>
    /// Four slots that ShowPanel fills with on-stage pets whose models must be spawned.
    /// </summary>
    List<PetRoleData> OnStageRole = new List<PetRoleData>();

    public override void InitView()
    {
        // The order matters: petData and petJoinList must exist before tab filtering and counting,
        // and the 3D scene must exist before PetRolePos uses PetPreFight3D.Instance.
        Instance = this;
        petData = UserInstance.instance.petData;
        petJoinList = GetPetJoinList(UserInstance.instance.playerExtra.playerDefaultRole.pIds);
        LoadPetPreFight3DResources();
        PetPreFight3D.Instance.InitPetRoleManager();

        SetCurPetData(0);
        InitTabPosData();
        // isAddRole is true only here, so the on-stage models are spawned once when the view opens
        // and not on later tab switches.
        UpdateTabPanel(0, curPetData, true);
        GetIsAutoOnStage();
        SetRedPoint();
        guiderBg.mainTextureLater = "UI/Common/content2_panel";

        UIEventListener.Get(saveBtn).onClick = Save;
        UIEventListener.Get(manualBtn).onClick = OnClickManual;
        UIEventListener.Get(PrefightBtn).onClick = OnClickPreFight;
        UIEventListener.Get(raiseFaceBtn).onClick = OnClickRaiseFace;
        UIEventListener.Get(AutoOnstageBtn).onClick = OnClickAutoOnStage;
        UserInstance.CheckSubGuide(16);
        // During guide steps 10 to 19 the newbie guide view is opened and linked to this view.
        if (UserInstance.Guider.SmallStep >= 10 && UserInstance.Guider.SmallStep < 20 && NewbieGuideView.Open())
        {
            NewbieGuideView.Instance.petPreFight = this;
            NewbieGuideView.Instance.ClickFinger();
        }

    }

    /// <summary>
    /// 读取灵宠预览Prefabs
    /// </summary>
    void LoadPetPreFight3DResources()
    {
        // Destroys any scene left over from an earlier call, so repeated initialisation does not
        // stack scenes.
        if (goFight3D != null)
        {
            Destroy(goFight3D);
            goFight3D = null;
        }
        // Loads the prefab asset first; the next line replaces the reference with a scene instance
        // of it.
        goFight3D = GameTool.LoadPrefabByPath("UIPrefab/PetPreFight/PetPreFight3D");
        goFight3D = (GameObject)GameObject.Instantiate(goFight3D);
        // Calls SetInstance on the PetPreFight3D component of the child named Manager, the object
        // that later code reaches through PetPreFight3D.Instance.
        Transform _tranManager = goFight3D.transform.FindChild("Manager");
        if (_tranManager)
        {
            PetPreFight3D _manager = _tranManager.GetComponent<PetPreFight3D>();
            _manager.SetInstance();
        }
    }

    /// <summary>
    /// Copies the saved ids and pads the list with zeros up to four slots, so [12, 7] becomes [12,
    /// 7, 0, 0]; a longer list is kept as it is.
    /// </summary>
    private List<int> GetPetJoinList(List<int> pIds)
    {
        List<int> petJoinlist = new List<int>();
        for (int i = 0; i < pIds.Count; i++)
        {
            petJoinlist.Add(pIds[i]);
        }
        if (petJoinlist.Count < 4)
        {
            int count = 4 - petJoinlist.Count;
            for (int i = 0; i < count; i++)
            {
                petJoinlist.Add(0);
            }
        }
        return petJoinlist;
    }

    /// <summary>
    /// 点击页签
    /// </summary>
    /// <param name="go">Go.</param>
    void OnClickTab(GameObject go)
    {
        //索引
        int tabIndex = go != null ? (int)UIEventListener.Get(go).parameter : 0;

        //重新赋值当前页签数据
        SetCurPetData(tabIndex);

        //重置页签列表位置
        ResetTabListAndGridPos();

        //刷新页签面板
        if (curTabIndex != tabIndex)
        {
            // Clicking another tab rebuilds the heads under it; clicking the tab that is already
            // open collapses it instead, even though curPetData has already been refiltered.
            UpdateTabPanel(tabIndex, curPetData, false);
        }
        else
        {
            curTabIndex = -1;
            GameTool.DeletChild(headGrid.transform);
        }
    }

    /// <summary>
    /// 根据索引设置数据
    /// </summary>
    /// <param name="index">Index.</param>
    void SetCurPetData(int index)
    {
        // An index outside 0 to 4 leaves curPetData unchanged and unsorted.
        if (index < 0 || index > 4) return;
        if (curPetData == null)
            curPetData = new List<PetRoleData>();

        if (curPetData.Count > 0) curPetData.Clear();

        //index 0 代表是全部
        if (index == 0)
        {
            for (int i = 0; i < petData.Count; i++)
            {
                curPetData.Add(petData[i]);
            }
        }
        else
        {
            // Tabs 1 to 4 match pet element values 1 to 4, which are earth, water, fire and wind
            // according to GetTabName.
            for (int i = 0; i < petData.Count; i++)
            {
                if (petData[i].element == index)
                {
                    curPetData.Add(petData[i]);
                }
            }
        }

        SortCurPetData();
    }

    /// <summary>
    /// Runs a bubble sort from the end of the list: higher growth first, then higher quality, then
    /// lower id. For example, (growth 5, quality 2, id 9) followed by (growth 5, quality 3, id 4)
    /// swaps, because the second has higher quality.
    /// </summary>
    void SortCurPetData()
    {
        int length = curPetData.Count - 1;
        for (int i = 0; i < length; i++)
        {
            for (int j = length; j > i; j--)
            {
                //灵宠成长
                if (curPetData[j].growth > curPetData[j - 1].growth)
                {
                    var temp = curPetData[j];
                    curPetData[j] = curPetData[j - 1];
                    curPetData[j - 1] = temp;
                }
                //灵宠品阶
                else if (curPetData[j].growth == curPetData[j - 1].growth)
                {
                    if (curPetData[j].quality > curPetData[j - 1].quality)
                    {
                        var temp = curPetData[j];
                        curPetData[j] = curPetData[j - 1];
                        curPetData[j - 1] = temp;
                    }
                    //灵宠ID
                    else if (curPetData[j].quality == curPetData[j - 1].quality)
                    {
                        if (curPetData[j].id < curPetData[j - 1].id)
                        {
                            var temp = curPetData[j];
                            curPetData[j] = curPetData[j - 1];
                            curPetData[j - 1] = temp;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The All tab lights up if any element tab does; a new pet whose element is outside 1 to 4
    /// lights no tab at all.
    /// </summary>
    void SetRedPoint()
    {
        if (tabList == null || tabList.Count != 5) return;

        bool redpoint = false;
        bool earthRed = false;
        bool waterRed = false;
        bool fireRed = false;
        bool windRed = false;
        for (int i = 0; i < petData.Count; i++)
        {
            switch (petData[i].element)
            {
                case 1:
                    if (petData[i].isNew) earthRed = true;
                    break;
                case 2:
                    if (petData[i].isNew) waterRed = true;
                    break;
                case 3:
                    if (petData[i].isNew) fireRed = true;
                    break;
                case 4:
                    if (petData[i].isNew) windRed = true;
                    break;
            }
        }

        redpoint = earthRed || waterRed || fireRed || windRed;

        tabList[0].GetComponent<UIButton>().SetRedPoint(redpoint);
        tabList[1].GetComponent<UIButton>().SetRedPoint(earthRed);
        tabList[2].GetComponent<UIButton>().SetRedPoint(waterRed);
        tabList[3].GetComponent<UIButton>().SetRedPoint(fireRed);
        tabList[4].GetComponent<UIButton>().SetRedPoint(windRed);
    }

    //初始化页签位置数据
    void InitTabPosData()
    {
        // Clears the list first so a second call does not append duplicate positions.
        orgTabPos.Clear();
        for (int i = 0; i < tabList.Count; i++)
        {
            orgTabPos.Add(tabList[i].localPosition);
            UIEventListener.Get(tabList[i].gameObject).onClick = OnClickTab;
            // The tab index stored as a click parameter is what OnClickTab reads back.
            UIEventListener.Get(tabList[i].gameObject).parameter = i;
            tabCountLableList[i].text = GetTabName(i) + "(" + GetPetTabCount(i) + ")";
        }
    }

    /// <summary>
    /// Counts only pets that are not in petJoinList. For example, with six pets, two on stage and
    /// one fire pet among the other four, the All tab reads 4 and the fire tab reads 1.
    /// </summary>
    int GetPetTabCount(int index)
    {
        int _all = 0, _index = 0;
        int _currentIndex;
        for (int i = 0; i < petData.Count; i++)
        {
            bool onStage = JudeGetCurRoleIsJoin(petData[i].id, out _currentIndex);
            if (!onStage)
            {
                _all++;
                if (petData[i].element == index)
                {
                    _index++;
                }
            }
        }
        return index == 0 ? _all : _index;
    }

    string GetTabName(int index)
    {
        switch (index)
        {
            case 0://全部
                return LocalizationManager.GetInstance.Get("all");
            case 1://土
                return LocalizationManager.GetInstance.Get("land");
            case 2://水
                return LocalizationManager.GetInstance.Get("water");
            case 3://火
                return LocalizationManager.GetInstance.Get("fire");
            case 4://风
                return LocalizationManager.GetInstance.Get("wind");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 更新界面信息
    /// </summary>
    /// <param name="tabIndex">Tab index.</param>
    /// <param name="list">List.</param>
    public void UpdateTabPanel(int tabIndex, List<PetRoleData> list, bool isAddRole = false)
    {
        if (list == null) return;
        if (grid == null || goItemList == null || goItem == null) return;
        // An empty list forces tab 0, so the empty head grid anchors under the All tab.
        if (list.Count == 0) tabIndex = 0;

        // Removes the old heads and forgets them before the coroutine adds the new ones.
        GameTool.DeletChild(headGrid.transform);
        goItemList.Clear();
        StartCoroutine(ShowPanel(tabIndex, list, isAddRole));
    }

    /// <summary>
    /// 设置页签和Grid位置
    /// </summary>
    void SetTabListAndGridPos(int tabIndex, int headCount)
    {
        curTabIndex = tabIndex;
        int rowCount = 0;
        if (headCount > 0)
        {
            // Two heads fit in each row, so this works out the number of rows: 5 heads give 3
            // rows, 4 give 2, 1 gives 1 and 0 gives 0.
            rowCount = headCount % 2 > 0 ? headCount == 1 ? 1 : (headCount / 2 + 1) : headCount / 2;
        }

        int negY = 50;
        // The head grid hangs at a fixed offset of (40, 70) from the open tab's original position.
        headGrid.transform.localPosition = orgTabPos[tabIndex] - new Vector3(40, 70, 0);
        // Tabs after the open one move below the grid, each 50 apart. For example, if tab 1 starts
        // at y 100, cellHeight is 100 and there are 2 rows, the base is 100 - 200 + 50 = -50, so
        // tab 2 goes to -150 and tab 3 to -200. Tabs before the open one stay at the positions
        // ResetTabListAndGridPos gave them.
        float _headGridPosY = orgTabPos[tabIndex].y - headGrid.GetComponent<UIGrid>().cellHeight * rowCount + tabIndex * negY;
        for (int i = tabIndex + 1; i < orgTabPos.Count; i++)
            tabList[i].localPosition = new Vector3(tabList[i].localPosition.x, _headGridPosY - negY * i, 0);
    }

    /// <summary>
    /// 重置页签列表位置信息
    /// </summary>
    void ResetTabListAndGridPos()
    {
        for (int i = 0; i < orgTabPos.Count; i++)
        {
            tabList[i].localPosition = orgTabPos[i];
        }
    }

    public void SetSelectEffect(int petRoleId)
    {
        // Ids of zero or less are ignored, and the highlights that are already on stay as they
        // are.
        if (petRoleId <= 0 || goItemList == null) return;
        for (int i = 0; i < goItemList.Count; i++)
        {
            goItemList[i].transform.FindChild("IsSelect").gameObject.SetActive(false);
        }
        for (int i = 0; i < PetPreFight3D.Instance.goChoiceEffect.Count; i++)
        {
            PetPreFight3D.Instance.goChoiceEffect[i].SetActive(false);
        }
        int index;
        bool onStage = JudeGetCurRoleIsJoin(petRoleId, out index);
        // An on-stage pet is marked by the 3D choice effect of its slot; any other pet is marked
        // by the IsSelect child on the head whose name equals its id.
        if (onStage)
        {
            if (index < PetPreFight3D.Instance.goChoiceEffect.Count)
                PetPreFight3D.Instance.goChoiceEffect[index].SetActive(true);
        }
        else
        {
            for (int i = 0; i < goItemList.Count; i++)
            {
                int roleId = int.Parse(goItemList[i].name);
                if (roleId == petRoleId)
                {
                    GameObject selectGo = goItemList[i].transform.FindChild("IsSelect").gameObject;
                    if (selectGo != null) selectGo.SetActive(true);
                }
            }
        }
    }

    void OnClickItemHeadIcon(GameObject go)
    {

        if (go == null) return;

        // The parameter is set in ShowPanel only outside the newbie guide, so heads created during
        // the guide never reach this handler.
        PetRoleData role = UIEventListener.Get(go).parameter as PetRoleData;
        if (role != null)
        {
            role.isNew = false;
            SinglePetInfoController ctrl = new SinglePetInfoController();
            ctrl.gotoPanelType = SinglePetInfoView.PetInfoType.Details;
            ctrl.petRoleData = role;
            UIManager.instance.NextMoudleForNewWin(ctrl);
            role.isNew = false;
            // Heads are named by pet id in ShowPanel, which is how the clicked pet's head is found
            // and its IsNew marker hidden.
            GameObject goHead = goItemList.Find(a => a.name == role.id.ToString());
            if (goHead != null) goHead.transform.FindChild("IsNew").gameObject.SetActive(false);
            SetRedPoint();
            SetSelectEffect(role.id);
        }
    }

    /// <summary>
    /// Provides four null slots so ShowPanel can assign by slot index from 0 to 3.
    /// </summary>
    void ResetStageRole()
    {
        OnStageRole.Clear();
        for (int i = 0; i < 4; i++)
        {
            OnStageRole.Add(null);
        }
    }

    IEnumerator ShowPanel(int tabIndex, List<PetRoleData> list, bool isAddRole)
    {
        ResetStageRole();
        int count = 0;

        for (int i = 0; i < list.Count; i++)
        {
            int index = -1;
            bool onStage = JudeGetCurRoleIsJoin(list[i].id, out index);
            // On-stage pets get no head; they are only recorded for model spawning when isAddRole
            // is set.
            if (onStage)
            {
                if (isAddRole) OnStageRole[index] = list[i];
            }
            else
            {
                GameObject go = NGUITools.AddChild(headGrid, goItem);
                // The head's name is its pet id, which SetSelectEffect parses with int.Parse and
                // OnClickItemHeadIcon matches.
                go.name = list[i].id.ToString();
                PetHeadIDrag petHead = go.GetComponent<PetHeadIDrag>();
                if (petHead != null) petHead.SetPetRoleInfo(list[i]);
                // While the guide view exists, dragging the scroll view from a head is turned off
                // and no click handler is attached.
                if (NewbieGuideView.Instance != null) go.GetComponent<UIDragScrollView>().enabled = false;
                else
                {
                    UIEventListener.Get(go).onClick = OnClickItemHeadIcon;
                    UIEventListener.Get(go).parameter = list[i];
                }
                go.SetActive(true);
                goItemList.Add(go);
                count++;
            }
        }

        // The grid and scroll view are reset after all heads are added, so the layout matches the
        // new child count.
        UIGrid tempGrid = headGrid.GetComponent<UIGrid>();
        if (tempGrid != null) tempGrid.Reposition();

        UIScrollView tempScroll = headGrid.transform.parent.GetComponent<UIScrollView>();
        if (tempScroll != null) tempScroll.ResetPosition();

        SetTabListAndGridPos(tabIndex, count);

        // Model spawning begins a frame later, and each slot's model is placed one at a time with
        // frame waits around each.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < 4; i++)
        {
            if (OnStageRole[i] != null)
            {
                yield return new WaitForEndOfFrame();
                yield return StartCoroutine(PetRolePos(OnStageRole[i], i));
                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
    }

    /// <summary>
    /// 在队伍中摆好灵宠模型及红点 土水火风特效
    /// </summary>
    /// <returns>The role position.</returns>
    /// <param name="petRole">Pet role.</param>
    /// <param name="index">Index.</param>
    public IEnumerator PetRolePos(PetRoleData petRole, int index)
    {
        // Clears the pet's new flag and refreshes the tab red points before the model loads.
        if (petRole == null || index < 0) yield break;
        if (petRole.isNew) petRole.isNew = false;
        SetRedPoint();

        yield return new WaitForEndOfFrame();
        // If no model exists for this modelId, the coroutine stops silently, so no element effect
        // is added and the labels are not refreshed.
        GameObject role = Fashion.GetFashionModel(petRole.modelId);

        if (role == null) yield break;
        yield return new WaitForEndOfFrame();
        role = (GameObject)GameObject.Instantiate(role);
        // Deactivates every active object tagged TeXiao in the scene before the new model is
        // shown.
        GameObject[] fxs = GameObject.FindGameObjectsWithTag("TeXiao");
        for (int i = 0; i < fxs.Length; i++)
        {
            fxs[i].SetActive(false);
        }
        yield return new WaitForEndOfFrame();
        role.SetActive(true);
        // LateUpdate finds the model under a slot by this "M" plus modelId name.
        role.transform.name = "M" + petRole.modelId;
        Animator ani = role.GetComponent<Animator>();
        // Assumes the model carries an Animator and starts it on the f_Hit state.
        ani.Play("f_Hit");
        ModofyRoleProperty(index, role, petRole.petScale);
        yield return new WaitForEndOfFrame();
        PetPreFight3D.Instance.AddElementEffect(index, petRole.element, petRole.name, petRole.growth);
        yield return new WaitForEndOfFrame();
        // Tab counts are refreshed last, after the placement has finished.
        for (int i = 0; i < tabList.Count; i++)
            tabCountLableList[i].text = GetTabName(i) + "(" + GetPetTabCount(i) + ")";
    }

    public void ModofyRoleProperty(int index, GameObject role, Vector3 petScale)
    {
        // Only slots 0 to 3 are accepted; the model is parented to that slot and takes its local
        // position and rotation from roleRelateTrans, with the pet's own scale.
        if (index < 0 || index > 3 || role == null) return;
        role.transform.parent = PetPreFight3D.Instance.posTransform[index];
        role.transform.localPosition = PetPreFight3D.Instance.roleRelateTrans.localPosition;
        role.transform.localScale = petScale;
        role.transform.localRotation = PetPreFight3D.Instance.roleRelateTrans.localRotation;
    }

    void UnloadCurSelectRoleFromTeam(int index)
    {
        // Acts only if the 3D manager tracks this slot; it then empties the slot in both the
        // manager and petJoinList and destroys the dragged model, so selectTrans must still be
        // set.
        if (index < 0 || index > 3 || petJoinList == null || petJoinList.Count <= 0) return;
        if (PetPreFight3D.Instance.dictPetRoleManager.ContainsKey(index))
        {
            PetPreFight3D.Instance.dictPetRoleManager[index] = 0;
            petJoinList[index] = 0;
            Destroy(selectTrans.gameObject);
            PetPreFight3D.Instance.UpdateJoinTeamState();
            PetPreFight3D.Instance.DelectElementEffect(index);
        }
    }

    /// <summary>
    /// Returns the first slot holding the id; for example, with [12, 7, 0, 0] an id of 7 gives true
    /// and index 1.
    /// </summary>
    public bool JudeGetCurRoleIsJoin(int id, out int index)
    {
        if (petJoinList == null || petJoinList.Count <= 0)
        {
            index = -1;
            return false;
        }

        for (int i = 0; i < petJoinList.Count; i++)
        {
            if (petJoinList[i] == id)
            {
                index = i;
                return true;
            }
        }

        index = -1;
        return false;
    }

    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A new pick happens only when no model is held; the pick state is reset first, so a
            // miss leaves nothing selected.
            if (selectTrans == null)
            {
                _selectIndex = -1;
                _selectPetRole = false;

                var mos = Input.mousePosition;
                // Builds a ray from the camera through the mouse point at depth 1, so the
                // direction follows the cursor.
                mos.z = 1;
                mos = PetPreFight3D.Instance.mainCamera.ScreenToWorldPoint(mos);
                Vector3 dir = (mos - PetPreFight3D.Instance.mainCamera.transform.position);
                Ray ray = new Ray(PetPreFight3D.Instance.mainCamera.transform.position, dir * 9999);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 99999))
                {
                    // Presses over NGUI widgets are ignored even if the ray hit a 3D collider.
                    if (UICamera.isOverUI)
                    {
                        return;
                    }
                    if (hit.transform.tag.Equals("role"))
                    {
                        // Slot colliders are tagged role and named by their slot index, which maps
                        // to the pet id in petJoinList.
                        _selectIndex = System.Convert.ToInt32(hit.transform.name);
                        PetRoleData role = petData.Find(a => a.id == petJoinList[_selectIndex]);
                        int modelId = 0;
                        if (role != null)
                        {
                            modelId = role.modelId;
                            _hitPetRole = role;
                            _hitPet = true;
                        }
                        selectTrans = hit.transform.FindChild("M" + modelId);
                        if (selectTrans != null)
                        {
                            Vector3 screenPos = PetPreFight3D.Instance.mainCamera.WorldToScreenPoint(selectTrans.transform.position);
                            Vector3 mousePos = Input.mousePosition;
                            mousePos.z = screenPos.z;
                            mousePos = PetPreFight3D.Instance.mainCamera.ScreenToWorldPoint(mousePos);
                            // Keeps the offset between the grab point and the model, so the model
                            // does not jump to the cursor when the drag starts.
                            _offsetPos = selectTrans.transform.position - mousePos;
                            _selectPetRole = true;
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButton(0) && _selectPetRole)
        {
            // The model follows the cursor at its own screen depth while its height stays fixed,
            // so it slides across a horizontal plane.
            Vector3 screenPos = PetPreFight3D.Instance.mainCamera.WorldToScreenPoint(selectTrans.position);
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = screenPos.z;
            mousePos = PetPreFight3D.Instance.mainCamera.ScreenToWorldPoint(mousePos);
            mousePos += _offsetPos;
            mousePos.y = selectTrans.position.y;
            selectTrans.position = mousePos;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (_selectPetRole == true)
            {
                _selectPetRole = false;
                var mos = Input.mousePosition;
                mos.z = 1;
                mos = PetPreFight3D.Instance.mainCamera.ScreenToWorldPoint(mos);
                Vector3 dir = (mos - PetPreFight3D.Instance.mainCamera.transform.position);
                _ray = new Ray(PetPreFight3D.Instance.mainCamera.transform.position, dir * 9999);
                RaycastHit hit;
                // A release over a collider treats that collider's name as the target slot; a
                // release over nothing takes the pet off the team.
                if (Physics.Raycast(_ray, out hit, 99999))
                {
                    MoveSelectRoleThePutDown(hit.transform.name);
                }
                else
                {
                    // The id is read before UnloadCurSelectRoleFromTeam sets the slot to 0, so the
                    // returned pet's head can be highlighted afterwards.
                    int roleId = petJoinList[_selectIndex];
                    UnloadCurSelectRoleFromTeam(_selectIndex);
                    selectTrans = null;
                    // Rebuilds the heads so the returned pet reappears, using tab 0 when the tab
                    // list is collapsed.
                    UpdateTabPanel(curTabIndex == -1 ? 0 : curTabIndex, curPetData, false);
                    for (int i = 0; i < tabList.Count; i++)
                        tabCountLableList[i].text = GetTabName(i) + "(" + GetPetTabCount(i) + ")";
                    SetSelectEffect(roleId);
                }
            }
        }

        // The tap window closes 50 frames after a pet was pressed.
        if (_hitPet)
        {
            _hitFrame++;
            if (_hitFrame > 50)
            {
                _hitPet = false;
                _hitFrame = 0;
            }
        }
        // A release within fewer than 10 frames of the press counts as a tap and opens the pet's
        // details; this runs after the release branch above has already handled the drop.
        if (Input.GetMouseButtonUp(0) && _hitPet && _hitFrame < 10)
        {
            SinglePetInfoController ctrl = new SinglePetInfoController();
            ctrl.gotoPanelType = SinglePetInfoView.PetInfoType.Details;
            ctrl.petRoleData = _hitPetRole;
            UIManager.instance.NextMoudleForNewWin(ctrl);
            _hitPet = false;
            _hitFrame = 0;
        }

    }

    public void MoveSelectRoleThePutDown(string name)
    {
        // Only indices 0 to 3 are passed to PetPreFight3D.DoMoveRoleData and clear the held model.
        int index = System.Convert.ToInt32(name);
        if (index >= 0 && index < 4)
        {
            PetPreFight3D.Instance.DoMoveRoleData(_selectIndex, index);
            selectTrans = null;
        }
    }

    static void OnClickManual(GameObject go)
    {
        if (go == null) return;
        HandBookController ctrl = new HandBookController();
        ctrl.type = 2;
        UIManager.instance.NextMoudleForNewMoudle(ctrl);
    }

    void OnClickPreFight(GameObject go)
    {
        // Missing saved entries count as 0, so a saved [12, 7] equals the padded [12, 7, 0, 0] and
        // is treated as unchanged.
        if (go == null) return;
        //比较数据是否变化，有变化弹出框，提示保存阵容数据
        List<int> orgPetJoinList = UserInstance.instance.playerExtra.playerDefaultRole.pIds;
        bool arrayChanged = false;
        for (int i = 0; i < petJoinList.Count; i++)
        {
            int orgId = i < orgPetJoinList.Count ? orgPetJoinList[i] : 0;
            if (petJoinList[i] != orgId)
            {
                arrayChanged = true;
                break;
            }
        }

        if (arrayChanged)
        {
            // Confirming saves and moves on only if the save succeeds; cancelling keeps the player
            // on this view.
            GlobalManager.instance.messageController.Show("阵容部署", "阵容部署已经改变，是否保存？", "保存", "取消", () =>
            {
                ReqPet req = new ReqPet();
                req.SaveBattleArray(CallBackSaveAdnGotoPrefingt, petJoinList);
            }, null);
        }
        else
        {
            GotoPrefingtPanel();
        }
    }

    void Clear3DScene()
    {
        if (Instance != null)
        {
            if (Instance.goFight3D != null)
            {
                Destroy(Instance.goFight3D);
                Instance.goFight3D = null;
                Destroy(Instance.gameObject);//关掉自身，不然页签列表会返回到第一页
            }
        }
    }

    /// <summary>
    /// On success this stores the petJoinList instance itself, while CallBackSavePetArray stores a
    /// copy because its view stays open and keeps editing the list.
    /// </summary>
    void CallBackSaveAdnGotoPrefingt(bool b)
    {
        if (petJoinList == null || petJoinList.Count <= 0) return;
        if (b)
        {
            UserInstance.instance.playerExtra.playerDefaultRole.pIds = petJoinList;
            SetAutoOnStageToPlayerPrefs();
            GlobalManager.instance.msgToastController.Show("Save Success!!!");
            GotoPrefingtPanel();
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Save Fail!!!");
        }
    }

    void GotoPrefingtPanel()
    {
        // The 3D scene and this view are destroyed before the pre-fight module opens.
        Clear3DScene();
        UIManager.instance.NextMoudle(new PreFightController());
    }

    void OnClickRaiseFace(GameObject go)
    {
        if (go == null) return;
        ArmyInformationController aic = new ArmyInformationController();
        aic.forceNoStaticTop = new Boolable(false);
        // The army information window closes itself through its own TurnOutAndDestroy instead of
        // the default close.
        aic.OverrideClickClose = () => aic.TurnOutAndDestroy();
        aic.IsFromPetPreFightPanel = true;
        UIManager.instance.NextMoudleForNewWin(aic);
    }

    void OnClickAutoOnStage(GameObject go)
    {
        // Turning the mode on first asks for confirmation, and the dialog callback does the
        // toggle; turning it off toggles at once.
        if (!isAutoOnStage)
        {
            GlobalManager.instance.messageController.Show(string.Empty, "自动出宠状态，战斗将按照灵宠排序自动出战无需选择", SetAotuIconState);
        }
        else
        {
            SetAotuIconState();
        }
    }

    void SetAotuIconState()
    {
        // The sprite is chosen from the state before the toggle, so switching on shows auto, which
        // matches what GetIsAutoOnStage shows for the on state.
        autoSprite.spriteName = isAutoOnStage == true ? "select" : "auto";
        aotoSpriteBtn.normalSprite = isAutoOnStage == true ? "select" : "auto";
        isAutoOnStage = !isAutoOnStage;
        SetAutoOnStageToPlayerPrefs();
    }

    void GetIsAutoOnStage()
    {
        autoSprite = AutoOnstageBtn.GetComponent<UISprite>();
        aotoSpriteBtn = AutoOnstageBtn.GetComponent<UIButton>();
        // If the button has no UISprite, the stored state is never read and the mode stays off.
        if (autoSprite == null) return;
        string state = PlayerPrefs.GetString(UserInstance.UserData.playerId + "PetAutoOnStage");
        // Any non-empty stored string means the mode is on; the key is the player id followed by
        // PetAutoOnStage.
        isAutoOnStage = System.String.IsNullOrEmpty(state) ? false : true;
        autoSprite.spriteName = isAutoOnStage == true ? "auto" : "select";
        aotoSpriteBtn.normalSprite = isAutoOnStage == true ? "auto" : "select";
    }

    void SetAutoOnStageToPlayerPrefs()
    {
        // Stores the on-stage ids each followed by a semicolon, so [12, 0, 7, 0] becomes "12;7;".
        // With every slot empty the string is empty and reads back as off.
        if (isAutoOnStage && petJoinList != null && petJoinList.Count > 0)
        {
            string state = string.Empty;
            for (int i = 0; i < petJoinList.Count; i++)
            {
                if (petJoinList[i] > 0)
                {
                    state += petJoinList[i] + ";";
                }
            }
            PlayerPrefs.SetString(UserInstance.UserData.playerId + "PetAutoOnStage", state);
        }
        else
        {
            // When the mode is off, null is written, and GetIsAutoOnStage treats null or empty as
            // off.
            PlayerPrefs.SetString(UserInstance.UserData.playerId + "PetAutoOnStage", null);
        }
    }


    void Save(GameObject go)
    {
        if (go == null) return;
        if (petJoinList == null || petJoinList.Count <= 0) return;
        ReqPet req = new ReqPet();
        req.SaveBattleArray(CallBackSavePetArray, petJoinList);
    }

    void CallBackSavePetArray(bool b)
    {
        if (petJoinList == null || petJoinList.Count <= 0) return;
        if (b)
        {
            // Stores a copy, so later edits in this view do not change the saved ids until the
            // next successful save.
            UserInstance.instance.playerExtra.playerDefaultRole.pIds = new List<int>(petJoinList);
            SetAutoOnStageToPlayerPrefs();
            GlobalManager.instance.msgToastController.Show("Save Success!!!");
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Save Fail!!!");
        }
    }


    //点击返回，当阵容数据改变时提示是否保存
    public override void ClickBack()
    {
        List<int> orgPetJoinList = UserInstance.instance.playerExtra.playerDefaultRole.pIds;
        bool arrayChanged = false;

        // Uses the same comparison as OnClickPreFight, with missing saved entries counted as 0.
        for (int i = 0; i < petJoinList.Count; i++)
        {
            int orgId = i < orgPetJoinList.Count ? orgPetJoinList[i] : 0;
            if (petJoinList[i] != orgId)
            {
                arrayChanged = true;
                break;
            }
        }
        if (arrayChanged)
        {
            // Both choices leave the view; saving first waits for the server reply.
            GlobalManager.instance.messageController.Show("阵容部署", "Lineup deployment has changed, is it saved?", "保存", "取消", BackToHomeWithSave, BackToHomeWitoutN);
        }
        else
        {
            BackToHome();
        }
    }

    void BackToHome()
    {
        if (Instance != null)
        {
            if (Instance.goFight3D != null)
            {
                Destroy(Instance.goFight3D);
                Instance.goFight3D = null;
            }
        }
        // Calls the base ClickHome directly, because this class overrides ClickHome to run the
        // unsaved-change check, which would prompt again.
        base.ClickHome();
    }

    public void BackToHomeWitoutN()
    {
        BackToHome();
    }

    public void BackToHomeWithSave()
    {
        // With an empty lineup nothing is sent and the view does not leave.
        if (petJoinList == null || petJoinList.Count <= 0) return;
        ReqPet req = new ReqPet();
        req.SaveBattleArray(CallBackSavePet, petJoinList);
    }

    void CallBackSavePet(bool b)
    {
        // Shows the save result, then leaves whether or not the save succeeded.
        CallBackSavePetArray(b);
        BackToHome();
    }

    public override void ClickHome()
    {
        // The home button goes through the same unsaved-change check as the back button.
        ClickBack();
    }


    public void SetGuiderBoxCollider(bool state)
    {
        // Enabling guide mode turns on the blocking collider and closes the guide view, so
        // NewbieGuideView.Instance must exist when state is true.
        guideBoxCollider.SetActive(state);
        isNewbieGuidMode = state;
        if (state == true) NewbieGuideView.Instance.Close();
    }

    public void ContinieNewBieGuide()
    {
        // Reopens the guide view and links it to this view again so the guide can continue.
        NewbieGuideView.Open();
        NewbieGuideView.Instance.petPreFight = this;
    }

    public void GuideOnClickSave()
    {
        // The guide's save goes through ReqGuide with the default context but reuses the normal
        // save callback.
        ReqGuide req = new ReqGuide();
        req.SetContext(StrictContext.GetDefault());
        req.FirstSavePetBattleArray(CallBackSavePetArray, petJoinList);
    }

    public void GuideOnClickClose()
    {
        // Closing from the guide runs the same unsaved-change check as the back button.
        ClickBack();
    }

}
