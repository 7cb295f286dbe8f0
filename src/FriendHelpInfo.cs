/*
 * Describes one player entry: id and name, level fields packed into bytes, head as a short, a
 * nested TinyPlayerRole object, two flags and a last time.
 */
using ConsoleApplication1;

public class FriendHelpInfo : Complex
{
	public long playerId;
	public string name;
	public int vipLevel;
	public int level;
	public int head;
	public TinyPlayerRole role;
	public bool isFriend;
	public bool isHelp;
	public int lastTime;

	public FriendHelpInfo()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		name = rm.ReceiveString();
		vipLevel = rm.ReceiveByte();
		level = rm.ReceiveByte();
		head = rm.ReceiveShort();
		role = (TinyPlayerRole)rm.ReceiveObj(typeof(TinyPlayerRole));
		isFriend = rm.ReceiveBool();
		isHelp = rm.ReceiveBool();
		lastTime = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(name);
		// Both vipLevel and level are cast to byte, so each wraps outside 0–255. The head field is
		// limited to the short range.
		msg.Send((byte) vipLevel);
		msg.Send((byte) level);
		msg.Send((short) head);
		msg.Send(role);
		msg.Send(isFriend);
		msg.Send(isHelp);
		msg.Send(lastTime);
	}
}
