using System.Collections.Generic;

/// <summary>
/// Tracks a player's activity totals, an exchange string, a role id and two int lists of levels,
/// serialized in that order.
/// </summary>
public class PlayerActivity : ConsoleApplication1.Complex {
    public int totalCharge;                    
    public int totalCost;                    
    public string receiveExchange;                    
    public int roleId;                    
    public List<int> receiveChargeLevels;                    
    public List<int> receiveCostLevels;                    

    public PlayerActivity():base(){

    }

    public override void Read(ReceiveMsg rm) {
        totalCharge = rm.ReceiveInt();
        totalCost = rm.ReceiveInt();
        receiveExchange = rm.ReceiveString();
        roleId = rm.ReceiveInt();
        // Both lists use the same ReceiveList(typeof(int)) call, so only their position tells them
        // apart: charge levels come first and cost levels second. Each cast throws at run time on
        // another list type.
        receiveChargeLevels = (System.Collections.Generic.List<int>)(object)rm.ReceiveList(typeof(int));
        receiveCostLevels = (System.Collections.Generic.List<int>)(object)rm.ReceiveList(typeof(int));
    }
					
	public override void Write (Message msg) {
		msg.Send(totalCharge);
		msg.Send(totalCost);
		msg.Send(receiveExchange);
		msg.Send(roleId);
		msg.Send(receiveChargeLevels);
		msg.Send(receiveCostLevels);
    }
}
