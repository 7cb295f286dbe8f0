using System.Collections.Generic;

/// <summary>
/// Holds a refresh timestamp and a list of PlaceInfo entries, sent in that order.
/// </summary>
public class PetPlace : ConsoleApplication1.Complex {
    public long refreshTime;                    
    public List<PlaceInfo> petInfoList;                    

    public PetPlace():base(){

    }

    public override void Read(ReceiveMsg rm) {
        refreshTime = rm.ReceiveLong();
        // The list cast is checked at run time and throws if the list has another element type.
        petInfoList = (System.Collections.Generic.List<PlaceInfo>)(object)rm.ReceiveList(typeof(PlaceInfo));
    }
					
	public override void Write (Message msg) {
		msg.Send(refreshTime);
		msg.Send(petInfoList);
    }
}
