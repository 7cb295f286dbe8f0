/// <summary>
/// Base for requests: Send and SendSync pass a delegate, a remote function name and arguments to an
/// InnerSender. Sender returns the static fullyTestSender when one is set, skipping the context.
/// Otherwise it calls OnRequestStart on the context, or on a shared DefaultContext if none was set,
/// and returns that context's sender.
/// </summary>
public class AbsRequest
{
    public static InnerSender fullyTestSender = null;

    //ctx表示回话
    protected RemoteContext ctx = null;

    public AbsRequest()
    {

    }

    private static RemoteContext defaultContext = new DefaultContext();

    public RemoteContext GetContext()
    {
        if (ctx == null)
        {
            return defaultContext;
        }
        return ctx;
    }

    public void SetContext(RemoteContext ctx)
    {
        this.ctx = ctx;
    }

    protected InnerSender Sender()
    {
        if (fullyTestSender != null)
        {
            return fullyTestSender;//方便测试，可以不经过网络，直接回掉客户端函数
        }
        IRemoteContext icxt = GetContext();
        icxt.OnRequestStart();
        return GetContext().GetSender();
    }




    public void Send(System.Delegate d, string remoteFuncName, params object[] obj)
    {
        Sender().Send(d, remoteFuncName, obj);
    }
    public void SendSync(System.Delegate d, string remoteFuncName, params object[] obj)
    {

        Sender().SendSync(d, remoteFuncName, obj);
    }
}
