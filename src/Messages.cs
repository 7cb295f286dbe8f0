/// <summary>
/// Pairs a long id with a title string and a content string, read and written in that order.
/// </summary>
public class Messages : ConsoleApplication1.Complex {
    public long id;
    public string title;
    public string content;

    public Messages():base(){

    }

    public override void Read(ReceiveMsg rm) {
        id = rm.ReceiveLong();
        title = rm.ReceiveString();
        content = rm.ReceiveString();
    }
					
	/// <summary>
	/// Write must keep the order id, title, content that Read expects.
	/// </summary>
	public override void Write (Message msg) {
		msg.Send(id);
		msg.Send(title);
		msg.Send(content);
    }
}
