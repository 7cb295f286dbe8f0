/// <summary>
/// Terminal names per build target; LOCAL maps to STDAndroid, and WDS shares STD.
/// </summary>
public class TerminalConst
{
    public const string QUICK = "QUICK";
    public const string STD = "STD";
    public const string IOS = "IOS";
    public const string IOSYY = "IOSYY";
    public const string NEWQQ = "NEWQQ";
    public const string LOCAL = "STDAndroid";
    public const string WDS = "STD";

    public const string BS = "BS";
    public const string TEST = "TEST";
}
