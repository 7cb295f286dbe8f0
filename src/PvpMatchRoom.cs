/*
 * Describes a PVP match room: two PvpMatchGroup objects of three players each, then a 64-bit fight
 * progress id, an int room state and a fight state string, all read and written in this order.
 * Each nested group is handed whole to ReceiveObj and Send.
 */
using ConsoleApplication1;

/// <summary>
/// Pvp匹配对战玩家
/// </summary>
public class PvpMatchRoom : Complex
{
	public PvpMatchGroup groupOne;
	public PvpMatchGroup groupSecond;
	public long fightProgressId;
	public int roomState;
	public string fightState;

	public PvpMatchRoom()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		groupOne = (PvpMatchGroup)rm.ReceiveObj(typeof(PvpMatchGroup));
		groupSecond = (PvpMatchGroup)rm.ReceiveObj(typeof(PvpMatchGroup));
		fightProgressId = rm.ReceiveLong();
		roomState = rm.ReceiveInt();
		fightState = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(groupOne);
		msg.Send(groupSecond);
		msg.Send(fightProgressId);
		msg.Send(roomState);
		msg.Send(fightState);
	}
}
