/*
 * Opens the VIP level-up view for a given level. It looks up the first VipConst whose vipLevel
 * matches and passes it on with an optional callback.
 */
using System;
using UnityEngine;


public class VipLevelUpContriller : EasySmallController<VipLevelUpView> {

	public VipLevelUpContriller () {
	}

	public void Show(int vipLevel) {		
		CreateView ().Init (GetVipConstByVipLevel(vipLevel), null);
	}

	public void Show(int vipLevel, Action callBack) {		
		CreateView ().Init (GetVipConstByVipLevel(vipLevel), callBack);
	}


	public VipConst GetVipConstByVipLevel(int vipLevel) {
		return XmlSysConfig.VipConst.Find ((VipConst a) => {
			return a.vipLevel == vipLevel;
		});
	}

	public override VipLevelUpView CreateView ()
	{
		GameObject uiroot = UIManager.getGameObject ();
		// Without a UI root no view is created and null is returned.
		if (uiroot == null)
			return null;
		GameObject prefab = GameTool.LoadPrefabByPath ("UIPrefab/Common/Prefab_VipLevelUp");		
		goView = NGUITools.AddChild (uiroot, prefab).GetComponent<VipLevelUpView> ();
		return goView;
	}

}
