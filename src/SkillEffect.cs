/// <summary>
/// Round-trips one skill effect record of fourteen fields: ints at full width, with three strings
/// (effectValue, buffInfo, damageBouns) at fixed positions among them. Read consumes the fields in
/// exactly the order Write sends them.
/// </summary>
public class SkillEffect : ConsoleApplication1.Complex
{
	/// <summary>
	/// Neither Read nor Write refers to SKILL_TYPE_TREAT; it is only a named value.
	/// </summary>
	public const int SKILL_TYPE_TREAT = 1;

	public int id;

	public int targetType;

	public int effectType;

	public int useType;

	public string effectValue;

	public int effectRound;

	public int enablePassiveBuff;

	public string buffInfo;

	public int effectProb;

	public int hitBouns;

	public int critBouns;

	public string damageBouns;

	public int attackerAnger;

	public int defenceAnger;

	public SkillEffect()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		targetType = rm.ReceiveInt();
		effectType = rm.ReceiveInt();
		useType = rm.ReceiveInt();
		// The string contents are passed through as-is; nothing here parses effectValue, buffInfo
		// or damageBouns.
		effectValue = rm.ReceiveString();
		effectRound = rm.ReceiveInt();
		enablePassiveBuff = rm.ReceiveInt();
		buffInfo = rm.ReceiveString();
		effectProb = rm.ReceiveInt();
		hitBouns = rm.ReceiveInt();
		critBouns = rm.ReceiveInt();
		damageBouns = rm.ReceiveString();
		attackerAnger = rm.ReceiveInt();
		defenceAnger = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(targetType);
		msg.Send(effectType);
		msg.Send(useType);
		msg.Send(effectValue);
		msg.Send(effectRound);
		msg.Send(enablePassiveBuff);
		msg.Send(buffInfo);
		msg.Send(effectProb);
		msg.Send(hitBouns);
		msg.Send(critBouns);
		msg.Send(damageBouns);
		msg.Send(attackerAnger);
		msg.Send(defenceAnger);
	}
}
