/*
 * Request contexts that RemoteHandler consults for wait delays, timeouts and retry limits, and
 * calls on start, waiting, response, timeout and failure; each hook is turned into calls on the
 * global messageServerController. Subclasses re-list IRemoteContext and explicitly implement only
 * the members they change. Through the interface those replace the base versions, while the rest
 * fall back to RemoteContext's. Connection-failure hooks give the controller a Boolable whose
 * pre-step reconnects the route and whose OK step resends once. Several variants expose a lazily
 * created shared instance through GetDefault.
 */
using System;
using ConsoleApplication1;

public class RemoteContext : IRemoteContext
{

    protected InnerSender sender;

	public RemoteContext ()
	{
        // The sender is bound to this context; SetSender can swap it, and the resend callbacks
        // below use whichever sender is current when they run.
        sender = new InnerSender(this);
	}

    void IRemoteContext.OnResponseReturn()
	{
		GlobalManager.instance.messageServerController.ResponseReturn();
        UnityEngine.Debug.LogError("关闭等侍OnResponseReturn");

		if (this.loadingWindow != null) {
			Log.i ("如果有加载框，在这关闭吧，没有就无视这里");
		}
		// loadingWindow only marks that a waiting indicator was raised; clearing it lets the next
		// slow request raise it again.
		this.loadingWindow = null;
	}
        
    void IRemoteContext.OnShowWaiting()
	{
        UnityEngine.Debug.LogError("开启等侍OnShowWaiting");

		GlobalManager.instance.messageServerController.ShowServerWaitingPanel();

		if (this.loadingWindow == null) {
			this.loadingWindow = new object();
			Log.i ("有点久啊，显示一下加载框吧");
		}
	}

    void IRemoteContext.OnTimeout(OutMessage outMsg)
	{
        this.TimeoutRetryStrategy(outMsg);
	}
        
    int IRemoteContext.GetWaitingDialogDelay()
	{
        // Milliseconds RemoteHandler.CheckWait waits before showing the waiting indicator;
        // GetWaitingTimeout is the further wait before a timeout is handled.
        return 1000;
	}

    int IRemoteContext.GetWaitingTimeout()
	{
        return 15000;
    }


	int IRemoteContext.GetServeralRetryTime(){
		// Timeouts go through OnTimeout while the request's retryTime is below 2; from 2 on,
		// OnServeralTimeout sends the player back to login.
		return 2;
	}


	void IRemoteContext.OnRequestStart()
	{
		GlobalManager.instance.messageServerController.RequestStart();
	}


	void IRemoteContext.OnReadResponseFailed(BizException be)
	{

		// Codes missing from ManagedException show its fallback text.
		string msg = ManagedException.get ((int)be.code);

		Log.w ("本地解析出错啦，提示给玩家");
        Log.w(msg);
        Log.w("详细错误是：" + be.info);
        
		GlobalManager.instance.messageServerController.ReadResponseFailed (be);
		GlobalManager.instance.messageServerController.LoadingClose ();

	}



	void IRemoteContext.OnLongTimeNoConnection(OutMessage msg)
	{
		RemoteHandler rh = msg.h;
		Message sendMessage = msg.sendMessage;

		GlobalManager.instance.messageServerController.LoadingClose ();

		Boolable b = new Boolable ();
		// Marking the message as once-only makes RemoteHandler.CheckWait return silently if the
		// resend also times out, so this dialog is not raised again for it.
		b.OnOkAction = ()=> {
			msg.isOnceMessage = true;
			sender.Resend(msg);
		}
		;
		// Runs before the OK action, and its bool is the result of reconnecting the route's
		// existing socket.
		b.BeforeOnOkAction = () => {
			Log.b("OnServeralTimeout" + msg.route);
			return msg.route.ResetConnection();
		};
		GlobalManager.instance.messageServerController.SendConnectionFailed (b);
	}

	void IRemoteContext.OnServeralTimeout(OutMessage msg)
	{
		GlobalManager.instance.messageServerController.TokenTimeOut("The network status is not good, please log in again");
    }

    void IRemoteContext.OnSendConnectionFailed(RemoteHandler remoteHandler, Message m)
    {
        OutMessage msg = remoteHandler.reqMessage;
        
        Boolable b = new Boolable();
        b.OnOkAction = () => {
            msg.isOnceMessage = true;
            sender.Resend(msg);
        }
        ;
        b.BeforeOnOkAction = () => {
            Log.b("OnSendConnectionFailed" + msg.route);
            return msg.route.ResetConnection();
        };
        GlobalManager.instance.messageServerController.SendConnectionFailed(b);

        Log.e("连接服务器错误，是否重试");
    }

    void IRemoteContext.OnManagedFailed(BizException be){
		string msg = ManagedException.get ((int)be.code);

		Log.w ("调用出错啦，提示给玩家");
        Log.w(msg);
        Log.w("详细错误是：" + be.info);

        // Codes are compared as strings: 10002 goes to TokenTimeOut, 10001 to Termination, 10007,
        // 10009 and 30002 to MoneyNotEnought, and every other code to ManagedFailed.
        if (be.code.ToString() == "10002") {
			
			Log.w ("登陆过期 调回登陆页面");
			GlobalManager.instance.messageServerController.TokenTimeOut(msg);

		} else if(be.code.ToString() == "10001"){

			Log.w("10001---" + (be.info == "-1") );
			string content = String.Empty;
			// An info of "-1" selects the permanent-ban text; any other info is shown as the end
			// of the ban.
			if(be.info == "-1"){
				content = "你的账号已经永久封停";
			}else{
				content = "你的账号封停至:"+be.info;
			}

			Log.w("10001---" + content);
			GlobalManager.instance.messageServerController.Termination(content);

		}
		else if(be.code.ToString () == "10007" || be.code.ToString () == "10009" || be.code.ToString () == "30002") {
			
			GlobalManager.instance.messageServerController.MoneyNotEnought(be.code.ToString ());
		}
		else {
			
			GlobalManager.instance.messageServerController.ManagedFailed (be);
		}

	}

    public InnerSender GetSender()
    {
        return sender;
    }

    public void SetSender(InnerSender sender)
    {
        this.sender = sender;
    }

    private object loadingWindow = null;


    protected void TimeoutRetryStrategy(OutMessage outMsg) { 
    
		GlobalManager.instance.messageServerController.LoadingClose ();

        // Requests numbered below Global.loginStartMsgId get no retry handling beyond closing the
        // loading panel.
        if(outMsg.msgId < Global.loginStartMsgId) {
			return;
        }
		
		Log.w("OnTimeout：wto:" + ((IRemoteContext)this).GetWaitingTimeout() + ", wdd:" + ((IRemoteContext)this).GetWaitingDialogDelay());

		// The retry decision is queued on nextFrameDo rather than run where the timeout was
		// detected; OutMessage.IsRetryable on the handler can still veto it at that point.
		ServerListenerView.nextFrameDo.Enqueue (() => {

			if (outMsg == null || !OutMessage.IsRetryable(outMsg.h)) {
				return;
			}

			GlobalManager.instance.messageServerController.Timeout(outMsg);

			GlobalManager.instance.messageServerController.LoadingClose();

		});
	}
}

/// <summary>
/// Like RemoteContext, but the waiting indicator appears after 5 s instead of 1 s and the start of
/// a request is not reported.
/// </summary>
public class LateContext : RemoteContext, IRemoteContext
{
    protected static LateContext ctx;
    
	public LateContext ()
	{
	}

    int IRemoteContext.GetWaitingDialogDelay()
	{
        return 5000;
	}

	void IRemoteContext.OnRequestStart()
	{
	}



    /**
     * 获取延时上下文
     */
    public static LateContext GetDefault()
    {
        if (ctx == null)
        {
            ctx = new LateContext();
        }
        return ctx;
    }
}

/// <summary>
/// Quiet context: it shows no waiting panel or request-start notice, and read and send failures
/// only close the loading panel; timeouts still use the base retry strategy.
/// </summary>
public class SimpleContext : RemoteContext, IRemoteContext
{

    protected static SimpleContext ctx;
    
	public SimpleContext ()
	{
	}

    void IRemoteContext.OnResponseReturn()
	{
		GlobalManager.instance.messageServerController.ResponseReturn();

	}

	void IRemoteContext.OnShowWaiting()
	{
	}

    void IRemoteContext.OnTimeout(OutMessage outMsg)
	{
		TimeoutRetryStrategy(outMsg);
	}

	void IRemoteContext.OnRequestStart()
	{
	}

    void IRemoteContext.OnReadResponseFailed(BizException be)
	{
		GlobalManager.instance.messageServerController.LoadingClose();
    }

	void IRemoteContext.OnSendConnectionFailed(RemoteHandler remoteHandler, Message m)
	{
		GlobalManager.instance.messageServerController.LoadingClose();
	}


    /**
     * 获取简单的上下文
     */
    public static SimpleContext GetDefault()
    {
        if (ctx == null)
        {
            ctx = new SimpleContext();
        }
        return ctx;
    }
}

/// <summary>
/// Gives up after 3 s and, on timeout, starts the supplied coroutine on UIManager instead of
/// retrying; other hooks come from SimpleContext.
/// </summary>
public class IgnoreStateContext : SimpleContext, IRemoteContext
{
	private UnityEngine.MonoBehaviour mb;
	private System.Collections.IEnumerator ie;

	public IgnoreStateContext (UnityEngine.MonoBehaviour mb, System.Collections.IEnumerator ie)
	{
		this.mb = mb;
		this.ie = ie;
	}

	void IRemoteContext.OnTimeout(OutMessage outMsg)
	{
		Log.b("OnTimeout：wto:" + ((IRemoteContext)this).GetWaitingTimeout() + ", wdd:" + ((IRemoteContext)this).GetWaitingDialogDelay());
		GlobalManager.instance.messageServerController.LoadingClose();
		UIManager.instance.StartCoroutine(ie);
	}

    int IRemoteContext.GetWaitingTimeout()
	{
		return 3000;
	}
}

/// <summary>
/// Does nothing on timeout after a 1 s wait, so the request simply stays cancelled by
/// RemoteHandler.
/// </summary>
public class EmptyContext : SimpleContext, IRemoteContext
{
    protected static EmptyContext ctx;

	public EmptyContext ()
	{
	}

    /**
    * 重写
    */
    void IRemoteContext.OnTimeout(OutMessage outMsg)
	{
	}

    /**
    * 重写
    */
    int IRemoteContext.GetWaitingTimeout()
	{
        return 1000;
    }


    /**
    * 获取空的上下文
    */
    public static EmptyContext GetDefault()
    {
        if (ctx == null)
        {
            ctx = new EmptyContext();
        }
        return ctx;
    }
}

public class LiveRemoteContext : SimpleContext, IRemoteContext
{
	private Live currentLive;

	private int reqWave;

	public LiveRemoteContext (Live live, int reqWave)
	{
		this.currentLive = live;
		this.reqWave = reqWave;
	}

	void IRemoteContext.OnTimeout(OutMessage outMsg)
	{
		GlobalManager.instance.messageServerController.LoadingClose();
		if (currentLive == null) {
			return;
		}
		// Retries only while the battle has not reached the requested wave: with reqWave 3, a
		// current wave of 3 or more drops the timeout.
		if (this.currentLive.currBattleFieldWave >= this.reqWave) {
			return;
		}
		this.TimeoutRetryStrategy(outMsg);
	}
}

/// <summary>
/// Any timeout or long silence sends the player back to login instead of retrying.
/// </summary>
public class StrictContext : SimpleContext, IRemoteContext
{
    protected static StrictContext ctx;

	public StrictContext ()
	{
	}

    void IRemoteContext.OnTimeout(OutMessage outMsg)
    {
        GlobalManager.instance.messageServerController.TokenTimeOut("The network status is not good, please log in again");

       
    }

    void IRemoteContext.OnLongTimeNoConnection(OutMessage msg)
    {
        GlobalManager.instance.messageServerController.TokenTimeOut("The network status is not good, please log in again");
    }

    int IRemoteContext.GetWaitingTimeout()
    {
        return 15000;
    }


    /**
    * 获取严格的上下文
    */
    public static StrictContext GetDefault()
    {
        if (ctx == null)
        {
            ctx = new StrictContext();
        }
        return ctx;
    }

}
