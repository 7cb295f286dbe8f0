/*
 * Ties PropsView to the Props prefab named in PrefabAttr, adding no members.
 */
using UnityEngine;

[PrefabAttr("Props/Prefab_Props")]
public class PropsController : EasyBaseController<PropsView>
{
  
}
