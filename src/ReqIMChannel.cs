/*
 * Wraps the channel routes, whose names carry no letter-and-colon prefix, unlike the other request
 * classes. Each method sends a channel name, or a list of names, through the inherited Send and
 * takes a bool callback.
 */
using System;
using System.Collections.Generic;

public class ReqIMChannel : AbsRequest {
	public ReqIMChannel() {
	}
	/// <summary>
	/// IMChannelHandler.enter
	/// </summary>
	public void Enter(Action<bool> action, System.String channel) {
		Send(action, 
			"IMChannelHandler.enter", 
			new object[]{channel});
	}
	/// <summary>
	/// IMChannelHandler.enterBatch
	/// </summary>
	public void EnterBatch(Action<bool> action, List<System.String> list) {
		// The whole list of channel names goes in as one array element.
		Send(action, 
			"IMChannelHandler.enterBatch", 
			new object[]{list});
	}
	/// <summary>
	/// IMChannelHandler.quit
	/// </summary>
	public void Quit(Action<bool> action, System.String channel) {
		// Quit sends the same single channel string as Enter.
		Send(action, 
			"IMChannelHandler.quit", 
			new object[]{channel});
	}
} // end public class ReqIMChannel : AbsRequest
