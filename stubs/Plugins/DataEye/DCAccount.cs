// Stand-in for DataEye's account reports (DCAccount): who plays, on which server, at which level.
// Nothing is sent anywhere; each call is recorded in DataEyeLog.
public static partial class DCAccount
{
    public static void login(string accountId)
    {
        DataEyeLog.Record("DCAccount.login", accountId);
    }

    public static void logout()
    {
        DataEyeLog.Record("DCAccount.logout");
    }

    public static void setGameServer(string gameServer)
    {
        DataEyeLog.Record("DCAccount.setGameServer", gameServer);
    }

    public static void setAge(int age)
    {
        DataEyeLog.Record("DCAccount.setAge", age);
    }

    public static void setGender(DCGender gender)
    {
        DataEyeLog.Record("DCAccount.setGender", gender);
    }

    public static void setLevel(int level)
    {
        DataEyeLog.Record("DCAccount.setLevel", level);
    }

    public static void addTag(string tag, string subTag)
    {
        DataEyeLog.Record("DCAccount.addTag", tag, subTag);
    }

    public static void removeTag(string tag, string subTag)
    {
        DataEyeLog.Record("DCAccount.removeTag", tag, subTag);
    }
}
