/*
 * Records tutorial progress as eleven ints: a bigStep and smallStep pair followed by nine
 * per-feature values. Read and Write move them in the same order. The nine BIG_ constants match
 * those nine fields by name, but being const they are not instance data and never reach the
 * message.
 */
using ConsoleApplication1;
/// <summary>
/// 玩家新手引导步骤
/// </summary>
public class PlayerGuide : Complex
{
	public const int BIG_RADAR = 16;
	public const int BIG_COMBINE = 28;
	public const int BIG_ARENA = 26;
	public const int BIG_DOLLHOUSE = 10;
	public const int BIG_HOUSEITEM = 14;
	public const int BIG_EXPFB = 24;
	public const int BIG_GOLDFB = 23;
	public const int BIG_STARFB = 25;
	public const int BIG_RELATION = 34;
	public int bigStep;
	public int smallStep;
	public int radar;
	public int combine;
	public int arena;
	public int dollhouse;
	public int houseItem;
	public int expFb;
	public int goldFb;
	public int starFb;
	public int relation;


	public PlayerGuide()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		// bigStep must come first and relation last, because the peer reads by position only.
		bigStep = rm.ReceiveInt();
		smallStep = rm.ReceiveInt();
		radar = rm.ReceiveInt();
		combine = rm.ReceiveInt();
		arena = rm.ReceiveInt();
		dollhouse = rm.ReceiveInt();
		houseItem = rm.ReceiveInt();
		expFb = rm.ReceiveInt();
		goldFb = rm.ReceiveInt();
		starFb = rm.ReceiveInt();
		relation = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(bigStep);
		msg.Send(smallStep);
		msg.Send(radar);
		msg.Send(combine);
		msg.Send(arena);
		msg.Send(dollhouse);
		msg.Send(houseItem);
		msg.Send(expFb);
		msg.Send(goldFb);
		msg.Send(starFb);
		msg.Send(relation);
	}
}
