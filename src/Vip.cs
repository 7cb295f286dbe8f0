/*
 * Round-trips VIP state: six longs, two List<int> values read through ReceiveList(typeof(int)),
 * then firstCharge as a byte, a long receiveDailyVipTime and receiveDailyVipLevel as a byte.
 */
using System.Collections.Generic;

public class Vip : ConsoleApplication1.Complex
{
	public long monthCard;

	public long receiveTime;

	public long extremeCard;

	public long greenCard;

	public long blueCard;

	public long redCard;

	public List<int> charge;

	public List<int> vipBonus;

	public int firstCharge;

	public long receiveDailyVipTime;

	public int receiveDailyVipLevel;

	public Vip()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		monthCard = rm.ReceiveLong();
		receiveTime = rm.ReceiveLong();
		extremeCard = rm.ReceiveLong();
		greenCard = rm.ReceiveLong();
		blueCard = rm.ReceiveLong();
		redCard = rm.ReceiveLong();
		// The cast requires ReceiveList to return a List<int> for typeof(int); any other list type
		// throws InvalidCastException here.
		charge = (List<int>)rm.ReceiveList(typeof(int));
		vipBonus = (List<int>)rm.ReceiveList(typeof(int));
		firstCharge = rm.ReceiveByte();
		receiveDailyVipTime = rm.ReceiveLong();
		receiveDailyVipLevel = rm.ReceiveByte();
	}

	public override void Write(Message msg)
	{
		msg.Send(monthCard);
		msg.Send(receiveTime);
		msg.Send(extremeCard);
		msg.Send(greenCard);
		msg.Send(blueCard);
		msg.Send(redCard);
		msg.Send(charge);
		msg.Send(vipBonus);
		// firstCharge and receiveDailyVipLevel are ints in memory but travel as one byte each, so
		// only 0 to 255 come back unchanged.
		msg.Send((byte)firstCharge);
		msg.Send(receiveDailyVipTime);
		msg.Send((byte)receiveDailyVipLevel);
	}
}
