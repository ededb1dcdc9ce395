// Stand-in for the engine's UnityEngine.Object: identity, destruction (equal to null once destroyed,
// taking effect at the end of the frame), Instantiate (copies with remapped inner references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal int id = nextId++;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return IsAlive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a), bAlive = IsAlive(b);
            if (!aAlive || !bAlive) return aAlive == bAlive;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
        public override int GetHashCode() { return id; }
        public int GetInstanceID() { return id; }

        public static void Destroy(Object o) { if (IsAlive(o)) Engine.QueueDestroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject;
            if (go == null && o is Component) go = ((Component)o).gameObject;
            // Here the root of o's hierarchy is marked even when o sits on a child, whereas Unity
            // honours DontDestroyOnLoad only for root GameObjects and their components and warns
            // for anything else.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t)
        {
            Object[] all = FindObjectsOfType(t);
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static Object[] FindObjectsOfType(Type t)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (t.IsAssignableFrom(typeof(GameObject))) r.Add(go);
                foreach (Component c in go.components)
                {
                    if (!t.IsInstanceOfType(c)) continue;
                    if (c is Behaviour && !((Behaviour)c).enabled) continue;
                    r.Add(c);
                }
            }
            return r.ToArray();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity); }

        static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType());
                Copier.CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject go = Copier.CopyTree(srcGo, map);
            go.name = srcGo.name + "(Clone)";
            go.transform.SetParent(parent, false);
            // The rotation goes into localRotation, so under a rotated parent it is not the world
            // rotation; Unity places both position and rotation in world space.
            if (place) { go.transform.position = position; go.transform.localRotation = rotation; }
            else if (parent != null) go.transform.localPosition = srcGo.transform.localPosition;
            else go.transform.position = srcGo.transform.position;
            Copier.FillFields(map);
            go.prefab = false;
            go.Activate(srcGo.activeSelf);
            if (original is Component) return (Object)map[original];
            return go;
        }
    }

    // Copies GameObject trees for Instantiate, as the engine's serializer would.
    internal static class Copier
    {
        internal static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag; go.layer = src.layer; go.isStatic = src.isStatic;
            go.selfActive = false;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                if (c is Behaviour) ((Behaviour)nc).enabledField = ((Behaviour)c).enabledField;
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(go.transform, false);
                cg.selfActive = child.gameObject.selfActive;
            }
            return go;
        }

        internal static void FillFields(Dictionary<object, object> map)
        {
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        // Stand-in components keep all their data; the game's own fields copy as the engine serializes them.
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) { object m; return map.TryGetValue(v, out m) ? m : v; }
            if (v is Array)
            {
                Array a = (Array)v;
                // A multi-dimensional array is cloned shallowly here, while Unity's serializer
                // does not copy such arrays at all.
                if (a.Rank != 1) return a.Clone();
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in (IList)v) nl.Add(CopyValue(o, map));
                return nl;
            }
            if (v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                object o = Activator.CreateInstance(v.GetType());
                CopyFields(v, o, map);
                return o;
            }
            // Any other value, such as a Dictionary or an object of a class without
            // [Serializable], ends up shared by reference between original and copy. Unity does
            // not serialize such fields, so its copy keeps what the new object's own initializers
            // gave it.
            return v;
        }
    }
}
