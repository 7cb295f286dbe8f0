/*
 * Arena battles request each wave's BattleField from the arena service. PVP replay and match
 * battles reuse the field already stored in BattleInstance.
 */
using UnityEngine;

/// <summary>
/// 竞技场
/// </summary>
public class LiveOfArena : Live
{
    public override void GetSummon(int summonId)
    {
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK_REPLAY ||
            BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_MATCH)
        {
            SetBattleField(BattleInstance.Field);
            return;
        }

        ReqBattleArena req = new ReqBattleArena();
        req.NextFight(GetBattleFiel, BattleInstance.PosInfo.progressId, summonId);
    }

    /// <summary>
    /// Besides setting the field, stores the returned ArenaTopChange on ArenaController.
    /// </summary>
    private void GetBattleFiel(BattleField bf, ArenaTopChange atc)
    {
        SetBattleField(bf);
        ArenaController.arenaTopChane = atc;
    }

    public override void GetNextSummon(int summonId)
    {
        ReqBattleArena req = new ReqBattleArena();
        // Asks for the next wave of the current progress as wave + 1. The summonId argument is not
        // passed on.
        req.NextFight(GetBattleFiel, bf.progressId, bf.wave + 1);
    }
}
