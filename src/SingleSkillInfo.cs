/*
 * Fills one skill row: the name and icon, and then either the level-based description and level
 * or, for a slot still locked by rebirth, a grey icon and a localized hint.
 */
using UnityEngine;
using System.Collections.Generic;
public class SingleSkillInfo : MonoBehaviour
{
    //技能名字
    public UILabel label_name;
    //技能等级
    public UILabel label_lv;
    //技能描述
    public UILabel label_desc;
    public PropItem spIcon;

    /// <summary>
    /// Localization keys for the locked hint, indexed by skill slot 0 to 3, so index must stay
    /// within that range.
    /// </summary>
    List<string> ColoDescStr = new List<string>() {
        "role:skill:enable:role",
        "role:skill:enable:blue",
        "role:skill:enable:purple",
        "role:skill:enable:orange"
    };

    public void Init(SkillConst skillConst, int level, int openLv, PlayerRole pr, int index)
    {
        bool canOpen = false;
        label_name.text = skillConst.name;
        // Slot 0 is always open. Slot 1 needs rebirth 2 or more, slot 2 needs 3 or more, and slot
        // 3 needs 5 or more; for example, rebirth 3 opens slots 0 to 2.
        if ((index == 0) || (pr.rebirth >= 2 && index == 1) || (pr.rebirth >= 3 && index == 2) || (pr.rebirth >= 5 && index == 3))
        {
            canOpen = true;
        }

        spIcon.InitSkillTexture(skillConst.id.ToString());

        if (canOpen)
        {
            label_desc.text = GetSkillDesc(skillConst, level);
            label_lv.text = "Lv" + level.ToString();
        }
        else
        {
            spIcon.textureIco.TurnGray(true);
            label_desc.text = LocalizationManager.GetInstance.Get(ColoDescStr[index]);
            label_desc.color = Color.white;
            label_lv.text = string.Empty;
        }
    }

    /// <summary>
    /// 获取技能装备数值
    /// </summary>
    /// <param name="skillConst"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    private string GetSkillDesc(SkillConst skillConst, int level)
    {
        // A level of 0 or less is read as 1, so skill 1001 at level 0 uses the key "1001-1".
        level = level <= 0 ? 1 : level;
        string dec = skillConst.effect;
        string id = skillConst.id + "-" + level;
        if (XmlSysConfig.SkillLevelList.ContainsKey(id))
        {
            string updateDesc = XmlSysConfig.SkillLevelList[skillConst.id + "-" + level];
            var str = updateDesc.Split(',');
            if (str.Length > 0)
            {
                // The comma-separated level values fill the placeholders in the effect text, and
                // the result is appended to the info text. If the effect has more placeholders
                // than values, string.Format throws a FormatException.
                return skillConst.info + string.Format(dec, str);
            }
        }
        return string.Empty;
    }
}
