/*
 * Strength-guide screen controller tied to StrongView, tagged with prefab path
 * "Strong/Prefab_Strong".
 */
using UnityEngine;

[PrefabAttr("Strong/Prefab_Strong")]
public class StrongController : EasyBaseController<StrongView>
{

}
