/*
 * Controller paired with FriendsView and tagged with the Friends/Prefab_Friends prefab path.
 */
using UnityEngine;

/// <summary>
/// 好友界面
/// </summary>
[PrefabAttr("Friends/Prefab_Friends")]
public class FriendsController : EasyBaseController<FriendsView>
{
    public FriendsController() { }
}
