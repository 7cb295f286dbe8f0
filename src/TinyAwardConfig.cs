/// <summary>
/// Round-trips an award setting as an int type and a string awardInfo. The TYPE_ constants name 0
/// and 1, but type is not checked against them.
/// </summary>
public class TinyAwardConfig : ConsoleApplication1.Complex
{
	public const int TYPE_FIXATION = 0;

	public const int TYPE_RANDOM = 1;

	public int type;

	public string awardInfo;

	public TinyAwardConfig()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		type = rm.ReceiveInt();
		awardInfo = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(type);
		msg.Send(awardInfo);
	}
}
