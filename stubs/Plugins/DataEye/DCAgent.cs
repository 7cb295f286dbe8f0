// Stand-in for DataEye's analytics agent (DCAgent). Nothing is sent anywhere: each call is
// recorded in DataEyeLog and written with Debug.Log.
public partial class DCAgent
{
    private static DCAgent instance;

    public static DCAgent getInstance()
    {
        if (instance == null) instance = new DCAgent();
        return instance;
    }

    public void initWithAppIdAndChannelId(string appId, string channelId)
    {
        DataEyeLog.Record("DCAgent.initWithAppIdAndChannelId", appId, channelId);
    }
}
