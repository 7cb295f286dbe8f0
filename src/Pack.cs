/// <summary>
/// Describes a bag slot: goods id, count, type and lock flag.
/// </summary>
public class Pack : ConsoleApplication1.Complex {
    public int goodsId;                    
    public int goodsCount;                    
    public int goodsType;                    
    public bool packLock;                    

    public Pack():base(){

    }

    public override void Read(ReceiveMsg rm) {
        goodsId = rm.ReceiveInt();
        goodsCount = rm.ReceiveShort();
        goodsType = rm.ReceiveByte();
        packLock = rm.ReceiveBool();
    }
					
	public override void Write (Message msg) {
		msg.Send(goodsId);
		// goodsCount goes out as a short, so counts above 32767 wrap: (short)40000 is -25536.
		msg.Send((short)goodsCount);
		msg.Send((byte)goodsType);
		msg.Send(packLock);
    }
}
