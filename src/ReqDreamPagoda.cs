using System;
using System.Collections.Generic;

/// <summary>
/// These are dream pagoda routes.
/// </summary>
public class ReqDreamPagoda : AbsRequest {
	public ReqDreamPagoda() {
	}
	/// <summary>
	/// G:DreamPagodaHandler.battle
	/// </summary>
	public void Battle(Action<BattleField, DreamPagoda> action, List<System.Int32> roleIds) {
		Send(action, 
			"G:DreamPagodaHandler.battle", 
			new object[]{roleIds});
	}
	/// <summary>
	/// G:DreamPagodaHandler.query
	/// </summary>
	public void Query(Action<DreamPagoda> action) {
		Send(action, 
			"G:DreamPagodaHandler.query", 
			new object[0]);
	}
	/// <summary>
	/// G:DreamPagodaHandler.reset
	/// </summary>
	public void Reset(Action<DreamPagoda> action) {
		Send(action, 
			"G:DreamPagodaHandler.reset", 
			new object[0]);
	}
} // end public class ReqDreamPagoda : AbsRequest
