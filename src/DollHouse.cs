/*
 * Holds one player's house: ids and an active flag, then a list of DollHouseItem entries. The list
 * is read with ReceiveList and sent with Send at the same position.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//玩家房屋
public class DollHouse : Complex
{
	public long playerId;
	public int addressId;
	public int houseId;
	public bool active;
	public List<DollHouseItem> items;

	public DollHouse()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		addressId = rm.ReceiveInt();
		houseId = rm.ReceiveInt();
		active = rm.ReceiveBool();
		items = (List<DollHouseItem>)rm.ReceiveList(typeof(DollHouseItem));
	}
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(addressId);
		msg.Send(houseId);
		msg.Send(active);
		msg.Send(items);
	}
}
