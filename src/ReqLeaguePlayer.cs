using System;
using System.Collections.Generic;

/// <summary>
/// This class wraps a single member-list route.
/// </summary>
public class ReqLeaguePlayer : AbsRequest {
	public ReqLeaguePlayer() {
	}
	/// <summary>
	/// G:LeaguePlayerHandler.queryList
	/// </summary>
	public void QueryList(Action<List<LeaguePlayer>> action, System.Int64 leagueId) {
		Send(action, 
			"G:LeaguePlayerHandler.queryList", 
			new object[]{leagueId});
	}
} // end public class ReqLeaguePlayer : AbsRequest
