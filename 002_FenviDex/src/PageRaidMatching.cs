/*
 * Waiting page shown while a team raid match, PK invite or PK login match is pending. The static
 * matchingType chooses, in Start, the countdown text, the duration and the title. Update counts
 * down once per unscaled second; at zero, CountEnded posts a message or queries the PK server and
 * removes the page. OnDestroy sends the cancel request for TeamRaid and PKInvite, whether the page
 * closed by timeout or by cancel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FastBuf;

public class PageRaidMatching : Page
{
    public static PageRaidMatching			obj = null;
	/// <summary>
	/// Must be set before the page starts; it is read again in OnDestroy to pick the cancel
	/// request.
	/// </summary>
	public static MatchingType              matchingType;

    Text									m_txtTitle;
    TextGradient							m_txtWaiting, m_txtWaitingEnter, m_txtWaitingInvalid;
    Button									m_btnCancel;

	public 	int								curPartyNum = 0;

	float									m_fTimer;
	int										m_nMatchingTime;
	bool									m_bValidMatching;
	string									m_strNickTitle;

	/// <summary>
	/// The "cancel_matching" command and the cancel button both end in OnCancel; other commands go
	/// to the base page.
	/// </summary>
	public override void ExcuteCommand(string cmd)
	{
		switch( cmd )
		{
		case "cancel_matching":	OnCancel(); break;
		default: base.ExcuteCommand( cmd ); break;
		}
	}

    /// <summary>
    /// Logs and starts the matching music, then ends at once; it waits for nothing.
    /// </summary>
    protected IEnumerator Matching()
	{
		JLog.P2P("<color='ffffff'>[P2P] Try Connect server..</color>");

		ContainerSys.MusicContainer.single.Play("universaloblivionmatching", false);

		yield break;
	}

    
    protected override void OnDestroy()
    {
        base.OnDestroy();
		if(obj == this)
			obj = null;

		switch (matchingType)
		{
        case MatchingType.TeamRaid:
            // The team raid cancel is sent only while the boss client exists. The PK invite cancel
            // targets Info.PKInviteAccountUID.
            if (FenviDex.JBossClient.Obj != null)
            {
                FenviDex.JBossClient.Obj.TeamSwiftMatchCancel_REQ();
            }
            break;
		case MatchingType.PKInvite:
			FenviDex.JDRChatClient.single.PKInviteCancel_REQ(Info.PKInviteAccountUID);
			break;
		default:
			break;
		}
    }

    private void CountEnded()
    {
		switch (matchingType)
		{
		case MatchingType.TeamRaid:
			{
				string strMsg = STR.Get("UI1059");
				PageMgr.AddSystemMessage(strMsg, string.Empty, string.Empty, string.Empty);
			}
			break;
		case MatchingType.PKInvite:
			{
				string strMsg = STR.Get("UI21744");
				PageMgr.AddSystemMessage(strMsg, string.Empty, string.Empty, string.Empty);
			}
			break;
		case MatchingType.PKLogin:
			{
				PKMatchClient.single.ReqUrgeMatchState();
			}
			break;
		default:
			break;
		}
		PageMgr.RemoveTop(this);
    }
    
    protected void Update()
    {
        // Unscaled time keeps the countdown running even when Time.timeScale is 0.
        m_fTimer += Time.unscaledDeltaTime;

        if (m_fTimer >= 1.0f)
        {
            // Clamped at 0. A start value of 3 reaches 0 on the third one-second tick, which calls
            // CountEnded.
            m_nMatchingTime = Mathf.Max(m_nMatchingTime - 1, 0);
            if (m_nMatchingTime <= 0)
            {
                CountEnded();
            }

            // Reset to 0 instead of subtracting one second, so the fraction left over on each tick
            // is dropped.
            m_fTimer = 0;

            m_txtWaiting.text = m_nMatchingTime.ToString();
        }
    }

    protected override void Start()
    {
        base.Start();

		switch (matchingType)
		{
		case MatchingType.TeamRaid:
			// Each type chooses which TextGradient shows the count. PKLogin uses a fixed 20
			// seconds; the other two read their duration from the static config.
			m_txtWaiting = m_txtWaitingEnter;
			m_nMatchingTime = Info.StaticConfig.TeamRaidWaitingCount;
			m_txtTitle.text = STR.Get("UI21547"); // 투기장 대기방
			break;
		case MatchingType.PKInvite:
			m_txtWaiting = m_txtWaitingInvalid;
			m_txtWaitingInvalid.transform.FindChild("Count").GetComponent<Text>().text = STR.Get("UI21743");
			m_btnCancel.gameObject.SetActive(true);
			m_nMatchingTime = Info.StaticConfig.PKWaitingCount;
			m_txtTitle.text = STR.Get("UI21734"); // 대결 신청 중...
			break;
		case MatchingType.PKLogin:
			m_txtWaiting = m_txtWaitingInvalid;
			m_txtWaitingInvalid.transform.FindChild("Count").GetComponentInChildren<Text>().text = STR.Get("UI21752");
			m_nMatchingTime = 20;
			m_txtTitle.text = STR.Get("UI21751"); // 매치 대기 중...
			break;
		default:
			break;
		}
		m_txtWaiting.gameObject.SetActive(true);

		m_fTimer = 0.0f;
        m_txtWaiting.text = m_nMatchingTime.ToString();
        
        StartCoroutine(Matching());
    }

    protected override void Awake()
    {
        base.Awake();
		ShowConmonFrame(false);
        // Child paths are resolved once here, so the prefab must contain Board/Title, RemainEnter,
        // RemainInvalid and BtnCancel.
        m_txtTitle = transform.FindChild("Board/Title").GetComponent<Text>();
        m_txtWaitingEnter = transform.FindChild("Board/RemainEnter").GetComponent<TextGradient>();
		m_txtWaitingInvalid = transform.FindChild("Board/RemainInvalid").GetComponent<TextGradient>();
        m_btnCancel = transform.FindChild("Board/BtnCancel").GetComponent<Button>();
        m_btnCancel.onClick.AddListener(() =>
        {
                OnCancel();
        });

		FastBuf.Raid_config raid_config = ConfigMgr.getInstance().getByEntry<Raid_config>(PageRaid.playRaidID);

		// Matching counts as valid only when a Raid_config exists for PageRaid.playRaidID.
		m_bValidMatching = null != raid_config;

		// Uses the nick title of the live PageRaid if one exists, otherwise the static random one.
		m_strNickTitle = PageRaid.obj != null ? PageRaid.obj.nickTitle : PageRaid.randomNickTitle;
	}

    void OnCancel()
    {
        // Only closes the page; the server cancel happens in OnDestroy.
        PageMgr.RemoveTop(true);
    }
    void OnEnable()
    {
        obj = this;
    }
}
