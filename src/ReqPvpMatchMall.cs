/*
 * PVP match shop requests routed under "G:" to PvpMatchMallHandler, not under the "M:" prefix that
 * ReqPvpMatch uses.
 */
using System;
using System.Collections.Generic;

public class ReqPvpMatchMall : AbsRequest
{
	public ReqPvpMatchMall()
		: base()
	{
	}

    public void BuyPvpMatch(Action<System.Collections.Generic.List<Award>> action, Int32 mallId)
    {
        Send(action, "G:PvpMatchMallHandler.buyPvpMatch", mallId);
    }


    /// <summary>
    /// The callback gets a list of Mall and a list of Int32, while RefreshPvpMatch returns only an
    /// Int32 list.
    /// </summary>
    public void QueryPvpMatchList(Action<System.Collections.Generic.List<Mall>, System.Collections.Generic.List<Int32>> action)
    {
        Send(action, "G:PvpMatchMallHandler.queryPvpMatchList");
    }

    public void RefreshPvpMatch(Action<System.Collections.Generic.List<Int32>> action)
    {
        Send(action, "G:PvpMatchMallHandler.refreshPvpMatch");
    }

}
