/*
 * Holds tower constants only. Read and Write are empty, so an instance carries no data on the
 * stream.
 */
using ConsoleApplication1;

public class DreamPagodaConst : Complex
{
	public const int PROGRESS_MAX = 15;

	public const int TYPE_PLAYER = 1;
	public const int TYPE_NPC = 2;

	public DreamPagodaConst()
	{ }
	public override void Read(ReceiveMsg rm)
	{ }
	public override void Write(Message msg)
	{ }
}
