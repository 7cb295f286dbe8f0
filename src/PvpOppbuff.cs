using ConsoleApplication1;

/// <summary>
/// 后台可配置挑战对手 Buff 属性
/// </summary>
public class PvpOppbuff : Complex
{
	/// <summary>
	/// 等级
	/// </summary>
	public int level;
	/// <summary>
	/// 攻击加成
	/// </summary>
	public float generalBuff;
	/// <summary>
	/// 防御加成
	/// </summary>
	public float superBuff;
	/// <summary>
	/// 生命加成
	/// </summary>
	public float bloodBuff;

	public PvpOppbuff()
	{
	}

	/// <summary>
	/// One int level, then three floats in the order attack, defence, life.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		level = rm.ReceiveInt();
		generalBuff = rm.ReceiveFloat();
		superBuff = rm.ReceiveFloat();
		bloodBuff = rm.ReceiveFloat();
	}

	public override void Write(Message msg)
	{
		msg.Send(level);
		msg.Send(generalBuff);
		msg.Send(superBuff);
		msg.Send(bloodBuff);
	}
}
