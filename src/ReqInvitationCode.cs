/*
 * Wraps the invitation routes of PlayerInviteHandler. Bind, GetRankList and ReceiveAward carry one
 * argument each; the others send empty arrays. Four callbacks take PlayerInviteInfo, singly
 * (GetBind, GetInviteCode) or as a list (GetInvitedFriend, GetRankList).
 */
using System;
using System.Collections.Generic;

public class ReqInvitationCode : AbsRequest {
	public ReqInvitationCode() {
	}
	/// <summary>
	/// G:PlayerInviteHandler.bind
	/// </summary>
	public void Bind(Action<bool> action, System.String inviteCode) {
		// inviteCode goes in as the only element, unchanged.
		Send(action, 
			"G:PlayerInviteHandler.bind", 
			new object[]{inviteCode});
	}
	/// <summary>
	/// G:PlayerInviteHandler.getAwardList
	/// </summary>
	public void GetAwardList(Action<List<AwardPack>> action) {
		// No arguments are sent; the callback takes a list of award packs.
		Send(action, 
			"G:PlayerInviteHandler.getAwardList", 
			new object[0]);
	}
	/// <summary>
	/// G:PlayerInviteHandler.getBind
	/// </summary>
	public void GetBind(Action<PlayerInviteInfo> action) {
		Send(action, 
			"G:PlayerInviteHandler.getBind", 
			new object[0]);
	}
	/// <summary>
	/// G:PlayerInviteHandler.getInviteCode
	/// </summary>
	public void GetInviteCode(Action<PlayerInviteInfo> action) {
		Send(action, 
			"G:PlayerInviteHandler.getInviteCode", 
			new object[0]);
	}
	/// <summary>
	/// G:PlayerInviteHandler.getInvitedFriend
	/// </summary>
	public void GetInvitedFriend(Action<List<PlayerInviteInfo>> action) {
		Send(action, 
			"G:PlayerInviteHandler.getInvitedFriend", 
			new object[0]);
	}
	/// <summary>
	/// G:PlayerInviteHandler.getRankList
	/// </summary>
	public void GetRankList(Action<List<PlayerInviteInfo>> action, System.Int32 top) {
		// top is the only element, an Int32, and is not range-checked here.
		Send(action, 
			"G:PlayerInviteHandler.getRankList", 
			new object[]{top});
	}
	/// <summary>
	/// G:PlayerInviteHandler.receiveAward
	/// </summary>
	public void ReceiveAward(Action<List<Award>> action, System.Int32 type) {
		// type is the only element; the callback takes a list of awards.
		Send(action, 
			"G:PlayerInviteHandler.receiveAward", 
			new object[]{type});
	}
} // end public class ReqInvitationCode : AbsRequest
