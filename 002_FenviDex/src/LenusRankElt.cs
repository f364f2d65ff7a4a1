/*
 * Fills one leaderboard row from a JLenusRankInfo. It shows the league icon matching the entry's
 * league and rank, or a fallback sprite with a newbie marker when no config matches. It then sets
 * name, rank, score text and a display-only slot for the leader unit. Awake caches the children
 * through a Smart search rooted at this component and must run before SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class LenusRankElt : MonoBehaviour
{
    private Image m_imgIcon;
    private GameObject m_objNewbee;
    private DynamicSlot m_slot;
    private Text m_txtLenusPt, m_txtName, m_txtRank;

    public void SetInfo(JLenusRankInfo infoRank)
    {
        // Both branches set the icon, color and newbie marker, so a reused row is fully reset
        // whichever way the lookup goes.
        var config = ConfigMgrHelper.GetLenusLeague(infoRank.m_byLeague, infoRank.m_nRank);
        if (null == config)
        {
            ContainerSys.TexContainer.single.SetSprite("RankNewbee", m_imgIcon);
            m_txtRank.color = new Color32(255, 255, 255, 255);
            m_objNewbee.SetActive(true);
        }
        else
        {
            ContainerSys.TexContainer.single.SetSprite(config.LeagueIcon, m_imgIcon);
            m_txtRank.color = new Color32(255, 255, 255, 255);
            m_objNewbee.SetActive(false);
        }

        m_txtName.text = infoRank.GetName();
        m_txtRank.text = infoRank.m_nRank.ToString();
        m_txtLenusPt.text = STR.Get("UI0434", infoRank.m_nScore.ToString());

        // The slot shows the leader unit and an account level derived from m_nExp. Its button is
        // disabled, and Optimize is called only after all values are set.
        m_slot.SetUnitID(infoRank.m_sLeaderUnitID);
        m_slot.SetAccountLv(infoRank.m_nExp);
        m_slot.SetBtnEnable(false);
        m_slot.Optimize();
    }

    protected void Awake()
    {
        // BeginSearch makes this object the root, so each CHILD path below is relative to it.
        Smart.BeginSearch(this);
        m_imgIcon = Smart.CHILD<Image>("Icon");
        m_txtRank = Smart.CHILD<Text>("Icon/Rank");
        m_objNewbee = Smart.CHILD("Icon/Newbee").gameObject;
        m_txtName = Smart.CHILD<Text>("Deco/Name");
        m_slot = Smart.CHILD<DynamicSlot>("Slot");
        m_txtLenusPt = Smart.CHILD<Text>("LenusPt");
    }
}
