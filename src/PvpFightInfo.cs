/*
 * Appends an int pvpStatus after everything OtherPlayer reads and writes. The two PVP_STATUS
 * constants are compile-time values and are not serialized.
 */
using ConsoleApplication1;

public class PvpFightInfo : OtherPlayer
{
	/// <summary>
	/// 不能被抢
	/// </summary>
	public const int PVP_STATUS_NOT = 0;
	/// <summary>
	/// 能被抢
	/// </summary>
	public const int PVP_STATUS_YET = 1;
	public int pvpStatus;

	public PvpFightInfo()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		pvpStatus = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(pvpStatus);
	}
}
