using UnityEngine;

/// <summary>
/// Binds the controller to its prefab path.
/// </summary>
[PrefabAttrAttribute("SpriteRoad/Prefab_SpriteRoad")]
public class SpriteRoadController : EasyBaseController<SpriteRoadView> {
}
