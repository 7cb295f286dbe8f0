/*
 * Forwards a type-and-level lookup to the inherited Send and expects one RoleEquipConf back.
 */
using System;

public class ReqRoleEquipConf : AbsRequest {
	public ReqRoleEquipConf () : base () {
	}
	public void Query (Action<RoleEquipConf> action, int type, int level) {
		base.Send(action, "G:RoleEquipConfHandle.query", type, level);
	}
}
