// Stand-in for UnityEngine.GameObject: components, activation with the Awake/OnEnable/OnDisable
// calls it causes, Find by name or path, tags, SendMessage and BroadcastMessage. A placeholder
// (what Resources.Load gives for a prefab, and its copies) answers GetComponent by adding the
// component.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool inScene;
        internal bool placeholder;
        internal bool keepOnLoad;
        private readonly Transform ownTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            this.inScene = inScene;
            if (inScene) Engine.AddRoot(this);
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return selfActive; } }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public bool activeInHierarchy
        {
            get
            {
                if (!inScene || destroyed || !selfActive) return false;
                Transform p = ownTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (was && !now) Engine.Deactivate(this);
            if (!was && now) Engine.Activate(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>A component added by the code has its fields as the script initializes them, on a placeholder too.</summary>
        public Component AddComponent(Type type) { return AddComponent(type, false); }

        /// <summary>With asPrefabs, the component is one a placeholder answers for its prefab, whose fields the placeholder rule fills.</summary>
        private Component AddComponent(Type type, bool asPrefabs)
        {
            if (type == typeof(Transform)) return ownTransform;
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var req = (RequireComponent)a;
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && GetComponentNoAdd(r) == null) AddComponent(r, asPrefabs);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            if (placeholder && asPrefabs) Engine.FillPlaceholder(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        internal Component GetComponentNoAdd(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        private bool CanAdd(Type type)
        {
            return placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !type.ContainsGenericParameters;
        }

        public Component GetComponent(Type type)
        {
            Component c = GetComponentNoAdd(type);
            if (c == null && CanAdd(type)) c = AddComponent(type, true);
            return c;
        }

        public T GetComponent<T>()
        {
            Component c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)(object)c;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            Component c = GetComponentInChildren(typeof(T), includeInactive);
            return c == null ? default(T) : (T)(object)c;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component found = Engine.Subtree(this, includeInactive).Select(g => g.GetComponentNoAdd(type)).FirstOrDefault(c => c != null);
            if (found == null && CanAdd(type)) found = AddComponent(type, true);
            return found;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return Engine.Subtree(this, includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    received |= Engine.CallMessage(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>The first active object with this name, or with this path from a root ("a/b/c").</summary>
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject root in Engine.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (slash >= 0)
                {
                    if (root.name != path.Substring(0, slash)) continue;
                    Transform t = root.transform.FindNoAdd(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    continue;
                }
                GameObject hit = Engine.Subtree(root, false).FirstOrDefault(g => g.name == name);
                if (hit != null) return hit;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Engine.AllSceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

    }
}
