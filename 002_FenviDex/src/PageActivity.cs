/*
 * Runs the activity page: a tab list made of one daily sign-in entry plus each activity, and a
 * detail area that shows either the sign-in grid or the selected activity's item rows. SetActivity
 * takes the activity dictionary, sorts each activity's items and the IDs, adds -1 in front as the
 * sign-in entry, and rebuilds the UI. Clicking a tab sets m_nSelectedIndex and
 * m_nSelectedActivityID. SetActiveDetail then shows one panel, and the first time sign-in is
 * picked it asks the server for sign-in data, which comes back through SetSignInfo. Reward replies
 * arrive in GetReward, which updates the item's state, sorts again and rebuilds. The static obj
 * lets the detail rows reach the live page.
 */
using UnityEngine;
using ContainerSys;
using JClass;
using System.Collections.Generic;
using UnityEngine.UI;
using UtilSys;

public class PageActivity : PageTiny
{
    /// <summary>
    /// Set by SetSignInfo and read by the sign-in helpers, so they assume it is not null.
    /// </summary>
    JAttendInfo signInfo;
    
    MoneyInfo m_moneyInfoCubic;
    MoneyInfo m_moneyInfoGold;

    Text m_txtActiveEmpty;
    ScrollRect m_scrollRectActive;
    Transform m_trActiveContent;

    ScrollRect m_scrollRectActiveDetail;
    Transform m_trActiveDetailContent;
    Image m_imgActiveDetail;

    Dictionary<int, LJActivity> m_dictActivity;
    List<int> m_listActivityIDs;
    /// <summary>
    /// Holds the sign-in elements built by InitSignReward, so their effects can be hidden in
    /// OnDisable and shown again in OnEnable.
    /// </summary>
    private List<DailySignElt> listElt = new List<DailySignElt>();
    List<ActivityTitleItem> m_activityTitleItemList = new List<ActivityTitleItem>();
    LJActivityType m_eActivityType;
    /// <summary>
    /// The value -1 stands for the daily sign-in entry, and any other value is a key into
    /// m_dictActivity.
    /// </summary>
    int m_nSelectedActivityID = -1;
    int m_nSelectedIndex;
    public LJActivity curSelLJActivityData;
    /// <summary>
    /// Horizontal and vertical steps of the sign-in grid.
    /// </summary>
    float rewardGap = 88;
    float rewardHeightGap = 87;
    Transform m_trActiveDetail;

    Transform m_trSign;
    public static int requestData;
    ActivityTitleItem m_signInItem;
    Image imgSignNumber;
    RectTransform rtRewContainer;
    Button btnSign;
    Text textBtnSign;

    
    /// <summary>
    /// Makes sure the daily sign-in request is sent only the first time the sign-in entry is shown.
    /// </summary>
    private bool bFirstRequest = true;

    void OnDisable()
    {
        foreach (DailySignElt elt in listElt)
        {
            if (elt != null)
                elt.SetEffVisable(false);
        }
    }

    //self init
    #region
    public void SetSignInfo(JAttendInfo info){
        // Entry 0 of the title list is the sign-in entry, because SetActivity puts -1 first.
        // SetActivity must therefore have built the list before this runs.
        signInfo = info;
        InitSignReward(signInfo.RewardInfos);
        m_activityTitleItemList[0].SetAlarmState(Info.bCanGetSigned);
    }

    public void OnSignToday()
    {
        FenviDex.JNetClient.Obj.Attend_REQ();
    }

    void InitSignReward(List<JRewardInfo> rewardList)
    {
        // The old elements are dropped from this list here but are not destroyed.
        listElt.Clear();
        int index = 0;
        int weekCount = 7;
        foreach (var item in rewardList)
        {
            // The last reward is never made into a grid cell. InitRewardDesc reads that last entry
            // separately.
            if (index == rewardList.Count - 1)
                continue;

            GameObject go = ContainerMonitor.Instantiate(UIContainer.single.Get("DailySignEltSmall")) as GameObject;
            go.name = "DailySignElt_" + index;
            RectTransform itemRt = go.GetComponent<RectTransform>();
            itemRt.SetParent(rtRewContainer);
            JUtil.InitTransform(itemRt);
            itemRt.anchorMax = new Vector2(0.5f, 0.5f);
            itemRt.anchorMin = new Vector2(0.5f, 0.5f);
            // Seven cells per row. For example, index 9 is in column 2 and row 1, so x = -386 + 2
            // * 88 = -210 and y = 28 - 87 = -59.
            Vector2 anchorPos = new Vector2(-386f + (index % weekCount) * rewardGap, 28f - (index / weekCount) * rewardHeightGap);
            itemRt.anchoredPosition = anchorPos;
            DailySignElt elt = go.GetComponent<DailySignElt>();
            SignState state = SignState.eNone;
            // Days before m_byAttendDay count as signed. The day equal to it is today's cell only
            // while today's reward is still unclaimed.
            if (index < signInfo.m_byAttendDay)
                state = SignState.eSinged;
            else if(index == signInfo.m_byAttendDay && !signInfo.m_bIsReward)
                state = SignState.eSignToday;

            // The last cell placed, at Count - 2, gets a final flag of true, and the third
            // argument is true only for the cells before it.
            if (index == rewardList.Count - 2)
                elt.SetDailySignInfo(signInfo.RewardInfos[index], index, index < rewardList.Count - 2 ? true : false, state, true);
            else
                elt.SetDailySignInfo(signInfo.RewardInfos[index], index, index < rewardList.Count - 2 ? true : false, state, false);

            listElt.Add(elt);
            index++;
        }
        RefeshSignBtn();
        InitRewardDesc();
    }

    void RefeshSignBtn()
    {
        // Sign-in can be pressed only while today's reward has not been claimed, and the label key
        // follows the same flag.
        btnSign.interactable = signInfo.m_bIsReward == false;
        textBtnSign.text = signInfo.m_bIsReward == true ? STR.Get("UI21638") : STR.Get("UI0997");
    }

    void InitRewardDesc()
    {
        int maxCount = signInfo.RewardInfos[signInfo.RewardInfos.Count - 1].m_nRewardValue;
        int count = signInfo.m_byAttendDay;
        // The number image comes from a sprite named after the attended-day count, such as
        // "Dynamic_Number_3".
        TexContainer.single.SetSprite("Dynamic_Number_" + count.ToString(), imgSignNumber);
    }

    public void ReFetchData()
    {
    }

    /// <summary>
    /// The inserted -1 makes the sign-in entry the first tab and the default selection.
    /// m_nSelectedIndex is kept, so RefreshUI reselects the last clicked position.
    /// </summary>
    public void SetActivity(Dictionary<int, LJActivity> dictActivity)
    {
        m_dictActivity = dictActivity;
        SortActivity(dictActivity);
        m_listActivityIDs = SortActivityKeys(m_dictActivity);
        m_listActivityIDs.Insert(0, -1);
        m_nSelectedActivityID = m_listActivityIDs[0];
        RefreshUI();
    }


    void SortActivity(Dictionary<int, LJActivity> dictActivity)
    {
        if (null == dictActivity)
        {
            return;
        }
        if (dictActivity.Count <= 0)
        {
            return;
        }
        foreach (KeyValuePair<int, LJActivity> kvActivity in dictActivity)
        {
            LJActivity activityData = kvActivity.Value;

            if (null == activityData)
                continue;

            SortActivityItemList(activityData.ItemInfos);
        }
    }
    

    void SortActivityItemList(List<LJActivityItem> activityList)
    {
        if (null == activityList)
        {
            return;
        }
        if (activityList.Count <= 0)
        {
            return;
        }

        // Items rank as UnDrawn (3) first, then any other state except Drawn (2). Drawn uses its
        // own enum value as its rank, so where it lands depends on that value. Ties are broken by
        // ascending Index.
        activityList.Sort(delegate(LJActivityItem left, LJActivityItem right)
        {
            int leftType = left.RewardStat == (int)LJActivityRewardState.Drawn ? (int)left.RewardStat : left.RewardStat == (int)LJActivityRewardState.UnDrawn ? 3 : 2 ;
            int rightType = right.RewardStat == (int)LJActivityRewardState.Drawn ? (int)right.RewardStat : right.RewardStat == (int)LJActivityRewardState.UnDrawn ? 3 : 2;
            if (leftType < rightType) return 1;
            if (leftType > rightType) return -1;
            else
            {
                if (leftType == rightType)
                {
                    if (left.Index > right.Index) return 1;
                    if (left.Index < right.Index ) return -1;
                }
            }
            return 0;
        });
    }

    public void GetReward(ActivityGetReward_S2C rewardInfo)
    {
        if (null == rewardInfo)
        {
            return;
        }
        // The popup and the account update happen before the activity lookup, so they run even if
        // the activity ID is unknown.
        PageMultipleReward pageMReward = PageMgr.Add("PopupMultipleReward") as PageMultipleReward;
        pageMReward.SetReward(rewardInfo.DropInfo, rewardInfo.MoneyInfos, false, -1, 0, string.Empty);
        Info.jAccountInfo.InsertItem(rewardInfo.DropInfo);
        Info.jAccountInfo.InsertMoney(rewardInfo.MoneyInfos, false);

        LJActivity ljActivityData;
        if (!m_dictActivity.TryGetValue(rewardInfo.ActivityId, out ljActivityData))
        {
            return;
        }
        foreach (LJActivityItem ljActivityItem in ljActivityData.ItemInfos)
        {
            if (null == ljActivityItem)
            {
                continue;
            }
            if (ljActivityItem.Index == rewardInfo.Index)
            {
                ljActivityItem.RewardStat = rewardInfo.RewardStat;
                break;
            }
        }
        SortActivityItemList(ljActivityData.ItemInfos);
        // Only the matched item's state is changed. It is then sorted again, the global "has
        // reward" flag is recalculated from every activity, and the whole list is rebuilt.
        Info.bActivityHadRewardToGet = ConfigMgrHelper.IsActivityHadSomeThingTodo(m_dictActivity);
        
        RefreshUI();

    }

    public static PageActivity obj = null;
    void OnEnable()
    {
        // Detail rows call back through this static, and OnDestroy clears it only if it still
        // points at this page.
        obj = this;
        SetMoneyInfo(Info.jAccountInfo.m_nCubic, Info.jAccountInfo.m_nGold);
        if (listElt != null)
        {
            foreach (DailySignElt elt in listElt)
            {
                if (elt != null)
                    elt.SetEffVisable(true);
            }
        }
    }

    /// <summary>
    /// Nothing is sent while the sign-in entry is selected, because there is then no activity ID.
    /// </summary>
    public void RequestGetActivityReward(int nIndex)
    {
        if (m_nSelectedActivityID != -1)
        {
            FenviDex.JNetClient.Obj.RequestNewGetActivityReward(m_nSelectedActivityID, nIndex);
        }
    }

    /// <summary>
    /// 根据ID排序key值
    /// </summary>
    /// <param name="dictActivity"></param>
    /// <returns></returns>
    List<int> SortActivityKeys(Dictionary<int, LJActivity> dictActivity)
    {
        List<int> listKey = new List<int>();
        foreach (int key in dictActivity.Keys)
        {
            listKey.Add(key);
        }
        int iCount = listKey.Count;
        // 冒泡排序
        for (int i = 0; i < iCount - 1; i++)
        {
            for (int j = iCount - 1; j > i; j--)
            {
                if (listKey[j] > listKey[j - 1])
                {
                    int temp = listKey[j];
                    listKey[j] = listKey[j - 1];
                    listKey[j - 1] = temp;
                }
            }
        }
        return listKey;
    }

    /// <summary>
    /// 根据获取的活动信息刷新界面
    /// </summary>
    private void RefreshUI()
    {
        SetAllActivesList();
    }
    #endregion
    
    protected override void Awake()
    {
        base.Awake();

       
        SetCommonFrameInfo(STR.Get("UI21575"), "Dynamic_MainBg_Guild", null, false, true);
        // The IN and OUT calls are nested in matching pairs around the CHILD lookups, so the
        // nesting must stay balanced when paths are added.
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        {
            Smart.IN("obj_up_info");
            {
                m_moneyInfoCubic = Smart.CHILD<MoneyInfo>("obj_cubic/obj_common_money_owninfo");
                m_moneyInfoGold = Smart.CHILD<MoneyInfo>("obj_gold/obj_common_money_owninfo");
            }
            Smart.OUT();
            Smart.IN("obj_mid_info");
            {
                Smart.IN("obj_active_list");
                {
                    m_txtActiveEmpty = Smart.CHILD<Text>("txt_empty");
                    m_scrollRectActive = Smart.CHILD<ScrollRect>("scrollrect_group");
                    m_trActiveContent = Smart.CHILD<Transform>("scrollrect_group/content_list");
                    // The content's height as laid out in the prefab is kept as the minimum height
                    // for the tab list in SetAllActivesList.
                    m_fOrginTabListHeight = m_trActiveContent.GetComponent<RectTransform>().rect.height;
                }
                Smart.OUT();
                m_trActiveDetail = Smart.CHILD<Transform>("obj_active_detail");
                Smart.IN("obj_active_detail");
                {
                    m_scrollRectActiveDetail = Smart.CHILD<ScrollRect>("scrollrect_group");
                    m_trActiveDetailContent = Smart.CHILD<Transform>("scrollrect_group/content_list");
                    m_imgActiveDetail = Smart.CHILD<Image>("img_active_mainbg");
                    m_selectorBg = m_imgActiveDetail.GetComponent<UUISpriteSelector>();
                }
                Smart.OUT();

                m_trSign = Smart.CHILD<Transform>("obj_signin");
                imgSignNumber = Smart.CHILD<Image>("obj_signin/img_signInfo/Img_Number");
                rtRewContainer = Smart.CHILD<RectTransform>("obj_signin/obj_signRewardContainer");
                btnSign = Smart.CHILD<Button>("obj_signin/btn_sign");
                textBtnSign = Smart.CHILD<Text>("obj_signin/btn_sign/Text");
                // This listener is added once in Awake and only sends the attendance request. The
                // new state arrives later through SetSignInfo.
                btnSign.onClick.AddListener(() =>
                {
                    OnSignToday();
                });
            }
            Smart.OUT();
        }
        Smart.OUT();
    }

    float m_fOrginTabListHeight;
    protected override void Start()
    {
        base.Start();
        ReFetchData();
        SetMoneyInfo(Info.jAccountInfo.m_nCubic, Info.jAccountInfo.m_nGold);
    }

    void SetCurSelActivityOperatorAlarm( )
    {
        foreach (ActivityTitleItem titleItem in m_activityTitleItemList)
        {
            if (titleItem.m_ljActivityData.ActivityId == m_nSelectedActivityID)
            {

                break;
            }
        }
    }

    #region Set UI Info

    void SetMoneyInfo(int cubic, int gold)
    {
        if (m_moneyInfoCubic != null)
        {
            m_moneyInfoCubic.SetMoneyInfo(JClass.EMoneyType.eCubic, cubic);
        }
        if (m_moneyInfoGold != null)
        {
            m_moneyInfoGold.SetMoneyInfo(JClass.EMoneyType.eGold, gold);
        }
    }


    #endregion

    /// <summary>
    /// 设置全部活动列表
    /// </summary>
    void SetAllActivesList()
    {
        // Destroys and rebuilds every tab, then reselects m_nSelectedIndex at the end so the
        // detail area is refreshed as well.
        m_activityTitleItemList.Clear();
        PageMgr.ClearScroll(m_trActiveContent);
        m_txtActiveEmpty.gameObject.SetActive(false);
        int iActivityCount = m_listActivityIDs.Count;
        float posY = 0;
        for (int i = 0; i < iActivityCount; i++)
        {
            LJActivity ljActivityData;
            // IDs missing from the dictionary are skipped, except the -1 sign-in entry, which has
            // no dictionary entry.
            if (!m_dictActivity.TryGetValue(m_listActivityIDs[i], out ljActivityData) && m_listActivityIDs[i] != -1)
            {
                continue;
            }
            int indexTemp = i;
            GameObject objActiveTitleItem = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_active_title_item")) as GameObject;
            objActiveTitleItem.name = "objActiveTitle_" + indexTemp;
            RectTransform itemRt = objActiveTitleItem.transform as RectTransform;
            itemRt.SetParent(m_trActiveContent);
            JUtil.InitTransform(itemRt);
            itemRt.anchorMin = new Vector2(0.5f, 1);
            itemRt.anchorMax = new Vector2(0.5f, 1);
            float x = -92.0f;
            // Tabs are stacked downward by the loop index. For a height of 80, i = 2 gives y =
            // -20.5 - 2 * 85 = -190.5.
            float y = -20.5f - indexTemp * (itemRt.rect.height + 5);
            itemRt.anchoredPosition = new Vector2(x, y);
            ActivityTitleItem itemComp = objActiveTitleItem.GetComponent<ActivityTitleItem>();
            if (null != itemComp)
            {
                m_activityTitleItemList.Add(itemComp);

                if( m_listActivityIDs[i] == -1)
                {
                    itemComp.SetActivityTitleItemInfo(Info.bCanGetSigned);
                }
                else
                {
                    itemComp.SetActivityTitleItemInfo(ljActivityData, JudgeActivityDataIsHaveSomeTodo(ljActivityData));
                }

            }
            Button btn = objActiveTitleItem.GetComponent<Button>();
            if (null != btn)
            {
                btn.onClick.AddListener(() =>
                {
                    OnClickActiveTitleItem(indexTemp);
                });
            }
            posY = itemRt.anchoredPosition.y - itemRt.rect.height;
        }
        // The content grows to the bottom edge of the last tab, but never shrinks below the height
        // recorded in Awake.
        float contentHeight = Mathf.Max(m_fOrginTabListHeight, -posY);       
        ((RectTransform)m_trActiveContent).SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, contentHeight );
        m_scrollRectActiveDetail.verticalNormalizedPosition = 1f;

        // The detail scroll is set to the top both right away and again through
        // PerformAfterSeconds with a zero delay.
        PerformAfterSeconds(0f, delegate
        {
            m_scrollRectActiveDetail.verticalNormalizedPosition = 1f;
        }
        );

        OnClickActiveTitleItem(m_nSelectedIndex);
    }

    void OnClickActiveTitleItem(int index)
    {
        m_nSelectedIndex = index;
        for (int i = 0; i < m_activityTitleItemList.Count; i++)
        {
            var v = m_activityTitleItemList[i];
            v.SetSelState(index == i);
        }

        // The highlight loop above runs before this clamp, so an index out of range still selects
        // the first ID.
        if (index >= m_listActivityIDs.Count || index < 0)
            index = 0;
        m_nSelectedActivityID = m_listActivityIDs[index] ;
        SetActiveDetail();
    }
    
    UUISpriteSelector m_selectorBg;
    void SetActiveDetail()
    {
        // Exactly one of the activity panel and the sign-in panel is active, depending on whether
        // -1 is selected.
        m_trActiveDetail.gameObject.SetActive(m_nSelectedActivityID != -1);
        m_trSign.gameObject.SetActive(m_nSelectedActivityID == -1);

        if (m_nSelectedActivityID == -1)
        {
            if (bFirstRequest)
            {
                bFirstRequest = false;
                FenviDex.JNetClient.Obj.RequestDailySignInfo();
            }
            return;
        }

        LJActivity activityData;
        if (!m_dictActivity.TryGetValue(m_nSelectedActivityID, out activityData))
        {
            GameDebug.LogError("SetActiveDetail  ： activity is null!");
            return;
        }
       
        SetActiveDetailOfList(activityData);
        SetActiveDetailOfBg(activityData);
    }

    RectTransform[] bgDescs;
    void SetActiveDetailOfBg(LJActivity activity)
    {
        string bgName = activity.ListImage;

        m_selectorBg.SetSpriteName(bgName);

        // Child RectTransforms are gathered only once and reused on later calls.
        // GetComponentsInChildren includes the selector's own transform, which the name check
        // below skips.
        if (bgDescs == null)
            bgDescs = m_selectorBg.GetComponentsInChildren<RectTransform>();

        for (int i = 0; i < bgDescs.Length; i++)
        {
            if (m_selectorBg.name == bgDescs[i].name)
                continue;

            // The child whose name matches ListImage is shown at scale one, and all the other
            // children are collapsed to scale zero.
            if (bgDescs[i].name == bgName)
                bgDescs[i].localScale = Vector3.one;
            else
                bgDescs[i].localScale = Vector3.zero;
        }
    }

    void SetActiveDetailOfList(LJActivity activityData)
    {
        if (null == activityData)
        {
            return;
        }
        if (null == activityData.ItemInfos)
        {
            return;
        }
        PageMgr.ClearScroll(m_trActiveDetailContent);
        float posY = 0;
        GameDebug.Log("ActivityType:" + ((LJActivityType)activityData.ActivityType).ToString());
        // This activity type shows one text block instead of item rows. Each '|' in the localised
        // content becomes a line break, and each piece is followed by "\n".
        if (activityData.ActivityType == (int)LJActivityType.eOpenServerAtSpecifiedTime)
        {
            GameDebug.Log("descStr:" + STR.Get(activityData.ActivityContent));
            string descStr = string.Empty;
            if (STR.Get(activityData.ActivityContent).Contains("|"))
            {
                string[] strArr = STR.Get(activityData.ActivityContent).Split('|');
                foreach (string desStr in strArr)
                {
                    descStr += (desStr + "\n");
                }
            }
            else
            {
                descStr = STR.Get(activityData.ActivityContent);
            }
            // The loop runs once, so a single description item is placed at y = 130.
            for (int i = 0; i < 1; i++)
            {
                int indexTemp = i;
                GameObject objActiveDesc = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_active_detail_desc_item")) as GameObject;
                objActiveDesc.name = "objActivityDetailDesc";
                RectTransform itemRt = objActiveDesc.transform as RectTransform;
                itemRt.SetParent(m_trActiveDetailContent);
                JUtil.InitTransform(itemRt);
                itemRt.anchorMin = new Vector2(0.5f, 1);
                itemRt.anchorMax = new Vector2(0.5f, 1);
                float x = -12f;
                float y = 130 - indexTemp * (itemRt.rect.height + 3);
                itemRt.anchoredPosition = new Vector2(x, y);
                Text txtDesc = objActiveDesc.transform.FindChild("txt_desc").GetComponent<Text>();
                if (null != txtDesc)
                {
                    txtDesc.text = descStr;
                }

                posY = itemRt.anchoredPosition.y - itemRt.rect.height;
            }
            ((RectTransform)m_trActiveDetailContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -posY);

            PerformAfterSeconds(0f, delegate
            {
                m_scrollRectActiveDetail.verticalNormalizedPosition = 1f;
            }
            );

            return;
        }
        for (int i = 0; i < activityData.ItemInfos.Count; i++)
        {
            
            int indexTemp = i;
            LJActivityItem itemData = activityData.ItemInfos[i];
            if (null == itemData)
            {
                continue;
            }
            GameObject objActiveDetailItem = ContainerMonitor.Instantiate(UIContainer.single.Get("obj_active_detail_Item")) as GameObject;
            objActiveDetailItem.name = "objActivityDetail_" + indexTemp;
            RectTransform itemRt = objActiveDetailItem.transform as RectTransform;
            itemRt.SetParent(m_trActiveDetailContent);
            JUtil.InitTransform(itemRt);
            itemRt.anchorMin = new Vector2(0.5f, 1);
            itemRt.anchorMax = new Vector2(0.5f, 1);
            float x = 0.0f;
            // Rows go down from y = -60 by the row height plus 4. Null items are skipped but keep
            // their slot, which leaves a gap.
            float y = -60f - indexTemp * (itemRt.rect.height + 4);
            itemRt.anchoredPosition = new Vector2(x, y);
            ActivityDetailItem itemComp = objActiveDetailItem.GetComponent<ActivityDetailItem>();
            if (null != itemComp)
            {
                itemComp.SetActivityDetail(itemData, activityData);
            }
            posY = itemRt.anchoredPosition.y - itemRt.rect.height;
        }
        ((RectTransform)m_trActiveDetailContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -posY);

        PerformAfterSeconds(0f, delegate 
        {
            m_scrollRectActiveDetail.verticalNormalizedPosition = 1f;
            }
        );
    }



    /// <summary>
    /// Returns true as soon as one item is UnDrawn. This sets the alarm badge on that activity's
    /// tab.
    /// </summary>
    bool JudgeActivityDataIsHaveSomeTodo( LJActivity data )
    {
        bool bResult = false;
        if (null == data)
        {
            return bResult;
        }
        foreach (LJActivityItem item in data.ItemInfos)
        {
            if (null != item)
            {
                if (item.RewardStat == (int)LJActivityRewardState.UnDrawn)
                {
                    bResult = true;
                    break;
                }
            }
        }
        return bResult;
    }
    
    public override void UpdateFocus()
    {
        base.UpdateFocus();



    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The static is cleared only when it still refers to this instance.
        if (obj == this)
        {
            obj = null;
        }
    }
}
