/*
 * Defines the records for labyrinth floors and enemy groups. Each constructor creates its lists,
 * so callers can append to them right away. Two computed properties derive floor-dependent values
 * from the stored floor and required level.
 */
using System.Collections.Generic;
using UnityEngine;
using UtilSys;
using Proto;

namespace JDict
{
    /// <summary>
    /// 라비린스 정보
    /// </summary>
    public class JDictLabyrinthInfo
    {
        public JShort                       m_sLbyID;
        public byte                         m_byDiff;

        public string                       m_strName;
        public string                       m_strDesc;
        public string                       m_strBgResource;
        
        public ELbyType                     m_eLbyType;
        public JByte                        m_byFloor;
        public JShort                       m_sReqLevel;
        public int                          m_nClearLabyrinthPoint;
        public short m_sClearRewardID;

        public JShort                       m_sDunIDGroup;
        public JShort                       m_sBossDunID;
        public JShort                       m_sMidBossDunID;
        public JByte m_byMonGrade;

        public string                       m_strDescField;
        public List<JShort>                 m_listFieldEffID;

        public string                       m_strBuffGroup;
        public JShort                       m_sEnemyEffID;

        public List<short> m_listRndFields;

        public JFloat m_fAbilityRatio;
        public JFloat m_fCooltimeRatio;

        public JDictLabyrinthInfo()
        {
            m_listFieldEffID = new List<JShort>();
            m_listRndFields = new List<short>();
        }

        /// <summary>
        /// Each floor above 2 adds two enemies: floor 2 gives 3, floor 5 gives 9, and floor 1 gives
        /// 1.
        /// </summary>
        public int m_nEnemyCount     { get { return 3 + (m_byFloor - 2) * 2; } }
        public short m_sFieldLv
        {
            get
            {
                // For example, required level 10 on floor 3 gives field level 12, and floor 1
                // gives the required level itself.
                return (short)(m_sReqLevel + (m_byFloor - 1));
            } 
        }
    }

    /// <summary>
    /// 라비린스 적 그룹
    /// </summary>
    public class JDictLbyEnemyGroup
    {
        public JShort               m_sGroupID;
        public List<JShort>         m_listDunIDList;

        public JDictLbyEnemyGroup()
        {
            m_listDunIDList = new List<JShort>();
        }
    }
}
