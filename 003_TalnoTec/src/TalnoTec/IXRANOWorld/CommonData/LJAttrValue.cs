/*
 * Keeps a running total per attribute type in Values and, in History, a per-category collection
 * recording how much each source id contributed. Add paths raise the total and then record the
 * same amounts under the category and source, which defaults to DefaultRId when null or empty.
 * Remove paths subtract from the total and the record, or drop a whole source or category by
 * replaying its recorded amounts as subtractions. Most paths update both dictionaries; the public
 * AddValue overloads that take only a list change Values alone. Int-keyed and int-valued overloads
 * cast keys to the attribute enum and values to float.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoTec.IXRANOWorld.CommonData
{
/// <summary>
/// 属性值 的缓存
/// </summary>
[Serializable]
public class LJAttrValue {


    #region Property
    /// <summary>
    /// 缓存所有类型的属性最终结果值
    /// </summary>
    public Dictionary<LJAttrTypeEnum, float> Values { get; set; }

    /// <summary>
    /// 所有属性来源的缓存
    /// </summary>
    public Dictionary<LJAttrCategoryEnum, LJResourceBuffCollection<string>> History { get; set; }

    #endregion

    #region 构造

    /// <summary>
    /// 默认RId
    /// </summary>
    static string DefaultRId = "DefaultRId";

    /// <summary>
    /// Both caches start empty.
    /// </summary>
    public LJAttrValue() {
        this.Values = new Dictionary<LJAttrTypeEnum, float>();
        this.History = new Dictionary<LJAttrCategoryEnum, LJResourceBuffCollection<string>>();
    }

    #endregion 构造

    #region Remove Value

    /// <summary>
    /// Subtracts every amount recorded in the category from the totals, calling removeCall for
    /// each, then drops the category.
    /// </summary>
    public void Remove(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> removeCall) {
        RemoveByHistory(attrCategory, removeCall);
    }

    public void Remove(LJAttrCategoryEnum attrCategory) {
        // Clears the whole category and passes no callback.
        RemoveByHistory(attrCategory, (Action<LJAttrTypeEnum, float>)null);
    }

    /// <summary>
    /// Totals are reduced first; the source record is only touched when the list is non-empty.
    /// </summary>
    public void Remove(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, string rid = null) {
        if (string.IsNullOrEmpty(rid))
            rid = DefaultRId;
        if (Remove(list)) {
            Get(attrCategory).Remove(rid, list);
        }
    }

    public void Remove(LJAttrCategoryEnum attrCategory, string sourceId) {
        RemoveByHistory(attrCategory, sourceId);
    }

    /// <summary>
    /// Clears these types from the source record and subtracts the cleared amounts from the totals:
    /// a source holding Atk 5 with a total of 12 leaves the total at 7. Get creates the category
    /// and source if missing.
    /// </summary>
    public void Remove(LJAttrCategoryEnum attrCategory, IEnumerable<LJAttrTypeEnum> buffTypes, string rid = null) {
        if (buffTypes == null || buffTypes.Count() == 0)
            return;
        //恢复默认值
        if (string.IsNullOrEmpty(rid))
            rid = DefaultRId;
        LJResourceBuff collection = Get(attrCategory).Get(rid);
        //清缓存
        var values = collection.Remove(buffTypes);
        // The source record already lost these types, so this call only lowers the category's
        // combined total.
        Get(attrCategory).Remove(rid, values);

        Remove(values);
    }

    public void Remove(LJAttrCategoryEnum attrCategory, string rid, params LJAttrTypeEnum[] attrTypes) {
        Remove(attrCategory, attrTypes, rid);
    }

    /// <summary>
    /// Drops the types outright from the totals and from every category's sources and combined
    /// total.
    /// </summary>
    public void Remove(params LJAttrTypeEnum[] attrTypes) {
        if (attrTypes == null || attrTypes.Count() == 0) return;
        foreach (var attrType in attrTypes) {
            Values.Remove(attrType);
            foreach (var item in History)
 {
                item.Value.Remove(attrType);
            }
        }
    }

    /// <summary>
    /// Types absent from Values are skipped, so no entry is created; returns true for any non-empty
    /// list even if nothing matched.
    /// </summary>
    private bool Remove(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, Action<LJAttrTypeEnum, float> action = null) {
        if (list == null || list.Count() == 0)
            return false;

        float value;
        foreach (var item in list) {
            if (!Values.TryGetValue(item.Key, out value))
 {
                continue;
            }
            value -= item.Value;
            Values[item.Key] = value;
            if (action != null) {
                action(item.Key, item.Value);
            }
        }
        return true;
    }

    public float Remove(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float val) {
        return Remove(attrCategory, DefaultRId, attrType, val);
    }

    /// <summary>
    /// An absent type leaves the total untouched and returns 0; the history is only changed when
    /// the source record exists.
    /// </summary>
    private float Remove(LJAttrCategoryEnum attrCategory, string rid, LJAttrTypeEnum attrType, float val) {
        float value;
        if (Values.TryGetValue(attrType, out value))
 {
            value -= val;
            Values[attrType] = value;
        }

        RemoveByHistory(attrCategory, rid, attrType, val);
        return value;
    }

    #endregion Remove Value

    #region get value

    /// <summary>
    /// 是否包含的有指定属性
    /// </summary>
    public bool IsContains(LJAttrTypeEnum attrType) {
        return this.Values.ContainsKey(attrType);
    }

    /// <summary>
    /// 获取指定类别的指定属性
    /// </summary>
    public float GetValue(LJAttrCategoryEnum category, LJAttrTypeEnum attrType) {
        // Reads the category's combined total, not one source.
        LJResourceBuffCollection<string> collection;
        if (!this.History.TryGetValue(category, out collection)) {
            return 0;
        }
        return collection.GetValue(attrType);
    }

    /// <summary>
    /// 获取属性加成
    /// </summary>
    /// <param name="baseValue">基础值</param>
    /// <param name="attrType">属性类别</param>
    /// <param name="isValue">是否加法加成类型属性，默认为乘法加成,</param>
    /// <returns>返回对应的类型属性加成值</returns>
    public float GetValue(float baseValue, LJAttrTypeEnum attrType, bool isValue = false) {
        // Returns 0 when there is no bonus, not baseValue. Otherwise base 100 with bonus 0.3 gives
        // 30 in multiplicative mode and 130 in additive mode.
        var add = GetValue(attrType);
        if (FloatAreEqual(add, 0))
            return 0;

        if (isValue) {
            baseValue += add;
        }
        else {
            baseValue *= add;
        }
        return baseValue;
    }

    /// <summary>
    /// 获取指定类别指定来源的指定属性
    /// </summary>
    public float GetValue(LJAttrCategoryEnum category, string rid, LJAttrTypeEnum attrType) {
        LJResourceBuffCollection<string> collection;
        if (!this.History.TryGetValue(category, out collection)) {
            return 0;
        }
        if (string.IsNullOrEmpty(rid))
            rid = DefaultRId;
        return collection.GetValue(rid, attrType);
    }

    /// <summary>
    /// 获取指定类型的属性
    /// </summary>
    public float GetValue(LJAttrTypeEnum attrType) {
        float value = 0;
        if (this.Values.ContainsKey(attrType)) {
            value = Values[attrType];
        }

        return value;
    }

    /// <summary>
    /// Hands out the live dictionary, so changes by the caller alter the totals.
    /// </summary>
    public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> Gets() {
        return this.Values;
    }

    #endregion get value

    #region Add Value

    /// <summary>
    /// A missing type starts from 0: an existing 5 plus 3 gives 8, which is returned.
    /// </summary>
    public float AddValue(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float val, string sourceId = null) {
        float value;
        this.Values.TryGetValue(attrType, out value);
        value += val;
        Values[attrType] = value;


        SaveHistory(attrCategory, attrType, val, sourceId);

        return value;
    }


    /// <summary>
    /// History is only written when the list is non-empty.
    /// </summary>
    public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list, string rid = null) {
        if (AddValue(list)) {
            SaveHistory(attrCategory, rid, list);
        }
    }

    public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, string rid = null) {
        if (AddValue(list)) {
            SaveHistory(attrCategory, rid, list);
        }
    }

    public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<int, int>> list, string rid = null) {
        if (AddValue(list)) {
            SaveHistory(attrCategory, rid, list);
        }
    }

    public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<int, float>> list, string rid = null) {
        if (AddValue(list)) {
            SaveHistory(attrCategory, rid, list);
        }
    }

    /// <summary>
    /// These overloads change only the totals and never touch History.
    /// </summary>
    public bool AddValue(IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list) {
        if (list == null || list.Count() == 0)
            return false;

        float value;
        foreach (var item in list) {
            Values.TryGetValue(item.Key, out value);
            value += item.Value;
            Values[item.Key] = value;
        }

        return true;
    }

    public bool AddValue(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list) {
        if (list == null || list.Count() == 0)
            return false;

        float value;
        foreach (var item in list) {
            Values.TryGetValue(item.Key, out value);
            value += item.Value;
            Values[item.Key] = value;
        }
        return true;
    }

    /// <summary>
    /// Int keys are cast to the attribute enum as they are.
    /// </summary>
    public bool AddValue(IEnumerable<KeyValuePair<int, int>> list) {
        if (list == null || list.Count() == 0)
            return false;

        float value;
        foreach (var item in list) {
            Values.TryGetValue((LJAttrTypeEnum)item.Key, out value);
            value += item.Value;
            Values[(LJAttrTypeEnum)item.Key] = value;
        }
        return true;
    }

    public bool AddValue(IEnumerable<KeyValuePair<int, float>> list) {
        if (list == null || list.Count() == 0)
            return false;

        float value;
        foreach (var item in list) {
            Values.TryGetValue((LJAttrTypeEnum)item.Key, out value);
            value += item.Value;
            Values[(LJAttrTypeEnum)item.Key] = value;
        }
        return true;
    }

    #endregion Add Value

    #region Change

    /// <summary>
    /// Either dictionary may be null, since the helpers return early on null. The source record and
    /// category total subtract remove and then add update, while the totals add update first and
    /// then subtract remove.
    /// </summary>
    public void Change(LJAttrCategoryEnum attrCategory, string resourceId, Dictionary<LJAttrTypeEnum, float> remove, Dictionary<LJAttrTypeEnum, float> update) {
        if (remove == null && update == null)
            return;
        LJResourceBuffCollection<string> collection;
        if (!History.TryGetValue(attrCategory, out collection)) {
            collection = new LJResourceBuffCollection<string>();
            History.Add(attrCategory, collection);
        }
        LJResourceBuff buffResource = collection.Get(resourceId);
        if (remove != null)
            collection.Remove(resourceId, remove);
        if (update != null)
            collection.Add(resourceId, update);

        // Types in remove that have no total are skipped, so a removal never creates a negative
        // entry.
        AddValue(update);
        Remove(remove);
    }

    #endregion Change

    #region Remove History

    /// <summary>
    /// Replays the source's record as subtractions from the totals before deleting the source.
    /// </summary>
    private void RemoveByHistory(LJAttrCategoryEnum attrCategory, string sourceId) {
        LJResourceBuffCollection<string> collection;
        if (this.History.TryGetValue(attrCategory, out collection)) {
            LJResourceBuff buffResource;
            if (collection.TryGetValue(sourceId, out buffResource)) {
                Remove(buffResource.GetValues());
                // ToList snapshots the record, because removing from the collection changes that
                // same record while it is being enumerated.
                collection.Remove(sourceId, buffResource.GetValues().ToList());
                // Removing the key does not touch the category total, which is why the previous
                // line subtracts from it first.
                collection.Remove(sourceId);
            }
        }
    }

    private void RemoveByHistory(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> removeCall) {
        LJResourceBuffCollection<string> collection;
        if (History.TryGetValue(attrCategory, out collection)) {
            foreach (var item in collection) {
                Remove(item.Value.GetValues(), removeCall);
            }
            // The category is dropped only after the loop, since removing during enumeration would
            // throw.
            History.Remove(attrCategory);
        }
    }

    /// <summary>
    /// Only adjusts an existing source record; a missing category or source is ignored.
    /// </summary>
    private void RemoveByHistory(LJAttrCategoryEnum attrCategory, string sourceId, LJAttrTypeEnum attrType,
                                 float val) {
        LJResourceBuffCollection<string> collection;
        if (this.History.TryGetValue(attrCategory, out collection)) {
            LJResourceBuff buffResource;
            if (collection.TryGetValue(sourceId, out buffResource)) {
                collection.Remove(sourceId, attrType, val);
            }
        }
    }

    #endregion Remove History

    #region Save History

    void SaveHistory(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float value, string sourceId) {
        if (string.IsNullOrEmpty(sourceId))
            sourceId = DefaultRId;
        Get(attrCategory).Add(sourceId, attrType, value);
    }

    void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list) {
        if (string.IsNullOrEmpty(sourceId))
            sourceId = DefaultRId;
        Get(attrCategory).Add(sourceId, list);
    }

    void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list) {
        if (string.IsNullOrEmpty(sourceId))
            sourceId = DefaultRId;
        var collection = Get(attrCategory);
        foreach (var item in list)
 {
            collection.Add(sourceId, item.Key, item.Value);
        }
    }

    void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<int, float>> list) {
        if (string.IsNullOrEmpty(sourceId))
            sourceId = DefaultRId;
        var collection = Get(attrCategory);
        foreach (var item in list)
 {
            collection.Add(sourceId, (LJAttrTypeEnum)item.Key, item.Value);
        }
    }

    void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<int, int>> list) {
        if (string.IsNullOrEmpty(sourceId))
            sourceId = DefaultRId;
        var collection = Get(attrCategory);
        foreach (var item in list)
 {
            collection.Add(sourceId, (LJAttrTypeEnum)item.Key, item.Value);
        }
    }

    /// <summary>
    /// Creates the category collection on demand, so lookups through it also leave an empty
    /// collection behind.
    /// </summary>
    LJResourceBuffCollection<string> Get(LJAttrCategoryEnum attrCategory) {
        LJResourceBuffCollection<string> collection;
        if (!this.History.TryGetValue(attrCategory, out collection)) {
            collection = new LJResourceBuffCollection<string>();
            this.History.Add(attrCategory, collection);
        }
        return collection;
    }

    #endregion Save History

    /// <summary>
    /// Empties totals and all history together.
    /// </summary>
    public void Clear() {
        Values.Clear();
        History.Clear();
    }

    #region action
    /// <summary>
    /// Walks the category's combined total; a missing category calls nothing.
    /// </summary>
    public void ForEach(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> action) {
        LJResourceBuffCollection<string> collection;
        if (!History.TryGetValue(attrCategory, out collection))
 {
 }
        else
            collection.Foreach(action);
    }
    #endregion action


    #region float equal
    /// <summary>
    /// Float精度
    /// </summary>
    const float FlOAT_DELTA = 1e-45f;
    /// <summary>
    /// float==
    /// </summary>
    /// <param name="value1"></param>
    /// <param name="value2"></param>
    /// <returns>相等返回true,否则返回false</returns>
    public static bool FloatAreEqual(float value1, float value2) {
        // The delta rounds to the smallest positive float, so in practice this holds only for
        // exactly equal values.
        return (value1 == value2) || ((Math.Abs(value1 - value2) < FlOAT_DELTA));
    }
    /// <summary>
    /// float>
    /// </summary>
    /// <param name="value1"></param>
    /// <param name="value2"></param>
    /// <returns>大于,返回true,否则返回false</returns>
    public static bool FloatGreaterThan(float value1, float value2) {
        return value1 > value2 && !FloatAreEqual(value1, value2);
    }
    #endregion
}
}
