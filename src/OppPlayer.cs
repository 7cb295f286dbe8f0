/// <summary>
/// Carries an opponent's id, name, head, rank and gold. The long id comes first, and the rest
/// follow in the order Write sends them.
/// </summary>
public class OppPlayer : ConsoleApplication1.Complex {
    public long playerId;                    
    public string name;                    
    public int head;                    
    public int rank;                    
    public int gold;                    

    public OppPlayer():base(){

    }

    public override void Read(ReceiveMsg rm) {
        // playerId is a long, while the other numeric fields travel as ints.
        playerId = rm.ReceiveLong();
        name = rm.ReceiveString();
        head = rm.ReceiveInt();
        rank = rm.ReceiveInt();
        gold = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		msg.Send(playerId);
		msg.Send(name);
		msg.Send(head);
		msg.Send(rank);
		msg.Send(gold);
    }
}
