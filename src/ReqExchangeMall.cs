/*
 * Wraps the mall routes of ArenaMallHandler in two parallel sets, arena and dream pagoda. Each set
 * has a buy, a query-list and a refresh route with matching signatures; only the arena set has a
 * first-buy route. Every method forwards its arguments to the inherited Send.
 */
using System;
using System.Collections.Generic;

public class ReqExchangeMall : AbsRequest {
	public ReqExchangeMall() {
	}
	/// <summary>
	/// G:ArenaMallHandler.buyArena
	/// </summary>
	public void BuyArena(Action<List<Award>> action, System.Int32 mallId) {
		// mallId is the only element. BuyDreamPagoda sends the same shape and also takes a
		// List<Award> callback.
		Send(action, 
			"G:ArenaMallHandler.buyArena", 
			new object[]{mallId});
	}
	/// <summary>
	/// G:ArenaMallHandler.buyDreamPagoda
	/// </summary>
	public void BuyDreamPagoda(Action<List<Award>> action, System.Int32 mallId) {
		Send(action, 
			"G:ArenaMallHandler.buyDreamPagoda", 
			new object[]{mallId});
	}
	/// <summary>
	/// G:ArenaMallHandler.firstBuyArena
	/// </summary>
	public void FirstBuyArena(Action<List<Award>> action) {
		// FirstBuyArena sends no mallId at all.
		Send(action, 
			"G:ArenaMallHandler.firstBuyArena", 
			new object[0]);
	}
	/// <summary>
	/// G:ArenaMallHandler.queryArenaList
	/// </summary>
	public void QueryArenaList(Action<List<Mall>, List<System.Int32>> action) {
		// The callback takes a list of Mall entries and a list of Int32 values. The refresh
		// routes' callbacks take only the second kind of list.
		Send(action, 
			"G:ArenaMallHandler.queryArenaList", 
			new object[0]);
	}
	/// <summary>
	/// G:ArenaMallHandler.queryDreamPagodaList
	/// </summary>
	public void QueryDreamPagodaList(Action<List<Mall>, List<System.Int32>> action) {
		Send(action, 
			"G:ArenaMallHandler.queryDreamPagodaList", 
			new object[0]);
	}
	/// <summary>
	/// G:ArenaMallHandler.refreshArena
	/// </summary>
	public void RefreshArena(Action<List<System.Int32>> action) {
		// RefreshArena and RefreshDreamPagoda send empty arrays.
		Send(action, 
			"G:ArenaMallHandler.refreshArena", 
			new object[0]);
	}
	/// <summary>
	/// G:ArenaMallHandler.refreshDreamPagoda
	/// </summary>
	public void RefreshDreamPagoda(Action<List<System.Int32>> action) {
		Send(action, 
			"G:ArenaMallHandler.refreshDreamPagoda", 
			new object[0]);
	}
} // end public class ReqExchangeMall : AbsRequest
