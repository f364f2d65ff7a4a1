using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using FenviDex;

/// <summary>
/// The guild dungeon picked on the list (Info.jGuildDunInfo, set by the open reply): name, order,
/// boss, the boss's HP left and the number of fights already made on it. Enter asks the server to
/// enter; its reply opens the party setup.
/// </summary>
public class PageGuildDungeonInfo : Page
{
    public static PageGuildDungeonInfo obj = null;

    Text m_txtName;
    Text m_txtOrder;
    Text m_txtHP;
    Image m_imgHPBar;
    DynamicSlot m_slotBoss;
    Text m_txtTeamNum;
    Button m_btnEnter;
    Button m_btnRank;

    /// <summary>
    /// Shows the number of fights made on the dungeon (WarNum of the open reply).
    /// </summary>
    public void SetTeamNum(int nWarNum)
    {
        m_txtTeamNum.text = nWarNum.ToString();
    }

    void RefreshInfo()
    {
        GuildMapInfo info = Info.jGuildDunInfo;
        if (info == null)
        {
            return;
        }
        Dungeon_config config = Info.GetGuildDunConfig();
        if (config != null)
        {
            m_txtName.text = STR.Get(config.DunName);
            m_txtOrder.text = config.ChapterID.ToString() + "-" + config.OrderInChapter.ToString();
        }
        GuildDunAward_config awardConfig = Info.GetGuildDunAwardConfig();
        if (awardConfig != null)
        {
            Monster_config boss = ConfigMgr.getInstance().getByEntry<Monster_config>(awardConfig.GuildBossID);
            if (boss != null)
            {
                m_slotBoss.SetUnitID(boss.UnitID);
                m_slotBoss.SetBtnEnable(false);
            }
        }
        m_txtHP.text = info.CurHP.ToString() + "/" + info.MaxHP.ToString();
        // A max of 0 (no data yet) shows an empty bar.
        m_imgHPBar.fillAmount = info.MaxHP > 0 ? Mathf.Clamp((float)info.CurHP / info.MaxHP, 0f, 1f) : 0f;
    }

    void OnClickEnter()
    {
        if (Info.jGuildDunInfo == null)
        {
            return;
        }
        JNetClient.Obj.GuildMapEnter_REQ(Info.jGuildDunInfo.GuildDunId);
    }

    void OnClickRank()
    {
        JNetClient.Obj.GuildMapGetTopList_REQ();
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_txtName = Smart.CHILD<Text>("Name");
        m_txtOrder = Smart.CHILD<Text>("Order");
        m_txtHP = Smart.CHILD<Text>("HP/Value");
        m_imgHPBar = Smart.CHILD<Image>("HP/Bar");
        m_slotBoss = Smart.CHILD<DynamicSlot>("Boss");
        m_txtTeamNum = Smart.CHILD<Text>("TeamNum/Value");
        m_btnEnter = Smart.CHILD<Button>("BtnEnter");
        m_btnRank = Smart.CHILD<Button>("BtnRank");
        Smart.OUT();

        m_btnEnter.onClick.AddListener(() => { OnClickEnter(); });
        m_btnRank.onClick.AddListener(() => { OnClickRank(); });
    }

    protected override void Start()
    {
        base.Start();
        RefreshInfo();
    }

    void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
