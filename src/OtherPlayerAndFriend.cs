/// <summary>
/// Extends OtherPlayer's wire layout with a trailing int state, which is read and written after all
/// the inherited fields.
/// </summary>
public class OtherPlayerAndFriend : OtherPlayer {
    public int state;                    

    public OtherPlayerAndFriend():base(){

    }

    public override void Read(ReceiveMsg rm) {
        base.Read(rm);
        state = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		base.Write(msg);
		msg.Send(state);
    }
}
