/*
 * Carries one player's daily question state: ids and indexes, counters and times, and several
 * flags, read and written in one fixed sequence.
 */
using ConsoleApplication1;

//每日答题
public class DailyQuestionInfo : Complex
{
	public long playerId;
	public string name;
	public int status;
	public long questionIndex;
	public long questionId;
	public int award;
	public int correctSum;
	public bool result;
	public bool isToday;
	public int lastTime;
	public bool lastResult;
	public int lastChoose;

	public DailyQuestionInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		name = rm.ReceiveString();
		status = rm.ReceiveInt();
		// The fields questionIndex and questionId use 64-bit reads, unlike the 32-bit status and
		// award around them. Write must keep the same widths.
		questionIndex = rm.ReceiveLong();
		questionId = rm.ReceiveLong();
		award = rm.ReceiveInt();
		correctSum = rm.ReceiveInt();
		result = rm.ReceiveBool();
		isToday = rm.ReceiveBool();
		lastTime = rm.ReceiveInt();
		lastResult = rm.ReceiveBool();
		lastChoose = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(name);
		msg.Send(status);
		msg.Send(questionIndex);
		msg.Send(questionId);
		msg.Send(award);
		msg.Send(correctSum);
		msg.Send(result);
		msg.Send(isToday);
		msg.Send(lastTime);
		msg.Send(lastResult);
		msg.Send(lastChoose);
	}
}
