// Stand-in for DataEye's payment reports (DCVirtualCurrency). Nothing is sent anywhere; each call
// is recorded in DataEyeLog.
public static partial class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType)
    {
        DataEyeLog.Record("DCVirtualCurrency.paymentSuccess", orderId, iapId, currencyAmount, currencyType, paymentType);
    }
}
