/*
 * Fills the VIP level-up view with a title and one label per ';'-separated part of the level's
 * description. The view is destroyed once its window closes.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class VipLevelUpView : EasySmallView {
	public UILabel lbTitle;

	public GameObject grid;
	public GameObject prefabInfo;

	public void Init(VipConst info, Action back) {
		lbTitle.text = "VIP " + info.vipLevel + " Privilege Upgrade";
		SetVipInfo (info);
		// The callback runs at once, right after the rows are built, not when the window closes.
		if (back != null) {
			back ();
		}
	}

	void SetVipInfo(VipConst info) {
		string[] ss = info.description.Split(';');
		if (ss == null || ss.Length < 1) {
			Debug.LogError ("vip desc string error");
			return;
		}
		for (int i = 0; i < ss.Length; i++) {
			GameObject go = NGUITools.AddChild (grid, prefabInfo);
			go.GetComponent<UILabel> ().text = ss [i];
			go.SetActive (true);
		}
		grid.GetComponent<UIGrid> ().Reposition ();
	}

	public override void AfterWindowClosed()
	{
		Destroy (gameObject);
	}	

}
