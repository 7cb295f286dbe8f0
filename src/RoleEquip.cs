using ConsoleApplication1;

/// <summary>
/// 装备
/// </summary>
public class RoleEquip : Complex
{
	/// <summary>
	/// 归属
	/// </summary>
	public int roleId;
	/// <summary>
	/// 类型
	/// </summary>
	public int type;
	/// <summary>
	/// 等级
	/// </summary>
	public int level;
	/// <summary>
	/// roleId is a short; type and level are one byte each.
	/// </summary>
	public RoleEquip()
	{
		
	}
	/// <summary>
	/// type is expected to be one of the TYPE_ constants in RoleEquipConf.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		roleId = rm.ReceiveShort();
		type = rm.ReceiveByte();
		level = rm.ReceiveByte();
	}
	
	public override void Write(Message msg)
	{
		msg.Send((short)roleId);
		msg.Send((byte)type);
		msg.Send((byte)level);
	}
}
