/*
 * Wraps the tutorial routes, all under NewbieGuideHandler, and several match routes in other
 * request classes. ArenaView has the callback shape of ReqBattleArena.IndexView, FirstPetBattle
 * has the parameters of ReqBattle.StartFight, and UpHouseItemLevel has the layout of
 * ReqDollHouse.UpLevel. Eleven of the sixteen methods take no arguments and send an empty array.
 * Results come back only through callbacks.
 */
using System;
using System.Collections.Generic;

public class ReqGuide : AbsRequest {
	public ReqGuide() {
	}
	/// <summary>
	/// G:NewbieGuideHandler.arenaFight
	/// </summary>
	public void ArenaFight(Action<BattlePosInfo> action) {
		// ArenaFight's callback is a single BattlePosInfo, like ReqBattleArena.StartFight's, but
		// no enemyId is sent.
		Send(action, 
			"G:NewbieGuideHandler.arenaFight", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.arenaView
	/// </summary>
	public void ArenaView(Action<List<ArenaTopInfo>, ArenaTopInfo, System.Int32> action) {
		Send(action, 
			"G:NewbieGuideHandler.arenaView", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.combineTiePi
	/// </summary>
	public void CombineTiePi(Action<bool> action, System.Int32 id, System.Int32 num) {
		// id first, then num, both Int32.
		Send(action, 
			"G:NewbieGuideHandler.combineTiePi", 
			new object[]{id,num});
	}
	/// <summary>
	/// G:NewbieGuideHandler.firstPetBattle
	/// </summary>
	public void FirstPetBattle(Action<BattlePosInfo> action, System.Int32 gateId, System.Int32 mode, System.Int64 friendId, System.Int32 npcPetId) {
		// The same four elements in the same order as ReqBattle.StartFight: gateId, mode, friendId
		// (Int64), npcPetId.
		Send(action, 
			"G:NewbieGuideHandler.firstPetBattle", 
			new object[]{gateId,mode,friendId,npcPetId});
	}
	/// <summary>
	/// G:NewbieGuideHandler.firstSavePetBattleArray
	/// </summary>
	public void FirstSavePetBattleArray(Action<bool> action, List<System.Int32> pids) {
		// The pid list goes in as one element. ReqBattle.SaveBattleArray sends two lists where
		// this sends one.
		Send(action, 
			"G:NewbieGuideHandler.firstSavePetBattleArray", 
			new object[]{pids});
	}
	/// <summary>
	/// G:NewbieGuideHandler.magicShopBuy1
	/// </summary>
	public void MagicShopBuy1(Action<List<Award>> action) {
		// MagicShopBuy1 and MagicShopBuy2 are separate routes with identical no-argument
		// signatures and List<Award> callbacks.
		Send(action, 
			"G:NewbieGuideHandler.magicShopBuy1", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.magicShopBuy2
	/// </summary>
	public void MagicShopBuy2(Action<List<Award>> action) {
		Send(action, 
			"G:NewbieGuideHandler.magicShopBuy2", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.newbieBattleOneEnd
	/// </summary>
	public void NewbieBattleOneEnd(Action<bool> action) {
		// NewbieBattleOneEnd and PhaseOneEnd send empty arrays and take bool callbacks.
		Send(action, 
			"G:NewbieGuideHandler.newbieBattleOneEnd", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.phaseOneEnd
	/// </summary>
	public void PhaseOneEnd(Action<bool> action) {
		Send(action, 
			"G:NewbieGuideHandler.phaseOneEnd", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.queryGmHouse
	/// </summary>
	public void QueryGmHouse(Action<List<DollHouse>, List<PlayerRoleGarment>> action) {
		// The callback shape matches ReqDollHouse.QueryOthersHouses, but no playerId is sent.
		Send(action, 
			"G:NewbieGuideHandler.queryGmHouse", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.robFight
	/// </summary>
	public void RobFight(Action<bool, BattlePosInfo> action) {
		// RobFight's callback has the same (bool, BattlePosInfo) shape as ReqBattleRob.StartFight,
		// but no defendId is sent.
		Send(action, 
			"G:NewbieGuideHandler.robFight", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.robView
	/// </summary>
	public void RobView(Action<bool, PvpSearch> action) {
		// RobView pairs a bool with a PvpSearch and sends no arguments.
		Send(action, 
			"G:NewbieGuideHandler.robView", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.saveBattleArray
	/// </summary>
	public void SaveBattleArray(Action<bool> action) {
		// Unlike ReqBattle.SaveBattleArray, this method sends no role or gem lists.
		Send(action, 
			"G:NewbieGuideHandler.saveBattleArray", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.saveBattleChenSS
	/// </summary>
	public void SaveBattleChenSS(Action<bool> action) {
		Send(action, 
			"G:NewbieGuideHandler.saveBattleChenSS", 
			new object[0]);
	}
	/// <summary>
	/// G:NewbieGuideHandler.upHouseItemLevel
	/// </summary>
	public void UpHouseItemLevel(Action<DollHouseItem> action, System.Int32 itemId, List<System.Int32> consumeList) {
		// itemId comes first, then consumeList, the same layout as ReqDollHouse.UpLevel.
		Send(action, 
			"G:NewbieGuideHandler.upHouseItemLevel", 
			new object[]{itemId,consumeList});
	}
	/// <summary>
	/// G:NewbieGuideHandler.updateStep
	/// </summary>
	public void UpdateStep(Action<bool> action, System.Int32 bigStep, System.Int32 smallStep) {
		// bigStep comes first, then smallStep, both Int32; swapping them would still compile.
		Send(action, 
			"G:NewbieGuideHandler.updateStep", 
			new object[]{bigStep,smallStep});
	}
} // end public class ReqGuide : AbsRequest
