// Stand-in for the Unity engine: Object (null rules, Destroy, Instantiate, Find) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId = 1;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] private int m_id = s_nextId++;
        [NonSerialized] private string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { DestroyImmediate(obj); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree(true);
            else if (obj is Transform t) throw new InvalidOperationException("Can't destroy Transform component of '" + t.name + "'.");
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.m_destroyed = true;
        }
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return FindObjectsOfType(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var list = new List<Object>();
            foreach (var go in EngineHost.Objects)
            {
                bool active = go.activeInHierarchy;
                if (!active && !includeInactive) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.Components)
                    if (type.IsInstanceOfType(c) && (includeInactive || c.IsEnabled)) list.Add(c);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var clone = (T)Clone(original, parent, true, t => { t.position = position; t.rotation = rotation; });
            return clone;
        }
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Clone(original, parent, worldPositionStays, null); }

        private static Object Clone(Object original, Transform parent, bool worldPositionStays, Action<Transform> place)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original is Component oc ? oc.gameObject : original as GameObject;
            if (srcGo == null)
            {
                var copy = (Object)CopyObject(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.m_name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = srcGo.CloneTree(map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            place?.Invoke(root.transform);
            root.ActivateTree(false);
            return (Object)map[original];
        }

        // Copies the fields of a cloned component as Unity's serializer would: Unity objects inside the cloned
        // tree are remapped, lists, arrays and [Serializable] classes are copied; delegates, [NonSerialized] fields
        // and types Unity does not serialize (dictionaries, plain classes) keep the new instance's value.
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(f.GetValue(src), map, out var v))
                        f.SetValue(dst, v);
        }

        private static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            var ns = type.Namespace ?? "";
            return !typeof(Delegate).IsAssignableFrom(type) && (ns.StartsWith("UnityEngine.Events")
                || (type.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System")) || (type.IsValueType && !ns.StartsWith("System")));
        }

        private static bool TryCopy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            if (map.TryGetValue(v, out copy)) return true;
            copy = v;
            if (v is Object) return true;
            var type = v.GetType();
            if (!Serializable(type)) return false;
            if (v is Array arr)
            {
                var a = (Array)arr.Clone();
                map[v] = copy = a;
                for (int i = 0; i < arr.Length; i++) if (TryCopy(arr.GetValue(i), map, out var e)) a.SetValue(e, i);
                return true;
            }
            if (v is IList src && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                map[v] = copy = list;
                foreach (var item in src) list.Add(TryCopy(item, map, out var e) ? e : null);
                return true;
            }
            if (type.IsValueType)
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, copy, map);
                return true;
            }
            copy = CopyObject(v, map);
            return true;
        }

        private static object CopyObject(object v, Dictionary<object, object> map)
        {
            var type = v.GetType();
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
    }
}
