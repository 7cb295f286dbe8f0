/*
 * Shows the helper list and routes a choice back to the caller. Rows come either from a
 * caller-supplied list or from the player's help list, which is sorted here. Each row calls
 * ExtCallBack with its playerId, and the skip button calls it with 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AppearEffect(AppearType.SHRINK, true)]
public class HelpBattleView : EasySmallView
{
    public GameObject item;
    public UIGrid grid;
    public Action<long> callBack;


    /// <summary>
    /// 初始化帮助列表数据。
    /// </summary>
    /// <param name="fhList">目标数据</param>
    /// <param name="callBack">执行的回调</param>
    public void Init(List<FriendHelpInfo> fhList, Action<long> callBack)
    {
        this.callBack = callBack;
        InitBattleView(fhList);
    }

    public void Init(Action<long> callBack)
    {
        this.callBack = callBack;
        List<FriendHelpInfo> list = GetFriendHelpInfoList();
        InitBattleView(list);
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    private void InitBattleView(List<FriendHelpInfo> fhList)
    {
        int index = fhList.FindIndex(a => a.playerId < 0);
        foreach (FriendHelpInfo fi in fhList)
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, item);
                HelpBattleItem fitem = go.GetComponent<HelpBattleItem>();
                fitem.Init(fi, this);
                go.SetActive(true);
            }
        grid.Reposition();
    }

    /// <summary>
    /// 获取帮助数据并排序
    /// </summary>
    private List<FriendHelpInfo> GetFriendHelpInfoList()
    {
        // Sorting a copy leaves the shared help list in its stored order. Unused entries come
        // first, then higher fighting. The isHelp term is doubled so it outweighs the fighting
        // term; e.g. unused 500 against used 900 gives -2 + 1 = -1.
        List<FriendHelpInfo> list = new List<FriendHelpInfo>(UserInstance.instance.playerExtra.helpList);
        list.Sort((a, b) =>
        {
            return a.isHelp.CompareTo(b.isHelp) * 2 + b.role.fighting.CompareTo(a.role.fighting);
        });
        // Needs at least one entry. The first entry with a negative id and time left swaps places
        // with the top-ranked one.
        FriendHelpInfo non = list[0];
        int index = list.FindIndex(a => a.playerId < 0 && a.lastTime > 0);
        if (index >= 0)
        {
            FriendHelpInfo tmp = list[index];
            list[index] = non;
            list[0] = tmp;
        }
        return list;
    }

    public void ClickSkip()
    {
        ExtCallBack();
    }

    public void ExtCallBack(long i = 0)
    {
        if (callBack != null)
        {
            callBack(i);
        }
    }
}
