using System;

/// <summary>
/// This class wraps a single route that fetches one stored battle by id.
/// </summary>
public class ReqBattleRecord : AbsRequest {
	public ReqBattleRecord() {
	}
	/// <summary>
	/// G:LogBattleRecordHandler.query
	/// </summary>
	public void Query(Action<BattleSnap> action, System.Int64 id) {
		Send(action, 
			"G:LogBattleRecordHandler.query", 
			new object[]{id});
	}
} // end public class ReqBattleRecord : AbsRequest
