/// <summary>
/// Round-trips a role in compact form: most fields as single bytes, skillId and modelId as shorts,
/// and name as the only string, placed last.
/// </summary>
public class TinyRole : ConsoleApplication1.Complex
{
	public int level;

	public int rebirth;

	public int skillId;

	public int modelId;

	public int modelExtra;

	public int npcType;

	public int roleClass;

	public int element;

	public string name;

	public TinyRole()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		level = rm.ReceiveByte();
		rebirth = rm.ReceiveByte();
		skillId = rm.ReceiveShort();
		modelId = rm.ReceiveShort();
		modelExtra = rm.ReceiveByte();
		npcType = rm.ReceiveByte();
		roleClass = rm.ReceiveByte();
		element = rm.ReceiveByte();
		name = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		// Each cast must match the width Read uses at the same position. For example, sending
		// skillId as an int instead of a short would shift every later field in Read.
		msg.Send((byte)level);
		msg.Send((byte)rebirth);
		msg.Send((short)skillId);
		msg.Send((short)modelId);
		msg.Send((byte)modelExtra);
		msg.Send((byte)npcType);
		msg.Send((byte)roleClass);
		msg.Send((byte)element);
		msg.Send(name);
	}
}
