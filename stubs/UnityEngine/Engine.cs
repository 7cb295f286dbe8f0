// The stand-in's own frame loop, the part of the Unity player that runs scripts: the scene's root
// objects, the Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy calls, coroutines,
// Invoke, deferred Destroy, scene loading from a table of scene builders, and the placeholder rule
// for prefabs that are not there. The console player (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>Scene builders by scene name; a builder creates the scene's root objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Scripts that stand only at the root of their own prefab (a game's screens): another prefab's
        /// field of such a type is wired to its owner, or holds nothing, never a blank part.
        /// </summary>
        public static Func<Type, bool> OwnPrefabOnly = t => false;

        /// <summary>
        /// The player's prefab table: for a script on a placeholder, what its prefab holds that no code
        /// sets (which script a part carries, a number the code reads); the placeholder rule fills the rest.
        /// </summary>
        public static readonly Dictionary<Type, Action<Component>> Prefabs = new Dictionary<Type, Action<Component>>();

        /// <summary>
        /// Beside the prefab table, the fields a script's prefab leaves empty, by name: the placeholder
        /// rule leaves them as the script or the table's entry set them (null, an empty list).
        /// </summary>
        public static readonly Dictionary<Type, string[]> PrefabEmptyFields = new Dictionary<Type, string[]>();

        /// <summary>The children a script's prefab does not have, by name: Find on its placeholder does not add them.</summary>
        public static readonly Dictionary<Type, string[]> PrefabNoChildren = new Dictionary<Type, string[]>();

        /// <summary>
        /// For the prefabs of a folder that carry no script (a model), what they hold that no code
        /// sets (its parts), given to the placeholder Resources.Load makes for a path in that folder.
        /// </summary>
        public static readonly Dictionary<string, Action<GameObject>> PrefabFolders = new Dictionary<string, Action<GameObject>>();

        /// <summary>Scene names in build order, for LoadLevel(int) and loadedLevel.</summary>
        public static readonly List<string> SceneOrder = new List<string>();

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Object> pendingDestroys = new List<Object>();
        private static readonly Queue<Action> mainThreadActions = new Queue<Action>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static string pendingScene;
        private static List<GameObject> deferredActivation;
        private static int fillDepth;
        private static double lastFrameSeconds;

        internal static float time;
        internal static float unscaledTime;
        internal static float deltaTime;
        internal static float unscaledDeltaTime;
        internal static int frameCount;
        internal static float timeScale = 1f;
        internal static string loadedLevelName = string.Empty;

        public static float RealtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        /// <summary>Set when a scene's Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        // ---- objects in the scene -------------------------------------------------------------

        internal static void AddRoot(GameObject go)
        {
            if (go.inScene && !roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToList(); }

        internal static IEnumerable<GameObject> Subtree(GameObject go, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy && go.inScene)) yield break;
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
            {
                foreach (GameObject g in Subtree(c.gameObject, includeInactive)) yield return g;
            }
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            return Roots().SelectMany(r => Subtree(r, true));
        }

        internal static GameObject NewPlaceholderChild(string name, Transform parent)
        {
            var child = new GameObject(name, false) { placeholder = true };
            child.transform.SetParentSilently(parent);
            child.inScene = parent.gameObject.inScene;
            if (child.activeInHierarchy) Activate(child);
            return child;
        }

        // ---- activation -----------------------------------------------------------------------

        /// <summary>Awake and OnEnable for every component below go that is now active.</summary>
        internal static void Activate(GameObject go)
        {
            if (deferredActivation != null)
            {
                if (!deferredActivation.Contains(go)) deferredActivation.Add(go);
                return;
            }
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Activate(c);
            foreach (Transform t in go.transform.children.ToList())
            {
                if (t.gameObject.selfActive) Activate(t.gameObject);
            }
        }

        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed || !c.gameObject.activeInHierarchy) return;
            if (deferredActivation != null)
            {
                Activate(c.gameObject);
                return;
            }
            var mb = b as MonoBehaviour;
            if (!b.awakened)
            {
                b.awakened = true;
                if (mb != null)
                {
                    behaviours.Add(mb);
                    Call(mb, "Awake");
                }
            }
            if (b.enabled && !b.live && !b.destroyed && c.gameObject.activeInHierarchy)
            {
                b.live = true;
                if (mb != null) Call(mb, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                Disable(c as Behaviour);
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, x => true);
            }
            foreach (Transform t in go.transform.children.ToList())
            {
                if (t.gameObject.selfActive) Deactivate(t.gameObject);
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b == null || !b.live) return;
            b.live = false;
            if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable");
        }

        // ---- destroying -----------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
            else if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                roots.Remove(go);
                go.destroyed = true;
                go.transform.destroyed = true;
                return;
            }
            var comp = obj as Component;
            if (comp is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (comp != null)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Transform || c.destroyed) return;
            var b = c as Behaviour;
            Disable(b);
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                if (mb.awakened) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- scenes ---------------------------------------------------------------------------

        internal static void LoadScene(string name) { pendingScene = name; }

        private static void DoLoadScene(string name)
        {
            Action builder;
            if (!Scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject root in roots.ToList())
            {
                if (!root.keepOnLoad) DestroyNow(root);
            }
            loadedLevelName = name;
            deferredActivation = new List<GameObject>();
            try
            {
                builder();
            }
            finally
            {
                List<GameObject> built = deferredActivation;
                deferredActivation = null;
                foreach (GameObject go in built) Activate(go);
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.live) CallMessage(mb, "OnLevelWasLoaded", SceneOrder.IndexOf(name));
            }
        }

        // ---- the frame ------------------------------------------------------------------------

        /// <summary>Runs on the main thread at the start of the next frame (for the player's commands).</summary>
        public static void Post(Action action)
        {
            lock (mainThreadActions) mainThreadActions.Enqueue(action);
        }

        /// <summary>Runs one frame: pending scene, Start, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy.</summary>
        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            unscaledDeltaTime = frameCount == 0 ? 0f : (float)Math.Min(now - lastFrameSeconds, 0.3333);
            lastFrameSeconds = now;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            frameCount++;

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                DoLoadScene(scene);
            }
            while (true)
            {
                Action a;
                lock (mainThreadActions)
                {
                    if (mainThreadActions.Count == 0) break;
                    a = mainThreadActions.Dequeue();
                }
                Guard(a);
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    var routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null) StartCoroutine(mb, routine);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.live && mb.started) Call(mb, "FixedUpdate");
            }
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.live && mb.started) Call(mb, "Update");
            }
            ResumeCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.live && mb.started) Call(mb, "LateUpdate");
            }
            ResumeCoroutines(true);
            foreach (KeyValuePair<Object, float> d in timedDestroys.ToList())
            {
                if (d.Value <= time)
                {
                    timedDestroys.Remove(d);
                    ScheduleDestroy(d.Key, 0f);
                }
            }
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            Input.buttonDown = Input.buttonUp = false;
            Input.keysDown.Clear();
            Input.scrollWheel = 0f;
        }

        /// <summary>The folder of the app's Resources: blank files that tell the type of an asset.</summary>
        public static string ResourcesPath { get; private set; } = string.Empty;

        /// <summary>The player's settings: the data folders Application reports, the platform and the Resources folder.</summary>
        public static void Configure(string persistentDataPath, string streamingAssetsPath, RuntimePlatform platform, string resourcesPath)
        {
            ResourcesPath = resourcesPath;
            Application.persistentDataPath = persistentDataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
            Application.dataPath = streamingAssetsPath;
            Application.platform = platform;
        }

        /// <summary>A key pressed on the device: Input.GetKeyDown reports it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Post(() => Input.keysDown.Add(key));
        }

        /// <summary>Starts the program: loads the first scene at the next frame.</summary>
        public static void Start(string firstScene) { LoadScene(firstScene); }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner == (object)owner && which(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.atEndOfFrame != endOfFrame) continue;
                if (co.resumeAt > time) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitOp != null && !co.waitOp.isDone) continue;
                Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        private static void Advance(Coroutine co)
        {
            co.Clear();
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is Coroutine) co.waitFor = (Coroutine)current;
                else if (current is WaitForSeconds) co.resumeAt = time + ((WaitForSeconds)current).seconds;
                else if (current is WaitForEndOfFrame) co.atEndOfFrame = true;
                else if (current is AsyncOperation) co.waitOp = (AsyncOperation)current;
                return;
            }
        }

        // ---- Invoke ---------------------------------------------------------------------------

        private sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float at;
            internal float repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == (object)owner && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (e.at > time || !invokes.Contains(e)) continue;
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0f) e.at += e.repeat;
                else invokes.Remove(e);
                if (e.owner.gameObject.activeInHierarchy) CallMethod(e.owner, e.method, null);
            }
        }

        // ---- calling scripts ------------------------------------------------------------------

        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        private static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + withArgument;
            MethodInfo found;
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out found)) return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition
                    && (withArgument ? m.GetParameters().Length == 1 : m.GetParameters().Length == 0));
                if (found == null && withArgument)
                {
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                }
                // A prefab's event calls a method whose parameters all have defaults with them.
                if (found == null && !withArgument)
                {
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition
                        && m.GetParameters().All(p => p.IsOptional));
                }
            }
            lock (methodCache) methodCache[key] = found;
            return found;
        }

        private static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                ParameterInfo[] parameters = m.GetParameters();
                return m.Invoke(target, parameters.Length == 1 && arg != null ? new[] { arg } : parameters.Select(p => p.DefaultValue).ToArray());
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        /// <summary>Calls a message such as Update without an argument, if the script has it.</summary>
        internal static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, false);
            return m == null ? null : Invoke(mb, m, null);
        }

        /// <summary>Calls a message with an optional argument; false when the script has no such method.</summary>
        internal static bool CallMessage(Component c, string message, object arg)
        {
            // A message without a value calls only a method without parameters, or whose parameters all have defaults.
            MethodInfo m = FindMethod(c.GetType(), message, arg != null);
            if (m == null) return false;
            Invoke(c, m, arg);
            return true;
        }

        internal static object CallMethod(MonoBehaviour mb, string method, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), method, arg != null);
            if (m == null)
            {
                Debug.LogError("Trying to call method " + mb.GetType().Name + "." + method + " which does not exist.");
                return null;
            }
            return Invoke(mb, m, arg);
        }

        internal static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- serialized fields and placeholders -----------------------------------------------

        private static bool IsStandIn(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return asm == "UnityEngine" || asm == "Plugins";
        }

        internal static IEnumerable<FieldInfo> InstanceFields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags)) yield return f;
            }
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], not static, const or [NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            return InstanceFields(type).Where(f => !f.IsInitOnly && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)));
        }

        /// <summary>
        /// The placeholder rule: the serialized fields of a game script on a placeholder that hold
        /// nothing get what an empty prefab would give them: blank child objects for objects and
        /// components, blank assets, empty strings, arrays and lists with blank entries.
        /// </summary>
        internal static void FillPlaceholder(Component c)
        {
            if (fillDepth > 3) return;
            // A plug-in's own parts (a progress bar's foreground, a scroll view's bar) are filled too,
            // not what it keeps for itself (a label's font, a sprite's atlas).
            bool standIn = IsStandIn(c.GetType());
            fillDepth++;
            try
            {
                Action<Component> prefab;
                if (Prefabs.TryGetValue(c.GetType(), out prefab)) prefab(c);
                string[] empty;
                PrefabEmptyFields.TryGetValue(c.GetType(), out empty);
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (empty != null && empty.Contains(f.Name)) continue;
                    if (standIn ? f.IsPrivate || !typeof(Component).IsAssignableFrom(f.FieldType) : IsStandIn(f.DeclaringType)) continue;
                    object value = f.GetValue(c);
                    // A prefab's data replaces what the script's initializer put in a list of parts, so such an
                    // empty list is filled too; a list of the game's own scripts is the script's to fill.
                    Type item = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : null;
                    bool emptyList = item != null && value != null && ((System.Collections.IList)value).Count == 0
                        && !(typeof(MonoBehaviour).IsAssignableFrom(item) && !IsStandIn(item));
                    if ((value is Object ? (Object)value != null : value != null) && !emptyList) continue;
                    object blank = Blank(f.FieldType, f.Name, c.transform);
                    if (blank != null) f.SetValue(c, blank);
                }
            }
            finally
            {
                fillDepth--;
            }
        }

        /// <summary>Whether a script on this placeholder says its prefab has no child of that name (PrefabNoChildren).</summary>
        internal static bool NoChild(GameObject go, string name)
        {
            string[] names;
            return go.components.Any(c => PrefabNoChildren.TryGetValue(c.GetType(), out names) && names.Contains(name));
        }

        /// <summary>The entries a placeholder's list or array gets (the team's six places, a line's eight points).</summary>
        private const int PlaceholderEntries = 8;

        private static object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(string)) return string.Empty;
            bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (type.IsArray || isList)
            {
                // A list or array has blank entries, as a prefab's has its items.
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                // A list of a class Unity does not serialize is not serialized: it stays null.
                if (isList && item.IsClass && item != typeof(string) && !item.IsSerializable && !typeof(Object).IsAssignableFrom(item)) return null;
                var entries = new List<object>();
                for (int i = 0; i < PlaceholderEntries && item != typeof(string); i++)
                {
                    object entry = item.IsValueType ? Activator.CreateInstance(item) : Blank(item, name + i, parent);
                    if (entry == null) break;
                    entries.Add(entry);
                }
                System.Collections.IList collection = type.IsArray ? Array.CreateInstance(item, entries.Count) : (System.Collections.IList)Activator.CreateInstance(type);
                for (int i = 0; i < entries.Count; i++)
                {
                    if (type.IsArray) collection[i] = entries[i];
                    else collection.Add(entries[i]);
                }
                return collection;
            }
            if (type == typeof(GameObject)) return NewPlaceholderChild(name, parent).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                // A part pointing at the kind of game script its owner carries is wired to that owner.
                for (Transform t = parent; t != null && !IsStandIn(type); t = t.parent)
                {
                    Component owner = t.gameObject.GetComponentNoAdd(type);
                    if (owner != null) return owner;
                }
                if (OwnPrefabOnly(type)) return null;
                GameObject child = NewPlaceholderChild(name, parent);
                return child.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null && !IsStandIn(type))
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }
    }
}
