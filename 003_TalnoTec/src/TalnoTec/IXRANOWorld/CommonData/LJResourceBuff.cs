/*
 * Records the attribute amounts contributed by one source, keyed by attribute type. Additions
 * accumulate per type, subtractions delete a type whose amount reaches zero, and whole types can
 * be cleared while the cleared amounts are returned. LJAttrValue and LJResourceBuffCollection use
 * these records both per source and as a combined total.
 */
using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
/// <summary >
/// 记录一种属性缓存的结果
/// </summary>
[Serializable]
public class LJResourceBuff {
    /// <summary>
    /// 属性的值
    /// </summary>
    public Dictionary<LJAttrTypeEnum, float> Records { get; set; }
    /// <summary>
    /// 来源Id
    /// </summary>
    public string SourceId { get; set; }

    public LJResourceBuff(string sourceId) {
        this.Records = new Dictionary<LJAttrTypeEnum, float>();
        this.SourceId = sourceId;
    }
    /// <summary>
    /// 删除，结果为0时移除该属性
    /// </summary>
    public void Remove(LJAttrTypeEnum attrType, float val) {
        // Absent types are ignored, so no negative entry is created; 5 minus 5 removes the key
        // instead of storing 0.
        float value;
        if (!Records.TryGetValue(attrType, out value))
 {
            return;
        }
        value -= val;
        if (LJAttrValue.FloatAreEqual(value, 0)) {
            Records.Remove(attrType);
        }
        else {
            Records[attrType] = value;
        }
    }

    /// <summary>
    /// Deletes the type whatever its amount, returning whether it existed.
    /// </summary>
    public bool Remove(LJAttrTypeEnum attrType)
    {
        return Records.Remove(attrType);
    }

    /// <summary>
    /// Creates the entry or adds to it: 3 then 4 gives 7.
    /// </summary>
    public void Add(LJAttrTypeEnum attrType, float val) {
        float value;
        if (!Records.TryGetValue(attrType, out value)) {
            value = val;
        }
        else {
            value += val;
        }
        Records[attrType] = value;
    }

    public void Foreach(Action<LJAttrTypeEnum, float> action) {
        foreach (var item in Records) {
            action(item.Key, item.Value);
        }
    }

    /// <summary>
    /// 获取所有类型的属性
    /// </summary>
    public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> GetValues() {
        // Returns the live records, so callers that change them while enumerating need a copy.
        return this.Records;
    }

    internal void Add(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values) {
        foreach (var item in values)
 {
            Add(item.Key, item.Value);
        }
    }

    internal void Remove(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values) {
        foreach (var item in values)
 {
            Remove(item.Key, item.Value);
        }
    }

    /// <summary>
    /// 获取指定类型的属性
    /// </summary>

    public float GetValue(LJAttrTypeEnum attrType) {
        float value;
        if (!Records.TryGetValue(attrType, out value)) {
            return 0;
        }

        return value;
    }
    /// <summary>
    /// 删除指定属性的集合，用于清buff缓存
    /// </summary>
    /// <returns>返回已清除的属性</returns>
    public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> Remove(IEnumerable<LJAttrTypeEnum> buffTypes)
    {
        //已清除的属性
        Dictionary<LJAttrTypeEnum, float> dic = new Dictionary<LJAttrTypeEnum, float>();

        // Returns the removed amounts, which callers subtract elsewhere. A type repeated in
        // buffTypes is already gone the second time and is skipped.
        foreach (LJAttrTypeEnum item in buffTypes)
        {
            float value;
            if (!Records.TryGetValue(item, out value))
                continue;
            dic.Add(item, value);
            //清缓存
            Records.Remove(item);
        }

        return dic;
    }
}
}
