// Stands in for Unity's engine: the host-facing facade (frames, scene builders, input, field access) for host/ and tests.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void RegisterScene(string name, Action build) { PlayerLoop.scenes[name] = build; }
        public static void Frame() { PlayerLoop.Frame(); }
        public static void Frames(int n) { for (int i = 0; i < n; i++) PlayerLoop.Frame(); }
        public static void Wait(float seconds)
        {
            double end = Time._time + seconds - 1e-6;
            while (Time._time < end) PlayerLoop.Frame();
        }
        public static bool realtime { get; set; }
        public static void Reset() { PlayerLoop.Reset(); }

        static FieldInfo Field(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, All);
                if (f != null) return f;
            }
            throw new ArgumentException("No field " + field + " on " + target.GetType().FullName);
        }

        public static void SetField(object target, string field, object value)
        {
            FieldInfo f = Field(target, field);
            if (value is IConvertible && !f.FieldType.IsInstanceOfType(value) && !f.FieldType.IsEnum)
                value = Convert.ChangeType(value, f.FieldType);
            f.SetValue(target, value);
        }
        public static object GetField(object target, string field) { return Field(target, field).GetValue(target); }

        public static void PressKey(KeyCode key) { Input.PressKey(key); }
        public static void Drag(Vector2 delta) { Input.Drag(delta); }
        public static void Pinch(float d) { Input.Pinch(d); }
        public static void Tilt(Vector3 acceleration) { Input.acceleration = acceleration; }
        public static void Mouse(Vector2 position, bool? down) { Input.Mouse(position, down); }

        public static bool quitRequested { get; internal set; }
        public static List<string> log { get; } = new List<string>();
        public static string activeSceneName { get { return PlayerLoop.sceneName; } }

        public static IEnumerable<GameObject> roots
        {
            get { return PlayerLoop.objects.FindAll(g => g.transform._parent == null && !g._destroyed); }
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject r in roots)
            {
                if (r.name != parts[0]) continue;
                if (parts.Length == 1) return r;
                Transform t = r.transform.FindChild(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }
    }
}
