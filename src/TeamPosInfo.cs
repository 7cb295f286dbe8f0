/*
 * Round-trips three ints (tmpEffect, fighting, faceLevel) followed by a list of Attacker in
 * Attacker's own layout. Read takes the list after the ints because Write sends it last.
 */
using System.Collections.Generic;

public class TeamPosInfo : ConsoleApplication1.Complex
{
	public int tmpEffect;

	public int fighting;

	public int faceLevel;

	public List<Attacker> attackers;

	public TeamPosInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		tmpEffect = rm.ReceiveInt();
		fighting = rm.ReceiveInt();
		faceLevel = rm.ReceiveInt();
		attackers = (List<Attacker>)rm.ReceiveList(typeof(Attacker));
	}

	public override void Write(Message msg)
	{
		msg.Send(tmpEffect);
		msg.Send(fighting);
		msg.Send(faceLevel);
		msg.Send(attackers);
	}
}
