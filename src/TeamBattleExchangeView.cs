/*
 * Runs the exchange shop window. InitData asks the server for the goods list and the bought ids,
 * and SetPropItems rebuilds the grid with one item per good before updating the labels. SetLabels
 * shows the token balance and the next refresh hour; items also call it after a purchase.
 * Confirming the refresh dialog sends a refresh request, whose reply rebuilds the grid from the
 * stored goods with the new bought list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamBattleExchangeView : EasySmallView
{
    public UILabel label_money;

    public GameObject goodsItem;

    public UIGrid goodsGrid;

    public UILabel refreshTime;

    private ReqPvpMatchMall req = new ReqPvpMatchMall();

    private List<Mall> mallList = new List<Mall>();

    /// <summary>
    /// Refresh hours must stay in ascending order, because UpdateReFreshTime takes the first one
    /// later than the current hour.
    /// </summary>
    private List<int> timeList = new List<int>
    {
        12,
        18
    };

    public override void InitData()
    {
        this.req.QueryPvpMatchList(new Action<List<Mall>, List<int>>(this.SetPropItems));
    }

    private void SetPropItems(List<Mall> propList, List<int> broughtList)
    {
        // The list is kept so that a refresh reply, which carries only bought ids, can rebuild the
        // grid.
        this.mallList = propList;
        // Destroy is deferred to the end of the frame, so the old children are detached first to keep
        // them out of Reposition below.
        GameTool.DeleteGridChild(this.goodsGrid.gameObject);
        foreach (Mall mall in propList)
        {
            GameObject gameObject = NGUITools.AddChild(this.goodsGrid.gameObject, this.goodsItem);
            TeamBattleExchangeItem component = gameObject.GetComponent<TeamBattleExchangeItem>();
            component.Init(mall, this, broughtList);
            gameObject.SetActive(true);
        }
        this.goodsGrid.Reposition();
        this.SetLabels();
    }

    private void UpdateMoneyLabel()
    {
        this.label_money.text = " " + UserInstance.UserData.player.pvpMatchToken;
    }

    private void UpdateReFreshTime()
    {
        int hour = TimeConfig.GetServerTime().Hour;
        int num = -1;
        foreach (int num2 in this.timeList)
        {
            // The comparison is strict. At hours 0 to 11 the label shows 12:00, and at hours 12 to
            // 17 it shows 18:00.
            if (num2 > hour)
            {
                num = num2;
                break;
            }
        }
        // At hour 18 or later no entry matches, num stays -1, and the label falls back to the
        // first hour, 12:00.
        this.refreshTime.text = ((num <= 0) ? (this.timeList[0] + ":00") : (num + ":00"));
    }

    public void SetLabels()
    {
        this.UpdateMoneyLabel();
        this.UpdateReFreshTime();
    }

    private void ResfreshedPropMall(List<int> list)
    {
        Debug.Log("receive.ResfreshedPropMall");
        // The stored goods are reused; only the sold-out state changes with the new bought list.
        this.SetPropItems(this.mallList, list);
    }

    public void OnClick_RefreshAreanGoods()
    {
        // The cost of 50 appears only in the dialog text and is not passed with the request.
        GlobalManager.instance.messageController.Show("刷新", "花费" + 50 + "令牌刷新", delegate ()
        {
            this.req.RefreshPvpMatch(new Action<List<int>>(this.ResfreshedPropMall));
        }, null);
    }

    public void ShowBuy()
    {
        GlobalManager.instance.messageController.Show(string.Empty, "Your challenge is not enough, you can get more challenges by increasing your VIP.", delegate ()
        {
            UIManager.instance.NextMoudle(new ChargeAndVIPController());
        }, null);
    }
}
