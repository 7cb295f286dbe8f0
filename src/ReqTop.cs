/*
 * Wraps top-list queries through the inherited Send; the list queries send no arguments, while
 * QueryRole and QueryTeamBattleInfo send a long player id.
 */
using System;
using System.Collections.Generic;

public class ReqTop : AbsRequest {
	public ReqTop () : base () {
	}
	public void QueryRole (Action<PlayerRole> action, long playerId, int roleId) {
		base.Send(action, "G:TopListHandler.queryRole", playerId, roleId);
	}
	public void QueryRoleList (Action<List<TopPlayerRole>> action) {
		base.Send(action, "G:TopListHandler.queryRoleList");
	}
	public void QueryTeamBattleInfo (Action<List<int>, TopTeam> action, long playerId) {
		base.Send(action, "G:TopListHandler.queryTeamBattleInfo", playerId);
	}
	/// <summary>
	/// The callback gets a single TopTeam followed by a TopTeam list.
	/// </summary>
	public void QueryTeamList (Action<TopTeam, List<TopTeam>> action) {
		base.Send(action, "G:TopListHandler.queryTeamList");
	}
}
