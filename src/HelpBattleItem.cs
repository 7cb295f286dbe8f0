/*
 * Fills one row of the helper list from a FriendHelpInfo and forwards the player's pick to its
 * HelpBattleView. Entries with a negative playerId and a positive lastTime get a countdown layout.
 * All others show friend status, VIP level and remaining uses.
 */
using UnityEngine;
using System;

public class HelpBattleItem : MonoBehaviour
{
    public UILabel name;
    public UILabel fight;
    public UILabel num;
    public UILabel vip;
    public UILabel level;
    public UISprite firend;
    public PropItem head;
    public HelpBattleView view;
    FriendHelpInfo fhi;

    public void Init(FriendHelpInfo fhi, HelpBattleView view)
    {
        this.fhi = fhi;
        this.view = view;
        if (fhi.role != null)
        {
            this.fight.text = fhi.role.fighting.ToString();
        }
        if (fhi.playerId < 0 && fhi.lastTime > 0)
        {
            transform.GetComponent<UISprite>().spriteName = "tiyanka_border";
            // lastTime is read as seconds and the largest nonzero unit is shown. For example,
            // 90000 gives 1 day 1 hour and shows "1days remain", 7200 shows "2hours remain", and
            // 59 shows "0Minute remain".
            TimeSpan ts = new TimeSpan(0, 0, fhi.lastTime);
            this.num.text = ts.Days > 0 ? ts.Days + "days remain" : ts.Hours > 0 ? ts.Hours + "hours remain" : ts.Minutes + "Minute remain";
            // The head icon on this path comes from the role, so role must be set here.
            fhi.head = fhi.role.roleId;
            transform.FindChild("bg").gameObject.SetActive(false);
            transform.FindChild("Vip").gameObject.SetActive(false);
            transform.FindChild("Sprite").gameObject.SetActive(false);
            vip.text = string.Empty;
            name.text = fhi.name + "Experience";
        }
        else
        {
            this.num.text = (fhi.isHelp ? 0 : 1) + " times limit";
            this.firend.spriteName = fhi.isFriend ? "friend" : "stranger";
            this.vip.text = fhi.vipLevel.ToString();
            this.name.text = fhi.name;
        }
        this.level.text = "Lv." + fhi.level.ToString();
        this.head.frameName = "sheadframe_";
        // Rebirth falls back to 1 when the entry has no role.
        int rebirth = 1;
        if (fhi.role != null)
        {
            rebirth = fhi.role.rebirth;
        }
        this.head.InitRoleTexture(fhi.head, HeadIconItem.GetIndexByPhase(0, rebirth));
    }

    public void ClickFight()
    {
        long tmpid = Math.Abs(fhi.playerId);
        Debug.LogError("tmpid is " + tmpid);
        // An entry already used is refused unless its absolute id equals the current player's id.
        // The signed id, negative for the fixed entries, is what reaches the callback.
        if (fhi.isHelp && (Math.Abs(fhi.playerId) != UserInstance.UserData.player.playerId))
        {
            GlobalManager.instance.msgToastController.Show("Today, I have looked for this little partner to help, let others rest for a while.");
            return;
        }
        view.ExtCallBack(fhi.playerId);
        Debug.LogError("playerID:" + fhi.playerId);
    }
}
