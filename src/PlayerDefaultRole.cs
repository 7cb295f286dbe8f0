using System.Collections.Generic;

/// <summary>
/// Holds three int id lists sent in a fixed order; the string constants are not part of the
/// payload.
/// </summary>
public class PlayerDefaultRole : ConsoleApplication1.Complex {
    /// <summary>
    /// These const strings are compiled into the code that uses them, so changing one means
    /// rebuilding its callers.
    /// </summary>
    public const string TYPE_GEM_ATK = "ATK";                    
    public const string TYPE_GEM_DEF = "DEF";                    
    public const string TYPE_GEM_HEAL = "HEAL";                    
    public const string TYPE_GEM_SPD = "SPD";                    
    public List<int> rIds;                    //人偶的ids
    public List<int> gIds;                    //兵魂的ids
    public List<int> pIds;                    //伙伴

    public PlayerDefaultRole():base(){

    }

    public override void Read(ReceiveMsg rm) {
        // All three lists use identical reads, so only their order separates rIds, gIds and pIds,
        // and Write must send them in that same order.
        rIds = (System.Collections.Generic.List<int>)(object)rm.ReceiveList(typeof(int));
        gIds = (System.Collections.Generic.List<int>)(object)rm.ReceiveList(typeof(int));
        pIds = (System.Collections.Generic.List<int>)(object)rm.ReceiveList(typeof(int));
    }
					
	public override void Write (Message msg) {
		msg.Send(rIds);
		msg.Send(gIds);
		msg.Send(pIds);
    }
}
