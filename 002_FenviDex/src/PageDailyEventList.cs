/*
 * Runs the carnival event page: up to five day tabs on the side, up to four category tabs per day
 * across the top, and a scroll list of the events in the chosen category. SetInfo stores the
 * server event state, locks days past m_byLastDay, groups the event configs into dictEvtInfo by
 * day and category, and starts the countdown. Start's ChangeSideTab(0) reads dictEvtInfo, so
 * SetInfo has to be called before Start runs. Every tab change rebuilds the list by matching
 * dictEvtInfo against jEventCarnival.m_listEventInfo on group, type and step. Claimed rewards,
 * reported through RefreshRewardBtn, are written into that same list, and the alarm dots are then
 * recomputed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using ContainerSys;
using FastBuf;
using JClass;
using JDict;
using Proto;
using UnityEngine.UI;
using UtilSys;

public class PageDailyEventList : PageTiny
{
	/// <summary>
	/// Number of unlocked days, copied from m_byLastDay; side tab indices from this value upward
	/// are locked.
	/// </summary>
	byte byOpenIdx;
	/// <summary>
	/// Set by ChangeSideTab so that the ChangeInnerTab(0) that follows rebuilds the list even when
	/// inner tab 0 was already selected.
	/// </summary>
	bool bChangeSideTab;
	private int nCurInnerTab = -1;
	/// <summary>
	/// Zero-based day tab; dictEvtInfo keys days from 1, so lookups use nCurSideTab + 1.
	/// </summary>
	private int nCurSideTab = -1;
	/// <summary>
	/// Group of the first event info, set in _set_dict_info and passed on to the reward popup.
	/// </summary>
	private short sGroupID = -1;
	private JEventCarnivalInfo jEventCarnival;
	private List<EventListInnerElt> listInnerElt = new List<EventListInnerElt>();
	/// <summary>
	/// The instance that was last enabled; OnDestroy clears it only while it still points here.
	/// </summary>
	public static PageDailyEventList obj;
	private RectTransform rtScrollRect;
	private ScrollRect scrollRect;

	[SerializeField]
	private GameObject[] objHoriz = new GameObject[4];

	[SerializeField]
	private Image[] imgHoriz = new Image[4];

	[SerializeField]
	private Text[] textHoriz = new Text[4];

	[SerializeField]
	private ButtonEffect[] btnEffVert = new ButtonEffect[5];

	[SerializeField]
	private GameObject[] objVertSelect = new GameObject[5];

	[SerializeField]
	private Text[] textVert = new Text[5];

	[SerializeField]
	private GameObject[] objHorizAlarm = new GameObject[4];

	[SerializeField]
	private GameObject[] objVertAlarm = new GameObject[5];

	[SerializeField]
	private GameObject[] objVertLock = new GameObject[5];

	/// <summary>
	/// Maps day (from 1) to category index (from 0, in config order) to that category's configs;
	/// EventType 18 entries are left out.
	/// </summary>
	private Dictionary<int, Dictionary<int, List<Event_config>>> dictEvtInfo = new Dictionary<int, Dictionary<int, List<Event_config>>>();
	private Text textRemainTime;
	private Text textTitle;

	/// <summary>
	/// Highlights the chosen top tab and rebuilds the list for the current day; reselecting the
	/// same tab does nothing unless a side tab change is pending.
	/// </summary>
	public void ChangeInnerTab(int nTabIdx)
	{
		if (nCurInnerTab == nTabIdx && bChangeSideTab == false)
		{
			return;
		}
		bChangeSideTab = false;
		nCurInnerTab = nTabIdx;
		for (int i = 0; i < imgHoriz.Length; i++)
		{
			imgHoriz[i].enabled = i == nTabIdx;
		}
		_refresh_list(nCurSideTab + 1, nCurInnerTab);
	}

	public void ChangeSideTab(int nTabIdx)
	{
		if (nCurSideTab == nTabIdx)
		{
			return;
		}
		// The day is not open yet when nTabIdx >= byOpenIdx. For example, with byOpenIdx 3, tab
		// index 3 shows message UI0959 with "4", and the selection stays as it was.
		if (nTabIdx > byOpenIdx - 1)
		{
			PageMgr.AddSystemMessage("UI0959", (nTabIdx + 1).ToString(), string.Empty, string.Empty);
			return;
		}
		bChangeSideTab = true;
		// _refresh_select reads nCurSideTab, so the field must be updated before that call.
		nCurSideTab = nTabIdx;
		_refresh_select(nTabIdx);
		_change_inner_tab_name(nTabIdx);
		ChangeInnerTab(0);
		_check_alarms();
	}

	/// <summary>
	/// The parameter sGroupID hides the field of the same name, so the matches use the argument.
	/// The stored m_bReward is set before _refresh_list, which re-sorts and redraws, and before
	/// _check_alarms, so both see the reward as claimed.
	/// </summary>
	public void RefreshRewardBtn(short sGroupID, byte byEventType, byte byStep)
	{
		for (int i = 0; i < listInnerElt.Count; ++i)
		{
			if (listInnerElt[i].GroupID != sGroupID)
			{
				continue;
			}

			if (listInnerElt[i].EventType != byEventType)
			{
				continue;
			}

			if (listInnerElt[i].Step != byStep)
			{
				continue;
			}
			listInnerElt[i].RefreshGetReward();
		}
		for (int i = 0; i < jEventCarnival.m_listEventInfo.Count; ++i)
		{
			if (jEventCarnival.m_listEventInfo[i].m_sGroupID != sGroupID)
			{
				continue;
			}

			if (jEventCarnival.m_listEventInfo[i].m_byEventType != byEventType)
			{
				continue;
			}

			if (jEventCarnival.m_listEventInfo[i].m_byStep != byStep)
			{
				continue;
			}

			jEventCarnival.m_listEventInfo[i].m_bReward = true;
		}

		// Type 18 entries never appear in the tab lists; a claim of that type instead refreshes
		// PageCarnivalReward when it is open.
		if (PageCarnivalReward.obj && byEventType == 18)
		{
			PageCarnivalReward.obj.RefreshBtnReward();
		}

		_refresh_list(nCurSideTab + 1, nCurInnerTab);
		_check_alarms();
	}

	/// <summary>
	/// Null info closes this page, and nothing is set up. _open_lock must run before any tab change
	/// because it sets byOpenIdx. _set_dict_info and the title check both read m_listEventInfo[0].
	/// </summary>
	public void SetInfo(JEventCarnivalInfo jInfo)
	{
		if (jInfo == null)
		{
			PageMgr.RemoveTop(this);
			return;
		}
		jEventCarnival = jInfo;

		_open_lock();

		_set_dict_info();

		if (jEventCarnival.m_listEventInfo[0].m_sGroupID == 7)
		{
			textTitle.text = STR.Get("UI1075");
		}
		else
		{
			textTitle.text = STR.Get("UI1076");
		}

		// Only the open countdown is polled by _check_remain_time; ViewReward hands the popup
		// m_nReceiptRemainTime straight from jEventCarnival.
		RemainTime.Set(RemainTime.EType.eCarnivalEventOpen, jEventCarnival.m_nFinishReaminTime);
		RemainTime.Set(RemainTime.EType.eCarnivalEventReward, jEventCarnival.m_nReceiptRemainTime);
		StartCoroutine(_check_remain_time());
	}

	/// <summary>
	/// Counts the non-type-18 events that are achieved or already rewarded. For example, entries
	/// (achieved), (rewarded only) and (neither) give 2. It then opens the reward popup with that
	/// count.
	/// </summary>
	public void ViewReward()
	{
		int nCount = 0;
		for (int i = 0; i < jEventCarnival.m_listEventInfo.Count; ++i)
		{
			if (jEventCarnival.m_listEventInfo[i].m_byEventType == 18)
			{
				continue;
			}

			if (jEventCarnival.m_listEventInfo[i].m_bAchieve)
			{
				nCount++;
			}
			else if (jEventCarnival.m_listEventInfo[i].m_bReward)
			{
				nCount++;
			}
		}
		PageCarnivalReward page = (PageCarnivalReward) PageMgr.Add("PopupCarnivalReward");
		page.SetInfo(nCount, sGroupID, jEventCarnival.m_nReceiptRemainTime, jEventCarnival);
	}

	/// <summary>
	/// Finds widgets by child path. IN steps into a child and OUT steps back, so the calls stay
	/// paired. The loops fill four top tabs and five side tabs from children named Tab1, Tab2 and
	/// so on.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		Smart.BeginSearch(this);
		Smart.IN("Board");
		textTitle = Smart.CHILD<Text>("Title");
		textRemainTime = Smart.CHILD<Text>("Flag/RemainTime");
		Smart.IN("EventList");
		scrollRect = Smart.CHILD<ScrollRect>("ScrollGroup");
		rtScrollRect = (RectTransform) Smart.CHILD("ScrollGroup/ScrollRect");
		Smart.OUT();
		Smart.IN("TabHorizontal");
		for (int i = 0; i < textHoriz.Length; ++i)
		{
			string s = "Tab" + (i + 1);
			objHoriz[i] = Smart.CHILD(s).gameObject;
			imgHoriz[i] = Smart.CHILD<Image>(s + "/On");
			textHoriz[i] = Smart.CHILD<Text>(s + "/Text");
			objHorizAlarm[i] = Smart.CHILD(s + "/Alarm").gameObject;
		}
		Smart.OUT();
		Smart.IN("TabVertical");
		for (int i = 0; i < textVert.Length; ++i)
		{
			string s = "Tab" + (i + 1);
			btnEffVert[i] = Smart.CHILD<ButtonEffect>(s);
			textVert[i] = Smart.CHILD<Text>(s + "/Title");
			objVertSelect[i] = Smart.CHILD(s + "/ArrowRight").gameObject;
			objVertAlarm[i] = Smart.CHILD(s + "/Alarm").gameObject;
			objVertLock[i] = Smart.CHILD(s + "/Lock").gameObject;
		}
		Smart.OUT();
		Smart.OUT();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (obj == this)
		{
			obj = null;
		}
	}

	protected override void Start()
	{
		base.Start();
		ChangeSideTab(0);
	}

	private void OnEnable()
	{
		obj = this;
	}

	#region Tab에 표시되는 이름 전환

	/// <summary>
	/// Labels each top tab with the MainTitle of the first config in its category; tabs past the
	/// day's category count keep their old text and are hidden by _refresh_select.
	/// </summary>
	private void _change_inner_tab_name(int idx)
	{
		for (int i = 0; i < textHoriz.Length; ++i)
		{
			if (i >= dictEvtInfo[idx + 1].Count)
			{
				break;
			}
			textHoriz[i].text = STR.Get(dictEvtInfo[idx + 1][i][0].MainTitle);
		}
	}
	#endregion

	#region Alarm체크
	/// <summary>
	/// Shows a side alarm on each day that has any event achieved but not yet rewarded, in any of
	/// its categories. It then shows the same kind of alarm on each category tab of the current
	/// day.
	/// </summary>
	private void _check_alarms()
	{
		foreach (KeyValuePair<int, Dictionary<int, List<Event_config>>> kv1 in dictEvtInfo)
		{
			bool bAchieve = false;
			foreach (KeyValuePair<int, List<Event_config>> kv2 in kv1.Value)
			{
				for (int i = 0; i < kv2.Value.Count; ++i)
				{
					for (int j = 0; j < jEventCarnival.m_listEventInfo.Count; ++j)
					{
						if (jEventCarnival.m_listEventInfo[j].m_sGroupID != kv2.Value[i].GroupID)
						{
							continue;
						}

						if (jEventCarnival.m_listEventInfo[j].m_byEventType != kv2.Value[i].EventType)
						{
							continue;
						}

						if (jEventCarnival.m_listEventInfo[j].m_byStep != kv2.Value[i].Step)
						{
							continue;
						}

						if (jEventCarnival.m_listEventInfo[j].m_bAchieve && !jEventCarnival.m_listEventInfo[j].m_bReward)
						{
							bAchieve = true;
							break;
						}
					}

					if (bAchieve)
					{
						break;
					}
				}
			}
			// Locked days keep whatever alarm state they already had.
			if (!objVertLock[kv1.Key - 1].activeSelf)
			{
				objVertAlarm[kv1.Key - 1].SetActive(bAchieve);
			}
		}

		bool bAlarm = false;
		for (int i = 0; i < objVertAlarm.Length; i++)
		{
			if (objVertAlarm[i].activeSelf)
			{
				bAlarm = true;
				break;
			}
		}

		// This only clears the global carnival flag; while some day still shows an alarm, the flag
		// is left as it was.
		if (bAlarm == false)
		{
			Info.bCarnivalAchieve = false;
			AlarmIcon.CheckAlarms();
		}

		int day = nCurSideTab + 1;
		if (!dictEvtInfo.ContainsKey(day))
		{
			return;
		}

		foreach (KeyValuePair<int, List<Event_config>> kv in dictEvtInfo[day])
		{
			bool bAchieve = false;
			for (int i = 0; i < kv.Value.Count; ++i)
			{
				for (int j = 0; j < jEventCarnival.m_listEventInfo.Count; ++j)
				{
					if (jEventCarnival.m_listEventInfo[j].m_sGroupID != kv.Value[i].GroupID)
					{
						continue;
					}

					if (jEventCarnival.m_listEventInfo[j].m_byEventType != kv.Value[i].EventType)
					{
						continue;
					}

					if (jEventCarnival.m_listEventInfo[j].m_byStep != kv.Value[i].Step)
					{
						continue;
					}

					if (jEventCarnival.m_listEventInfo[j].m_bAchieve && !jEventCarnival.m_listEventInfo[j].m_bReward)
					{
						bAchieve = true;
						break;
					}
				}

				if (bAchieve)
				{
					break;
				}
			}
			// Category keys start at 0, so they index objHorizAlarm directly.
			objHorizAlarm[kv.Key].gameObject.SetActive(bAchieve);
		}
	}
	#endregion

	#region 남은시간 조사

	/// <summary>
	/// Updates the countdown text once per frame until the open time goes negative, then calls
	/// PageMgr.RemoveTop.
	/// </summary>
	private IEnumerator _check_remain_time()
	{
		while (true)
		{
			int remain = RemainTime.Get(RemainTime.EType.eCarnivalEventOpen);
			if (remain < 0)
			{
				break;
			}

			int time = Mathf.CeilToInt(Mathf.Max(0, remain));
			// Splits the seconds into whole C_SEC_IN_DAY periods shown as days, and formats the
			// remainder as HH:MM:SS.
			int day = time / Info.C_SEC_IN_DAY;
			time %= Info.C_SEC_IN_DAY;
			
			string str = STR.Get("UI0960", day.ToString(), Info.TimeToString_HHMMSS(time));
			// Assigns the text only when the string changes, not every frame.
			if (textRemainTime.text != str)
			{
				textRemainTime.text = str;
			}
			yield return null;
		}

		PageMgr.RemoveTop();
	}
	#endregion

	#region 리스트 관련

	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount stays the same through the loop.
	/// listInnerElt is emptied so RefreshRewardBtn sees only the new elements.
	/// </summary>
	private void _clear_list()
	{
		listInnerElt.Clear();
		for (int i = 0; i < rtScrollRect.childCount; ++i)
		{
			Destroy(rtScrollRect.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Stacks element idx from the top, 15 units down with a 10-unit gap. With a height of 100, idx
	/// 2 sits at y = -15 - 2*110 = -235. It returns the bottom edge, -335 in that case.
	/// </summary>
	private float _create_elt(int idx, Event_config jDict, bool bGetReward, bool bAchieve, int prog_cnt)
	{
		GameObject goElt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("EventListInnerElt"));
		goElt.name = "Elt" + idx;

		RectTransform rtElt = (RectTransform)goElt.transform;
		rtElt.SetParent(rtScrollRect);
		rtElt.InitTransform();

		EventListInnerElt goScript = rtElt.GetComponent<EventListInnerElt>();
		goScript.SetInfo(jDict, bGetReward, bAchieve, prog_cnt);

		float anchorPos = -15f - (idx * (rtElt.rect.height + 10));

		rtElt.anchorMin = new Vector2(0.5f, 1f);
		rtElt.anchorMax = new Vector2(0.5f, 1f);
		rtElt.pivot = new Vector2(0.5f, 1f);
		rtElt.anchoredPosition = new Vector2(-14f, anchorPos);

		float nRtrnAnchor = rtElt.anchoredPosition.y - rtElt.rect.height;
		listInnerElt.Add(goScript);

		return nRtrnAnchor;
	}
	#endregion

	#region 이벤트 잠금
	/// <summary>
	/// Day tabs at or past m_byLastDay get a lock icon, a grey image and a disabled ButtonEffect.
	/// For example, a value of 2 leaves tabs 0 and 1 open.
	/// </summary>
	private void _open_lock()
	{
		byOpenIdx = jEventCarnival.m_byLastDay;
		for (int i = 0; i < objVertLock.Length; i++)
		{
			bool bLock = i >= byOpenIdx;
			btnEffVert[i].enabled = !bLock;
			objVertLock[i].SetActive(bLock);

			Image img = btnEffVert[i].GetComponent<Image>();
			if (img != null)
			{
				img.color = bLock ? Color.grey : Color.white;
			}
		}
	}
	#endregion

	#region 보상 가능 순으로 정렬

	/// <summary>
	/// Sorts first, so elements appear in the sorted order of m_listEventInfo rather than in config
	/// order; each info yields at most one element.
	/// </summary>
	private void _refresh_list(int open_day, int  tab_idx)
	{
		_clear_list();
		_sort_list();
		List<Event_config>  eventList = dictEvtInfo[open_day][tab_idx];
		int idx = 0;
		float anchor = 0;

		for (int i = 0; i < jEventCarnival.m_listEventInfo.Count; ++i)
		{
			for (int j = 0; j < eventList.Count; ++j)
			{
				if (jEventCarnival.m_listEventInfo[i].m_sGroupID != eventList[j].GroupID)
				{
					continue;
				}

				if (jEventCarnival.m_listEventInfo[i].m_byEventType != eventList[j].EventType)
				{
					continue;
				}

				if (jEventCarnival.m_listEventInfo[i].m_byStep != eventList[j].Step)
				{
					continue;
				}
				
				bool rewarded = jEventCarnival.m_listEventInfo[i].m_bReward;
				bool achieve = jEventCarnival.m_listEventInfo[i].m_bAchieve;
				int prog_cnt = jEventCarnival.m_listEventInfo[i].m_nValue;
				anchor = _create_elt(idx, eventList[j], rewarded, achieve, prog_cnt);
				++idx;
				break;
			}
		}

		// anchor is the bottom edge of the last element, or 0 when nothing matched, so the content
		// height becomes -anchor.
		rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -anchor);
		scrollRect.verticalNormalizedPosition = 1f;
	}
	#endregion

	#region 선택된 Day의 최대 출석일 만큼  Inner Tab출력

	/// <summary>
	/// Moves the selection arrow and shows only as many top tabs as the current day has categories.
	/// </summary>
	private void _refresh_select(int idx)
	{
		for (int i = 0; i < objVertSelect.Length; ++i)
		{
			objVertSelect[i].SetActive(i == idx);
		}

		for (int i = 0; i < objHoriz.Length; ++i)
		{
			objHoriz[i].SetActive(i < dictEvtInfo[nCurSideTab + 1].Count);
		}
	}
	#endregion

	#region 데이터 정렬(key:pair(day,type), value : list<Event_config >

	/// <summary>
	/// Starts a new category whenever EventType changes within a day, and starts again at 0 on a
	/// new day. For example, day 1 types A, A, B and day 2 type C give {1: {0: [A, A], 1: [B]}, 2:
	/// {0: [C]}}.
	/// </summary>
	private void _set_dict_info()
	{
		sGroupID = jEventCarnival.m_listEventInfo[0].m_sGroupID;
		List<Event_config> listEvtCnf = ConfigMgrHelper.GetEventList(sGroupID);
		int innerIdx = 0;
		byte byBeforeType = 0;
		for (int i = 0; i < listEvtCnf.Count; ++i)
		{
			if (listEvtCnf[i].EventType == 18)
			{
				continue;
			}

			short nDay = (short)listEvtCnf[i].CarnivalOpenDay;
			if (dictEvtInfo.ContainsKey(nDay))
			{
				if (listEvtCnf[i].EventType != byBeforeType)
				{
					innerIdx++;
				}
				if (dictEvtInfo[nDay].ContainsKey(innerIdx))
				{
					dictEvtInfo[nDay][innerIdx].Add(listEvtCnf[i]);
				}
				else
				{
					List<Event_config> config = new List<Event_config>();
					config.Add(listEvtCnf[i]);
					dictEvtInfo[nDay].Add(innerIdx, config);
				}
			}
			else
			{
				innerIdx = 0;
				List<Event_config> config = new List<Event_config>();
				config.Add(listEvtCnf[i]);

				Dictionary<int, List<Event_config>> dictConf = new Dictionary<int, List<Event_config>>();
				dictConf.Add(innerIdx, config);

				dictEvtInfo.Add(nDay, dictConf);
			}
			byBeforeType = (byte)listEvtCnf[i].EventType;
		}

		// Gives each new day, in config order, the next side tab title.
		short beforeJDay = -1;
		int vertIdx = 0;
		for (int i = 0; i < listEvtCnf.Count; ++i)
		{
			if (listEvtCnf[i].EventType == 18)
			{
				continue;
			}
			if (listEvtCnf[i].CarnivalOpenDay != beforeJDay)
			{
				textVert[vertIdx].text = STR.Get(listEvtCnf[i].TapTitle);
				vertIdx++;
			}
			beforeJDay = (short)listEvtCnf[i].CarnivalOpenDay;
		}

		// beforeJDay ends as the day of the last non-18 config; side tabs at or past that index
		// are hidden.
		for (int i = 0; i < btnEffVert.Length; ++i)
		{
			btnEffVert[i].gameObject.SetActive(i < beforeJDay);
		}
	}
	#endregion

	#region 보상 가능 순으로 정렬
	/// <summary>
	/// Orders unrewarded entries before rewarded ones, then achieved before unachieved, then by
	/// ascending step. For example, (not rewarded, achieved) comes before (not rewarded, not
	/// achieved), which comes before any rewarded entry.
	/// </summary>
	private void _sort_list()
	{
		jEventCarnival.m_listEventInfo.Sort(delegate(JEventBaseInfo x, JEventBaseInfo y)
		{
			if (x.m_bReward.CompareTo(y.m_bReward) == 1)
			{
				return 1;
			}
			if (x.m_bReward.CompareTo(y.m_bReward) == -1)
			{
				return -1;
			}

			if (x.m_bAchieve.CompareTo(y.m_bAchieve) == 1)
			{
				return -1;
			}
			if (x.m_bAchieve.CompareTo(y.m_bAchieve) == -1)
			{
				return 1;
			}

			if (x.m_byStep < y.m_byStep)
			{
				return -1;
			}
			if (x.m_byStep > y.m_byStep)
			{
				return 1;
			}

			return 0;
		});
	}
	#endregion
}
