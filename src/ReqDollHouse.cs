/*
 * Wraps the doll house routes of DollHouseHandler. Each method forwards an argument array, built
 * in signature order, to the inherited Send, and gets results only through its callback. Houses
 * are addressed by an Int32 addressId in Buy, ChangeActiveHouse, Destroy and QueryDollHouse.
 * Another player's data is requested by an Int64 playerId.
 */
using System;
using System.Collections.Generic;

public class ReqDollHouse : AbsRequest {
	public ReqDollHouse() {
	}
	/// <summary>
	/// G:DollHouseHandler.buy
	/// </summary>
	public void Buy(Action<List<DollHouse>> action, System.Int32 addressId) {
		// Buy's callback takes a list of houses, while Destroy's takes a single DollHouse.
		Send(action, 
			"G:DollHouseHandler.buy", 
			new object[]{addressId});
	}
	/// <summary>
	/// G:DollHouseHandler.changeActiveHouse
	/// </summary>
	public void ChangeActiveHouse(Action<bool> action, System.Int32 addressId) {
		// ChangeActiveHouse sends the same single addressId as Buy, but its callback takes only a
		// bool.
		Send(action, 
			"G:DollHouseHandler.changeActiveHouse", 
			new object[]{addressId});
	}
	/// <summary>
	/// G:DollHouseHandler.decorate
	/// </summary>
	public void Decorate(Action<bool, List<HouseDecorateInfo>> action, List<HouseDecorateInfo> hdis) {
		// The whole list of decorations goes in as one array element. The callback returns a bool
		// and a list of the same HouseDecorateInfo type.
		Send(action, 
			"G:DollHouseHandler.decorate", 
			new object[]{hdis});
	}
	/// <summary>
	/// G:DollHouseHandler.destroy
	/// </summary>
	public void Destroy(Action<DollHouse> action, System.Int32 addressId) {
		Send(action, 
			"G:DollHouseHandler.destroy", 
			new object[]{addressId});
	}
	/// <summary>
	/// G:DollHouseHandler.firstDecorate
	/// </summary>
	public void FirstDecorate(Action<bool, DollHouse> action, HouseDecorateInfo hdi) {
		// FirstDecorate sends a single HouseDecorateInfo rather than a list, and its callback
		// pairs a bool with a DollHouse.
		Send(action, 
			"G:DollHouseHandler.firstDecorate", 
			new object[]{hdi});
	}
	/// <summary>
	/// G:DollHouseHandler.firstUpLevel
	/// </summary>
	public void FirstUpLevel(Action<DollHouseItem> action, System.Int32 itemId, List<System.Int32> consumeList) {
		// FirstUpLevel and UpLevel send the same (itemId, consumeList) layout to different routes,
		// and both callbacks take a DollHouseItem. ReqGuide.UpHouseItemLevel uses this layout too.
		Send(action, 
			"G:DollHouseHandler.firstUpLevel", 
			new object[]{itemId,consumeList});
	}
	/// <summary>
	/// G:DollHouseHandler.queryActiveDollHouse
	/// </summary>
	public void QueryActiveDollHouse(Action<List<DollHouse>> action, System.Int64 playerId) {
		// QueryActiveDollHouse, QueryOthersHouseItems and QueryOthersHouses each send only a
		// playerId.
		Send(action, 
			"G:DollHouseHandler.queryActiveDollHouse", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:DollHouseHandler.queryAllHouseItems
	/// </summary>
	public void QueryAllHouseItems(Action<List<DollHouseItem>> action) {
		Send(action, 
			"G:DollHouseHandler.queryAllHouseItems", 
			new object[0]);
	}
	/// <summary>
	/// G:DollHouseHandler.queryAllHouses
	/// </summary>
	public void QueryAllHouses(Action<List<DollHouse>> action) {
		Send(action, 
			"G:DollHouseHandler.queryAllHouses", 
			new object[0]);
	}
	/// <summary>
	/// G:DollHouseHandler.queryDollHouse
	/// </summary>
	public void QueryDollHouse(Action<DollHouse> action, System.Int32 addressId, System.Int32 houseId) {
		// QueryDollHouse needs both addressId and houseId, in that order. Both are Int32, so a
		// swap would still compile.
		Send(action, 
			"G:DollHouseHandler.queryDollHouse", 
			new object[]{addressId,houseId});
	}
	/// <summary>
	/// G:DollHouseHandler.queryOthersHouseItems
	/// </summary>
	public void QueryOthersHouseItems(Action<List<DollHouseItem>> action, System.Int64 playerId) {
		Send(action, 
			"G:DollHouseHandler.queryOthersHouseItems", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:DollHouseHandler.queryOthersHouses
	/// </summary>
	public void QueryOthersHouses(Action<List<DollHouse>, List<PlayerRoleGarment>> action, System.Int64 playerId) {
		// The callback receives two lists: houses first, then role garments.
		Send(action, 
			"G:DollHouseHandler.queryOthersHouses", 
			new object[]{playerId});
	}
	/// <summary>
	/// G:DollHouseHandler.upLevel
	/// </summary>
	public void UpLevel(Action<DollHouseItem> action, System.Int32 itemId, List<System.Int32> consumeList) {
		Send(action, 
			"G:DollHouseHandler.upLevel", 
			new object[]{itemId,consumeList});
	}
	/// <summary>
	/// G:DollHouseHandler.useCard
	/// </summary>
	public void UseCard(Action<List<DollHouse>> action, System.Int32 itemId) {
		// UseCard sends an itemId and declares the same List<DollHouse> callback as Buy.
		Send(action, 
			"G:DollHouseHandler.useCard", 
			new object[]{itemId});
	}
} // end public class ReqDollHouse : AbsRequest
