/// <summary>
/// Round-trips an order record made of strings and ints plus one long, time, which is the only
/// field read with ReceiveLong. Read and Write must keep the same order. SEND_TYPE_SMS is neither
/// read nor written here.
/// </summary>
public class SmsOrderInfo : ConsoleApplication1.Complex
{
	public const int SEND_TYPE_SMS = 1;

	public string appOrderid;

	public string marketId;

	public int userLevel;

	public long time;

	public string smsc;

	public int cpMallId;

	public SmsOrderInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		appOrderid = rm.ReceiveString();
		marketId = rm.ReceiveString();
		userLevel = rm.ReceiveInt();
		time = rm.ReceiveLong();
		smsc = rm.ReceiveString();
		cpMallId = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(appOrderid);
		msg.Send(marketId);
		msg.Send(userLevel);
		msg.Send(time);
		msg.Send(smsc);
		msg.Send(cpMallId);
	}
}
