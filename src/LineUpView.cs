/*
 * Lineup editing screen. On init it queries the battle array, converts owned roles and gem packs
 * into display data, and fills the role items and gem slots from GetCurrPlayerDefaultRole. Role
 * items are spawned at rolePosList positions, and gem slots are updated in place. Every add or
 * removal writes the id into that entry's rIds or gIds at the slot index, then recomputes the
 * total force label. The attack and defence buttons set lineUpType, rebuild from the same entry
 * and swap the button highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class LineUpView : EasyBaseView<LineUpController>
{
	public UILabel label_totalForce;

	public List<Transform> rolePosList;

	public GameObject roleItemGo;

	public List<LineUpGemPos> gemPosList;

	//容器，放到这个下面
	public GameObject roleItemContainer;

	public LineUpType lineUpType;

	public DoubleImgButton btn_attackLineUp;

	public DoubleImgButton btn_defentLineUp;

	/// <summary>
	/// Role items currently on screen; InitRole destroys them all and starts a new list.
	/// </summary>
	List<LineUpRoleItem> lineUpRoleList = new List<LineUpRoleItem> ();

	public List<ItemBase> gemList;

	public List<LineUpTempRole> roleList = new List<LineUpTempRole>();

	public List<PlayerDefaultRole> playerDefaultRoleList;

	ReqBattle reqBattle = new ReqBattle ();

	public LineUpChooseRoleOrGem lineUpChooseRoleOrGem;

	void Start ()
	{
		UIEventListener.Get (btn_attackLineUp.gameObject).onClick = OnClick_AttackLineUp;
		UIEventListener.Get (btn_defentLineUp.gameObject).onClick = OnClick_DefentLineUp;
	}
		

	public override void InitView ()
	{
		lineUpType = GetController ().lineUpType;

		Init ();
	}

	void Init ()
	{
		// GetRoleList receives the query result as a callback, and it fills every list the rest of
		// the view reads.
		reqBattle.QueryBattleArray (GetRoleList);


	}

	void GetRoleList (List<PlayerRole> list, List<Pack> ownGemList, List<PlayerDefaultRole> playerDefaultRoleList)
	{
		// Order matters here: roleList must be built before InitRoleAndGem, because AddRole looks
		// up roles in it.
		PlayerToTempRole (list);

		PackToItembase (ownGemList);

		this.playerDefaultRoleList = playerDefaultRoleList;

		InitRoleAndGem ();
	}

	private void InitRoleAndGem ()
	{
		PlayerDefaultRole currPDRole = GetCurrPlayerDefaultRole ();
		if (currPDRole != null) {
			InitRole (currPDRole.rIds);
			InitGem (currPDRole.gIds);
		}
	}

	void InitRole (List<int> list)
	{
		foreach (LineUpRoleItem l in lineUpRoleList) {
			Destroy (l.gameObject);
		}

		lineUpRoleList = new List<LineUpRoleItem> ();

		for (int i = 0; i < list.Count; i++) {
			// Ids of 0 or less mark empty slots, and index i is the slot; for example, rIds[2] =
			// 15 places role 15 at rolePosList[2].
			if (list [i] > 0) {
				AddRole (list [i], i);

			}
		}
	}

	void InitGem (List<int> list)
	{
		for (int i = 0; i < list.Count; i++) {
			// An id with no matching item config gives null, which the slot shows as empty.
			// gemPosList needs at least as many slots as gIds has entries.
			ItemBase ib = XmlSysConfig.ItemList.Where (a => a.id == list [i]).FirstOrDefault ();
			gemPosList [i].Item = ib;
		}
	}

	public void AddRole (int roleid, int pos)
	{

		// Clones the roleItemGo template under the container and places it at the slot's world
		// position.
		GameObject g = NGUITools.AddChild (roleItemContainer, roleItemGo);

		g.SetActive (true);

		LineUpRoleItem l = g.GetComponent<LineUpRoleItem> ();

		g.transform.position = rolePosList [pos].position;

		LineUpTempRole llu = roleList.Where (a => a.playerRole.roleId == roleid).FirstOrDefault ();
		if (null != llu) {
			l.Role = llu;
			l.index = pos;
			lineUpRoleList.Add (l);
			// Writes the role id back into the slot, which also refreshes the force label.
			UpdateRoleInTempList (pos, roleid);
		}
	}

	public void DeleRole (int roleid)
	{
		// Looks the item up by role id, so only the first item holding that role is removed.
		LineUpRoleItem l = lineUpRoleList.Where (a => a.Role.playerRole.roleId == roleid).FirstOrDefault ();
		if (null != l) {
			Destroy (l.gameObject);
			lineUpRoleList.Remove (l);
			// l.index still holds the slot after Remove, so that slot is written as 0.
			UpdateRoleInTempList (l.index, 0);
		}
	}

	public void AddGem (LineUpGemPos lugp, ItemBase item)
	{
		lugp.Item = item;
		// The slot is set first. Its index comes from a reference search, and a result of -1 skips
		// the data update.
		int pos = FindGemPos (lugp);
		if (pos >= 0) {
			if (item == null) {
				UpdateGemInTempList (pos, 0);

			} else {
				UpdateGemInTempList (pos, item.id);
			}
		}
	}

	void UpdateGemInTempList (int index, int gemid)
	{
		PlayerDefaultRole pdr = GetCurrPlayerDefaultRole ();
		if (pdr != null && pdr.gIds != null) {
			// Out-of-range indexes leave gIds unchanged, but the force label is still refreshed.
			if (index < pdr.gIds.Count && index >= 0) {
				pdr.gIds [index] = gemid;
			}
		}
		GetTotalForce ();
	}

	void UpdateRoleInTempList (int index, int roleid)
	{
		PlayerDefaultRole pdr = playerDefaultRoleList [0];
		if (pdr != null && pdr.rIds != null) {
			if (index < pdr.rIds.Count && index >= 0) {
				pdr.rIds [index] = roleid;
			}
		}
		GetTotalForce ();
	}
		
	int FindGemPos (LineUpGemPos lugp)
	{
		for (int i = 0; i < gemPosList.Count; i++) {
			if (gemPosList [i] == lugp) {
				return i;
			}
		}
		return -1;
	}

	public PlayerDefaultRole GetCurrPlayerDefaultRole ()
	{
		return playerDefaultRoleList [0];
	}

	/// <summary>
	/// Force counts filled slots, not role stats: 50 per non-zero gem and 100 per non-zero role,
	/// both over gIds' length. For example, 2 gems and 3 roles give 400. rIds must be at least as
	/// long as gIds.
	/// </summary>
	public void GetTotalForce ()
	{
		float force = 0;
		PlayerDefaultRole pdr = GetCurrPlayerDefaultRole ();
		if (pdr != null) {
			for (int i = 0; i < pdr.gIds.Count; i++) {
				if (pdr.gIds [i] != 0) {
					force += 50;
				}
				if (pdr.rIds [i] != 0) {
					force += 100;
				}
			}
		}
			
		label_totalForce.text = force.ToString ();
	}

	void PlayerToTempRole (List<PlayerRole> list)
	{
		roleList = new List<LineUpTempRole>();
		// A role whose config id is not found keeps a null roleModel.
		List<RoleConfig> allRoleTemp = new List<RoleConfig>(XmlSysConfig.RoleList);
		
		foreach (PlayerRole item in list) {
			LineUpTempRole newLineUpRole = new LineUpTempRole();
			newLineUpRole.playerRole = item;
			
			RoleConfig r  = allRoleTemp.Where(a => a.id == item.roleId).FirstOrDefault();
			if(r != null){
				newLineUpRole.roleModel = r;
			}

			roleList.Add(newLineUpRole);
		}

	}

	void PackToItembase (List<Pack> list)
	{
		gemList = new List<ItemBase>();
		foreach (Pack item in list) {
			// Packs whose goodsId has no item config are dropped, so gemList can be shorter than
			// the pack list.
			ItemBase ib = XmlSysConfig.ItemList.Where (a => a.id == item.goodsId).FirstOrDefault();
			if(null != ib){
				gemList.Add(ib);
			}
		}
	}


	public void OnClick_AttackLineUp (GameObject go)
	{
		lineUpType = LineUpType.ATTACK;
		// Rebuilds items and slots before toggling the buttons, so the attack button ends up as
		// the only one shown as selected.
		InitRoleAndGem ();
		btn_attackLineUp.Showable = true;
		btn_defentLineUp.Showable = false;

	}

	public void OnClick_DefentLineUp (GameObject go)
	{
		lineUpType = LineUpType.DEFENT;
		// Same rebuild as the attack handler, with the defence button shown as selected.
		InitRoleAndGem ();
		btn_attackLineUp.Showable = false;
		btn_defentLineUp.Showable = true;
	}

	public void OnClick_Close ()
	{
		ReqBattle rb = new ReqBattle ();
	}
}

/// <summary>
/// Pairs an owned player role with its config entry, matched on roleId, for the item labels.
/// </summary>
public class LineUpTempRole
{

	public PlayerRole playerRole;
	public RoleConfig roleModel;
	public bool isUp;

}
