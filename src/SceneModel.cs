/// <summary>
/// Doll house addresses (MangeDollHouse.addressId) with inner walls. WallItem.GetWallBound gives
/// OUTER_HOME walls across the middle of the grid, as DollGrid lays them out for address 2, and
/// TOWNHOUSE walls at columns 27/28 and 41/42 and rows 25/26, as DollGrid lays them out for
/// address 3.
/// </summary>
public enum SceneModel
{
    OUTER_HOME = 2,
    TOWNHOUSE = 3,
}
