/// <summary>
/// A world chat line pushed by the server (PushWorldChatMessage): the text, who wrote it, and the
/// extra data sent with it.
/// </summary>
public class WorldChatMessage : ConsoleApplication1.Complex
{
	public string textMsg;

	public string expand;

	public string userName;

	public WorldChatMessage()
	{
	}

	public override void Read(ReceiveMsg rm)
	{
		// The same order as the talkForWorldChat request that sends these fields.
		userName = rm.ReceiveString();
		textMsg = rm.ReceiveString();
		expand = rm.ReceiveString();
	}

	public override void Write(Message msg)
	{
		msg.Send(userName);
		msg.Send(textMsg);
		msg.Send(expand);
	}
}
