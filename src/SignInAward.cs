/// <summary>
/// Extends Award's wire layout with one trailing int, vipLevel, read and written after the base
/// fields.
/// </summary>
public class SignInAward : Award
{
	public int vipLevel;

	public SignInAward()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		vipLevel = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(vipLevel);
	}
}
