// Stands in for Unity's engine: the player loop (message order, coroutines, invokes, end-of-frame destroys, scene switches).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float time; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Component> pendingWake = new List<Component>();
        internal static readonly List<AsyncOperation> asyncLoads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene, sceneName = "";
        internal static int defer, assetDepth, frame;
        static bool inFrame;
        static readonly Stopwatch clock = new Stopwatch();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return methods[(type, name)] = m;
        }

        internal static object Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
            return null;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (defer > 0) pendingWake.Add(c); else Wake(c);
        }

        internal static void EndDefer()
        {
            if (--defer > 0) return;
            Component[] list = pendingWake.ToArray();
            pendingWake.Clear();
            foreach (Component c in list) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c._destroyed || !c._go.activeInHierarchy) return;
            if (!c._awoken) { c._awoken = true; if (c is MonoBehaviour) Call(c, "Awake"); }
            if (c is Behaviour b && b._enabled && !c._destroyed && c._go.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b._enableCalled) return;
            b._enableCalled = true;
            if (b is MonoBehaviour) Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b._enableCalled) return;
            b._enableCalled = false;
            if (b is MonoBehaviour) Call(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (!go._live || go._destroyed || before == go.activeInHierarchy) return;
            var comps = new List<Component>();
            Subtree(go, comps);
            if (!before)
            {
                if (defer > 0) pendingWake.AddRange(comps);
                else foreach (Component c in comps) Wake(c);
                return;
            }
            foreach (Component c in comps)
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
        }

        static void Subtree(GameObject go, List<Component> list)
        {
            list.AddRange(go._components);
            foreach (Transform ch in go.transform._children.ToArray())
                if (ch.gameObject._activeSelf) Subtree(ch.gameObject, list);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                Transform p = go.transform._parent;
                DestroyTree(go);
                if (p != null) RemoveRef(p._children, go.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c) { Teardown(c); RemoveRef(c._go._components, c); }
            else o._destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray()) Teardown(c);
            foreach (Transform ch in go.transform._children.ToArray()) DestroyTree(ch.gameObject);
            RemoveRef(objects, go);
            go._destroyed = true;
        }

        static void Teardown(Component c)
        {
            if (c._destroyed) return;
            if (c is Behaviour b) Disable(b);
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m);
                invokes.RemoveAll(i => i.owner == m);
                if (m._awoken) Call(m, "OnDestroy");
                RemoveRef(behaviours, m);
            }
            c._destroyed = true;
        }

        static void RemoveRef<T>(List<T> list, T item)
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner._go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (Coroutine c in coroutines) if (c.owner == m) c.done = true;
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e.ToString()); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator ie && !(cur is CustomYieldInstruction)) { co.stack.Push(ie); continue; }
                co.wait = cur;
                co.yieldFrame = inFrame ? frame : frame - 1;
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame || co.yieldFrame == frame) return false;
            if (w is WaitForSeconds) return Time.time >= co.resumeAt;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is AsyncOperation op) return op.isDone;
            if (w is Coroutine c) return c.done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner._destroyed || !co.owner._go.activeInHierarchy) { co.done = true; continue; }
                if (endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.time > Time.time || !invokes.Remove(inv) || inv.owner._destroyed) continue;
                if (Find(inv.owner.GetType(), inv.method) == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, inv.method);
            }
        }

        static void Each(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b._enableCalled && b._started && !b._destroyed && Find(b.GetType(), name) != null) Call(b, name);
        }

        internal static void Frame()
        {
            clock.Restart();
            inFrame = true;
            Input.BeginFrame();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b._enableCalled && !b._started && !b._destroyed)
                {
                    b._started = true;
                    if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, null);
                }
            Each("Update");
            RunCoroutines(false);
            RunInvokes();
            // Physics is stepped once here, after Update, coroutines and invokes. Unity instead
            // runs its fixed-step physics zero or more times per frame, before Update.
            PhysicsStep.Run();
            Each("LateUpdate");
            // as in Unity, OnGUI runs more than once a frame: a Layout pass before the frame's event
            Event.current = new Event { type = EventType.Layout };
            Each("OnGUI");
            Event.current = Input.MakeEvent();
            Each("OnGUI");
            Event.current = null;
            RunCoroutines(true);
            Object[] dead = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in dead) DestroyNow(o);
            RunSceneLoads();
            // Time advances by exactly 1/Time.rate each frame, however long the frame really took,
            // even in realtime mode. Unity's Time.time follows the real, scaled elapsed time.
            Time._time += 1.0 / Time.rate;
            frame++;
            inFrame = false;
            if (UnityHost.realtime)
            {
                int left = (int)(1000.0 / Time.rate - clock.Elapsed.TotalMilliseconds);
                if (left > 0) Thread.Sleep(left);
            }
        }

        static void RunSceneLoads()
        {
            foreach (AsyncOperation op in asyncLoads.ToArray())
            {
                // An async load here always takes four frames: progress 0.3, 0.6 and 0.9, then the
                // scene is built and progress becomes 1. Unity's progress follows the real loading
                // work.
                if (++op._frames <= 3) { op.progress = 0.3f * op._frames; continue; }
                asyncLoads.Remove(op);
                LoadNow(op._scene);
                op.progress = 1f;
                op.isDone = true;
            }
            if (pendingScene == null) return;
            string s = pendingScene;
            pendingScene = null;
            LoadNow(s);
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go._destroyed && go.transform._parent == null && !go._keep) DestroyNow(go);
            sceneName = name;
            defer++;
            try { build(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
            finally { EndDefer(); }
        }

        internal static void Reset()
        {
            for (int i = 0; i < 5 && objects.Count > 0; i++)
                foreach (GameObject go in objects.ToArray())
                    if (go.transform._parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear();
            pendingDestroy.Clear(); pendingWake.Clear(); asyncLoads.Clear();
            pendingScene = null; sceneName = "";
            defer = 0; frame = 0; Time._time = 0;
            Application.targetFrameRate = 30;
            Input.Reset();
            PhysicsStep.Reset();
            lock (UnityHost.log) UnityHost.log.Clear();
            UnityHost.quitRequested = false;
        }
    }
}
