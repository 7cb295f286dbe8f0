// Stand-in for DataEye's level reports (DCLevels): levels begun, completed and failed. Nothing is
// sent anywhere; each call is recorded in DataEyeLog.
public static partial class DCLevels
{
    public static void begin(string levelId)
    {
        DataEyeLog.Record("DCLevels.begin", levelId);
    }

    public static void complete(string levelId)
    {
        DataEyeLog.Record("DCLevels.complete", levelId);
    }

    public static void fail(string levelId, string failPoint)
    {
        DataEyeLog.Record("DCLevels.fail", levelId, failPoint);
    }
}
