// Stand-in for the Unity engine: the internal object registry and life cycle (Awake, OnEnable, Start,
// OnDisable, OnDestroy, deferred Destroy) that the frame loop (EngineLoop) drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> s_PendingDestroy = new List<(Object, float)>();
        static readonly HashSet<Object> s_PendingSet = new HashSet<Object>();
        internal static readonly List<Behaviour> s_NotStarted = new List<Behaviour>();

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject g in s_Objects)
            {
                if (g == go) return i;
                if (g.m_Transform.m_Parent == null) i++;
            }
            return 0;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in AllObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                    yield return c;
                }
            }
        }

        // UI components live on RectTransforms
        internal static bool NeedsRectTransform(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t.FullName == "UnityEngine.EventSystems.UIBehaviour" || t == typeof(Canvas)) return true;
            return false;
        }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            if (c.m_GameObject.m_Asset) return;
            if (c is Behaviour b)
            {
                s_NotStarted.Add(b);
                if (c.m_GameObject.activeInHierarchy)
                {
                    Awake(b);
                    if (b.m_Enabled && !b.m_Destroyed) Enable(b);
                }
            }
        }

        static void Awake(Behaviour b)
        {
            if (b.m_Awoken) return;
            b.m_Awoken = true;
            Messages.Invoke(b, "Awake");
        }

        static void Enable(Behaviour b)
        {
            if (b.m_EnabledCalled) return;
            b.m_EnabledCalled = true;
            Messages.Invoke(b, "OnEnable");
        }

        static void Disable(Behaviour b)
        {
            if (!b.m_EnabledCalled) return;
            b.m_EnabledCalled = false;
            Messages.Invoke(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject != null && b.m_GameObject.m_Asset) return;
            if (b.m_Destroyed || b.m_GameObject == null || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) { Awake(b); Enable(b); }
            else Disable(b);
        }

        // called when the activeInHierarchy of root (and its active subtree) flipped
        internal static void HierarchyActiveChanged(GameObject root, bool nowActive)
        {
            if (root.m_Asset) return;
            var list = new List<GameObject>();
            Collect(root, list);
            if (nowActive)
            {
                // every object active when the pass began wakes, as in Unity's activation queue, even one
                // an earlier Awake of the pass hid; only those still active are enabled
                foreach (GameObject go in list)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is Behaviour b && !b.m_Destroyed)
                        {
                            Awake(b);
                            if (b.m_Enabled && !b.m_Destroyed && go.activeInHierarchy) Enable(b);
                        }
            }
            else
            {
                foreach (GameObject go in list)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is Behaviour b && !b.m_Destroyed)
                        {
                            Disable(b);
                            if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                        }
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.m_Transform.m_Children.ToArray())
                if (c.m_GameObject.m_ActiveSelf) Collect(c.m_GameObject, list);
        }

        internal static void RunStarts()
        {
            for (int guard = 0; guard < 16 && s_NotStarted.Count > 0; guard++)
            {
                var batch = s_NotStarted.ToArray();
                bool any = false;
                foreach (Behaviour b in batch)
                {
                    if (b.m_Destroyed) { s_NotStarted.Remove(b); continue; }
                    if (b.m_Started || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    s_NotStarted.Remove(b);
                    any = true;
                    object r = Messages.Invoke(b, "Start");
                    if (r is System.Collections.IEnumerator e && b is MonoBehaviour mb && mb.isActiveAndEnabled)
                        Coroutines.Start(mb, e, null);
                }
                if (!any) break;
            }
        }

        // calls a message on every active, enabled, started behaviour
        internal static void Broadcast(string message)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Started && b.m_Enabled && !b.m_Destroyed && go.activeInHierarchy)
                        Messages.Invoke(b, message);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
                return;
            }
            s_PendingDestroy.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        // at the end of a frame: destroys what is due (every Destroy(obj) without delay)
        internal static void ProcessDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                var (obj, at) = s_PendingDestroy[i];
                if (at <= Time.time)
                {
                    due.Add(obj);
                    s_PendingDestroy.RemoveAt(i--);
                }
            }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroyed) return;
            // An Object that is neither a GameObject nor a Component is only flagged destroyed
            // here and gets no OnDisable or OnDestroy message. In Unity a destroyed
            // ScriptableObject receives both.
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) DestroyGameObject(t.m_GameObject);
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            var all = new List<GameObject>(go.m_Transform.Walk());
            bool wasActive = go.activeInHierarchy;
            foreach (GameObject g in all)
            {
                bool act = g.activeInHierarchy;
                foreach (Component c in g.m_Components.ToArray())
                    if (c is Behaviour b && !b.m_Destroyed && act) Disable(b);
            }
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    DestroyComponent(c, false);
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                s_Objects.Remove(g);
            }
        }

        static void DestroyComponent(Component c, bool single)
        {
            if (c.m_Destroyed) return;
            if (c is Behaviour b)
            {
                if (single) Disable(b);
                if (b is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
                if (b.m_Awoken) Messages.Invoke(b, "OnDestroy");
                s_NotStarted.Remove(b);
            }
            c.m_Destroyed = true;
            if (single) c.m_GameObject?.m_Components.Remove(c);
        }
    }

    // Finds Unity message methods (Awake, Start, Update, OnGUI, ...) by reflection, at any access level.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static MethodInfo Find(Type type, string name, bool oneArg = false)
        {
            var key = (type, oneArg ? name + "/1" : name);
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out MethodInfo m)) return m;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(Flags))
                    {
                        if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                        int n = mi.GetParameters().Length;
                        if (oneArg ? n == 1 : n == 0) { m = mi; break; }
                    }
                    if (m != null) break;
                }
                s_Cache[key] = m;
                return m;
            }
        }

        // calls a message if the type has it; exceptions are logged, as the engine does
        internal static object Invoke(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static object Call(object target, string name, object arg)
        {
            MethodInfo m = arg != null ? Find(target.GetType(), name, true) : null;
            if (m != null) return m.Invoke(target, new[] { arg });
            m = Find(target.GetType(), name) ?? Find(target.GetType(), name, true);
            if (m == null) return null;
            return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static bool Send(object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, true);
            if (m != null && arg != null) { Run(m, target, new[] { arg }); return true; }
            m = Find(target.GetType(), name) ?? m;
            if (m == null) return false;
            Run(m, target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            return true;
        }

        static void Run(MethodInfo m, object target, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }
}
