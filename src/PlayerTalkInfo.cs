using ConsoleApplication1;

public class PlayerTalkInfo : Complex
{
	public long playerId;
	public string name;
	/// <summary>
	/// 账户ID
	/// </summary>
	public long accountID;
	/// <summary>
	/// 等级
	/// </summary>
	public int level;
	/// <summary>
	/// vip等级
	/// </summary>
	public int vipLevel;
	/// <summary>
	/// 魅力等级
	/// </summary>
	public int faceLevel;
	/// <summary>
	/// 头像图标
	/// </summary>
	public int headIco;
	/// <summary>
	/// 性别
	/// </summary>
	public int sex;
	/// <summary>
	/// 状态
	/// </summary>
	public int status;

	public PlayerTalkInfo()
	{
	}

	/// <summary>
	/// Mixed widths: level, vipLevel, faceLevel and sex are bytes, headIco a short, status a full
	/// int.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		name = rm.ReceiveString();
		accountID = rm.ReceiveLong();
		level = rm.ReceiveByte();
		vipLevel = rm.ReceiveByte();
		faceLevel = rm.ReceiveByte();
		headIco = rm.ReceiveShort();
		sex = rm.ReceiveByte();
		status = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(name);
		msg.Send(accountID);
		// Casts must stay in step with the byte and short reads in Read.
		msg.Send((byte)level);
		msg.Send((byte)vipLevel);
		msg.Send((byte)faceLevel);
		msg.Send((short)headIco);
		msg.Send((byte)sex);
		msg.Send(status);
	}
}
