/*
 * Read and Write are empty, so this type puts no fields of its own on the stream.
 */
using ConsoleApplication1;

public class BaseEntity : Complex {
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		
	}

	public override void Write (Message msg)
	{
		
	}
	#endregion
}
