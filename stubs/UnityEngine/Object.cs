// Stands in for Unity's engine: UnityEngine.Object (fake null after destroy, Destroy, Instantiate with reference remap).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool _destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && _destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { if (obj) PlayerLoop.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { PlayerLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject._keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

        static Object Clone(Object original, Vector3? pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // A plain Object that is neither a GameObject nor a Component gets a shallow member
            // copy that shares reference fields and keeps its name, unlike Unity, which copies
            // serialized data and appends "(Clone)".
            if (src == null) return (Object)original.MemberwiseClone();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var comps = new List<Component>();
            PlayerLoop.defer++;
            try
            {
                GameObject copy = CopyTree(src, null, map, comps);
                copy.name = src.name + "(Clone)";
                copy.transform._lp = pos ?? src.transform.position;
                copy.transform._lr = pos.HasValue ? rot : src.transform.rotation;
                foreach (Component c in comps) CopyFields(c, (Component)map[c], map);
            }
            finally { PlayerLoop.EndDefer(); }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> comps)
        {
            var go = new GameObject(src.name);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            Transform st = src.transform;
            if (st is RectTransform srt) ((RectTransform)go.MakeRect()).sizeDelta = srt.sizeDelta;
            Transform t = go.transform;
            t._lp = st._lp; t._lr = st._lr; t._ls = st._ls;
            if (parent != null) { t._parent = parent; parent._children.Add(t); }
            map[src] = go; map[st] = t;
            foreach (Component c in src._components.ToArray())
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                map[c] = n; comps.Add(c);
                go.Attach(n);
            }
            foreach (Transform ch in st._children.ToArray()) CopyTree(ch.gameObject, t, map, comps);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // Components whose types live in this stub assembly get every instance field copied,
            // private and non-serialized ones included, unlike Unity, which copies only serialized
            // fields.
            bool stub = src.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!stub && !((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, true))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        /// <summary>
        /// Plain classes marked [Serializable] are not copied here, unlike Unity, while every
        /// struct counts, even one Unity would not serialize.
        /// </summary>
        static bool Serializable(Type t, bool allowList)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (!allowList) return false;
            if (t.IsArray) return Serializable(t.GetElementType(), false);
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0], false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            return v;
        }
    }
}
