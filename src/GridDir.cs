/// <summary>
/// The side of the house a doll house item faces, or the wall it hangs on. The value is saved as
/// DollHouseItem.direction ((int)GetCurrDir()) and read back through Enum.ToObject, so NONE is 0
/// and the sides are 1 to 4. The numbers are the ones that make a wall item's saved direction come
/// back at its own angle: WallItem.GetCurrDir names yaw -90, 0, 180 and 90 FRONT, LEFT, RIGHT and
/// BEHIND, and DollHouseFloor turns a saved direction back into an angle through GetDir and
/// WallItem.GetAngelByDir (1 gives -90, 2 gives 0, 3 gives -180, 4 gives 90).
/// </summary>
public enum GridDir
{
    NONE = 0,
    FRONT = 1,
    LEFT = 2,
    RIGHT = 3,
    BEHIND = 4,
}
