/// <summary>
/// Round-trips a skill reference as two ints, skillId then level, in the same order both ways.
/// </summary>
public class SkillInfo : ConsoleApplication1.Complex
{
	public int skillId;

	public int level;

	public SkillInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		skillId = rm.ReceiveInt();
		level = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(skillId);
		msg.Send(level);
	}
}
