/*
 * Holds dungeon and chapter definitions from the xls.Dungeon and xls.Chapter tables and answers
 * lookups over them. These cover chapter membership, display names, chapter rewards, costs,
 * monster groups and type checks. The constructor queues two localized text tables, which
 * LoadInfo(path) loads before LoadData. During parsing the string ID columns are turned into text
 * through STR.Get. LoadData stores the dungeons first while tracking the highest chapter ID, then
 * the chapters with three normal and three elite reward entries each. Every query afterwards reads
 * those two maps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Proto;
using UtilSys;
using JClass;

namespace JDict
{
    /// <summary>
    /// xls.Dungeon tabtxt 참조 테이블
    /// </summary>
    public class JDictDungeonInfo
    {
        /// <summary>
        /// Each default survives when its column is absent or empty, because GetData leaves the
        /// field untouched. For example, a row with no SweepCount keeps 1.
        /// </summary>
        public JDictDungeonInfo()
        {
            m_sDunID = -1;
            m_byDunType = 0;
            m_strDunName = string.Empty;
            m_strBackground = string.Empty;
            m_sGogi = 0;
            m_nGold = 0;
            m_sRandomBoxID = -1;
            m_nUnitExp = 0;
            m_sChapterID = 0;
            m_sOrderInChapter = 0;
            m_sMonGroupID = 0;
            m_strDunDesc = string.Empty;
            m_nLv = 1;
            m_byMonsterGrade = 1;
            m_sSweepRewardID = 0;
            m_fSweepRewardCount = 1;

            m_fAbilityRatio     = 1f;
            m_fCooltimeRatio    = 1f;
            m_fAbnormalRatio    = 1f;
        }

        /// <summary>
        /// 던전 Table ID
        /// </summary>
        public JShort           m_sDunID;
        public byte             m_byDunType;

        public string           m_strDunName;
        public string           m_strBackground;
        public short            m_sGogi;
        public int              m_nGold;
        public short            m_sRandomBoxID;
        public int              m_nUnitExp;
        public short            m_sChapterID;
        public short            m_sOrderInChapter;

        public JInt             m_nLv;
        public JByte            m_byMonsterGrade;
        public JShort           m_sMonGroupID;
        public string           m_strDunDesc;

        public short            m_sSweepRewardID;
        public float            m_fSweepRewardCount;

        public JFloat m_fAbilityRatio;
        public JFloat m_fCooltimeRatio;
        public JFloat m_fAbnormalRatio;
    }

    public class JDictChapterInfo
    {
        public short            m_sChapterID;
        public string           m_strName;
        public string           m_strDesc;
        public int              m_nReqLevel;
        /// <summary>
        /// Keyed by reward index 1..3, filled for every chapter row.
        /// </summary>
        public Dictionary<byte, JRewardInfo> m_dicNormalReward = new Dictionary<byte, JRewardInfo>();
        public Dictionary<byte, JRewardInfo> m_dicEliteReward = new Dictionary<byte, JRewardInfo>();
    }

    /// <summary>
    /// 던전 tbl.
    /// </summary>
    public class DictDungeon : Dict
    {
        /// <summary>
        /// 던전 Key : sDunID (Local Table)
        /// </summary>
        public Dictionary<JShort, JDictDungeonInfo> m_dictDunInfo       = new Dictionary<JShort, JDictDungeonInfo>();
        
        /// <summary>
        /// Keyed by ChapterID, so a repeated ChapterID makes LoadData throw at Add.
        /// </summary>
        public Dictionary<short, JDictChapterInfo> m_dictChapterInfo = new Dictionary<short, JDictChapterInfo>();
        

        public DictDungeon() : base()
        {
            // Text tables loaded by LoadInfo(path) before LoadData runs.
            m_listTextFileName.Add("Text_Dungeon_loc_Kor");
            m_listTextFileName.Add("Text_Chapter_loc_Kor");
        }

        public short GetChapterID(short sDunID)
        {
            JDictDungeonInfo jDungeoninfo = null;
            if ( !m_dictDunInfo.TryGetValue(sDunID, out jDungeoninfo) )
                return -1;

            // Only normal and elite dungeons report a chapter. Any other type gives -1 even though
            // a chapter ID is stored.
            if ((EDunType)jDungeoninfo.m_byDunType != EDunType.EElite && (EDunType)jDungeoninfo.m_byDunType != EDunType.ENormal)
                return -1;

            return jDungeoninfo.m_sChapterID;
        }

        /// <summary>
        /// Local Table에 저장되어 있는 던전 정보를 얻어옵니다.
        /// </summary>
        public bool GetDictDuneonInfo(short sDunID, ref JDictDungeonInfo jInfo)
        {
            // On a miss TryGetValue sets jInfo to null, so the caller's object is replaced rather
            // than kept.
            if ( !m_dictDunInfo.TryGetValue(sDunID, out jInfo) )
                return false;

            return true;
        }

        public bool GetDunAccountExp(short sDunID, ref int nCostGogi)
        {
            // TryGetValue overwrites this new object whether or not the ID is found.
            JDictDungeonInfo jInfo = new JDictDungeonInfo();
            if ( !m_dictDunInfo.TryGetValue(sDunID, out jInfo) )
                return false;

            // nCostGogi is written before the check, so the caller still receives a zero or
            // negative cost when false is returned.
            nCostGogi = jInfo.m_sGogi;

            if (nCostGogi <= 0)
                return false;

            return true;
        }

        public short GetMonsterGroup(short sDunID)
        {
            JDictDungeonInfo jInfo = new JDictDungeonInfo();
            // Returns -1 for an unknown ID. A known dungeon without a MonGroup column returns 0.
            if ( !GetDictDuneonInfo(sDunID, ref jInfo) )
                return -1;

            return jInfo.m_sMonGroupID;
        }

        public string GetChapterName(short chapterID, bool addChapterNum = true)
        {
            if (!m_dictChapterInfo.ContainsKey(chapterID))
                return string.Empty;

            string name = m_dictChapterInfo[chapterID].m_strName;
            // For example, chapter 3 named Forest becomes the UI0142 text formatted with 3,
            // followed by ". Forest".
            if (addChapterNum)
                name = STR.Get("UI0142", chapterID.ToString()) + ". " + name;

            return name;
        }

        public JDictChapterInfo GetChapterInfo(short chapterID)
        {
            if (m_dictChapterInfo.ContainsKey(chapterID) == false)
                return null;

            return m_dictChapterInfo[chapterID];
        }

        public JRewardInfo GetChapterRewardInfo(short chapterID, byte byDunType, byte byRewardIndex)
        {
            if (m_dictChapterInfo.ContainsKey(chapterID) == false)
                return null;

            // Types other than normal and elite always give null. byRewardIndex must be 1..3, the
            // keys LoadData fills.
            if (byDunType == (byte)EDunType.ENormal)
            {
                if (m_dictChapterInfo[chapterID].m_dicNormalReward.ContainsKey(byRewardIndex) == false)
                    return null;

                return m_dictChapterInfo[chapterID].m_dicNormalReward[byRewardIndex];
            }
            else if (byDunType == (byte)EDunType.EElite)
            {
                if (m_dictChapterInfo[chapterID].m_dicEliteReward.ContainsKey(byRewardIndex) == false)
                    return null;

                return m_dictChapterInfo[chapterID].m_dicEliteReward[byRewardIndex];
            }

            return null;
        }

        public string GetDungeonName(short dungeonID, bool addNumber = true)
        {
            if (m_dictDunInfo.ContainsKey(dungeonID) == false)
                return string.Empty;

            var info = m_dictDunInfo[dungeonID];
            string name = info.m_strDunName;
            if (addNumber)
                name = info.m_sChapterID.ToString() + "-" + info.m_sOrderInChapter.ToString() + ". " + name;
            if ((EDunType)info.m_byDunType == EDunType.EElite)
                name = "[" + STR.Get("UI0021") + "] " + name;

            return name;
        }

        public int GetDunCount(short chapterID, byte byType)
        {
            int dunCount = 0;
            // Linear scan over every dungeon, counting entries that match both chapter and type.
            foreach ( JDictDungeonInfo jInfo in m_dictDunInfo.Values )
            {
                if ( jInfo.m_sChapterID != chapterID )
                    continue;

                if ( jInfo.m_byDunType != byType )
                    continue;

                ++dunCount;
            }

            return dunCount;
        }

        public EDunType GetDunType(short sDunID)
        {
            JDictDungeonInfo info = new JDictDungeonInfo();
            // A miss sets info to null, so a fresh object is made and its type byte 0 is returned
            // cast to EDunType.
            if (!GetDictDuneonInfo(sDunID, ref info))
                info = new JDictDungeonInfo();

            return (EDunType)info.m_byDunType;
        }

        public bool GetPreviousDunID(short sDunID, ref short sPreviousDunID)
        {
            if (m_dictDunInfo.ContainsKey(sDunID) == false)
                return false;

            byte byType = m_dictDunInfo[sDunID].m_byDunType;

            // Walks the map in its enumeration order and keeps the last key of the same type seen
            // before the first key not below sDunID. For example, normal keys enumerated as 101,
            // 102, 103 with sDunID 103 give 102. If no such key comes first, sPreviousDunID is
            // left as it was and true is still returned.
            foreach (var dunInfo in m_dictDunInfo)
            {
                if ( byType != dunInfo.Value.m_byDunType )
                    continue;

                if ( dunInfo.Key >= sDunID )
                    break;

                sPreviousDunID = dunInfo.Key;
            }

            return true;
        }

        public bool IsInChapter(short dunID, short chapterID)
        {
            if (m_dictDunInfo.ContainsKey(dunID) == false)
                return false;

            return (m_dictDunInfo[dunID].m_sChapterID == chapterID);
        }

        public bool IsEliteDungeon(short sDunID)
        {
            JDictDungeonInfo info = new JDictDungeonInfo();
            if (!GetDictDuneonInfo(sDunID, ref info))
                return false;

            return info.m_byDunType == (byte)EDunType.EElite;
        }

        public List<short> GetListDunID(byte byChapterID, EDunType eType)
        {
            List<short> listDunID = new List<short>();
            foreach (KeyValuePair<JShort, JDictDungeonInfo> KVP in m_dictDunInfo)
            {
                // The byte chapter ID is widened to short for the comparison.
                if (KVP.Value.m_sChapterID != byChapterID)
                    continue;

                if (KVP.Value.m_byDunType != (byte)eType)
                    continue;

                listDunID.Add(KVP.Key);
            }

            return listDunID;
        }

        /// <summary>
        /// Highest ChapterID seen in the dungeon table. It starts at 0, so negative IDs never raise
        /// it.
        /// </summary>
        public short m_sMaxChapterID;


        protected override int GetNumElement()
        {
            // Counts both maps, matching totalProgress, which sums the rows of both tables.
            return m_dictDunInfo.Count + m_dictChapterInfo.Count;
        }

        protected override System.Collections.IEnumerator LoadData()
        {
            List<List<Dictionary<string, string>>> dicRowData = new List<List<Dictionary<string, string>>>();

            List<string> listFileName = new List<string>();
            listFileName.Add("xls.Dungeon");
            listFileName.Add("xls.Chapter");

            // A read failure ends the coroutine with success false, which LoadInfo(path) then
            // returns.
            if ( !GetDictRowData(listFileName, ref dicRowData) )
                yield break;

            // The loops treat index 0 as the dungeon table and index 1 as the chapter table, the
            // order in which they were added above.
            foreach (var row in dicRowData[0])
            {
                JDictDungeonInfo info = new JDictDungeonInfo();
                GetData(row, "DunID",           ref info.m_sDunID);
                GetData(row, "DunType",         ref info.m_byDunType);
                GetData(row, "DunName",         ref info.m_strDunName,      true);
                GetData(row, "Background",      ref info.m_strBackground,   false);
                GetData(row, "Gogi",            ref info.m_sGogi);
                GetData(row, "Gold",            ref info.m_nGold);
                GetData(row, "RandomBoxID",     ref info.m_sRandomBoxID);
                GetData(row, "UnitExp",         ref info.m_nUnitExp);
                GetData(row, "ChapterID",       ref info.m_sChapterID);
                GetData(row, "OrderInChapter",  ref info.m_sOrderInChapter);
                GetData(row, "MonGroup",        ref info.m_sMonGroupID);
                GetData(row, "DunDesc",         ref info.m_strDunDesc,      true);
                GetData(row, "Level",           ref info.m_nLv);
                GetData(row, "MonsterGrade",    ref info.m_byMonsterGrade);

                GetData(row, "AbilityRatio",    ref info.m_fAbilityRatio);
                GetData(row, "CooltimeRatio",   ref info.m_fCooltimeRatio);
                GetData(row, "abStateRatio",    ref info.m_fAbnormalRatio);

                GetData(row, "SweepItem",       ref info.m_sSweepRewardID);
                GetData(row, "SweepCount",      ref info.m_fSweepRewardCount);
                
                // Add throws on a repeated DunID, stopping the load before success is set.
                m_dictDunInfo.Add(info.m_sDunID, info);

                if (m_sMaxChapterID < info.m_sChapterID)
                    m_sMaxChapterID = info.m_sChapterID;

                // When YieldTick reports a full batch this yields, so a coroutine load spreads
                // rows over frames.
                if (YieldTick())
                    yield return null;
            }

            foreach (var row in dicRowData[1])
            {
                JDictChapterInfo info = new JDictChapterInfo();
                GetData(row, "ChapterID",       ref info.m_sChapterID);
                GetData(row, "ReqLevel",        ref info.m_nReqLevel);
                GetData(row, "Name",            ref info.m_strName,     true);
                GetData(row, "Desc",            ref info.m_strDesc,     true);

                // Three entries of each kind are added even when their columns are absent, keeping
                // default JRewardInfo values.
                for (byte index = 1; index <= 3; ++index)
                {
                    JRewardInfo rewardInfo = new JRewardInfo();
                    GetData(row, "NorType" + index, ref rewardInfo.m_byRewardType);
                    GetData(row, "NorID" + index,   ref rewardInfo.m_sRewardID);
                    GetData(row, "NorCnt" + index,  ref rewardInfo.m_nRewardValue);

                    info.m_dicNormalReward.Add(index, rewardInfo);
                }

                for (byte index = 1; index <= 3; ++index)
                {
                    JRewardInfo rewardInfo = new JRewardInfo();
                    GetData(row, "EliteType" + index,   ref rewardInfo.m_byRewardType);
                    GetData(row, "EliteID" + index,     ref rewardInfo.m_sRewardID);
                    GetData(row, "EliteCnt" + index,    ref rewardInfo.m_nRewardValue);

                    info.m_dicEliteReward.Add(index, rewardInfo);
                }

                m_dictChapterInfo.Add(info.m_sChapterID, info);
                if (YieldTick())
                    yield return null;
            }

            // Reached only after both tables are fully stored.
            success = true;
        }
    }
}
