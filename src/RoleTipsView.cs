/*
 * Fills the role tooltip's name, description and explanation labels and its head icon from
 * configuration, choosing the NPC table or the player role table by the id's range.
 */
using UnityEngine;

[AppearEffect(AppearType.SHRINK, true)]
public class RoleTipsView : EasySmallView
{
    /// <summary>
    /// Ids from 1000 up, such as 1000, are matched against NpcRoleConfig by modelId and get no
    /// explanation text. Lower ids, such as 999, use RoleList by id for all three texts. An id
    /// found in neither leaves the labels empty.
    /// </summary>
    private const int ID_BOUND = 1000;
    public UILabel lbName;
    public UILabel lbDes;
    public UILabel lbExplain;
    public HeadIconItem roleItemIcon;
    public void Init(int roleId)
    {
        string name = string.Empty;
        string des = string.Empty;
        string expalin = string.Empty;
        if (roleId >= ID_BOUND)
        {
            NpcRoleConfig npcRoleConfig = XmlSysConfig.NpcRoleConfig.Find(delegate (NpcRoleConfig a)
            {
                return a.modelId == roleId;
            });
            if (npcRoleConfig != null)
            {
                des = npcRoleConfig.description;
                name = npcRoleConfig.name;
            }
        }
        else
        {
            RoleConfig rc = XmlSysConfig.RoleList.Find(delegate (RoleConfig a)
            {
                return a.id == roleId;
            });
            if (rc != null)
            {
                name = rc.name;
                des = rc.description;
                expalin = rc.attribute;
            }
        }
        roleItemIcon.SetHeadIcon(roleId);
        lbName.text = name;
        lbDes.text = des;
        lbExplain.text = expalin;
        Debug.LogError("RoleId " + roleId);
    }
}
