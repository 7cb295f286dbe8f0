/// <summary>
/// Extends BaseRank's layout: both methods handle the base's rank, name, head and uid first, then
/// leagueName, fighting and level, so the base calls must stay first.
/// </summary>
public class ArenaRank : BaseRank {
	public string leagueName;

	public int fighting;

	public int level;

	
	#region implemented abstract members of Complex

	public override void Read (ReceiveMsg rm)
	{
		base.Read (rm);
		leagueName = rm.ReceiveString ();
		fighting = rm.ReceiveInt ();
		level = rm.ReceiveInt ();
	}

	public override void Write (Message msg)
	{
		base.Write (msg);
		msg.Send (leagueName);
		msg.Send (fighting);
		msg.Send (level);
	}

	#endregion
}
