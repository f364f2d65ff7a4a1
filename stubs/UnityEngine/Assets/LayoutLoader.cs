// Stand-in for the Unity engine: prefabs from plain layout files (JSON, extension .prefab).
//
// A layout file is one object:
//   {
//     "name": "PageHome",                 optional: default the file name
//     "active": true, "tag": "Untagged", "layer": 5,          optional
//     "rect": true,                        optional: a RectTransform (also implied by any UI component)
//     "position": [x,y,z], "rotation": [ex,ey,ez], "scale": [x,y,z],                 local, optional
//     "anchoredPosition": [x,y], "sizeDelta": [w,h], "anchorMin": [x,y], "anchorMax": [x,y], "pivot": [x,y]
//     "components": [
//       { "type": "UnityEngine.UI.Button", "enabled": true, "fields": { "interactable": true } },
//       { "type": "PageHome", "fields": { "btnStart": "@Buttons/Start", "title": "@Title:Text" } }
//     ],
//     "children": [ { ...same form... } ]
//   }
// "type" is a full or simple type name, looked up in every loaded assembly (a full name wins).
// "fields" sets fields or properties (any access level) by name. Values by the member's type:
//   numbers, strings, booleans; enum names or numbers; [x,y] Vector2, [x,y,z] Vector3 (and Quaternion
//   as Euler angles), [x,y,z,w] Vector4/Quaternion, [r,g,b,a] Color/Color32 (0..1), [x,y,w,h] Rect;
//   arrays and List<> from JSON arrays; [Serializable] classes from JSON objects;
//   "@path" is an object of this prefab by its path from the root ("@" is the root); "@path:Type" picks
//   that component; for a component-typed member the member's type is taken from that object;
//   "res:Path/In/Resources" loads Resources.Load(path, member type). "@@text" is the plain text "@text".
// A UnityEvent member (Button "onClick", Toggle "onValueChanged", EventTrigger entries' "callback", ...)
// takes a JSON array of persistent calls, the listeners Unity's inspector sets:
//   "onClick": [ "@:ClientStage.PageHome.Login" ]                           no argument
//   "onValueChanged": [ "@Panel:GameObject.SetActive" ]                     a Toggle's: the event's value
//   "onClick": [ { "call": "@Panel:GameObject.SetActive", "arg": false } ]  a fixed argument
// "@path:Type.Method" is the method Method (public or not) of component Type (full or simple name;
// "GameObject" for the object itself) on the object at path ("" is the root). With no "arg", a method
// with no parameters is taken, else one taking the event's parameters; with "arg", a one-parameter
// method and the argument given as any value above (an "@path" too). Instantiate points targets and
// object arguments inside the prefab into the copy. Invoke calls them in order, before the runtime
// listeners (AddListener), as the engine does; RemoveAllListeners leaves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class LayoutLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        // Builds the prefab asset (outside the scene; Instantiate it to use it).
        public static GameObject Load(string json, string defaultName)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var pending = new List<(Component c, JsonElement fields)>();
                GameObject root = Build(doc.RootElement, null, defaultName, pending);
                foreach (var (c, fields) in pending)
                    foreach (JsonProperty p in fields.EnumerateObject())
                        SetMember(c, p.Name, p.Value, root);
                return root;
            }
        }

        static GameObject Build(JsonElement e, GameObject parent, string defaultName, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(Str(e, "name") ?? defaultName, false) { m_Asset = true };
            if (e.TryGetProperty("active", out JsonElement a)) go.m_ActiveSelf = a.GetBoolean();
            if (e.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out JsonElement layer)) go.layer = layer.GetInt32();
            if (parent != null) go.transform.SetParent(parent.transform, false);

            bool rect = e.TryGetProperty("rect", out JsonElement r) && r.GetBoolean();
            var comps = new List<(Type, JsonElement)>();
            if (e.TryGetProperty("components", out JsonElement list))
                foreach (JsonElement ce in list.EnumerateArray())
                {
                    Type t = FindType(Str(ce, "type"));
                    if (t == null) throw new FormatException("layout: unknown component type " + Str(ce, "type"));
                    comps.Add((t, ce));
                    if (t == typeof(RectTransform) || Engine.NeedsRectTransform(t)) rect = true;
                }
            if (rect) go.EnsureRectTransform();

            Transform tr = go.transform;
            if (e.TryGetProperty("position", out JsonElement pos)) tr.localPosition = (Vector3)Convert(pos, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out JsonElement rot)) tr.localRotation = (Quaternion)Convert(rot, typeof(Quaternion), null);
            if (e.TryGetProperty("scale", out JsonElement sc)) tr.localScale = (Vector3)Convert(sc, typeof(Vector3), null);
            if (tr is RectTransform rt)
                foreach (string m in new[] { "anchorMin", "anchorMax", "pivot", "sizeDelta", "anchoredPosition" })
                    if (e.TryGetProperty(m, out JsonElement v)) SetMember(rt, m, v, null);

            foreach (var (t, ce) in comps)
            {
                Component c = go.AddComponent(t);
                if (ce.TryGetProperty("enabled", out JsonElement en) && c is Behaviour b) b.m_Enabled = en.GetBoolean();
                if (ce.TryGetProperty("fields", out JsonElement f)) pending.Add((c, f));
            }

            if (e.TryGetProperty("children", out JsonElement kids))
                foreach (JsonElement k in kids.EnumerateArray()) Build(k, go, "GameObject", pending);
            return go;
        }

        static string Str(JsonElement e, string name) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        // a type by full name, else by simple name, across the loaded assemblies
        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out Type cached)) return cached;
                Type found = null, bySimple = null;
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { types = Array.FindAll(ex.Types, x => x != null); }
                    foreach (Type t in types)
                    {
                        if (!typeof(Component).IsAssignableFrom(t)) continue;
                        if (t.FullName == name) { found = t; break; }
                        if (t.Name == name && (bySimple == null || t.Assembly != typeof(Object).Assembly)) bySimple = t;
                    }
                    if (found != null) break;
                }
                found = found ?? bySimple;
                if (found != null) s_Types[name] = found;
                return found;
            }
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
                PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
            }
            throw new FormatException("layout: " + target.GetType().Name + " has no member " + name);
        }

        static float F(JsonElement a, int i) => a.GetArrayLength() > i ? a[i].GetSingle() : 0f;

        static object Convert(JsonElement v, Type type, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (v.ValueKind == JsonValueKind.String)
            {
                string s = v.GetString();
                if (s.StartsWith("@@")) s = s.Substring(1);
                else if (s.StartsWith("@")) return Reference(s.Substring(1), type, root);
                else if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), type);
                if (type == typeof(string) || type == typeof(object)) return s;
                if (type.IsEnum) return Enum.Parse(type, s, true);
                return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            }
            if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) return v.GetBoolean();
            if (v.ValueKind == JsonValueKind.Number)
            {
                if (type.IsEnum) return Enum.ToObject(type, v.GetInt64());
                if (type == typeof(object)) return v.GetDouble();
                return System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                if (typeof(Events.UnityEventBase).IsAssignableFrom(type)) return MakeEvent(v, type, root);
                if (type == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
                if (type == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
                if (type == typeof(Vector4)) return new Vector4(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
                if (type == typeof(Quaternion))
                    return v.GetArrayLength() == 3 ? Quaternion.Euler(F(v, 0), F(v, 1), F(v, 2)) : new Quaternion(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
                if (type == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
                if (type == typeof(Color32)) return (Color32)new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1f);
                if (type == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
                if (type.IsArray)
                {
                    Type et = type.GetElementType();
                    Array arr = Array.CreateInstance(et, v.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement x in v.EnumerateArray()) arr.SetValue(Convert(x, et, root), i++);
                    return arr;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = type.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (JsonElement x in v.EnumerateArray()) list.Add(Convert(x, et, root));
                    return list;
                }
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(type, true);
                foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root);
                return o;
            }
            throw new FormatException("layout: cannot make a " + type.Name + " from " + v.GetRawText());
        }

        // a UnityEvent with the persistent calls of this array (see the top)
        static Events.UnityEventBase MakeEvent(JsonElement v, Type type, GameObject root)
        {
            var ev = (Events.UnityEventBase)Activator.CreateInstance(type, true);
            Type[] eventParams = ev.EventParameters();
            foreach (JsonElement call in v.EnumerateArray())
            {
                string spec = call.ValueKind == JsonValueKind.String ? call.GetString() : Str(call, "call");
                bool fixedArg = call.ValueKind == JsonValueKind.Object && call.TryGetProperty("arg", out _);
                int colon = spec == null ? -1 : spec.LastIndexOf(':');
                int dot = spec == null ? -1 : spec.LastIndexOf('.');
                if (spec == null || !spec.StartsWith("@") || colon < 0 || dot < colon)
                    throw new FormatException("layout: a persistent call is \"@path:Type.Method\", not " + call.GetRawText());
                string path = spec.Substring(1, colon - 1), comp = spec.Substring(colon + 1, dot - colon - 1), name = spec.Substring(dot + 1);
                var target = (Object)(comp == "GameObject" ? Reference(path, typeof(GameObject), root) : Reference(path + ":" + comp, typeof(Component), root));

                MethodInfo method = null;
                object[] args = null;
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Members | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || (fixedArg && method != null)) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (fixedArg)
                        {
                            if (ps.Length != 1) continue;
                            args = new[] { Convert(call.GetProperty("arg"), ps[0].ParameterType, root) };
                        }
                        else if (ps.Length != 0 && (ps.Length != eventParams.Length ||
                                 !Array.TrueForAll(ps, p => p.ParameterType.IsAssignableFrom(eventParams[p.Position]))))
                            continue;
                        if (method == null || ps.Length == 0) method = m;
                    }
                if (method == null)
                    throw new FormatException("layout: " + target.GetType().Name + " has no method " + name + " for " + call.GetRawText());
                ev.m_PersistentCalls.Add(new Events.PersistentCall(target, method, fixedArg ? args : null));
            }
            return ev;
        }

        static object Reference(string spec, Type type, GameObject root)
        {
            string path = spec, comp = null;
            int colon = spec.LastIndexOf(':');
            if (colon >= 0) { path = spec.Substring(0, colon); comp = spec.Substring(colon + 1); }
            Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
            if (t == null) throw new FormatException("layout: no object at @" + path);
            GameObject go = t.gameObject;
            if (comp != null)
            {
                foreach (Component c in go.m_Components)
                    if (c.GetType().Name == comp || c.GetType().FullName == comp) return c;
                throw new FormatException("layout: no " + comp + " on @" + path);
            }
            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object)) return go;
            if (type == typeof(Transform)) return go.transform;
            Component found = go.GetComponent(type);
            if (found == null) throw new FormatException("layout: no " + type.Name + " on @" + path);
            return found;
        }
    }
}
