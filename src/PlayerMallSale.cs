/*
 * Has no fields, and its Read and Write leave the message untouched.
 */
using ConsoleApplication1;

/// <summary>
/// 玩家商城折扣
/// </summary>
public class PlayerMallSale : Complex
{
	public PlayerMallSale()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
