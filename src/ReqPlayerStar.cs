/*
 * Requests routed to "G:PlayerStarHandler". Six of the eight callbacks receive a PlayerStar first,
 * alone or followed by a list of Award or a BattleField. Help and StartFight are the exceptions.
 */
using System;
using System.Collections.Generic;

public class ReqPlayerStar : AbsRequest
{
	public ReqPlayerStar()
		: base()
	{
	}

    /// <summary>
    /// Sends no values and returns a list of OtherPlayer.
    /// </summary>
    public void Help(Action<System.Collections.Generic.List<OtherPlayer>> action)
    {
        Send(action, "G:PlayerStarHandler.help");
    }

    public void NewbieGuideOpenBattle(Action<PlayerStar, System.Collections.Generic.List<Award>> action)
    {
        Send(action, "G:PlayerStarHandler.newbieGuideOpenBattle");
    }

    public void NewbieGuideOpenLucky(Action<PlayerStar, System.Collections.Generic.List<Award>> action)
    {
        Send(action, "G:PlayerStarHandler.newbieGuideOpenLucky");
    }

    /// <summary>
    /// Sends an Int64 progressId then an Int32 petId; the reply pairs PlayerStar with a
    /// BattleField.
    /// </summary>
    public void NextFight(Action<PlayerStar, BattleField> action, System.Int64 progressId, Int32 petId)
    {
        Send(action, "G:PlayerStarHandler.nextFight", progressId, petId);
    }

    /// <summary>
    /// Sends cardIndex then stunt; the reply pairs PlayerStar with a list of Award.
    /// </summary>
    public void Open(Action<PlayerStar, System.Collections.Generic.List<Award>> action, Int32 cardIndex, Int32 stunt)
    {
        Send(action, "G:PlayerStarHandler.open", cardIndex, stunt);
    }

    public void Query(Action<PlayerStar> action)
    {
        Send(action, "G:PlayerStarHandler.query");
    }

    public void Reset(Action<PlayerStar> action)
    {
        Send(action, "G:PlayerStarHandler.reset");
    }
    /// <summary>
    /// Sends cardIndex, helpPlayerId and isDouble in that order; the callback gets a BattlePosInfo
    /// and a list of PlayerPet.
    /// </summary>
    public void StartFight(Action<BattlePosInfo, System.Collections.Generic.List<PlayerPet>> action, Int32 cardIndex, System.Int64 helpPlayerId, System.Boolean isDouble)
    {
        Send(action, "G:PlayerStarHandler.startFight", cardIndex, helpPlayerId, isDouble);
    }

}
