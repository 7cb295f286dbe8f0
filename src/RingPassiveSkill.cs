using ConsoleApplication1;

/// <summary>
/// 符文中的被动技能
/// </summary>
public class RingPassiveSkill : Complex
{
	/// <summary>
	/// 没有技能
	/// </summary>
	public const int SKILL_LOCK = 0;
	/// <summary>
	/// 哪个技能也不是
	/// </summary>
	public const int SKILL_NONE = 32000;
	/// <summary>
	/// 攻击强化	
	/// </summary>
	public const int SKILL_ATTACK = 32001;
	/// <summary>
	/// 防御强化	
	/// </summary>
	public const int SKILL_DEFENCE = 32002;
	/// <summary>
	/// 体力强化	
	/// </summary>
	public const int SKILL_HP = 32003;
	/// <summary>
	/// 速度强化	
	/// </summary>
	public const int SKILL_SPEED = 32004;
	/// <summary>
	/// 命中强化	
	/// </summary>
	public const int SKILL_HIT = 32005;
	/// <summary>
	/// 命中抵抗强化	
	/// </summary>
	public const int SKILL_HITRES = 32006;
	/// <summary>
	/// 暴击强化	
	/// </summary>
	public const int SKILL_CRIT = 32007;
	/// <summary>
	/// 暴击抵抗强化	
	/// </summary>
	public const int SKILL_CRITRES = 32008;
    /// <summary>
    /// 被动冰冻概率强化
    /// </summary>
    public const int SKILL_HIT_FREEZE = 32010;
    /// <summary>
    /// 被动中毒概率强化
    /// </summary>
    public const int SKILL_HIT_POISON = 32011;
    /// <summary>
    /// 被动麻痹概率强化
    /// </summary>
    public const int SKILL_HIT_NUMB = 32012;
    /// <summary>
    /// 被动混乱概率强化
    /// </summary>
    public const int SKILL_HIT_CHAOS = 32013;
    /// <summary>
    /// 被动烧伤概率强化
    /// </summary>
    public const int SKILL_HIT_BURN = 32014;

	/// <summary>
	/// 效果ID
	/// </summary>
	public int effectId;
	/// <summary>
	/// 数值
	/// </summary>
	public double val;
	/// <summary>
	/// effectId is usually one of the SKILL_ constants; val is a double.
	/// </summary>
	public RingPassiveSkill()
	{
		
	}
	/// <summary>
	/// int then double; the double's width on the wire is set by ReceiveDouble.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		effectId = rm.ReceiveInt();
		val = rm.ReceiveDouble();
	}
	
	/// <summary>
	/// Mirrors Read.
	/// </summary>
	public override void Write(Message msg)
	{
		msg.Send(effectId);
		msg.Send(val.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
