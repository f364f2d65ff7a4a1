/*
 * Shows the rewards for one league and rank and opens the detail popup. SetGrade looks up the
 * config, fills the caption, keeps the league name and adds reward slots. ShowDetail passes that
 * stored name on, so it depends on SetGrade having run first.
 */
using UnityEngine;
using FastBuf;
using UnityEngine.UI;
using ContainerSys;

public class PageLenusRewardInfo : PageTiny {

    public static PageLenusRewardInfo obj = null;

    string league_name;
    [SerializeField] Image m_imgIcon;
    [SerializeField] Transform m_trRewards;
    [SerializeField] Text m_txtRank;
    [SerializeField] Text m_txtTitle;

    public void SetGrade(byte byLeagueID, int nRank)
    {
        // An unranked league 0 with rank 100 or better is treated as league 12. For example, (0,
        // 50) becomes (12, 50), while (0, 150) stays league 0.
        if(byLeagueID == 0 && nRank <= 100)
        {
            byLeagueID = 12;
        }
        RewardLenus_config config = ConfigMgrHelper.GetLenusLeague(byLeagueID, nRank);
        if (config == null)
            return;

        // The Unity object bool check skips the caption when the tip text was not found in Awake.
        if (m_txtRank)
            m_txtRank.text = STR.Get(config.LeagueName) + " " +  STR.Get("UI0477");

        league_name = STR.Get(config.LeagueName);

        if (config != null)
            PageLenus.AddRewards(m_trRewards, config, 71.0f);
    }

    /// <summary>
    /// If SetGrade returned early or was never called, league_name is still null and the popup
    /// title starts from that.
    /// </summary>
    public void ShowDetail()
    {
        PageLenusRewardDetail page = (PageLenusRewardDetail)PageMgr.Add("PopupLenusRewardDetail");
        page.SetInfo(league_name);
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);

        Smart.IN("Board/RewardInfo");
        m_txtTitle = Smart.CHILD<Text>("Title");
        m_imgIcon = Smart.CHILD<Image>("Title/Icon");
        m_trRewards = Smart.CHILD("Reward");
        m_txtRank = Smart.CHILD<Text>("Title/txt_rank_reward_tip");
        Smart.OUT();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this) { obj = null; }
    }

    void OnEnable()
    {
        obj = this;
    }
}
