/// <summary>
/// Describes one battle unit owned by a player, with its position, two level values and a creation
/// time.
/// </summary>
public class PlayerBattleUnit : ConsoleApplication1.Complex {
    public long id;                    
    public int unitId;                    
    public int position;                    
    public int humanLevel;                    
    public int dollLevel;                    
    public long createTime;                    

    public PlayerBattleUnit():base(){

    }

    public override void Read(ReceiveMsg rm) {
        // The record starts and ends with a long (id and createTime) and carries four ints between
        // them; Write sends the same sequence.
        id = rm.ReceiveLong();
        unitId = rm.ReceiveInt();
        position = rm.ReceiveInt();
        humanLevel = rm.ReceiveInt();
        dollLevel = rm.ReceiveInt();
        createTime = rm.ReceiveLong();
    }
					
	public override void Write (Message msg) {
		msg.Send(id);
		msg.Send(unitId);
		msg.Send(position);
		msg.Send(humanLevel);
		msg.Send(dollLevel);
		msg.Send(createTime);
    }
}
