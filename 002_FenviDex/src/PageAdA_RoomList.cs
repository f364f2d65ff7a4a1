/*
 * Shows one page of rooms at a time in a scroll list. Pages are requested from AdventureBossClient
 * by the reward-type and priority tabs, by the refresh button, and by dragging past the top or
 * bottom of the list. SetRoomList stores each server reply and recomputes the page count, and once
 * Start has run it also rebuilds the list. m_nPageIndex holds the next page to request and
 * m_nShowPageIndex the page on show. A cooldown kept in a static timestamp locks the tabs and
 * refresh button from Update. The page also shows the three-slot fight team and its war power,
 * saves the party to player settings and can send it to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageAdA_RoomList : Page
{

    public static PageAdA_RoomList obj;

    FunctionScrollRect m_scroll;
    RectTransform m_trScroll;
    Text m_txtCondition;
    Button m_btnAutoJoin;
    Button m_btnRefresh;
    Button m_btnChangeTeam;
    Text m_btnRefreshText;
    Button m_btnHelp;

    
    /// <summary>
    /// Filled in Awake with one toggle per enum value, so every value of each enum has an entry.
    /// </summary>
    Dictionary<JClass.GroupWarRewardType, Toggle> m_dictRewardTabs = new Dictionary<JClass.GroupWarRewardType, Toggle>();
    Dictionary<JClass.GroupWarRoomPriority, Toggle> m_dictPriorityTabs = new Dictionary<JClass.GroupWarRoomPriority, Toggle>();

    DynamicSlot[] m_slotParty = new DynamicSlot[3];
    Text m_txtWarPower;

    /// <summary>
    /// Starts empty so AddRooms can run in Start before any reply arrives; SetRoomList replaces it
    /// whole.
    /// </summary>
    GroupWarRoomInfoList m_roomList = new GroupWarRoomInfoList();

    Text m_txtUpHint;
    Text m_txtDownHint;

    //房间UID，房间信息
    Dictionary<int,AdA_RoomElt> m_dictElts = new Dictionary<int, AdA_RoomElt>();  

    /// <summary>
    /// Set at the end of Start; until then SetRoomList only stores data, because Start draws the
    /// list itself.
    /// </summary>
    bool m_bStarted = false;

    
    /// <summary>
    /// Next page Research(true) will request; -1 after a tab change means restart at page 0.
    /// </summary>
    int m_nPageIndex = 0;
    int m_nShowPageIndex = 0;   // the page last requested, which is the one on show
    /// <summary>
    /// Zero until the first SetRoomList, which makes Research(true) return early unless
    /// m_nPageIndex is -1.
    /// </summary>
    int m_nMaxPageCount = 0; 

    /// <summary>
    /// Static, so the chosen filters outlive the page; PageAdA_Entrance reads them for its first
    /// list request.
    /// </summary>
    public static JClass.GroupWarRewardType m_eRewardType;
    public static JClass.GroupWarRoomPriority m_ePriority;

    /// <summary>
    /// Content offsets past which the up and down hints appear and a drag end changes page; both
    /// are set in AddRooms.
    /// </summary>
    private float m_fListUpHint;
    private float m_fListDownHint;


    /// <summary>
    /// 刷新房间列表，不翻页
    /// </summary>
    public void RefreshRoomList()
    {
        // Stamps the time Update measures the cooldown from, so every redraw of the list restarts
        // the countdown.
        m_sfLastSearch = Time.realtimeSinceStartup;
        AddRooms();
    }

    public void SetRoomList(GroupWarRoomInfoList roomList, int nAllRoomCount)
    {
        // Page count rounded up: 25 rooms at 10 per page give 24/10+1 = 3, and zero rooms give
        // (-1)/10+1 = 1 because integer division truncates toward zero.
        m_nMaxPageCount = (nAllRoomCount-1) / (Info.StaticConfig.MaxAdARoomCountPerPage) + 1;
        // Pulls the next-page index back into range: after the last of 3 pages is requested the
        // index is 3 and becomes 2, so another downward request fetches page 2 again.
        m_nPageIndex = Math.Min(m_nMaxPageCount - 1, m_nPageIndex);
        m_roomList = roomList;

        if (m_bStarted)
        {
            RefreshRoomList();
        }
    }

    string m_nSelectRoomUID = string.Empty;
    public void SetSelectRoomUID(string nRoomUID)
    {
        m_nSelectRoomUID = nRoomUID;
    }

    public void RemoveInvalidRoom()
    {
        bool bHasRoom = false;
        // The break right after Remove keeps the enumerator from advancing over the changed list;
        // only the first match is removed, and the list is redrawn only when one was found.
        foreach (var roomInfo in m_roomList.List)
        {
            if (m_nSelectRoomUID.Equals(roomInfo.roomUID))
            {
                bHasRoom = true;
                m_roomList.List.Remove(roomInfo);
                break;
            }
        }
        if (bHasRoom)
        {
            AddRooms();
        }
    }

    #region 信息维护    
    public void RefreshPartyInfo(bool bNewSet = true)
    {
        // Fills slots in team order; slots past the team's count keep what they held.
        for (int i = 0; i < Info.jAccountInfo.RealyFightTeam.Count; i++)
        {
            m_slotParty[i].SetUnitUID(Info.jAccountInfo.RealyFightTeam[i]);
        }
        RefershWarPower();
        // The saved party is taken from Info.listAdAParty, not from the team drawn above.
        SaveDefaultParty();

        // Start passes false, so the first draw sends nothing to the server.
        if (bNewSet)
        {
            AdventureBossClient.single.Request_AdventureRoomSetTeam_C2S(Info.listAdAParty);
        }
    }

    public void RefershWarPower()
    {
        m_txtWarPower.text = Info.AdASelfInfo == null ? "0" : Info.AdASelfInfo.WarPower.ToString();
    }

    /// <summary>
    /// 保存上一次选择的阵容
    /// </summary>
    protected void SaveDefaultParty()
    {
        string partyText = string.Empty;
        // Joins entries with "|", e.g. 11, 22, 33 give "11|22|33"; the trailing separator is then
        // stripped, and an empty party saves an empty string.
        for (int i = 0, count =  Info.listAdAParty.Count; i < count; i++)
        {
            partyText += Info.listAdAParty[i].ToString() + "|";
        }

        if (!string.IsNullOrEmpty(partyText))
        {
            partyText = partyText.Remove(partyText.Length - 1);
        }

        PlayerSettingAccount.SetString(s_strPartySaveKey, partyText);

    }

    protected void AddRooms()
    {
        // The UID map is cleared along with the old elements, since Dictionary.Add throws on a
        // repeated key.
        PageMgr.ClearScroll(m_trScroll);
        m_dictElts.Clear();

        m_scroll.gameObject.SetActive(true);

        int count = m_roomList.List.Count;
        int index = 0;
        for (int i = 0; i < count; i++)
        {
            AdA_RoomElt elt = AddScrollElt(index);
            elt.SetRoomInfo(m_roomList.List[i]);
            // Keyed by the room UID string converted to int; a non-numeric UID makes
            // Convert.ToInt32 throw, and a duplicate UID makes Add throw.
            m_dictElts.Add(Convert.ToInt32(m_roomList.List[i].roomUID), elt);
            index++;
        }
        
        
        m_txtUpHint.gameObject.SetActive(false);
        m_txtDownHint.gameObject.SetActive(false);        
        // Both hints start hidden until a drag reveals them; their text tells whether a page
        // exists below (not the last page) and above (page index above 0).
        if (m_nPageIndex == m_nMaxPageCount - 1)
        {
            m_txtDownHint.text = STR.Get("UI21870");
        }
        else
        {
            m_txtDownHint.text = STR.Get("UI21867");
        }
        if (m_nPageIndex > 0)
        {
            m_txtUpHint.text = STR.Get("UI21868");
        }
        else
        {
            m_txtUpHint.text = STR.Get("UI21869");
        }

        m_fListUpHint = -90.0f;
        // Down threshold is the content's overflow past the viewport plus 90: content 800 high in
        // a 600 viewport gives 290, and content shorter than the viewport gives 90.
        m_fListDownHint = Math.Max(m_trScroll.rect.size.y - m_scroll.GetComponent<RectTransform>().rect.size.y, 0) + 90.0f;
    }

    protected AdA_RoomElt AddScrollElt(int nScrollIndex)
    {
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("AdA_RoomElt"));
        obj.name = "Elt_" + (nScrollIndex+1).ToString();
        RectTransform rt = (RectTransform)obj.transform;
        rt.SetParent(m_trScroll);
        UtilSys.JUtil.InitTransform(rt);
        rt.anchorMin = new Vector2(0, 1);
        rt.anchorMax = new Vector2(0, 1);
        // Elements step down by their height minus 5.3, so neighbours overlap slightly; with
        // height 100, index 2 sits at y = -189.4.
        rt.anchoredPosition = new Vector3(0, -((rt.rect.height-5.3f) * nScrollIndex));
        AdA_RoomElt elt = obj.GetComponent<AdA_RoomElt>();
        // Grows the content to reach this element's bottom: for index 2 above, fSize is -289.4, so
        // the content height becomes 289.4.
        float fSize = rt.anchoredPosition.y - rt.rect.height ;
        m_trScroll.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fSize);
        m_scroll.verticalNormalizedPosition = 1;
        return elt;
    }
    #endregion

    #region 操作相关
    void OnSelectTabReward(bool isOn, JClass.GroupWarRewardType type, Toggle tab)
    {
        // Acts only when a toggle turns on with a new type; setting -1 makes Research restart at
        // page 0.
        if (isOn && type != m_eRewardType)
        {
            m_eRewardType = type;
            m_nPageIndex = -1;
            Research(true);
        }
    }

    void OnSelectTabPriority(bool isOn, JClass.GroupWarRoomPriority type, Toggle tab)
    {
        // The marker image follows every on and off change, even when the type is unchanged.
        tab.transform.FindChild("img_tangle").gameObject.SetActive(isOn);
        if (isOn && type != m_ePriority)
        {
            m_ePriority = type;
            m_nPageIndex = -1;
            Research(true);
        }
    }

    /// <summary>
    /// 发起请求，获取下一页房间列表
    /// </summary>
    public void Research(bool bNextPage = true)
    {
        // Going back is refused while page 0 or nothing is on show; going forward is refused once
        // the next index is past the last page.
        if (!bNextPage && m_nShowPageIndex <= 0)
        {
            return;
        }
        if (bNextPage && (m_nPageIndex > m_nMaxPageCount - 1))
        {
            return;
        }
        if (m_nPageIndex == -1)
        {
            m_nPageIndex = 0;
        }
        // m_nPageIndex may already have been clamped back onto the page on show, so going back
        // counts from the page on show.
        m_nShowPageIndex = bNextPage ? m_nPageIndex : m_nShowPageIndex - 1;

        // Forward requests send m_nPageIndex and then increment it. Backward requests send the
        // page before the one on show: while showing 2, show becomes 1, page 1 is requested and
        // the next index is set to 2.
        AdventureBossClient.single.Request_AdventureRoomList_C2S(
            (byte)Info.GetRoomRewardMoneyType(m_eRewardType),
            (byte)m_ePriority,
            bNextPage ? m_nPageIndex++ : m_nShowPageIndex,
            Info.StaticConfig.MaxAdARoomCountPerPage);

        if (!bNextPage) { m_nPageIndex = m_nShowPageIndex + 1; }
    }

    /// <summary>
    /// Replaced in Start by the configured search cooldown.
    /// </summary>
    private float m_sfSearchCD = 5f;
    /// <summary>
    /// Static, so the cooldown carries over when the page is closed and opened again.
    /// </summary>
    static float m_sfLastSearch;
    void ContinueSearch()
    {
    }
    void CheckStrength()
    {
    }

    public void MsgOkJoin()
    {
        AdventureBossClient.single.Request_AdventureRoomQuickEnter_C2S(m_eRewardType);
    }


   

    /// <summary>
    /// 编辑按钮
    /// </summary>
    void OnClickChangeTeam()
    {
        PageMgr.Add("PopupUnitInfo");  
    }

    /// <summary>
    /// Uses the first static_var_config entry. If its StrengthWarning exceeds m_sGogi and
    /// StrengthToggle is off, a message box asks first, with "auto_Join_Room" on yes and
    /// "close_page" on no; in every other case it joins at once.
    /// </summary>
    void OnClickAutoJoin()
    {
        var config = ConfigMgr.getInstance().getList<FastBuf.static_var_config>()[0] as FastBuf.static_var_config;
        var warn = config.StrengthWarning;
        if (warn > Info.jAccountInfo.m_sGogi)
        {
            if (Info.StrengthToggle == false)
            {
                var box = PageMgr.AddMsgBox();
                box.SetTitle(STR.Get("UI0000"));
                box.SetText(STR.Get("UI25498"));
                box.SetToggleActive(true);
                box.SetBtnYes("UI0004", "auto_Join_Room");
                box.SetBtnNo("UI0005", "close_page");
            }
            else
            { MsgOkJoin(); }
        }
        else
        {
            MsgOkJoin();
        }
    }

   
    void OnClickBtnRefresh()
    {
        Research(true);
    }

    void OnClickOpenHelp()
    {
    }

    Vector2 m_LastPos = Vector2.zero;
    void OnScrollValueChanged(Vector2 pos)
    {
        // Reads the content's position instead of the normalized argument, so the comparison uses
        // the same units as the thresholds from AddRooms.
        m_LastPos = m_trScroll.anchoredPosition;

        if (m_LastPos.y < m_fListUpHint)
        {
            m_txtUpHint.gameObject.SetActive(true);
        }
        else
        {
            m_txtUpHint.gameObject.SetActive(false);
        }

        if (m_LastPos.y > m_fListDownHint)
        {
            m_txtDownHint.gameObject.SetActive(true);
        }
        else
        {
            m_txtDownHint.gameObject.SetActive(false);
        }
    }

    void ScrollEnd()
    {
        if (m_LastPos.y < m_fListUpHint)  //往上拉，显示第n-1页
        {
            // Research(false) also checks the page on show before requesting.
            if (m_nPageIndex > 0)
            {
                Research(false);
            }
        }
        else if (m_LastPos.y > m_fListDownHint)  //往下拉，显示第n+1页
        {
            // A further page is requested only when the current one is full, holding at least
            // MaxAdARoomCountPerPage rooms.
            if (m_roomList.List.Count >= Info.StaticConfig.MaxAdARoomCountPerPage)
            {
                Research(true);
            }
        }
    }


    #endregion

    #region Mono
    protected override void Start()
    {
        base.Start();
        RefreshRoomList();
        RefreshPartyInfo(false);
        m_sfSearchCD = Info.StaticConfig.TeamPlatformSearchCD;

        // With the stored types unchanged, any listener these setters trigger sends no request.
        m_dictRewardTabs[m_eRewardType].isOn = true;
        m_dictPriorityTabs[m_ePriority].isOn = true;

        //手动执行一次
        OnSelectTabPriority(true, m_ePriority, m_dictPriorityTabs[m_ePriority]);

        m_bStarted = true;
    }

    void UpdateTabControlState(bool bEnabled)
    {
        foreach (JClass.GroupWarRewardType type in Enum.GetValues(typeof(JClass.GroupWarRewardType)))
        {
            m_dictRewardTabs[type].interactable = bEnabled;
        }

        foreach (JClass.GroupWarRoomPriority type in Enum.GetValues(typeof(JClass.GroupWarRoomPriority)))
        {
            m_dictPriorityTabs[type].interactable = bEnabled;
        }

        m_btnRefresh.interactable = bEnabled;
    }
    #endregion
    #region
    void OnChangeParty()
    {
        PageMgr.Add("PopupUnitInfo");
    }
    #endregion
    #region Mono
    protected void Update()
    {
         // Once the cooldown has passed, tabs and refresh unlock. Otherwise, with a 5-second
         // cooldown, last search at 10.0 and now 12.3, the label shows ceil(2.7) = 3 plus the unit
         // text.
         if (m_sfLastSearch + m_sfSearchCD < Time.realtimeSinceStartup)
         {
             m_btnRefreshText.text = STR.Get("UI0191");
            UpdateTabControlState(true);
         }
         else
         {
            m_btnRefreshText.text = (int)Math.Ceiling(m_sfLastSearch +m_sfSearchCD - Time.realtimeSinceStartup) + STR.Get("UI0174");
            UpdateTabControlState(false);
         }
    }

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21819"), "Dynamic_MainBg_Active", null, false, true);

        m_scroll = transform.FindChild("Board/RoomList/ScrollGroup").GetComponent<FunctionScrollRect>();
        m_trScroll = transform.FindChild("Board/RoomList/ScrollGroup/ScrollRect").GetComponent<RectTransform>();
        m_txtCondition = transform.FindChild("Board/ConditionPlate/Condition").GetComponent<Text>();
        m_btnAutoJoin = transform.FindChild("Board/AutoJoin").GetComponent<Button>();
        m_btnChangeTeam = transform.FindChild("Board/TeamParty/BtnChangeTeam").GetComponent<Button>();
        m_btnRefresh = transform.FindChild("Board/btn_refresh").GetComponent<Button>();
        m_btnRefreshText = transform.FindChild("Board/btn_refresh/Text").GetComponent<Text>();
        m_btnHelp = transform.FindChild("Help").GetComponent<Button>();
        foreach (JClass.GroupWarRewardType type in Enum.GetValues(typeof(JClass.GroupWarRewardType)))
        {
            // Toggle names must equal each enum value's ToString(); the local copy gives every
            // lambda its own type.
            Toggle tabReward = transform.FindChild("Board/TabReward/" + type.ToString()).GetComponent<Toggle>();
            JClass.GroupWarRewardType _type = type;
            tabReward.onValueChanged.AddListener((isOn) => { OnSelectTabReward(isOn, _type, tabReward); });
            m_dictRewardTabs[_type] = tabReward;
        }

        foreach (JClass.GroupWarRoomPriority type in Enum.GetValues(typeof(JClass.GroupWarRoomPriority)))
        {
            Toggle tabPriority = transform.FindChild("obj_tab/obj_tab_group/tab_" + type.ToString()).GetComponent<Toggle>();
            tabPriority.transform.FindChild("img_tangle").gameObject.SetActive(false);
            JClass.GroupWarRoomPriority _type = type;
            tabPriority.onValueChanged.AddListener((isOn) => { OnSelectTabPriority(isOn, _type, tabPriority); });
            m_dictPriorityTabs[_type] = tabPriority;
        }

        m_txtWarPower = transform.FindChild("Board/TeamParty/WarPower/Value").GetComponent<Text>();
        for (int i = 0; i < 3; i++)
        {
            m_slotParty[i] = transform.FindChild("Board/TeamParty/slot" + (i + 1).ToString()).GetComponent<DynamicSlot>();
            m_slotParty[i].GetComponent<Button>().onClick.AddListener(() => { OnChangeParty(); });
        }

        m_txtUpHint = transform.FindChild("Board/RoomList/ScrollGroup/UpHint").GetComponent<Text>();
        m_txtDownHint = transform.FindChild("Board/RoomList/ScrollGroup/DownHint").GetComponent<Text>();

        m_btnAutoJoin.onClick.AddListener(() => { OnClickAutoJoin(); });
        m_btnChangeTeam.onClick.AddListener(() => { OnClickChangeTeam(); });
        m_btnRefresh.onClick.AddListener(OnClickBtnRefresh);
        m_btnHelp.onClick.AddListener(OnClickOpenHelp);
        m_scroll.onValueChanged.AddListener((Vector2 pos) => { OnScrollValueChanged(pos); });
        // Drag end calls ScrollEnd, which reads the position last stored by OnScrollValueChanged.
        m_scroll.end_drag_func = new FunctionScrollRect.pVoidFunc(ScrollEnd);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        obj = null;
    }

    private void OnEnable()
    {
        obj = this;
    }


    #endregion
    /// <summary>
    /// Key under which SaveDefaultParty stores the party string.
    /// </summary>
    private static string s_strPartySaveKey = "select_ada_party_";
}
