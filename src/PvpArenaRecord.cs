/*
 * Extends PvpRecord with an ArenaTopChange object, read and written after every base field, so the
 * base data must end before atc begins.
 */
using ConsoleApplication1;

/// <summary>
/// 竞技场战斗记录
/// </summary>
public class PvpArenaRecord : PvpRecord
{
	/// <summary>
	/// 排名变化情况
	/// </summary>
	public ArenaTopChange atc;

	public PvpArenaRecord()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		atc = (ArenaTopChange)rm.ReceiveObj(typeof(ArenaTopChange));
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(atc);
	}
}
