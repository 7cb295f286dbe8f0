/*
 * Tracks, for one owned role, which upgrades are currently affordable so the UI can show red
 * badges. Each Update method recomputes its part from the role, player gold and pack counts.
 * isShowPoint is true when any flag is set or either list is non-empty.
 */
using System.Collections.Generic;
public class RoleRedPoint
{
	public PlayerRole role;

	public List<int> equipRedPoint = new List<int>();

	public List<int> skillRedPoint = new List<int>();

	public bool isShowFashionRedPoint = false;
	public bool isShowHenshinRedPoint = false;
	public bool isShowChangelifeRedPoint = false;


	public bool isShowPoint
	{
		get
		{
			if(isShowFashionRedPoint || isShowHenshinRedPoint || isShowChangelifeRedPoint || equipRedPoint.Count > 0 || skillRedPoint.Count > 0)
				return true;
			return false;
		}
	}

	public bool isShowSkillRedPoint
	{
		get
		{
			return skillRedPoint.Count > 0;
		}
	}

	public void UpdateSkillRedPoint()
	{
		skillRedPoint = CostHelper.SkillCanUpgrade (role);
	}

	public void UpdateEquipRedPoint()
	{
		equipRedPoint = CostHelper.EquipCanUpgrade (role);
	}

	public void UpdateHenshinRedPoint()
	{
		int moeny = 1000;
		// Needs level 12 or more, no shape shift yet, and at least 1000 gold.
		isShowHenshinRedPoint = role.level >= 12 && !role.shapeShifting && UserInstance.UserData.gold >= moeny ? true : false;
	}

	public void UpdateChangelifeRedPoint()
	{
		// Rebirth 11 or more never shows this badge.
		if (role.rebirth >= 11) {
			isShowChangelifeRedPoint = false;
			return;
		}

		int money = UserInstance.instance.USER_DATA.gold;

		int danPinCount = 0;

		int junPinCount = 0;

		{
			// Pack ids derive from the role: roleId 5 reads pack 3050, and starType 2 reads pack
			// 7010. A missing pack counts as 0.
			Pack pack = UserInstance.instance.GetPack(3000 + role.roleId * 10);
			if(pack != null)
			{
				danPinCount = (int)pack.goodsCount;
			}
		}

		{
			Pack pack = UserInstance.instance.GetPack(7000 + (role.starType - 1) * 10);
			if(pack != null)
			{
				junPinCount = (int)pack.goodsCount;
			}
		}
		
		string key = "JINJIE-" + role.rebirth;
		
		FuncMall fm = null;
		
		XmlSysConfig.FuncMall.TryGetValue(key, out fm);

		isShowChangelifeRedPoint = false;

		if (fm != null) {
		
		// extra must hold at least three comma-separated integers, and a third value of "0"
		// disables the badge. With "2,0,500", the role needs 2 of the first item, none of the
		// second and 500 gold.
		string[] extras = fm.extra.Split(new char[]{','});

			if(extras[2] != "0")
			{
				int tmpDanPinNeed = 0;
				int tmpJunPinNeed = 0;

				tmpDanPinNeed = int.Parse(extras[0]);
				tmpJunPinNeed = extras[1] == "0" ? 0:int.Parse(extras[1]);
				int tmpneedMoney = int.Parse(extras[2]);



				isShowChangelifeRedPoint = danPinCount >= tmpDanPinNeed && junPinCount >= tmpJunPinNeed && !(money < tmpneedMoney) ? true : false;
			}
		}
	}



}
