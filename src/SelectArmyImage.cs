/*
 * Builds the head image picker: owned roles in a clickable grid and the other displayable roles
 * greyed in a second grid. GetRoleData splits the roles, InitHeadData lays out both grids and
 * resizes their backgrounds, and a click sends the change request. Rows hold four items at 100
 * units each.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SelectArmyImage : MonoBehaviour
{
	//获得角色的list
	public UIGrid grid_get;
	public UIGrid grid_lock;
	public GameObject item;
	Color32 color = new Color32(128,128,128,255);
	public List<RoleConfig> roleConfig;
	public List<PlayerRole> lockRoleList;
	public List<PlayerRole> unLockRoleList;
	public UISprite sprite_getBg;
	public UISprite sprite_lockBg;


	/// <summary>
	/// roleConfig and lockRoleList are filled only while null; unLockRoleList is rebuilt on every
	/// call.
	/// </summary>
	private void GetRoleData()
	{
		unLockRoleList = new List<PlayerRole>();
		if(roleConfig == null)
		{
			roleConfig = new List<RoleConfig>(XmlSysConfig.RoleList);
		}

		if(lockRoleList == null)
		{
			lockRoleList = UserInstance.instance.playerExtra.fighters;
		}

		for(int i = 0 ; i < roleConfig.Count; i ++)
		{
			PlayerRole role = lockRoleList.Where(a => a.roleId == roleConfig[i].id).FirstOrDefault();
			// Roles the player owns, or whose config has display off, are left out of the greyed
			// list.
			if(role == null && roleConfig[i].display)
			{
				role = new PlayerRole();
				role.roleId = roleConfig[i].id;
				unLockRoleList.Add(role);
			}
		}

	}

	public void InitHeadData()
	{
		// Heights are reset to one row before adding extra rows, so repeated calls do not keep
		// growing them.
		sprite_lockBg.height = 140;
		sprite_getBg.height = 140;
		GetRoleData();
		GameTool.DeleteGridChild(grid_get.gameObject);
		GameTool.DeleteGridChild(grid_lock.gameObject);
		int rowNum = 0;
		int total = lockRoleList.Count;
		for(int i = 0 ; i < total; i ++)
		{
			GameObject obj = NGUITools.AddChild(grid_get.gameObject, item);
			obj.SetActive(true);
			UITexture texture = obj.transform.FindChild("icon").GetComponent<UITexture>();
			texture.mainTextureLater = "Icos/BigHeadIco/" + lockRoleList[i].roleId;
			UIEventListener.Get(obj).onClick = OnClickHeadIcon;
			// The role id stored here is what OnClickHeadIcon reads back; greyed items get no
			// click handler.
			UIEventListener.Get(obj).parameter = lockRoleList[i].roleId;
			
		}
		// Rounds up to whole rows of four: 6 owned roles give 2 rows, a background of 240 and the
		// second grid moved down 260.
		rowNum = (total/4) + ((total % 4 == 0 ) ? 0 : 1);
		sprite_getBg.height += (rowNum - 1)*100;
		Vector3 pos = grid_get.transform.localPosition;
		pos.y -= rowNum*100 + 60;
		grid_lock.transform.localPosition = pos;
		pos = sprite_getBg.transform.localPosition;
		pos.y -= rowNum*100 + 60;
		sprite_lockBg.transform.localPosition = pos;

		//刷新未获得的英雄
		total = unLockRoleList.Count;
		for(int i = 0 ; i < total; i ++)
		{
			GameObject obj = NGUITools.AddChild(grid_lock.gameObject, item);
			obj.GetComponent<UISprite>().color = color;
			obj.SetActive(true);
			UITexture texture = obj.transform.FindChild("icon").GetComponent<UITexture>();
			texture.mainTextureLater = "Icos/BigHeadIco/" + unLockRoleList[i].roleId;
			texture.color = color;
			UISprite bg = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
			bg.color = color;
		}
		rowNum = (total/4) + ((total % 4 == 0 ) ? 0 : 1);
		sprite_lockBg.height += (rowNum - 1)*100; 
	}
	
	public void OnClickHeadIcon(GameObject go)
	{
		int roleId = (int)UIEventListener.Get(go).parameter;
		// Picking the head already in use shows a toast and sends nothing.
		if(UserInstance.UserData.player.head == roleId)
		{
			GlobalManager._instance.msgToastController.Show("ow you are already use this avatar, please choose another avatar");
			return;
		}

		ReqLogin req = new ReqLogin();
		req.ChangeHead(ChangeHeadIconResult,roleId);
	}

	public void ChangeHeadIconResult(int roleId)
	{
		GlobalManager._instance.msgToastController.Show("Change Avatar Succeeded!!!!");
		// Closing through the profile view re-runs InitView, which redraws the head.
		ArmyInformationView.Instance.OnClickCloseChangeImageButton();
	}
}
