/*
 * Moves a mall record between the ReceiveMsg and Message streams: Read and Write visit playerId,
 * mallId, refreshTime and excludeId in one order, so a new field must take the same slot in both
 * methods.
 */
using ConsoleApplication1;

public class ArenaMall : Complex {
	public const int TYPE_ARENA = 0;

	public const int TYPE_DREAM_PAGODA = 1;

	public long playerId;

	public string mallId;

	public long refreshTime;

	public string excludeId;

	
	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong ();
		mallId = rm.ReceiveString ();
		refreshTime = rm.ReceiveLong ();
		excludeId = rm.ReceiveString ();
	}
	public override void Write (Message msg)
	{
		msg.Send (playerId);
		msg.Send (mallId);
		msg.Send (refreshTime);
		msg.Send (excludeId);
	}

	#endregion
}
