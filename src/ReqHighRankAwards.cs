using System;
using System.Collections.Generic;

/// <summary>
/// This class wraps a single query route with no arguments.
/// </summary>
public class ReqHighRankAwards : AbsRequest {
	public ReqHighRankAwards() {
	}
	/// <summary>
	/// G:HighRankAwardsHandler.query
	/// </summary>
	public void Query(Action<List<AwardPack>> action) {
		Send(action, 
			"G:HighRankAwardsHandler.query", 
			new object[0]);
	}
} // end public class ReqHighRankAwards : AbsRequest
