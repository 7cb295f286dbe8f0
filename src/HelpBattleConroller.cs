/*
 * Decides whether to offer a helper before a battle, and opens the helper picker. Show checks
 * IsHelp against the saved lineup and the help list. If a helper can be offered, it builds a
 * HelpBattleView, which fills itself from the help list; otherwise it calls back at once with 0.
 * ShowGuider skips the check and gives the view a fixed three-entry list from CreateData. The view
 * later reports the chosen playerId, or 0 on skip, through the same callback.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;


[PrefabAttr("UIPrefab/HelpBattle/Prefab_HelpBattle")]
public class HelpBattleConroller : EasySmallController<HelpBattleView>
{
    public const string prefabPath = "UIPrefab/HelpBattle/Prefab_HelpBattle";

    /// <summary>
    /// Instantiates the prefab under the NGUI root, stores the view in goView and returns it.
    /// Returns null without loading anything when the root is missing.
    /// </summary>
    public override HelpBattleView CreateView()
    {
        GameObject uiparent = UIManager.getGameObject();
        if (uiparent == null)
        {
            return null;
        }
        GameObject loadRes = GameTool.LoadPrefabByPath(prefabPath);
        goView = NGUITools.AddChild(uiparent, loadRes).GetComponent<HelpBattleView>();
        return goView;
    }
    /// <summary>
    /// 弹出帮助战协助系统
    /// </summary>
    public void Show(Action<long> callBack)
    {
        if (IsHelp())
        {
            var helpBattleView = CreateView();
            helpBattleView.Init(callBack);
        }
        else
        {
            if (callBack != null)
            {
                // 0 means no helper, the same value the view sends when the player skips.
                callBack(0);
            }
        }
    }

    /// <summary>
    /// 弹出帮助战引导界面
    /// </summary>
    /// <param name="gateId">关卡id</param>
    public void ShowGuider(int gateId, Action<long> callBack)
    {
        Debug.LogError("showGuider gateId:" + gateId);
        // Unlike Show, no IsHelp check is made, so the guide list appears even with a full lineup.
        List<FriendHelpInfo> list = CreateData(gateId);
        var helpBattleView = CreateView();
        helpBattleView.Init(list, callBack);
    }

    /// <summary>
    /// 建立一个关卡的引导数据
    /// </summary>
    /// <param name="gateId">关卡id</param>
    /// <returns>引导数据</returns>
    private List<FriendHelpInfo> CreateData(int gateId)
    {
        List<FriendHelpInfo> res = new List<FriendHelpInfo>();
        FriendHelpInfo f1 = new FriendHelpInfo();
        f1.isFriend = false;
        f1.head = 6;
        f1.isHelp = false;
        f1.level = 10;
        f1.name = "Drogon";
        // All three entries carry negative playerIds, and ClickFight passes the signed value on to
        // the callback.
        f1.playerId = -8;
        f1.vipLevel = 0;
        f1.role = new TinyPlayerRole();
        f1.role.fighting = 927;
        f1.role.level = 10;
        f1.role.rebirth = 0;
        f1.role.roleId = 5;
        f1.role.starType = 9;
        FriendHelpInfo f2 = new FriendHelpInfo();
        f2.isFriend = false;
        f2.head = 5;
        f2.isHelp = false;
        f2.level = 10;
        f2.name = "Rhaegal";
        f2.playerId = -9;
        f2.vipLevel = 0;
        f2.role = new TinyPlayerRole();
        f2.role.fighting = 927;
        f2.role.level = 10;
        f2.role.rebirth = 0;
        f2.role.roleId = 6;
        f2.role.starType = 1;
        FriendHelpInfo f3 = new FriendHelpInfo();
        f3.isFriend = false;
        f3.head = 21;
        f3.isHelp = false;
        f3.level = 10;
        f3.name = "Viserion";
        f3.playerId = -10;
        f3.vipLevel = 0;
        f3.role = new TinyPlayerRole();
        f3.role.fighting = 1194;
        f3.role.level = 10;
        f3.role.rebirth = 5;
        f3.role.roleId = 21;
        f3.role.starType = 9;
        // The default order is f1, f2, f3. Gate 9 moves f2 to the front and gate 10 moves f3 to
        // the front, and the other two keep their relative order.
        res = new List<FriendHelpInfo>(new FriendHelpInfo[] { f1, f2, f3 });
        if (gateId == 9)
        {
            res = new List<FriendHelpInfo>(new FriendHelpInfo[] { f2, f1, f3 });
        }
        if (gateId == 10)
        {
            res = new List<FriendHelpInfo>(new FriendHelpInfo[] { f3, f1, f2 });
        }
        return res;
    }
    /// <summary>
    /// 是否显示帮助战
    /// 上阵角色满六人，或者helplist中没有可协助的数据，则不显示
    /// </summary>
    private bool IsHelp()
    {
        // Six or more positive role ids means every slot is taken, so no helper is offered; e.g.
        // rIds {3,7,0,9,12,15,4} counts 6.
        if (UserInstance.instance.playerExtra.playerDefaultRole.rIds.Where(a => a > 0).Count() >= 6)
        {
            return false;
        }

        // Returns true at the first entry without isHelp set. An empty help list, or one where
        // every entry has isHelp set, yields false.
        foreach (FriendHelpInfo info in UserInstance.instance.playerExtra.helpList)
        {
            if (!info.isHelp)
            {
                return true;
            }
        }
        return false;
    }
}
