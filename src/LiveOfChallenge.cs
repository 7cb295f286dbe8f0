/*
 * Challenge battles get each wave's BattleField from ReqPVEChallenge. GameOver plays the victory
 * close-up and opens the victory or failure screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiveOfChallenge : Live
{
    public override void GetSummon(int summonId)
    {
        ReqPVEChallenge req = new ReqPVEChallenge();
        req.NextFight(SetBattleField, BattleInstance.PosInfo.progressId, 1, summonId);
    }

    public override void GetNextSummon(int summonId)
    {
        ReqPVEChallenge req = new ReqPVEChallenge();
        req.NextFight(SetBattleField, bf.progressId, bf.wave + 1, summonId);
    }

    /// <summary>
    /// Hides the HP bars, waits 1 second and resets speed to 1x. A result screen opens only for PVE
    /// battles, and a win waits for CloseupWin to finish first.
    /// </summary>
    public override IEnumerator GameOver()
    {
        ScenceInit.instance.hpBarPanel.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        BattleView.ins.ReSetSpeed(1f);
        if (BattleInstance.instance.IsPVE())
        {
            if (bf.record.leftWin)
            {
                yield return StartCoroutine(this.CloseupWin());
                BattleVictoryController fvCon =
                    new BattleVictoryController();
                fvCon.battleResult = bf.result;
                UIManager.instance.NextMoudle(fvCon);
                ClearFxs();
            }
            else
            {
                BattleFailController fbCon = new BattleFailController();
                fbCon.battleResult = bf.result;
                UIManager.instance.NextMoudle(fbCon);
                ClearFxs();
            }
        }
    }
}
