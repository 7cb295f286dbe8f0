/*
 * Tracks one outgoing request and delivers its reply. CheckWait blocks its caller on the flag
 * monitor in two timed phases: first to raise the waiting indicator, then to classify a timeout
 * through the context. CallBack records success or error and pulses that monitor. It then picks
 * the success or failure delegate and reads one argument per delegate parameter from the message
 * by reflection. Invocation happens either directly in CallBack or in the DoCallback coroutine.
 * Static counters hold the highest reply id handled and the last id that showed the waiting
 * indicator.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.Threading;
using System.Collections;
using ConsoleApplication1;

public class RemoteHandler
{

	public Delegate successCallback;
	private Delegate failedCallback;

	public OutMessage reqMessage;
	public MonoBehaviour corBaser;

	private object thisLock = new object();

	private Delegate activeDelegate;

	protected IRemoteContext context;

	/// <summary>
	/// PushCallBack hands decoded arguments to relatedPusher, so it must be set before a push is
	/// handled.
	/// </summary>
	public AbsPusher relatedPusher;

	/// <summary>
	/// ret or error says which kind of reply arrived, end says its arguments have been read, and
	/// cancel stops DoCallback.
	/// </summary>
	public bool ret;
	public bool error;
	public bool end;


	public bool cancel;

	protected StatusFlag flag = new StatusFlag();

	private static int showWaitingMsg;
	private static int maxRetMsg;

	private List<object> args = new List<object>();


    public static int MaxSendMsg = 0;

    public RemoteHandler(Delegate success, IRemoteContext context)
    {
        this.successCallback = success;
        // Without an explicit failure delegate, failures go to the context's OnManagedFailed, so a
        // failed reply is read as one BizException argument.
        Action<BizException> a = context.OnManagedFailed;
        this.failedCallback = a;
        this.context = context;
    }

    public RemoteHandler(Delegate success, Delegate failed, IRemoteContext context)
	{
		this.successCallback = success;
		this.failedCallback = failed;
		this.context = context;
	}


    public void CheckWait()
    {
        // With no success delegate nothing waits, so no waiting indicator or timeout handling
        // happens.
        if (successCallback == null)
        {
			return;
        }

        int showWait = context.GetWaitingDialogDelay();
        int timeout = context.GetWaitingTimeout();
        lock (flag)
        {
            Log.i("context " + context.GetType() + context.GetWaitingDialogDelay());
            // Monitor.Wait returns false when the delay passes without a Pulse; ret and error are
            // checked as well because a Pulse sent before the wait starts is lost.
            bool noWaitig = System.Threading.Monitor.Wait(flag, showWait);
            Log.i("noWaiting " + noWaitig);
            if (!noWaitig && !ret && !error)
            {
                Log.i("MaxRetMsg:" + MaxRetMsg + ",this.reqMessage.msgId:" + this.reqMessage.msgId);

                // Only requests newer than the last handled reply raise the indicator, so an older
                // request behind already-answered ones stays quiet.
                if (MaxRetMsg < this.reqMessage.msgId)
                {
                    Log.i("showWaiting " + noWaitig + "," + ret + "," + error);
                    showWaitingMsg = this.reqMessage.msgId;
                    this.context.OnShowWaiting();
                }
            }
            // The second wait adds the full timeout, so the base context allows 1000 + 15000 ms
            // before the request counts as timed out.
            bool isLongTime = System.Threading.Monitor.Wait(flag, timeout);
            if (!isLongTime && !ret && !error)
            {
                // Cancel is set first so DoCallback stops polling whatever the context decides.
                cancel = true;
				if (this.reqMessage.isOnceMessage)
				{
					return;
				}
                // Silence on the receive side as a whole is treated as a lost connection rather
                // than a slow reply.
                if (ReceiveThread.IsLongTimeNoReceived())
                {
                    if (context != null)
                        context.OnLongTimeNoConnection(reqMessage);
                    return;
                }
                // Example: with the base limit of 2, retryTime 0 and 1 go to OnTimeout and 2
                // escalates to OnServeralTimeout.
                if (this.reqMessage.retryTime < context.GetServeralRetryTime())
                {
					if (context != null)
						context.OnTimeout(this.reqMessage);
                }
                else
                {
					if (context != null)
						context.OnServeralTimeout(this.reqMessage);
                }
                return;
            }
        }
    }

    public void CallBack(ReceiveMsg msg, bool success)
    {
        // A fresh list per reply means a list handed out earlier is not appended to.
        args = new List<object>();
        try
        {
            lock (flag)
            {
                if (success)
                {
                    ret = true;
                }
                else
                {
                    error = true;
                }
                // The flag is set inside the same lock before the Pulse, so CheckWait sees the
                // result even if it was not yet waiting.
                Monitor.Pulse(flag);
            }
            if (success)
            {
                activeDelegate = successCallback;
            }
            else
            {
                activeDelegate = failedCallback;
            }
            ReceiveThread.LoadTime("Callback Read start ");
            if (activeDelegate == null)
            {
                end = true;
                context.OnResponseReturn();
                return;
            }
            readArg(msg, activeDelegate.Method, args);

            ReceiveThread.LoadTime("Callback Read end ");
            end = true;
            context.OnResponseReturn();

            // Only plain object targets are invoked here; MonoBehaviour targets, static methods
            // and handlers on the context itself are left for DoCallback.
            if ((!(activeDelegate.Target is MonoBehaviour)) && (activeDelegate.Target != null) && (context != activeDelegate.Target))
            {
                this.DoInvoke(args);
            }
        }
        catch (Exception e)
        {
            // Any failure while reading becomes code 100 (UnkownLocalException) reported through
            // the context, and cancel ends the coroutine.
            BizException be = new BizException(ExceptionInfo.UnkownLocalException, e.Message);
            Log.e(e.Message);
            Log.e(e.GetBaseException().StackTrace);
            this.ReadResponseFailed(be);
            this.cancel = true;
        }
    }

	/// <summary>
	/// Shallow copy: the list is new but the argument objects are shared.
	/// </summary>
	public List<object> CopyArgs(){
		List<object> result = new List<object> ();
		foreach (object o in args) {
			result.Add (o);
		}
		return result;
	}

    public void DoInvoke(List<object> invokingArgs)
    {
        try
        {
            if (Log.info) {
                Log.i ("DoInvoke");
                Log.i (activeDelegate);
                Log.i (activeDelegate.Method);
            }

			// A target whose ToString reports "null" is not invoked; a toast is shown instead.
			if (activeDelegate.Target != null && activeDelegate.Target.ToString () == "null") {
                
				if (activeDelegate.Target == null) {
					GlobalManager.instance.msgToastController.Show ("TargetNULL");
				} else {
					GlobalManager.instance.msgToastController.Show ("Target " + activeDelegate.Target +":"+ activeDelegate.Target.ToString ());
				}
				return;
			}
				
            activeDelegate.DynamicInvoke(invokingArgs.ToArray());

        }
        catch (Exception e)
        {
            string strArgs = string.Empty;
            foreach (var arg in invokingArgs)
            {
                strArgs += arg + ",";
            }

            Debug.LogError("error:" + e.Message);
            if (activeDelegate.Target != null)
                Debug.LogError("======invoking:" + activeDelegate.Target.GetType() + activeDelegate.Method + "error with args: [" + strArgs + "], msg:" + e.Message);
            Debug.LogError(e);
            // Invocation errors are logged and swallowed, except in debug mode where they are
            // rethrown.
            if (Global.debugMode)
            {
                throw e;
            }
        }
    }

    public void ReadResponseFailed(BizException be)
	{
		context.OnReadResponseFailed (be);
	}

	public void ReadResponseFailed(int type, object info)
	{
		// info becomes text by concatenation, so a null info turns into an empty string.
		BizException e = new BizException(type, info + string.Empty);
		context.OnReadResponseFailed (e);
	}


	/**
     * 解析推送的数据并返回参数列表
     */
	public List<object> PushCallBack(ReceiveMsg msg, bool success)
	{
		// Returns the decoded arguments (partial or empty if reading fails) so the same data can
		// be replayed to other handlers through the list overload.
		List<object> invokingArgs = new List<object>();
		try
		{
			activeDelegate = successCallback;
			if (Log.business)
			{
				Log.b("ReadPush " + activeDelegate.Target.GetType() + "#" + activeDelegate.Method.Name);
			}
			readArg(msg, activeDelegate.Method, invokingArgs);
			relatedPusher.InvokeCallback(this, invokingArgs);
		}
		catch(Exception e) {
			Log.e(e);
		}
		return invokingArgs;
	}

	/**
     * 使用指定的参数列表，尝试回调
    */
	public void PushCallBack(List<object> args, bool success)
	{
		try
		{
			activeDelegate = successCallback;
			if (Log.info)
			{
				Log.i("use " + successCallback.Target.GetType() + "#" + successCallback.Method + " call back "); 
			}
			relatedPusher.InvokeCallback(this, args);
		}
		catch (Exception e) {
			Log.e(e);
		}
	}

	private void readArg(ReceiveMsg msg, MethodInfo mi, List<object> args)
	{
		ParameterInfo[] pms = mi.GetParameters();
		foreach (ParameterInfo pm in pms)
		{
			Type type = pm.ParameterType;
            // Values are read in declared parameter order, so the delegate's signature defines the
            // reply layout.
            object arg = msg.ReceiveObj(type);
            args.Add(arg);
		}
	}

    public void SendConnectionFailed(Message m)
    {
        // Cancel is set before notifying so the coroutine stops even if the context resends.
        cancel = true;
        context.OnSendConnectionFailed(this, m);
    }


    /// <summary>
    /// Polls once per frame until the reply is read, the request is cancelled, or 30 s pass; only
    /// the success branch advances MaxRetMsg.
    /// </summary>
    public IEnumerator DoCallback()
    {
        DateTime start = System.DateTime.Now;
        while (true)
        {
            if (error && end)
            {
                Debug.LogError("error");
                DoInvoke(args);
                break;
            }
            if (cancel)
            {
                Debug.LogError("msg 1:" + this.reqMessage.msgId + " time out cancel break");
                break;
            }
            if (ret && end)
            {
                Log.i("Handle receiving Msg Callback " + this.reqMessage.msgId);
                // 并将接收消息指针设置到此应答包之后
                MaxRetMsg = this.reqMessage.msgId;
                DoInvoke(args);

                ReceiveThread.LoadTime("Handle " + this.reqMessage.msgId + " finish");
                break;

            }
            else
            {
                DateTime now = System.DateTime.Now;
                TimeSpan ts = now.Subtract(start);
                if (ts.TotalSeconds < 30)
                {
                    yield return new WaitForEndOfFrame();
                    continue;
                }
                Debug.LogError("msg:" + this.reqMessage.msgId + " time " + ts.TotalSeconds + " break");
                break;
            }
        }

    }

    public static bool NeedShowWaiting()
    {
        // True when a later reply has been handled since the last request that showed the waiting
        // indicator.
        return ShowWaitingMsg < MaxRetMsg;
    }

    public static int ShowWaitingMsg
    {
        get
        {
            return showWaitingMsg;
        }
    }

    public static int MaxRetMsg
    {
        get
        {
            return maxRetMsg;
        }
        set
        {
            // The value only rises: with 12 stored, assigning 9 keeps 12.
            if (value > maxRetMsg)
            {
                maxRetMsg = value;
            }
        }
    }

    /// <summary>
    /// Serves as the lock and monitor object shared by CheckWait and CallBack.
    /// </summary>
    public class StatusFlag
    {
        public bool ok = false;

        public StatusFlag()
        {

        }
    }
}
