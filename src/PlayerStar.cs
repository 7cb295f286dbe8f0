using System.Collections.Generic;
using ConsoleApplication1;
/// <summary>
/// 星球翻牌
/// </summary>
public class PlayerStar : Complex
{
	/// <summary>
	/// 翻倍卡tu
	/// </summary>
	public const int STUNT_DOUBLE = 1;
	/// <summary>
	/// 扫除卡tu
	/// </summary>
	public const int STUNT_CLEAR = 2;
	/// <summary>
	/// 帮助卡tu
	/// </summary>
	public const int STUNT_HELP = 4;
	/// <summary>
	/// 重玩卡tu
	/// </summary>
	public const int STUNT_RESET = 8;
	public int stuntState;
	public List<StarCard> cardList;

	public PlayerStar()
	{
	}

	/// <summary>
	/// stuntState is one int; the STUNT_ constants are 1, 2, 4, 8, distinct bits, so a value of 5
	/// sets double and help.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		stuntState = rm.ReceiveInt();
		cardList = (List<StarCard>)rm.ReceiveList(typeof(StarCard));
	}

	public override void Write(Message msg)
	{
		msg.Send(stuntState);
		msg.Send(cardList);
	}
}
