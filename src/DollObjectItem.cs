/*
 * Drives a piece of furniture placed on a floor grid. FindAllPoint collects child cells named with
 * a "Point" prefix and arrow anchors named b, r, f and l. Init then snapshots the transform, puts
 * a ground quad under each cell, adds arrows and draws a four-line outline from gridsFrame, which
 * FindFourPointToFrame must fill first. UpdateLinePos recolors and redraws that outline. UnInit,
 * ClearQuad and RemoveModel tear these objects down. The remaining helpers map yaw to GridDir and
 * back, snap the item to grid cells, test a trial rotation and check that all cells share one
 * room.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public partial class DollObjectItem : MonoBehaviour
{
	public bool selected = false;

	/// <summary>
	/// Footprint cells in the item's hierarchy. When no "Point" child exists, the object's own
	/// transform stands in as the single cell.
	/// </summary>
	public List<Transform> grids;

	/// <summary>
	/// One ground quad per cell. CreateQuad fills it and ClearQuad destroys it.
	/// </summary>
	public List<Renderer> renderList;
	/// <summary>
	/// World corners of the footprint's bounding rectangle, in order (minX,minZ), (maxX,minZ),
	/// (maxX,maxZ), (minX,maxZ). The line methods index these corners 0 to 3.
	/// </summary>
	public List<Vector3> gridsFrame;
	public List<GameObject> lineRenderList;

	/// <summary>
	/// The child named Point000. JudegeFurnitureIsRotate turns the item around it and does nothing
	/// while it is null.
	/// </summary>
	public Transform pivotPoints;

	public Vector3 startPos;
	public Quaternion startQuat;

	public bool selectUi = false;

	public bool isInit = false;

	public List<Transform> arrowPosList;

	public List<GameObject> arrowList;

	/// <summary>
	/// Owning floor. Its grid supplies the heights, the cell lookups and the parent for the quads
	/// and lines.
	/// </summary>
	public DollHouseFloor belongFloor;

	public DollHouseItem itemData;

	public bool isClickPutDown = false;

	public Vector3 beforePos;

	public bool isWrong = false;

	public List<FitmentItem> fiList = new List<FitmentItem>();
	public List<int> nameIndex = new List<int>();

	public bool hasChild = false;
	public Vector3 lastPos;
	public int roomId = -1;

	#region 四角线
	public void PlayEffect(Vector3 v) {
	}

	//得到模型信息
	public virtual DollHouseItem GetHouseItem()
	{
		return null;
	}

	//找到模型的四个点
	public virtual void FindFourPointToFrame()
	{
		// Min and max start from the first cell and widen over every cell, using only x and z. All
		// corners share one height, 0.001 above the floor grid. For example, cells at x 1 and 3
		// and z 2 and 5 give (1,h,2), (3,h,2), (3,h,5) and (1,h,5).
		float x1 = grids[0].transform.position.x;
		float x2 = grids[0].transform.position.x;
		float z1 = grids[0].transform.position.z;
		float z2 = grids[0].transform.position.z;
		float heigth = belongFloor.grid.transform.position.y+0.001f;

		if (grids.Count > 0)
		{
			foreach (Transform t in grids)
			{
				x1 = t.transform.position.x < x1 ? t.transform.position.x : x1;
				x2 = t.transform.position.x > x2 ? t.transform.position.x : x2;
				z1 = t.transform.position.z < z1 ? t.transform.position.z : z1;
				z2 = t.transform.position.z > z2 ? t.transform.position.z : z2;

			}
		}
		gridsFrame = new List<Vector3>();
		gridsFrame.Add(new Vector3(x1, heigth, z1));
		gridsFrame.Add(new Vector3(x2, heigth, z1));
		gridsFrame.Add(new Vector3(x2, heigth, z2));
		gridsFrame.Add(new Vector3(x1, heigth, z2));
	}

	//创建四条线
	public virtual void CreateFourLinet()
	{
		lineRenderList = new List<GameObject>();
		for (int i = 0; i < gridsFrame.Count; i++)
		{
			// Line i runs from corner i to corner i+1, and corner 3 wraps back to 0. Four corners
			// therefore make a closed loop of four lines.
			int endIndex = i + 1;

			var lineRender = Instantiate(GameTool.LoadPrefabByPath("UIPrefab/DollHouse/Prfab_line")) as GameObject;
			LineRenderer linRender = lineRender.GetComponent<LineRenderer>();
			linRender.material.color = Color.green;
			linRender.SetWidth(0.08f, 0.08f);
			linRender.SetPosition(0, GetPositionByOffset(gridsFrame[i],i));
			endIndex = i + 1 == gridsFrame.Count?0: endIndex;
			linRender.SetPosition(1, GetPositionByOffset(gridsFrame[endIndex],endIndex));
			// Lines are parented to the floor grid, not to this item, so they do not follow it.
			// UpdateLinePos has to move them.
			lineRender.transform.parent = belongFloor.grid.transform;
			lineRender.transform.position = gridsFrame[i];

			lineRenderList.Add(lineRender);
		}
	}
	/// <summary>
	/// Clearing the list leaves it empty, so a later UpdateLinePos loops zero times.
	/// </summary>
	public virtual void DeleteFourLine()
	{
		foreach (GameObject l in lineRenderList)
		{
			Destroy(l.gameObject);
		}
		lineRenderList.Clear();
	}

	/// <summary>
	/// colorFlag is stored even when there are no lines. Otherwise each line turns green for true
	/// and red for false, and its ends are re-placed from the current gridsFrame. That list must be
	/// recomputed first if the item has moved.
	/// </summary>
	public virtual void UpdateLinePos(bool flag)
	{
		colorFlag = flag;
		if (ReferenceEquals(lineRenderList, null))
			return;
		for (int i = 0; i < lineRenderList.Count; i++)
		{
			int endIndex = i + 1;
			LineRenderer linRender = lineRenderList[i].GetComponent<LineRenderer>();
			linRender.material.color = flag ? Color.green : Color.red;
			linRender.SetPosition(0, GetPositionByOffset(gridsFrame[i], i));
			endIndex = i + 1 == gridsFrame.Count ? 0 : endIndex;
			linRender.SetPosition(1, GetPositionByOffset(gridsFrame[endIndex], endIndex));
		}
	}

	/// <summary>
	/// Pushes corner index outward by 0.15 on both x and z. For example, corner 2 at (3,h,5)
	/// becomes (3.15,h,5.15). Indices outside 0 to 3 come back unchanged.
	/// </summary>
	public virtual Vector3 GetPositionByOffset(Vector3 pos, int index)
	{
		float offset = 0.15f;
		Vector3 v = pos;
		switch (index)
		{
			case 0://left bottom
				v.x -= offset;
				v.z -= offset;
				break;
			case 1://left top
				v.x += offset;
				v.z -= offset;
				break;
			case 2://right top
				v.x += offset;
				v.z += offset;
				break;
			case 3://right bottom
				v.x -= offset;
				v.z += offset;
				break;
		}
		return v;
	}
	#endregion
	/// <summary>
	/// Only direct children are scanned. The method also adds a MeshCollider and tags the object
	/// "fitment".
	/// </summary>
	public virtual void FindAllPoint()
	{
		grids = new List<Transform>();
		arrowPosList = new List<Transform>();
		foreach (Transform go in transform)
		{
			if (go.name.StartsWith("Point"))
			{
				grids.Add(go);
				if (go.name == "Point000")
				{
					pivotPoints = go;
				}
			}
			if (go.name == "b")
			{
				arrowPosList.Add(go);
			}
			if (go.name == "r")
			{
				arrowPosList.Add(go);
			}
			if (go.name == "f")
			{
				arrowPosList.Add(go);
			}
			if (go.name == "l")
			{
				arrowPosList.Add(go);
			}
		}
		if (grids == null || grids.Count == 0)
		{
			grids = new List<Transform>();
			grids.Add(transform);
		}
		gameObject.AddComponent<MeshCollider>();

		gameObject.tag = "fitment";
	}

	/// <summary>
	/// Cell quads go under the floor grid at each cell's x and z, 0.00001 above the grid. One arrow
	/// is created per anchor in arrowPosList.
	/// </summary>
	public void CreateQuad()
	{
		renderList = new List<Renderer>();
		foreach (Transform t in grids)
		{
			GameObject quad = Instantiate(belongFloor.dollHouseInfo.colorQuad) as GameObject;
			quad.transform.parent = belongFloor.grid.transform;
			Vector3 vPos = t.position;
			quad.transform.position = new Vector3(vPos.x, belongFloor.grid.transform.position.y + 0.00001f, vPos.z);
			renderList.Add(quad.GetComponent<Renderer>());
		}
		arrowList = new List<GameObject>();
		foreach (Transform t in arrowPosList)
		{
			CreateArrow(t);
		}
	}

	/// <summary>
	/// The anchor's parent name must parse as an integer, since int.Parse throws otherwise. Ids
	/// below 1000 copy the anchor's local rotation, and larger ids get a fixed rotation for each
	/// side name. Arrows are parented to this item, so they move with it.
	/// </summary>
	private void CreateArrow(Transform t)
	{
		string s = string.Empty;
		s = t.parent.transform.name;
		GameObject quad = Instantiate(belongFloor.dollHouseInfo.arrowQuad) as GameObject;
		quad.transform.parent = transform;
		arrowList.Add(quad);
		quad.transform.position = new Vector3(t.position.x, belongFloor.grid.transform.position.y, t.position.z);
		int id = int.Parse(s);

		if (id < 1000)
		{
			quad.transform.localRotation = t.localRotation;
		}
		else
		{
			switch (t.name)
			{
				case "b":
					quad.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 90));
					break;
				case "r":
					quad.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 180));
					break;
				case "l":
					quad.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));

					break;
				case "f":
					quad.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, -90));
					break;
			}
		}
	}

	public void SetStartPos()
	{
		startPos = transform.position;
		startQuat = transform.rotation;

	}

	public bool colorFlag = false;
	/// <summary>
	/// With isInit true, children are scanned first. Otherwise grids and arrowPosList must already
	/// be filled. The view UI is hidden while the item is being edited.
	/// </summary>
	public virtual void Init(bool isInit = false)
	{
		this.isInit = isInit;
		if (isInit)
		{
			FindAllPoint();
		}
		SetStartPos();
		CreateQuad();
		CreateFourLinet();
		DollHouseView.SetUIVisibleState(false, false);
	}

	/// <summary>
	/// The itemControl child of the floor is destroyed through its AddControlToItem when present.
	/// The UI is shown again in either case.
	/// </summary>
	public virtual void UnInit()
	{
		Transform t = belongFloor.transform.FindChild("itemControl");
		if (t)
		{
			AddControlToItem a = t.GetComponent<AddControlToItem>();
			a.DestroyBySelf();
		}
		DollHouseView.SetUIVisibleState(true, true);

	}


	///////下面的不需要公用,而是需要自己实现
	public virtual void MoveToNewPos(Vector3 pos)
	{

	}

	public virtual void RotateModel()
	{
	}

	public virtual void UpdateGridColor()
	{
	}

	public virtual void IsUseManyWallsPos()
	{


	}

	/// <summary>
	/// transform.name must be a numeric item id. Category 7 items are also dropped from the floor's
	/// carpetList. Quads live under the floor grid, so they are destroyed explicitly before this
	/// object is destroyed.
	/// </summary>
	public virtual void RemoveModel()
	{
		DollHouseView.Instance.MoveTmpAddFurniture(false);

		if (DollHouseView.GetItemCategoryById(Convert.ToInt32(transform.name)) == 7)
		{
			belongFloor.carpetList.Remove(this);
		}
		ClearQuad();
		Destroy(gameObject);

	   
	}

	public void ClearQuad()
	{
		foreach (Renderer r in renderList)
		{
			Destroy(r.gameObject);
		}
		renderList.Clear();

		foreach (GameObject go in arrowList)
		{
			Destroy(go);
		}
		arrowList.Clear();
	}

	#region 方块旋转相关
	//得到模型的方向
	public virtual GridDir GetCurrDir()
	{
		var dir = GridDir.NONE;
		Vector3 v = transform.rotation.eulerAngles;

		// For category 3 items the yaw comes from the child named like the object itself, when
		// that child exists. Examples: yaw 357 gives FRONT, and yaw 45 gives RIGHT.
		if (DollHouseView.GetItemCategoryById(Convert.ToInt32(transform.name)) == 3)
		{
			 Transform t = transform.FindChild(transform.name);
			if (t != null)
			{
				v = t.rotation.eulerAngles;
			}
		}
		// Yaw within 5 degrees of 0 (or 360), 90 or 180 maps to FRONT, LEFT or BEHIND; every other
		// yaw, including near 270, counts as RIGHT.
		float angle = 5;
		if (v.y >= 0 - angle && v.y <= 0 + angle || v.y >= 360 - angle)
		{
			dir = GridDir.FRONT;
		}
		else if (v.y >= 90 - angle && v.y <= 90 + angle)
		{
			dir = GridDir.LEFT;
		}
		else if (v.y >=180- angle && v.y <=180 + angle)
		{
			dir = GridDir.BEHIND;
		}
		else
		{
			dir = GridDir.RIGHT;
		}
		return dir;
	}
	/// <summary>
	/// Yaw 0 is FRONT, 90 is LEFT, 180 is BEHIND and -90 is RIGHT, so GetCurrDir reads these
	/// rotations back as the same side. NONE gives identity.
	/// </summary>
	public Quaternion DirToQuat(GridDir dir)
	{
		Quaternion quat = Quaternion.identity;
		switch (dir)
		{
			case GridDir.NONE:
				break;
			case GridDir.FRONT:
				quat.eulerAngles = new Vector3(0, 0, 0);
				break;
			case GridDir.BEHIND:
				quat.eulerAngles = new Vector3(0, 180, 0);
				break;
			case GridDir.LEFT:
				quat.eulerAngles = new Vector3(0, 90, 0);
				break;
			case GridDir.RIGHT:
				quat.eulerAngles = new Vector3(0, -90, 0);
				break;
			default:
				break;
		}
		return quat;
	}

	/// <summary>
	/// Same mapping as DirToQuat, written straight into go's world rotation.
	/// </summary>
	public static void GetDirToQuat(GridDir dir, ref GameObject go)
	{
		Quaternion quat = Quaternion.identity;
		switch (dir)
		{
			case GridDir.NONE:
				break;
			case GridDir.FRONT:
				quat.eulerAngles = new Vector3(0, 0, 0);
				break;
			case GridDir.BEHIND:
				quat.eulerAngles = new Vector3(0, 180, 0);
				break;
			case GridDir.LEFT:
				quat.eulerAngles = new Vector3(0, 90, 0);
				break;
			case GridDir.RIGHT:
				quat.eulerAngles = new Vector3(0, -90, 0);
				break;
			default:
				break;
		}
		go.transform.rotation = quat;
	}

	#endregion

	public void SetTrans(bool v)
	{
	}

	//寻找最优 的格子
	public virtual void SearchOptimumGrid(DollObjectItem item, Transform tmpTransForm)
	{
		int id = Convert.ToInt32(tmpTransForm.name);
		HouseItem GovItem = XmlSysConfig.houseItem.Where(a => a.id == id).FirstOrDefault();//当前选择物体的属性
		Vector2 vecX, vecY;//当前物体的在属性格子中最大的
		CheckOverGridCount(item, out vecX, out vecY);
		float x = (vecX.y - vecX.x + 1);
		float y = (vecY.y - vecY.x + 1);
		if (x == GovItem.width)
		{
			if (y != GovItem.length)
			{
				float diffy = GovItem.length - (vecY.y - vecY.x + 1);
				float newY;
				newY = vecY.x == 1 ? (vecY.x + diffy) : (vecY.x - diffy);
				// gridList maps local cell positions to DollSubGrid. With no match, FirstOrDefault
				// returns a pair with a null Value and nothing moves.
				var a = belongFloor.grid.gridList.Where(b => b.Value.x == vecX.x && b.Value.y == newY).FirstOrDefault();
				if (a.Value != null)
				{
					tmpTransForm.position = belongFloor.grid.transform.TransformPoint(a.Key);
				}
			}
		}
		else
		{
			// Width shortfall case. For example, width 4 with cells on x 3..5 gives diffx 1 and
			// newX 2. When vecX.x is 1 the x stays put.
			float diffx = GovItem.width - (vecX.y - vecX.x + 1);
			float diffy = GovItem.length - (vecY.y - vecY.x + 1);
			float newX = vecX.x > 1 ? (vecX.x - diffx) : vecX.x;
			float newY = diffy == 0 ? vecY.x : (vecY.x - diffy);
			var a = belongFloor.grid.gridList.Where(b => b.Value.x == newX && b.Value.y == newY).FirstOrDefault();
			if (a.Value != null)
			{
				tmpTransForm.position = belongFloor.grid.transform.TransformPoint(a.Key);
			}

		}
		// Grid colors and the control position are refreshed whether or not a cell was found.
		belongFloor.currSelect.UpdateGridColor();
		DollHouseView.UpdataControlPosition(transform.position);
	}

	/// <summary>
	/// The span of the item's cells that lie on the floor grid, in DollSubGrid cell numbers: vecX
	/// holds the smallest and largest x, vecY the smallest and largest y. Both are zero when no
	/// cell is on the grid.
	/// </summary>
	public void CheckOverGridCount(DollObjectItem item, out Vector2 vecX, out Vector2 vecY)
	{
		vecX = Vector2.zero;
		vecY = Vector2.zero;
		bool found = false;
		foreach (Transform grid in item.grids)
		{
			Vector3 gridPos;
			if (!belongFloor.grid.GetGridPos(grid.position, out gridPos))
			{
				continue;
			}
			DollSubGrid subGrid = belongFloor.grid.gridList[gridPos];
			// The first on-grid cell seeds both ends, so the zero defaults never enter the min.
			if (!found)
			{
				vecX = new Vector2(subGrid.x, subGrid.x);
				vecY = new Vector2(subGrid.y, subGrid.y);
				found = true;
				continue;
			}
			vecX.x = Mathf.Min(vecX.x, subGrid.x);
			vecX.y = Mathf.Max(vecX.y, subGrid.x);
			vecY.x = Mathf.Min(vecY.x, subGrid.y);
			vecY.y = Mathf.Max(vecY.y, subGrid.y);
		}
	}

	//得到item保存position
	public virtual Vector3 GetModelMinPosToSave()
	{
		Vector3 minV = grids[0].localPosition;
		Vector3 maxV = grids[0].localPosition;
		foreach (Transform t in grids)
		{
			minV = t.localPosition.x > minV.x ? t.localPosition : minV;
			maxV = t.localPosition.z < maxV.z ? t.localPosition : maxV;
		}
		Vector3 v = Vector3.zero;
		v.x = minV.x;
		v.y = minV.y;
		v.z = maxV.z;
		return transform.TransformPoint(v);
	}


	//判断模型是否需要需要旋转
	public virtual void JudegeFurnitureIsRotate()
	{
		if (pivotPoints != null)
		{
			Vector3 tp = transform.position;
			transform.RotateAround(pivotPoints.position, Vector3.up, 90);
			Vector3 tp1 = transform.position;
			bool isInOut = belongFloor.grid.Check(this);
			transform.RotateAround(pivotPoints.position, Vector3.up, -90);
			Transform itemControl = DollHouseView.GetCurItemControl();
			if (itemControl != null)
			{
				AddControlToItem addCont = itemControl.GetComponent<AddControlToItem>();
				addCont.SetEnabledRotateButton(!isInOut);
				int id = Convert.ToInt32(transform.name);
				if (id < 900)
				{
					if (!transform.parent.name.StartsWith("Doll"))
					{
						addCont.SetEnabledRotateButton(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// 判断家具是否都在一个房间里
	/// </summary>
	/// <returns></returns>
	public bool IsPalceSingleRoom()
	{
		// Address 1 always passes. Otherwise the method returns false as soon as a second distinct
		// room number appears among the cells. An empty grids list returns true.
		if(MangeDollHouse.addressId == 1)
		{
			return true;
		}
		Dictionary<int,int>  dicT = new Dictionary<int,int>();
		foreach(Transform t in grids)
		{
			Vector3 v;
			int num =  belongFloor.grid.GetRoomNumByPos(t.transform.position,out v); 
			if(!dicT.ContainsKey(num))
			{
				dicT.Add(num,0);
			}
			if(dicT.Count > 1 )
			{
				return false;
			}
		}
		return true;
	}

}
