/*
 * Base controller for the team-battle view, with its prefab path given by attribute.
 */
using UnityEngine;

[PrefabAttr("TeamBattle/Prefab_TeamBattle")]
public class TeamBattleController : EasyBaseController<TeamBattleView>
{
    public TeamBattleController()
    {
    }
}
