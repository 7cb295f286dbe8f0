/*
 * Carries the player and role ids, whether the role belongs to another player, and that player's
 * role, equipment and ring passive skill lists for SingleRoleInfoView.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单个角色（的详细信息）的界面
/// </summary>
[PrefabAttr("SingleRoleInfo/Prefab_SingleRoleInfo")]
public class SingleRoleInfoController : EasyBaseController<SingleRoleInfoView>
{
    public long PlayerId = 0;
    public int RoleId = 0;

    public bool isOtherPlayer = false;

    public List<PlayerRole> palyerRoleList = null;

    public List<RoleEquip> roleEquipList = null;

    public List<RingPassiveSkill> ringPassskillList = null;
}
