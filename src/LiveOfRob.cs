/*
 * Rob battles load each wave through ReqBattleRob, asking for wave + 1 of the current progress for
 * the next one.
 */
using UnityEngine;

public class LiveOfRob : Live
{
    public override void GetSummon(int summonId)
    {
        ReqBattleRob req = new ReqBattleRob();
        req.NextFight(SetBattleField, BattleInstance.PosInfo.progressId, summonId);
    }

    public override void GetNextSummon(int summonId)
    {
        ReqBattleRob req = new ReqBattleRob();
        req.NextFight(SetBattleField, bf.progressId, bf.wave + 1);
    }
}
