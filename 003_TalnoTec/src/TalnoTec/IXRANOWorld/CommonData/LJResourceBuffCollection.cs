/*
 * Maps source ids to their attribute records and keeps a separate combined record, resourceAll,
 * that each add and remove here updates in step with the source. Totals are read from that
 * combined record rather than summed from the sources. Removing a key through the inherited
 * dictionary methods leaves the combined record unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoTec.IXRANOWorld.CommonData
{
[Serializable]
public class LJResourceBuffCollection<T> : Dictionary<T, LJResourceBuff> {

    #region Property

    /// <summary>
    /// 主管显示属性的总值
    /// </summary>
    private LJResourceBuff resourceAll = new LJResourceBuff("All");
    #endregion Property

    #region add

    /// <summary>
    /// Creates the source record if needed, then adds the amount to it and to the total.
    /// </summary>
    public void Add(T resourceId, LJAttrTypeEnum attrType, float value) {
        LJResourceBuff buffResource = Get(resourceId);
        buffResource.Add(attrType, value);
        this.resourceAll.Add(attrType, value);
    }

    public void Add(T resourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values) {
        if (values == null || values.Count() == 0)
            return;
        LJResourceBuff buffResource = Get(resourceId);
        buffResource.Add(values);
        this.resourceAll.Add(values);
    }

    #endregion add

    #region remove

    /// <summary>
    /// Get creates an empty source if missing; the total is reduced either way.
    /// </summary>
    public void Remove(T resourceId, LJAttrTypeEnum attrType, float value) {
        Get(resourceId).Remove(attrType, value);
        this.resourceAll.Remove(attrType, value);
    }

    public void Remove(T resourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values) {
        if (values == null || values.Count() == 0)
            return;
        LJResourceBuff buffResource = Get(resourceId);
        buffResource.Remove(values);
        this.resourceAll.Remove(values);
    }

    /// <summary>
    /// Drops the type from every source and from the total, whatever the amounts.
    /// </summary>
    public void Remove(LJAttrTypeEnum attrType) {
        foreach (var buffResource in this.Values) {
            buffResource.Remove(attrType);
        }
        this.resourceAll.Remove(attrType);
    }

    #endregion remove

    #region get

    /// <summary>
    /// Missing sources are created and stored, named by the id's ToString.
    /// </summary>
    public LJResourceBuff Get(T resourceId) {
        LJResourceBuff buffResource;
        if (!TryGetValue(resourceId, out buffResource)) {
            buffResource = new LJResourceBuff(resourceId.ToString());
            base[resourceId] = buffResource;
        }
        return buffResource;
    }

    /// <summary>
    /// Reads the combined record, so it reflects only changes made through this class.
    /// </summary>
    public float GetValue(LJAttrTypeEnum attrType) {
        return this.resourceAll.GetValue(attrType);
    }

    /// <summary>
    /// Unlike Get, a missing source returns 0 and is not created.
    /// </summary>
    public float GetValue(T rid, LJAttrTypeEnum attrType) {
        LJResourceBuff resource;
        if (!base.TryGetValue(rid, out resource)) {
            return 0;
        }

        return resource.GetValue(attrType);
    }

    #endregion get

    #region action
    /// <summary>
    /// Visits the combined totals, not the individual sources.
    /// </summary>
    public void Foreach(Action<LJAttrTypeEnum, float> action) {
        resourceAll.Foreach(action);
    }
    #endregion
}
}
