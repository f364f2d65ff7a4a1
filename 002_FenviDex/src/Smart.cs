/*
 * Stateful path lookup over one static stack of transforms. BeginSearch resets the stack to a
 * root, IN resolves a path from the top node and pushes it, CHILD resolves without pushing, OUT
 * pops and EndSearch clears. The stack is shared by all callers, so searches must not interleave.
 * Lookups on an empty stack log an error and return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Smart
{
    #region Search
    /// <summary>
    /// Search stack: the last element is the node that paths are resolved from.
    /// </summary>
    private static List<Transform> deepSmart = new List<Transform>();
    #endregion
    #region Smart Client
    public Smart()
    {

    }
    /// <summary>
    /// 开始搜索
    /// </summary>
    public static void BeginSearch(MonoBehaviour mono)
    {
        BeginSearch(mono.transform);
    }
    public static void BeginSearch(GameObject obj)
    {
        BeginSearch(obj.transform);
    }
    public static void BeginSearch(Transform tr)
    {
        // Clearing first means a new search discards whatever an earlier one left behind.
        deepSmart.Clear();
        deepSmart.Add(tr);
    }
    /// <summary>
    /// 获取目标子孙节点 位置 "Tr/Tr"
    /// </summary>
    /// <param name="name">"Tr/Tr"</param>
    public static Transform CHILD(string name)
    {
        return CHILD<Transform>(name);
    }
    public static T CHILD<T>(string name) where T : Component
    {
        Transform tr = _in(name);
        if (tr == null)
        {
            return null;
        }
        else
        {
            return tr.GetComponent<T>();
        }
    }

    public static Transform IN(string inner)
    {
        Transform tr = _in(inner);
        if (tr == null)
        {
            return null;
        }
        else
        {
            // Only a successful IN pushes, so callers should call OUT once per successful IN.
            deepSmart.Add(tr);
            return tr;
        }
    }
    /// <summary>
    /// 结束搜索: empties the stack, so the nodes it held are not kept alive.
    /// </summary>
    public static void EndSearch()
    {
        deepSmart.Clear();
    }
    public static void OUT()
    {
        if (deepSmart.Count == 0)
        {
            GameDebug.LogError("Can not Smart out( deepSmart.Count = 0 )");
            return;
        }
        deepSmart.RemoveAt(deepSmart.Count - 1);
    }

    private static Transform _in(string inner)
    {
        if (deepSmart.Count == 0)
        {
            GameDebug.LogError("Can not Smart into( deepSmart.Count = 0 )");
            return null;
        }
        // With Root on top, "A/B" resolves to Root's child A and then A's child B.
        string[] strSplit = inner.Split('/');
        Transform trWatching = deepSmart[deepSmart.Count - 1];
        foreach (var tStr in strSplit)
        {
            trWatching = trWatching.FindChild(tStr);
            if (!trWatching)
            {
                // Builds the stack path for the error message, e.g. "\Root\A".
                string strCur = string.Empty;
                foreach (Transform tTr in deepSmart)
                {
                    strCur = strCur + @"\" + tTr.name;
                }
                GameDebug.LogError("Can not Smart into '" + tStr + "', current is <color=#ffffff>" + strCur + "</color>");
                return null;
            }
        }
        return trWatching;
    }
    #endregion
}
