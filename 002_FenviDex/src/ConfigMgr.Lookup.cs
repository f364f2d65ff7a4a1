using System.Collections;
using System.Collections.Generic;
using FastBuf;

/// <summary>
/// The rest of ConfigMgr: lookup by key and the parsing of a table file. A table is loaded on its
/// first use; a table that cannot be loaded gives null rows and is tried again on the next use.
/// </summary>
public partial class ConfigMgr
{
    /// <summary>
    /// The row with this key, or null when the table has no such row or cannot be loaded.
    /// </summary>
    public T getByEntry<T>(int entry) where T : ConfigExtensible
    {
        Dictionary<int, ConfigExtensible> dicData;
        if (!_configMap.TryGetValue(typeof(T), out dicData))
        {
            getList<T>();
            if (!_configMap.TryGetValue(typeof(T), out dicData))
                return null;
        }
        ConfigExtensible config;
        return dicData.TryGetValue(entry, out config) ? config as T : null;
    }

    /// <summary>
    /// The row of a string-keyed table with this key, or null.
    /// </summary>
    public T getByEntryStringKey<T>(string entry) where T : ConfigExtensibleStringKey
    {
        Dictionary<string, ConfigExtensibleStringKey> dicData;
        if (!_configMapStringKey.TryGetValue(typeof(T), out dicData))
        {
            getListStringKey<T>();
            if (!_configMapStringKey.TryGetValue(typeof(T), out dicData))
                return null;
        }
        ConfigExtensibleStringKey config;
        return entry != null && dicData.TryGetValue(entry, out config) ? config as T : null;
    }

    /// <summary>
    /// The first row of a table (the one-row tables such as static_var_config), or null when the
    /// table is empty or missing.
    /// </summary>
    public T GetFirstKey<T>() where T : ConfigExtensible
    {
        ArrayList list = getList<T>();
        return list != null && list.Count > 0 ? list[0] as T : null;
    }

    /// <summary>
    /// Parses a table file (UTF-8, one row a line, cells split by tabs) into rows; the battle
    /// library's ConfigMgr does the parsing, so both read a table the same way.
    /// </summary>
    protected T[] LoadDataArrayFromMemery<T>(byte[] fileData) where T : ConfigExtensible
    {
        return TalnoTec.IXRANOWorld.CommonData.ConfigMgr.LoadDataArrayFromMemery<T>(fileData);
    }

    protected T[] LoadDataArrayFromMemeryStringKey<T>(byte[] fileData) where T : ConfigExtensibleStringKey
    {
        return TalnoTec.IXRANOWorld.CommonData.ConfigMgr.LoadDataArrayFromMemeryStringKey<T>(fileData);
    }
}
