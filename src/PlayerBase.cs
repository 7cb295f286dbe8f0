/// <summary>
/// Carries the minimal player identity, a long id and then a name, read and written in that order.
/// </summary>
public class PlayerBase : ConsoleApplication1.Complex {
    public long playerId;                    
    public string name;                    

    public PlayerBase():base(){

    }

    public override void Read(ReceiveMsg rm) {
        playerId = rm.ReceiveLong();
        name = rm.ReceiveString();
    }
					
	public override void Write (Message msg) {
		msg.Send(playerId);
		msg.Send(name);
    }
}
