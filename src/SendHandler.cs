/*
 * Sends remote calls. InnerSender wraps a callback and arguments into an OutMessage with a fresh
 * msgId, registers its RemoteHandler under that id and queues the encoded frame on SendThread.
 * When the callback belongs to a MonoBehaviour or has no target, a coroutine waits for the reply.
 * OutMessage keeps everything needed to rebuild the request, so Resend can send it again under the
 * same msgId with a new handler.
 */
using UnityEngine;
using System;
using System.Threading;

public class OutMessage
{
    public InnerSender sender;
    public RemoteHandler h;
    public string remoteFuncName;
    public object[] obj;
    public Route route;

    public int msgId;
    /// <summary>
    /// Counts resends; each copy made by Resend holds the previous count plus one.
    /// </summary>
    public int retryTime = 0;

    public Message sendMessage = null;

    public bool isOnceMessage = false;

    public OutMessage (InnerSender sender, RemoteHandler h, string remoteFuncName, object[] obj)
    {
        this.h = h;
        this.remoteFuncName = remoteFuncName;
        this.obj = obj;
        this.sender = sender;
    }

    private OutMessage () { }

    private OutMessage copy()
    {
        // The copy keeps msgId and route but not retryTime or sendMessage, which are set again or
        // rebuilt later.
        OutMessage oNew = new OutMessage(sender, h, remoteFuncName, obj);
        oNew.msgId = this.msgId;
        oNew.route = this.route;
        string oNewRoute = (oNew.route == null) ? "null" : oNew.route.ToString();
        Log.i("O.ROUTE:" + oNewRoute);
        return oNew;
    }

    public void Resend()
    {
        OutMessage ret = copy();
        // The handler is pointed at the copy before sending, so it refers to the request now in
        // flight.
        h.reqMessage = ret;
        ret.retryTime = this.retryTime + 1;
        Log.b("resending:" + ret.remoteFuncName + ",obj" + obj);
        sender.Resend(ret);
    }


    public static bool IsRetryable(RemoteHandler h)
    {
        // Returns false when there is no callback or coroutine host, or when the host or the
        // callback's target has the string form "null".
        if (h.successCallback == null || h.corBaser == null || h.corBaser.ToString() == "null")
        {
            return false;
        }

        if (h.successCallback.Target != null && h.successCallback.Target.ToString() == "null")
        {
            return false;
        }

        return true;
    }

}

public class InnerSender
{
    public InnerSender (IRemoteContext context)
    {
        this.context = context;
    }

    private static object thisLock = new object();
    /// <summary>
    /// Static and changed only under thisLock, so ids are unique across every InnerSender and
    /// thread; the first id is 1.
    /// </summary>
    private static int autoMsgId = 0;
    
    private IRemoteContext context = null;

    public void Send(System.Delegate d, string remoteFuncName, params object[] obj)
    {
        Send(d, Route.GetDefault(), remoteFuncName, obj);
    }

    public void Send(System.Delegate d, Route r, string remoteFuncName, params object[] obj)
    {
            OutMessage outMsg = CreateOutMessage(d, remoteFuncName, obj);
            outMsg.route = r;
            // Encoding and queueing run on a new thread, so Send returns before the message is
            // queued.
            new Thread(new ThreadStart(() => { Add(outMsg); })).Start();
    }


    public void SendSync(System.Delegate d, string remoteFuncName, params object[] obj)
    {
        OutMessage outMsg = CreateOutMessage(d, remoteFuncName, obj);
        outMsg.route = Route.GetDefault();
        // Runs Add, including its CheckWait, on the caller's thread, always with the default
        // route.
        Add(outMsg);
    }

    private OutMessage CreateOutMessage(System.Delegate d, string remoteFuncName, object[] obj)
    {
        RemoteHandler h = new RemoteHandler(d, context);

        OutMessage outMsg = new OutMessage(this, h, remoteFuncName, obj);
        lock (thisLock)
        {
            autoMsgId++;
            outMsg.msgId = autoMsgId;
        }

        // Handler and request are linked both ways before any waiting coroutine starts.
        h.reqMessage = outMsg;
        if (d != null)
        {
            CreateCoroutineWait(d, h);
        }
        Log.i("outMsg: id=" + outMsg.msgId + " , func = " + outMsg.remoteFuncName);
        return outMsg;
    }



    private bool CreateCoroutineWait(System.Delegate d, RemoteHandler h)
    {
        if (d == null)
        {
            return false;
        }

        Log.i("CreateCoroutineWait");
        // A static callback has no target, so its coroutine is hosted by the current UI
        // controller's view. Any other non-MonoBehaviour target gets no coroutine, and the method
        // returns false.
        if (d.Target is MonoBehaviour || d.Target == null)
        {
            MonoBehaviour corBaser = (MonoBehaviour)d.Target;
            if (corBaser == null)
            {
                corBaser = UIManager.instance.getCurrUIController().GetView();
            }

            Log.i("StartCoroutine_Auto");
            h.corBaser = corBaser;
            Coroutine cor = corBaser.StartCoroutine_Auto(h.DoCallback());
            return true;
        }
        return false;
    }

    protected virtual void Add(OutMessage outMsg)
    {
        Message sendMsg = new Message();
        sendMsg.msgId = outMsg.msgId;
        sendMsg.route = outMsg.route;
        // The frame is a fixed leading int, then the msgId, the function name and each argument in
        // order.
        sendMsg.Send(196608);
        sendMsg.Send(outMsg.msgId);
        sendMsg.Send(outMsg.remoteFuncName);
        foreach (object o in outMsg.obj)
        {
            sendMsg.Send(o);
        }
        // The handler is registered before the frame is queued, so a reply that arrives at once
        // can still find it.
        NetWorkDictionary.AddToHandlerMap(outMsg.msgId, outMsg.h);
        if (outMsg.remoteFuncName.Contains("reconnect"))
        {
            Debug.LogError("Reconnect request start");
            sendMsg.isReconnectMsg = true;
        }

        sendMsg.remoteFuncName = outMsg.remoteFuncName;
        outMsg.sendMessage = sendMsg;
        SendThread.AddMsg(sendMsg);

        outMsg.h.CheckWait();
    }

    public void Resend(OutMessage outMsg)
    {
        RemoteHandler newh = new RemoteHandler(outMsg.h.successCallback, context);

        outMsg.h = newh;

        outMsg.h.reqMessage = outMsg;
        bool b = CreateCoroutineWait(outMsg.h.successCallback, outMsg.h);

        // Nothing is resent when no coroutine could be started or when the new handler is not
        // retryable.
        if (!b || !OutMessage.IsRetryable(newh))
        {
            return;
        }
        new Thread(new ThreadStart(() =>
        {
            Message sendMsg = new Message();
            sendMsg.msgId = outMsg.msgId;
            sendMsg.route = outMsg.route;
            sendMsg.Send(196608);
            sendMsg.Send(outMsg.msgId);
            sendMsg.Send(outMsg.remoteFuncName);

            foreach (object o in outMsg.obj)
            {
                sendMsg.Send(o);
            }
            NetWorkDictionary.AddToHandlerMap(outMsg.msgId, outMsg.h);
            SendThread.AddMsg(sendMsg);
            outMsg.h.CheckWait();
        })).Start();
    }

    public void Resend(RemoteHandler h, Message msg)
    {
        Action action = CreateSendReqDelegate(h, msg);
        // Deferred to the next frame through ServerListenerView's queue. Retryability is checked
        // only when the action runs, and the already built Message is sent again unchanged.
        ServerListenerView.nextFrameDo.Enqueue(action);
    }

    public Action CreateSendReqDelegate(RemoteHandler h, Message msg)
    {
        return delegate()
        {
            if (!OutMessage.IsRetryable(h))
            {
                return;
            }

            new Thread(new ThreadStart(() =>
            {
                NetWorkDictionary.AddToHandlerMap(msg.msgId, h);
                SendThread.AddMsg(msg);
                h.CheckWait();
            })).Start();



        };

    }
}
