/// <summary>
/// HouseItem.category codes used by DollHouseFloor. WALLPAPER and CARPET are 6 and 7, as
/// DollHouseItem.WALLPAPER and CARPET. TABLE is the category of the items that are put on a desk
/// (DollHouseFloor puts a slot item of this category on its desk with AddBonsaiToDesk): 4, the
/// small things FitmentItem.placeUpBonsai puts on a desk (category 2).
/// </summary>
public enum RoleType
{
    TABLE = 4,
    WALLPAPER = 6,
    CARPET = 7,
}
