/*
 * Defines a hero's configuration: identity, text, star, class, skill ids, display flag, attribute
 * text, a nested PlayerRoleAttr, quality, per-stat rates and element. Read and Write follow one
 * long fixed sequence with mixed widths. Changing any field's width or position on one side
 * misaligns every later field, so both methods must change together.
 */
using ConsoleApplication1;

/// <summary>
/// 角色配置
/// </summary>
public class RoleConfig : Complex
{
    /// <summary>
    /// 输出
    /// </summary>
    public const int ROLE_CLASS_DPS = 1;
    /// <summary>
    /// 肉盾
    /// </summary>
    public const int ROLE_CLASS_T = 2;
    /// <summary>
    /// 辅助
    /// </summary>
    public const int ROLE_CLASS_HELP = 3;
    /// <summary>
    /// 治疗
    /// </summary>
    public const int ROLE_CLASS_HEAL = 4;
    /// <summary>
    /// Sex codes; sex itself is sent as a full int.
    /// </summary>
    public const int SEX_MAN = 1;
    public const int SEX_WOMAN = 2;

    /// <summary>
    /// 英雄Id
    /// </summary>
    public int id;
    /// <summary>
    /// 是否主角
    /// </summary>
    public bool isMaster;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
	/// <summary>
	/// 性别
	/// </summary>
	public int sex;
    /// <summary>
    /// 武器名称
    /// </summary>
    public string weaponName;
    /// <summary>
    /// 描述
    /// </summary>
    public string description;
    /// <summary>
    /// starId travels as a byte, while star is a separate string.
    /// </summary>
    public int starId;
    public string star;
    public int roleClass;
    public int normalAttack;
    public int skill1;
    public int skill2;
    public int skill3;
    /// <summary>
    /// 推荐的需要展示的技能
    /// </summary>
    public int skill4;
    public bool display;
    /// <summary>
    /// 属性系
    /// </summary>
    public string attribute;
    /// <summary>
    /// 英雄属性
    /// </summary>
    public PlayerRoleAttr attr;
    /// <summary>
    /// 品质
    /// </summary>
    public int quality;
    /// <summary>
    /// Eight per-stat rate fields; only maxHpRate uses a full int on the wire, and the others are
    /// shorts.
    /// </summary>
    public int attackRate;
    public int defenceRate;
    public int maxHpRate;
    public int speedRate;
    public int hitRate;
    public int hitResRate;
    public int critRate;
    public int critResRate;
    public int element;

	public RoleConfig()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// id is a single byte, so hero ids above 255 do not survive Write's cast.
		id = rm.ReceiveByte();
		isMaster = rm.ReceiveBool();
		name = rm.ReceiveString();
		sex = rm.ReceiveInt();
		weaponName = rm.ReceiveString();
		description = rm.ReceiveString();
		starId = rm.ReceiveByte();
		star = rm.ReceiveString();
		roleClass = rm.ReceiveByte();
		normalAttack = rm.ReceiveByte();
		// skill1–skill4 are shorts, while normalAttack is only a byte.
		skill1 = rm.ReceiveShort();
		skill2 = rm.ReceiveShort();
		skill3 = rm.ReceiveShort();
		skill4 = rm.ReceiveShort();
		display = rm.ReceiveBool();
		attribute = rm.ReceiveString();
		// attr is decoded as a nested object in the middle of the sequence; its own field layout
		// sits between attribute and quality.
		attr = (PlayerRoleAttr)rm.ReceiveObj(typeof(PlayerRoleAttr));
		quality = rm.ReceiveByte();
		attackRate = rm.ReceiveShort();
		defenceRate = rm.ReceiveShort();
		// maxHpRate is the one rate read as an int, so the stream holds four bytes here.
		maxHpRate = rm.ReceiveInt();
		speedRate = rm.ReceiveShort();
		hitRate = rm.ReceiveShort();
		hitResRate = rm.ReceiveShort();
		critRate = rm.ReceiveShort();
		critResRate = rm.ReceiveShort();
		// element is a full int here, unlike the byte-packed element in Role.
		element = rm.ReceiveInt();
	}
	
	public override void Write(Message msg)
	{
		msg.Send((byte)id);
		msg.Send(isMaster);
		msg.Send(name);
		msg.Send(sex);
		msg.Send(weaponName);
		msg.Send(description);
		msg.Send((byte)starId);
		msg.Send(star);
		msg.Send((byte)roleClass);
		msg.Send((byte)normalAttack);
		msg.Send((short)skill1);
		msg.Send((short)skill2);
		msg.Send((short)skill3);
		msg.Send((short)skill4);
		msg.Send(display);
		msg.Send(attribute);
		msg.Send(attr);
		msg.Send((byte)quality);
		msg.Send((short)attackRate);
		msg.Send((short)defenceRate);
		msg.Send(maxHpRate);
		msg.Send((short)speedRate);
		msg.Send((short)hitRate);
		msg.Send((short)hitResRate);
		msg.Send((short)critRate);
		msg.Send((short)critResRate);
		msg.Send(element);
	}
}
