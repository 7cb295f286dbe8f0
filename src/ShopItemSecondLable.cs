/// <summary>
/// Tabs of the goods shop, as the goodType they list (ShopMallView.ItemTypes), for
/// GotoHelper.OnClick_Shop(int). DollHouse is the house goods tab (6, the furniture tab
/// SingleFurnitureInfoView opens); HouseStore, the doll house screen's friend shop, is tab 7, the
/// only one that shows the friendship points instead of energy.
/// </summary>
public class ShopItemSecondLable
{
    public const int DollHouse = 6;
    public const int HouseStore = 7;
}
