/*
 * Holds the starting tab index, which RankListView casts to RankType when it opens.
 */
using UnityEngine;

[PrefabAttr("RankList/Prefab_RankList")]
public class RankListController : EasyBaseController<RankListView>
{
	public int tabIndex;

	public RankListController(int tabIndex = 0)
	{
		this.tabIndex = tabIndex;
	}
}
