/*
 * Serializes a compact fighter record: id, hp, an anger short with isAlive, isLeft and isHurt
 * packed into its top three bits, a RoleBuffEffectSnap list and a skill id sent as a short.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class AttackerSnap : Complex {
	public int roleId;

	public bool isAlive;

	public bool isLeft;

	public int hp;

	public int anger;

	public List<RoleBuffEffectSnap> buff;

	public int skillId;

	public bool isHurt;

	
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		roleId = rm.ReceiveShort ();
		hp = rm.ReceiveInt ();
		anger = rm.ReceiveShort ();
		// The bit order differs from Attacker's, because here bit 14 is isLeft and bit 13 isHurt.
		// The 0x1FFF mask leaves anger values 0 to 8191.
		isAlive = ((anger & (1 << 15)) != 0);
		isLeft = ((anger & (1 << 14)) != 0);
		isHurt = ((anger & (1 << 13)) != 0);
		anger &= 0x1FFF;
		buff = rm.ReceiveList (typeof(RoleBuffEffectSnap)) as List<RoleBuffEffectSnap>;
		skillId = rm.ReceiveShort ();
	}

	public override void Write (Message msg)
	{
		msg.Send ((short)roleId);
		msg.Send (hp);
		// ORs into a local copy, so the stored anger value keeps no flag bits after Write.
		int wireAnger = anger | (isAlive ? 1 << 15 : 0);
		wireAnger |= isLeft ? 1 << 14 : 0;
		wireAnger |= isHurt ? 1 << 13 : 0;
		msg.Send ((short)wireAnger);
		msg.Send (buff);
		msg.Send ((short)skillId);
	}

	#endregion
}
