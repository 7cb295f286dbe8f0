/*
 * Fills a portrait widget for a player role or NPC with a picture, element and class badges, and a
 * frame and background picked by rebirth phase. The public methods first work out the phase, from
 * owned fighters, role config quality, a supplied list or NPC data. They then set the picture and
 * wire a press handler that calls commTipsController.Show. Any widget field left unassigned is
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class HeadIconItem : MonoBehaviour {

	public UISprite spIcon;
	public UISprite spFrame;
	public UISprite spBg;
	public UISprite spStar;
	public UISprite spClass;

	public UITexture textureIcon;

	/// <summary>
	/// Owned roles use their rebirth as phase and unowned ones use their config quality. Ids below
	/// 1000 take the role path; the rest take the NPC path, which ignores that phase.
	/// </summary>
	public void SetHeadIcon (int roleId) {
		var myrole = UserInstance.instance.playerExtra.fighters.Find(a => a.roleId == roleId);
		var phase = myrole==null?XmlSysConfig.FindRole(roleId).quality:myrole.rebirth;
		if(roleId < 1000)
			SetHeadIcon(roleId, phase);
		else 
			SetNpcHeadIcon(roleId);
	}

	public void SetHeadIcon (int roleId, int phase) {
		SetTextureIcon (roleId);

		
		RoleConfig role = XmlSysConfig.RoleList.Find (a => { return a.id == roleId; });
		
		if (spStar != null)
			spStar.spriteName = "element_" + role.element;

		if (spClass != null)
			spClass.spriteName = "class_" + role.roleClass;


		if (spFrame != null)
			spFrame.spriteName = "sheadframe_0" + GetIndexByPhase (roleId, phase);
		if (spBg != null)
			spBg.spriteName = "headframe_bg_0" + GetIndexByPhase (roleId, phase);
	}

	private void SetTextureIcon (int roleId) {

		if (spIcon != null)
			spIcon.spriteName = GameTool.ExistenceSprite(spIcon, roleId.ToString( ))?roleId.ToString():"que";
		if (textureIcon != null) {
			string tex = "Icos/BigHeadIco/" + roleId;
			textureIcon.mainTextureLater=tex;
		}

		ResetOnPress (roleId);
	}

	public void SetNpcHeadIcon (int roleId) {
		SetTextureIcon (roleId);

		NpcRole npc = XmlSysConfig.NcpRoleList.Find (a => { return a.modelId == roleId; });
		if (npc != null) {
			// Rebirth 0 is shown as phase 1. The phase goes into the sprite name directly, without
			// GetIndexByPhase, so rebirth 5 gives sheadframe_05.
			int phase = npc.rebirth == 0 ? 1 : npc.rebirth;
			if (spStar != null)
				spStar.spriteName = "element_" + npc.element;

			if (spClass != null)
				spClass.spriteName = "class_" + npc.roleClass;


			if (spFrame != null) {
				spFrame.spriteName = "sheadframe_0" + phase;
			}

			
			if (spBg != null)
				spBg.spriteName = "headframe_bg_0" + phase;
		}
	}

	public void SetRelationShipHeadIcon(int roleId, bool isInTeam)
	{
		var myrole = UserInstance.instance.playerExtra.fighters.Find (a => a.roleId == roleId);
		var phase = myrole == null ? XmlSysConfig.FindRole (roleId).quality : myrole.rebirth;
		SetHeadIcon (roleId, phase, isInTeam);
	}


	public void SetHeadIconForRelationShip(int roleId, List<PlayerRole> playerRoleList, bool isInTeam)
	{
		var tempRole = playerRoleList.Find (a => a.roleId == roleId);
		// A role missing from the given list gets phase 0, which GetIndexByPhase maps to frame 1.
		var phase = tempRole == null ? 0 : tempRole.rebirth;
		SetHeadIcon (roleId, phase, isInTeam);
	}

	private void SetHeadIcon (int roleId, int phase, bool isInTeam) {

		RoleConfig role = XmlSysConfig.RoleList.Find (a => { return a.id == roleId; });

		if (spStar != null)
			spStar.spriteName = "element_" + role.element;

		if (spClass != null)
			spClass.spriteName = "class_" + role.roleClass;


		// Outside the team, the frame and background use fixed colorless sprites and the texture
		// below is turned gray.
		if (spFrame != null)
			spFrame.spriteName = isInTeam ? "sheadframe_0" + GetIndexByPhase(roleId, phase).ToString() : "no-color-sheadframe";
		if (spBg != null)
			spBg.spriteName = isInTeam ? "headframe_bg_0" + GetIndexByPhase(roleId, phase).ToString () : "no-colorheadframe_bg";
		if (spIcon != null)
			spIcon.spriteName = GameTool.ExistenceSprite (spIcon, roleId.ToString ()) ? roleId.ToString () : "que";
		
		if (textureIcon != null) {
			string tex = "Icos/BigHeadIco/" + roleId;
			textureIcon.mainTextureLater=tex;
			if (!isInTeam)
				textureIcon.TurnGray (true);
		}
			

		ResetOnPress (roleId);
	}

	private void ResetOnPress(int roleId)
	{
		// Only objects with a BoxCollider get the handler; its parameter is the role id followed
		// by ",0".
		if (gameObject.GetComponent<BoxCollider>() != null) {
			UIEventListener.Get (gameObject).onPress = GlobalManager.instance.commTipsController.Show;
			UIEventListener.Get (gameObject).parameter = roleId + ",0";
		}
	}

	/// <summary>
	/// Maps phase to a frame index: 0 to 2 give 1 to 3, 3 to 4 give 4, 5 to 7 give 5, 8 to 11 give
	/// 6, and 12 or above give 0. A negative phase fails the first test and lands on 4.
	/// </summary>
	public static int GetIndexByPhase(int roleId, int phase)
	{

		if (phase >= 0 && phase < 3)
			return phase + 1;
		else if (phase < 5)
			return 4;
		else if (phase < 8)
			return 5;
		else if (phase < 12)
			return 6;
		else
			return 0;
	}

	void OnDestroy () {
	}
}
