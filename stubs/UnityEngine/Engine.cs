// Stand-in for the engine's player loop: the scene's objects, message dispatch by name (private
// and inherited methods too, never Reset), the frame order, end-of-frame destroys, 2D trigger
// contacts and scene loading through the builder the host registers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly Dictionary<long, Collider2D[]> contacts = new Dictionary<long, Collider2D[]>();
        static bool sceneRequested;
        /// <summary>True while a scene load destroys the old scene's objects.</summary>
        internal static bool Unloading;

        /// <summary>Builds the start scene; the host registers it, SceneManager.LoadScene calls it again.</summary>
        public static Action SceneBuilder;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        internal static List<GameObject> AllObjects() { return objects; }
        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Marks an object as a prefab: an inactive template outside the scene.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            Disabled(go);
            return go;
        }

        /// <summary>Removes every object, prefabs and kept objects too: a fresh start for the host.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.destroyed) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            awoken.Clear();
            started.Clear();
            sceneRequested = false;
            QuitRequested = false;
        }

        public static void LoadScene()
        {
            sceneRequested = true;
        }

        internal static MethodInfo Method(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
                foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        internal static void Call(Component c, string name, object arg)
        {
            if (name == "Reset" || c.destroyed) return;
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void SerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copier.IsSerialized(f) || f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        // Awake (once) and OnEnable for the components of an object that became active, and its children.
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed || awoken.Contains(b)) continue;
                awoken.Add(b);
                Call(b, "Awake", null);
                if (b.enabledField) Call(b, "OnEnable", null);
            }
            foreach (Transform t in go.transform.children.ToArray()) Awaken(t.gameObject);
        }

        internal static void Enabled(Behaviour b)
        {
            if (!awoken.Contains(b)) { awoken.Add(b); Call(b, "Awake", null); }
            Call(b, "OnEnable", null);
        }

        internal static void Disabled(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.enabledField && awoken.Contains(b)) Call(b, "OnDisable", null);
            }
            foreach (Transform t in go.transform.children.ToArray()) Disabled(t.gameObject);
        }

        internal static void QueueDestroy(Object o)
        {
            destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && wasActive && b.enabledField && awoken.Contains(b)) Call(b, "OnDisable", null);
                    if (b != null && awoken.Contains(b)) Call(b, "OnDestroy", null);
                    c.destroyed = true;
                    if (b != null) { awoken.Remove(b); started.Remove(b); }
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            Component comp = o as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                Behaviour b = comp as Behaviour;
                if (b != null && b.isActiveAndEnabled && awoken.Contains(b)) Call(b, "OnDisable", null);
                if (b != null && awoken.Contains(b)) Call(b, "OnDestroy", null);
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            o.destroyed = true;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> r = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m.enabledField && !m.destroyed) r.Add(m);
                }
            }
            return r;
        }

        // A component gets Start before its first message of the frame loop.
        static void Each(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour m in list)
                if (m.isActiveAndEnabled && started.Add(m)) Call(m, "Start", null);
            foreach (MonoBehaviour m in list)
                if (m.isActiveAndEnabled && !m.destroyed) Call(m, message, null);
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            Networking.NetworkConnection.Deliver();
            List<MonoBehaviour> live = Live();
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times a
            // frame, once for each fixed time step that has passed.
            Each(live, "FixedUpdate");
            Each(live, "Update");
            // Trigger messages are sent after Update here. Unity sends them in the physics step
            // that follows FixedUpdate, before Update.
            Triggers();
            Each(live, "LateUpdate");
            GUI.BeginFrame();
            // OnGUI runs once per frame here. Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            Each(Live(), "OnGUI");
            GUI.EndFrame();
            EndOfFrame();
            Input.EndFrame();
            Rewired.ReInput.players.EndFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            if (!sceneRequested) return;
            sceneRequested = false;
            Unloading = true;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad && !go.prefab) DestroyNow(go);
            Unloading = false;
            // The new scene is built at the end of the same frame that asked for it. Unity
            // completes a LoadScene in the next frame.
            if (SceneBuilder != null) SceneBuilder();
        }

        static void Triggers()
        {
            List<Collider2D> cols = new List<Collider2D>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider2D && ((Collider2D)c).enabled) cols.Add((Collider2D)c);
            }
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Here a pair needs only one trigger collider to report contacts. Unity also
                    // requires a Rigidbody2D on at least one of the two objects.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    bool stay = contacts.ContainsKey(key);
                    contacts[key] = new Collider2D[] { a, b };
                    Send(a, b, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
            foreach (long key in new List<long>(contacts.Keys))
            {
                if (now.Contains(key)) continue;
                Collider2D[] pair = contacts[key];
                contacts.Remove(key);
                if (pair[0] && pair[1]) Send(pair[0], pair[1], "OnTriggerExit2D");
            }
        }

        // Like every message of the frame loop, a trigger message comes after the component's Start.
        static void Send(Collider2D a, Collider2D b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) { if (started.Add((MonoBehaviour)c)) Call(c, "Start", null); Call(c, message, b); }
            foreach (Component c in b.gameObject.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled) { if (started.Add((MonoBehaviour)c)) Call(c, "Start", null); Call(c, message, a); }
        }
    }
}
