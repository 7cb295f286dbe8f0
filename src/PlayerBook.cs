/// <summary>
/// Holds one book's id, level and skill as byte-sized values, plus three SimpleRoleAttr objects.
/// </summary>
public class PlayerBook : ConsoleApplication1.Complex {
    public int bookId;                    
    public int level;                    
    public int skill;                    
    public SimpleRoleAttr prePoint;                    
    public SimpleRoleAttr preAttr;                    
    public SimpleRoleAttr attr;                    

    public PlayerBook():base(){

    }

    public override void Read(ReceiveMsg rm) {
        bookId = rm.ReceiveByte();
        level = rm.ReceiveByte();
        skill = rm.ReceiveByte();
        // The three attribute objects are read in sequence, so prePoint, preAttr and attr are told
        // apart only by position. Each cast throws if another type comes back.
        prePoint = (SimpleRoleAttr)rm.ReceiveObj(typeof(SimpleRoleAttr));
        preAttr = (SimpleRoleAttr)rm.ReceiveObj(typeof(SimpleRoleAttr));
        attr = (SimpleRoleAttr)rm.ReceiveObj(typeof(SimpleRoleAttr));
    }
					
	public override void Write (Message msg) {
		// Values over 255 wrap when cast: (byte)256 is 0.
		msg.Send((byte)bookId);
		msg.Send((byte)level);
		msg.Send((byte)skill);
		msg.Send(prePoint);
		msg.Send(preAttr);
		msg.Send(attr);
    }
}
