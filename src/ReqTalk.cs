/*
 * Wraps chat calls through the inherited Send; here the handler strings start with "M:" instead of
 * "G:", and TalkForPrivate sends a long id before the content and expects a TalkMsg back.
 */
using System;
using System.Collections.Generic;

public class ReqTalk : AbsRequest {
	public ReqTalk () : base () {
	}
	public void QueryTalkHistory (Action<List<GMTalkInfo>> action, long playerId, string type) {
		base.Send(action, "M:TalkHandler.queryTalkHistory", playerId, type);
	}
	public void TalkForChannel (Action<string> action, string channel, string content) {
		base.Send(action, "M:TalkHandler.talkForChannel", channel, content);
	}
	public void TalkForGM (Action<string> action, string type, string content) {
		base.Send(action, "M:TalkHandler.talkForGM", type, content);
	}
	public void TalkForPrivate (Action<TalkMsg> action, long rPlayerId, string content) {
		base.Send(action, "M:TalkHandler.talkForPrivate", rPlayerId, content);
	}
}
