/// <summary>
/// A gate's possible drop (GateLoot.itemList): an Award with the weight of its chance. Views read
/// it as an Award (itemId, num, PropItem.InitTexture), so it is one. The Award fields come first
/// on the wire, then the weight, as SignInAward adds its field after its base.
/// </summary>
public class WeightAward : Award
{
	public int weight;

	public WeightAward()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		base.Read(rm);
		weight = rm.ReceiveInt();
	}

	public override void Write(Message msg)
	{
		base.Write(msg);
		msg.Send(weight);
	}
}
