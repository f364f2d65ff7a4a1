/*
 * Shows a team's "ready to fight" waiting popup for three kinds of group activity: team fight,
 * blood brother and team Lenus. A caller opens it through OpenUiOfNew or SetTeamDetailInfo, and
 * this must happen before any fight states are applied, because member slots exist only after
 * that. Per-member agree/refuse states are kept in m_fightStateList, where 1 means agree and 2
 * means refuse. The states arrive through SetTeamMemberFightState or SetFightStateInfo and drive
 * the slot icons and the two buttons. A countdown in UpdateFocus fills a bar and, at zero, either
 * closes the page (blood brother) or forces the start request (the other two). The start request
 * bypasses the all-agreed check because m_bIsTimeLimit is set.
 */
using ContainerSys;
using FastBuf;
using JClass;
using JDict;
using FenviDex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;

/// <summary>
/// Only the most recently enabled instance is reachable through the static obj.
/// </summary>
public class PageFormATeamFightWaiting : PageTiny
{
	/// <summary>
	/// Chooses titles, button labels, timer text and which server request each button sends.
	/// </summary>
	public enum PageEnterType
	{
		TeamFight,
		BloodBrother,
		TeamLenus
	}

	/// <summary>
	/// Set in OnEnable and cleared in OnDestroy only when it still points at the instance being
	/// destroyed, so a newer page is not unset by an older one.
	/// </summary>
	public static PageFormATeamFightWaiting obj;

	public PageEnterType pageEnterType;

	private Transform m_trTipsInfo;

	private Text m_txtTips;

	private Transform m_trTarget;

	private Text m_txtBtnChatForForm;

	private Text m_txtTargetType;

	private Text m_txtTargetLv;

	private ScrollRect m_scrollRectGroup;

	private Transform m_rtContent;

	private Button m_btnAgree;

	private Image m_imgAgree;

	private ButtonEffect m_btnAgreeEffect;

	private Button m_btnRefuse;

	private Image m_imgRefuse;

	private ButtonEffect m_btnRefuseEffect;

	private Text m_txtBtnAgree;

	private Text m_txtBtnRefuse;

	private Scrollbar m_scrollBarTimeLeft;

	private Text m_txtTimeLeft;

	private CommonFrameMini m_commonFrameMini;

	/// <summary>
	/// Number of member slots always built, whether or not the team has that many members.
	/// </summary>
	private int m_nTeamMemberMaxCnt = 3;

	private List<OwnTeamDetailItem> m_ownTeamDetailItemList = new List<OwnTeamDetailItem>();

	private TroopInfo m_teamData;

	/// <summary>
	/// Seconds left on the countdown; InitTimeData resets it to 20 when given 0.
	/// </summary>
	private float m_fTimeLeft = 20f;

	private float m_fUpdateTime = 1f;

	private List<TroopFightState> m_fightStateList = new List<TroopFightState>();

	private bool m_bStartRecordTime;

	private float m_fOneSecond;

	/// <summary>
	/// Bar growth per second, equal to 1 divided by the starting time, so the bar goes from 0 to
	/// full over the countdown.
	/// </summary>
	private float m_fEveryBarChange;

	private bool m_bIsTimeLimit;

	/// <summary>
	/// Becomes true once a start request has been sent, so neither the timeout nor a click sends it
	/// twice.
	/// </summary>
	private bool m_bIsSendRealFight;

	public List<TroopFightState> FightStateList => m_fightStateList;

	/// <summary>
	/// Title and tips depend on pageEnterType, so it must be set before this runs. The target
	/// detail panel is hidden in all three modes, and the tips panel is shown only for blood
	/// brother.
	/// </summary>
	private void SetUpInfo()
	{
		if (pageEnterType == PageEnterType.BloodBrother)
		{
			m_commonFrameMini.SetFrameTitle(STR.Get("UI25385"), this);
			m_trTarget.gameObject.SetActive(value: false);
			m_trTipsInfo.gameObject.SetActive(value: true);
			m_txtTips.text = STR.Get("UI25488");
		}
		else if (pageEnterType == PageEnterType.TeamFight)
		{
			string frame_title_str = string.Empty;
			if (Info.troopFightType == PartyType.TeamTrialBattle)
			{
				frame_title_str = STR.Get("UI24258");
			}
			else if (Info.troopFightType == PartyType.TeamTyrantBattle)
			{
				if (Info.nBossDifficult == 0)
				{
					frame_title_str = STR.Get("UI24255") + STR.Get("UI25687");
				}
				else if (Info.nBossDifficult == 1)
				{
					frame_title_str = STR.Get("UI24255") + STR.Get("UI25688");
				}
				else
				{
					frame_title_str = STR.Get("UI24255");
				}
			}
			m_commonFrameMini.SetFrameTitle(frame_title_str, this);
			m_trTarget.gameObject.SetActive(value: false);
			m_trTipsInfo.gameObject.SetActive(value: false);
			m_txtTips.text = string.Empty;
		}
		else if (pageEnterType == PageEnterType.TeamLenus)
		{
			string frame_title_str2 = string.Empty;
			if (Info.troopFightType == PartyType.TeamLenus)
			{
				frame_title_str2 = STR.Get("UI24299");
			}
			m_commonFrameMini.SetFrameTitle(frame_title_str2, this);
			m_trTarget.gameObject.SetActive(value: false);
			m_trTipsInfo.gameObject.SetActive(value: false);
			m_txtTips.text = STR.Get("UI25360", "UI25348");
		}
	}

	/// <summary>
	/// Updates one member's state to 1 (agree) or 2 (refuse). A matching entry is replaced with a
	/// new object instead of being edited in place, and an unknown account is appended. Calling it
	/// twice for the same account therefore keeps a single entry holding the latest answer.
	/// </summary>
	public void SetFightStateInfo(long accountId, bool agree)
	{
		bool replacedExisting = false;
		if (m_fightStateList == null)
		{
			replacedExisting = false;
		}
		else
		{
			for (int i = 0; i < m_fightStateList.Count; i++)
			{
				TroopFightState troopFightState = m_fightStateList[i];
				if (accountId == troopFightState.AccountId)
				{
					TroopFightState updatedState = new TroopFightState();
					updatedState.AccountId = accountId;
					updatedState.state = ((!agree) ? 2 : 1);
					m_fightStateList[i] = updatedState;
					replacedExisting = true;
					break;
				}
			}
		}
		if (!replacedExisting)
		{
			TroopFightState newState = new TroopFightState();
			newState.AccountId = accountId;
			newState.state = ((!agree) ? 2 : 1);
			m_fightStateList.Add(newState);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		ShowConmonFrame(show: false);
		// Child lookups are relative to the scopes opened by Smart.IN. Each IN is closed by a
		// matching OUT, and the two OUTs at the end leave obj_down_info and then obj_board.
		Smart.BeginSearch(this);
		Smart.IN("obj_board");
		m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");
		Smart.IN("obj_up_info");
		m_trTipsInfo = Smart.CHILD<Transform>("obj_tips_info");
		m_txtTips = Smart.CHILD<Text>("obj_tips_info/txt_tips");
		m_trTarget = Smart.CHILD<Transform>("img_target_detail");
		m_txtTargetType = Smart.CHILD<Text>("img_target_detail/txt_target_type");
		m_txtTargetLv = Smart.CHILD<Text>("img_target_detail/txt_target_lv");
		Smart.OUT();
		Smart.IN("obj_mid_info");
		m_scrollRectGroup = Smart.CHILD<ScrollRect>("obj_teamtype_list/scrollrect_group");
		m_rtContent = Smart.CHILD<Transform>("obj_teamtype_list/scrollrect_group/content_list");
		Smart.OUT();
		Smart.IN("obj_down_info");
		// The Button, the Image tinted grey when disabled, and the ButtonEffect are all taken from
		// the same btn_agree node, and likewise for btn_refuse.
		m_btnAgree = Smart.CHILD<Button>("btn_agree");
		m_imgAgree = Smart.CHILD<Image>("btn_agree");
		m_btnAgreeEffect = Smart.CHILD<ButtonEffect>("btn_agree");
		m_btnRefuse = Smart.CHILD<Button>("btn_refuse");
		m_imgRefuse = Smart.CHILD<Image>("btn_refuse");
		m_btnRefuseEffect = Smart.CHILD<ButtonEffect>("btn_refuse");
		m_txtBtnAgree = Smart.CHILD<Text>("btn_agree/txt_agree");
		m_txtBtnRefuse = Smart.CHILD<Text>("btn_refuse/txt_refuse");
		m_scrollBarTimeLeft = Smart.CHILD<Scrollbar>("obj_time_bar/scroll_bar");
		m_txtTimeLeft = Smart.CHILD<Text>("obj_time_bar/txt_timeleft");
		Smart.OUT();
		Smart.OUT();
		InitEvent();
	}

	private void InitEvent()
	{
		m_btnAgree.onClick.AddListener(delegate
		{
			OnClickBtnAgree();
		});
		m_btnRefuse.onClick.AddListener(delegate
		{
			OnClickBtnRefuse();
		});
	}

	private void OnClickBtnChatForForm()
	{
		GameDebug.Log("OnClickBtnChatForForm");
		PageFormATeamForChat pageFormATeamForChat = (PageFormATeamForChat)PageMgr.Add("PopupFormATeamForChat");
		pageFormATeamForChat.InitData(m_teamData);
	}

	private void OnClickBtnChangeTarget()
	{
	}

	/// <summary>
	/// The captain's agree starts the fight or the blood brother entry, while any other member only
	/// reports agreement to teammates. In every mode the agree button is then disabled and greyed
	/// so it cannot be pressed again.
	/// </summary>
	private void OnClickBtnAgree()
	{
		GameDebug.Log("OnClickBtnAgree");
		bool isCaptain = false;
		foreach (TroopMemberInfo list in m_teamData.list)
		{
			if (list.AccountId == Info.jAccountInfo.m_nAccountUID && list.IsCaption)
			{
				isCaptain = true;
				break;
			}
		}
		if (pageEnterType == PageEnterType.TeamFight)
		{
			if (isCaptain)
			{
				RealStartFight();
			}
			else
			{
				SendFightStateAgree();
			}
		}
		else if (pageEnterType == PageEnterType.TeamLenus)
		{
			if (isCaptain)
			{
				RealStartFight();
			}
			else
			{
				SendFightStateAgree();
			}
		}
		else if (pageEnterType == PageEnterType.BloodBrother)
		{
			if (isCaptain)
			{
				RealEnterBloodBrotherScene();
			}
			else
			{
				SendBloodBrotherAgree();
			}
		}
		m_btnAgree.enabled = false;
		m_imgAgree.material = new Material(Bundle.single.UiGreyShader);
		m_btnAgreeEffect.enabled = false;
	}

	/// <summary>
	/// Sends the refusal to every member except the local player, with a message formatted from the
	/// local nickname. Blood brother uses its own exit request.
	/// </summary>
	private void OnClickBtnRefuse()
	{
		GameDebug.Log("OnClickBtnRefuse");
		List<long> list = new List<long>();
		foreach (TroopMemberInfo troopMember in Info.mySelfTroopInfo.list)
		{
			if (troopMember.AccountId != Info.jAccountInfo.m_nAccountUID)
			{
				list.Add(troopMember.AccountId);
			}
		}
		string content = string.Empty;
		content = string.Format(STR.Get("UI25703"), Info.jAccountInfo.m_strNick);
		if (pageEnterType == PageEnterType.BloodBrother)
		{
			JDRChatClient.single.BloodBrotherExitPrepare_REQ(list, Info.mySelfTroopInfo.TroopId, content);
		}
		else
		{
			JDRChatClient.single.TroopRefuseFight_REQ(list, Info.mySelfTroopInfo.TroopId, content);
		}
	}

	private void SetTeamTargetInfo(TroopInfo teamInfo)
	{
		// If no Troop_config exists for the team type, the type text keeps its previous value,
		// while the level range is always rewritten.
		Troop_config byEntry = ConfigMgr.getInstance().getByEntry<Troop_config>(teamInfo.TroopType);
		string format = STR.Get("UI25704");
		if (byEntry != null)
		{
			m_txtTargetType.text = string.Format(format, STR.Get(byEntry.Name));
		}
		string targetLvFormat = STR.Get("UI25705");
		m_txtTargetLv.text = string.Format(targetLvFormat, teamInfo.MinLevel, teamInfo.MaxLevel);
	}

	/// <summary>
	/// Only the state list is applied; the slots and team data come from SetTeamDetailInfo.
	/// </summary>
	public void InitTeamInfoAndSetFightState(TroopInfo teamInfo, List<TroopFightState> fightStateList)
	{
		SetTeamMemberFightState(fightStateList);
	}

	/// <summary>
	/// The enter type is stored first because SetTeamDetailInfo and SetUpInfo branch on it. Slots
	/// are then built before states are applied, since states are matched against those slots.
	/// </summary>
	public void OpenUiOfNew(TroopInfo teamInfo, List<TroopFightState> fightStateList, PageEnterType enterType, float timeLeft = 0f)
	{
		pageEnterType = enterType;
		SetTeamDetailInfo(teamInfo, timeLeft);
		SetTeamMemberFightState(fightStateList);
	}

	/// <summary>
	/// Rebuilds all slots, then refreshes the target text, the buttons, the timer and the title, in
	/// that order. A null team leaves the page unchanged.
	/// </summary>
	public void SetTeamDetailInfo(TroopInfo teamInfo, float timeLeft = 0f)
	{
		if (teamInfo == null)
		{
			return;
		}
		m_teamData = teamInfo;
		List<TroopMemberInfo> list = teamInfo.list;
		PageMgr.ClearScroll(m_rtContent);
		m_ownTeamDetailItemList.Clear();
		float lastSlotEdge = 0f;
		for (int i = 0; i < m_nTeamMemberMaxCnt; i++)
		{
			int index = i;
			TroopMemberInfo troopMemberInfo = null;
			// Slots past the team's member count get a null member and stay empty.
			if (list.Count > i)
			{
				troopMemberInfo = list[i];
			}
			GameObject gameObject = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_team_detail_item"));
			gameObject.name = "objTeamMember_" + index;
			RectTransform obj = (RectTransform)gameObject.transform;
			obj.SetParent(m_rtContent);
			JUtil.InitTransform(obj);
			obj.anchorMin = new Vector2(0.5f, 1f);
			obj.anchorMax = new Vector2(0.5f, 1f);
			// Slots are laid out left to right from x = -481 with a 27-unit gap; for a 300-wide
			// item that gives x = -481, -154 and 173.
			float x = -481f + (float)index * (obj.rect.width + 27f);
			float y = -4f;
			obj.anchoredPosition = new Vector2(x, y);
			OwnTeamDetailItem component = gameObject.GetComponent<OwnTeamDetailItem>();
			if (component != null)
			{
				m_ownTeamDetailItemList.Add(component);
				component.SetTeamDetailInfo(troopMemberInfo, true);
				if (pageEnterType == PageEnterType.TeamLenus)
				{
					component.ShowSlotMember(isShow: false);
				}
				else
				{
					component.ShowSlotMember(isShow: true);
				}
			}
			Button slotButton = gameObject.GetComponent<Button>();
			if (slotButton != null)
			{
				slotButton.onClick.AddListener(delegate
				{
				});
			}
			lastSlotEdge = obj.anchoredPosition.y - obj.rect.width;
		}
		((RectTransform)m_rtContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0f - lastSlotEdge);
		// The scroll position is handed to PerformAfterSeconds with zero delay instead of being
		// set in place.
		PerformAfterSeconds(0f, delegate
		{
			m_scrollRectGroup.horizontalNormalizedPosition = 1f;
		});
		SetTeamTargetInfo(teamInfo);
		SetBtnShowInfo(teamInfo);
		InitTimeData(timeLeft);
		SetUpInfo();
	}

	public void SendFightStateAgree()
	{
		GameDebug.Log("SendFightStateAgree");
		// Agreement is announced to every teammate except the local player; the content string is
		// left empty.
		List<long> list = new List<long>();
		foreach (TroopMemberInfo troopMember in Info.mySelfTroopInfo.list)
		{
			if (troopMember.AccountId != Info.jAccountInfo.m_nAccountUID)
			{
				list.Add(troopMember.AccountId);
			}
		}
		string content = string.Empty;
		JDRChatClient.single.TroopAgreeFight_REQ(list, Info.mySelfTroopInfo.TroopId, content);
	}

	private void SendBloodBrotherAgree()
	{
		GameDebug.Log("SendBloodBrotherAgree");
		List<long> list = new List<long>();
		// Every member, the local player included, is sent with state 0. The recipient list skips
		// the local player and any repeated account ID.
		List<TroopFightState> fightStates = new List<TroopFightState>();
		for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
		{
			TroopMemberInfo troopMemberInfo = Info.mySelfTroopInfo.list[i];
			if (troopMemberInfo != null)
			{
				TroopFightState troopFightState = new TroopFightState();
				troopFightState.AccountId = troopMemberInfo.AccountId;
				troopFightState.state = 0;
				fightStates.Add(troopFightState);
				if (!list.Contains(troopMemberInfo.AccountId) && troopMemberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
				{
					list.Add(troopMemberInfo.AccountId);
				}
			}
		}
		JDRChatClient.single.BloodBrotherAgreeOrRefuse_REQ(list, Info.mySelfTroopInfo.TroopId, Info.jAccountInfo.m_nAccountUID, true, string.Empty, fightStates);
	}

	/// <summary>
	/// The caller's list is stored by reference, so later SetFightStateInfo calls and the Clear in
	/// OnDestroy act on that same list object. Slots with no member, or whose account has no state
	/// entry, keep their current icon.
	/// </summary>
	public void SetTeamMemberFightState(List<TroopFightState> fightStateList)
	{
		m_fightStateList = fightStateList;
		foreach (OwnTeamDetailItem ownTeamDetailItem in m_ownTeamDetailItemList)
		{
			if (!(ownTeamDetailItem != null))
			{
				continue;
			}
			TroopMemberInfo memberInfo = ownTeamDetailItem.GetMemberInfo();
			if (memberInfo != null)
			{
				TroopFightState memberStateByAccountId = GetMemberStateByAccountId(fightStateList, ownTeamDetailItem.GetMemberInfo().AccountId);
				if (memberStateByAccountId != null)
				{
					ownTeamDetailItem.SetPlayerFightWaitState(bShow: true, (EFormATeamFightWaitState)memberStateByAccountId.state);
				}
			}
		}
		SetUpInfo();
		TroopFightState troopFightState = null;
		foreach (TroopFightState item in fightStateList)
		{
			if (item != null && item.AccountId == Info.jAccountInfo.m_nAccountUID)
			{
				troopFightState = item;
				break;
			}
		}
		// Buttons are updated only when the local player has an entry in the list.
		if (troopFightState != null)
		{
			SetBtnState(troopFightState);
		}
	}

	/// <summary>
	/// Agree stays usable until the local state is 1. Refuse is disabled only for a non-captain who
	/// has already agreed; a captain can always refuse.
	/// </summary>
	private void SetBtnState(TroopFightState fightState)
	{
		SetBtnStateBase(m_btnAgree, m_imgAgree, m_btnAgreeEffect, (fightState.state != 1) ? true : false);
		bool isCaptain = false;
		foreach (TroopMemberInfo list in Info.mySelfTroopInfo.list)
		{
			if (list.AccountId == Info.jAccountInfo.m_nAccountUID && list.IsCaption)
			{
				isCaptain = true;
				break;
			}
		}
		SetBtnStateBase(m_btnRefuse, m_imgRefuse, m_btnRefuseEffect, (!isCaptain && fightState.state == 1) ? false : true);
	}

	/// <summary>
	/// A false state disables the button and its effect and gives it a new grey-shader material;
	/// true removes the material override.
	/// </summary>
	private void SetBtnStateBase(Button btn, Image img, ButtonEffect effect, bool state)
	{
		btn.enabled = state;
		if (!state)
		{
			img.material = new Material(Bundle.single.UiGreyShader);
		}
		else
		{
			img.material = null;
		}
		effect.enabled = state;
	}

	/// <summary>
	/// The captain's agree button starts disabled and greyed. SetBtnState enables it again once the
	/// captain's own state is not 1. A team with no members leaves the buttons untouched.
	/// </summary>
	private void SetBtnShowInfo(TroopInfo teamInfo)
	{
		if (teamInfo == null || teamInfo.list.Count <= 0)
		{
			return;
		}
		bool isCaptain = false;
		foreach (TroopMemberInfo list in teamInfo.list)
		{
			if (list.AccountId == Info.jAccountInfo.m_nAccountUID && list.IsCaption)
			{
				isCaptain = true;
				break;
			}
		}
		m_btnAgree.gameObject.SetActive(value: true);
		m_btnRefuse.gameObject.SetActive(value: true);
		if (isCaptain)
		{
			m_btnAgree.enabled = false;
			m_imgAgree.material = new Material(Bundle.single.UiGreyShader);
			m_btnAgreeEffect.enabled = false;
			if (pageEnterType == PageEnterType.BloodBrother)
			{
				m_txtBtnAgree.text = STR.Get("UI25334");
			}
			else if (pageEnterType == PageEnterType.TeamFight)
			{
				m_txtBtnAgree.text = STR.Get("UI21405");
			}
			else if (pageEnterType == PageEnterType.TeamLenus)
			{
				m_txtBtnAgree.text = STR.Get("UI21429");
			}
			m_txtBtnRefuse.text = STR.Get("UI0770");
		}
		else
		{
			m_txtBtnAgree.text = STR.Get("UI21204");
			m_txtBtnRefuse.text = STR.Get("UI21205");
			m_btnAgree.enabled = true;
			m_imgAgree.material = null;
			m_btnAgreeEffect.enabled = true;
		}
	}

	/// <summary>
	/// Returns the first entry for the account, or null when there is none.
	/// </summary>
	private TroopFightState GetMemberStateByAccountId(List<TroopFightState> fightStateList, long accountId)
	{
		TroopFightState result = null;
		foreach (TroopFightState fightState in fightStateList)
		{
			if (fightState.AccountId == accountId)
			{
				result = fightState;
				break;
			}
		}
		return result;
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Passing 0 means "use the default 20 seconds"; for example, 20 gives 0.05 of bar per second.
	/// The timeout and sent flags are reset here so a reopened page can time out and send again.
	/// </summary>
	private void InitTimeData(float timeLeft = 0f)
	{
		m_bStartRecordTime = true;
		if (timeLeft == 0f)
		{
			m_fTimeLeft = 20f;
		}
		else
		{
			m_fTimeLeft = timeLeft;
		}
		m_fOneSecond = 0f;
		m_fUpdateTime = 1f;
		m_fEveryBarChange = m_fUpdateTime / m_fTimeLeft;
		m_bIsTimeLimit = false;
		m_bIsSendRealFight = false;
	}

	public override void UpdateFocus()
	{
		base.UpdateFocus();
		if (!m_bStartRecordTime)
		{
			return;
		}
		// Whole seconds are counted by summing frame times. Each time the sum reaches 1, one
		// second is taken off and the label is redrawn, so the label changes in one-second steps
		// while the bar grows every frame, capped at 1.
		if (m_fTimeLeft > 0f)
		{
			m_fOneSecond += Time.deltaTime;
			if (m_fOneSecond >= m_fUpdateTime)
			{
				m_fTimeLeft -= m_fUpdateTime;
				m_fOneSecond = 0f;
				if (pageEnterType == PageEnterType.BloodBrother)
				{
					m_txtTimeLeft.text = string.Format(STR.Get("UI25701"), m_fTimeLeft);
				}
				else if (pageEnterType == PageEnterType.TeamFight)
				{
					m_txtTimeLeft.text = string.Format(STR.Get("UI25702"), m_fTimeLeft);
				}
				else if (pageEnterType == PageEnterType.TeamLenus)
				{
					m_txtTimeLeft.text = string.Format(STR.Get("UI25702"), m_fTimeLeft);
				}
			}
			if (m_scrollBarTimeLeft.size < 1f)
			{
				if (m_scrollBarTimeLeft.size + m_fEveryBarChange * Time.deltaTime <= 1f)
				{
					m_scrollBarTimeLeft.size += m_fEveryBarChange * Time.deltaTime;
				}
				else
				{
					m_scrollBarTimeLeft.size = 1f;
				}
			}
		}
		else
		{
			// Setting m_bIsTimeLimit before SendRealFight makes CheckIsCanSendRealFight pass
			// whatever the members chose. Clearing m_bStartRecordTime stops this branch from
			// running again.
			m_bIsTimeLimit = true;
			if (pageEnterType == PageEnterType.BloodBrother)
			{
				ExcuteCommand("close_page");
			}
			else if (pageEnterType == PageEnterType.TeamFight)
			{
				SendRealFight(isTimeLimit: true);
			}
			if (pageEnterType == PageEnterType.TeamLenus)
			{
				SendRealFight(isTimeLimit: true);
			}
			m_bStartRecordTime = false;
			m_btnAgree.enabled = false;
			m_imgAgree.material = new Material(Bundle.single.UiGreyShader);
			m_btnAgreeEffect.enabled = false;
		}
	}

	/// <summary>
	/// Sends at most once. Until the timeout, it waits for every member to be out of states 0 and
	/// 2.
	/// </summary>
	public void SendRealFight(bool isTimeLimit = false)
	{
		if (!m_bIsSendRealFight && CheckIsCanSendRealFight())
		{
			m_bStartRecordTime = false;
			RealStartFight(isTimeLimit);
		}
	}

	public void SendRealEnterBloodBrother()
	{
		if (!m_bIsSendRealFight && CheckIsCanSendRealFight())
		{
			m_bStartRecordTime = false;
			RealEnterBloodBrotherScene(isTimeLimit: true);
		}
	}

	/// <summary>
	/// After the timeout this is always true. Otherwise any entry in state 0 or 2 blocks the send,
	/// and an empty list allows it.
	/// </summary>
	private bool CheckIsCanSendRealFight()
	{
		bool canSend = true;
		if (m_bIsTimeLimit)
		{
			canSend = true;
		}
		else
		{
			foreach (TroopFightState fightState in m_fightStateList)
			{
				if (fightState.state == 2 || fightState.state == 0)
				{
					canSend = false;
					break;
				}
			}
		}
		return canSend;
	}

	/// <summary>
	/// Starts matchmaking only when all states are 1 or the timer has run out. The selected dungeon
	/// is fixed to ID 1, and the method stops if that config is missing. Team fight picks the trial
	/// or tyrant start from the match client's dungeon type, and blood brother sends nothing.
	/// </summary>
	public void RealStartFormATeamFight()
	{
		bool allAgreed = true;
		if (m_bIsTimeLimit)
		{
			allAgreed = true;
		}
		else
		{
			foreach (TroopFightState fightState in m_fightStateList)
			{
				if (fightState.state != 1)
				{
					allAgreed = false;
					break;
				}
			}
		}
		if (!allAgreed)
		{
			return;
		}
		Info.curSelectedDunID = 1;
		Dungeon_config byEntry = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
		if (byEntry == null)
		{
			return;
		}
		switch (pageEnterType)
		{
		case PageEnterType.TeamFight:
			if (BossMatchClient.single.IsConnect() && Info.IsCaptain())
			{
				if (BossMatchClient.single.Type == EDunType.eKinght)
				{
					BossMatchClient.single.TrialStartBattle();
				}
				else if (BossMatchClient.single.Type == EDunType.eKingChallenge)
				{
					BossMatchClient.single.TyrantStartBattle(Info.nBossDifficult);
				}
			}
			break;
		case PageEnterType.BloodBrother:
			break;
		case PageEnterType.TeamLenus:
			if (TeamLenusMatchClient.single.IsConnect() && Info.IsCaptain() && pageEnterType == PageEnterType.TeamLenus)
			{
				TeamLenusMatchClient.single.Request_LJ3V3_Match_C2S();
			}
			break;
		}
		Info.ChatPlayerJoinGroupState = EChatPlayerJoinGroupState.eFormATeam;
	}

	/// <summary>
	/// The captain ID comes from the last member marked captain, or -1 when none is. The request is
	/// sent only when the local player is captain in m_teamData and everyone has agreed or time ran
	/// out; otherwise a wait message is shown.
	/// </summary>
	public void RealEnterBloodBrotherScene(bool isTimeLimit = false)
	{
		long captainId = -1L;
		List<long> list = new List<long>();
		for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
		{
			TroopMemberInfo troopMemberInfo = Info.mySelfTroopInfo.list[i];
			if (troopMemberInfo != null)
			{
				if (troopMemberInfo.IsCaption)
				{
					captainId = troopMemberInfo.AccountId;
				}
				if (!list.Contains(troopMemberInfo.AccountId) && troopMemberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
				{
					list.Add(troopMemberInfo.AccountId);
				}
			}
		}
		bool allAgreed = true;
		if (isTimeLimit)
		{
			allAgreed = true;
		}
		else
		{
			foreach (TroopFightState fightState in m_fightStateList)
			{
				if (fightState.state != 1)
				{
					allAgreed = false;
					break;
				}
			}
		}
		bool isCaptain = false;
		foreach (TroopMemberInfo troopMember in m_teamData.list)
		{
			if (troopMember.AccountId == Info.jAccountInfo.m_nAccountUID && troopMember.IsCaption)
			{
				isCaptain = true;
				break;
			}
		}
		if (allAgreed && isCaptain)
		{
			JDRChatClient.single.BloodBrotherRealEnter_REQ(list, Info.mySelfTroopInfo.TroopId, captainId);
		}
		else
		{
			PageMgr.AddSystemMessage("请等待队友确认！");
		}
	}

	/// <summary>
	/// Without the time limit, every state must be 1, and an empty list counts as all agreed. The
	/// sent flag is set before the request so a later timeout does not repeat it. Blood brother has
	/// its own path and sends nothing here.
	/// </summary>
	private void RealStartFight(bool isTimeLimit = false)
	{
		bool allAgreed = true;
		if (isTimeLimit)
		{
			allAgreed = true;
		}
		else
		{
			foreach (TroopFightState fightState in m_fightStateList)
			{
				if (fightState.state != 1)
				{
					allAgreed = false;
					break;
				}
			}
		}
		if (!allAgreed)
		{
			return;
		}
		switch (pageEnterType)
		{
		case PageEnterType.TeamFight:
		{
			m_bIsSendRealFight = true;
			List<long> troopWithOutSelfList = CommonFun.GetTroopWithOutSelfList();
			string content2 = string.Empty;
			JDRChatClient.single.TroopStartFight_REQ(troopWithOutSelfList, Info.mySelfTroopInfo.TroopId, content2, isTimeLimit);
			break;
		}
		case PageEnterType.BloodBrother:
			break;
		case PageEnterType.TeamLenus:
		{
			m_bIsSendRealFight = true;
			List<long> troopWithOutSelfList2 = CommonFun.GetTroopWithOutSelfList();
			string content3 = string.Empty;
			JDRChatClient.single.TroopStartFight_REQ(troopWithOutSelfList2, Info.mySelfTroopInfo.TroopId, content3, isTimeLimit);
			break;
		}
		}
	}

	/// <summary>
	/// Clears the shared state list, which is the same object the caller passed to
	/// SetTeamMemberFightState.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_fightStateList.Clear();
		if (obj == this)
		{
			obj = null;
		}
	}

	private void OnEnable()
	{
		obj = this;
	}
}
