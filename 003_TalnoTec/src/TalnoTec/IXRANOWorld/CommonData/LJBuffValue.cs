/*
 * Stores buff levels by buff id, keeping the highest level seen for each id. It can render itself
 * as text and produce a separate copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoTec.IXRANOWorld.CommonData
{
/// <summary>
/// 只存储buff的状态值
/// </summary>
[Serializable]
public class LJBuffValue
{
    /// <summary>
    /// 增益值,key：buff ID、value：buff level
    /// </summary>
    public Dictionary<int, int> BuffValues { get; set; }

    public LJBuffValue()
    {
        this.BuffValues = new Dictionary<int, int>();
    }

    /// <summary>
    /// 获取buff等级
    /// </summary>
    /// <param name="buffId"></param>
    /// <returns></returns>
    public int GetValue(int buffId)
    {
        // A missing id yields level 0.
        int level;
        BuffValues.TryGetValue(buffId, out level);

        return level;
    }

    /// <summary>
    /// 添加/更新buff等级
    /// </summary>
    /// <param name="buffId"></param>
    /// <param name="buffLevel"></param>
    public void AddValue(int buffId, int buffLevel)
    {
        int level;
        // Keeps the higher level: an existing 3 with a new 2 stays 3, and a new 5 replaces it.
        if (!this.BuffValues.TryGetValue(buffId, out level))
        {
            this.BuffValues[buffId] = buffLevel;
        }
        else
        {
            //替换旧的buff
            if (level < buffLevel)
            {
                level = buffLevel;
            }
            this.BuffValues[buffId] = level;
        }
    }

    public override string ToString()
    {
        // Produces "id|level" pairs joined by commas, such as "101|2,205|1".
        var str = this.BuffValues.Select(buff => string.Format("{0}|{1}", buff.Key, buff.Value));

        return string.Join(",", str.ToArray());
    }

    public LJBuffValue Clone()
    {
        // An empty instance clones to null, not to an empty copy.
        if (this.BuffValues == null || this.BuffValues.Count == 0)
        {
            return null;
        }
        LJBuffValue values = new LJBuffValue();

        foreach (var buff in BuffValues)
        {
            values.BuffValues.Add(buff.Key, buff.Value);
        }

        return values;
    }
}
}
