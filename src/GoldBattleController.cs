/*
 * Controller for the gold-battle prefab, holding the ChallengeDefine its view reads.
 */
using UnityEngine;

[PrefabAttr("GoldBattle/Prefab_GoldBattle")]
public class GoldBattleController : EasyBaseController<GoldBattleView>
{
    public ChallengeDefine challengeDefine;
}
