using System;
using System.Collections.Generic;

/// <summary>
/// These are festival gift routes.
/// </summary>
public class ReqFestivalGift : AbsRequest {
	public ReqFestivalGift() {
	}
	/// <summary>
	/// G:FestivalGiftHandler.query
	/// </summary>
	public void Query(Action<List<AwardPack>> action) {
		Send(action, 
			"G:FestivalGiftHandler.query", 
			new object[0]);
	}
	/// <summary>
	/// G:FestivalGiftHandler.receiveAward
	/// </summary>
	public void ReceiveAward(Action<List<Award>> action, System.Int32 id) {
		Send(action, 
			"G:FestivalGiftHandler.receiveAward", 
			new object[]{id});
	}
} // end public class ReqFestivalGift : AbsRequest
