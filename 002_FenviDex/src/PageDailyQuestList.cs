/*
 * Shows a scroll list of quests built by SetList, and a liveness bar from 0 to 100 with reward
 * markers placed at each Liveness_config threshold. SetLivenessData sets the points and the list
 * of claimed rewards, and RefreshDrawReward adds one claim and redraws the markers. While the page
 * is enabled, TaskDataMgr.IsAutoGetMainLineReward is switched off; OnDestroy restores the value
 * saved in OnEnable. The static obj points to the enabled instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using ContainerSys;
using FastBuf;
using JDict;
using UnityEngine.UI;
using Proto;
using UtilSys;

public class PageDailyQuestList : PageTiny
{
    public static PageDailyQuestList obj;

    /// <summary>
    /// Liveness points after clamping to 100.
    /// </summary>
    int nCurPoint;
    bool m_Before_TaskDataIsAutoGetReward;

    private List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>> listQuestInfo = new List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>>();

    private List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>> listMainLineQuestInfo = new List<KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>>();

    private Dictionary<int, LivenessRewardElt> dictLivenessReward = new Dictionary<int, LivenessRewardElt>();

    public GameObject objWaiting;
    public RectTransform rtScrollRect;
    public ScrollRect scrollRect;
    public Text textEmpty;
    public RectTransform rtActivity;
    public Text txtLiveness;
    public RectTransform rtProgress;
    public RectTransform rtArrow;

    /// <summary>
    /// 1-based reward indices already claimed.
    /// </summary>
    List<int> listAlreadyGet = new List<int>();

    /// <summary>
    /// An empty dictionary shows the empty text and returns before ClearList, so any existing
    /// elements stay.
    /// </summary>
    public void SetList(Dictionary<short, JClass.JQuestInfo> dictList)
    {
        objWaiting.SetActive(false);

        textEmpty.gameObject.SetActive(dictList.Count <= 0);

        if (dictList.Count <= 0)
        {
            textEmpty.text = STR.Get(Info.bShowDailyQuest ? "UI1042" : "UI1041");
            return;
        }

        ClearList();

        listQuestInfo = Info.SortDailyQuestList(dictList);

        // ClearList has just set the content height to 0, so this works out to 42. It serves as
        // the top offset and as the bottom margin.
        float nHeight = rtScrollRect.rect.height * 0.5f + 42;

        float nRtrnAnchor = 0;

        // Pads the list to at least four rows with blank quest entries whose quest info is null.
        while (listQuestInfo.Count < 4)
        {
            listQuestInfo.Add(new KeyValuePair<JDictQuestInfo, JClass.JQuestInfo>(new JDictQuestInfo(), null));
        }

        int idx = 0;
        foreach (KeyValuePair<JDictQuestInfo, JClass.JQuestInfo> data in listQuestInfo)
        {
            JDictQuestInfo qInfo = data.Key;
            JClass.JQuestInfo info = data.Value;

            // Quest 30 gets no row; idx does not advance, so the rows stay contiguous.
            if (qInfo != null && qInfo.m_sQuestID == 30)
            {
                continue;
            }

            GameObject elt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DailyQuestElt"));
            elt.name = "Elt" + idx;

            DailyQuestElt eltBehave = elt.GetComponent<DailyQuestElt>();
            eltBehave.SetQuestInfo(qInfo, info);
            eltBehave.SetTutoTag(idx+1);

            RectTransform eltRect = (RectTransform)elt.transform;

            eltRect.SetParent(rtScrollRect);
            eltRect.InitTransform();

            float x = 30;
            // With a row height of 120, rows sit at y = -42, -169, -296 and -423. The last one
            // gives nRtrnAnchor = -465, so the content height is 465.
            float y = -nHeight - (idx * (eltRect.rect.height + 7));
            eltRect.anchorMin = new Vector2(0.5f, 1f);
            eltRect.anchorMax = new Vector2(0.5f, 1f);
            eltRect.anchoredPosition = new Vector2(x, y);

            nRtrnAnchor = eltRect.anchoredPosition.y - nHeight;
            idx++;
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -nRtrnAnchor);
        scrollRect.verticalNormalizedPosition = 1f;

        if (Info.bShowDailyQuest)
        {
            rtActivity.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reuses the cached marker for index if there is one, or creates and caches it. It then places
    /// the marker at the threshold of config entry index + 1; for example, a width of 600 and
    /// Liveness 40 give x = 240.
    /// </summary>
    private LivenessRewardElt GetLivenessRewardElt(int index) {
        GameObject elt=null;
        LivenessRewardElt livenessRewardElt;

        if (dictLivenessReward.ContainsKey(index))
        {
            dictLivenessReward[index].gameObject.SetActive(true);
            livenessRewardElt = dictLivenessReward[index];
            elt = livenessRewardElt.gameObject;
        }
        else {
            elt = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("LivenessRewardElt"));
            elt.name = "RewardElt" + index.ToString("000");
            livenessRewardElt = elt.GetComponent<LivenessRewardElt>();
            dictLivenessReward.Add(index,livenessRewardElt);
        }

        RectTransform eltRect = (RectTransform)elt.transform;
        eltRect.SetParent(rtProgress.parent);
        eltRect.InitTransform();
        float maxWidth = ((RectTransform)rtProgress.parent).rect.width;

        Liveness_config livenessCfg = ConfigMgr.getInstance().getByEntry<Liveness_config>(index + 1);

        // A missing config returns null after the marker has already been created and shown.
        if (livenessCfg == null)
        {
            return null;
        }

        float offsetX = maxWidth * (livenessCfg.Liveness / 100.0f);
        eltRect.anchoredPosition =new Vector2(offsetX,-5.9f);

        return livenessRewardElt;
    }

    /// <summary>
    /// Points above 100 are clamped to 100. The bar width is (parent width - 4) * points / 100, so
    /// 50 points on a parent 604 wide gives 300. The arrow is placed at the same x.
    /// </summary>
    public void SetLivenessData(int nCurPoint,List<int> AlreadyAwardList)
    {
        if(nCurPoint>100)
        {
            nCurPoint = 100;
        }

        // Keeps the caller's list itself, so RefreshDrawReward adds to that same list.
        listAlreadyGet = AlreadyAwardList;

        this.nCurPoint = nCurPoint;

        txtLiveness.text = nCurPoint + "/" + 100;
        float maxWidth = ((RectTransform)rtProgress.parent).rect.width-4;
        float width = maxWidth * (nCurPoint / 100.0f) ;
        rtArrow.anchoredPosition = new Vector3(width, -24, 0);
        rtProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);

        SetLivenessRewardItemData();
    }

    /// <summary>
    /// nIndex is 1-based, like the entries in listAlreadyGet; duplicates are ignored.
    /// </summary>
    public void RefreshDrawReward(int nIndex)
    {
        if (!listAlreadyGet.Contains(nIndex))
        {
            listAlreadyGet.Add(nIndex);
        }

        SetLivenessRewardItemData();
    }

    /// <summary>
    /// Config position i corresponds to marker i, to config entry i + 1 and to claim index i + 1.
    /// </summary>
    private void SetLivenessRewardItemData()
    {
        ArrayList list = ConfigMgr.getInstance().getList<Liveness_config>();
        Liveness_config config;
        bool bDrawFlag = false;
        for (int i = 0; i < list.Count; ++i)
        {
            config = (Liveness_config)list[i];
            if (config == null)
            {
                continue;
            }
            if (listAlreadyGet.Contains(i+1))
            {
                bDrawFlag = true;

            }
            else {
                bDrawFlag = false;
            }
            LivenessRewardElt reward=  GetLivenessRewardElt(i);
            if (reward)
            {
                reward.SetLivenessReward(i + 1, nCurPoint, bDrawFlag);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The title, and the tutorial tag for daily mode, depend on Info.bShowDailyQuest at the
        // moment Awake runs.
        string s = Info.bShowDailyQuest ? "UI0031" : "UI0030";
        SetCommonFrameInfo(STR.Get(s), "default");
        if (Info.bShowDailyQuest)
        {
            this.gameObject.AddComponent<TutorialTag>().SetTag("PageQuestDaily");
        }

        textEmpty.gameObject.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        TaskDataMgr.IsAutoGetMainLineReward = m_Before_TaskDataIsAutoGetReward;

        if (obj == this)
        {
            obj = null;
        }
    }

    private void ClearList()
    {
        listQuestInfo.Clear();

        for (int i = 0; i < rtScrollRect.childCount; ++i)
        {
            Destroy(rtScrollRect.GetChild(i).gameObject);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
    }

    private void OnEnable()
    {
        m_Before_TaskDataIsAutoGetReward = TaskDataMgr.IsAutoGetMainLineReward;
        TaskDataMgr.IsAutoGetMainLineReward = false;
        obj = this;
    }
}
