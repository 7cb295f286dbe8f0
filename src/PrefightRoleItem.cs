/*
 * Fills one slot's head display from a hero and its config: level text, name with a rebirth suffix
 * and a rebirth-based color, and element and class sprites named from config values, such as
 * "element_3" for element 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefightRoleItem : MonoBehaviour
{
    public UILabel label_lv;
    public UILabel label_name;
    public UISprite sprite_element;
    public UISprite sprite_class;

    public void Init(PlayerRole role, List<RoleConfig> roleCofig)
    {
        RoleConfig curRoleConfig = roleCofig.Find(a => a.id == role.roleId);
        sprite_element.spriteName = "element_" + curRoleConfig.element;
        sprite_class.spriteName = "class_" + curRoleConfig.roleClass;
        label_lv.text = role.level.ToString();
        label_name.text = curRoleConfig.name + RoleNameRebirthColor.RebirthInfo[role.rebirth];
        label_name.color = RoleNameRebirthColor.GetRoleNameColorByRebirth(role.rebirth);
    }
}
