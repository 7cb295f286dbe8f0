/// <summary>
/// Serializes nothing: it has no fields, Read takes nothing from rm and Write sends nothing.
/// </summary>
public class Notify : ConsoleApplication1.Complex {

    public Notify():base(){

    }

    public override void Read(ReceiveMsg rm) {

    }
					
	public override void Write (Message msg) {

    }
}
