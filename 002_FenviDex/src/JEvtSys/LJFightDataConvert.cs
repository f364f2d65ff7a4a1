/*
 * Serializes a character's fight data to a delimited text string and parses it back, choosing a
 * converter by the leading version number. LJFightDataConvert is the static entry point, and its
 * Factory returns the shared V1 instance for every version. The abstract base class fixes the
 * separators and how names are escaped. V1 nests the separators: '@' between top sections, '#'
 * between base fields and between groups, '&' between units, '^' between a unit's core, skills and
 * attributes, and '|' or ',' inside those. Parsing mirrors writing section by section, so both
 * sides must keep the same field order.
 */
using FastBuf;
using JClass;
using JDict;
using Proto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UtilSys;

namespace JEvtSys
{
    /// <summary>
    /// 用于在客户端和服务器之间 转换 玩家战斗信息
    /// </summary>
    public class LJFightDataConvert
	{

        public const int Version = 1;

        /// <summary>
        /// 第一位为 版本号
        /// @分割，前两位是 版本号和校验位。
        /// </summary>
        /// <param name="charFightData"></param>
        /// <returns></returns>
        public static string ToString(LJCharFightData charFightData)
        {
            // Always writes with the current Version. One unit in one group gives, for example,
            // "1@1@1001#20#Hero#5#Guild@101|7|300|2|-1|0^1|2^1051|500".
            return Factory(LJFightDataConvert.Version).ToString(charFightData);
        }

        /// <summary>
        /// 通过定义的字符串转换为数据信息
        /// </summary>
        /// <param name="fightData"></param>
        /// <returns></returns>
        public static LJCharFightData ToObject(string fightData)
        {
            // Null or empty input gives null; otherwise the first '@' section must parse as an
            // int, or int.Parse throws.
            if(string.IsNullOrEmpty(fightData) == true)
            {
                return null;
            }

            string[] allStr = fightData.Split('@');
            int version = int.Parse(allStr[0]);
            return Factory(version).ToObject(allStr);
        }

        /// <summary>
        /// 通过版本号获取具体的转换器，工厂类型
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private static LJFightDataConvertAbstract Factory(int v)
        {
            // Unknown versions fall back to V1 as well.
            switch (v)
            {
                case 1:
                    {
                        return LJFightDataConvertV1.V1;
                    }
            }
            return LJFightDataConvertV1.V1;
        }
	}



    /// <summary>
    /// 战斗信息 转换抽象基类
    /// </summary>
    public abstract class LJFightDataConvertAbstract
    {
        /// <summary>
        /// Top-level separator. ToObject splits on it before any converter sees the string, so
        /// names must not contain it unescaped.
        /// </summary>
        public const char firstSplit = '@';

        /// <summary>
        /// 转换为字符串
        /// </summary>
        /// <param name="charFightData"></param>
        /// <returns></returns>
        public abstract string ToString(LJCharFightData charFightData);

        /// <summary>
        /// 从字符串转换为对象
        /// </summary>
        /// <param name="fightDataString"></param>
        /// <returns></returns>
        public abstract LJCharFightData ToObject(string[] fightDataString);

        #region 公共工具

        /// <summary>
        /// 两级分割符
        /// </summary>
        protected const char twoSplit = '#';
        /// <summary>
        /// 三级分割符
        /// </summary>
        protected const char threeSplit = '&';
        /// <summary>
        /// 其他级别的分割符
        /// </summary>
        protected const char othrerSplit = '*';

        /// <summary>
        /// Parses text such as "51|300,52|40" with ',' and '|' into {51:300, 52:40}. A repeated key
        /// keeps the last value, and a pair missing its value throws.
        /// </summary>
        protected virtual Dictionary<int, long> ConvertDictIntAndLong(string str, char itemSplit, char vSplit)
        {
            if (string.IsNullOrEmpty(str) == true)
            {
                return null;
            }

            Dictionary<int, long> ret = new Dictionary<int, long>();
            string[] allStr = str.Split(itemSplit);
            foreach (var itemStr in allStr)
            {
                string[] vStr = itemStr.Split(vSplit);
                ret[int.Parse(vStr[0])] = long.Parse(vStr[1]);
            }

            return ret;
        }

        /// <summary>
        /// Each piece must parse as a byte, so values above 255 or empty pieces throw.
        /// </summary>
        protected virtual List<byte> ConvertListByte(string str, char split)
        {
            if (string.IsNullOrEmpty(str) == true)
            {
                return null;
            }

            string[] allStr = str.Split(split);
            List<byte> ret = new List<byte>(allStr.Length);
            foreach (var oneStr in allStr)
            {
                ret.Add(byte.Parse(oneStr)); 
            }

            return ret;
        }

        /// <summary>
        /// 将原始字符串转换为包含分割符的字符串
        /// @   -> <.>
        /// #   -> <..>
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected string ConvertToString(string name)
        {
            if(string.IsNullOrEmpty(name) == true)
            {
                return name;
            }

            // Only '@' and '#' are escaped, because the base-info section is split on just those
            // two characters.
            return name.Replace(firstSplit.ToString(), "<.>").Replace(twoSplit.ToString(), "<..>");
        }

        /// <summary>
        /// 恢复原始字符串
        /// <.> -> @
        /// <..> -> #
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        protected string RestoreToString(string name)
        {
            if (string.IsNullOrEmpty(name) == true)
            {
                return name;
            }

            // Restoring "<.>" first is safe because "<..>" does not contain "<.>" as a substring.
            return name.Replace("<.>", "@").Replace("<..>", "#");
        }

        #endregion

    }

    /// <summary>
    /// 版本v1
    /// </summary>
    public class LJFightDataConvertV1 : LJFightDataConvertAbstract
    {
        public LJFightDataConvertV1()
        {
        }

        /// <summary>
        /// The version is written twice, as the version field and the check field; V1's ToObject
        /// skips both by starting at index 2.
        /// </summary>
        public override string ToString(LJCharFightData charFightData)
        {
            // 版本号
            StringBuilder sb = new StringBuilder(1024);
            sb.Append(LJFightDataConvert.Version);
            sb.Append(firstSplit);

            // 校验位
            sb.Append(LJFightDataConvert.Version);
            sb.Append(firstSplit);

            // 基础信息
            Put(sb, charFightData.CharInfo);
            // 阵容信息
            sb.Append(firstSplit);
            // The lineup section always follows a '@', even when empty, so the string always
            // splits into four parts.
            Put(sb, charFightData.Lineup);
            return sb.ToString();
        }
        /// <summary>
        /// 组织成员
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="lineup"></param>
        protected virtual void Put(StringBuilder builder, LJCharLineup lineup)
        {
            // A missing or empty lineup writes nothing, leaving an empty last section that Get(ref
            // LJCharLineup) skips.
            if (lineup == null || lineup.Groups == null || lineup.Groups.Count == 0)
            {
                return;
            }

            // Pop is called until it returns null, after ResetPop; a '#' is appended only when
            // another group follows, so there is no trailing separator.
            lineup.ResetPop();
            LJGroupUnits group = lineup.Pop();
            while (group != null)
            {
                Put(builder, group);

                group = lineup.Pop();
                if (group != null)
                {
                    builder.Append(twoSplit);
                }
            }
        }

        /// <summary>
        /// 组织编组信息
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="group"></param>
        protected virtual void Put(StringBuilder builder, LJGroupUnits group)
        {
            // Units are joined by '&' with no trailing separator, so three units give "A&B&C".
            for (int i = 0; i < group.Count; i++)
            {
                JUnitInfo unitInfo = group.Get(i);
                Put(builder, unitInfo);

                if (i + 1 != group.Count)
                {
                    builder.Append(threeSplit);
                }
            }
        }

        /// <summary>
        /// 组织单个角色信息
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="unitInfo"></param>
        protected virtual void Put(StringBuilder builder, JUnitInfo unitInfo)
        {
            // Core fields go in a fixed order: unit ID, UID, exp, grade, current HP and equip
            // control level. GetUnitinfo reads them back at indexes 0 to 5.
            builder.Append((short)unitInfo.m_sUnitID);
            builder.Append('|');
            builder.Append(unitInfo.m_nUnitUID);
            builder.Append('|');
            builder.Append((int)unitInfo.m_nUnitExp);
            builder.Append('|');
            builder.Append((byte)unitInfo.m_byUnitGrade);
            builder.Append('|');
            builder.Append(unitInfo.CurHp);
            builder.Append('|');
            builder.Append(unitInfo.PersonalEquipControlLv);
            // 技能列表
            builder.Append('^');
            if (unitInfo.m_listSkillLv != null)
            {
                int index = 0;
                foreach (var skillv in unitInfo.m_listSkillLv)
                {
                    builder.Append(skillv);
                    ++index;
                    if (index < unitInfo.m_listSkillLv.Count)
                    {
                        builder.Append('|');
                    }
                }
            }

            builder.Append('^');
            if (unitInfo.Attrs != null)
            {
                int index = 0;
                // Attribute order follows the dictionary's enumeration; each entry is written as a
                // key|value pair, with pairs joined by ','.
                foreach (KeyValuePair<int,long> item in unitInfo.Attrs)
                {
                    builder.Append(item.Key);
                    builder.Append('|');
                    builder.Append(item.Value);
                    ++index;
                    if (index < unitInfo.Attrs.Count)
                    {
                        builder.Append(',');
                    }
                }
            }
        }

        /// <summary>
        /// Reverses Put for one unit. When the skill or attribute section is blank, the new
        /// JUnitInfo keeps its empty collections. A parsed attribute dictionary is copied into a
        /// new one.
        /// </summary>
        protected virtual JUnitInfo GetUnitinfo(string p)
        {
            JUnitInfo unitInfo = new JUnitInfo();

            string[] part = p.Split('^');
            string[] part1 = part[0].Split('|');
            unitInfo.m_sUnitID = (JShort)short.Parse(part1[0]);
            unitInfo.m_nUnitUID = long.Parse(part1[1]);
            unitInfo.m_nUnitExp = (JInt)int.Parse(part1[2]);
            unitInfo.m_byUnitGrade = (JByte)byte.Parse(part1[3]);
            unitInfo.CurHp = int.Parse(part1[4]);
            unitInfo.PersonalEquipControlLv = int.Parse(part1[5]);

            if (string.IsNullOrEmpty(part[1]) == false)
            {
                List<byte> list = ConvertListByte(part[1], '|');
                if (list != null)
                {
                    unitInfo.m_listSkillLv = list;
                }
            }

            if (string.IsNullOrEmpty(part[2]) == false)
            {
                Dictionary<int, long> dict = ConvertDictIntAndLong(part[2], ',', '|');
                if (dict != null)
                {
                    unitInfo.Attrs = new Dictionary<int,long>(dict);
                }
            }

            return unitInfo;
        }

        /// <summary>
        /// 组织角色基本信息
        /// </summary>
        /// <param name="builder"></param>
        protected virtual void Put(StringBuilder builder, LJCharBaseInfo charInfo)
        {
            // Base fields are joined by '#', and only the two names are escaped, since the numeric
            // fields cannot contain a separator.
            builder.Append(charInfo.AccountId);
            builder.Append(twoSplit);
            builder.Append(charInfo.Lv);
            builder.Append(twoSplit);
            builder.Append(ConvertToString(charInfo.CharName));
            builder.Append(twoSplit);
            builder.Append(charInfo.GuildId);
            builder.Append(twoSplit);
            builder.Append(ConvertToString(charInfo.GuildName));
        }

        protected virtual void Get(ref LJCharBaseInfo charInfo, string p)
        {
            // Replaces whatever the ref argument held with a new instance, and expects five '#'
            // fields in the order Put wrote them.
            charInfo = new LJCharBaseInfo();
            string[] base1 = p.Split(twoSplit);
            charInfo.AccountId = long.Parse(base1[0]);
            charInfo.Lv = int.Parse(base1[1]);
            charInfo.CharName = RestoreToString(base1[2]);
            charInfo.GuildId = int.Parse(base1[3]);
            charInfo.GuildName = RestoreToString(base1[4]);
        }

        public override LJCharFightData ToObject(string[] fightDataString)
        {
            LJCharFightData ret = new LJCharFightData();
            // Index 0 holds the version read by the caller and index 1 the check field, which this
            // reader does not use. Base info is at index 2 and the lineup at index 3.
            int index = 2;

            // 第一部分 角色基本信息
            Get(ref ret.CharInfo, fightDataString[index]);

            // 第二部分 阵容信息
            Get(ref ret.Lineup, fightDataString[++index]);

            return ret;
        }

        protected virtual void Get(ref LJCharLineup charLineup, string p)
        {
            // An empty lineup section returns without assigning, so the field keeps whatever
            // LJCharFightData gave it.
            if(string.IsNullOrEmpty(p) == true)
            {
                // 至少需要一个编组，目前不能没编组
                return;
            }

            charLineup = new LJCharLineup();
            string[] pstr = p.Split(twoSplit);
            // Groups are pushed in the order they appear in the string, and empty group texts are
            // dropped.
            foreach (var item in pstr)
            {
                LJGroupUnits group = GetGroupUnits(item);
                if(group != null)
                {
                    charLineup.Push(group);
                }
            }
        }

        protected virtual LJGroupUnits GetGroupUnits(string p)
        {
            // Empty group text yields null, which the caller skips instead of pushing.
            if(string.IsNullOrEmpty(p) == true)
            {
                return null; 
            }

            string[] allStr = p.Split(threeSplit);
            LJGroupUnits group = new LJGroupUnits();
            foreach (var itemStr in allStr)
            {
                JUnitInfo unitInfo = GetUnitinfo(itemStr);
                if (unitInfo != null)
                {
                    group.Push(unitInfo);
                }
            }

            return group;
        }

        /// <summary>
        /// Shared instance returned by Factory. The converter holds no per-call fields, so one
        /// instance serves every call.
        /// </summary>
        public static LJFightDataConvertAbstract V1 = new LJFightDataConvertV1();
    }
}
