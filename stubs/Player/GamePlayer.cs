// Stand-in for the Unity player, inside the game's application domain: sets the data folders and
// the build's settings, loads the first scene, runs frames, does what a user does on the screen
// (tap, type) or what the device's native side does (send), and prints the active UI tree (show).
// PlayerHost starts it and restarts it when the app asks the device to restart it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace ConsolePlayer
{
    public sealed partial class GamePlayer : MarshalByRefObject
    {
        /// <summary>Frames a second, as a phone runs the game.</summary>
        public const int FrameRate = 30;

        public string DataPath = Path.GetFullPath("playerdata");

        public string AssetsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");

        public string ResourcesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

        /// <summary>The login server (Global.hostUrl); the game server's address comes from its server list.</summary>
        public string HostUrl = "http://127.0.0.1:8080/";

        /// <summary>The build's channel (Global.customType).</summary>
        public string Channel = "wds";

        /// <summary>Whether the build plays the intro movie at the first start (Global.ignoreOp false).</summary>
        public bool Intro;

        /// <summary>Whether the build logs in through the QuickSDK channel SDK (LJ_LoginStrategy).</summary>
        public bool QuickSdk;

        private int androidCallsSeen;

        /// <summary>Set when the app asked Android to restart it (the activity's doRestart).</summary>
        public bool RestartRequested { get; private set; }

        public bool QuitRequested { get { return Engine.QuitRequested; } }

        /// <summary>Where Debug.Log writes in this domain.</summary>
        public void SetLog(TextWriter log) { Console.SetError(log); }

        public void Start()
        {
            Directory.CreateDirectory(DataPath);
            Engine.Configure(DataPath, "file://" + AssetsPath, RuntimePlatform.Android, ResourcesPath);
            Global.hostUrl = HostUrl;
            Global.loginUrl = Global.hostUrl + "account.do";
            Global.customType = Channel;
            Global.ignoreOp = !Intro;
            if (QuickSdk)
            {
                Global.loginStrategy = new LJ_LoginStrategy();
                Global.UserLJ_SDK = true;
            }
            Scenes.Register();
            Prefabs.Register();
            Engine.Start("BeginScence");
            Frame();
        }

        /// <summary>One frame, then a pause for the rest of its time.</summary>
        public void Frame()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Engine.Frame();
            lock (AndroidJavaObject.Calls)
            {
                for (; androidCallsSeen < AndroidJavaObject.Calls.Count; androidCallsSeen++)
                {
                    if (AndroidJavaObject.Calls[androidCallsSeen].EndsWith(".currentActivity.doRestart()")) RestartRequested = true;
                }
            }
            int rest = 1000 / FrameRate - (int)watch.ElapsedMilliseconds;
            if (rest > 0) Thread.Sleep(rest);
        }

        /// <summary>
        /// The active object with this name, or whose last names match this path ("a/b/c"); the
        /// most recently created one wins, as it lies on top.
        /// </summary>
        public GameObject Find(string path)
        {
            string[] names = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (GameObject root in Engine.Roots())
            {
                foreach (GameObject go in Active(root))
                {
                    if (Matches(go.transform, names) && (found == null || go.GetInstanceID() > found.GetInstanceID())) found = go;
                }
            }
            return found;
        }

        private static bool Matches(Transform t, string[] names)
        {
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || !Named(t, names[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// Whether the object has this name; "name#n" is the n-th (from 1) of the siblings so named,
        /// for the items a list makes from one prefab.
        /// </summary>
        private static bool Named(Transform t, string name)
        {
            int hash = name.LastIndexOf('#');
            int n;
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n)) return t.name == name;
            name = name.Substring(0, hash);
            if (t.name != name || t.parent == null) return false;
            int k = 0;
            foreach (Transform sibling in t.parent)
            {
                if (sibling.name == name && ++k == n) return sibling == t;
            }
            return false;
        }

        private static IEnumerable<GameObject> Active(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject g in Active(child.gameObject)) yield return g;
            }
        }

        /// <summary>
        /// The object a tap on this name, path or shown text lands on: the object so named, else the
        /// one whose label shows that text, or the nearest object above it that takes clicks.
        /// </summary>
        public GameObject FindTapTarget(string path)
        {
            GameObject go = Find(path);
            if (go != null) return go;
            foreach (GameObject root in Engine.Roots())
            {
                foreach (GameObject candidate in Active(root))
                {
                    if (candidate.GetComponents<UILabel>().Any(l => l.text == path) && (go == null || candidate.GetInstanceID() > go.GetInstanceID())) go = candidate;
                }
            }
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (TakesClicks(t.gameObject)) return t.gameObject;
            }
            return go;
        }

        private static bool TakesClicks(GameObject go)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return go.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod("OnClick", flags, null, System.Type.EmptyTypes, null) != null);
        }

        /// <summary>A tap as NGUI's camera reports it: press, then a frame later release and click.</summary>
        public string Tap(string path)
        {
            GameObject go = FindTapTarget(path);
            if (go == null) return "no active object " + path;
            Engine.Post(() => UICamera.Notify(go, "OnPress", true));
            Frame();
            Engine.Post(() =>
            {
                UICamera.Notify(go, "OnPress", false);
                UICamera.Notify(go, "OnClick", null);
            });
            return string.Empty;
        }

        /// <summary>Types into the input on that object (or below it), then submits it.</summary>
        public string Type(string path, string text)
        {
            GameObject go = Find(path);
            UIInput input = go == null ? null : go.GetComponentsInChildren<UIInput>().FirstOrDefault();
            if (input == null) return "no active input " + path;
            Engine.Post(() =>
            {
                input.value = text;
                input.Submit();
            });
            return string.Empty;
        }

        /// <summary>
        /// What the device's native side does with UnitySendMessage, and what a prefab's own event
        /// wiring would do: calls a method by name on the active object with that name or path.
        /// </summary>
        public string Send(string objectName, string method, string arg)
        {
            GameObject go = Find(objectName);
            if (go == null) return "no active object " + objectName;
            Engine.Post(() => go.SendMessage(method, arg, SendMessageOptions.RequireReceiver));
            return string.Empty;
        }

        public override object InitializeLifetimeService() { return null; }

        /// <summary>A command an area adds (in a file of its own); null when none takes the verb.</summary>
        public string Command(string verb, string rest)
        {
            string output = null;
            OtherCommand(verb, rest, ref output);
            return output;
        }

        partial void OtherCommand(string verb, string rest, ref string output);

        /// <summary>
        /// Calls METHOD on the active object OBJECT with the object BUTTON below it as the argument,
        /// as a prefab's button does whose message carries the button itself (NGUI's
        /// UIButtonMessage, or an EventDelegate given the button), e.g. BuyGoldEnergyView's
        /// OnClickBuyButton(GameObject), which tells gold from energy by the button's name. BUTTON is
        /// a path below OBJECT; a placeholder answers it as its Find does, with an empty child.
        /// </summary>
        public string Press(string objectName, string method, string button)
        {
            GameObject go = Find(objectName);
            if (go == null) return "no active object " + objectName;
            Engine.Post(() => go.SendMessage(method, go.transform.Find(button).gameObject, SendMessageOptions.RequireReceiver));
            return string.Empty;
        }

        /// <summary>A key of the device, such as Escape, Android's back key.</summary>
        public string Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, out key)) return "no key " + name;
            Engine.PressKey(key);
            return string.Empty;
        }

        /// <summary>The active objects, indented by depth, with what their UI shows and where their cameras stand.</summary>
        public string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in Engine.Roots()) Show(root, 0, sb);
            return sb.ToString();
        }

        private static void Show(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(go.name).Append(Describe(go)).Append('\n');
            foreach (Transform child in go.transform) Show(child.gameObject, depth + 1, sb);
        }

        private static string Describe(GameObject go)
        {
            var parts = new List<string>();
            // GetComponents, as GetComponent on a placeholder would add the component.
            foreach (UILabel label in go.GetComponents<UILabel>()) parts.Add("label \"" + label.text + "\"");
            foreach (UISprite sprite in go.GetComponents<UISprite>()) parts.Add("sprite " + sprite.spriteName);
            foreach (UITexture texture in go.GetComponents<UITexture>())
            {
                if (texture.mainTexture != null) parts.Add("texture " + texture.mainTexture.name);
            }
            foreach (UIInput input in go.GetComponents<UIInput>()) parts.Add("input \"" + input.value + "\"");
            foreach (UIToggle toggle in go.GetComponents<UIToggle>()) parts.Add("toggle " + (toggle.value ? "on" : "off"));
            foreach (Camera camera in go.GetComponents<Camera>())
            {
                Vector3 at = camera.transform.position;
                parts.Add(string.Format(CultureInfo.InvariantCulture, "camera at {0:F2} {1:F2} {2:F2}", at.x, at.y, at.z));
            }
            foreach (AudioSource audio in go.GetComponents<AudioSource>())
            {
                if (audio.clip != null) parts.Add("audio " + audio.clip.name + (audio.isPlaying ? " playing" : string.Empty));
            }
            return parts.Count == 0 ? string.Empty : " [" + string.Join(", ", parts.ToArray()) + "]";
        }
    }
}
