/*
 * Wraps a TCP socket to one server address and reads length-prefixed frames from it. ResetSelf
 * builds a new socket and connects with a five-second limit, using either a thread-based path or a
 * BeginConnect path chosen by the connection strategy; Reconnect closes the old socket first. Each
 * frame starts with a four-byte length that counts itself, and the remaining bytes are read in
 * full before they are wrapped in a ReceiveMsg.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using ConsoleApplication1;

public class UnitySocket
{
	public Socket socket;
	private IPEndPoint ipe;
    public bool reconnectInited;

    private string LocalIP;

    private int LocalPort;

	public UnitySocket(string LocalIP, int LocalPort)
		{
            this.LocalPort = LocalPort;
            this.LocalIP = LocalIP;
		}

    public string Showinfo()
    {
        return this.LocalIP + ":L" + LocalPort;
    }
    
	private bool ResetSelf(String LocalIP, int LocalPort, Action AfterConnect)
	{
        string ip = LocalIP;
		try
		{
            reconnectInited = false;

			// Under the Apple login strategy, the address family of a resolved host decides
			// between an IPv6 socket from SocketIPV6, whose IP then replaces the one to connect
			// to, and a plain IPv4 socket.
			if (Global.loginStrategy is Apple_LoginStrategy)
			{
			    IPAddress[] IParry    =  System.Net.Dns.GetHostAddresses("apple.com");

				foreach (IPAddress a in IParry)
				{
					Debug.Log(a);
				}

			    if (IParry[0].AddressFamily == AddressFamily.InterNetworkV6)
			    {
                    Debug.Log("Connect InterNetworkV6");
			        SocketIPV6.instacne.IP = LocalIP;
                    socket = (System.Net.Sockets.Socket)SocketIPV6.instacne.CreateSocket(LocalIP, LocalPort + "");
                    ip = SocketIPV6.instacne.IP;
			    }
				else
				{
                    Debug.Log("Connect InterNetwork");
					socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				}
            }
            else
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
			IPAddress ipe2 = IPAddress.Parse(ip);
            ipe = new IPEndPoint(ipe2, LocalPort);
            return DoConnect(AfterConnect);
        }
        catch (Exception e)
        {
            // Any failure while building or connecting surfaces as ServerConnectionException.
            throw new ServerConnectionException();
        }
    }

    bool DoConnect(Action AfterConnect)
    {
        bool ret = false;
            Action iosConn = () => { ret = DoConnectIOS(AfterConnect); };
            Action androidConn = () => {ret = DoConnectAndroid(AfterConnect);};
            Global.connectionStrategy.DoConn(androidConn, iosConn);
        // ret holds whatever the chosen action stored before DoConn returned; it stays false if
        // neither action ran.
        return ret;
    }

    public bool DoConnectIOS(Action AfterConnect)
    {
        try
        {
            Thread thread = new Thread(new ThreadStart(() =>
            {
                try
                {
                    socket.Connect(ipe);
                }
                catch (Exception ex)
                {
                    Log.e(ex.ToString());
                }
            }));
            thread.Start();
            // Waits at most 5000 ms. A connect that is still pending, or that failed inside the
            // thread, shows up only as Connected being false.
            thread.Join(5000);
            Log.b("DoConnectIOS");
            bool ret = socket.Connected;

            if (AfterConnect != null && socket.Connected)
            {
                AfterConnect();
            }

            return ret;
        }
        catch (Exception e)
        {
            ServerListenerView.showTokenTimeOutByStatic(e.Message);
            return false;
        }
    }

    public bool DoConnectAndroid(Action AfterConnect)
    {
        try
        {
            Log.b("DoConnectAndroid");
            IAsyncResult conn = socket.BeginConnect(ipe, new AsyncCallback(ConnectCallback), socket);
            // ConnectCallback does nothing, so success is judged only by Connected after a wait of
            // up to 5000 ms.
            conn.AsyncWaitHandle.WaitOne(5000, true);
            Log.e("SCOKETCONNED:" + socket.Connected);
            if (!socket.Connected)
            {
                Log.e("Connection failed ");
                return false;
            }

            Log.e("Connection success ");
            if (AfterConnect != null && socket.Connected)
            {
                AfterConnect();
            }
            return true;
        }
        catch (Exception ex)
        {
            Log.e(ex.ToString());
            return false;
        }
    }

    private void ConnectCallback(IAsyncResult conn)
    {
    }

	public bool Reconnect(Action AfterConnect)
	{
		try
		{
			if (socket!=null && socket.Connected)
			{
				// Errors while closing are logged and followed by a one-second pause, and the new
				// socket is built regardless.
				socket.Shutdown(SocketShutdown.Both);
				socket.Close();
			}
		}
		catch (Exception e)
		{
			Log.e(e);
			Thread.Sleep(1000);
		}

		return ResetSelf(LocalIP,LocalPort, AfterConnect);
	}

	private void EndSend(IAsyncResult i)
	{
		socket.EndSend(i);
	}

	public bool Send(Message msg)
	{

        byte[] bytes = msg.Format();
        Log.i("SEND:");
        Log.dl(bytes);

        // The result is true whenever Socket.Send returns without throwing.
        socket.Send(bytes);
        Log.i("SENT:");
        return true;
	}

	public void Close()
	{
		socket.Close(0);
		socket = null;
	}

	public bool IsConnect()
	{
		return (socket != null && socket.Connected);
	}

	public ReceiveMsg ReadAll()
	{
        int length = ReceiveInt();
        Log.i("totallength:" + length);
        // The length counts its own four bytes, so 20 means a 16-byte body. A value of 0 signals a
        // closed connection, and values under 4 or from 4194304 up force a reconnect before the
        // exception is thrown.
        if (length == 0)
        {
            throw new SocketConnectionReadException();
        }

        if (length < 4 || length >= 4194304)
        {
            Reconnect(null);
            throw new MinaPackageSizeException();
        }
        length -= 4;

        byte[] buffer = new byte[length];
		// A first Receive may return fewer bytes than asked; ReceiveRest fills the rest of the
		// buffer.
		int rec = socket.Receive(buffer, length, SocketFlags.None);
		
		if (!ReceiveRest(buffer, rec))
		{
			throw new SocketConnectionReadException();
		}
		
		return new ReceiveMsg(buffer); 
	}

    public void ReadAllAsync(Action<ReceiveMsg> msg, Action ReceiveNextCallback)
    {
        // Only the four-byte prefix is read asynchronously; ReadRest then reads the body with
        // blocking calls on the callback's thread.
        ReceiveIntAsync(ReadRest, msg, ReceiveNextCallback);
    }

    public void ReadRest(int size, Action<ReceiveMsg> msgDo)
    {
        Log.i("totallength:" + size);
        if (size == 0)
        {
            throw new SocketConnectionReadException();
        }

        if (size < 4 || size >= 4194304)
        {
            Reconnect(null);
            throw new MinaPackageSizeException();
        }
        // Uses the same length rules as ReadAll.
        size -= 4;



        byte[] buffer = new byte[size];

            int rec = socket.Receive(buffer, size, SocketFlags.None);

            if (!ReceiveRest(buffer, rec))
            {
                throw new SocketConnectionReadException();
            }

            ReceiveMsg receiveMsg = new ReceiveMsg(buffer);
            // The handler runs before ReadRest returns, so ReceiveNextCallback fires only after
            // HandleMsg has returned.
            msgDo(receiveMsg);
    }

    private int ReceiveInt()
    {
        byte[] buffer = new byte[4];

        if (!ReceiveRest(buffer, 0))
        {
            // Returns 0 when the connection closes, and ReadAll turns that into
            // SocketConnectionReadException.
            return 0;
        }

        int length = TypeConvert.getInt(buffer, false);

        return length;
    }

    /// <summary>
    /// Receives until the buffer is full, after the first 'received' bytes; false when the
    /// connection closes first.
    /// </summary>
    private bool ReceiveRest(byte[] buffer, int received)
    {
        // With a 16-byte buffer and 6 bytes already received, it loops until 10 more arrive; a
        // Receive of 0 bytes means the peer closed.
        while (received < buffer.Length)
        {
            int n = socket.Receive(buffer, received, buffer.Length - received, SocketFlags.None);
            if (n == 0)
            {
                return false;
            }
            received += n;
        }
        return true;
    }

    private void ReceiveIntAsync(Action<int, Action<ReceiveMsg>> ReadInfo, Action<ReceiveMsg> msg, Action ReceiveNextCallback)
    {
        byte[] recvBytes = new byte[4];
        socket.BeginReceive(recvBytes, 0, recvBytes.Length, 0, new AsyncCallback((IAsyncResult ar) => {
            int bytes = socket.EndReceive(ar);
            // A partial prefix is completed with ReceiveRest. Zero bytes or a close gives length
            // 0, which makes ReadRest throw.
            int length = bytes > 0 && ReceiveRest(recvBytes, bytes) ? TypeConvert.getInt(recvBytes, false) : 0;
            Log.i("readxlength:" + length);

            ReadInfo(length, msg);
            ReceiveNextCallback();
        }), null);
    }
}
