/// <summary>
/// Round-trips a player summary of twenty-four fields: ids and all time values as longs; names,
/// channel, ip, imei and server as strings; and counters and currencies as ints. Read and Write
/// list the fields in the same order. A field added to one must go at the same position in the
/// other, or every later value is read from the wrong place.
/// </summary>
public class TinyPlayer : ConsoleApplication1.Complex
{
	/// <summary>
	/// STATUS_SHUTUP is 4. status is a plain int here, and Read stores whatever value arrives.
	/// </summary>
	public const int STATUS_SHUTUP = 4;

	public long playerId;

	public string name;

	public long accountID;

	public string userName;

	public string publishChannel;

	public int energy;

	public int exp;

	public int level;

	public int diamond;

	public int gold;

	public int vipLevel;

	public long playerUnlockedTime;

	public long totalOnlineTime;

	public long lastLoginTime;

	public long lastOfflineTime;

	public int sumCharge;

	public int status;

	public string ip;

	public long createTime;

	public string imei;

	public string lastLoginServer;

	public int apple;

	public int pvpMatchToken;

	public int friendshipMedal;

	public TinyPlayer()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		name = rm.ReceiveString();
		accountID = rm.ReceiveLong();
		userName = rm.ReceiveString();
		publishChannel = rm.ReceiveString();
		energy = rm.ReceiveInt();
		exp = rm.ReceiveInt();
		level = rm.ReceiveInt();
		diamond = rm.ReceiveInt();
		gold = rm.ReceiveInt();
		vipLevel = rm.ReceiveInt();
		// Four consecutive longs follow; reading any of them as an int would misalign every field
		// after it.
		playerUnlockedTime = rm.ReceiveLong();
		totalOnlineTime = rm.ReceiveLong();
		lastLoginTime = rm.ReceiveLong();
		lastOfflineTime = rm.ReceiveLong();
		sumCharge = rm.ReceiveInt();
		status = rm.ReceiveInt();
		ip = rm.ReceiveString();
		createTime = rm.ReceiveLong();
		imei = rm.ReceiveString();
		lastLoginServer = rm.ReceiveString();
		apple = rm.ReceiveInt();
		pvpMatchToken = rm.ReceiveInt();
		friendshipMedal = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(name);
		msg.Send(accountID);
		msg.Send(userName);
		msg.Send(publishChannel);
		msg.Send(energy);
		msg.Send(exp);
		msg.Send(level);
		msg.Send(diamond);
		msg.Send(gold);
		msg.Send(vipLevel);
		msg.Send(playerUnlockedTime);
		msg.Send(totalOnlineTime);
		msg.Send(lastLoginTime);
		msg.Send(lastOfflineTime);
		msg.Send(sumCharge);
		msg.Send(status);
		msg.Send(ip);
		msg.Send(createTime);
		msg.Send(imei);
		msg.Send(lastLoginServer);
		msg.Send(apple);
		msg.Send(pvpMatchToken);
		msg.Send(friendshipMedal);
	}
}
