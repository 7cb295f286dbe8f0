/*
 * Wraps channel chat calls through the inherited Send; these handler strings carry no "G:" or "M:"
 * prefix, and every callback takes only a bool.
 */
using System;
using System.Collections.Generic;

public class ReqTalkChannel : AbsRequest {
	public ReqTalkChannel () : base () {
	}
	public void Enter (Action<bool> action, string channel) {
		base.Send(action, "TalkChannelHandler.enter", channel);
	}
	/// <summary>
	/// Sends the whole channel list as one argument rather than making one call per channel.
	/// </summary>
	public void EnterBatch (Action<bool> action, List<string> list) {
		base.Send(action, "TalkChannelHandler.enterBatch", list);
	}
	public void Quit (Action<bool> action, string channel) {
		base.Send(action, "TalkChannelHandler.quit", channel);
	}
	public void TalkForWorldChat (Action<bool> action, string userName, string textMsg, string expand) {
		base.Send(action, "TalkChannelHandler.talkForWorldChat", userName, textMsg, expand);
	}
}
