/*
 * Fills a team detail panel with head sprites named by the numbers in v_index, the team name and
 * the fighting value behind a Chinese prefix. It clears the society label and the open icons. A
 * close handler hides the panel object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamInfo : MonoBehaviour
{
	public TeamInfo team_info_panel;

	public UILabel label_name;

	public UILabel label_society;

	public UILabel label_strength;

	public UISprite sprite_head_1;

	public UISprite sprite_head_2;

	public UISprite sprite_head_3;

	public UISprite sprite_head_4;

	public UISprite sprite_head_5;

	public UISprite sprite_head_6;

	public UISprite sprite_open_icon1;

	public UISprite sprite_open_icon2;

	public UISprite sprite_open_icon3;

	public List<UISprite> headList;

	public void OnCloseTeamInfoPanel()
	{
		this.team_info_panel.gameObject.SetActive(false);
	}

	private void intiTeamDetailInfo(List<int> v_index, TopTeam v_teamList)
	{
		// Walks v_index by position into headList, so headList needs at least as many entries. A
		// value of 12 gives sprite name 12, while 0 clears that head's sprite name.
		for (int i = 0; i < v_index.Count; i++)
		{
			if (v_index[i] != 0)
			{
				this.headList[i].spriteName = v_index[i] + string.Empty;
			}
			else
			{
				this.headList[i].spriteName = string.Empty;
			}
		}
		this.label_name.text = v_teamList.teamName;
		this.label_society.text = string.Empty;
		this.label_strength.text = "战力: " + v_teamList.fighting;
		this.sprite_open_icon1.spriteName = string.Empty;
		this.sprite_open_icon2.spriteName = string.Empty;
		this.sprite_open_icon3.spriteName = string.Empty;
		if (v_teamList.monthCard != 0)
		{
			this.sprite_open_icon1.spriteName = string.Empty;
		}
	}
}
