/*
 * Wraps the goods exchange routes of GoodsExchangeHandler. Each method forwards its arguments to
 * the inherited Send.
 */
using System;
using System.Collections.Generic;

public class ReqGoodsExchange : AbsRequest {
	public ReqGoodsExchange() {
	}
	/// <summary>
	/// G:GoodsExchangeHandler.exchange
	/// </summary>
	public void Exchange(Action<List<GoodsStrFormat>> action, System.Int32 id) {
		// Exchange sends an id, and its callback receives a list of GoodsStrFormat values. The
		// query routes' callbacks take GoodsExchange instead.
		Send(action, 
			"G:GoodsExchangeHandler.exchange", 
			new object[]{id});
	}
	/// <summary>
	/// G:GoodsExchangeHandler.query
	/// </summary>
	public void Query(Action<GoodsExchange> action, System.Int32 goodsId, System.Int32 number) {
		// goodsId comes first, then number, both Int32.
		Send(action, 
			"G:GoodsExchangeHandler.query", 
			new object[]{goodsId,number});
	}
	/// <summary>
	/// G:GoodsExchangeHandler.queryList
	/// </summary>
	public void QueryList(Action<List<GoodsExchange>> action) {
		Send(action, 
			"G:GoodsExchangeHandler.queryList", 
			new object[0]);
	}
	/// <summary>
	/// G:GoodsExchangeHandler.queryListByGoodsId
	/// </summary>
	public void QueryListByGoodsId(Action<List<GoodsExchange>> action, System.Int32 goodsId) {
		// QueryListByGoodsId sends a goodsId where QueryList sends nothing. Both callbacks take
		// List<GoodsExchange>.
		Send(action, 
			"G:GoodsExchangeHandler.queryListByGoodsId", 
			new object[]{goodsId});
	}
} // end public class ReqGoodsExchange : AbsRequest
