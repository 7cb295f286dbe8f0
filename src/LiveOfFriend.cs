/*
 * Friend battles load each wave through ReqPlayerFriend, asking for wave + 1 of the current
 * progress for the next one.
 */
using UnityEngine;

public class LiveOfFriend : Live
{
    public override void GetSummon(int summonId)
    {
        ReqPlayerFriend req = new ReqPlayerFriend();
        req.NextFight(SetBattleField, BattleInstance.PosInfo.progressId, summonId);
    }

    public override void GetNextSummon(int summonId)
    {
        ReqPlayerFriend req = new ReqPlayerFriend();
        req.NextFight(SetBattleField, bf.progressId, bf.wave + 1);
    }
}
