/*
 * Wraps one LJAttrValue store and maps typed lookups onto LJAttrTypeEnum keys by fixed offsets.
 * Base stats map directly, AbilityType adds 50, and the percentage forms add a further 1000. Put
 * loads network values stored ×1000. GetSendAttrData and CalcAttrValue are overridable hooks that
 * return null and the input unchanged here.
 */
using System;
using System.Collections.Generic;

namespace TalnoTec.IXRANOWorld.CommonData
{
    /// <summary>
    /// 角色属性数据（战斗力相关）
    /// </summary>
    public class LJUnitData
    {
        /// <summary>
        /// 英雄属性数据
        /// </summary>
        public LJAttrValue AttrValue { get; protected set; }

        /// <summary>
        /// Set by callers and not read within this class.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 数值放大倍数
        /// </summary>
        public const int ExpDouble = 1000;

        public LJUnitData()
        {
            AttrValue = new LJAttrValue();
        }

        /// <summary>
        /// 获取属性值/属性原值
        /// </summary>
        public float Get(BaseStatType type)
        {
            return AttrValue.GetValue((LJAttrTypeEnum)type);
        }

        public float Get(AbilityType type)
        {
            // Example: AbilityType.Critical (5) reads key 55.
            return AttrValue.GetValue((LJAttrTypeEnum)((int)type + 50));
        }

        /// <summary>
        /// 获取属性百分比
        /// </summary>
        public float GetRatio(BaseStatType type)
        {
            // Example: base stat 3 reads key 1003. That matches the +1000 keys LJStringToAttr
            // makes for entries with a non-"0" flag.
            return AttrValue.GetValue((LJAttrTypeEnum)((int)type + ExpDouble));
        }

        public float GetRatio(AbilityType type)
        {
            // 1000 + 50, so AbilityType.Critical reads key 1055.
            return AttrValue.GetValue((LJAttrTypeEnum)((int)type + 1050));
        }


        /// <summary>
        /// 添加属性值
        /// </summary>
        public void Add(IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> dict)
        {
            // A null source is ignored.
            if (dict == null)
                return;
            this.AttrValue.AddValue(LJAttrCategoryEnum.Default, dict, null);
        }

        public void Add(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> dict)
        {
            if (dict == null)
                return;
            this.AttrValue.AddValue(LJAttrCategoryEnum.Default, dict, null);
        }


        public void Put(Dictionary<int, long> networkData)
        {
            foreach (KeyValuePair<int, long> pair in networkData)
            {
                // Each long is divided by 1000, so 12345 becomes 12.345. The key is cast
                // unchanged.
                AttrValue.AddValue(LJAttrCategoryEnum.Default, (LJAttrTypeEnum)pair.Key, pair.Value * 1f / ExpDouble, null);
            }
        }

        public virtual Dictionary<int, long> GetSendAttrData()
        {
            // Returns null in the base class.
            return null;
        }

        protected virtual float CalcAttrValue(LJAttrTypeEnum type, float v)
        {
            // Identity in the base class.
            return v;
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            AttrValue.Clear();
        }
    }
}
