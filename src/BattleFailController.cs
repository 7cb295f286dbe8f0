/*
 * Controller for the battle-failure screen; it holds the BattleResult passed to it.
 */
using DG.Tweening;

[PrefabAttr("BattleFail/Prefab_BattleFail")]
[NoStaticTop]
public class BattleFailController : EasyBaseController<BattleFailView>
{
    /// <summary>
    /// 战斗结果数据
    /// </summary>
    public BattleResult battleResult;
}
