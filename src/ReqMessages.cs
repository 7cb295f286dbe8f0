/*
 * Message requests routed to "G:MessagesHandler". Insert and Update send whole Messages objects,
 * Load and Remove send Int64 ids, and QueryList sends nothing.
 */
using System;
using System.Collections.Generic;

public class ReqMessages : AbsRequest
{
	public ReqMessages()
		: base()
	{
	}

    public void Insert(Action<bool> action, Messages message)
    {
        Send(action, "G:MessagesHandler.insert", message);
    }

    public void Load(Action<Messages> action, System.Int64 id)
    {
        Send(action, "G:MessagesHandler.load", id);
    }

    public void QueryList(Action<System.Collections.Generic.List<Messages>> action)
    {
        Send(action, "G:MessagesHandler.queryList");
    }

    public void Remove(Action<bool> action, System.Int64 id)
    {
        Send(action, "G:MessagesHandler.remove", id);
    }

    /// <summary>
    /// Sends the full replacement object rather than an id with changed fields.
    /// </summary>
    public void Update(Action<bool> action, Messages newMessage)
    {
        Send(action, "G:MessagesHandler.update", newMessage);
    }

}
