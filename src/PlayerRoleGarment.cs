/*
 * Pairs a role with the suit it wears, sending roleId as a short and suit as a byte, so suit must
 * stay within 0..255.
 */
using ConsoleApplication1;

/// <summary>
/// 玩家时装
/// </summary>
public class PlayerRoleGarment : Complex
{
	public int roleId;
	public int suit;

	public PlayerRoleGarment()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		roleId = rm.ReceiveShort();
		suit = rm.ReceiveByte();
	}

	public override void Write(Message msg)
	{
		msg.Send((short)roleId);
		msg.Send((byte)suit);
	}
}
