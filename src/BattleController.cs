/*
 * Controller that loads the battle prefab for BattleView and holds a public Live reference.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[NoStaticTop]
[PrefabAttr("Battle/Prefab_Battle")]
public class BattleController: EasyBaseController<BattleView>
{
	public Live live;
}
