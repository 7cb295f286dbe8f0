using UnityEngine;

public class DollhouseRuleController : EasySmallController<DollhouseRuleView>
{
	public void Show()
	{
		goView = CreateView();
		if (goView == null)
			return;
		goView.InitData();
		ShowWindow();
	}

	public override DollhouseRuleView CreateView()
	{
		GameObject parent = UIManager.getGameObject();
		// Without the UI root no view is made, and Show then returns without showing.
		if (parent == null)
			return null;
		var original = GameTool.LoadPrefabByPath("UIPrefab/DollHouse/Prefab_Rule");
		var profb = NGUITools.AddChild(parent, original);
		return profb.GetComponent<DollhouseRuleView>();
	}
}
