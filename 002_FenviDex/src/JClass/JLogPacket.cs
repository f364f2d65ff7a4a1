/*
 * Data holders for logging, boss fights, contribution, chat and training, plus a parser that turns
 * a delimited reward string into BagItemInfo objects. Most classes set sentinel defaults such as
 * -1 or empty strings in their constructors, repeating their field initializers. JBossUserInfo
 * adds a copy constructor and a computed list of unit identifiers. ToBagItems splits a whole
 * string into entries, ToBagItem parses and range-checks each one, and SetBagItemAttr restores
 * escaped characters in an optional trailing attribute.
 */
using System;
using System.Collections.Generic;

namespace JClass {
    /// <summary>
    /// ServerId starts at -2, distinct from the -1 used for the other unset IDs.
    /// </summary>
    public class JLogUniversalInfo {
        public JLogUniversalInfo() {
            m_nAccountUID   = -1;
            m_strMail       = string.Empty;
            m_strNick       = string.Empty;
            m_byLoginType   = 0;
            m_nLevel        = 1;
            m_strModel      = string.Empty;
            m_sDBIdx        = -1;
            ServerId        = -2;
        }

        public long m_nAccountUID;
        public string m_strMail;
        public string m_strNick;
        public byte m_byLoginType;
        public int m_nLevel;
        public string m_strModel;
        public int m_sDBIdx;
        public int ServerId;
    }

    public class JLogPayinfo {
        public JLogPayinfo() {
            m_byPayType     = 0;
            m_sPayID        = -1;
            m_nCnt          = -1;
            m_byActiveID    = 0;
        }

        public byte m_byPayType;
        public short m_sPayID;
        public int m_nCnt;
        public byte m_byActiveID;
    }

    public class JBossUserInfo {
        public JBossUserInfo() {
            GroupServerId       = -1;
            m_nServerID         = -1;
            m_nAccountUID       = -1;
            m_strNickTitle      = string.Empty;
            m_strNick           = string.Empty;
            m_sAccountLv        = 1;
            m_listUnitList      = new List<JUnitInfo>();
            m_nRoomUID          = string.Empty;
            m_sBossLv           = 1;
            m_nAdminHostID      = 0;
            m_sRevivalCnt       = 0;
            m_jGuildSkillInfo   = new JGuildSkillInfo();
            m_nVipRank          = 0;
            IsRobot             = false;
            m_nPing             = 0;
            m_bReadyState       = 0;
        }

        /// <summary>
        /// Builds a copy from another instance. m_listUnitList gets its own new list filled with
        /// the source's entries, so adding or removing units on one instance does not change the
        /// other. m_jGuildSkillInfo is likewise a new object whose three fields are assigned from
        /// the source.
        /// </summary>
        public JBossUserInfo(JBossUserInfo _right) {
            m_nServerID                     = _right.m_nServerID;
            m_nAccountUID                   = _right.m_nAccountUID;
            m_strNickTitle                  = _right.m_strNickTitle;
            m_strNick                       = _right.m_strNick;
            m_sAccountLv                    = _right.m_sAccountLv;
            m_listUnitList                  = new List<JUnitInfo>();
            m_listUnitList.AddRange(_right.m_listUnitList);
            m_nRoomUID                      = _right.m_nRoomUID;
            m_sBossLv                       = _right.m_sBossLv;
            m_nAdminHostID                  = _right.m_nAdminHostID;
            m_sRevivalCnt                   = _right.m_sRevivalCnt;
            m_jGuildSkillInfo               = new JGuildSkillInfo();
            m_jGuildSkillInfo.m_nGuildUID   = _right.m_jGuildSkillInfo.m_nGuildUID;
            m_jGuildSkillInfo.SkillInfos    = _right.m_jGuildSkillInfo.SkillInfos;
            m_jGuildSkillInfo.m_nGuildName  = _right.m_jGuildSkillInfo.m_nGuildName;
            m_nVipRank                      = _right.m_nVipRank;
            IsRobot                         = _right.IsRobot;
            m_bReadyState                   = _right.m_bReadyState;
            m_nPing                         = _right.m_nPing;
        }

        /// <summary>
        /// The name comes from passing m_strNick through Info.GetBotName, not from m_strNick
        /// directly.
        /// </summary>
        public string GetName() {
            return Info.GetBotName(m_strNick);
        }
        public string GetNickTitle() {
            return string.Empty;
        }

        public int GroupServerId;
        public int      m_nServerID     = -1;
        public long   m_nAccountUID   = -1;
        public string   m_strNickTitle  = string.Empty;
        public string   m_strNick       = string.Empty;
        public short    m_sAccountLv    = 1;

        /// <summary>
        /// Builds a new list on every read, with one entry per unit in m_listUnitList order, each
        /// from GetNetCharUID given this account's UID. Editing the returned list does not touch
        /// the units, and reading it throws if m_listUnitList is null.
        /// </summary>
        public List<string> listNetCharUIDs {
            get {
                List<string> list = new List<string>();
                foreach (JUnitInfo item in m_listUnitList) {
                    list.Add(item.GetNetCharUID(m_nAccountUID));
                }
                return list;
            }
        }

        public short m_LeaderUnitID;
        public List<JUnitInfo>  m_listUnitList      = null;
        public string           m_nRoomUID          = string.Empty;
        public short            m_sBossLv           = 1;
        public int              m_nAdminHostID      = 0;
        public short            m_sRevivalCnt       = 0;
        public JGuildSkillInfo  m_jGuildSkillInfo   = null;
        public int              m_nVipRank          = 0;
        public bool             IsRobot             = false;
        public int              WarPower;
        public int              LenusRank;
        public int              LenusByLeague;
        public byte             m_bReadyState       = 0;
        public int              m_nPing             = 0;
    }

    public class JContribute {
        public JContribute() {
            m_nContribute       = 0;
            m_nConqure          = 0;
            m_sBattleCnt        = 0;
            m_sBattleWinCnt     = 0;
            m_nDonateRate       = 0;
            m_sUseScan          = 0;
            m_sMeteoEnemyKill   = 0;
            m_nPlayTimeMin      = 0;
            m_nPlayTimeSec      = 0;
        }

        public int      m_nContribute       = 0;
        public int      m_nConqure          = 0;
        public short    m_sBattleCnt        = 0;
        public short    m_sBattleWinCnt     = 0;
        public int      m_nDonateRate       = 0;
        public short    m_sUseScan          = 0;
        public short    m_sMeteoEnemyKill   = 0;
        public int      m_nPlayTimeMin      = 0;
        public int      m_nPlayTimeSec      = 0;
    }

    /// <summary>
    /// The base constructor runs first and zeroes the contribution counters. This one then sets the
    /// identity fields, with -1 marking no guild or account.
    /// </summary>
    public class JContributeExtend : JContribute {
        public JContributeExtend() {
            m_nGuildUID     = -1;
            m_nAccountUID   = -1;
            m_strNick       = string.Empty;
            m_sDBIdx        = 0;
            m_byTeam        = 0;
        }

        public int      m_nGuildUID = -1;
        public int      m_nAccountUID = -1;
        public string   m_strNick = string.Empty;
        public short    m_sDBIdx = 0;
        public byte     m_byTeam = 0;
        public short    m_sUnitID = 0;
    }

    public class JFrontAdInfo {
        public JFrontAdInfo() {
            m_nUID      = -1;
            m_strImgURL = string.Empty;
            m_strLink   = string.Empty;
        }

        public int      m_nUID;
        public string   m_strImgURL;
        public string   m_strLink;
    }

    public class JTrainingResult {
        public JTrainingResult() {
            m_dictStatVal   = new Dictionary<byte, short>();
            m_bIsSave       = false;
        }

        public Dictionary<byte, short>  m_dictStatVal   = null;
        public bool                     m_bIsSave       = false;
    }

    public class JHeartBeatInfo {
        public DateTime m_dtTime;
        public long     m_nAccountUID;
        public int      m_sDBIdx;

        public JHeartBeatInfo() {
            m_sDBIdx        = -1;
            m_nAccountUID   = -1;
            // DateTime.Now is local time, taken when the object is built.
            m_dtTime        = DateTime.Now;
        }
        public JHeartBeatInfo(int dbIndex, long accountUID, DateTime dateTime) {
            m_sDBIdx        = dbIndex;
            m_nAccountUID   = accountUID;
            m_dtTime        = dateTime;
        }
    }

    public class Gold_Get_Info {
        public Gold_Get_Info(byte byMoneyType, int nReqValue, int nGetValue, int nRate) {
            this.byMoneyType = byMoneyType;
            this.nReqValue = nReqValue;
            this.nGetValue = nGetValue;
            this.nRate = nRate;
        }

        public byte byMoneyType;
        public int nReqValue;
        public int nGetValue;
        public int nRate;
    }

    public class JChatUserInfoBase
    {
        public JChatUserInfoBase()
        {
            Vip = 0;
            nHostID = 0;
            m_nAccountUID   = -1;
            m_strNick       = string.Empty;
            m_sAccountLv    = -1;
            m_sUnitID       = -1;
            m_nGuildUID     = -1;
            m_sChannelNum   = -1;
        }
        
        public int nHostID;
        public long   m_nAccountUID;
        public string m_strNick;
        public short    m_sAccountLv;
        public short    m_sUnitID;
        public int      m_nGuildUID;
        public short    m_sChannelNum;
        public int Vip;
    }

    public class JBagItemInfoHelper
    {
        public static BagItemInfo ToBagItem(string subStr)
        {
            if (string.IsNullOrEmpty(subStr))
                return null;

            // Only exactly two parts trigger the attribute step. With a second '@', the text after
            // the first '@' is ignored and IsOld stays unset.
            string[] subStrs = subStr.Split('@');
            string[] attrs = subStrs[0].Split('|');
            if (attrs.Length < 3)
                return null;

            EMoneyType boxType = (EMoneyType)int.Parse(attrs[0]);
            // Rejects types below ePreset, from eBlackPearl through eUnitCoin inclusive, and from
            // eGuildDungeonChange upward.
            if (boxType < EMoneyType.ePreset || (boxType >= EMoneyType.eBlackPearl && boxType <= EMoneyType.eUnitCoin) ||
                boxType >= EMoneyType.eGuildDungeonChange)
                return null;

            BagItemInfo bagInfo = new BagItemInfo();
            bagInfo.Type = (int) boxType;
            // An empty config field, as in t||5, passes here and leaves ConfigId as the new
            // BagItemInfo set it; the check below decides whether that is acceptable.
            if (!string.IsNullOrEmpty(attrs[1]))
            {
                bagInfo.ConfigId = int.Parse(attrs[1]);
            }
            bagInfo.Num = int.Parse(attrs[2]);
            if (bagInfo.Num <= 0)
                return null;

            // For types from ePreset up to but not including eBlackPearl, a ConfigId of zero or
            // less rejects the entry, except for eUnitExp. Types past eUnitCoin and below
            // eGuildDungeonChange skip this check.
            if (boxType >= EMoneyType.ePreset && boxType < EMoneyType.eBlackPearl && (boxType != EMoneyType.eUnitExp && bagInfo.ConfigId <= 0))
            {                
                return null;
            }

            // Example: t|1001|5@a$1b gives Num 5, ConfigId 1001, IsOld true and AddStr a_b. A
            // trailing '@' still yields two parts and stores an empty AddStr.
            if (subStrs.Length == 2)
            {
                bagInfo.IsOld = true;
                SetBagItemAttr(bagInfo, subStrs[1]);
            }

            return bagInfo;
        }
        
        /// <summary>
        /// Null or empty input succeeds with an empty list. The first entry that parses to null
        /// stops the loop with eFRET_InvalidArgument, leaving boxInfos with only the entries before
        /// it. A leading, trailing or doubled separator yields an empty piece and so fails.
        /// </summary>
        public static JEvtSys.JError ToBagItems(string item, out List<BagItemInfo> boxInfos)
        {
            boxInfos = new List<BagItemInfo>();
            if (string.IsNullOrEmpty(item))
                return JEvtSys.JError.eFRET_OK;

            // Because ',' and '_' both split entries, attribute text carries them escaped as $2
            // and $1; SetBagItemAttr turns them back.
            string[] boxSubStrs = item.Split(new char[] { ',', '_' });
            foreach (string boxSubStr in boxSubStrs)
            {
                BagItemInfo boxInfo = ToBagItem(boxSubStr);
                if (boxInfo == null)
                    return JEvtSys.JError.eFRET_InvalidArgument;

                boxInfos.Add(boxInfo);
            }

            return JEvtSys.JError.eFRET_OK;
        }

        private static void SetBagItemAttr(BagItemInfo bagInfo, string info)
        {
            // Null or empty attribute text is stored unchanged.
            if (string.IsNullOrEmpty(info))
            {
                bagInfo.AddStr = info;
                return;
            }

            // $1 is replaced before $2, so x$1y$2z becomes x_y,z.
            bagInfo.AddStr = info.Replace("$1","_").Replace("$2",",");
        }
    }
}
