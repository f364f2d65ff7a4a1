/*
 * Runs the guild screen of a Unity UI page in one of two modes, chosen by Info.myGuild.guildUID.
 * With a guild, it shows a member dashboard with four tabs: details and member list, function
 * buttons, join requests and settings, and an action log. When guildUID is -1, it shows a board of
 * recommended guilds and a name search whose results are paged ten at a time. Awake resolves
 * widget references through Smart path lookups in a fixed order, and Start then picks the mode
 * through SetPageGuild. Public methods such as OnGuildSearckACK, SetRequestList and
 * SetGuildActionList store incoming data and rebuild the matching scroll list by destroying the
 * old rows and instantiating prefabs. Clicks become string commands for ExcuteCommand, which
 * passes every command that does not return early on to the base page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using ContainerSys;
using JClass;
using FenviDex;
using UtilSys;
using JEvtSys;

/// <summary>
/// Derives from Page; the ExcuteCommand, Awake, Start and OnDestroy overrides below each call the
/// base version as well.
/// </summary>
public class PageGuildInfo : Page
{
	/// <summary>
	/// Rows of the member list, cleared and refilled by _refresh_guild_person so
	/// InitPersonListItemSelState can reach every current row.
	/// </summary>
	private List<GuildPersonElt> guildPersonList = new List<GuildPersonElt>();
	/// <summary>
	/// Recommendation rows and search rows are kept in separate lists because each row's click
	/// handler selects only within the list it was built into.
	/// </summary>
	private List<GuildRecommendElt> GuildRecommendList = new List<GuildRecommendElt>();
	private List<GuildRecommendElt> searchGuildRecommendList = new List<GuildRecommendElt>();
	/// <summary>
	/// Row of the logged-in account, set only while _refresh_guild_person finds a member whose
	/// m_nAccountUID matches Info.jAccountInfo.
	/// </summary>
	private GuildPersonElt m_myPersonElt = null;
	private Vector2 m_posGuildName;
	private Transform m_trGuildLevelup = null;
	private Transform m_trNoticeChange = null;
	private Button m_btnNoticeChange;
	private Text m_txtNoticeTitle;
	Transform m_trPersonList;
	Transform m_trReqScrollRect;
	Transform m_trActionScrollRect;
	Transform m_trRequestEmpty;
	Transform m_trRequestEmptyBg;
	Transform m_trRequestPageInfo;
	Transform m_trRequestList;
	Transform m_trScrollRect;
	Text m_txtDailyGuildPt, m_txtGuildPt, m_txtMyGuildPt, m_txtNotify, m_txtGuildLv, m_txtMember, m_txtGuildExp;
	Slider m_barGuildExp;
	Transform m_objGuildTitle;
	/// <summary>
	/// Pending join requests keyed by applicant account UID; filled by SetRequestList and shrunk by
	/// RemoveRequestUser.
	/// </summary>
	Dictionary<long, JGuildJoinReqInfo> m_dicGuildJoinReq = new Dictionary<long, JGuildJoinReqInfo>();
	/// <summary>
	/// Zero-based index into m_listSearchResultPage; it carries over to a new search unless that
	/// search has fewer pages.
	/// </summary>
	int m_idxSearchResult = 0;
	InputField m_inputFindName = null;
	/// <summary>
	/// Null until the first search result arrives, so the page navigation methods return before
	/// touching it; each inner list holds at most ten guilds.
	/// </summary>
	List<List<JGuildRecommendInfo>> m_listSearchResultPage = null;
	ScrollRect m_scrollRectRecom;
	Transform m_trRecommendList;
	Transform m_trRecomScroll;
	
	Transform m_trSeacrhScrollRect;
	Transform m_trSearchResult;
	Transform m_trSearchResultEmpty;
	Text m_txtSearchCurPage;
	Text m_txtCreateCost;
	Text m_txtRecOrSearch;
	Button m_btnReturn;
	/// <summary>
	/// One parsed entry of the action log; -1 in ActionType or ActionOtherId and 0 in StampTime
	/// mean the field was absent.
	/// </summary>
	private class ActionData
	{
		public long StampTime = 0;
		public string ActionTarget = string.Empty;
		public int ActionType = -1;
		public int ActionOtherId = -1;
	}
	
	/// <summary>
	/// Points at the instance that was enabled most recently; OnDestroy clears it only when it
	/// still points at the instance being destroyed.
	/// </summary>
	public static PageGuildInfo obj = null;
	
	/// <summary>
	/// Copies guild fields from Info.myGuild into the detail texts, then rebuilds the member list
	/// and re-runs the alarm check.
	/// </summary>
	public void RefreshGuildInfo()
	{
		// A null or empty notice shows the localized placeholder text instead of a blank field.
		if (string.IsNullOrEmpty(Info.myGuild.guildNotice))
		{
			m_txtNotify.text = STR.Get("UI21260");
		}
		else
		{
			m_txtNotify.text = Info.myGuild.guildNotice;
		}
		
		m_txtMyGuildPt.text = Info.jAccountInfo.GetMoneyVal(EMoneyType.eUserDonatePoint).ToString();
		// Shown as "today/max", with the config value truncated to int; 30 points donated today
		// against a limit of 100 reads "30/100".
		m_txtDailyGuildPt.text = Info.myGuild.todayDonatePt + "/" + ((int)ConfigMgrHelper.GetOldStaticConfig("DailyDonateMax")).ToString();
		
		m_txtGuildPt.text = Info.myGuild.guildPt.ToString();
		m_txtGuildLv.text = Info.myGuild.guildLv.ToString();
		// Shown as "online/max" from useOnLineCnt and maxUserCnt.
		m_txtMember.text = Info.myGuild.useOnLineCnt.ToString() + "/" + Info.myGuild.maxUserCnt.ToString();
		
		// Only the guild master sees the notice-change button.
		m_trNoticeChange.gameObject.SetActive(Info.myGuild.isMaster);
		
		FastBuf.GuildLv_config GuildLvConfig = ConfigMgrHelper.GetGuildInfoByLv(Info.myGuild.guildLv);
		if (GuildLvConfig != null)
		{

		}
		
		// The member list is rebuilt on every refresh, so its rows always reflect the current
		// Info.myGuild.dicUser.
		_refresh_guild_person();
		AlarmIcon.CheckAlarms(EEventID.eDefault);
	}
	
	/// <summary>
	/// Updates only the row recorded by the last _refresh_guild_person.
	/// </summary>
	public void RefreshMyPersonEltDailyPt()
	{
		m_myPersonElt.UpdateDailyPt(Info.myGuild.todayDonatePt);
	}

	public void RefreshPoint()
	{
		m_txtMyGuildPt.text = Info.jAccountInfo.GetMoneyVal(EMoneyType.eUserDonatePoint).ToString();
	}
	
	/// <summary>
	/// Rebuilds the member rows: grade 1 first, grade 3 next, then all other members sorted, each
	/// stacked under the top edge of m_trScrollRect.
	/// </summary>
	void _refresh_guild_person()
	{
		guildPersonList.Clear();
		
		// Unity's Destroy takes effect at the end of the frame, so childCount stays fixed during
		// this loop and the old rows coexist with the new ones until then.
		for (int i = 0; i < m_trScrollRect.childCount; i++)//지워주고
		{
			if (m_trScrollRect.GetChild(i) != null)
			{
				Destroy(m_trScrollRect.GetChild(i).gameObject);
				continue;
			}
		}
		
		// This initial copy is replaced by ListSorted further down, so only the sorted order is
		// laid out.
		List<KeyValuePair<long, JGuildUserInfo>> listMember = new List<KeyValuePair<long, JGuildUserInfo>>(Info.myGuild.dicUser);
		
		Dictionary<long, JGuildUserInfo> dicOnLineUser = new Dictionary<long, JGuildUserInfo>();
		Dictionary<long, JGuildUserInfo> dicMasters    = new Dictionary<long, JGuildUserInfo>();
		
		// Grades 1 and 3 go to dicMasters and every other grade to dicOnLineUser; the two groups
		// are ordered separately.
		foreach( var kv in Info.myGuild.dicUser )
		{
			// 길드장/부길드장
			if( kv.Value.m_byGrade == 1 || kv.Value.m_byGrade == 3 )
			{
				dicMasters.Add( kv.Key, kv.Value );
			}
			else
			{
				dicOnLineUser.Add( kv.Key, kv.Value );
			}
		}
		
		List<KeyValuePair<long, JGuildUserInfo>> ListSorted = new List<KeyValuePair<long, JGuildUserInfo>>();
		
		List<KeyValuePair<long, JGuildUserInfo>> listOnLineUser = new List<KeyValuePair<long, JGuildUserInfo>>(dicOnLineUser);
		
		// 길드원 정렬
		listOnLineUser.Sort(
				delegate(KeyValuePair<long, JGuildUserInfo> x, KeyValuePair<long, JGuildUserInfo> y)
				{
					// Orders by m_sLastConnectTime ascending, then m_byGrade ascending, then
					// m_nAccountExp descending; equal connect times with grades 2 and 4 put grade
					// 2 first, and equal grades with experience 500 and 300 put 500 first.
					if (x.Value.m_sLastConnectTime > y.Value.m_sLastConnectTime)	return 1;
					if (x.Value.m_sLastConnectTime < y.Value.m_sLastConnectTime)	return -1;
					if (x.Value.m_byGrade < y.Value.m_byGrade)		return -1;
					if (x.Value.m_byGrade > y.Value.m_byGrade)		return 1;
					if (x.Value.m_nAccountExp > y.Value.m_nAccountExp)		return -1;
					if (x.Value.m_nAccountExp < y.Value.m_nAccountExp)		return 1;
					return 0;
				}
		);
		
		// 가장일/부가장/가장/숨긴 유저 정렬
		foreach(KeyValuePair<long, JGuildUserInfo> kv in dicMasters)
		{
			// 가장일
			if( 1 == kv.Value.m_byGrade) {
				// Grade 1 is inserted at the front and grade 3 appended in dictionary enumeration
				// order; if several grade 1 entries exist, the last one enumerated ends up first.
				ListSorted.Insert( 0, kv );
			}
			// 가장/부가장/숨김
			else {
				ListSorted.Add ( kv );
			}
		}
		
		// Sorted ordinary members follow all grade 1 and grade 3 members.
		foreach(KeyValuePair<long, JGuildUserInfo> kv in listOnLineUser)
		{
			ListSorted.Add( kv );
		}
		
		listMember = ListSorted;
		
		float currYpos = 0f;
		for (int i = 0; i < listMember.Count; i++)
		{
			GameObject eltGuildPerson = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_guildpeson_item"));
			eltGuildPerson.name = "GuildPersonElt_" + i;
			RectTransform eltTr = (RectTransform)eltGuildPerson.transform;
			eltTr.SetParent(m_trScrollRect);
			
			JUtil.InitTransform(eltTr);
			eltTr.anchorMin = new Vector2(0.5f, 1);
			eltTr.anchorMax = new Vector2(0.5f, 1);
			eltTr.pivot = new Vector2(0.5f, 0.5f);
			// Rows hang centred from the top edge with a 10-unit top margin; with row height 100,
			// row 0 sits at y = -60 and row 1 at y = -160.
			eltTr.anchoredPosition = new Vector2(0, -10 - (eltTr.rect.height / 2) - (eltTr.rect.height * i));
			
			GuildPersonElt person = eltGuildPerson.GetComponent<GuildPersonElt>();
			guildPersonList.Add(person);
			
			int infoIndex = i;
			JGuildUserInfo userInfo = listMember[infoIndex].Value;
			person.SetPerson(userInfo);
			
			// The local-account match is skipped when account info is not loaded yet.
			if( Info.jAccountInfo != null )
			{
				if (listMember[i].Value.m_nAccountUID == Info.jAccountInfo.m_nAccountUID)
					m_myPersonElt = person;
			}
			
			// After the last row this holds its bottom edge minus a 20-unit margin; three rows of
			// height 100 give -330, and the content height becomes 330. An empty member list
			// leaves 0.
			currYpos = eltTr.anchoredPosition.y - (eltTr.rect.height / 2) - 20;
		}
		
		((RectTransform)m_trScrollRect).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -currYpos);
	}
	
	/// <summary>
	/// Clears the selection highlight on every row built by the last member rebuild.
	/// </summary>
	public void InitPersonListItemSelState()
	{
		foreach (GuildPersonElt elt in guildPersonList)
		{
			elt.SetSelState(false);
		}
	}
	
	/// <summary>
	/// Maps an action type code to localized text, with actionTarget filling the string's argument;
	/// types 4, 5, 7 and 8 ignore the target, and any unknown type yields an empty string.
	/// </summary>
	string _get_actionName_byType(int actionType, string actionTarget, int actionOtherId = -1)
	{
		string result = string.Empty;
		switch (actionType)
		{
		case 15://GuildLevelUp
			result = STR.Get("UI25497", actionTarget);
			break;
		case 0://MemberJoin
			result = STR.Get("UI21280", actionTarget);
			break;
		case 1://MemberLeave
			result = STR.Get("UI21281", actionTarget);
			break;
		case 2://MemberKick
			result = STR.Get("UI21282", actionTarget);
			break;
		case 3://GuildMasterChange
			result = STR.Get("UI21283", actionTarget);
			break;
		case 4://GuildNameChange
			result = STR.Get("UI21284");
			break;
		case 5://GuildNoticeChange
			result = STR.Get("UI21285");
			break;
		case 6://GuildUseSkillChange
			result = STR.Get("UI21286", actionTarget);
			break;
		case 7://GuildCreate
			result = STR.Get("UI21287");
			break;
		case 9://GuildDungeonMasterId
			result = STR.Get("UI21288", actionTarget);
			break;
		// For type 10, a non-negative actionOtherId is looked up in GuildSkill_config and the
		// localized SkillName is shown; a missing config gives an empty string, and a negative id
		// falls back to the raw target text.
		case 10:
			if(actionOtherId >= 0)
			{
				FastBuf.GuildSkill_config config = ConfigMgr.getInstance().getByEntry<FastBuf.GuildSkill_config>(actionOtherId);
				if(config != null)
				{
					result = STR.Get("UI21289", STR.Get(config.SkillName));
				}
				else
				{
					GameDebug.LogWarning("GuildSkill_config is not have this Id ______:" + Convert.ToInt32(actionTarget));
					result = string.Empty;
				}
			}
			else
			{
				result = STR.Get("UI21289", actionTarget);
			}
			break;
		case 11://ChangeJoinReqReject
			result = STR.Get("UI21290", actionTarget);
			break;
		case 12://ChangeMinJoinLevel
			result = STR.Get("UI21291", actionTarget);
			break;
		case 13://ChangeSettingSkill
			result = STR.Get("UI21292", actionTarget);
			break;
		case 8://GuildPostReward
			result = STR.Get("UI21293");
			break;
		case 14://GuildBlackSmith
			result = STR.Get("UI21757", actionTarget);
			break;
		default:
			result = string.Empty;
			break;
		}
		
		return result; 
	}
	
	/// <summary>
	/// Parses m_guildOptMsgList into ActionData entries, clears the action scroll content, and
	/// builds one row per entry with its text and formatted time.
	/// </summary>
	void _refresh_guild_action()
	{
		List<ActionData> actionDataList = new List<ActionData>();
		List<string> actionMsgList = m_guildOptMsgList;
		for(int i=0; i<actionMsgList.Count; i++)
		{
			// Each message is pipe-separated as target|type|otherId|stamp; "Knight|10|3" parses to
			// target "Knight", type 10, otherId 3 and StampTime 0.
			string[] actionInfo = actionMsgList[i].Split(new char[] {'|'});
			// Messages with fewer than two fields are dropped without producing a row.
			if(actionInfo.Length >= 2)
			{
				ActionData addData = new ActionData();
				addData.ActionTarget = actionInfo[0];
				addData.ActionType = Convert.ToInt32(actionInfo[1]);
				// The otherId field is only read when a third field exists; otherwise it stays -1.
				if(actionInfo.Length > 2 && actionInfo[2] != null && actionInfo[2] != string.Empty && actionInfo[2] != string.Empty)
				{
					addData.ActionOtherId = Convert.ToInt32(actionInfo[2]);
				}
				else
				{
					addData.ActionOtherId = -1;
				}
				// With four or more fields, the stamp is parsed only when the fourth field is
				// non-empty; otherwise StampTime keeps its default of 0.
				if(actionInfo.Length > 3)
				{
					//Time Set.
					if(actionInfo[3] != null && actionInfo[3] != string.Empty && actionInfo[3] != string.Empty)
					{
						addData.StampTime = Convert.ToInt64(actionInfo[3]);
					}
				}
				else
				{
					addData.StampTime = 0;
				}
				actionDataList.Add(addData);
			}
		}
		
		// Children are gathered first and destroyed in a second pass, so the loop never depends on
		// childCount while destroying.
		List<GameObject> childList = new List<GameObject>();
		for(int i=0; i<m_trActionScrollRect.childCount; i++)
		{
			if(m_trActionScrollRect.GetChild(i) != null)
			{
				childList.Add(m_trActionScrollRect.GetChild(i).gameObject);
			}
		}
		
		for(int i=0; i<childList.Count; i++)
		{
			Destroy(childList[i]);
		}
		
		// With no parsed entries only the empty tip shows, and the content keeps its previous
		// height.
		if(actionDataList.Count <= 0)
		{
			m_objActionEmpty.gameObject.SetActive (true);
			
			return;
		}
		
		m_objActionEmpty.gameObject.SetActive (false);
		float currYpos = 0f;
		int cnt = 0;
		foreach(ActionData data in actionDataList)
		{
			GameObject eltGuildAction = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_guildaction_item"));
			eltGuildAction.name = "obj_guildaction_item_" + cnt.ToString();
			RectTransform eltTr = (RectTransform)eltGuildAction.transform;
			eltTr.SetParent(m_trActionScrollRect);
			JUtil.InitTransform(eltTr);
			eltTr.anchorMin = new Vector2(0f, 1);
			eltTr.anchorMax = new Vector2(0f, 1);
			// Rows stack from the top-left anchor with no gap: y = -height * cnt.
			eltTr.anchoredPosition = new Vector2(0f, -(eltTr.rect.height * cnt));
			
			// The row prefab's action text sits in a child named txt_battlepower, and the time
			// text in txt_time.
			Text txtActionInfo = eltGuildAction.transform.FindChild("txt_battlepower").GetComponent<Text>();
			if(txtActionInfo != null)
			{
				txtActionInfo.text = _get_actionName_byType(data.ActionType, data.ActionTarget, data.ActionOtherId);
			}
			
			Text txtTimeInfo = eltGuildAction.transform.FindChild("txt_time").GetComponent<Text>();
			if(txtTimeInfo != null)
			{
				txtTimeInfo.text = ChangeTimeToShowText(data.StampTime);
			}
			
			// Three rows of height 50 leave the last row at y = -100, so currYpos is -170 and the
			// content height is 170.
			currYpos = eltTr.anchoredPosition.y - eltTr.rect.height - 20;
			cnt++;
		}
		
		((RectTransform)m_trActionScrollRect).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -currYpos);
	}
	
	/// <summary>
	/// Treats the stamp as DateTime ticks (100-nanosecond units since the DateTime minimum) and
	/// fills the UI21776 template with year, month, day, hour, minute and second in that order; a
	/// stamp of 0 gives the DateTime minimum value.
	/// </summary>
	string ChangeTimeToShowText( long stampTime )
	{
		string result = string.Empty;
		
		DateTime t = new DateTime(stampTime);
		
		result = string.Format(STR.Get("UI21776"), t.Year, t.Month, t.Day, t.Hour , t.Minute, t.Second);

		return result; 
	}
	
	/// <summary>
	/// Rebuilds the join request rows from m_dicGuildJoinReq and toggles the empty tip and the
	/// manage-tab alarm to match.
	/// </summary>
	private void _refresh_request_list()
	{
		for (int i = 0; i < m_trReqScrollRect.childCount; i++)		// 지워주고
		{
			if (m_trReqScrollRect.GetChild(i) != null)
			{
				Destroy(m_trReqScrollRect.GetChild(i).gameObject);
				continue;
			}
		}

		// The alarm on the manage tab is visible exactly when at least one request is pending.
		m_imgTabManageAlarm.gameObject.SetActive( ( m_dicGuildJoinReq.Count > 0 ? true : false ) );
		// The empty background is switched on in both the empty and the filled case.
		m_trRequestEmptyBg.gameObject.SetActive(true);

		// With no requests the list stays empty, and the content height is left as it was.
		if( m_dicGuildJoinReq.Count <= 0 )
		{
			m_trRequestEmpty.gameObject.SetActive(true);
			m_trRequestPageInfo.gameObject.SetActive(false);

			return;
		}

		int cnt = 0;
		float currYpos = 0f;
		foreach (KeyValuePair<long, JGuildJoinReqInfo> kv in m_dicGuildJoinReq)
		{
			JGuildJoinReqInfo value = kv.Value;

			GameObject goReqPerson = ContainerMonitor.Instantiate<GameObject>( UIContainer.single.Get("obj_guild_reqin_item") );
			goReqPerson.name = "JoinReqElt_" + cnt;
			RectTransform eltTr = (RectTransform)goReqPerson.transform;
			eltTr.SetParent(m_trReqScrollRect);
			
			JUtil.InitTransform(eltTr);
			eltTr.anchorMin = new Vector2(0f, 1);
			eltTr.anchorMax = new Vector2(0f, 1);
			// Request rows stack from the top-left with no gap, the same layout as the action log
			// rows.
			eltTr.anchoredPosition = new Vector2(0f, -(eltTr.rect.height * cnt));

			GuildReqInItem eltReq = goReqPerson.GetComponent<GuildReqInItem>();
			eltReq.SetReqPersonInfo(value);

			// Leaves the bottom of the last row plus a 20-unit margin, negated below as the
			// content height.
			currYpos = eltTr.anchoredPosition.y - eltTr.rect.height - 20;
			cnt++;
		}

		((RectTransform)m_trReqScrollRect).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -currYpos);

		// Page info is hidden in both branches, so request paging controls never show from this
		// method.
		m_trRequestEmpty.gameObject.SetActive(false);
		m_trRequestPageInfo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Resolves the member-board widgets, tabs, function buttons and list containers, and wires the
	/// notice button; Awake runs it before _set_ui_board_freelancer and CheckLevelLimit, which use
	/// what it finds.
	/// </summary>
	private void _set_ui_board_guildinfo()
	{
		// Found through the transform before Smart.BeginSearch, and hidden until the Funcs tab is
		// chosen.
		m_objGuildActiveFunc = base.transform.FindChild("obj_board/obj_guildActive_info").gameObject;
		m_objGuildActiveFunc.SetActive (false);

		Smart.BeginSearch (this);
		
		m_tabGroupBg		   = Smart.CHILD<RawImage>("rawimg_bg");
		m_imgTabGroupSel	   = Smart.CHILD<Image>( "obj_tab_group/obj_sel/img_state_sel" );
		m_goTabGroupInfo	   = Smart.CHILD( "obj_tab_group" ).gameObject;
		m_tabGuild			   = Smart.CHILD<Toggle>( "obj_tab_group/tab_controlinfo/tab_guilddetail" );
		m_tabFuncs			   = Smart.CHILD<Toggle>( "obj_tab_group/tab_controlinfo/tab_active" );
		m_tabManage			   = Smart.CHILD<Toggle>( "obj_tab_group/tab_controlinfo/tab_infomation" );
		m_tabActionInfo		   = Smart.CHILD<Toggle>( "obj_tab_group/tab_controlinfo/tab_actioninfo" );
		m_imgTabManageAlarm   = Smart.CHILD<Image>( "obj_tab_group/tab_controlinfo/tab_infomation/img_alarm" );

		m_objActionEmpty      = Smart.CHILD("obj_board/obj_action_info/obj_guildaction_info/obj_common_empty_tip").gameObject;
		
		// Fills m_btnFuns from btn_fun_0 up to btn_fun_5, one per GuildFuncs entry before MAX.
		for( int i = 0; i<(int)GuildFuncs.MAX; ++i )
			m_btnFuns[i] 		   = Smart.CHILD<Button>( "obj_board/obj_guildActive_info/ScrollView/Viewport/Content/obj_functionlist/btn_fun_" + i );
		
		m_trBoardGuildInfo    = Smart.CHILD<Transform>( "obj_board/obj_boardguild_info" );
		m_trGuildActionInfo   = Smart.CHILD<Transform>( "obj_board/obj_action_info" );
		m_trActionScrollRect  = Smart.CHILD( "obj_board/obj_action_info/obj_guildaction_info/obj_have/scrollrect_group/obj_list_rect" );
		
		// By how the calls are paired here, paths inside an IN/OUT pair are resolved under the
		// entered node, so each pair must be closed before a path from the board root is used.
		Smart.IN( "obj_board/obj_boardguild_info/obj_guildperson" );
		{
			m_trPersonList         = Smart.CHILD<Transform>("obj_personlist");
			m_trScrollRect         = Smart.CHILD<Transform>( "obj_personlist/scrollrect_group/obj_scrollrect" );
		}
		Smart.OUT();
		
		Smart.IN( "obj_board/obj_boardsetting_info/obj_guild_setting_info" );
		{
			m_trRequestEmpty 	   = Smart.CHILD( "obj_guildperson_req/obj_common_empty_tip" );
			m_trRequestEmptyBg   = Smart.CHILD( "obj_guildperson_req/img_empty" );
			m_trRequestPageInfo  = Smart.CHILD( "obj_guildperson_req/obj_personreq_list/obj_page_info" );
			m_trRequestList      = Smart.CHILD( "obj_guildperson_req/obj_personreq_list" );
			m_trReqScrollRect    = Smart.CHILD( "obj_guildperson_req/obj_personreq_list/scrollrect_group/obj_scrollrect" );
		}
		Smart.OUT();
		
		Smart.IN( "obj_board/obj_boardguild_info/obj_guild_detailinfo" );
		{
			Smart.IN( "obj_guildpoint" );
			{
			  m_txtGuildPt    	   = Smart.CHILD<Text>( "txt_totalguild_point_title/txt_totalguild_point" );
			  m_txtMyGuildPt       = Smart.CHILD<Text>( "txt_guild_mypoint_title/txt_guild_mypoint" );
			  m_txtDailyGuildPt    = Smart.CHILD<Text>( "txt_guild_dailypoint_title/txt_guild_dailypoint" );
			  m_txtGuildLv         = Smart.CHILD<Text>( "txt_guildlv_title/txt_guildlv" );
			  m_txtMember          = Smart.CHILD<Text>( "txt_member_title/txt_member" );
			}
			Smart.OUT();

		
			Smart.IN( "obj_guild_noticeinfo" );
			{
				m_txtNotify        = Smart.CHILD<Text>( "txt_notice_detail" );
				m_trNoticeChange   = Smart.CHILD( "btn_changenotic/obj_comon_btn" );
				m_btnNoticeChange  = Smart.CHILD<Button>("btn_changenotic/obj_comon_btn");
				// The notice button label comes from its txt_btn child and is set once here.
				var noticeTxt      = m_trNoticeChange.FindChild("txt_btn").GetComponent<Text>();
				
				noticeTxt.text = STR.Get("UI0257");
				
				m_txtNoticeTitle   = Smart.CHILD<Text>("txt_noticetitle");
				m_txtNoticeTitle.text = STR.Get("UI0938");
			}
			Smart.OUT();
		}
		Smart.OUT();
		
		// Every click on the notice button goes through OnClickOpenChangeNotice.
		m_btnNoticeChange.onClick.AddListener(()=>
		                                      {
			OnClickOpenChangeNotice();
		});
		
	}
	
	/// <summary>
	/// Opens the notice popup only while PageGuildNoticeChange.obj is null, so repeated clicks
	/// while it is open add nothing; the popup starts with the current notice.
	/// </summary>
	private void OnClickOpenChangeNotice()
	{
		if(PageGuildNoticeChange.obj == null)
		{
			PageGuildNoticeChange popup = PageMgr.Add("PopupGuildNoticeChange") as PageGuildNoticeChange;
			popup.SetNotice(Info.myGuild.guildNotice);
		}
	}
	
	public void RefreshRecommendList()
	{
		// While recommendations are visible this asks the server for a fresh list; while search
		// results are visible it only switches back to recommendations and restores the UI0191
		// label, without a request.
		if (m_trRecommendList.gameObject.activeSelf)
			JNetClient.Obj.GuildList_REQ();
		else
		{
			m_trRecommendList.gameObject.SetActive(true);
			m_trSearchResult.gameObject.SetActive(false);
			
			m_txtRecOrSearch.text = STR.Get ("UI0191");
		}
	}
	
	/// <summary>
	/// Moves to the next search page; it does nothing before any search and on the last page.
	/// </summary>
	public void SearchNextPage()
	{
		if (m_listSearchResultPage == null) {
			return;
		}
		if (m_idxSearchResult < m_listSearchResultPage.Count - 1) {
			++m_idxSearchResult;
			_refresh_search_result();
		}
	}
	
	/// <summary>
	/// Moves to the previous search page; it does nothing before any search and on page 0.
	/// </summary>
	public void SearchPrevPage()
	{
		if (m_listSearchResultPage == null) {
			return;
		}
		if (m_idxSearchResult > 0) {
			--m_idxSearchResult;
			_refresh_search_result();
		}
	}
	
	/// <summary>
	/// Rebuilds only while the recommendation panel is active, so a reply arriving during a search
	/// does not replace the visible search rows.
	/// </summary>
	public void SetRecommendPage()
	{
		if (m_trRecommendList.gameObject.activeSelf)
			_refresh_recommend_guild();
	}
	
	/// <summary>
	/// Rebuilds recommendation rows from Info.myGuild.listRecommends, wires their selection clicks,
	/// resizes the content and scrolls back to the top.
	/// </summary>
	private void _refresh_recommend_guild()
	{
		GuildRecommendList.Clear();
		List<JGuildRecommendInfo> listRecom = Info.myGuild.listRecommends;
		
		for (int i = 0; i < m_trRecomScroll.childCount; i++)		// 지워주고
		{
			if (m_trRecomScroll.GetChild(i) != null)
			{
				Destroy(m_trRecomScroll.GetChild(i).gameObject);
				continue;
			}
		}
		
		int cnt = 0;
		float currYpos = 0f;
		for (int i = 0; i < listRecom.Count; i++)
		{
			// A per-iteration copy is captured by the click lambda; capturing i would make every
			// row see the final loop value.
			int index = i;
			JGuildRecommendInfo eltInfo = listRecom[index];
			
			GameObject recomElt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildRecommendElt"));
			recomElt.name = "GuildRecommendElt_" + cnt;
			RectTransform eltTr = (RectTransform)recomElt.transform;
			eltTr.SetParent(m_trRecomScroll);
			
			JUtil.InitTransform(eltTr);
			eltTr.anchorMin = new Vector2(0.5f, 1);
			eltTr.anchorMax = new Vector2(0.5f, 1);
			// Rows hang below a 5-unit top margin; with row height 80, rows sit at y = -5, -85,
			// -165.
			eltTr.anchoredPosition = new Vector2(0f, -5 - (eltTr.rect.height * cnt));
			
			GuildRecommendElt eltRecom = recomElt.GetComponent<GuildRecommendElt>();			
			GuildRecommendList.Add(eltRecom);
			
			eltRecom.SetRecommendInfo(eltInfo);
			
			var btn = recomElt.GetComponent<Button>();
			// Each click selects its own row among the current GuildRecommendList rows.
			btn.onClick.AddListener(
				() =>
				{
					OnClickRecomendItem(index,GuildRecommendList);
				});

			// The content ends at the bottom of the last row with no margin; three rows of height
			// 80 give currYpos -245.
			currYpos = eltTr.anchoredPosition.y - eltTr.rect.height;
			cnt++;
		}
		
		((RectTransform)m_trRecomScroll).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -currYpos);
		// The reset to the top is queued through PerformAfterSeconds with zero delay instead of
		// being set in this call.
		PerformAfterSeconds(0, () => { 
			m_scrollRectRecom.verticalNormalizedPosition = 1f; // 매번 맨위로 올림
		});
		// An empty list shows the empty tip and hides the return button, and a filled list does
		// the reverse.
		m_objGuildEmpty.SetActive(listRecom.Count == 0);
		m_btnReturn.gameObject.SetActive(listRecom.Count != 0);
	}
	
	/// <summary>
	/// Marks only the row at idx as selected and clears all others; an idx outside the list leaves
	/// every row unselected.
	/// </summary>
	void OnClickRecomendItem (int idx, List<GuildRecommendElt> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			int j = i;
			list[i].SetSelectState(j == idx);
		}
	}
	
	/// <summary>
	/// Rebuilds the rows for page m_idxSearchResult and updates the page label; SetSearchResult
	/// must have filled m_listSearchResultPage first.
	/// </summary>
	private void _refresh_search_result()
	{
		searchGuildRecommendList.Clear();
		
		for (int i = 0; i < m_trSeacrhScrollRect.childCount; i++)		// 지워주고
		{
			if (m_trSeacrhScrollRect.GetChild(i) != null)
			{
				Destroy(m_trSeacrhScrollRect.GetChild(i).gameObject);
				continue;
			}
		}
		
		// A search with no results shows only the empty tip; the page label and return button keep
		// their earlier state.
		if (m_listSearchResultPage.Count <= 0)
		{
			m_trSearchResultEmpty.gameObject.SetActive(true);
			
			return;
		}
		
		// An index outside the pages is logged, and no rows are built.
		if (m_idxSearchResult >= m_listSearchResultPage.Count || m_idxSearchResult < 0)
		{
			GameDebug.LogWarning("Invalid page index: " + m_idxSearchResult);
			return;
		}
		
		List<JGuildRecommendInfo> listPage = m_listSearchResultPage[m_idxSearchResult];
		int cnt = 0;
		float currYpos = 0f;
		for (int i = 0; i < listPage.Count; i++)
		{
			int index = i;
			
			JGuildRecommendInfo eltInfo = listPage[i];
			
			GameObject recomElt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("GuildRecommendElt"));
			recomElt.name = "GuildRecommendElt_" + cnt;
			RectTransform eltTr = (RectTransform)recomElt.transform;
			eltTr.SetParent(m_trSeacrhScrollRect);
			
			JUtil.InitTransform(eltTr);
			eltTr.anchorMin = new Vector2(0.5f, 1);
			eltTr.anchorMax = new Vector2(0.5f, 1);
			eltTr.anchoredPosition = new Vector2(0f, -(eltTr.rect.height * cnt));
			
			GuildRecommendElt eltRecom = recomElt.GetComponent<GuildRecommendElt>();
			searchGuildRecommendList.Add(eltRecom);
			
			eltRecom.SetRecommendInfo(eltInfo);
			
			var btn = recomElt.GetComponent<Button>();
			btn.onClick.AddListener(
				() =>
				{
					OnClickRecomendItem(index, searchGuildRecommendList);
				});
			
			// Ends half a row below the last row's pivot plus 10 units; two rows of height 80
			// leave the last at y = -80, so currYpos is -130.
			currYpos = eltTr.anchoredPosition.y - (eltTr.rect.height / 2) - 10;
			cnt++;
		}
		
		((RectTransform)m_trSeacrhScrollRect).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -currYpos);
		m_trSearchResultEmpty.gameObject.SetActive(false);

		// The label is one-based, so page index 0 shows "1".
		m_txtSearchCurPage.text = (m_idxSearchResult + 1).ToString();

		m_btnReturn.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Resolves the no-guild board widgets, wires the return button and sets its label.
	/// </summary>
	private void _set_ui_board_freelancer()
	{
		Smart.BeginSearch (this);
		
		// Entering the freelancer board makes the following paths relative to it, until the OUT
		// below.
		m_trBoardFreelancer  = Smart.IN( "obj_board/obj_boardfree_lancer" );
		m_txtCreateCost      = Smart.CHILD<Text>( "InfoPanel/GuildCreate/Cost" );
		m_txtRecOrSearch     = Smart.CHILD<Text>("togglelist_group/btn_return/obj_comon_btn/txt_btn");
		m_objGuildEmpty		 = Smart.CHILD("togglelist_group/obj_recommendlist/obj_guild_empty").gameObject;
		m_txtGuildEmpty      = Smart.CHILD<Text>("togglelist_group/obj_recommendlist/obj_guild_empty/obj_common_empty_tip/txt_action_empty");
		m_trRecommendList    = Smart.CHILD<Transform>( "togglelist_group/obj_recommendlist" );
		m_trRecomScroll      = Smart.CHILD( "togglelist_group/obj_recommendlist/scrollrect_group/obj_scrollrect" );
		m_scrollRectRecom    = Smart.CHILD<ScrollRect>("togglelist_group/obj_recommendlist/scrollrect_group");

		m_trSearchResult     = Smart.CHILD<Transform>( "togglelist_group/obj_searchresult" );
		m_trSeacrhScrollRect = Smart.CHILD( "togglelist_group/obj_searchresult/scrollrect_group/obj_scrollrect" );
		m_trSearchResultEmpty= Smart.CHILD( "togglelist_group/obj_searchresult/obj_common_empty_tip" );
		m_txtSearchCurPage   = Smart.CHILD<Text>("togglelist_group/obj_searchresult/txt_curpage");
		
		// Uses m_trPersonList found by _set_ui_board_guildinfo, so that method must run first, as
		// Awake does.
		m_trPersonList.gameObject.SetActive(true); 
		
		m_btnReturn          = Smart.CHILD<Button>("togglelist_group/btn_return/obj_comon_btn");
		
		m_inputFindName      = Smart.CHILD<InputField>( "InfoPanel/GuildSearch/Input" );
		
		Smart.OUT();
		
		// The return button serves both as refresh for recommendations and as exit from search
		// results, through RefreshRecommendList.
		m_btnReturn.onClick.AddListener(
			() =>
			{
				RefreshRecommendList();
			});
		
		m_txtRecOrSearch.text = STR.Get( "UI0191" ); 
	}
	
	/// <summary>
	/// Resets the no-guild board to its starting state: empty search field, recommendations shown,
	/// and the create cost text filled.
	/// </summary>
	private void _start_freelancer()
	{
		m_inputFindName.text = string.Empty;
		m_trRecommendList.gameObject.SetActive(true);
		m_trSearchResult.gameObject.SetActive(false);
		
		// The GuildCreateReqGold config value is truncated to int before being formatted into the
		// cost text.
		m_txtCreateCost.text = STR.Get("UI21220", ((int)ConfigMgrHelper.GetOldStaticConfig("GuildCreateReqGold")).ToString());
	}
	
	/// <summary>
	/// Switches the board to search mode, splits the results into pages of ten, clamps the page
	/// index and shows that page.
	/// </summary>
	private void SetSearchResult(List<JGuildRecommendInfo> listSearchResult)
	{
		m_trRecommendList.gameObject.SetActive(false);
		m_trSearchResult.gameObject.SetActive(true);
		m_txtRecOrSearch.text = STR.Get ("UI0018");
		
		m_listSearchResultPage = new List<List<JGuildRecommendInfo>>();
		List<JGuildRecommendInfo> page = new List<JGuildRecommendInfo>();
		foreach(JGuildRecommendInfo guildinfo in listSearchResult)
		{
			page.Add(guildinfo);
			// Each page is closed at ten entries; 23 results become pages of 10, 10 and 3.
			if (page.Count >= 10)
			{
				m_listSearchResultPage.Add(page);
				page = new List<JGuildRecommendInfo>();
			}
		}
		if (page.Count > 0)
		{
			m_listSearchResultPage.Add(page);
		}
		// No results resets the index to 0; otherwise an index past the end moves to the last
		// page, so index 4 with 3 pages becomes 2.
		if (m_listSearchResultPage.Count == 0)
		{
			m_idxSearchResult = 0;
		}
		else if (m_idxSearchResult >= m_listSearchResultPage.Count)
		{
			m_idxSearchResult = m_listSearchResultPage.Count - 1;
		}
		
		_refresh_search_result();
	}

	// 길드 전투
	public void ConnectGuildWar ()
	{
		// Any open waiting page is closed before a new one is opened for the connection attempt.
		if(null != PageWaiting.obj) {
			PageMgr.OperateWattingPage( false );
		}
		
		PageWaiting eltWait = PageMgr.OperateWattingPage( true );
		// The timeout command for the waiting page is set before the guild client connects.
		eltWait.timeout_cmd = "nothing";
		JGuildClient.Obj.Connect();
	}

	/// <summary>
	/// Only sends the dungeon map request; nothing on this page changes here.
	/// </summary>
	public void StartGuildDungen()
	{
		JNetClient.Obj.GuildMapGetInfo_REQ();
	}

	// 지명수배 
	public void OpenGuildPostReward()
	{
		// The tab becomes eSelf when the guild has post-reward data and eTotal in every other
		// case, including a null Info.myGuild.
		PageGuildPostReward.PostRewardTabType eTabType = PageGuildPostReward.PostRewardTabType.eIssue;
		if( Info.myGuild != null && Info.myGuild.isHadPostRewardData )
		{
			eTabType = PageGuildPostReward.PostRewardTabType.eSelf;
		}
		else
		{
			eTabType = PageGuildPostReward.PostRewardTabType.eTotal;
		}

		PageGuildPostReward popup = PageMgr.Add("PopupGuildPostReward") as PageGuildPostReward;
		popup.SetTabType( eTabType );
	}
	
	public void OpenGuildWelfare()
	{
		// Only the master or the voice chairman opens the welfare popup; anyone else gets a
		// UI25381 system message.
		if (Info.myGuild != null && (Info.myGuild.isMaster || Info.myGuild.isVoiceChairman))
		{
			PageGuildWelfare popup = PageMgr.Add("PopupGuildWelfare") as PageGuildWelfare;
		}
		else
		{
			PageMgr.AddSystemMessage(STR.Get ("UI25381"), string.Empty, string.Empty, string.Empty);
		}
	}
	
	/// <summary>
	/// Handles the page's string commands; branches ending in return stop there, and all others,
	/// like unknown commands, continue to base.ExcuteCommand.
	/// </summary>
	public override void ExcuteCommand(string cmd)
	{
		if (cmd == "guild_level_up")
		{   
			// At max guild level a confirm box is shown and the command stops; otherwise the
			// level-up popup opens and the command still reaches the base page.
			if( ConfigMgrHelper.isGuildMaxLevel( Info.myGuild.guildLv ) )
			{
				PageMsgBox eltMsg = PageMgr.AddMsgBox();
				eltMsg.SetConfirm("UI0291", null, false);
				return;
			}
			else
			{
				PageGuildLevelup popup = PageMgr.Add("PopupGuildLevelUp").GetComponent<PageGuildLevelup>();
				popup.SetInfo (PageGuildLevelup.EBuildType.Lobby);
			}
		}
		else if (cmd == "guild_setting")
		{   
			// Reloads the setting widgets from Info.myGuild.setting, which also replaces
			// m_jOriginSetting.
			SetSettings(Info.myGuild.setting);
			return;
		}
		else if (cmd == "guild_search")
		{
			// An empty name and a name caught by STR.IsBanNick each show a message, and no search
			// request is sent.
			if (string.IsNullOrEmpty(m_inputFindName.text))
			{
				PageMgr.AddSystemMessage("UI0991", string.Empty, string.Empty, string.Empty);
				return;
			}
			if( STR.IsBanNick( m_inputFindName.text ) ) {
				PageMgr.AddSystemMessage(STR.Get ("UI1179"), string.Empty, string.Empty, string.Empty);
				return;
			}
			JNetClient.Obj.GuildSearch_REQ(m_inputFindName.text);
			return;
		}
		else if (cmd == "notice_change")
		{
			return;
		}
		else if (cmd == "donate")
		{
			PageMgr.Add("PopupGuildDonate");
			return;
		}
		else if (cmd == "attend")
		{
			// When the Info version check holds, a UI21452 message replaces the sign-in request;
			// blackSmith and shop follow the same pattern.
			if(Info.IsChinaJoyVersion())
			{
				PageMgr.AddSystemMessage(STR.Get ("UI21452"), string.Empty, string.Empty, string.Empty);
			}
			else
			{
				JNetClient.Obj.GuildGetSignInfo_REQ();
			}
			return;
		}
		else if (cmd == "blackSmith")
		{
			if(Info.IsChinaJoyVersion())
			{
				PageMgr.AddSystemMessage(STR.Get ("UI21452"), string.Empty, string.Empty, string.Empty);
			}
			else
			{
				(PageMgr.Add("PopupGuildBlackSmith")).GetComponent<PageGuildBlackSmith>();
			}
			return;
		}
		else if (cmd == "shop")
		{
			if(Info.IsChinaJoyVersion())
			{
				PageMgr.AddSystemMessage(STR.Get ("UI21452"), string.Empty, string.Empty, string.Empty);
			}
			else
			{
				PageShop page = PageMgr.Add("PopupShop").GetComponent<PageShop>();
				page.GuildTabChange(4);
				page.SelectTab(3);
			}
			return;
		}
		else if (cmd == "battle")
		{
			ConnectGuildWar();
			return;
		}
		else if (cmd == "dungeon")
		{
			StartGuildDungen();
		}
		else if (cmd == "postReward")
		{
			OpenGuildPostReward();
		}
		else if (cmd == "guildWelfare")
		{
			OpenGuildWelfare();
		}
		else if( cmd == "select_accept_type" )
		{
			TySelectPanelShow();
		}
		else if( cmd == "select_accept_cancel" )
		{
			TySelectPanelHide();
		}
		else if( cmd == "set_accept_type_0" )
		{
			// Sets all-join only while the request-join toggle is off, then sends the setting.
			// OnClickBtnUseSetting re-enters ExcuteCommand, so base.ExcuteCommand runs for
			// guild_setting_change and again for this command.
			if( !m_tabRequestJoin.isOn )
			{
				m_jSetting.m_bAllJoin = true;
				OnClickBtnUseSetting();
			}
		}
		else if( cmd == "set_accept_type_1" )
		{
			if( !m_tabAutoJoin.isOn )
			{
				m_jSetting.m_bAllJoin = false;
				OnClickBtnUseSetting();
			}
		}
		else if( cmd == "set_limit_level" )
		{
			byte limitLv;
			
			// Empty, non-numeric or negative input keeps the current limit level. Values above the
			// account max level are clamped to it; values between 256 and that max make
			// byte.Parse throw.
			int inputLv;
			if (!int.TryParse(m_inputLimitLv.text, out inputLv) || inputLv < 0)
			{
				limitLv = m_jSetting.m_byLimitLv;
				m_inputLimitLv.text = limitLv.ToString();
			}
			else if (inputLv > ConfigMgrHelper.GetAccountMaxLevel())
			{
				limitLv = (byte)ConfigMgrHelper.GetAccountMaxLevel();
			}
			else
			{
				limitLv = byte.Parse(m_inputLimitLv.text);
			}
			
			// The limit level is written into m_jSetting and sent at once through
			// guild_setting_change.
			m_jSetting.m_byLimitLv = limitLv;
			OnClickBtnUseSetting();
		}
		else if( cmd == "guild_post" )
		{
			CommonFun.OpenSmallChatOrPostUI(PagePostSend.EPageType.eGuildPost, -1, string.Empty);
		}
		else if( cmd == "guild_disperse" )
		{
			// The yes button issues guild_disperse_confirm, which has no branch in this method and
			// so goes only to base.ExcuteCommand.
			PageMsgBox msg = PageMgr.AddMsgBox();
			msg.SetTitle(STR.Get("UI0330"));
			msg.SetText(STR.Get("UI1009"));
			msg.SetBtnYes(STR.Get("UI0004"), "guild_disperse_confirm");
			msg.SetBtnNo("UI0005", null);
		}
		else if( cmd == "guild_setting_change" )
		{
			// Sends m_jSetting as it stands, including changes made by the accept-type and
			// limit-level branches.
			JNetClient.Obj.GuildJoinStateChange_REQ( m_jSetting );		
		}

		base.ExcuteCommand(cmd);
	}
	
	/// <summary>
	/// Entry point for search replies; all paging and display work happens in SetSearchResult.
	/// </summary>
	public void OnGuildSearckACK (List<JGuildRecommendInfo> listSearchResult)
	{
		SetSearchResult(listSearchResult);
	}
	
	public void RefreshGuildPerson()
	{ 
		_refresh_guild_person();
	}
	
	/// <summary>
	/// A missing UID only logs a warning; the count and the rebuilt list still reflect the
	/// dictionary, with the count stored as a byte in joinReqCnt.
	/// </summary>
	public void RemoveRequestUser( long nAccountUID )
	{
		if( false == m_dicGuildJoinReq.Remove( nAccountUID ) ) {
			GameDebug.LogWarning( "Can not found Guild Join Req User - " + nAccountUID );
		}
		
		Info.myGuild.joinReqCnt = (byte)m_dicGuildJoinReq.Count;
		
		_refresh_request_list();
	}

	/// <summary>
	/// A guildUID of -1 selects the no-guild board; any other value shows the member board and
	/// refreshes its details.
	/// </summary>
	public void SetPageGuild()
	{
		if (Info.myGuild.guildUID != -1)
		{
			SetCommonFrameInfo(Info.myGuild.guildName, "Dynamic_MainBg_Guild");

			m_trBoardGuildInfo.gameObject.SetActive(true);
			m_trBoardFreelancer.gameObject.SetActive(false);
			
			RefreshGuildInfo();
		}
		else
		{
			// Without a guild and without a recommendation list, only an error is logged and both
			// boards keep their current visibility.
			if (Info.myGuild.listRecommends == null)
				GameDebug.LogError("Both Info.myGuild and Info.myGuild.listReommends is null!");
			else
			{
				m_trBoardGuildInfo.gameObject.SetActive(false);
				m_trBoardFreelancer.gameObject.SetActive(true);
				
				SetCommonFrameInfo(STR.Get ("UI0263"), "Dynamic_MainBg_Guild");
				// In the no-guild state ChangeTab_Manage only shows the freelancer board and
				// returns, without recording a tab type.
				ChangeTab_Manage((int)GuildManageType.Common);
				m_tabGuild.isOn = true;
				SetRecommendPage();
			}
		}
	}
	
	/// <summary>
	/// Replaces every pending request with the given list and rebuilds the rows; two requests with
	/// the same m_nAccountUID make Dictionary.Add throw.
	/// </summary>
	public void SetRequestList( List<JGuildJoinReqInfo> listJoinReq )
	{
		m_dicGuildJoinReq.Clear();

		foreach( JGuildJoinReqInfo eltReq in listJoinReq ) {
			m_dicGuildJoinReq.Add( eltReq.m_nAccountUID, eltReq );
		}

		_refresh_request_list();
	}
	
	private List<string> m_guildOptMsgList = null;
	
	/// <summary>
	/// Keeps the caller's list object, not a copy, and rebuilds the action log from it at once.
	/// </summary>
	public void SetGuildActionList(List<string> optMsgList)
	{
		m_guildOptMsgList = optMsgList;

		_refresh_guild_action();
	}
	
	/// <summary>
	/// MAX equals the number of function buttons, 6, and sizes m_btnFuns.
	/// </summary>
	enum GuildFuncs
	{
		Dungeon,
		Smithe,
		Shop,
		Contribute,
		Attend,
		Battle,
		MAX
	}
	
	/// <summary>
	/// Config ids in function_limitlevel_config run from 2 to 7 in this order; CheckLevelLimit
	/// pairs button i with id 2 + i.
	/// </summary>
	enum GuildLevelLimit
	{
		GuildPostReward = 2,
		GuildBlacksmith,
		GuildWelfare,
		GuildContribute,
		GuildAttend,
		GuildBattle,
	}

	/// <summary>
	/// Resolves all widgets before anything reads them: settings first, then the member board,
	/// which the freelancer setup and CheckLevelLimit depend on.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();
		
		Smart.BeginSearch (this);

		SetCommonFrameInfo(Info.myGuild.guildName, "Dynamic_MainBg_Guild");

		m_objGuildInformation = Smart.CHILD("obj_board/obj_boardsetting_info").gameObject;
		
		// InitSettingData ends by loading Info.myGuild.setting into the settings widgets, so
		// Info.myGuild must already be filled.
		InitSettingData ();
		_set_ui_board_guildinfo();
		_set_ui_board_freelancer();
		
		// The double-connect flag is cleared before its message box opens, so the box appears once
		// per flag.
		if (JGuildWarManager.isDoubleConnect)
		{
			JGuildWarManager.isDoubleConnect = false;
			PageMgr.AddDoubleConnecMsgBox();
		}
		
		// When a guild client exists but is not connected, PageGuildWar.call_back_scene is
		// cleared.
		if (JGuildClient.Obj != null && JGuildClient.Obj.IsConnected() == false)
			PageGuildWar.call_back_scene = false;
		
		CheckLevelLimit ();
		
		// 대시보드 관련 초기화
		ChangeTab_Manage((int)GuildManageType.Common);
		SetCommonFrameInfo (Info.myGuild.guildName, "Dynamic_MainBg_Guild");
	}

	/// <summary>
	/// Locks or unlocks each function button by the account level from its
	/// function_limitlevel_config entry; a locked button is disabled, shows ImgLock and gets a grey
	/// material.
	/// </summary>
	bool CheckLevelLimit ()
	{
		string[] strRightTopTxt = new string[] {"postReward",
			"blackSmith",
			"guildWelfare",
			"donate",
			"attend",
			"battle"
		};
		for(int i = 0 ; i < m_btnFuns.Length ; ++i)
		{
			int checkId = (int)GuildLevelLimit.GuildPostReward + i;
			FastBuf.function_limitlevel_config config = ConfigMgr.getInstance().getByEntry<FastBuf.function_limitlevel_config> (checkId);
			// Button 5 maps to id 7, which never passes checkId < GuildBattle, so it always takes
			// the locked branch; a missing config entry is locked the same way.
			if (config != null && checkId < (int)GuildLevelLimit.GuildBattle)
			{
				int openLevel = config.Level;
				int level = Info.accountLv;
				// With an open level of 30 and account level 25 the button locks and shows UI21257
				// with "30"; when the open level reaches CalculateLevelMax, UI21452 is shown
				// instead.
				if (level < openLevel )
				{
					if(openLevel >= ConfigMgrHelper.CalculateLevelMax)
						m_btnFuns[i].transform.FindChild("ImgLock/TextLevel").GetComponent<Text>().text = STR.Get("UI21452");
					else
						m_btnFuns[i].transform.FindChild("ImgLock/TextLevel").GetComponent<Text>().text = STR.Get("UI21257", openLevel.ToString() );
					m_btnFuns[i].enabled = false;
					m_btnFuns[i].transform.FindChild("ImgLock").gameObject.SetActive (true);
					// Each locked button gets a new Material built from UiGreyShader, on every
					// call.
					m_btnFuns[i].GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
				}
				else
				{
					// Unlocking only hides ImgLock; it does not restore enabled or the material.
					m_btnFuns[i].transform.FindChild("ImgLock").gameObject.SetActive (false);
				}
			}else
			{
				m_btnFuns[i].transform.FindChild("ImgLock/TextLevel").GetComponent<Text>().text = STR.Get("UI21452");
				m_btnFuns[i].enabled = false;
				m_btnFuns[i].transform.FindChild("ImgLock").gameObject.SetActive (true);
				m_btnFuns[i].GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
			}
		}
		return true;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if(obj == this)
			obj = null;
	}
	
	/// <summary>
	/// The no-guild board is reset before SetPageGuild, so the search field and panels start clean
	/// in either mode.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		MusicContainer.single.Play( "thesorcerer" );
		
		_start_freelancer ();
		
		SetPageGuild();
	}
		
		
	
	void OnEnable()
	{
		obj = this;
	}
	

	#region dashboard_code
	/// <summary>
	/// Tab types in ChangeTab_Manage's switch order; callers pass them cast to int.
	/// </summary>
	public enum GuildManageType
	{
		Common,
		Funcs,
		Master,
		ActionInfo,
	}
	
	
	
	Transform m_trBoardFreelancer	= null;
	Transform m_trBoardGuildInfo	= null;
	Transform m_trGuildActionInfo   = null;

	GameObject m_goTabGroupInfo     = null;

	
	Toggle m_tabGuild				= null;
	Toggle m_tabFuncs				= null;
	Toggle m_tabManage				= null;
	Toggle m_tabActionInfo			= null;
	Image m_imgTabManageAlarm		= null;
	
	GameObject PreGuildPlate		= null;
	GameObject NewGuildPlate		= null;
	GameObject m_objGuildActiveFunc	= null;
	GameObject m_objGuildInformation= null;
	/// <summary>
	/// Last tab chosen while in a guild, reused by RefreshGuildDataByType; the no-guild path of
	/// ChangeTab_Manage leaves it unchanged.
	/// </summary>
	GuildManageType m_guildManageType;
	
	public GuildManageType GetTabManageType()
	{
		return m_guildManageType;
	}
	
	/// <summary>
	/// Re-applies the current tab; on Common this re-runs RefreshGuildInfo and rebuilds the member
	/// list.
	/// </summary>
	public void RefreshGuildDataByType()
	{
		ChangeTab_Manage((int)m_guildManageType);
	}
	
	
	/// <summary>
	/// Resets all tab visuals, then shows exactly one board for the given tab type; an int outside
	/// the enum is stored but matches no case, so only the reset applies.
	/// </summary>
	public void ChangeTab_Manage(int type)
	{
		InitAllTabStateInfo();
		
		// Without a guild the freelancer board is the only board shown, whatever type was passed.
		if (Info.myGuild.guildUID == -1)
		{
			m_trBoardFreelancer.gameObject.SetActive(true);
			m_objGuildActiveFunc.SetActive (false);
			m_trBoardGuildInfo.gameObject.SetActive (false);
			m_objGuildInformation.gameObject.SetActive (false);
			m_trGuildActionInfo.gameObject.SetActive (false);

			return;
		}

		m_guildManageType = (GuildManageType)type;

		switch ((GuildManageType)type)
		{
		case GuildManageType.Common:
			m_tabGuild.GetComponentInChildren<Text>().color = Info.ToggleTextColor(m_tabGuild.isOn);
			ShowToggleTangle(m_tabGuild, true);
			
			m_objGuildActiveFunc.SetActive (false);
			m_trBoardGuildInfo.gameObject.SetActive (true);
			m_objGuildInformation.gameObject.SetActive (false);
			m_trBoardFreelancer.gameObject.SetActive(false);
			m_trGuildActionInfo.gameObject.SetActive(false);
			
			RefreshGuildInfo();
			break;
		case GuildManageType.Funcs:
			m_tabFuncs.GetComponentInChildren<Text>().color = Info.ToggleTextColor(m_tabFuncs.isOn);
			ShowToggleTangle(m_tabFuncs, true);
			
			m_objGuildActiveFunc.SetActive (true);
			m_trBoardGuildInfo.gameObject.SetActive (false);
			m_objGuildInformation.gameObject.SetActive (false);
			m_trBoardFreelancer.gameObject.SetActive(false);
			m_trGuildActionInfo.gameObject.SetActive(false);
			break;
		case GuildManageType.Master:	
			m_tabManage.GetComponentInChildren<Text>().color = Info.ToggleTextColor(m_tabManage.isOn);
			ShowToggleTangle(m_tabManage, true);
			
			// Only the master or the voice chairman triggers the join request list fetch; the
			// settings board opens either way.
			if(Info.myGuild.isMaster || Info.myGuild.isVoiceChairman)
			{
				JNetClient.Obj.GuildJoinMasterList_REQ();
			}
			
			m_objGuildActiveFunc.SetActive (false);
			m_trBoardGuildInfo.gameObject.SetActive (false);
			m_objGuildInformation.gameObject.SetActive (true);
			m_trBoardFreelancer.gameObject.SetActive(false);
			m_trGuildActionInfo.gameObject.SetActive(false);
			break;
		case GuildManageType.ActionInfo:
			m_tabActionInfo.GetComponentInChildren<Text>().color = Info.ToggleTextColor(m_tabActionInfo.isOn);
			ShowToggleTangle(m_tabActionInfo, true);
			// Opening the action tab always requests the action log from the server.
			JNetClient.Obj.GuildGetOptMsg_C2S();
			
			m_objGuildActiveFunc.SetActive (false);
			m_trBoardGuildInfo.gameObject.SetActive (false);
			m_objGuildInformation.gameObject.SetActive (false);
			m_trBoardFreelancer.gameObject.SetActive(false);
			m_trGuildActionInfo.gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Tab visibility follows guild membership: details, functions and action tabs need a guild,
	/// and the manage tab also needs isMaster.
	/// </summary>
	void InitAllTabStateInfo()
	{
		ShowTabGroupInfo ( (Info.myGuild.guildUID != -1) );


		bool bNonGuildState        = ( Info.myGuild.guildUID == -1 );
		bool bInGuildState         = ( Info.myGuild.guildUID != -1 );
		bool bHaveMangerAuthority  = ( Info.myGuild.guildUID != -1 && Info.myGuild.isMaster );

		InitTabState( m_tabGuild, 		bInGuildState );
		InitTabState( m_tabFuncs, 		bInGuildState );
		InitTabState( m_tabActionInfo, 	bInGuildState );
		InitTabState( m_tabManage, 		bHaveMangerAuthority );
		
		// Without a guild, the tab background and the selection image become fully transparent.
		if( bNonGuildState && bInGuildState == false && bHaveMangerAuthority == false ) {
			m_tabGroupBg.color = new Color( 1, 1, 1, 0 );
			m_imgTabGroupSel.color = new Color( 1, 1, 1, 0 );
		}
		else {
			m_tabGroupBg.color = new Color( 1, 1, 1, 1 );
			m_imgTabGroupSel.color = new Color( 1, 1, 1, 1 );
		}
		
	}
	
	/// <summary>
	/// Hides the tab's tangle image and makes the tab transparent and unclickable when active is
	/// false.
	/// </summary>
	void InitTabState( Toggle toggle, bool active )
	{
		ShowToggleTangle( toggle, false );

		SetTabToggleAlphaState( 
		                       toggle, 
		                       !active
		                      );
	}
	
	/// <summary>
	/// Needs Text and On children on the toggle; alpha 0 hides text, background and icon, and alpha
	/// 1 restores them.
	/// </summary>
	void SetTabToggleAlphaState( Toggle toggle, bool isAlpha = false )
	{
		Text txt       = toggle.transform.FindChild("Text").GetComponent<Text>();
		Image imgIcon  =  toggle.transform.FindChild("On").GetComponent<Image>();

		if( txt != null && imgIcon != null )
		{
			if( isAlpha ) {
				txt.color      = new Color( txt.color.r , txt.color.g , txt.color.b , 0 );
				
				toggle.image.color   = new Color( 1, 1, 1, 0);
				imgIcon.color        = new Color( imgIcon.color.r , imgIcon.color.g , imgIcon.color.b , 0 );
				
				// Turning raycastTarget off lets clicks pass through a hidden tab, so it cannot be
				// toggled.
				toggle.image.raycastTarget     = false;
				imgIcon.raycastTarget          = false;
			}
			else {
				txt.color      = new Color( txt.color.r , txt.color.g , txt.color.b , 1 );
				
				toggle.image.color   = new Color( 1, 1, 1, 1);
				imgIcon.color        = new Color( imgIcon.color.r , imgIcon.color.g , imgIcon.color.b , 1 );
				
				toggle.image.raycastTarget = true;
				imgIcon.raycastTarget      = true;
			}
		}
	}
	
	private void ShowTabGroupInfo(bool bShow)
	{
	}
	
	/// <summary>
	/// Hides the toggle's img_tangle child whenever that child has an Image.
	/// </summary>
	void ShowToggleTangle( Toggle toggle , bool show )
	{
		Image imgIcon = toggle.transform.FindChild("img_tangle").GetComponent<Image>();
		
		if( imgIcon != null )
		{
			imgIcon.gameObject.SetActive( false );
		}
		
	}


	/// <summary>
	/// Sets toggle.enabled from active, and turns the ButtonEffect off in both cases.
	/// </summary>
	private void SetTabActiveState( Toggle toggle , bool active )
	{
		toggle.enabled = active ;
		
		ButtonEffect buttonEffect = toggle.transform.GetComponent<ButtonEffect>() as ButtonEffect;
		
		if (buttonEffect != null)
		{
			buttonEffect.enabled = false ;
		}
	} 
	
	/// <summary>
	/// Sends a join state change only when the requested mode differs from m_jSetting.m_bAllJoin.
	/// </summary>
	public void ChangeJoinTab( bool bAutoJoin )
	{
		if( m_jSetting.m_bAllJoin == bAutoJoin ) // 같을때는 변경 할 수 없다.
			return;
		
		m_jSetting.m_bAllJoin = bAutoJoin; 
		JNetClient.Obj.GuildJoinStateChange_REQ( m_jSetting );
	}
	
	#endregion
	
	
	
	#region settingState_code
	private Toggle m_tabRequestJoin			 = null;
	private Toggle m_tabAutoJoin			 = null;
	private RawImage m_tabGroupBg		     = null;
	private Image m_imgTabGroupSel		     = null;

	private CommonTitleBtn m_commonTitleBtn_guildlvup		= null;
	private CommonTitleBtn m_commonTitleBtn_guilddissolve	= null;
	private CommonTitleBtn m_commonTitleBtn_guildsendmail	= null;
	
	private Button m_btnUseSetting			= null;
	private Text m_txtUseSetting			= null;
	
	private GameObject m_objGuildEmpty		= null;
	private Text m_txtGuildEmpty			= null;
	private GameObject m_objActionEmpty     = null;
	
	private Text m_txtSelectTypeCancel		= null;
	private Text m_txtAcceptTypeCur			= null;

	/// <summary>
	/// One button per GuildFuncs entry, filled by _set_ui_board_guildinfo and locked or unlocked by
	/// CheckLevelLimit.
	/// </summary>
	private Button[] m_btnFuns              = new Button[(int)GuildFuncs.MAX];
	private Transform m_trSelectTypePanel	= null;
	
	private Text m_txtSelectTypeA			= null;
	private Text m_txtSelectTypeB			= null;
	
	private ButtonEffect m_effAcceptType	= null;
	
	/// <summary>
	/// Holds the two option objects that TySelectPanelShow and TySelectPanelHide slide.
	/// </summary>
	GameObject[] objAcceptType				= new GameObject[2];
	
	/// <summary>
	/// m_jSetting is the object commands edit and send; m_jOriginSetting is a separate copy taken
	/// by SetSettings.
	/// </summary>
	JGuildSetting m_jSetting				= null;
	JGuildSetting m_jOriginSetting			= null;
	
	private InputField m_inputLimitLv		= null;
	
	private Button m_btnAcceptType			= null;
	private Button m_btnSelectCancel		= null;
	private Button m_btnSelectTypeA			= null;
	private Button m_btnSelectTypeB			= null;
	
	/// <summary>
	/// Resolves the settings widgets, fills their fixed texts and wires their clicks; by the
	/// nesting of IN and OUT, btn_usesetting and both join toggles are looked up under
	/// obj_setting_up.
	/// </summary>
	void InitSettingData()
	{
		Smart.IN("obj_board/obj_boardsetting_info/obj_setting");
		{
			
			m_commonTitleBtn_guildlvup     = Smart.CHILD<CommonTitleBtn>("obj_setting_down/obj_guildlvup/obj_common_titlebtn");
			m_commonTitleBtn_guilddissolve = Smart.CHILD<CommonTitleBtn>("obj_setting_down/obj_guild_dissolve/obj_common_titlebtn");
			m_commonTitleBtn_guildsendmail = Smart.CHILD<CommonTitleBtn>("obj_setting_down/obj_guild_sendmail/obj_common_titlebtn");
			
			Smart.IN("obj_setting_up");
			{
				m_btnAcceptType      = Smart.CHILD<Button>("obj_guild_jointype/AcceptType/AcceptTypeCur");
				m_txtAcceptTypeCur   = Smart.CHILD<Text>("obj_guild_jointype/AcceptType/AcceptTypeCur/Text");
				
				m_trSelectTypePanel  = Smart.IN("obj_guild_jointype/AcceptType/SelectTypePanel");
				
				m_txtSelectTypeCancel= Smart.CHILD<Text>("SelectCancel/Text");
				m_txtSelectTypeA	 = Smart.CHILD<Text>("SelectTypeA/Text");
				m_txtSelectTypeB	 = Smart.CHILD<Text>("SelectTypeB/Text");
				
				m_btnSelectCancel    = Smart.CHILD<Button>("SelectCancel");
				m_btnSelectTypeA     = Smart.CHILD<Button>("SelectTypeA");
				m_btnSelectTypeB     = Smart.CHILD<Button>("SelectTypeB");
			}
			Smart.OUT();
			
			Smart.IN("obj_guild_joinlimmit");
			{
				m_inputLimitLv       = Smart.CHILD<InputField>("input_limitlv");
			}
			Smart.OUT ();
			
			m_btnUseSetting		 = Smart.CHILD<Button>("btn_usesetting/obj_common_mid_btn");
			m_txtUseSetting      = Smart.CHILD<Text>("btn_usesetting/obj_common_mid_btn/txt_btn");
			
			m_tabRequestJoin     = Smart.CHILD<Toggle>("obj_guild_jointype/obj_toggle_jion_type/toggle_1");
			m_tabAutoJoin        = Smart.CHILD<Toggle>("obj_guild_jointype/obj_toggle_jion_type/toggle_2");
			Smart.OUT();
		}
		Smart.OUT();
		
		// The option objects are the parents of the A and B texts.
		objAcceptType[0] = m_txtSelectTypeA.transform.parent.gameObject;
		objAcceptType[1] = m_txtSelectTypeB.transform.parent.gameObject;
		
		m_txtSelectTypeA	 .text = STR.Get ("UI0234");
		m_txtSelectTypeB	 .text = STR.Get ("UI0235");

		// Title buttons route to the guild_level_up, guild_disperse and guild_post commands
		// through small wrappers.
		m_commonTitleBtn_guildlvup.SetTitleBtnInfo(string.Empty, OnClickGuildLvUp, STR.Get ("UI0242"));
		m_commonTitleBtn_guilddissolve.SetTitleBtnInfo(string.Empty, OnClickGuildDissolve, STR.Get("UI0330"));
		m_commonTitleBtn_guildsendmail.SetTitleBtnInfo(string.Empty, OnClickGuildSendMail, STR.Get("UI21769"));

		m_btnUseSetting.onClick.AddListener(()=>
		                                    {
				   OnClickBtnUseSetting();                                     
		});
		m_txtUseSetting.text  = STR.Get ("UI0253");


		// The accept-type panel starts hidden until TySelectPanelShow.
		m_trSelectTypePanel.gameObject.SetActive(false);
		
		// Runs last because it writes to the accept-type text, limit input and toggles resolved
		// above.
		SetSettings (Info.myGuild.setting);
	}
	
	private void JudgeIputIsChange()
	{

	}
	
	private void OnClickBtnUseSetting()
	{
		ExcuteCommand("guild_setting_change");
	}
	
	private void OnClickBtnAcceptType()
	{
		ExcuteCommand("select_accept_type");
	}
	
	/// <summary>
	/// Issues the same command as option A.
	/// </summary>
	private void OnClickBtnSelectCancel()
	{
		ExcuteCommand("set_accept_type_0");
	}
	
	private void OnClickBtnSelectTypeA()
	{
		ExcuteCommand("set_accept_type_0");
	}
	
	private void OnClickBtnSelectTypeB()
	{
		ExcuteCommand("set_accept_type_1");
	}

	private void OnClickGuildLvUp()
	{
		ExcuteCommand ("guild_level_up");
	}

	private void OnClickGuildDissolve()
	{
		ExcuteCommand ("guild_disperse");
	}

	private void OnClickGuildSendMail()
	{
		ExcuteCommand ("guild_post");
	}

	private string getTypeStr
	{
		get 
		{ 
			// Uses the same two keys as the A and B option texts, so the current-type label
			// matches one option.
			return(m_jSetting.m_bAllJoin) ? STR.Get ("UI0234") : STR.Get ("UI0235"); 
		}
	}

	/// <summary>
	/// Fades the panel in over 0.2 s and slides option i to y = -35 * (i + 1) over 0.3 s, so A ends
	/// at -35 and B at -70; the accept button stays disabled until the hide finishes.
	/// </summary>
	public void TySelectPanelShow()
	{
		m_txtSelectTypeCancel.text = m_txtAcceptTypeCur.text;
		m_trSelectTypePanel.gameObject.SetActive(true);
		// New tween components are added on each call.
		TweenUIAlpha tween = m_trSelectTypePanel.gameObject.AddComponent<TweenUIAlpha>();
		tween.alphaFrom = 0.0f;
		tween.alphaTo = 1.0f;
		tween.algType = TweenUI.Alg.Linear;
		tween.duration = 0.2f;
		tween.BeginTween();
		
		for(int i = 0; i < objAcceptType.Length;i ++)
		{
			TweenUIPosition tweenPos = objAcceptType[i].AddComponent<TweenUIPosition>();
			tweenPos.autoDestory = true;
			tweenPos.Add(new TweenPoint(0.0f,-35.0f * (i+1),0.3f));
			tweenPos.algType = TweenUI.Alg.Slower;
			tweenPos.BeginTween();
		}
		
		m_btnAcceptType.enabled = false;
	}
	
	/// <summary>
	/// Slides both options back to y = 0 over 0.2 s, starts the 0.2 s fade-out after a 0.2 s delay,
	/// and then calls TySelectPanelFinishHide.
	/// </summary>
	private void TySelectPanelHide()
	{
		for(int i = 0; i < objAcceptType.Length;i ++)
		{
			TweenUIPosition tweenPos = objAcceptType[i].AddComponent<TweenUIPosition>();
			tweenPos.autoDestory = true;
			tweenPos.Add(new TweenPoint(0.0f,0.0f,0.2f));
			tweenPos.algType = TweenUI.Alg.Faster;
			tweenPos.BeginTween();
		}
		
		TweenUIAlpha tween = m_trSelectTypePanel.gameObject.AddComponent<TweenUIAlpha>();
		tween.alphaFrom = 1.0f;
		tween.alphaTo = 0.0f;
		tween.algType = TweenUI.Alg.Linear;
		tween.startdelay = 0.2f;
		tween.duration = 0.2f;
		tween.next_function = TySelectPanelFinishHide;
		tween.BeginTween();
	}
	
	/// <summary>
	/// Re-enables the accept button and deactivates the panel once the fade-out ends.
	/// </summary>
	public void TySelectPanelFinishHide()
	{
		m_btnAcceptType.enabled = true;
		m_trSelectTypePanel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// m_jSetting is the passed object itself, so later edits change Info.myGuild.setting when that
	/// is what was passed, while m_jOriginSetting receives a separate copy through Set.
	/// </summary>
	public void SetSettings(JGuildSetting setting)
	{
		m_jSetting = setting;
		
		m_jOriginSetting = new JGuildSetting();
		m_jOriginSetting.Set(setting);
		
		m_txtAcceptTypeCur.text = getTypeStr;
		
		m_inputLimitLv .text  = m_jSetting.m_byLimitLv.ToString();

		// The two join toggles are always set to opposite states, with auto-join on exactly when
		// m_bAllJoin is true.
		m_tabAutoJoin.isOn = m_jSetting.m_bAllJoin;
		m_tabRequestJoin.isOn = !m_jSetting.m_bAllJoin; 
	}

	#endregion
}
