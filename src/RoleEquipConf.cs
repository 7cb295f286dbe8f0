/*
 * Configures one equipment level: its id, slot type and level, seven stat values, a gold cost and
 * an Award list for upgrading. Each field has a fixed wire width that Read and Write share.
 */
using ConsoleApplication1;
using System.Collections.Generic;

/// <summary>
/// 装备配置
/// </summary>
public class RoleEquipConf : Complex
{
    /// <summary>
    /// 武器
    /// </summary>
    public const int TYPE_WEAPON = 1;
    /// <summary>
    /// 衣服
    /// </summary>
    public const int TYPE_GARMENT = 2;
    /// <summary>
    /// 腰带
    /// </summary>
    public const int TYPE_BELT = 3;
    /// <summary>
    /// 手
    /// </summary>
    public const int TYPE_HAND = 4;
    /// <summary>
    /// 头
    /// </summary>
    public const int TYPE_LACE = 5;
    /// <summary>
    /// 鞋
    /// </summary>
    public const int TYPE_SHOE = 6;


	/// <summary>
	/// type takes one of the TYPE_ constants above (1–6) and is sent as a byte.
	/// </summary>
	public int id;
	public int type;
	public int level;
	public int attack;
	public int defence;
	public int hp;
	public int speed;
	public int hit;
	public int hitRes;
	public int crit;
	public int critRes;
	public int gold;
	/// <summary>
	/// Award list read last; its element count is handled by ReceiveList and Send.
	/// </summary>
	public List<Award> upgrade;
	public RoleEquipConf()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		// type and level are single bytes, capping each at 255.
		type = rm.ReceiveByte();
		level = rm.ReceiveByte();
		attack = rm.ReceiveInt();
		defence = rm.ReceiveInt();
		hp = rm.ReceiveInt();
		speed = rm.ReceiveInt();
		// The hit and crit pairs are shorts, while attack, defence, hp and speed are full ints.
		hit = rm.ReceiveShort();
		hitRes = rm.ReceiveShort();
		crit = rm.ReceiveShort();
		critRes = rm.ReceiveShort();
		gold = rm.ReceiveInt();
		upgrade = (List<Award>)(object)rm.ReceiveList(typeof(Award));
	}
	
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send((byte)type);
		msg.Send((byte)level);
		msg.Send(attack);
		msg.Send(defence);
		msg.Send(hp);
		msg.Send(speed);
		msg.Send((short)hit);
		msg.Send((short)hitRes);
		msg.Send((short)crit);
		msg.Send((short)critRes);
		msg.Send(gold);
		msg.Send(upgrade);
	}
}
