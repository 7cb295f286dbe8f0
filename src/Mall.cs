/// <summary>
/// Holds one shop listing and moves it across the message stream. Read pulls the fields from a
/// ReceiveMsg in a fixed order, and Write pushes them to a Message in that same order. Both sides
/// must agree field by field on order and width, because nothing in the stream marks where one
/// field ends and the next begins.
/// </summary>
public class Mall : ConsoleApplication1.Complex {
    public int mallId;                    //商品ID , 主键
    public string name;                    //商品名称..
    public int cost;                    	//购买花费
    public int costType;                    	//消耗类型
    public int discount;                    	//商品折扣
    public int buyType;                    	//购买类型
    public int goodsId;                    	//购买物品ID
    public int num;                    	//购买物品数量
    public string giftContent;                    	//礼物类型物品..
    public TinyAwardConfig tinyAwardConfig;                    	//微小奖励..
    public int labelType;                    	//标签
    public int limitType;                    	//商品限制购买类型
    public int limitNum;                    	//商品限制购买次数
    public int goodType;                    // 金币, 强化石 , 钻石...
    public int goodRank;                    
    public int buyNum;                    
    public bool hasLimitTime;                    
    public long limitStartTime;                    
    public long limitEndTime;                    
    public int limitVIP;                    
    public int display;                    

    public Mall():base(){

    }

    /// <summary>
    /// Several int fields are read from byte- or short-sized slots, so the range they can carry on
    /// the wire is narrower than the field type.
    /// </summary>
    public override void Read(ReceiveMsg rm) {
        mallId = rm.ReceiveInt();
        name = rm.ReceiveString();
        cost = rm.ReceiveInt();
        costType = rm.ReceiveByte();
        discount = rm.ReceiveByte();
        buyType = rm.ReceiveByte();
        goodsId = rm.ReceiveShort();
        num = rm.ReceiveInt();
        giftContent = rm.ReceiveString();
        // The cast throws if ReceiveObj returns some other type; a null result passes through as
        // null.
        tinyAwardConfig = (TinyAwardConfig)rm.ReceiveObj(typeof(TinyAwardConfig));
        labelType = rm.ReceiveByte();
        limitType = rm.ReceiveByte();
        limitNum = rm.ReceiveInt();
        goodType = rm.ReceiveByte();
        goodRank = rm.ReceiveShort();
        buyNum = rm.ReceiveInt();
        hasLimitTime = rm.ReceiveBool();
        limitStartTime = rm.ReceiveLong();
        limitEndTime = rm.ReceiveLong();
        limitVIP = rm.ReceiveInt();
        display = rm.ReceiveInt();
    }
					
	/// <summary>
	/// Each cast to byte or short keeps only the low bits. A discount of 300 goes out as (byte)300
	/// = 44, and a goodsId of 40000 as (short)40000 = -25536, so values must fit their slot to read
	/// back unchanged.
	/// </summary>
	public override void Write (Message msg) {
		msg.Send(mallId);
		msg.Send(name);
		msg.Send(cost);
		msg.Send((byte)costType);
		msg.Send((byte)discount);
		msg.Send((byte)buyType);
		msg.Send((short)goodsId);
		msg.Send(num);
		msg.Send(giftContent);
		msg.Send(tinyAwardConfig);
		msg.Send((byte)labelType);
		msg.Send((byte)limitType);
		msg.Send(limitNum);
		msg.Send((byte)goodType);
		msg.Send((short)goodRank);
		msg.Send(buyNum);
		msg.Send(hasLimitTime);
		msg.Send(limitStartTime);
		msg.Send(limitEndTime);
		msg.Send(limitVIP);
		msg.Send(display);
    }
}
