/*
 * Controller for FurnitureFaceView carrying a player id, doll house and item lists, a friend, and
 * a selected type.
 */
using System.Collections.Generic;

[NoStaticTop]
[PrefabAttr("DollHouse/FurnitureFace/Prefab_furnitureFace")]
public class FurnitureFaceController : EasyBaseController<FurnitureFaceView>
{
	public long playerId;

	public List<DollHouse> dollhouseList;

	public List<DollHouseItem> houseList;

	public PlayerFriendInfo friend;

	public int selectType;
}
