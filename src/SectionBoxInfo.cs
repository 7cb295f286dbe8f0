using ConsoleApplication1;

/// <summary>
/// 节点宝箱信息
/// </summary>
public class SectionBoxInfo : Complex
{
	/// <summary>
	/// 没有领取
	/// </summary>
	public const int AWARD_READY = 0;
	/// <summary>
	/// 领取普通
	/// </summary>
	public const int AWARD_NORMAL = 1;
	/// <summary>
	/// 领取精英
	/// </summary>
	public const int AWARD_ELITE = 2;
	/// <summary>
	/// 全部领取完毕
	/// </summary>
	public const int AWARD_ALL = 3;

	/// <summary>
	/// chapterId and sectionId share one byte on the wire.
	/// </summary>
	public int chapterId;
	public int sectionId;
	public int award;
	public SectionBoxInfo()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		// The high nibble is sectionId and the low nibble is chapterId; both are limited to 0 to
		// 15. Example: a byte of 35 (0x23) gives sectionId 2 and chapterId 3.
		chapterId = rm.ReceiveByte();
		sectionId = chapterId / 16;
		chapterId = chapterId & 15;
		award = rm.ReceiveByte();
	}
	
	public override void Write(Message msg)
	{
		// Repacks the byte from chapterId and sectionId.
		msg.Send((byte)(chapterId | (sectionId * 16)));
		msg.Send((byte)award);
	}
}
