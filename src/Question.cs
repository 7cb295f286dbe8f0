/*
 * Serializes one quiz question: its id, title, type, then four icon ids and four answer texts.
 * Read and Write keep the same sequence.
 */
using ConsoleApplication1;

/// <summary>
/// 问答
/// </summary>
public class Question : Complex
{
	public int id;
	public string title;
	public int type;
	public int icon1;
	public int icon2;
	public int icon3;
	public int icon4;
	public string text1;
	public string text2;
	public string text3;
	public string text4;
	public Question()
	{
		
	}
	/// <summary>
	/// Order is id, title, type, icon1–icon4, text1–text4. Swapping any two reads would shift every
	/// field after them.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
		id = rm.ReceiveInt();
		title = rm.ReceiveString();
		type = rm.ReceiveInt();
		icon1 = rm.ReceiveInt();
		icon2 = rm.ReceiveInt();
		icon3 = rm.ReceiveInt();
		icon4 = rm.ReceiveInt();
		text1 = rm.ReceiveString();
		text2 = rm.ReceiveString();
		text3 = rm.ReceiveString();
		text4 = rm.ReceiveString();
	}
	
	public override void Write(Message msg)
	{
		msg.Send(id);
		msg.Send(title);
		msg.Send(type);
		msg.Send(icon1);
		msg.Send(icon2);
		msg.Send(icon3);
		msg.Send(icon4);
		msg.Send(text1);
		msg.Send(text2);
		msg.Send(text3);
		msg.Send(text4);
	}
}
