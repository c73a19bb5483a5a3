// Stand-in for the Unity engine: the frame loop (EngineHost), Time, Debug and message dispatch by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static float s_fixedTime;

        public static bool QuitRequested { get; internal set; }
        internal static string PressedGuiButton { get; set; }
        internal static bool InGui { get; private set; }

        public static void PressGuiButton(string label) { PressedGuiButton = label; }
        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            foreach (var mb in Live()) if (!mb.m_started) { mb.m_started = true; Call(mb, "Start"); }
            while (s_fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                s_fixedTime += Time.fixedDeltaTime;
                foreach (var mb in Live()) if (mb.m_started) Call(mb, "FixedUpdate");
            }
            foreach (var mb in Live()) if (mb.m_started) Call(mb, "Update");
            foreach (var mb in Behaviours.ToArray()) if (!mb.m_destroyed && mb.m_invokes.Count > 0) mb.RunInvokes();
            foreach (var co in Coroutines.ToArray()) if (!co.Done && co.Ready) co.Step();
            foreach (var mb in Live()) if (mb.m_started) Call(mb, "LateUpdate");
            InGui = true;
            foreach (var mb in Live()) Call(mb, "OnGUI");
            InGui = false;
            PressedGuiButton = null;
            foreach (var co in Coroutines.ToArray()) if (!co.Done && co.WaitsForEndOfFrame) co.Step();
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (var go in Objects.Where(o => o.transform.parent == null).ToArray()) Object.DestroyImmediate(go);
            foreach (var go in Objects.ToArray()) Object.DestroyImmediate(go);
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            s_fixedTime = 0;
            QuitRequested = false;
            PressedGuiButton = null;
            Time.Reset();
            Input.Reset();
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return Behaviours.ToArray().Where(mb => !mb.m_destroyed && mb.enabled && mb.gameObject.activeInHierarchy);
        }

        private static void Broadcast(string message, object arg)
        {
            foreach (var mb in Live()) Call(mb, message, arg);
        }

        // Calls the message method named methodName (private ones and those of base classes included) if the
        // component has one; exceptions are logged as Unity does. Returns whether a method was found.
        internal static bool Call(MonoBehaviour target, string methodName, object arg = null)
        {
            var m = Find(target.GetType(), methodName);
            if (m == null) return false;
            try { Invoke(target, m, arg); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
            catch (Exception e) { Debug.LogException(e, target); }
            return true;
        }

        internal static object Invoke(MonoBehaviour target, string methodName, object arg)
        {
            var m = Find(target.GetType(), methodName);
            if (m == null) return null;
            try { return Invoke(target, m, arg); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
        }

        private static object Invoke(object target, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
        }

        private static MethodInfo Find(Type type, string name)
        {
            lock (s_methods)
            {
                if (s_methods.TryGetValue((type, name), out var found)) return found;
                MethodInfo m = null;
                for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return s_methods[(type, name)] = m;
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            realtimeSinceStartup += dt;
            deltaTime = dt;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            Application.Log(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static void Write(LogType type, object message)
        {
            Application.Log(type, message == null ? "Null" : message.ToString(), "");
        }
    }
}
