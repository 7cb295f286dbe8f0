using System.Collections.Generic;

/// <summary>
/// Holds campaign progress: section and box lists, followed by the highest normal and elite gate
/// ids.
/// </summary>
public class PlayerCareer : ConsoleApplication1.Complex {
    public const int MODE_NORMAL = 0;                    
    public const int MODE_ELITE = 1;                    
    public List<SectionInfo> careerInfo;                    
    public List<SectionBoxInfo> boxInfo;                    
    public int maxGateId;                    
    public int maxEliteGateId;                    

    public PlayerCareer():base(){

    }

    public override void Read(ReceiveMsg rm) {
        // The lists come first. Each cast through object throws at run time if ReceiveList returns
        // a different list type.
        careerInfo = (System.Collections.Generic.List<SectionInfo>)(object)rm.ReceiveList(typeof(SectionInfo));
        boxInfo = (System.Collections.Generic.List<SectionBoxInfo>)(object)rm.ReceiveList(typeof(SectionBoxInfo));
        maxGateId = rm.ReceiveInt();
        maxEliteGateId = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		msg.Send(careerInfo);
		msg.Send(boxInfo);
		// Both gate ids go out at full int width after the lists, matching the order in which Read
		// takes them.
		msg.Send(maxGateId);
		msg.Send(maxEliteGateId);
    }
}
