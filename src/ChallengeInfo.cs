/*
 * Serializes a gate's progress: gateId, an int list of stars, times, and five Award lists named
 * loots1 to loots5. Read and Write mirror that order exactly.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class ChallengeInfo : Complex {

	public int gateId;

	public List<int> stars;

	public int times;

	public List<Award> loots1;

	public List<Award> loots2;

	public List<Award> loots3;

	public List<Award> loots4;

	public List<Award> loots5;

	public ChallengeInfo(){
	}

	public override void Read (ReceiveMsg rm)
	{
		gateId = rm.ReceiveInt ();
		stars = rm.ReceiveList (typeof(int)) as List<int>;
		times = rm.ReceiveInt ();
		// The five loot lists are read back to back in numbered order, and Write must send them
		// the same way.
		loots1 = rm.ReceiveList(typeof(Award)) as List<Award>;
		loots2 = rm.ReceiveList(typeof(Award)) as List<Award>;
		loots3 = rm.ReceiveList(typeof(Award)) as List<Award>;
		loots4 = rm.ReceiveList(typeof(Award)) as List<Award>;
		loots5 = rm.ReceiveList(typeof(Award)) as List<Award>;
	}
	
	public override void Write (Message msg)
	{
		msg.Send (gateId);
		msg.Send (stars);
		msg.Send (times);
		msg.Send (loots1);
		msg.Send (loots2);
		msg.Send (loots3);
		msg.Send (loots4);
		msg.Send (loots5);
	}
}
