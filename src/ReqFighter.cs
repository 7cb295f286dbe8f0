using System;
using System.Collections.Generic;

/// <summary>
/// This class wraps a single route with no arguments.
/// </summary>
public class ReqFighter : AbsRequest {
	public ReqFighter() {
	}
	/// <summary>
	/// G:FighterHandler.queryList
	/// </summary>
	public void QueryList(Action<List<PlayerRole>> action) {
		Send(action, 
			"G:FighterHandler.queryList", 
			new object[0]);
	}
} // end public class ReqFighter : AbsRequest
