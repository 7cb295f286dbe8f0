/*
 * Opens the team level-up popup from a prefab under the UI root and hands it the old and new
 * player. It then stores the new player both as the user's current player and as OldPlayerData.
 */
using System;
using UnityEngine;

public class TeamLevelUpController : EasySmallController<TeamLevelUpView>
{

	public void Show(Player old, Player player)
	{
		TeamLevelUpView view = CreateView();

		view.Init(old, player);
		
		// The view already holds the old player, so overwriting both stores here does not change
		// what it shows.
		UserInstance.UserData.player = player;
		UserInstance.instance.OldPlayerData = player;
	}

	public void Show(Player old, Player player,Action callBack)
	{
		TeamLevelUpView view = CreateView();
		
		view.Init(old, player,callBack);
		
		UserInstance.UserData.player = player;
		UserInstance.instance.OldPlayerData = player;
	}

	public override TeamLevelUpView CreateView()
	{
		GameObject parent = UIManager.getGameObject();
		if (parent == null){
			return null;
		}
		GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_TeamLevelUp");
		this.goView = NGUITools.AddChild(parent, prefab).GetComponent<TeamLevelUpView>();
		return goView;
	}
}
