/*
 * Stores one pet compactly: petId and growth are written as 16-bit shorts and quality as one byte.
 * Write can therefore only carry values in -32768..32767 for the first two and 0..255 for quality.
 */
using ConsoleApplication1;

public class PlayerPet : Complex
{
	/// <summary>
	/// 宠物Id
	/// </summary>
	public int petId;
	/// <summary>
	/// 成长资质
	/// </summary>
	public int growth;
	/// <summary>
	/// 品质
	/// </summary>
	public int quality;

	public PlayerPet()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		petId = rm.ReceiveShort();
		growth = rm.ReceiveShort();
		quality = rm.ReceiveByte();
	}

	public override void Write(Message msg)
	{
		msg.Send((short)petId);
		msg.Send((short)growth);
		msg.Send((byte)quality);
	}
}
