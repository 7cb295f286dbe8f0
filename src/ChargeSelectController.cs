/*
 * Opens the pay-type picker for one Mall. CreateView loads the picker prefab under the UI root
 * from UIManager and returns null when that root is missing. SelectPayType stores the mall, builds
 * the view and lets it lay out its buttons.
 */
using UnityEngine;

public class ChargeSelectController : EasySmallController<ChargeSelectView>
{
    /// <summary>
    /// 套餐
    /// </summary>
    public Mall mall;
    /// <summary>
    /// 创建物体，进行一部分初始化操作
    /// </summary>
    public override ChargeSelectView CreateView()
    {
        GameObject uiTitleCenter = UIManager.getGameObject();
        if (uiTitleCenter == null)
        {
            return null;
        }
        GameObject go = GameTool.LoadPrefabByPath("UIPrefab/ChargeSelect/Prefab_ChargeType");

        goView = NGUITools.AddChild(uiTitleCenter, go).GetComponent<ChargeSelectView>();

        return goView;
    }

    /// <summary>
    /// 选择支付方式
    /// </summary>
    /// <param name="mall">商品套餐</param>
    public void SelectPayType(Mall mall)
    {
        this.mall = mall;
        ChargeSelectView temp = CreateView();
        temp.InitSeletType(mall);
        // The view reads controller.mall when its buttons are clicked, so this link must be set
        // before any click.
        goView.controller = this;
    }


}
