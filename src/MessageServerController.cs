/*
 * Forwards server-communication UI events to static methods on ServerListenerView: waiting,
 * timeout, errors, connection failure, token expiry, termination, insufficient funds and closing
 * the loading popup. RequestStart instead calls UILoading.Mask(0). The class holds no state, so
 * any instance gives the same result.
 */
using UnityEngine;

public class MessageServerController
{

    public MessageServerController()
    {
    }

    /// <summary>
    /// 已经返回标记、讲关闭--不使用
    /// </summary>
    public void ResponseReturn()
    {
        ServerListenerView.showResponseReturnByStatic();
    }
    /// <summary>
    /// 显示等待服务器返回界面
    /// </summary>
    public void ShowServerWaitingPanel()
    {
        // Logs at error level each time the waiting panel is requested.
        Debug.LogError("ShowServerWaitingPanel");
        ServerListenerView.showWaitingByStatic();
    }
    /// <summary>
    /// 提示超时
    /// </summary>
    public void Timeout(OutMessage outMsg)
    {
        ServerListenerView.showTimeOutByStatic(outMsg);
    }

    /// <summary>
    /// 显示遮罩
    /// </summary>
    public void RequestStart()
    {
        UILoading.Mask(0);
    }

    /// <summary>
    /// 服务器返回异常（Log）WORK
    /// </summary>
    public void ReadResponseFailed(BizException errMsg)
    {
        ServerListenerView.showErrInfoByStatic(errMsg);
    }
    /// <summary>
    /// 网络连接失败
    /// </summary>
    public void SendConnectionFailed(Boolable isable)
    {
        ServerListenerView.showConnectionFailedByStatic(isable);
    }
	/// <summary>
	/// 服务器返回错误信息（Managed）
	/// </summary>
	public void ManagedFailed(BizException errMsg)
	{
		// Shares its ServerListenerView call with ReadResponseFailed.
		ServerListenerView.showErrInfoByStatic(errMsg);
	}

    /// <summary>
    /// 返回tocken过期
    /// </summary>
    public void TokenTimeOut(string errMsg)
    {
        ServerListenerView.showTokenTimeOutByStatic(errMsg);
    }
    /// <summary>
    /// 错误提示并关闭
    /// </summary>
    public void Termination(string errMsg)
    {
        ServerListenerView.ShowTerminationByStatic(errMsg);
    }

    /// <summary>
    /// 金额不足
    /// </summary>
    public void MoneyNotEnought(string code)
    {
        ServerListenerView.ShowMoneyNotEnoughtByStatic(code);
    }

    /// <summary>
    /// 加载完成后，如果弹窗不为空，则关闭
    /// </summary>
    public void LoadingClose()
    {
        ServerListenerView.ShowLoadingCloseByStatic();
    }
}
