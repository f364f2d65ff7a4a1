/*
 * Builds a replay screen for story talk scenes. On wake it groups each replay config that has at
 * least one talk group into chapters, keyed by the chapter of its dungeon. On start it lays out
 * one chapter entry per group and clicks the first one. SetTalkList rebuilds the talk rows for a
 * chapter, and TalkReplay plays each unlocked talk group of one config in turn behind a screen
 * fade. The coroutine and GoNextTalkBox share the nextTalkBox flag, which decides when the
 * coroutine moves on.
 */
using FastBuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class PageTalkPlayer : PageTiny
{
    /// <summary>
    /// Set to this page in OnEnable and cleared in OnDestroy.
    /// </summary>
    public static PageTalkPlayer obj;

    public GameObject m_objChapterElt;
    public GameObject m_objTalkElt;
    public RectTransform m_rtChapterList;
    public RectTransform m_rtTalkList;
    public ScrollRect m_scrChapterList;
    public ScrollRect m_scrTalkList;
    public Text m_txtChapterName;
    public int playStoryGroup;
    public GameObject prefabScreenFading;
    public bool start;
    /// <summary>
    /// Talk entry being replayed: marked selected while TalkReplay runs and cleared when it
    /// finishes.
    /// </summary>
    private TalkStoryElt cur_elt;
    /// <summary>
    /// Chapter whose talk group list holds the current story history value; passed to every chapter
    /// entry, and stays 0 when none matches.
    /// </summary>
    private short lastChapterID;
    private TalkChapterElt m_curTalkChapterElt;
    /// <summary>
    /// Set by GoNextTalkBox and reset before each talk box starts; TalkReplay polls it every frame.
    /// </summary>
    bool nextTalkBox = false;

    /// <summary>
    /// Chapter ID to replay configs in config-list order; filled once in Awake and read by
    /// SetChapterList.
    /// </summary>
    private Dictionary<short, List<TalkBoxReplay_config>> m_talkChapterGroup =
        new Dictionary<short, List<TalkBoxReplay_config>>();

    /// <summary>
    /// Drops every command while ScreenFading reports a fade in progress; otherwise defers to
    /// PageTiny.
    /// </summary>
    public override void ExcuteCommand(string cmd)
    {
        if (ScreenFading.obj && ScreenFading.obj.IsFading())
        {
            return;
        }

        base.ExcuteCommand(cmd);
    }


    public void GoNextTalkBox()
    {
        nextTalkBox = true;
    }

    /// <summary>
    /// Moves the selection to curChapterElt and deselects the previous entry only when it differs,
    /// so clicking the same chapter again keeps it selected; then rebuilds the talk rows from its
    /// talks.
    /// </summary>
    public void SetTalkList(TalkChapterElt curChapterElt)
    {
        if (m_curTalkChapterElt != null && m_curTalkChapterElt != curChapterElt)
        {
            m_curTalkChapterElt.select = false;
        }
        m_curTalkChapterElt = curChapterElt;

        m_txtChapterName.text = curChapterElt.chapterName;
        m_curTalkChapterElt.select = true;

        //Clear
        for (int i = 0; i < m_rtTalkList.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay stable during this loop.
            if (m_rtTalkList.transform.GetChild(i) != null)
                Destroy(m_rtTalkList.transform.GetChild(i).gameObject);
        }

        int iCount = 0;
        float fBottomHeight = 0f;
        foreach (TalkBoxReplay_config tbc in curChapterElt.talks)
        {
            // Configs with no talk groups get no row and don't advance iCount, so the rows stay
            // contiguous.
            if (TalkBoxMgr.single.GetTalkGroupIDList(tbc).Count <= 0)
                continue;

            GameObject gm = ContainerSys.ContainerMonitor.Instantiate<GameObject>(m_objTalkElt);
            gm.name = "TalkElt" + iCount;
            RectTransform t = (RectTransform)gm.transform;
            t.SetParent(m_rtTalkList.transform);
            t.InitTransform();
            t.anchorMin = new Vector2(0.5f, 1);
            t.anchorMax = new Vector2(0.5f, 1);
            // Rows stack down from the top anchor with a 4-unit margin; with a row height of 60,
            // row 0 is centred at y = -34 and row 1 at -94.
            t.anchoredPosition = new Vector2(-21, -4 - t.rect.height / 2 - t.rect.height * iCount);

            TalkStoryElt elt = t.GetComponent<TalkStoryElt>();
            elt.SetInfo(tbc);

            // Bottom edge of the latest row; row 1 at -94 with height 60 gives -124.
            fBottomHeight = t.anchoredPosition.y - t.rect.height / 2;
            ++iCount;
        }
        // Content height becomes the negated bottom edge (124 in the example), or 0 when no row
        // was added; the list then scrolls to the top.
        m_rtTalkList.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fBottomHeight);
        m_scrTalkList.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Coroutine that plays the talk groups of talkGroupCfg in order. One fade object lives for the
    /// whole run and is destroyed at the end. elt takes over the selection from the previous entry.
    /// </summary>
    public IEnumerator TalkReplay(TalkBoxReplay_config talkGroupCfg, TalkStoryElt elt)
    {
        if (null == talkGroupCfg)
            yield break;

        var objFading = ContainerSys.ContainerMonitor.Instantiate<GameObject>(prefabScreenFading);
        objFading.name = objFading.name.Replace("(Clone)", string.Empty);

        if (cur_elt != null)
        {
            cur_elt.isSelected = false;
        }
        cur_elt = elt;
        cur_elt.isSelected = true;

        PageTalkBox talkBox = null;
        int iCount = 0;
        // Number of boxes expected to play, used in the "n/total" label and to stop after the last
        // one.
        int iTalkTotalCount = TalkBoxMgr.single.GetEnableTalkCount(talkGroupCfg, Info.storyHistory.GetStoryHistory());

        foreach (short groupID in TalkBoxMgr.single.GetTalkGroupIDList(talkGroupCfg))
        {
            //跳过尚未解锁的剧情
            if (groupID > Info.storyHistory.GetStoryHistory() && groupID < 10000)
            {
                // Only IDs below 10000 that are above the story history value are skipped; IDs of
                // 10000 or more always play.
                continue;
            }
            // Cleared before each box so that a GoNextTalkBox call made for the previous box can't
            // skip this one.
            nextTalkBox = false;
            // The second of three boxes reads "2/3".
            string strProgress = (iCount + 1).ToString() + "/" + iTalkTotalCount.ToString();
            talkBox = PageMgr.StartTalkBox(groupID, -1, true, strProgress);
            yield return new WaitForSeconds(0.5f);

            ScreenFading.obj.FadeOut();
            // Stays here until GoNextTalkBox is called or the box reference becomes null.
            while (!nextTalkBox && talkBox != null)
            {
                yield return null;
            }

            iCount++;
            // After the last expected box the loop ends without fading in, and that box stays up
            // until the removal below.
            if (iCount == iTalkTotalCount)
            {
                break;
            }

            // Starts the FadeIn and waits half a second before the finished box is removed.
            ScreenFading.obj.FadeIn();
            yield return new WaitForSeconds(0.5f);

            if (talkBox)
            {
                PageMgr.RemoveTop(talkBox);
            }

            // Waits until the removed box is gone before the next group starts.
            while (talkBox)
            {
                yield return null;
            }
        }

        // Removes the last box, whether the loop ended by break or ran out of groups.
        if (talkBox)
        {
            PageMgr.RemoveTop(talkBox);
        }

        cur_elt.isSelected = false;
        cur_elt = null;
        Destroy(objFading);
    }

    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(false);
        ArrayList talkReplayList = ConfigMgr.getInstance().getList<TalkBoxReplay_config>();
        foreach (TalkBoxReplay_config talkReplayCfg in talkReplayList)
        {
            List<int> talkGroupIDList = TalkBoxMgr.single.GetTalkGroupIDList(talkReplayCfg);
            if (talkGroupIDList.Count == 0)
            {
                continue;
            }

            // Each config maps to the chapter of its Dungeon_config entry, or to chapter 0 when
            // it is missing.
            short nChapterID = 0;
            Dungeon_config cfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(talkReplayCfg.Dungeon);
            if (cfg != null)
            {
                nChapterID = (short)cfg.ChapterID;
            }

            List<TalkBoxReplay_config> curChapter;
            if (!m_talkChapterGroup.TryGetValue(nChapterID, out curChapter))
            {
                curChapter = new List<TalkBoxReplay_config>();
                m_talkChapterGroup.Add(nChapterID, curChapter);
            }
            curChapter.Add(talkReplayCfg);

            // If several configs contain the current story history value, the last one in list
            // order sets lastChapterID.
            if (talkGroupIDList.IndexOf(Info.storyHistory.GetStoryHistory()) != -1)
            {
                lastChapterID = nChapterID;
            }
        }
    }

    protected override void OnDestroy()
    {
        obj = null;

        base.OnDestroy();
    }

    protected override void Start()
    {
        base.Start();

        // The chapter list reads m_talkChapterGroup, which Awake has already filled.
        SetChapterList();
    }

    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// One entry per chapter, using the same row layout as SetTalkList but offset -19 horizontally.
    /// </summary>
    void SetChapterList()
    {
        int iCount = 0;
        float fBottomHeight = 0f;
        //set list
        foreach (var item in m_talkChapterGroup)
        {
            GameObject gm = ContainerSys.ContainerMonitor.Instantiate<GameObject>(m_objChapterElt);
            gm.name = "ChapterElt" + iCount;
            RectTransform t = (RectTransform)gm.transform;
            t.SetParent(m_rtChapterList.transform);   //RectTransform.transform
            t.InitTransform();
            t.anchorMin = new Vector2(0.5f, 1);
            t.anchorMax = new Vector2(0.5f, 1);
            t.anchoredPosition = new Vector2(-19, -4 - t.rect.height / 2 - t.rect.height * iCount);

            TalkChapterElt elt = t.GetComponent<TalkChapterElt>();
            elt.SetInfo(item.Key, item.Value, lastChapterID);

            // Only the first entry created is stored and clicked; later entries skip this step.
            if (m_curTalkChapterElt == null)
            {
                m_curTalkChapterElt = elt;
                elt.OnClick();
            }

            fBottomHeight = t.anchoredPosition.y - t.rect.height / 2;
            ++iCount;
        }
        m_rtChapterList.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fBottomHeight);
        m_scrChapterList.verticalNormalizedPosition = 1f;
    }
}
