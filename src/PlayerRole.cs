using ConsoleApplication1;

public class PlayerRole : Complex
{
	/// <summary>
	/// 角色是男的 召唤师
	/// </summary>
	public const int ROLE_TYPE_MASTER = 1;
	/// <summary>
	/// 角色是女的 萝莉
	/// </summary>
	public const int ROLE_TYPE_LOLI = 0;
	/// <summary>
	/// 人物最大转生数
	/// </summary>
	public const int MAX_REBIRTH = 11;
	/// <summary>
	/// 人物最大等级
	/// </summary>
	public const int MAX_LEVEL = 100;
	/// <summary>
	/// 基础怒气上限
	/// </summary>
	public const int BASE_ANGER_SS = 50;
	/// <summary>
	/// 最大怒气
	/// </summary>
	public const int MAX_ANGER = 100;
	/// <summary>
	/// 变身等级限制
	/// </summary>
	public const int SHAPE_SHIFTING_LEVEL = 12;
	/// <summary>
	/// 标记为空
	/// </summary>
	public const int MARK_NOT = 0;
	/// <summary>
	/// 标记为PVP防守队伍
	/// </summary>
	public const int MARK_PVP_DEFEND = 1;
	/// <summary>
	/// 技能养成1级开启
	/// </summary>
	public const int SKILL_OPEN_LEVEL_1 = 0;
	/// <summary>
	/// 技能养成10级开启
	/// </summary>
	public const int SKILL_OPEN_LEVEL_2 = 10;
	/// <summary>
	/// 技能养成20级开启
	/// </summary>
	public const int SKILL_OPEN_LEVEL_3 = 20;
	/// <summary>
	/// 技能养成30级开启
	/// </summary>
	public const int SKILL_OPEN_LEVEL_4 = 30;
	/// <summary>
	/// 表里的唯id
	/// </summary>
	public int roleId;
	/// <summary>
	/// 等级
	/// </summary>
	public int level;
	/// <summary>
	/// 此时的经验
	/// </summary>
	public int exp;
	/// <summary>
	/// 此等级的最大经验+1
	/// </summary>
	public int levelMaxExp;
	/// <summary>
	/// 怒气
	/// </summary>
	public int angerMax;
	/// <summary>
	/// 星级类型
	/// </summary>
	public int starType;
	/// <summary>
	/// 属性
	/// </summary>
	public int element;
	/// <summary>
	/// 所穿的套装
	/// </summary>
	public int suit;
	/// <summary>
	/// 转生
	/// </summary>
	public int rebirth;
	/// <summary>
	/// 角色类型,male 男的，famale 女的
	/// </summary>
	public int roleType;
	/// <summary>
	/// 角色是否变身过
	/// </summary>
	public bool shapeShifting;
	/// <summary>
	/// 基础属性
	/// </summary>
	public PlayerRoleAttr basicAttr;
	/// <summary>
	/// 战斗属性
	/// </summary>
	public PlayerRoleAttr attr;
	/// <summary>
	/// 技能1等级
	/// </summary>
	public int skill1Level;
	/// <summary>
	/// 技能2等级
	/// </summary>
	public int skill2Level;
	/// <summary>
	/// 技能3等级
	/// </summary>
	public int skill3Level;
	/// <summary>
	/// 技能4等级
	/// </summary>
	public int skill4Level;
	/// <summary>
	/// 宝石
	/// </summary>
	public int gemId;

	public PlayerRole()
	{
	}

	/// <summary>
	/// Most numbers travel as single bytes; only exp and levelMaxExp are full ints and gemId a
	/// short.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		// Byte fields: roleId, level, angerMax and the rest must fit one byte, so level 100 and
		// MAX_ANGER 100 fit.
		roleId = rm.ReceiveByte();
		level = rm.ReceiveByte();
		exp = rm.ReceiveInt();
		levelMaxExp = rm.ReceiveInt();
		angerMax = rm.ReceiveByte();
		starType = rm.ReceiveByte();
		element = rm.ReceiveByte();
		suit = rm.ReceiveByte();
		rebirth = rm.ReceiveByte();
		roleType = rm.ReceiveByte();
		shapeShifting = rm.ReceiveBool();
		// Two PlayerRoleAttr records follow back to back, basic first, then battle.
		basicAttr = (PlayerRoleAttr)rm.ReceiveObj(typeof(PlayerRoleAttr));
		attr = (PlayerRoleAttr)rm.ReceiveObj(typeof(PlayerRoleAttr));
		skill1Level = rm.ReceiveByte();
		skill2Level = rm.ReceiveByte();
		skill3Level = rm.ReceiveByte();
		skill4Level = rm.ReceiveByte();
		// gemId is a short on the wire, so ids above the short range wrap.
		gemId = rm.ReceiveShort();
	}

	/// <summary>
	/// Every cast here must match the Receive width used at the same place in Read.
	/// </summary>
	public override void Write(Message msg)
	{
		msg.Send((byte)roleId);
		msg.Send((byte)level);
		msg.Send(exp);
		msg.Send(levelMaxExp);
		msg.Send((byte)angerMax);
		msg.Send((byte)starType);
		msg.Send((byte)element);
		msg.Send((byte)suit);
		msg.Send((byte)rebirth);
		msg.Send((byte)roleType);
		msg.Send(shapeShifting);
		msg.Send(basicAttr);
		msg.Send(attr);
		msg.Send((byte)skill1Level);
		msg.Send((byte)skill2Level);
		msg.Send((byte)skill3Level);
		msg.Send((byte)skill4Level);
		msg.Send((short)gemId);
	}
}
