// Stands in for Unity's engine: GameObject (components, activation, tags, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true, _keep;
        internal readonly bool _live;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _live = PlayerLoop.assetDepth == 0;
            _transform = new Transform();
            _transform._go = this;
            _components.Add(_transform);
            if (_live) PlayerLoop.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            PlayerLoop.ActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in r.types)
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? MakeRect() : _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c._go = this;
            _components.Add(c);
            if (_live) PlayerLoop.Added(c);
        }

        internal Transform MakeRect()
        {
            if (_transform is RectTransform) return _transform;
            Transform old = _transform;
            var r = new RectTransform { _go = this, _lp = old._lp, _lr = old._lr, _ls = old._ls, _parent = old._parent };
            r._children.AddRange(old._children);
            foreach (Transform ch in r._children) ch._parent = r;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = r;
            _components[0] = r;
            _transform = r;
            return r;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in _components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            if (activeInHierarchy || !_live)
            {
                T c = GetComponent<T>();
                if (c != null) return c;
                foreach (Transform ch in _transform._children)
                {
                    c = ch.gameObject.GetComponentInChildren<T>();
                    if (c != null) return c;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && _live) return;
            foreach (Component c in _components) if (c is T t) list.Add(t);
            foreach (Transform ch in _transform._children) ch.gameObject.Collect(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour && PlayerLoop.Find(c.GetType(), methodName) != null)
                {
                    found = true;
                    PlayerLoop.Call(c, methodName, value);
                }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
