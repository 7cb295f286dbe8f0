// Stand-in for UnityEngine.WWW and WWWForm: real HTTP GET and form POST, made on a background
// thread from the constructor; a file:// URL reads the file. A coroutine waits on it with
// "yield return www", and code may also poll isDone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, MPEG = 13 }

    /// <summary>Unity's base for yield instructions that wait while keepWaiting is true.</summary>
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public sealed partial class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        /// <summary>The fields url-encoded as UTF-8, as the request body.</summary>
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public sealed partial class WWW : CustomYieldInstruction, IDisposable
    {
        private volatile bool done;
        private byte[] body = new byte[0];
        private string failure;

        public WWW(string url) : this(url, (byte[])null) { }

        public WWW(string url, WWWForm form) : this(url, form.data) { }

        private WWW(string url, byte[] postData)
        {
            this.url = url;
            new Thread(() => Fetch(postData)) { IsBackground = true }.Start();
        }

        public string url { get; private set; }

        public bool isDone { get { return done; } }

        public override bool keepWaiting { get { return !done; } }

        /// <summary>Null on success, else what went wrong.</summary>
        public string error { get { return done ? failure : null; } }

        public byte[] bytes { get { return done ? body : new byte[0]; } }

        public string text { get { return done ? Encoding.UTF8.GetString(body) : string.Empty; } }

        public AssetBundle assetBundle { get { return done && failure == null ? AssetBundle.CreateFromMemoryImmediate(body) : null; } }

        /// <summary>A blank clip named after the URL: the stand-in plays no sound.</summary>
        public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType)
        {
            return done && failure == null ? new AudioClip { name = Path.GetFileNameWithoutExtension(url) } : null;
        }

        private void Fetch(byte[] postData)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(7);
                    while (path.StartsWith("//")) path = path.Substring(1);
                    body = File.ReadAllBytes(Uri.UnescapeDataString(path));
                    return;
                }
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 30000;
                if (postData != null)
                {
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = postData.Length;
                    using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    body = ReadAll(response.GetResponseStream());
                }
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                failure = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        private static byte[] ReadAll(Stream s)
        {
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Empty here: the background request runs on to its end, where Unity's Dispose stops a
        /// download in progress.
        /// </summary>
        public void Dispose() { }
    }
}
