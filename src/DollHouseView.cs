/*
 * Runs the doll house editing screen. It sets up the camera, asks the server for the player's
 * stock of house items, sorts them into categories shown in an NGUI grid, and lets the player
 * place, move, remove and re-texture items on the current floor. Counts shown in the grid are the
 * server counts adjusted in place by per-item deltas in dollHouseAllData, which are rebuilt for
 * each action and then applied through ClassfiyDiffTypeFurniture. Placement limits come from the
 * houseAddressConfig entry for the current address. Saving posts the floor layout and refreshes
 * MainDollHouseView. Static helpers reach the live view through Instance, which Init sets.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;

/// <summary>
/// GetController() returns the DollHouseController whose dollHouseInfo and isBack this view reads
/// and whose dlv it sets to itself.
/// </summary>
public class DollHouseView : EasyBaseView<DollHouseController> {

	/// <summary>
	/// Held in the static isMoveHouse field. LateUpdate sets Default on each press, MoveItem when a
	/// fitment is hit while an item is selected, and MoveItem again on release.
	/// </summary>
	public enum MoveType{
		Default = -1,
		MoveItem,
		MoveHouse
	}

	/// <summary>
	/// doll takes 0 and the other members start at their given values; decorate shares its value
	/// with LOLI and with the 900 threshold used in ClassifyDiffKindsProp.
	/// </summary>
	private enum typeButton{
		doll,
		decorate = 900,
		modify  = 1000,
		furniture = 1100
	}

	/// <summary>
	/// Shared request object for QueryAllHouseItems and Decorate; the guide save builds its own
	/// ReqDollHouse instead.
	/// </summary>
	public ReqDollHouse reqDollHouse = new ReqDollHouse();

	public const int LOLI = 900;

	public DollHouseFloor currHouseFloor;			//当前娃娃屋楼层脚本
	public List<DollHouseFloor> floors;				//娃娃屋楼层列表

	//调用获取sever上数据的所有家私数量
	List<DollHouseItem> houseItemList;

	//查看召唤人物列表中家私数量是否超上限的时候需要
	DollHouse dollHouse;

	//娃娃屋脚本
	public DollHouseInfo dollHouseInfo;						

	//位置和视野切换按钮
	public List<GameObject> toggleList;

	//记录临时存储家私的位置及数量
	public bool isMoveItem = true;
	/// <summary>
	/// Filled by ClassifyDiffKindsProp and keyed by config type: types of 900 or more keep their
	/// own key, and every lower type is grouped under 0.
	/// </summary>
	public Dictionary<int, List<DollHouseItem>> storePropInfo = new Dictionary<int, List<DollHouseItem>>();
	private List<Vector3> orgButtonPos = new List<Vector3>();

	//家私类型
	public string furnitureType = "doll";

	//判断是否添加的家私进行保存
	public bool isChange;

	public static List<DollObjectItem> itemListCopy = new List<DollObjectItem>();

	//显示已罗莉去区域的按钮
	public GameObject roliParent;
	/// <summary>
	/// Static copy of roliParent, set in InitView so static code can reach it without an instance.
	/// </summary>
	public static GameObject obj_roliParent;

	/// <summary>
	/// Taken from the main camera in InitView; LateUpdate and the zoom button read and change its
	/// distance and its distance limits.
	/// </summary>
	public CameraTouchMove cameraTM;
	/// <summary>
	/// Cleared and refilled from floor 0 before every save, so it only holds the layout of the
	/// latest save request.
	/// </summary>
	public List<HouseDecorateInfo> saveHouseList = new List<HouseDecorateInfo>();

	/// <summary>
	/// Set in Init. Most static members dereference it without a null check, so they assume
	/// InitView has already run.
	/// </summary>
	public static DollHouseView Instance;
	public static GameObject scrollLayer;

	//左侧形状托
	public GameObject itemContronl;						

	//显示家私提示界面
	public GameObject scrollviewHouse;					

	public static int recordCloumn = 1;
	/// <summary>
	/// Set when a second touch appears during a drag; while it is true, panning stops until the
	/// next press clears it.
	/// </summary>
	public bool isScale;
	public bool isClickZoomButton;
	public float tmpDistance;

	/// <summary>
	/// Texture name applied to the chosen room's walls by SetSinglHouseWallTexture; the other rooms
	/// get the highlight texture instead.
	/// </summary>
	public string wallOrFloorTexture = string.Empty;

	private Vector3 lastHousPos;
	/// <summary>
	/// Indexes 0 to 2 are standing poses and 3 to 7 are sitting poses; GetLoliRandPose draws from
	/// these ranges and GetIndex records the current index in randomId.
	/// </summary>
	public static List<string> loliPose = new List<string>(){ "standPose1" , "standPose2" , "standPose3" , "sitPose1" , "sitPose2" , "sitPose3" , "sitPose4" ,"sitPose5"};
	public static MoveType isMoveHouse = MoveType.Default;
	/// <summary>
	/// At -1 no pose index matches, so the first random draw in GetLoliRandPose is always accepted.
	/// </summary>
	public static int randomId = -1;	//随机动作ID

	public List<Transform> buttonList;
	public UIScrollView scrollView;
	public GameObject grid;
	public GameObject item_furnitrue;
	public GameObject item_type;
	public UISprite sprite_scale;
	/// <summary>
	/// replaceWall picks wall or floor mode for UpdateWallOrFloorTexture; replaceRoomId is a room
	/// number starting at 1, and replaeItemId is the item being previewed.
	/// </summary>
	public bool replaceWall;
	public int replaceRoomId = 1;
	public int replaeItemId;
	public Vector3 vecLoli = Vector3.zero;

	//记录已记录的家私信息   用于显示家私数量
	public Dictionary<string, List<DollHouseItem>> houseItemType = new Dictionary<string, List<DollHouseItem>>();
	/// <summary>
	/// Owned items from the server list grouped by category key, with num adjusted in place by
	/// dollHouseAllData. houseItemType, by contrast, holds every shown catalog item per key as
	/// fresh entries that carry only itemId.
	/// </summary>
	public Dictionary<string, List<DollHouseItem>> furnitrenData = new Dictionary<string, List<DollHouseItem>>();
	/// <summary>
	/// Maps each category key to its Chinese display text; filled by AddEnglishVSChinese.
	/// InitBigType makes one button per entry, and GetKeyByValue maps a config typeDesc back to its
	/// key.
	/// </summary>
	private Dictionary<string, string> typeDic = new Dictionary<string, string>();

	public UILabel label_loliCnt;
	public UILabel label_furnitureCnt;
	/// <summary>
	/// Both counters are deltas on top of MangeDollHouse.Instance.loliCnt and otherCnt; canAdd and
	/// InitPlaceUpFurnitueCnt check the sums against houseConfi.
	/// </summary>
	public int loliCnt;								//家私临时数量
	public int otherCnt;							//罗莉时的临时数量

	/// <summary>
	/// Looked up in InitPlaceUpFurnitueCnt; while it is null, canAdd refuses every placement.
	/// </summary>
	private HouseAddressConfig houseConfi;

	public bool isModifyDecroate = false;			//是否可以进行再次编辑商店购买的物品  第一次进入商店数据库还没有数据时允许编辑  保存一次之后不允许编辑

	public GameObject noFurniture;			//判断当前界面是否存在家私

	/// <summary>
	/// MoveScrollPanel uses tmpX when its state is true and tmpY when false, and OnClickMoveButton
	/// toggles between the two.
	/// </summary>
	private float tmpX = 317f;
	private float tmpY = 648f;

	//空手提示
	public UISprite tipsSprite1;
	public UISprite tipsSprite2;
	public GameObject moveAlllButton;
	public GameObject moveArrow;

	/// <summary>
	/// Per-itemId delta added to server counts by the classify methods: negative for items in use,
	/// positive for items returned. Because the deltas change the same DollHouseItem objects each
	/// time, callers rebuild or clear this map to hold only the current change before classifying
	/// again.
	/// </summary>
	private Dictionary<int,int> dollHouseAllData;			//根据itemId来进行数量加减

	/// <summary>
	/// BuildHouse must run before Init and the floor calls below, because they read the
	/// dollHouseInfo and currHouseFloor that it sets. AddEnglishVSChinese fills typeDic, which the
	/// item query's callback uses to sort items by category.
	/// </summary>
	public override void InitView ()
	{
		cameraTM = Camera.main.GetComponent<CameraTouchMove>();
		SetCameraParame();
		cameraTM.enabled = true;
		cameraTM.adjustOver = null;
		obj_roliParent = roliParent;
		AddEnglishVSChinese();

		BuildHouse();
		Init();
		currHouseFloor.SetCylinderVisibleState(-1,-1);
		currHouseFloor.SetManyHouseCylinder(-1,-1);
		currHouseFloor.FindWallItemToSetVisbile(-2,-1);
		currHouseFloor.SetGameObjetListState(currHouseFloor.wallList,true);
		MangeDollHouse.Instance.SetMiddleObjetVisibleState(true,currHouseFloor);
		StartCoroutine(NeedSaveDollHouse());
		GetController().dlv = this;
	}

	public  UILabel label_desc;
	private Ray ray;  
	private Vector3 mouseDownPos;
	private Vector3 hitPos;
	private Vector3 housePos;
	private Vector3 targetPos;
	private bool isMove;
	private Vector3 mousePos;
	private Vector3 cameraPos;
	/// <summary>
	/// Static shortcut to the current floor's selected item; it dereferences Instance and
	/// currHouseFloor without checks.
	/// </summary>
	public static DollObjectItem CurrentSelect()
	{
		return Instance.currHouseFloor.currSelect;
	}
	#region 用于引导
	private bool isChild;

	public bool isGuider;
	public GameObject GuiderBoxlider;

	/// <summary>
	/// isGuider records whether the guide opened. While it is true, LateUpdate ignores presses,
	/// SaveDollHouse uses FirstDecorate, and InitSmallTypeByKey moves the guide's target item to
	/// the front.
	/// </summary>
	public void Guider()
	{
		UserInstance.CheckSubGuide (10);
		isGuider = NewbieGuideView.Open ();
		if (isGuider) {
			NewbieGuideView.Instance.dollHouseView = this;
			GuiderBoxlider.SetActive (true);
		}
	}
	#endregion
	/// <summary>
	/// Builds -1 per placed item and per child fitment across all floors, and parses fitment ids
	/// from transform names, so a name that is not an integer throws FormatException. Example:
	/// itemId 40 placed twice gives -2, so a server num of 3 shows as 1 after classifying.
	/// </summary>
	public  void GetCurFloorAllData()
	{
		//获得当前屋子里面放置的家私  存入字典中
		int i = -1;
		dollHouseAllData = new Dictionary<int, int>();
		foreach (DollHouseFloor floor in dollHouseInfo.floors)
		{
			foreach (DollObjectItem item in floor.itemList)
			{
				if(!dollHouseAllData.ContainsKey(item.itemData.itemId))
				{
					dollHouseAllData.Add(item.itemData.itemId,i);
				}
				else
				{
					dollHouseAllData[item.itemData.itemId] += i;
				}

				foreach (FitmentItem fi in item.fiList)
				{
					int key = System.Convert.ToInt32(fi.transform.name);
					if(!dollHouseAllData.ContainsKey(key))
					{
						dollHouseAllData.Add(key,i);
					}
					else
					{
						dollHouseAllData[key] += i;
					}
				}
			}
		}

		//获得当前屋子家私 墙纸  地板  ItemID
		foreach (var dh in UserInstance.instance.playerExtra.dollHouseList) {
			int wallItem = MangeDollHouse.Instance.RoomWallAFloorTex[dh.houseId][0];
			int floorItem = MangeDollHouse.Instance.RoomWallAFloorTex[dh.houseId][1];
			if(!dollHouseAllData.ContainsKey(wallItem))
			{
				dollHouseAllData.Add(wallItem,0);
			}
			if(!dollHouseAllData.ContainsKey(floorItem))
			{
				dollHouseAllData.Add(floorItem,0);
			}
			dollHouseAllData[wallItem] = -1 ;
			dollHouseAllData[floorItem] = -1;
		}
	}
	/// <summary>
	/// Drops the map entries for the given items' own ids; their child fitment ids are left in
	/// place.
	/// </summary>
	public  void RemoeKey(List<DollObjectItem> listItem)
	{
		foreach (DollObjectItem item in listItem)
		{
			if(dollHouseAllData.ContainsKey(item.itemData.itemId))
			{
				dollHouseAllData.Remove(item.itemData.itemId);
			}
		}
	}

	/// <summary>
	/// Address 1 uses 18 and the others use 22, for both the distance and its maximum, so the
	/// camera starts fully zoomed out with fixed angles.
	/// </summary>
	private void SetCameraParame()
	{
		int maxDistance = MangeDollHouse.addressId == 1 ? 18 : 22;
		cameraTM.distance = maxDistance;
		cameraTM.x = -180f;
		cameraTM.y = 90f;
		cameraTM.xSpeed = 0f;
		cameraTM.ySpeed = 0f;
		cameraTM.mSpeed = -15f;
		cameraTM.yMaxLimit = 90f;
		cameraTM.maxDistance = maxDistance;
		cameraTM.minDistance = 5f;
		Camera.main.fieldOfView = 60f;
		cameraTM.target.position = new Vector3(-1.035162f,1.020000f,-1.31058f);
	}
	/// <summary>
	/// Instance is set first so the static helpers work. GetAlllHouseItems runs when the item query
	/// answers and builds the grid.
	/// </summary>
	private void Init()
	{
		Instance = this;
		this.isChange = false;
		scrollLayer = scrollviewHouse;
		reqDollHouse.QueryAllHouseItems(GetAlllHouseItems);		//主要用来展示家私中现有的家私数量
		Guider();

		//获取当前edithouse中摆放家私数
		InitPlaceUpFurnitueCnt();
	}

	/// <summary>
	/// Runs the item query again after returning from a sub module; GetAlllHouseItems then shows
	/// the category list or the current category, depending on GetController().isBack.
	/// </summary>
	public void BackFromSubModlue()
	{
		reqDollHouse.QueryAllHouseItems(GetAlllHouseItems);
	}

	/// <summary>
	/// Shows each label as sum/limit, red when the sum is at or over the limit and black otherwise.
	/// Example: otherCntSum 6 with itemNumber 6 shows a red "6/6". If no config matches the
	/// address, the labels stay unchanged.
	/// </summary>
	public void InitPlaceUpFurnitueCnt()
	{
		int loliCntSum = MangeDollHouse.Instance.loliCnt + loliCnt;
		int otherCntSum = MangeDollHouse.Instance.otherCnt + otherCnt;
		houseConfi = XmlSysConfig.houseAddressConfig.Where(a => a.addressId == MangeDollHouse.addressId).FirstOrDefault();
		if(houseConfi != null)
		{
			Color32 color = otherCntSum >= houseConfi.itemNumber ? new Color32(255,0,0,255) : new Color32(0,0,0,255);
			label_furnitureCnt.text = otherCntSum + "/" + houseConfi.itemNumber;
			label_furnitureCnt.color = color;

			color = loliCntSum >= houseConfi.roleNumber ? new Color32(255,0,0,255) : new Color32(0,0,0,255);
			label_loliCnt.text = loliCntSum + "/" + houseConfi.roleNumber;
			label_loliCnt.color = color;
		}
	}
	/// <summary>
	/// With isAll, loliCnt cancels the manager's doll count so that sum becomes 0, and otherCnt
	/// makes the other sum 2, 6 or 8 for address 1, 2 or any other. Example: address 2 with a
	/// manager otherCnt of 4 gives otherCnt 2 and a sum of 6.
	/// </summary>
	public void  UpdataCurLoliOrOtherCnt(int id,bool isAdd,bool isAll = false)
	{
		if(isAll)
		{
			loliCnt = -MangeDollHouse.Instance.loliCnt;
			int maxOtherCnt = MangeDollHouse.addressId == 1 ? 2 : MangeDollHouse.addressId == 2 ? 6 : 8;
			otherCnt = -MangeDollHouse.Instance.otherCnt + maxOtherCnt;
			InitPlaceUpFurnitueCnt();
		}
		else
		{
			// Otherwise GameTool.isDoll decides which counter moves by one.
			bool isDoll = GameTool.isDoll(id);
			int value = 0;
			if(isAdd)
			{
				value = isDoll ? loliCnt++ : otherCnt++;
			}
			else
			{
				value = isDoll ? loliCnt-- : otherCnt--;
			}
			InitPlaceUpFurnitueCnt();
		}

	}
	/// <summary>
	/// Stores the server's house list, then rebuilds the scene from it.
	/// </summary>
	public  void InitGetAllHouse(List<DollHouse> list)
	{
		UserInstance.instance.playerExtra.dollHouseList = list;
		GetSinglDollHouseData();
	}
	/// <summary>
	/// Does nothing for an empty list. Otherwise it first strips every temporary and saved item
	/// from the floor, then rebuilds the house through MainDollHouseView's dollHouseInfo and puts
	/// the camera target back at the main view's position.
	/// </summary>
	public void GetSinglDollHouseData()
	{
		if(UserInstance.instance.playerExtra.dollHouseList.Count > 0)
		{
			MoveTmpAddFurniture();
			this.currHouseFloor.carpetList.Clear();
			MainDollHouseView.Instance.dollHouseInfo.Init(UserInstance.instance.playerExtra.dollHouseList,delegate(){},false);
			MainDollHouseView.Instance.SetCamera(false);
			CameraTouchMove.Instance.target.position = MainDollHouseView.Instance.GetController().targerPos;
		}
	}

	/// <summary>
	/// Reuses the controller's DollHouseInfo and takes floors[0] as the current floor; without one,
	/// both fields keep their previous values.
	/// </summary>
	void BuildHouse()
	{
		if(GetController().dollHouseInfo != null)
		{
			this.dollHouseInfo = GetController().dollHouseInfo;
			this.dollHouseInfo.view = this;
			this.currHouseFloor = this.dollHouseInfo.floors[0];
		}
	}
	/// <summary>
	/// The order matters: the deltas must exist before ClassfiyDiffTypeFurniture applies them to
	/// num, and furnitrenData must be filled before ClassifyHouseItemType checks ownership.
	/// </summary>
	private void GetAlllHouseItems(List<DollHouseItem> list)
	{
		GetCurFloorAllData();
		houseItemList = list;
		ClassfiyDiffTypeFurniture(list);
		ClassifyHouseItemType();

		if(!GetController().isBack)
		{
			InitBigType();
		}
		else
		{
			InitSmallTypeByKey(furnitureType);
		}
	}

	/// <summary>
	/// Groups items by config type and applies the same num deltas. Example: type 1000 is stored
	/// under key 1000, while type 12 is stored under 0.
	/// </summary>
	private void ClassifyDiffKindsProp(List<DollHouseItem> list)
	{
		storePropInfo.Clear();
		foreach (var item in list)
		{
			HouseItem hi = XmlSysConfig.houseItem.Where(
				a => a.id == item.itemId).FirstOrDefault();

			if(hi != null )
			{
				int type = hi.type >= 900 ? hi.type : 0;
				if(!storePropInfo.ContainsKey(type))
				{
					storePropInfo.Add(type,new List<DollHouseItem>());
				}
				if(dollHouseAllData.Count > 0 && dollHouseAllData.ContainsKey(item.itemId))
				{
					item.num += dollHouseAllData[item.itemId];
				}
				storePropInfo[type].Add(item);
			}
		}
	}

	/// <summary>
	/// Items with isShow 0, or whose typeDesc is not in typeDic, are left out. Owned items are
	/// inserted at the front, except that the first entry of a key is always appended. Example:
	/// catalog order A unowned, B owned, C unowned gives [B, A, C].
	/// </summary>
	private void ClassifyHouseItemType()
	{
		//清空之前的数据
		houseItemType.Clear();

		//总的数据
		foreach (HouseItem item in XmlSysConfig.houseItem)
		{
			if(item.isShow == 0)
			{
				continue;
			}
			if(item != null )
			{
				string key = string.Empty;
				if(!GetKeyByValue(item.typeDesc,out key))
				{
					continue;
				}
				if(!houseItemType.ContainsKey(key))
				{
					houseItemType.Add(key,new List<DollHouseItem>());
				}
				//家私保存数据  存入数量
				DollHouseItem dhItem = new DollHouseItem();
				dhItem.itemId = item.id;
				//储备家私数量为0
				if(houseItemType[key].Count == 0)
				{
					houseItemType[key].Add(dhItem);
				}
				else if(HasGetCurFurniture(key,dhItem.itemId) != null)
				{
					houseItemType[key].Insert(0,dhItem);
				}
				else
				{
					houseItemType[key].Add(dhItem);
				}
			}
		}
	}
	/// <summary>
	/// Returns the owned entry for itemId under key, or null when the key is absent or the item is
	/// not owned; an entry with num 0 still counts as owned.
	/// </summary>
	private DollHouseItem HasGetCurFurniture(string key , int itemId)
	{
		if(!furnitrenData.ContainsKey(key))
		{
			return null;
		}
		DollHouseItem dii = furnitrenData[key].Where(a => a.itemId == itemId).FirstOrDefault();
		return dii;
	}
	/// <summary>
	/// The count check makes repeat calls do nothing, which keeps Add from throwing on duplicate
	/// keys.
	/// </summary>
	private void AddEnglishVSChinese()
	{
		if(typeDic.Count != 0)
			return;
		typeDic.Add("doll","娃娃");
		typeDic.Add("wall","墙纸");
		typeDic.Add("floor","地板");
		typeDic.Add("windows","窗户");
		typeDic.Add("carptet","地毯");
		typeDic.Add("sofa","座椅");
		typeDic.Add("desk","桌子");
		typeDic.Add("cabinet","柜子");
		typeDic.Add("bed","床");
		typeDic.Add("hanging","挂饰");
		typeDic.Add("plant","植物");
		typeDic.Add("other","其他");
	}
	/// <summary>
	/// On no match, FirstOrDefault yields a default pair whose Value is null, which is how a miss
	/// is detected; all values here are distinct.
	/// </summary>
	private bool GetKeyByValue(string value,out string key)
	{
		var pair = typeDic.Where(a => a.Value == value).FirstOrDefault();
		if(pair.Value != null)
		{
			key = pair.Key;
			return true;
		}
		key = string.Empty;
		return false;
	}
	/// <summary>
	/// Rebuilds the owned lists from the given items and skips unknown ids and categories. It adds
	/// dollHouseAllData to each item's num in place. Example: Remove sets +1 for an item, so a num
	/// of 0 becomes 1.
	/// </summary>
	private void ClassfiyDiffTypeFurniture(List<DollHouseItem> list)
	{
		furnitrenData.Clear();
		foreach (var item in list)
		{
			HouseItem hi = XmlSysConfig.houseItem.Where(
				a => a.id == item.itemId).FirstOrDefault();

			if(hi != null )
			{
				string key = string.Empty;
				if(!GetKeyByValue(hi.typeDesc,out key))
				{
					continue;
				}
				if(!furnitrenData.ContainsKey(key))
				{
					furnitrenData.Add(key,new List<DollHouseItem>());
				}
				if(dollHouseAllData.Count > 0 && dollHouseAllData.ContainsKey(item.itemId))
				{
					item.num += dollHouseAllData[item.itemId];
				}
				furnitrenData[key].Add(item);
			}
		}
	}

	/// <summary>
	/// Shows the top-level category list with a fixed grid position and a row height of 105. Each
	/// button carries its key as the click parameter, and its count is coloured with NGUI [rrggbb]
	/// tags.
	/// </summary>
	public void InitBigType()
	{
		noFurniture.SetActive(false);
		isChild = false;
		label_desc.text = "家私仓库";
		GameTool.DeleteGridChild(this.grid);
		Vector3 pos = grid.transform.localPosition;
		pos.x = 124;
		pos.y = 223;
		grid.transform.localPosition = pos;
		grid.GetComponent<UIGrid>().cellHeight = 105;
		foreach (var item in typeDic)
		{
			GameObject itemType = NGUITools.AddChild(grid , item_type);
			itemType.SetActive(true);
			itemType.name = item.Key;
			DollItem typeDoll = itemType.GetComponent<DollItem>();
			typeDoll.Key = item.Key;
			typeDoll.Init(item.Value);
			typeDoll.label_cnt.text = "[ffffff]([ffc000]" + GetNotUsedFurnituredCnt(item.Key) + "[ffffff])";
			UIEventListener.Get(itemType).onClick = this.OnClickBigTypeItem;
			UIEventListener.Get(itemType).parameter = item.Key;
		}
	}

	/// <summary>
	/// Counts owned entries with a positive num, not units, and clamps negative nums to 0 along the
	/// way. Example: nums 3, 0 and -1 give 1, and the -1 becomes 0.
	/// </summary>
	private int GetNotUsedFurnituredCnt(string key)
	{
		int cnt = 0;
		if(!furnitrenData.ContainsKey(key))
		{
			return cnt;
		}
		foreach (var item in furnitrenData[key])
		{
			if(item.num <= 0)
			{
				item.num = 0;
			}
			else
			{
				cnt++;
			}
		}
		return cnt;
	}

	public void OnClickBigTypeItem(GameObject go)
	{
		string clickKey = UIEventListener.Get(go).parameter + "";
		InitSmallTypeByKey(clickKey);
	}

	/// <summary>
	/// key must be a typeDic key, or the label lookup throws. Owned items with num 0 or below are
	/// skipped; owned items in stock get the placement event and an AddItemToHouse bound to their
	/// entry; unowned items open the detail window instead.
	/// </summary>
	public void InitSmallTypeByKey(string key)
	{
		isChild = true;
		GameTool.DeleteGridChild(this.grid);
		Vector3 pos = grid.transform.localPosition;
		grid.transform.localPosition = pos;
		grid.GetComponent<UIGrid>().cellHeight = 112;
		label_desc.text = typeDic[key];
		furnitureType = key;

		// Makes sure an owned entry with num 1 exists for the guide's id (11030 for "sofa", 1
		// otherwise), then swaps it to index 0 so GuiderCallBackClickItem, which uses grid child
		// 0, picks it. The id must be present in houseItemType[key].
		if(isGuider)
		{
			int id = key.Equals("sofa") ? 11030 : 1;
			if(!furnitrenData.ContainsKey(key))
			{
				furnitrenData.Add(key,new List<DollHouseItem>());
			}
			DollHouseItem sofa = furnitrenData[key].Where(a => a.itemId == id).FirstOrDefault();
			if(sofa == null)
			{
				sofa = new DollHouseItem();
				sofa.itemId = id;
				sofa.level = 0;
				sofa.num = 1;
				furnitrenData[key].Add(sofa);
			}
			int value = houseItemType[key].FindIndex(a => a.itemId == id);
			DollHouseItem temp = houseItemType[key][0];
			houseItemType[key][0] = houseItemType[key][value];
			houseItemType[key][value] = temp;
		}
		int cnt = 0;
		if(!houseItemType.ContainsKey(key))
		{
			return;
		}
		foreach (var item in houseItemType[key])
		{
			bool flag = true;
			DollHouseItem dh = HasGetCurFurniture(key,item.itemId);
			if(dh != null)
			{
				if(dh.num <= 0)
				{
					dh.num = 0;
					cnt++;
					continue;
				}
				else
				{
					flag = false;
				}
			}

			GameObject go = NGUITools.AddChild(grid , item_furnitrue);
			go.SetActive(true);
			DollItem dItem = go.GetComponent<DollItem>();
			dItem.Key = key;

			//家私数量小于1时添加一个没有未点击事件
			if(flag)
			{
				dItem.Init(item.itemId,InitDetailFurnitureNoGetEvent,flag);
			}
			else
			{
				dItem.Init(item.itemId,InitDetailFurnitureEvent,flag);
				AddItemToHouse aih = go.GetComponent<AddItemToHouse>();
				aih.view = this;
				aih.item = dh;
			}
		}
	}
	/// <summary>
	/// On a press it raycasts from the camera through DollHouseFloor.S2W(). A press over UI is
	/// ignored, and hitting a fitment while an item is selected keeps the house still; any other
	/// hit records the mouse and camera target to start panning.
	/// </summary>
	void LateUpdate()
	{
		//检测是否存储的角色是否会被识别碰撞到
		if(Input.GetMouseButtonDown(0))
		{
			if(dollHouseInfo == null || isGuider) 
				return;
			//当是点击添加家私墙纸等时，缩放按钮失效
			DG.Tweening.ShortcutExtensions.DOKill(dollHouseInfo.transform,false);
			isScale = false;

			//按下鼠标时先默认家私可以移动
			isMoveItem = true;
			//每次按下时默认是移动房子否则进行移动家私操作
			isMoveHouse = MoveType.Default;
			//开启updateControl  2秒后家私发送改变时关闭更新并且稳定屏幕最后的控制位置
			isUpdateControl = true;
			CancelInvoke("SetUpdateControlVar");

			//点击时赋值鼠标位置
			mouseDownPos = Input.mousePosition;
			Vector3 dir = DollHouseFloor.S2W() - Camera.main.transform.position;
			ray = new Ray(Camera.main.transform.position,dir * 9999f);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,99999f))
			{
				if(UICamera.isOverUI) 
					return;

				//点击到家私移动家私
				if(hit.transform.CompareTag("fitment") && currHouseFloor.currSelect != null)
				{
					//禁止滑动家私的时候移动房子
					isMoveHouse = DollHouseView.MoveType.MoveItem;
					return;
				}
				mousePos = Input.mousePosition;
				cameraPos = CameraTouchMove.Instance.target.localPosition;
				isMove = true;
				if(hit.transform.CompareTag("floor") || hit.transform.CompareTag("floorExtra"))
				{
					mousePos = Input.mousePosition;
					cameraPos = CameraTouchMove.Instance.target.localPosition;
				}
			}

		}
		//抬起时
		if(Input.GetMouseButtonUp(0))
		{
			if(isMoveHouse == DollHouseView.MoveType.MoveHouse)
			{

			}
			isMove = false;
			isMoveHouse = DollHouseView.MoveType.MoveItem;
			isMoveItem = true;
		}
		if(Input.GetMouseButton(0) && isMove)
		{
			if(Input.touchCount == 2)
			{
				isScale = true;
			}
			if(isScale)
			{
				return;
			}
			UpdateControlByMoveHouse();
			UpdateDecorateControlPos(replaceRoomId);
			// Pan offset is (start - current) times 0.02, with screen Y mapped to world Z and
			// height kept. Example: dragging 100 px right gives delta.x -2, so target x grows by
			// 2. Targets outside x ±15 or z ±10 are ignored.
			Vector3 delta = mousePos - Input.mousePosition;
			if(delta == Vector3.zero)
			{
				isMoveHouse = DollHouseView.MoveType.MoveItem;
				return;
			}
			delta *= 0.02f;	
			//摄像机上下对应世界坐标的
			delta.z = delta.y;
			Vector3 pos = cameraPos - delta;
			pos.y = cameraPos.y;
			if(pos.x > -15f && pos.x < 15f && pos.z < 10f && pos.z > -10f)
			{
				CameraTouchMove.Instance.target.transform.localPosition = pos;
			}
		}

		//条件按鼠标滑动放大缩小
		if(Input.GetAxis("Mouse ScrollWheel") != 0f)
		{
			cameraTM.maxDistance = 22;
			cameraTM.minDistance = 10;
		}
		//如果按下按钮放大缩小
		if(isClickZoomButton)
		{
			if(tmpDistance <= cameraTM.minDistance)
				cameraTM.distance += cameraTM.distance * Time.deltaTime +0.3f;
			else
			  cameraTM.distance -= cameraTM.distance * Time.deltaTime + 0.3f;
			UpdateControlPostionWithScaleHouse();
			if(cameraTM.distance >= cameraTM.maxDistance  || cameraTM.distance <= cameraTM.minDistance)
			{
				isClickZoomButton = false;
				cameraTM.distance = cameraTM.distance >= cameraTM.maxDistance ? cameraTM.maxDistance : cameraTM.minDistance;
				tmpDistance = 0f;
				UpdateScaleButton();
			}
		}
		//按下时进行实时跟新控制条位置
		if(isUpdateControl)
		{
			UpdateControlPostionWithScaleHouse();
		}
	}
	/// <summary>
	/// 更家摄像机最大最小值时控制按钮的显示
	/// </summary>
	public void UpdateScaleButton()
	{
		string spriteName = cameraTM.distance >= cameraTM.maxDistance ? "magnify" : "narrow";
		sprite_scale.spriteName = spriteName;
		sprite_scale.GetComponent<UIButton>().normalSprite = string.Empty;

	}
	/// <summary>
	/// Each press sets this to true and cancels any pending SetUpdateControlVar; while it is true,
	/// the selection frame and its controls follow the camera every frame.
	/// </summary>
	private bool isUpdateControl = true;
	void SetUpdateControlVar()
	{
		isUpdateControl = false;
	}

	private void InitDetailFurnitureEvent(GameObject go)
	{
		// The parameter must be "key;id", as in "bed;12"; a second part that is not an integer
		// makes int.Parse throw.
		string value = (string)UIEventListener.Get(go).parameter;
		string[] datas = value.Split(new string[]{";"},System.StringSplitOptions.RemoveEmptyEntries);
		string key = datas[0];
		int id = int.Parse(datas[1]);
		//已获得家私添加到娃娃屋
		AddSingleItemToFloors(go,key,id);
	}
	private void InitDetailFurnitureNoGetEvent(GameObject go)
	{
		// The parameter is a boxed int; ids below 1000 are ignored, and others open the item
		// detail window with upgrade hidden.
		int id = (int)UIEventListener.Get(go).parameter;
		if(id < 1000)
			return;
		SingleFurnitureInfoController controller = new SingleFurnitureInfoController();
		controller.isShowUpgrade = false;
		controller.itemBase = Global.GetItemBaseById(id);
		controller.dollhouseList = Global.UserInstance.playerExtra.houseItemList;
		UIManager.instance.NextMoudleForNewWin(controller);
	}

	/// <summary>
	/// Throws if key is not in furnitrenData. For the first entry with the id that passes canAdd,
	/// it takes one from num and places it through the button's AddItemToHouse.
	/// </summary>
	private void AddSingleItemToFloors(GameObject go,string key,int id)
	{
		bool flag = false;
		//当为记录的家私类型的时候存储数量加  否则存储数量减   点击时确认赋值用于加减

		foreach(var item in furnitrenData[key])
		{
			flag = item.itemId == id ? true : false;
			//判断是否超上限
			if(flag && canAdd(id))
			{
				item.num --;
				AddItemToHouse aih = go.GetComponent<AddItemToHouse>();
				aih.AddItemToPlane(aih);
				break;
			}
		}
	}

	/// <summary>
	/// Dolls are checked against roleNumber and everything else against itemNumber. Address 3 shows
	/// a short toast, and other addresses show a dialog suggesting an upgrade. Example: roleNumber
	/// 4 allows a doll at a sum of 3 and refuses at 4.
	/// </summary>
	private bool canAdd(int id)
	{
		if(houseConfi == null)
		{
			GlobalManager._instance.messageController.Show("houseConfi is null: dollhoweview can add");
			return false;
		}
		int loliCntSum = MangeDollHouse.Instance.loliCnt + loliCnt;
		int otherCntSum = MangeDollHouse.Instance.otherCnt + otherCnt;

		if(GameTool.isDoll(id))
		{
			if(loliCntSum >= houseConfi.roleNumber)
			{
				if(MangeDollHouse.addressId == 3)
				{
					GlobalManager._instance.msgToastController.Show("可摆放娃娃达到上限!!!");
					return false;
				}
				GlobalManager._instance.messageController.Show("可摆放娃娃达到上限，可通过升级房子来提升上限!!!");
				return false;
			}
		}
		else
		{
			if(otherCntSum >= houseConfi.itemNumber)
			{
				if(MangeDollHouse.addressId == 3)
				{
					GlobalManager._instance.msgToastController.Show("可摆放家私达到上限!!!");
					return false;
				}
				GlobalManager._instance.messageController.Show("可摆放家私达到上限，可通过升级房子来提升上限!!!");
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Runs after a successful save: clears the floor's temporary lists, resets the house position,
	/// restores the main camera and leaves the screen.
	/// </summary>
	private void OkClick()
	{

		this.dollHouseInfo.isSaveSuccess = true;
		this.currHouseFloor.newItemList.Clear();
		this.currHouseFloor.carpetList.Clear();
		this.currHouseFloor.dollHouseInfo.transform.localPosition = Vector3.zero;
		MainDollHouseView.Instance.SetCamera(false);
		CameraTouchMove.Instance.target.position = MainDollHouseView.Instance.GetController().targerPos;
		MangeDollHouse.Instance.SetMiddleObjetVisibleState(false,currHouseFloor);
		base.ClickBack();
	}
	#region 娃娃移动相关函数
	public void RotateItem()
	{
		if(currHouseFloor != null && currHouseFloor.currSelect != null)
		{
			currHouseFloor.currSelect.RotateModel();
		}	
	}

	#endregion
	/// <summary>
	/// Gives one unit back for the selected item and its child fitments by setting +1 deltas,
	/// applying them, then removing those entries so a later classify does not apply them twice.
	/// </summary>
	public void Remove()
	{
		//当前选中的娃娃不为空的时候增加对应的值
		if(currHouseFloor != null && currHouseFloor.currSelect != null)
		{
			RemoeKey(currHouseFloor.itemList);
			dollHouseAllData.Clear();
			if(!dollHouseAllData.ContainsKey(currHouseFloor.currSelect.itemData.itemId))
			{
				dollHouseAllData.Add(currHouseFloor.currSelect.itemData.itemId,1);
				GetChildFitment(true);
			}
			ClassfiyDiffTypeFurniture(houseItemList);
			if(dollHouseAllData.ContainsKey(currHouseFloor.currSelect.itemData.itemId))
			{
				dollHouseAllData.Remove(currHouseFloor.currSelect.itemData.itemId);
				GetChildFitment(false);
			}
		}
	}
	/// <summary>
	/// Adding gives +1 per child, so two children with the same name give 2; removing drops each
	/// child's key.
	/// </summary>
	private void GetChildFitment(bool isAdd)
	{
		DollObjectItem root = currHouseFloor.currSelect.GetComponent<DollObjectItem>();
		if(root != null && root.fiList.Count > 0)
		{
			foreach (var item in root.fiList)
			{
				int key = System.Convert.ToInt32(item.name);
				if(isAdd)
				{
					if(this.dollHouseAllData.ContainsKey(key))
					{
						this.dollHouseAllData[key] += 1;
					}
					else
					{
						this.dollHouseAllData.Add(key,1);
					}
				}
				else
				{
					this.dollHouseAllData.Remove(key);
				}
			}
		}
	}
	public void RemoveAll()
	{
		GlobalManager.instance.messageController.Show("移除家私","放入娃娃屋中的家私将全部回到仓库中,请确认操作!!!","确定","取消",
		                                              RemoveAllToStore,null);
	}
	/// <summary>
	/// Sets +1 per placed item and per fitment and applies it, so every unit shows as back in
	/// stock. Then it destroys the items, clears wall cells for category 5 and carpet cells for
	/// category 7, resets both counters through the isAll path and redraws the list.
	/// </summary>
	private void RemoveAllToStore()
	{
			if(this.currHouseFloor != null && this.currHouseFloor.itemList.Count > 0 )
			{
				this.isChange = true;
				dollHouseAllData.Clear();
				foreach (var item in this.currHouseFloor.itemList){
					if(!dollHouseAllData.ContainsKey(item.itemData.itemId))
					{
						this.dollHouseAllData.Add(item.itemData.itemId,1);
					}
					else
					{
						this.dollHouseAllData[item.itemData.itemId] += 1;
					}
					
					foreach (var fi_item in item.fiList)
					{
						int key = System.Convert.ToInt32(fi_item.transform.name);
						if(!dollHouseAllData.ContainsKey(key))
						{
							this.dollHouseAllData.Add(key,1);
						}
						else
						{
							this.dollHouseAllData[key] += 1;
						}
					}
				}
				ClassfiyDiffTypeFurniture(houseItemList);
				RemoeKey(currHouseFloor.itemList);

				//顺序不能倒置进行反向插入
				for ( int i = this.currHouseFloor.itemList.Count - 1; i >= 0 ; i--)
				{
					if(currHouseFloor.itemList[i] == null)
					{
						continue;
					}
					Transform trans = currHouseFloor.itemList[i].transform;
					if(GetItemCategoryById(System.Convert.ToInt32(trans.name)) == 5)
					{
						currHouseFloor.grid.SetWallValue((WallItem)currHouseFloor.itemList[i],0);
					}
					if(GetItemCategoryById(System.Convert.ToInt32(trans.name)) == 7)
					{
						currHouseFloor.grid.SetCarptetValue((CarpetItem)currHouseFloor.itemList[i],0);
					}
					DollObjectItem item = this.currHouseFloor.itemList[i];
					this.currHouseFloor.itemList.Remove(item);
					GameObject.Destroy(item.gameObject);
				}
				this.currHouseFloor.carpetList.Clear();
				this.currHouseFloor.newItemList.Clear();
			}
			Instance.UpdataCurLoliOrOtherCnt(-1,false,true);
			InitChildOrNot();
	}
	//移动暂时添加的家私提前
	public void MoveTmpAddFurniture(bool isMoveAll = true)
	{
		// With isMoveAll, every temporary item is removed from back to front; otherwise only the
		// one that is currently selected.
		bool isSave = false;
		for	(int i = currHouseFloor.newItemList.Count - 1 ; i >= 0 ;i--)
		{
			Transform trans = currHouseFloor.newItemList[i].transform;
			//跳转页面移除全部暂时添加的
			if(!isMoveAll)
			{
				if(currHouseFloor.newItemList[i] == currHouseFloor.currSelect)
				{
					RemoveTmpFurniture(i,trans);
					isSave = true;
					break;
				}
			}
			else
			{
				isSave = true;
				RemoveTmpFurniture(i,trans);
			}
		}	
		//跳转到编辑页面会把保存好的移除
		RemoveSaveFurniture(isMoveAll);

	}

	//跳转到编辑页面会把保存好的移除
	private void RemoveSaveFurniture(bool isTrue)
	{
		// When true, every saved item is destroyed after its grid cells are cleared by category: 5
		// wall, 7 carpet, and any other as a FitmentItem. When false, only the selected item
		// leaves itemList and is not destroyed.
		if(isTrue)
		{
			for(int i = currHouseFloor.itemList.Count - 1 ; i >= 0 ; i--)
			{
				if(currHouseFloor.itemList[i] == null)
				{
					continue;
				}
				Transform trans = currHouseFloor.itemList[i].transform;
				DollObjectItem temp = currHouseFloor.itemList[i];

				if(GetItemCategoryById(System.Convert.ToInt32(trans.name)) == 5)
				{
					currHouseFloor.grid.SetWallValue((WallItem)temp,0);
				}
				else if(GetItemCategoryById(System.Convert.ToInt32(trans.name)) == 7)
				{
					currHouseFloor.grid.SetCarptetValue((CarpetItem)temp,0);
				}
				else
				{
					currHouseFloor.grid.SetValue((FitmentItem)temp,0);
				}

				currHouseFloor.itemList.Remove(temp);
				GameObject.Destroy(temp.gameObject);
			}
		}
		else
		{
			for(int i = 0 ; i < currHouseFloor.itemList.Count ; i++)
			{
				if(currHouseFloor.itemList[i] == currHouseFloor.currSelect)
				{
					if(GetItemCategoryById(System.Convert.ToInt32(currHouseFloor.currSelect.transform.name)) == 7)
					{
						currHouseFloor.grid.SetCarptetValue((CarpetItem)currHouseFloor.currSelect,0);
					}
					currHouseFloor.itemList.Remove(currHouseFloor.currSelect);
				}
			}
		}
	}

	/// <summary>
	/// The removal from newItemList comes last because index i still points at the item until then.
	/// </summary>
	private void RemoveTmpFurniture(int i , Transform trans)
	{
		if(GetItemCategoryById(System.Convert.ToInt32(trans.name)) == 5)
		{
			currHouseFloor.grid.SetWallValue((WallItem)currHouseFloor.newItemList[i],0);
		}
		if(GetItemCategoryById(System.Convert.ToInt32(trans.name)) == 7)
		{
			currHouseFloor.grid.SetCarptetValue((CarpetItem)currHouseFloor.newItemList[i],0);
		}
		RemoveChild(trans);
		currHouseFloor.itemList.Remove(currHouseFloor.newItemList[i]);
		GameObject.Destroy(currHouseFloor.newItemList[i].gameObject);
		currHouseFloor.newItemList.Remove(currHouseFloor.newItemList[i]);
	}

	/// <summary>
	/// Child fitments are taken out of both lists and destroyed along with their parent.
	/// </summary>
	private void RemoveChild(Transform trans)
	{
		DollObjectItem root = trans.GetComponent<DollObjectItem>();
		if(root != null && root.fiList.Count > 0)
		{
			foreach (var item in root.fiList)
			{
				currHouseFloor.itemList.Remove(item);
				GameObject.Destroy(item.gameObject);
				currHouseFloor.newItemList.Remove(item);
			}
		}
	}

	/// <summary>
	/// Gathers the room data of floor 0. In the guide, only the first entry is sent with
	/// FirstDecorate, so the list must not be empty.
	/// </summary>
	public void SaveDollHouse()
	{
		List<DollHouseItem> items = new List<DollHouseItem>();
		saveHouseList.Clear();
		this.dollHouseInfo.floors[0].ClassfiySingleRoomData(saveHouseList);
		//加入庄园的布置专题具体需求
		if(isGuider)
		{
			DollHouse dh = new DollHouse();
			new ReqDollHouse().FirstDecorate(GuiderSaveDollHouseCallBck,saveHouseList[0]);
			return;
		}
		reqDollHouse.Decorate(SaveDollHouseCallBack,saveHouseList);
	}
	private void GuiderSaveDollHouseCallBck(bool success,DollHouse dollhouse)
	{
		if(success)
		{
			List<DollHouse> tmpList = new List<DollHouse>();
			tmpList.Add(dollhouse);
			ReInitDollHouseData(tmpList);

		}
		else
		{
			GlobalManager.instance.msgToastController.Show("家私保存失败!!!");
		}
	}
	/// <summary>
	/// Each saved room becomes an active DollHouse with playerId 0 before the scene is rebuilt.
	/// </summary>
	private void SaveDollHouseCallBack(bool success,List<HouseDecorateInfo> hdis)
	{
		if(success)
		{
			List<DollHouse> tmpList = new List<DollHouse>();
			foreach (var item in hdis)
			{
				DollHouse dh = new DollHouse();
				dh.addressId = item.addressId;
				dh.items = item.items;
				dh.playerId = 0;
				dh.active = true;
				dh.houseId = item.houseId;
				tmpList.Add(dh);
			}
			ReInitDollHouseData(tmpList);
		}
		else
		{
			GlobalManager.instance.msgToastController.Show("家私保存失败!!!");
		}
	}

	/// <summary>
	/// Replaces the player's house list, refreshes the main view with the combined counts, clears
	/// the change state, then leaves through OkClick.
	/// </summary>
	private void ReInitDollHouseData(List<DollHouse> dh)
	{
		UserInstance.instance.playerExtra.dollHouseList = dh;
		MainDollHouseView.Instance.InitDollHouseListData();
		MainDollHouseView.Instance.InitPlaceUpFurnitueCnt(MangeDollHouse.Instance.loliCnt + this.loliCnt , MangeDollHouse.Instance.otherCnt + this.otherCnt);
		this.isChange = false;
		this.currHouseFloor.newItemList.Clear();
		OkClick();
	}

	public void UpFloor()
	{
	}

	public void DownFloor()
	{
	}
	/// <summary>
	/// Storing the starting distance lets LateUpdate decide whether this zoom grows or shrinks.
	/// </summary>
	public void OnClickZoomInOrOutButton()
	{
		isClickZoomButton = true;
		tmpDistance = cameraTM.distance;
	}

	public override void ClickBack ()
	{
		// Inside a category, back returns to the category list. At the top, leaving is refused
		// while an item is selected, a save prompt appears if anything changed, and otherwise the
		// saved layout is reloaded.
		if(isChild)
		{
			InitBigType();
		}
		else
		{
			if(DollHouseView.CurrentSelect() != null)
			{
				GlobalManager.instance.msgToastController.Show("请完成家私操作");
				return;
			}
			//判断是否保存
			if(this.currHouseFloor.newItemList.Count > 0 || this.isChange)
			{
				GlobalManager.instance.messageController.Show("编辑娃娃屋","娃娃屋布置已经改变，是否保存？","保存","取消",
				                                              BackToMainUIWithSave,BackToMainUIWithouSave);
			}
			else
			{
				GetSinglDollHouseData();
				MainDollHouseView.Instance.InitPlaceUpFurnitueCnt(MangeDollHouse.Instance.loliCnt + this.loliCnt , MangeDollHouse.Instance.otherCnt + this.otherCnt);
				MangeDollHouse.Instance.SetMiddleObjetVisibleState(false,currHouseFloor);
				base.ClickBack();
			}
		}
	}
	/// <summary>
	/// Redraws whichever list level is showing.
	/// </summary>
	private void InitChildOrNot()
	{
		if(isChild)
		{
			InitSmallTypeByKey(furnitureType);
		}
		else
		{
			InitBigType();
		}

	}
	private void BackToMainUIWithSave()
	{
		SaveDollHouse();
	}
	
	private void BackToMainUIWithouSave()
	{

		// Discards the edits: returns everything to stock, reloads the saved layout and applies
		// the saved wall and floor textures again.
		RemoveAllToStore();
		//移除所有家私到家私仓库
		
		//重新初始化场景中的数据
		GetSinglDollHouseData();
		MainDollHouseView.Instance.GetWallOrFloorData();
		//重新设置墙纸和地板
		MangeDollHouse.Instance.SetAllWallAFloors(Instance.currHouseFloor);
		MangeDollHouse.Instance.SetMiddleObjetVisibleState(false,currHouseFloor);
		base.ClickBack();

	}

	//切换位置和视野调用的方法
	public static void SetUIVisibleState(bool state,bool isState = true)
	{
		// Does nothing when the view is not open. true redraws the list, and the state shows or
		// hides the move-all button and slides the panel.
		if(Instance != null)
		{
			if(state)
			{
				Instance.InitChildOrNot();
			}
			Instance.moveAlllButton.SetActive(state);
			Instance.MoveScrollPanel(state);
		}
	}

	#region 墙纸及地板预览界面
	/// <summary>
	/// 添加点击确认和取消界面
	/// </summary>
	public static void AddWallOrFloorConfirmOrCancelButton(int itemId,int index)
	{
		// The panel must be named DecorateControl, because GetDecorateControl finds it by that
		// name. index counts from 0 into RoomFloorsList, and the panel sits over the centre of
		// that floor's mesh bounds.
		GameObject go = GameObject.Instantiate(GameTool.LoadPrefabByPath("UIPrefab/DollHouse/Prefab_Decorate")) as GameObject;
		go.transform.parent = Instance.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(1f,1f,1f);
		go.transform.name = "DecorateControl";
		go.SetActive(true);

		//默认值
		Vector3 worldPos = Vector3.zero;
		//确认退出按钮添加位置添加到3D模型的上方

		Transform trans = Instance.currHouseFloor.RoomFloorsList[index].transform;
		if(trans != null)
		{
			MeshRenderer mr = trans.GetComponent<MeshRenderer>();
			worldPos = mr.bounds.center;

		}
		 
		go.transform.position = GameTool.WorldTransScreen(worldPos,Camera.main,UICamera.mainCamera);
		
		Transform buttonConfirm = go.transform.FindChild("Button_Confirm");
		UIEventListener.Get(buttonConfirm.gameObject).onClick = OnClickDecroateConfirm;
		UIEventListener.Get(buttonConfirm.gameObject).parameter = itemId;
		
		Transform buttonCancel = go.transform.FindChild("Button_Cancel");
		UIEventListener.Get(buttonCancel.gameObject).onClick = OnClickDecorateDelete;
		UIEventListener.Get(buttonCancel.gameObject).parameter = itemId;

		//记录是保存还是删除   防止在删除界面更改家私数量
		Instance.isChange = true;
	}

	/// <summary>
	/// Gives every floor except index the "select_floor" highlight; the default -1 covers all
	/// floors.
	/// </summary>
	public void SetAllFloorsTexture(int index = -1)
	{
		string path = MangeDollHouse.path + "select_floor";
		Texture tx = GameTool.LoadTexture(path);
		Material mlTmp = GameTool.LoadMaterial(path);
		for(int i = 0 ; i < currHouseFloor.RoomFloorsList.Count ; i++)
		{
			if(index == i) continue;
			MangeDollHouse.Instance.SetObjectTexture(currHouseFloor.RoomFloorsList[i],tx,mlTmp);
		}
	}
	/// <summary>
	/// index is a room number starting at 1. Example: 2 targets RoomFloorsList[1]. The confirm
	/// panel is created on first use.
	/// </summary>
	public void UpdateWallOrFloorTexture(int index)
	{
		if(index < 0)
			return;

		if(GetDecorateControl() == null)
		{
			AddWallOrFloorConfirmOrCancelButton(replaeItemId,index - 1);
		}
		replaceRoomId = index;
		if(replaceWall)
		{
			SetSinglHouseWallTexture(index);
		}
		else
		{
			MangeDollHouse.SetSingleRoomFloorTexture(currHouseFloor.RoomFloorsList[index - 1],replaeItemId);
			SetAllFloorsTexture(index - 1);
		}
	}
	/// <summary>
	/// Rooms 1 to 4 get the chosen texture on their own walls and the highlight on the rest. Any
	/// other index leaves the chosen list empty, so all four rooms get the highlight.
	/// </summary>
	public void SetSinglHouseWallTexture(int index)
	{
		List<GameObject> tmpList = new List<GameObject>();
		List<List<GameObject>> tmpAllList = new List<List<GameObject>>();
		tmpAllList.Add(currHouseFloor.Room1WallList);
		tmpAllList.Add(currHouseFloor.Room2WallList);
		tmpAllList.Add(currHouseFloor.Room3WallList);
		tmpAllList.Add(currHouseFloor.Room4WallList);
		switch(index)
		{
		case 1:
			tmpList = currHouseFloor.Room1WallList;
			tmpAllList.Remove(currHouseFloor.Room1WallList);	
			break;
		case 2:  
			tmpList = currHouseFloor.Room2WallList; 
			tmpAllList.Remove(currHouseFloor.Room2WallList);	
			break;
		case 3:
			tmpList = currHouseFloor.Room3WallList;
			tmpAllList.Remove(currHouseFloor.Room3WallList);
			break;
		case 4:
			tmpList = currHouseFloor.Room4WallList;
			tmpAllList.Remove(currHouseFloor.Room4WallList);
			break;
		default:
			break;
		}
		SetMaterialAndTexture(tmpList,wallOrFloorTexture);
		for (int i = 0 ; i < tmpAllList.Count; i++)
		{
			SetMaterialAndTexture(tmpAllList[i],string.Empty,true);
		}
	}
	/// <summary>
	/// With isOther, textureName is ignored and the "select_wall" texture and material are loaded;
	/// otherwise the material is wallAfloorList[0] with the named texture.
	/// </summary>
	public void SetMaterialAndTexture(List<GameObject> list,string textureName,bool isOther = false)
	{
		string path = MangeDollHouse.path + textureName;
		path = isOther ? MangeDollHouse.path + "select_wall" : path;
		Texture texture = GameTool.LoadTexture(path);
		Material mtl = isOther ? GameTool.LoadMaterial(path) : MangeDollHouse.Instance.wallAfloorList[0];
		foreach (var item in list)
		{
			Renderer render = item.transform.GetComponent<Renderer>();
			render.material = mtl;
			render.material.mainTexture = texture;
		}
	}
	public void SetDecorateTexture(Texture texture,List<GameObject> list)
	{
		foreach (var item in list)
		{
			Renderer render = item.transform.GetComponent<Renderer>();
			render.material.mainTexture = texture;
		}
	}
	/// <summary>
	/// Keeps the confirm panel over the centre of room index (counting from 1) while the camera
	/// pans.
	/// </summary>
	public static void UpdateDecorateControlPos(int index)
	{
		if(Instance == null)
		{
			return;
		}
		Transform trans = GetDecorateControl();
		if(trans)
		{
			DollHouseFloor dhf = Instance.currHouseFloor;
			Transform grid = dhf.grid.transform.FindChild("GridLine");
			Transform trans_wall = dhf.RoomFloorsList[index - 1].transform;
			if(trans_wall != null)
			{
				MeshRenderer mr = trans_wall.GetComponent<MeshRenderer>();
				Vector3 worldPos = mr.bounds.center;
				trans.position = GameTool.WorldTransScreen(worldPos,Camera.main,UICamera.mainCamera);
			}
			
		}
	}
	/// <summary>
	/// Raises the click decroate confirm event.
	/// </summary>
	/// <param name="go">Go.</param>
	public static void OnClickDecroateConfirm(GameObject go)
	{
		// Category 6 writes wall slot 0 and anything else floor slot 1. Address 1 always uses room
		// 1, while other addresses need a chosen room. Example: room 2 floor changing from A to B
		// stores B, gives A back and takes one B.
		Instance.isModifyDecroate = false;
		int itemId = Convert.ToInt32(UIEventListener.Get(go).parameter);
		int lastId = 0;
		HouseItem hi = XmlSysConfig.houseItem.Where(a => (a.id == itemId)).FirstOrDefault();
		if(hi != null)
		{
			//当为娃娃部分时不进行点击墙壁时当前房间为0的判断
			if(MangeDollHouse.addressId != 1 && Instance.replaceRoomId == 0)
			{
				GlobalManager._instance.msgToastController.Show("选择房间之后才可以确认哟!!!");
				return;
			}
			bool isWall = hi.category == 6 ? true : false;
			int tag = isWall ? 0 : 1; 
			//默认为1   当娃娃部分的时候所有墙纸都一样
			Instance.replaceRoomId = MangeDollHouse.addressId == 1 ? 1 : Instance.replaceRoomId;
			lastId = MangeDollHouse.Instance.RoomWallAFloorTex[Instance.replaceRoomId][tag];
			MangeDollHouse.Instance.SetWallOrFloorLight(true);
			MangeDollHouse.Instance.RoomWallAFloorTex[Instance.replaceRoomId][tag] = itemId; 
			MangeDollHouse.Instance.SetAllWallAFloors(Instance.currHouseFloor);
		}
		Instance.ModifyWallOrFloorCntById(lastId,itemId);

		SetUIVisibleState(true,true);
		Instance.DeleteDecorateControl();
	}
	/// <summary>
	/// Clears the map, sets lastId to +1 and nowId to -1 unless nowId is -1, then reapplies. When
	/// both ids are equal, the second write wins and the entry ends at -1.
	/// </summary>
	private void ModifyWallOrFloorCntById(int lastId , int nowId)
	{
		if(currHouseFloor != null)
		{
			dollHouseAllData.Clear();
			if(!dollHouseAllData.ContainsKey(lastId))
			{
				dollHouseAllData.Add(lastId,0);
			}
			//移除之前的家私数量
			dollHouseAllData[lastId] = 1;
			//如果修改的是默认办不扣除当前列表数量
			if(nowId != -1)
			{
				if(!dollHouseAllData.ContainsKey(nowId))
				{
					dollHouseAllData.Add(nowId,-1);
				}
				//减掉现在的家私数量
				dollHouseAllData[nowId] = -1;
			}
			//重新检查家私数量
			ClassfiyDiffTypeFurniture(Instance.houseItemList);
		}
	}
	/// <summary>
	/// Applies a single cnt delta for itemID, then removes the entry so later classifies do not
	/// apply it again.
	/// </summary>
	private void UpdateRightListData(int itemID , int cnt)
	{
		if(currHouseFloor != null)
		{
			RemoeKey(Instance.currHouseFloor.itemList);
			dollHouseAllData.Clear();
			if(!dollHouseAllData.ContainsKey(itemID))
			{
				dollHouseAllData.Add(itemID,cnt);
			}
			ClassfiyDiffTypeFurniture(Instance.houseItemList);
			if(dollHouseAllData.ContainsKey(itemID))
			{
				dollHouseAllData.Remove(itemID);
			}
		}
	}
	
	private void DeleteDecorateControl()
	{
		if(GetDecorateControl())
		{
			GameObject.Destroy(GetDecorateControl().gameObject);
		}
	}
	
	/// <summary>
	/// Returns null when no panel exists, but needs Instance.
	/// </summary>
	public static Transform GetDecorateControl()
	{
		Transform trans = Instance.transform.FindChild("DecorateControl");
		return trans;
	}

	/// <summary>
	/// 删除选择墙纸或地板界面
	/// </summary>
	/// <param name="go">Go.</param>
	public static void OnClickDecorateDelete(GameObject go)
	{
		// The slot was never written, so the textures go back to the stored ids;
		// ModifyWallOrFloorCntById with -1 then returns one itemId unit without taking another.
		Instance.isModifyDecroate = false;
		int itemId = Convert.ToInt32(UIEventListener.Get(go).parameter);
		MangeDollHouse.Instance.SetWallOrFloorLight(true);
		MangeDollHouse.Instance.SetAllWallAFloors(Instance.currHouseFloor);
		Instance.UpdataCurLoliOrOtherCnt(itemId,false,false);
		Instance.DeleteDecorateControl();
		//退回没选择时数量
		Instance.ModifyWallOrFloorCntById(itemId,-1);
		SetUIVisibleState(true,true);
	}
	#endregion

	#region 添加gameObject临时到家私移动或点击放下

	#region 选中后DollObject大的Collider取消
	/// <summary>
	/// Adds the control to item.
	/// </summary>
	/// <param name="doli">Doli.</param>
	public static void AddControlToItem(DollObjectItem doli)
	{
		// The panel must be named itemControl for GetCurItemControl to find it. Category 5 items
		// get the rotate button. Dragging Button_Move sets isStartMove, and ending or leaving the
		// drag clears it.
		GameObject go = GameObject.Instantiate(GameTool.LoadPrefabByPath("UIPrefab/DollHouse/Sprite_Container")) as GameObject;
		go.transform.parent = Instance.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(1f,1f,1f);
		go.transform.name = "itemControl";
		go.SetActive(true);
		go.transform.position = GameTool.WorldTransScreen(doli.transform.position,Camera.main,UICamera.mainCamera);

		AddControlToItem atc = go.GetComponent<AddControlToItem>();
		atc.currHouseFloor = Instance.currHouseFloor;
		string name = doli.transform.name;
		if(GetItemCategoryById(System.Convert.ToInt32(name)) == 5)
		{
			atc.SetEnabledRotateButton(true);
		}
		
		Transform buttonMove = atc.transform.FindChild("Button_Move");
		UIEventListener.Get(buttonMove.gameObject).onDrag = StartMoveItem;	
		UIEventListener.Get(buttonMove.gameObject).onDragEnd = EndMoveItem;
		UIEventListener.Get(buttonMove.gameObject).onDragOut = EndMoveItem;
		UIEventListener.Get(buttonMove.gameObject).parameter = atc;
		Instance.isChange = true;
	}

	public static void StartMoveItem(GameObject go,Vector2 delta)
	{
		// The parameter is the AddControlToItem stored in AddControlToItem; a selected item must
		// exist.
		AddControlToItem go_atc = (AddControlToItem)UIEventListener.Get(go).parameter;
		go_atc.isStartMove = true;
		Instance.currHouseFloor.currSelect.isClickPutDown = false;
	}
	public static void EndMoveItem(GameObject go)
	{
		AddControlToItem go_atc = (AddControlToItem)UIEventListener.Get(go).parameter;
		go_atc.isStartMove = false;
	}

	/// <summary>
	/// When a control panel exists, it is moved to the selected item and the item's frame is
	/// redrawn, which assumes a selection is set.
	/// </summary>
	public void UpdateControlByMoveHouse()
	{
		if(Instance == null)
		{
			return;
		}
		if(GetCurItemControl())
		{
			GetCurItemControl().position = GameTool.WorldTransScreen(currHouseFloor.currSelect.transform.position,Camera.main,UICamera.mainCamera);
			currHouseFloor.currSelect.FindFourPointToFrame();
			currHouseFloor.currSelect.UpdateLinePos(currHouseFloor.currSelect.colorFlag);
		}
	}
	public static void DelletedControlFromItem()
	{
		if(GetCurItemControl())
		{
			GameObject.Destroy(GetCurItemControl().gameObject);
		}
	}

	/// <summary>
	/// Finds the panel by name; returns null when the view is not open.
	/// </summary>
	public static Transform GetCurItemControl()
	{
		if(Instance == null)
		{
			return null;
		}
		Transform trans = Instance.transform.FindChild("itemControl");
		return trans;
	}
	public static void UpdataControlPosition(Vector3 pos)
	{
		Transform trans = GetCurItemControl();
		if(trans)
		{
			trans.position = GameTool.WorldTransScreen(pos,Camera.main,UICamera.mainCamera);
		}
	}
	public static  void UpdateControlPostionWithScaleHouse()
	{
		// Null-checked version of the follow step, used while zooming and while isUpdateControl is
		// set.
		if(Instance != null && Instance.currHouseFloor != null && Instance.currHouseFloor.currSelect != null)
		{
			Instance.currHouseFloor.currSelect.FindFourPointToFrame();
			Instance.currHouseFloor.currSelect.UpdateLinePos(Instance.currHouseFloor.currSelect.colorFlag);
			UpdataControlPosition(Instance.currHouseFloor.currSelect.transform.position);
		}

	}
	#endregion





	public static string GetLoliRandomPos(bool isStand = false)
	{
		// Always returns the first standing or the first sitting pose.
		return isStand ? "standPose1" : "sitPose1";
	}
	/// <summary>
	/// 记录娃娃当前动作的ID，用于随机出下个不一样的Id
	/// </summary>
	/// <param name="name">Name.</param>
	public static void GetIndex(string name)
	{
		// Stores the first matching index; an unknown name leaves randomId unchanged.
		for (int i = 0 ; i < loliPose.Count ; i++)
		{
			if(loliPose[i] == name)
			{
				randomId = i;
				break;
			}
		}
	}
	public static string GetLoliRandPose(bool isStand)
	{
		string name = string.Empty;
		// Next excludes its upper bound, so standing draws 0 to 2 and sitting draws 3 to 7,
		// repeating while the draw equals randomId. It never updates randomId itself.
		int startID = isStand ? 0 : 3;
		int endID = isStand ? 3 : 8;
		System.Random rd = new System.Random();
		int index = rd.Next(startID,endID);
		while(randomId == index)
		{
			index = rd.Next(startID,endID);
		}
		name = loliPose[index];
		return name;
	}
	private static List<string> liePos = new List<string>(){ "liePose1" , "liePose2" , "liePose3"};
	public static string GetLoliRandLiePos(string name)
	{
		System.Random rd = new System.Random();
		// Redraws until the pose differs from name; a name that is none of the three is accepted
		// on the first draw.
		int index = rd.Next(0,3);
		while(liePos[index].Equals(name))
		{
			index = rd.Next(0,3);
		}
		name = liePos[index];
		return name;
	}

	/// <summary>
	/// 是否显示家私详情页按钮
	/// </summary>
	/// <param name="_isDisable">If set to <c>true</c> state.</param>
	public static void UpDateButtonColorAndEnable(bool _isDisable)
	{
		// Passes the state to the current item panel, and does nothing when there is no panel.
		if(Instance == null)
		{
			return;
		}
		if(GetCurItemControl())
		{
			AddControlToItem go_atc = GetCurItemControl().GetComponent<AddControlToItem>();
			go_atc.ChangeButtonColorByType(_isDisable);

		}
	}

	/// <summary>
	/// Returns -1 for ids missing from the config. Callers treat 5 as WallItem and 7 as CarpetItem.
	/// </summary>
	public static int GetItemCategoryById(int itemID)
	{
		HouseItem hi = XmlSysConfig.houseItem.Where(a => (a.id == itemID)).FirstOrDefault();
		if(hi != null)
		{
			return hi.category;
		}
		return -1;
	}
	#endregion

	#region 用于处理引导事件
	/// <summary>
	/// Guiders the call back click item.
	/// </summary>
	public void GuiderCallBackClickItem()
	{
		// Acts as a click on grid child 0, which the guide setup in InitSmallTypeByKey put first.
		if(grid.transform.childCount < 1)
		{
			return;
		}
		Transform trans = grid.transform.GetChild(0);
		if(trans == null)
		{
			return;
		}
		DollItem di = trans.GetComponent<DollItem>();
		if(di == null)
		{
			return;
		}
		AddSingleItemToFloors(di.gameObject,di.Key,di.id);

	}
	/// <summary>
	/// 用于引导只能点击放置想放的按钮
	/// </summary>
	public void SetControlButtonState()
	{
		// Only buttonList[3] of the first four stays enabled, so the list needs at least four
		// entries.
		Transform trans = GetCurItemControl();
		if(trans == null)
		{
			return;
		}
		AddControlToItem atc = trans.GetComponent<AddControlToItem>();
		if(atc == null)
		{
			return;
		}
		atc.isGuiderMove = true;
		for (int i = 0 ; i < 4 ; i++)
		{
			bool flag = i == 3 ? true : false;
			atc.buttonList[i].enabled = flag;
		}
		atc.GuiderFinger.SetActive(true);
	}

	public void GuiderCallBackOnOk()
	{
		Transform trans = GetCurItemControl();
		if(trans == null)
		{
			return;
		}
		AddControlToItem atc = trans.GetComponent<AddControlToItem>();
		if(atc == null)
		{
			return;
		}
		atc.OnClickPutDonwButton();

	}

	#endregion
	/// <summary>
	/// 50分钟后如果窗口还存在询问用户是否进行保存
	/// </summary>
	/// <returns>The need save doll house.</returns>
	private IEnumerator NeedSaveDollHouse()
	{
		// The two waits add up to 3000 seconds before the prompt.
		yield return new WaitForSeconds(1500f);		//25min
		yield return new WaitForSeconds(1500f);		//25min
		if(currHouseFloor.newItemList.Count == 0)
		{
			yield return null;
		}

		// Saving first cancels the item panel so the save sees a settled layout; cancelling starts
		// a new wait.
		GlobalManager.instance.messageController.Show("Tips","您已经操作蛮久了，是否先保存观看一下！？","保存","取消",
				()=>{
					//先清除窗口数据防止连续保存
					Transform trans = GetCurItemControl();
					if(trans != null)
					{
						AddControlToItem atc = trans.GetComponent<AddControlToItem>();
						atc.OnClickCancelButton();
					}
					trans = GetDecorateControl();
					if(trans != null)
					{

					}
					SaveDollHouseByHeareBeat();
				},
				()=>{
					StartCoroutine(NeedSaveDollHouse());
				});
	}

	/// <summary>
	/// Same save as SaveDollHouse without the guide branch, and it stays on this screen afterwards.
	/// </summary>
	private void SaveDollHouseByHeareBeat()
	{
		List<DollHouseItem> items = new List<DollHouseItem>();
		saveHouseList.Clear();
		this.dollHouseInfo.floors[0].ClassfiySingleRoomData(saveHouseList);
		reqDollHouse.Decorate(SaveDollHouseByHeartBeatCallback,saveHouseList);
	}

	/// <summary>
	/// 心跳后保存家私刷新家私状态
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	/// <param name="hdis">Hdis.</param>
	private void SaveDollHouseByHeartBeatCallback(bool success,List<HouseDecorateInfo> hdis)
	{
		// Both paths start a new save timer. On success the house list, main view and change state
		// are updated without leaving the screen.
		if(!success)
		{
			GlobalManager.instance.msgToastController.Show("家私保存失败!!!");
			StartCoroutine(NeedSaveDollHouse());
			return;
		}
		List<DollHouse> tmpList = new List<DollHouse>();
		foreach (var item in hdis)
		{
			DollHouse dh = new DollHouse();
			dh.addressId = item.addressId;
			dh.items = item.items;
			dh.playerId = 0;
			dh.active = true;
			dh.houseId = item.houseId;
			tmpList.Add(dh);
		}
		UserInstance.instance.playerExtra.dollHouseList = tmpList;
		MainDollHouseView.Instance.InitDollHouseListData();
		MainDollHouseView.Instance.InitPlaceUpFurnitueCnt(MangeDollHouse.Instance.loliCnt + this.loliCnt , MangeDollHouse.Instance.otherCnt + this.otherCnt);
		GlobalManager.instance.msgToastController.Show("家私保存成功!!!");
		this.isChange = false;
		this.currHouseFloor.newItemList.Clear();

		StartCoroutine(NeedSaveDollHouse());
	}
	
	#region 左侧收缩列表按钮
	public void OnClickMoveButton()
	{
		// Refused unless wall editing is on and no item panel is open.
		if(!MangeDollHouse.Instance.isEditorWall || GetCurItemControl() != null)
		{
			GlobalManager.instance.msgToastController.Show("家私尚未操作结束");
			return;
		}
		float x = scrollviewHouse.transform.localPosition.x;
		// Exact comparison: any x other than tmpX, including a position mid-tween, moves to tmpX.
		// Example: at 648 the target becomes 317, with a 0.5 s tween and the arrow flipped.
		x = (x == tmpX) ? tmpY : tmpX;
		scrollviewHouse.transform.DOLocalMoveX(x,0.5f);
		Vector3 pos = moveArrow.transform.localScale;
		pos.x *= -1;
		moveArrow.transform.localScale = pos;
		string spriteName = (x == tmpX) ? "hide" : "warehouse";
		tipsSprite1.spriteName = spriteName + "1";
		tipsSprite2.spriteName = spriteName + "2";
	}

	public void MoveScrollPanel(bool state)
	{
		float x = scrollviewHouse.transform.localPosition.x;
		// true targets tmpX with arrow x scale 1, and false targets tmpY with -1.
		x = (!state) ? tmpY : tmpX;
		scrollviewHouse.transform.DOLocalMoveX(x,0.5f);
		int flag = x == tmpX ? 1 : -1;
		Vector3 pos = moveArrow.transform.localScale;
		pos.x = flag;
		moveArrow.transform.localScale = pos;
		string spriteName = (x == tmpX) ? "hide" : "warehouse";
		tipsSprite1.spriteName = spriteName + "1";
		tipsSprite2.spriteName = spriteName + "2";
	}
	#endregion
}
