/*
 * Builds the scrollable role roster, with owned roles in the top grid and unowned ones in a bottom
 * grid under a separator. Tab toggles filter the roster by role class. OnEnable runs InitView,
 * which collects displayable configs and wraps each in a TempRole linked to the player's matching
 * fighter. It then splits them by ownership, lays out the items and fills them one per frame. The
 * same TempRole objects back myOwnRoleList, NoOwnRoleList and TempRoleDict, and are handed to
 * RoleShowController when a role is opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[NoBackAppearEffect]
public class RoleView : EasyBaseView<RoleController> {

	public GameObject roleItem;
	public GameObject roleItemSpist;
	public GameObject grid;
	public GameObject bottomGrid;
	public GameObject panel;
	public UIScrollView scrollView;
	public List<UIToggle> buttonList;

	public GameObject btnHandBook;

	private static GameObject m_panel;

	private GameObject SplistGo;

	private List<RoleConfig> tempList = new List<RoleConfig>();

	private List<RoleItem> roleItemList = new List<RoleItem> ();

	public List<PlayerRole> playerRoleList;
	public List<TempRole> tempRoleList = new List<TempRole>();
	public List<TempRole> myOwnRoleList = new List<TempRole>();
	public List<TempRole> NoOwnRoleList = new List<TempRole>();

	/// <summary>
	/// Keyed by config id and rebuilt by GetTempList; GetRoleItemThenGoToDetail looks roles up
	/// here.
	/// </summary>
	private Dictionary<int, TempRole> TempRoleDict = new Dictionary<int, TempRole> ();

	public override void InitView () {

		UILoading.Close (0);
		StartCoroutine (LoadingManager.instance.FinishLoading (this));
		grid.GetComponent<UIGrid> ().Reposition ();

		UIEventListener.Get (btnHandBook).onClick = HandBookClick;

		tempList = GetRoleConfigList ();

		if (UserInstance.instance.playerExtra != null) {
			GetRoleList (UserInstance.instance.playerExtra.fighters);
		}
		Guider ();
		for(int i=0;i<buttonList.Count;i++)
		{
			UIEventListener.Get(buttonList[i].gameObject).onClick = OnClickToggle;
			UIEventListener.Get(buttonList[i].gameObject).parameter = i;
		}

		if (GetController () == null) {
			return;
		}
		// Auto navigation runs only when the role detail screen is not already current. Each flag
		// is cleared before use, so it fires once.
		lock (RoleShowController.singletonLock) {
			if (UIManager.instance.getCurrUIController ().GetType () != typeof(RoleShowController)) {
				if(GetController().isAutoSelectRole)
				{
					GetController().isAutoSelectRole = false;
					// Takes the first entry of myOwnRoleList, so at least one owned role must be
					// listed.
					GetRoleItemThenGoToDetail(myOwnRoleList[0].roleId, GetController().gotoType);
				}
				if (GetController ().goToDetailRole) {
					GetController ().goToDetailRole = false;
					GetRoleItemThenGoToDetail (GetController().RoleId);
				}
			}
		}

	}

	private void Guider()
	{
		// Only guide stages up to 9 open the newbie guide and hand it this view.
		if (UserInstance.Guider.BigStep > 9) {
			return;
		}

		if(NewbieGuideView.Open())
		{
			NewbieGuideView.Instance.roleView = this;
		}
	}

	private List<RoleConfig> GetRoleConfigList()
	{
        List<RoleConfig> rcList = new List<RoleConfig>();
        foreach (RoleConfig rc in XmlSysConfig.RoleList)
        {
			if (rc.display)
				rcList.Add(rc);
        }
		return rcList;
	}

	/// <summary>
	/// Rebuilds everything from the given fighters: old items are destroyed and detached, TempRoles
	/// are recreated, ownership is filled in and tab 0 is shown. Global.g_tempRole gets a copy of
	/// the list, not the same list object.
	/// </summary>
	public void GetRoleList(List<PlayerRole> rolelist)
	{
		playerRoleList = rolelist;

		tempRoleList.Clear ();
		foreach (RoleItem child in roleItemList) {
			if(child != null)
				Destroy (child.gameObject);
		}
		grid.transform.DetachChildren ();
		roleItemList.Clear ();
		tempRoleList = GetTempList (tempList);

		// Besides filling the lists, this sets isHave, level and role on each TempRole. InitDate
		// clears and refills the lists right after, so those fields are what carry over.
		GetOwnAndNoOwnTempRole (rolelist, tempRoleList);
		InitDate (0);
		Global.g_tempRole = new List<TempRole> (tempRoleList);
	}

	private void OnClickToggle(GameObject go)
	{
		// The parameter is the toggle's index, stored in InitView.
		int currentIndex = (int)UIEventListener.Get (go).parameter;
		InitDate (currentIndex);
	}

	private List<TempRole> GetTempList(List<RoleConfig> roleConfigList)
	{
        TempRoleDict.Clear();

        List<TempRole> tempList = new List<TempRole>();

        foreach (var rc in roleConfigList)
        {
			TempRole tr = new TempRole();
			tr.role = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == rc.id);
			tr.roleClass = rc.roleClass;
			tr.roleId = rc.id;
			tr.roleConfig = rc;
			// Master configs become roleType 1, which RoleItem shows as human; all others become
			// 0.
			if (!rc.isMaster)
				tr.roleType = 0;
			else
				tr.roleType = 1;
			tr.rebirth = tr.role == null ? 0 : tr.role.rebirth;
            tempList.Add(tr);
            // A repeated config id keeps both list entries, but the dictionary holds only the
            // later one.
            TempRoleDict[rc.id] = tr;
		}
		return tempList;
	}

	private void OnEnable()
	{
		InitView ();
	}

	private void UpdateRoleViewData ()
	{
		// Clears the owned grid and the old separator before rebuilding the layout.
		GameTool.DeleteGridChild (grid);
		UnityEngine.Object.DestroyObject (SplistGo);
		SortMyOwnRoleList ();
        List<System.Object[]> lateLoadInfo = new List<System.Object[]>();

		int ownCount = myOwnRoleList.Count;
		int openLine = 0;

		Vector3 gridPos = grid.transform.localPosition;

		for (int i = 0; i < ownCount; i++) {
			TempRole tempRole = myOwnRoleList [i];

			GameObject childItemObj = NGUITools.AddChild (grid, roleItem);
			childItemObj.name = "Role" + tempRole.roleId;
			RoleItem roleItemObj = childItemObj.GetComponent<RoleItem> ();
			roleItemList.Add (roleItemObj);
			roleItemObj.roleView = this;
            lateLoadInfo.Add(new System.Object[] { tempRole, roleItemObj, true });
            childItemObj.SetActive(true);
		}

		// Rounds ownCount/2 up, which is the row count when two items share a row: 5 owned roles
		// give 3.
		openLine = ownCount / 2;

		if (ownCount % 2 != 0)
			openLine ++;

		grid.GetComponent<UIGrid> ().Reposition ();

		if (NoOwnRoleList.Count > 0) {
			SplistGo = NGUITools.AddChild (grid.transform.parent.gameObject, roleItemSpist);
			// Both positions step down by cellHeight for each owned row. With grid y 0, cellHeight
			// 100 and 3 rows, the separator lands at y -270 and the bottom grid at -370.
			SplistGo.transform.localPosition = new Vector3 (235.0f, gridPos.y - grid.GetComponent<UIGrid> ().cellHeight * openLine + 30.0f, gridPos.z);
			SplistGo.SetActive(true);
		}

		GameTool.DeleteGridChild (bottomGrid);
		bottomGrid.GetComponent<UIGrid> ().transform.localPosition = new Vector3 (gridPos.x, gridPos.y - grid.GetComponent<UIGrid> ().cellHeight * openLine - 70.0f, gridPos.z);
		
		for (int i = 0; i < NoOwnRoleList.Count; i++) {
			TempRole tr = NoOwnRoleList [i];
			GameObject childItemObj = NGUITools.AddChild (bottomGrid, roleItem);
			childItemObj.name += i;
			RoleItem roleItemObj = childItemObj.GetComponent<RoleItem> ();
			roleItemList.Add (roleItemObj);
			roleItemObj.roleView = this;
			childItemObj.SetActive (true);
            lateLoadInfo.Add(new System.Object[] { tr, roleItemObj, false });
		}
		// The items are active but empty here. The coroutine hands each one its data on a later
		// frame, and RoleItem then builds itself in LateUpdate.
		StartCoroutine (LoadRoleInfoLater (lateLoadInfo));
		bottomGrid.GetComponent<UIGrid> ().Reposition ();
		scrollView.ResetPosition ();
     
	}



    private IEnumerator LoadRoleInfoLater(List<System.Object[]> lateLoadInfo)
    {
        foreach (var obj in lateLoadInfo)
        {
            // Waiting one frame per item spreads the card setup over several frames; obj[2] is the
            // boxed ownership flag.
            yield return new WaitForEndOfFrame();
            TempRole t = obj[0] as TempRole;
            RoleItem ri = obj[1] as RoleItem;
            ri.Init(t, true.Equals(obj[2]));
        }
    }

	private void InitDate (int index) {
		// Tab 0 shows every role; tabs 1 to 4 filter by class 1, 2, 4 and 3, in that order.
		switch (index) {
		case 0:
            myOwnRoleList.Clear();
            NoOwnRoleList.Clear();

			if (playerRoleList != null) {
				foreach (TempRole tempRole in tempRoleList) {
					PlayerRole _playerRole = playerRoleList.Where (a => a.roleId == tempRole.roleId).FirstOrDefault ();
					// Roles in the default team are marked in battle, so sorting puts them first.
					if (UserInstance.instance.playerExtra.playerDefaultRole.rIds.Contains (tempRole.roleId)) {
						tempRole.isInBattle = true;
					}
					if (_playerRole == null) {
						NoOwnRoleList.Add (tempRole);
					} else {
						myOwnRoleList.Add (tempRole);
					}

				}
			}

			break;
		case 1:
			FilterData (1);
			break;
		case 2:
			FilterData (2);
			break;
		case 3:
			FilterData (4);
			break;
		case 4:
			FilterData (3);
			break;
		}

		// Every tab change rebuilds both grids.
		UpdateRoleViewData ();
	}

	private void FilterData (int roleClass) {
		myOwnRoleList.Clear();
		NoOwnRoleList.Clear();

		if (playerRoleList != null) {
			foreach (TempRole tempRole in tempRoleList) {
				if (roleClass == tempRole.roleClass) {
					PlayerRole _playerRole = playerRoleList.Where (a => a.roleId == tempRole.roleId).FirstOrDefault ();
					if (UserInstance.instance.playerExtra.playerDefaultRole.rIds.Contains (tempRole.roleId)) {
						tempRole.isInBattle = true;
					}
					if (_playerRole == null) {
						NoOwnRoleList.Add (tempRole);
					} else {
						myOwnRoleList.Add (tempRole);
					}
				}
			}
		}
	}

	private int FindXSSIndex () {
		for (int i = 0; i < myOwnRoleList.Count; i ++) {
			if (myOwnRoleList [i].roleId == 4) {
				return i;
			} 
		}
		return -1;
	}

	private void SortMyOwnRoleList () {
		myOwnRoleList.Sort (SortHaveTempRole);

		// While guide step 21 holds and there are more than two owned roles, role 4 is swapped
		// into the second slot.
		if (UserInstance.Guider.IsBigStep(21) && myOwnRoleList.Count > 2 && myOwnRoleList [1].roleId != 4) {
			int xssIndex = FindXSSIndex ();
			if (xssIndex >= 0) {
				var tempRole1 = myOwnRoleList [1];
				myOwnRoleList [1] = myOwnRoleList [xssIndex];
				myOwnRoleList [xssIndex] = tempRole1;
			}
		}
	}

	/// <summary>
	/// Sort order is in-battle roles first, then higher rebirth, then higher level, then lower
	/// roleId.
	/// </summary>
	private int SortHaveTempRole (TempRole tr1, TempRole tr2) {
		if (tr1.isInBattle != tr2.isInBattle) {
			if(tr1.isInBattle)
				return -1;
			return 1;
		}

		if(tr1.rebirth != tr2.rebirth)
		   return tr2.rebirth.CompareTo (tr1.rebirth);

		if(tr1.level != tr2.level)
			return tr2.level.CompareTo (tr1.level);

		return tr1.roleId.CompareTo(tr2.roleId);

	}

	public void HandBookClick (GameObject go) {
		UIManager.instance.NextMoudleForNewMoudle (new HandBookController ());
	}

	private void GetOwnAndNoOwnTempRole(List<PlayerRole> _playerRole, List<TempRole> _tempRole)
	{
		if (_playerRole != null) {
			foreach (TempRole t in _tempRole) {
				PlayerRole _pr = _playerRole.Where(a => a.roleId == t.roleId).FirstOrDefault();
				if (_pr == null) {
					t.isHave = 0;
					t.level = 1;
					t.role = null;
					NoOwnRoleList.Add(t);
				} else {
					t.isHave = 1;
					t.level = _pr.level;
					t.role = _pr;

					myOwnRoleList.Add(t);	
				}
			}
		}
	}

	private int Compare(TempRole t1, TempRole t2)
	{
        if (t1 == null && t2 == null)
            return 0;
        if (t1.weight > t2.weight)
            return 1;
        if (t1.weight < t2.weight)
            return -1;
        return 0;
	}

	private void BubbleSort()
	{
		TempRole tempRole = new TempRole ();
		for (int i = 0; i < tempRoleList.Count; i++) {
			for (int j = 0; j < tempRoleList.Count - i; j++) {
				if (tempRoleList[i].weight > tempRoleList[j].weight) {
					tempRole = tempRoleList[i];
					tempRoleList[i] = tempRoleList[j];
					tempRoleList[j] = tempRole;
				}
			}
		}
	}

	private void InsertionSort()
	{
		for (int i = 1; i < tempRoleList.Count; i ++) {
			if (tempRoleList [i-1].weight < tempRoleList [i].weight) {
				TempRole key = tempRoleList[i];
				int j = i;
				for (; j > 0 && tempRoleList[j-1].weight < key.weight; j--) {
					tempRoleList [j] = tempRoleList [j - 1];
				}
				tempRoleList [j] = key;
			}
		}
	}

	public void GetRoleItemThenGoToDetail (int roleId, RoleController.GotoType gotoType = RoleController.GotoType.NON) {
		// An unknown id returns without navigating.
		if (!TempRoleDict.ContainsKey(roleId))
			return;
		TempRole tempRole = TempRoleDict[roleId];
		RoleShowController RSController = new RoleShowController ();
		RSController.myOwnRoleList = myOwnRoleList;
		RSController.noMyOwnRoleList = NoOwnRoleList;
		RSController.roleConfig = tempRole.roleConfig;
		RSController.pr = tempRole.role;
		RSController.roldType = tempRole.roleType;
		RSController.goToRoleSophis = GetController().goToSophi;
		RSController.gotoType = gotoType;
		UIManager.instance.NextMoudle(RSController);
	}

	public override void ClickBack()
	{
		// Refreshes the main team panel, when it exists, before the normal back handling.
		if (UIMainGameTeam.Instance != null) {
			UIMainGameTeam.Instance.InitTeamData ();
		}
		base.ClickBack ();
	}
}
