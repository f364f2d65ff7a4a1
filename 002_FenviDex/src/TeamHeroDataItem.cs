/*
 * Fills one team slot with a unit's name, slot badge and battle score. Awake caches the child
 * parts by path, and SetHeroData shows them only when the unit is not null.
 */
using System.Collections.Generic;
using JClass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UtilSys;

public class TeamHeroDataItem : MonoBehaviour
{
    Image m_imgTeamPos;

    UUISpriteSelector m_uUISpriteSelector;
    
    Text m_txtPower, m_txtHeroName;

    EventTrigger m_eventTrigger;

    Image m_imgBatttleFight;
    
    void Awake()
    {
        m_imgTeamPos = transform.FindChild("img_team_pos").GetComponent<Image>();

        if (m_imgTeamPos != null)
        {
            m_uUISpriteSelector = m_imgTeamPos.GetComponent<UUISpriteSelector>();
        }

        m_txtPower = transform.FindChild("img_power/txt_num").GetComponent<Text>();

        m_txtHeroName = transform.FindChild("txt_Name").GetComponent<Text>();

        m_eventTrigger = transform.FindChild("Btn_HeroClick").GetComponent<EventTrigger>();

        m_imgBatttleFight = transform.FindChild("img_power").GetComponent<Image>();
    }

    public void SetHeroData(JUnitInfo unitInfo)
    {
        // A null unit hides every part except the click trigger, which stays active in both cases.
        m_imgTeamPos.gameObject.SetActive(unitInfo != null);

        m_txtPower.gameObject.SetActive(unitInfo != null);
        
        m_txtHeroName.gameObject.SetActive(unitInfo != null);

        m_imgBatttleFight.gameObject.SetActive(unitInfo != null);

        m_eventTrigger.gameObject.SetActive(true);

        if (unitInfo != null)
        {
            FastBuf.Unit_config concfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>((short)unitInfo.m_sUnitID);
            // If no config entry exists, the name text keeps its previous value.
            if (concfg != null)
            {
                m_txtHeroName.text = STR.Get(concfg.Name);
            }

            List<long> fightTeams = Info.jAccountInfo.FightTeams;

            // i ends as the 1-based slot of the first matching UID. With FightTeams [101, -1, 205]
            // and UID 205 it is 3, and the badge gets index 2.
            int i = 0;
            for (int fightTeamIndex = 0; fightTeamIndex < fightTeams.Count; fightTeamIndex ++)
            {
                i++;

                long fightUnitUid = fightTeams[fightTeamIndex];
                
                // Entries of 0 or less are never matched.
                if (fightUnitUid > 0 && fightUnitUid == unitInfo.m_nUnitUID)
                {
                    break;
                }
            }

            if (m_uUISpriteSelector != null && i > 0)
            {
                m_uUISpriteSelector.SetIndex(i - 1);
            }

            int heroBattleScore = Info.Dict.GetUnitBattleScore(unitInfo);

            m_txtPower.text = heroBattleScore.ToString();
        }
    }
}
