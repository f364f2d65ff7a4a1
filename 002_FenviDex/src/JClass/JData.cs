/*
 * Holds plain state objects: mostly public fields whose constructors set sentinel defaults, with
 * -1 for an unset UID or ID and 0 for an empty count, plus copy constructors on the item, piece,
 * consumable and personal-equipment types. Only a few members do any work. Two static parsers on
 * JPersonalEquipInfo turn a '#', ',' and '|' delimited string into attribute and skill entries.
 * JLabyrinthProgInfo and JAbyssUnitInfo clamp stored HP into 0 to 1, and JArenaTeamInfo checks
 * whether all three slots are still -1. Several log properties build multi-line debug text, and
 * every GetName passes the stored nickname through Info.GetBotName.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JClass
{
    /// <summary>
    /// Keeps two parallel slots, each with a flag, an int value and a byte remaining count; the
    /// constructor zeroes all six, so a fresh instance reads as both slots unset.
    /// </summary>
    public class JChargeDailyPackInfo
    {
        public bool m_bChargeValue1;
        public bool m_bChargeValue2;
        public int m_nChargeValue1;
        public int m_nChargeValue2;
        public byte m_byRemainCount1;
        public byte m_byRemainCount2;

        public JChargeDailyPackInfo()
        {
            m_bChargeValue1 = false;
            m_bChargeValue2 = false;
            m_nChargeValue1 = 0;
            m_nChargeValue2 = 0;
            m_byRemainCount1 = 0;
            m_byRemainCount2 = 0;
        }
    }

    /// <summary>
    /// Default construction marks the record as empty with -1 in both UID and ID, so a caller can
    /// tell an unfilled entry from a real item by testing against -1.
    /// </summary>
    public class JItemInfo : Structure
    {
        public long m_nItemUID;				// Key값
        public short m_sItemID;				// 아이디값
        public int m_nItemCnt;				// 갯수

        public JItemInfo()
        {
            m_nItemUID = -1;
            m_sItemID = -1;
            m_nItemCnt = 0;
        }
        /// <summary>
        /// Copies the three value fields one by one, so later changes to either object do not
        /// affect the other; passing null throws NullReferenceException on the first field read.
        /// </summary>
        public JItemInfo(JItemInfo info)
        {
            m_nItemUID = info.m_nItemUID;
            m_sItemID = info.m_sItemID;
            m_nItemCnt = info.m_nItemCnt;
        }
    }

    /// <summary>
    /// Same three-field shape as JItemInfo, with one extra flag; since m_bUnit starts false, a new
    /// record counts as a piece until the flag is set.
    /// </summary>
    public class JUnitPieceInfo
    {
        // 유닛 조각도 쓰일 수 있음
        public long m_nUnitPieceUID;		// Key값
        public short m_sUnitPieceID;		// 아이디값
        public int m_nUnitPieceCnt;			// 갯수
        public bool m_bUnit;				// 영웅인지 조각인지

        public JUnitPieceInfo()
        {
            m_nUnitPieceUID = -1;
            m_sUnitPieceID = -1;
            m_nUnitPieceCnt = 0;
            m_bUnit = false;
        }
        /// <summary>
        /// Field-by-field copy of all four values, including the unit-or-piece flag, so the copy is
        /// fully independent of the source.
        /// </summary>
        public JUnitPieceInfo(JUnitPieceInfo info)
        {
            m_nUnitPieceUID = info.m_nUnitPieceUID;
            m_sUnitPieceID = info.m_sUnitPieceID;
            m_nUnitPieceCnt = info.m_nUnitPieceCnt;
            m_bUnit = info.m_bUnit;     // 영웅인지 조각인지
        }
    }

    /// <summary>
    /// Same layout and -1 sentinels as JItemInfo, but without the Structure base class.
    /// </summary>
    public class JItemPieceInfo
    {
        public long m_nItemPieceUID;		// Key값
        public short m_sItemPieceID;		// 아이디값
        public int m_nItemPieceCnt;			// 갯수

        public JItemPieceInfo()
        {
            m_nItemPieceUID = -1;
            m_sItemPieceID = -1;
            m_nItemPieceCnt = 0;
        }
        /// <summary>
        /// Value copy of UID, ID and count; a null argument throws NullReferenceException.
        /// </summary>
        public JItemPieceInfo(JItemPieceInfo info)
        {
            m_nItemPieceUID = info.m_nItemPieceUID;
            m_sItemPieceID = info.m_sItemPieceID;
            m_nItemPieceCnt = info.m_nItemPieceCnt;
        }
    }

    /// <summary>
    /// Besides the usual UID, ID and count, it carries a source ID and a sale cooldown time.
    /// </summary>
    public class JConsumeItemInfo : Structure
    {
        public long m_nConsumeItemUID;		// 아이템 고유값
        public short m_sConsumeItemID;		// 아이템 아이디값
        public short m_sSourceID;
        public int m_nConsumeItemCnt;		// 아이템 갯수
        public DateTime SaleCoolTime;
        public JConsumeItemInfo()
        {
            m_sSourceID = -1;
            m_nConsumeItemUID = -1;
            m_sConsumeItemID = -1;
            m_nConsumeItemCnt = 0;
            // default(DateTime) equals DateTime.MinValue, so any comparison of this cooldown
            // against a current time sees it as already past.
            SaleCoolTime = default(DateTime);
        }
        public JConsumeItemInfo(JConsumeItemInfo info)
        {
            m_nConsumeItemUID = info.m_nConsumeItemUID;
            m_sConsumeItemID = info.m_sConsumeItemID;
            m_nConsumeItemCnt = info.m_nConsumeItemCnt;
            SaleCoolTime = info.SaleCoolTime;
        }

    }

    /// <summary>
    /// Extends PersonalEquip with a count and an isOld flag, and exposes the base Id and UnitID
    /// under m_-prefixed property names.
    /// </summary>
    public class JPersonalEquipInfo : PersonalEquip
    {
        #region Backup
        public int m_nPersonalEquipCnt;		// 개인장비 갯수
        public bool isOld;                  // 데이터 업데이트 했을때 이전  장비인지
        /// <summary>
        /// Sets Id and EquipID to -1 and UnitID to 0; isOld keeps its default of false.
        /// </summary>
        public JPersonalEquipInfo()
        {
            Id = -1;
            EquipID = -1;
            m_nPersonalEquipCnt = 0;
            UnitID = 0;
        }
        public JPersonalEquipInfo(JPersonalEquipInfo info)
        {
            Id = info.Id;
            EquipID = info.EquipID;
            m_nPersonalEquipCnt = info.m_nPersonalEquipCnt;
            UnitID = info.UnitID;
        }


        /// <summary>
        /// Both properties only pass through to the base members, so m_nPersonalEquipUID and Id,
        /// and m_UnitId and UnitID, always read and write the same storage.
        /// </summary>
        public long m_nPersonalEquipUID { get { return Id; } set { Id = value; } }
        public int m_UnitId { get { return UnitID; } set { UnitID = value; } }

        /// <summary>
        /// Returns this same instance typed as PersonalEquip, not a copy, so edits made through the
        /// result change this object.
        /// </summary>
        public PersonalEquip Convert()
        {
            return this;
        }

        /// <summary>
        /// Expects up to three '#' separated segments: attributes, skills and a max skill count.
        /// For example, "1|10,2|20#5|1#3" adds attributes (1,10) and (2,20), adds skill (5,1) and
        /// sets MaxSkillCount to 3. A null addStr throws NullReferenceException at Split.
        /// </summary>
        public static void DeserilizePersonalEquipAddStr(string addStr, ref PersonalEquip personalEquip)
        {
            string[] fullArray = addStr.Split('#');
            if (!fullArray.Any())
            {
                return;
            }

            string attrsStr = string.Empty;
            string skillsStr = string.Empty;

            // A missing segment stays an empty string, which the next method treats as nothing to
            // add; input with no '#' is therefore read as attributes only.
            if (fullArray.Length > 0)
            {
                attrsStr = fullArray[0];
            }
            if (fullArray.Length > 1)
            {
                skillsStr = fullArray[1];
            }

            // Attributes and skills are added before the third segment is parsed, so they are
            // already on personalEquip even if the conversion below throws.
            DeserilizePersonalEquipAttrAndSkill(attrsStr, skillsStr, ref personalEquip);

            if (fullArray.Length > 2)
            {
                // Convert.ToByte throws FormatException for non-numeric text and OverflowException
                // for values outside 0 to 255.
                personalEquip.MaxSkillCount = System.Convert.ToByte(fullArray[2]);
            }
        }

        /// <summary>
        /// Appends entries to the existing Attrs and Skills lists without clearing them, so calling
        /// it twice on the same object duplicates every entry. Null or empty strings are skipped.
        /// </summary>
        public static void DeserilizePersonalEquipAttrAndSkill(string attrsStr, string skillsStr, ref PersonalEquip personalEquip)
        {
            if (!string.IsNullOrEmpty(attrsStr))
            {
                var attrStrs = attrsStr.Split(',');
                foreach (var attrStr in attrStrs)
                {
                    var attrStrs2 = attrStr.Split('|');
                    int x, y;
                    // An entry is kept only if it splits into exactly two parts and both parse as
                    // int. In "1|10,bad,3|x,1|2|3", only (1,10) is added; the malformed entries
                    // are dropped without any error.
                    if ((attrStrs2.Length == 2) && int.TryParse(attrStrs2[0], out x) &&
                        int.TryParse(attrStrs2[1], out y))
                    {
                        personalEquip.Attrs.Add(new PersonalEquipAttr { id = x, value = y });
                    }
                }
            }

            if (!string.IsNullOrEmpty(skillsStr))
            {
                var skillStrs = skillsStr.Split(',');
                foreach (var skillStr in skillStrs)
                {
                    var skillStrs2 = skillStr.Split('|');
                    int x, y;
                    // Skill entries follow the same two-int rule as attributes and are stored as
                    // PersonalEquipSikll objects in Skills.
                    if ((skillStrs2.Length == 2) && int.TryParse(skillStrs2[0], out x) &&
                        int.TryParse(skillStrs2[1], out y))
                    {
                        personalEquip.Skills.Add(new PersonalEquipSikll { id = x, value = y });
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// All three fields start at 0; the type byte is stored raw, with no link in this code to any
    /// enum.
    /// </summary>
    public class JMoneyInfo : Structure
    {
        public byte m_byRewardType;		// 보상 타입
        public int m_nRewardValue;		// 획득한 재화 수량
        public int m_nGetValue;			// 실제획득량

        public JMoneyInfo()
        {
            m_byRewardType = 0;
            m_nRewardValue = 0;
            m_nGetValue = 0;
        }
    }

    /// <summary>
    /// Pairs a current amount with a gained-or-used amount for two separate currencies, cash and
    /// bonus; all four start at 0.
    /// </summary>
    public class JCashCubicInfo
    {	// 재화연출에 사용함
        public int m_nCurCashCubic;
        public int m_nGetUseCashCubic;
        public int m_nCurBonusCubic;
        public int m_nGetUseBonusCubic;

        public JCashCubicInfo()
        {
            m_nGetUseCashCubic = 0;
            m_nCurCashCubic = 0;
            m_nGetUseBonusCubic = 0;
            m_nCurBonusCubic = 0;
        }
    }

    //-------------------------------------------------------------

    public class JResultRandomBoxInfo
    {	// 클라이언트에서 쓰는 랜덤박스 정보
        /// <summary>
        /// The constructor stores ERandomBoxRewardType.eNone here through Convert.ToByte, so a new
        /// entry means no reward.
        /// </summary>
        public byte m_byRewardType;		// enum ERandomBoxRewardType	
        public int  m_sRewardID;			// 보상 아이디 또는 UID( ExpCandy는 None 0 , Jem 1, Gold 2 처리함 0에선 None이 ExpCandy임)
        public int m_nCount;			// 보상 갯수

        /// <summary>
        /// Index and Weight are not set by the constructor and start at 0.
        /// </summary>
        public int Index;               // 인덱스
        public int Weight;              // 확률

        /// <summary>
        /// A fresh entry has type eNone, ID -1 and count 0, meaning an empty result slot.
        /// </summary>
        public JResultRandomBoxInfo()
        {
            m_byRewardType = Convert.ToByte(JDict.ERandomBoxRewardType.eNone);
            m_sRewardID = -1;
            m_nCount = 0;
        }
    }

    /// <summary>
    /// Default state is type eNone with UID and ID -1; ChangeCount is not assigned and starts at 0
    /// as its field default.
    /// </summary>
    public class JResultInfo : Structure
    {
        public byte m_byRewardType;
        public long m_nUID;
        public short m_sID;
        public int m_nCurCount;
        public int ChangeCount;

        public JResultInfo()
        {
            m_byRewardType = Convert.ToByte(JDict.ERandomBoxRewardType.eNone);
            m_nUID = -1;
            m_sID = -1;
            m_nCurCount = 0;
        }
    }

    /// <summary>
    /// Pairs an item ID with a required count; -1 and 0 mark an unfilled requirement.
    /// </summary>
    public class JItemComposeInfo
    {
        public short m_sItemID;
        public int m_nReqCount;

        public JItemComposeInfo()
        {
            m_sItemID = -1;
            m_nReqCount = 0;
        }
    }

    /// <summary>
    /// All three numeric fields start at zero.
    /// </summary>
    public class JAccountExpGogiInfo
    {
        public int m_nAccountExp;
        public short m_sGogi;  
        public int AccountAddExp;

        public JAccountExpGogiInfo()
        {
            m_nAccountExp = 0;
            m_sGogi = 0;
            AccountAddExp = 0;
        }
    }
    //-------------------------------------------------------------

    public class JEliteInfo
    {
        /// <summary>
        /// Dungeon ID -1 marks an unset entry; the remaining clear count, star byte and init count
        /// all start at 0.
        /// </summary>
        public short m_sDunID;
        public short m_sRemainClearCount;
        public byte m_byStar;
        public byte m_byInitCount;

        public JEliteInfo()
        {
            m_sDunID = -1;
            m_sRemainClearCount = 0;
            m_byStar = 0;
            m_byInitCount = 0;
        }
    }

    /// <summary>
    /// Progress for one run. The two short arrays hold one slot per floor, and -1 means nothing
    /// recorded for that floor. m_dictRemainUnitHP maps a unit UID to its remaining HP as a rate,
    /// and GetHPRate reads it.
    /// </summary>
    public class JLabyrinthProgInfo
    {
        public short[] m_anRemainDunID;		// 층별로 남은 전투
        public short[] m_anRemainBuff;		// 층별로 남은 이벤트

        public Dictionary<long, float> m_dictRemainUnitHP;	// 원정대 유닛별로 남은피(rate)
        public short m_sLastLbyID;			// 지하미궁 아이디 값
        public short m_sLbyID;			// 지하미궁 아이디 값
        public short m_sCurFieldID;		// 필드별 남은전투

        public List<short> m_listCurBuff;
        public bool m_bMidBossKill;

        public JLabyrinthProgInfo()
        {
            m_sLbyID = -1;
            m_sLastLbyID = -1;
            m_sCurFieldID = -1;
            // The arrays are created with length 10, which the loops here and in
            // SetUnityEditorStart hard-code; replacing them with a shorter array would make those
            // loops throw IndexOutOfRangeException.
            m_anRemainDunID = new short[10];
            m_anRemainBuff = new short[10];
            m_listCurBuff = new List<short>();
            m_dictRemainUnitHP = new Dictionary<long, float>();
            m_bMidBossKill = false;

            for (int i = 0; i < 10; ++i)
            {
                m_anRemainDunID[i] = -1;
                m_anRemainBuff[i] = -1;
            }
        }

        /// <summary>
        /// Builds a multi-line debug dump of every field, each array entry written as "[index:
        /// value]," and each HP pair as "&lt; uid, rate &gt;"; it uses the arrays' real Length, so
        /// it works whatever their size.
        /// </summary>
        public string log
        {
            get
            {
                string strLog = string.Empty;

                strLog += "\nm_sLbyID: " + m_sLbyID.ToString();
                strLog += "\nm_sLastLbyID: " + m_sLastLbyID.ToString();
                strLog += "\nm_sCurFieldID: " + m_sCurFieldID.ToString();
                strLog += "\nm_bMidBossKill: " + m_bMidBossKill.ToString();

                strLog += "\nm_anRemainDunID\n";
                for (int i = 0; i < m_anRemainDunID.Length; ++i)
                {
                    strLog += "[" + i.ToString() + ": " + m_anRemainDunID[i].ToString() + "],";
                }

                strLog += "\nm_anRemainBuff\n";
                for (int i = 0; i < m_anRemainBuff.Length; ++i)
                {
                    strLog += "[" + i.ToString() + ": " + m_anRemainBuff[i].ToString() + "],";
                }

                strLog += "\nm_listCurBuff";
                foreach (var sData in m_listCurBuff)
                {
                    strLog += ", " + sData.ToString();
                }

                strLog += "\nm_dictRemainUnitHPRate";
                foreach (var kvp in m_dictRemainUnitHP)
                {
                    strLog += "\n< " + kvp.Key.ToString() + ", " + kvp.Value.ToString() + " >";
                }

                return strLog;
            }
        }

        /// <summary>
        /// A UID missing from the dictionary counts as full HP and returns 1. A stored value is
        /// clamped into 0 to 1, so 1.3 gives 1, -0.2 gives 0 and 0.45 stays 0.45.
        /// </summary>
        public float GetHPRate(long uid)
        {
            if (!m_dictRemainUnitHP.ContainsKey(uid))
            {
                return 1f;
            }

            return Math.Max(0f, Math.Min(1f, m_dictRemainUnitHP[uid]));
        }

        /// <summary>
        /// Overwrites the current run with fixed values: every floor gets dungeon 2001 and buff 2,
        /// and the last ID is set one below the given one. It leaves the buff list, HP dictionary
        /// and boss flag untouched.
        /// </summary>
        public void SetUnityEditorStart(short sLbyID, short sFieldID)
        {
            m_sLbyID = sLbyID;
            // Short arithmetic is done in int, so the result is cast back; for example, sLbyID 5
            // gives 4.
            m_sLastLbyID = (short)(sLbyID - 1);
            m_sCurFieldID = sFieldID;

            for (int i = 0; i < 10; ++i)
            {
                m_anRemainDunID[i] = 2001;
                m_anRemainBuff[i] = 2;
            }
        }
    }
    
    //-------------------------------------------------------------

    public class JArenaMyInfo
    {
        /// <summary>
        /// Rank starts at 0 and the team dictionary starts empty, keyed by a byte index and holding
        /// JArenaTeamInfo values.
        /// </summary>
        public int m_nRank;
        public Dictionary<byte, JArenaTeamInfo> m_dictArenaTeam;

        public JArenaMyInfo()
        {
            m_nRank = 0;
            m_dictArenaTeam = new Dictionary<byte, JArenaTeamInfo>();
        }
    }

    public class JArenaOtherInfo
    {
        /// <summary>
        /// UID -1 and unit ID -1 mark an unset opponent; account level starts at 1, and m_bBot is
        /// false until set.
        /// </summary>
        public long m_nAccountUID;
        public string m_strNick;
        public int m_nAccountExp;
        public int m_nRank;
        public short m_sUnitID;				// 랭커장비
        public short m_sAccountLv;

        public bool m_bBot;
        public Dictionary<byte, LJFightUnitInfos> m_dictUnitInfo;

        public JArenaOtherInfo()
        {
            m_nAccountUID = -1;
            m_strNick = string.Empty;
            m_nAccountExp = 0;
            m_nRank = 0;
            m_sUnitID = -1;
            m_sAccountLv = 1;

            m_bBot = false;
            m_dictUnitInfo = new Dictionary<byte, LJFightUnitInfos>();
        }

        /// <summary>
        /// The display name is whatever Info.GetBotName returns for m_strNick, not the raw nick.
        /// </summary>
        public string GetName()
        {
            return Info.GetBotName(m_strNick);
        }
    }

    /// <summary>
    /// Each record starts as a loss (m_bWin false) with unit ID -1 and all numbers at 0.
    /// </summary>
    public class JArenaRecordInfo
    {
        public bool m_bWin;
        public string m_strNick;
        public int m_nAccountExp;
        public int m_nGetRank;
        public short m_sUnitID;
        public short m_sLastArenaMinute;

        public JArenaRecordInfo()
        {
            m_strNick = string.Empty;
            m_nAccountExp = 0;
            m_bWin = false;
            m_nGetRank = 0;
            m_sLastArenaMinute = 0;
            m_sUnitID = -1;
        }
        /// <summary>
        /// Display name is taken from Info.GetBotName applied to the stored nick.
        /// </summary>
        public string GetName()
        {
            return Info.GetBotName(m_strNick);
        }
    }

    /// <summary>
    /// IDs start at -1, the three per-type counters at 0, and m_eLbyType at ELbyType.eMAX.
    /// </summary>
    public class JLabyrinthUpdateInfo
    {
        public short m_sLbyID;
        public short m_sLastLbyID;
        public byte m_byLbyType0Cnt;
        public byte m_byLbyType1Cnt;
        public byte m_byLbyType2Cnt;
        public bool m_bIsCurDay;
        public JDict.ELbyType m_eLbyType;

        public JLabyrinthUpdateInfo()
        {
            m_sLbyID = -1;
            m_sLastLbyID = -1;
            m_byLbyType0Cnt = 0;
            m_byLbyType1Cnt = 0;
            m_byLbyType2Cnt = 0;
            m_bIsCurDay = false;
            m_eLbyType = JDict.ELbyType.eMAX;
        }
    }
    
    //-------------------------------------------------------------
    
    public class JPostMainInfo
    {
        /// <summary>
        /// The post UID is kept as a string here, starting empty, and ConfigId starts at -1.
        /// </summary>
        public string m_nPostUID;
        public string m_strSenderNick;   // No Sender : 운영진
        public int ConfigId;
        

        public string m_strPostTitle;
        public bool m_bRead;
        public int m_nRemainTime;

        public JPostMainInfo()
        {
            m_nPostUID = string.Empty;
            m_strSenderNick = string.Empty;
            ConfigId = -1;
            m_strPostTitle = string.Empty;
            m_bRead = false;
            m_nRemainTime = 0;
        }
    }

    /// <summary>
    /// m_listPostRewardInfo holds the reward list as a single unparsed string, starting empty like
    /// the other string fields.
    /// </summary>
    public class JPostInfo
    {
        public string m_nPostUID;
        public string m_strPostContent;
        public bool m_bRead;
        public string m_listPostRewardInfo;        // 보상 리스트
        public string m_Para;

        public JPostInfo()
        {
            m_Para = string.Empty;
            m_nPostUID = string.Empty;
            m_strPostContent = string.Empty;
            m_bRead = false;
            m_listPostRewardInfo = string.Empty;
        }
    }
    
    


    //-------------------------------------------------------------
    public class JRewardInfo
    {
        /// <summary>The kinds m_byRewardType holds; the values are EMoneyType's.</summary>
        public enum RewardType : byte
        {
            /// <summary>
            /// eItem and eEquip share one value, as do eItemBox and eStar, so a stored byte cannot
            /// tell those pairs apart and converting it back yields only one of each pair's names.
            /// </summary>
            eUnit = (byte)EMoneyType.eUnit,
            eUnitPiece = (byte)EMoneyType.eUnitPiece,
            eItem = (byte)EMoneyType.eItem,
            eEquip = (byte)EMoneyType.eItem,
            eItemBox = (byte)EMoneyType.eConsumeItem,
            eStar = (byte)EMoneyType.eConsumeItem,
        }

        /// <summary>
        /// Raw type byte. m_eMoneyType reads and writes this same field.
        /// </summary>
        public byte m_byRewardType;
        public int m_sRewardID;
        public int m_nRewardValue;

        /// <summary>
        /// Pure cast in both directions with no range check, so any byte round-trips even if
        /// EMoneyType has no member for it.
        /// </summary>
        public EMoneyType m_eMoneyType { get { return (EMoneyType)m_byRewardType; } set { m_byRewardType = (byte)value; } }

        public JRewardInfo()
        {
            m_byRewardType = 0;
            m_sRewardID = 0;
            m_nRewardValue = 0;
        }
        /// <summary>
        /// Stores the enum cast to a byte; it otherwise matches the byte overload below, so both
        /// constructors produce identical objects for the same type value.
        /// </summary>
        public JRewardInfo(EMoneyType eType, int sID, int nValue)
        {
            m_byRewardType = (byte)eType;
            m_sRewardID = sID;
            m_nRewardValue = nValue;
        }
        public JRewardInfo(byte byType, int sID, int nValue)
        {
            m_byRewardType = byType;
            m_sRewardID = sID;
            m_nRewardValue = nValue;
        }
    }

    //-------------------------------------------------------------

    public class JArenaTeamInfo
    {
        /// <summary>
        /// The three unit UIDs start at -1, meaning an empty slot.
        /// </summary>
        public long m_nUnitUID1;
        public long m_nUnitUID2;
        public long m_nUnitUID3;

        public JArenaTeamInfo()
        {
            m_nUnitUID1 = -1;
            m_nUnitUID2 = -1;
            m_nUnitUID3 = -1;
        }

        /// <summary>
        /// True only when all three slots are -1; a team with just one unit set, for example UID2 =
        /// 42, is not empty.
        /// </summary>
        public bool isEmpty
        {
            get { return m_nUnitUID1 == -1 && m_nUnitUID2 == -1 && m_nUnitUID3 == -1; }
        }

        /// <summary>
        /// Returns the three UIDs on separate lines, with empty slots shown as -1.
        /// </summary>
        public string log
        {
            get { return "m_nUnitUID1: " + m_nUnitUID1.ToString() + "\nm_nUnitUID2: " + m_nUnitUID2.ToString() + "\nm_nUnitUID3: " + m_nUnitUID3.ToString(); }
        }
    }

    public class JArenaRankInfo
    {
        /// <summary>
        /// Rank 0, unit ID -1 and an empty nick form the default entry.
        /// </summary>
        public int m_nRank;
        public string m_strNick;
        public short m_sUnitID;
        public int m_nAccountExp;

        public JArenaRankInfo()
        {
            m_nRank = 0;
            m_strNick = string.Empty;
            m_sUnitID = -1;
            m_nAccountExp = 0;
        }
        /// <summary>
        /// Display name is taken from Info.GetBotName applied to m_strNick.
        /// </summary>
        public string GetName()
        {
            return Info.GetBotName(m_strNick);
        }
    }

    //-------------------------------------------------------------

    public class JMineGatherInfo
    {
        /// <summary>
        /// The constructor sets the mine UID to -1, creates an empty unit list and zeroes score,
        /// type, point and MaxPoint. LastCalcTime, Lv, DecPoint and CurDateTime keep their field
        /// defaults: DateTime.MinValue and 0.
        /// </summary>
        public long m_nMineUID;
        public List<long> m_listUnitUID;
        public int m_nTotalBattleScore;		// 유닛들의 전투력 합계
        public byte m_byType;
        public int m_nGetPoint;				// 넘어온 시점에 획득한 Point=>표시만함

        public DateTime LastCalcTime;       // 마지막 포인트 계산 시간
        public int Lv;                      // 광산 레벨
        public int DecPoint;                // 몹 사냥으로 감소하고 있는 수치
        public DateTime CurDateTime;        // 현시간

        public double MaxPoint;                 // 표시 구간에서 최대채광량 - 2015-06-05 추가

        public JMineGatherInfo()
        {
            m_nMineUID = -1;
            m_listUnitUID = new List<long>();
            m_nTotalBattleScore = 0;
            m_byType = 0;
            m_nGetPoint = 0;

            MaxPoint = 0;
        }
    }

    //-------------------------------------------------------------

    public class GuildSignData 
    {
        // 체크 타입
        public int m_signType;

        // 메시지
        public int m_signMsg;

        // 할당 타입
        public int m_signAwardType;

        /// <summary>
        /// The empty constructor leaves all three int fields at 0.
        /// </summary>
        public GuildSignData()
        {
        }
    }

    /// <summary>
    /// Guild and workshop levels start at 1 while counts and points start at 0. The skill-level
    /// dictionary, member dictionary (keyed by account UID) and setting object are all created
    /// here, so none is null after construction.
    /// </summary>
    public class JGuildInfo
    {
        public int m_nGuildUID;
        public byte m_byGuildLv;
        public string m_strGuildName;
        public string m_strNotice;
        public byte m_byUserCnt;
        public byte m_byUserMaxCnt;

        public int m_nDonatePoint;
        public int m_nTodayMyDonatePoint;
        public int m_nMyDonatePoint;

        public byte m_byGongbangLv;
        public byte m_byGrade;

        public Dictionary<byte, byte> m_dictGuildSkillLv;

        public byte m_bySelGuildSkillIdx;

        public Dictionary<long, JGuildUserInfo> m_dictGuildUserInfo;

        public JGuildSetting m_jSetting;

        public byte m_byReqCnt;					// 가입 요청자 수
        public int m_nGuildWarPoint;

        public bool isHadPostRewardData = false;    // 우편 수령 체크 

        public JGuildInfo()
        {
            m_nGuildUID = -1;
            m_byGuildLv = 1;
            m_strGuildName = string.Empty;
            m_strNotice = string.Empty;
            m_byUserCnt = 0;
            m_byUserMaxCnt = 0;
            m_nDonatePoint = 0;
            m_nTodayMyDonatePoint = 0;
            m_nMyDonatePoint = 0;
            m_byGongbangLv = 1;
            m_byGrade = 0;
            m_dictGuildSkillLv = new Dictionary<byte, byte>();
            m_bySelGuildSkillIdx = 0;
            m_dictGuildUserInfo = new Dictionary<long, JGuildUserInfo>();
            // Each JGuildInfo owns its own JGuildSetting; use Set to copy values into it rather
            // than sharing another instance.
            m_jSetting = new JGuildSetting();
            m_byReqCnt = 0;
            m_nGuildWarPoint = 0;

            isHadPostRewardData = false;
        }
    }

    /// <summary>
    /// Join settings: auto-join off and a minimum level of 1 by default.
    /// </summary>
    public class JGuildSetting
    {
        public bool m_bAllJoin;
        public byte m_byLimitLv;

        public JGuildSetting()
        {
            m_bAllJoin = false;
            m_byLimitLv = 1;	// 가입 레벨제한
        }

        /// <summary>
        /// Copies both value fields from _right into this object, so later changes to _right do not
        /// carry over; a null argument throws NullReferenceException.
        /// </summary>
        public void Set(JGuildSetting _right)
        {
            m_bAllJoin = _right.m_bAllJoin;
            m_byLimitLv = _right.m_byLimitLv;
        }
    }

    public class JGuildUserInfo
    {
        /// <summary>
        /// UID -1 and unit ID -1 mark an unset member; all numeric fields start at 0.
        /// </summary>
        public long m_nAccountUID;
        public int m_nAccountExp;
        public string m_strNick;
        public short m_sUnitID;
        public byte m_byGrade;			// 서버에서 쓰기는 하지만 클라에선 쓰이지는 않음. 클라가 내가 마스터님? 판단할때 쓰일듯
        public short m_sLastConnectTime;

        public int m_nTodayDonatePoint;

        public int VipRank;             // 2015/05/26 - 추가
        public int HeroStarLvl;         // 2015/05/26 - 추가
        public int FightValue;          // 2015/07/10 - 추가

        public JGuildUserInfo()
        {
            m_nAccountUID = -1;
            m_nAccountExp = 0;
            m_strNick = string.Empty;
            m_sUnitID = -1;
            m_byGrade = 0;
            m_sLastConnectTime = 0;
            m_nTodayDonatePoint = 0;
            VipRank = 0;                // 2015/05/26 - 추가
            HeroStarLvl = 0;            // 2015/05/26 - 추가
            FightValue = 0;
        }
    }

    /// <summary>
    /// Holds a summary of a guild with its own JGuildSetting instance, so setting changes on one
    /// recommendation do not touch another.
    /// </summary>
    public class JGuildRecommendInfo
    {
        public int m_nGuildUID;
        public byte m_byGuildLv;
        public string m_strGuildName;
        public string m_strGuildNotice;
        public byte m_byUserCnt;
        public byte m_byUserMaxCnt;
        public short m_sUnitID;
        public JGuildSetting m_jSetting;

        public JGuildRecommendInfo()
        {
            m_nGuildUID = -1;
            m_byGuildLv = 1;
            m_sUnitID = -1;
            m_strGuildName = string.Empty;
            m_strGuildNotice = string.Empty;
            m_byUserCnt = 0;
            m_byUserMaxCnt = 0;
            m_jSetting = new JGuildSetting();
        }
    }
    public class JGuildJoinReqInfo
    {
        /// <summary>
        /// Same default sentinels as JGuildUserInfo, without grade or donation fields.
        /// </summary>
        public long m_nAccountUID;
        public int m_nAccountExp;
        public string m_strNick;
        public short m_sUnitID;
        public short m_sLastConnectTime;
        public int VipRank;
        public int HeroStarLvl;

        public JGuildJoinReqInfo()
        {
            m_nAccountUID = -1;
            m_nAccountExp = 0;
            m_strNick = string.Empty;
            m_sUnitID = -1;
            m_sLastConnectTime = 0;
            VipRank = 0;
            HeroStarLvl = 0;
        }
    }

    //-------------------------------------------------------------

    public class JAbyssInfo
    {
        /// <summary>
        /// The UID starts at -1, but the leader unit ID starts at 1 rather than -1.
        /// </summary>
        public long m_nAbyssUID;
        public int m_nAccountExp;
        public short m_sLeaderUnitID;
        public string m_strNick;

        public byte m_byStep;            // 아비쓰 스텝
        public bool m_bReward;           // 보상받음 여부
        /// <summary>
        /// Starts as an empty list; entries are JAbyssUnitInfo objects, each pairing an HP value
        /// with a unit.
        /// </summary>
        public List<JAbyssUnitInfo> m_listAbyssUnitInfo;		// 전투 정보닌깐 최대 3개

        public JAbyssInfo()
        {
            m_nAbyssUID = -1;
            m_nAccountExp = 0;
            m_sLeaderUnitID = 1;
            m_strNick = string.Empty;

            m_byStep = 0;
            m_bReward = false;
            m_listAbyssUnitInfo = new List<JAbyssUnitInfo>();
        }
        /// <summary>
        /// Display name is taken from Info.GetBotName applied to m_strNick.
        /// </summary>
        public string GetName()
        {
            return Info.GetBotName(m_strNick);
        }
    }

    /// <summary>
    /// Each instance creates its own JUnitInfo, so the unit reference is non-null after
    /// construction.
    /// </summary>
    public class JAbyssUnitInfo
    {
        public float m_fHP;
        public JUnitInfo m_jUnitInfo;

        public JAbyssUnitInfo()
        {
            m_fHP = 0;
            m_jUnitInfo = new JUnitInfo();
        }

        /// <summary>
        /// Clamps m_fHP into 0 to 1; the int literals promote to the float overloads, so 1.5 gives
        /// 1 and -0.3 gives 0.
        /// </summary>
        public float GetHPRate()
        {
            return Math.Max(0, Math.Min(1, m_fHP));
        }
    }

    //-------------------------------------------------------------

    public class JUnitHPInfo : JUnitInfo
    {
        /// <summary>
        /// Adds an HP value to JUnitInfo; the base constructor runs first, then m_fHP is set to 0.
        /// </summary>
        public float m_fHP;

        public JUnitHPInfo()
        {
            m_fHP = 0;
        }
    }

    public class JHelperUnitInfo : JUnitInfo
    {
        /// <summary>
        /// Adds a nickname to JUnitInfo, starting empty after the base constructor runs.
        /// </summary>
        public string m_strNick;

        public JHelperUnitInfo()
        {
            m_strNick = string.Empty;
        }
    }
    public class JMineRobHistory
    {
        /// <summary>
        /// UID and leader unit ID start at -1, flags at false, and numbers at 0.
        /// </summary>
        public long m_nUID;
        public string m_strNick;
        public short m_sUnitID;				// 리더유닛
        public byte m_byType;
        public int m_nGetPoint;
        public int m_nLastRegTime;			//floor
        public bool m_bWin;					// true: 내가 앗았어		false: 내가 털렸어
        public bool m_bIsGetCandle;			// 탈취

        public JMineRobHistory()
        {
            m_nUID = -1;
            m_strNick = string.Empty;
            m_sUnitID = -1;
            m_byType = 0;
            m_nGetPoint = 0;
            m_bWin = false;
            m_bIsGetCandle = false;
            m_nLastRegTime = 0;
        }
    }
    //-------------------------------------------------------------

    public class JLenusRankInfo
    {
        /// <summary>
        /// League starts at 1 while rank, score and exp start at 0, and leader unit ID at -1.
        /// </summary>
        public int m_nRank;
        public short m_sLeaderUnitID;
        public string m_strNick;
        public int m_nScore;
        public int m_nExp;
        public byte m_byLeague;

        public JLenusRankInfo()
        {
            m_nRank = 0;
            m_sLeaderUnitID = -1;
            m_strNick = string.Empty;
            m_nScore = 0;
            m_byLeague = 1;
            m_nExp = 0;
        }

        /// <summary>
        /// Display name is taken from Info.GetBotName applied to m_strNick.
        /// </summary>
        public string GetName()
        {
            return Info.GetBotName(m_strNick);
        }
    }

    public class JLenusMyRankInfo
    {
        /// <summary>
        /// The constructor sets only rank, score, league, top league, top rank and streak.
        /// m_byRemainPlay, m_byPlayBuyCount, m_sLenusPoint and LenusLastTicks keep their default of
        /// 0.
        /// </summary>
        public int m_nRank;
        public int m_nScore;
        public byte m_byLeague;
        public byte m_byRemainPlay;
        public byte m_byPlayBuyCount;
        public short m_sLenusPoint;
        public byte m_byTopLeague;
        public int m_nTopRank;
        public long LenusLastTicks;
        public byte m_byStreakWin;		// 연승	

        public JLenusMyRankInfo()
        {
            m_nRank = 0;
            m_nScore = 0;
            m_byLeague = 1;
            m_byTopLeague = (byte)(1);
            m_nTopRank = 0;
            m_byStreakWin = 0;
        }
    }
    //-------------------------------------------------------------

    public class JQuestInfo
    {
        /// <summary>
        /// Quest ID -1 marks an unset entry; progress value and both step bytes start at 0.
        /// </summary>
        public short m_sQuestID;
        public int m_nCurValue;
        public byte m_byStep;
        public byte m_byRewardStep;

        public JQuestInfo()
        {
            m_sQuestID = -1;
            m_nCurValue = 0;
            m_byStep = 0;
            m_byRewardStep = 0;
        }
    }

    //------------------------------------------------------------
    // 2014-10-08 추가
    public class JPVPUserInfo
    {
        /// <summary>
        /// UID and room UID start at -1, ServerId at -1 and m_UnitId at 0; the unit container is
        /// created here, so it is not null.
        /// </summary>
        public long m_nAccountUID;
        public short m_sAccountLv;
        public int m_nRoomUID;
        public string m_strNick;

        public byte m_byLeague;
        public int m_nScore;
        public byte m_byStreakWin;          // 연승

        public int ServerId;

        public short m_UnitId;

        public LJFightUnitInfos m_listUnitList;

        public JPVPUserInfo()
        {
            m_nAccountUID = -1;
            m_sAccountLv = 0;
            m_byLeague = 0;
            m_nScore = 0;
            m_listUnitList = new LJFightUnitInfos();
            m_nRoomUID = -1;
            m_strNick = string.Empty;
            m_byStreakWin = 0;

            ServerId = -1;
            m_UnitId = 0;
        }

        /// <summary>
        /// Reports the unit count and then up to three unit UIDs on separate lines, with an empty
        /// line for each missing index; for two units, the third line is blank.
        /// </summary>
        public string log
        {
            get
            {
                return "m_listUnitList.Count: " + m_listUnitList.Units.Count.ToString() +
                    "\n" + (m_listUnitList.Units.Count > 0 ? m_listUnitList.Units[0].m_nUnitUID.ToString() : string.Empty) +
                    "\n" + (m_listUnitList.Units.Count > 1 ? m_listUnitList.Units[1].m_nUnitUID.ToString() : string.Empty) +
                    "\n" + (m_listUnitList.Units.Count > 2 ? m_listUnitList.Units[2].m_nUnitUID.ToString() : string.Empty);
            }
        }
        /// <summary>
        /// Display name is taken from Info.GetBotName applied to m_strNick.
        /// </summary>
        public string GetName()
        {
            return Info.GetBotName(m_strNick);
        }
    }

    public class JGWarPVPUserInfo
    {
        /// <summary>
        /// Here the account UID is an int starting at -1, and m_byJob starts at 1. The list of
        /// JUnitHPInfo starts empty.
        /// </summary>
        public int m_nAccountUID;
        public short m_sAccountLv;
        public int m_nRoomUID;
        public string m_strNick;
        public byte m_byJob;

        public List<JUnitHPInfo> m_listUnitList;     // 전투정보

        public JGWarPVPUserInfo()
        {
            m_nAccountUID = -1;
            m_sAccountLv = 0;
            m_nRoomUID = -1;
            m_strNick = string.Empty;
            m_byJob = 1;

            m_listUnitList = new List<JUnitHPInfo>();
        }
    }

    //-----------------------------------------------------------
    // 생일선물 , 출석체크
    public class JAttendInfo
    {
        /// <summary>
        /// m_bIsReward starts true, the hero ID -1, and year and month both 1, with an empty reward
        /// list.
        /// </summary>
        public byte m_byAttendDay;
        public bool m_bIsReward;
        public short m_sAttendHero;
        public short m_sYear;
        public short m_sMonth;

        public List<JRewardInfo> RewardInfos;

        public JAttendInfo()
        {
            m_byAttendDay = 0;
            m_bIsReward = true;
            m_sAttendHero = -1;
            m_sYear = 1;
            m_sMonth = 1;
            RewardInfos = new List<JRewardInfo>();
        }
    }
    //-------------------------------------------------------------

    public class JShopInfo
    {
        /// <summary>
        /// Keeps product and requirement data twice: as the strings m_byProductInfo and
        /// m_byReqInfo, and as separate type, ID, count and value fields. No code here keeps the
        /// two in step. m_id is not set by the constructor and stays 0.
        /// </summary>
        public byte m_byShopType;
        public string m_byProductInfo;
        public string m_byReqInfo;
        public int m_buyCount;
        public byte m_limitType;
        public int m_limitNum;
        public int m_priceFloat;

        public bool m_bIsBuy;

        public int m_id;
        public byte m_byProductType;
        public short m_sProductID;
        public int m_nProductCount;
        public byte m_byReqType;
        public int m_nReqValue;

        public JShopInfo()
        {
            m_byShopType = 0;
            m_byProductInfo = string.Empty;
            m_byReqInfo = string.Empty;
            m_buyCount = 0;
            m_limitType = 0;
            m_limitNum = 0;
            m_priceFloat = 0;

            m_byProductType = 0;
            m_sProductID = 0;
            m_nProductCount = 0;
            m_byReqType = 0;
            m_nReqValue = 0;

            m_bIsBuy = false;
        }
    }

    //-------------------------------------------------------------

    public class JEventInfo
    {
        /// <summary>
        /// Start and finish are both set to DateTime.Now (local time) at construction, so the event
        /// has zero length until real dates are assigned.
        /// </summary>
        public byte m_byEventID;
        public string m_strTitle;
        public string m_strContent;
        public DateTime m_dStart;
        public DateTime m_dFinish;

        public JEventInfo()
        {
            m_byEventID = 0;
            m_strTitle = string.Empty;
            m_strContent = string.Empty;
            m_dStart = DateTime.Now;
            m_dFinish = DateTime.Now;
        }
    }
    //-------------------------------------------------------------

    public class JEventBaseInfo
    {
        /// <summary>
        /// Group ID -1 marks an unset entry; both flags start false, and type, step and value start
        /// at 0.
        /// </summary>
        public short m_sGroupID;
        public byte m_byEventType;				// 이벤트 완료 타입
        public byte m_byStep;

        public int m_nValue;					// 구매 상품 ID, 완료 수치 등등
        public bool m_bAchieve;				// 완료 여부
        public bool m_bReward;

        public JEventBaseInfo()
        {
            m_sGroupID = -1;
            m_byEventType = 0;
            m_byStep = 0;
            m_nValue = 0;
            m_bAchieve = false;			// 완료 여부
            m_bReward = false;
        }
    }

    public class JEventAccountInfo
    {
        /// <summary>
        /// Both dates default to DateTime.Now at construction, m_bRead starts true, and the event
        /// list starts empty.
        /// </summary>
        public DateTime m_dtStartDate;
        public DateTime m_dtFinishDate;
        public int m_nFinishReaminTime;	// 아직 없어지고 있슴! Sec
        public byte m_byCurStep;			// 현재 스탭
        public bool m_bRead;
        public List<JEventBaseInfo> m_listEventInfo;

        public JEventAccountInfo()
        {
            m_listEventInfo = new List<JEventBaseInfo>();
            m_dtStartDate = DateTime.Now;
            m_dtFinishDate = DateTime.Now;
            m_nFinishReaminTime = 0;
            m_byCurStep = 0;
            m_bRead = true;
        }
    }
    //-------------------------------------------------------------

        public class JEventCarnivalInfo
        {
            /// <summary>
            /// m_byLastDay starts at 1, both timers at 0, and the event list starts empty.
            /// </summary>
            public int m_nFinishReaminTime;	// 아직 없어지고 있슴! (Not Use)
            public int m_nReceiptRemainTime;	// 구매 기간 연장 시간 (Client Remain Timer)
            public byte m_byLastDay;		// 7등록시 게임종료 : 7이됌 (Not Use)
            public List<JEventBaseInfo> m_listEventInfo;

            public JEventCarnivalInfo()
            {
                m_listEventInfo = new List<JEventBaseInfo>();

                m_byLastDay = 1;
                m_nFinishReaminTime = 0;
                m_nReceiptRemainTime = 0;
            }
        }

    //-------------------------------------------------------------

    public class JChatMsg
    {
        /// <summary>
        /// Level and unit ID start at -1, account and guild IDs at -1, the timestamp at
        /// DateTime.Now, and the type at eChannel.
        /// </summary>
        public string m_strNick;
        public short m_sAccountLv;			// 2014-09-17, 채팅에 레벨 표시
        public short m_sUnitID;			// 2014-09-17, 채팅에 대표영웅ID 표시
        public string m_strMsg;
        public DateTime m_dTime;
        public Type m_eType;
        public long m_AccountId;
        public int m_GuildId;
        public bool isVoice;

        public JChatMsg()
        {
            m_strNick = string.Empty;
            m_sAccountLv = -1;
            m_sUnitID = -1;
            m_strMsg = string.Empty;
            m_dTime = DateTime.Now;
            m_eType = Type.eChannel;
            m_AccountId = -1;
            m_GuildId = -1;
            isVoice = false;
        }

        /// <summary>
        /// Members take the implicit values 0 to 4 in declaration order, so eChannel is 0 and the
        /// default for an unassigned Type field.
        /// </summary>
        public enum Type
        {
            eChannel,
            eGuild,
            eNotice,
            ePrivate,
            eCommon,
        }
    }
    //-------------------------------------------------------------
    // 탐색 챕터 보상정보

    public class JChapterRewardinfo
    {
        /// <summary>
        /// All three fields start at 0, which is the personal chapter type and reward index 0.
        /// </summary>
        public byte m_byDunType;		// 0 : 개인챕터, 1 : 길드지하성 챕터
        public short m_sChapter;
        public byte m_byRewardIndex;	// 보상 Index(0 ~ 9)

        public JChapterRewardinfo()
        {
            m_sChapter = 0;
            m_byDunType = 0;
            m_byRewardIndex = 0;
        }
    }

    //------------------------------------------------------------
    // 2014-10-18 길드공방 

    public class JGWarJobInfo
    {
        /// <summary>
        /// UID and unit ID start at -1, account exp at 1 and job at 0.
        /// </summary>
        public int m_nAccountUID;
        public string m_strNick;
        public int m_nAccountExp;
        public byte m_byJob;
        public short m_sUnitID;

        public JGWarJobInfo()
        {
            m_nAccountUID = -1;
            m_sUnitID = -1;
            m_strNick = string.Empty;
            m_nAccountExp = 1;
            m_byJob = 0;
        }
    }
    //------------------------------------------------------------
    // 2014-10-18 공방 출정

    public class JGWarDonateInfo
    {
        /// <summary>
        /// Unit ID starts at -1, account exp at 1, and the three donation counters at 0.
        /// </summary>
        public string m_strNick;
        public int m_nAccountExp;
        public int m_nGWarDonate1;
        public int m_nGWarDonate2;
        public int m_nGWarDonate3;
        public short m_sUnitID;

        public JGWarDonateInfo()
        {
            m_sUnitID = -1;
            m_strNick = string.Empty;
            m_nAccountExp = 1;
            m_nGWarDonate1 = 0;
            m_nGWarDonate2 = 0;
            m_nGWarDonate3 = 0;
        }
    }
    //------------------------------------------------------------
    // 2014-10-18 길드 대전

    public class JGWarRecord
    {
        /// <summary>
        /// m_byResult starts at 0, which is none of the result codes listed on that field. The
        /// other guild UID starts at -1, its level at 1, and the date at DateTime.Now.
        /// </summary>
        public short m_sOtherDBIdx;
        public int m_nOtherGuildUID;
        public string m_strOtherGuildName;
        public byte m_byOtherGuildLv;
        public byte m_byResult;						// 1:승리(연승1), 2:실패(연승초기화), 3:무승부(연승유지)
        public DateTime m_dtRegDate;

        public JGWarRecord()
        {
            m_byResult = 0;
            m_strOtherGuildName = string.Empty;
            m_byOtherGuildLv = 1;
            m_dtRegDate = DateTime.Now;
            m_sOtherDBIdx = 0;
            m_nOtherGuildUID = -1;
        }
    }

    /// <summary>
    /// Two byte coordinates, each limited to 0 to 255, both starting at 0.
    /// </summary>
    public class JGWarPosInfo
    {
        public byte m_byPosX;
        public byte m_byPosY;

        public JGWarPosInfo()
        {
            m_byPosX = 0;
            m_byPosY = 0;
        }
    }
}
