/*
 * Describes one placed house item. The id is packed into a short, and the count, x/y/z position,
 * direction and pose are packed into bytes. Two int lists for slot info and slot poses follow,
 * then a byte level and an int experience. Read and Write use the same order and widths, so any
 * change must be made in both.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//娃娃屋物件
public class DollHouseItem : Complex
{
	public const int CHAIR = 1;
	public const int DESK = 2;
	public const int LOLI = 3;
	public const int SMALL_STUFF = 4;
	public const int HANGING = 5;
	public const int WALLPAPER = 6;
	public const int CARPET = 7;
	public const int OTHER_STUFF = 8;
	public const int FLOOR = 9;
	/// <summary>
	/// DOWN through LEFT share the numbers 1 to 4 with CHAIR through SMALL_STUFF, so the two groups
	/// can't be told apart by value alone.
	/// </summary>
	public const int DOWN = 1;
	public const int RIGHT = 2;
	public const int UP = 3;
	public const int LEFT = 4;
	public const int MAX_LEVEL = 20;

	public int itemId;
	public int num;
	public int x;
	public int y;
	public int z;
	public int direction;
	public int pose;
	public List<int> slotInfo;
	public List<int> slotPose;
	public int level;
	public int exp;

	public DollHouseItem()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		itemId = rm.ReceiveShort();
		num = rm.ReceiveByte();
		x = rm.ReceiveByte();
		y = rm.ReceiveByte();
		z = rm.ReceiveByte();
		direction = rm.ReceiveByte();
		pose = rm.ReceiveByte();
		slotInfo = (List<int>)rm.ReceiveList(typeof(int));
		slotPose = (List<int>)rm.ReceiveList(typeof(int));
		level = rm.ReceiveByte();
		exp = rm.ReceiveInt();
	}
	public override void Write(Message msg)
	{
		msg.Send((short) itemId);
		msg.Send((byte) num);
		// Each coordinate is sent as a single byte, so a value outside 0–255 wraps: x = 260 is
		// sent as 4.
		msg.Send((byte) x);
		msg.Send((byte) y);
		msg.Send((byte) z);
		msg.Send((byte) direction);
		msg.Send((byte) pose);
		msg.Send(slotInfo);
		msg.Send(slotPose);
		msg.Send((byte) level);
		msg.Send(exp);
	}
}
