/// <summary>
/// Serializes one skill definition using mixed widths: id as a short, many small codes as single
/// bytes, artTime and cShowTime as ints, and the rest as strings. The int constants fall into
/// groups by name prefix (TYPE_, ART_PLAY_TYPE_, ACTIVE_TYPE_, TARGET_, EFFECT_POS_), and the shown
/// Read and Write never test any field against them. Read takes fields in exactly the order and
/// width that Write emits them, so any change must be made in both.
/// </summary>
public class SkillConst : ConsoleApplication1.Complex
{
	public const int TYPE_PERPETUAL = 3;

	public const int TYPE_BATTLE = 4;

	public const int TYPE_BEFORE_BATTLE = 5;

	public const int ART_PLAY_TYPE_NOT_HAVE = 1;

	public const int ART_PLAY_TYPE_HAVE = 2;

	public const int ART_PLAY_TYPE_CUSTOM = 3;

	public const int ACTIVE_TYPE_I = 0;

	public const int ACTIVE_TYPE_P = 1;

	public const int TARGET_OWN = 1;

	public const int TARGET_ENEMY = 2;

	public const int TARGET_SELF = 3;

	public const int EFFECT_POS_FOOT = 0;

	public const int EFFECT_POS_BODY = 1;

	public const int EFFECT_POS_HEAD = 2;

	public int id;

	public string name;

	public int activeType;

	public string info;

	public int target;

	public string effect;

	public int targetCount;

	public string probbuff;

	public string artPlayType;

	public string artEffectA;

	public string artEffectB;

	public string artEffectC;

	public int element;

	public int artEffectAPos;

	public string artEffectABone;

	public int artBuffPos;

	public int artEffectCPos;

	public string artEffectBBone;

	public int featureType;

	public int attackNumber;

	public int speedLineA;

	public int speedLineC;

	public int hideBuff;

	public int artTime;

	public int cShowTime;

	public string soundEffect;

	public SkillConst()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		// id is cast to short on Write, so only values from -32768 to 32767 survive a round trip.
		id = rm.ReceiveShort();
		name = rm.ReceiveString();
		activeType = rm.ReceiveByte();
		info = rm.ReceiveString();
		target = rm.ReceiveByte();
		effect = rm.ReceiveString();
		targetCount = rm.ReceiveByte();
		probbuff = rm.ReceiveString();
		artPlayType = rm.ReceiveString();
		artEffectA = rm.ReceiveString();
		artEffectB = rm.ReceiveString();
		artEffectC = rm.ReceiveString();
		element = rm.ReceiveByte();
		artEffectAPos = rm.ReceiveByte();
		artEffectABone = rm.ReceiveString();
		artBuffPos = rm.ReceiveByte();
		artEffectCPos = rm.ReceiveByte();
		artEffectBBone = rm.ReceiveString();
		featureType = rm.ReceiveByte();
		attackNumber = rm.ReceiveByte();
		speedLineA = rm.ReceiveByte();
		speedLineC = rm.ReceiveByte();
		hideBuff = rm.ReceiveByte();
		// artTime and cShowTime are the only numeric fields read at full int width; every other
		// number here is a short or a byte.
		artTime = rm.ReceiveInt();
		cShowTime = rm.ReceiveInt();
		soundEffect = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		// Each cast here must match the Receive call at the same position in Read. Changing one
		// side alone shifts every later field.
		msg.Send((short)id);
		msg.Send(name);
		// The byte fields are narrowed here. For example, a targetCount of 256 becomes (byte)256,
		// which is 0 under the default unchecked conversion, so Read would see 0.
		msg.Send((byte)activeType);
		msg.Send(info);
		msg.Send((byte)target);
		msg.Send(effect);
		msg.Send((byte)targetCount);
		msg.Send(probbuff);
		msg.Send(artPlayType);
		msg.Send(artEffectA);
		msg.Send(artEffectB);
		msg.Send(artEffectC);
		msg.Send((byte)element);
		msg.Send((byte)artEffectAPos);
		msg.Send(artEffectABone);
		msg.Send((byte)artBuffPos);
		msg.Send((byte)artEffectCPos);
		msg.Send(artEffectBBone);
		msg.Send((byte)featureType);
		msg.Send((byte)attackNumber);
		msg.Send((byte)speedLineA);
		msg.Send((byte)speedLineC);
		msg.Send((byte)hideBuff);
		msg.Send(artTime);
		msg.Send(cShowTime);
		msg.Send(soundEffect);
	}
}
