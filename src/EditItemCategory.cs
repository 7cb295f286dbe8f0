/// <summary>
/// HouseItem.category codes that decide how a saved item is rebuilt (DollHouseFloor.ToDollObjectItem):
/// 5 is a wall item and 7 a carpet, as in AddItemToHouse and UIFitmentDray.
/// </summary>
public enum EditItemCategory
{
    Wall = 5,
    Carpet = 7,
}
