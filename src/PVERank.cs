/// <summary>
/// Appends a league name and a star count after BaseRank's fields, in the same order on Read and
/// Write.
/// </summary>
public class PVERank : BaseRank {
    public string leagueName;                    
    public int star;                    

    public PVERank():base(){

    }

    public override void Read(ReceiveMsg rm) {
        base.Read(rm);
        leagueName = rm.ReceiveString();
        star = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		base.Write(msg);
		msg.Send(leagueName);
		msg.Send(star);
    }
}
