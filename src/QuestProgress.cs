using ConsoleApplication1;

/// <summary>
/// 任务进度
/// </summary>
public class QuestProgress : Complex
{
	/// <summary>
	/// 任务ID
	/// </summary>
	public int id;
	/// <summary>
	/// 阶段
	/// </summary>
	public int phase;
	/// <summary>
	/// 进度
	/// </summary>
	public int progress;
	/// <summary>
	/// 目标进度
	/// </summary>
	public int targetProgress;
	/// <summary>
	/// 状态
	/// </summary>
	public int status;
	/// <summary>
	/// Five ints in a fixed order, with no variable-length fields.
	/// </summary>
	public QuestProgress()
	{
		
	}
	/// <summary>
	/// All five fields are ints, so this record always occupies the same width.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		phase = rm.ReceiveInt();
		progress = rm.ReceiveInt();
		targetProgress = rm.ReceiveInt();
		status = rm.ReceiveInt();
	}
	
	/// <summary>
	/// Same order as Read.
	/// </summary>
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(phase);
		msg.Send(progress);
		msg.Send(targetProgress);
		msg.Send(status);
	}
}
