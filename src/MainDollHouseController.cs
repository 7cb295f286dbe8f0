/*
 * Holds the state the main dollhouse view and its sub-windows share, such as the player whose
 * house is shown, that player's houses and friend data. Returning to it sets isBack before the
 * base show, then refreshes the view's red markers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 进入家私屋页面
/// </summary>
[NoStaticTop]
[PrefabAttr("DollHouse/Prefab_MainDollHouse")]
public class MainDollHouseController : EasyBaseController<MainDollHouseView>
{

	public DollHouseInfo dollHouseInfo;
	public bool isBack = false;
	public long playerId;
	public List<DollHouse> dollhouseList;
	public List<PlayerRoleGarment> playerRoleGarment;
	public PlayerFriendInfo friend;
	
	/// <summary>
    ///  d点击的进度详情来带的进度配置等级不相同
    /// </summary>
    public bool isIntoSuit;
    public Vector3 targerPos= Vector3.zero;

	public bool isMyself=true;
	
	
	public override void DoShow (BaseController subMoudle, object obj)
	{
		isBack = true;
		base.DoShow (subMoudle, obj);
		view.SetColCardsRedHot();
	}
}
