/*
 * Binds the Prefab_Server prefab to a controller whose view is EnterHall.
 */
using UnityEngine;

[PrefabAttr("ServerSelect/Prefab_Server")]
[NoStaticTop]
public class ServerController : EasyBaseController<EnterHall> {

}
