/*
 * Carries a sixteen-field attack definition of ints and strings interleaved from id through
 * soundEffect. Read and Write list the fields in the same sequence, and each value is read by a
 * type-specific call, so swapping two fields in only one method misreads every field after the
 * swap.
 */
using ConsoleApplication1;

public class AttackConst : Complex {
	public int id;

	public string name;

	public int shift;

	public int target;

	public int targetCount;

	public string artPlayType;

	public string artEffectA;

	public int artEffectAPos;

	public string artEffectABone;

	public string artEffectB;

	public int artBuffPos;

	public string artEffectC;

	public int artEffectCPos;

	public int element;

	public int boosFeatureTime;

	public string soundEffect;

	
	#region implemented abstract members of Complex

	/// <summary>
	/// Ints and strings follow no regular pattern: artEffectAPos, artBuffPos and artEffectCPos are
	/// ints placed between string effect names.
	/// </summary>
	public override void Read (ReceiveMsg rm)
	{
		id = rm.ReceiveInt ();
		name = rm.ReceiveString ();
		shift = rm.ReceiveInt ();
		target = rm.ReceiveInt ();
		targetCount = rm.ReceiveInt ();
		artPlayType = rm.ReceiveString ();
		artEffectA = rm.ReceiveString ();
		artEffectAPos = rm.ReceiveInt ();
		artEffectABone = rm.ReceiveString ();
		artEffectB = rm.ReceiveString ();
		artBuffPos = rm.ReceiveInt ();
		artEffectC = rm.ReceiveString ();
		artEffectCPos = rm.ReceiveInt ();
		element = rm.ReceiveInt ();
		boosFeatureTime = rm.ReceiveInt ();
		soundEffect = rm.ReceiveString ();
	}

	/// <summary>
	/// The type of each Send argument must match the Receive call at the same position in Read.
	/// </summary>
	public override void Write (Message msg)
	{
		msg.Send (id);
		msg.Send (name);
		msg.Send (shift);
		msg.Send (target);
		msg.Send (targetCount);
		msg.Send (artPlayType);
		msg.Send (artEffectA);
		msg.Send (artEffectAPos);
		msg.Send (artEffectABone);
		msg.Send (artEffectB);
		msg.Send (artBuffPos);
		msg.Send (artEffectC);
		msg.Send (artEffectCPos);
		msg.Send (element);
		msg.Send (boosFeatureTime);
		msg.Send (soundEffect);
	}

	#endregion
}
