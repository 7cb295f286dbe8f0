/*
 * Gathers a player's per-day counters into one record. Nested GateTry and ItemGiven lists are read
 * through ReceiveList and the DailyArenaInfo object through ReceiveObj, while most counters travel
 * as single bytes. Read and Write use the same field order and the same widths. A change of width
 * or position in one method must be made in the other as well.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//每日信息
public class DailyInfo : Complex
{
	public const int ROB_COUNT_MAX = 10;

	public List<GateTry> careerTry;
	public DailyArenaInfo dailyArenaInfo;
	public int buyGoldTimes;
	public int buyEnergyTimes;
	public int friendEnergyCount;
	public int robCount;
	public int robBuyCount;
	public int dreamPagodaResetCount;
	public long normalOneFreeTime;
	public int normalOneNum;
	public int searchPetCount;
	public int turnCardCount;
	public int hasAns;
	public List<ItemGiven> dailyPresentGiven;

	public DailyInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		careerTry = (List<GateTry>)rm.ReceiveList(typeof(GateTry));
		dailyArenaInfo = (DailyArenaInfo)rm.ReceiveObj(typeof(DailyArenaInfo));
		buyGoldTimes = rm.ReceiveByte();
		buyEnergyTimes = rm.ReceiveByte();
		friendEnergyCount = rm.ReceiveByte();
		robCount = rm.ReceiveByte();
		robBuyCount = rm.ReceiveByte();
		dreamPagodaResetCount = rm.ReceiveByte();
		normalOneFreeTime = rm.ReceiveLong();
		normalOneNum = rm.ReceiveByte();
		// Among the counters, only searchPetCount is a short, so it can go past the 0–255 byte
		// range the others are packed into.
		searchPetCount = rm.ReceiveShort();
		turnCardCount = rm.ReceiveByte();
		hasAns = rm.ReceiveByte();
		dailyPresentGiven = (List<ItemGiven>)rm.ReceiveList(typeof(ItemGiven));
	}
	public override void Write(Message msg)
	{
		msg.Send(careerTry);
		msg.Send(dailyArenaInfo);
		msg.Send((byte) buyGoldTimes);
		msg.Send((byte) buyEnergyTimes);
		msg.Send((byte) friendEnergyCount);
		msg.Send((byte) robCount);
		msg.Send((byte) robBuyCount);
		msg.Send((byte) dreamPagodaResetCount);
		msg.Send(normalOneFreeTime);
		msg.Send((byte) normalOneNum);
		msg.Send((short) searchPetCount);
		msg.Send((byte) turnCardCount);
		msg.Send((byte) hasAns);
		msg.Send(dailyPresentGiven);
	}
}
