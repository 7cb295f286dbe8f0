/*
 * Wraps the rob-mode routes of BattleRobHandler. Each method passes its callback and argument
 * array to the inherited Send.
 */
using System;

public class ReqBattleRob : AbsRequest {
	public ReqBattleRob() {
	}
	/// <summary>
	/// G:BattleRobHandler.buyRobCount
	/// </summary>
	public void BuyRobCount(Action<bool> action, System.Int32 count) {
		Send(action, 
			"G:BattleRobHandler.buyRobCount", 
			new object[]{count});
	}
	/// <summary>
	/// G:BattleRobHandler.clearPvpWaitTime
	/// </summary>
	public void ClearPvpWaitTime(Action<PvpSearch> action) {
		// ClearPvpWaitTime sends nothing but declares a PvpSearch callback. By contrast,
		// ReqBattleArena.ClearWaitTime's callback takes only a bool.
		Send(action, 
			"G:BattleRobHandler.clearPvpWaitTime", 
			new object[0]);
	}
	/// <summary>
	/// G:BattleRobHandler.nextFight
	/// </summary>
	public void NextFight(Action<BattleField> action, System.Int64 progressId, System.Int32 petId) {
		Send(action, 
			"G:BattleRobHandler.nextFight", 
			new object[]{progressId,petId});
	}
	/// <summary>
	/// G:BattleRobHandler.pvpRevenge
	/// </summary>
	public void PvpRevenge(Action<bool, BattlePosInfo> action, System.Int32 pvpRecordId, System.Int32 buff) {
		// pvpRecordId is an Int32 here, while StartFight and NextFight use Int64 ids. PvpRevenge
		// and StartFight share the same two-value (bool, BattlePosInfo) callback.
		Send(action, 
			"G:BattleRobHandler.pvpRevenge", 
			new object[]{pvpRecordId,buff});
	}
	/// <summary>
	/// G:BattleRobHandler.startFight
	/// </summary>
	public void StartFight(Action<bool, BattlePosInfo> action, System.Int64 defendId) {
		Send(action, 
			"G:BattleRobHandler.startFight", 
			new object[]{defendId});
	}
} // end public class ReqBattleRob : AbsRequest
