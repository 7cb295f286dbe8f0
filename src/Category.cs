/// <summary>
/// HouseItem.category codes the item controls compare with: 5 is a wall item (a WallItem) and 7 a
/// carpet (a CarpetItem), as AddItemToHouse and DollHouseView number them.
/// </summary>
public enum Category
{
    CATEGORY_WALL = 5,
    CATEGORY_CARPET = 7,
}
