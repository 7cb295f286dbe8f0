using System;
using System.Collections.Generic;

/// <summary>
/// These are level award routes.
/// </summary>
public class ReqLevelAwards : AbsRequest {
	public ReqLevelAwards() {
	}
	/// <summary>
	/// G:LevelAwardsHandler.query
	/// </summary>
	public void Query(Action<List<AwardPack>> action) {
		Send(action, 
			"G:LevelAwardsHandler.query", 
			new object[0]);
	}
	/// <summary>
	/// G:LevelAwardsHandler.receiveAward
	/// </summary>
	public void ReceiveAward(Action<List<Award>> action, System.Int32 level) {
		Send(action, 
			"G:LevelAwardsHandler.receiveAward", 
			new object[]{level});
	}
} // end public class ReqLevelAwards : AbsRequest
