/*
 * Bundles resource update data: a resource version string, a thumbnail resource version string and
 * the list of ResEntry items to fetch. Read and Write use the same three-field order.
 */
using System.Collections.Generic;
/// <summary>
/// 资源更新信息
/// </summary>
using ConsoleApplication1;

public class ResEntryInfo : Complex
{
    /// <summary>
    /// 资源文件版本，如果版本不同，资源文件发生变化，需要更新，全部更新
    /// </summary>
    public string version;
    /// <summary>
    /// 缩略图資源文件版本，如果版本不同，資源文件發生變化，需要更新，全部更新
    /// </summary>
    public string tinyVersion;

    /// <summary>
    /// 更新列表
    /// </summary>
    public List<ResEntry> resEntrieList;

    public ResEntryInfo()
    {

    }

    public override void Read(ReceiveMsg rm)
    {
        version = rm.ReceiveString();
        tinyVersion = rm.ReceiveString();
        // Each list element is decoded by ResEntry.Read, so that class's field order applies
        // inside the list.
        resEntrieList = (List<ResEntry>)(object)rm.ReceiveList(typeof(ResEntry));
    }

    public override void Write(Message msg)
    {
        msg.Send(version);
        msg.Send(tinyVersion);
        msg.Send(resEntrieList);
    }
}
