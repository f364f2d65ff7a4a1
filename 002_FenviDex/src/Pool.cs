using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps loaded resources (textures of effects, sounds) referenced so they are not dropped and
/// loaded again while they are still wanted. InScene holds them until the scene changes
/// (PageChangeScene calls ClearScene); Unlimited holds them for the whole run. checkExist skips a
/// resource already held, for callers that put the same one in again and again (a sound each time
/// it plays). ResLinkObj is the owner object the pooled textures are linked to.
/// </summary>
public static class Pool
{
    static List<Object> listScene = new List<Object>();
    static List<Object> listUnlimited = new List<Object>();
    static GameObject resLinkObj;

    public static GameObject ResLinkObj
    {
        get
        {
            if (resLinkObj == null)
            {
                resLinkObj = new GameObject("PoolResLink");
                Object.DontDestroyOnLoad(resLinkObj);
            }
            return resLinkObj;
        }
    }

    public static void InScene(Object res, bool checkExist)
    {
        _add(listScene, res, checkExist);
    }

    public static void Unlimited(Object res, bool checkExist)
    {
        _add(listUnlimited, res, checkExist);
    }

    public static void ClearScene()
    {
        listScene.Clear();
    }

    static void _add(List<Object> list, Object res, bool checkExist)
    {
        if (res == null)
            return;
        if (checkExist && list.Contains(res))
            return;
        list.Add(res);
    }
}
