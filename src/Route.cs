/*
 * One server endpoint, with its socket and the background threads that read and write it.
 * StartConnection creates the socket and connects. On success, a coroutine on UIManager replaces
 * the receive thread and waits until it reports initSuccess; it then starts the send thread, waits
 * for it as well, and finally calls AfterConnectionReg. ResetConnection reconnects the existing
 * socket instead and, once per reconnect, restarts both threads and logs in again. A static
 * default route, replaceable through ReloadDefault, serves callers that pass no route.
 */
using System.Timers;
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Route
{
    public string ip;
    public int port;
    
    // 连接
    private UnitySocket conn;

    public Thread receiver;

    private ReceiveThread rt;

    private bool firstTime = true;

    public Action<bool> AfterConnectionReg;

	private object locker = new object();


    public Route(string ip, int port)
    {
        this.ip = ip;
        this.port = port;
    }

	public static string gameIp = "192.168.50.161";
	public static int gamePort = 8601;

    /// <summary>
    /// Static initializers run in textual order, so gameIp and gamePort are set before this default
    /// route is built.
    /// </summary>
    private static Route Game = new Route(gameIp, gamePort);

    public bool ResetConnection()
    {
        Log.b("prepare shutdown");

        // Needs StartConnection to have created conn, since it reuses that socket rather than
        // making a new one.
        bool a = this.conn.Reconnect(AfterReconnected);

        if(!a){
            Log.b("connection failed");
            
        }
        return a;
    }

	public bool IsInited(){
		return rt != null && rt.initSuccess && SendThread.GetInstance () != null && SendThread.GetInstance().initSuccess;
	}

	public UnitySocket GetConnection()
	{
		Log.d ("Try Getting Connection");
        // Returns null rather than a disconnected socket, so callers must check the result.
        if (conn != null && conn.IsConnect()) {
			Log.d ("Have Connection");
            return conn;
        }
		Log.d ("GetConnection failed");
		return null;
	}

	void AfterReconnected()
    {
		Log.w("Create Now Connect Success, reconn=" + conn.reconnectInited);
		// reconnectInited keeps repeated reconnect callbacks from restarting the threads and
		// logging in more than once.
		if (!this.conn.reconnectInited)
		{
            
            this.conn.reconnectInited = true;
			Log.w("Restart ReceiveThread " + conn.reconnectInited);
            RestartReceiveAndSend();
			Log.w("try relogin");
			ServerListenerView.ReconnectLogin();

        }
    }


    public void RestartReceiveAndSend()
    {
        Log.w("RestartReceive");
		
        this.AfterConnection();

    }

    public bool StartConnection()
    {
		lock (locker) {
            // The lock keeps concurrent starts from interleaving socket creation and connect.
            conn = new UnitySocket(this.ip, this.port);
			
				bool r = this.conn.Reconnect(AfterConnection);

            return r;
        }
    }




    /**
     * 链接成功调用
     */
	private void AfterConnection()
    {
		UIManager.instance.StartCoroutine(AfterConnectionIEnum());
	}

	private IEnumerator AfterConnectionIEnum(){
		firstTime = false;
		conn.reconnectInited = true;
		// 如果已有实例，让它停止
		if (rt != null) {
			// The old receive thread is only asked to stop through its interrupt flag; it is not
			// joined.
			rt.interrupt = true;
		}
		rt = ReceiveThread.CreateNewInstance();
		rt.route = this;
		receiver = new Thread(rt.run);
		// 使用线程接受数据
		receiver.IsBackground = true;
		receiver.Start();
		rt.currentThread = receiver;	
		Log.w ("receiver started");
		// 多等一会
		while (!rt.initSuccess) {
			// Polling every 0.1 s means the send thread never starts before the receiver has
			// finished initializing.
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.1f);
		// 得到实例	
		SendThread st = SendThread.NewInstance();
		SendThread.Reset ();
		ServerListenerView.ResetFlags();

		// 启动
		ThreadStart ts = new ThreadStart(st.run);
		Thread threadSend = new Thread(ts);
		threadSend.IsBackground = true;
		threadSend.Start();
		while (!st.initSuccess) {
			yield return new WaitForSeconds(0.1f);
		}
		st.currentThread = threadSend;	
		Log.b("");
        if (AfterConnectionReg != null)
        {
			yield return new WaitForSeconds(0.2f);
            AfterConnectionReg(true);
        }
	}

    public void EndReceive(bool forReconnect = false)
    {
		Log.b("EndReceive:" + receiver);
		if (receiver != null) {
			rt.interrupt = true;
			Log.b("interrupt:");
			// Gives the receive loop 150 ms to notice the interrupt flag before the thread
			// reference is dropped.
			Thread.Sleep(150);
			Log.b("interrup2t:Abort");
			receiver = null;
		}
    }

    public void Disconnect()
    {
        this.EndReceive();
		if (conn != null && conn.socket != null && conn.socket.Connected) {
			try{
				conn.socket.Disconnect(true);
			}catch (Exception) {

			}
			conn.socket = null;
		}
        Log.e("diconnected");

    }


	public static Route ReloadDefault(string gameIp, int gamePort)
	{
		// Routes already handed out keep their old endpoint; only later GetDefault calls see the
		// new one.
		Game = new Route(gameIp, gamePort);
		return Game;
	}


	public static Route GetDefault()
    {
        return Game;
    }
}
