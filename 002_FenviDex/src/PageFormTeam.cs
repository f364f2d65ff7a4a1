/*
 * Two Unity UI components for a team-forming screen. OwnTeamDetailItem shows one troop member: an
 * empty placeholder when null, a grey material when offline, a large icon for the member's own
 * unit and up to two small slots for the other units. PageFormATeam builds a vertical list of
 * troop types from Troop_config rows and a list of teams for the selected type. Its buttons send
 * requests through JNetClient.Obj, and server results come back in through SetTeamListData and
 * SetInMatchMemberData. m_nSelectedTypeId holds the config ID that every request sends. The static
 * obj points at the page that was last enabled.
 */
using JClass;
using FenviDex;
using UtilSys;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Every widget field is looked up by child path in Awake, so Awake must run before
/// SetTeamDetailInfo. A renamed child makes FindChild return null, and the following GetComponent
/// call then throws.
/// </summary>
public class OwnTeamDetailItem : MonoBehaviour
{
	Image m_imgSelected;
	Image m_imgBigHeroIcon;
	Text m_txtPlayerName;
	Image m_imgLeader;

	GameObject m_objTeamMember_1;
	GameObject m_objTeamMember_2;
    DynamicSlot m_slotMember_1;
    DynamicSlot m_slotMember_2;

    Transform m_trParent;
    Image m_imgBg;
    Image m_imgNoTeam;
    Text m_txtIsReady;//队伍已准备,队伍未准备

    /// <summary>
    /// Holds the member last passed to SetTeamDetailInfo, including null, and GetMemberInfo returns
    /// that value.
    /// </summary>
    TroopMemberInfo m_memberInfo;

    public TroopMemberInfo GetMemberInfo()
    {
        return m_memberInfo;
    }

    void Awake()
	{
        m_imgBg = transform.FindChild("img_bg").GetComponent<Image>();
        m_imgNoTeam = transform.FindChild("img_btnRect/img_noTeam").GetComponent<Image>();
        m_imgBigHeroIcon = transform.FindChild("img_btnRect/img_hero_big").GetComponent<Image>();
        m_trParent = transform.FindChild("obj_parent").GetComponent<Transform>();
        m_imgSelected = transform.FindChild("obj_parent/img_select").GetComponent<Image>();
        m_txtPlayerName = transform.FindChild("obj_parent/obj_title/txt_title").GetComponent<Text>();
        m_imgLeader = transform.FindChild("obj_parent/img_leader").GetComponent<Image>();

        m_objTeamMember_1 = transform.FindChild("obj_parent/obj_member_1").gameObject;
        m_objTeamMember_2 = transform.FindChild("obj_parent/obj_member_2").gameObject;
        m_slotMember_1 = transform.FindChild("obj_parent/obj_member_1/slot_item").GetComponent<DynamicSlot>();
        m_slotMember_2 = transform.FindChild("obj_parent/obj_member_2/slot_item").GetComponent<DynamicSlot>();
        m_txtIsReady = transform.FindChild("obj_parent/txt_isready").GetComponent<Text>();

    }
	void Start()
	{
    }

    /// <summary>
    /// Switches between two states. The empty state shows the empty background and the no-team
    /// image. The filled state shows the hero icon and the obj_parent group, which holds the name,
    /// leader mark, member slots and ready text.
    /// </summary>
    void SetPlayerIsNull(bool isNull)
    {
        if (isNull)
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_TeamDetail_TitleBg_Empty", m_imgBg);
        }
        else
        {
            ContainerSys.TexContainer.single.SetSprite("Dynamic_FormATeam_TeamDetail_TitleBg_Common", m_imgBg);
        }
        m_imgBigHeroIcon.gameObject.SetActive(!isNull);
        m_imgNoTeam.gameObject.SetActive(isNull);
        m_trParent.gameObject.SetActive(!isNull);
    }

    /// <summary>
    /// The text is set even when it stays hidden. eAgree picks UI25706, and every other state,
    /// eDefault included, picks UI25707.
    /// </summary>
    public void SetPlayerFightWaitState(bool bShow = false , EFormATeamFightWaitState fightWaitState = EFormATeamFightWaitState.eDefault)
    {
        m_txtIsReady.gameObject.SetActive(bShow);
        m_txtIsReady.text = STR.Get(fightWaitState == EFormATeamFightWaitState.eAgree ? "UI25706" : "UI25707");
    }

    public void SetTeamDetailInfo(TroopMemberInfo memberInfo, bool bShowFightState = false)
    {
        // Visibility is reset before the null check, so a null member still clears the card. The
        // ready text lives under obj_parent, so it stays hidden for a null member whatever
        // bShowFightState is.
        SetPlayerIsNull(memberInfo == null);
        // Always resets to the not-agreed text. To show agreement, the caller must call
        // SetPlayerFightWaitState afterwards.
        SetPlayerFightWaitState(bShowFightState, EFormATeamFightWaitState.eDefault);
        m_memberInfo = memberInfo;

        if (memberInfo == null) 
            return;
        // An offline member gets a new Material built from UiGreyShader on each call. An online
        // member has the material cleared back to the default.
        if (!memberInfo.isonline)
            m_imgBigHeroIcon.material = new Material(Bundle.single.UiGreyShader);
        else
            m_imgBigHeroIcon.material = null;

        // The selection highlight is cleared on every refresh.
        m_imgSelected.gameObject.SetActive(false);
        m_imgLeader.gameObject.SetActive(memberInfo.IsCaption);
        m_txtPlayerName.text = memberInfo.NickName;

        //设置大头像
        int slotIndex = 0;
        // Slot visibility follows the unit count, on the basis that one unit goes to the big icon.
        // Two units show slot 1 only, and three or more show both slots.
        m_slotMember_1.gameObject.SetActive(memberInfo.units.Count >= 2);
        m_slotMember_2.gameObject.SetActive(memberInfo.units.Count >= 3);
        for (int i = 0; i < memberInfo.units.Count; i++)
        {
            int nCurIndex = i;
            int unitId = memberInfo.units[i];
            // The unit equal to memberInfo.UnitId goes to the big icon and the others go to the
            // slots. Example: for units [5, 9, 12] with UnitId 9, unit 9 is drawn large, 5 fills
            // slot 1 and 12 fills slot 2.
            if (unitId == memberInfo.UnitId)
            {
                FastBuf.Unit_config unitConfigInfo = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unitId);
                // The sprite name is the config Icon plus "_F". The icon is repositioned only if
                // the config row exists and the sprite was set.
                if (unitConfigInfo != null &&
                    ContainerSys.TexContainer.single.SetSprite(unitConfigInfo.Icon + "_F", m_imgBigHeroIcon))
                {
                    Vector3 vecPos = m_imgBigHeroIcon.GetComponent<RectTransform>().localPosition;
                    // Unit 17 is placed at (74, -20.7), and every other unit at (-14, -5.7).
                    vecPos.x = unitId == 17 ? 74f : -14f;//装备是右边那个需要单独设置
                    vecPos.y = unitId == 17 ? -20.7f : -5.7f;
                    m_imgBigHeroIcon.GetComponent<RectTransform>().localPosition = vecPos;
                }
            }
            else
            {
                // slotIndex counts only the units that are not the member's own. A third or later
                // such unit is skipped, and IDs are cast to short for the slot.
                if (slotIndex == 0)
                {
                    if (m_slotMember_1 != null)
                        m_slotMember_1.SetUnitID((short)unitId, 0, 0);
                }
                else if (slotIndex == 1)
                {
                    if (m_slotMember_2 != null)
                        m_slotMember_2.SetUnitID((short)unitId, 0, 0);
                }
                slotIndex++;
            }
        }
    }

    /// <summary>
    /// Sets both slots to the same visibility, overriding the count-based visibility chosen by
    /// SetTeamDetailInfo.
    /// </summary>
    public void ShowSlotMember(bool isShow)
    {
        if (m_slotMember_1 != null)
        {
            m_slotMember_1.gameObject.SetActive(isShow);
        }
        if (m_slotMember_2 != null)
        {
            m_slotMember_2.gameObject.SetActive(isShow);
        }
    }

    void Update()
	{

	}
}

public class PageFormATeam : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still points at this instance.
    /// Disabling the page does not clear it.
    /// </summary>
    public static PageFormATeam obj;

    Text m_txtTypeEmpty;
    Transform m_trTxtEmpty;

    //选择类型title
    ScrollRect m_scrollRectActive;
    Transform m_trTypeContent;

    //类型详细信息显示
    ScrollRect m_scrollRectActiveDetail;
    Transform m_trTotalTeamsByTypeContent;

    //下方
    Button m_btnRefresh;
    Button m_btnAutoMatch;
    Button m_btnCreateTeam;

    Text m_txtWaitformatchLeader;
    Text m_txtWaitformatchMember;
    Text m_txtWaitformatchTag;
    Text m_txtRefresh;
    Text m_txtAutoMatch;
    Text m_txtCreateTeam;
    #region 测试数据
    int m_nSelectedIndex = 1;//默认选择简单的
    /// <summary>
    /// After SetTypeTitleInfoByIndex runs, this holds a Troop_config ID rather than a list
    /// position.
    /// </summary>
    public int m_nSelectedTypeId = 1;//默认选择简单的
    public bool IsAutoMatch;
    /// <summary>
    /// Accumulates frame time toward the next 3-second auto-match step.
    /// </summary>
    float m_fOneSecond;
    List<TroopInfo> teamList_Test = new List<TroopInfo>();
    #endregion
    
    /// <summary>
    /// Title items are kept in creation order. Each item gets nIndex equal to its position plus
    /// one, so position p maps to formTeamTypeTitleitemList[p - 1].
    /// </summary>
    List<FormTeamTypeTitleItem> formTeamTypeTitleitemList = new List<FormTeamTypeTitleItem>();
    void InitTestData()
    {
    }
    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI25456"), "Dynamic_MainBg_Guild");
        Smart.BeginSearch(this);

        Smart.IN("obj_teamtype_list");
        m_scrollRectActive = Smart.CHILD<ScrollRect>("scrollrect_group");
        m_trTypeContent = Smart.CHILD<Transform>("scrollrect_group/content_list");
        Smart.OUT();

        // The IN and OUT calls nest. The OUT calls after the wait-count texts, after the team
        // scroll rect, and the final two unwind obj_down_info, obj_team_all, obj_mid_info and
        // obj_board in that order.
        Smart.IN("obj_board");
        Smart.IN("obj_down_info");
        m_btnRefresh = Smart.CHILD<Button>("btn_refresh");
        m_txtRefresh = Smart.CHILD<Text>("btn_refresh/txt_refresh");
        m_btnAutoMatch = Smart.CHILD<Button>("btn_auto_match");
        m_txtAutoMatch = Smart.CHILD<Text>("btn_auto_match/txt_automatch");
        m_btnCreateTeam = Smart.CHILD<Button>("btn_create_team");
        m_txtCreateTeam = Smart.CHILD<Text>("btn_create_team/txt_create_team");

        m_txtWaitformatchLeader = Smart.CHILD<Text>("text_waitformatch_leader");
        m_txtWaitformatchMember = Smart.CHILD<Text>("text_waitformatch_member");
        m_txtWaitformatchTag = Smart.CHILD<Text>("text_waitformatch_tag");

        Smart.OUT();

        Smart.IN("obj_mid_info");
        m_txtTypeEmpty = Smart.CHILD<Text>("obj_common_empty_tip/txt_action_empty");
        m_trTxtEmpty = Smart.CHILD<Transform>("obj_common_empty_tip");
        Smart.IN("obj_team_all");
        m_scrollRectActiveDetail = Smart.CHILD<ScrollRect>("scrollrect_group");
        m_trTotalTeamsByTypeContent = Smart.CHILD<Transform>("scrollrect_group/content_list");
        Smart.OUT();

        Smart.OUT();
        Smart.OUT();

        m_txtWaitformatchTag.text = STR.Get("UI25457");
        // Initial counts of "0" are passed to STR.Get here. SetInMatchMemberData later uses the
        // same keys as string.Format patterns instead.
        m_txtWaitformatchLeader.text = STR.Get("UI25459", "0");
        m_txtWaitformatchMember.text = STR.Get("UI25460", "0");
        m_txtAutoMatch.text = STR.Get("UI25458");
        m_txtCreateTeam.text = STR.Get("UI21404");
        m_txtRefresh.text = STR.Get("UI0191");
        m_txtTypeEmpty.text = STR.Get("UI25651");

        // Listeners are added only here in Awake, so each button gets one handler per page
        // instance.
        InitEvent();
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// SetTeamForTypeList ends by passing this value to SetTypeTitleInfoByIndex as a 1-based
    /// position. For example, troopType 2 highlights the second title, and m_nSelectedTypeId
    /// becomes that row's ID.
    /// </summary>
    public void InitData(int troopType)
    {
        m_nSelectedTypeId = troopType;

        SetTeamForTypeList();
    }

    void InitEvent()
    {
        m_btnRefresh.onClick.AddListener(() => { OnClickBtnReFresh(); });
        m_btnCreateTeam.onClick.AddListener(() => { OnClickBtnCreateTeam(); });
        m_btnAutoMatch.onClick.AddListener(() => { OnClickBtnAutoMatch(); });
    }
    #region 点击事件

    void OnClickBtnReFresh()
    {
        GameDebug.Log("OnClickBtnReFresh");
        // Asks for the waiting counts with the flag false, then asks again for the troop list of
        // the current type.
        FenviDex.JNetClient.Obj.RefreshWaitCount_C2S((int)m_nSelectedTypeId, false);
        FenviDex.JNetClient.Obj.GetTroopList_C2S((int)m_nSelectedTypeId);
    }

    void OnClickBtnCreateTeam()
    {
        GameDebug.Log("OnClickBtnCreateTeam");
        FenviDex.JNetClient.Obj.CreateTroop_C2S((int)m_nSelectedTypeId);
    }
    void OnClickBtnAutoMatch()
    {//没有加入队伍时候，发消息请求队伍列表
        // Runs only when the player's own troop list is empty. When not matching it sends
        // RefreshWaitCount_C2S with true; when already matching it sends AutoMatch_C2S with true.
        if (Info.mySelfTroopInfo.list.Count <= 0)
        {
            if (!IsAutoMatch)
                JNetClient.Obj.RefreshWaitCount_C2S((int)m_nSelectedTypeId, true);
            else
                JNetClient.Obj.AutoMatch_C2S((int)m_nSelectedTypeId, true);
        }
    }

    /// <summary>
    /// Changes only the button label and leaves IsAutoMatch and the countdown untouched.
    /// </summary>
    public void SetAutoMatchInfo(bool isMatch)
    {
        if (isMatch)
            m_txtAutoMatch.text = STR.Get("UI25461");
        else
            m_txtAutoMatch.text = STR.Get("UI25458");

    }
    #endregion
    //设置类型选择标题
    void SetTeamForTypeList()
    {
        //清除类型选择标题
        PageMgr.ClearScroll(m_trTypeContent);
        // The item list is cleared together with the scroll content, so item positions restart at
        // 1 on each rebuild.
        formTeamTypeTitleitemList.Clear();
        m_txtTypeEmpty.gameObject.SetActive(false);
        m_trTxtEmpty.gameObject.SetActive(false);

        // One title is created per Troop_config row, in the order getList returns them.
        System.Collections.ArrayList tempList = ConfigMgr.getInstance().getList<FastBuf.Troop_config>();
        int totalTitleNum = tempList.Count;
        float fContentAllHeight = 0.0f;
        //生成类型选择标题
        for (int index = 0; index < totalTitleNum; index++)
        {
            int indexTemp = index;
            FastBuf.Troop_config item = (FastBuf.Troop_config)tempList[indexTemp];
            GameObject itemNewObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_formateam_title_item"));
            itemNewObj.name = "objTypeTitle_" + indexTemp;
            RectTransform itemNewRect = (RectTransform)itemNewObj.transform;
            itemNewRect.SetParent(m_trTypeContent);
            itemNewRect.InitTransform();
            itemNewRect.anchorMin = new Vector2(0.5f, 1f);
            itemNewRect.anchorMax = new Vector2(0.5f, 1f);
            float anchoredX = -58;
            // Titles stack downward from the top anchor. With a row height of 80, positions 0, 1
            // and 2 land at y = -20, -120 and -220.
            float anchoredY = -20 - indexTemp * (itemNewRect.rect.height + 20);
            itemNewRect.anchoredPosition = new Vector2(anchoredX, anchoredY);

            FormTeamTypeTitleItem titleItem = itemNewObj.GetComponent<FormTeamTypeTitleItem>();
            if (titleItem != null)
            {
                formTeamTypeTitleitemList.Add(titleItem);
                titleItem.SetTitleItemInfo(item, indexTemp + 1);
            }

            Button titleItemBtn = itemNewObj.GetComponent<Button>();
            if (titleItemBtn != null)
            {
                // indexTemp is a copy made in each loop pass, so each button's lambda passes its
                // own 1-based position.
                titleItemBtn.onClick.AddListener(() => { OnClickTypeTitleItem(indexTemp + 1); });
            }

            // After the loop this holds the bottom edge of the last title, and its negation
            // becomes the content height. With three titles of height 80 that is -220 - 80 = -300,
            // giving a height of 300. With no config rows it stays 0.
            fContentAllHeight = itemNewRect.anchoredPosition.y - itemNewRect.rect.height;
        }
        ((RectTransform)m_trTypeContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fContentAllHeight);

        m_scrollRectActive.verticalNormalizedPosition = 1f;
        // The scroll position is reset to the top now, and once more through a zero-delay
        // PerformAfterSeconds callback.
        PerformAfterSeconds(0, () => { m_scrollRectActive.verticalNormalizedPosition = 1f; });
        // The stored type value is passed as a 1-based position here.
        SetTypeTitleInfoByIndex((int)m_nSelectedTypeId);
    }

    void OnClickTypeTitleItem(int index)
    {
        // Compares the clicked position with the current m_nSelectedTypeId while matching. If they
        // differ, it sends AutoMatch_C2S for the previous type, then selects the new one and
        // requests its troop list.
        if (m_nSelectedTypeId != index && Info.mySelfTroopInfo.Matching)
        {
            JNetClient.Obj.AutoMatch_C2S((int)m_nSelectedTypeId, true);
        }
        SetTypeTitleInfoByIndex(index);
        JNetClient.Obj.GetTroopList_C2S((int)m_nSelectedTypeId);

    }

    /// <summary>
    /// Highlighting uses the unclamped index, so an out-of-range index highlights nothing. That
    /// index still selects the first row's ID; with three titles, index 0 or 5 yields the ID of
    /// position 1. At least one title item must exist, or the list lookup throws.
    /// </summary>
    public void SetTypeTitleInfoByIndex(int index)
    {
        foreach (FormTeamTypeTitleItem titleItem in formTeamTypeTitleitemList)
        {
            if (titleItem.configData != null)
            {
                titleItem.SetSelState(titleItem.nIndex == index);
            }
        }
        if (index > formTeamTypeTitleitemList.Count || index < 1)
        {
            index = 1;
        }
        m_nSelectedTypeId = formTeamTypeTitleitemList[index - 1].configData.ID;

    }

    /// <summary>
    /// Highlights by config ID and stores the type as given, without checking that any title
    /// carries that ID.
    /// </summary>
    public void SetTypeTitleInfoByType(int type)
    {
        foreach (FormTeamTypeTitleItem titleItem in formTeamTypeTitleitemList)
        {
            if (titleItem.configData != null)
            {
                titleItem.SetSelState(titleItem.configData.ID == type);
            }
        }
        m_nSelectedTypeId = type;
    }

    void GetFormATeamListByType()
    {
        SetFormATeamListByType(teamList_Test);
    }

    /// <summary>
    /// Looks up the title position for a config ID. If none matches, 0 is passed on, and
    /// SetTypeTitleInfoByIndex clamps it to the first title. A troop list request for the resulting
    /// type is then sent.
    /// </summary>
    public void SetFormATeamCurTitle(int type = 1)
    {
        int titleIndex = 0;
        foreach (FormTeamTypeTitleItem titleItem in formTeamTypeTitleitemList)
        {
            if (titleItem.configData != null && titleItem.configData.ID == type)
            {
                titleIndex = titleItem.nIndex;
                break;
            }
        }
        OnClickTypeTitleItem(titleIndex);
    }

    public void SetFormATeamListByType(List<TroopInfo> teamList)
    {
        // The empty tip is shown for a null list and for an empty one.
        m_txtTypeEmpty.gameObject.SetActive(teamList == null || !(teamList.Count > 0));
        m_trTxtEmpty.gameObject.SetActive(teamList == null || !(teamList.Count > 0));

        //清除数据
        PageMgr.ClearScroll(m_trTotalTeamsByTypeContent);

        // The old rows are cleared before this return, so a null list leaves the panel empty.
        if (teamList == null)
            return;

        float fContentAllHeight = 0.0f;
        for (int i = 0; i < teamList.Count; i++)
        {
            int nCurIndex = i;
            TroopInfo teamInfo = teamList[nCurIndex];
            GameObject itemNewObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_formateam_detail_Item"));
            itemNewObj.name = "objTeam_" + nCurIndex;
            RectTransform itemNewRect = (RectTransform)itemNewObj.transform;
            itemNewRect.SetParent(m_trTotalTeamsByTypeContent);
            itemNewRect.InitTransform();
            itemNewRect.anchorMin = new Vector2(0.5f, 1f);
            itemNewRect.anchorMax = new Vector2(0.5f, 1f);
            float anchoredX = -455;
            // Team rows stack downward with an 8-unit gap. With a row height of 100, rows 0 and 1
            // sit at y = -8 and -116; the content height is worked out the same way as for the
            // titles.
            float anchoredY = -8 - nCurIndex * (itemNewRect.rect.height + 8);
            itemNewRect.anchoredPosition = new Vector2(anchoredX, anchoredY);

            ForamTeamDetailItem teamDetailItem = itemNewRect.GetComponent<ForamTeamDetailItem>();
            if (teamDetailItem != null)
            {
                teamDetailItem.SetTeamDetailInfo(teamInfo);
            }

            fContentAllHeight = itemNewRect.anchoredPosition.y - itemNewRect.rect.height;
        }
        ((RectTransform)m_trTotalTeamsByTypeContent).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fContentAllHeight);
        // Scrolls the team list to the top through a zero-delay callback.
        PerformAfterSeconds(0, () => { m_scrollRectActiveDetail.verticalNormalizedPosition = 1f; });
    }

    //设置等待队长 与 等待队员信息
    public void SetInMatchMemberData(int leaderNum, int memberNum)
    {
        // Each localized string serves as the format pattern, and its placeholder receives the
        // count.
        string strLeader = STR.Get("UI25459");
        m_txtWaitformatchLeader.text = string.Format(strLeader, leaderNum);

        string strMember = STR.Get("UI25460");
        m_txtWaitformatchMember.text = string.Format(strMember, memberNum);
    }

    /// <summary>
    /// Server replies update both the team list and the two waiting counts in one call.
    /// </summary>
    public void SetTeamListData(GetTroopList_S2C msg)
    {
        SetFormATeamListByType(msg.list);
        SetInMatchMemberData(msg.WaitCaptionCount, msg.WaitMembercount);
    }

    //自动匹配 3分钟内有效匹配成功不退出匹配
    private float m_fCdTime = 180;//单位 秒钟
    /// <summary>
    /// StartMatch, StopMatch and OnDestroy call this to restart the 180-second window and the step
    /// timer.
    /// </summary>
    void InitAutoMatchData()
    {
        m_fCdTime = 180;//单位 秒钟
        m_fOneSecond = 0;
    }
    //开始匹配
    public void StartMatch()
    {
        IsAutoMatch = true;
        InitAutoMatchData();
        m_txtAutoMatch.text = STR.Get("UI25461");
    }
    //结束匹配
    public void StopMatch()
    {
        IsAutoMatch = false;
        InitAutoMatchData();
        m_txtAutoMatch.text = STR.Get("UI25458");
    }
    /// <summary>
    /// While matching with time left, every 3 seconds of frame time subtracts 3 from m_fCdTime and
    /// resets m_fOneSecond, dropping any overshoot. After 180 / 3 = 60 steps it reaches 0 and sends
    /// AutoMatch_C2S once. Counting then stops until StartMatch resets the window.
    /// </summary>
    public override void UpdateFocus()
    {
        base.UpdateFocus();
        if (IsAutoMatch && m_fCdTime > 0)
        {
            m_fOneSecond += Time.deltaTime;

            if (m_fOneSecond >= 3)
            {
                GameDebug.LogWarning("PageFormTeam________________________SendAutoMsg____:AutoMatch_C2S");
                m_fCdTime -= 3;
                m_fOneSecond = 0;

                if (m_fCdTime <= 0)
                {
                    JNetClient.Obj.AutoMatch_C2S((int)m_nSelectedTypeId, true);
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        InitAutoMatchData();

        // Clears the static reference only when it still belongs to this instance, so another
        // enabled page keeps its reference.
        if (obj == this)
            obj = null;
    }

    void OnEnable()
    {
        // Each enable makes this instance the static target, replacing any earlier one.
        obj = this;
    }

    //外部调用
    public static void GetTroopListByType(int troopType = 1)
    {
        // Uses the player's troop type when matching with a positive TroopType, otherwise type 1.
        if (Info.mySelfTroopInfo.Matching && Info.mySelfTroopInfo.TroopType > 0)
            JNetClient.Obj.GetTroopList_C2S(Info.mySelfTroopInfo.TroopType);
        else
            JNetClient.Obj.GetTroopList_C2S(1);
    }
}
