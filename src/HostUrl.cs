/// <summary>
/// Base server URLs, one per build target, using the same names as PublishChannel and
/// TerminalConst. Some targets share a host, and LOCAL and LOCALTEST use private network addresses.
/// </summary>
public class HostUrl
{
    public const string QUICK = "http://203.0.113.1:8980/";
    public const string STD = "http://203.0.113.2:8080/";

    public const string IOS = "http://203.0.113.3:8980/";
    public const string IOSYY = "http://203.0.113.1:8980/";
    public const string NEWQQ = "http://203.0.113.4:8980/";
    public const string LOCAL = "http://192.168.135.33:8980/";
    public const string WDS = "http://203.0.113.1:8980/";

    public const string BS = "http://203.0.113.5:8980/";

    public const string TEST = "http://203.0.113.6:8980/";
    public const string LOCALTEST = "http://192.168.100.137:8080/lemon_web/";

}
