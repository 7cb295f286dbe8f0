/*
 * Holds one configuration row: an id, a type, an int key and value, and a string key and value.
 * The fields are exchanged in matching order.
 */
using ConsoleApplication1;

//天界礼单配置
public class FuncConfig : Complex
{
	public const int TYPE_PRESENT = 1;
	public const int TYPE_MAIL = 2;

	public int id;
	public int xtype;
	public int xkey;
	public int xvalue;
	public string extraKey;
	public string extraValue;

	public FuncConfig()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		xtype = rm.ReceiveInt();
		xkey = rm.ReceiveInt();
		xvalue = rm.ReceiveInt();
		extraKey = rm.ReceiveString();
		extraValue = rm.ReceiveString();
	}
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(xtype);
		msg.Send(xkey);
		msg.Send(xvalue);
		msg.Send(extraKey);
		msg.Send(extraValue);
	}
}
