/*
 * Match requests routed with an "M:" prefix to PvpMatchHandler, unlike the "G:" or unprefixed
 * routes in the other request classes.
 */
using System;
using System.Collections.Generic;

public class ReqPvpMatch : AbsRequest
{
	public ReqPvpMatch()
		: base()
	{
	}

    public void GetAllPlayer(Action<System.Collections.Generic.List<PvpMatchPlayer>> action)
    {
        Send(action, "M:PvpMatchHandler.getAllPlayer");
    }

    public void GetBattleInfo(Action<PvpMatchRoom> action)
    {
        Send(action, "M:PvpMatchHandler.getBattleInfo");
    }

    /// <summary>
    /// The callback gets a ranking list plus a separate PvpMatchPlayerScoreRank for the given
    /// playerId.
    /// </summary>
    public void GetPlayerRanking(Action<System.Collections.Generic.List<PvpMatchPlayerScoreRank>, PvpMatchPlayerScoreRank> action, System.Int64 playerId)
    {
        Send(action, "M:PvpMatchHandler.getPlayerRanking", playerId);
    }

    public void Join(Action<bool> action)
    {
        Send(action, "M:PvpMatchHandler.join");
    }

    /// <summary>
    /// The callback receives a String rather than a bool.
    /// </summary>
    public void PlayerLeave(Action<System.String> action, System.Int64 playerId)
    {
        Send(action, "M:PvpMatchHandler.playerLeave", playerId);
    }

}
