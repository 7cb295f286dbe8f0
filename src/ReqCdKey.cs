using System;
using System.Collections.Generic;

/// <summary>
/// This class redeems one code.
/// </summary>
public class ReqCdKey : AbsRequest {
	public ReqCdKey() {
	}
	/// <summary>
	/// G:CdKeyHandler.exchange
	/// </summary>
	public void Exchange(Action<List<Award>> action, System.String code) {
		Send(action, 
			"G:CdKeyHandler.exchange", 
			new object[]{code});
	}
} // end public class ReqCdKey : AbsRequest
