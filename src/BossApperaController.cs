/*
 * Holds the name and character object that BossAppearView reads during InitView.
 */
using UnityEngine;

[NoStaticTop]
[PrefabAttr("BossAppera/Prefab_BossAppera")]
[NoLoadingShow]
public class BossApperaController : EasyBaseController<BossAppearView>
{
    public string name;
    public GameObject chara;
}
