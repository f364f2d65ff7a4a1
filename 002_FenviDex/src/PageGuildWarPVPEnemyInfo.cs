/*
 * Shows the guild war PVP opponent's level, nickname and party from Info.guildwarPVPEnemyInfo,
 * plays the matching music and sound, counts down five real-time seconds, and then starts the
 * guild war battle. Awake finds the texts and three party slots, Start fills them and sets the
 * deadline, and Update redraws each second as it changes until StartBattle runs.
 */
using UnityEngine;
using UnityEngine.UI;

using JClass;

public class PageGuildWarPVPEnemyInfo : PageTiny
{
	public static PageGuildWarPVPEnemyInfo obj;
	
	private DynamicSlot[] m_partySlot;
	
	private float m_timeStartTo;
	
	private Text m_txtCountDown;
	private Text m_txtLevel;
	private Text m_txtName;
	
	private int m_remainSec = 5;

	protected override void Awake ()
	{
		base.Awake();
		
		Smart.BeginSearch( this );	// [start!]	
		Smart.IN("Board");
		{
			Smart.IN("PVPUserInfo");
			{
				m_txtLevel = Smart.CHILD<Text>("Lv");
				m_txtName = Smart.CHILD<Text>("Name");
			}
			Smart.OUT();
			
			Smart.IN("PartyInfo");
			{
				m_partySlot = new DynamicSlot[3];
				for(int i = 0; i < m_partySlot.Length; ++i)
				{
					// Slot names are 1-based: Slot1, Slot2 and Slot3.
					m_partySlot[i] = Smart.CHILD<DynamicSlot>("Slot" + (i + 1));
				}	
			}
			Smart.OUT();
		}
		Smart.OUT();		
		
		m_txtCountDown = Smart.CHILD<Text>("CountDown");
		
		Smart.OUT();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if(obj == this) obj = null;
	}
	
	protected override void Start()
	{
		base.Start();
		
		// The extra .99 makes the truncated remaining time read 5 for almost a full second first,
		// so the first tick to 4 comes after about one second; realtimeSinceStartup ignores
		// Time.timeScale.
		m_timeStartTo = Time.realtimeSinceStartup + m_remainSec + .99f;
		
		m_txtLevel.text = STR.Get("UI0110") + Info.guildwarPVPEnemyInfo.m_sAccountLv;
		m_txtName.text = Info.guildwarPVPEnemyInfo.m_strNick;
		
		int index = 0;
		foreach(JUnitInfo it in Info.guildwarPVPEnemyInfo.m_listUnitList)
		{
			// Units fill the slots in list order, and their buttons are disabled so the slots only
			// display.
			m_partySlot[index].SetUnitInfo(it); m_partySlot[index].SetBtnEnable(false); index += 1;
		}

		ContainerSys.MusicContainer.single.Play("dragonlandshybrid");
		ContainerSys.SoundContainer.single.Play("matching", 1.8f, false);
		
		m_txtCountDown.text = m_remainSec.ToString();
	}
	
	protected void Update()
	{
		_update_count_down();
	}
	
	private void _update_count_down()
	{
		// True once the battle has been started, so the countdown runs only until the battle
		// starts.
		if(m_timeStartTo <= 0) return;
		
		// The int cast truncates toward zero, so 0.7 seconds remaining already gives 0.
		int remain_sec = (int)(m_timeStartTo - Time.realtimeSinceStartup);
		
		// Returns early until the whole-second value changes, so the count sound plays once per
		// second.
		if(remain_sec == m_remainSec) return;
		
		m_remainSec = remain_sec;
		
		string countDown = m_remainSec.ToString();
		
		if(countDown != m_txtCountDown.text)
		{
			ContainerSys.SoundContainer.single.Play("count");
			m_txtCountDown.text = countDown;
		}

		
		// Once zero is reached StartBattle is called once; the countdown is stopped so later
		// frames do not call it again.
		if(remain_sec <= 0)
		{
			m_timeStartTo = 0;
			StartBattle(); return;
		}
	}
	
	void OnEnable() { obj = this; }
	
	void StartBattle()
	{
        Info.StartBattle(PartyType.GuildWar);
		
		if(PageChangeScene.obj) PageChangeScene.obj.fade_music = false;
	}
}
