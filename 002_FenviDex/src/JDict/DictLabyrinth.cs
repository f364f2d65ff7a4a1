/*
 * Loads the labyrinth data tables into lookup structures and answers queries about labyrinths,
 * floors, buffs, enemy groups and sweep costs. LoadData reads five tables in a fixed order. It
 * fills the per-labyrinth dictionary and derives per-type summaries and floor-1 lists from those
 * rows. It then copies key/value settings into the per-floor arrays and loads enemy groups, buffs
 * and buff groups, setting success only after all five are read. The getters read from those
 * structures, except GetClearReward, which asks ConfigMgr directly; for an unknown ID they return
 * -1, null, eMAX or false.
 */
using FastBuf;
using System.Collections;
using System.Collections.Generic;
using UtilSys;

namespace JDict
{
    public class DictLabyrinth : Dict
    {
        /// <summary>
        /// Per-floor buff count and maximum position, indexed by floor minus one, so slot 0 is
        /// floor 1; the three slots match the three floors isLastFloor recognises. Filled from
        /// LbyBuffCnt1..3 and LbyBuffIdx1..3 in the static table.
        /// </summary>
        public byte[] m_byLbyBuffCnt = new byte[3];
        public byte[] m_byLbyBuffMaxPos = new byte[3];

        /// <summary>
        /// Per-floor dungeon count and maximum position, using the same floor-minus-one indexing,
        /// filled from LbyDunCnt1..3 and LbyDunIdx1..3.
        /// </summary>
        public byte[] m_byLbyDunCnt = new byte[3];
        public byte[] m_byLbyDunMaxPos = new byte[3];

        /// <summary>
        /// Every labyrinth row keyed by LbyID; LoadData uses Add, so a repeated LbyID in the table
        /// throws instead of overwriting.
        /// </summary>
        public Dictionary<JShort, JDictLabyrinthInfo> m_dicLabyrinthList = new Dictionary<JShort, JDictLabyrinthInfo>();
        /// <summary>
        /// Buff ID lists keyed by the BuffGroupID text exactly as it appears in the table.
        /// </summary>
        public Dictionary<string, List<short>> m_dicLbyBuffGroup = new Dictionary<string, List<short>>();
        public Dictionary<JShort, JDictLbyBuffInfo> m_dicLbyBuffList = new Dictionary<JShort, JDictLbyBuffInfo>();
        public Dictionary<JShort, JDictLbyEnemyGroup> m_dicLbyEnemyGroup = new Dictionary<JShort, JDictLbyEnemyGroup>();
        /// <summary>
        /// One summary per labyrinth type, built from the first row of that type seen during
        /// loading; later rows of the same type do not change it.
        /// </summary>
        public Dictionary<ELbyType, JDictLbyType> m_dicLbyTypeInfo = new Dictionary<ELbyType, JDictLbyType>();
        /// <summary>
        /// For each type, the LbyIDs of its floor-1 rows only, in table row order;
        /// GetLbyIDByTypeAndIdx indexes into these lists.
        /// </summary>
        public Dictionary<ELbyType, List<short>> m_dicLbyTypeList = new Dictionary<ELbyType, List<short>>();
        public List<short> m_listLbyWeek = new List<short>();

        /// <summary>
        /// Sweep cost per floor, read from LbySweepCost1..3 and looked up by GetSweepCost with the
        /// same floor-minus-one index.
        /// </summary>
        public int[] m_nLbySweepCost = new int[3];

        /// <summary>
        /// Raw Type to Value pairs from the static table, kept after loading and included in
        /// GetNumElement.
        /// </summary>
        private Dictionary<string, string> dicTemp = new Dictionary<string, string>();

        /// <summary>
        /// Registers the two localized text sources this dictionary needs; with the per-floor
        /// arrays at zero, GetDunNBuffCount reports zeros before loading.
        /// </summary>
        public DictLabyrinth()
        {
            m_listTextFileName.Add("Text_Labyrinth_loc_Kor");
            m_listTextFileName.Add("Text_LabyrinthBuff_loc_Kor");

            for (int i = 0; i < 3; i++)
            {
                m_byLbyBuffCnt[i] = 0;
                m_byLbyBuffMaxPos[i] = 0;

                m_byLbyDunCnt[i] = 0;
                m_byLbyDunMaxPos[i] = 0;
            }
        }
        /// <summary>
        /// Returns false and a null list when the group ID is unknown; on success the caller gets
        /// the stored list itself, so changing it changes the dictionary's list.
        /// </summary>
        public bool GetBuffGroup(string strBuffGroupID, out List<short> listBuffGroup)
        {
            if (m_dicLbyBuffGroup.TryGetValue(strBuffGroupID, out listBuffGroup) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Reads the reward from the Labyrinth_config entry rather than from m_dicLabyrinthList.
        /// Both ref values are written before the validity check, so a false return after a found
        /// config still leaves them set: ClearReward 5 with ClearLabyrinthPoint 0 sets sRandomBoxID
        /// 5 and nLabyrinthPoint 0, then returns false.
        /// </summary>
        public bool GetClearReward(short sLbyID, ref short sRandomBoxID, ref int nLabyrinthPoint)
        {
            Labyrinth_config cfgLbyID = ConfigMgr.getInstance().getByEntry<Labyrinth_config>(sLbyID);
            if (cfgLbyID == null)
                return false;

            sRandomBoxID = (short)cfgLbyID.ClearReward;
            nLabyrinthPoint = cfgLbyID.ClearLabyrinthPoint;
            if (sRandomBoxID < 0 || nLabyrinthPoint <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Floor is one-based: floors 1 to 3 map to array slots 0 to 2, so byFloor 2 reads slot 1
        /// of each array. Floor 0 or anything above 3 returns false with all four outputs left at
        /// 0.
        /// </summary>
        public bool GetDunNBuffCount(byte byFloor, out byte byBuffCnt, out byte byBuffMaxPos, out byte byDunCnt, out byte byDunMaxPos)
        {
            byBuffCnt = 0;
            byBuffMaxPos = 0;
            byDunCnt = 0;
            byDunMaxPos = 0;

            if (byFloor < 1)
                return false;

            --byFloor;
            if (byFloor < 0 || byFloor >= m_byLbyBuffCnt.Length)
                return false;

            byBuffCnt = m_byLbyBuffCnt[byFloor];
            byBuffMaxPos = m_byLbyBuffMaxPos[byFloor];

            byDunCnt = m_byLbyDunCnt[byFloor];
            byDunMaxPos = m_byLbyDunMaxPos[byFloor];

            return true;
        }

        /// <summary>
        /// Builds a field resource name from the labyrinth's type prefix and a reduced field
        /// number. An ID of -1 or an unknown ID gives the text -1. A type outside A, B and C leaves
        /// the prefix empty, so only the number is returned.
        /// </summary>
        public string GetFieldName(short sLbyID, short sFieldID)
        {
            if (sLbyID == -1)
                return "-1";

            JDictLabyrinthInfo labyrinthInfo;
            if (m_dicLabyrinthList.TryGetValue(sLbyID, out labyrinthInfo) == false)
                return "-1";

            string strFieldPart = string.Empty;
            switch (labyrinthInfo.m_eLbyType)
            {
                case ELbyType.eA_Type: strFieldPart = "FieldLbyTypeA"; break;
                case ELbyType.eB_Type: strFieldPart = "FieldLbyTypeB"; break;
                case ELbyType.eC_Type: strFieldPart = "FieldLbyTypeC"; break;
            }

            // The field number is wrapped into 0..8 and then folded: 0, 1 and 2 become 0 and 5
            // becomes 4, while 3, 4, 6, 7 and 8 stay. E.g. type B with sFieldID 14 gives 14 % 9 =
            // 5, folded to 4, so the result is FieldLbyTypeB4. A negative sFieldID keeps its sign
            // through %, matches no case and is used as is.
            sFieldID %= 9;
            switch (sFieldID)
            {
                case 0: case 1: case 2: sFieldID = 0; break;
                case 3: break;
                case 4: break;
                case 5: sFieldID = 4; break;
                case 6: break;
                case 7: break;
                case 8: break;
            }
            return strFieldPart + sFieldID.ToString();
        }

        /// <summary>
        /// Returns null for an unknown ID, so callers must check before reading fields.
        /// </summary>
        public JDictLabyrinthInfo GetLabyrinInfo(short sLbyID)
        {
            JDictLabyrinthInfo labyrinthInfo;
            if (m_dicLabyrinthList.TryGetValue(sLbyID, out labyrinthInfo) == false)
                return null;

            return labyrinthInfo;
        }

        /// <summary>
        /// TryGetValue leaves the result null when the buff ID is missing, so this returns null
        /// without a separate branch.
        /// </summary>
        public JDictLbyBuffInfo GetLbyBuffInfo(short sLbyBuffID)
        {
            JDictLbyBuffInfo lbyBuffInfo;
            m_dicLbyBuffList.TryGetValue(sLbyBuffID, out lbyBuffInfo);

            return lbyBuffInfo;
        }

        /// <summary>
        /// Null for an unknown group ID.
        /// </summary>
        public JDictLbyEnemyGroup GetLbyEnemyGroup(short sGroupID)
        {
            JDictLbyEnemyGroup lbyEnemyGroup;
            if (m_dicLbyEnemyGroup.TryGetValue(sGroupID, out lbyEnemyGroup) == false)
                return null;

            return lbyEnemyGroup;
        }

        /// <summary>
        /// idx is a position in the type's floor-1 list, counted in table row order; returns -1 for
        /// a type with no floor-1 rows or an index outside 0..Count-1.
        /// </summary>
        public short GetLbyIDByTypeAndIdx(ELbyType eType, int idx)
        {
            List<short> listLbyID;
            if (m_dicLbyTypeList.TryGetValue(eType, out listLbyID) == false)
                return -1;

            if (idx < 0 || idx >= listLbyID.Count)
                return -1;

            return listLbyID[idx];
        }

        /// <summary>
        /// Finds the labyrinth one floor above sLbyID with the same type and required level by
        /// scanning every entry, so cost grows with the table size. Returns -1 when sLbyID is
        /// unknown or no such row exists, e.g. from floor 3; if two rows match, whichever the
        /// dictionary enumerates first is returned.
        /// </summary>
        public short GetNextFloor(short sLbyID)
        {
            JDictLabyrinthInfo eltCur;
            if (m_dicLabyrinthList.TryGetValue(sLbyID, out eltCur) == false)
                return -1;

            foreach (var iter in m_dicLabyrinthList)
            {
                if (eltCur.m_eLbyType != iter.Value.m_eLbyType)
                    continue;

                if (eltCur.m_sReqLevel != iter.Value.m_sReqLevel)
                    continue;

                if (eltCur.m_byFloor + 1 == iter.Value.m_byFloor)
                    return iter.Key;
            }
            return -1;
        }

        public short GetReqLevel(short sID)
        {
            JDictLabyrinthInfo labyrinthInfo;
            if (m_dicLabyrinthList.TryGetValue(sID, out labyrinthInfo) == false)
                return -1;

            return labyrinthInfo.m_sReqLevel;
        }

        /// <summary>
        /// Uses the labyrinth's own floor to pick the cost; a floor of 0 gives index -1 and returns
        /// -1 like a missing ID. The bound is the length of m_byLbyBuffCnt, which equals the three
        /// slots of m_nLbySweepCost.
        /// </summary>
        public int GetSweepCost(short sLbyID)
        {
            JDictLabyrinthInfo lbyInfo;
            if (m_dicLabyrinthList.TryGetValue(sLbyID, out lbyInfo) == false)
                return -1;

            int nFloor = lbyInfo.m_byFloor - 1;
            if (nFloor < 0 || nFloor >= m_byLbyBuffCnt.Length)
                return -1;

            return m_nLbySweepCost[nFloor];
        }

        /// <summary>
        /// eMAX is the not-found result here.
        /// </summary>
        public ELbyType GetType(short sID)
        {
            JDictLabyrinthInfo labyrinthInfo;
            if (m_dicLabyrinthList.TryGetValue(sID, out labyrinthInfo) == false)
                return ELbyType.eMAX;

            return labyrinthInfo.m_eLbyType;
        }

        /// <summary>
        /// Floor 3 counts as the top floor, matching the three per-floor slots; an unknown ID
        /// returns false, the same as a lower floor.
        /// </summary>
        public bool isLastFloor(short sLbyID)
        {
            JDictLabyrinthInfo lbyInfo;
            if (m_dicLabyrinthList.TryGetValue(sLbyID, out lbyInfo) == false)
                return false;

            return lbyInfo.m_byFloor == 3;
        }

        /// <summary>
        /// Counts the loaded entries of the labyrinth, enemy group, buff and buff group
        /// dictionaries plus the raw static pairs; the per-type summaries and floor-1 lists are not
        /// counted.
        /// </summary>
        protected override int GetNumElement()
        {
            return dicTemp.Count + m_dicLabyrinthList.Count
                + m_dicLbyEnemyGroup.Count + m_dicLbyBuffList.Count + m_dicLbyBuffGroup.Count;
        }

        /// <summary>
        /// Coroutine loader. The file names are listed in the order the loops index dicRowData:
        /// slot 0 Labyrinth, 1 LabyrinthStatic, 2 LabyrinthEnemy, 3 LabyrinthBuff, 4
        /// LabyrinthBuffGroup. Reordering the list breaks every later loop. If the rows cannot be
        /// read, it stops without setting success.
        /// </summary>
        protected override IEnumerator LoadData()
        {
            List<List<Dictionary<string, string>>> dicRowData = new List<List<Dictionary<string, string>>>();
            List<string> listFileName = new List<string>();
            listFileName.Add("xls.Labyrinth");
            listFileName.Add("xls.LabyrinthStatic");
            listFileName.Add("xls.LabyrinthEnemy");
            listFileName.Add("xls.LabyrinthBuff");
            listFileName.Add("xls.LabyrinthBuffGroup");

            if (GetDictRowData(listFileName, ref dicRowData) == false)
                yield break;

            foreach (var row in dicRowData[0])
            {
                JDictLabyrinthInfo labyrinthInfo = new JDictLabyrinthInfo();
                GetData(row, "LbyType", ref labyrinthInfo.m_eLbyType);
                GetData(row, "LbyID", ref labyrinthInfo.m_sLbyID);
                GetData(row, "ReqLevel", ref labyrinthInfo.m_sReqLevel);
                GetData(row, "Name", ref labyrinthInfo.m_strName, true);
                GetData(row, "LbyDiff", ref labyrinthInfo.m_byDiff);
                GetData(row, "EnemyEffID", ref labyrinthInfo.m_sEnemyEffID);
                GetData(row, "FieldEffID", ref labyrinthInfo.m_listFieldEffID, 1);
                GetData(row, "Floor", ref labyrinthInfo.m_byFloor);
                GetData(row, "MonsterGrade", ref labyrinthInfo.m_byMonGrade);
                GetData(row, "AbilityRatio", ref labyrinthInfo.m_fAbilityRatio);
                GetData(row, "CooltimeRatio", ref labyrinthInfo.m_fCooltimeRatio);
                GetData(row, "RndField", ref labyrinthInfo.m_listRndFields, 1);
                GetData(row, "DunGroup", ref labyrinthInfo.m_sDunIDGroup);
                GetData(row, "MidBoss", ref labyrinthInfo.m_sMidBossDunID);
                GetData(row, "Boss", ref labyrinthInfo.m_sBossDunID);
                GetData(row, "BuffGroup", ref labyrinthInfo.m_strBuffGroup, false);
                GetData(row, "ClearReward", ref labyrinthInfo.m_sClearRewardID);
                GetData(row, "ClearLabyrinthPoint", ref labyrinthInfo.m_nClearLabyrinthPoint);
                GetData(row, "BgResource", ref labyrinthInfo.m_strBgResource, false);

                string typeDesc = string.Empty;
                GetData(row, "TypeDesc", ref typeDesc, true);
                GetData(row, "Desc", ref labyrinthInfo.m_strDesc, true);
                // A doubled quote in the text becomes a single quote, so He said ""hi"" becomes He
                // said "hi".
                labyrinthInfo.m_strDesc = labyrinthInfo.m_strDesc.Replace(@"""""", @"""");
                GetData(row, "DescField", ref labyrinthInfo.m_strDescField, true);
                labyrinthInfo.m_strDescField = labyrinthInfo.m_strDescField.Replace(@"""""", @"""");

                // Added before the type bookkeeping below, so a duplicate LbyID throws here and
                // that row never reaches the type structures.
                m_dicLabyrinthList.Add(labyrinthInfo.m_sLbyID, labyrinthInfo);

                if (m_dicLbyTypeInfo.ContainsKey(labyrinthInfo.m_eLbyType) == false)
                {
                    JDictLbyType labyrinthTypeInfo = new JDictLbyType();
                    labyrinthTypeInfo.m_eLbyType = labyrinthInfo.m_eLbyType;
                    labyrinthTypeInfo.m_strName = labyrinthInfo.m_strName;
                    labyrinthTypeInfo.m_strImgResource = labyrinthInfo.m_strBgResource;
                    labyrinthTypeInfo.m_strDesc = typeDesc;

                    m_dicLbyTypeInfo.Add(labyrinthInfo.m_eLbyType, labyrinthTypeInfo);
                }

                // Only floor-1 rows enter the per-type list, which is what GetLbyIDByTypeAndIdx
                // counts positions in.
                if (labyrinthInfo.m_byFloor == 1)
                {
                    List<short> listLbyID;
                    if (m_dicLbyTypeList.TryGetValue(labyrinthInfo.m_eLbyType, out listLbyID) == false)
                    {
                        listLbyID = new List<short>();
                        m_dicLbyTypeList.Add(labyrinthInfo.m_eLbyType, listLbyID);

                        listLbyID = m_dicLbyTypeList[labyrinthInfo.m_eLbyType];
                    }
                    listLbyID.Add(labyrinthInfo.m_sLbyID);
                }

                // When YieldTick returns true the coroutine pauses here and resumes on the
                // caller's next step, spreading a large table over several steps.
                if (YieldTick())
                    yield return null;
            }

            foreach (var row in dicRowData[1])
            {
                // Indexing the row throws if the Type or Value column is missing, and Add throws
                // on a repeated Type key.
                dicTemp.Add(row["Type"], row["Value"]);

                if (YieldTick())
                    yield return null;
            }

            // Keys are suffixed 1 to 3, so LbyBuffCnt1 fills slot 0 for floor 1, LbyBuffCnt2 slot
            // 1, and so on for each per-floor array.
            for (int nIndex = 0; nIndex < 3; nIndex++)
            {
                GetData(dicTemp, "LbyBuffCnt" + (nIndex + 1).ToString(), ref m_byLbyBuffCnt[nIndex]);
                GetData(dicTemp, "LbyBuffIdx" + (nIndex + 1).ToString(), ref m_byLbyBuffMaxPos[nIndex]);
                GetData(dicTemp, "LbyDunCnt" + (nIndex + 1).ToString(), ref m_byLbyDunCnt[nIndex]);
                GetData(dicTemp, "LbyDunIdx" + (nIndex + 1).ToString(), ref m_byLbyDunMaxPos[nIndex]);
                GetData(dicTemp, "LbySweepCost" + (nIndex + 1).ToString(), ref m_nLbySweepCost[nIndex]);
            }
            GetData(dicTemp, "LbyWeek", ref m_listLbyWeek, 0);

            foreach (var row in dicRowData[2])
            {
                JDictLbyEnemyGroup enemyGroup = new JDictLbyEnemyGroup();
                GetData(row, "EnemyGroupID", ref enemyGroup.m_sGroupID);
                GetData(row, "EnemyDunID", ref enemyGroup.m_listDunIDList, 1);

                // A repeated EnemyGroupID throws.
                m_dicLbyEnemyGroup.Add(enemyGroup.m_sGroupID, enemyGroup);

                if (YieldTick())
                    yield return null;
            }

            foreach (var row in dicRowData[3])
            {
                JDictLbyBuffInfo lbyBuffInfo = new JDictLbyBuffInfo();
                GetData(row, "LbyBuffID", ref lbyBuffInfo.m_sLbyBuffID);
                GetData(row, "MagicEffID", ref lbyBuffInfo.m_sMagicEffID);
                GetData(row, "Icon", ref lbyBuffInfo.m_strIcon, false);
                GetData(row, "FieldEffect", ref lbyBuffInfo.m_strFieldEff, false);
                GetData(row, "GetEffect", ref lbyBuffInfo.m_strGetEff, false);

                // A repeated LbyBuffID throws.
                m_dicLbyBuffList.Add(lbyBuffInfo.m_sLbyBuffID, lbyBuffInfo);

                if (YieldTick())
                    yield return null;
            }

            foreach (var row in dicRowData[4])
            {
                List<short> listBuffList = new List<short>();
                GetData(row, "BuffID", ref listBuffList, 1);

                // The group key is taken straight from the row rather than through GetData, so a
                // missing BuffGroupID column throws, and a repeated ID throws on Add.
                m_dicLbyBuffGroup.Add(row["BuffGroupID"], listBuffList);

                if (YieldTick())
                    yield return null;
            }

            // Reached only after all five tables have loaded; any earlier exit leaves success
            // untouched.
            success = true;
        }
    }
}
