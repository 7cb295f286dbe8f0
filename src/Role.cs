using ConsoleApplication1;

/// <summary>
/// 人物
/// </summary>
public class Role : Complex
{
	/// <summary>
	/// 角色Id
	/// </summary>
	public int roleId;
	/// <summary>
	/// 级别
	/// </summary>
	public int level;
	/// <summary>
	/// 转生
	/// </summary>
	public int rebirth;
	/// <summary>
	/// 名称
	/// </summary>
	public string name;
	/// <summary>
	/// 血量
	/// </summary>
	public int maxhp;
	/// <summary>
	/// 类型
	/// </summary>
	public int roleClass;
	/// <summary>
	/// 魔法id
	/// </summary>
	public int magicId;
	/// <summary>
	/// 模型Id
	/// </summary>
	public int modelId;
    /// <summary>
    /// 角色模型的额外信息，比较复杂，详见文档
    /// </summary>
    public int modelExtra;
	/// <summary>
	/// NPC 0 NPC 1 玩家
	/// </summary>
	public int npcType;
	/// <summary>
	/// 五行
	/// </summary>
	public int element;
	/// <summary>
	/// Several int fields travel as shorts or bytes.
	/// </summary>
	public Role()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// roleId, magicId and modelId are carried as shorts, and level and rebirth as single
		// bytes.
		roleId = rm.ReceiveShort();
		level = rm.ReceiveByte();
		rebirth = rm.ReceiveByte();
		name = rm.ReceiveString();
		maxhp = rm.ReceiveInt();
		roleClass = rm.ReceiveInt();
		magicId = rm.ReceiveShort();
		modelId = rm.ReceiveShort();
		npcType = rm.ReceiveByte();
        // One byte packs two values: modelExtra in the high nibble and element in the low nibble.
        element = rm.ReceiveByte();
        // Example: a raw byte of 53 (0x35) gives modelExtra 48 and element 5. modelExtra keeps its
        // shifted value and is not divided by 16.
        modelExtra = element & 240;
        element = element & 15;
    }
	
	public override void Write(Message msg)
	{
		msg.Send((short)roleId);
		msg.Send((byte)level);
		msg.Send((byte)rebirth);
		msg.Send(name);
		msg.Send(maxhp);
		msg.Send(roleClass);
		msg.Send((short)magicId);
        msg.Send((short)modelId);
		msg.Send((byte)npcType);
        // Merges modelExtra back into element before sending, and stores the result in the element
        // field itself.
        element = element | modelExtra;
        msg.Send((byte)element);
    }
}
