/*
 * Serializes an award as a type byte, a 16-bit item id and an int count, and names the type codes,
 * the claim states and the analytics kinds. Read and Write must keep the byte, short, int order.
 */
using ConsoleApplication1;

public class Award : Complex {
	public const int TYPE_ITEM = 0;

	public const int TYPE_APPLE = 1;
	
	public const int TYPE_DIAMOND = 2;
	
	public const int TYPE_GOLD = 3;
	
	public const int TYPE_PLAYER_ENERGY = 4;

	public const int TYPE_SCORE = 5;

	public const int TYPE_ROLE_EXP = 6;

	public const int TYPE_PLAYER_EXP = 7;

	public const int TYPE_ROLE = 8;
	
	public const int TYPE_DOLLHOUSEITEM = 9;
	
	public const int TYPE_BIND_DIAMOND = 10;
	
	public const int TYPE_PET = 11;

	public const int TYPE_FRIENDSHIP_MEDAL = 12;
	
	public const int TYPE_PVP_MATCH_TOKEN = 13;
	
	/// <summary>
	/// Award and cost types by name, for the analytics reports: the values of the type codes above,
	/// and further kinds after them.
	/// </summary>
	public enum AwardType
	{
		ATT_APPLE_COIN = TYPE_APPLE,
		ATT_Diamond = TYPE_DIAMOND,
		ATT_Gold = TYPE_GOLD,
		ATT_SCOREA = TYPE_SCORE,
		/// <summary>
		/// The unnumbered members after 14 take 15, 16 and 17, so the added kinds never reuse a
		/// value from 0 to 13.
		/// </summary>
		ATT_RMB = 14,
		ATT_DailyQuest,
		ATT_AchievetMent,
		ATT_Chest
	}

	public const int CANNOT_GET = 0;

	public const int CAN_GET = 1;

	public const int ALEADY_GET = 2;

	public int type;

	public int itemId;

	public int num;
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		// type and itemId are read narrow; Write's casts keep only 8 and 16 bits, so a type of 256
		// would be sent as 0.
		type = rm.ReceiveByte ();
		itemId = rm.ReceiveShort ();
		num = rm.ReceiveInt ();
	}

	public override void Write (Message msg)
	{
		msg.Send ((byte)type);
		msg.Send ((short)itemId);
		msg.Send (num);
	}
	#endregion
}
