/*
 * Serializes a named award bundle: id, name, a list of Award, status and extra. The nested list
 * sits in the middle of the record, so both methods must handle it between name and status.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class AwardPack : Complex {
	public int id;

	public string name;

	public List<Award> awards;

	public int status;

	public string extra;
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		id = rm.ReceiveInt ();
		name = rm.ReceiveString ();
		awards = rm.ReceiveList (typeof(Award)) as List<Award>;
		status = rm.ReceiveInt ();
		extra = rm.ReceiveString ();
	}

	public override void Write (Message msg)
	{
		msg.Send (id);
		msg.Send (name);
		msg.Send (awards);
		msg.Send (status);
		msg.Send (extra);
	}
	#endregion
}
