/*
 * Star battles load each wave through ReqPlayerStar. SetBattleFieldBefore adapts the reply by
 * dropping its PlayerStar part.
 */
using UnityEngine;

public class LiveOfStar : Live
{
    public override void GetSummon(int summonId)
    {
        ReqPlayerStar req = new ReqPlayerStar();
        req.NextFight(SetBattleFieldBefore, BattleInstance.PosInfo.progressId, summonId);
    }

    void SetBattleFieldBefore(PlayerStar ps, BattleField bf)
    {
        SetBattleField(bf);
    }

    public override void GetNextSummon(int summonId)
    {
        ReqPlayerStar req = new ReqPlayerStar();
        req.NextFight(SetBattleFieldBefore, bf.progressId, bf.wave + 1);
    }
}
