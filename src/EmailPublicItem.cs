/*
 * Battle-report row whose replay and revenge buttons each open a ChooseRoleController. The
 * controller carries the matching RoleExecuteType and this row's battleRecordId and is opened
 * through UIManager.NextMoudle.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmailPublicItem : MonoBehaviour
{
	/** 对手姓名 */
	public UILabel label_name;
	public UILabel label_fail;
	/** 道具 */
	public UISprite prop_1;
	public UISprite prop_2;
	public UISprite prop_3;
	public UISprite prop_4;
	public UIWidget panel_deffend_button;
	/** 装备面板 */
	public UIWidget panel_prop;
	/** 被挑战时的战报的回放和复仇 */
	public UIButton button_rePlay;
	public UIButton button_revenge;
	public UISprite sprite_result_state;
	public UILabel label_result_state;
	public List<UISprite>  propList;  
	public List<UILabel> propNumList;
	/// <summary>
	/// Filled in by whoever builds the row and stays 0 until then.
	/// </summary>
	public long battleRecordId = 0;

	public void OnClickRevengeButton()
	{
		ChooseRoleController crc = new ChooseRoleController();
		crc.executeType = RoleExecuteType.PVP_REV;
		// The long id is cast to int before it is handed to the controller.
		crc.pvpRecordId = (int)battleRecordId;
		UIManager.instance.NextMoudle(crc);
	}

	public void OnClickReplayButton()
	{
		ChooseRoleController crc = new ChooseRoleController();
		crc.executeType = RoleExecuteType.PVP_REPLAY;
		crc.pvpRecordId = (int)battleRecordId;
		UIManager.instance.NextMoudle(crc);
	}
}
