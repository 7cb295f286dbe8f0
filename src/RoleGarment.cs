using ConsoleApplication1;

/// <summary>
/// 时装
/// </summary>
public class RoleGarment : Complex
{
	/// <summary>
	/// 时装ID
	/// </summary>
	public int garmentId;
	/// <summary>
	/// 英雄ID
	/// </summary>
	public int roleId;

	/// <summary>
	/// Both ids travel as shorts.
	/// </summary>
	public RoleGarment()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// Each id must fit in a short.
		garmentId = rm.ReceiveShort();
		roleId = rm.ReceiveShort();
	}
	
	public override void Write(Message msg)
	{
		msg.Send((short)garmentId);
		msg.Send((short)roleId);
	}
}
