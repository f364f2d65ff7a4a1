/*
 * Shows one row of a league grade table: a name, an icon, a score-range description and a reward
 * button. SetLeagueInfo routes by rank. Ranks 1 and 2 go to the per-rank display, ranks above 100
 * go to the per-league grade display keyed by league ID, and any other rank leaves the row
 * unchanged. Awake caches the child widgets, so it must run before either display method. The
 * league ID and rank stored by those methods are what OnBtnReward later passes to the reward
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class LenusLeagueGradeElt : MonoBehaviour
{
    private byte m_byLeagueID;
    private Image m_imgIcon;
    private int m_nRank;
    private Text m_txtName, m_txtScoreDesc;

    public void OnBtnReward()
    {
        // The popup is created by name and its component may be missing, hence the null check; it
        // receives whatever league ID and rank the last successful Set call stored.
        PageLenusRewardInfo ui = PageMgr.Add("PopupLenusRewardInfo").GetComponent<PageLenusRewardInfo>();
        if (null != ui)
            ui.SetGrade(m_byLeagueID, m_nRank);
    }

    public void SetLeagueInfo(byte byLeagueID, int nRank)
    {
        // Example: nRank 1 or 2 takes the rank path, nRank 150 takes the grade path, and nRank 0
        // or 50 matches neither, so the row keeps its previous content.
        if (nRank > 0 && nRank <= 2)
            _set_league_rank(nRank);
        else if (nRank > 100)
            _set_league_grade(byLeagueID);
    }

    private void _set_league_grade(byte byLeagueID)
    {
        var config = ConfigMgr.getInstance().getByEntry<FastBuf.RewardLenus_config>(byLeagueID);
        if (null == config)
        {
            GameDebug.LogError("Invalid league ID - " + byLeagueID);
            return;
        }

        m_byLeagueID = byLeagueID;
        // The rank is stored as 101 rather than the caller's value, so OnBtnReward sends 101 for
        // every grade row.
        m_nRank = 101;
        m_txtName.text = Info.GetLeagueName(m_byLeagueID, m_nRank, false);
        ContainerSys.TexContainer.single.SetSprite(config.LeagueIcon, m_imgIcon);

        // Picks one of three score texts. If ScoreMin is at or above the top-ranker threshold,
        // only ScoreMin is shown. If ScoreMin is zero or below, only ScoreMax is shown. Otherwise
        // both bounds are shown, e.g. ScoreMin 500 and ScoreMax 999 pass "500" and "999".
        if (config.ScoreMin >= ConfigMgrHelper.LenusTopRankerMinScore)
            m_txtScoreDesc.text = STR.Get("UI0473", config.ScoreMin.ToString());
        else if (config.ScoreMin <= 0)
            m_txtScoreDesc.text = STR.Get("UI0475", config.ScoreMax.ToString());
        else
            m_txtScoreDesc.text = STR.Get("UI0472", config.ScoreMin.ToString(), config.ScoreMax.ToString());
    }

    private void _set_league_rank(int nRank)
    {
        m_nRank = nRank;
        var config = ConfigMgrHelper.GetLenusLeague(13, nRank);
        if (null == config)
        {
            GameDebug.LogError("Invalid Rank - " + nRank);
            return;
        }

        // Rank 1 yields a single rank label; rank 2 yields the label for 2, then " ~ ", then the
        // label for 100.
        string strRankRange = (1 == nRank) ? STR.Get("UI0474", 1.ToString()) :
            STR.Get("UI0474", 2.ToString()) + " ~ " + STR.Get("UI0474", 100.ToString());
        m_txtName.text = Info.GetLeagueName(m_byLeagueID, m_nRank, true);
        ContainerSys.TexContainer.single.SetSprite(config.LeagueIcon, m_imgIcon);
        // Joins the top-ranker threshold text with the rank range, wrapped in a yellow rich-text
        // color tag.
        m_txtScoreDesc.text = STR.Get("UI0473", ConfigMgrHelper.LenusTopRankerMinScore.ToString()) + ", <color='#ffff00'>" + strRankRange + "</color>";
    }

    void Awake()
    {
        m_txtName = Any.CHILD<Text>(transform, "Deco/GradeTitle");
        m_imgIcon = Any.CHILD<Image>(transform, "IconMask/Icon");
        m_txtScoreDesc = Any.CHILD<Text>(transform, "Score");
    }
}
