/*
 * Binds the battle victory data prefab to its view, with no state.
 */
using DG.Tweening;

[PrefabAttr("BattleVictory/BattleVictoryData")]
public class BattleEndDataControl : EasyBaseController<BattleEndDataView>
{
}
