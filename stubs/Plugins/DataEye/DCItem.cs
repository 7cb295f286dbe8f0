// Stand-in for DataEye's item reports (DCItem): items bought, got and used. Nothing is sent
// anywhere; each call is recorded in DataEyeLog.
public static partial class DCItem
{
    public static void buy(string itemId, string itemType, int itemCount, long virtualCurrency, string currencyType, string consumePoint)
    {
        DataEyeLog.Record("DCItem.buy", itemId, itemType, itemCount, virtualCurrency, currencyType, consumePoint);
    }

    public static void get(string itemId, string itemType, int itemCount, string reason)
    {
        DataEyeLog.Record("DCItem.get", itemId, itemType, itemCount, reason);
    }

    public static void consume(string itemId, string itemType, int itemCount, string reason)
    {
        DataEyeLog.Record("DCItem.consume", itemId, itemType, itemCount, reason);
    }
}
