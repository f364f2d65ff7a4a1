// Stand-in for the Unity engine: UnityAction and UnityEvent. Invoke calls the persistent calls (the
// listeners a layout states for the event, as the inspector does: target object, method, optional fixed
// argument; see LayoutLoader), then the runtime listeners (AddListener), each in order.
// RemoveAllListeners removes only runtime listeners; a persistent call whose target is destroyed is skipped.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // one listener set in a layout: the method on the target, with the fixed arguments, or with the
    // event's own arguments when none are fixed (the method then takes the event's parameters, or none)
    internal sealed class PersistentCall
    {
        internal readonly Object target;
        internal readonly MethodInfo method;
        internal readonly object[] arguments;

        internal PersistentCall(Object target, MethodInfo method, object[] arguments)
        {
            this.target = target;
            this.method = method;
            this.arguments = arguments;
        }

        internal void Invoke(object[] eventArgs)
        {
            if (target == null) return;
            method.Invoke(target, arguments ?? (method.GetParameters().Length == 0 ? null : eventArgs));
        }
    }

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();
        internal readonly List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void Add(Delegate d)
        {
            if (d != null) m_Listeners.Add(d);
        }

        protected void Remove(Delegate d)
        {
            int i = m_Listeners.FindLastIndex(x => x.Equals(d));
            if (i >= 0) m_Listeners.RemoveAt(i);
        }

        public void RemoveAllListeners() => m_Listeners.Clear();

        // the parameter types of this event's Invoke (none, or the T0 of UnityEvent<T0>)
        internal Type[] EventParameters()
        {
            for (Type t = GetType(); t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(UnityEvent<>)) return t.GetGenericArguments();
            return Type.EmptyTypes;
        }

        // an empty event of the same type with the persistent calls, their objects passed through map
        // (Instantiate: targets inside the copied tree point into the copy); runtime listeners are not copied
        internal UnityEventBase CopyPersistent(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall pc in m_PersistentCalls)
            {
                object[] args = pc.arguments == null ? null : Array.ConvertAll(pc.arguments, a => a is Object o ? map(o) : a);
                copy.m_PersistentCalls.Add(new PersistentCall(map(pc.target), pc.method, args));
            }
            return copy;
        }

        protected void Fire(Action<Delegate> call, object[] eventArgs)
        {
            foreach (PersistentCall pc in m_PersistentCalls.ToArray())
            {
                try { pc.Invoke(eventArgs); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (Delegate d in m_Listeners.ToArray())
            {
                try { call(d); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Fire(d => ((UnityAction)d)(), null);
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Fire(d => ((UnityAction<T0>)d)(arg0), new object[] { arg0 });
    }
}
