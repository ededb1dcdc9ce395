// Stand-in for the engine's GameObject, Component, Behaviour and MonoBehaviour: components,
// activation (reaching children), active-only finds by name and tag, messages run by Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool keepOnLoad;
        internal bool prefab;
        Transform trans;

        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] comps)
        {
            this.name = name;
            trans = new Transform();
            trans.gameObject = this;
            components.Add(trans);
            Engine.Register(this);
            foreach (Type t in comps) AddComponent(t);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Every object reports a new default Scene value here, not the scene it belongs to as in
        /// Unity.
        /// </summary>
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(); } }
        public bool activeSelf { get { return selfActive; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = trans; t != null; t = t.parent)
                    if (!t.gameObject.selfActive || t.gameObject.prefab) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed) return;
            bool was = activeInHierarchy;
            selfActive = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Awaken(this);
            else if (was && !now) Engine.Disabled(this);
        }

        internal void Activate(bool value)
        {
            selfActive = false;
            SetActive(value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            Engine.SerializedDefaults(c);
            components.Add(c);
            if (activeInHierarchy) Engine.Awaken(this);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t)
        {
            foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in components) if (c is T && !c.destroyed) r.Add((T)(object)c);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> r = new List<T>();
            Collect(this, includeInactive, r);
            return r.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> r)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            r.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.transform.children) Collect(c.gameObject, includeInactive, r);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && (Object)(object)c != null) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                GameObject root = Find(parts[0]);
                if (root == null) return null;
                Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            foreach (GameObject go in Engine.AllObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// An undefined tag gives an empty array here, where Unity throws the same exception as for
        /// a single find.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in Engine.AllObjects())
                if (go.tag == tag && go.activeInHierarchy) r.Add(go);
            return r.ToArray();
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get { return owner.tag; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (owner != null && owner.activeInHierarchy)
                {
                    if (value) Engine.Enabled(this);
                    else Engine.Call(this, "OnDisable", null);
                }
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && owner != null && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour { }
}
