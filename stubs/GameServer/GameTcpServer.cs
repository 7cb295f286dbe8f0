// Stand-in for the TCP game server. A frame is [int length, its own 4 bytes included][body], in
// the byte order of the game's TypeConvert. A request body is [int 196608][int msgId][string route]
// [arguments]; a reply [int 196609][int msgId][bool ok][string route][push list, empty][the
// callback's values, or when not ok the BizException's code and info]; a push [int 196611][int 0]
// [bool true][string push name][its values]. Requests are decoded and replies encoded with the
// game's own ReceiveMsg and Message. A route "G:PlayerHandler.heartBeat" is served by the method
// heartBeat of the class PlayerHandler below (G: and M: are the game and match servers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ConsoleApplication1;

namespace GameServer
{
    /// <summary>An error reply: the client shows the text its tables give this code.</summary>
    public sealed class ServerError : Exception
    {
        public readonly int Code;
        public readonly string Info;

        public ServerError(int code, string info = "") : base(code + " " + info)
        {
            Code = code;
            Info = info;
        }
    }

    public sealed class GameTcpServer
    {
        private readonly Store store;
        private readonly TcpListener listener;
        private readonly List<Session> sessions = new List<Session>();
        private readonly Dictionary<string, MethodInfo> routes = new Dictionary<string, MethodInfo>();
        private readonly Dictionary<Type, object> handlers = new Dictionary<Type, object>();

        public GameTcpServer(Store store, int port)
        {
            this.store = store;
            listener = new TcpListener(IPAddress.Loopback, port);
            foreach (Type type in typeof(GameTcpServer).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Handler))))
            {
                var handler = (Handler)Activator.CreateInstance(type);
                handler.Store = store;
                handlers[type] = handler;
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    routes[type.Name + "." + m.Name] = m;
                }
            }
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "game server" }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            foreach (Session s in Sessions()) s.Close();
        }

        public List<Session> Sessions()
        {
            lock (sessions) return sessions.ToList();
        }

        /// <summary>The session of a player who is in the game, or null.</summary>
        public Session SessionOf(PlayerState player)
        {
            return Sessions().FirstOrDefault(s => s.Player == player);
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var session = new Session(this, client);
                lock (sessions) sessions.Add(session);
                new Thread(() => Serve(session)) { IsBackground = true, Name = "game session" }.Start();
            }
        }

        private void Serve(Session session)
        {
            try
            {
                byte[] body;
                while ((body = session.ReadFrame()) != null)
                {
                    Dispatch(session, body);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (sessions) sessions.Remove(session);
                session.Close();
            }
        }

        private void Dispatch(Session session, byte[] body)
        {
            var request = new ReceiveMsg(body);
            if (request.ReceiveInt() != 196608) return;
            int msgId = request.ReceiveInt();
            string route = request.ReceiveString();
            string name = route.Contains(":") ? route.Substring(route.IndexOf(':') + 1) : route;
            MethodInfo method;
            if (!routes.TryGetValue(name, out method))
            {
                Console.Error.WriteLine("game server: no route " + route);
                session.Reply(msgId, route, new ServerError(101, route));
                return;
            }
            object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(Session) ? session : request.ReceiveObj(p.ParameterType)).ToArray();
            object result;
            try
            {
                result = method.Invoke(handlers[method.DeclaringType], args);
            }
            catch (TargetInvocationException e) when (e.InnerException is ServerError)
            {
                session.Reply(msgId, route, (ServerError)e.InnerException);
                return;
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("game server: " + route + ": " + e.InnerException);
                session.Reply(msgId, route, new ServerError(100, e.InnerException.Message));
                return;
            }
            object[] values = method.ReturnType == typeof(void) ? new object[0] : result as object[] ?? new[] { result };
            session.Reply(msgId, route, values);
        }
    }

    /// <summary>One client's connection, and the player it has entered the game with.</summary>
    public sealed class Session
    {
        private readonly GameTcpServer server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;

        public PlayerState Player;

        /// <summary>When the client last said it is still there (PlayerHandler.heartBeat).</summary>
        public DateTime LastHeartbeat;

        public Session(GameTcpServer server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
        }

        public GameTcpServer Server { get { return server; } }

        /// <summary>The body of the next frame, or null at the end of the connection.</summary>
        public byte[] ReadFrame()
        {
            byte[] head = ReadExactly(4);
            if (head == null) return null;
            int length = TypeConvert.getInt(head, false) - 4;
            if (length < 0) throw new IOException("bad frame length " + length);
            return ReadExactly(length);
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }

        private void Write(Message message)
        {
            byte[] frame = message.Format();
            lock (stream) stream.Write(frame, 0, frame.Length);
        }

        private static Message Header(int kind, int msgId, bool ok, string name)
        {
            var message = new Message();
            message.Send(kind);
            message.Send(msgId);
            message.Send(ok);
            message.Send(name);
            return message;
        }

        public void Reply(int msgId, string route, object[] values)
        {
            Message message = Header(196609, msgId, true, route);
            message.SendLength(0);
            foreach (object v in values) message.Send(v);
            Write(message);
        }

        public void Reply(int msgId, string route, ServerError error)
        {
            Message message = Header(196609, msgId, false, route);
            message.SendLength(0);
            message.Send(true);
            message.Send(error.Code);
            message.Send(error.Info);
            Write(message);
        }

        /// <summary>A push message with these values (PushDefault names the pushes).</summary>
        public void Push(string name, params object[] values)
        {
            Message message = Header(196611, 0, true, name);
            foreach (object v in values) message.Send(v);
            try
            {
                Write(message);
            }
            catch (IOException)
            {
            }
        }

        public void Close()
        {
            client.Close();
        }
    }
}
