/*
 * Configures one face level: level and face ints, a float multiplier read with ReceiveFloat, and
 * an award list, all handled in matching order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

//脸配置
public class FaceConst : Complex
{
	public int lv;
	public int face;
	public float missionBonusMulti;
	public List<Award> awardList;

	public FaceConst()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		lv = rm.ReceiveInt();
		face = rm.ReceiveInt();
		missionBonusMulti = rm.ReceiveFloat();
		awardList = (List<Award>)rm.ReceiveList(typeof(Award));
	}
	public override void Write(Message msg)
	{
		msg.Send(lv);
		msg.Send(face);
		msg.Send(missionBonusMulti);
		msg.Send(awardList);
	}
}
