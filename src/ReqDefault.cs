/*
 * Groups routes from several server handlers in one class: GMHandler, JobHandler,
 * LeagueApplyHandler, CoordHandler, ChatHandler, PlayerTalkHandler, ServerKeyHandler and
 * SuperHandler, under the prefixes G:, D: and M:. As in the other request classes, each method
 * boxes its arguments in declared order into an object array and passes it, the route and the
 * callback to the inherited Send, returning nothing. Most callbacks take a single bool; ChatForGM
 * takes a String, and QueryApplyList and QueryChatHistory take lists.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Every GMHandler route here except sendMail takes an Int64 playerId as its first array element.
/// </summary>
public class ReqDefault : AbsRequest {
	/// <summary>
	/// Nothing is set up here beyond the implicit call to AbsRequest's parameterless constructor.
	/// </summary>
	public ReqDefault() {
	}
	/// <summary>
	/// G:GMHandler.addDollHouseItem
	/// </summary>
	public void AddDollHouseItem(Action<bool> action, System.Int64 playerId, System.Int32 itemId) {
		// playerId boxes as Int64 and itemId as Int32. Because boxing keeps those types, changing
		// a parameter's type here changes the runtime type of that array element.
		Send(action, 
			"G:GMHandler.addDollHouseItem", 
			new object[]{playerId,itemId});
	}
	/// <summary>
	/// G:GMHandler.addEnergy
	/// </summary>
	public void AddEnergy(Action<bool> action, System.Int64 playerId, System.Int32 energy) {
		// Two elements: playerId, then the Int32 energy amount.
		Send(action, 
			"G:GMHandler.addEnergy", 
			new object[]{playerId,energy});
	}
	/// <summary>
	/// G:GMHandler.addItem
	/// </summary>
	public void AddItem(Action<bool> action, System.Int64 playerId, System.Int32 itemId, System.Int32 num) {
		// Three elements in order: playerId, itemId, num. Swapping itemId and num would still
		// compile because both are Int32.
		Send(action, 
			"G:GMHandler.addItem", 
			new object[]{playerId,itemId,num});
	}
	/// <summary>
	/// G:GMHandler.addPlayerFriend
	/// </summary>
	public void AddPlayerFriend(Action<bool> action, System.Int64 playerId, System.Int64 friendId) {
		// playerId and friendId are both Int64, so swapping them would still compile; position is
		// the only thing that tells them apart. DeletePlayerFriend and ResetPlayerFriendEnergy use
		// the same layout.
		Send(action, 
			"G:GMHandler.addPlayerFriend", 
			new object[]{playerId,friendId});
	}
	/// <summary>
	/// G:GMHandler.addPlayerRoleExp
	/// </summary>
	public void AddPlayerRoleExp(Action<bool> action, System.Int64 playerId, System.Int32 roleId, System.Int32 exp) {
		// Order is playerId, roleId, exp. AddRoleGarment sends the same layout with suit in place
		// of exp.
		Send(action, 
			"G:GMHandler.addPlayerRoleExp", 
			new object[]{playerId,roleId,exp});
	}
	/// <summary>
	/// G:GMHandler.addRoleGarment
	/// </summary>
	public void AddRoleGarment(Action<bool> action, System.Int64 playerId, System.Int32 roleId, System.Int32 suit) {
		Send(action, 
			"G:GMHandler.addRoleGarment", 
			new object[]{playerId,roleId,suit});
	}
	/// <summary>
	/// G:LeagueApplyHandler.agree
	/// </summary>
	public void Agree(Action<bool> action) {
		// Agree sends an empty array, so the request itself names no applicant or league. Reject
		// does the same.
		Send(action, 
			"G:LeagueApplyHandler.agree", 
			new object[0]);
	}
	/// <summary>
	/// G:LeagueApplyHandler.apply
	/// </summary>
	public void Apply(Action<bool> action, System.Int64 leagueId) {
		// leagueId is the only element. Undo sends the same single-Int64 shape to a different
		// route.
		Send(action, 
			"G:LeagueApplyHandler.apply", 
			new object[]{leagueId});
	}
	/// <summary>
	/// G:GMHandler.arenaWaitTime
	/// </summary>
	public void ArenaWaitTime(Action<bool> action, System.Int64 playerId) {
		Send(action, 
			"G:GMHandler.arenaWaitTime", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:GMHandler.batchAddItem
	/// </summary>
	public void BatchAddItem(Action<bool> action, System.Int64 playerId, System.String str) {
		// str goes in as one string element; nothing here parses or checks its contents.
		Send(action, 
			"G:GMHandler.batchAddItem", 
			new object[]{playerId,str});
	}
	/// <summary>
	/// D:ChatHandler.chatForGM
	/// </summary>
	public void ChatForGM(Action<System.String> action, System.Int64 playerId, System.String playerName, System.String serverId, System.Int64 accountId, System.String type, System.String content) {
		// A D: route with six elements in order: playerId, playerName, serverId, accountId, type,
		// content. serverId is a String while accountId is an Int64. Its callback takes a String,
		// not a bool.
		Send(action, 
			"D:ChatHandler.chatForGM", 
			new object[]{playerId,playerName,serverId,accountId,type,content});
	}
	/// <summary>
	/// G:GMHandler.deletePlayerFriend
	/// </summary>
	public void DeletePlayerFriend(Action<bool> action, System.Int64 playerId, System.Int64 friendId) {
		Send(action, 
			"G:GMHandler.deletePlayerFriend", 
			new object[]{playerId,friendId});
	}
	/// <summary>
	/// M:CoordHandler.enterWorld
	/// </summary>
	public void EnterWorld(Action<bool> action) {
		// EnterWorld is one of the M: CoordHandler routes and sends no arguments.
		Send(action, 
			"M:CoordHandler.enterWorld", 
			new object[0]);
	}
	/// <summary>
	/// G:LeagueApplyHandler.queryApplyList
	/// </summary>
	public void QueryApplyList(Action<List<LeagueApply>> action) {
		Send(action, 
			"G:LeagueApplyHandler.queryApplyList", 
			new object[0]);
	}
	/// <summary>
	/// D:ChatHandler.queryChatHistory
	/// </summary>
	public void QueryChatHistory(Action<List<GMTalkInfo>> action, System.Int64 playerId, System.String type) {
		// Two elements: playerId, then the type string. The callback takes a list of GMTalkInfo.
		Send(action, 
			"D:ChatHandler.queryChatHistory", 
			new object[]{playerId,type});
	}
	/// <summary>
	/// G:LeagueApplyHandler.reject
	/// </summary>
	public void Reject(Action<bool> action) {
		Send(action, 
			"G:LeagueApplyHandler.reject", 
			new object[0]);
	}
	/// <summary>
	/// M:CoordHandler.remove
	/// </summary>
	public void Remove(Action<bool> action, System.Int64 playerId) {
		// Remove sends only a playerId, to the M: CoordHandler route.
		Send(action, 
			"M:CoordHandler.remove", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:GMHandler.resetArenaCount
	/// </summary>
	public void ResetArenaCount(Action<bool> action, System.Int64 playerId) {
		Send(action, 
			"G:GMHandler.resetArenaCount", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:GMHandler.resetPlayerFriendEnergy
	/// </summary>
	public void ResetPlayerFriendEnergy(Action<bool> action, System.Int64 playerId, System.Int64 friendId) {
		Send(action, 
			"G:GMHandler.resetPlayerFriendEnergy", 
			new object[]{playerId,friendId});
	}
	/// <summary>
	/// G:JobHandler.sendArenaAward
	/// </summary>
	public void SendArenaAward(Action<bool> action) {
		// All five JobHandler methods, SendArenaAward through SendLadderAward, take no arguments
		// and send an empty array.
		Send(action, 
			"G:JobHandler.sendArenaAward", 
			new object[0]);
	}
	/// <summary>
	/// G:JobHandler.sendDailyQuestionAwards
	/// </summary>
	public void SendDailyQuestionAwards(Action<bool> action) {
		Send(action, 
			"G:JobHandler.sendDailyQuestionAwards", 
			new object[0]);
	}
	/// <summary>
	/// G:JobHandler.sendDollHouseEventCount
	/// </summary>
	public void SendDollHouseEventCount(Action<bool> action) {
		Send(action, 
			"G:JobHandler.sendDollHouseEventCount", 
			new object[0]);
	}
	/// <summary>
	/// G:JobHandler.sendHighRankAwards
	/// </summary>
	public void SendHighRankAwards(Action<bool> action) {
		Send(action, 
			"G:JobHandler.sendHighRankAwards", 
			new object[0]);
	}
	/// <summary>
	/// G:JobHandler.sendLadderAward
	/// </summary>
	public void SendLadderAward(Action<bool> action) {
		Send(action, 
			"G:JobHandler.sendLadderAward", 
			new object[0]);
	}
	/// <summary>
	/// G:GMHandler.sendMail
	/// </summary>
	public void SendMail(Action<bool> action, System.String title, System.String sendTime, System.String content, System.String players, System.String filter, System.String awards) {
		// SendMail is the only GMHandler route here without a playerId. All six values are
		// strings, sent in the order title, sendTime, content, players, filter, awards, and none
		// is formatted or checked before sending.
		Send(action, 
			"G:GMHandler.sendMail", 
			new object[]{title,sendTime,content,players,filter,awards});
	}
	/// <summary>
	/// G:PlayerTalkHandler.talkForWorld
	/// </summary>
	public void TalkForWorld(Action<bool> action, System.String userName, System.String textMsg, System.String expand) {
		// talkForWorld identifies the sender by a userName string rather than a numeric id. The
		// order is userName, textMsg, expand.
		Send(action, 
			"G:PlayerTalkHandler.talkForWorld", 
			new object[]{userName,textMsg,expand});
	}
	/// <summary>
	/// G:LeagueApplyHandler.undo
	/// </summary>
	public void Undo(Action<bool> action, System.Int64 leagueId) {
		Send(action, 
			"G:LeagueApplyHandler.undo", 
			new object[]{leagueId});
	}
	/// <summary>
	/// G:GMHandler.updateCareer
	/// </summary>
	public void UpdateCareer(Action<bool> action, System.Int64 playerId, System.Int32 gateCount, System.Int32 star, System.Int32 withElite) {
		// Order is playerId, gateCount, star, withElite. withElite is sent as an Int32, not a
		// bool.
		Send(action, 
			"G:GMHandler.updateCareer", 
			new object[]{playerId,gateCount,star,withElite});
	}
	/// <summary>
	/// M:CoordHandler.updateCoordBase
	/// </summary>
	public void UpdateCoordBase(Action<bool> action, CoordBase coordBase) {
		// The array holds a reference to the caller's CoordBase, not a copy. UpdateOrAddCoord does
		// the same with a Coord.
		Send(action, 
			"M:CoordHandler.updateCoordBase", 
			new object[]{coordBase});
	}
	/// <summary>
	/// G:GMHandler.updateDiamond
	/// </summary>
	public void UpdateDiamond(Action<bool> action, System.Int64 playerId, System.Int32 num) {
		// UpdateDiamond and UpdateGold send the same (Int64 playerId, Int32 num) pair to different
		// routes.
		Send(action, 
			"G:GMHandler.updateDiamond", 
			new object[]{playerId,num});
	}
	/// <summary>
	/// G:ServerKeyHandler.updateGameHeat
	/// </summary>
	public void UpdateGameHeat(Action<bool> action) {
		// The ServerKeyHandler route sends an empty array.
		Send(action, 
			"G:ServerKeyHandler.updateGameHeat", 
			new object[0]);
	}
	/// <summary>
	/// G:GMHandler.updateGold
	/// </summary>
	public void UpdateGold(Action<bool> action, System.Int64 playerId, System.Int32 num) {
		Send(action, 
			"G:GMHandler.updateGold", 
			new object[]{playerId,num});
	}
	/// <summary>
	/// M:CoordHandler.updateOrAddCoord
	/// </summary>
	public void UpdateOrAddCoord(Action<bool> action, Coord coord) {
		Send(action, 
			"M:CoordHandler.updateOrAddCoord", 
			new object[]{coord});
	}
	/// <summary>
	/// G:SuperHandler.updatePlayer
	/// </summary>
	public void UpdatePlayer(Action<bool> action, System.String userName, System.Int32 level, System.Int32 gold, System.Int32 diamond) {
		// The SuperHandler route identifies the player by userName instead of an Int64 id,
		// followed by level, gold and diamond as Int32 values.
		Send(action, 
			"G:SuperHandler.updatePlayer", 
			new object[]{userName,level,gold,diamond});
	}
	/// <summary>
	/// G:GMHandler.updatePlayerLevel
	/// </summary>
	public void UpdatePlayerLevel(Action<bool> action, System.Int64 playerId, System.Int32 newLevel) {
		// UpdatePlayerLevel and UpdatePlayerVipLevel share one layout: playerId, then newLevel.
		Send(action, 
			"G:GMHandler.updatePlayerLevel", 
			new object[]{playerId,newLevel});
	}
	/// <summary>
	/// G:GMHandler.updatePlayerRoleLevel
	/// </summary>
	public void UpdatePlayerRoleLevel(Action<bool> action, System.Int64 playerId, System.Int32 roleId, System.Int32 newLevel) {
		Send(action, 
			"G:GMHandler.updatePlayerRoleLevel", 
			new object[]{playerId,roleId,newLevel});
	}
	/// <summary>
	/// G:GMHandler.updatePlayerRoleSkillLevel
	/// </summary>
	public void UpdatePlayerRoleSkillLevel(Action<bool> action, System.Int64 playerId, System.Int32 roleId, System.Int32 skillIndex, System.Int32 newLevel) {
		// Four elements in order: playerId, roleId, skillIndex, newLevel. UpdateRoleEquipLevel
		// uses the same layout with equipType in the third place.
		Send(action, 
			"G:GMHandler.updatePlayerRoleSkillLevel", 
			new object[]{playerId,roleId,skillIndex,newLevel});
	}
	/// <summary>
	/// G:GMHandler.updatePlayerVipLevel
	/// </summary>
	public void UpdatePlayerVipLevel(Action<bool> action, System.Int64 playerId, System.Int32 newLevel) {
		Send(action, 
			"G:GMHandler.updatePlayerVipLevel", 
			new object[]{playerId,newLevel});
	}
	/// <summary>
	/// G:GMHandler.updateRoleEquipLevel
	/// </summary>
	public void UpdateRoleEquipLevel(Action<bool> action, System.Int64 playerId, System.Int32 roleId, System.Int32 equipType, System.Int32 newLevel) {
		Send(action, 
			"G:GMHandler.updateRoleEquipLevel", 
			new object[]{playerId,roleId,equipType,newLevel});
	}
} // end public class ReqDefault : AbsRequest
