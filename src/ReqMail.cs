/*
 * Mail requests, each forwarding a callback, a route under "G:MailHandler" and any values to the
 * inherited Send.
 */
using System;
using System.Collections.Generic;

public class ReqMail : AbsRequest
{
	public ReqMail()
		: base()
	{
	}

    public void Delete(Action<bool> action, System.Int64 id)
    {
        Send(action, "G:MailHandler.delete", id);
    }

    public void Insert(Action<bool> action, Mail mail)
    {
        Send(action, "G:MailHandler.insert", mail);
    }

    /// <summary>
    /// One request yields two lists in the callback: Mail entries first, then PvpRecord entries.
    /// </summary>
    public void QueryList(Action<System.Collections.Generic.List<Mail>, System.Collections.Generic.List<PvpRecord>> action)
    {
        Send(action, "G:MailHandler.queryList");
    }

    public void Read(Action<Mail> action, System.Int64 id)
    {
        Send(action, "G:MailHandler.read", id);
    }

    /// <summary>
    /// Takes an Int32 id, while Read, Delete and Receive take Int64 mail ids.
    /// </summary>
    public void ReadPvpRecord(Action<PvpRecord> action, Int32 id)
    {
        Send(action, "G:MailHandler.readPvpRecord", id);
    }

    public void Receive(Action<bool> action, System.Int64 id)
    {
        Send(action, "G:MailHandler.receive", id);
    }
    /// <summary>
    /// Test and Test2 send no values; their callbacks each take an Int32 plus a list.
    /// </summary>
    public void Test(Action<Int32, System.Collections.Generic.List<Player>> action)
    {
        Send(action, "G:MailHandler.test");
    }

    public void Test2(Action<Int32, System.Collections.Generic.List<Mail>> action)
    {
        Send(action, "G:MailHandler.test2");
    }

}
