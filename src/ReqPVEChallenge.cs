/*
 * PVE challenge requests routed to "G:PVEChallengeHandler", with values passed to Send in declared
 * order.
 */
using System;

public class ReqPVEChallenge : AbsRequest
{
	public ReqPVEChallenge()
		: base()
	{
	}

    /// <summary>
    /// progressId is an Int64 while wave and petId are Int32; the callback gets a BattleField.
    /// </summary>
    public void NextFight(Action<BattleField> action, System.Int64 progressId, Int32 wave, Int32 petId)
    {
        Send(action, "G:PVEChallengeHandler.nextFight", progressId, wave, petId);
    }

    /// <summary>
    /// Takes an Int64 snapId and expects only a bool.
    /// </summary>
    public void PveWaveRecover(Action<bool> action, System.Int64 snapId)
    {
        Send(action, "G:PVEChallengeHandler.pveWaveRecover", snapId);
    }

    public void QueryChallengeInfo(Action<ChallengeInfo> action, Int32 gateId)
    {
        Send(action, "G:PVEChallengeHandler.queryChallengeInfo", gateId);
    }

    /// <summary>
    /// Returns a BattlePosInfo, unlike NextFight and Wipe, which return a BattleField.
    /// </summary>
    public void StartFight(Action<BattlePosInfo> action, Int32 gateId, Int32 mode, System.Int64 friendId)
    {
        Send(action, "G:PVEChallengeHandler.startFight", gateId, mode, friendId);
    }

    public void Wipe(Action<BattleField> action, Int32 gateId, Int32 mode)
    {
        Send(action, "G:PVEChallengeHandler.wipe", gateId, mode);
    }

}
