/*
 * Wraps the arena routes of BattleArenaHandler. Each method forwards its callback, a fixed route
 * name and an argument array to the inherited Send, and returns nothing.
 */
using System;
using System.Collections.Generic;

public class ReqBattleArena : AbsRequest {
	public ReqBattleArena() {
	}
	/// <summary>
	/// G:BattleArenaHandler.buyBattleCount
	/// </summary>
	public void BuyBattleCount(Action<bool, DailyInfo> action, System.Int32 count) {
		// The single count is the only array element, but the callback takes two values: a bool
		// and a DailyInfo.
		Send(action, 
			"G:BattleArenaHandler.buyBattleCount", 
			new object[]{count});
	}
	/// <summary>
	/// G:BattleArenaHandler.clearWaitTime
	/// </summary>
	public void ClearWaitTime(Action<bool> action) {
		// ClearWaitTime sends no arguments and takes a plain bool callback.
		Send(action, 
			"G:BattleArenaHandler.clearWaitTime", 
			new object[0]);
	}
	/// <summary>
	/// G:BattleArenaHandler.indexView
	/// </summary>
	public void IndexView(Action<List<ArenaTopInfo>, ArenaTopInfo, System.Int32> action) {
		// IndexView sends no arguments. Its three-part callback (a list, a single entry, an Int32)
		// has the same shape as ReqGuide.ArenaView.
		Send(action, 
			"G:BattleArenaHandler.indexView", 
			new object[0]);
	}
	/// <summary>
	/// G:BattleArenaHandler.nextFight
	/// </summary>
	public void NextFight(Action<BattleField, ArenaTopChange> action, System.Int64 progressId, System.Int32 petId) {
		// progressId (Int64) comes first, then petId (Int32). The callback pairs a BattleField
		// with an ArenaTopChange.
		Send(action, 
			"G:BattleArenaHandler.nextFight", 
			new object[]{progressId,petId});
	}
	/// <summary>
	/// G:BattleArenaHandler.search
	/// </summary>
	public void Search(Action<List<ArenaTopInfo>> action) {
		Send(action, 
			"G:BattleArenaHandler.search", 
			new object[0]);
	}
	/// <summary>
	/// G:BattleArenaHandler.startFight
	/// </summary>
	public void StartFight(Action<BattlePosInfo> action, System.Int64 enemyId) {
		// enemyId is the only element; the callback takes a single BattlePosInfo.
		Send(action, 
			"G:BattleArenaHandler.startFight", 
			new object[]{enemyId});
	}
} // end public class ReqBattleArena : AbsRequest
