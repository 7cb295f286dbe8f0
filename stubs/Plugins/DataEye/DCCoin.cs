// Stand-in for DataEye's virtual coin reports (DCCoin): balances, gains and losses of a coin type.
// Nothing is sent anywhere; each call is recorded in DataEyeLog.
public static partial class DCCoin
{
    public static void setCoinNum(long total, string coinType)
    {
        DataEyeLog.Record("DCCoin.setCoinNum", total, coinType);
    }

    public static void gain(string reason, string coinType, long gain, long left)
    {
        DataEyeLog.Record("DCCoin.gain", reason, coinType, gain, left);
    }

    public static void lost(string reason, string coinType, long lost, long left)
    {
        DataEyeLog.Record("DCCoin.lost", reason, coinType, lost, left);
    }
}
