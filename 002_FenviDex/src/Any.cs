/*
 * Static helpers for Unity transform hierarchies and for parsing comma-separated config values.
 * ChangeIsStatic and ChangeLayer apply a flag or layer to a whole subtree, the CHILD overloads all
 * funnel into the generic Transform version that walks a slash path, and FindDeep searches the
 * subtree depth first. NewGameObject creates an object and optionally parents it. The ReadStr
 * methods turn strings such as "1,0.5,0" into a Color, Vector2 or Vector3.
 */
using UnityEngine;

public class Any
{
    public static void ChangeIsStatic(Transform parent, bool bStatic)
    {
        if (parent == null)
        {
            return;
        }
        parent.gameObject.isStatic = bStatic;
        // Enumerating a Transform yields only its direct children, so deeper levels are reached by
        // recursing into any child that has children of its own.
        foreach (Transform tr in parent)
        {
            tr.gameObject.isStatic = bStatic;
            if (tr.childCount > 0)
            {
                ChangeIsStatic(tr, bStatic);
            }
        }
    }
    /// <summary>
    /// Sets the parent's layer, then recurses into every child, so the whole subtree ends up on the
    /// layer; unlike ChangeIsStatic there is no null check.
    /// </summary>
    public static void ChangeLayer(Transform parent, int layer)
    {
        parent.gameObject.layer = layer;
        foreach (Transform tr in parent)
        {
            ChangeLayer(tr, layer);
        }
    }
    public static Transform CHILD(Transform tr, string name)
    {
        return CHILD<Transform>(tr, name);
    }
    public static T CHILD<T>(GameObject obj, string name) where T : Component
    {
        return CHILD<T>(obj.transform, name);
    }
    public static T CHILD<T>(MonoBehaviour mono, string name) where T : Component
    {
        return CHILD<T>(mono.transform, name);
    }
    public static T CHILD<T>(Transform tr, string name) where T : Component
    {
        // Each '/' segment is looked up with FindChild under the previous result, so
        // "Panel/Button" finds Panel under tr and then Button under Panel. A missing segment
        // returns null at once.
        string[] strs = name.Split('/');
        foreach (var st in strs)
        {
            tr = tr.FindChild(st);
            if (!tr)
            {
                return null;
            }
        }
        // Null is also returned when the last node exists but has no component of type T.
        return tr.GetComponent<T>();
    }

    /// <summary>
    /// Pre-order, depth-first search that also tests tr itself; the first match in child order
    /// wins, and null means no node in the subtree has that name.
    /// </summary>
    public static Transform FindDeep(Transform tr, string name)
    {
        if (tr.name == name)
        {
            return tr;
        }
        for (int i = 0; i < tr.childCount; i++)
        {
            var t = FindDeep(tr.GetChild(i), name);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }
    /// <summary>
    /// 创建Object
    /// </summary>
    /// <param name="name">新创建对象的名字</param>
    /// <param name="parent">父节点</param>
    public static GameObject NewGameObject(string name, Transform parent = null)
    {
        GameObject newobj = new GameObject(name);
        if (parent)
        {
            newobj.transform.parent = parent;
        }
        // Runs after reparenting, so it acts on the transform once it already sits under parent.
        UtilSys.JUtil.InitTransform(newobj.transform);
        return newobj;
    }

    public static Color ReadStrColor(string strCol)
    {
        Color col = Color.white;
        // At least three parts are required. "1,0.5,0" gives r=1, g=0.5 and b=0, and alpha keeps
        // the 1 from Color.white. Fewer parts log an error and return white.
        string[] arrPos = strCol.Split(',');
        if (arrPos.Length < 3)
        {
            GameDebug.LogError("Unknown color xml");
            return col;
        }
        col.r = float.Parse(arrPos[0]);
        col.g = float.Parse(arrPos[1]);
        col.b = float.Parse(arrPos[2]);
        if (arrPos.Length > 3)
        {
            col.a = float.Parse(arrPos[3]);
        }
        return col;
    }
    public static Vector2 ReadStrVec2(string strPos)
    {
        string[] arrPos = strPos.Split(',');
        // Exactly two parts are required. Parsing uses the invariant culture, so '.' is the
        // decimal separator: "1.5,2" gives (1.5, 2). A non-numeric part makes float.Parse throw.
        if (arrPos.Length != 2)
        {
            GameDebug.LogError("Unknown vector2 xml");
            return Vector2.zero;
        }
        return new Vector2(float.Parse(arrPos[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(arrPos[1], System.Globalization.CultureInfo.InvariantCulture));
    }
    public static Vector3 ReadStrVec3(string strPos)
    {
        string[] arrPos = strPos.Split(',');
        // Exactly three parts are required, e.g. "0,1.5,-2" gives (0, 1.5, -2). Any other count
        // logs an error and returns zero.
        if (arrPos.Length != 3)
        {
            GameDebug.LogError("Unknown vector3 xml");
            return Vector3.zero;
        }
        return new Vector3(float.Parse(arrPos[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(arrPos[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(arrPos[2], System.Globalization.CultureInfo.InvariantCulture));
    }
}
