/*
 * Loads tab-separated config tables from resources into typed record objects and keeps them in
 * per-type caches, reached through one shared instance. getList and getListStringKey check a cache
 * and, on a miss, call the matching Init method. That method loads and parses the bytes under
 * syncRoot, drops duplicate keys and fills the caches. Integer-keyed types are cached in both
 * _configTypeMap and _configMap, while string-keyed types are stored only in _configMapStringKey.
 * Reset empties every cache, so the next request reloads from resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using JDRModel;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public partial class ConfigMgr
    {
        #region 静态操作
        /// <summary>
        /// Created when the class is first used; getInstance returns this same object to every
        /// caller.
        /// </summary>
        private static ConfigMgr Singleton = new ConfigMgr();

        public static ConfigMgr getInstance()
        {
            return Singleton;
        }
        #endregion 静态操作

        /// <summary>
        /// Record lists for integer-keyed types, built from the dictionary's values; getList hands
        /// the cached list out directly rather than a copy.
        /// </summary>
        private Dictionary<Type, ArrayList> _configTypeMap = new Dictionary<Type, ArrayList>();   
        private Dictionary<Type, Dictionary<int, ConfigExtensible>> _configMap = new Dictionary<Type, Dictionary<int, ConfigExtensible>>();
        private Dictionary<Type, Dictionary<string, ConfigExtensibleStringKey>> _configMapStringKey = new Dictionary<Type, Dictionary<string, ConfigExtensibleStringKey>>();

        private object syncRoot = new object();

        public ArrayList getList<T>() where T : ConfigExtensible
        {
            //加载
            Type T_Type = typeof(T);
            ArrayList data = new ArrayList();

            // On a miss TryGetValue sets data to null, so the list built above is discarded and
            // data comes from InitConfig instead.
            if (!_configTypeMap.TryGetValue(T_Type, out data))
            {
                Dictionary<int, ConfigExtensible> dic;
                InitConfig<T>(out data, out dic);
            }

            return data;
        }

        public ArrayList getListStringKey<T>() where T : ConfigExtensibleStringKey
        {
            //加载
            Type T_Type = typeof(T);
            ArrayList data = new ArrayList();

            if (!_configTypeMap.TryGetValue(T_Type, out data))
            {
                Dictionary<string, ConfigExtensibleStringKey> dic;
                InitConfigStringKey<T>(out data,out dic);
            }
            return data;
        }

        private void InitConfig<T>(out ArrayList data, out Dictionary<int, ConfigExtensible> dic) where T : ConfigExtensible
        {
            lock (syncRoot)
            {
                Type T_Type = typeof(T);
                // If loading fails, the method returns right after this with an empty list and
                // dictionary and caches nothing, so a later call tries the load again.
                T[] records = LoadDataArray<T>();
                Dictionary<int, ConfigExtensible> configSet = new Dictionary<int, ConfigExtensible>();
                data = new ArrayList();
                dic = configSet;
                if (records == null)
                    return;
                foreach (T i in records)
                {
                    // Keys come from getEntry; the first record with a key is kept and each later
                    // one is logged and skipped, e.g. entries 5, 7, 5 give two records.
                    if (configSet.ContainsKey(i.getEntry()))
                    {
                        JDRDebug.LogError(string.Format("id:{0} in {1} is exists!", i.getEntry(), T_Type.Name));
                        continue;
                    }

                    configSet.Add(i.getEntry(), i);
                }


                // Another thread may have cached this type already. In that case the stored list
                // is kept and returned as data.
                if (!_configTypeMap.ContainsKey(T_Type))
                {
                    data = new ArrayList(configSet.Values);
                    _configTypeMap.Add(T_Type, data);
                }
                else
                {
                    data = _configTypeMap[T_Type];
                }

                if (!_configMap.ContainsKey(T_Type))
                {
                    _configMap.Add(T_Type, configSet);
                }
            }
        }

        private void InitConfigStringKey<T>(out ArrayList data, out Dictionary<string, ConfigExtensibleStringKey> dic) where T : ConfigExtensibleStringKey
        {
            lock (syncRoot)
            {
                Type T_Type = typeof(T);
                T[] records = LoadDataArrayStringKey<T>();
                Dictionary<string, ConfigExtensibleStringKey> configSet = new Dictionary<string, ConfigExtensibleStringKey>();
                data = new ArrayList();
                dic = configSet;
                if (records == null)
                    return;
                foreach (T i in records)
                {
                    // Uniqueness here is by getStringEntry, though the log message prints
                    // getEntry.
                    if (configSet.ContainsKey(i.getStringEntry()))
                    {
                        JDRDebug.LogError(string.Format("id:{0} in {1} is exists!", i.getEntry(), T_Type.Name));
                        continue;
                    }
                    configSet.Add(i.getStringEntry(), i);
                }
                if (!_configMapStringKey.ContainsKey(T_Type))
                {
                    data = new ArrayList(configSet.Values);
                    _configMapStringKey.Add(T_Type, configSet);
                }
                else
                {
                    // Copies the values of the already cached dictionary into a new list, so each
                    // caller gets its own ArrayList.
                    data = new ArrayList(_configMapStringKey[T_Type].Values);
                }
            }
        }

        public void Reset()
        {
            _configTypeMap.Clear();
            _configMap.Clear();
            _configMapStringKey.Clear();
            // Also clears static values kept by ConfigMgrHelper.
            ConfigMgrHelper.ClearStaticValues();
        }

        public void PreloadImportantConfig()
        {
            // Loads these three tables ahead of first use so later getList calls for them find the
            // cache filled.
            getList<Dungeon_config>();
            getList<StaticInfo_config>();
            getList<Quest_config>();
        }

        #region 加载配置

        protected T[] LoadDataArray<T>() where T : ConfigExtensible
        {
            string typeName = typeof(T).ToString();
            // The first eight characters of the full type name are cut off and the rest forms the
            // file name, e.g. "ABCDEFG.Quest_config" becomes "Configs/Quest_config.tsv"; a full
            // name shorter than eight characters makes Substring throw.
            string resultFileName = "Configs/" + typeName.Substring(8) + ".tsv";
            byte[] txt = LoadText(resourcePath: resultFileName);
            // A missing resource is logged and reported as null, which the Init methods turn into
            // an empty, uncached result.
            if (txt == null)
            {
                JDRDebug.LogError(string.Format("PathCan'tLoad:{0}", resultFileName));
                return null;
            }
            T[] data = LoadDataArrayFromMemery<T>(txt);
            return data;
        }

        protected T[] LoadDataArrayStringKey<T>() where T : ConfigExtensibleStringKey
        {
            string typeName = typeof(T).ToString();
            string resultFileName = "Configs/" + typeName.Substring(8) + ".tsv";
            byte[] txt = LoadText(resourcePath: resultFileName);
            if (txt == null)
            {
                JDRDebug.LogError(string.Format("PathCan'tLoad:{0}", resultFileName));
                return null;
            }
            T[] data = LoadDataArrayFromMemeryStringKey<T>(txt);
            return data;
        }
           
        private byte[] LoadText(string resourcePath)
        {
            // The ".bytes" string is passed to the resource manager together with the path.
            return JDRResourceManager.LoadBytes(resourcePath, ".bytes");
        }

        #endregion 加载

    }
}
