/// <summary>
/// Groups the shop's numeric codes for cost types, buy types, item groups, labels, purchase limits,
/// mall kinds and display flags; its Read and Write carry no data.
/// </summary>
public class MallConst : ConsoleApplication1.Complex {
    /// <summary>
    /// All eight COST_TYPE values fit in one byte, the width Mall uses when it sends costType.
    /// </summary>
    public const int COST_TYPE_RMB = 1;                    
    public const int COST_TYPE_DIAMOND = 2;                    
    public const int COST_TYPE_GOLD = 3;                    
    public const int COST_TYPE_SCORE = 4;                    
    public const int COST_TYPE_BIND_DIAMOND = 5;                    
    public const int COST_TYPE_APPLE = 6;                    
    public const int COST_TYPE_LINGPAI = 7;                    
    public const int COST_TYPE_FRIENDSHIP = 8;                    
    /// <summary>
    /// The BUY_TYPE values are not contiguous: they run 0, then 2 to 10, then 14 to 16, with no
    /// constant for 1 or 11 to 13.
    /// </summary>
    public const int BUY_TYPE_ITEM = 0;                    
    public const int BUY_TYPE_DIAMOND = 2;                    
    public const int BUY_TYPE_GOLD = 3;                    
    public const int BUY_TYPE_ENERGY = 4;                    
    public const int BUY_TYPE_SERVICE = 5;                    
    public const int BUY_TYPE_GIFT = 6;                    
    public const int BUY_TYPE_LOCK = 7;                    
    public const int BUY_TYPE_GARMENT = 8;                    
    public const int BUY_TYPE_KEY = 9;                    
    public const int BUY_TYPE_FAVORABLE = 10;                    
    public const int BUY_TYPE_BIND_DIAMOND = 14;                    
    /// <summary>
    /// ID_MONTH_CARD and ID_EXTREME_CARD reuse 1 and 2, the same numbers as GROUP_ITEM and
    /// COST_TYPE_RMB, so which set a value belongs to depends on the field that holds it.
    /// </summary>
    public const int ID_MONTH_CARD = 1;                    
    public const int ID_EXTREME_CARD = 2;                    
    public const int RECHARGE_DOUBLE_ITEM = 8;                    
    public const int RECOMMEND_ITEM = 16;                    
    public const int GROUP_ITEM = 1;                    
    public const int GROUP_MATERIAL = 2;                    
    public const int GROUP_GEM = 3;                    
    public const int GROUP_GIFT = 4;                    
    public const int GROUP_BOX = 5;                    
    public const int GROUP_HOUSE_ITEM = 6;                    
    public const int GROUP_HOUSE_FRIEND = 7;                    
    /// <summary>
    /// Has the same value, 14, as BUY_TYPE_BIND_DIAMOND, so a comparison against either constant
    /// matches both, and a switch cannot list both as separate cases.
    /// </summary>
    public const int BUY_TYPE_ARENA = 14;                    
    public const int BUY_TYPE_DREAM_PAGODA = 15;                    
    public const int BUY_TYPE_PVP_MATCH_MALL = 16;                    
    public const int LABEL_HOT = 1;                    
    public const int LABEL_NEW = 2;                    
    public const int LABEL_DISCOUNT = 3;                    
    public const int LABEL_VIP = 4;                    
    /// <summary>
    /// LIMIT_NIL is 0, the default of an unset int field.
    /// </summary>
    public const int LIMIT_NIL = 0;                    
    public const int LIMIT_PLAYER = 1;                    
    public const int LIMIT_SERVER = 2;                    
    public const int MALL_TYPE_NORMAL = 0;                    
    public const int MALL_TYPE_ARENA = 1;                    
    public const int MALL_TYPE_DREAM_PAGODA = 2;                    
    public const int MALL_TYPE_PVP_MATCH = 3;                    
    /// <summary>
    /// The three MALL_ITEM constants use the consecutive codes 51 to 53.
    /// </summary>
    public const int MALL_ITEM_红钻 = 51;                    
    public const int MALL_ITEM_绿钻 = 52;                    
    public const int MALL_ITEM_蓝钻 = 53;                    
    /// <summary>
    /// DISPLAY_GOOD is 0, so under these codes an int field left at its default counts as
    /// displayed.
    /// </summary>
    public const int DISPLAY_GOOD = 0;                    
    public const int NOT_DISPLAY_GOOD = 1;                    

    public MallConst():base(){

    }

    /// <summary>
    /// Read takes nothing from rm and Write sends nothing, so this class carries no payload.
    /// </summary>
    public override void Read(ReceiveMsg rm) {

    }
					
	public override void Write (Message msg) {

    }
}
