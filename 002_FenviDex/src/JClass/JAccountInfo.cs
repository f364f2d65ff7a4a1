/*
 * Holds the client-side state of one player account: currencies, counters, timers, and bags of
 * units, items, pieces and consumables keyed by unique ID. Server records arrive as drop, bag,
 * result or money data, and the InsertItem, RemoveItem and InsertMoney overloads fold them into
 * the dictionaries, choosing between adding and replacing by an overWrite or setZero flag and
 * clamping stacked counts through GetCalcMaxAmount. Read helpers such as GetAmount, GetMoneyVal
 * and the top-dungeon properties scan the same collections on every call. Some members act on the
 * global Info.jAccountInfo rather than on this, and changes to units, money and timers are passed
 * on to DynamicSlot, PageMgr and RemainTime.
 */
using System;
using System.Collections.Generic;
using FastBuf;
using JDict;
using System.Text;
using UnityEngine;
using UtilSys;

namespace JClass
{
    /// <summary>
    /// One instance per account; the constructor creates every collection except _RealyFightTeam,
    /// which gets a field initializer, so none of them are null until a caller replaces them.
    /// </summary>
    public class JAccountInfo
    {
        public bool m_bChargeFirst;
        public bool m_bChargeGrowthPack;
        public bool m_bDimenCubicTenFirst;
        public bool m_bDimenPremCubicTenFirst;
        public bool m_bEventRead;
        public bool m_bIsExistFrontAd;
        public byte m_byBuyAbyssShopCnt;
        public byte m_byBuyArenaPlayCnt;
        public byte m_byBuyArenaShopCnt;
        public byte m_byBuyBlackmarketShopCnt;
        public byte m_byBuyGogiCnt;
        public byte m_byBuyGoldCnt;
        public byte m_byBuyGuildShopCnt;

        public byte m_byBuyGuildWarShopCnt;
        public byte m_byBuyLabyrinthShopCnt;
        public byte m_byBuyLenusPlayCnt;
        public byte m_byBuyLenusShopCnt;
        public byte m_byBuyNormalShopCnt;
        public byte m_byBuyRaidPlayCnt;
        public byte m_byBuyRestShopCnt;
        public byte m_byBuySkillPointCnt;
        public byte m_byDailyFreeGoldPullCnt;
        public byte m_byBuyWantedShopGogiCnt;
        public byte m_byBuyWantedShopRefreshCnt;
        public byte m_byBuyBlackShopMallRefreshCnt; 	 
        public byte m_byVIPStep;
        /// <summary>
        /// Keyed by m_sDunID; Insert adds or replaces entries, and m_sTopEliteDunID reads the
        /// largest key.
        /// </summary>
        public Dictionary<short, JEliteInfo> m_dicEliteList;
        /// <summary>
        /// Skill ID to level; a skill that is absent reads as level 0 through GetAccountSkillLevel,
        /// and SetAccountSkillLevel adds or overwrites.
        /// </summary>
        public Dictionary<short, byte> m_dictAccountSkill;
        /// <summary>
        /// Keyed by consume-item UID, not by config ID, so two entries can share one
        /// m_sConsumeItemID; lookups by config ID (ExclusiveGold, GetAmount, InsertItem(int, int))
        /// have to scan the values.
        /// </summary>
        public Dictionary<long, JConsumeItemInfo> m_dictComsumeItem;
        /// <summary>
        /// Maps each sDunID to the highest byStar that SetDunResultStar has recorded for a
        /// successful run; m_sTopAdvDunID reads the largest key.
        /// </summary>
        public Dictionary<short, byte> m_dictDunList;
        public Dictionary<long, JItemInfo> m_dictItem;
        public Dictionary<long, JItemPieceInfo> m_dictItemPiece;
        public Dictionary<long, JUnitInfo> m_dictUnit;
        public Dictionary<long, JUnitPieceInfo> m_dictUnitPiece;
        /// <summary>
        /// Starts empty; nothing else in this class reads or writes it.
        /// </summary>
        public List<BagItemDetail> CommonItemDetails;
        public Dictionary<byte, bool> m_dictVIPProductBuyInfo;

        public JAttendInfo m_jAttendinfo; // 출석 체크 정보
        public JChargeDailyPackInfo m_jChargeDailyPack;        // 일일팩 정보
        public JGuildSkillInfo m_jGuildSkillInfo;
        public JLabyrinthUpdateInfo m_jLabyUpdateInfo;
        public List<JChapterRewardinfo> m_listChapterReward;
        public List<short> m_listLabyHistory;       // 이벤트 라비란스 클리어한 층정보
        public JExclusiveBagInfo m_jExclusiveBag; //고유
        public int m_nAbyssPoint;

        
        public long m_nAccountUID;
        public int m_nArenaPoint;
        public int m_nBlackmarketRemainSec;
        public int m_nCandleRemainSec;
        public int m_nCubic;
        public int m_nCurRestPoint;
        public int m_nExp;
        public int m_nFreeCubicRemainSec;
        public int m_nFreeGoldRemainSec;
        public int m_nGogiRemainSec;
        public int m_nGold;
        public int m_nGuildWarPoint;
        public int m_nLabyrinthPoint;
        public int m_nLenusPoint;
        /// <summary>
        /// Set to -1 by its initializer rather than in the constructor; nothing else in this class
        /// reads it.
        /// </summary>
        public int m_autoPlayedCount = -1;

        public int m_nSkillPoint;
        public int m_nSkillPointRemainSec;
        public long m_nStoryHistory0;
        public long m_nStoryHistory128;
        public long m_nStoryHistory64;
        public int m_nUserDonatePoint;
        public int m_nVIPCubic;
        public JShort m_sAuthCode;
        public short m_sCandleCnt;
        public short m_sGogi;
        public string m_strMail;
        public string m_strNick;
        public short m_sUnitID;
        public short m_sClientTimeout;
        public List<string> m_listFirstBuy;
        public int m_GroupWarHonorPoint;
        public int m_nGemCrystal; // 보석 조각
        public int m_nDragonCoin;
        public int m_WorldLevel; //월드 레벨
        public float m_ExpTime; //경험치 시간
        public int m_autoTotalCount;
        public int m_autoPlaying;
        public bool m_bPlaying;
        public int m_FriendshipPoint;
        public int m_iNobilityLv;
        public List<long> FightTeams;

        public string StoryChoose;
        public int BloodTeamId;
        /// <summary>
        /// Backing list that the RealyFightTeam getter clears and refills on every read.
        /// </summary>
        public List<long> _RealyFightTeam = new List<long>();

        /// <summary>
        /// Every numeric field not assigned here keeps the language default of zero, and every bool
        /// field defaults to false.
        /// </summary>
        public JAccountInfo()
        {
            // The UID and m_sUnitID start at -1 rather than 0, so code that compares them with -1
            // can tell that no server data has been applied yet.
            m_nAccountUID = -1L;
            m_strMail = string.Empty;
            m_strNick = string.Empty;
            m_nExp = 0x0;
            m_nGold = 0x0;
            m_nCubic = 0x0;
            m_sGogi = 0;
            m_sCandleCnt = 0;
            m_dictUnit = new Dictionary<long, JUnitInfo>();
            m_dictItem = new Dictionary<long, JItemInfo>();
            m_dictUnitPiece = new Dictionary<long, JUnitPieceInfo>();
            m_dictItemPiece = new Dictionary<long, JItemPieceInfo>();
            m_dictComsumeItem = new Dictionary<long, JConsumeItemInfo>();
            m_dicEliteList = new Dictionary<short, JEliteInfo>();
            m_dictDunList = new Dictionary<short, byte>();
            m_jLabyUpdateInfo = new JLabyrinthUpdateInfo();
            CommonItemDetails = new List<BagItemDetail>();
            m_nGogiRemainSec = 0;
            m_nCandleRemainSec = 0;
            m_nSkillPoint = 0;
            m_byBuySkillPointCnt = 0;
            m_nSkillPointRemainSec = 0;
            m_sUnitID = -1;
            m_jGuildSkillInfo = new JGuildSkillInfo();
            // Both casts are needed: the literal first becomes a short, and the short is then
            // converted to the JShort wrapper type.
            m_sAuthCode = (JShort)(short)0;
            m_jAttendinfo = new JAttendInfo();
            m_nLabyrinthPoint = 0;
            m_bEventRead = false;
            m_byVIPStep = 0;
            m_nVIPCubic = 0;
            m_byBuyLenusPlayCnt = 0;
            m_byBuyArenaPlayCnt = 0;
            m_byBuyGogiCnt = 0;
            m_byBuyGoldCnt = 0;
            m_byBuyNormalShopCnt = 0;
            m_byBuyLenusShopCnt = 0;
            m_byBuyLabyrinthShopCnt = 0;
            m_byBuyGuildShopCnt = 0;
            m_byBuyAbyssShopCnt = 0;
            m_byBuyArenaShopCnt = 0;
            m_byBuyRestShopCnt = 0;
            m_listChapterReward = new List<JChapterRewardinfo>();
            m_byDailyFreeGoldPullCnt = 0;
            m_nFreeGoldRemainSec = 0;
            m_nFreeCubicRemainSec = 0;
            m_dictAccountSkill = new Dictionary<short, byte>();
            m_nStoryHistory0 = 0L;
            m_nStoryHistory64 = 0L;
            m_nStoryHistory128 = 0L;

            m_jChargeDailyPack = new JChargeDailyPackInfo();
            m_bChargeFirst = false;
            m_bDimenCubicTenFirst = false;
            m_bChargeGrowthPack = false;

            m_byBuyBlackmarketShopCnt = 0;
            m_nBlackmarketRemainSec = 0;

            m_dictVIPProductBuyInfo = new Dictionary<byte, bool>();
            m_listLabyHistory = new List<short>();

            m_byBuyGuildWarShopCnt = 0;
            m_nCurRestPoint = 0;
            m_nArenaPoint = 0;
            m_nUserDonatePoint = 0;
            m_nAbyssPoint = 0;
            m_nLenusPoint = 0;
            m_nGuildWarPoint = 0;

            m_bDimenPremCubicTenFirst = false;
            m_bIsExistFrontAd = false;
            m_byBuyRaidPlayCnt = 0;

            // The only field here with a non-zero starting value other than the -1 values; it
            // stays 5 until something overwrites it.
            m_sClientTimeout = 5;
            m_listFirstBuy = new List<string>();
            m_GroupWarHonorPoint = 0;

            m_nGemCrystal = 0;
            m_nDragonCoin = 0;
            m_WorldLevel = 0;

            m_ExpTime = 0;
            m_jExclusiveBag = new JExclusiveBagInfo();
            FightTeams = new List<long>();

            m_iNobilityLv = 0;

            StoryChoose = string.Empty;
            // Like the UID fields, starts at -1 rather than 0.
            BloodTeamId = -1;
            m_FriendshipPoint = 0;
        }
        /// <summary>
        /// Config ID that ExclusiveGold and SetExclusiveGoldTotal compare with m_sConsumeItemID; it
        /// is a public static field, so every instance reads the same value.
        /// </summary>
        public static long ExclusiveGoldID = 34L;
        /// <summary>
        /// Scans every consume-item entry without stopping early, so when several UIDs carry the
        /// matching config ID the last one enumerated wins; the result is 0 when none match.
        /// </summary>
        public int ExclusiveGold {
            get
            {
                int goldCount = 0;
                foreach (var item in m_dictComsumeItem)
                {
                    if (item.Value.m_sConsumeItemID == ExclusiveGoldID)
                    {
                        goldCount = item.Value.m_nConsumeItemCnt;
                    }
                }

                return goldCount;
            }
        }

        /// <summary>
        /// Replaces the stored entry with the same UID by way of the overwriting InsertItem path,
        /// so the count becomes the total given rather than being added to the old one; an item
        /// with any other config ID is only logged and changes nothing.
        /// </summary>
        public void SetExclusiveGoldTotal(JConsumeItemInfo item)
        {
            if (item.m_sConsumeItemID == ExclusiveGoldID)
            {
                InsertItem(item, overWrite: true);
            }
            else {
                GameDebug.LogError("SetExclusiveGoldTotal Wrong Item : " + item.m_sConsumeItemID);
            }
        }

        /// <summary>
        /// Reads FightTeams from the global Info.jAccountInfo rather than from this instance, and
        /// keeps only IDs greater than zero; for example [5, 0, -1, 9] yields [5, 9].
        /// </summary>
        public List<long> RealyFightTeam {
            get {
                // The same list object comes back from every read, so a caller that keeps an
                // earlier result will see it cleared and refilled on the next read.
                _RealyFightTeam.Clear();
                foreach (long teamid in Info.jAccountInfo.FightTeams)
                {
                    if (teamid > 0)
                        _RealyFightTeam.Add(teamid);
                }
                return _RealyFightTeam;
            }
        }

        /// <summary>
        /// Largest key in m_dictDunList, recomputed on each read; -1 when the dictionary is empty,
        /// and dungeon IDs below -1 never raise it.
        /// </summary>
        public short m_sTopAdvDunID
        {
            get
            {
                short topDunID = -1;
                foreach (short dunID in m_dictDunList.Keys)
                {
                    if (topDunID < dunID)
                    {
                        topDunID = dunID;
                    }
                }
                return topDunID;
            }
        }

        /// <summary>
        /// Same max-key scan over m_dicEliteList, also -1 when that dictionary is empty.
        /// </summary>
        public short m_sTopEliteDunID
        {
            get
            {
                short topEliteID = -1;
                foreach (short eliteDunID in m_dicEliteList.Keys)
                {
                    if (topEliteID < eliteDunID)
                    {
                        topEliteID = eliteDunID;
                    }
                }
                return topEliteID;
            }
        }

        /// <summary>
        /// Returns 0 for a skill that has never been set, so callers cannot tell a level-0 entry
        /// from a missing one.
        /// </summary>
        public byte GetAccountSkillLevel(short skillID)
        {
            if (!m_dictAccountSkill.ContainsKey(skillID))
            {
                return 0;
            }
            return m_dictAccountSkill[skillID];
        }

        /// <summary>
        /// Bag-based types are looked up by config ID through a linear scan that returns the first
        /// match in enumeration order; currency types ignore id; types not listed, and IDs not
        /// found, give 0.
        /// </summary>
        public int GetAmount(EMoneyType type, int id = 0)
        {
            switch (type)
            {
                case EMoneyType.eUnitPiece:
                    foreach (JUnitPieceInfo info in m_dictUnitPiece.Values)
                    {
                        if (info.m_sUnitPieceID == id)
                        {
                            return info.m_nUnitPieceCnt;
                        }
                    }
                    break;

                case EMoneyType.eItem:
                    foreach (JItemInfo itemInfo in m_dictItem.Values)
                    {
                        if (itemInfo.m_sItemID == id)
                        {
                            return itemInfo.m_nItemCnt;
                        }
                    }
                    break;

                case EMoneyType.eItemPiece:
                    foreach (JItemPieceInfo itemPieceInfo in m_dictItemPiece.Values)
                    {
                        if (itemPieceInfo.m_sItemPieceID == id)
                        {
                            return itemPieceInfo.m_nItemPieceCnt;
                        }
                    }
                    break;

                // These currency cases, and eCubic below, read the global Info.jAccountInfo
                // instead of this instance, whereas eGogi reads this instance's own field.
                case EMoneyType.eDragonCoin:
                    return Info.jAccountInfo.m_nDragonCoin;

                case EMoneyType.eGemCrystal:
                    return Info.jAccountInfo.m_nGemCrystal;
                case EMoneyType.eGold:
                    return Info.jAccountInfo.m_nGold;

                case EMoneyType.eConsumeItem:
                    foreach (JConsumeItemInfo consumeItemInfo in m_dictComsumeItem.Values)
                    {
                        if (consumeItemInfo.m_sConsumeItemID == id)
                        {
                            return consumeItemInfo.m_nConsumeItemCnt;
                        }
                    }
                    break;

                case EMoneyType.eGogi:
                    return m_sGogi;

                case EMoneyType.eCubic:
                    return Info.jAccountInfo.m_nCubic;
            }
            return 0;
        }

        /// <summary>
        /// Clamps only the upper end, and only for eUnitPiece, eItem, eItemPiece, eConsumeItem and
        /// eGogi; every other type comes back unchanged, and so do negative values. For example,
        /// eItem with 12000 gives 9999, while eGold with 12000 stays 12000.
        /// </summary>
        public int GetCalcMaxAmount(EMoneyType type, int curVal)
        {
            int clampedVal = curVal;
            // Unit pieces go down the path below the switch, and the switch covers the other four
            // capped types; the two paths apply the same rule.
            if (type != EMoneyType.eUnitPiece)
            {
                switch (type)
                {
                    case EMoneyType.eItem:
                    case EMoneyType.eItemPiece:
                    case EMoneyType.eConsumeItem:
                    case EMoneyType.eGogi:
                        {
                            int maxAmount = GetMaxAmount(type);
                            // A negative maximum means no cap, so the value passes through
                            // unchanged.
                            if (maxAmount >= 0)
                            {
                                if (clampedVal > maxAmount)
                                {
                                    clampedVal = maxAmount;
                                }
                            }
                            break;
                        }
                }
                return clampedVal;
            }
            int unitPieceMax = GetMaxAmount(type);
            if (unitPieceMax >= 0)
            {
                if (clampedVal > unitPieceMax)
                {
                    clampedVal = unitPieceMax;
                }
            }
            return clampedVal;
        }

        /// <summary>
        /// Gives the stacking cap for a type, or -1 for no cap; the four bag types share a fixed
        /// cap of 9999, and eGogi takes StrengthUpLimit from the first static_var_config entry.
        /// </summary>
        public int GetMaxAmount(EMoneyType type)
        {
            // The config list is read on every call, even for types that do not use it, and the
            // code expects that list to hold at least one entry.
            static_var_config config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
            switch (type)
            {
                case EMoneyType.eUnitPiece:
                case EMoneyType.eItem:
                case EMoneyType.eItemPiece:
                case EMoneyType.eConsumeItem:
                    return 9999;

                case EMoneyType.eGogi:
                    return (int)config.StrengthUpLimit;
            }
            return -1;
        }

        /// <summary>
        /// Covers point currencies that GetAmount does not handle, such as arena, abyss and
        /// guild-war points, and always reads this instance's own fields; unlisted types return 0.
        /// </summary>
        public int GetMoneyVal(EMoneyType eType)
        {
            switch (eType)
            {
                case EMoneyType.eGold:
                    return m_nGold;

                case EMoneyType.eCubic:
                    return m_nCubic;

                case EMoneyType.eArenaPoint:
                    return m_nArenaPoint;

                case EMoneyType.eUserDonatePoint:
                    return m_nUserDonatePoint;

                case EMoneyType.eAbyssPoint:
                    return m_nAbyssPoint;
                case EMoneyType.eLenusPoint:
                    return m_nLenusPoint;
                case EMoneyType.eLabyrinthPoint:
                    return m_nLabyrinthPoint;

                case EMoneyType.eRestPoint:
                    return m_nCurRestPoint;

                case EMoneyType.eGuildWarPoint:
                    return m_nGuildWarPoint;

                case EMoneyType.eGroupWarPoint:
                    return m_GroupWarHonorPoint;

                case EMoneyType.eFriendshipPoint:
                    return m_FriendshipPoint;

                case EMoneyType.eDragonCoin:
                    return m_nDragonCoin;

                case EMoneyType.eGogi:
                    return m_sGogi;
            }
            return 0;
        }

        /// <summary>
        /// Adds or replaces by m_sDunID, so a second record for the same dungeon replaces the
        /// first.
        /// </summary>
        public void Insert(JEliteInfo info)
        {
            if (m_dicEliteList.ContainsKey(info.m_sDunID))
            {
                m_dicEliteList[info.m_sDunID] = info;
            }
            else
            {
                m_dicEliteList.Add(info.m_sDunID, info);
            }
        }

        /// <summary>
        /// Applies the same add-or-replace to each element in order, so when the list repeats a
        /// dungeon ID the later element is the one kept.
        /// </summary>
        public void Insert(List<JEliteInfo> infos)
        {
            foreach (JEliteInfo info in infos)
            {
                if (m_dicEliteList.ContainsKey(info.m_sDunID))
                {
                    m_dicEliteList[info.m_sDunID] = info;
                }
                else
                {
                    m_dicEliteList.Add(info.m_sDunID, info);
                }
            }
        }

        /// <summary>
        /// Each equipment record is handed to the single-record overload, which ignores any record
        /// whose unit UID is not in m_dictUnit.
        /// </summary>
        public void InsertEquipItem(long unitUID, Dictionary<byte, JEquipmentInfo> dicEquipInfo)
        {
            foreach (JEquipmentInfo info in dicEquipInfo.Values)
            {
                InsertEquipItem(unitUID, info);
            }
        }

        /// <summary>
        /// Equipment is not stored in this class; for a known unit the record goes only to
        /// DynamicSlot.RefreshSlot.
        /// </summary>
        public void InsertEquipItem(long unitUID, JEquipmentInfo equipInfo)
        {
            if (m_dictUnit.ContainsKey(unitUID))
            {
                DynamicSlot.RefreshSlot(equipInfo, unitUID);
            }
        }

        /// <summary>
        /// Applies a server drop in a fixed order: units, bag entries, exclusive equipment, single
        /// items, then unit experience.
        /// </summary>
        public void InsertItem(JDropInfo info)
        {
            foreach (JUnitInfo unitInfo in info.UnitInfos)
            {
                InsertItem(unitInfo);
            }
            foreach (BagItemDetail detail in info.Commons)
            {
                // These four types are added to existing stacks by calling InsertItem without
                // overWrite, so existing stacks grow by ChangeNum; the BagItemDetail overload has
                // no branch for type 8, so such entries leave the bag unchanged there.
                if (((detail.Type == 2) || (detail.Type == 3)) || ((detail.Type == 4) || (detail.Type == 8)))
                {
                    InsertItem(detail);
                }
                else if (detail.Type == 5)
                {
                    // Type 5 consumables take the overwriting path, so Num replaces the stored
                    // count rather than adding to it.
                    InsertItem(detail, true);
                }
            }
            // 고유 장비
            foreach (JPersonalEquipInfo equipInfo in info.Equips)
            {
                m_jExclusiveBag.AddNewEquip(equipInfo.Convert());
            }
            foreach (SingleItemDetail singleDetail in info.SingleItems) {
                InsertItem(singleDetail);
            }
            // Experience values here replace the unit's m_nUnitExp only when they are positive and
            // the UID is known in the global account; unlike SetUnitExp, no slot refresh follows.
            foreach (var v in info.UnitExps)
            {
                if (!Info.jAccountInfo.m_dictUnit.ContainsKey(v.Key))
                {
                    continue;
                }
                if(v.Value > 0)
                    Info.jAccountInfo.m_dictUnit[v.Key].m_nUnitExp = (JInt)v.Value;
            }
        }

        /// <summary>
        /// The reverse of InsertItem for a drop, but covering only single items, type 5 bag entries
        /// and exclusive equipment; units and the other bag types are left as they are.
        /// </summary>
        public void RemoveItem(JDropInfo info) {
            //柔석 제거(강화 재료)
            foreach (SingleItemDetail detail in info.SingleItems) {
                RemoveItem(detail);
            }
            //물품 재거(소비아잍이나 보옥인 약초만 제거)
            foreach (BagItemDetail detail in info.Commons)
            {
                if ( detail.Type == 5)
                {
                    RemoveItem(detail);
                }
            }
            //고유장비제거
            foreach (JPersonalEquipInfo item in info.Equips) {
                RemoveItem(item);
            }
        }

        /// <summary>
        /// Stores the given object itself rather than a new instance built from it, replacing any
        /// earlier entry with the same UID, and then refreshes that unit's slot.
        /// </summary>
        public void InsertItem(JUnitInfo info)
        {
            if (m_dictUnit.ContainsKey(info.m_nUnitUID))
            {
                m_dictUnit[info.m_nUnitUID] = info;
            }
            else
            {
                m_dictUnit.Add(info.m_nUnitUID, info);
            }
            DynamicSlot.RefreshSlot(m_dictUnit[info.m_nUnitUID]);
        }

        /// <summary>
        /// Existing UID with overWrite: replaced by a new instance built from info. Existing
        /// without overWrite: ChangeNum-style addition capped at 9999, so 9995 plus 10 gives 9999.
        /// New UID: a new instance is added with info's count as given.
        /// </summary>
        public void InsertItem(JUnitPieceInfo info, bool overWrite = false)
        {
            if (m_dictUnitPiece.ContainsKey(info.m_nUnitPieceUID))
            {
                if (overWrite)
                {
                    m_dictUnitPiece[info.m_nUnitPieceUID] = new JUnitPieceInfo(info);
                }
                else
                {
                    int nVal = m_dictUnitPiece[info.m_nUnitPieceUID].m_nUnitPieceCnt + info.m_nUnitPieceCnt;
                    m_dictUnitPiece[info.m_nUnitPieceUID].m_nUnitPieceCnt = GetCalcMaxAmount(EMoneyType.eUnitPiece, nVal);
                }
            }
            else
            {
                m_dictUnitPiece.Add(info.m_nUnitPieceUID, new JUnitPieceInfo(info));
            }
        }
        /// <summary>
        /// Only item type 8 is handled; it is turned into a UnitEquipItem and added to the bag list
        /// kept in Info.jNewUnitEquipItem, and other types are ignored.
        /// </summary>
        public void InsertItem(SingleItemDetail item) {
            if (item.ItemType == 8) {
                UnitEquipItem unit = new UnitEquipItem();
                unit.UnioId = item.ItemId;
                unit.ConfigId = (short)item.ConfigId;
                unit.CdTime = item.SaleCoolTime;
                Gem_config config = ConfigMgr.getInstance().getByEntry<Gem_config>(item.ConfigId);
                // EquipType is set only when a Gem_config entry is found for the config ID; the
                // level and base attributes below also come from that entry.
                if (config != null)
                {
                    unit.EquipType = (UnitEquipItemType)config.GemType;
                }
                List<LJGemstoneAttrInfo> attrs = new List<LJGemstoneAttrInfo>();
                // Extra attributes are parsed only when the string is non-empty; otherwise the
                // unit keeps an empty list.
                if(!string.IsNullOrEmpty(item.AddAttrs))
                    attrs = LJStringToAttr.ToAttrList(item.AddAttrs, 1f);
                unit.AdditionAttr = attrs;
                unit.Lv = (short)config.GemLv;
                unit.BaseAttr = LJStringToAttr.ToAttrList(config.GemMainAttribute, 1f);
                var list = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
                list.Add(unit);
            }
        }
        /// <summary>
        /// Removes the first type-8 entry whose UnioId equals ItemId, and does nothing if no entry
        /// matches.
        /// </summary>
        public void RemoveItem(SingleItemDetail item) {
            if (item.ItemType == 8) {
                var list = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
                
                for (int i = 0; i < list.Count; ++i)
                {
                    UnitEquipItem unit = list[i];
                    if (unit.UnioId == item.ItemId)
                    {
                        list.Remove(unit);
                        // Leaving the loop straight after Remove keeps the index from running over
                        // a list that has just shifted.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Subtracts ChangeNum from a known consumable's count with no lower bound; the entry stays
        /// in the dictionary even when the count reaches zero or goes below it.
        /// </summary>
        public void RemoveItem(BagItemDetail item) {
            if (item.Type == 5 && m_dictComsumeItem.ContainsKey(item.Id))
            {
                m_dictComsumeItem[item.Id].m_nConsumeItemCnt -= item.ChangeNum;
            }
        }

        /// <summary>
        /// Works on the global account's exclusive bag, keyed by the equipment Id.
        /// </summary>
        public void RemoveItem(JPersonalEquipInfo item) {
            Info.jAccountInfo.m_jExclusiveBag.RemoveEquip(item.Id);
        }

        /// <summary>
        /// Type selects the dictionary: 2 unit pieces, 3 items, 4 item pieces, 5 consumables; any
        /// other type changes nothing. ChangeNum is the amount added to an existing stack, while
        /// Num is the absolute count used when overWrite is set or the UID is new.
        /// </summary>
        public void InsertItem(BagItemDetail info, bool overWrite = false)
        {
            if (info.Type == 2)
            {
                JUnitPieceInfo unitPieceInfo = new JUnitPieceInfo();
                unitPieceInfo.m_nUnitPieceUID = info.Id;
                unitPieceInfo.m_sUnitPieceID = (short)info.ConfigId;
                unitPieceInfo.m_nUnitPieceCnt = info.ChangeNum;
                if (m_dictUnitPiece.ContainsKey(info.Id))
                {
                    if (overWrite)
                    {
                        // An overwritten unit-piece entry is given m_bUnit = false, which the
                        // other overwrite branches do not set.
                        unitPieceInfo.m_bUnit = false;
                        unitPieceInfo.m_nUnitPieceCnt = info.Num;
                        m_dictUnitPiece[info.Id] = unitPieceInfo;
                    }
                    else
                    {
                        // The stacking case adds ChangeNum and then applies the cap, so 9990
                        // stored plus 20 gives 9999.
                        int nVal = m_dictUnitPiece[info.Id].m_nUnitPieceCnt + info.ChangeNum;
                        m_dictUnitPiece[info.Id].m_nUnitPieceCnt = GetCalcMaxAmount(EMoneyType.eUnitPiece, nVal);
                    }
                }
                else
                {
                    // A new UID takes Num, not ChangeNum, so a record for a first-time item stores
                    // the absolute count the server reports.
                    unitPieceInfo.m_nUnitPieceCnt = info.Num;
                    m_dictUnitPiece.Add(info.Id, unitPieceInfo);
                }
            }
            else if (info.Type == 3)
            {
                JItemInfo itemInfo = new JItemInfo();
                itemInfo.m_nItemUID = info.Id;
                itemInfo.m_sItemID = (short)info.ConfigId;
                itemInfo.m_nItemCnt = info.ChangeNum;
                if (m_dictItem.ContainsKey(itemInfo.m_nItemUID))
                {
                    if (overWrite)
                    {
                        itemInfo.m_nItemCnt = info.Num;
                        m_dictItem[itemInfo.m_nItemUID] = new JItemInfo(itemInfo);
                    }
                    else
                    {
                        int newItemCnt = m_dictItem[itemInfo.m_nItemUID].m_nItemCnt + itemInfo.m_nItemCnt;
                        m_dictItem[itemInfo.m_nItemUID].m_nItemCnt = GetCalcMaxAmount(EMoneyType.eItem, newItemCnt);
                    }
                }
                else
                {
                    itemInfo.m_nItemCnt = info.Num;
                    m_dictItem.Add(itemInfo.m_nItemUID, itemInfo);
                }
            }
            else if (info.Type == 4)
            {
                JItemPieceInfo itemPieceInfo = new JItemPieceInfo();
                itemPieceInfo.m_nItemPieceUID = info.Id;
                itemPieceInfo.m_sItemPieceID = (short)info.ConfigId;
                itemPieceInfo.m_nItemPieceCnt = info.ChangeNum;
                if (m_dictItemPiece.ContainsKey(itemPieceInfo.m_nItemPieceUID))
                {
                    if (overWrite)
                    {
                        itemPieceInfo.m_nItemPieceCnt = info.Num;
                        m_dictItemPiece[itemPieceInfo.m_nItemPieceUID] = new JItemPieceInfo(itemPieceInfo);
                    }
                    else
                    {
                        int newPieceCnt = m_dictItemPiece[itemPieceInfo.m_nItemPieceUID].m_nItemPieceCnt + itemPieceInfo.m_nItemPieceCnt;
                        m_dictItemPiece[itemPieceInfo.m_nItemPieceUID].m_nItemPieceCnt = GetCalcMaxAmount(EMoneyType.eItemPiece, newPieceCnt);
                    }
                }
                else
                {
                    itemPieceInfo.m_nItemPieceCnt = info.Num;
                    m_dictItemPiece.Add(itemPieceInfo.m_nItemPieceUID, new JItemPieceInfo(itemPieceInfo));
                }
            }
            else if (info.Type == 5)
            {
                JConsumeItemInfo consumeItemInfo = new JConsumeItemInfo();
                consumeItemInfo.m_nConsumeItemUID = info.Id;
                consumeItemInfo.m_nConsumeItemCnt = info.ChangeNum;
                consumeItemInfo.m_sConsumeItemID = (short)info.ConfigId;
                consumeItemInfo.m_sSourceID = (short)info.SourceID;
                consumeItemInfo.SaleCoolTime = info.SaleCoolTime;
                if (m_dictComsumeItem.ContainsKey(consumeItemInfo.m_nConsumeItemUID))
                {
                    if (overWrite)
                    {
                        consumeItemInfo.m_nConsumeItemCnt = info.Num;
                        m_dictComsumeItem[consumeItemInfo.m_nConsumeItemUID] = new JConsumeItemInfo(consumeItemInfo);
                    }
                    else
                    {
                        // Adding to an existing consumable also carries over the incoming
                        // SaleCoolTime, which the other types' add paths have nothing to match.
                        int newConsumeCnt = m_dictComsumeItem[consumeItemInfo.m_nConsumeItemUID].m_nConsumeItemCnt + consumeItemInfo.m_nConsumeItemCnt;
                        m_dictComsumeItem[consumeItemInfo.m_nConsumeItemUID].m_nConsumeItemCnt = GetCalcMaxAmount(EMoneyType.eConsumeItem, newConsumeCnt);
                        m_dictComsumeItem[consumeItemInfo.m_nConsumeItemUID].SaleCoolTime = consumeItemInfo.SaleCoolTime;
                    }
                }
                else
                {
                    consumeItemInfo.m_nConsumeItemCnt = info.Num;
                    m_dictComsumeItem.Add(consumeItemInfo.m_nConsumeItemUID, new JConsumeItemInfo(consumeItemInfo));
                }
            }
        }

        /// <summary>
        /// Every element uses the same overWrite flag.
        /// </summary>
        public void InsertItem(List<JItemInfo> listInfo, bool overWrite = false)
        {
            foreach (JItemInfo info in listInfo)
            {
                InsertItem(info, overWrite);
            }
        }

        /// <summary>
        /// Same three cases as the unit-piece overload: replace with a new instance, add with the
        /// 9999 cap, or insert a new instance.
        /// </summary>
        public void InsertItem(JItemInfo info, bool overWrite = false)
        {
            if (m_dictItem.ContainsKey(info.m_nItemUID))
            {
                if (overWrite)
                {
                    m_dictItem[info.m_nItemUID] = new JItemInfo(info);
                }
                else
                {
                    int nVal = m_dictItem[info.m_nItemUID].m_nItemCnt + info.m_nItemCnt;
                    m_dictItem[info.m_nItemUID].m_nItemCnt = GetCalcMaxAmount(EMoneyType.eItem, nVal);
                }
            }
            else
            {
                m_dictItem.Add(info.m_nItemUID, new JItemInfo(info));
            }
        }

        /// <summary>
        /// Same add-or-replace logic for item pieces, capped through eItemPiece.
        /// </summary>
        public void InsertItem(JItemPieceInfo info, bool overWrite = false)
        {
            if (m_dictItemPiece.ContainsKey(info.m_nItemPieceUID))
            {
                if (overWrite)
                {
                    m_dictItemPiece[info.m_nItemPieceUID] = new JItemPieceInfo(info);
                }
                else
                {
                    int nVal = m_dictItemPiece[info.m_nItemPieceUID].m_nItemPieceCnt + info.m_nItemPieceCnt;
                    m_dictItemPiece[info.m_nItemPieceUID].m_nItemPieceCnt = GetCalcMaxAmount(EMoneyType.eItemPiece, nVal);
                }
            }
            else
            {
                m_dictItemPiece.Add(info.m_nItemPieceUID, new JItemPieceInfo(info));
            }
        }

        /// <summary>
        /// Same add-or-replace logic for consumables, capped through eConsumeItem; unlike the
        /// BagItemDetail path, SaleCoolTime is not carried over when counts are added.
        /// </summary>
        public void InsertItem(JConsumeItemInfo info, bool overWrite = false)
        {
            if (m_dictComsumeItem.ContainsKey(info.m_nConsumeItemUID))
            {
                if (overWrite)
                {
                    m_dictComsumeItem[info.m_nConsumeItemUID] = new JConsumeItemInfo(info);
                }
                else
                {
                    int nVal = m_dictComsumeItem[info.m_nConsumeItemUID].m_nConsumeItemCnt + info.m_nConsumeItemCnt;
                    m_dictComsumeItem[info.m_nConsumeItemUID].m_nConsumeItemCnt = GetCalcMaxAmount(EMoneyType.eConsumeItem, nVal);
                }
            }
            else
            {
                m_dictComsumeItem.Add(info.m_nConsumeItemUID, new JConsumeItemInfo(info));
            }
        }

        /// <summary>
        /// Sets, rather than adds to, the count of the first consumable whose config ID equals id,
        /// with no cap; when no entry matches, nothing is added.
        /// </summary>
        public void InsertItem(int id, int count) {
            foreach (JConsumeItemInfo info in m_dictComsumeItem.Values)
            {
                if (info.m_sConsumeItemID == id)
                {
                    // Only a field of the stored value changes, not the dictionary itself, so the
                    // foreach over Values is not disturbed before the return.
                    m_dictComsumeItem[info.m_nConsumeItemUID].m_nConsumeItemCnt = count;
                    return;
                }
            }
        }

        /// <summary>
        /// Converts a reward result into a bag entry. Num carries the absolute count, used when
        /// overWrite is set or the UID is new to the bag.
        /// </summary>
        public void InsertItem(JResultInfo info, bool overWrite = false)
        {
            // Type gets an EMoneyType value through the conversion below, so only rewards whose
            // converted value matches one of the type codes handled by the BagItemDetail overload
            // change the bag.
            BagItemDetail detail = new BagItemDetail();
            detail.Id = info.m_nUID;
            detail.ConfigId = (int)info.m_sID;
            detail.Type = ERandomBoxRewardTypeToEMoneyTypeValue((ERandomBoxRewardType)info.m_byRewardType);
            detail.Num = info.m_nCurCount;
            detail.ChangeNum = info.ChangeCount;
            InsertItem(detail, overWrite);
        }

        /// <summary>
        /// Null entries in the list are skipped by the single-record overload.
        /// </summary>
        public void InsertMoney(List<JMoneyInfo> listMoneyInfo, bool setZero = false)
        {
            for (int i = 0; i < listMoneyInfo.Count; i++)
            {
                InsertMoney(listMoneyInfo[i], setZero);
            }
        }

        public void InsertMoney(JMoneyInfo jMoneyInfo, bool setZero = false)
        {
            if (jMoneyInfo != null)
            {
                InsertMoney(jMoneyInfo.m_byRewardType, jMoneyInfo.m_nRewardValue, setZero);
            }
        }

        /// <summary>
        /// Writes an absolute value, not a delta, after capping it through GetCalcMaxAmount;
        /// without setZero a value of zero or below is dropped, so only setZero can bring a
        /// currency to zero.
        /// </summary>
        public void InsertMoney(byte byType, int nValue, bool setZero = false)
        {
            if (setZero || (nValue > 0))
            {
                nValue = GetCalcMaxAmount((EMoneyType)byType, nValue);
                switch (((EMoneyType)byType))
                {
                    case EMoneyType.eGold:
                        m_nGold = nValue;
                        // Gold, cubic and dragon coin changes refresh the money shown on all
                        // pages; the other currencies change only the stored field.
                        PageMgr.UpdateAllPageMoneyInfo();
                        break;

                    case EMoneyType.eCubic:
                        m_nCubic = nValue;
                        PageMgr.UpdateAllPageMoneyInfo();
                        break;

                    case EMoneyType.eGogi:
                        // The cap from StrengthUpLimit is applied before the value is narrowed to
                        // short.
                        m_sGogi = (short)nValue;
                        break;

                    case EMoneyType.eExp:
                        m_nExp = nValue;
                        Info.SetAccountExp(nValue);
                        break;

                    case EMoneyType.eLabyrinthPoint:
                        m_nLabyrinthPoint = nValue;
                        break;

                    case EMoneyType.eArenaPoint:
                        m_nArenaPoint = nValue;
                        break;

                    case EMoneyType.eUserDonatePoint:
                        m_nUserDonatePoint = nValue;
                        break;

                    case EMoneyType.eAbyssPoint:
                        m_nAbyssPoint = nValue;
                        break;
                    case EMoneyType.eLenusPoint:
                        m_nLenusPoint = nValue;
                        break;
                    case EMoneyType.eRestPoint:
                        m_nCurRestPoint = nValue;
                        break;
                    case EMoneyType.eGuildWarPoint:
                        m_nGuildWarPoint = nValue;
                        break;
                    case EMoneyType.eGuildDonatePoint:
                        // Guild donate points go to Info.myGuild rather than to a field of this
                        // class; types without a case, such as the bag types, are ignored.
                        Info.myGuild.guildPt = nValue;
                        break;
                    case EMoneyType.eGroupWarPoint:
                        m_GroupWarHonorPoint = nValue;
                        break;
                    case EMoneyType.eGemCrystal:
                        m_nGemCrystal = nValue;
                        break;
                    case EMoneyType.eDragonCoin:
                        m_nDragonCoin = nValue;
                        PageMgr.UpdateAllPageMoneyInfo();
                        break;
                    case EMoneyType.eFriendshipPoint:
                        m_FriendshipPoint = nValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a reward type onto an EMoneyType number; eUnit maps to eMinItem, and any reward
        /// type not listed gives eNone.
        /// </summary>
        public int ERandomBoxRewardTypeToEMoneyTypeValue(ERandomBoxRewardType type)
        {
            switch (type)
            {
                case ERandomBoxRewardType.eUnit:
                    return Convert.ToInt32(EMoneyType.eMinItem);

                case ERandomBoxRewardType.eUnitPiece:
                    return Convert.ToInt32(EMoneyType.eUnitPiece);

                case ERandomBoxRewardType.eItem:
                    return Convert.ToInt32(EMoneyType.eItem);

                case ERandomBoxRewardType.eItemPiece:
                    return Convert.ToInt32(EMoneyType.eItemPiece);

                case ERandomBoxRewardType.eConsumeItem:
                    return Convert.ToInt32(EMoneyType.eConsumeItem);

                case ERandomBoxRewardType.ePersonEquip:
                    return Convert.ToInt32(EMoneyType.ePersonEquip);

                case ERandomBoxRewardType.eGemstone:
                    return Convert.ToInt32(EMoneyType.eGemstone);
            }
            return Convert.ToInt32(EMoneyType.eNone);
        }

        /// <summary>
        /// Adds or overwrites, so it works the same whether or not the skill is already present.
        /// </summary>
        public void SetAccountSkillLevel(short skillID, byte level)
        {
            if (!m_dictAccountSkill.ContainsKey(skillID))
            {
                m_dictAccountSkill.Add(skillID, level);
            }
            else
            {
                m_dictAccountSkill[skillID] = level;
            }
        }

        public void SetBlackMarketRemainTime(int nRemainSec)
        {
            m_nBlackmarketRemainSec = nRemainSec;
            RemainTime.Set(RemainTime.EType.eBlackMarketOpen, nRemainSec);
            // Only an exact value of 3600 calls PageMgr.BlackMarketOpen; every other value only
            // updates the stored seconds and the timer.
            if (nRemainSec == 3600)
            {
                PageMgr.BlackMarketOpen();
            }
        }

        /// <summary>
        /// Keeps the best star count per dungeon: a stored 2 becomes 3 on a new 3 but stays 2 on a
        /// new 1; failed runs change nothing.
        /// </summary>
        public void SetDunResultStar(bool bSuccess, short sDunID, byte byStar)
        {
            if (bSuccess)
            {
                if (m_dictDunList.ContainsKey(sDunID))
                {
                    if (m_dictDunList[sDunID] < byStar)
                    {
                        m_dictDunList[sDunID] = byStar;
                    }
                }
                else
                {
                    m_dictDunList.Add(sDunID, byStar);
                }
            }
        }

        public void SetFreeCubicRemainTime(int nRemainSec)
        {
            m_nFreeCubicRemainSec = nRemainSec;
            RemainTime.Set(RemainTime.EType.eFreeGacha_Cash, nRemainSec);
        }

        public void SetFreeGoldRemainTime(int nRemainSec)
        {
            m_nFreeGoldRemainSec = nRemainSec;
            RemainTime.Set(RemainTime.EType.eFreeGacha_Gold, nRemainSec);
        }

        public void SetGogiRemainTime(int nRemainSec)
        {
            // The stored field is one second above the value given to RemainTime, and the loop
            // period is the configured GogiRecTime times 60, so a config of 6 gives 360; the
            // multiplication is done in int after the short cast.
            m_nGogiRemainSec = nRemainSec + 1;
            RemainTime.SetLoop(RemainTime.EType.eLoop_Gogi, nRemainSec, (short)ConfigMgrHelper.GetOldStaticConfig("GogiRecTime") * 60);
        }

        public void SetSkillPointRemainTime(int nRemainSec)
        {
            // Same pattern as the gogi timer: the stored seconds are one above the value given,
            // and the loop period is SkillPointCooltime times 60.
            m_nSkillPointRemainSec = nRemainSec + 1;
            RemainTime.SetLoop(RemainTime.EType.eLoop_SkillPoint, nRemainSec, (short)ConfigMgrHelper.GetOldStaticConfig("SkillPointCooltime") * 60);
        }

        /// <summary>
        /// Replaces the experience of each known unit and refreshes its slot; UIDs not in
        /// m_dictUnit are skipped.
        /// </summary>
        public void SetUnitExp(Dictionary<long, int> dictUnitExp)
        {
            foreach (var item in dictUnitExp)
            {
                if (m_dictUnit.ContainsKey(item.Key))
                {
                    m_dictUnit[item.Key].m_nUnitExp = (JInt)item.Value;
                    DynamicSlot.RefreshSlot(m_dictUnit[item.Key]);
                }
            }
        }

        /// <summary>
        /// Unknown UIDs are ignored; a known unit gets the grade through the JByte wrapper, then a
        /// slot refresh.
        /// </summary>
        public void SetUnitGrade(long unitUID, byte grade)
        {
            if (m_dictUnit.ContainsKey(unitUID))
            {
                m_dictUnit[unitUID].m_byUnitGrade = (JByte)grade;
                DynamicSlot.RefreshSlot(m_dictUnit[unitUID]);
            }
        }

        /// <summary>
        /// Same pattern as SetUnitGrade, writing the upgrade step instead.
        /// </summary>
        public void SetUnitUpgStep(long unitUID, byte upgStep)
        {
            if (m_dictUnit.ContainsKey(unitUID))
            {
                m_dictUnit[unitUID].m_byUpgStep = (JByte)upgStep;
                DynamicSlot.RefreshSlot(m_dictUnit[unitUID]);
            }
        }
    }
}
