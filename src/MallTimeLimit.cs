/// <summary>
/// Carries a time-limited offer. Read and Write move id, cost, costType, goodsId and two long
/// timestamps in one shared order.
/// </summary>
public class MallTimeLimit : ConsoleApplication1.Complex {
    public int id;                    
    public int cost;                    
    public int costType;                    
    /// <summary>
    /// goodsId is a string here, unlike Mall's numeric goodsId, which is sent as a short.
    /// </summary>
    public string goodsId;                    
    public long startTime;                    
    public long endTime;                    

    public MallTimeLimit():base(){

    }

    public override void Read(ReceiveMsg rm) {
        id = rm.ReceiveInt();
        cost = rm.ReceiveInt();
        // costType travels here as a full int, not as a byte as it does in Mall.
        costType = rm.ReceiveInt();
        goodsId = rm.ReceiveString();
        startTime = rm.ReceiveLong();
        endTime = rm.ReceiveLong();
    }
					
	public override void Write (Message msg) {
		msg.Send(id);
		msg.Send(cost);
		msg.Send(costType);
		msg.Send(goodsId);
		msg.Send(startTime);
		msg.Send(endTime);
    }
}
