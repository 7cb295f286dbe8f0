/*
 * Configures one costume card: an item id and a role id, then three quality and lastTime pairs.
 * Each pair sits side by side on the stream in Read and Write alike.
 */
using ConsoleApplication1;

//时装
public class ExRoleCardConfig : Complex
{
	public int itemId;
	public int roleId;
	public int quality1;
	public int lastTime1;
	public int quality2;
	public int lastTime2;
	public int quality3;
	public int lastTime3;

	public ExRoleCardConfig()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		itemId = rm.ReceiveInt();
		roleId = rm.ReceiveInt();
		// The three tiers are flat fields, not a list, so a fourth tier would need new fields in
		// both methods.
		quality1 = rm.ReceiveInt();
		lastTime1 = rm.ReceiveInt();
		quality2 = rm.ReceiveInt();
		lastTime2 = rm.ReceiveInt();
		quality3 = rm.ReceiveInt();
		lastTime3 = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send(itemId);
		msg.Send(roleId);
		msg.Send(quality1);
		msg.Send(lastTime1);
		msg.Send(quality2);
		msg.Send(lastTime2);
		msg.Send(quality3);
		msg.Send(lastTime3);
	}
}
