/*
 * Holds the options for the battle dialogue view: an on-finish callback, a hide flag and the wave
 * number.
 */
using System;
using UnityEngine;

[PrefabAttr("BattleDialogue/Prefab_BattleDialogue")]
[NoStaticTop]
public class BattleDialogueController : EasyBaseController<BattleDialogueView>
{
    public Action onOver;
    public bool isHide;
    public int wave=1;
}
