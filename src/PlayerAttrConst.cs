/// <summary>
/// Each attribute code is a distinct power of two, so codes combine with bitwise OR and are tested
/// with AND: ATTACK | HP is 5, and 5 &amp; HP is 4. Read and Write carry nothing.
/// </summary>
public class PlayerAttrConst : ConsoleApplication1.Complex {
    public const int ATTACK = 1;                    
    public const int DEFENCE = 2;                    
    public const int HP = 4;                    
    public const int SPEED = 8;                    
    public const int HIT = 16;                    
    public const int HITRES = 32;                    
    public const int CRIT = 64;                    
    public const int CRITRES = 128;                    

    public PlayerAttrConst():base(){

    }

    public override void Read(ReceiveMsg rm) {

    }
					
	public override void Write (Message msg) {

    }
}
