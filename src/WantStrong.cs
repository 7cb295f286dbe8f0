using ConsoleApplication1;

/// <summary>
/// A row of the "get stronger" guide table (XmlSysConfig.StrongList, table WantStrong).
/// </summary>
public class WantStrong : Complex
{
    /// <summary>
    /// The tab the row is listed under: 0 role, 1 face, 2 fight (STRONG_TYPE).
    /// </summary>
    public int xtype;

    /// <summary>
    /// The feature the row's button opens (StrongItem.OpenClick), or a "TIPS_" key for a row that
    /// shows a tip instead.
    /// </summary>
    public string module;

    /// <summary>
    /// The icon's name under "Icos/Module/".
    /// </summary>
    public string icon;

    public string description;

    public override void Read(ReceiveMsg rm)
    {
        xtype = rm.ReceiveInt();
        module = rm.ReceiveString();
        icon = rm.ReceiveString();
        description = rm.ReceiveString();
    }

    /// <summary>
    /// Mirrors Read.
    /// </summary>
    public override void Write(Message msg)
    {
        msg.Send(xtype);
        msg.Send(module);
        msg.Send(icon);
        msg.Send(description);
    }
}
