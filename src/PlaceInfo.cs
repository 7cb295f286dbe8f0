/// <summary>
/// Places a pet in a gate at x and y with a quality value.
/// </summary>
public class PlaceInfo : ConsoleApplication1.Complex {
    public int gateId;                    
    public int petId;                    
    public int x;                    
    public int y;                    
    public int quality;                    

    public PlaceInfo():base(){

    }

    public override void Read(ReceiveMsg rm) {
        gateId = rm.ReceiveInt();
        petId = rm.ReceiveInt();
        // x and y are read as shorts, so coordinates must stay within -32768 to 32767, and quality
        // must fit in one byte.
        x = rm.ReceiveShort();
        y = rm.ReceiveShort();
        quality = rm.ReceiveByte();
    }
					
	public override void Write (Message msg) {
		msg.Send(gateId);
		msg.Send(petId);
		msg.Send((short)x);
		msg.Send((short)y);
		msg.Send((byte)quality);
    }
}
