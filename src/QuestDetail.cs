/*
 * Holds one quest category's state: its type, its point total, the per-quest progress entries and
 * a list of quest config ids. Read and Write walk these four fields in the same order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

/// <summary>
/// 任务
/// </summary>
public class QuestDetail : Complex
{
	/// <summary>
    /// 日常任务
	/// </summary>
	public const int DAILY_QUEST = 1;
	/// <summary>
    /// 成就
	/// </summary>
	public const int QUEST = 2;
	public int type;
	/// <summary>
	/// 活力值
	/// </summary>
	public int point;
	public List<QuestProgress> questProgress;
    /// <summary>
    /// QuestId配置Id数组
    /// </summary>
    public List<int> achievements;

	public QuestDetail()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// type travels as a single byte, so only 0–255 survive a round trip; DAILY_QUEST (1) and
		// QUEST (2) fit.
		type = rm.ReceiveByte();
		point = rm.ReceiveInt();
		questProgress = (List<QuestProgress>)(object)rm.ReceiveList(typeof(QuestProgress));
		// Read as a list of plain ints rather than complex objects.
		achievements = (List<int>)(object)rm.ReceiveList(typeof(int));
	}
	
	public override void Write(Message msg)
	{

		msg.Send((byte)type);
		msg.Send(point);
		msg.Send(questProgress);
		msg.Send(achievements);
    }
}
