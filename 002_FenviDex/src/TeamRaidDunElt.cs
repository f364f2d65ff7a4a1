/*
 * Shows one team-raid dungeon entry in a list: its background, name, earned stars and a lock when
 * the prerequisite dungeon has no stars. Awake caches the child widgets by path and wires the
 * background button. SetDungeonInfo then fills them from a TeamDun_config and from Info. A click
 * reports the dungeon id to PageTeamRaidDunList and closes that page.
 */
using UnityEngine;
using FastBuf;
using JClass;
using UnityEngine.UI;

public class TeamRaidDunElt : MonoBehaviour
{
    private Button m_btnBg;
    private Text m_txtGrade;
    private GameObject m_objPreGrade;
    private GameObject m_objSelected;
    private Text m_txtPreGradeVal;
    private GameObject m_objLock;
    /// <summary>
    /// Filled in Awake from the children Star1 to Star3.
    /// </summary>
    private GameObject[] m_objStars = new GameObject[3];
    private TeamDun_config m_TeamDungeonCfg;

    /// <summary>
    /// \brief 设置副本信息
    /// </summary>
    public void SetDungeonInfo(TeamDun_config cfg)
    {
        if (null == cfg)
        {
            GameDebug.LogError("Nonsense TeamDun_config Info");
            return;
        }
        // Kept for OnSelectDungeon; a null config returns early and leaves the previous one in
        // place.
        m_TeamDungeonCfg = cfg;

        ContainerSys.TexContainer.single.SetSprite(cfg.GradeBack, m_btnBg.image);

        m_txtGrade.text = STR.Get(cfg.DunName);
        // Hidden first and shown again only in the locked branch below.
        m_objPreGrade.SetActive(false);
        
        TeamBossInfo info;
        int nStarNum = 0;
        //获取当前副本星级
        if (Info.teamRaidInfo.TeamBossInfos.TryGetValue(cfg.TeamDunID, out info))
        {
            nStarNum = info.WarStar;
        }

        // This loop only turns stars on, capped at three; WarStar 2 activates Star1 and Star2, and
        // a dungeon with no TeamBossInfos entry shows none.
        for (int i = 0; i < nStarNum && i < 3; i++)
        {
            m_objStars[i].SetActive(true);
        }

        int nPreStar = Info.GetPreTeamRaidDunStar(cfg.TeamDunID);
        // With zero or fewer stars on the previous dungeon, the entry locks only if PerposeId
        // resolves to a config. Locking shows the Lock object, disables the button component and
        // names the prerequisite.
        if (nPreStar <= 0)
        {
            TeamDun_config preCfg = ConfigMgr.getInstance().getByEntry<TeamDun_config>(cfg.PerposeId);
            if (null != preCfg)
            {
                m_objLock.SetActive(true);
                m_btnBg.enabled = false;
                m_objPreGrade.SetActive(true);
                m_txtPreGradeVal.text = STR.Get(preCfg.DunName);
            }
        }
    }

    /// <summary>
    /// \brief 设置为选中状态
    /// </summary>
    /// <param name="bSelected"></param>
    public void SetSelected(bool bSelected)
    {
        m_objSelected.SetActive(bSelected);
    }

    protected void OnSelectDungeon()
    {
        if (null != PageTeamRaidDunList.obj)
        {
            // Passes the id with false to the list page, then removes that page.
            PageTeamRaidDunList.obj.SetSelectedDunID(m_TeamDungeonCfg.TeamDunID, false);
            PageMgr.RemoveTop(PageTeamRaidDunList.obj);
        }
    }

    protected void Awake()
    {
        // These paths must match the prefab; a missing child makes FindChild return null and the
        // access throw.
        m_btnBg = transform.FindChild("BgButton").GetComponent<Button>();
        m_txtGrade = transform.FindChild("BgButton/Grade").GetComponent<Text>();
        m_objPreGrade = transform.FindChild("BgButton/PreGrade").gameObject;
        m_objSelected = transform.FindChild("BgButton/Selected").gameObject;
        m_txtPreGradeVal = transform.FindChild("BgButton/PreGrade/Value").GetComponent<Text>();
        m_objLock = transform.FindChild("Lock").gameObject;

        for (int k = 0; k < m_objStars.Length; k++)
        {
            m_objStars[k] = transform.FindChild("Star" + (k + 1).ToString()).gameObject;
        }

        m_btnBg.onClick.AddListener(() =>
        {
            OnSelectDungeon();
        });
    }

}
