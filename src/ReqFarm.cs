/*
 * Wraps the farm routes of FarmHandler. gateId and mode are the first two elements in ForceEnd,
 * Query and Start, while QueryAll sends nothing.
 */
using System;
using System.Collections.Generic;

public class ReqFarm : AbsRequest {
	public ReqFarm() {
	}
	/// <summary>
	/// G:FarmHandler.forceEnd
	/// </summary>
	public void ForceEnd(Action<bool> action, System.Int32 gateId, System.Int32 mode) {
		Send(action, 
			"G:FarmHandler.forceEnd", 
			new object[]{gateId,mode});
	}
	/// <summary>
	/// G:FarmHandler.query
	/// </summary>
	public void Query(Action<Farm, List<Award>> action, System.Int32 gateId, System.Int32 mode) {
		// Query's callback pairs a Farm with a list of awards; QueryAll's takes only a Farm.
		Send(action, 
			"G:FarmHandler.query", 
			new object[]{gateId,mode});
	}
	/// <summary>
	/// G:FarmHandler.queryAll
	/// </summary>
	public void QueryAll(Action<Farm> action) {
		Send(action, 
			"G:FarmHandler.queryAll", 
			new object[0]);
	}
	/// <summary>
	/// G:FarmHandler.start
	/// </summary>
	public void Start(Action<Farm> action, System.Int32 gateId, System.Int32 mode, List<System.Int32> roleIds, List<System.Int32> gemIds) {
		// Four elements: gateId, mode, roleIds, gemIds. Each list is one element, so the array
		// length stays four whatever the list sizes are.
		Send(action, 
			"G:FarmHandler.start", 
			new object[]{gateId,mode,roleIds,gemIds});
	}
} // end public class ReqFarm : AbsRequest
