/*
 * Keeps loaded AssetBundles under their names, each with a reference count, dependency names and
 * linked GameObjects. AddAssetBundleCache registers a bundle. A lookup with needObjRefCache adds
 * one reference to it and, recursively, to each dependency, and RemoveAssetBundleCache takes them
 * back along the same graph and stamps the time a count reaches zero. Update checks once a second
 * and unloads released bundles after cacheTime seconds, while ClearCache unloads them at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

public class ResourceCacheManager
{
    /// <summary>
    /// Static, so it pauses the timed unload for every instance; ClearCache still unloads while it
    /// is set.
    /// </summary>
    public static bool IsPauseUpdate = false;
    /// <summary>
    /// Unscaled seconds since the last check; with 0.3-second frames it reads 0.3, 0.6, 0.9, then
    /// 1.2, which runs a check and resets it to 0.
    /// </summary>
    float unload_check_count = 0f;

    //过多久自动卸载资源, 单位 秒
    float cacheTime = 10f;

    // 应该是记录每一张loaded bundle的信息而不是每一种类型的资源信息
    Dictionary<string, LivingBundle> livingBundleRetain = new Dictionary<string, LivingBundle>();

    public ResourceCacheManager()
    {
 
    }

    public Object GetResObjCache(string bundleName, string fileName, bool needObjRefCache)
    {
        LivingBundle living_tmp = null;

        // A miss, or a found bundle without the object, takes no reference; only a hit with
        // needObjRefCache does, and the caller must balance it with RemoveAssetBundleCache for the
        // same name.
        if (livingBundleRetain.TryGetValue(bundleName, out living_tmp))
        {
            Object obj;
            obj = living_tmp.GetObj(fileName);
            if (needObjRefCache && null != obj)
            {
                living_tmp.object_retain_count++;
                if(living_tmp.depends != null)
                {
                    foreach (var name in living_tmp.depends)
                    {
                        AddBundleRef(name);
                    }
                }
            }
            return obj;
        }
        return null;
    }

    public void AddResObjCache(string bundleName, string fileName, Object obj)
    {
        LivingBundle living_tmp = null;
        // A bundle that was never registered is skipped with no message; the error is logged only
        // when the name maps to a null record.
        if (livingBundleRetain.TryGetValue(bundleName, out living_tmp))
        {
            if (null != living_tmp)
            {
                living_tmp.SetObj(fileName, obj);
            }
            else
            {
                GameDebug.LogError("Can not find Bundle : " + bundleName);
            }
        }
    }

    /// <summary>
    /// Counts follow paths, not bundles: if A depends on B and C, and both depend on D, one
    /// reference to A raises D by 2, and RemoveAssetBundleCache lowers it by 2 the same way.
    /// </summary>
    void AddBundleRef(string name)
    {
        LivingBundle living_tmp = null;
        if (livingBundleRetain.TryGetValue(name, out living_tmp))
        {
            living_tmp.object_retain_count++;
            if (living_tmp.depends != null)
            {
                foreach (var dep in living_tmp.depends)
                {
                    AddBundleRef(dep);
                }
            }
        }
        else
        {
            //越低级的包越可能加载失败
            Debug.LogWarning("AddBundleRef Failed: " + name);
        }
    }

    /// <summary>
    /// Like GetResObjCache, but it returns the bundle record itself and takes the reference
    /// whenever the name is found.
    /// </summary>
    public LivingBundle GetAssetBundleCache(string bundleName, bool needObjRefCache)
    {
        LivingBundle living_tmp = null;
        if (livingBundleRetain.TryGetValue(bundleName, out living_tmp))
        {
            if (needObjRefCache)
            {
                living_tmp.object_retain_count++;
                if(living_tmp.depends != null)
                {
                    foreach(var name in living_tmp.depends)
                    {
                        AddBundleRef(name);
                    }
                }
            }

            return living_tmp;
        }
        return null;
    }

    public void AddAssetBundleCache(string bundleName, AssetBundle bundle, string[] depends, bool needCache, bool UseUnloadTrue)
    {
		// The key is the name after ResUpdateTool.FormalPath, while the other methods, including
		// the dependency recursion, look names up exactly as given.
		bundleName = ResUpdateTool.FormalPath (bundleName);
        LivingBundle living_tmp;
        living_tmp = new LivingBundle();
        living_tmp.bundle = bundle;
        living_tmp.name = bundleName;
        living_tmp.depends = depends;
        // Without needCache the count starts at 0 and nothing holds the bundle until a referencing
        // lookup; the dependencies' counts are not raised here.
        if (needCache)
        {
            living_tmp.object_retain_count++;
        }
        living_tmp.UseUnloadTrue = UseUnloadTrue;
        // Dictionary.Add throws if the name is already registered.
        livingBundleRetain.Add(bundleName, living_tmp);
    }

    //获取缓存中的资源数量
    public int GetLivingBundleNum()
    {
        return livingBundleRetain.Count;
    }

    public void ClearCache()
    {
        // Skips the wait, the leaf-last ordering and the per-pass limit, but still keeps bundles
        // with a positive count or a parentBundle.
        CheckAssetBundleUnload(false);
    }

    public void RemoveAssetBundleCache(string bundleName, GameObject linkObj)
    {
        string fullName = bundleName;
        LivingBundle living_tmp = null;
        if (livingBundleRetain.TryGetValue(fullName, out living_tmp))
        {
            // The count is not clamped, so more removes than references leave it negative, which
            // the unload pass treats like zero; each further remove restamps unuseTime.
            living_tmp.object_retain_count--;
            //如果为0，开始计时，过n秒释放
            if (living_tmp.object_retain_count <= 0)
            {
                //不用time.time, 切换后台会暂停游戏
                living_tmp.unuseTime = Time.unscaledTime;
            }
            // The linked object is taken off this bundle here and off each dependency by the
            // recursion below; a mismatch only logs a warning.
            if(null != linkObj)
            {
                if (false == living_tmp.linkObjs.Remove(linkObj))
                {
                    GameDebug.LogWarning("Unload No LinkObj " + fullName);
                }
                if (living_tmp.linkObjs.Count == 0 && living_tmp.object_retain_count > 0)
                {
                    GameDebug.LogWarning("Empty LinkObj " + fullName + "   ref:"+ living_tmp.object_retain_count);
                }
            }
            
            
            if(living_tmp.depends != null)
            {
                for(int i =0; i < living_tmp.depends.Length; i++)
                {
                    RemoveAssetBundleCache(living_tmp.depends[i], linkObj);
                }
            }
        }
        else
        {
            GameDebug.LogWarning("Remove AB Failed: " + fullName);
        }
    }


    /// <summary>
    /// Records obj on the bundle and on every dependency below it without touching any reference
    /// count; an unknown name logs an error and stops that branch.
    /// </summary>
    public void AddLinkAssetBundleRes(string fullBundleName, GameObject obj)
    {
        LivingBundle living_tmp = null;
        if (livingBundleRetain.TryGetValue(fullBundleName, out living_tmp))
        {
            living_tmp.linkObjs.Add(obj);

            if (living_tmp.depends != null)
            {
                for (int i = 0; i < living_tmp.depends.Length; i++)
                {
                    AddLinkAssetBundleRes(living_tmp.depends[i], obj);
                }
            }
        }
        else
        {
            GameDebug.LogError("add AB Link Failed: " + fullBundleName);
        }
    }

    public void Update()
    {
        if (IsPauseUpdate)
            return;

        unload_check_count += Time.unscaledDeltaTime;
        if (unload_check_count < 1)
        {
            return;
        }
        unload_check_count = 0;

        CheckAssetBundleUnload(true);
    }

    //第1个表示是否需要遵循延时卸载规则
    //第2个表示是否需要先卸载有depends的, 先卸载leaf Bundle. 如果为False说明第1轮没有卸载任何bundle
    void CheckAssetBundleUnload(bool needWaitUnuseTime)
    {
        // With A depending on B and both released past cacheTime, one tick unloads A in the first
        // round, and the next tick, finding no bundle with dependencies, unloads B.
        if(needWaitUnuseTime)
        {
            bool lastResult = DoBundleUnload(true,true);
            if(false == lastResult)
            {
                DoBundleUnload(true,false);
            }
        }
        else
        {
            DoBundleUnload(false, true);
        }
    }

    /// <summary>
    /// Returns true when at least one bundle was removed. Keys are gathered and removed after the
    /// loop, because changing the dictionary during enumeration would invalidate the enumerator.
    /// </summary>
    bool DoBundleUnload(bool needWaitUnuseTime, bool isHasDependsAB)
    {
        Dictionary<string, LivingBundle>.Enumerator it = livingBundleRetain.GetEnumerator();
        List<string> needUnloads = new List<string>();
        int unloadBundleNum = 0;
        while (it.MoveNext())
        {
            LivingBundle mArray = it.Current.Value;
            //过多久后自动释放
            //如果资源还在使用中，不卸载
            if (mArray.object_retain_count > 0)
            {
                continue;
            }
            //要先卸载依赖更多的，依赖数量低的放到最后
            if(needWaitUnuseTime && isHasDependsAB)
            {
                if(mArray.depends == null || mArray.depends.Length == 0)
                {
                    continue;
                }
            }
            if (needWaitUnuseTime)
            {
                // A zero unuseTime is not held back; otherwise a bundle released at 100 s with
                // cacheTime 10 stays through 109.9 s and goes on the first pass at or after 110 s.
                if (mArray.unuseTime > 0 && Time.unscaledTime - mArray.unuseTime < cacheTime)
                {
                    continue;
                }
            }
            // A bundle with a parentBundle is never unloaded here, whatever its count.
            if(mArray.parentBundle != null)
            {
                continue;
            }

            // Unload(true) also destroys the assets loaded from the bundle, while Unload(false)
            // leaves them; a record without a bundle is still removed.
            if (null != mArray.bundle)
                mArray.bundle.Unload(mArray.UseUnloadTrue);

            needUnloads.Add(it.Current.Key);
            unloadBundleNum++;
            // Checked after counting, so a timed pass unloads at most 11 bundles; an untimed pass
            // has no limit.
            if (needWaitUnuseTime && unloadBundleNum> 10)
            {
                break;
            }
        }
        int count = needUnloads.Count;
        for (int i = 0; i < count; i++)
        {
            livingBundleRetain.Remove(needUnloads[i]);
        }
        return count > 0;
    }

}
