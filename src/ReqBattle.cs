/*
 * Wraps the battle routes of BattleCareerHandler and BattleHandler. Each public method puts its
 * arguments into an object array in signature order, then passes that array, a fixed route string
 * and the caller's callback to the inherited Send. Every method returns void, so a result reaches
 * the caller only through the callback, whose type arguments each method declares. snapId and
 * friendId are Int64, while gate, mode, wave and pet ids are Int32. Boxing keeps each value's
 * runtime type inside the array.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Every route string in this class starts with "G:", and every method makes exactly one Send call.
/// </summary>
public class ReqBattle : AbsRequest {
	/// <summary>
	/// The constructor does no work of its own; only the implicit call to AbsRequest's
	/// parameterless constructor runs.
	/// </summary>
	public ReqBattle() {
	}
	/// <summary>
	/// G:BattleCareerHandler.multiWipe
	/// </summary>
	public void MultiWipe(Action<List<BattleField>> action, System.Int32 gateId, System.Int32 mode, System.Int32 num) {
		// MultiWipe sends the same gateId and mode as Wipe, plus num as a third element. Its
		// callback takes a List<BattleField> rather than a single BattleField.
		Send(action, 
			"G:BattleCareerHandler.multiWipe", 
			new object[]{gateId,mode,num});
	}
	/// <summary>
	/// G:BattleHandler.newbieBattleOne
	/// </summary>
	public void NewbieBattleOne(Action<BattleField> action) {
		// A route with no parameters still passes an empty array, new object[0], not null.
		Send(action, 
			"G:BattleHandler.newbieBattleOne", 
			new object[0]);
	}
	/// <summary>
	/// G:BattleCareerHandler.pveNext
	/// </summary>
	public void PveNext(Action<BattleField> action, System.Int64 snapId, System.Int32 wave, System.Int32 petId) {
		// The array order is snapId, wave, petId. Reordering the parameters here changes what sits
		// at each position, yet the signature would still compile because wave and petId are both
		// Int32.
		Send(action, 
			"G:BattleCareerHandler.pveNext", 
			new object[]{snapId,wave,petId});
	}
	/// <summary>
	/// G:BattleCareerHandler.pveRevive
	/// </summary>
	public void PveRevive(Action<BattleField> action, System.Int64 snapId) {
		Send(action, 
			"G:BattleCareerHandler.pveRevive", 
			new object[]{snapId});
	}
	/// <summary>
	/// G:BattleCareerHandler.pveWaveRecover
	/// </summary>
	public void PveWaveRecover(Action<bool> action, System.Int64 snapId) {
		// PveWaveRecover sends the same single snapId as PveRevive, but its callback takes only a
		// bool.
		Send(action, 
			"G:BattleCareerHandler.pveWaveRecover", 
			new object[]{snapId});
	}
	/// <summary>
	/// G:BattleHandler.queryBattleArray
	/// </summary>
	public void QueryBattleArray(Action<List<PlayerRole>, List<Pack>, List<PlayerDefaultRole>> action) {
		// The callback takes three values: player roles, packs and default roles, in that order.
		Send(action, 
			"G:BattleHandler.queryBattleArray", 
			new object[0]);
	}
	/// <summary>
	/// G:BattleHandler.saveBattleArray
	/// </summary>
	public void SaveBattleArray(Action<bool> action, List<System.Int32> rIds, List<System.Int32> gIds) {
		// rIds and gIds each go in as a single array element rather than being spread out, so the
		// array always has two elements.
		Send(action, 
			"G:BattleHandler.saveBattleArray", 
			new object[]{rIds,gIds});
	}
	/// <summary>
	/// G:BattleCareerHandler.startFight
	/// </summary>
	public void StartFight(Action<BattlePosInfo> action, System.Int32 gateId, System.Int32 mode, System.Int64 friendId, System.Int32 npcPetId) {
		Send(action, 
			"G:BattleCareerHandler.startFight", 
			new object[]{gateId,mode,friendId,npcPetId});
	}
	/// <summary>
	/// G:BattleCareerHandler.testMethod
	/// </summary>
	public void TestMethod(Action<BattlePosInfo, BattleField> action, System.Int32 modelId, System.Boolean allSkill, System.Int32 skillId, System.Boolean isSuft, System.Boolean hasLoli, System.Boolean isLeft, System.Boolean isBoss) {
		// Seven arguments go in declared order. Tm sends the same values with passiveIds inserted
		// after skillId, so its array has 8 elements instead of 7, and every later position shifts
		// by one.
		Send(action, 
			"G:BattleCareerHandler.testMethod", 
			new object[]{modelId,allSkill,skillId,isSuft,hasLoli,isLeft,isBoss});
	}
	/// <summary>
	/// G:BattleCareerHandler.tm
	/// </summary>
	public void Tm(Action<BattlePosInfo, BattleField> action, System.Int32 modelId, System.Boolean allSkill, System.Int32 skillId, List<System.Int32> passiveIds, System.Boolean isSuft, System.Boolean hasLoli, System.Boolean isLeft, System.Boolean isBoss) {
		Send(action, 
			"G:BattleCareerHandler.tm", 
			new object[]{modelId,allSkill,skillId,passiveIds,isSuft,hasLoli,isLeft,isBoss});
	}
	/// <summary>
	/// G:BattleCareerHandler.wipe
	/// </summary>
	public void Wipe(Action<BattleField> action, System.Int32 gateId, System.Int32 mode) {
		Send(action, 
			"G:BattleCareerHandler.wipe", 
			new object[]{gateId,mode});
	}
} // end public class ReqBattle : AbsRequest
