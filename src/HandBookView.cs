/*
 * Handbook screen with four top tabs, roles, furniture, pets and fashion, each with its own row of
 * sub-tab buttons. InitView builds every catalog list once and sorts each into ascending quality
 * buckets, then InitDate shows the chosen tab's button container and rebuilds one shared grid from
 * the filtered list. It also sets the owned/total label for that list. Top-tab clicks reset the
 * sub-tab to 0, while sub-tab clicks reuse the stored top index. The furniture list is static and
 * is cleared before it is refilled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 图鉴界面
/// </summary>
public class HandBookView : EasyBaseView<HandBookController> {


    /// <summary>
    /// 顶部按钮列表
    /// </summary>
    public List<UIToggle> topButtonList;//0角色,1家具,2宠物,3时装
    /// <summary>
    /// 角色的子类按钮
    /// </summary>
    public List<UIToggle> roleButtonList;//0全部1指挥官,2突击位,3射击位,4远程位,5辅助位,6防卫位
    /// <summary>
    /// 家具的子类按钮
    /// </summary>
    public List<UIToggle> fitmentButtonList;//0全部,1装饰,2装修,3家具
    /// <summary>
    /// 时装的子类按钮
    /// </summary>
    public List<UIToggle> fashionButtonList;//全部

    /// <summary>
    /// Sub-tab index n shows pets whose element equals n; index 0 shows all pets.
    /// </summary>
    public List<UIToggle> petButtonList;//全部

    /// <summary>
    /// 描述标签
    /// </summary>
    public UILabel descriptionLabel;
    /// <summary>
    /// 展示角色选项的表格
    /// </summary>
    public GameObject grid;
    /// <summary>
    /// 角色头像
    /// </summary>
    public GameObject handBookRoleItem;
    /// <summary>
    /// 家具按钮
    /// </summary>
    public GameObject fitmentItem;
    /// <summary>
    /// 时装按钮
    /// </summary>
    public GameObject fashionItem;

    public GameObject petItem;

    /// <summary>
    /// 当前顶部菜单选中的按钮id
    /// </summary>
    private int top_index = 0;

    /// <summary>
    /// 右侧的菜单选中的按钮id
    /// </summary>
    private int right_index = 0;

	///页面按钮的父层
	public List<GameObject> buttonContainer;
	///当前页面父层类型
	TopType curTopType;

	public enum TopType
	{
		Role = 0,
		Furniture = 1,
		Pet = 2,
		Fashion = 3,
	}

    /// <summary>
    /// 枚举，存储家具类型编号
    /// </summary>
	enum FitmentType {
        /// <summary>
        /// Values other than All are compared directly with HouseItem.type, so each must equal the
        /// config's type code.
        /// </summary>
        All = 0,
        Decoration = 900,
        fitment = 1000,
        Furniture = 1100
    }

    /// <summary>
    /// 图鉴当前类型的菜单界面
    /// </summary>
    List<TempRole> RoleList = new List<TempRole>();

    /// <summary>
    /// Static, so it is shared by every instance and cleared at the start of GetHouseItemList.
    /// </summary>
    public static List<HouseItem> houseItemList = new List<HouseItem>();

    List<RoleGarmentConf> roleGarment = new List<RoleGarmentConf>();

    List<PetRoleData> PetData = new List<PetRoleData>();

    /// <summary>
    /// 界面初始化接口，网络数据请求结束后会自动回调
    /// </summary>
    public override void InitView() {
        //获取角色数据
        GetRoleTypeList();
        //获取家具类型
        GetHouseItemList();
        //获取时装类型
        GetFashionItemList();
        //获取宠物数据
        GetPetDataList();
        //添加按钮事件
        SetOnClickEvent();

        // The controller's type picks the first top tab, and right_index is still 0 at this point.
        top_index = GetController().type;
        InitDate(top_index, right_index);
    }

    /// <summary>
    /// 根据参数，初始化页面
    /// </summary>
    /// <param name="itemIndex">顶部菜单的index</param>
    /// <param name="index">右侧菜单子类的index</param>
    private void InitDate(int itemIndex, int index) {
        foreach (GameObject container in buttonContainer){
        	container.SetActive(false);
        }
        // buttonContainer is indexed by the top tab, so its order must match topButtonList and the
        // cases below; an index with no case only toggles containers.
        buttonContainer[itemIndex].SetActive(true);
        switch (itemIndex) {
            case 0:
            	curTopType = TopType.Role;
                UpdateRole(index);
                break;
            case 1:
            	curTopType = TopType.Furniture;
                UpdateFitment(index);
                break;
            case 2:
            	curTopType = TopType.Pet;
                UpdatePet(index);
                break;
            case 3:
            	curTopType = TopType.Fashion;
                UpdateFashion(index);
                break;
        }
        //为了解决ios闪退问题，延后一帧对headbook页面初始化
        StartCoroutine(delaySetToggle (itemIndex));
    }


    private IEnumerator delaySetToggle(int index){
        yield return new WaitForEndOfFrame();
        // Runs one frame after the grid rebuild so that the top toggle state is set only after it.
        topButtonList[index].Set(true);
    }

    /// <summary>
    /// 获取角色数据
    /// </summary>
    private void GetRoleTypeList() {
        List<RoleConfig> tempList = new List<RoleConfig>();
        foreach (RoleConfig config in XmlSysConfig.RoleList) {
            if (config.display) {
                tempList.Add(config);
            }
        }
        for (int i = 0; i < tempList.Count; i++) {
            TempRole tempRole = new TempRole();
            tempRole.role = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == tempList[i].id);
            // isHave is 1 when the player has a fighter with this role id; rebirth falls back to 0
            // for unowned roles.
            tempRole.isHave = tempRole.role != null ? 1 : 0;
            tempRole.roleClass = tempList[i].roleClass;
            tempRole.roleId = tempList[i].id;
            tempRole.roleConfig = tempList[i];
            // roleType is only ever 0 for master roles or 1 for the rest, which UpdateRole filters
            // on.
            tempRole.roleType = tempList[i].isMaster ? 0 : 1;
            tempRole.rebirth = tempRole.role == null ? 0 : tempRole.role.rebirth;
            RoleList.Add(tempRole);
        }
        RoleList = SortItemByQuality(RoleList);

    }

    /// <summary>
    /// 获取家具类型
    /// </summary>
    private void GetHouseItemList() {
        houseItemList.Clear();
        List<HouseItem> list = XmlSysConfig.houseItem;
        for (int i = 0; i < list.Count; i++) {
            //排除1-100装饰
            if (list[i].type >= 900) {
                houseItemList.Add(list[i]);
            }
        }
        houseItemList = SortItemByQuality(houseItemList);
    }

    /// <summary>
    /// 获取宠物数据
    /// </summary>
    private void GetPetDataList() {
        int len = XmlSysConfig.PetConfig.Count;
        for (int i = 0; i < len; i++) {
            PetData.Add(new PetRoleData(XmlSysConfig.PetConfig[i]));
        }
        PetData = SortItemByQuality(PetData);
    }

    /// <summary>
    /// 获取时装类型
    /// </summary>
    private void GetFashionItemList() {

        roleGarment = XmlSysConfig.roleGarment;

    }
    /// <summary>
    /// 获取角色h阶数
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    int  GetQualityByPhase(int roleId){
        var playerRole = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == roleId);
        // Owned roles use their rebirth as the phase and unowned ones the config quality, and
        // HeadIconItem maps the phase to a bucket index that must fall in 0–6.
        var phase = playerRole==null?XmlSysConfig.FindRole(roleId).quality:playerRole.rebirth;
        return HeadIconItem.GetIndexByPhase(roleId, phase);
    }

    /// <summary>
    /// 对角色数据进行排序
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private List<TempRole> SortItemByQuality(List<TempRole> list) {
        //角色品质是1-6
        int size = 6;
        //对所有品质分类
        Dictionary<int, List<TempRole>> dict = new Dictionary<int, List<TempRole>>(size);

        // Seven buckets, 0 through 6, are created; the size of 6 is only a capacity hint to the
        // dictionary.
        for (int i = 0; i <= size; i++) {
            dict.Add(i, new List<TempRole>());
        }

        foreach (TempRole temp in list) {
            int qua = GetQualityByPhase(temp.roleId);
            // Bucket sort that keeps the original order within a quality: qualities [3, 1, 3, 2]
            // come out as 1, 2, 3, 3, with the two 3s in their input order.
            dict[qua].Add(temp);
        }

        List<TempRole> result = new List<TempRole>();

        //将每种品质合并到result
        for (int i = 0; i <= size; i++) {
            result.AddRange(dict[i]);
        }

        return result;
    }

    /// <summary>
    /// 对家具数据进行排序
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private List<HouseItem> SortItemByQuality(List<HouseItem> list) {
        //角色品质是1-6
        int size = 6;
        //对所有品质分类
        Dictionary<int, List<HouseItem>> dict = new Dictionary<int, List<HouseItem>>(size);

        // Furniture buckets run from 1 to 6 only, so every item's base quality must lie in that
        // range for the lookup below to succeed.
        for (int i = 1; i <= size; i++) {
            dict.Add(i, new List<HouseItem>());
        }

        foreach (var item in list) {
            int qua = Global.GetItemBaseById(item.id).quality;
           
            dict[qua].Add(item);
        }

        List<HouseItem> result = new List<HouseItem>();

        //将每种品质合并到result
        for (int i = 1; i <= size; i++) {
            result.AddRange(dict[i]);
        }

        return result;
    }

    private List<PetRoleData> SortItemByQuality(List<PetRoleData> list) {
        //角色品质是1-6
        int size = 6;
        //对所有品质分类
        Dictionary<int, List<PetRoleData>> dict = new Dictionary<int, List<PetRoleData>>(size);

        // Pet buckets cover 0 through 6, so each pet's quality must lie in that range.
        for (int i = 0; i <= size; i++) {
            dict.Add(i, new List<PetRoleData>());
        }

        foreach (var item in list) {
            int qua = item.quality;

            dict[qua].Add(item);
        }

        List<PetRoleData> result = new List<PetRoleData>();

        //将每种品质合并到result
        for (int i = 0; i <= size; i++) {
            result.AddRange(dict[i]);
        }

        return result;
    }



    private void UpdateRole(int index) {
        List<TempRole> result = new List<TempRole>();
        // Index 0 reuses RoleList itself; index n keeps roles whose roleType is n - 1, so only
        // indices 1 and 2 can match any role.
        if (index == 0) {
            result = this.RoleList;
        } else {
            for (int i = 0; i < RoleList.Count; i++) {
                if (RoleList[i].roleType == index - 1) {
                    result.Add(RoleList[i]);
                }
            }
        }

        UpDateRoleData(result);

    }

    /// <summary>
    /// 更新界面，家具类型
    /// </summary>
    /// <param name="index"></param>
    private void UpdateFitment(int index) {
       
		// An index outside 0–3 matches no case and leaves the grid as it was.
		switch (index) {
			///"全部"按钮
			case 0:
               
				UpDatefitmentDate(FitmentType.All, true);
				break;
			///"装饰"按钮
			case 1:
            
				UpDatefitmentDate(FitmentType.Decoration, false);
				break;
			///"装修"按钮
			case 2:
            
				UpDatefitmentDate(FitmentType.fitment, false);
				break;
			///"家具"按钮
			case 3:
            
				UpDatefitmentDate(FitmentType.Furniture, false);
				break;
		}

    }

    /// <summary>
    /// 更新界面，宠物类型
    /// </summary>
    /// <param name="index"></param>
    private void UpdatePet(int index) {
        List<PetRoleData> result = new List<PetRoleData>();
        if (index == 0) {
            result = this.PetData;
        } else {
            for (int i = 0; i < PetData.Count; i++) {
                if (PetData[i].element == index) {
                    result.Add(PetData[i]);
                }
            }
        }
        // Also selects the matching pet toggle, so index must be a valid position in
        // petButtonList.
        petButtonList[index].Set(true);
        this.UpdatePetData(result);
    }

    private void UpdateFashion(int index) {

        switch (index) {
            case 0:
                UpDateFashionData(roleGarment);
                break;
            case 1:
                UpDateFashionData(roleGarment);
                break;
            case 2:
                UpDateFashionData(roleGarment);
                break;
        }

    }



    /// <summary>
    /// 显示界面，角色数据
    /// </summary>
    private void UpDateRoleData(List<TempRole> list) {
        if (list == null) {
            return;
        }
		//整体grid的参数设置
		grid.transform.localPosition = new Vector3 (-7.6f, -2f, 0);
        UIGrid g=grid.GetComponent<UIGrid>();
		g.cellWidth = 119;
		g.cellHeight = 122.9f;
		g.maxPerLine = 6;
        // Old cells are destroyed before the new ones are added.
        GameTool.DeleteGridChild(grid);
        for (int i = 0; i < list.Count; i++) {
            TempRole item = list[i];
            GameObject go = NGUITools.AddChild(grid, handBookRoleItem);
            go.name += item.roleId;
            HandBookRoleItem roleItem = go.GetComponent<HandBookRoleItem>();
            // Each cell receives the full filtered list so the role detail screen can page through
            // the same selection.
            roleItem.Init(item, list);
            go.SetActive(true);

        }
        grid.GetComponent<UIGrid>().Reposition();
        SetHaveCount(list);
    }

    /// <summary>
    /// 显示界面，宠物数据
    /// </summary>
    private void UpdatePetData(List<PetRoleData> list) {
        if (list == null) {
            return;
        }
		//整体grid的参数设置
		grid.transform.localPosition = new Vector3 (-7.6f, -2f, 0);
        UIGrid g=grid.GetComponent<UIGrid>();
		g.cellWidth = 119;
		g.cellHeight = 122.9f;
		g.maxPerLine = 6;

        GameTool.DeleteGridChild(grid);
        for (int i = 0; i < list.Count; i++) {
            PetRoleData item = list[i];
            GameObject go = NGUITools.AddChild(grid, petItem);
            go.name += item.id;
            PetHeadIcon roleItem = go.GetComponent<PetHeadIcon>();
            // The mask flag is set before SetHeadItem so it is applied when the icon is built.
            roleItem.haveMask = true;
            roleItem.SetHeadItem(item);
            UIEventListener.Get(go).onClick = OnClickPetItem;
            // The PetRoleData itself is the parameter that OnClickPetItem reads back.
            UIEventListener.Get(go).parameter = item;
            go.SetActive(true);

        }
        grid.GetComponent<UIGrid>().Reposition();
        SetPetCount(list);
    }


    /// <summary>
    /// 显示界面，家具数据
    /// </summary>
    /// <param name="type"></param>
    private void UpDatefitmentDate(FitmentType type, bool isAll = false) {

        if (houseItemList == null) {
            return;
        }
		//整体grid的参数设置
		grid.transform.localPosition = new Vector3 (-7.6f, -2f, 0);
        UIGrid g=grid.GetComponent<UIGrid>();
        g.cellWidth = 119;
        g.cellHeight = 122.9f;
        g.maxPerLine = 6;

        GameTool.DeleteGridChild(grid);

        // InitDate sets curTopType to Furniture before calling UpdateFitment, so this path uses
        // fitmentItem; both prefabs must carry HandBookRoleItem.
        GameObject gd = curTopType == TopType.Role ? handBookRoleItem : fitmentItem;
        for (int i = 0; i < houseItemList.Count; i++) {
            //根据前面的UIToggle的参数类型，选择不同类型的物体
            HouseItem item = houseItemList[i];
            // The All button skips the type filter and adds every furniture entry.
            if (isAll) {
                GameObject go = NGUITools.AddChild(grid, gd);
                HandBookRoleItem roleItem = go.GetComponent<HandBookRoleItem>();
                roleItem.Init(item);
                go.SetActive(true);


            }
            else {
                if (item.type == (int)type) {
                    GameObject go = NGUITools.AddChild(grid, gd);
                    HandBookRoleItem roleItem = go.GetComponent<HandBookRoleItem>();
                    roleItem.Init(item);
                    go.SetActive(true);
                }
            }
        }
        grid.GetComponent<UIGrid>().Reposition();
        // The label counts the same subset the grid shows.
        descriptionLabel.text = SetHouseItemCount(type);
    }


    private void UpDateFashionData(List<RoleGarmentConf> list) {
        if (list == null) {
            return;
        }

    }

    /// <summary>
    /// 显示界面，列表、总数量显示
    /// </summary>
    /// <param name="list"></param>
    private void SetHaveCount(List<TempRole> list) {
        if (list == null) {
            return;
        }
        int num = 0;
        foreach (TempRole temp in list) {
            if (temp.isHave == 1) {
                num++;
            }
        }
        // Three owned roles in a list of ten show "3/10".
        descriptionLabel.text = num + "/" + list.Count;
    }

    /// <summary>
    /// 设置界面，计算出家具的获得数量、总数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private string SetHouseItemCount(FitmentType type) {
        int haveNum = 0;
        int sumNum = 0;
        // All counts every entry in houseItemList; other types count only entries of that type,
        // checking ownership by item id.
        if (type == FitmentType.All) {
            for (int i = 0; i < houseItemList.Count; i++) {
                if (Global.playerExtra.houseItemList.Find(a => a.itemId == houseItemList[i].id) != null) {                 
                    haveNum++;
                }
                sumNum++;
            }
            return haveNum + "/" + sumNum;
        }
        else {
            for (int i = 0; i < houseItemList.Count; i++) {
                if (houseItemList[i].type == (int)type) {
					sumNum++;
                    if (Global.playerExtra.houseItemList.Find(a => a.itemId == houseItemList[i].id) != null) {
                        haveNum++;
                    }
                  
                }
            }
        }
        return haveNum + "/" + sumNum;
    }

    /// <summary>
    /// 设置界面，计算宠物获得数量、总数量
    /// </summary>
    /// <param name="petdata"></param>
    private void SetPetCount(List<PetRoleData> petdata) {
        int numGot = 0;
        // petdata must not be null here; UpdatePetData has already returned on null.
        int sumNum = petdata.Count;
        for (int i = 0; i < sumNum; i++) {
            if (petdata[i].isHave)
                numGot = numGot + 1;
        }
        descriptionLabel.text = numGot + "/" + sumNum;
    }

    private void SetFashionCount(List<RoleGarmentConf> list) {

    }

    /// <summary>
    /// 顶部按钮事件
    /// </summary>
    /// <param name="go"></param>
    private void OnClikTopBtn(GameObject go) {
        int itemIndex = (int)UIEventListener.Get(go).parameter;
        this.top_index = itemIndex;
        // Passes 0 as the sub-tab without changing right_index; a later sub-tab click sets it.
        InitDate(top_index, 0);
    }

    /// <summary>
    /// Shared by every sub-tab row; the parameter is the button's position in its own row and is
    /// read according to the current top tab.
    /// </summary>
    private void OnClickRight(GameObject go) {
        int buttonIndex = (int)UIEventListener.Get(go).parameter;
        this.right_index = buttonIndex;
        InitDate(top_index, right_index);
    }

    void OnClickPetItem(GameObject go) {
        PetRoleData roleData = UIEventListener.Get(go).parameter as PetRoleData;
        SinglePetInfoController con = new SinglePetInfoController();
        // Opens the pet info window on its Source panel for the clicked pet.
        con.gotoPanelType = SinglePetInfoView.PetInfoType.Source;
        con.petRoleData = roleData;
        UIManager.instance.NextMoudleForNewWin(con);

    }

    void OnDestroy(){
        DeleteOnClickEvent();
    }

	public override void ClickHome()
	{
		// Destroys any leftover 3D pet fight object and clears its reference before the base home
		// action runs.
		if(PetPreFightView.Instance != null && PetPreFightView.Instance.goFight3D != null)
		{
			Destroy(PetPreFightView.Instance.goFight3D);
			PetPreFightView.Instance.goFight3D = null;
		}
		base.ClickHome();
	}

    /// <summary>
    /// 添加按钮操作事件
    /// </summary>
    private void SetOnClickEvent() {
        for (int i = 0; i < topButtonList.Count; i++) {
            // Each button's parameter is its list position, which the click handlers pass to
            // InitDate.
            UIEventListener.Get(topButtonList[i].gameObject).onClick = OnClikTopBtn;
            UIEventListener.Get(topButtonList[i].gameObject).parameter = i;
        }

        for (int i = 0; i < roleButtonList.Count; i++) {
            UIEventListener.Get(roleButtonList[i].gameObject).onClick = OnClickRight;
            UIEventListener.Get(roleButtonList[i].gameObject).parameter = i;
        }

        for (int i = 0; i < fitmentButtonList.Count; i++) {
            UIEventListener.Get(fitmentButtonList[i].gameObject).onClick = OnClickRight;
            UIEventListener.Get(fitmentButtonList[i].gameObject).parameter = i;
        }

        for (int i = 0; i < fashionButtonList.Count; i++) {
            UIEventListener.Get(fashionButtonList[i].gameObject).onClick = OnClickRight;
            UIEventListener.Get(fashionButtonList[i].gameObject).parameter = i;
        }

        for (int i = 0; i < petButtonList.Count; i++) {
            UIEventListener.Get(petButtonList[i].gameObject).onClick = OnClickRight;
            UIEventListener.Get(petButtonList[i].gameObject).parameter = i;
        }
    }
    /// <summary>
    /// 删除按钮操作事件
    /// </summary>
    private void DeleteOnClickEvent() {
        // Removes the handlers and clears the parameters that SetOnClickEvent attached for the
        // top, role and furniture rows.
        for (int i = 0; i < topButtonList.Count; i++) {
            UIEventListener.Get(topButtonList[i].gameObject).onClick -= OnClikTopBtn;
            UIEventListener.Get(topButtonList[i].gameObject).parameter = null;
        }
        for (int i = 0; i < roleButtonList.Count; i++) {
            UIEventListener.Get(roleButtonList[i].gameObject).onClick -= OnClickRight;
            UIEventListener.Get(roleButtonList[i].gameObject).parameter = null;
        }

        for (int i = 0; i < fitmentButtonList.Count; i++) {
            UIEventListener.Get(fitmentButtonList[i].gameObject).onClick -= OnClickRight;
            UIEventListener.Get(fitmentButtonList[i].gameObject).parameter = null;
        }
    }
}
