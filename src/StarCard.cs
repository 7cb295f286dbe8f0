/// <summary>
/// Round-trips one card as goodsId, name, starNum, type and state, sending every number as a full
/// int.
/// </summary>
public class StarCard : ConsoleApplication1.Complex
{
	public const int TYPE_PASS = 0;

	public const int TYPE_BATTLE = 1;

	public const int TYPE_BOMB = 2;

	/// <summary>
	/// The state codes step by 10 from STATE_OFF (0) to STATE_CLEAN (50). state is written as a
	/// plain int, so any value passes through without being tested against these codes.
	/// </summary>
	public const int STATE_OFF = 0;

	public const int STATE_CLOSE = 10;

	public const int STATE_OPEN = 20;

	public const int STATE_LOSE = 30;

	public const int STATE_WIN = 40;

	public const int STATE_CLEAN = 50;

	public int goodsId;

	public string name;

	public int starNum;

	public int type;

	public int state;

	public StarCard()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		goodsId = rm.ReceiveInt();
		name = rm.ReceiveString();
		starNum = rm.ReceiveInt();
		type = rm.ReceiveInt();
		state = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(goodsId);
		msg.Send(name);
		msg.Send(starNum);
		msg.Send(type);
		msg.Send(state);
	}
}
