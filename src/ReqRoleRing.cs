/*
 * Wraps ring passive-skill calls through the inherited Send, passing each callback, a
 * RoleRingHandler string and the ids in order.
 */
using System;
using System.Collections.Generic;

public class ReqRoleRing : AbsRequest {
	public ReqRoleRing () : base () {
	}
	public void Confirm (Action<List<RingPassiveSkill>> action, int roleId) {
		base.Send(action, "G:RoleRingHandler.confirm", roleId);
	}
	public void RandomFresh (Action<List<RingPassiveSkill>> action, int roleId) {
		base.Send(action, "G:RoleRingHandler.randomFresh", roleId);
	}
	/// <summary>
	/// The callback receives an int, a RingPassiveSkill and a RingPassiveSkill list, in that order.
	/// </summary>
	public void RandomSelect (Action<int, RingPassiveSkill, List<RingPassiveSkill>> action, int roleId, int index) {
		base.Send(action, "G:RoleRingHandler.randomSelect", roleId, index);
	}
	public void Unlock (Action<bool> action, int roleId, int index) {
		base.Send(action, "G:RoleRingHandler.unlock", roleId, index);
	}
	public void View (Action<List<RingPassiveSkill>, List<RingPassiveSkill>> action, int roleId) {
		base.Send(action, "G:RoleRingHandler.view", roleId);
	}
	/// <summary>
	/// Has the same callback shape as View, with a long player id sent before the role id.
	/// </summary>
	public void ViewOneRole (Action<List<RingPassiveSkill>, List<RingPassiveSkill>> action, long playerId, int roleId) {
		base.Send(action, "G:RoleRingHandler.viewOneRole", playerId, roleId);
	}
}
