/*
 * Serializes one attack step: attacker and defender ids, a type code with two side flags packed
 * into its high bits, a magic id, then hp and buff lists. Read unpacks the flags and masks them
 * off the type. Write rebuilds the packed short without touching the stored fields, so the two
 * methods stay mirror images.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class AttackEffect : Complex {
	public const int TYPE_AUTO = 0;

	public const int TYPE_HIT = 1;

	public const int TYPE_DODGE = 2;

	public const int TYPE_CRIT = 3;

	public const int TYPE_CRIT_3 = 4;

	public const int TYPE_ANGER = 5;
	
	public const int TYPE_HITBACK = 6;

	public const int TYPE_SHIELD = 7;

	public const int TYPE_CREATE_SHIELD = 8;

	public const int TYPE_PARRY = 11;

	public const int TYPE_REVENGE = 12;

	public const int TYPE_IMMU = 13;

	public const int TYPE_CRAZY = 50;

	public const int TYPE_BLACK_MAGIC = 100;
	
	public const int TYPE_WHITE_MAGIC = 101;
	
	public const int TYPE_TIMEUP_CHECK = 111;
	
	public const int TYPE_BUFF_CLEAR = 112;
	
	public const int TYPE_SPEED = 121;
	
	public const int TYPE_BRUN = 131;
	
	public const int TYPE_BUFF_HEAL = 141;
	
	public const int TYPE_POISON = 151;

	public const int TYPE_BE_PROTECT = 200;

	public const int TYPE_PROTECT = 201;

	public const int TYPE_SHAPE_SHIFTING = 5001;

	public bool attackLeft;

	public bool defencerLeft;

	public int attackerRoleId;

	public int defenceRoleId;

	public int attackType;

	public int magicId;

	public List<int> hp;

	public List<RoleBuffEffect> buff;

	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		attackerRoleId = rm.ReceiveShort ();
		defenceRoleId = rm.ReceiveShort ();
		attackType = rm.ReceiveShort ();
		// Bit 15 holds attackLeft and bit 14 defencerLeft; for example, a raw 0xC005 yields both
		// flags true and, after the mask, type 5.
		this.attackLeft = ((attackType & (1 << 15)) != 0);
		this.defencerLeft = ((attackType & (1 << 14)) != 0);
		// Masking with 0x3FFF keeps the low 14 bits, so type codes must stay below 16384;
		// TYPE_SHAPE_SHIFTING, 5001, fits.
		attackType &= 0x3FFF;
		magicId = rm.ReceiveShort ();
		hp = rm.ReceiveList (typeof(int)) as List<int>;
		buff = rm.ReceiveList (typeof(RoleBuffEffect)) as List<RoleBuffEffect>;
	}

	public override void Write (Message msg)
	{
		msg.Send ((short)attackerRoleId);
		msg.Send ((short)defenceRoleId);
		// This ORs into a local copy, so attackType keeps only the type after Write.
		int wireType = attackType | (this.attackLeft ? 1 << 15 : 0);
		wireType |= this.defencerLeft ? 1 << 14 : 0;
		msg.Send ((short)wireType);
		msg.Send ((short)magicId);
		msg.Send (hp);
		msg.Send (buff);
	}

	#endregion
}
