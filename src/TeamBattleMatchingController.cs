/*
 * Base controller for the team-battle matching view, with its prefab path given by attribute.
 */
using UnityEngine;

[PrefabAttr("TeamBattle/Prefab_TeamBattle_Matching")]
public class TeamBattleMatchingController : EasyBaseController<TeamBattleMatchingView>
{
    public TeamBattleMatchingController()
    {
    }
}
