/// <summary>
/// Records a completed order with player, account and server identity, terminal and channel
/// details, the diamond amount, the mall id and a charge total. Read and Write move the eleven
/// fields in one fixed order.
/// </summary>
public class OrderSuccess : ConsoleApplication1.Complex {
    public long id;                    
    public long playerId;                    
    public long accountId;                    
    public string serverId;                    
    public string username;                    
    public string name;                    
    public int diamond;                    
    public int mallId;                    
    public string terminal;                    
    public string publishChannel;                    
    public int totalCharge;                    

    public OrderSuccess():base(){

    }

    public override void Read(ReceiveMsg rm) {
        // Three longs lead the stream, then strings and ints interleave, so inserting a field
        // anywhere shifts every later read.
        id = rm.ReceiveLong();
        playerId = rm.ReceiveLong();
        accountId = rm.ReceiveLong();
        serverId = rm.ReceiveString();
        username = rm.ReceiveString();
        name = rm.ReceiveString();
        diamond = rm.ReceiveInt();
        // mallId goes out here as a full int, the same width Mall uses for its own mallId.
        mallId = rm.ReceiveInt();
        terminal = rm.ReceiveString();
        publishChannel = rm.ReceiveString();
        totalCharge = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		msg.Send(id);
		msg.Send(playerId);
		msg.Send(accountId);
		msg.Send(serverId);
		msg.Send(username);
		msg.Send(name);
		msg.Send(diamond);
		msg.Send(mallId);
		msg.Send(terminal);
		msg.Send(publishChannel);
		msg.Send(totalCharge);
    }
}
