/// <summary>
/// Channel codes per build target, using the same names as HostUrl and TerminalConst; several
/// targets share a code.
/// </summary>
public class PublishChannel
{
    public const string QUICK = "8888";
    public const string STD = "0";
    public const string IOS = "ios";
    public const string IOSYY = "0";
    public const string NEWQQ = "32";
    public const string LOCAL = "ios";
    public const string WDS = "0000";
    public const string BS = "bs";
    public const string TEST = "STD";
}
