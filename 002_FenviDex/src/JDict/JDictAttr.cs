/*
 * Tracks attribute bonuses. LJAttrValue keeps a running total for each attribute type in Values.
 * Beside that, History holds one LJResourceBuffCollection per category. Each collection holds one
 * LJResourceBuff record per source id, plus an aggregate that follows the sum of its records. Add
 * paths update the totals first and then write the same amounts into History. Remove paths
 * subtract from both, and the methods here are what keep the two dictionaries in step. The file
 * also keeps the highest level seen for each buff id, wraps unit attributes behind offset-coded
 * keys, and parses "key|flag|value" strings into attribute maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JClass;

namespace JDict
{
    #region 巅峰奖杯相关
    public class JDictTrainingAchEffInfo
    {
        public List<JDictTrainingAchEffElt> m_listElt;
        public short m_sUnitID;

        /// <summary>
        /// Starts with unit id -1 and an empty element list, so m_listElt is not null after
        /// construction.
        /// </summary>
        public JDictTrainingAchEffInfo()
        {
            m_sUnitID = -1;
            m_listElt = new List<JDictTrainingAchEffElt>();
        }
    }
#endregion


    #region 属性加成
    [System.Serializable]
    public class LJAttrValue
    {
        /// <summary>
        /// FloatAreEqual uses this as its threshold; it is so small that in practice only
        /// near-identical floats compare equal.
        /// </summary>
        private const float FlOAT_DELTA = 1e-45f;

        /// <summary>
        /// Used as the source id whenever a caller passes a null or empty rid or sourceId, so
        /// unattributed amounts in a category all pile into one shared record.
        /// </summary>
        private static string DefaultRId = "DefaultRId";

        public LJAttrValue()
        {
            // Values and History are created together here and emptied together by Clear.
            this.Values = new Dictionary<LJAttrTypeEnum, float>();
            this.History = new Dictionary<LJAttrCategoryEnum, LJResourceBuffCollection<string>>();
        }

        /// <summary>
        /// Running total for each attribute type over every category and source. Subtraction never
        /// deletes a key here, so a type can stay present with a value of 0.
        /// </summary>
        public Dictionary<LJAttrTypeEnum, float> Values { get; set; }

        /// <summary>
        /// Per-category breakdown of where the totals came from, keyed by source id inside each
        /// collection.
        /// </summary>
        public Dictionary<LJAttrCategoryEnum, LJResourceBuffCollection<string>> History { get; set; }

        /// <summary>
        /// Drops the whole category: subtracts every record's amounts from the totals, calls
        /// removeCall once for each subtracted pair, then removes the category from History.
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> removeCall)
        {
            this.RemoveByHistory(attrCategory, removeCall);
        }

        /// <summary>
        /// 按照attrCategory数值类型移除
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory)
        { 
            this.RemoveByHistory(attrCategory, (Action<LJAttrTypeEnum, float>)null);
        }

        /// <summary>
        /// The history record is only touched when the list is non-empty, because the private
        /// Remove(list) returns false for null or empty input. Get creates the category if it is
        /// missing.
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, string rid = null)
        {
            if (string.IsNullOrEmpty(rid))
            {
                rid = LJAttrValue.DefaultRId;
            }

            if (this.Remove(list))
            {
                this.Get(attrCategory).Remove(rid, list);
            }
        }

        public void Remove(LJAttrCategoryEnum attrCategory, string sourceId)
        {
            this.RemoveByHistory(attrCategory, sourceId);
        }

        /// <summary>
        /// Pulls the listed types out of the source's record entirely and then subtracts the
        /// amounts it found from the aggregate and the totals. For example, a record {A:3, B:2}
        /// with buffTypes [A] yields removes {A:3}. The aggregate's A then drops by 3, and
        /// Values[A] drops by 3. B is left untouched.
        /// </summary>
        public void Remove(LJAttrCategoryEnum attrCategory, IEnumerable<LJAttrTypeEnum> buffTypes, string rid = null)
        {
            if (buffTypes == null || buffTypes.Count() == 0)
            {
                return;
            }

            if (string.IsNullOrEmpty(rid))
            {
                rid = LJAttrValue.DefaultRId;
            }

            // Get creates an empty record if the source has none, in which case removes comes back
            // empty and nothing changes.
            var buffs = this.Get(attrCategory).Get(rid);
            var removes = buffs.Remove(buffTypes);
            // The record has already lost these keys, so this call in practice only lowers the
            // category aggregate.
            this.Get(attrCategory).Remove(rid, removes);
            this.Remove(removes);
        }

        public void Remove(LJAttrCategoryEnum attrCategory, string rid, params LJAttrTypeEnum[] attrTypes)
        {
            this.Remove(attrCategory, attrTypes, rid);
        }

        /// <summary>
        /// Deletes the types outright from the totals and from every record and aggregate of every
        /// category, whatever their amounts.
        /// </summary>
        public void Remove(params LJAttrTypeEnum[] attrTypes)
        {
            if (attrTypes == null || attrTypes.Count() == 0)
            {
                return;
            }

            foreach (var attrType in attrTypes)
            {
                this.Values.Remove(attrType);
                foreach (var item in this.History)
                {
                    item.Value.Remove(attrType);
                }
            }
        }

        /// <summary>
        /// Subtracts each pair from the totals, skipping types that have no total yet. For example,
        /// Values[A]=5 with list {A:2} leaves A at 3. The return value is true for any non-empty
        /// list, even if no key matched, and callers use it to decide whether to update History.
        /// </summary>
        private bool Remove(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, Action<LJAttrTypeEnum, float> action = null)
        {
            if (list == null || list.Count() == 0)
            {
                return false;
            }

            float val;
            foreach (var data in list)
            {
                if (!this.Values.TryGetValue(data.Key, out val))
                {
                    continue;
                }

                val -= data.Value;
                this.Values[data.Key] = val;
                if (action != null)
                {
                    action(data.Key, data.Value);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the new total for the type, or 0 if it had no total (TryGetValue leaves value at
        /// 0). The history side goes through RemoveByHistory, which only adjusts an existing
        /// DefaultRId record.
        /// </summary>
        public float Remove(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float val)
        {
            return this.Remove(attrCategory, DefaultRId, attrType, val);
        }

        private float Remove(LJAttrCategoryEnum attrCategory, string rid, LJAttrTypeEnum attrType, float val)
        {
            float value;
            if (this.Values.TryGetValue(attrType, out value))
            {
                value -= val;
                this.Values[attrType] = value;
            }

            this.RemoveByHistory(attrCategory, rid, attrType, val);

            return value;
        }

        /// <summary>
        /// Looks only at the totals, so a type whose bonuses were all subtracted back to 0 still
        /// counts as contained.
        /// </summary>
        public bool IsContains(LJAttrTypeEnum attrType)
        {
            return this.Values.ContainsKey(attrType);
        }

        /// <summary>
        /// 获取该类别buff指定属性总值
        /// </summary>
        public float GetValue(LJAttrCategoryEnum category, LJAttrTypeEnum attrType)
        {
            LJResourceBuffCollection<string> buffs;
            // A category that was never added to reads as 0 instead of being created.
            if (!this.History.TryGetValue(category, out buffs))
            {
                return 0;
            }

            return buffs.GetValue(attrType);
        }



        /// <summary>
        /// 根据增幅类型倍率增益基础属性
        /// </summary>
        public float GetValue(float baseValue, LJAttrTypeEnum attrType, bool isValue = false)
        {
            // When the total is 0 the result is 0, not baseValue. Otherwise a flat bonus is added
            // and a ratio is multiplied in. For example, base 100 with total 0.2 gives 20, or
            // 100.2 with isValue true.
            var val = this.GetValue(attrType);
            if (LJAttrValue.FloatAreEqual(val, 0))
            {
                return 0;
            }

            if (isValue)
            {
                baseValue = baseValue + val;
            }
            else
            {
                baseValue = baseValue * val;
            }

            return baseValue;
        }

        /// <summary>
        /// 获取resourceId加的buff指定属性值
        /// </summary>
        public float GetValue(LJAttrCategoryEnum category, string rid, LJAttrTypeEnum attrType)
        {
            LJResourceBuffCollection<string> buffs;
            if (!this.History.TryGetValue(category, out buffs))
            {
                return 0;
            }

            // Null or empty rid reads the shared default record, matching how the add paths store
            // such amounts.
            if (string.IsNullOrEmpty(rid))
            {
                rid = LJAttrValue.DefaultRId;
            }

            return buffs.GetValue(rid, attrType);
        }

        /// <summary>
        /// 返回总属性值（不区分加成id）
        /// </summary>

        public float GetValue(LJAttrTypeEnum attrType)
        {
            var val = 0f;
            if (this.Values.ContainsKey(attrType))
            {
                val = this.Values[attrType];
            }

            return val;
        }

        /// <summary>
        /// Hands out the live Values dictionary, so callers see later changes and must not
        /// enumerate it while this object is being modified.
        /// </summary>
        public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> Gets()
        {
            return this.Values;
        }

        /// <summary>
        /// 返回最终属性值
        /// </summary>
        public float AddValue(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float val, string sourceId = null)
        {
            float value;
            this.Values.TryGetValue(attrType, out value);
            value += val;
            this.Values[attrType] = value;
            this.SaveHistory(attrCategory, attrType, val, sourceId);
            return value;
        }

        /// <summary>
        /// Totals are added first; history is saved only if the list was non-null and non-empty.
        /// </summary>
        public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list, string rid = null)
        {
            if (this.AddValue(list))
            {
                this.SaveHistory(attrCategory, rid, list);
            }
        }

        public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list, string rid = null)
        {
            if (this.AddValue(list))
            {
                this.SaveHistory(attrCategory, rid, list);
            }
        }

        /// <summary>
        /// Integer keys are cast to LJAttrTypeEnum both in the totals and in the history record.
        /// </summary>
        public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<int, int>> list, string rid = null)
        {
            if (this.AddValue(list))
            {
                this.SaveHistory(attrCategory, rid, list);
            }
        }

        public void AddValue(LJAttrCategoryEnum attrCategory, IEnumerable<KeyValuePair<int, float>> list, string rid = null)
        {
            if (this.AddValue(list))
            {
                this.SaveHistory(attrCategory, rid, list);
            }
        }

        public bool AddValue(IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list)
        {
            if (list == null || list.Count() == 0)
            {
                return false;
            }

            float val;
            foreach (var data in list)
            {
                // A missing key leaves val at 0, so the first amount for a type becomes its total.
                this.Values.TryGetValue(data.Key, out val);
                val += data.Value;
                this.Values[data.Key] = val;
            }

            return true;
        }

        public bool AddValue(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list)
        {
            if (list == null || list.Count() == 0)
            {
                return false;
            }

            float val;
            foreach (var data in list)
            {
                this.Values.TryGetValue(data.Key, out val);
                val += data.Value;
                this.Values[data.Key] = val;
            }

            return true;
        }

        public bool AddValue(IEnumerable<KeyValuePair<int, int>> list)
        {
            if (list == null || list.Count() == 0)
            {
                return false;
            }

            float val;
            foreach (var data in list)
            {
                this.Values.TryGetValue((LJAttrTypeEnum)data.Key, out val);
                val += data.Value;
                this.Values[(LJAttrTypeEnum)data.Key] = val;
            }

            return true;
        }

        public bool AddValue(IEnumerable<KeyValuePair<int, float>> list)
        {
            if (list == null || list.Count() == 0)
            {
                return false;
            }

            float val;
            foreach (var data in list)
            {
                this.Values.TryGetValue((LJAttrTypeEnum)data.Key, out val);
                val += data.Value;
                this.Values[(LJAttrTypeEnum)data.Key] = val;
            }

            return true;
        }

        /// <summary>
        /// Ensures the category exists, then swaps the source's contribution. The amounts in remove
        /// are subtracted from the record and aggregate, and the amounts in update are added. The
        /// totals then get the same changes. Either dictionary may be null, because every callee
        /// returns early on null input. Only when both are null does the method do nothing.
        /// </summary>
        public void Change(LJAttrCategoryEnum attrCategory, string resourceId, Dictionary<LJAttrTypeEnum, float> remove, Dictionary<LJAttrTypeEnum, float> update)
        {
            if (remove == null && update == null)
            {
                return;
            }

            LJResourceBuffCollection<string> buffs;
            if (!this.History.TryGetValue(attrCategory, out buffs))
            {
                buffs = new LJResourceBuffCollection<string>();
                this.History.Add(attrCategory, buffs);
            }

            var resource = buffs.Get(resourceId);
            buffs.Remove(resourceId, remove);
            buffs.Add(resourceId, update);

            this.AddValue(update);
            this.Remove(remove);
        }

        /// <summary>
        /// Subtracts the source's amounts from the totals, from its record and from the aggregate,
        /// and only then drops the record. Removing the dictionary entry alone would leave the
        /// aggregate unchanged.
        /// </summary>
        private void RemoveByHistory(LJAttrCategoryEnum attrCategory, string sourceId)
        {
            LJResourceBuffCollection<string> buffs;
            if (!this.History.TryGetValue(attrCategory, out buffs))
            {
                return;
            }

            LJResourceBuff buff;
            if (!buffs.TryGetValue(sourceId, out buff))
            {
                return;
            }

            this.Remove(buff.GetValues());
            // ToList snapshots the pairs first, because the record's Remove edits the same Records
            // dictionary that GetValues returns.
            buffs.Remove(sourceId, buff.GetValues().ToList());
            buffs.Remove(sourceId);
        }

        private void RemoveByHistory(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> removeCall)
        {
            LJResourceBuffCollection<string> buffs;
            if (!this.History.TryGetValue(attrCategory, out buffs))
            {
                return;
            }
            // Enumerates only the per-source records; the aggregate is not a dictionary entry, so
            // amounts are not subtracted twice.
            foreach (var item in buffs)
            {
                this.Remove(item.Value.GetValues(), removeCall);
            }
            this.History.Remove(attrCategory);
        }

        /// <summary>
        /// Adjusts the source record and the category aggregate. The caller is responsible for the totals.
        /// </summary>
        private void RemoveByHistory(LJAttrCategoryEnum attrCategory, string sourceId, LJAttrTypeEnum attrType, float val)
        {
            LJResourceBuffCollection<string> buffs;
            if (!this.History.TryGetValue(attrCategory, out buffs))
            {
                return;
            }

            LJResourceBuff buff;
            // The record is looked up here rather than through Get, so a missing source is not
            // created as an empty record.
            if (!buffs.TryGetValue(sourceId, out buff))
            {
                return;
            }

            buffs.Remove(sourceId, attrType, val);
        }

        /// <summary>
        /// 存储technologyStatHistory
        /// </summary>
        private void SaveHistory(LJAttrCategoryEnum attrCategory, LJAttrTypeEnum attrType, float value, string sourceId)
        {
            // The category is created on demand, so saving into a new category needs no setup.
            var category = this.Get(attrCategory);

            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = LJAttrValue.DefaultRId;
            }

            category.Add(sourceId, attrType, value);
        }

        private void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> list)
        {
            var buffs = this.Get(attrCategory);

            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = LJAttrValue.DefaultRId;
            }

            buffs.Add(sourceId, list);
        }

        private void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> list)
        {
            var buffs = this.Get(attrCategory);

            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = LJAttrValue.DefaultRId;
            }

            // Get creates the source's record if absent; each pair is then added one by one, which
            // updates both the record and the aggregate.
            var buff = buffs.Get(sourceId);
            foreach (var data in list)
            {
                buffs.Add(sourceId, (LJAttrTypeEnum)data.Key, data.Value);
            }
        }

        private void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<int, float>> list)
        {
            var buffs = this.Get(attrCategory);

            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = LJAttrValue.DefaultRId;
            }

            var buff = buffs.Get(sourceId);
            foreach (var data in list)
            {
                buffs.Add(sourceId, (LJAttrTypeEnum)data.Key, data.Value);
            }
        }

        private void SaveHistory(LJAttrCategoryEnum attrCategory, string sourceId, IEnumerable<KeyValuePair<int, int>> list)
        {
            var buffs = this.Get(attrCategory);

            if (string.IsNullOrEmpty(sourceId))
            {
                sourceId = LJAttrValue.DefaultRId;
            }

            var buff = buffs.Get(sourceId);
            foreach (var data in list)
            {
                buffs.Add(sourceId, (LJAttrTypeEnum)data.Key, data.Value);
            }
        }

        /// <summary>
        /// Lazy accessor: a missing category is created and stored, so reads made through it have
        /// the side effect of adding entries to History.
        /// </summary>
        private LJResourceBuffCollection<string> Get(LJAttrCategoryEnum attrCategory)
        {
            LJResourceBuffCollection<string> buffs;
            if (!this.History.TryGetValue(attrCategory, out buffs))
            {
                buffs = new LJResourceBuffCollection<string>();
                this.History.Add(attrCategory, buffs);
            }

            return buffs;
        }

        public void Clear()
        {
            this.Values.Clear();
            this.History.Clear();
        }

        /// <summary>
        /// Visits the category's aggregate, one call per attribute type with the summed amount over
        /// all sources, not each source separately.
        /// </summary>
        public void ForEach(LJAttrCategoryEnum attrCategory, Action<LJAttrTypeEnum, float> action)
        {
            LJResourceBuffCollection<string> buffs;
            if (!this.History.TryGetValue(attrCategory, out buffs))
            {
                return;
            }

            buffs.Foreach(action);
        }

        public static bool FloatAreEqual(float value1, float value2)
        {
            // Exact equality is checked first, and then a difference below FlOAT_DELTA also counts
            // as equal.
            return value1 == value2 || Math.Abs(value1 - value2) < FlOAT_DELTA;
        }

        public static bool FloatGreaterThan(float value1, float value2)
        {
            // True only when value1 is larger by more than the equality threshold.
            return value1 > value2 && !FloatAreEqual(value1, value2);
        }
    }

    /// <summary>
    /// 资源属性-
    /// 加上buff时，T作为key，保存一份到本地记录
    /// 当修改未字典，或删除key时，同步records
    /// 
    /// 主要用于加成属性 
    /// </summary>
    [System.Serializable]
    public class LJResourceBuffCollection<T> : Dictionary<T, LJResourceBuff>
    {
        //所有资源的属性汇总
        private LJResourceBuff resourceAll = new LJResourceBuff("All");
        /// <summary>
        /// Besides the per-source entries of the dictionary itself, the collection holds
        /// resourceAll, which is not an entry. Every Add and Remove overload here applies the same
        /// amount to both, so the aggregate follows the sum of the records. Dictionary.Remove(key)
        /// from the base class bypasses this.
        /// </summary>
        public LJResourceBuffCollection()
        {
        }

        //增加属性
        public void Add(T resourceId, LJAttrTypeEnum attrType, float value)
        {
            // The record is created on first use, so adding to an unknown source never fails.
            var resource = this.Get(resourceId);

            resource.Add(attrType, value);
            this.resourceAll.Add(attrType, value);
        }

        //增加属性
        public void Add(T resourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            if (values == null || values.Count() == 0)
            {
                return;
            }
            var resource = this.Get(resourceId);

            resource.Add(values);
            this.resourceAll.Add(values);
        }

        /// <summary>
        /// 移除某条记录
        /// </summary>
        public void Remove(T resourceId, LJAttrTypeEnum attrType, float value)
        { 
            // Applies the same subtraction to the record and the aggregate. Each drops the type
            // once its value reaches 0.
            this.Get(resourceId).Remove(attrType, value);
            this.resourceAll.Remove(attrType, value);
        }

        /// <summary>
        /// 移除某条记录
        /// </summary>
        public void Remove(T resourceId, IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            if (values == null || values.Count() == 0)
            {
                return;
            }

            var resource = this.Get(resourceId);

            resource.Remove(values);
            this.resourceAll.Remove(values);
        }

        /// <summary>
        /// Deletes the type from every record and the aggregate regardless of amount.
        /// </summary>
        public void Remove(LJAttrTypeEnum attrType)
        {
            foreach (var resource in this.Values)
            {
                resource.Remove(attrType);
            }

            this.resourceAll.Remove(attrType);
        }

        public LJResourceBuff Get(T resourceId)
        {
            LJResourceBuff resource;
            if (!this.TryGetValue(resourceId, out resource))
            {
                // The new record takes the id's string form as its SourceId.
                resource = new LJResourceBuff(resourceId.ToString());
                this[resourceId] = resource;
            }

            return resource;
        }

        /// <summary>
        /// 获取属性总值
        /// </summary>
        public float GetValue(LJAttrTypeEnum attrType)
        {
            // Reads the aggregate, so this is the sum over all sources in the collection.
            return this.resourceAll.GetValue(attrType);
        }

        /// <summary>
        /// 获取rid的单个属性值
        /// </summary>
        public float GetValue(T rid, LJAttrTypeEnum attrType)
        {
            LJResourceBuff item;
            if (!this.TryGetValue(rid, out item))
            {
                return 0;
            }

            return item.GetValue(attrType);
        }

        public void Foreach(Action<LJAttrTypeEnum, float> action)
        {
            this.resourceAll.Foreach(action);
        }
    }

    /// <summary>
    /// 资源属性
    /// </summary>
    [System.Serializable]
    public class LJResourceBuff
    {
        public LJResourceBuff(string sourceId)
        {
            this.Records = new Dictionary<LJAttrTypeEnum, float>();
            this.SourceId = sourceId;
        }

        public Dictionary<LJAttrTypeEnum, float> Records { get; set; }

        public string SourceId { get; set; }

        /// <summary>
        /// Subtracts from an existing entry and deletes the entry if the result compares equal to
        /// 0. For example, 5 minus 5 removes it, while 5 minus 2 leaves 3. Negative results are
        /// kept. A type with no entry is ignored.
        /// </summary>
        public void Remove(LJAttrTypeEnum attrType, float val)
        {
            float value;
            if (!this.Records.TryGetValue(attrType, out value))
            {
                return;
            }

            value -= val;

            if (LJAttrValue.FloatAreEqual(value, 0))
            {
                this.Records.Remove(attrType);
            }
            else
            {
                this.Records[attrType] = value;
            }
        }

        public bool Remove(LJAttrTypeEnum attrType)
        {
            return this.Records.Remove(attrType);
        }

        public void Add(LJAttrTypeEnum attrType, float val)
        {
            float value;
            // First amount for a type is stored as is; later ones accumulate.
            if (!this.Records.TryGetValue(attrType, out value))
            {
                value = val;
            }
            else
            {
                value += val;
            }

            this.Records[attrType] = value;
        }

        public void Foreach(Action<LJAttrTypeEnum, float> action)
        {
            foreach (var val in this.Records)
            {
                action(val.Key, val.Value);
            }
        }

        /// <summary>
        /// Returns the live Records dictionary, not a copy.
        /// </summary>
        public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> GetValues()
        {
            return this.Records;
        }

        internal void Add(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            foreach (var val in values)
            {
                this.Add(val.Key, val.Value);
            }
        }

        internal void Remove(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> values)
        {
            foreach (var val in values)
            {
                this.Remove(val.Key, val.Value);
            }
        }



        public float GetValue(LJAttrTypeEnum attrType)
        {
            float val;
            if (!this.Records.TryGetValue(attrType, out val))
            {
                return 0;
            }

            return val;
        }

        /// <summary>
        /// Moves the listed types out of Records and returns what they held. A type listed twice is
        /// found only the first time, so removes.Add does not hit a duplicate key.
        /// </summary>
        public IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> Remove(IEnumerable<LJAttrTypeEnum> buffTypes)
        {
            var removes = new Dictionary<LJAttrTypeEnum, float>();
            float val;
            foreach (var attrType in buffTypes)
            {
                if (!this.Records.TryGetValue(attrType, out val))
                {
                    continue;
                }
                removes.Add(attrType, val);
                this.Records.Remove(attrType);
            }

            return removes;
        }
    }
    #endregion


    #region Buff等级
    [System.Serializable]
    public class LJBuffValue
    {
        /// <summary>
        /// Keeps one level per buff id.
        /// </summary>
        public LJBuffValue()
        {
            this.BuffValues = new Dictionary<int, int>();
        }

        public Dictionary<int, int> BuffValues { get; set; }

        /// <summary>
        /// An unknown buff id gives level 0.
        /// </summary>
        public int GetValue(int buffId)
        {
            int buffLv;
            this.BuffValues.TryGetValue(buffId, out buffLv);
            return buffLv;
        }

        /// <summary>
        /// Only raises levels: an existing 3 stays 3 when adding 2 and becomes 5 when adding 5. A
        /// new id takes the given level.
        /// </summary>
        public void AddValue(int buffId, int buffLevel)
        {
            if (!this.BuffValues.TryGetValue(buffId, out int buffLv))
            {
                this.BuffValues[buffId] = buffLevel;
            }
            else
            {
                if (buffLv < buffLevel)
                {
                    buffLv = buffLevel;
                }
                this.BuffValues[buffId] = buffLv;
            }
        }

        public override string ToString()
        {
            // Writes "id|level" pairs joined by commas. For example, {7:2, 9:1} gives "7|2,9|1",
            // in the dictionary's enumeration order.
            var strArray = this.BuffValues.Select(buff => string.Format("{0}|{1}", buff.Key, buff.Value));
            return string.Join(",", strArray.ToArray());
        }

        public LJBuffValue Clone()
        {
            // An empty or missing map clones to null, not to an empty LJBuffValue.
            if (this.BuffValues == null || this.BuffValues.Count == 0)
            {
                return null;
            }

            var val = new LJBuffValue();
            foreach (KeyValuePair<int, int> pair in this.BuffValues)
            {
                val.BuffValues.Add(pair.Key, pair.Value);
            }

            return val;
        }
    }
    #endregion


    #region 单位数据
    public class LJUnitData
    {
        public LJUnitData()
        {
            this.AttrValue = new LJAttrValue();
        }

        public LJAttrValue AttrValue { get; protected set; }

        public int Type { get; set; }

        /// <summary>
        /// The enum value is cast straight to an attribute key, so BaseStatType values map
        /// one-to-one onto LJAttrTypeEnum values.
        /// </summary>
        public float Get(BaseStatType type)
        {
            return this.AttrValue.GetValue((LJAttrTypeEnum)type);
        }

        public float Get(AbilityType type)
        {
            // AbilityType keys are shifted by 50. For example, AbilityType 3 reads attribute key
            // 53.
            return this.AttrValue.GetValue((LJAttrTypeEnum)type + 50);
        }

        public float GetRatio(BaseStatType type)
        {
            // Ratio keys are the plain key plus ExpDouble (1000). For example, BaseStatType 4
            // reads key 1004.
            return this.AttrValue.GetValue((LJAttrTypeEnum)type + ExpDouble);
        }

        public float GetRatio(AbilityType type)
        {
            return this.AttrValue.GetValue((LJAttrTypeEnum)type + ExpDouble + 50);
        }

        public void Add(IEnumerable<KeyValuePair<LJAttrTypeEnum, int>> dict)
        {
            if (dict == null)
            {
                return;
            }

            this.AttrValue.AddValue(LJAttrCategoryEnum.Default, dict);
        }

        public void Add(IEnumerable<KeyValuePair<LJAttrTypeEnum, float>> dict)
        {
            if (dict == null)
            {
                return;
            }

            this.AttrValue.AddValue(LJAttrCategoryEnum.Default, dict);
        }

        public void Put(Dictionary<int, long> networkData)
        {
            foreach (var val in networkData)
            {
                // Incoming values are fixed-point longs scaled by ExpDouble, so 1500 becomes 1.5.
                // Each value is added to the existing total, not set, and recorded under the
                // Default category's shared source.
                this.AttrValue.AddValue(LJAttrCategoryEnum.Default, (LJAttrTypeEnum)val.Key, val.Value * 1f / ExpDouble);
            }
        }


        /// <summary>
        /// 用于网络传递的属性
        /// </summary>
        public virtual Dictionary<int, long> GetSendAttrData()
        {
            return null;
        }

        /// <summary>
        /// Used both as the divisor for network values and as the key offset for ratio attributes.
        /// </summary>
        public const int ExpDouble = 1000;

        protected virtual float CalcAttrValue(LJAttrTypeEnum type, float v)
        {
            return v;
        }

        public void Clear()
        {
            this.AttrValue.Clear();
        }
    }
    #endregion


    #region 属性字符串解析
    public static class LJStringToAttr
    {
        /// <summary>
        /// Entries are separated by '_' and fields by '|'. A three-field "key|flag|value" entry
        /// keeps the key when flag is "0" and adds 1000 otherwise; a two-field "key|value" entry
        /// keeps the key. Entries with other field counts are skipped, and values are multiplied by
        /// ratio. For example, "3|0|10_5|1|20" with ratio 0.5 gives {3:5, 1005:10}. A repeated key
        /// throws from Dictionary.Add, and a non-numeric field throws from Parse.
        /// </summary>
        public static Dictionary<LJAttrTypeEnum, float> ToAttr(this string str, float ratio = 1f)
        {
            if (string.IsNullOrEmpty(str))
            {
                // Null or empty input yields null rather than an empty dictionary.
                return null;
            }

            Dictionary<LJAttrTypeEnum, float> dict = new Dictionary<LJAttrTypeEnum, float>();
            string[] buffs = str.Split(new char[] { '_' });

            foreach (string buff in buffs)
            {
                string[] units = buff.Split(new char[] { '|' });

                if (units.Length == 3)
                {
                    int key = int.Parse(units[0]);
                    float val = float.Parse(units[2]) * ratio;

                    if (units[1] == "0")
                    {
                        dict.Add((LJAttrTypeEnum)key, val);
                    }
                    else
                    {
                        dict.Add((LJAttrTypeEnum)(key + 1000), val);//1000的倍数为百分比
                    }
                }
                else if (units.Length == 2)
                {
                    int key = int.Parse(units[0]);
                    float val = float.Parse(units[1]) * ratio;
                    dict.Add((LJAttrTypeEnum)key, val);
                }
            }

            return dict;
        }

        /// <summary>
        /// Same entry format as ToAttr, but the result is a list, so repeated keys are kept. An
        /// entry with a field count other than two or three is still added, holding whatever a new
        /// LJGemstoneAttrInfo starts with.
        /// </summary>
        public static List<LJGemstoneAttrInfo> ToAttrList(this string str, float ratio = 1f)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }

            List<LJGemstoneAttrInfo> attrs = new List<LJGemstoneAttrInfo>();
            string[] buffs = str.Split(new char[] { '_' });

            foreach (string buff in buffs)
            {
                LJGemstoneAttrInfo attr = new LJGemstoneAttrInfo();
                string[] units = buff.Split(new char[] { '|' });

                if (units.Length == 3)
                {
                    int key = int.Parse(units[0]);
                    float val = float.Parse(units[2]) * ratio;

                    if (units[1] == "0")
                    {
                        attr.AttrType = key;
                    }
                    else
                    {
                        attr.AttrType = key + 1000;//1000的倍数为百分比
                    }                    
                    attr.AttrValue = val;
                }
                else if (units.Length == 2)
                {
                    attr.AttrType = int.Parse(units[0]);
                    attr.AttrValue = float.Parse(units[1]) * ratio;
                }
                
                attrs.Add(attr);
            }

            return attrs;
        }
    }
    #endregion
}
