// Stand-in for the Unity engine: the Android Java bridge, handing calls to the C# stand-ins marked [JavaClass].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        private static Dictionary<string, Type> s_classes;
        private readonly Type m_type;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_type = FindClass(className);
            var ctor = Pick(m_type.GetConstructors(), args);
            if (ctor == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " takes " + Len(args) + " arguments");
            Target = Run(() => ctor.Invoke(Convert(ctor, args)));
        }
        internal AndroidJavaObject(Type type, object target) { m_type = type; Target = target; }

        /// <summary>The wrapped stand-in object (null for an AndroidJavaClass).</summary>
        public object Target { get; }

        internal static Type FindClass(string className)
        {
            if (s_classes == null)
            {
                var map = new Dictionary<string, Type>();
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (var t in types)
                        if (t.GetCustomAttribute<JavaClassAttribute>() is JavaClassAttribute a) map[a.Name] = t;
                }
                s_classes = map;
            }
            if (className != null && s_classes.TryGetValue(className.Replace('/', '.'), out var type)) return type;
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args, false); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, args, false)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(methodName, args, true)); }
        public T Get<T>(string fieldName) { return Result<T>(Member(fieldName, false)); }
        public T GetStatic<T>(string fieldName) { return Result<T>(Member(fieldName, true)); }
        public void Dispose() { }

        private object Invoke(string name, object[] args, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var method = Pick(m_type.GetMethods(flags).Where(m => m.Name == name), args);
            if (method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + name + "' in class " + m_type.Name);
            return Run(() => method.Invoke(isStatic ? null : Target, Convert(method, args)));
        }

        private object Member(string name, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            object target = isStatic ? null : Target;
            var field = m_type.GetField(name, flags);
            var prop = field == null ? m_type.GetProperty(name, flags) : null;
            if (field == null && prop == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: no field with name='" + name + "' in class " + m_type.Name);
            return field != null ? field.GetValue(target) : prop.GetValue(target);
        }

        private static object Run(Func<object> f)
        {
            try { return f(); }
            catch (TargetInvocationException e) when (!(e.InnerException is AndroidJavaException))
            {
                throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException);
            }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        private static int Len(object[] args) { return args == null ? 0 : args.Length; }

        private static T Pick<T>(IEnumerable<T> candidates, object[] args) where T : MethodBase
        {
            args = args ?? new object[0];
            return candidates.Where(m => m.GetParameters().Length == args.Length)
                .OrderByDescending(m => m.GetParameters().Select((p, i) => Score(p.ParameterType, args[i])).Sum())
                .FirstOrDefault(m => m.GetParameters().Select((p, i) => Score(p.ParameterType, args[i])).All(s => s > 0));
        }

        private static int Score(Type p, object a)
        {
            if (a == null) return p.IsValueType ? 0 : 2;
            var v = a is AndroidJavaObject j && !p.IsInstanceOfType(a) ? j.Target : a;
            if (v != null && p.IsInstanceOfType(v)) return 3;
            return v is IConvertible && (p.IsPrimitive || p == typeof(string)) ? 1 : 0;
        }

        private static object[] Convert(MethodBase m, object[] args)
        {
            var ps = m.GetParameters();
            return ps.Select((p, i) => Arg(args[i], p.ParameterType)).ToArray();
        }

        private static object Arg(object a, Type p)
        {
            if (a == null || p.IsInstanceOfType(a)) return a;
            if (a is AndroidJavaObject j) a = j.Target;
            if (a == null || p.IsInstanceOfType(a)) return a;
            return System.Convert.ChangeType(a, p, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static T Result<T>(object r)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return r == null ? default : (T)(object)(r as AndroidJavaObject ?? new AndroidJavaObject(r.GetType(), r));
            if (r == null) return default;
            if (r is T t) return t;
            return (T)System.Convert.ChangeType(r, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null) { }
    }
}
