using ConsoleApplication1;

/// <summary>
/// Packs gateId and two star counts into one short.
/// </summary>
public class SectionInfo : Complex
{
	public int gateId;
	public int star;
	public int eliteStar;
	public SectionInfo()
	{
		
	}
	/// <summary>
	/// Bits 14 and 15 hold star, bits 12 and 13 hold eliteStar, and bits 0 to 11 hold gateId, so
	/// each star value is 0 to 3. Example: 20485 (0x5005) gives star 1, eliteStar 1, gateId 5.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		gateId = rm.ReceiveShort();
		star = (gateId & 49152) / 16384; // 49152 = 1100 0000 0000 0000 星星的标记
		eliteStar = (gateId & 12288) / 4096; // 12288 = 0011 0000 0000 0000 精英星星的标记 
		gateId = gateId & 4095; //4095 = 0000 1111 1111 1111 非标记位
	}
	
	public override void Write(Message msg)
	{
		// Packs the values back together without changing gateId itself.
		int packed = gateId | (star * 16384) | (eliteStar * 4096);
		msg.Send((short)packed);
	}
}
