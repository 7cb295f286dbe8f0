/// <summary>
/// Serializes nothing: it has no fields, Read takes nothing from rm and Write sends nothing.
/// </summary>
public class PlayerExtend : ConsoleApplication1.Complex {

    public PlayerExtend():base(){

    }

    public override void Read(ReceiveMsg rm) {

    }
					
	public override void Write (Message msg) {

    }
}
