/*
 * Keeps one simulation's objects and runs it a tick at a time. Objects queue through AddElement
 * and join at the start of the next tick, or at once while the state is not running. Start must
 * come before Tick does anything. Each tick then asks every live object's controllor for an action
 * and runs it, ticks the perception, and drops the objects that are really ended. Stop and Clear
 * make every object leave.
 */
using System;
using System.Collections.Generic;

namespace EngineCore.Simulater
{
    /// <summary>
    /// Holds the objects of one simulation and runs it: each tick, new objects join, every live
    /// object runs the action its controllor gives, the perception ticks, and ended objects leave.
    /// </summary>
    public abstract class GState
    {
        /// <summary>
        /// Lookup by Index. This holds the same objects as order, which keeps join order for ticks
        /// and Each.
        /// </summary>
        readonly Dictionary<int, GObject> elements = new Dictionary<int, GObject>();
        readonly List<GObject> order = new List<GObject>();
        readonly List<GObject> joining = new List<GObject>();
        readonly List<GObject> snapshot = new List<GObject>();

        public GPerception Perception { get; protected set; }

        public bool IsRunning { get; private set; }

        public GTime Now { get; private set; }

        /// <summary>
        /// Null when no object has that index. A destroyed object stays findable until it is really
        /// ended and removed.
        /// </summary>
        public GObject this[int index]
        {
            get
            {
                GObject obj;
                elements.TryGetValue(index, out obj);
                return obj;
            }
        }

        public T Get<T>(int index) where T : GObject
        {
            return this[index] as T;
        }

        /// <summary>
        /// Calls each for every object of type T in join order, until it returns true.
        /// </summary>
        public void Each<T>(Func<T, bool> each) where T : GObject
        {
            for (int i = 0; i < order.Count; i++)
            {
                T t = order[i] as T;
                if (t == null || t.IsDestroyed)
                    continue;
                if (each(t))
                    return;
            }
        }

        internal void AddElement(GObject el)
        {
            // Duplicates by Index, and objects already queued, are ignored.
            if (el == null || elements.ContainsKey(el.Index) || joining.Contains(el))
                return;
            joining.Add(el);
            // Objects added before the first tick are in place as soon as the loader ends.
            if (!IsRunning)
                JoinPending();
        }

        void JoinPending()
        {
            // Objects queued during a JoinState callback are drained in the same loop. An object
            // destroyed before its turn never joins.
            while (joining.Count > 0)
            {
                GObject el = joining[0];
                joining.RemoveAt(0);
                if (el.IsDestroyed)
                    continue;
                elements[el.Index] = el;
                order.Add(el);
                el.JoinState(this);
            }
        }

        public void Init()
        {
            OnInit();
        }

        protected virtual void OnInit()
        {
        }

        public void Start(GTime time)
        {
            Now = time;
            IsRunning = true;
        }

        /// <summary>
        /// Ends the simulation; every object leaves and the state is cleared.
        /// </summary>
        public void Stop(GTime time)
        {
            Now = time;
            IsRunning = false;
            Clear();
        }

        /// <summary>
        /// Does nothing on a null state or before Start.
        /// </summary>
        public static void Tick(GState state, GTime now)
        {
            if (state == null || !state.IsRunning)
                return;
            state.OnTick(now);
        }

        void OnTick(GTime now)
        {
            Now = now;
            JoinPending();
            // The snapshot keeps the foreach valid even when an action clears order. Objects added
            // by actions wait in joining until the next tick.
            snapshot.Clear();
            snapshot.AddRange(order);
            foreach (GObject el in snapshot)
            {
                if (el.IsDestroyed || el.Controllor == null)
                    continue;
                GAction action = el.Controllor.GetAction(now, el);
                if (action != null)
                    action.Execute(el, now);
            }
            if (Perception != null)
                Perception.DoTick(now);
            RemoveEnded();
        }

        void RemoveEnded()
        {
            // Example: with order [A,B,C] and B really ended, i=1 removes B, i-- makes i 0, and
            // the next pass checks C at 1. A destroyed object whose IsRealEnd is false stays in
            // place but no longer acts.
            for (int i = 0; i < order.Count; i++)
            {
                GObject el = order[i];
                if (!el.IsDestroyed || !el.IsRealEnd())
                    continue;
                order.RemoveAt(i);
                i--;
                elements.Remove(el.Index);
                el.ExitState();
            }
        }

        public virtual void Clear()
        {
            // Copied first so each ExitState callback sees an already empty state. Queued objects
            // are dropped without joining or leaving.
            var all = new List<GObject>(order);
            order.Clear();
            elements.Clear();
            joining.Clear();
            foreach (GObject el in all)
                el.ExitState();
            if (Perception != null)
                Perception.Clear();
        }
    }
}
