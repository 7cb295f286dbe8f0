/*
 * Carries the role id, level and rebirth count that ReincarnationView copies in InitView.
 */
using System;using System.Linq;

[PrefabAttr("RoleShow/Prefab_Reincarnation")]
public class ReincarnationController : EasyBaseController<ReincarnationView>
{
	public int roleId;
	public int roleLevel;
	public int roleReBirthNum;
}
