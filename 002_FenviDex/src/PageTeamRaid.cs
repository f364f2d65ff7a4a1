using System.Collections;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Team raid lobby: one boss portrait per boss type (strength, agile, intelligence). The chosen
/// boss type and team dungeon, the nick title and the room state are static, so the battle and
/// the network handlers read them after the page is gone.
/// </summary>
public class PageTeamRaid : PageMgr
{
    public static PageTeamRaid obj = null;

    public static short SelectDunID = -1;
    public static string TeamNickTitle = string.Empty;
    public static bool TeamReady = false;
    public static int RoomUID = -1;
    public static TeamRaidBossPro CurBossType = TeamRaidBossPro.Strength;

    private const int BOSS_TYPE_COUNT = 3;
    private TeamRaidDunPortraitElt[] m_portraits = new TeamRaidDunPortraitElt[BOSS_TYPE_COUNT];

    /// <summary>
    /// Forgets the last account's team raid choice (on account change).
    /// </summary>
    public static void ClearCachedData()
    {
        SelectDunID = -1;
        TeamNickTitle = string.Empty;
        TeamReady = false;
        RoomUID = -1;
        CurBossType = TeamRaidBossPro.Strength;
    }

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        for (int i = 0; i < BOSS_TYPE_COUNT; ++i)
        {
            m_portraits[i] = Any.CHILD<TeamRaidDunPortraitElt>(transform, "BossList/Boss" + (i + 1));
        }
    }

    protected override void Start()
    {
        base.Start();
        ReGetDefaultSelectDun(CurBossType);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// Marks the portrait of the current boss type.
    /// </summary>
    public void RefreshDunFlag()
    {
        for (int i = 0; i < BOSS_TYPE_COUNT; ++i)
        {
            if (m_portraits[i] != null)
            {
                m_portraits[i].SetSelected((int)CurBossType == i + 1);
            }
        }
    }

    /// <summary>
    /// Shows on each portrait the hardest team dungeon of its boss type that the account level
    /// allows, and selects that dungeon for the given boss type.
    /// </summary>
    public void ReGetDefaultSelectDun(TeamRaidBossPro bossType)
    {
        CurBossType = bossType;
        for (int i = 0; i < BOSS_TYPE_COUNT; ++i)
        {
            TeamDun_config cfg = GetDefaultDun((TeamRaidBossPro)(i + 1));
            if (cfg == null)
            {
                continue;
            }
            if (m_portraits[i] != null)
            {
                m_portraits[i].SetDunID(cfg.TeamDunID);
            }
            if ((TeamRaidBossPro)(i + 1) == bossType)
            {
                SelectDunID = (short)cfg.TeamDunID;
            }
        }
        RefreshDunFlag();
    }

    /// <summary>
    /// The open team dungeon of the boss type with the highest required level; the lowest one
    /// when none is open yet.
    /// </summary>
    public static TeamDun_config GetDefaultDun(TeamRaidBossPro bossType)
    {
        TeamDun_config best = null;
        TeamDun_config lowest = null;
        int bestLv = -1;
        int lowestLv = int.MaxValue;
        ArrayList list = ConfigMgr.getInstance().getList<TeamDun_config>();
        foreach (TeamDun_config cfg in list)
        {
            if (cfg.SpecialStat != (int)bossType)
            {
                continue;
            }
            Dungeon_config dun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(cfg.TeamDunID);
            int lv = dun != null ? dun.Level : 0;
            if (lv < lowestLv)
            {
                lowestLv = lv;
                lowest = cfg;
            }
            if (lv <= Info.accountLv && lv > bestLv)
            {
                bestLv = lv;
                best = cfg;
            }
        }
        return best != null ? best : lowest;
    }
}
