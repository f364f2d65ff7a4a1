/*
 * Copies unit data between the proto PUnitInfo and JUnitInfo, and resets a PUnitInfo so it can be
 * reused. GenerateUnitInfo fills the object it is given rather than creating a new one, so call
 * ClearProtoPUnitInfo first when refilling an instance.
 */
using Proto;

namespace TalnoTec.IXRANOWorld.CommonData
{
    public class BattleData
    {
        public static PUnitInfo GenerateUnitInfo(PUnitInfo pUnitInfo, JUnitInfo _unitInfo,float speed)
        {
            // Alias of the argument: the caller's object is changed in place and is also the
            // return value.
            PUnitInfo info = pUnitInfo;
            info.m_sUnitID = _unitInfo.m_sUnitID;
            // JUnitInfo's experience is cast to int here, while GenerateJUnitInfo assigns it
            // without a cast.
            info.m_nUnitExp = (int)_unitInfo.m_nUnitExp;
            info.FightValue = _unitInfo.FightValue;
            info.m_byUnitGrade = _unitInfo.m_byUnitGrade;
            info.PersonalEquipId = _unitInfo.PersonalEquipId;
            info.PersonalEquipScore = _unitInfo.PersonalEquipScore;
            // Skill levels are appended, so entries already in the list stay ahead of the new
            // ones.
            for (int index = 0; index < _unitInfo.m_listSkillLv.Count; ++index)
            {
                info.m_listSkillLv.Add(_unitInfo.m_listSkillLv[index]);
            }
            info.speed = speed;
            return info;
        }

        public static void ClearProtoPUnitInfo(PUnitInfo info)
        {
            // A null argument is ignored.
            if (info == null) return;
            info.m_listSkillLv.Clear();
            info.speed = 0;
            // The personal equip fields reset to -1, not 0.
            info.PersonalEquipScore = -1;
            info.PersonalEquipId = -1;
            info.FightValue = 0;
            info.m_byUnitGrade = 0;
            info.m_nUnitExp = 0;
            info.m_sUnitID = 0;
        }

        /// <summary>
        /// Builds a fresh JUnitInfo; speed has no counterpart here and is not copied.
        /// </summary>
        public static JUnitInfo GenerateJUnitInfo(PUnitInfo _unitInfo)
        {
            JUnitInfo info = new JUnitInfo();
            info.m_sUnitID = _unitInfo.m_sUnitID;
            info.m_nUnitExp = _unitInfo.m_nUnitExp;
            info.FightValue = _unitInfo.FightValue;
            info.m_byUnitGrade = _unitInfo.m_byUnitGrade;
            info.PersonalEquipId = _unitInfo.PersonalEquipId;
            info.PersonalEquipScore = _unitInfo.PersonalEquipScore;
            for (int index = 0; index < _unitInfo.m_listSkillLv.Count; ++index)
            {
                info.m_listSkillLv.Add(_unitInfo.m_listSkillLv[index]);
            }
            return info;
        }
    }
}
