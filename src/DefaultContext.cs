/*
 * Fallback context that drives the global server-waiting panel through GlobalManager.
 * OnShowWaiting shows the panel and sets a marker object; OnResponseReturn notifies the controller
 * and clears the marker. GetDefault creates one shared instance on first call.
 */
using UnityEngine;

public class DefaultContext : RemoteContext, IRemoteContext
{
    protected static DefaultContext ctx = null;

    /// <summary>
    /// Non-null from a waiting notice until the next response, so repeated waiting notices create
    /// it once.
    /// </summary>
    private object loadingWindow;

    void IRemoteContext.OnResponseReturn()
    {
        Log.i("OnResponseReturn");
        GlobalManager.instance.messageServerController.ResponseReturn();

        if (loadingWindow != null)
        {
            Log.i("如果有加载框dddd，在这关闭吧，没有就无视这里");
        }
        loadingWindow = null;
    }

    void IRemoteContext.OnShowWaiting()
    {
        Log.i("OnShowWaiting");
        GlobalManager.instance.messageServerController.ShowServerWaitingPanel();
        if (loadingWindow == null)
        {
            loadingWindow = new object();
            Log.i("有点久啊，显示一下加载框fff吧");
        }
    }

    public static DefaultContext GetDefault()//获取默认回话对象
    {
        if (ctx == null)
        {
            ctx = new DefaultContext();
        }
        return ctx;
    }
}
