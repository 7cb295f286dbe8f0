/*
 * PVP requests routed to "G:PVPHandler" through the inherited Send.
 */
using System;
using System.Collections.Generic;

public class ReqPVP : AbsRequest
{
	public ReqPVP()
		: base()
	{
	}

    /// <summary>
    /// Sends nine values after the route in fixed order: battleId, second, win, star, score,
    /// achInfo, combo, bomb, sumCheck. Reordering any of them changes what Send receives at each
    /// position.
    /// </summary>
    public void Finish(Action<PVPBattleAward> action, System.Int64 battleId, Int32 second, bool win, Int32 star, Int32 score, System.String achInfo, Int32 combo, Int32 bomb, System.String sumCheck)
    {
        Send(action, "G:PVPHandler.finish", battleId, second, win, star, score, achInfo, combo, bomb, sumCheck);
    }

    /// <summary>
    /// playerId, oppRank and myFighterId go in that order; the callback gets an OppFighter.
    /// </summary>
    public void LockFighter(Action<OppFighter> action, System.Int64 playerId, Int32 oppRank, Int32 myFighterId)
    {
        Send(action, "G:PVPHandler.lockFighter", playerId, oppRank, myFighterId);
    }
    public void QueryPvpHistory(Action<System.Collections.Generic.List<TinyPvpLog>> action)
    {
        Send(action, "G:PVPHandler.queryPvpHistory");
    }

    /// <summary>
    /// The callback takes an Int32, a list of OppPlayer and a second Int32, told apart only by
    /// position.
    /// </summary>
    public void ShowPlayer(Action<Int32, System.Collections.Generic.List<OppPlayer>, Int32> action)
    {
        Send(action, "G:PVPHandler.showPlayer");
    }

    /// <summary>
    /// The callback receives a single Int64 value.
    /// </summary>
    public void Start(Action<System.Int64> action, System.Int64 oppPlayerId, Int32 gold, Int32 diamond, System.String info)
    {
        Send(action, "G:PVPHandler.start", oppPlayerId, gold, diamond, info);
    }

}
