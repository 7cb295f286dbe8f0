/*
 * Records a buff effect type as a short, plus up and down counts as one byte each.
 */
using ConsoleApplication1;

/// <summary>
/// RoleBuffEffectSnap
/// </summary>
public class RoleBuffEffectSnap : Complex
{
	public int effectType;
	public int ups;
	public int downs;
	public RoleBuffEffectSnap()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		effectType = rm.ReceiveShort();
		// ups and downs are cast to byte in Write, so counts above 255 wrap.
		ups = rm.ReceiveByte();
		downs = rm.ReceiveByte();
	}
	
	public override void Write(Message msg)
	{
		msg.Send((short)effectType);
		msg.Send((byte)ups);
		msg.Send((byte)downs);
	}
}
