/*
 * Drives the crafting screen. Recipes from XmlSysConfig.CombineList are grouped by category into
 * combineInfo, and one category's recipes are drawn as a grid. The selected recipe's ingredients
 * are laid out in a ring of pooled icons around centerObj. Ownership comes from PackDict, a bag
 * snapshot rebuilt by RequestBagData, and a recipe counts toward its category's red dot when gold
 * and every ingredient suffice. The combine button works out how many can be made and opens the
 * goods attribute dialog; CombinePiece sends the request, and the result path plays an animation,
 * shows the output and refreshes all red dots. buttonCateg, curIndex and lastIndex track the
 * selection and index both combineInfo lists and grid children, so those two orders must match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CompoundView : EasyBaseView<CompoundController>
{
    /// <summary>
    /// Category codes as stored in Combine.category; the rest of the class uses these numbers
    /// directly rather than the enum names.
    /// </summary>
    public enum listType
    {
        None = -1,
        people = 5,
        faery = 4,
        furniture = 8,
        start = 3,
        rob = 20
    } ;

    /// <summary>
    /// Assigned in InitView, so it refers to the most recently initialized view.
    /// </summary>
    public static CompoundView Instance;
    public List<Combine> combineList;
    private int tmpCnt;
    public GameObject rob_grid;  
    public UIGrid com_grid;	  
    public GameObject com_item;
    /// <summary>
    /// Local positions of buttonList captured once in GetOringData; RemoveGridDataByIndex restores
    /// them and ReSetButtonPosBy shifts from them.
    /// </summary>
    private List<Vector3> fourButtonPos = new List<Vector3>();
    public GameObject scrollview_comp;
    public GameObject scrollview_rob;
    public float gridOffset;
    public Vector3 scrollPos_comp=new Vector3();
	public UIPanel scrollPanel_comp;
    public Vector3 centerPos = new Vector3();
    public GameObject centerObj;
    /// <summary>
    /// Pool of eight ingredient icons built in GetOringData, so a recipe can show at most eight
    /// ingredients.
    /// </summary>
    public List<GameObject> comIconList;
    public GameObject tmpObj;
    /// <summary>
    /// Category code to that category's recipes, sorted by repeatable then id; a recipe's list
    /// index is also its grid child index and its curIndex value. Only categories 5, 4 and 8 are
    /// filled.
    /// </summary>
    private Dictionary<int, List<Combine>> combineInfo=new Dictionary<int, List<Combine>>();
    /// <summary>
    /// Category currently shown; -1 until InitScrollDataByType runs.
    /// </summary>
    private int buttonCateg = -1;
    private List<Pack> userBagPropList = new List<Pack>();
    public UILabel label_lockNum;
    public UILabel label_gold;
	public UILabel label_comName;
    public UISprite sprite_comIcon;
    public UITexture comTexture;
    public List<UIToggle> toggleList;
    public Dictionary<int, UIToggle> toggleDic = new Dictionary<int, UIToggle>();
    public List<GameObject> buttonList;
	public UISprite sprite_lock;
    public UISprite robIcon;
    //刷新使用的
    public int curIndex;
    public GameObject animationObj;
    public GameObject ContainerRob;
    public GameObject compoundIcon;
    public GameObject copoundButton;
    private ReqPack reqPack=new ReqPack();
    /// <summary>
    /// Grid index whose selection highlight is on; UpdateItemSelectState turns it off before
    /// highlighting the new index.
    /// </summary>
    public int lastIndex;
    public int goodsId;
    /// <summary>
    /// Per category, how many recipes can be made right now; UpdateRedCntState shows the toggle's
    /// red dot when this is above zero.
    /// </summary>
    private Dictionary<int, int> totalRedCnt = new Dictionary<int, int>();
    /// <summary>
    /// Every category that has a toggle, in the order UpdateAllData recounts them.
    /// </summary>
    private List<int> tmpType = new List<int>() { 5, 4, 20, 8, 3 };

    public bool isGuider = false;
    public GameObject obj_Boxlider;
    /// <summary>
    /// Quantity sent by CombinePiece; DelayGetResult shows it as the reward count and then resets
    /// it to zero.
    /// </summary>
    private int combineNum;
    public bool isNewRole=false;
    /// <summary>
    /// Item id to bag entry, rebuilt by GetUserBagData; every ownership count is read from here.
    /// </summary>
    private Dictionary<int, Pack> PackDict = new Dictionary<int, Pack>();
    /// <summary>
    /// Count source for the ingredient icons: TryGetCount normally, GuideTryGetCount while the
    /// guide runs.
    /// </summary>
    private Func<int, int> MyTryGetCount;
    private void Start()
    {
        
    }

    /// <summary>
    /// Order matters: the bag is loaded before any red dot is computed, and Guider may replace
    /// MyTryGetCount only after its default is set. toggleDic can be filled after
    /// SetDifferentCompoundList because CheckRedPoint waits a frame before it reads toggleDic.
    /// </summary>
    public override void InitView()
    {
        RequestBagData();
        MyTryGetCount = TryGetCount;
        Guider();
        totalRedCnt.Clear();
        Instance = this;
        tmpCnt = 0;
        GetOringData();
        combineList = XmlSysConfig.CombineList;
        SetDifferentCompoundList(combineList);
        toggleDic.Clear();
        // Maps each category code to its toggle by list position, so toggleList needs at least
        // five entries in this order.
        toggleDic.Add(5, toggleList[0]);
        toggleDic.Add(4, toggleList[1]);
        toggleDic.Add(8, toggleList[2]);
        toggleDic.Add(3, toggleList[3]);
        toggleDic.Add(20, toggleList[4]);
    }

    public override void InitData()
    {
    }

    #region  初始化 合成数据 绘制Icon 按钮数据 以及详细User数据  归整 获得道具开启状态    滚动数据
   /// <summary>
   /// 初始化翻页滚动数据
   /// </summary>
   /// 
	private void GetOringData()
	{
        #region get Oring Data
        comIconList = new List<GameObject>();
		scrollPos_comp=scrollview_comp.transform.localPosition;
		for (int i = 0; i < buttonList.Count; i++) 
		{
			fourButtonPos.Add(buttonList[i].transform.localPosition);	
		}
		GameObject tmpIcon=com_item;
		GameObject obj=null;
		// Creates the fixed pool of eight hidden icons next to tmpObj; InitCompoundIconPosition
		// activates and places them for each recipe.
		for(int i=0;i<8;i++)
		{
			obj=UnityEngine.Object.Instantiate(tmpIcon);
			obj.transform.parent=tmpObj.transform.parent;
			obj.transform.localPosition=tmpObj.transform.localPosition;
			obj.transform.localScale=Vector3.one;
			obj.SetActive(false);
			comIconList.Add(obj);
		}
        #endregion
   	}
   
   #endregion

    #region 初始化铁牌，碎片，光晕的位置数据了  以及获取反回数据
    
	/// <summary>
    /// 初始化合成图标位置数据
    /// </summary>
    /// <param name="baseInfor"></param>
    private void InitCompoundIconPosition(List<Award> baseInfor)
    {
        compoundIcon.SetActive(true);
        copoundButton.SetActive(true);
        // Every icon goes back to tmpObj and is hidden first. RotateAround works from the current
        // position, so without this reset each call would add to the previous orbit, and icons
        // beyond this recipe's count would stay visible.
        RestroeIconButtonData();
        int number = baseInfor.Count;
        // Integer division: 4 ingredients give 90 degrees and 7 give 51.
        float angle = 360 / number;
        float offset = 0;

        for (int i = 0; i < baseInfor.Count; i++)
        {
            comIconList[i].SetActive(true);
            PropItem item = comIconList[i].GetComponent<PropItem>();
            var itembase = Global.GetItemBaseById(baseInfor[i].itemId);
            item.Init(itembase, 2,
                true, GlobalManager._instance.goodsDetailsGotController.ShowDetails, baseInfor[i].itemId, baseInfor[i].num,MyTryGetCount(baseInfor[i].itemId));
            item.debris.gameObject.SetActive(true);

            // The first ingredient stays at tmpObj's position; only the others orbit.
            if (i == 0)
            {
                continue;
            }
            // Example with 4 ingredients: icons 1, 2 and 3 orbit centerObj by 90, 180 and 270
            // degrees.
            offset = angle * i;
            // With exactly three ingredients the even split is replaced: icon 1 goes 100 degrees
            // and icon 2 goes 265 degrees.
            if (number == 3)
            {
                offset = i % 2 == 0 ? 265 : 100;
            }
              comIconList[i].transform.RotateAround(centerObj.transform.position, Vector3.forward, offset);
            // RotateAround also spins the icon; zeroing the rotation's z component removes that
            // spin about the screen axis so the icon stays upright at its new spot.
            var tmpQuaternion=comIconList[i].transform.rotation;
            tmpQuaternion.z= 0;
            comIconList[i].transform.rotation=tmpQuaternion;
        }
    }
    public void CloseSouresUIForUpdate()
    {
        // Reloads the bag, then recounts every category's red dots and redraws the shown
        // category's grid dots and selected recipe.
        RequestBagData();
        UpdateAllData(buttonCateg,curIndex);
    }
	/// <summary>
	/// 初始化合成碎片等位置数据
	/// </summary>
    private void RestroeIconButtonData()
	{     
        for (int i = 0; i < comIconList.Count; i++)
		{          
            comIconList[i].transform.localPosition=tmpObj.transform.localPosition;
            comIconList[i].SetActive(false);
        }
	}
    #endregion
    #region 最左上方的图片的点击图片刷新以及设置相关
    /// <summary>
    /// 左上角默认详情信息显示按钮合理
    /// </summary>
    /// <param name="go"></param>
    public void OnClickDetailIcon(GameObject go)
    {
    }
    #endregion


    #region 初始化滚动数据

    #region 得到总的红点数来判断哪个按钮上显示红点 按钮来显示相应的红点消息+更新单个点击数据
    /// <summary>
    /// 只刷新单个按钮的时候对应的红点数据
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    public void ResetScrollDataByType(int type, int index, bool isCurrent)
    {
        // Recounts one category's makeable recipes from zero. With isCurrent set, it also syncs
        // each existing grid item's red dot and redraws the selected recipe, without rebuilding
        // the grid.
        int tmpCnt = 0;
        totalRedCnt[type] = 0;
        if (combineInfo.ContainsKey(type))
        {
            tmpCnt = combineInfo[type].Count;
            for (int i = 0; i < combineInfo[type].Count; i++)
            {
                // GetRedNumData returns only 0 or 1, so the total counts recipes, not units.
                bool isHasRedState = GetRedNumData(combineInfo[type][i])>0 ? true : false;
                totalRedCnt[type] += isHasRedState ? 1 : 0;
                if (isCurrent)
                {
                    if (rob_grid.transform.childCount<i)
                    {
                        break;
                    }
                    // Grid child i must match combineInfo[type][i], which holds when
                    // InitScrollDataByType built the grid for this same type.
                    GameObject tmpObj = rob_grid.transform.GetChild(i).gameObject;
                    var prop = tmpObj.GetComponent<PropItem>();
                    prop.obj_redCnt.SetActive(isHasRedState);
                }
            }
        }
        UpdateRedCntState(type);
        if (isCurrent)
        {
            UpdateCompoundIconData(curIndex);
        }
    }
    #endregion
    //保存之前的合成数据
    public void InitScrollDataByType(int type, int index = 0)
    {
        // Rebuilds the grid for a category: clears old children, adds one PropItem per recipe in
        // sorted order, marks the makeable ones, then selects index and refreshes the toggle dot.
        // lastIndex returns to 0 because the old highlight was destroyed with the old children.
        totalRedCnt[type] = 0;
        buttonCateg = type;
        curIndex = index;
        lastIndex = 0;
        bool tmpBool = type == 20 ? true : false;
			
        GameTool.DeleteGridChild(rob_grid.gameObject);
        int tmpCnt = 0;
        if (combineInfo.ContainsKey(type))
        {
            tmpCnt = combineInfo[type].Count;
            for (int i = 0; i < combineInfo[type].Count; i++)
            {
                GameObject tmpObj = null;
                tmpObj = NGUITools.AddChild(rob_grid.gameObject, com_item);
                tmpObj.SetActive(true);
                tmpObj.transform.localScale = Vector3.one;
                var tmpItemBase = Global.GetItemBaseById(combineInfo[type][i].id);
                tmpObj.name = combineInfo[type][i].id + string.Empty;
                PropItem prop = tmpObj.GetComponent<PropItem>();
                // Each item is given its list index i; OnClickGridItem reads an int index from the
                // clicked item's UIEventListener parameter.
                prop.Init(tmpItemBase, type, false,
                    OnClickGridItem, i, 0);
                prop.piece.gameObject.SetActive(false);
                if (GetRedNumData(combineInfo[type][i])>0)
                {
                    prop.obj_redCnt.SetActive(true);
                    totalRedCnt[type]++;
                }
            }
        } UpdateCompoundIconData(curIndex);
        // Also runs for categories without recipes, where the dot is hidden because the count was
        // just set to 0.
        UpdateRedCntState(type);
    }

    #endregion

    #region 初始化详细滚动Grid按钮文字等信息 +滚动选择执行数据更新合成Icon数据 +监测是否单个合成物数量是否满足需求
    /// <summary>
    /// 滚动Grid选择合成物时代码
    /// </summary>
    /// <param name="go"></param>
    public void OnClickGridItem(GameObject go)
    {
        int index = (int)UIEventListener.Get(go).parameter;
        curIndex = index;
        UpdateCompoundIconData(index);
    }
    /// <summary>
    /// 根据传入的Index给界面合成物更新数据
    /// </summary>
    /// <param name="index"></param>
    private void UpdateCompoundIconData(int index)
    {
        // During guide step 28/10 the recipe at index 7 is forced whatever was clicked, so the
        // category's list must then hold at least eight recipes.
        if (isGuider && NewbieGuideView.current.guiderInfo.bigid == 28 && NewbieGuideView.current.guiderInfo.smallid == 10)//其他物品未引到怎么点击进入
        {
            index = 7;
            Debug.Log("新手引导 "+index);
        }   
        // For a category without recipes, such as 3 or 20, nothing is redrawn, so the previous
        // recipe's icons stay on screen.
        if (combineInfo.ContainsKey(buttonCateg))
        { 
            var tmpBaseInfo = combineInfo[buttonCateg][index].baseInfo;
            InitCompoundIconPosition(tmpBaseInfo);
            label_gold.text = combineInfo[buttonCateg][index].gold.ToString();

            var tmpToInfo = combineInfo[buttonCateg][index].toInfo;
			// The product's name, sprite and texture are refreshed only when the recipe has an
			// output, and they are keyed by the recipe id, not the output's item id.
			if (tmpToInfo.Count > 0)
			{
				var itemBase=Global.GetItemBaseById(combineInfo[buttonCateg][index].id);
				string iconName=itemBase==null?string.Empty:itemBase.name;
				label_comName.text = iconName;

				sprite_comIcon.spriteName = combineInfo[buttonCateg][index].id + string.Empty;

				comTexture.mainTextureLater = GameTool.GetTextureByItemId(combineInfo[buttonCateg][index].id);
			}
            UpdateItemSelectState(index);
        }     
    }

    /// <summary>
    /// 更新Grid 选中状态
    /// </summary>
    /// <param name="curIndex"></param>
    private void UpdateItemSelectState(int curIndex)
    {
        // Moves the highlight from lastIndex to curIndex. Both must be valid children of rob_grid,
        // because GetChild throws on an out-of-range index.
        var grid = rob_grid;
        Transform tmpItemChild = grid.transform.GetChild(curIndex);
        PropItem tmpProp = null;
        ItemBase tmpItemBase = null;
        if (curIndex != lastIndex)
        {
            tmpItemChild = grid.transform.GetChild(lastIndex);
            tmpItemBase = Global.GetItemBaseById(combineInfo[buttonCateg][lastIndex].id);
            tmpProp=tmpItemChild.GetComponent<PropItem>();
            tmpProp.obj_select.SetActive(false);
        }
        tmpItemChild = grid.transform.GetChild(curIndex);
        if (tmpItemChild!=null)
        {
            tmpItemBase = Global.GetItemBaseById(combineInfo[buttonCateg][curIndex].id);
            tmpProp=tmpItemChild.GetComponent<PropItem>();
            lastIndex = curIndex;
            tmpProp.obj_select.SetActive(true);
        }
    }

    #endregion

    #region 发送前是否满足合成需求信息数据从而得到数量

    /// <summary>
    /// 当前条件能合成几个Int 判断绘制之前进行判断
    /// </summary>
    /// <returns></returns>
    public int JudeCompoundDataBeforeRequest()
    {
        // Returns how many times the selected recipe can be made: the smallest owned/needed ratio
        // across ingredients, capped by gold divided by unit cost. Example: cost 100, needs 3 of A
        // and 2 of B, owning 10 A, 5 B and 450 gold gives min(3, 2) = 2, then min(2, 4) = 2.
        // Returns 0 after a prompt when gold or fragments fall short.
        if (UserInstance.UserData.gold < combineInfo[buttonCateg][curIndex].gold)
        {
			GlobalManager.instance.messageController.Show("Tips", "Insufficient gold coins, please go to recharge?", GoToBuyGold);
            return 0;
        }
        int tmpCnt = 0;
        int tmpCurCnt = 0;
        int minCnt = int.MaxValue;
        for (int i = 0; i < combineInfo[buttonCateg][curIndex].baseInfo.Count; i++)
        {
            var tmp = combineInfo[buttonCateg][curIndex].baseInfo;
            // Uses the real bag count even in guide mode, unlike the icons, which use
            // MyTryGetCount.
            tmpCnt = TryGetCount(tmp[i].itemId);
            tmpCurCnt = tmpCnt / tmp[i].num;
            if (tmpCurCnt < minCnt)
            {
                minCnt = tmpCurCnt;
            }
        }
        if (minCnt <= 0)
        {
            GlobalManager.instance.msgToastController.Show("The needed fragments is not enough. Just click on the fragment to view the source and get it.!");
            return 0;
        }
        var tmpNum = UserInstance.UserData.gold / combineInfo[buttonCateg][curIndex].gold;
        if (tmpNum < minCnt)
        {
            minCnt = tmpNum;
        }
        return minCnt;
    }
		
    /// <summary>
    /// 跳转到金币商城的判断逻辑代码
    /// </summary>
    public void GoToBuyGold()
    {
        // Opens the shop in a new window on its gold tab.
        ShopMallController mallController = new ShopMallController();
        mallController.shopMallType = ShopMallType.GOLD;
        UIManager.instance.NextMoudleForNewWin(mallController);
    }


    #endregion

    private void RemoveGridDataByIndex()
	{
		// Empties com_grid and puts each button back at the position saved in GetOringData.
		GameTool.DeleteGridChild(com_grid.gameObject);
		for (int i = 0; i < fourButtonPos.Count; i++) 
		{
			buttonList[i].transform.localPosition=fourButtonPos[i];
		}

	}

    /// <summary>
    /// 根据缺失的按钮位置来从排号的位置
    /// </summary>
    /// <param name="index"></param>
    /// <param name="offset"></param>
    private void ReSetButtonPosBy(int index, float offset)
    {
        // Closes the gap left by button index by stacking the later buttons under button index+1's
        // saved spot: the first moves down by offset, and each next one 50 more. Example, index 0
        // with offset 20: buttons 1, 2 and 3 go to y−20, y−70 and y−120, where y is button 1's
        // saved height. Index 3 is the last button, so nothing follows it.
        if (index == 3)
        {
            return;
        }
        Vector3 orignalPos = fourButtonPos[index + 1];
        orignalPos.y -= offset;
        for (int i = index + 1; i <= 3; i++)
        {
            var yOffsetPos = i > index + 1 ? 50 : 0;
            orignalPos.y -= yOffsetPos;
            buttonList[i].transform.localPosition = orignalPos;
        }
    }

    /// <summary>
    /// 点击按钮界面保护锁的开启
    /// </summary>
    public void OnClickOpenProtectedButton()
    {
        if (UserInstance.UserData.itemLockState == 0)//0为没开启 1为已开启保护锁
        {
            // Opening needs at least one of item 20, the same count label_lockNum shows; without
            // one, the prompt's second button leads to GoToBuyLock.
            int cnt = TryGetCount(20);
            if (cnt >= 1)
            {
				GlobalManager.instance.messageController.Show("Confirm", "Turn on the protection lock and when someone else wins the snatch battle, it will consume a protection lock to protect your fragment.", "Confirm", "Cancel", ConfirmOpenProtected);
            }
            else
            {
                GlobalManager.instance.messageController.Show("Confirm", "Your lock is deplete. Go ahead and buy some! Otherwise you can't turn on the shield!", "Got it", "Buy Lock", null ,GoToBuyLock);
            }
        }
        else
        {
			GlobalManager.instance.messageController.Show("Confirm", "Turn off the protection lock, and when someone else wins the snatch battle, it will not consume the protection lock.", "Confirm", "Cancel",CloseProtected);
        }
    }
    /// <summary>
    /// 关闭保护锁的反馈
    /// </summary>
    /// <param name="isSuccess"></param>
    public void CloseProtectedResult(bool isSuccess)
    {
        // A success reloads the bag, which also redraws the lock sprite from the new itemLockState
        // and updates the lock count.
        if (isSuccess)
        {
			RequestBagData();
            GlobalManager.instance.msgToastController.Show("Close the protection lock successfully!!");
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Failed to close protection lock!!");
        }
    }
    /// <summary>
    /// 请求打开保护锁的反馈  需要改变状态刷新界面
    /// </summary>
    /// <param name="isSuccess"></param>
    private void OpenLockResult(bool isSuccess)
    {
        if (isSuccess)
        {
            // Same refresh as a successful close, through RequestBagData.
            GlobalManager.instance.msgToastController.Show("Congratulations on your opening the protective lock!!");
            //修改Icon状态

            RequestBagData();
        }
        else
        {
            GlobalManager.instance.msgToastController.Show("Failed to turn on protection lock!!");
        }
    }
    /// <summary>
    /// 根据开关状态绘制图片状态
    /// </summary>
    private void UpdateLockSpriteByState()
    {
		// Chooses one of two sprite names by itemLockState and sets it as both the shown sprite
		// and the button's normal sprite, so hover and release keep it.
		string tmpStr = "保护锁关";
        if (UserInstance.UserData.itemLockState == 0)
        {
            tmpStr = "保护锁开";
        }
        sprite_lock.spriteName = tmpStr;
        sprite_lock.GetComponent<UIButton>().normalSprite = tmpStr;
        var tmpConst=XmlSysConfig.VipConst.Find(a => a.vipLevel == UserInstance.UserData.vipLevel);
        // Remaining snatches = bought extra + the VIP row's pvpRevenge + 10 − used. Example: 2
        // bought, 3 revenge and 12 used leaves 3, so the icon is colored and its label shows 3. At
        // 0 or below, the icon turns gray and the label is cleared.
        var all = UserInstance.instance.DailyInfo.robBuyCount + tmpConst.pvpRevenge+10;
        var tmp = all- UserInstance.instance.DailyInfo.robCount;
        robIcon.spriteName = tmp > 0 ? "抢夺碎片" : "抢夺碎片_gray";
		robIcon.transform.FindChild("Label").GetComponent<UILabel>().text = tmp>0?LocalizationManager.GetInstance.Get("roblimit") + ": [FFFFFF]" + tmp:string.Empty;
	}
	#region  Mall界面跳出 锁

    /// <summary>
    /// 购买保护锁使用
    /// </summary>
    /// <param name="mall"></param>
   private void GetLockList(Mall mall)
    {
        // Opens the goods attribute dialog for the lock's shop entry and passes
        // BuyLockCallbackDelegate, which reloads the bag so the lock count updates.
        if (mall==null)
        {
            GlobalManager.instance.msgToastController.Show("Failed to get props lock!!");
            return;
        }
        GlobalManager.instance.goodsAttributeController.Show(mall, 1, BuyLockCallbackDelegate);
    }
	#endregion
    /// <summary>
    /// 购买后的反馈函数
    /// </summary>
	public void BuyLockCallbackDelegate()
	{
        RequestBagData();
	}

    #region === （核心功能）合成部分 ===
    /// <summary>
	/// 合成回调函数
	/// </summary>
	/// <param name="isScuuess"></param>
	private void GetCompoundResult(bool isScuuess)
    {
	    // On success the bag reloads first, so the later redraw sees the new counts. Gold and each
	    // ingredient are reported with the recipe's unit amounts. On failure the busy flag is
	    // cleared here, because DelayGetResult, which normally clears it, is not started.
	    if (isScuuess)
	    {
		    RequestBagData();
            animationObj.SetActive(true);
            StartCoroutine(DelayGetResult());
            GlobalManager.instance.dataEyeController.GoldLost(DataEyeController.ProduceSource.Compound, combineInfo[buttonCateg][curIndex].gold);
            foreach (var item in combineInfo[buttonCateg][curIndex].baseInfo)
            {
                GlobalManager.instance.dataEyeController.ItemConsume(item.itemId, item.num, DataEyeController.ProduceSource.Compound);
            }
            GlobalManager.instance.dataEyeController.ItemGet(combineInfo[buttonCateg][curIndex].toInfo, DataEyeController.ProduceSource.Compound);
            GameTool.PlaySoundEffect("uiCommon/CompoundProp");
        }
        else
        {
            combineNum = 0;
            isCompounding = false;
            GlobalManager.instance.msgToastController.Show( "Compound fail....");
        }
    }
    

    /// <summary>
    /// 动画延迟
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayGetResult()
    {
        
        // Waits 1.5 seconds for the animation, then shows the result. In guide mode that is the
        // role screen for 3200. For outputs 3000 to 3999 it is a role screen, marked new when
        // OnClickCompoundButton found no matching fighter. Otherwise it is the reward popup with
        // combineNum as the quantity. Afterward it refreshes all red dots and clears isCompounding
        // and the input blocker.
        yield return new WaitForSeconds(1.5f);
        animationObj.SetActive(false);
        if (isGuider)
        {
            GetSingleRoleConroller GSRC = new GetSingleRoleConroller();
            GSRC.RoleId = 3200;
            GSRC.isEnable = false;
            UIManager.instance.NextMoudle(GSRC);
        }
        else
        {
		
            int tmpId = combineInfo[buttonCateg][curIndex].toInfo[0].itemId;
            if (tmpId < 4000 && tmpId >= 3000)
            {
                GetSingleRoleConroller GSRC = new GetSingleRoleConroller();
                GSRC.RoleId = tmpId;
                GSRC.type = isNewRole ? GetSingleType.GETNEWROLE : GetSingleType.COMPOUNDROLE;
                UIManager.instance.NextMoudleForNewWin(GSRC);
            }
            else
            {
                List<Award> compoundList = new List<Award>();
                compoundList.Add(combineInfo[buttonCateg][curIndex].toInfo[0]);
                if (combineNum > 0)
                {
                    compoundList[0].num = combineNum;
                    combineNum = 0;
                }
            
                GlobalManager.instance.messageItemController.Show(compoundList);
            }
        }
        UpdateAllData(buttonCateg,curIndex);    //合成成功反馈一次
        isCompounding = false;
        obj_Boxlider.SetActive(false); 
        yield return null;
    }

    /// <summary>
    /// 更新单个按钮数据
    /// </summary>
    /// <param name="clickType"></param>
    /// <param name="tmpIndex"></param>
    private void UpdateAllData(int clickType,int tmpIndex)
    {
		// Recounts every other category without touching the grid, then the shown one with its
		// grid dots and recipe icons; clickType must be the category the grid was built for.
		for (int i = 0; i < tmpType.Count; i++)
        {
            if (tmpType[i] != clickType)
            {
                ResetScrollDataByType(tmpType[i], 0, false);
            }
        }
		ResetScrollDataByType(clickType, tmpIndex, true);
    }

    #endregion

    #region 所有得到数据函数方法

    #region 得到数量
    /// <summary>
    /// 根据Id得到Pack
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    private Pack TryGetPack(int itemId)
    {
        // Null when the item is not in the bag snapshot.
        Pack pack = null;
        PackDict.TryGetValue(itemId, out pack);
        return pack;
    }
    /// <summary>
    /// 更直观的countint
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    private int TryGetCount(int itemId)
    {
        // Items missing from the snapshot count as 0, so a recipe with an ingredient never owned
        // cannot be made.
        Pack pack = null;
        PackDict.TryGetValue(itemId, out pack);
        if (pack == null)
        {
            return 0;
        }
        return pack.goodsCount;
    }

    /// <summary>
    /// Fixed counts shown during the guide instead of the bag: 10 for every id at step 28/10;
    /// otherwise 10 for ids 3200 to 3210, except 9 for 3201, and 0 for the rest.
    /// </summary>
    private int GuideTryGetCount(int itemId)
    {
        if (NewbieGuideView.current.guiderInfo.bigid == 28 && NewbieGuideView.current.guiderInfo.smallid == 10)//引导怎么点击进入背包
        {
            return 10;
        }

        if (itemId >= 3200 && itemId <= 3210)
        {
            if (itemId == 3201)
            {
                return 9;
            }
            return 10;
        }
        return 0;
    }
    #endregion

    private void RequestBagData()
    {
        // Refreshes the lookups and lock widgets from the player's pack list held in UserInstance.
        GetUserBagData(UserInstance.instance.playerExtra.packList);
    }
    private void GetUserBagData(List<Pack> v_BagData)
	{
        // userBagPropList is a new list over the same entries, while PackDict comes from
        // GameTool.SnapBagToDict rather than from v_BagData.
        userBagPropList = new List<Pack>(v_BagData);
        PackDict = GameTool.SnapBagToDict();
        var tmpCount = TryGetCount(20);
        label_lockNum.text = tmpCount + string.Empty;
        UpdateLockSpriteByState();
    }

    #region   筛选合成物列表将属于一二三四普通类型进行放置并检测当前是否能够合成
    /// <summary>
    /// 将属于Rob1 Rob2 Rob3 Rob4的数据拿出放到合成数据里便于后续操作
    /// </summary>
    /// <param name="combine"></param>
    private void SetDifferentCompoundList(List<Combine> combine)
    {
        // Only categories 5, 4 and 8 are kept; recipes of other categories appear in no grid.
        for (int i = 0; i < combine.Count; i++)
        {
            int tmpType = combine[i].category;
            switch (tmpType)
            {
                case 5:
                case 4:
                case 8:
                    int tmpRedCnt = GetRedNumData(combine[i]);
                    if (!combineInfo.ContainsKey(tmpType))
                    {
                        combineInfo.Add(tmpType, new List<Combine>());
                    }
                    combineInfo[tmpType].Add(combine[i]);
                    break;
            }
        }
        foreach (int key in combineInfo.Keys)
        {
            // Sorted by repeatable, then id; this order defines grid positions, so GetIndexByType
            // and curIndex refer to it.
            combineInfo[key].Sort((c1, c2) =>
            {
                int num = c1.repeatable.CompareTo(c2.repeatable);
                if (num != 0)
                {
                    return num;
                }
                return c1.id.CompareTo(c2.id);
            });
        }
        // Red dots are counted in a coroutine, which runs after the bag is loaded and toggleDic is
        // filled.
        StartCoroutine(CheckRedPoint(combine));
    }

    private IEnumerator CheckRedPoint(List<Combine> combine)
    {
        // Waits a frame before reloading the bag, so counting starts after InitView has finished;
        // each kept recipe then adds its 0 or 1 into totalRedCnt.
        yield return new WaitForEndOfFrame();
        RequestBagData();
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < combine.Count; i++)
        {
            var _type = combine[i].category;
            switch (_type)
            {
                case 5:
                case 4:
                case 8:
                    // (i % Count) / 15 is 0 for every i below 15, so a frame is yielded before
                    // each kept recipe among the first fifteen entries and not afterward.
                    if (i%combine.Count/15==0)
                    {
                        yield return new WaitForEndOfFrame();
                    }                    
                    var _cnt = GetRedNumData(combine[i]);
                    if (!totalRedCnt.ContainsKey(_type))
                    {
                        totalRedCnt.Add(_type, 0);
                    }
                    // Adds to any count already present rather than resetting it.
                    totalRedCnt[_type] += _cnt;
                    break;
            }
        }
        yield return new WaitForEndOfFrame();
        foreach (int key in combineInfo.Keys)
        {
            UpdateRedCntState(key);
        }
    }
    
    #endregion
    #region 得到红点数

    /// <summary>
    /// 得到当前合成物合成
    /// </summary>
    /// <param name="combine"></param>
    private int GetRedNumData(Combine combine)
	{
        // Returns 1 when gold covers one unit and every ingredient is owned in the needed number,
        // otherwise 0. Real bag counts are used, even during the guide.
        int tmpCnt = 0;
        if (UserInstance.UserData.gold < combine.gold)
        {
            return 0;
        }
        for (int i = 0; i < combine.baseInfo.Count; i++)
        {
            tmpCnt = TryGetCount(combine.baseInfo[i].itemId);
            if (tmpCnt < combine.baseInfo[i].num)
            {
                return 0;
            }
        }
        Log.b("combine can " + combine.id);
        return 1;
	}

	private void UpdateRedCntState(int type)
	{
        Log.b("RedCnt:"+type);
        // totalRedCnt must already hold this type; InitScrollDataByType, ResetScrollDataByType and
        // CheckRedPoint each set the key before calling.
        if (toggleDic.ContainsKey(type))
        {
            GameObject tmp = toggleDic[type].transform.FindChild("Sprite_red").gameObject;
            if (tmp != null)
            {
                bool state = totalRedCnt[type] > 0 ? true : false;
                tmp.SetActive(state);
            }
        }
	}
	#endregion

    #endregion


    #region 抢夺界面跳转以及按类型定位合成物
    /// <summary>
    /// 点击Combine Grid的  到点券Ui界面
    /// </summary>
    /// <param name="goodsId"></param>
    public void GoToRobplayerUI(int goodsId)
    {
        // goodsId is stored because SearcCallback, which runs later, passes it on.
        this.goodsId = goodsId;
        reqSear.Search(SearcCallback, goodsId);
    }

    ReqPvpSearch reqSear = new ReqPvpSearch();
    private bool isCompounding;
    public void SearcCallback(bool isOpen, PvpSearch pvpSearch)
    {
        // Opens the snatch screen with the search result plus the current category and index.
        RobPlayerController controller = new RobPlayerController();
        controller.playerList = pvpSearch.fightInfo;
        controller.isOpen = isOpen;
        controller.goodsId = goodsId;
        controller.type = buttonCateg;
        controller.index = curIndex;
        UIManager.instance.NextMoudleForNewWin(controller);
    }


    private void SetGuiderRobData(List<PvpFightInfo> fightInfo)
    {
        PvpFightInfo _info = new PvpFightInfo();
    }

    public void InitCompoundDataByType(int type, int index = 0)
    {
        // Rebuilds the grid with index preselected, then turns on the category's toggle; type must
        // be a toggleDic key.
        InitScrollDataByType(type, index);
        Log.b("tp:"+type+"index:"+index);
        toggleDic[type].value = true;
        UpdateCompoundIconData(index);
    }

    public int GetIndexByType()
    {
        // Position of the controller's itemId in its category's sorted list, or 0 when absent.
        if (combineInfo.ContainsKey(this.GetController().type))
        {
            for (int i = 0; i < combineInfo[this.GetController().type].Count; i++)
            {
                if (combineInfo[this.GetController().type][i].id == this.GetController().itemId)
                {
                    return i;
                }
            }
        }
        return 0;
    }
    #endregion


    #region === 组件合成触发事件 ===

    public void OnClickMainKindButton()
    {        
		// While the controller's isDefalut is false, the first press opens the category and item
		// the controller names and sets the flag to true; each later press shows category 5 from
		// the top.
		if(this.GetController().isDefalut)
        {
            InitScrollDataByType(5, 0);
        }
		else
		{
			this.GetController().isDefalut = true;
			InitCompoundDataByType(this.GetController().type, GetIndexByType());
		}
    }

    public void OnClickFaeryButton()
    {
        InitScrollDataByType(4, 0);
    }

    public void OnClickFurnitureButton()
    {
        InitScrollDataByType(8, 0);
    }
    public void OnClickStartButton()
    {
        // SetDifferentCompoundList never groups categories 3 and 20, so this and OnClickRobToggle
        // just clear the grid and hide the dot.
        InitScrollDataByType(3, 0);
    }

    public void OnClickRobToggle()
    {
        InitScrollDataByType(20, 0);
    }

    public void OnClickCompoundButton()
    {
        // isCompounding blocks a second request until the result animation ends or the request
        // fails.
        if (isCompounding)
        {
            GlobalManager._instance.msgToastController.Show("In Compounding...");
            return;
        }
        // Acts only when the top UI controller's view is a CompoundView.
        var tmpView = UIManager.instance.getCurrUIController().GetView();
        //合成物品数量选择部分
        if (tmpView is CompoundView)
        {
            var index = JudeCompoundDataBeforeRequest();
            if (index>0)
            {
                // limitNum caps the chosen amount at the count from JudeCompoundDataBeforeRequest.
                var mall = new Mall();
                mall.mallId = combineInfo[buttonCateg][curIndex].toInfo[0].itemId;
                mall.cost = combineInfo[buttonCateg][curIndex].gold;
                mall.goodsId = mall.mallId;
                mall.limitNum = index;
                mall.costType = 3;//3代表碎片合成
                Debug.LogError("combine id is " + mall.mallId);
                // For outputs between 3000 and 4000 the fighter id is (id − 3000) / 10, so 3201
                // maps to 20; isNewRole records whether that fighter is missing, for
                // DelayGetResult.
                if (mall.mallId < 4000 && mall.mallId>3000)
                {
                    PlayerRole role = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == (mall.mallId - 3000) / 10);
                    isNewRole = role == null ? true : false;
                }
                GlobalManager.instance.goodsAttributeController.Show(mall, 2);
            }
        }
    }

    public void CombinePiece(int buyNum)
    {
        // Ignores non-positive amounts. Otherwise it stores the amount, shows the blocker and
        // sends the request for the selected recipe, which GetCompoundResult answers.
        if (buyNum <= 0)
        {
            return;
        }
        combineNum = buyNum;
        obj_Boxlider.SetActive(true);
        isCompounding = true;
        reqPack.Combine(GetCompoundResult, combineInfo[buttonCateg][curIndex].id,combineNum);
    }

    /// <summary>
    /// 跳到商城购买保护锁
    /// </summary>
    public void GoToBuyLock()
    {
		// Looks up the shop entry with goodsId 20 in the cached mall list; a missing entry shows a
		// message instead.
		var mall = UserInstance.instance.playerExtra.mallInfo.Find(a => a.goodsId == 20);
		if (mall == null)
		{
			GlobalManager.instance.messageController.Show("该商品已下架");
			return;
		}
        GetLockList(mall);
    }
    /// <summary>
    /// 关闭保护
    /// </summary>
    public void CloseProtected()
    {
        reqPack.CloseItemLock(CloseProtectedResult);
    }
    /// <summary>
    /// 开启保护
    /// </summary>
    public void ConfirmOpenProtected()
    {
        reqPack.OpenItemLock(OpenLockResult);
    }

    public override void ClickBack()
    {      
        // When the window below this one is a SingleFurnitureInfoController and no DollHouse
        // object exists in the scene, back goes home instead of returning to it.
        if (UIManager.UIList.Count >= 2)
        {
            var tmp = UIManager.UIList[UIManager.UIList.Count - 2];
            if (tmp is SingleFurnitureInfoController&& GameObject.Find("DollHouse")==null)
            {
                ClickHome();
                return;
            }
        }     
        base.ClickBack();
    }

    #region 组件合成新手引导
    private void Guider()
    {
        // Checks guide 28. When the guide opens, ingredient icons switch to GuideTryGetCount and
        // the guide view gets a reference to this view.
        UserInstance.CheckSubGuide(28);
        isGuider = NewbieGuideView.Open();
        Debug.Log("isGuider:" + isGuider);
        if (isGuider)
        {
            MyTryGetCount = GuideTryGetCount;
            NewbieGuideView.Instance.compound = this;
        }
    }

    public void GuiderOnclickTiePi()    //合成信息展示时，信息展示为烈火时引导展示碎片  使用碎片合成 烈火合成
    {
        // Shows the recipe of grid child 7, using the index stored on its PropItem, so the grid
        // needs at least eight children.
        var tmpObj = rob_grid.transform.childCount;
        if (tmpObj < 1)
        {
            return;
        }
        var tmpTran = rob_grid.transform.GetChild(7);
        if (tmpTran == null)
        {
            return;
        }
        var tmpPropItem = tmpTran.GetComponent<PropItem>();
        if (tmpPropItem == null)
        {
            return;
        }
        UpdateCompoundIconData(tmpPropItem.index);
    }

    public void GuiderClickDebirs()
    {
        // Sets up the controller so the next OnClickMainKindButton opens item 3100 through
        // GetIndexByType, then shows the guide details of item 3201.
        var com = GetController();
        com.isDefalut = false;
        com.itemId = 3100;
        com.isGuider = true;
        GlobalManager._instance.goodsDetailsGotController.GuiderShowDetails(3201);

    }

    public void GuiderClickRob()
    {
        // Sends the guide snatch request through ReqGuide; GuiderRobCallBack handles the result.
        ReqGuide reqGuide = new ReqGuide();
        reqGuide.SetContext(StrictContext.GetDefault());
        reqGuide.RobView(GuiderRobCallBack);
    }

    private void GuiderRobCallBack(bool isOpen, PvpSearch pvpSearch)
    {
        // Overwrites the first opponent's level and fighting and adds three roles before opening
        // the snatch screen for item 3201; fightInfo needs at least one entry.
        RobPlayerController controller = new RobPlayerController();
        controller.playerList = pvpSearch.fightInfo;
        pvpSearch.fightInfo[0].level = 5;
        pvpSearch.fightInfo[0].fighting = 1054;
        GuiderRobData(pvpSearch);
        controller.isOpen = isOpen;
        controller.goodsId = 3201;
        controller.type = buttonCateg;
        controller.index = curIndex;
        UIManager.instance.NextMoudleForNewWin(controller);
    }

    private static void GuiderRobData(PvpSearch pvpSearch)
    {
        // Appends roles 1, 5 and 10, each at level 5, to the first opponent's existing list.
        List<TinyPlayerRole> tinyList = pvpSearch.fightInfo[0].list;
        var item = new TinyPlayerRole();
        item.roleId = 1;
        item.level = 5;
        tinyList.Add(item);
        item = new TinyPlayerRole();
        item.roleId = 5;
        item.level = 5;
        tinyList.Add(item);
        item = new TinyPlayerRole();
        item.roleId = 10;
        item.level = 5;
        tinyList.Add(item);
    }


    public void GuiderCompound()
    {
        // Guide version of CombinePiece: always one unit, sent through ReqGuide to the same result
        // handler; it leaves combineNum and the blocker untouched.
        if (isCompounding)
        {
            GlobalManager._instance.msgToastController.Show("In Compounding!");
            return;
        }
        isCompounding = true;
        ReqGuide reqGuide = new ReqGuide();
        reqGuide.SetContext(StrictContext.GetDefault());
        reqGuide.CombineTiePi(GetCompoundResult, combineInfo[buttonCateg][curIndex].id, 1);
    }

    #endregion
    #endregion
}
