// Stand-in for the Unity engine: MonoBehaviour (life cycle, coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started, m_onEnabled;
        [NonSerialized] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<InvokeCall> m_invokes = new List<InvokeCall>();

        public static void print(object message) { Debug.Log(message); }

        internal void Activate()
        {
            if (!m_awoken) { m_awoken = true; EngineHost.Call(this, "Awake"); }
            if (m_enabled && !m_onEnabled && !m_destroyed && m_gameObject.activeInHierarchy) { m_onEnabled = true; EngineHost.Call(this, "OnEnable"); }
        }

        internal void Deactivate()
        {
            if (!m_onEnabled) return;
            m_onEnabled = false;
            EngineHost.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_destroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = EngineHost.Invoke(this, methodName, value) as IEnumerator;
            if (routine == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var co = StartCoroutine(routine);
            if (co != null) co.m_methodName = methodName;
            return co;
        }
        public void StopCoroutine(string methodName) { foreach (var c in m_coroutines.Where(c => c.m_methodName == methodName).ToArray()) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { m_invokes.Add(new InvokeCall(methodName, Time.time + time, repeatRate)); }
        public void CancelInvoke() { m_invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.Method == methodName); }
        public bool IsInvoking(string methodName) { return m_invokes.Any(i => i.Method == methodName); }

        internal void RunInvokes()
        {
            foreach (var call in m_invokes.OrderBy(i => i.Due).ToArray())
            {
                if (m_destroyed) return;
                if (!m_invokes.Contains(call) || call.Due > Time.time) continue;
                if (call.Repeat > 0) call.Due += call.Repeat; else m_invokes.Remove(call);
                EngineHost.Call(this, call.Method);
            }
        }

        internal sealed class InvokeCall
        {
            public readonly string Method; public float Due; public readonly float Repeat;
            public InvokeCall(string method, float due, float repeat) { Method = method; Due = due; Repeat = repeat; }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal string m_methodName;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private float m_resumeAt;
        private int m_frame;
        internal bool Done { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
            EngineHost.Coroutines.Add(this);
        }

        internal void Stop()
        {
            Done = true;
            m_owner.m_coroutines.Remove(this);
            EngineHost.Coroutines.Remove(this);
        }

        internal bool WaitsForEndOfFrame { get { return m_wait is WaitForEndOfFrame; } }

        internal bool Ready
        {
            get
            {
                switch (m_wait)
                {
                    case WaitForEndOfFrame _: return false;
                    case WaitForSeconds _: return Time.time >= m_resumeAt && Time.frameCount > m_frame;
                    case Coroutine c: return c.Done;
                    case AsyncOperation op: return op.isDone;
                    default: return Time.frameCount > m_frame;
                }
            }
        }

        internal void Step()
        {
            while (!Done)
            {
                var top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, m_owner); Stop(); return; }
                if (Done) return;
                if (!more)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { m_stack.Push(nested); continue; }
                m_wait = current;
                m_frame = Time.frameCount;
                if (current is WaitForSeconds w) m_resumeAt = Time.time + w.m_seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
