// Stand-in for the Unity engine: Instantiate as a deep copy. The GameObject tree and its components are
// copied; a component field that points to an object inside the copied tree points into the copy, other
// references are shared. Like the engine's serializer, user components copy their serialized fields
// (public or [SerializeField], not static/readonly/[NonSerialized]; values, strings, enums, engine
// structs, UnityEngine.Object references, arrays and List<> of those, [Serializable] classes); the
// stand-in's own components copy all their fields. A UnityEvent copies its persistent calls (targets and
// object arguments inside the tree point into the copy), not its runtime listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> s_FieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // an asset (Material, TextAsset, ScriptableObject...): a shallow copy with a new identity
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // Each field value is assigned as is, so arrays, lists and [Serializable] class
                // instances stay shared between the asset and its copy, whereas Unity's
                // Instantiate gives the copy its own copies of its serialized data.
                foreach (FieldInfo f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            Transform rt = root.m_Transform;
            if (parent != null)
            {
                Vector2 anchored = srcGo.m_Transform is RectTransform srt ? srt.anchoredPosition : Vector2.zero;
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                root.m_Scene = parent.root.gameObject.m_Scene;
                if (rt is RectTransform crt && !worldPositionStays) crt.anchoredPosition = anchored;
                // Only position and rotation are carried over; the local scale stays as copied, so
                // under a scaled parent the world scale differs, whereas Unity keeps the world
                // scale as well when the world position stays.
                if (worldPositionStays && position == null)
                {
                    // keep the original's world placement
                    rt.position = srcGo.m_Transform.position;
                    rt.rotation = srcGo.m_Transform.rotation;
                }
            }
            else if (position == null)
            {
                // a copy with no parent keeps the original's place in the world
                rt.position = srcGo.m_Transform.position;
                rt.rotation = srcGo.m_Transform.rotation;
            }
            if (position != null) rt.position = position.Value;
            if (rotation != null) rt.rotation = rotation.Value;

            // the copied components' fields, now that every copy exists
            foreach (var kv in map)
                if (kv.Key is Component src && !(src is Transform))
                    CopyFields(src, (Component)kv.Value, map);

            // registration and life cycle, parents first
            foreach (GameObject g in root.m_Transform.Walk()) Engine.Register(g);
            if (root.activeInHierarchy)
                Engine.HierarchyActiveChanged(root, true);
            foreach (GameObject g in root.m_Transform.Walk())
                foreach (Component c in g.m_Components)
                    if (c is Behaviour b && !Engine.s_NotStarted.Contains(b)) Engine.s_NotStarted.Add(b);

            return original is Component oc ? map[oc] : root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            map[src] = go;
            Transform st = src.m_Transform;
            if (st is RectTransform srt)
            {
                go.EnsureRectTransform();
                ((RectTransform)go.m_Transform).CopyRectFrom(srt);
            }
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cg = CopyTree(child.m_GameObject, map);
                cg.m_Transform.m_Parent = t;
                t.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static List<FieldInfo> AllFields(Type type)
        {
            lock (s_FieldCache)
            {
                if (s_FieldCache.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(Fields))
                    {
                        if (f.IsLiteral || f.IsInitOnly) continue;
                        if (t.Assembly == s_Engine) { list.Add(f); continue; }
                        if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (!Serializable(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                s_FieldCache[type] = list;
                return list;
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == s_Engine) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in AllFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, src.GetType().Assembly == s_Engine));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool engineOwned)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (v is Events.UnityEventBase ev) return ev.CopyPersistent(x => map.TryGetValue(x, out Object mx) ? mx : x);
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == s_Engine)) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, engineOwned), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, engineOwned));
                return nl;
            }
            if (engineOwned) return v;
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
            {
                object n = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
