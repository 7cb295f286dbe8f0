/*
 * Fills a single-role detail panel from a PlayerRole. It shows experience progress and text, the
 * name from the role config, combat stats behind fixed Chinese prefixes, and a rebirth-and-level
 * line. A close handler hides the panel object.
 */
using UnityEngine;

public class SingleInfo : MonoBehaviour
{
	public SingleInfo single_info_panel;

	public UILabel label_attribute;

	public UILabel label_strength;

	public UILabel label_process;

	public UILabel label_attact;

	public UILabel label_speed;

	public UILabel label_blood_cnt;

	public UILabel label_defend;

	public UILabel label_hit_target;

	public UILabel label_dodge;

	public UILabel label_strike;

	public UILabel label_avoid_strike;

	public UILabel label_convert_lv;

	public UILabel label_name;

	public UILabel label_horoscope;

	public UIProgressBar uipcocess_progess_bar;

	public void OnCloseSinglePanel()
	{
		this.single_info_panel.gameObject.SetActive(false);
	}

	private void initSingleInfo(PlayerRole v_palyerRoleData)
	{
		// Progress is exp divided by levelMaxExp. A positive exp whose ratio falls below 0.0001 is
		// raised to 0.001 so some fill shows: exp 5 of 100000 gives 0.00005, which becomes 0.001.
		float num = (float)v_palyerRoleData.exp / (float)v_palyerRoleData.levelMaxExp;
		if (num < 0.0001f && v_palyerRoleData.exp > 0)
		{
			num = 0.001f;
		}
		this.label_attribute.text = string.Empty;
		this.label_horoscope.text = string.Empty;
		this.uipcocess_progess_bar.value = num;
		this.label_name.text = XmlSysConfig.FindRole(v_palyerRoleData.roleId).name;
		this.label_strength.text = "战力: " + v_palyerRoleData.attr.fighting;
		this.label_process.text = v_palyerRoleData.exp + "/" + v_palyerRoleData.levelMaxExp;
		this.label_attact.text = "攻击: " + v_palyerRoleData.attr.attack;
		this.label_speed.text = "速度: " + v_palyerRoleData.attr.speed;
		this.label_blood_cnt.text = "血量: " + v_palyerRoleData.attr.maxhp;
		this.label_defend.text = "防御: " + v_palyerRoleData.attr.defence;
		this.label_hit_target.text = "命中: " + v_palyerRoleData.attr.hit;
		this.label_dodge.text = "闪避: " + v_palyerRoleData.attr.hitRes;
		this.label_strike.text = "暴击: " + v_palyerRoleData.attr.crit;
		this.label_avoid_strike.text = "免暴: " + v_palyerRoleData.attr.critRes;
		// Joins rebirth, the character 转 and level, so rebirth 2 and level 30 give 2转30.
		this.label_convert_lv.text = string.Concat(new object[]
		{
			v_palyerRoleData.rebirth,
			"转",
			v_palyerRoleData.level
		});
	}
}
