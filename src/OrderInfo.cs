/// <summary>
/// Holds data about an order: its id, a token, and a send type with an address and content,
/// serialized in that order by Read and Write.
/// </summary>
public class OrderInfo : ConsoleApplication1.Complex {
    /// <summary>
    /// SEND_TYPE_SMS is the one constant defined for sendType here; sendType itself travels as a
    /// full int.
    /// </summary>
    public const int SEND_TYPE_SMS = 1;                    
    public long orderId;                    
    public string token;                    
    public int sendType;                    
    public string address;                    
    public string content;                    

    public OrderInfo():base(){

    }

    public override void Read(ReceiveMsg rm) {
        orderId = rm.ReceiveLong();
        token = rm.ReceiveString();
        sendType = rm.ReceiveInt();
        address = rm.ReceiveString();
        content = rm.ReceiveString();
    }
					
	public override void Write (Message msg) {
		msg.Send(orderId);
		msg.Send(token);
		msg.Send(sendType);
		msg.Send(address);
		msg.Send(content);
    }
}
