/*
 * Carries an order's long id followed by one string field, read and written in that order.
 */
using ConsoleApplication1;

/// <summary>
/// 随机非SDK订单
/// </summary>
public class SZFOrderInfo : Complex
{
	public long orderId;
	public string privateField;
	public SZFOrderInfo()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		orderId = rm.ReceiveLong();
		privateField = rm.ReceiveString();
	}
	
	public override void Write(Message msg)
	{
		msg.Send(orderId);
		msg.Send(privateField);
	}
}
