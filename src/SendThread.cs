/*
 * Drains a static queue of encoded messages in one loop and sends each through its route's
 * connection. Every send runs on a helper thread that gets five seconds. A send that fails, throws
 * or does not finish in time is reported to the RemoteHandler registered for its msgId, and that
 * entry is then removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ConsoleApplication1;
using System.Threading;

public class SendThread
{
    private SendThread () {}

    private static SendThread _instance = null;
    private static BlockQueue<Message> list = new BlockQueue<Message>();

    public static SendThread NewInstance()
    {
        _instance = new SendThread();
        return _instance;
    }

    public static SendThread GetInstance()
    {
        if (_instance == null)
        {
            return NewInstance();
        }
        return _instance;
    }

    public static void AddMsg(Message m)
    {
        list.Push(m);
        Log.d("Pushing:" + m.msgId);
    }

    public static void Reset()
    {
        // The queue is static, so Reset affects every instance, and AddMsg calls made after it go
        // to a fresh, empty queue.
        list.Shutdown();
        list = new BlockQueue<Message>();
    }

	public bool initSuccess = false;

    public Thread currentThread;

	public bool interrupted = false;

    public void run()
    {
        Log.w("send started");
        while (!interrupted)
        {
            initSuccess = true;
            Message m = list.Peak();
            if (m == null)
            {
                continue;
            }
            
            try
            {
                bool success = false;
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    success = DoSendMessage(m);
                }));
                thread.Start();
                // success is read after the 5000 ms wait even if the helper thread is still
                // running, so a slow send counts as failed.
                thread.Join(5000);
                if (!success)
                {
                    SendFailed(m);
                }
            }
            catch (System.Exception e)
            {

            }
            // Waits 120 ms between messages, so at most about eight are sent per second.
            Thread.Sleep(120);
        }
    }

    public bool DoSendMessage(Message m)
    {
        try
        {
            // Records the id of the latest message handed to a socket, whether or not that send
            // then succeeds.
            RemoteHandler.MaxSendMsg = m.msgId;
            if (!m.isReconnectMsg)
            {
                Log.b("Ignore msgId: " + m.msgId);
            }
            else
            {
                Log.err("Reconnect request start");
            }
            
            Log.e("sending id = " + m.msgId + "," + m.remoteFuncName);
            UnitySocket mSocket = Connector.getConnectionWithLog(m.route);
            if (mSocket == null)
            {
                throw new Exception();
            }
            bool ret = mSocket.Send(m);
            Log.i("send id = " + m.msgId + " " + ret);
            return ret;
        }
        catch (Exception e)
        {
            Log.e("connecting failed");
            return false;
        }
    }

    void SendFailed(Message m)
    {
        RemoteHandler h = NetWorkDictionary.GetHandler(m.msgId);
        if (h != null)
        {
            h.SendConnectionFailed(m);
            NetWorkDictionary.Remove(m.msgId);
        }
    }

}
