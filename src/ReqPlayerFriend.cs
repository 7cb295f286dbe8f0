/*
 * Friend requests routed to "G:PlayerFriendHandler". Accost, Delete, GiveItem, NextFight and
 * StartFight identify the other player by an Int64 friendId. Agree, Reject, GetEnergy and
 * GiveEnergy take an Int32 id, so the two kinds of id are not interchangeable. Search and the
 * three Query list calls all return lists of PlayerFriendInfo.
 */
using System;
using System.Collections.Generic;

public class ReqPlayerFriend : AbsRequest
{
	public ReqPlayerFriend()
		: base()
	{
	}

    public void Accost(Action<bool> action, System.Int64 friendId)
    {
        Send(action, "G:PlayerFriendHandler.accost", friendId);
    }

    /// <summary>
    /// Sends no values and expects a bool.
    /// </summary>
    public void AddFriendCeiling(Action<bool> action)
    {
        Send(action, "G:PlayerFriendHandler.addFriendCeiling");
    }

    public void Agree(Action<bool> action, Int32 id)
    {
        Send(action, "G:PlayerFriendHandler.agree", id);
    }

    public void Delete(Action<bool> action, System.Int64 friendId)
    {
        Send(action, "G:PlayerFriendHandler.delete", friendId);
    }
    /// <summary>
    /// Sends no values and gets back a list of Int32.
    /// </summary>
    public void GetAllEnergy(Action<System.Collections.Generic.List<Int32>> action)
    {
        Send(action, "G:PlayerFriendHandler.getAllEnergy");
    }

    public void GetEnergy(Action<bool> action, Int32 id)
    {
        Send(action, "G:PlayerFriendHandler.getEnergy", id);
    }

    public void GiveEnergy(Action<bool> action, Int32 id)
    {
        Send(action, "G:PlayerFriendHandler.giveEnergy", id);
    }

    /// <summary>
    /// friendId goes before itemId in the values sent.
    /// </summary>
    public void GiveItem(Action<bool> action, System.Int64 friendId, Int32 itemId)
    {
        Send(action, "G:PlayerFriendHandler.giveItem", friendId, itemId);
    }

    /// <summary>
    /// Sends friendId then petId and returns a BattleField, while StartFight sends only friendId
    /// and returns a BattlePosInfo.
    /// </summary>
    public void NextFight(Action<BattleField> action, System.Int64 friendId, Int32 petId)
    {
        Send(action, "G:PlayerFriendHandler.nextFight", friendId, petId);
    }

    public void QueryAccostList(Action<System.Collections.Generic.List<PlayerFriendInfo>> action)
    {
        Send(action, "G:PlayerFriendHandler.queryAccostList");
    }
    public void QueryFriendList(Action<System.Collections.Generic.List<PlayerFriendInfo>> action)
    {
        Send(action, "G:PlayerFriendHandler.queryFriendList");
    }

    public void QueryRecommendList(Action<System.Collections.Generic.List<PlayerFriendInfo>> action)
    {
        Send(action, "G:PlayerFriendHandler.queryRecommendList");
    }

    public void Reject(Action<bool> action, Int32 id)
    {
        Send(action, "G:PlayerFriendHandler.reject", id);
    }

    /// <summary>
    /// Sends a single string and returns a list of PlayerFriendInfo, like the three Query list
    /// calls.
    /// </summary>
    public void Search(Action<System.Collections.Generic.List<PlayerFriendInfo>> action, System.String value)
    {
        Send(action, "G:PlayerFriendHandler.search", value);
    }

    /// <summary>
    /// Sends the list of Int64 friend ids as one argument; the callback gets a list of Int64 back.
    /// </summary>
    public void SendEnergy(Action<System.Collections.Generic.List<System.Int64>> action, System.Collections.Generic.List<System.Int64> friendsId)
    {
        Send(action, "G:PlayerFriendHandler.sendEnergy", friendsId);
    }
    public void StartFight(Action<BattlePosInfo> action, System.Int64 friendId)
    {
        Send(action, "G:PlayerFriendHandler.startFight", friendId);
    }

}
