/*
 * Lists the team-battle rank rewards. InitData writes the daily mail time into a label, picks
 * every FuncMall config whose key contains the PVP_MATCH_AWARD- marker, and SetItem adds one grid
 * row per usable entry. Each row receives the previous entry's rank and its own, so consecutive
 * entries form rank ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamBattleAwardView : EasySmallView
{
    public GameObject rankItem;

    public UIGrid grid;

    public UILabel awardTimeLabel;

    public override void InitData()
    {
        base.InitData();
        this.awardTimeLabel.text = "每日" + UserInstance.instance.playerExtra.pvpMatchSendRewardTime + "邮件发放奖励";
        List<KeyValuePair<string, FuncMall>> list = (from a in XmlSysConfig.FuncMall
                                                     where a.Key.Contains("PVP_MATCH_AWARD-")
                                                     select a).ToList<KeyValuePair<string, FuncMall>>();
        this.SetItem(list);
    }

    private void OnDragFinished()
    {
    }

    private void SetItem(List<KeyValuePair<string, FuncMall>> list)
    {
        int num = 0;
        foreach (KeyValuePair<string, FuncMall> keyValuePair in list)
        {
            List<Award> list2 = GoodsAttribute.stringToAwardList(keyValuePair.Value.extra);
            // Skipped entries do not update num, so the next row's range starts from the last
            // shown rank.
            if (list2 == null || list2.Count < 2)
            {
                continue;
            }
            // The rank is the text after the prefix; for example, "PVP_MATCH_AWARD-10" gives 10.
            int num2 = int.Parse(keyValuePair.Key.Substring("PVP_MATCH_AWARD-".Length));
            GameObject gameObject = NGUITools.AddChild(this.grid.gameObject, this.rankItem);
            gameObject.GetComponent<TeamBattle_AwardItem>().SetItem(num, num2, list2);
            gameObject.SetActive(true);
            // num carries the previous rank. For example, keys ending in 1, 3 and 10 give the
            // pairs (0,1), (1,3) and (3,10).
            num = num2;
        }
        this.grid.Reposition();
        this.grid.repositionNow = true;
    }
}
