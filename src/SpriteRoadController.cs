/*
 * Declares the controller paired with SpriteRoadView, tagged with its prefab path; it adds no
 * members.
 */
using UnityEngine;

[PrefabAttr("SpriteRoad/Prefab_SpriteRoad")]
public class SpriteRoadController : EasyBaseController<SpriteRoadView> {
}
