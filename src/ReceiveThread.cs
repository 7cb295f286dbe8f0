/*
 * Runs the receive loop for one route and passes each decoded packet to request callbacks or push
 * handlers. HandleMsg hands every packet to a new thread, so replies and pushes can be processed
 * concurrently and in no guaranteed order. lastReceivedPackageTime and baseInstance are static and
 * shared by every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;
using ConsoleApplication1;

public class ReceiveThread
{
    public bool interrupt = false;//是否停止接收
	public Route route;//从哪个节点接收
    public bool initSuccess = false;

    /// <summary>
    /// HandleMsg updates this after each packet and CreateNewInstance resets it;
    /// IsLongTimeNoReceived compares against it.
    /// </summary>
    public static DateTime lastReceivedPackageTime = DateTime.Now;

    public bool readyToReceive = true;

    public static ReceiveThread baseInstance = null;

    public static double Time = 0;

    public Thread currentThread;

    private ReceiveThread() { }

    public static bool IsLongTimeNoReceived()
    {
        // True once more than three minutes have passed since the last packet: 3.5 minutes gives
        // true, exactly 3 gives false.
        if ((DateTime.Now - lastReceivedPackageTime).TotalMinutes > 3)
        {
            return true;
        }
        return false;
    }

    public static ReceiveThread CreateNewInstance()
    {
        if (baseInstance != null)
        {
            // This only flags the previous loop to stop, and that loop leaves at its next check of
            // interrupt.
            baseInstance.interrupt = true;
        }
        lastReceivedPackageTime = DateTime.Now;
        baseInstance = new ReceiveThread();
        return baseInstance;
    }

    void ReceiveNextCallback()
    {
        readyToReceive = true;
    }

    public void run()
    {
        while (!interrupt)
        {
            try
            {
                Log.d("Receive Next 0: ");
                // A null connection ends the loop for good instead of retrying.
                UnitySocket mSocket = Connector.getConnection(route);

                if (mSocket == null)
                {
                    interrupt = true;
                    readyToReceive = true;
                    break;
                }
                if (readyToReceive && !interrupt)
                {
                    Log.w("Ready To receive Next");
                    // Cleared before a read starts so that at most one asynchronous read is
                    // outstanding; ReceiveNextCallback sets it again after the packet is handled,
                    // and the loop polls every 100 ms.
                    readyToReceive = false;
                    initSuccess = true;
                    Receiver.onMsgRecive(mSocket, ReceiveNextCallback);
                    Log.w("CONN received Next");
                }
                Thread.Sleep(100);
            }
            catch (SocketConnectionReadException e)
            {
                Log.e("SocketConnectionReadException:" + e.Message);
                // A read failure drops the route's connection and waits a second before the loop
                // asks for a connection again.
                route.Disconnect();
                Thread.Sleep(1000);
            }
            catch (Exception e)
            {
                Log.e(e);
                if (!interrupt)
                {
                    Thread.Sleep(1000);
                    Log.e("routeinfo:" + route.ip + ":" + route.port);
                    Log.e("Receiver Retry getConnection");
                }
                else
                {
                   Log.w("System exit");
                }
            }
        }
        Log.b("Interrupted receive ending");
        // Aborts its own thread once the loop has ended.
        Thread.CurrentThread.Abort();
    }

    public static void LoadTime(string key)
    {
        DateTime dt1 = DateTime.Now;
        DateTime dt2 = new DateTime(1970, 1, 1);
        // Prints the gap since the previous call, so calls 1200 ms apart print 1200 ms. Time
        // starts at 0, so the first call reports the full time since 1970.
        double pre = dt1.Subtract(dt2).TotalMilliseconds;
        Log.w(pre + " " + key + " : " + (pre - Time) + " ms");
        Time = pre;
    }

    public class Receiver
    {
        public static void onMsgRecive(UnitySocket mSocket, Action ReceiveNextCallback)
        {
            mSocket.ReadAllAsync(HandleMsg, ReceiveNextCallback);
        }

        public static void HandleMsg(ReceiveMsg msg)
        {
            // The first int picks the path. Packets with any other value are dropped, yet still
            // refresh lastReceivedPackageTime.
            int msgId = msg.ReceiveInt();
            Log.i(msgId);
            switch (msgId)
            {
                case 196609:
                    ThreadHandleRequest(msg);
                    break;
                case 196611:
                    ThreadHandlePush(msg);
                    break;
                default:
                    break;
            }
            Log.i("Receive Next");
            lastReceivedPackageTime = DateTime.Now;
        }

        private static void ThreadHandlePush(ReceiveMsg msg)
        {
            // Push handling runs on its own thread and reads the inner id, status flag and method
            // name before the body.
            Thread thread = new Thread(new ThreadStart(() =>
            {
                int msgId = msg.ReceiveInt();
                bool isOk = msg.ReceiveBool();
                string name = msg.ReceiveString();
                HandlePush(name, msg, false);
            }
            ));
            thread.Start();
        }

        private static void ThreadHandleRequest(ReceiveMsg msg)
        {
            Thread thread = new Thread(new ThreadStart(() =>
            {
                
                // The inner id is the msgId that InnerSender assigned when sending, and it is used
                // to look up the waiting RemoteHandler.
                int msgId = msg.ReceiveInt();
                bool isOk = msg.ReceiveBool();
                string name = msg.ReceiveString();
                Log.w(msgId + " : " + name + " returns " + isOk);
                LoadTime("Start");

                // Pushes bundled with the reply are delivered before the request's own callback,
                // so handlers apply that state first.
                object srr = msg.ReceiveList(typeof(PushContent));
                List<PushContent> pushList = (List<PushContent>)srr;
                HandlePushList(pushList);
                RemoteHandler h = NetWorkDictionary.GetHandler(msgId);
                if (h != null)
                {
                    h.CallBack(msg, isOk);
                    // The entry is removed after its callback, so a second reply with the same id
                    // finds no handler.
                    NetWorkDictionary.Remove(msgId);
                }
            }
            ));
            thread.Start();
        }

        private static void HandlePushList(List<PushContent> pushList)
        {
            foreach (var pushContent in pushList)
            {
                try
                {
                    // Each bundled push carries its own bytes and gets a fresh reader; a failing
                    // push is logged and the rest still run.
                    ReceiveMsg cr = new ReceiveMsg(pushContent.content.ToArray());
                    HandlePush(pushContent.name, cr, true);
                }
                catch (Exception e)
                {
                    if (pushContent != null)
                    {
                        Log.i("push method " + pushContent.name + " failed");
                    }
                    else
                    {
                        Log.i("pushContent is null!");
                    }
                }
            }
        }

        private static void HandlePush(string methodName, ReceiveMsg msg, bool combined)
        {
            var combinedStr = combined ? "Combined " : string.Empty;
            UIManager.NowTime(combinedStr + "push method " + methodName + " received");
            HashSet<RemoteHandler> shs = null;
            NetWorkDictionary.serverPusherHandlerMap.TryGetValue(methodName, out shs);
            List<object> log2 = null;
            if (shs != null)
            {
                // Only the first non-null handler reads the stream through PushCallBack(msg,
                // true). The objects it returns are passed to each later handler, so the payload
                // is decoded once however many handlers share the method name.
                foreach (RemoteHandler sh in shs)
                {
                    if (sh != null)
                    {
                        if (log2 == null)
                        {
                            Log.i("RH 1 1 ");
                             log2 = sh.PushCallBack(msg, true);
                             Log.i("RH 1 2 ");
                        }
                        else
                        {
                            Log.i("RH 2 1");
                            sh.PushCallBack(log2, true);
                            Log.i("RH 2 2");
                        }
                    }
                    Log.i("RH FINISH ");
                }
            }
        }
    }
}
