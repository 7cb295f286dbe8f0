/// <summary>
/// What the goods shop is opened to buy: gold (MallView.GoToBuyGold, CompoundView) or gems
/// (MallView.GoToBuyDiamond). Kept in ShopMallController.shopMallType.
/// </summary>
public enum ShopMallType
{
    GOLD,
    GEM,
}
