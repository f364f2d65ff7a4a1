/*
 * Loads configuration tables on first use and caches them by row type. getList looks in the list
 * cache and, on a miss, calls InitConfig. InitConfig reads the table's bytes through
 * LoadDataArray, parses them into rows, indexes the rows by entry id, and stores both the list and
 * the id map. A second path does the same for tables whose rows are keyed by string. Loading runs
 * under one lock, and Reset empties all three caches so the next request reads the tables again.
 */
using System;
using System.Collections.Generic;
using FastBuf;
using System.Collections;
using JDRModel;

/// <summary>
/// 配置表管理类
/// </summary>
public partial class ConfigMgr
{
    #region constructor & singleton
    /// <summary>
    /// Created when the class is first used; getInstance hands out this one object, so every caller
    /// shares the same caches.
    /// </summary>
    private static ConfigMgr Singleton = new ConfigMgr();

    public static ConfigMgr getInstance()
    {
        return Singleton;
    }
    #endregion

    // 每个表的List
    private Dictionary<System.Type, System.Collections.ArrayList> _configTypeMap = new Dictionary<System.Type, System.Collections.ArrayList>();
    // 每个表的Map
    private Dictionary<System.Type, Dictionary<int, ConfigExtensible>> _configMap = new Dictionary<System.Type, Dictionary<int, ConfigExtensible>>();
    /// <summary>
    /// String-keyed tables are stored here by row type; InitConfigStringKey fills it.
    /// </summary>
    private Dictionary<System.Type, Dictionary<string, ConfigExtensibleStringKey>> _configMapStringKey = new Dictionary<System.Type, Dictionary<string, ConfigExtensibleStringKey>>();

    // 添加线程锁
    private Object syncRoot = new Object();


    #region public methods:data process
    /// <summary>
    /// The cache check runs outside the lock. If two threads miss together, InitConfig checks again
    /// inside the lock, so the first stored list is kept and both callers get it. When loading
    /// fails nothing is cached, and the next call tries again.
    /// </summary>
    public System.Collections.ArrayList getList<T>() where T : ConfigExtensible
    {
        System.Type classInfo = typeof(T);
        ArrayList list = new System.Collections.ArrayList();
        if (!_configTypeMap.TryGetValue(classInfo, out list))
        {
            Dictionary<int, ConfigExtensible> dicData;
            InitConfig<T>(out list, out dicData);
        }

        return list;
    }

    public System.Collections.ArrayList getListStringKey<T>() where T : ConfigExtensibleStringKey
    {
        System.Type classInfo = typeof(T);
        ArrayList list = new System.Collections.ArrayList();
        if (!_configTypeMap.TryGetValue(classInfo, out list))
        {
            Dictionary<string, ConfigExtensibleStringKey> dicData;
            InitConfigStringKey<T>(out list, out dicData);
        }

        return list;
    }

	private void InitConfig<T>(out ArrayList data, out Dictionary<int, ConfigExtensible> dic) where T : ConfigExtensible
    {
        // Serializes concurrent loads so two threads do not add to the cache dictionaries at the
        // same time.
        lock (syncRoot)
        {
            Type type = typeof(T);
            T[] dataBeans = LoadDataArray<T>();

            Dictionary<int, ConfigExtensible> dicData = new Dictionary<int, ConfigExtensible>();
            ArrayList arrData = new ArrayList();
            dic = dicData;
            data = arrData;

            // A missing or unreadable table yields an empty list and an empty map, and neither is
            // cached.
            if (dataBeans == null)
            {
                return;
            }

            // A repeated entry id is logged and the later row is skipped, so the first row for an
            // id wins.
            foreach (T t in dataBeans)
            {
                if (dicData.ContainsKey(t.getEntry()))
                {
                    JDRDebug.LogError(string.Format("id:{0} in {1} is exists!", t.getEntry(), type.Name));
                    continue;
                }
                dicData.Add(t.getEntry(), t);
            }


            // Another thread may have stored this type while this one waited for the lock. In that
            // case its list is returned and this parse is dropped. A fresh list is built from the
            // id map's values, so it holds one row per distinct id.
            if (!_configTypeMap.ContainsKey(type))
            {
                data = new ArrayList(dicData.Values);
                _configTypeMap.Add(type, data);
            }
            else
            {
                data = _configTypeMap[type];
            }

            if (!_configMap.ContainsKey(type))
            {
                _configMap.Add(type, dicData);
            }
        }
    }

    private void InitConfigStringKey<T>(out ArrayList data, out Dictionary<string, ConfigExtensibleStringKey> dic) where T : ConfigExtensibleStringKey
    {
        lock (syncRoot)
        {
            Type type = typeof(T);
            T[] dataBeans = LoadDataArrayStringKey<T>();

            Dictionary<string, ConfigExtensibleStringKey> dicData = new Dictionary<string, ConfigExtensibleStringKey>();
            ArrayList arrData = new ArrayList();
            dic = dicData;
            data = arrData;

            if (dataBeans == null)
            {
                return;
            }

            // Rows are indexed by their string entry; a repeated key is logged and the later row
            // is skipped.
            foreach (T t in dataBeans)
            {
                if (dicData.ContainsKey(t.getStringEntry()))
                {
                    JDRDebug.LogError(string.Format("id:{0} in {1} is exists!", t.getEntry(), type.Name));
                    continue;
                }
                dicData.Add(t.getStringEntry(), t);
            }

            // Only the first map stored for a type is kept; later calls return a new list over
            // that stored map's values.
            if (!_configMapStringKey.ContainsKey(type))
            {
                data = new ArrayList(dicData.Values);
                _configMapStringKey.Add(type, dicData);
            }
            else
            {
                data = new ArrayList(_configMapStringKey[type].Values);
            }
        }
    }
    #endregion

    /// <summary>
    /// Clears the caches without taking the lock; the next getList for each type reloads it from
    /// resources.
    /// </summary>
    public void Reset()
    {
        _configTypeMap.Clear();
        _configMap.Clear();
        _configMapStringKey.Clear();
    }

    /// <summary>
    /// Loads three tables ahead of time, so their first lookups find them already cached.
    /// </summary>
    public void PreloadImportantConfig()
    {
        getList<Dungeon_config>();
        getList<StaticInfo_config>();
        getList<Quest_config>();
    }

    #region private helpers
    /// <summary>
    /// 读取Table,并根据配具体的Table类型加载数据到指定List中
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    protected T[] LoadDataArray<T>() where T : ConfigExtensible
    {
        // The namespace-qualified type name minus the FastBuf. prefix names the file; for example,
        // FastBuf.Quest_config becomes Configs/Quest_config.tsv. T must therefore be declared in
        // the FastBuf namespace, and a full name shorter than the prefix makes Substring throw.
        string typeStr = typeof(T).ToString();
        typeStr = typeStr.Substring("FastBuf.".Length);
        string resourcePath = "Configs/" + typeStr + ".tsv";

        // A null result is logged with the path and passed back as null, which InitConfig treats
        // as an empty table.
        byte[] fileData = LoadText(resourcePath);
        if (fileData == null)
        {
            JDRDebug.LogError(string.Format("PathCan'tLoad:{0}", resourcePath));
            return null;
        }

        T[] dataArray = LoadDataArrayFromMemery<T>(fileData);

        return dataArray;
    }

    protected T[] LoadDataArrayStringKey<T>() where T : ConfigExtensibleStringKey
    {
        // Builds the resource path the same way as LoadDataArray.
        string typeStr = typeof(T).ToString();
        typeStr = typeStr.Substring("FastBuf.".Length);

        string resourcePath = "Configs/" + typeStr + ".tsv";
        byte[] fileData = LoadText(resourcePath);
        if (fileData == null)
        {
            JDRDebug.LogError(string.Format("PathCan'tLoad:{0}", resourcePath));
            return null;
        }
        T[] dataArray = LoadDataArrayFromMemeryStringKey<T>(fileData);
        return dataArray;
    }

    /// <summary>
    /// 读取指定路径的文件数据
    /// </summary>
    /// <returns></returns>
    private byte[] LoadText(string resourcePath)
    {
        // The .tsv path and the .bytes extension are passed to the resource manager as separate
        // arguments.
        return JDRResourceManager.LoadBytes(resourcePath, ".bytes");
    }
    #endregion
}
