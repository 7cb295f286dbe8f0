/// <summary>
/// Describes one pet: ids, texts, model, element, area, camera and zoom settings. Read and Write
/// handle thirteen instance fields in the same order, and several of them are stored as ints but
/// sent as shorts or bytes.
/// </summary>
public class PetConfig : ConsoleApplication1.Complex {
    public const long REFRESH_TIME = 10800000;                    
    public int id;                    
    public string name;                    
    public string description;                    
    public string skillDesc;                    
    public int skillId;                    
    public int modelId;                    
    public int element;                    
    public int areaId;                    
    public int cameraType;                    
    public int isBoss;                    
    public int zoomRate;                    
    public int fullScreenZoomRate;                    
    public string rotatePos;                    

    public PetConfig():base(){

    }

    public override void Read(ReceiveMsg rm) {
        // id is read from a short slot, so ids above 32767 cannot be sent intact; for example,
        // (short)32768 is -32768.
        id = rm.ReceiveShort();
        name = rm.ReceiveString();
        description = rm.ReceiveString();
        skillDesc = rm.ReceiveString();
        skillId = rm.ReceiveInt();
        modelId = rm.ReceiveShort();
        element = rm.ReceiveByte();
        areaId = rm.ReceiveShort();
        cameraType = rm.ReceiveShort();
        // isBoss is an int sent as one byte, so only values from 0 to 255 come back unchanged.
        isBoss = rm.ReceiveByte();
        zoomRate = rm.ReceiveShort();
        fullScreenZoomRate = rm.ReceiveShort();
        rotatePos = rm.ReceiveString();
    }
					
	/// <summary>
	/// skillId is the only numeric field sent at full int width; the others are cast down to short
	/// or byte.
	/// </summary>
	public override void Write (Message msg) {
		msg.Send((short)id);
		msg.Send(name);
		msg.Send(description);
		msg.Send(skillDesc);
		msg.Send(skillId);
		msg.Send((short)modelId);
		msg.Send((byte)element);
		msg.Send((short)areaId);
		msg.Send((short)cameraType);
		msg.Send((byte)isBoss);
		msg.Send((short)zoomRate);
		msg.Send((short)fullScreenZoomRate);
		msg.Send(rotatePos);
    }
}
