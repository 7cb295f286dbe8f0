/*
 * Wraps player-role calls: each method hands its callback, a fixed PlayerRoleHandle string and its
 * arguments, in the order given, to the inherited AbsRequest.Send, and adds no checks or state of
 * its own. The callback's type parameters spell out the values expected back for each call.
 */
using System;
using System.Collections.Generic;

public class ReqRole : AbsRequest {
	public ReqRole () : base () {
	}
	public void AddExp (Action<int> action, int playerRoleId, int exp) {
		base.Send(action, "G:PlayerRoleHandle.addExp", playerRoleId, exp);
	}
	public void BuyRoleGarment (Action<bool> action, int roleId, int suit) {
		base.Send(action, "G:PlayerRoleHandle.buyRoleGarment", roleId, suit);
	}
	public void Complex (Action<bool> action) {
		base.Send(action, "G:PlayerRoleHandle.complex");
	}
	/// <summary>
	/// The callback gets a bool plus an ExRoleCardConfig, and the lookup is keyed by an item id
	/// rather than a role id.
	/// </summary>
	public void HasRoleExperience (Action<bool, ExRoleCardConfig> action, int itemId) {
		base.Send(action, "G:PlayerRoleHandle.hasRoleExperience", itemId);
	}
	public void InitEquipAttr (Action<bool> action) {
		base.Send(action, "G:PlayerRoleHandle.initEquipAttr");
	}
	/// <summary>
	/// Besides the role id and level count sent, the callback receives an Award list, an int and a
	/// PlayerRoleAttr, in that order.
	/// </summary>
	public void LevelUpBy (Action<List<Award>, int, PlayerRoleAttr> action, int roleId, int upLevel) {
		base.Send(action, "G:PlayerRoleHandle.levelUpBy", roleId, upLevel);
	}
	/// <summary>
	/// PreviewSamsara and Samsara take the same role id and expect the same ResetReturn callback,
	/// so only the handler string tells them apart.
	/// </summary>
	public void PreviewSamsara (Action<ResetReturn> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.previewSamsara", roleId);
	}
	public void Query (Action<PlayerRole> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.query", roleId);
	}
	public void QueryAll (Action<List<PlayerRole>> action) {
		base.Send(action, "G:PlayerRoleHandle.queryAll");
	}
	/// <summary>
	/// The IncludePoint variants expect the same callback types as QueryAll and Query, and only
	/// their handler strings differ.
	/// </summary>
	public void QueryAllIncludePoint (Action<List<PlayerRole>> action) {
		base.Send(action, "G:PlayerRoleHandle.queryAllIncludePoint");
	}
	public void QueryAllRoleId (Action<List<int>> action) {
		base.Send(action, "G:PlayerRoleHandle.queryAllRoleId");
	}
	public void QueryAllWithBook (Action<List<PlayerRole>> action) {
		base.Send(action, "G:PlayerRoleHandle.queryAllWithBook");
	}
	public void QueryIncludePoint (Action<PlayerRole> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.queryIncludePoint", roleId);
	}
	/// <summary>
	/// Unlike the other queries, this one sends a long player id before the role id and expects a
	/// PlayerRole, a RoleEquip list and a RingPassiveSkill list.
	/// </summary>
	public void QueryOneRole (Action<PlayerRole, List<RoleEquip>, List<RingPassiveSkill>> action, long playerId, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.queryOneRole", playerId, roleId);
	}
	public void Rebirth (Action<PlayerRole> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.rebirth", roleId);
	}
	public void RebirthView (Action<int, List<RoleBase>> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.rebirthView", roleId);
	}
	public void RefPoint (Action<List<int>> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.refPoint", roleId);
	}
	public void RoleExperience (Action<FriendHelpInfo> action, int itemId, int index) {
		base.Send(action, "G:PlayerRoleHandle.roleExperience", itemId, index);
	}
	public void Samsara (Action<ResetReturn> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.samsara", roleId);
	}
	public void ShapeShifting (Action<bool> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.shapeShifting", roleId);
	}
	/// <summary>
	/// The callback receives two lists, one of PlayerRole and one of PlayerBook.
	/// </summary>
	public void UnlockRole (Action<List<PlayerRole>, List<PlayerBook>> action, int roleId) {
		base.Send(action, "G:PlayerRoleHandle.unlockRole", roleId);
	}
	public void UpSkillLevel (Action<SkillInfo, int> action, int roleId, int skillId, int addLevel) {
		base.Send(action, "G:PlayerRoleHandle.upSkillLevel", roleId, skillId, addLevel);
	}
	/// <summary>
	/// Sends role id, goods id and count in that order, and the callback receives a Pack.
	/// </summary>
	public void UseExpBottle (Action<Pack> action, int roleId, int goodsId, int count) {
		base.Send(action, "G:PlayerRoleHandle.useExpBottle", roleId, goodsId, count);
	}
}
