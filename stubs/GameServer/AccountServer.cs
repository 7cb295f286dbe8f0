// Stand-in for the HTTP account server (Global.loginUrl = host + "account.do"): login, register,
// guest accounts and binding them, the server list and the user agreement, as LoginHelper,
// RegisterManger and SelectServiceView read them; and the resource download under /res/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public sealed partial class AccountServer
    {
        /// <summary>The account server's error codes (errorInfo), named in GeneratedException.</summary>
        public const int AccountExists = 409;
        public const int NoSuchAccount = 414;
        public const int WrongPassword = 415;
        public const int BadSign = 416;

        private readonly Store store;
        private readonly HttpListener listener = new HttpListener();

        public AccountServer(Store store, int port)
        {
            this.store = store;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "account server" }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                byte[] body = Answer(context.Request);
                if (body == null)
                {
                    response.StatusCode = 404;
                    body = new byte[0];
                }
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("account server: " + e);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private byte[] Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            if (path == "/res/ResEntryInfo.xml") return store.Resources.Index;
            if (path == "/res/" + store.Resources.PackageName) return store.Resources.Package;
            if (path.StartsWith("/sdkfee/") || path.StartsWith("/applePay/")) return Payment(path, Form(request));
            if (path != "/account.do") return null;
            Dictionary<string, string> form = Form(request);
            string method;
            form.TryGetValue("method", out method);
            JsonData reply = method == "agreement" ? null : Account(method, form);
            return Encoding.UTF8.GetBytes(reply == null ? (string)store.Server["agreement"] : reply.ToJson());
        }

        private static Dictionary<string, string> Form(HttpListenerRequest request)
        {
            var form = new Dictionary<string, string>();
            string text = request.Url.Query.TrimStart('?');
            if (request.HasEntityBody)
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
            }
            foreach (string pair in text.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) form[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return form;
        }

        private static string Field(Dictionary<string, string> form, string key)
        {
            string v;
            return form.TryGetValue(key, out v) ? v : string.Empty;
        }

        private static JsonData Status(int status)
        {
            var reply = new JsonData();
            reply["status"] = status;
            return reply;
        }

        private JsonData Error(int code, string username)
        {
            JsonData reply = Status(0);
            reply["errorInfo"] = code;
            reply["username"] = username;
            reply["loginNotice"] = Notice();
            return reply;
        }

        /// <summary>The server's notice, which the client shows at server select.</summary>
        private JsonData Notice()
        {
            var notice = new JsonData();
            notice["body"] = store.Server["loginNotice"];
            return notice;
        }

        /// <summary>The client's signature of the form: MD5 of name, "p", password, key, device, terminal, channel.</summary>
        private static bool Signed(Dictionary<string, string> form)
        {
            string text = Field(form, "username") + "p" + Field(form, "password") + "uuu..." + Field(form, "imei") + Field(form, "terminal") + Field(form, "publishChannel");
            using (MD5 md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text))) sb.Append(b.ToString("x2"));
                return sb.ToString() == Field(form, "clientSign");
            }
        }

        private JsonData Account(string method, Dictionary<string, string> form)
        {
            string name = Field(form, "username");
            string password = Field(form, "password");
            if (method == "queryPartitionList") return store.Server["servers"];
            if (method == "ljLogin")
            {
                // A channel account logged in through QuickSDK: the account server keeps one
                // account for each of the channel's user ids, made at the first login.
                Account channelAccount = store.FindAccount(name) ?? store.Register(name, string.Empty, false);
                return Login(channelAccount, Field(form, "bigVersion"), Field(form, "resVersion"));
            }
            if (!Signed(form)) return Error(BadSign, name);
            switch (method)
            {
                case "fullLogin":
                {
                    Account account = store.FindAccount(name);
                    if (account == null) return Error(NoSuchAccount, name);
                    if (account.password != password) return Error(WrongPassword, name);
                    return Login(account, Field(form, "bigVersion"), Field(form, "resVersion"));
                }
                case "register":
                {
                    Account account = store.Register(name, password, false);
                    if (account == null) return Error(AccountExists, name);
                    JsonData reply = Status(1);
                    reply["username"] = account.name;
                    return reply;
                }
                case "guestRegister":
                {
                    Account account = store.RegisterGuest(name);
                    JsonData reply = Status(1);
                    reply["username"] = account.name;
                    reply["password"] = account.password;
                    return reply;
                }
                case "bindAccount":
                {
                    string bindName = Field(form, "bindUsername");
                    Account guest = store.FindAccount(name);
                    if (guest == null || !guest.guest) return Error(NoSuchAccount, bindName);
                    if (guest.password != password) return Error(WrongPassword, bindName);
                    if (!store.Bind(guest, bindName, Field(form, "bindPassword"))) return Error(AccountExists, bindName);
                    JsonData reply = Status(1);
                    reply["username"] = bindName;
                    return reply;
                }
                default:
                    return Error(NoSuchAccount, name);
            }
        }

        /// <summary>
        /// The login reply; url (the new app's download) only when the client's version is not the
        /// server's, resUrl only when its resources are not the server's.
        /// </summary>
        private JsonData Login(Account account, string bigVersion, string resVersion)
        {
            JsonData reply = Status(1);
            reply["id"] = account.id;
            reply["username"] = account.name;
            reply["token"] = store.NewToken(account);
            reply["accountType"] = "1";
            reply["payUrlInfo"] = store.HostUrl;
            reply["loginNotice"] = Notice();
            if ((string)store.Server["appVersion"] != bigVersion)
            {
                reply["url"] = store.Server["appUrl"];
            }
            if (resVersion != store.Resources.Version)
            {
                reply["resUrl"] = store.HostUrl + "res/ResEntryInfo.xml";
                reply["resSize"] = store.Resources.SizeText;
            }
            return reply;
        }
    }
}
