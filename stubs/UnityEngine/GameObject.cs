// Stand-in for UnityEngine.GameObject: active state, components, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        /// <summary>The object that holds a loaded scene's objects; its children are the scene's root objects.</summary>
        internal bool isScene;

        public GameObject(string name)
        {
            m_name = name;
            var t = new Transform();
            t.m_gameObject = this;
            components.Add(t);
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored here, unlike Unity, which logs an error and keeps the old layer when
        /// the value lies outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfValue; } }
        /// <summary>Active itself and every parent; prefabs (assets) are never active in the hierarchy.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || isAsset || destroyed) return false;
                var p = transform.parent;
                return (object)p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Collect<T>(false, false, true); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = Collect<T>(true, includeInactive, false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(true, includeInactive, true); }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; (object)t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                object c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)c;
            }
            return default(T);
        }

        T[] Collect<T>(bool children, bool includeInactive, bool all)
        {
            var found = new List<T>();
            Walk(this, children, includeInactive, all, found);
            return found.ToArray();
        }

        static void Walk<T>(GameObject go, bool children, bool includeInactive, bool all, List<T> found)
        {
            if (children && !includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
            {
                if (c is T t && !c.destroyed) { found.Add(t); if (!all) return; }
            }
            if (!children) return;
            foreach (var child in go.transform.children.ToArray())
            {
                Walk(child.gameObject, true, includeInactive, all, found);
                if (!all && found.Count > 0) return;
            }
        }

        /// <summary>Calls the named method (any visibility) on every MonoBehaviour of this active object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                    // As in Unity, a receiver may ignore the value by taking no parameter; the most
                    // derived method of the name receives it.
                    var m = Engine.FindMessage(c.GetType(), methodName, value != null);
                    if (m == null) continue;
                    var args = m.GetParameters().Length == 0 ? null : new[] { value };
                    received = true;
                    Engine.Call(mb, m, args);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        /// <summary>Finds an active object by name, or by path ("a/b") from a root.</summary>
        public static GameObject Find(string name)
        {
            string first = name.TrimStart('/'), rest = null;
            int slash = first.IndexOf('/');
            if (slash >= 0) { rest = first.Substring(slash + 1); first = first.Substring(0, slash); }
            foreach (var go in Engine.SceneObjects())
            {
                if (go.m_name != first || !go.activeInHierarchy) continue;
                if (rest == null) return go;
                if ((object)go.transform.parent != null) continue;
                var t = go.transform.Find(rest);
                if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
