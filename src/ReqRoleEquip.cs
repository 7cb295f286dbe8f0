/*
 * Wraps role-equipment calls; each method hands its callback, a RoleEquipHandle string and its
 * ints to the inherited Send, adding no logic of its own.
 */
using System;
using System.Collections.Generic;

public class ReqRoleEquip : AbsRequest {
	public ReqRoleEquip () : base () {
	}
	public void AllUpLevel (Action<List<RoleEquip>, List<Award>> action, int roleId) {
		base.Send(action, "G:RoleEquipHandle.allUpLevel", roleId);
	}
	public void Query (Action<RoleEquip> action, int roleId, int equipType) {
		base.Send(action, "G:RoleEquipHandle.query", roleId, equipType);
	}
	public void QueryAll (Action<List<RoleEquip>> action, int roleId) {
		base.Send(action, "G:RoleEquipHandle.queryAll", roleId);
	}
	public void QueryAllForDetail (Action<List<RoleEquip>, PlayerRoleAttr, int> action, int roleId) {
		base.Send(action, "G:RoleEquipHandle.queryAllForDetail", roleId);
	}
	/// <summary>
	/// Sends role id, equipment type and newLevel in that order, and the callback gets a RoleEquip
	/// plus an Award list.
	/// </summary>
	public void UpLevel (Action<RoleEquip, List<Award>> action, int roleId, int equipType, int newLevel) {
		base.Send(action, "G:RoleEquipHandle.upLevel", roleId, equipType, newLevel);
	}
}
