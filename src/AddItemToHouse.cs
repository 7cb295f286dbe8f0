/*
 * Places a chosen dollhouse item on the current floor. AddItemToPlane looks the item up in
 * XmlSysConfig.houseItem. Categories 6 and 9 only swap the floor's wall or floor texture. Every
 * other category loads a model, which AddDetailItemToHouse clones under the floor, positions,
 * gives a DollObjectItem component and registers as the floor's selected new item. Outside the
 * guide, positions come from a scan that fans out from column 8 on row recodeY. That row is a
 * static shared with DollHouseView.recordCloumn, so successive placements continue the row
 * sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AddItemToHouse : MonoBehaviour {
	public DollHouseView view;
	public DollHouseItem item;
	/// <summary>
	/// Static, so it is shared by all instances and persists between placements.
	/// </summary>
	public static int recodeY = 8;
	public GameObject obj_roleParetn;
	public int isSaveTimes=1;
	public int staticalCnt = 14;
	/// <summary>
	/// Stays -1 until the first scan saves staticalCnt here; later scans restore staticalCnt from
	/// it, so the per-address increase never accumulates.
	/// </summary>
	private int baseStaticalCnt = -1;
	
	public void AddItemToPlane(AddItemToHouse addItem)
	{
		DollHouseView.DelletedControlFromItem();
		//请假家私发呢的参数
		DollHouseItem item = addItem.item;
		if (item != null) 
		{
			view.currHouseFloor.UnSelect();
			//首先判断家私类型也是配置类型 
			HouseItem houseitem = XmlSysConfig.houseItem.Where(a => a.id == item.itemId).FirstOrDefault();
			if (houseitem != null) 
			{
				if (houseitem.category == 6 || houseitem.category == 9)///墙纸或者地板
				{
					view.isModifyDecroate = true;
					// Category 6 targets the wall; 9 targets the floor.
					bool isReplaceWall = houseitem.category == 6 ? true : false;
					if(MangeDollHouse.addressId == 1)
					{
						view.replaceRoomId = 1;
						DollHouseView.AddWallOrFloorConfirmOrCancelButton(item.itemId, 0);
					}

					DollHouseView.SetUIVisibleState (false, true);
					DollHouseView.Instance.wallOrFloorTexture = houseitem.texture;
					DollHouseView.Instance.replaceWall = isReplaceWall;
					DollHouseView.Instance.replaeItemId = item.itemId;
					view.currHouseFloor.SetWallOrFloorTexture (isReplaceWall, houseitem.texture);
				}
				else 
				{
					// Ids above 900 load DollHouse/Model/ plus the configured modelId; others load
					// UIPrefab/DollHouse/ plus the item id. Ids below 900 then swap in the fashion
					// model.
					string strPath = item.itemId > 900 ? "DollHouse/Model/" : "UIPrefab/DollHouse/";
					int modelId = item.itemId > 900 ? System.Convert.ToInt32(houseitem.modelId) : item.itemId;
					GameObject go = GameTool.LoadPrefabByPath(strPath+modelId);

					Debug.Log ("家私id " + item.itemId + "  模型ID " + houseitem.modelId + "  家私名字 "+houseitem.name);
					if(item.itemId < 900)
					{
						 go = DollHouseFloor.GetFashionModel(item.itemId);
					}
					if (go == null) 
					{
						Debug.Log("本地没有此物体的模型 " + item.itemId + "  itemId " + modelId+"   houseItem  "+houseitem.category);
						return;
					}
					
					go = AddDetailItemToHouse(item,houseitem,strPath,go);
					DollHouseView.Instance.UpdataCurLoliOrOtherCnt(item.itemId, true, false);
				}

			}
			else
			{
				Debug.Log("本地配置没有些物体");
			}

		}else
		{
			Debug.Log("AddItemToHouse item is null ");
		}
	}


	private GameObject AddDetailItemToHouse(DollHouseItem item,HouseItem houseItem,string strPath,GameObject go)
	{
		if(item.itemId < 900)
		{
			//娃娃位置 
			Vector3 initRolePos = new Vector3(-0.1f, 0.02f, 0.097f);
			
			// Dolls are wrapped in a role parent. Destroy below only takes effect at the end of
			// the frame, so the wrapper can still be edited and then cloned by the next
			// Instantiate.
			GameObject tmpParetn = UnityEngine.GameObject.Instantiate(GameTool.LoadPrefabByPath(strPath+"RoleModle_Parent")) as GameObject ;
			tmpParetn.transform.localScale = Vector3.one*1.467028f;
			GameObject tmpGo = UnityEngine.GameObject.Instantiate(go) as GameObject;
			tmpGo.transform.parent = tmpParetn.transform;
			tmpGo.transform.localPosition = initRolePos;
			tmpGo.name =  item.itemId.ToString();
			tmpGo.transform.localScale = Vector3.one*3;

			go = null;
			go = tmpParetn;
			GameObject.Destroy(tmpParetn);
			if (tmpGo != null)
			{
				Transform[] ts = tmpGo.transform.GetComponentsInChildren<Transform>();
				foreach (Transform t in ts)
				{
					// Weapon children are hidden before the clone is made, so the placed doll
					// shows without them.
					if (t.name.StartsWith("weapon")|| t.name.StartsWith("wuqi"))
					{
						t.gameObject.SetActive(false);
					}
				}
			}
		}
		
		GameObject goShowModel = UnityEngine.GameObject.Instantiate(go) as GameObject;
		goShowModel.name = item.itemId.ToString();
		//家私挂到这上面
		goShowModel.transform.parent = view.currHouseFloor.transform;
		// The guide uses fixed positions; a category 3 item's spot is also kept in view.vecLoli.
		if (view.isGuider)
		{
			goShowModel.transform.position = GetGuiderPosForChairOrLoli(houseItem.category);
			if (houseItem.category == 3)
			{
				view.vecLoli = goShowModel.transform.position;
			}
		}
		else 
		{	
			goShowModel.transform.position = FindFitPositionToItem (houseItem.category);
		}
		
		DollObjectItem doll = null;
		if (houseItem.category == 5)
		{
			doll = goShowModel.AddComponent<WallItem>();
		}
		//新加地毯逻辑
		else if (houseItem.category == 7)
		{
			doll = goShowModel.AddComponent<CarpetItem>();
			doll.GetComponent<CarpetItem>().yPos = goShowModel.transform.localPosition.y;
		}
		else 
		{
			doll = goShowModel.AddComponent<FitmentItem>();
			FitmentItem fitItem = doll.GetComponent<FitmentItem>();
			
			// Categories 1 and 2 get isPlace false, and a config slot count above 0 sets isPlaced.
			if (houseItem.category == 1 || houseItem.category == 2)
			{
				fitItem.isPlace = false;
			}
			else
			{
				fitItem.isPlace = true;
			}
			fitItem.category = houseItem.category;
			if (houseItem.slot > 0)
			{
				fitItem.isPlaced = true;
			}
		}
		
		DollHouseView.AddControlToItem(doll);
		// New data truncates the local position: (3.7, 0.02) gives x 3 and y 0, and z is set to 1.
		if (doll.itemData == null)
		{
			doll.itemData = new DollHouseItem();
			doll.itemData.itemId = item.itemId;
			doll.itemData.slotInfo = new List<int>();
			Vector3 pos = goShowModel.transform.localPosition;
			doll.itemData.x = (int)pos.x;
			doll.itemData.y = (int)pos.y;
			doll.itemData.z = 1;
		}
		
		doll.belongFloor = view.currHouseFloor;
		doll.selected = true;
		doll.Init (true);
		
		view.currHouseFloor.currSelect = doll;
		view.currHouseFloor.itemList.Add (doll);
		view.currHouseFloor.newItemList.Add (doll);
		
		DollHouseView.SetUIVisibleState (false, true);
		
		//设置纹理
		Global.SetFurnitureTexture (doll.gameObject, item.itemId);
		return go;
	}
	
	private Vector3 FindFitPositionToItem(int type)
	{
		// Wall items go to a fixed cell per address: (39,8) by default, (15,0) for address 2 or
		// (26,25) for address 3, scaled by the cell size.
		if (type == 5) 
		{
			
			DollGrid grid = view.currHouseFloor.grid;
			Vector2 wallPos = new Vector2(39,8);
			
			if(MangeDollHouse.addressId == 2)
			{
				wallPos.x = 15;
				wallPos.y = 0;
			}
			if(MangeDollHouse.addressId == 3)
			{
				wallPos.x = 26;
				wallPos.y = 25;
			}
			Vector3 pos = new Vector3(wallPos.x * grid.w, grid.transform.localPosition.y, wallPos.y * grid.h);
       		pos = grid.transform.TransformPoint(pos);
       		return pos;
		}
		int x = 1;
		if (baseStaticalCnt < 0) baseStaticalCnt = staticalCnt;
		staticalCnt = baseStaticalCnt;
		if(MangeDollHouse.addressId !=1)
		{
			// For example, a base of 14 at address 2 scans indices 20 to 34 on row 20. Address 1
			// starts at index 1 on whatever row recodeY already holds.
			x = MangeDollHouse.addressId == 2 ? 20:25;
			recodeY = MangeDollHouse.addressId == 2 ? 20:35;
			// For addresses 2 and 3 staticalCnt is the base count plus x, so the scan covers the
			// same number of indices from the later start.
			staticalCnt += x;
		}
		return LoopCallGridFindTimes(x, recodeY);
	}

	private bool SelectFitGridToPutDown (int x, int y, out Vector3 lastPos)
	{
		
		DollGrid grid = view.currHouseFloor.grid;
		// Columns fan out from 8, so indices 1, 2, 3, 4 and 5 give columns 8, 9, 7, 10 and 6.
		int tempCloumn = x % 2 == 0 ? x / 2 + 8 : 8 - x / 2;
		int row = y;
		
		Vector3 pos = new Vector3(tempCloumn * grid.w, grid.transform.localPosition.y, row * grid.h);
		pos = grid.transform.TransformPoint(pos);
		
		Vector3 gridPos;
		
		//奇数列需要重新搞第几行
		if (x == staticalCnt) 
		{
			// Reaching the last index moves the next row outward from 8: counts 1, 2, 3 and 4 give
			// rows 8, 7, 9 and 6. This happens even when the last cell turns out to be free.
			DollHouseView.recordCloumn ++;
			recodeY = DollHouseView.recordCloumn % 2 == 0 ? 8 - DollHouseView.recordCloumn/2 : 8 + DollHouseView.recordCloumn/2;
		}
		if (grid.GetGridPos(pos, out gridPos)) 
		{
			// A cell counts as free only when it has no fi and fitemtValue is 0.
			if (grid.gridList [gridPos].fi == null && grid.gridList [gridPos].fitemtValue == 0) 
			{
				lastPos = pos;
				return true;
			}
		}
		lastPos = Vector3.zero;
		return false;
	}


	private Vector3 GetGuiderPosForChairOrLoli(int type)
	{
		// Type 1 aims at (20,14) and other types at (16,15). This also leaves the shared row at 14
		// for later scans.
		recodeY = 14;
		DollGrid grid = view.currHouseFloor.grid;
		float xCnt = type == 1 ? 20 : 16;
		int yCnt = type == 1 ? recodeY : recodeY + 1 ;


		Vector3 pos = new Vector3(xCnt * grid.w, grid.transform.localPosition.y, yCnt * grid.h);
		
		pos = grid.transform.TransformPoint(pos);
		
		Vector3 gridPos;
		
		if (grid.GetGridPos(pos, out gridPos)) 
		{
			if (grid.gridList [gridPos].fi == null && grid.gridList [gridPos].fitemtValue == 0) 
			{
				return pos;
			}
		}

		return Vector3.zero;
	}

	/// <summary>
	/// Scans indices x..staticalCnt on row y; when all fail it restarts from 1 on the row recodeY
	/// now holds, and returns Vector3.zero once that row is off the grid.
	/// </summary>
	private Vector3 LoopCallGridFindTimes(int x ,int y)
	{
		Vector3 pos ;
		// An x already past staticalCnt skips the loop and returns Vector3.zero.
		for(int i=x;i<staticalCnt+1;++i)
		{
			bool isFit  = SelectFitGridToPutDown(i,y,out pos);
			if(isFit)
				return   pos;
			if (i == staticalCnt) 
				return RowOnGrid(recodeY) ? LoopCallGridFindTimes(1,recodeY) : Vector3.zero;
		}
		pos = Vector3.zero;
		return   pos;
	}

	/// <summary>
	/// Only column 8 is tested, because that is where each row's scan starts.
	/// </summary>
	private bool RowOnGrid(int y)
	{
		DollGrid grid = view.currHouseFloor.grid;
		Vector3 gridPos;
		Vector3 pos = grid.transform.TransformPoint(new Vector3(8 * grid.w, grid.transform.localPosition.y, y * grid.h));
		return grid.GetGridPos(pos, out gridPos);
	}
}
