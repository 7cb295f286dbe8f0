/*
 * Shows one player slot in team-battle matching. The slot shows a waiting label until a player is
 * matched, then the name, team power, score, head, VIP and face title, with a health bar and a
 * defeat marker. InitItemInfo fills it from a player record and reads HP from comma-separated
 * strings. UpdateInfo applies a fight result from per-side HP lists. The local player's slot uses
 * other panel sprites and text color, and clicking a filled slot opens that player's info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamBattleMatchingItem : MonoBehaviour
{
    public UIProgressBar bloodProgressBar;

    public UISprite vipSprite;

    public UISprite faceTitleSprite;

    public UITexture headTexture;

    public GameObject contentItem;

    public UISprite defeatSprite;

    public UILabel waitingLabel;

    public long playerId;

    private bool isSelf;

    public List<UISprite> textBlock;

    public List<UILabel> textLabel;

    /// <summary>
    /// Text color for the local player's slot; otherColor is used for every other slot.
    /// </summary>
    private readonly Color selfColor = new Color(0.18431373f, 0.12941177f, 0.09019608f);

    private readonly Color otherColor = new Color(1f, 0.972549f, 0.7647059f);

    public void InitItemInfo(PvpMatchPlayer info)
    {
        // A player id of 0 means no one is matched yet. The slot shows the waiting label and keeps
        // the styling from its last player.
        if (info.playerId == 0L)
        {
            this.MateState();
            return;
        }
        this.InitData(info);
        this.contentItem.SetActive(true);
        this.waitingLabel.gameObject.SetActive(false);
        this.ShowIsDefeat(info.dead);
        float value = this.CalBlood(info);
        this.UpdateBlood(value);
    }

    public void UpdateInfo(PvpMatchInfo info, bool isLeft)
    {
        this.contentItem.SetActive(true);
        this.waitingLabel.gameObject.SetActive(false);
        bool flag;
        if (isLeft)
        {
            // A side is defeated when the other side won, so the left slot is defeated exactly
            // when isLeftWin is false.
            flag = !info.isLeftWin;
        }
        else
        {
            flag = info.isLeftWin;
        }
        this.ShowIsDefeat(flag);
        if (!flag)
        {
            // The winning side's bar shows its summed current HP over its summed max HP.
            List<int> curHps = (!isLeft) ? info.rightRolesHp : info.leftRolesHp;
            List<int> maxHps = (!isLeft) ? info.rightRolesMaxHp : info.leftRolesMaxHp;
            float value = this.CalBlood(curHps, maxHps);
            this.UpdateBlood(value);
        }
        else
        {
            // A defeated side always shows an empty bar.
            this.UpdateBlood(0f);
        }
    }

    private void ShowIsDefeat(bool isDefeat)
    {
        this.defeatSprite.gameObject.SetActive(isDefeat);
        this.headTexture.TurnGray(isDefeat, false);
    }

    public void MateState()
    {
        // isSelf is not reset, so the panel sprites and colors stay those of the last player
        // shown.
        this.SetIsSelf(this.isSelf);
        this.contentItem.SetActive(false);
        this.waitingLabel.gameObject.SetActive(true);
    }

    public void EmptyState()
    {
        // Clearing playerId makes OnClick_Item ignore clicks on this slot.
        this.playerId = 0L;
        this.SetIsSelf(this.isSelf);
        this.contentItem.SetActive(false);
        this.waitingLabel.gameObject.SetActive(false);
    }

    private void SetIsSelf(bool flag)
    {
        foreach (UISprite uisprite in this.textBlock)
        {
            uisprite.spriteName = ((!flag) ? "wenzi_panel" : "wenzi2_panel");
        }
        foreach (UILabel uilabel in this.textLabel)
        {
            uilabel.color = ((!flag) ? this.otherColor : this.selfColor);
        }
    }

    private void InitData(PvpMatchPlayer info)
    {
        this.playerId = info.playerId;
        this.textLabel[0].text = info.name;
        this.textLabel[1].text = "队伍战斗力:" + info.combatPower;
        this.textLabel[2].text = "积分：" + info.score;
        this.headTexture.mainTextureLater = (this.headTexture.mainTextureLater = "Icos/HeadIco/" + info.head);
        // isSelf is true only when this slot's player id matches the logged-in user's id.
        this.isSelf = (this.playerId == UserInstance.UserData.playerId);
        this.SetIsSelf(this.isSelf);
        // The VIP level itself is the sprite name; for example, level 3 uses sprite "3".
        this.vipSprite.spriteName = info.vipLevel.ToString();
        this.faceTitleSprite.spriteName = GameTool.GetFaceTitle(info.sex, info.faceLevel);
    }

    private void UpdateBlood(float value)
    {
        this.bloodProgressBar.value = value;
    }

    private float CalBlood(PvpMatchPlayer info)
    {
        return this.CalBlood(info.rolesHpStr, info.rolesMaxHpStr);
    }

    private float CalBlood(List<int> curHpList, List<int> maxHpList)
    {
        int num = 0;
        int num2 = 0;
        // The loop runs over the max list, so the current list must be at least as long. For
        // example, current 50,30 with max 100,100 gives 80/200 = 0.4.
        for (int i = 0; i < maxHpList.Count; i++)
        {
            num += curHpList[i];
            num2 += maxHpList[i];
        }
        return (float)num / (float)num2;
    }

    private float CalBlood(string curHpStr, string maxHpStr)
    {
        int num = 0;
        int num2 = 0;
        // If either string is empty the bar is shown full at 1.
        if (!string.IsNullOrEmpty(curHpStr) && !string.IsNullOrEmpty(maxHpStr))
        {
            string[] array = curHpStr.Split(new char[]
            {
                ','
            });
            string[] array2 = maxHpStr.Split(new char[]
            {
                ','
            });
            // Values pair by index, and the current array is read up to the max array's length.
            // For example, "20,40" over "100,100" gives 0.3.
            for (int i = 0; i < array2.Length; i++)
            {
                num += Convert.ToInt32(array[i]);
                num2 += Convert.ToInt32(array2[i]);
            }
            return (float)num / (float)num2;
        }
        return 1f;
    }

    public void OnClick_Item()
    {
        if (this.playerId != 0L)
        {
            // Any open player info window is destroyed before this player's info is requested.
            if (OtherPlayerInfoView.Instance != null)
            {
                GameObject.DestroyObject(OtherPlayerInfoView.Instance.gameObject);
            }
            GlobalManager.instance.otherPlyerInfoController.ShowOtherPlayerInfo(this.playerId);
        }
    }
}
