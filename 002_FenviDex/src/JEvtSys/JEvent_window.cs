/*
 * Generic lineup containers: LJGroupList wraps a lazily created list with index lookup and a read
 * cursor, LJCharLineup nests groups of JUnitInfo groups, and LJCharFightData pairs a character's
 * info with its lineup and power.
 */
using System.Collections.Generic;
using JClass;

namespace JEvtSys
{
    /// <summary>
    /// 编组列阵组
    /// </summary>
    public class LJGroupList<T>
    {
        public List<T> Groups { get; private set; }

        public int Pos { get; private set; }

        public T Get(int index)
        {
            if (Groups == null || Groups.Count <= index)
                return default(T);
            return Groups[index];
        }

        public void Push(T units)
        {
            // Created on the first Push with room for four entries; until then Get, Pop and Count
            // behave as empty.
            if (Groups == null)
                Groups = new List<T>(4);

            Groups.Add(units);
        }

        /// <summary>
        /// Reads in insertion order from the Pos cursor without removing anything, and returns
        /// default(T) past the end until ResetPop rewinds.
        /// </summary>
        public T Pop()
        {
            if (Groups == null || Groups.Count <= Pos)
                return default (T);

            return Groups[Pos++];
        }

        public void ResetPop()
        {
            Pos = 0;
        }

        public int Count
        {
            get
            {
                if (Groups != null)
                    return Groups.Count;
                return 0;
            }
        }
    }

    /// <summary>
    /// 编组列表
    /// </summary>
    public class LJGroupUnits : LJGroupList<JUnitInfo>
    {

    }

    /// <summary>
    /// 参战组
    /// </summary>
    public class LJCharLineup : LJGroupList<LJGroupUnits>
    {

    }

    /// <summary>
    /// 角色在某场景的战斗数据
    /// </summary>
    public class LJCharFightData
    {
        public LJCharBaseInfo CharInfo;

        /// <summary>
        /// 角色当前的列阵
        /// </summary>
        public LJCharLineup Lineup;

        /// <summary>
        /// 评分
        /// </summary>
        public int Power;
    }
}
