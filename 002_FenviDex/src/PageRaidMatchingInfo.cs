/*
 * Raid lobby shown before a boss raid starts, with the boss portrait and names from config and up
 * to three party members. JRaidUserUI wraps one member panel, and assigning its root resolves that
 * panel's widgets. Start removes the matching page, then fills the boss and team UI. When the
 * inherited countdown finishes, only the admin client sends the start request.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

public class JRaidUserUI
{
	private Transform m_trRoot;
	private Text m_txtLv;
	private Text m_txtName;
	/// <summary>
	/// Fixed at three slots; SetUI fills only as many as the user has units, and any other slots
	/// keep their earlier content.
	/// </summary>
	private DynamicSlot[] m_partySlots = new DynamicSlot[3];

	public Transform root
	{
		// Assigning root resolves the child widgets at once, so it must happen before SetUI.
		set { m_trRoot = value; _initObjects(); }
		get { return m_trRoot; }
	}

	public void SetUI(JClass.JBossUserInfo infoUser)
	{
		m_txtLv.text = STR.Get("UI0110") + infoUser.m_sAccountLv;
		m_txtName.text = infoUser.m_strNick;

		for (int i = 0; i < m_partySlots.Length; ++i)
		{
			if (i >= infoUser.m_listUnitList.Count)
				break;

			m_partySlots[i].SetUnitInfo(infoUser.m_listUnitList[i], false);
		}
    }

    void _initObjects()
    {
        // A null root leaves all widgets unresolved.
        if (m_trRoot == null)
            return;

		m_txtName = Any.CHILD<Text>(m_trRoot, "Name");
		m_txtLv = Any.CHILD<Text>(m_trRoot, "Lv");

		for (int i = 0 ; i < m_partySlots.Length ; ++i)
			m_partySlots[i] = Any.CHILD<DynamicSlot>(m_trRoot, "PartyInfo/Slot" + (i+1));
	}
}

public class PageRaidMatchingInfo : PageTinyCountdown
{
    public static PageRaidMatchingInfo obj;
    
    Image	m_imgBoss;
    Text	m_txtBossName, m_txtBossNick;

	JRaidUserUI[] m_raidUsers = new JRaidUserUI[3];

	protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_imgBoss = Smart.CHILD<Image>("BossImage");
        m_txtBossName = Smart.CHILD<Text>("nameBg/nameBoss");
        m_txtBossNick = Smart.CHILD<Text>("nameBg/nameBoss/nickBoss");

        for (int i = 0 ; i < m_raidUsers.Length ; ++i)
        {
            m_raidUsers[i] = new JRaidUserUI();
            // Member panels are found by the names UserInfo0 through UserInfo2 under Board.
            m_raidUsers[i].root = Smart.CHILD("UserInfo" + i);
        }

        Smart.OUT();
    }

    protected override void FuncFinishCountDown()
    {
        base.FuncFinishCountDown();
        
        if (null != FenviDex.JBossClient.Obj)
        {
            // Only the room admin sends BossRaidStart_REQ, so each room issues a single start
            // request.
            if (FenviDex.JBossClient.Obj.IsAdmin())
            {
                FenviDex.JBossClient.Obj.BossRaidStart_REQ(PageRaid.roomUID);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
            obj = null;
    }

    protected override void Start()
    {
        base.Start();

		// Closes the matching page before filling this one; that page's OnDestroy then runs its
		// cancel logic for the current matchingType.
		PageMgr.RemoveTop(PageRaidMatching.obj);
		
		_set_raid_info();
		_set_raid_team();
    }

	private void _set_raid_info()
	{
		var pk = ConfigMgr.getInstance().getByEntry<Raid_config>(PageRaid.playRaidID);

		// A missing raid or boss config leaves the boss image and names unchanged.
		if (null == pk)
			return;

		var bossConfig = ConfigMgr.getInstance().getByEntry<Monster_config>((short)pk.RaidBossID);

		if (null == bossConfig)
			return;

		ContainerSys.TexContainer.single.SetSprite(pk.BossFullImage, m_imgBoss);
		m_txtBossName.text = STR.Get(bossConfig.Name);
		m_txtBossNick.text = STR.Get(bossConfig.Nick);
	}

	private void _set_raid_team()
	{
		for (int i = 0; i < m_raidUsers.Length; ++i)
		{
			// Shows at most three users, and fewer when Info.raidUsers is shorter.
			if (i >= Info.raidUsers.Count)
				break;

			m_raidUsers[i].SetUI(Info.raidUsers[i]);
		}
	}

	void OnEnable()
	{
		obj = this;
	}
}
