/// <summary>
/// Describes one notice with its time window, priority, target server and channel, delay and type.
/// Read and Write walk the ten instance fields in one shared order.
/// </summary>
public class Notice : ConsoleApplication1.Complex {
    /// <summary>
    /// The XTYPE constants share their prefix with the xtype field, which is sent as a full int.
    /// </summary>
    public const int XTYPE_IMMEDIATELY = 1;                    
    public const int XTYPE_LOGIN = 2;                    
    public const int PRIORITY_GM = 10;                    
    /// <summary>
    /// As a const string, WORLD_CHAT is compiled into each caller, so changing it means rebuilding
    /// the code that uses it.
    /// </summary>
    public const string WORLD_CHAT = "worldChat";                    
    public int noticeId;                    
    public string title;                    
    public string body;                    
    public long startTime;                    
    public long endTime;                    
    public int priority;                    
    public string serverId;                    
    public string channelId;                    
    public int delaySecond;                    
    public int xtype;                    

    public Notice():base(){

    }

    /// <summary>
    /// Every numeric field here travels as a full int or long, so no value is narrowed on Write.
    /// </summary>
    public override void Read(ReceiveMsg rm) {
        noticeId = rm.ReceiveInt();
        title = rm.ReceiveString();
        body = rm.ReceiveString();
        startTime = rm.ReceiveLong();
        endTime = rm.ReceiveLong();
        priority = rm.ReceiveInt();
        serverId = rm.ReceiveString();
        channelId = rm.ReceiveString();
        delaySecond = rm.ReceiveInt();
        xtype = rm.ReceiveInt();
    }
					
	public override void Write (Message msg) {
		msg.Send(noticeId);
		msg.Send(title);
		msg.Send(body);
		msg.Send(startTime);
		msg.Send(endTime);
		msg.Send(priority);
		msg.Send(serverId);
		msg.Send(channelId);
		msg.Send(delaySecond);
		msg.Send(xtype);
    }
}
