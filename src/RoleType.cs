/// <summary>
/// HouseItem.category codes used by DollHouseFloor. WALLPAPER and CARPET are the two entries of a
/// room's look that InitItem builds no model for, the wallpaper and the floor: 6 and 9, as
/// DollHouseItem.WALLPAPER and FLOOR (a carpet, category 7, is built by AddCarpet). TABLE is the
/// category of the items that are put on a desk (DollHouseFloor puts a slot item of this category
/// on its desk with AddBonsaiToDesk): 4, the small things FitmentItem.placeUpBonsai puts on a desk
/// (category 2).
/// </summary>
public enum RoleType
{
    TABLE = 4,
    WALLPAPER = 6,
    CARPET = 9,
}
