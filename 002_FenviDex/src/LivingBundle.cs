/*
 * Cache entry for one loaded AssetBundle: the bundle, its dependency names, a retain count, an
 * idle timer and the objects loaded from it, keyed by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源的一层缓沉cache类，用来存储包的信息,供ResourceCacheManager类调用
/// </summary>
[System.Serializable]
public class LivingBundle
{
    #region Dictionary接口

    public Object GetObj(string key)
    {
        Object obj = null;
        // A missing key returns null.
        resObjDic.TryGetValue(key, out obj);
        return obj;
    }

    public void SetObj(string key, Object obj)
    {
        // Dictionary.Add throws on a duplicate key, so each object name can be set only once.
        resObjDic.Add(key, obj);
    }
    #endregion

    private Dictionary<string, Object> resObjDic = new Dictionary<string, Object>();

    public AssetBundle bundle;               // 从AssetBundle文件中加载出来的包体
    public string[] depends;                // 资源的依赖关系
    public string name="";                   // 资源名称
    public int object_retain_count;         // 资源引用计数, <=0 可卸载
    /// <summary>
    /// -1 is the starting value before any idle time is recorded.
    /// </summary>
    public float unuseTime = -1.0f;           // 资源未使用时间
    public bool UseUnloadTrue = true;         //1层cache读取bundle的时候是否刷新缓存，一般true。
    public List<GameObject> linkObjs = new List<GameObject>();  // AssetBundle资源绑定的对象，当对象被销毁时
    // 资源引用计数减一
    public LivingBundle parentBundle;
}
