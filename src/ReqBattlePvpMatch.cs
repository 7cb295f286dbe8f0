/*
 * Forwards the PVP match routes of BattlePvpMatchHandler to the inherited Send. Five of the six
 * methods send an empty array; only StartFight carries data.
 */
using System;
using System.Collections.Generic;

public class ReqBattlePvpMatch : AbsRequest {
	public ReqBattlePvpMatch() {
	}
	/// <summary>
	/// G:BattlePvpMatchHandler.getPvpMatchApplyTime
	/// </summary>
	public void GetPvpMatchApplyTime(Action<List<String>> action) {
		// Both getter routes here declare a List<String> callback and send an empty argument
		// array.
		Send(action, 
			"G:BattlePvpMatchHandler.getPvpMatchApplyTime", 
			new object[0]);
	}
	/// <summary>
	/// G:BattlePvpMatchHandler.getPvpMatchReward
	/// </summary>
	public void GetPvpMatchReward(Action<List<String>> action) {
		Send(action, 
			"G:BattlePvpMatchHandler.getPvpMatchReward", 
			new object[0]);
	}
	/// <summary>
	/// G:BattlePvpMatchHandler.sPvpMatchReward
	/// </summary>
	public void SPvpMatchReward(Action<bool> action) {
		// SPvpMatchReward, SendApplyBroadCast and SendStartBroadCast share one shape: no arguments
		// and a bool callback.
		Send(action, 
			"G:BattlePvpMatchHandler.sPvpMatchReward", 
			new object[0]);
	}
	/// <summary>
	/// G:BattlePvpMatchHandler.sendApplyBroadCast
	/// </summary>
	public void SendApplyBroadCast(Action<bool> action) {
		Send(action, 
			"G:BattlePvpMatchHandler.sendApplyBroadCast", 
			new object[0]);
	}
	/// <summary>
	/// G:BattlePvpMatchHandler.sendStartBroadCast
	/// </summary>
	public void SendStartBroadCast(Action<bool> action) {
		Send(action, 
			"G:BattlePvpMatchHandler.sendStartBroadCast", 
			new object[0]);
	}
	/// <summary>
	/// G:BattlePvpMatchHandler.startFight
	/// </summary>
	public void StartFight(Action<PvpMatchInfo> action, System.Int64 playerId, List<System.Int32> playerRolesId, List<System.Int32> playerRolesHp, System.Int64 enemyId, List<System.Int32> enemyRolesId, List<System.Int32> enemyRolesHp) {
		// The six elements go in this order: playerId, playerRolesId, playerRolesHp, enemyId,
		// enemyRolesId, enemyRolesHp. Each list is stored as one element, so the array length
		// stays six whatever the list sizes are. Nothing here compares the id and hp list lengths,
		// so that pairing is up to whoever builds them.
		Send(action, 
			"G:BattlePvpMatchHandler.startFight", 
			new object[]{playerId,playerRolesId,playerRolesHp,enemyId,enemyRolesId,enemyRolesHp});
	}
} // end public class ReqBattlePvpMatch : AbsRequest
