/*
 * Base class for test scenes. Start keeps the object across scene loads, stores it in go, opens
 * the server route and clears registered push handlers, then calls the TestStart override.
 * Connection errors are printed and do not stop TestStart. OnDestroy ends the sender thread and
 * closes the route.
 */
using ConsoleApplication1;
using System;
using System.Threading;
using UnityEngine;


public class TestServerObject : MonoBehaviour
{
    public static GameObject go;
    private  Thread threadSend;
    private Route route;

    public virtual void Start()
    {

        Application.DontDestroyOnLoad(gameObject);
        go = gameObject;
        InitServer();
        TestStart();
    }
    public static void DontDestroyOnLoad()
    {
        if (go != null)
        {
            Application.DontDestroyOnLoad(go);
        }
    }
    public virtual void TestStart()
    {

    }
    private void InitServer()
    {
        try
        {
            route = Route.ReloadDefault("192.168.135.33", 8651);
            route.StartConnection();
            NetWorkDictionary.serverPusherHandlerMap.Clear();
        }
        catch (System.Exception ex)
        {
            print(ex);
        }
    }
    void OnDestroy()
    {
        if (threadSend != null)
        {
            threadSend.Interrupt();
            threadSend.Abort();
            threadSend = null;
        }

        if (route != null)
        {
            route.EndReceive(false);
            route.Disconnect();
        }
        StopAllCoroutines();
    }
    public class TestSender : InnerSender
    {
        public TestSender(IRemoteContext ctx) : base(ctx) { }
        /// <summary>
        /// Writes a request straight into a Message, in this order: fixed header values, the
        /// message id, the server name from remoteFuncName, then each argument. The server name is
        /// the part after the first ':', so "a:b" gives "b", and a name without ':' throws. The
        /// handler is registered under the id before the message is queued, so a reply can find it.
        /// </summary>
        protected override void Add(OutMessage outMsg)
        {
            Message msg = new Message();
            msg.msgId = outMsg.msgId;
            msg.route = outMsg.route;


            msg.Send(0x00020000);
            msg.Send(outMsg.msgId);
            string serverName = outMsg.remoteFuncName.Split(':')[1];
            
                Log.e(serverName);
            
            msg.Send(serverName);
            msg.Send((byte)1);
            msg.Send(1000000001917L);
            msg.Send((long)0);
            foreach (var k in outMsg.obj)
            {
                msg.Send(k);
            }
            NetWorkDictionary.AddToHandlerMap(outMsg.msgId, outMsg.h);
            SendThread.AddMsg(msg);

            outMsg.h.CheckWait();
        }
    }
}
