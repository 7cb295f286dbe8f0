/*
 * One stage card in the gold-battle list. Init fills the title, frame and boss portrait from the
 * stage index, then locks the card or shows its buttons and stars by the player's level. The
 * battle button picks a helper friend and starts a fight for this gate and mode; the fast button
 * sweeps and updates the view's remaining-count label and times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoldBattleItem : MonoBehaviour
{

    public UISprite title;
    public List<UISprite> stars;
    public UISprite lockIco;
    public UISprite battleBtn;
    public UISprite fastBattleBtn;
    public UISprite BgIco;
    public UILabel openLevel;
    public GameObject starGos;
    /// <summary>
    /// The stage index doubles as the battle mode sent with fight and sweep requests.
    /// </summary>
    int index = 0;

    public UISprite headFarme;
    public UITexture headIco;
    public UISprite headBg;
    public UISprite headstar;
    private ChallengeDefine cd;
    private GoldBattleView view;
    /// <summary>
    /// Sprite names come from the index: index 0 gives "checkpoint_word_01" and frame
    /// "sheadframe_02".
    /// </summary>
    public void Init(int star, int index,ChallengeDefine cd,GoldBattleView view)
    {
 
	    this.index = index;
        this.cd = cd;
        this.view = view;
        title.spriteName = "checkpoint_word_0" + (index + 1);
        headFarme.spriteName = "sheadframe_0" + (index + 2);
        headBg.spriteName = "headframe_bg_0" + (index+2);
        // The boss portrait comes from the NPC with npcType 1 on this gate and mode; without a
        // challenge definition the prefab portrait stays.
        var npc = cd == null ? null : XmlSysConfig.NcpRoleList.Find(a => a.gateId == cd.gateId && a.mode == index && a.npcType == 1);
        if (npc != null)
        {
            headIco.mainTextureLater = "Icos/BigHeadIco/" + npc.modelId;
            headstar.spriteName = "star_"+npc.starId+"_";
        }

        // If levelLimits is missing or too short for this index, neither branch runs and the
        // prefab's lock and button state stays.
        if (cd != null && cd.levelLimits != null && cd.levelLimits.Count > index)
        {
            if (cd.levelLimits[index] > UserInstance.UserData.level)
            {
                openLevel.text = cd.levelLimits[index] + "级开启";       
                lockIco.gameObject.SetActive(true);
                openLevel.gameObject.SetActive(true);
                battleBtn.gameObject.SetActive(false);
                fastBattleBtn.gameObject.SetActive(false);
                starGos.SetActive(false);
               
            }
            else
            {
                lockIco.gameObject.SetActive(false);
                openLevel.gameObject.SetActive(false);
                battleBtn.gameObject.SetActive(true);
                // The fast-battle button only appears once the stage has three or more stars.
                fastBattleBtn.gameObject.SetActive(star >= 3);
                // Turns on the first star sprites up to the star count, capped at the list size;
                // extra sprites keep their prefab state.
                for (int i = 0; i < star; i++)
                {
                    if (i < stars.Count)
                    {
                        stars[i].gameObject.SetActive(true);
                    }
                }
                starGos.SetActive(true);

            }
        
        }
    }
    public void OnClickBattle()
    {
        // Opens the helper picker; the chosen id comes back into FriendHelpBattle.
        GlobalManager.instance.helpBattleConroller.Show(new Action<long>(FriendHelpBattle));
    }

    /// <summary>
    /// The helper id is passed through to StartFight with this gate and mode; Battle runs when the
    /// fight data arrives.
    /// </summary>
    public void FriendHelpBattle(long id = 0)
    {
        ReqPVEChallenge rvc = new ReqPVEChallenge();
        rvc.StartFight(new Action<BattlePosInfo>(Battle), cd.gateId, index, id);
    }

    /// <summary>
    /// Stores the position info and the gate and mode before TurnBattle so the battle scene can
    /// read them.
    /// </summary>
    private void Battle(BattlePosInfo bpi)
    {
        BattleInstance.PosInfo = bpi;

        BattleBeforeLoadingController bc = new BattleBeforeLoadingController();
        bc.battleType = RoleExecuteType.PVE_CHALLENGE;

        BattleInstance.instance.CURR_BATTLE_GATEID = cd.gateId;
        BattleInstance.instance.CURR_BATTLE_MODEL =index;
        bc.TurnBattle();
    }
    public void OnClickFastBattle()
    {

        ReqPVEChallenge rvc = new ReqPVEChallenge();
        // Sends a sweep for this gate and mode; FastBattle receives the result.
        rvc.Wipe(new Action<BattleField>(FastBattle), cd.gateId, index);
    }
    private void FastBattle(BattleField bf)
    {
        // Remaining count is computed before times is incremented: timesLimit 5 and times 1 show
        // "5 - 2 = 3" as 3/5, then times becomes 2.
        view.label_RemaiNum.text = "剩余次数 " + (cd.timesLimit - (view.ci.times + 1)) + "/" + cd.timesLimit;
        view.ci.times += 1;
        GlobalManager.instance.sweepController.GetSweepRetOne(bf, "快速战斗");
    }

}
