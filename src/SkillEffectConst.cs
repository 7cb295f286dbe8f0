/// <summary>
/// Has no fields; its Read and Write consume and emit nothing of their own.
/// </summary>
public class SkillEffectConst : ConsoleApplication1.Complex
{
	public SkillEffectConst()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
	}

	public override void Write(Message msg)
	{
	}
}
