/*
 * Wraps the doll house event and tree routes of DollHouseEventHandler, each forwarding its
 * arguments through the inherited Send. Six callbacks take a DollHouseTreeInfo: StartFarm,
 * StopFarm, UseMuck, EndFarm, Wartering and GetTree. EndFarm and Wartering pair it with an Award.
 */
using System;
using System.Collections.Generic;

public class ReqDollHouseEvent : AbsRequest {
	public ReqDollHouseEvent() {
	}
	/// <summary>
	/// G:DollHouseEventHandler.endFarm
	/// </summary>
	public void EndFarm(Action<DollHouseTreeInfo, Award> action) {
		Send(action, 
			"G:DollHouseEventHandler.endFarm", 
			new object[0]);
	}
	/// <summary>
	/// G:DollHouseEventHandler.getEvent
	/// </summary>
	public void GetEvent(Action<List<DollHouseEventInfo>, DollHouseInviteInfo, DollHouseRedPointInfo> action, System.Int64 playerId) {
		// playerId is the only argument. The three-part callback receives a list of events, invite
		// info and red point info, in that order.
		Send(action, 
			"G:DollHouseEventHandler.getEvent", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:DollHouseEventHandler.getStopFarmDiamondNum
	/// </summary>
	public void GetStopFarmDiamondNum(Action<System.Int32> action) {
		// The callback gets a plain Int32 rather than a model object.
		Send(action, 
			"G:DollHouseEventHandler.getStopFarmDiamondNum", 
			new object[0]);
	}
	/// <summary>
	/// G:DollHouseEventHandler.getTree
	/// </summary>
	public void GetTree(Action<DollHouseTreeInfo, List<TinyDollHouseTreeInfo>> action, System.Int64 playerId) {
		Send(action, 
			"G:DollHouseEventHandler.getTree", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:DollHouseEventHandler.handleEvent
	/// </summary>
	public void HandleEvent(Action<List<Award>> action, System.Int64 eventId) {
		// HandleEvent sends an Int64 eventId and receives a list of awards.
		Send(action, 
			"G:DollHouseEventHandler.handleEvent", 
			new object[]{eventId});
	}
	/// <summary>
	/// G:DollHouseEventHandler.invite
	/// </summary>
	public void Invite(Action<bool> action, System.Int64 eventId, System.Int64 playerId) {
		// The order is eventId, then playerId. Both are Int64, so swapping them would compile.
		// InviteList sends only the eventId.
		Send(action, 
			"G:DollHouseEventHandler.invite", 
			new object[]{eventId,playerId});
	}
	/// <summary>
	/// G:DollHouseEventHandler.inviteList
	/// </summary>
	public void InviteList(Action<List<PlayerFriendInfo>> action, System.Int64 eventId) {
		Send(action, 
			"G:DollHouseEventHandler.inviteList", 
			new object[]{eventId});
	}
	/// <summary>
	/// G:DollHouseEventHandler.log
	/// </summary>
	public void Log(Action<List<LogDollHouseEventInfo>> action, System.Int32 type) {
		// type is sent as the only element, an Int32.
		Send(action, 
			"G:DollHouseEventHandler.log", 
			new object[]{type});
	}
	/// <summary>
	/// G:DollHouseEventHandler.startFarm
	/// </summary>
	public void StartFarm(Action<DollHouseTreeInfo> action) {
		Send(action, 
			"G:DollHouseEventHandler.startFarm", 
			new object[0]);
	}
	/// <summary>
	/// G:DollHouseEventHandler.stopFarm
	/// </summary>
	public void StopFarm(Action<DollHouseTreeInfo> action, System.Int32 diamond) {
		// StopFarm sends a diamond value as its only argument. GetStopFarmDiamondNum is the route
		// whose callback takes an Int32.
		Send(action, 
			"G:DollHouseEventHandler.stopFarm", 
			new object[]{diamond});
	}
	/// <summary>
	/// G:DollHouseEventHandler.useMuck
	/// </summary>
	public void UseMuck(Action<DollHouseTreeInfo> action, System.Int32 num) {
		Send(action, 
			"G:DollHouseEventHandler.useMuck", 
			new object[]{num});
	}
	/// <summary>
	/// G:DollHouseEventHandler.wartering
	/// </summary>
	public void Wartering(Action<DollHouseTreeInfo, Award> action, System.Int64 playerId) {
		// Wartering and GetTree take a playerId, while StartFarm, StopFarm, UseMuck and EndFarm
		// name no player.
		Send(action, 
			"G:DollHouseEventHandler.wartering", 
			new object[]{playerId});
	}
} // end public class ReqDollHouseEvent : AbsRequest
