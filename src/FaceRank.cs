/*
 * Extends BaseRank with a league name, a face value, a face level and sex. The base fields go
 * first, and sex is packed into one byte while the other numbers stay ints.
 */
using ConsoleApplication1;

//脸榜
public class FaceRank : BaseRank
{
	public string leagueName;
	public int face;
	public int faceLevel;
	public int sex;

	public FaceRank()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		leagueName = rm.ReceiveString();
		face = rm.ReceiveInt();
		faceLevel = rm.ReceiveInt();
		sex = rm.ReceiveByte();
	}
	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(leagueName);
		msg.Send(face);
		msg.Send(faceLevel);
		msg.Send((byte) sex);
	}
}
