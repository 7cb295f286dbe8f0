/*
 * Wraps player and session operations as typed calls, where each public method takes a callback
 * and request values and hands them, with a fixed route string, to the inherited Send. The class
 * declares no fields, so it keeps no state of its own between calls. Routes under StartHandler
 * carry no prefix, while the others start with "G:". That prefix is part of the string given to
 * Send and must be kept as written. The callback's type arguments set the shape of the values each
 * reply is delivered as.
 */
using System;
using System.Collections.Generic;

public class ReqLogin : AbsRequest
{
	public ReqLogin()
		: base()
	{
	}

    /// <summary>
    /// The five values follow the route in exactly this order. The trailing channel, imei,
    /// terminal, terminalDetail group also closes CreatePlayer, EnterGame and FastEnterGame in the
    /// same positions.
    /// </summary>
    public void AccountLogin(Action<TinyAccount> action, System.String username, System.String channel, System.String imei, System.String terminal, System.String terminalDetail)
    {
        Send(action, "StartHandler.accountLogin", username, channel, imei, terminal, terminalDetail);
    }

    /// <summary>
    /// Sends no values; the callback is typed to receive a Farm.
    /// </summary>
    public void AfterLogin(Action<Farm> action)
    {
        Send(action, "G:PlayerHandler.afterLogin");
    }
    /// <summary>
    /// Passes a single Int32 and expects an Int32 back, not a bool like the other change calls.
    /// </summary>
    public void ChangeHead(Action<Int32> action, Int32 roleId)
    {
        Send(action, "G:PlayerHandler.changeHead", roleId);
    }

    public void ChangeName(Action<bool> action, System.String newName)
    {
        Send(action, "G:PlayerHandler.changeName", newName);
    }

    public void ChangeSex(Action<bool> action, Int32 newSex)
    {
        Send(action, "G:PlayerHandler.changeSex", newSex);
    }

    public void ClearRedPoint(Action<bool> action, Int32 id)
    {
        Send(action, "G:PlayerHandler.clearRedPoint", id);
    }

    /// <summary>
    /// The callback takes an Int32, an Int64 and a Player, the same shape as EnterGame,
    /// FastEnterGame and Reconnect, so one handler method can serve all four. The chosen name and
    /// head id come before username.
    /// </summary>
    public void CreatePlayer(Action<Int32, System.Int64, Player> action, System.String name, System.String username, Int32 head, System.String channel, System.String imei, System.String terminal, System.String terminalDetail)
    {
        Send(action, "StartHandler.createPlayer", name, username, head, channel, imei, terminal, terminalDetail);
    }

    public void EnegryRecover(Action<bool> action)
    {
        Send(action, "G:PlayerHandler.enegryRecover");
    }

    public void EnterGame(Action<Int32, System.Int64, Player> action, System.String serverId, System.String username, System.String channel, System.String imei, System.String terminal, System.String terminalDetail)
    {
        Send(action, "StartHandler.enterGame", serverId, username, channel, imei, terminal, terminalDetail);
    }

    public void EnterMatch(Action<bool> action, System.String serverId)
    {
        Send(action, "StartHandler.enterMatch", serverId);
    }

    /// <summary>
    /// Inserts accountId and token between serverId and username, giving eight values in declared
    /// order.
    /// </summary>
    public void FastEnterGame(Action<Int32, System.Int64, Player> action, System.String serverId, System.Int64 accountId, System.String token, System.String username, System.String channel, System.String imei, System.String terminal, System.String terminalDetail)
    {
        Send(action, "StartHandler.fastEnterGame", serverId, accountId, token, username, channel, imei, terminal, terminalDetail);
    }

    public void GetAllOnlinePlayer(Action<System.Collections.Generic.List<Player>> action)
    {
        Send(action, "G:PlayerHandler.getAllOnlinePlayer");
    }

    public void HeartBeat(Action<bool> action)
    {
        Send(action, "G:PlayerHandler.heartBeat");
    }

    public void InitData(Action<bool> action)
    {
        Send(action, "G:PlayerHandler.initData");
    }

    public void InitRobot(Action<bool> action)
    {
        Send(action, "G:PlayerHandler.initRobot");
    }

    /// <summary>
    /// Routed to StartHandler with no prefix, not to PlayerHandler.
    /// </summary>
    public void Logout(Action<bool> action)
    {
        Send(action, "StartHandler.logout");
    }

    public void QueryInfo(Action<Player> action)
    {
        Send(action, "G:PlayerHandler.queryInfo");
    }

    /// <summary>
    /// Unprefixed like the other StartHandler calls, and scoped by serverId.
    /// </summary>
    public void QueryNotice(Action<System.Collections.Generic.List<Notice>> action, System.String serverId)
    {
        Send(action, "StartHandler.queryNotice", serverId);
    }
    public void QueryOtherInfo(Action<bool> action)
    {
        Send(action, "G:PlayerHandler.queryOtherInfo");
    }

    public void QueryPlayerExtra(Action<PlayerExtra> action)
    {
        Send(action, "G:PlayerHandler.queryPlayerExtra");
    }

    public void QueryRedPoint(Action<RedPointInfo> action)
    {
        Send(action, "G:PlayerHandler.queryRedPoint");
    }

    /// <summary>
    /// The only call here routed to UserHandler instead of PlayerHandler.
    /// </summary>
    public void QueryTalkInfo(Action<PlayerTalkInfo> action, System.Int64 playerId)
    {
        Send(action, "G:UserHandler.queryTalkInfo", playerId);
    }

    /// <summary>
    /// Sends the whole list as one argument; the callback receives a Boolean and a list of strings.
    /// </summary>
    public void QueryVersion(Action<Boolean, System.Collections.Generic.List<System.String>> action, System.Collections.Generic.List<System.String> userConfiglist)
    {
        Send(action, "G:PlayerHandler.queryVersion", userConfiglist);
    }

    /// <summary>
    /// Carries accountId and token as FastEnterGame does, but puts username before accountId and
    /// leaves out channel, imei and terminalDetail.
    /// </summary>
    public void Reconnect(Action<Int32, System.Int64, Player> action, System.String serverId, System.String username, System.Int64 accountId, System.String token, System.String terminal)
    {
        Send(action, "StartHandler.reconnect", serverId, username, accountId, token, terminal);
    }

    public void TestLockA(Action<int> action, System.Int64 pId)
    {
        Send(action, "G:PlayerHandler.testLockA", pId);
    }

    public void TestLockB(Action<int> action, System.Int64 pId)
    {
        Send(action, "G:PlayerHandler.testLockB", pId);
    }

    /// <summary>
    /// Routed through StartHandler with no prefix, like the login calls, rather than PlayerHandler.
    /// </summary>
    public void UpdateEmail(Action<bool> action, System.String email, System.String password)
    {
        Send(action, "StartHandler.updateEmail", email, password);
    }

}
