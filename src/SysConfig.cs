/*
 * Carries a configuration snapshot: an int index, a version string, maxChapter, a list of
 * GateDefine, a second version string and a list of UserHead, read and written in that order. Each
 * cast in Read requires ReceiveList to return a List of exactly that element type.
 */
using System.Collections.Generic;

public class SysConfig : ConsoleApplication1.Complex
{
	/// <summary>
	/// These string constants are never used by Read or Write; the serialized index field is an
	/// int, not one of these strings.
	/// </summary>
	public const string IDX_ALL = "All";

	public const string IDX_1_GATE_DEFINE = "GateDefine";

	public const string IDX_2_SKILL_CONST = "SkillConst";

	public const string IDX_3_SINGLE_SKILL_LEVEL = "SingleSkillLevel";

	public const string IDX_4_ROLE_EQUIP_CONF = "RoleEquipConf";

	public const string IDX_5_FUNC_MALL = "FuncMall";

	public const string IDX_6_EXCEPTION_ENTRY = "ExceptionEntity";

	public const string IDX_7_ITEM_BASE = "ItemBase";

	public const string IDX_8_COMBINE = "Combine";

	public const string IDX_9_RES_ENTRY = "ResEntry";

	public const string IDX_10_HOUSE_ITEM = "HouseItem";

	public const string IDX_11_ROLE_GARMENT_CONF = "RoleGarmentConf";

	public const string IDX_12_GATE_STAR_AWARD = "GateStarAward";

	public const string IDX_13_FACE_CONS = "FaceConst";

	public const string IDX_14_CHALLENGE_DEFINE = "ChallengeDefine";

	public const string IDX_15_HOUSE_CONFIG = "HouseConfig";

	public const string IDX_16_HOUSE_ADDRESS_CONFIG = "HouseAddressConfig";

	public const string IDX_17_GATE_TALK_CONFIG = "GateTalkConfig";

	public const string IDX_18_FESTIVAL = "Festival";

	public const string IDX_19_VIP_CONST = "VipConst";

	public const string IDX_20_SUIT_CONF = "SuitConf";

	public int index;

	public string ver;

	public int maxChapter;

	public List<GateDefine> gateDefine;

	public string sectionDefineVersion;

	public List<UserHead> userHeads;

	public SysConfig()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		index = rm.ReceiveInt();
		ver = rm.ReceiveString();
		maxChapter = rm.ReceiveInt();
		// If ReceiveList returns anything other than a List<GateDefine>, this cast throws
		// InvalidCastException; a null result stays null.
		gateDefine = (List<GateDefine>)rm.ReceiveList(typeof(GateDefine));
		sectionDefineVersion = rm.ReceiveString();
		userHeads = (List<UserHead>)rm.ReceiveList(typeof(UserHead));
	}

	public override void Write(Message msg)
	{
		msg.Send(index);
		msg.Send(ver);
		msg.Send(maxChapter);
		msg.Send(gateDefine);
		msg.Send(sectionDefineVersion);
		msg.Send(userHeads);
	}
}
