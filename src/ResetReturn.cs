/*
 * Groups the items refunded on a reset into five Award lists: experience, equipment, skill,
 * rebirth and shape-shifting. They are serialized one after another.
 */
using System.Collections.Generic;
using ConsoleApplication1;

/// <summary>
/// 重生返还
/// </summary>
public class ResetReturn : Complex
{
	public List<Award> expReturn;
	public List<Award> equipReturn;
	public List<Award> skillReturn;
	public List<Award> rebirthReturn;
	public List<Award> shapeShiftingReturn;
	public ResetReturn()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// All five lists share one element type, so only their position tells them apart. Read and
		// Write must keep this exact order.
		expReturn = (List<Award>)(object)rm.ReceiveList(typeof(Award));
		equipReturn = (List<Award>)(object)rm.ReceiveList(typeof(Award));
		skillReturn = (List<Award>)(object)rm.ReceiveList(typeof(Award));
		rebirthReturn = (List<Award>)(object)rm.ReceiveList(typeof(Award));
		shapeShiftingReturn = (List<Award>)(object)rm.ReceiveList(typeof(Award));
	}
	
	public override void Write(Message msg)
	{
		msg.Send(expReturn);
		msg.Send(equipReturn);
		msg.Send(skillReturn);
		msg.Send(rebirthReturn);
		msg.Send(shapeShiftingReturn);
	}
}
