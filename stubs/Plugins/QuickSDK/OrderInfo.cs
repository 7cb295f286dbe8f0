// Stand-in for QuickSDK's order data (quicksdk.OrderInfo): what the game asks the SDK to charge for.
namespace quicksdk
{
    public partial class OrderInfo
    {
        public string goodsID;
        public string goodsName;
        public string goodsDesc;
        public string quantifier;
        public int count;
        /// <summary>The game's own order id, given back in the PayResult.</summary>
        public string cpOrderID;
        public string callbackUrl;
        /// <summary>Given back in the PayResult as extraParam.</summary>
        public string extrasParams;
        public double price;
        public double amount;
    }
}
