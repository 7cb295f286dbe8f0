/*
 * Carries a challenge gate definition of seventeen fields: an id, five strings, five ints, two int
 * lists and four more strings. It also names type codes 0 and 1 and mode codes 0 to 4. Read and
 * Write list the fields in one order that both must keep.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class ChallengeDefine : Complex {
	public const int TYPE_NORMAL = 0;

	public const int TYPE_ROUND_LIMIT = 1;

	public const int MODE_EASY = 0;
	
	public const int MODE_NORMAL = 1;

	public const int MODE_HARD = 2;

	public const int MODE_NIGHTMARE = 3;

	public const int MODE_DIRE = 4;

	public int gateId;

	public string name;

	public string subTitle;

	public string description;

	public string advice;

	public string roleAdvice;

	public int type;

	public int enterLimit;

	public int timesLimit;

	public int maxRound;

	public int maxWave;

	public List<int> levelLimits;

	public List<int> starConditions;

	public string module;

	public string icon1;

	public string icon2;

	public string fightScence;

	#region implemented abstract members of Complex
	public override void Read (ReceiveMsg rm)
	{
		gateId = rm.ReceiveInt ();
		name = rm.ReceiveString ();
		subTitle = rm.ReceiveString ();
		description = rm.ReceiveString ();
		advice = rm.ReceiveString ();
		roleAdvice = rm.ReceiveString ();
		// Five ints run from type to maxWave with no string between them, so an extra or missing
		// int here shifts every later field.
		type = rm.ReceiveInt ();
		enterLimit = rm.ReceiveInt ();
		timesLimit = rm.ReceiveInt ();
		maxRound = rm.ReceiveInt ();
		maxWave = rm.ReceiveInt ();
		// levelLimits and starConditions both arrive through ReceiveList as int lists; the as cast
		// yields null if the result is of another type.
		levelLimits = rm.ReceiveList (typeof(int)) as List<int>;
		starConditions = rm.ReceiveList (typeof(int)) as List<int>;
		module = rm.ReceiveString ();
		icon1 = rm.ReceiveString ();
		icon2 = rm.ReceiveString ();
		fightScence = rm.ReceiveString ();
	}

	public override void Write (Message msg)
	{
		msg.Send (gateId);
		msg.Send (name);
		msg.Send (subTitle);
		msg.Send (description);
		msg.Send (advice);
		msg.Send (roleAdvice);
		msg.Send (type);
		msg.Send (enterLimit);
		msg.Send (timesLimit);
		msg.Send (maxRound);
		msg.Send (maxWave);
		msg.Send (levelLimits);
		msg.Send (starConditions);
		msg.Send (module);
		msg.Send (icon1);
		msg.Send (icon2);
		msg.Send (fightScence);
	}
	#endregion
}
