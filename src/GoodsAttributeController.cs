using System;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Opens GoodsAttribute popups and passes along its own callBackWhitParam and isTopFlag.
/// </summary>
public class GoodsAttributeController : EasySmallController <GoodsAttribute>{

	public System.Action<int> callBackWhitParam;
	public bool isTopFlag;

	/// <summary>
	/// 显示道具属性界面
	/// </summary>
	/// <param name="mall">Mall.</param>
	public void Show(Mall mall)
	{
		Show(mall ,0);
	}

	/// <summary>
	/// Show the specified mall and type.
	/// </summary>
	/// <param name="mall">Mall.</param>
	/// <param name="type">Type.0:普通购买，1.碎片合成购买 </param>
	public void Show(Mall mall ,int type)
	{
		Show(mall , type , null , true);
	}

	/// <summary>
	/// Show the specified mall, type and back.
	/// </summary>
	/// <param name="mall">Mall.</param>
	/// <param name="type">Type.</param>
	/// <param name="back">Back. 按钮回调</param>
	/// <param name="isShowPlusTen">If set to <c>true</c> is show plus ten.是否显示”+10”按钮 </param>
	public void Show(Mall mall , int type , Action back, bool isShowPlusTen = true)
	{
		GoodsAttribute ga = this.CreateView();
		if(callBackWhitParam != null)
		{
			// The parameterised callback is copied only when it is set, so a null value here never
			// clears the view's own one.
			ga.callBackWhitParam = this.callBackWhitParam;
		}
		ga.init(mall, type, back ,isShowPlusTen);
        // This is set after init, so init cannot read isTopFlag.
        ga.isTopFlag = isTopFlag;
        this.ShowWindow();
    }

	public override GoodsAttribute CreateView()
	{
		GameObject parant = UIManager.getGameObject();
		if (parant == null) {
			// Returns null when there is no UI root, and Show would then throw when it calls init.
			return null;
		}
		
		GameObject go = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_GoodsAttribute");
		goView = NGUITools.AddChild (parant, go).GetComponent<GoodsAttribute>();
		return goView;
	}
}
