// Stands in for Unity's engine: the prefab loader. A prefab is a small JSON description of a GameObject tree:
// {"name", "tag", "active", "position", "rotation" (euler), "scale", "rect", "components": [{"type": full name,
// "fields": {name: value}}], "children": [...]}. Values: numbers, strings (also enum names), bools, arrays
// (vectors, lists), {"ref": "path/in/prefab"} for objects inside it, or an object that fills a new instance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefab
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                var fills = new List<(Component, JsonElement)>();
                PlayerLoop.assetDepth++;
                try
                {
                    GameObject root = Build(doc.RootElement, null, fills);
                    foreach (var (c, fields) in fills)
                        foreach (JsonProperty p in fields.EnumerateObject()) Set(c, p.Name, p.Value, root);
                    return root;
                }
                finally { PlayerLoop.assetDepth--; }
            }
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fills)
        {
            var go = new GameObject(e.TryGetProperty("name", out JsonElement v) ? v.GetString() : "GameObject");
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("active", out v)) go._activeSelf = v.GetBoolean();
            if (e.TryGetProperty("rect", out v) && v.GetBoolean()) go.MakeRect();
            Transform t = go.transform;
            if (parent != null) { t._parent = parent; parent._children.Add(t); }
            if (e.TryGetProperty("position", out v)) t._lp = (Vector3)Convert(v, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out v)) t._lr = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
            if (e.TryGetProperty("scale", out v)) t._ls = (Vector3)Convert(v, typeof(Vector3), null);
            var claimed = new HashSet<Component>();
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string name = ce.GetProperty("type").GetString();
                    Type type = FindType(name);
                    if (type == null) { Debug.LogError("Prefab: unknown component type " + name); continue; }
                    Component c = go._components.Find(x => x.GetType() == type && !claimed.Contains(x)) ?? go.AddComponent(type);
                    claimed.Add(c);
                    if (ce.TryGetProperty("fields", out JsonElement f)) fills.Add((c, f));
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement ch in v.EnumerateArray()) Build(ch, go.transform, fills);
            return go;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if ((t = a.GetType(name)) != null) break;
            if (t != null) types[name] = t;
            return t;
        }

        static void Set(object target, string name, JsonElement v, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                // Unity's deserialization fills only public or [SerializeField] fields and never
                // properties; here any instance field of that name is set, private ones included,
                // searched from the most derived class toward its bases, with a writable property
                // as the fallback.
                if (f != null) { f.SetValue(target, Convert(v, f.FieldType, root)); return; }
            }
            PropertyInfo p = target.GetType().GetProperty(name, All);
            if (p != null && p.CanWrite) p.SetValue(target, Convert(v, p.PropertyType, root));
            else Debug.LogError("Prefab: no field " + name + " on " + target.GetType().FullName);
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.True: case JsonValueKind.False: return v.GetBoolean();
                case JsonValueKind.String:
                    if (t.IsEnum) return Enum.Parse(t, v.GetString());
                    return t == typeof(string) || t == typeof(object) ? v.GetString() : System.Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.Number:
                    if (t.IsEnum) return Enum.ToObject(t, v.GetInt32());
                    return System.Convert.ChangeType(v.GetDouble(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
                case JsonValueKind.Array:
                    if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                        foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, et, root));
                        if (!t.IsArray) return list;
                        Array a = Array.CreateInstance(et, list.Count);
                        list.CopyTo(a, 0);
                        return a;
                    }
                    var nums = new List<object>();
                    foreach (JsonElement x in v.EnumerateArray()) nums.Add(x.GetSingle());
                    Type[] sig = new Type[nums.Count];
                    Array.Fill(sig, typeof(float));
                    return t.GetConstructor(sig).Invoke(nums.ToArray());
                default:
                    // Unity stores object references as file IDs; here a reference is a slash path
                    // looked up under the prefab's root object.
                    if (v.TryGetProperty("ref", out JsonElement r))
                    {
                        string path = r.GetString();
                        Transform tr = path == "" ? root.transform : root.transform.FindChild(path);
                        if (tr == null) { Debug.LogError("Prefab: no object at " + path); return null; }
                        if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
                        return tr.gameObject.GetComponent(t);
                    }
                    // Unity's serializer builds nested plain objects only for [Serializable]
                    // classes; here any class or struct is created, through a non-public
                    // parameterless constructor if need be, and its members are filled by name.
                    object o = Activator.CreateInstance(t, true);
                    foreach (JsonProperty p in v.EnumerateObject()) Set(o, p.Name, p.Value, root);
                    return o;
            }
        }
    }
}
