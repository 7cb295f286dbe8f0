/*
 * Groups friend-system constants under a Complex type whose Read and Write move nothing, so an
 * instance adds no data through these methods. C# const values are compiled into the code that
 * uses them and are not fields on the instance.
 */
using ConsoleApplication1;

public class PlayerFriendConst : Complex
{
	public const int EGS_NOT = 0;
	public const int EGS_UNCLAIMED = 1;
	public const int EGS_RECEIVE = 2;
	public const int ERS_CAN = 10;
	public const int ERS_ALREADY = 11;
	public const int ENERGE_SEND_FRIEND_COUNT = 5;
	//好友状态——好友
	public const int STATE_FRIEND = 40;

	//好友状态——待处理
	public const int STATE_PENDING = 41;

	//好友状态——拒绝
	public const int STATE_REJECT = 42;

	//好友状态――陌生人
	public const int STATE_STRANGER = 43;

	//好友状态――已申请
	public const int STATE_APPLY = 44;

	//好友王好友上限
	public const int FRIEND_COUNT_MAX = 50;
	//购买好友数量上限 
	public const int CAN_BUY_FRIEND_COUNT = 50;
	//购买一个格子增加价格 
	public const int BUY_COST_INCREMENT = 10;
	//每日能获得的体力数上限
	public const int ENERY_GET_COUNT_MAX = 20;
	//赠送体力值
	public const int ENERY_GIVE_VAL = 5;

	public PlayerFriendConst()
	{
	}

	/// <summary>
	/// Empty so that subclasses such as PlayerFriendHelper can call base.Read and base.Write
	/// without adding or consuming any bytes.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
