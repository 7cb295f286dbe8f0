/*
 * Serializes one fighter: id, hp and hpMax, enmity, an anger value with three flags packed in, a
 * position byte, buffs and a nested TinyRole. Some fields are narrowed to short or byte on the
 * wire and must fit those widths.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class Attacker : Complex {
	public int roleId;

	public bool isAlive;

	public bool isActive;

	public bool isLeft;

	public int hp;

	public int hpMax;

	public int enmity;

	public int anger;

	public int pos;

	public List<RoleBuffEffect> buff;

	public TinyRole roleInfo;
	
	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		roleId = rm.ReceiveShort ();
		hp = rm.ReceiveInt ();
		hpMax = rm.ReceiveInt ();
		enmity = rm.ReceiveInt ();
		anger = rm.ReceiveShort ();
		// Bits 15, 14 and 13 of the anger short hold isAlive, isActive and isLeft; a raw 0xA064
		// gives alive, not active, left, and anger 100 after the 0x1FFF mask.
		isAlive = ((anger & (1 << 15)) != 0);
		isActive = ((anger & (1 << 14)) != 0);
		isLeft = ((anger & (1 << 13)) != 0);
		anger &= 0x1FFF;
		// pos travels as one byte; Write's cast keeps only its low 8 bits, so a pos of 300 would
		// arrive as 44.
		pos = rm.ReceiveByte ();
		buff = rm.ReceiveList (typeof(RoleBuffEffect)) as List<RoleBuffEffect>;
		roleInfo = rm.ReceiveObj (typeof(TinyRole)) as TinyRole;
	}

	public override void Write (Message msg)
	{
		msg.Send ((short)roleId);
		msg.Send (hp);
		msg.Send (hpMax);
		msg.Send (enmity);
		// These ORs go into a local copy, so anger keeps only the anger value after Write.
		int wireAnger = anger | (isAlive ? 1 << 15 : 0);
		wireAnger |= isActive ? 1 << 14 : 0;
		wireAnger |= isLeft ? 1 << 13 : 0;
		msg.Send ((short)wireAnger);
		msg.Send ((byte)pos);
		msg.Send (buff);
		msg.Send (roleInfo);
	}

	#endregion
}
