/*
 * Holds fixed game counts and ids as constants. Read and Write are empty, so an instance neither
 * consumes nor sends anything.
 */
using ConsoleApplication1;

public class CommontConst : Complex
{
	public const int ARENA_DAILY_COUNT = 5;
	public const int HELP_COUNT = 20;
	public const int PET_BATTLE_ROLE_ID = 9999;
	public const int PET_BATTLE_ROLE_POS = 99;

	public CommontConst()
	{ }
	public override void Read(ReceiveMsg rm)
	{ }
	public override void Write(Message msg)
	{ }
}
