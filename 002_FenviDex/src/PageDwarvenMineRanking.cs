/*
 * Shows the dwarven mine leaderboard and the reward tables per level bracket, switched by a
 * Rank/Reward tab pair and five bracket tabs. Awake reads the MineRanking_config list once and
 * groups adjacent entries with equal Level into runs. The Level of each run becomes a bracket's
 * upper bound and tab label. Start requests the top list for the bracket that holds the account
 * level. SetRankInfo then rebuilds the rank rows and the player's own summary, and selects the
 * matching bracket tab only on the first reply. After that, tab changes either request the ranking
 * again for the chosen bracket or rebuild the reward rows locally from the grouped config.
 */
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

public class PageDwarvenMineRanking : PageTiny
{
	private enum ETabType
	{
		Rank = 0,
		Reward = 1
	}

	private enum TabFloorType
	{
		First = 0,
		Second = 1,
		Third = 2,
		Fourth = 3,
		Five = 4
	}

	public static PageDwarvenMineRanking obj;

	private RectTransform rtScrollRect;

	private ScrollRect scrollRect;

	private RectTransform rtRewardScrollRect;

	private ScrollRect rewardScrollRect;

	private Transform trBottom;

	private ETabType m_eCurTabType;

	private TabFloorType m_eCurFloor;

	private Toggle toggle_tabRank;

	private Toggle toggle_tabReward;

	private Text m_txtTabRank;

	private Text m_txtTabReward;

	private Transform trMyRank;

	private Transform trNoRank;

	private Text m_txtMyRank;

	private Text m_txtMyGetGold;

	private Text m_txtMyGatherGold;

	private Text m_txtMyRobGold;

	private DynamicSlot mySlot;

	/// <summary>
	/// Bracket labels and toggles use the same index, 0 to 4, as levels and the dictRankInfos keys.
	/// </summary>
	private Text[] txtTab = new Text[5];

	private Toggle[] rtTabToggle = new Toggle[5];

	private LJMyMineInfo myRankInfo = new LJMyMineInfo();

	/// <summary>
	/// Upper level bound of each bracket, filled by initConfig.
	/// </summary>
	private int[] levels = new int[5];

	private Dictionary<int, List<MineRanking_config>> dictRankInfos = new Dictionary<int, List<MineRanking_config>>();

	/// <summary>
	/// Stays true until the first SetRankInfo. While it is true, ChangeFloorTabType only recolours
	/// labels and neither requests data nor rebuilds rows.
	/// </summary>
	private bool bFirstEnter = true;

	protected override void Awake()
	{
		base.Awake();
		SetCommonFrameInfo(STR.Get("UI0428"));
		Smart.BeginSearch(this);
		Smart.IN("Board/Panel");
		scrollRect = Smart.CHILD<ScrollRect>("ScrollGroup");
		rtScrollRect = Smart.CHILD<RectTransform>("ScrollGroup/ScrollRect");
		rewardScrollRect = Smart.CHILD<ScrollRect>("ScrollGroupReward");
		rtRewardScrollRect = Smart.CHILD<RectTransform>("ScrollGroupReward/ScrollRect");
		trBottom = Smart.CHILD<Transform>("Bottom");
		trMyRank = Smart.CHILD<Transform>("Bottom/my_rank");
		trNoRank = Smart.CHILD<Transform>("Bottom/norank");
		m_txtMyRank = Smart.CHILD<Text>("Bottom/my_rank/text_rank");
		m_txtMyGetGold = Smart.CHILD<Text>("Bottom/my_rank/get_gold");
		m_txtMyGatherGold = Smart.CHILD<Text>("Bottom/my_rank/gather_gold");
		m_txtMyRobGold = Smart.CHILD<Text>("Bottom/my_rank/rob_gold");
		mySlot = Smart.CHILD<DynamicSlot>("Bottom/my_rank/Slot");
		Smart.CHILD<Button>("Bottom/my_rank/BtnGet").onClick.AddListener(delegate
		{
			OnClickMyDraw();
		});
		Smart.OUT();
		toggle_tabRank = Smart.CHILD<Toggle>("Board/TabFriend");
		toggle_tabReward = Smart.CHILD<Toggle>("Board/TabRequest");
		m_txtTabRank = Smart.CHILD<Text>("Board/TabFriend/Text");
		m_txtTabReward = Smart.CHILD<Text>("Board/TabRequest/Text");
		txtTab[0] = Smart.CHILD<Text>("Board/TabGroupFilter/TabAll/Text");
		txtTab[1] = Smart.CHILD<Text>("Board/TabGroupFilter/TabSTR/Text");
		txtTab[2] = Smart.CHILD<Text>("Board/TabGroupFilter/TabDex/Text");
		txtTab[3] = Smart.CHILD<Text>("Board/TabGroupFilter/TabWIS/Text");
		txtTab[4] = Smart.CHILD<Text>("Board/TabGroupFilter/Tab5/Text");
		rtTabToggle[0] = Smart.CHILD<Toggle>("Board/TabGroupFilter/TabAll");
		rtTabToggle[1] = Smart.CHILD<Toggle>("Board/TabGroupFilter/TabSTR");
		rtTabToggle[2] = Smart.CHILD<Toggle>("Board/TabGroupFilter/TabDex");
		rtTabToggle[3] = Smart.CHILD<Toggle>("Board/TabGroupFilter/TabWIS");
		rtTabToggle[4] = Smart.CHILD<Toggle>("Board/TabGroupFilter/Tab5");
		initConfig();
		// Each label runs from the previous bound plus one up to its own bound; bounds 20 and 40
		// give "1-20" and "21-40".
		for (int i = 0; i < levels.Length; i++)
		{
			if (i == 0)
			{
				txtTab[i].text = "1-" + levels[i];
			}
			else
			{
				txtTab[i].text = levels[i - 1] + 1 + "-" + levels[i];
			}
		}
	}

	/// <summary>
	/// Expects a non-empty list in which equal Level values sit next to each other. runIndex
	/// indexes the five-element levels array, so a sixth distinct run throws. For example, Levels
	/// 20, 20, 40 produce keys 0 → [20, 20] and 1 → [40].
	/// </summary>
	private void initConfig()
	{
		ArrayList list = ConfigMgr.getInstance().getList<MineRanking_config>();
		MineRanking_config mineRanking_config = (MineRanking_config)list[0];
		List<MineRanking_config> runConfigs = new List<MineRanking_config>();
		int currentLevel;
		int readLevel;
		levels[0] = (readLevel = mineRanking_config.Level);
		currentLevel = readLevel;
		int runIndex = 0;
		for (int i = 0; i < list.Count; i++)
		{
			mineRanking_config = (MineRanking_config)list[i];
			if (mineRanking_config.Level == currentLevel)
			{
				runConfigs.Add(mineRanking_config);
				continue;
			}
			// A level change closes the current run. A copy is stored because runConfigs is cleared and
			// reused.
			dictRankInfos.Add(runIndex, new List<MineRanking_config>(runConfigs));
			runIndex++;
			runConfigs.Clear();
			levels[runIndex] = (readLevel = mineRanking_config.Level);
			currentLevel = readLevel;
			runConfigs.Add(mineRanking_config);
		}
		// The last run is never closed by a level change, so it is stored after the loop.
		dictRankInfos.Add(runIndex, new List<MineRanking_config>(runConfigs));
	}

	protected override void Start()
	{
		base.Start();
		ContainerSys.MusicContainer.single.Play("quantum");
		int bracketTop = 0;
		// Takes the first bound at or above the account level. If the level is above every bound,
		// 0 is sent.
		for (int i = 0; i < levels.Length; i++)
		{
			if (Info.accountLv <= levels[i])
			{
				bracketTop = levels[i];
				break;
			}
		}
		FenviDex.JNetClient.Obj.MineGetTopList_C2S(bracketTop);
	}

	public void SetRankInfo(List<LJMineTopInfo> MineTopList, LJMyMineInfo MyMineInfo, int floor)
	{
		myRankInfo = MyMineInfo;
		ClearList(0);
		// Forces the Rank view. It returns early when Rank is already current, which is the enum's
		// default, so no second request goes out in that case.
		ChangeTableType(0);
		int tabIndex = 0;
		// Finds the tab whose bound equals floor; if none matches, tab 0 is used.
		for (int i = 0; i < levels.Length; i++)
		{
			if (levels[i] == floor)
			{
				tabIndex = i;
				break;
			}
		}
		// Only the first reply moves the tab selection; later replies leave the user's choice in
		// place.
		if (bFirstEnter)
		{
			rtTabToggle[tabIndex].isOn = true;
			bFirstEnter = false;
		}
		float topMargin = 50f;
		float contentBottomY = 0f;
		int rowIndex = 0;
		foreach (LJMineTopInfo mineTop in MineTopList)
		{
			GameObject gameObject = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("DwarvenMineRankElt"));
			gameObject.name = "Elt" + rowIndex;
			DwarvenMineRankElt component = gameObject.GetComponent<DwarvenMineRankElt>();
			component.SetInfo(mineTop);
			RectTransform rectTransform = (RectTransform)gameObject.transform;
			rectTransform.SetParent(rtScrollRect);
			UtilSys.JUtil.InitTransform(rectTransform);
			// Rows hang from the top-centre anchor. Each starts 50 down, plus one row height and a
			// 7 gap per index; with 80-high rows, row 3 sits at y = -50 - 3 * 87 = -311. The
			// content height is the last row's depth plus another 50, so four such rows give 361,
			// and an empty list gives 0.
			float y = (0f - topMargin) - (float)rowIndex * (rectTransform.rect.height + 7f);
			rectTransform.anchorMin = new Vector2(0.5f, 1f);
			rectTransform.anchorMax = new Vector2(0.5f, 1f);
			rectTransform.anchoredPosition = new Vector2(0f, y);
			contentBottomY = rectTransform.anchoredPosition.y - topMargin;
			rowIndex++;
		}
		rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f - contentBottomY);
		PerformAfterSeconds(0f, delegate
		{
			scrollRect.verticalNormalizedPosition = 1f;
		});
		// A CurrentRank of 0 shows the no-rank panel and skips the summary. A CurrentRank of -1
		// shows the UI0237 string in place of a number.
		if (MyMineInfo.CurrentRank == 0)
		{
			trNoRank.gameObject.SetActive(true);
			trMyRank.gameObject.SetActive(false);
			return;
		}
		trNoRank.gameObject.SetActive(false);
		trMyRank.gameObject.SetActive(true);
		if (MyMineInfo.CurrentRank == -1)
		{
			m_txtMyRank.text = STR.Get("UI0237");
		}
		else
		{
			m_txtMyRank.text = MyMineInfo.CurrentRank.ToString();
		}
		m_txtMyGatherGold.text = MyMineInfo.CurrentHarvestGolds.ToString();
		m_txtMyRobGold.text = MyMineInfo.CurrentRobGolds.ToString();
		// The total is rob gold plus harvest gold; appending the empty string turns the sum into
		// text.
		m_txtMyGetGold.text = MyMineInfo.CurrentRobGolds + MyMineInfo.CurrentHarvestGolds + string.Empty;
		mySlot.SetUnitID(Info.jAccountInfo.m_sUnitID, 0, 0);
		mySlot.SetUnitLv((short)Info.accountLv);
		mySlot.SetBtnEnable(false);
	}

	private void OnClickMyDraw()
	{
		// A HistoryRank of 0 shows a message instead of opening the reward popup.
		if (myRankInfo.HistoryRank == 0)
		{
			PageMgr.AddSystemMessage("UI21948");
			return;
		}
		PageDwarvenMineReward pageDwarvenMineReward = (PageDwarvenMineReward)PageMgr.Add("PopupDwarvenMineReward");
		pageDwarvenMineReward.SetRewardInfo(myRankInfo);
	}

	public void SetMyRankInfo(bool IsDraw)
	{
		myRankInfo.IsReceive = IsDraw;
	}

	/// <summary>
	/// Choosing the tab that is already current does nothing. Rank asks the server again for the
	/// current bracket, while Reward rebuilds rows from the config. The active tab label turns dark
	/// and the other white.
	/// </summary>
	public void ChangeTableType(int type)
	{
		ETabType eTabType = (ETabType)type;
		if (eTabType == m_eCurTabType)
		{
			return;
		}
		m_eCurTabType = eTabType;
		switch (eTabType)
		{
		case ETabType.Rank:
			scrollRect.gameObject.SetActive(true);
			trBottom.gameObject.SetActive(true);
			rewardScrollRect.gameObject.SetActive(false);
			FenviDex.JNetClient.Obj.MineGetTopList_C2S(levels[(int)m_eCurFloor]);
			break;
		default:
			scrollRect.gameObject.SetActive(false);
			trBottom.gameObject.SetActive(false);
			rewardScrollRect.gameObject.SetActive(true);
			set_reward_list((int)m_eCurFloor);
			break;
		}
		m_txtTabRank.color = ((eTabType == ETabType.Rank) ? new Color(0.18f, 0.078f, 0.075f) : new Color(1f, 1f, 1f));
		m_txtTabReward.color = ((eTabType == ETabType.Reward) ? new Color(0.18f, 0.078f, 0.075f) : new Color(1f, 1f, 1f));
		SetTabTangleShow(toggle_tabRank);
		SetTabTangleShow(toggle_tabReward);
	}

	/// <summary>
	/// The type is used as the key into dictRankInfos; a bracket with no stored run throws
	/// KeyNotFoundException.
	/// </summary>
	private void set_reward_list(int type)
	{
		ClearList(1);
		float topMargin = 50f;
		float contentBottomY = 0f;
		int rowIndex = 0;
		List<MineRanking_config> list = dictRankInfos[type];
		for (int i = 0; i < list.Count; i++)
		{
			GameObject gameObject = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("DwarvenMineRewardElt"));
			gameObject.name = "Elt" + rowIndex;
			DwarvenMineRewardElt component = gameObject.GetComponent<DwarvenMineRewardElt>();
			component.SetInfo(list[i]);
			RectTransform rectTransform = (RectTransform)gameObject.transform;
			rectTransform.SetParent(rtRewardScrollRect);
			UtilSys.JUtil.InitTransform(rectTransform);
			float y = (0f - topMargin) - (float)rowIndex * (rectTransform.rect.height + 7f);
			rectTransform.anchorMin = new Vector2(0.5f, 1f);
			rectTransform.anchorMax = new Vector2(0.5f, 1f);
			rectTransform.anchoredPosition = new Vector2(0f, y);
			contentBottomY = rectTransform.anchoredPosition.y - topMargin;
			rowIndex++;
		}
		rtRewardScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f - contentBottomY);
		PerformAfterSeconds(0f, delegate
		{
			rewardScrollRect.verticalNormalizedPosition = 1f;
		});
	}

	public void ChangeFloorTabType(int type)
	{
		TabFloorType tabFloorType = (TabFloorType)type;
		if (tabFloorType == m_eCurFloor)
		{
			return;
		}
		// Labels are recoloured before the first-enter check, so the highlight shows even when no
		// data is requested.
		for (int i = 0; i < txtTab.Length; i++)
		{
			if (!(txtTab[i] == null))
			{
				txtTab[i].color = ((i == type) ? new Color(0.18f, 0.078f, 0.075f) : new Color(1f, 1f, 1f));
			}
		}
		m_eCurFloor = tabFloorType;
		if (bFirstEnter)
		{
			return;
		}
		if (m_eCurTabType == ETabType.Rank)
		{
			FenviDex.JNetClient.Obj.MineGetTopList_C2S(levels[type]);
		}
		else
		{
			set_reward_list(type);
		}
	}

	/// <summary>
	/// The img_tangle child stays visible only while its toggle is on.
	/// </summary>
	private void SetTabTangleShow(Toggle toggle)
	{
		if (toggle == null)
		{
			return;
		}
		GameObject gameObject = toggle.transform.FindChild("img_tangle").gameObject;
		if (gameObject != null)
		{
			gameObject.SetActive(toggle.isOn);
		}
	}

	/// <summary>
	/// Type 0 clears the rank rows; any other value clears the reward rows. Children are destroyed
	/// from last to first, and the content height is reset to 0.
	/// </summary>
	private void ClearList(int type)
	{
		if (type == 0)
		{
			for (int childIndex = rtScrollRect.childCount - 1; childIndex >= 0; childIndex--)
			{
				Object.Destroy(rtScrollRect.GetChild(childIndex).gameObject);
			}
			rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
			return;
		}
		for (int rewardChildIndex = rtRewardScrollRect.childCount - 1; rewardChildIndex >= 0; rewardChildIndex--)
		{
			Object.Destroy(rtRewardScrollRect.GetChild(rewardChildIndex).gameObject);
		}
		rtRewardScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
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
