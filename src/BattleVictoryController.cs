/*
 * Ties the battle-victory prefab to its view and holds the battle result.
 */
using UnityEngine;

[NoStaticTop]
[PrefabAttr("BattleVictory/Prefab_BattleVictory")]
public class BattleVictoryController : EasyBaseController<BattleVictoryView>
{
	public BattleResult battleResult;
}
