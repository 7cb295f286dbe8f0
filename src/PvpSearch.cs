/*
 * Carries one opponent search result: player id, name, the enemy lineup list, a price item id,
 * remaining wait time and refresh count. Read and Write use this one fixed order.
 */
using System.Collections.Generic;
using ConsoleApplication1;

/// <summary>
/// 寻找搜索列表
/// </summary>
public class PvpSearch : Complex
{
	/// <summary>
	/// Listed price for clearing the wait time, in units of the goodsId item; Read and Write never
	/// use it.
	/// </summary>
	public const int PVP_WAIT_TIME_CLEAR_PRICE = 50;//cdtime清除的理论价格
	public const int SEARCH_NUM_MAX = 3;
	public long playerId;
	public string name;
	public List<PvpFightInfo> fightInfo; //敌人组合信息
	public int goodsId;//价格的道具ID
	public long waitTime;//剩余等待时间
	public int count;//排名刷新次数
	public PvpSearch()
	{
		
	}
	public override void Read(ReceiveMsg rm)
	{
		playerId = rm.ReceiveLong();
		name = rm.ReceiveString();
		fightInfo = (List<PvpFightInfo>)(object)rm.ReceiveList(typeof(PvpFightInfo));
        goodsId = rm.ReceiveInt();
        waitTime = rm.ReceiveLong();
        count = rm.ReceiveInt();
	}
	
	public override void Write(Message msg)
	{
		msg.Send(playerId);
		msg.Send(name);
		// The lineup list is passed to Send whole, and Read rebuilds it through ReceiveList with
		// PvpFightInfo as the element type.
		msg.Send(fightInfo);
        msg.Send(goodsId);
        msg.Send(waitTime);
        msg.Send(count);
	}
}
