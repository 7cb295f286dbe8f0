// Stand-in for Unity's bridge to Android's Java side (AndroidJavaClass, AndroidJavaObject). There
// is no Java side here: each call is logged and kept in Calls, and answers nothing. What the native
// side would send back (UnitySendMessage) the console player's `send` command does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        /// <summary>Every call made to the Java side, as "class.method(arguments)", in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (!(this is AndroidJavaClass)) Record("new", args);
        }

        private AndroidJavaObject(string name, bool unused)
        {
            className = name;
        }

        private void Record(string method, object[] args)
        {
            string call = className + "." + method + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()).ToArray()) + ")";
            lock (Calls) Calls.Add(call);
            Debug.Log("Android: " + call);
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        /// <summary>A static field: an object standing for that Java object (e.g. currentActivity).</summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(className + "." + fieldName, false);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
