// Stand-in for DataEye's custom event reports (DCEvent). Nothing is sent anywhere; each call is
// recorded in DataEyeLog.
public static partial class DCEvent
{
    public static void onEvent(string eventId)
    {
        DataEyeLog.Record("DCEvent.onEvent", eventId);
    }
}
