/*
 * Holds a bonus value followed by a list of SingleMission entries, serialized in that order.
 */
using System.Collections.Generic;

public class Mission : ConsoleApplication1.Complex {
    public int bonus;                    
    public List<SingleMission> missionList;                    

    public Mission():base(){

    }

    public override void Read(ReceiveMsg rm) {
        bonus = rm.ReceiveInt();
        // The cast through object is checked at run time and throws if ReceiveList returns
        // anything other than a List<SingleMission>.
        missionList = (List<SingleMission>)(object)rm.ReceiveList(typeof(SingleMission));
    }
					
	public override void Write (Message msg) {
		msg.Send(bonus);
		msg.Send(missionList);
    }
}
