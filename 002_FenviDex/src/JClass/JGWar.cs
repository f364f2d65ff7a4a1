/*
 * Plain data holders for a guild war, with no behaviour beyond their constructors. A map-info
 * object keys tiles by two byte indices in nested dictionaries and keys teams by a byte. Each team
 * keys its users by a long, and each tile carries counters plus a list of enemy entries. Every
 * list and dictionary is created up front, so callers can add to them without null checks.
 */
using System.Collections.Generic;

namespace JClass {
    /// <summary>
    /// Pairs a removed and a new position for one account on one team. The constructor replaces
    /// both null field initializers with empty position objects.
    /// </summary>
    public class JGWarUserUpdate {
        public JGWarUserUpdate() {
            m_byTeam        = 0;
            m_nAccountUID   = -1;
            m_jDelPosInfo   = new JGWarPosInfo();
            m_jNewPosInfo   = new JGWarPosInfo();
        }

        public byte         m_byTeam        = 0;
        public int          m_nAccountUID   = -1;
        public JGWarPosInfo m_jDelPosInfo   = null;
        public JGWarPosInfo m_jNewPosInfo   = null;
    }

    /// <summary>
    /// Per-guild tally of wins, draws and losses; -1 in m_nGuildUID marks a guild not yet set.
    /// </summary>
    public class JGWarResultInfo {
        public JGWarResultInfo() {
            m_nGuildUID     = -1;
            m_strGuildName  = string.Empty;
            m_byGuildLv     = 0;
            m_sWin          = 0;
            m_sDraw         = 0;
            m_sLose         = 0;
            m_sDBIdx        = 0;
        }

        public int      m_nGuildUID     = -1;
        public string   m_strGuildName  = string.Empty;
        public byte     m_byGuildLv     = 0;
        public short    m_sWin          = 0;
        public short    m_sDraw         = 0;
        public short    m_sLose         = 0;
        public short    m_sDBIdx        = 0;
    }

    public class JGuildWarEnemyInfo {
        public JGuildWarEnemyInfo() {
            m_nEnemyUID     = -1;
            m_sEnemyUnitID  = -1;
            m_byJob         = 0;
            m_listHP        = new List<float>();
        }

        public long         m_nEnemyUID     = -1;
        public short        m_sEnemyUnitID  = -1;
        public byte         m_byJob         = 0;
        /// <summary>
        /// The constructor replaces this null initializer with an empty list, so HP values can be
        /// added straight away.
        /// </summary>
        public List<float>  m_listHP        = null;
    }

    /// <summary>
    /// The default tile starts at position 1,1 with zero value, no team, no battle and zero counts.
    /// The second constructor sets position and value and resets everything else the same way.
    /// </summary>
    public class JGuildWarMapTile {
        public JGuildWarMapTile() {
            m_byPosX        = 1;
            m_byPosY        = 1;
            m_sValue        = 0;
            m_byTeam        = 0;
            m_bBattle       = false;
            m_byAllyCount   = 0;
            m_byEnemyCount  = 0;
            m_listEnemyInfo = new List<JGuildWarEnemyInfo>();
        }

        public JGuildWarMapTile(byte x, byte y, short val) {
            m_byPosX        = x;
            m_byPosY        = y;
            m_sValue        = val;
            m_byTeam        = 0;
            m_bBattle       = false;
            m_byAllyCount   = 0;
            m_byEnemyCount  = 0;
            m_listEnemyInfo = new List<JGuildWarEnemyInfo>();
        }

        public byte                         m_byPosX        = 1;
        public byte                         m_byPosY        = 1;
        public short                        m_sValue        = 0;
        public byte                         m_byTeam        = 0;
        public bool                         m_bBattle       = false;
        public byte                         m_byAllyCount   = 0;
        public byte                         m_byEnemyCount  = 0;
        public List<JGuildWarEnemyInfo>     m_listEnemyInfo = null;
    }

    /// <summary>
    /// A default user has UID -1, unit ID, job and level 1, position 0,0 and all cooldown counters
    /// at zero. m_listUnitInfo is created by its initializer, not by the constructor.
    /// </summary>
    public class JGuildWarUser {
        public JGuildWarUser() {
            m_nUID                  = -1;
            m_sUnitID               = 1;
            m_byJob                 = 1;
            m_byState               = 0;
            m_byTeam                = 0;
            m_sLv                   = 1;
            m_strNick               = string.Empty;
            m_byPosX                = 0;
            m_byPosY                = 0;
            m_nCoolTime             = 0;
            m_nRemainSkillCoolTime1 = 0;
            m_nRemainSkillCoolTime2 = 0;
            m_byScoutSkillMoveCnt   = 0;
        }

        public long                     m_nUID                  = -1;
        public short                    m_sUnitID               = 1;
        public byte                     m_byJob                 = 1;
        public byte                     m_byState               = 0;
        public byte                     m_byTeam                = 0;
        public short                    m_sLv                   = 1;
        public string                   m_strNick               = string.Empty;
        public byte                     m_byPosX                = 0;
        public byte                     m_byPosY                = 0;
        public int                      m_nCoolTime             = 0;
        public int                      m_nRemainSkillCoolTime1 = 0;
        public int                      m_nRemainSkillCoolTime2 = 0;
        public byte                     m_byScoutSkillMoveCnt   = 0;
        public List<JUnitHPInfo>        m_listUnitInfo          = new List<JUnitHPInfo>();
    }

    public class JGuildWarTeam {
        public JGuildWarTeam() {
            m_nServerID = 0;
        }

        public int m_nServerID = 0;
        /// <summary>
        /// Created at declaration, so every team starts with an empty user dictionary keyed by a
        /// long.
        /// </summary>
        public Dictionary<long, JGuildWarUser> m_dicUsers = new Dictionary<long, JGuildWarUser>();
    }

    public class JGuildWarMapInfo {
        public JGuildWarMapInfo() {
            // Both keys are bytes, so a tile is read as m_dicMap[a][b]. An inner dictionary must
            // be added before tiles go into it, and reading a missing key throws
            // KeyNotFoundException.
            m_dicMap        = new Dictionary<byte, Dictionary<byte, JGuildWarMapTile>>();
            m_dicTeam       = new Dictionary<byte, JGuildWarTeam>();
        }

        public Dictionary<byte, Dictionary<byte, JGuildWarMapTile>> m_dicMap        = null;
        public Dictionary<byte, JGuildWarTeam>                      m_dicTeam       = null;
    }
}
