/*
 * Forwards seven-day calls to the inherited Send; ReceiveAward sends a day number and expects an
 * Award list plus a SevenDays.
 */
using System;
using System.Collections.Generic;

public class ReqSevenDays : AbsRequest {
	public ReqSevenDays () : base () {
	}
	public void Query (Action<List<AwardPack>, int> action) {
		base.Send(action, "G:SevenDaysHandler.query");
	}
	public void ReceiveAward (Action<List<Award>, SevenDays> action, int day) {
		base.Send(action, "G:SevenDaysHandler.receiveAward", day);
	}
}
