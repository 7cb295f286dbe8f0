/*
 * Wraps garment calls through the inherited Send; both expect a RoleGarment list back, and
 * Dressing sends the role id before the garment id.
 */
using System;
using System.Collections.Generic;

public class ReqRoleGarment : AbsRequest {
	public ReqRoleGarment () : base () {
	}
	public void Dressing (Action<List<RoleGarment>> action, int roleId, int garmentId) {
		base.Send(action, "G:RoleGarmentHandler.dressing", roleId, garmentId);
	}
	public void QueryAll (Action<List<RoleGarment>> action) {
		base.Send(action, "G:RoleGarmentHandler.queryAll");
	}
}
