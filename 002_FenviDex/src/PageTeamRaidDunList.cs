using System.Collections;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;

/// <summary>
/// List of the team dungeons of the current boss type (PageTeamRaid.CurBossType); picking one
/// makes it the team raid's dungeon.
/// </summary>
public class PageTeamRaidDunList : PageMgr
{
    public static PageTeamRaidDunList obj = null;

    private Transform m_trContent;
    private List<TeamRaidDunElt> m_elts = new List<TeamRaidDunElt>();
    private List<int> m_dunIDs = new List<int>();

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        m_trContent = transform.Find("List/Viewport/Content");
    }

    protected override void Start()
    {
        base.Start();
        RefreshList();
        SetSelectedDunID(PageTeamRaid.SelectDunID, true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    private void RefreshList()
    {
        ArrayList list = ConfigMgr.getInstance().getList<TeamDun_config>();
        int idx = 0;
        foreach (TeamDun_config cfg in list)
        {
            if (cfg.SpecialStat != (int)PageTeamRaid.CurBossType)
            {
                continue;
            }
            GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("TeamRaidDunElt"));
            go.name = "TeamRaidDunElt_" + idx++;
            go.transform.SetParent(m_trContent);
            UtilSys.JUtil.InitTransform(go.transform);
            TeamRaidDunElt elt = go.GetComponent<TeamRaidDunElt>();
            elt.SetDungeonInfo(cfg);
            m_elts.Add(elt);
            m_dunIDs.Add(cfg.TeamDunID);
        }
    }

    /// <summary>
    /// Makes nDunID the team raid's dungeon; with bRefreshList only the list marks change (used
    /// when the list opens), otherwise the raid page is refreshed too.
    /// </summary>
    public void SetSelectedDunID(int nDunID, bool bRefreshList)
    {
        PageTeamRaid.SelectDunID = (short)nDunID;
        for (int i = 0; i < m_elts.Count; ++i)
        {
            m_elts[i].SetSelected(m_dunIDs[i] == nDunID);
        }
        if (!bRefreshList && PageTeamRaid.obj != null)
        {
            PageTeamRaid.obj.RefreshDunFlag();
        }
    }
}
