/*
 * Declares a record with no fields, whose Read and Write neither consume nor send anything.
 */
using ConsoleApplication1;

//节日奖励
public class FestivalGift : Complex
{
	public FestivalGift()
	{ }
	public override void Read(ReceiveMsg rm)
	{ }
	public override void Write(Message msg)
	{ }
}
