/// <summary>
/// The tabs of the "get stronger" guide. Each value is the WantStrong.xtype of the rows the tab
/// lists (StrongView.GetCurrentItemList: role 0, face 1, fight 2), in tab order.
/// </summary>
public enum STRONG_TYPE
{
    TYPEOFROLE = 0,
    TYPEOFFACE = 1,
    TYPEOFFIGHT = 2,
}
