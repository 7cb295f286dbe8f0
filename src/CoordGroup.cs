/*
 * Declares a record with no fields, whose Read and Write neither consume nor send anything.
 */
using ConsoleApplication1;

//座位整合配   
public class CoordGroup : Complex
{
	public CoordGroup()
	{ }
	public override void Read(ReceiveMsg rm)
	{ }
	public override void Write(Message msg)
	{ }
}
