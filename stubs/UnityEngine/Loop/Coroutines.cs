// Stand-in for the Unity engine: coroutines (yield null, WaitForSeconds, WaitForEndOfFrame, nested
// IEnumerator, Coroutine, AsyncOperation/WWW) and Invoke/InvokeRepeating, stepped by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // An instruction that keeps the coroutine waiting while keepWaiting is true (WWW is one).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        // what the coroutine waits for
        internal int m_WaitFrame = -1;
        internal float m_WaitTime = -1f;
        internal bool m_WaitEndOfFrame;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitOperation;

        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            Step(co, false);
            if (!co.m_Done) s_Running.Add(co);
            return co;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_WaitEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.m_WaitFrame >= 0 && Time.frameCount < co.m_WaitFrame) return false;
            if (co.m_WaitTime >= 0f && Time.time < co.m_WaitTime) return false;
            if (co.m_WaitCoroutine != null && !co.m_WaitCoroutine.m_Done) return false;
            if (co.m_WaitOperation != null && !co.m_WaitOperation.isDone) return false;
            return true;
        }

        static void Step(Coroutine co, bool endOfFrame)
        {
            co.m_WaitFrame = -1; co.m_WaitTime = -1f; co.m_WaitEndOfFrame = false;
            co.m_WaitCoroutine = null; co.m_WaitOperation = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    break;
                }
                if (co.m_Done) break;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; break; }
                    continue;
                }
                object cur = top.Current;
                switch (cur)
                {
                    case null:
                        co.m_WaitFrame = Time.frameCount + 1; return;
                    case WaitForSeconds ws:
                        co.m_WaitTime = Time.time + ws.m_Seconds; return;
                    case WaitForEndOfFrame _:
                        co.m_WaitEndOfFrame = true; return;
                    case Coroutine other:
                        if (other.m_Done) { co.m_WaitFrame = Time.frameCount + 1; return; }
                        co.m_WaitCoroutine = other; return;
                    case AsyncOperation op:
                        co.m_WaitOperation = op; co.m_WaitFrame = Time.frameCount + 1; return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested); continue;
                    // Any other yielded value, WaitForFixedUpdate included, resumes this stub's
                    // coroutine on the next frame. Unity resumes a WaitForFixedUpdate only after
                    // the next FixedUpdate, and this loop never runs a FixedUpdate step.
                    default:
                        co.m_WaitFrame = Time.frameCount + 1; return;
                }
            }
        }

        // steps every coroutine that is ready; endOfFrame: only those waiting for WaitForEndOfFrame
        internal static void StepAll(bool endOfFrame)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner == null || (co.m_Owner.m_GameObject != null && !co.m_Owner.m_GameObject.activeInHierarchy)) { co.m_Done = true; continue; }
                if (Ready(co, endOfFrame)) Step(co, endOfFrame);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.m_Owner == owner) co.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running)
                if (co.m_Owner == owner && co.m_Routine == routine) co.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running)
                if (co.m_Owner == owner && co.m_MethodName == methodName) co.m_Done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running)
                if (co.m_Owner == owner) co.m_Done = true;
        }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float repeat;
            public bool cancelled;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Entries.Add(new Entry { owner = owner, method = method, at = Time.time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (Entry e in s_Entries)
                if (e.owner == (object)owner && (method == null || e.method == method)) e.cancelled = true;
            s_Entries.RemoveAll(e => e.cancelled);
        }

        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.cancelled || e.at > Time.time) continue;
                if (e.owner.m_Destroyed) { e.cancelled = true; continue; }
                if (e.repeat > 0f) e.at += e.repeat; else e.cancelled = true;
                MethodInfo m = Messages.Find(e.owner.GetType(), e.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); continue; }
                try { m.Invoke(e.owner, null); }
                catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
            s_Entries.RemoveAll(e => e.cancelled);
        }
    }
}
