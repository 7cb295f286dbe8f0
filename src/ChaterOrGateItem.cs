/*
 * One tile component serves both lists. As a chapter tile (selectChapter set) it opens that
 * section's gates. As a gate tile (selectGate set) it styles itself locked, cleared or fightable
 * and forwards clicks to GateSlectView. maxGateId and isElite must be set before InitNormal or
 * InitElite.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChaterOrGateItem : MonoBehaviour
{
    public bool isLock = true;
    public UILabel label_chapterCnt;
    public UILabel label_chapterName;
    public UISprite sprite_name;
    public UISprite sprite_chapterIcon;
    public GameObject obj_spriteLock;
    public UILabel label_lv;
    public UISprite sprite_cnt;
    public int ChapterId;
    public ChapterSelectView selectChapter;
    public UILabel label_GateName;
    public UISprite spriite_frame;
    public UISprite sprite_frameBg;
    public UISprite sprite_star;
    public UISprite sprite_normal;
    public UISprite sprite_base;

    public GameObject obj_arrow;

    public UITexture texture_head;

    public List<UISprite> statr;
    public GateSlectView selectGate;
    public int GateId;
    public int cntStart;
    public bool isElite;
    public int maxGateId;

    public int index;

    public GateDefine item_gateDefine;
    public GameObject obj_effect;

    public void OnClickChatetrItem()
    {
        if (selectChapter != null)
        {
            // -1 marks a locked chapter. The toast names the required level when the player is
            // below it, and the previous chapter otherwise.
            if (ChapterId == -1)
            {
                string strTip = UserInstance.instance.USER_DATA.level < item_gateDefine.level ? "The current chapter needs to be opened at the " + item_gateDefine.level + " level" : "Previous chapter haven't pass!";
                GlobalManager._instance.msgToastController.Show(strTip);
                return;
            }
            selectChapter.IntoGateUIBySectionId(ChapterId);
        }
    }

    /// <summary>
    /// Three states come from maxGateId. With maxGateId 12, gate 14 is locked, gate 12 cleared and
    /// gate 13 fightable; a level below the gate's also locks it.
    /// </summary>
    public void InitNormal(GateDefine gateDefine)
    {
        if (gateDefine.gateId > maxGateId + 1 || UserInstance.UserData.player.level < gateDefine.level)   //未解锁
        {
            UnLockCurGate(gateDefine);
        }
        else if (gateDefine.gateId < maxGateId + 1)  //解锁，打败
        {
            HasLockCurGate(gateDefine);
        }
        else                                        //解锁，未打败
        {
            CanFightGate(gateDefine);
        }
    }

    /// <summary>
    /// An elite gate needs the normal career to have reached its section's last gate, plus enough
    /// level. A prerequisite must then have stars: with elitePrefix 0, the normal stars of the
    /// section's last gate, otherwise the elite stars of the elitePrefix gate. Once that is met,
    /// the gate's own stars decide cleared versus fightable.
    /// </summary>
    public void InitElite(GateDefine gateDefine)
    {
        if (UserInstance.instance.PlayerCareer.maxGateId < gateDefine.sectionMaxGateId|| UserInstance.UserData.player.level < gateDefine.level)
        {
            UnLockCurGate(gateDefine);
        }
        else 
        {
            int totalGateStar = 0;
            int sectionMaxGateId = gateDefine.sectionMaxGateId;
            int elitePrefix = gateDefine.elitePrefix;
			if (elitePrefix == 0)
			{
				totalGateStar = ChapterHelper.FindNormalGateStar(sectionMaxGateId);
			}
			else
			{
				totalGateStar = ChapterHelper.FindGateStar(elitePrefix, true);
			}

			int star = ChapterHelper.FindGateStar(gateDefine.gateId, isElite);
			if (totalGateStar > 0)
            {
                if (star > 0)
                {
                    HasLockCurGate(gateDefine);
                }
                else
                {
                    CanFightGate(gateDefine);
                }
            }
            else
            {
                UnLockCurGate(gateDefine);
            }
        }
    }

    public void OnClickGateItem()
    {
        if (selectGate != null)
        {
            selectGate.OnClickGate(index, GateId, isLock, cntStart);
        }
    }

    /// <summary>
    /// Shows the grey base and, for boss doors, a grey head and frame. It clears isLock, which
    /// OnClickGateItem forwards to the gate view.
    /// </summary>
    void UnLockCurGate(GateDefine temGate)
    {
        isLock = false;
        string strImg = temGate.doorType == 0 ? "base_normal_gray" : "base_boss_gray";
        sprite_base.spriteName = strImg;

        if (temGate.doorType != 0)
        {
            spriite_frame.spriteName = "no-color-headframe";
            texture_head.mainTextureLater = "Icos/Boss/" + temGate.doorType;
            texture_head.TurnGray(true);
            sprite_frameBg.spriteName = "no-colorheadframe_bg";
        }
    }

    /// <summary>
    /// Lights one of three star sprites per earned star and adds each to
    /// GateSlectView.Instacne.hasGetStarts, so the total builds up across tiles. Boss frames use
    /// rebirth + 1, so rebirth 0 gives headframe_01.
    /// </summary>
    void HasLockCurGate(GateDefine temGate)
    {
        string strImg = temGate.doorType == 0 ? "base_normal" : "base_boss";
        sprite_base.spriteName = strImg;
        int star = ChapterHelper.FindGateStar(temGate.gateId, isElite);
        cntStart = star;
        for (int i = 0; i < 3; i++)
        {
            if (i < star)
            {
                GateSlectView.Instacne.hasGetStarts++;
                statr[i].spriteName = "star_01";
            }
            statr[i].gameObject.SetActive(true);
        }

        if (temGate.doorType != 0)
        {
            spriite_frame.spriteName = "headframe_0" + (temGate.rebirth + 1);
            texture_head.mainTextureLater = "Icos/Boss/" + temGate.doorType;
            sprite_frameBg.spriteName = "headframe_bg_0" + (temGate.rebirth + 1);

            obj_effect.SetActive(isElite);
        }

    }

    void CanFightGate(GateDefine gateDefine)
    {
        string strImg = gateDefine.doorType == 0 ? "base_normal" : "base_boss"; 
        sprite_base.spriteName = strImg;
        // Clones the arrow template under this tile at the template's local position; it stays
        // hidden while the gate view runs its guide.
        GameObject objArrow=GameObject.Instantiate(obj_arrow);
        objArrow.transform.parent = this.transform;
        objArrow.transform.localPosition = obj_arrow.transform.localPosition;
        objArrow.transform.localScale = Vector3.one;

        bool state =GateSlectView.Instacne.isGuider==false ? true : false;

        objArrow.SetActive(state);

        if (gateDefine.doorType != 0)
        {
            texture_head.mainTextureLater = "Icos/Boss/" + gateDefine.doorType;
            obj_effect.SetActive(isElite);
        }
    }

}
