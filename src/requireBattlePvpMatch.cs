/*
 * Wraps PvP match calls through the inherited Send; StartFight passes each side as an id followed
 * by separate role-id and hp lists, with the player side first.
 */
using System;
using System.Collections.Generic;

public class requireBattlePvpMatch : AbsRequest {
	public requireBattlePvpMatch () : base () {
	}
	public void GetPvpMatchTime (Action<string> action) {
		base.Send(action, "G:BattlePvpMatchHandler.getPvpMatchTime");
	}
	public void StartFight (Action<PvpMatchInfo> action, long playerId, List<int> playerRolesId, List<int> playerRolesHp, long enemyId, List<int> enemyRolesId, List<int> enemyRolesHp) {
		base.Send(action, "G:BattlePvpMatchHandler.startFight", playerId, playerRolesId, playerRolesHp, enemyId, enemyRolesId, enemyRolesHp);
	}
}
