/*
 * Carries an error code and its text, read as an int then a string and written in the same order.
 */
using ConsoleApplication1;

//异常实体
public class ExceptionEntity : Complex
{
	public int code;
	public string info;

	public ExceptionEntity()
	{ }
	public override void Read(ReceiveMsg rm)
	{
		code = rm.ReceiveInt();
		info = rm.ReceiveString();
	}
	public override void Write(Message msg)
	{
		msg.Send(code);
		msg.Send(info);
	}
}
