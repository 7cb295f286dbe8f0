/*
 * Lists the team's relation bonuses. For each joined role id it gathers that role's relation
 * configs, removes duplicates by relation id, and splits them into relations whose roles are all
 * in the player's default role list and the rest. InitView then spawns one RelationShipItem per
 * config into the grid, iterating the fulfilled dictionary before the unfulfilled one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LuckyChanceView : EasyBaseView<LuakyChanceController>
{
	public static LuckyChanceView Instance;

	public GameObject grid;
	public GameObject item;

	private List<RelationConf> roleRelation;
	private Dictionary<int,List<RelationConf>> hasRelactionDic;
	private Dictionary<int,List<RelationConf>> noneRelactionDic;
	/// <summary>
	/// Relation ids already handled. The set is shared across roles, so a relation reached from two
	/// members is listed once, under the first.
	/// </summary>
	private Dictionary<int,int>unitKey;
	private List<int> rids;
	
	void Start ()
	{
		Instance = this;
	}

	public override void InitView ()
	{
		GetLuckyData();
		InitTeamLuckyData(hasRelactionDic);
		InitTeamLuckyData(noneRelactionDic);
	}

	void GetLuckyData ()
	{
		hasRelactionDic = new Dictionary<int, List<RelationConf>>();
		noneRelactionDic = new Dictionary<int, List<RelationConf>>();
		unitKey = new Dictionary<int, int>();
		// With no joined roles it shows a toast and returns; the dictionaries are already new and
		// empty, so InitView spawns nothing.
		if(GetController().joinRoles == null)
		{
			GlobalManager._instance.msgToastController.Show("没有上阵队员");
			return;
		}
		List<int> roleIds = GetController().joinRoles.rIds;
		rids = new List<int>();
		// Old rows are removed here, before InitView adds new ones.
		GameTool.DeleteGridChild(grid);
		for(int i = 0; i < roleIds.Count; i++)
		{
			// 0 marks an empty slot and is skipped.
			if (roleIds[i] == 0)
				continue;
			// rids keeps only filled ids and is passed to every spawned row.
			rids.Add(roleIds[i]);
			GetRelationShipData(roleIds[i]);
		}
	}

	private void InitTeamLuckyData(Dictionary<int,List<RelationConf>> relationDic)
	{
		foreach(var relation in relationDic)
		{
			// The role config is looked up by the dictionary key and passed to each of that role's
			// rows.
			var role = XmlSysConfig.RoleList.Where(a=>a.id == relation.Key).FirstOrDefault();
			foreach(var itemRelation in relation.Value){
				var go = NGUITools.AddChild(grid,item);
				var script = go.GetComponent<RelationShipItem>();
				script.Init(role,itemRelation,rids);
				go.SetActive(true);
			}
		}
	}

	private void AddDataToDic (int roleId, RelationConf conf, Dictionary<int, List<RelationConf>> dic)
	{
		if(!dic.ContainsKey(roleId))
			dic.Add(roleId,new List<RelationConf>());
		dic[roleId].Add(conf);
	}

	private void GetRelationShipData(int roleId)
	{
		roleRelation = PlayerRoleInfo.ShowRoleConf(roleId);
		for(int i=0; i< roleRelation.Count; i++){
			if(!unitKey.ContainsKey(roleRelation[i].id))
				unitKey.Add(roleRelation[i].id,0);
			else
				continue;

			if(isHaveRelation(roleRelation[i])){
				AddDataToDic(roleId,roleRelation[i],hasRelactionDic);
			}else {
				AddDataToDic(roleId,roleRelation[i],noneRelactionDic);
			}
		}
	}

	private bool isHaveRelation(RelationConf rela)
	{
		// A relation counts only if every one of its role ids is in the list; an empty id list
		// counts as fulfilled.
		var roleIds = RelationShip.getRoleIdList(rela);
		foreach(int id in roleIds){
			if(!isInTeam(id)){return false;}
		}
		return true;
	}

	private bool isInTeam(int id)
	{
		// Team membership is read from the user's stored default role, not from the controller's
		// joinRoles.
		List<int>rIds = Global.UserInstance.playerExtra.playerDefaultRole.rIds;
		for(int i=0; i< rIds.Count; i++){
			if(id == rIds[i]){return true; }
		}
		return false;
	}

	public override void ClickBack () {
		base.ClickBack();
	}
}
