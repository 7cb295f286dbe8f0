/*
 * Places furniture items on a doll-house floor grid, re-checking placement whenever an item moves
 * or rotates and colouring its footprint renderers green (accepted) or red (rejected). An item
 * over another placed item can be stacked on it: category-3 items sit or lie in the nearest free
 * slot of a category-1 host, and category-4 items go onto a category-2 host. Stacking is tracked
 * three ways at once: the child's fiParent, the host's fiList, and the host's nameIndex slot
 * table, which holds the occupant's game-object hash code or 0 when the slot is free. Dragging in
 * LateUpdate defers MoveToNewPos, which snaps to a cell and calls UpdateGridColor; UnInit then
 * commits through IsPutDown and PlaceUp, or reverts. GetHouseItem serialises floor items, together
 * with their stacked children, for saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FitmentItem : DollObjectItem
{
	/// <summary>
	/// Hosts orient a seated item with their own "lookPoint" child: the item faces the horizontal
	/// direction from the host's position to that point.
	/// </summary>
	public Transform lookPoint;

	public Transform shadow;

	/// <summary>
	/// Stacking is refused in UpdateGridColor unless this flag and the host's isPlaced are both
	/// true.
	/// </summary>
	public bool isPlace;

	public bool isPlaced;

	/// <summary>
	/// Set when the last UpdateGridColor accepted the item over a host; PlaceUp then attaches it to
	/// that host instead of marking floor cells.
	/// </summary>
	public bool placeUp;

	/// <summary>
	/// Host this item rests on, or null on the floor; while set, GetHouseItem returns null and the
	/// item is saved only through the host's slotInfo.
	/// </summary>
	public FitmentItem fiParent;

	/// <summary>
	/// Result of the last grid Check; UnInit uses it to choose between committing the new position
	/// and reverting.
	/// </summary>
	public bool isPutDown;

	public int category;

	/// <summary>
	/// World point under the pointer, written by LateUpdate and read by DelayCallMoveToNewPosMethod
	/// after the Invoke delay.
	/// </summary>
	private Vector3 hitPos = Vector3.zero;

	private Vector3 offsetPos;

	private bool isScale;

	/// <summary>
	/// Children named "slot…", in child order; index i must match nameIndex[i] and the i-th ';'
	/// entry of the host's pointsInfo.
	/// </summary>
	public List<Transform> slotPosList;

	private bool isMoveBonsai;

	/// <summary>
	/// Dragging only starts after a press that began while the item was selected.
	/// </summary>
	private bool hasPressedWhileSelected;

	/// <summary>
	/// The start pose lets UnInit put back an item whose move was rejected.
	/// </summary>
	public void Start()
	{
		startPos = transform.position;
		startQuat = transform.rotation;
	}

	public override void FindFourPointToFrame()
	{
		base.FindFourPointToFrame();
	}

	public override void CreateFourLinet()
	{
		base.CreateFourLinet();
	}

	public override void UpdateLinePos(bool flag)
	{
		base.UpdateLinePos(flag);
	}

	public override void FindAllPoint()
	{
		base.FindAllPoint();
		lookPoint = transform.FindChild("lookPoint");
		shadow = transform.FindChild("shadow");
		FindFourPointToFrame();
	}

	/// <summary>
	/// Frees the grid cells and unlinks from the host. Stacked children are removed from the
	/// floor's item list, iterating from the last index.
	/// </summary>
	public override void RemoveModel()
	{
		belongFloor.grid.SetValue(this, 0);
		if (fiParent != null)
		{
			fiParent.fiList.Remove(this);
		}
		if (fiList != null && fiList.Count > 0)
		{
			int count = fiList.Count;
			while (count-- > 0)
			{
				FitmentItem fitmentItem = fiList[count];
				belongFloor.itemList.Remove(fitmentItem);
			}
		}
		base.RemoveModel();
	}

	/// <summary>
	/// Slots are gathered before base.Init. For a floor item outside the initial load, its cells
	/// are reset to 0 (PlaceUp marks them 1). The two StartClick calls then lift it off any host
	/// before UpdateGridColor re-evaluates it.
	/// </summary>
	public override void Init(bool isInit = false)
	{
		slotPosList = new List<Transform>();
		foreach (Transform item in transform)
		{
			if (item.name.StartsWith("slot"))
			{
				slotPosList.Add(item);
			}
		}
		base.Init(isInit);
		if (fiParent == null && !isInit)
		{
			belongFloor.grid.SetValue(this, 0);
		}
		StartClickLoli();
		StartClickBonsai();
		UpdateGridColor();
		if (isInit && isPutDown)
		{
			this.isInit = false;
			startPos = transform.position;
			startQuat = transform.rotation;
		}
	}

	/// <summary>
	/// Three outcomes: an accepted position is snapped and committed; a rejected new item (isInit)
	/// is removed and destroyed; a rejected existing item gets its start x/z and rotation back,
	/// keeps its current height, and is committed there.
	/// </summary>
	public override void UnInit()
	{
		base.UnInit();
		UpdateGridColor();
		selected = false;
		ClearQuad();
		if (isPutDown)
		{
			IsPutDown();
			PlaceUp();
			return;
		}
		if (isInit)
		{
			isWrong = true;
			RemoveSingleFit();
			belongFloor.itemList.Remove(this);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		transform.position = new Vector3(startPos.x, transform.position.y, startPos.z);
		transform.rotation = startQuat;
		PlaceUp();
	}

	/// <summary>
	/// Acts only if the item is in newItemList. UpdataCurLoliOrOtherCnt(id, false) is called for
	/// the item and for each stacked child. Game-object names must parse as integers, or
	/// Convert.ToInt32 throws.
	/// </summary>
	private void RemoveSingleFit()
	{
		DollObjectItem dollObjectItem = belongFloor.newItemList.Where((DollObjectItem a) => a == this).FirstOrDefault();
		if (dollObjectItem != null)
		{
			belongFloor.newItemList.Remove(dollObjectItem);
			int itemID = Convert.ToInt32(transform.name);
			DollHouseView.Instance.UpdataCurLoliOrOtherCnt(itemID, false);
			DollObjectItem component = transform.GetComponent<DollObjectItem>();
			if (component != null && component.fiList.Count > 0)
			{
				foreach (FitmentItem fi in component.fiList)
				{
					int itemID2 = Convert.ToInt32(fi.name);
					DollHouseView.Instance.UpdataCurLoliOrOtherCnt(itemID2, false);
				}
			}
			DollHouseView.Instance.Remove();
		}
	}

	/// <summary>
	/// Reparents the item to the host under its cell, or to the floor, then snaps x/z to the cell
	/// centre and keeps y. id2 stays -1 when there is no parent or the parent's name starts with
	/// "Doll". Certain item and host type pairs return before snapping, so they keep the slot
	/// position they were given.
	/// </summary>
	private void IsPutDown()
	{
		if (belongFloor.grid.GetGridPos(base.gameObject.transform.position, out Vector3 gridPos))
		{
			if (placeUp)
			{
				if (belongFloor.grid.gridList[gridPos].fi != null)
				{
					base.transform.parent = belongFloor.grid.gridList[gridPos].fi.transform;
				}
			}
			else
			{
				base.transform.parent = belongFloor.transform;
			}
			int id = Convert.ToInt32(base.name);
			int id2 = -1;
			if (base.transform.parent != null && !base.transform.parent.name.StartsWith("Doll"))
			{
				id2 = Convert.ToInt32(base.transform.parent.name);
			}
			if (GetTypeResult(id, "娃娃") && id2 != -1 && GetTypeResult(id2, "沙发"))
			{
				return;
			}
			if (GetTypeResult(id, "植物") || GetTypeResult(id, "篮球") || GetTypeResult(id, "足球"))
			{
				if (id2 != -1 && GetTypeResult(id2, "桌子"))
				{
					return;
				}
			}
			gridPos = belongFloor.grid.transform.TransformPoint(gridPos);
			transform.position = new Vector3(gridPos.x, transform.position.y, gridPos.z);
		}
	}

	/// <summary>
	/// Returns false only when a config entry exists and its typeDesc differs, so an id with no
	/// entry counts as a match.
	/// </summary>
	public bool GetTypeResult(int id, string name)
	{
		HouseItem houseItem = Global.GetHouseItem(id);
		if (houseItem != null && !houseItem.typeDesc.Equals(name))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True when the type matches and the config gives the item at least one slot.
	/// </summary>
	private bool JudegIsPlaced(int id, string name)
	{
		if (GetTypeResult(id, name))
		{
			HouseItem houseItem = Global.GetHouseItem(id);
			if (houseItem.slot > 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// When stacking, the item joins the host's fiList and sets fiParent, then tries the seat and
	/// bonsai slot placements (each checks its own categories). Otherwise it leaves any host and
	/// marks its floor cells with 1.
	/// </summary>
	private void PlaceUp()
	{
		if (placeUp)
		{
			if (belongFloor.grid.GetGridPos(transform.position, out Vector3 gridPos) && belongFloor != null && belongFloor.grid != null && belongFloor.grid.gridList[gridPos].fi != null)
			{
				belongFloor.grid.gridList[gridPos].fi.fiList.Add(this);
				fiParent = belongFloor.grid.gridList[gridPos].fi;
				placeUpLoli();
				placeUpBonsai();
			}
		}
		else
		{
			if (fiParent != null)
			{
				fiParent.fiList.Remove(this);
				fiParent = null;
			}
			belongFloor.grid.SetValue(this, 1);
		}
	}

	/// <summary>
	/// Category 3 turns only the inner child that has the item's own name, about its position, so
	/// the root and footprint stay put. Other items turn the whole object 90° about up, around
	/// pivotPoints or, failing that, the mesh bounds centre.
	/// </summary>
	public override void RotateModel()
	{
		if (DollHouseView.GetItemCategoryById(Convert.ToInt32(transform.name)) == 3)
		{
			Transform transform = base.transform.FindChild(base.transform.name);
			if (transform != null)
			{
				transform.RotateAround(transform.position, Vector3.up, 90f);
			}
		}
		else if (pivotPoints == null)
		{
			MeshRenderer component = transform.GetComponent<MeshRenderer>();
			Vector3 center = component.bounds.center;
			base.transform.RotateAround(center, Vector3.up, 90f);
		}
		else
		{
			base.transform.RotateAround(pivotPoints.position, Vector3.up, 90f);
		}
		UpdateGridColor();
	}

	/// <summary>
	/// Clearing isPutDown and placeUp here makes UnInit revert the move instead of committing it.
	/// </summary>
	private void RejectColor(Renderer r)
	{
		isPutDown = false;
		r.material.color = Color.red;
		placeUp = false;
		DollHouseView.UpDateButtonColorAndEnable(_isDisable: false);
		FindFourPointToFrame();
		UpdateLinePos(flag: false);
	}

	/// <summary>
	/// First the whole footprint is checked with grid Check and the single-room test; failing
	/// either paints every renderer red. Otherwise the first renderer over an occupied cell decides
	/// the stacking case and returns. Only when no renderer hits an occupied cell does the loop
	/// finish and reach SetTrans.
	/// </summary>
	public override void UpdateGridColor()
	{
		PlayEffect(base.transform.position);
		bool flag = belongFloor.grid.Check(this);
		bool flag2 = false;
		if (flag)
		{
			flag2 = IsPalceSingleRoom();
		}
		for (int i = 0; i < grids.Count; i++)
		{
			// Each footprint quad moves to its cell's grid position at y 0, but only for grid
			// points that have a matching renderer.
			Vector3 gridPos = belongFloor.grid.GetGridPos(grids[i].transform.position);
			if (i < renderList.Count)
			{
				gridPos.y = 0f;
				renderList[i].transform.localPosition = gridPos;
			}
		}
		FindFourPointToFrame();
		isPutDown = flag;
		if (!flag || !flag2)
		{
			foreach (Renderer item in renderList)
			{
				RejectColor(item);
			}
			return;
		}
		foreach (Renderer item2 in renderList)
		{
			// Sentinel checked below so AwayDeskWithBonsai is not called when no cell was found.
			Vector3 vector = new Vector3(9999f, 9999f, 9999f);
			Vector3 gridPos2 = vector;
			if (belongFloor.grid.GetGridPos(item2.transform.position, out gridPos2))
			{
				// An occupied cell whose item refuses stacking, or this item refusing it, rejects
				// at once.
				if (belongFloor.grid.gridList[gridPos2].fitemtValue > 0 && belongFloor.grid.gridList[gridPos2].fi != null)
				{
					if (!belongFloor.grid.gridList[gridPos2].fi.isPlaced || !isPlace)
					{
						RejectColor(item2);
						return;
					}
				}
				if (belongFloor.grid.gridList[gridPos2].fitemtValue > 0 && belongFloor.grid.gridList[gridPos2].fi != null && belongFloor.grid.gridList[gridPos2].fi.isPlaced && isPlace)
				{
					// A category-3 item is never accepted over a category-2 host.
					if (belongFloor.grid.gridList[gridPos2].fi.category == 2 && category == 3)
					{
						RejectColor(item2);
						return;
					}
					placeUp = true;
					item2.material.color = Color.green;
					DollHouseView.UpDateButtonColorAndEnable(_isDisable: true);
					UpdateLinePos(flag: true);
					if (belongFloor.grid.gridList[gridPos2].fi == null || !belongFloor.grid.gridList[gridPos2].fi.isPlaced)
					{
						return;
					}
					// Over a category-1 host a category-3 item lies if the host's typeDesc matches
					// the bed string, otherwise sits.
					if (category == 3 && belongFloor.grid.gridList[gridPos2].fi.category == 1)
					{
						Transform transform = belongFloor.grid.gridList[gridPos2].fi.transform;
						if (GetTypeResult(Convert.ToInt32(transform.name), "床"))
						{
							LetLoliSitOrLie(transform, isLie: true);
						}
						else
						{
							LetLoliSitOrLie(transform);
						}
						return;
					}
					// When the cell at the item's own position has no host, the bonsai drops to
					// grid height and is accepted as a floor item (placeUp false).
					if (category == 4 && belongFloor.grid.gridList[gridPos2].fi.category == 2)
					{
						PutDownBonsai(belongFloor.grid.gridList[gridPos2].fi.transform);
						Vector3 gridPos3;
						if (belongFloor.grid.GetGridPos(base.transform.position, out gridPos3) && belongFloor != null && belongFloor.grid != null && belongFloor.grid.gridList[gridPos3].fi == null)
						{
							Vector3 position = base.transform.position;
							position.y = belongFloor.grid.transform.position.y;
							base.transform.position = position;
							AwayDeskWithBonsai(base.transform.position);
							item2.material.color = Color.green;
							placeUp = false;
							DollHouseView.UpDateButtonColorAndEnable(_isDisable: true);
							UpdateLinePos(flag: true);
						}
						return;
					}
					// Other category pairs over an occupied cell are rejected.
					RejectColor(item2);
					return;
				}
				// A free cell makes a category-3 item stand, and a category-4 item leave any desk.
				if (category == 3)
				{
					LetLoliStand();
				}
				if (category == 4 && gridPos2 != vector)
				{
					AwayDeskWithBonsai(gridPos2);
				}
				item2.material.color = Color.green;
				placeUp = false;
				DollHouseView.UpDateButtonColorAndEnable(_isDisable: true);
				UpdateLinePos(flag: true);
			}
		}
		SetTrans(isPutDown);
	}

	/// <summary>
	/// Runs only if the item matches the doll or sofa type, or the host is a bed. The nearest free
	/// slot is found by keeping the index of the smallest distance among slots with nameIndex 0;
	/// 100 means none free. Example: slots at 0.5 (taken), 0.8 and 0.3 give index 2. The local
	/// position comes from that entry of the host's pointsInfo. nameIndex must be at least as long
	/// as slotPosList.
	/// </summary>
	public void placeUpLoli()
	{
		string text = base.transform.name;
		Transform parent = base.transform.parent;
		HouseItem houseItem = XmlSysConfig.houseItem.Where((HouseItem a) => a.id == Convert.ToInt32(parent.name)).FirstOrDefault();
		if (houseItem == null)
		{
			return;
		}
		int num = Convert.ToInt32(text);
		bool flag = (houseItem.typeDesc.Equals("床") ? true : false);
		if (!GetTypeResult(num, "娃娃") && !flag && !GetTypeResult(num, "沙发"))
		{
			return;
		}
		Animator component = base.transform.FindChild(text).GetComponent<Animator>();
		component.enabled = true;
		FitmentItem component2 = parent.GetComponent<FitmentItem>();
		int id = Convert.ToInt16(component2.name);
		HouseItem houseItemById = belongFloor.dollHouseInfo.GetHouseItemById(id);
		if (houseItemById == null)
		{
			return;
		}
		Vector3 position = base.transform.position;
		float num2 = 100f;
		float num3 = 1000f;
		if (houseItemById != null)
		{
			for (int i = 0; i < component2.slotPosList.Count; i++)
			{
				if (component2.nameIndex[i] != 0)
				{
					continue;
				}
				num2 = ((Vector3.Distance(component2.slotPosList[i].position, position) < num3) ? ((float)i) : num2);
				num3 = ((Vector3.Distance(component2.slotPosList[i].position, position) < num3) ? Vector3.Distance(component2.slotPosList[i].position, position) : num3);
			}
			if (num2 == 100f)
			{
				return;
			}
			base.transform.parent = parent;
			string[] array = houseItemById.pointsInfo.Split(';');
			base.transform.localPosition = DollHouseFloor.StringToVector3(array[(int)num2]);
			// Claiming the slot with this object's hash code lets StartClickLoli find and free it
			// later.
			component2.nameIndex[(int)num2] = base.gameObject.GetHashCode();
			Vector3 vector2 = parent.FindChild("lookPoint").gameObject.transform.position - parent.position;
			vector2.y = 0f;
			Quaternion quaternion = Quaternion.identity;
			quaternion.SetLookRotation(vector2);
			base.transform.rotation = quaternion;
			string loliRandomPos = DollHouseView.GetLoliRandomPos();
			loliRandomPos = (flag ? "liePose1" : loliRandomPos);
			component.CrossFade(loliRandomPos, 0.5f);
		}
	}

	/// <summary>
	/// Same nearest-free-slot search as placeUpLoli, for a category-4 item on a category-2 host.
	/// The item uses the slot's local x/z at a fixed local height, and leaves the floor's item list
	/// because the host now carries it.
	/// </summary>
	private void placeUpBonsai()
	{
		string text = base.transform.name;
		Transform parent = base.transform.parent;
		Debug.LogError("aaa");
		if (DollHouseView.GetItemCategoryById(Convert.ToInt32(text)) == 4 && DollHouseView.GetItemCategoryById(Convert.ToInt32(parent.name)) == 2)
		{
			FitmentItem component = parent.GetComponent<FitmentItem>();
			int deskID = Convert.ToInt16(component.name);
			HouseItem houseItem = XmlSysConfig.houseItem.Where((HouseItem a) => a.id == deskID).FirstOrDefault();
			Vector3 position = base.transform.position;
			float num = 100f;
			float num2 = 1000f;
			if (houseItem != null)
			{
				for (int i = 0; i < component.slotPosList.Count; i++)
				{
					if (component.nameIndex[i] != 0)
					{
						continue;
					}
					num = ((Vector3.Distance(component.slotPosList[i].position, position) < num2) ? ((float)i) : num);
					num2 = ((Vector3.Distance(component.slotPosList[i].position, position) < num2) ? Vector3.Distance(component.slotPosList[i].position, position) : num2);
				}
				if (num == 100f)
				{
					return;
				}
				Debug.LogError("desk.slotPosList " + component.slotPosList[0].position + "   local " + component.slotPosList[0].localPosition);
				base.transform.parent = parent;
				Vector3 localPosition = component.slotPosList[(int)num].localPosition;
				localPosition.y = 0.64f;
				base.transform.localPosition = localPosition;
				belongFloor.itemList.Remove(this);
				component.nameIndex[(int)num] = base.gameObject.GetHashCode();
			}
		}
	}

	/// <summary>
	/// Undoes placeUpBonsai when a category-4 item is picked up. It frees the slot holding this
	/// object's hash, unlinks from the host, reparents to the floor and rejoins the floor's item
	/// list.
	/// </summary>
	private void StartClickBonsai()
	{
		string text = base.transform.name;
		int itemId = Convert.ToInt32(text);
		HouseItem houseItem = Global.GetHouseItem(itemId);
		if (houseItem == null || houseItem.category != 4)
		{
			return;
		}
		FitmentItem fitmentItem = fiParent;
		if ((bool)fitmentItem)
		{
			for (int i = 0; i < fitmentItem.nameIndex.Count; i++)
			{
				if (fitmentItem.nameIndex[i] == base.gameObject.GetHashCode())
				{
					fitmentItem.nameIndex[i] = 0;
					FitmentItem component = base.transform.GetComponent<FitmentItem>();
					fitmentItem.fiList.Remove(component);
					component.fiParent = null;
					base.transform.parent = belongFloor.transform;
					belongFloor.itemList.Add(this);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Applies to items whose numeric name is at most 900. It frees the held slot like
	/// StartClickBonsai but does not re-add to itemList, then plays a random standing pose. The
	/// item needs a child with its own name that has an Animator.
	/// </summary>
	private void StartClickLoli()
	{
		string text = base.transform.name;
		if (Convert.ToInt32(text) <= 900)
		{
			FitmentItem fitmentItem = fiParent;
			if ((bool)fitmentItem)
			{
				for (int i = 0; i < fitmentItem.nameIndex.Count; i++)
				{
					if (fitmentItem.nameIndex[i] == base.gameObject.GetHashCode())
					{
						fitmentItem.nameIndex[i] = 0;
						FitmentItem component = base.transform.GetComponent<FitmentItem>();
						fitmentItem.fiList.Remove(component);
						component.fiParent = null;
						base.transform.parent = belongFloor.transform;
						break;
					}
				}
			}
			Animator component2 = base.transform.FindChild(text).GetComponent<Animator>();
			component2.enabled = true;
			string loliRandomPos = DollHouseView.GetLoliRandomPos(isStand: true);
			component2.CrossFade(loliRandomPos, 0.5f);
		}
	}

	/// <summary>
	/// Returns a seated item to the floor with a standing pose, and rebuilds its outline lines if
	/// there are none.
	/// </summary>
	private void LetLoliStand()
	{
		if (!isClickPutDown)
		{
			isClickPutDown = false;
			Animator component = base.transform.FindChild(base.transform.name).GetComponent<Animator>();
			component.enabled = true;
			string loliRandomPos = DollHouseView.GetLoliRandomPos(isStand: true);
			component.CrossFade(loliRandomPos, 0.5f);
			base.transform.parent = belongFloor.transform;
			if (lineRenderList == null || lineRenderList.Count == 0)
			{
				CreateFourLinet();
			}
		}
	}

	/// <summary>
	/// Preview during dragging; the slot is claimed later, by placeUpLoli on commit. A full host
	/// (slot count ≤ fiList.Count) keeps the item on the floor, unstacked. An item already holding
	/// a slot clears placeUp and isPutDown. GetCountByLie sizes nameIndex on first use and returns
	/// -1 when every slot is taken.
	/// </summary>
	private void LetLoliSitOrLie(Transform parent, bool isLie = false)
	{
		Animator component = base.transform.FindChild(base.transform.name).GetComponent<Animator>();
		component.enabled = true;
		int id = Convert.ToInt32(parent.name);
		FitmentItem component2 = parent.GetComponent<FitmentItem>();
		HouseItem houseItemById = belongFloor.dollHouseInfo.GetHouseItemById(id);
		if (houseItemById != null)
		{
			isPlace = true;
			if (houseItemById.slot <= component2.fiList.Count)
			{
				base.transform.parent = belongFloor.transform;
				placeUp = false;
				DollHouseView.UpDateButtonColorAndEnable(_isDisable: false);
				UpdateLinePos(flag: false);
				return;
			}
			for (int i = 0; i < component2.nameIndex.Count; i++)
			{
				if (component2.nameIndex[i] == base.gameObject.GetHashCode())
				{
					placeUp = false;
					isPutDown = false;
					return;
				}
			}
			int countByLie = GetCountByLie(id, houseItemById.slot, component2);
			if (countByLie == -1)
			{
				return;
			}
			isPlace = true;
			Vector3 position = base.transform.position;
			float num = 100f;
			float num2 = 1000f;
			for (int j = 0; j < component2.slotPosList.Count; j++)
			{
				if (component2.nameIndex[j] != 0)
				{
					continue;
				}
				num = ((Vector3.Distance(component2.slotPosList[j].position, position) < num2) ? ((float)j) : num);
				num2 = ((Vector3.Distance(component2.slotPosList[j].position, position) < num2) ? Vector3.Distance(component2.slotPosList[j].position, position) : num2);
			}
			if (!(num == 100f))
			{
				base.transform.parent = parent;
				// Here the slot's world position is used directly. Both the root and the inner
				// model face the host's lookPoint.
				Vector3 position2 = component2.slotPosList[(int)num].position;
				base.transform.position = position2;
				Vector3 vector = parent.FindChild("lookPoint").gameObject.transform.position - parent.position;
				vector.y = 0f;
				Quaternion quaternion = Quaternion.identity;
				quaternion.SetLookRotation(vector);
				base.transform.rotation = quaternion;
				Transform transform = base.transform.FindChild(base.transform.name);
				transform.rotation = quaternion;
				string loliRandomPos = DollHouseView.GetLoliRandomPos();
				loliRandomPos = (isLie ? "liePose1" : loliRandomPos);
				component.CrossFade(loliRandomPos, 0.5f);
				DeleteFourLine();
			}
		}
	}

	/// <summary>
	/// A full host sends the item back to the floor and clears isPlace, so later checks refuse
	/// stacking. Otherwise the item is parented at a fixed local height; its slot is picked at
	/// commit by placeUpBonsai.
	/// </summary>
	private void PutDownBonsai(Transform parent)
	{
		int deskID = Convert.ToInt32(parent.name);
		FitmentItem component = parent.GetComponent<FitmentItem>();
		HouseItem houseItem = XmlSysConfig.houseItem.Where((HouseItem a) => a.id == deskID).FirstOrDefault();
		if (houseItem == null)
		{
			return;
		}
		if (houseItem.slot <= component.fiList.Count)
		{
			base.transform.parent = belongFloor.transform;
			isPlace = false;
			return;
		}
		int countByLie = GetCountByLie(deskID, houseItem.slot, component);
		if (countByLie != -1)
		{
			base.transform.parent = parent;
			Vector3 localPosition = base.transform.localPosition;
			localPosition.y = 0.64f;
			base.transform.localPosition = localPosition;
			DeleteFourLine();
			isMoveBonsai = true;
		}
	}

	/// <summary>
	/// Does nothing without a parent. Otherwise it allows stacking again, moves the item to the
	/// floor, and recreates the outline when none exists and isClickPutDown is false.
	/// </summary>
	private void AwayDeskWithBonsai(Vector3 pos)
	{
		if (base.transform.parent == null)
		{
			return;
		}
		isPlace = true;
		base.transform.parent = belongFloor.transform;
		FindFourPointToFrame();
		if ((lineRenderList == null || lineRenderList.Count == 0) && !isClickPutDown)
		{
			CreateFourLinet();
		}
	}

	private void DelayCallMoveToNewPosMethod()
	{
		if (DollHouseView.isMoveHouse != DollHouseView.MoveType.MoveHouse)
		{
			MoveToNewPos(hitPos);
		}
	}

	/// <summary>
	/// Finds the cell under pos, then the first gridList entry with the same x/y, and moves the
	/// item to that key in world space. If CheckBounds reports true, the item returns to beforePos
	/// and nothing is re-evaluated.
	/// </summary>
	public override void MoveToNewPos(Vector3 pos)
	{
		if (belongFloor.grid.GetGridPos(pos, out Vector3 gridPos))
		{
			DollSubGrid subGrid = belongFloor.grid.gridList[gridPos];
			KeyValuePair<Vector3, DollSubGrid> keyValuePair = (from a in belongFloor.grid.gridList
				where a.Value.x == subGrid.x && a.Value.y == subGrid.y
				select a).FirstOrDefault();
			if (keyValuePair.Value != null)
			{
				beforePos = base.transform.position;
				Vector3 position = belongFloor.grid.transform.TransformPoint(keyValuePair.Key);
				base.transform.position = position;
				if (belongFloor.grid.CheckBounds(this))
				{
					base.transform.position = beforePos;
					return;
				}
				UpdateGridColor();
				DollHouseView.UpdataControlPosition(base.transform.position);
				JudegeFurnitureIsRotate();
			}
		}
	}

	/// <summary>
	/// Skipped entirely in guide mode. A press while selected arms dragging. While the button stays
	/// held, the pointer is projected into the world at the item's screen depth and the item's
	/// height is kept. A two-touch gesture sets isScale and suppresses the move.
	/// </summary>
	private void LateUpdate()
	{
		if ((bool)DollHouseView.Instance && DollHouseView.Instance.isGuider)
		{
			return;
		}
		if (selected && Input.GetMouseButtonDown(0))
		{
			isScale = false;
			hasPressedWhileSelected = true;
			Vector3 position = UnityEngine.Camera.main.WorldToScreenPoint(base.transform.position);
			Vector3 position2 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position.z);
			position2 = UnityEngine.Camera.main.ScreenToWorldPoint(position2);
			offsetPos = base.transform.position - position2;
		}
		if (DollHouseInfo.IsSelectUi || !selected || !Input.GetMouseButton(0) || !hasPressedWhileSelected)
		{
			return;
		}
		isScale = ((Input.touchCount == 2) ? true : false);
		if (!isScale)
		{
			Vector3 position3 = UnityEngine.Camera.main.WorldToScreenPoint(base.transform.position);
			Vector3 position4 = new Vector3(Input.mousePosition.x, Input.mousePosition.y, position3.z);
			position4 = UnityEngine.Camera.main.ScreenToWorldPoint(position4);
			position4.y = base.transform.position.y;
			hitPos = position4;
			// The move is deferred through Invoke and runs only while the house is not being moved.
			Invoke("DelayCallMoveToNewPosMethod", 0.01f);
		}
	}

	/// <summary>
	/// Stacked items return null because their host saves them. The model's minimum point is mapped
	/// to grid x/y/z; null is returned if it lies off the grid. slotInfo lists the children's names
	/// as integers in fiList order, or is an empty list.
	/// </summary>
	public override DollHouseItem GetHouseItem()
	{
		if (fiParent != null)
		{
			return null;
		}
		Vector3 modelMinPosToSave = GetModelMinPosToSave();
		Vector3 gridPos;
		if (belongFloor.grid.GetGridPos(modelMinPosToSave, out gridPos))
		{
			if (itemData == null)
			{
				itemData = new DollHouseItem();
			}
			itemData.itemId = int.Parse(base.gameObject.name);
			Vector3 gridXAndY = belongFloor.grid.GetGridXAndY(modelMinPosToSave);
			itemData.x = (int)gridXAndY.x;
			itemData.y = (int)gridXAndY.y;
			itemData.z = (int)gridXAndY.z;
			Debug.LogError("room Id " + itemData.z);
			itemData.direction = (int)GetCurrDir();
			Debug.LogError("itemData.itemId " + itemData.itemId + " itemData " + itemData.x + " y= " + itemData.y + " dir" + itemData.direction + " floor " + belongFloor.houseId);
			if (fiList != null && fiList.Count > 0)
			{
				if (itemData.slotInfo == null)
				{
					itemData.slotInfo = new List<int>();
				}
				itemData.slotInfo.Clear();
				foreach (FitmentItem fi in fiList)
				{
					itemData.slotInfo.Add(int.Parse(fi.gameObject.name));
				}
			}
			else
			{
				itemData.slotInfo = new List<int>();
			}
			return itemData;
		}
		return null;
	}

	/// <summary>
	/// Returns the first free index. Example: [h, 0, 0] gives 1. An empty table is first filled
	/// with num zeros and 0 is returned, e.g. num 3 gives [0, 0, 0]. -1 means all taken.
	/// </summary>
	public int GetCountByLie(int id, int num, FitmentItem sofa)
	{
		if (sofa.nameIndex.Count > 0)
		{
			for (int i = 0; i < sofa.nameIndex.Count; i++)
			{
				if (sofa.nameIndex[i] == 0)
				{
					return i;
				}
			}
		}
		else
		{
			for (int i = 0; i < num; i++)
			{
				sofa.nameIndex.Add(0);
			}
			return 0;
		}
		return -1;
	}

	/// <summary>
	/// Flattens ';'-separated groups of ','-separated values, dropping empty entries: "1,2,3;4,5,6"
	/// gives six strings. Null or empty input returns null.
	/// </summary>
	public List<string> GetSplitPosition(string strPos)
	{
		if (strPos != null && strPos.Length > 0)
		{
			string[] array = strPos.Split(new string[1] { ";" }, StringSplitOptions.RemoveEmptyEntries);
			List<string> list = new List<string>();
			string[] array2;
			foreach (string text in array)
			{
				array2 = text.Split(new string[1] { "," }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string item in array2)
				{
					list.Add(item);
				}
			}
			return list;
		}
		return null;
	}

	/// <summary>
	/// True as soon as any footprint point maps to a cell in one of the four wall lists.
	/// </summary>
	private bool IsInWallGrid()
	{
		Vector3 key;
		foreach (Transform grid in grids)
		{
			if (belongFloor.grid.GetGridPos(grid.position, out key))
			{
				WallSubGrid value;
				if (belongFloor.grid.behindWallList.TryGetValue(key, out value) || belongFloor.grid.rightWallList.TryGetValue(key, out value) || belongFloor.grid.leftWallList.TryGetValue(key, out value) || belongFloor.grid.frontWallList.TryGetValue(key, out value))
				{
					return true;
				}
			}
		}
		return false;
	}
}
