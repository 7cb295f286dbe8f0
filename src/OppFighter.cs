using System.Collections.Generic;

/// <summary>
/// Describes an opponent's fighter: a flag, an id and a level, followed by an int list of skills,
/// serialized in that order.
/// </summary>
public class OppFighter : ConsoleApplication1.Complex {
    public bool canFight;                    
    public int fighterId;                    
    public int level;                    
    public List<int> skills;                    

    public OppFighter():base(){

    }

    public override void Read(ReceiveMsg rm) {
        canFight = rm.ReceiveBool();
        fighterId = rm.ReceiveInt();
        level = rm.ReceiveInt();
        // The double cast is checked at run time and throws if ReceiveList yields anything other
        // than a List<int>.
        skills = (System.Collections.Generic.List<int>)(object)rm.ReceiveList(typeof(int));
    }
					
	public override void Write (Message msg) {
		msg.Send(canFight);
		msg.Send(fighterId);
		msg.Send(level);
		msg.Send(skills);
    }
}
