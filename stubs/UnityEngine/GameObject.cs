// Stand-in for the Unity engine: GameObject and Component (components, activation, tags, messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();
        private bool m_activeSelf = true;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            EngineHost.Objects.Add(this);
            foreach (var c in components) if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
        }

        internal List<Component> Components { get { return m_components; } }
        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return !m_destroyed && m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == m_activeSelf || m_destroyed) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            ActivateTree(was);
        }

        internal void ActivateTree(bool wasActive) { bool now = activeInHierarchy; if (now != wasActive) ActivationChanged(now, true); }

        private void ActivationChanged(bool active, bool root)
        {
            if ((active && !root && !m_activeSelf) || m_destroyed) return;
            foreach (var c in m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    if (active) mb.Activate(); else { mb.Deactivate(); mb.StopAllCoroutines(); }
                }
            foreach (var child in transform.Children.ToArray()) child.gameObject.ActivationChanged(active, false);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: invalid type " + type); return null; }
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineHost.Behaviours.Add(mb);
                if (activeInHierarchy) mb.Activate();
            }
            return c;
        }

        private Component ReplaceTransform(Type type)
        {
            var old = transform;
            if (type.IsInstanceOfType(old)) return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.m_gameObject = this;
            t.TakeOver(old);
            m_components[0] = t;
            old.m_destroyed = true;
            return t;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.Deactivate();
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.m_awoken) EngineHost.Call(mb, "OnDestroy");
                EngineHost.Behaviours.Remove(mb);
            }
            m_components.Remove(c);
            c.m_destroyed = true;
        }

        internal void DestroyTree(bool detach)
        {
            if (m_destroyed) return;
            if (activeInHierarchy)
                foreach (var c in m_components.OfType<MonoBehaviour>().ToArray()) c.Deactivate();
            foreach (var child in transform.Children.ToArray()) child.gameObject.DestroyTree(false);
            foreach (var c in m_components.Skip(1).Reverse().ToArray()) RemoveComponent(c);
            if (detach && transform.parent != null) transform.parent.Children.Remove(transform);
            transform.m_destroyed = true;
            m_destroyed = true;
            EngineHost.Objects.Remove(this);
        }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            var go = new GameObject(name) { m_activeSelf = false, m_tag = m_tag, layer = layer };
            if (transform is RectTransform) go.ReplaceTransform(transform.GetType());
            map[this] = go;
            map[transform] = go.transform;
            go.transform.CopyPose(transform);
            foreach (var c in m_components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                if (copy is Behaviour b) b.m_enabled = ((Behaviour)c).m_enabled;
                if (copy is MonoBehaviour mb) EngineHost.Behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (var child in transform.Children) child.gameObject.CloneTree(map).transform.SetParent(go.transform, false);
            go.m_activeSelf = m_activeSelf;
            return go;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return m_components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        private bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (var mb in m_components.OfType<MonoBehaviour>().ToArray())
                any |= EngineHost.Call(mb, methodName, value);
            return any;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/');
                int i = parts.IndexOf('/');
                string first = i < 0 ? parts : parts.Substring(0, i);
                foreach (var go in EngineHost.Objects.Where(o => o.transform.parent == null && o.name == first && o.activeInHierarchy))
                {
                    var t = i < 0 ? go.transform : go.transform.Find(parts.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (name.StartsWith("/")) return null;
                return EngineHost.Objects.Where(o => o.activeInHierarchy && o.name == name.Substring(name.LastIndexOf('/') + 1))
                    .FirstOrDefault(o => PathEndsWith(o.transform, name));
            }
            return EngineHost.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        private static bool PathEndsWith(Transform t, string path)
        {
            var parts = path.Split('/');
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public override string name { get { return m_gameObject != null ? m_gameObject.name : base.name; } set { if (m_gameObject != null) m_gameObject.name = value; } }
        // Behaviours count when enabled; other components can't be disabled.
        internal bool IsEnabled { get { return !(this is Behaviour b) || b.enabled; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(transform, type, includeInactive, list);
            return list.ToArray();
        }
        private static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.Components.Where(type.IsInstanceOfType));
            foreach (var child in t.Children) Collect(child, type, includeInactive, list);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (value == m_enabled) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy)
                {
                    if (value) mb.Activate(); else mb.Deactivate();
                }
            }
        }
        public bool isActiveAndEnabled { get { return enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
    }
}
