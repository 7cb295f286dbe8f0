/*
 * Inventory requests routed to "G:PackHandler". They cover buying, selling, combining and using
 * goods by id and count, locking and unlocking groups of goods, toggling the item lock, a
 * loudspeaker message, and pack listings.
 */
using System;
using System.Collections.Generic;

public class ReqPack : AbsRequest
{
	public ReqPack()
		: base()
	{
	}

    /// <summary>
    /// Buy, Sold, Combine and Use each send an Int32 id and then an Int32 count.
    /// </summary>
    public void Buy(Action<bool> action, Int32 goodsId, Int32 num)
    {
        Send(action, "G:PackHandler.buy", goodsId, num);
    }

    public void CloseItemLock(Action<bool> action)
    {
        Send(action, "G:PackHandler.closeItemLock");
    }

    public void Combine(Action<bool> action, Int32 id, Int32 num)
    {
        Send(action, "G:PackHandler.combine", id, num);
    }

    /// <summary>
    /// Lock and Unlock send the whole id list as one argument rather than one call per id.
    /// </summary>
    public void Lock(Action<bool> action, System.Collections.Generic.List<Int32> goodsIds)
    {
        Send(action, "G:PackHandler.lock", goodsIds);
    }

    /// <summary>
    /// color precedes words in the values sent.
    /// </summary>
    public void Loudspeaker(Action<bool> action, Int32 color, System.String words)
    {
        Send(action, "G:PackHandler.loudspeaker", color, words);
    }

    public void OpenItemLock(Action<bool> action)
    {
        Send(action, "G:PackHandler.openItemLock");
    }

    /// <summary>
    /// Filters by goodsType, while QueryUserPack sends no values; both return a list of Pack.
    /// </summary>
    public void QueryPackListByType(Action<System.Collections.Generic.List<Pack>> action, Int32 goodsType)
    {
        Send(action, "G:PackHandler.queryPackListByType", goodsType);
    }

    public void QueryUserPack(Action<System.Collections.Generic.List<Pack>> action)
    {
        Send(action, "G:PackHandler.queryUserPack");
    }

    public void Sold(Action<bool> action, Int32 goodsId, Int32 num)
    {
        Send(action, "G:PackHandler.sold", goodsId, num);
    }

    public void Unlock(Action<bool> action, System.Collections.Generic.List<Int32> goodsIds)
    {
        Send(action, "G:PackHandler.unlock", goodsIds);
    }

    /// <summary>
    /// The only pack call whose callback takes a list of UseEffect.
    /// </summary>
    public void Use(Action<System.Collections.Generic.List<UseEffect>> action, Int32 goodsId, Int32 num)
    {
        Send(action, "G:PackHandler.use", goodsId, num);
    }

}
