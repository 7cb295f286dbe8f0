using System;

/// <summary>
/// This class wraps a single create route.
/// </summary>
public class ReqLeague : AbsRequest {
	public ReqLeague() {
	}
	/// <summary>
	/// G:LeagueHandler.create
	/// </summary>
	public void Create(Action<League> action, System.String name) {
		Send(action, 
			"G:LeagueHandler.create", 
			new object[]{name});
	}
} // end public class ReqLeague : AbsRequest
