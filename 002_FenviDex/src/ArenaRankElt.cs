/*
 * Fills one row of the arena ranking list from a JArenaOtherInfo. It shows the level, name and
 * rank text and the unit slot, draws a line on even ranks, and shows a rank icon in place of the
 * number for low ranks. PopupArenaEnemyTeam opens the enemy-team popup with whatever info the last
 * SetInfo stored.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class ArenaRankElt : MonoBehaviour 
{
	private JArenaOtherInfo arena_info;
	
	private DynamicSlot m_slot;

	private Text m_textLv;
	private Text m_textNick;
	private Text m_textRank;

    private Image m_imgRank;

    private Image Line;

	void Awake()
	{
		m_textLv = Any.CHILD<Text>(transform, "Lv");
		m_textNick = Any.CHILD<Text>(transform, "Nick");
		m_textRank = Any.CHILD<Text>(transform, "Rank");
	
		m_slot = Any.CHILD<DynamicSlot>(transform, "DynamicSlot");
		// The slot only displays the unit here. Its button is turned off so it does not react to
		// clicks.
		m_slot.SetBtnEnable(false);

        m_imgRank = Any.CHILD<Image>(transform, "IconRank");

        Line = Any.CHILD<Image>(transform, "Line");
	}

    public void PopupArenaEnemyTeam()
    {
        // This relies on SetInfo having run first, because arena_info is only assigned there.
        var page = (PageArenaEnemyTeam)PageMgr.Add("PopupArenaEnemyTeam");
        page.SetInfo(arena_info);
    }

    public void SetInfo(JArenaOtherInfo info)
    {
        arena_info = info;
        m_textLv.text = STR.Get("UI0110")+info.m_sAccountLv.ToString();
        m_textNick.text = info.GetName();
        m_textRank.text = info.m_nRank.ToString();
        m_slot.SetUnitID(info.m_sUnitID, 0, 0);
        m_slot.SetAccountLvReal(info.m_sAccountLv);

        // Alternating rows are marked: ranks 2, 4, 6 and so on show the line, and odd ranks hide
        // it.
        Line.enabled = info.m_nRank % 2 == 0;

        // For ranks below 4 the number is blanked and an icon shows instead. For example, rank 2
        // selects sprite "Dynamic_Icon_Rank_2".
        if (info.m_nRank < 4)
        {
            m_textRank.text = string.Empty;
            m_imgRank.gameObject.SetActive(true);

            m_imgRank.GetComponent<UUISpriteSelector>().SetSpriteName("Dynamic_Icon_Rank_"+info.m_nRank);
        }
        else
        {
            m_imgRank.gameObject.SetActive(false);
        }
    }
}
