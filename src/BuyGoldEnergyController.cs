/*
 * Opens the gold or energy purchase window. Each entry point stores an optional callback, creates
 * the view under the UI root, sets the panel type and shows it, and the view calls CloseCallBack
 * after the window closes.
 */
using UnityEngine;
using System;

public class BuyGoldEnergyController : EasySmallController <BuyGoldEnergyView>
{
    public System.Action CloseCallBack;

    /// <summary>
    /// 购买金币
    /// </summary>
    public void BuyGold(System.Action CloseCallBack = null)
    {
        this.CloseCallBack = CloseCallBack;
        BuyGoldEnergyView view = CreateView();
        view.InitView(BuyGoldEnergyView.BuyType.Glod);
        ShowWindow();
    }

    /// <summary>
    /// 购买体力
    /// </summary>
    public void BuyEnergy(System.Action CloseCallBack = null)
    {
        Debug.LogError("CloseCallBack" + CloseCallBack);
        this.CloseCallBack = CloseCallBack;
        BuyGoldEnergyView view = CreateView();
        view.InitView(BuyGoldEnergyView.BuyType.Energy);
        ShowWindow();
    }

    public override BuyGoldEnergyView CreateView()
    {
        GameObject parent = UIManager.getGameObject();
        if (parent == null)
        {
            return null;
        }
        GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_BuyGoldEnergy");
        goView = NGUITools.AddChild(parent, prefab).GetComponent<BuyGoldEnergyView>();
        // The back reference lets the view's AfterWindowClosed reach CloseCallBack.
        goView.controller = this;
        return goView;
    }

}
