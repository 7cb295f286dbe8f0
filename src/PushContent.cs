/*
 * Carries a named payload: the name string first, then the content as a list of bytes requested
 * with typeof(byte) and cast to List<byte>.
 */
using System.Collections.Generic;
using ConsoleApplication1;

public class PushContent : Complex
{
	public string name;
	public List<byte> content;

	public PushContent()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		name = rm.ReceiveString();
		content = (List<byte>)rm.ReceiveList(typeof(byte));
	}

	public override void Write(Message msg)
	{
		msg.Send(name);
		msg.Send(content);
	}
}
