/*
 * Collects fixed prices and counts as constants on a Complex whose Read and Write are empty, so no
 * price travels through this type. Because consts are compiled into their users, changing a value
 * reaches only code rebuilt against it.
 */
using ConsoleApplication1;

public class PriceConst : Complex
{
	public const int PVE_REVIVE = 50;
	public const int SHAPE_SHIFTING = 50;
	public const int CLEAR_WAIT_TIME = 50;
	public const int BUY_ARENA_BATTLE_COUNT = 10;
	public const int REF_ARENA_MALL = 50;
	public const int REF_PVP_MATCH_MALL = 50;
	/// <summary>
	/// 偷抢一次需要5张道具
	/// </summary>
	public const int ROB_BUY_COUNT = 5;
	/// <summary>
	/// 修改名字价格
	/// </summary>
	public const int NAME_CHANGE_PRICE = 100;

	public PriceConst()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
