/*
 * Checks which skills and equipment of a role can be upgraded with the player's current gold and
 * pack items. Skill costs come from FuncMall config entries keyed by the skill's current level.
 * Equipment costs come from the RoleEquip config, whose upgrade list names two items with required
 * counts plus a gold price.
 */
using System.Collections.Generic;

public class CostHelper
{
    public static int SkillCostByLevel(int level) {
        // Level 3 looks up "SKILL_UP-3"; a missing entry leaves fm null and yields -1.
        var key = "SKILL_UP-" + level;
        FuncMall fm = null;
        XmlSysConfig.FuncMall.TryGetValue(key, out fm);
        if (fm != null)
        {
            return fm.price;
        }
        else {
            return -1;
        }
    }

    public static List<int> SkillCanUpgrade(PlayerRole pr) {
        // Returns skill slots 1 to 4 in order. A slot qualifies only while its level is below the
        // role's level, once rebirth unlocks it (slot 2 at 2, slot 3 at 3, slot 4 at 5), and when
        // its cost is positive and covered by gold. Example: gold 500 with cost 300 adds the slot;
        // cost -1 never does.
        var result = new List<int>();
        int gold = UserInstance.instance.USER_DATA.gold;
        if (pr.skill1Level < pr.level)
        {
            int cost = CostHelper.SkillCostByLevel(pr.skill1Level);
            if (cost > 0 && gold >= cost)
            {
                result.Add(1);
            }
        }
        if (pr.rebirth >= 2 && pr.skill2Level < pr.level)
        {
            int cost = CostHelper.SkillCostByLevel(pr.skill2Level);
            if (cost > 0 && gold >= cost)
            {
                result.Add(2);
            }
        }
        if (pr.rebirth >= 3 && pr.skill3Level < pr.level)
        {
            int cost = CostHelper.SkillCostByLevel(pr.skill3Level);
            if (cost > 0 && gold >= cost)
            {
                result.Add(3);
            }
        }
        if (pr.rebirth >= 5 && pr.skill4Level < pr.level)
        {
            int cost = CostHelper.SkillCostByLevel(pr.skill4Level);
            if (cost > 0 && gold >= cost)
            {
                result.Add(4);
            }
        }
        return result;
    }

    public static bool EquipCanUpgrade(RoleEquipConf equConf)
    {
        // Expects at least two upgrade entries; items not held count as zero, and all three
        // requirements must be met.
        Pack packMiddle = Global.UserInstance.GetPack(equConf.upgrade[0].itemId);
        Pack packBig = Global.UserInstance.GetPack(equConf.upgrade[1].itemId);
        int gold = UserInstance.instance.USER_DATA.gold;

        int packMiddleNum = packMiddle == null ? 0 : packMiddle.goodsCount;
        int packBigNum = packBig == null ? 0 : packBig.goodsCount;
        bool result = equConf.upgrade[0].num <= packMiddleNum 
            && equConf.upgrade[1].num <= packBigNum 
            && equConf.gold <= gold;
        return result;
    }

    public static List<int> EquipCanUpgrade(PlayerRole pr)
    {
        var list = new List<int>();
        // Checks each of the role's equipment pieces that are below the role level and returns the
        // types of those that can be upgraded.
        var filterEquList = Global.playerExtra.roleEquipList.FindAll(a => { return a.roleId == pr.roleId; });
        foreach (var a in filterEquList)
        {
            if (a.level >= pr.level)
            {
                continue;
            }
            
            RoleEquipConf equConf = XmlSysConfig.RoleEquip(a.type, a.level);
            bool flag = CostHelper.EquipCanUpgrade(equConf);
            if (flag) {
                list.Add(a.type);
            }
        }
        return list;
    }
}
