/// <summary>
/// Describes an NPC placed in a gate. Read pulls fifteen fields in a fixed order, most of them as
/// single bytes, and Write sends them back with matching casts. The two methods must stay aligned
/// in both order and width.
/// </summary>
public class NpcRole : ConsoleApplication1.Complex {
    public int gateId;                    
    public int mode;                    
    public int wave;                    
    public int roleId;                    
    public int roleClass;                    
    public int modelId;                    
    public string name;                    
    public int pos;                    
    public int skillId;                    
    public int starId;                    
    public int angerMax;                    
    public int level;                    
    public int rebirth;                    
    public int npcType;                    
    public int element;                    

    public NpcRole():base(){

    }

    /// <summary>
    /// Only gateId is a full int. modelId and skillId are short-sized, and every other field except
    /// name is byte-sized.
    /// </summary>
    public override void Read(ReceiveMsg rm) {
        gateId = rm.ReceiveInt();
        mode = rm.ReceiveByte();
        wave = rm.ReceiveByte();
        roleId = rm.ReceiveByte();
        roleClass = rm.ReceiveByte();
        modelId = rm.ReceiveShort();
        name = rm.ReceiveString();
        pos = rm.ReceiveByte();
        skillId = rm.ReceiveShort();
        starId = rm.ReceiveByte();
        angerMax = rm.ReceiveByte();
        level = rm.ReceiveByte();
        rebirth = rm.ReceiveByte();
        npcType = rm.ReceiveByte();
        element = rm.ReceiveByte();
    }
					
	/// <summary>
	/// The casts drop high bits, so a level of 256 is sent as (byte)256 = 0, and a skillId of 70000
	/// as (short)70000 = 4464.
	/// </summary>
	public override void Write (Message msg) {
		msg.Send(gateId);
		msg.Send((byte)mode);
		msg.Send((byte)wave);
		msg.Send((byte)roleId);
		msg.Send((byte)roleClass);
		msg.Send((short)modelId);
		msg.Send(name);
		msg.Send((byte)pos);
		msg.Send((short)skillId);
		msg.Send((byte)starId);
		msg.Send((byte)angerMax);
		msg.Send((byte)level);
		msg.Send((byte)rebirth);
		msg.Send((byte)npcType);
		msg.Send((byte)element);
    }
}
