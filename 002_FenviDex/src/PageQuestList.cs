/*
 * Builds the quest list page from server progress. SetList takes the quest progress keyed by quest
 * ID. SortList merges it with every quest definition in QuestMgr that the account level unlocks
 * and orders the entries by unclaimed steps. SetList then instantiates one QuestElt row per entry,
 * stacked downward inside rtScrollRect, and sizes the content to fit. Info.bShowDailyQuest picks
 * daily or main mode, which changes the title, the empty text, the scroll height and the activity
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PageQuestList : PageTiny
{
	public static PageQuestList				obj;
	public GameObject						objWaiting;
	public RectTransform					rtScrollRect;
	public ScrollRect						scrollRect;
	public Text								textEmpty;
	public RectTransform					rtActivity;
	public Text								txtLiveness;
	public RectTransform					rtProgress;
	public Button[]							btnRewards;

	int										nCurPoint;

	/// <summary>
	/// Each entry pairs a quest definition with its progress record. A null Value means the server
	/// sent no progress for that quest, and padding entries carry a blank definition.
	/// </summary>
	List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>>			listQuestInfo = new List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>>();
	List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>>           listMainLineQuestInfo = new List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>>();

	Dictionary<int, LivenessRewardElt>		dictLivenessReward = new Dictionary<int, LivenessRewardElt>();
	List<int>								listAlreadyGet = new List<int>();

	public void SetList (Dictionary<short, JClass.JQuestInfo> dictList)
	{
		objWaiting.SetActive(false);
		// On an empty dictionary only the empty text changes; the early return skips ClearList, so
		// rows built by an earlier call stay in place.
		textEmpty.gameObject.SetActive(dictList.Count <= 0);

		if (dictList.Count <= 0)
		{
			if (Info.bShowDailyQuest)
				textEmpty.text = STR.Get("UI1042"); // 오늘의 퀘스트에 대한 내용이 존재하지 않음 
			else
				textEmpty.text = STR.Get("UI1041"); // 메인 퀘스트에 대한 내용이 존재하지 않음 
			return;
		}

		// Must run before SortList, because SortList appends to listQuestInfo rather than
		// replacing it.
		ClearList();
		SortList(dictList);

		// 나열.. 
		float fStartY = this.rtScrollRect.rect.height * 0.5f + 42f;
		float fMaxY = 0f;

		// Pads to at least four entries so the page shows at least four rows, apart from entries
		// skipped below.
		while (listQuestInfo.Count < 4)
		    listQuestInfo.Add(new KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>(new JDictQuestInfo(), null));

        int nCount = 0;

        foreach (KeyValuePair<JDictQuestInfo, JClass.JQuestInfo> kvp in listQuestInfo)
        {
			JDictQuestInfo jDictQuestInfo = kvp.Key;
			JClass.JQuestInfo questInfo = kvp.Value;

			// Skipped entries do not advance nCount, so the remaining rows close up without a gap.
			if (jDictQuestInfo != null && jDictQuestInfo.m_sQuestID == 30)
				continue;

			GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("QuestElt"));
			go.name = "Elt" + nCount;
			var script = go.GetComponent<QuestElt>();

            script.SetQuestInfo(jDictQuestInfo, questInfo);
            
            RectTransform rt = go.transform as RectTransform;
            rt.SetParent(rtScrollRect);
            rt.InitTransform();

            float fPosX = 12f;
            // Rows step down by row height plus 7. With fStartY 342 and height 100, row 0 sits at
            // y -342 and row 1 at -449.
            float fPosY = -fStartY - (nCount * (rt.rect.height + 7f));
            rt.anchorMin = new Vector2(0.5f, 1f);
            rt.anchorMax = new Vector2(0.5f, 1f);
            rt.anchoredPosition = new Vector2(fPosX, fPosY);

            // Ends as the last row's y minus fStartY; for the example above that is -449 - 342 =
            // -791, which becomes a content height of 791 below.
            fMaxY = rt.anchoredPosition.y - fStartY;
            
            nCount++;
        }

        // If every entry was skipped, fMaxY stays 0 and the content height becomes zero.
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fMaxY);

		scrollRect.verticalNormalizedPosition = 1f;

		if (Info.bShowDailyQuest)
		{
			// Only daily mode shrinks the scroll view to 420 and shows the activity panel; main
			// mode leaves both as they are.
			scrollRect.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 420f);
			rtActivity.gameObject.SetActive(true);
		}
	}

	protected override void Awake()
	{
		base.Awake();

		var strTitle = Info.bShowDailyQuest ? "UI0031" : "UI0030"; // 오늘의 퀘스트 / 퀘스트
        SetCommonFrameInfo(STR.Get(strTitle), "default", null, false, true);

		if (Info.bShowDailyQuest)
			gameObject.AddComponent<TutorialTag>().SetTag("PageQuestDaily");

		textEmpty.gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (obj == this)
			obj = null;
	}

    void ClearList()
    {
		listQuestInfo.Clear();

		// Destroy is deferred to the end of the frame, so childCount stays the same during the
		// loop and every child index is visited.
		for (int i = 0 ; i < this.rtScrollRect.childCount ; ++i)
			Destroy(this.rtScrollRect.GetChild(i).gameObject);

        this.rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0f);
    }

	void OnEnable()
	{
		obj = this;
	}

	private void SortList(Dictionary<short, JClass.JQuestInfo> dictList) 
    {
		if (Info.bShowDailyQuest)
		{
			// do nothing
		}
		else
		{
			// Main mode resets the reward flag here and sets it in the loop below; daily mode
			// never changes it.
			Info.isGetRewardQuest = false;
		}
		
        foreach (var item in QuestMgr.getInstance().m_dictQuest)
        {
            // Quests above the account level are left out entirely, even when progress exists for
            // them.
            if (item.Value.m_sLimitLv > Info.accountLv)
                continue;
            
            if (dictList.TryGetValue(item.Key, out JClass.JQuestInfo qi))
            {
                // A quest whose rewarded step equals its step count is fully claimed and dropped.
                // Quests missing from dictList still get added, with qi null.
                if (item.Value.m_dictStep.Count == qi.m_byRewardStep)
                    continue;

				// 보상 해줘야해! 
                if (qi.m_byStep - qi.m_byRewardStep > 1)
                {
					if (!Info.bShowDailyQuest)
						Info.isGetRewardQuest = true;
				}
            }
            
            var pair = new KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>(item.Value, qi);
            listQuestInfo.Add(pair);
        }

        // Sorts in descending order of m_byStep - m_byRewardStep, with null progress counting as
        // 0. A quest at step 3 with reward 1 (value 2) comes before step 2 with reward 1 (value
        // 1). List.Sort is not stable, so ties have no fixed order.
        listQuestInfo.Sort((KeyValuePair<JDictQuestInfo, JClass.JQuestInfo> x, KeyValuePair<JDictQuestInfo, JClass.JQuestInfo> y) 
            =>
            {
                int nStepX = 0;

                if (x.Value != null)
                    nStepX = x.Value.m_byStep - x.Value.m_byRewardStep;

                int nStepY = 0;

                if (y.Value != null)
                    nStepY = y.Value.m_byStep - y.Value.m_byRewardStep;

                if (nStepX > nStepY)
                    return -1;
                else if (nStepX < nStepY)
                    return 1;

                return 0;
            });

		SortMainLineQuestList(dictList);
    }

	void SortMainLineQuestList(Dictionary<short, JClass.JQuestInfo> dictList)
	{
		listMainLineQuestInfo.Clear();
		listMainLineQuestInfo.Sort((
		    KeyValuePair<JDictQuestInfo, JClass.JQuestInfo> x, KeyValuePair<JDictQuestInfo, JClass.JQuestInfo> y) =>
			{
				int nStepX = 0;

				if (x.Value != null)
					nStepX = x.Value.m_byStep - x.Value.m_byRewardStep;

				int nStepY = 0;

				if (y.Value != null)
					nStepY = y.Value.m_byStep - y.Value.m_byRewardStep;

				if (nStepX > nStepY)
					return -1;
				else if (nStepX < nStepY)
					return 1;

				return 0;
			});

		// Finds the smallest quest ID in the list. The value -1 means none has been seen yet and
		// stays -1 when the list is empty.
		short sLastSubquestIndex = -1;
		foreach (var kvp in listMainLineQuestInfo)
		{
			if (sLastSubquestIndex == -1)
			{
				sLastSubquestIndex = kvp.Key.m_sQuestID;
			}
			else if (sLastSubquestIndex > kvp.Key.m_sQuestID)
			{
				sLastSubquestIndex = kvp.Key.m_sQuestID;
			}
		}

		int nStep = -1;
		bool bReward = false;
		int nCurValue = -1;

		int nRewardStep = 0;

		foreach (var item in listMainLineQuestInfo)
		{
			if (item.Key.m_sQuestID == sLastSubquestIndex)
			{
				// A quest with no progress record is treated as step 1, value 1, with nothing to
				// reward.
				if (item.Value == null)
				{
					nStep = 1;
					bReward = false;
					nCurValue = 1;
					nRewardStep = 0;
					break;
				}

				// When progress is more than one step past the last reward, the step reported is
				// the first unclaimed one. For example, step 4 with reward 1 gives nStep 2 and
				// bReward true.
				if (item.Value.m_byStep - item.Value.m_byRewardStep > 1)
				{
					nStep = item.Value.m_byRewardStep + 1;
					nRewardStep = item.Value.m_byRewardStep;
					bReward = true;
				}
				else
				{
					nStep = item.Value.m_byStep;
					bReward = false;
					nRewardStep = item.Value.m_byRewardStep;
				}

				nCurValue = item.Value.m_nCurValue;
				break;
			}
		}

		var qi = new JClass.JQuestInfo();
		qi.m_sQuestID = sLastSubquestIndex;
		qi.m_byStep = (byte)nStep;
		qi.m_byRewardStep = (byte)nRewardStep;
		qi.m_nCurValue = nCurValue;
	}
}
