/*
 * Two magic-shop calls: Buy sends type and buyWay and expects a list of Award, and QueryMagicShop
 * sends nothing and expects one MagicShop.
 */
using System;
using System.Collections.Generic;

public class ReqMagicShop : AbsRequest
{
	public ReqMagicShop()
		: base()
	{
	}

    public void Buy(Action<System.Collections.Generic.List<Award>> action, Int32 type, Int32 buyWay)
    {
        Send(action, "G:MagicShopHandler.buy", type, buyWay);
    }

    public void QueryMagicShop(Action<MagicShop> action)
    {
        Send(action, "G:MagicShopHandler.queryMagicShop");
    }

}
