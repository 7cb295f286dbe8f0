/*
 * Mall purchase and listing requests, all routed to "G:MallHandler" through the inherited Send
 * with values in declared order.
 */
using System;
using System.Collections.Generic;

public class ReqMall : AbsRequest
{
	public ReqMall()
		: base()
	{
	}

    /// <summary>
    /// Sends the same mallId and num as BuyMallGood, but the callback takes a bool here and a list
    /// of Award there.
    /// </summary>
    public void Buy(Action<bool> action, Int32 mallId, Int32 num)
    {
        Send(action, "G:MallHandler.buy", mallId, num);
    }

    /// <summary>
    /// BuyEnergy and BuyGold both send a times count and get a DailyInfo back.
    /// </summary>
    public void BuyEnergy(Action<DailyInfo> action, Int32 times)
    {
        Send(action, "G:MallHandler.buyEnergy", times);
    }

    public void BuyGold(Action<DailyInfo> action, Int32 times)
    {
        Send(action, "G:MallHandler.buyGold", times);
    }

    public void BuyMallGood(Action<System.Collections.Generic.List<Award>> action, Int32 mallId, Int32 num)
    {
        Send(action, "G:MallHandler.buyMallGood", mallId, num);
    }
    /// <summary>
    /// Identifies its target by an Int64 mailId plus a Boolean approve, and expects a list of
    /// Award.
    /// </summary>
    public void HelpPay(Action<System.Collections.Generic.List<Award>> action, System.Int64 mailId, System.Boolean approve)
    {
        Send(action, "G:MallHandler.helpPay", mailId, approve);
    }

    /// <summary>
    /// The callback takes three Mall lists of the same type, so handlers can tell them apart only
    /// by position.
    /// </summary>
    public void QueryCoinAll(Action<System.Collections.Generic.List<Mall>, System.Collections.Generic.List<Mall>, System.Collections.Generic.List<Mall>> action)
    {
        Send(action, "G:MallHandler.queryCoinAll");
    }

    /// <summary>
    /// Four lists arrive in one callback, in this order: Mall, MallTimeLimit, Mall, RoleGarment.
    /// </summary>
    public void QueryItemAll(Action<System.Collections.Generic.List<Mall>, System.Collections.Generic.List<MallTimeLimit>, System.Collections.Generic.List<Mall>, System.Collections.Generic.List<RoleGarment>> action)
    {
        Send(action, "G:MallHandler.queryItemAll");
    }

    public void QueryItemLock(Action<Mall> action)
    {
        Send(action, "G:MallHandler.queryItemLock");
    }

    public void QueryMall(Action<System.Collections.Generic.List<Mall>> action)
    {
        Send(action, "G:MallHandler.queryMall");
    }

    public void QueryMallGoods(Action<System.Collections.Generic.List<Mall>> action)
    {
        Send(action, "G:MallHandler.queryMallGoods");
    }
    /// <summary>
    /// friendId comes first, then mallId and num, and Send receives them in that order.
    /// </summary>
    public void RequestPay(Action<bool> action, System.Int64 friendId, Int32 mallId, Int32 num)
    {
        Send(action, "G:MallHandler.requestPay", friendId, mallId, num);
    }

}
