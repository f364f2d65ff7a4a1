/*
 * Drives a popup page with three tabs: a friend list, a BloodBrother team view and a mailbox.
 * Awake resolves the child widgets, wires the buttons, prepares the mail panel through InitMail
 * and then, after a short delay, opens the friend tab. Start applies the friend limits from
 * static_var_config and sends the post list request through JNetClient. Results arrive through
 * public methods such as SetFriendList, SetGetNum, RefreshFriendList, ReadPost and ReceiveItem,
 * which update cached lists and rebuild the visible rows. Post data lives in static fields
 * (listPost, dicPostDetail and the two post flags), so it is shared by every instance and survives
 * the page being destroyed, while obj points at the enabled instance.
 */
using System;
using System.Collections.Generic;
using JClass;
using ToolExtands;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;

/// <summary>
/// 邮件 + 好友
/// </summary>
public class PageFriend : PageTiny
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still refers to this instance, so
    /// destroying an older page never clears a newer page's reference.
    /// </summary>
    public static PageFriend obj = null;
    private RectTransform rtScrollRect = null;
    private ScrollRect scrollRect = null;
    private Text m_txtFriendNum = null;
    private Text m_txtGetNum = null;

    private Text m_txtNoFriend = null;
    private Text m_txtNoFriendAdd = null;


    /// <summary>
    /// Replaced as a whole by SetFriendList; RefreshFriendList instead changes flags on the entries
    /// already held here.
    /// </summary>
    private List<LJFriendInfo> listFriends = new List<LJFriendInfo>();
    private List<LJRequestInfo> listRequests = new List<LJRequestInfo>();

    /// <summary>
    /// Decides whether SetFriendList rebuilds the rows at once or leaves them until the friend tab
    /// is opened again.
    /// </summary>
    private ETabType m_eCurTabType = ETabType.Friend;
    /// <summary>
    /// How many friend gifts have already been claimed; OnClickOneKeyGet compares it with
    /// nCanDrawTime before sending anything.
    /// </summary>
    private int nGetNum = 0;
    /// <summary>
    /// Defaults for this field and nFriendTopNum; Start overwrites both from the first
    /// static_var_config entry.
    /// </summary>
    private int nCanDrawTime = 10;          //可以领取的好友体力次数
    private int nFriendTopNum = 100;

    public static bool bHaveRequest = false;                    //申请列表是否有信息

    private bool bRequest = false;


    //===============select tab=====================//
    private Button btnOneKeyGive = null;
    private ButtonEffect btnOneKeyGiveEffect = null;
    private Button btnOneKeyGet = null;
    private ButtonEffect btnOneKeyGetEffect = null;
    private Toggle m_toggleTabFriend = null;
    private Toggle m_toggleTabBloodBrother = null;
    private Toggle m_toggleTabMail = null;
    private Text m_txtTabFriend = null;
    private Text m_txtTabBloodBrother = null;
    private Text m_txtTabMail = null;
    private GameObject _objFriend = null;
    private GameObject _objMail = null;
    private BloodBrotherDetail m_bloodBrotherDetail = null;


    /// <summary>
    /// ChangeTableType casts a plain int to this enum, so the order of the members is significant:
    /// 0 must stay Friend, because Awake opens the page with ChangeTableType(0).
    /// </summary>
    public enum ETabType
    {
        Friend = 0,
        BloodBrother,
        Mail,
    }

    protected override void Awake()
    {
        base.Awake();
        // CHILD paths resolve relative to the node entered by the latest IN, and each OUT steps
        // back one level, so every IN needs a matching OUT. The two OUT calls at the end of this
        // block leave obj_friend_panel and then obj_board.
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        _objFriend = Smart.CHILD("obj_friend_panel").gameObject;
        _objMail = Smart.CHILD("obj_mail").gameObject;
        m_bloodBrotherDetail = Smart.CHILD<BloodBrotherDetail>("obj_blood_brother_detail");

        Smart.IN("obj_tab_group");

        m_toggleTabFriend = Smart.CHILD<Toggle>("toggle_friend");
        m_toggleTabBloodBrother = Smart.CHILD<Toggle>("toggle_blood_brother");
        m_toggleTabMail = Smart.CHILD<Toggle>("toggle_mail");

        m_txtTabFriend = Smart.CHILD<Text>("toggle_friend/Text");
        m_txtTabBloodBrother = Smart.CHILD<Text>("toggle_blood_brother/Text");
        m_txtTabMail = Smart.CHILD<Text>("toggle_mail/Text");

        Smart.OUT();

        Smart.IN("obj_friend_panel");

        scrollRect = Smart.CHILD<ScrollRect>("ScrollGroup");
        rtScrollRect = Smart.CHILD<RectTransform>("ScrollGroup/ScrollRect");
        btnOneKeyGive = Smart.CHILD<Button>("Bottom/BtnGive");
        btnOneKeyGet = Smart.CHILD<Button>("Bottom/BtnGet");

        // The effect components sit on the same nodes as the give and get buttons.
        btnOneKeyGiveEffect = Smart.CHILD<ButtonEffect>("Bottom/BtnGive");
        btnOneKeyGetEffect = Smart.CHILD<ButtonEffect>("Bottom/BtnGet");

        _btnRequestList = Smart.CHILD<Button>("Bottom/Btn_RequestList");
        // Looks up the same node as btnOneKeyGive. The click listener is attached here, while
        // btnOneKeyGive is the reference used for showing, hiding and enabling the button.
        _btnOneKeyGive = Smart.CHILD<Button>("Bottom/BtnGive");
        if (_btnOneKeyGive != null)
        {
            _btnOneKeyGive.onClick.AddListener(OnClickOneKeyGive);
        }

        _btnOneKeyGet = Smart.CHILD<Button>("Bottom/BtnGet");
        if (_btnOneKeyGet != null)
        {
            _btnOneKeyGet.onClick.AddListener(OnClickOneKeyGet);
        }

        _btnRecommend = Smart.CHILD<Button>("Bottom/BtnRecommend");
        if (_btnRecommend != null)
        {
            _btnRecommend.onClick.AddListener(OnClickRecommendFriend);
        }

        _btnAddFriend = Smart.CHILD<Button>("Bottom/BtnAdd");
        if (_btnAddFriend != null)
        {
            _btnAddFriend.onClick.AddListener(OnClickAddFriend);
        }


        m_txtFriendNum = Smart.CHILD<Text>("TitleBack/FriendCount");
        m_txtGetNum = Smart.CHILD<Text>("TitleBack/GetTime");

        m_txtNoFriend = Smart.CHILD<Text>("txtNoFriend");
        m_txtNoFriendAdd = Smart.CHILD<Text>("txtNoFriendAdd");

        Smart.OUT();
        Smart.OUT();

        _btnRequestList.onClick.AddListener(() =>
        {
            
            PageMgr.Add("PopupFriendReqList");
        });

        // InitMail sets the mail title on the common frame. The delayed ChangeTableType(0) below
        // then replaces it with the friend title.
        InitMail();

        // Normally runs after Start has applied the config limits and sent the post list request,
        // so the friend tab is built last and its frame title wins.
        PerformAfterSeconds(0.1f, () =>
        {
            ChangeTableType(0);
        });
    }


    protected override void Start()
    {
        base.Start();

        ContainerSys.MusicContainer.single.Play("quantum");
        // Only element 0 of the config list is read.
        var tmp = ConfigMgr.getInstance().getList<FastBuf.static_var_config>()[0] as FastBuf.static_var_config;
        if (null != tmp)
        {
            nCanDrawTime = tmp.FriendMaxGetNum;
            nFriendTopNum = tmp.FriendTopNum;

        }
        _objMail.SetActive(false);
        _objFriend.SetActive(true);
        m_bloodBrotherDetail.gameObject.SetActive(false);
        FenviDex.JNetClient.Obj.PostList_REQ();
    }

    void OnEnable()
    {
        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    #region 血盟
    public void BloodBrotherDissolve()
    {
        m_bloodBrotherDetail.DissolveBloodTeam();
    }

    public void SetBloodData(LJBloodTeamInfo bloodTeamInfo)
    {
        m_bloodBrotherDetail.SetBloodBrotherDetailInfo(bloodTeamInfo.NumberInfos);
    }
    #endregion
    /// <summary>
    /// Switches panels by tab. Only the friend tab rebuilds its rows, and the BloodBrother tab
    /// requests team data only when the account has a BloodTeamId above 0.
    /// </summary>
    public void ChangeTableType(int type)
    {
        ETabType eType = (ETabType)type;
        m_eCurTabType = eType;
        // The one-key give and get buttons are visible only on the friend tab.
        btnOneKeyGive.gameObject.SetActive(m_eCurTabType == ETabType.Friend);
        btnOneKeyGet.gameObject.SetActive(m_eCurTabType == ETabType.Friend);
        _objFriend.SetActive(eType == ETabType.Friend);
        _objMail.SetActive(eType == ETabType.Mail);
        m_bloodBrotherDetail.gameObject.SetActive(eType == ETabType.BloodBrother);
        if (eType == ETabType.Friend)
        {
            SetCommonFrameInfo(STR.Get("UI21696"), "default", null, true, true);
            set_friend_list();
        }
        else if (eType == ETabType.Mail)
        {
            SetCommonFrameInfo(STR.Get("UI21498"), "default", null, true, true);
        }
        else if (eType == ETabType.BloodBrother)
        {
            SetCommonFrameInfo(STR.Get("UI25332"), "default", null, true, true);
            if (Info.jAccountInfo.BloodTeamId > 0)
            {
                FenviDex.JNetClient.Obj.GetBloodTeamInfos_C2S();
            }
        }

        // Each tab label takes its active or inactive colour from the newly selected tab.
        m_txtTabFriend.color = Info.ToggleTextColor(eType == ETabType.Friend);
        m_txtTabBloodBrother.color = Info.ToggleTextColor(eType == ETabType.BloodBrother);
        m_txtTabMail.color = Info.ToggleTextColor(eType == ETabType.Mail);
    }


    private void InitTabGroup()
    {
        SetTabTangleShow(m_toggleTabFriend);
        SetTabTangleShow(m_toggleTabMail);
        SetTabTangleShow(m_toggleTabBloodBrother);
    }

    /// <summary>
    /// Turns on the toggle for the requested tab, skipping toggles that are already on, then
    /// applies the panel switch through ChangeTableType.
    /// </summary>
    private void ChangeTab(ETabType type)
    {
        InitTabGroup();
        switch (type)
        {
            case ETabType.Friend:
                {
                    if (!m_toggleTabFriend.isOn)
                    {
                        m_toggleTabFriend.isOn = true;
                    }
                    break;
                }
            case ETabType.BloodBrother:
                {
                    if (!m_toggleTabBloodBrother.isOn)
                    {
                        m_toggleTabBloodBrother.isOn = true;
                    }
                    break;
                }
            case ETabType.Mail:
                {
                    if (!m_toggleTabMail.isOn)
                    {
                        m_toggleTabMail.isOn = true;
                    }
                    break;
                }

        }
        m_eCurTabType = type;
        ChangeTableType((int)type);
    }
    /// <summary>
    /// Shows the toggle's img_tangle child while the toggle is on and hides it otherwise.
    /// </summary>
    private void SetTabTangleShow(Toggle toggle)
    {
        if (toggle == null)
        {
            return;
        }
        var img = toggle.transform.FindChild("img_tangle").gameObject;
        if (img != null)
        {
            img.SetActive(toggle.isOn);
        }

    }

    /// <summary>
    /// Shows claimed gifts against the limit and the friend count against the cap, for example 3/10
    /// and 25/100, both in yellow. The friend count comes from the list currently held, so calling
    /// this after SetFriendList shows the new count.
    /// </summary>
    public void SetGetNum(int nGetNum)
    {
        this.nGetNum = nGetNum;
        m_txtGetNum.text = STR.Get("UI21695") + "<color='#FFE200FF'>" + nGetNum + "/" + nCanDrawTime + "</color>";
        m_txtFriendNum.text = STR.Get("UI21696") + STR.Get("UI21639") + "<color='#FFE200FF'>" + listFriends.Count + "/" + nFriendTopNum + "</color>";
    }

    public void SetFriendList(List<LJFriendInfo> infos)
    {
        listFriends = infos;
        if (m_eCurTabType == ETabType.Friend)
        {
            set_friend_list();
        }
    }

    /// <summary>
    /// Rebuilds every row from listFriends. Null entries are skipped, but they still count toward
    /// the empty check. Give is enabled when any friend has not yet been sent a gift. Get is
    /// enabled when any friend has sent one that is not yet rewarded. For example, with one friend
    /// where IsPresentToFriend is true, IsPresentToMe is true and IsReward is false, give stays
    /// disabled and get is enabled.
    /// </summary>
    private void set_friend_list()
    {
        ClearList();
        m_txtNoFriend.gameObject.SetActive(listFriends.Count == 0); 
        m_txtNoFriendAdd.gameObject.SetActive(false);
        float spacing = 50;
        float vectPosY = 0;
        int nEltNum = 0;

        bool bCanOneKeyGive = false;
        bool bCanOneKeyGet = false;

        foreach (var info in listFriends)
        {
            if (info == null)
            {
                continue;
            }

            if (!info.IsPresentToFriend)
            {
                bCanOneKeyGive = true;
            }

            if (info.IsPresentToMe && !info.IsReward)
            {
                bCanOneKeyGet = true;
            }

            // Each friend gets a new FriendElt, named Elt0, Elt1 and so on in list order.
            var o = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("FriendElt"));
            o.name = "Elt" + nEltNum;
            var elt = o.GetComponent<FriendElt>();
            elt.SetFriendInfo(info);

            RectTransform trans = (RectTransform)o.transform;
            trans.SetParent(rtScrollRect);
            trans.InitTransform();
            nEltNum++;
        }
        btnOneKeyGive.interactable = bCanOneKeyGive;
        CommonFun.SetBtnStateBase(btnOneKeyGive, bCanOneKeyGive);
        btnOneKeyGet.interactable = bCanOneKeyGet;
        CommonFun.SetBtnStateBase(btnOneKeyGet, bCanOneKeyGet);
        // The reset to the top (1 is the top for Unity's vertical normalized position) is
        // scheduled rather than done at once, so it is applied after the new rows are in place. It
        // is skipped while the page object is inactive.
        if (gameObject.activeSelf)
        {
            PerformAfterSeconds(0, () =>
            {
                scrollRect.verticalNormalizedPosition = 1;
            });
        }
    }

    /// <summary>
    /// 刷新好友列表的某些信息
    /// </summary>
    public void RefreshFriendList(List<long> friendIds, int type)
    {
        // For each id, every matching friend is updated. Type 1 marks the friend as having been
        // sent a gift, and any other type marks the friend's gift as claimed. The rows are then
        // rebuilt whichever tab is showing.
        for (int i = 0; i < friendIds.Count; i++)
        {
            long id = friendIds[i];
            for (int j = 0; j < listFriends.Count; j++)
            {
                if (listFriends[j].AccountId == id)
                {
                    if (type == 1)
                    {
                        listFriends[j].IsPresentToFriend = true;
                    }
                    else
                    {
                        listFriends[j].IsReward = true;
                    }
                }
            }
        }
        set_friend_list();
    }
    /// <summary>
    /// Destroy only takes effect at the end of the frame, so childCount and the child indices stay
    /// stable while this loop runs. The height reset then collapses the content until new rows are
    /// added.
    /// </summary>
    private void ClearList()
    {
        for (int i = 0; i < rtScrollRect.childCount; i++)
        {
            Destroy(rtScrollRect.GetChild(i).gameObject);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
    }

    //获取 赠送 推荐  添加
    public void OnClickOneKeyGive()
    {
        FenviDex.JNetClient.Obj.FriendPresentGogi_C2S(-1);
    }
    /// <summary>
    /// When the claim limit is reached, this shows message UI21688 and sends no request.
    /// </summary>
    public void OnClickOneKeyGet()
    {
        if (nGetNum >= nCanDrawTime)
        {
            PageMgr.AddSystemMessage("UI21688");
            return;
        }

        FenviDex.JNetClient.Obj.FriendGetGogi_C2S(-1);
    }
    public void OnClickRecommendFriend()
    {
        FenviDex.JNetClient.Obj.GetRecommendedFriendInfos_C2S("");
    }
    public void OnClickAddFriend()
    {
        PageMgr.Add("PopupFriendAdd");
    }

    #region 邮件
    private Transform m_trAttendList;

    private Transform m_trScrollRect = null;

    private GameObject m_objAttendEmpty;
    private Button btnMailConfirm = null;  //物品领取完毕按钮
    private Button btnMailDelete = null;   //物品没有删除按钮
    private Button btnMailRecive = null;   //领取物品按钮

    private Text m_textContent;
    private Text m_textTitle;

    /// <summary>
    /// Static and shared with RefreshPostState, which reads listPost.Count without a null check, so
    /// the list must be assigned before any mail method runs.
    /// </summary>
    public static List<JPostMainInfo> listPost;
    /// <summary>
    /// Cache of post details keyed by post UID. ReadPost adds or replaces entries and ReceiveItem
    /// removes them; OnReadPost reads from it to avoid a second request.
    /// </summary>
    private static Dictionary<string, JPostInfo> dicPostDetail = new Dictionary<string, JPostInfo>();

    private GameObject m_objConfirmBtn = null;
    private GameObject m_objDeleteBtn = null;
    private GameObject m_objEmpty = null;
    private GameObject m_objReceiveBtn = null;
    private GameObject m_objWaiting = null;
    private CanvasGroup postContent;

    //当前奖励滚动的区域
    private RectTransform rtRewardContent = null;
    private ScrollRect rewardScroll = null;
    //按钮箭头
    private Button btnArrowLeft, btnArrowRight;
    /// <summary>
    /// Normalized horizontal scroll distance for one arrow click. It is recalculated in SetPostInfo
    /// each time a post is shown.
    /// </summary>
    private float pageMove;
    private Vector3 arrowLeftPos, arrowRightPos;
    /// <summary>
    /// Phase of the arrow bob animation, kept in the range 0 to 2 by UpdateFocus.
    /// </summary>
    private float rateArrowMove;
    //奖励间距
    private float rewardEltGap = 88.8f;

    /// <summary>
    /// Both flags are recomputed only by RefreshPostState.
    /// </summary>
    public static bool bPostExist = false;
    public static bool bPostNew = false;


    /// <summary>
    /// Compared with the PostTitleType of a post's reward config; only EPost_SaleSucc selects the
    /// item-name formatting in SetPostInfo.
    /// </summary>
    enum EPostTitleType
    {
        EPost_SaleSucc = 15,
        EPost_GuildReward = 21,//公会奖励
    }


    private GameObject objPostContent = null;
    /// <summary>
    /// Empty while no post is open; UpdatePostList highlights the row whose UID matches this value.
    /// </summary>
    private string m_nCurPostUID = string.Empty;

    /// <summary>
    /// Mail widgets are found by full paths from the page root through Any.CHILD, separately from
    /// the Smart search used in Awake.
    /// </summary>
    void InitMail()
    {
        SetCommonFrameInfo(STR.Get("UI21498"), "default", null, false, true);
        m_trScrollRect = Any.CHILD(transform, "obj_board/obj_mail/PostList/List/ScrollGroup/ScrollRect");
        m_objWaiting = Any.CHILD(transform, "obj_board/obj_mail/PostList/Waiting").gameObject;
        m_objEmpty = Any.CHILD(transform, "obj_board/obj_mail/PostList/Empty").gameObject;

        postContent = Any.CHILD<CanvasGroup>(transform, "obj_board/obj_mail/PostContent");
        objPostContent = Any.CHILD(transform, "obj_board/obj_mail/PostContent/Content").gameObject;
        m_textTitle = Any.CHILD<Text>(transform, "obj_board/obj_mail/PostContent/Content/TitleBack/TitleText");
        m_objReceiveBtn = Any.CHILD(transform, "obj_board/obj_mail/PostContent/Content/BtnReceive").gameObject;
        m_objConfirmBtn = Any.CHILD(transform, "obj_board/obj_mail/PostContent/Content/BtnConfirm").gameObject;
        m_objDeleteBtn = Any.CHILD(transform, "obj_board/obj_mail/PostContent/Content/BtnDelete").gameObject;
        m_textContent = Any.CHILD<Text>(transform, "obj_board/obj_mail/PostContent/Content/Text");
        m_trAttendList = Any.CHILD(transform, "obj_board/obj_mail/PostContent/Content/AttendList");
        m_objAttendEmpty = Any.CHILD(transform, "obj_board/obj_mail/PostContent/Content/AttendEmpty").gameObject;

        rtRewardContent = Any.CHILD<RectTransform>(transform, "obj_board/obj_mail/PostContent/Content/RewardList/Content");
        rewardScroll = Any.CHILD<ScrollRect>(transform, "obj_board/obj_mail/PostContent/Content/RewardList");
        btnArrowLeft = Any.CHILD<Button>(transform, "obj_board/obj_mail/PostContent/Content/img_arrow_left");
        btnArrowRight = Any.CHILD<Button>(transform, "obj_board/obj_mail/PostContent/Content/img_arrow_right");

        btnMailConfirm = Any.CHILD<Button>(transform, "obj_board/obj_mail/PostContent/Content/BtnConfirm");
        if (btnMailConfirm != null)
        {
            btnMailConfirm.onClick.AddListener(HidePostContent);
        }
        btnMailDelete = Any.CHILD<Button>(transform, "obj_board/obj_mail/PostContent/Content/BtnDelete");
        if (btnMailDelete != null)
        {
            btnMailDelete.onClick.AddListener(OnDelete);
        }
        btnMailRecive = Any.CHILD<Button>(transform, "obj_board/obj_mail/PostContent/Content/BtnReceive");
        if (btnMailRecive != null)
        {
            btnMailRecive.onClick.AddListener(OnReceive);
        }

        // The detail panel starts invisible, both by zero alpha and by being inactive, until
        // ShowPostContent runs.
        postContent.alpha = 0;
        objPostContent.SetActive(false);
        m_objEmpty.SetActive(false);

        // Init records the arrows' rest positions, which UpdateFocus animates around.
        Init();
    }

    /// <summary>
    /// Reuses the child at index when it exists and reactivates it, or creates a new PostElt.
    /// UpdatePostList deactivates every child first, so rows left over from a longer list stay
    /// hidden.
    /// </summary>
    private GameObject GetPostElt(int index)
    {
        GameObject objElt = null;
        if (index >= m_trScrollRect.childCount)
        {
            objElt = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PostElt"));
            objElt.name = "PostElt_" + index.ToString();
            objElt.transform.SetParent(m_trScrollRect);
            objElt.transform.InitTransform();
        }
        else
        {
            objElt = m_trScrollRect.GetChild(index).gameObject;
            objElt.SetActive(true);
        }
        RectTransform rtfElt = objElt.transform as RectTransform;
        return objElt;
    }

    /// <summary>
    /// Looks up the post's summary in listPost to find its reward config. The title then comes from
    /// the config, or from the summary when there is no config. Content text that the post carries
    /// is used directly; otherwise the config's content format is filled from the comma-separated
    /// m_Para fields.
    /// </summary>
    private void SetPostInfo(JPostInfo infoPost)
    {
        m_nCurPostUID = infoPost.m_nPostUID;
        m_textTitle.text = STR.Get("UI0181");
        for (int i = 0; i < listPost.Count; i++)
        {

            if (listPost[i].m_nPostUID == infoPost.m_nPostUID)
            {
                FastBuf.RewardStatic_config conf = ConfigMgr.getInstance().getByEntry<FastBuf.RewardStatic_config>(listPost[i].ConfigId);
                if (null != conf)
                {
                    m_textTitle.text = STR.Get(conf.PostTitle);

                    if (string.IsNullOrEmpty(infoPost.m_strPostContent))
                    {
                        if (!string.IsNullOrEmpty(infoPost.m_Para))
                        {
                            // StringSplitOptions.None keeps empty fields, so the field positions
                            // read below stay fixed.
                            var strArr = infoPost.m_Para.Split(new string[] { "," }, System.StringSplitOptions.None);
                            EPostTitleType postTitleType = (EPostTitleType)conf.PostTitleType;
                            // Sale posts read the item kind from field 0 and the item id from
                            // field 4. Kind 7 reads PerEquip_config and kind 5 reads
                            // ConsumeItem_config. Kind 8 reads ConsumeItem_config when field 1 is
                            // 7 or 8 and Gem_config otherwise. For example, the fields 8,3,a,b,205
                            // use the GemName of Gem_config entry 205. Any other kind leaves the
                            // name empty.
                            if (postTitleType == EPostTitleType.EPost_SaleSucc)
                            {
                                int nType = int.Parse(strArr[0]);
                                int nItemID = int.Parse(strArr[4]);
                                string strItemName = string.Empty;
                                if (nType == 7)
                                {
                                    strItemName = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(nItemID).Name;
                                }
                                else if (nType == 8)
                                {
                                    int nSubType = int.Parse(strArr[1]);
                                    if (nSubType == 7 || nSubType == 8)
                                    {
                                        strItemName = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(nItemID).Name;
                                    }
                                    else
                                    {
                                        strItemName = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(nItemID).GemName;
                                    }
                                }
                                else if (nType == 5)
                                {
                                    strItemName = ConfigMgr.getInstance().getByEntry<FastBuf.ConsumeItem_config>(nItemID).Name;
                                }

                                m_textContent.text = STR.Get(conf.PostContents, STR.Get(strItemName));
                            }
                            else
                            {
                                
                                // Other post types are chosen by field count: 1 inserts the raw
                                // value, 2 a league name, 3 a name, score and money name, and 7
                                // adds a rank name, rank, caps name and caps. Any other count
                                // leaves the content text as it was.
                                if (strArr.Length == 1)
                                {
                                    m_textContent.text = STR.Get(conf.PostContents, strArr[0]);
                                }
                                else if (strArr.Length == 2)
                                {
                                    byte nLeagueArea = byte.Parse(strArr[0]);
                                    int nLeagueLevel = int.Parse(strArr[1]);
                                    m_textContent.text = STR.Get(STR.Get(conf.PostContents), Info.GetLeagueName(nLeagueArea, nLeagueLevel, false));
                                }
                                else if (strArr.Length == 3)
                                {
                                    string szName = strArr[0];
                                    int nScore = int.Parse(strArr[1]);
                                    int nMoneyType = int.Parse(strArr[2]);
                                    string szMoneyName = MoneyInfo.GetTypeName((EMoneyType)nMoneyType);
                                    m_textContent.text = STR.Get(STR.Get(conf.PostContents), szName, nScore.ToString(), szMoneyName);
                                }else if(strArr.Length == 7){

                                    string szName = strArr[0];
                                    int nScore = int.Parse(strArr[1]);
                                    int nMoneyType = int.Parse(strArr[2]);
                                    string szMoneyName = MoneyInfo.GetTypeName((EMoneyType)nMoneyType);

                                    string szRankName = strArr[3];
                                    int nRank = int.Parse(strArr[4]);

                                    string szCapsName = strArr[5];
                                    int nCaps = int.Parse(strArr[6]);

                                    m_textContent.text = STR.Get(STR.Get(conf.PostContents), szName, nScore.ToString(), szMoneyName,szRankName,nRank.ToString(),szCapsName,nCaps.ToString());
                                
                                }
                            }
                        }
                        else
                        {
                            m_textContent.text = STR.Get(STR.Get(conf.PostContents), infoPost.m_strPostContent);
                        }
                    }
                    else
                    {
                        m_textContent.text = STR.Get(infoPost.m_strPostContent);
                    }
                }
                else
                {
                    m_textTitle.text = STR.Get(listPost[i].m_strPostTitle);
                    m_textContent.text = STR.Get(infoPost.m_strPostContent);
                }
                break;
            }

        }
        // Destroys the attend list's children, walking backwards through the indices.
        for (int i = m_trAttendList.childCount - 1; i >= 0; i--)
        {
            Destroy(m_trAttendList.GetChild(i).gameObject);
        }

        // Existing reward slots are hidden, and the ones needed are reused in order before any new
        // slot is created.
        int nEltCount = rtRewardContent.transform.childCount;
        for (int i = 0; i < nEltCount; i++)
        {
            rtRewardContent.transform.GetChild(i).gameObject.SetActive(false);
        }
        int nIndex = 0;
        float fContentWidth = 0;
        List<BagItemInfo> listBagItem = new List<BagItemInfo>();
        JBagItemInfoHelper.ToBagItems(infoPost.m_listPostRewardInfo, out listBagItem);
        if (listBagItem.Count > 0)
        {
            btnArrowLeft.gameObject.SetActive(true);
            btnArrowRight.gameObject.SetActive(true);
            foreach (var bagItem in listBagItem)
            {
                if (nIndex < nEltCount)
                {
                    var trans = rtRewardContent.transform.GetChild(nIndex);
                    if (trans != null)
                    {
                        trans.GetComponent<DynamicSlot>().Reset();
                        trans.GetComponent<DynamicSlot>().SetRewardInfo(bagItem);
                        trans.gameObject.SetActive(true);
                        nIndex++;
                        continue;
                    }
                }

                var obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
                obj.name = "Reward_" + nIndex.ToString();
                RectTransform rtObj = (RectTransform)obj.transform;
                rtObj.SetParent(rtRewardContent);
                rtObj.InitTransform();
                // New slots are built at 150 by 150 and scaled by 76/150, so they show at 76
                // pixels. Index 2 sits at x = 51.6 + 2 × 88.8 = 229.2, and the width grows to 3 ×
                // 88.8 + 10 = 276.4.
                rtObj.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150);
                rtObj.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150);
                rtObj.anchorMax = new Vector2(0, 0.5f);
                rtObj.anchorMin = new Vector2(0, 0.5f);
                rtObj.localScale = Vector3.one * 76.0f / 150.0f;
                float startPosX = 51.6f;
                float posX = startPosX + nIndex * rewardEltGap;
                fContentWidth = (nIndex + 1) * rewardEltGap + 10;
                rtObj.anchoredPosition = Vector2.right * posX;
                DynamicSlot bagSlot = rtObj.GetComponent<DynamicSlot>();
                bagSlot.SetRewardInfo(bagItem);
                bagSlot.SetBtnEnable(false);

                nIndex++;
            }
        }
        else
        {
            btnArrowLeft.gameObject.SetActive(false);
            btnArrowRight.gameObject.SetActive(false);
        }
        // The content is never made narrower than its current width; it only widens when the slots
        // need more room.
        float max = rtRewardContent.rect.width;
        rtRewardContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (fContentWidth > max) ? fContentWidth : max);
        rewardScroll.horizontalNormalizedPosition = 0f;
        if (rewardEltGap != 0)
        {
            //计算一次滚动对应的比率
            pageMove = rewardEltGap / (rtRewardContent.rect.width - rewardScroll.GetComponent<RectTransform>().rect.width);
            pageMove = Mathf.Clamp(pageMove, 0, 1);
        }

        // A post without rewards shows the confirm and delete buttons and the empty-attachment
        // hint; a post with rewards shows only the receive button.
        m_objConfirmBtn.SetActive(listBagItem.Count <= 0);
        m_objDeleteBtn.SetActive(listBagItem.Count <= 0);
        m_objAttendEmpty.SetActive(listBagItem.Count <= 0);
        m_objReceiveBtn.SetActive(listBagItem.Count > 0);

        ShowPostContent();
        // Refreshing the list after m_nCurPostUID is set makes the open post's row appear
        // selected.
        UpdatePostList();
    }

    //邮件领取完毕，点击确定按钮触发的事件
    public void HidePostContent()
    {
        // Clearing the UID first means the UpdatePostList call below highlights no row.
        m_nCurPostUID = string.Empty;
        StartAni("hide_content");
        objPostContent.SetActive(false);
        UpdatePostList();
    }

    private void ShowPostContent()
    {
        objPostContent.SetActive(true);
        StartAni("show_content");
    }
    public void CallHelpPopup()
    {

        PageMgr.AddHelp(EHelpType.eKillEvil);
    }

    /// <summary>
    /// Clicking the post that is already open closes it. A cached detail is shown at once;
    /// otherwise the detail is requested by UID and nothing changes until it is supplied.
    /// </summary>
    public void OnReadPost(string postUID)
    {
        if (m_nCurPostUID == postUID)
        {
            HidePostContent();
            return;
        }
        if (dicPostDetail.ContainsKey(postUID))
        {
            ReadPost(dicPostDetail[postUID]);
        }
        else
        {
            FenviDex.JNetClient.Obj.PostDetail_REQ(postUID);
        }
    }

    public void OnReceive()
    {
        if (dicPostDetail.ContainsKey(m_nCurPostUID))
        {
            JPostInfo postInfo = dicPostDetail[m_nCurPostUID];
        }
        FenviDex.JNetClient.Obj.PostListReceipt_REQ(m_nCurPostUID);

    }

    public void OnDelete()
    {
        FenviDex.JNetClient.Obj.MailDelete_REQ(m_nCurPostUID);
    }

    //=========================协议Handle==============================
    public void ReadPost(JPostInfo info)
    {
        if (dicPostDetail.ContainsKey(info.m_nPostUID))
        {
            dicPostDetail[info.m_nPostUID] = info;
        }
        else
        {
            dicPostDetail.Add(info.m_nPostUID, info);
        }

        for (int i = 0; i < listPost.Count; i++)
        {
            if (listPost[i].m_nPostUID == info.m_nPostUID)
            {
                listPost[i].m_bRead = true;
                break;
            }
        }
        RefreshPostState();
        SetPostInfo(info);
    }

    /// <summary>
    /// Removes the current post from the list and the cache, then opens the first remaining post.
    /// HidePostContent has already emptied m_nCurPostUID at that point, so with no posts left
    /// OnReadPost receives an empty UID, matches the empty current UID and just closes the panel.
    /// </summary>
    public void ReceiveItem()
    {
        //清除邮件列表中Info的UID
        for (int i = 0; i < listPost.Count; i++)
        {
            if (listPost[i].m_nPostUID == m_nCurPostUID)
            {
                listPost.RemoveAt(i);
                break;
            }
        }

        //清除详细邮件信息
        if (dicPostDetail.ContainsKey(m_nCurPostUID))
        {
            dicPostDetail.Remove(m_nCurPostUID);
        }

        HidePostContent();
        RefreshPostState();
        UpdatePostList();
        string postUID = listPost.Count > 0 ? listPost[0].m_nPostUID : m_nCurPostUID;
        OnReadPost(postUID);
    }

    /// <summary>
    /// bPostExist is true when any post is held, and bPostNew is true when at least one post is
    /// unread.
    /// </summary>
    public static void RefreshPostState()
    {
        bPostExist = listPost.Count > 0;
        bPostNew = false;
        for (int i = 0; i < listPost.Count; i++)
        {
            if (listPost[i].m_bRead == false)
            {
                bPostNew = true;
                break;
            }
        }
    }

    /// <summary>
    /// Posts whose m_nRemainTime is 0 or less are skipped without using a row, so the visible rows
    /// stay contiguous. The MailTitle count still uses listPost.Count, which includes skipped
    /// posts.
    /// </summary>
    public void UpdatePostList()
    {
        m_objWaiting.SetActive(false);
        m_objEmpty.SetActive(!bPostExist);
        for (int i = 0; i < m_trScrollRect.childCount; i++)
        {
            m_trScrollRect.GetChild(i).gameObject.SetActive(false);
        }
        if (!bPostExist) return;
        int nIndex = 0;
        int nEltCount = 0;
        float curY = 0;
        while (true)
        {
            JPostMainInfo post = null;
            if (nIndex < listPost.Count)
            {
                post = listPost[nIndex++];
                if (post.m_nRemainTime <= 0)
                {
                    continue;
                }
            }
            else
            {
                break;
            }

            GameObject objElt = GetPostElt(nEltCount);
            PostElt elt = objElt.GetComponent<PostElt>();
            elt.SetPostInfo(post, (post != null) && (m_nCurPostUID == post.m_nPostUID));
            if (nIndex <= listPost.Count)
            {
                RectTransform rtElt = (RectTransform)objElt.transform;
                curY = rtElt.anchoredPosition.y - rtElt.rect.height / 2 - 6;
            }

            nEltCount++;
        }
        Text textTitle = this.transform.FindChild<Text>("MailTitle");
        if (textTitle != null)
        {
            textTitle.text = STR.Get("UI25557", listPost.Count.ToString());
        }
    }

    //界面可见时会一直Update
    public override void UpdateFocus()
    {
        // The phase advances 1.5 per second and wraps at 2, so the sine completes one swing every
        // 4/3 seconds.
        rateArrowMove += Time.unscaledDeltaTime * 1.5f;
        if (rateArrowMove > 2)
        {
            rateArrowMove -= 2;
        }

        // The arrows move up to 7 pixels in opposite directions. At phase 0.5 the sine is 1, so
        // the left arrow sits at rest x − 7 and the right arrow at rest x + 7.
        float fMove = Mathf.Sin(rateArrowMove * Mathf.PI) * 7;
        btnArrowLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(arrowLeftPos.x - fMove, arrowLeftPos.y);
        btnArrowRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(arrowRightPos.x + fMove, arrowRightPos.y);
    }
    #endregion

    private void Init()
    {
        // Rest positions are captured once here; UpdateFocus always offsets from these values
        // rather than from the arrows' current positions.
        arrowLeftPos = btnArrowLeft.GetComponent<RectTransform>().anchoredPosition;
        arrowRightPos = btnArrowRight.GetComponent<RectTransform>().anchoredPosition;
        // The lambdas read pageMove when clicked, so they use the value from the most recently
        // shown post.
        btnArrowLeft.onClick.AddListener(() => { RewardScrollTurnPage(-pageMove, -1); });
        btnArrowRight.onClick.AddListener(() => { RewardScrollTurnPage(pageMove, 1); });
    }

    /// <summary>
    /// Moves the reward strip by move, clamped to the range 0 to 1. Landing on either end, or
    /// already being there, shows UI21648 for the left arrow or UI21649 for the right one. For
    /// example, at 0.9 with a step of 0.888, the position becomes 1 and the message appears.
    /// </summary>
    private void RewardScrollTurnPage(float move, int type)
    {
        float curPos = rewardScroll.horizontalNormalizedPosition;
        float nextPos = Mathf.Clamp(curPos + move, 0, 1);
        if (curPos != nextPos)
        {
            rewardScroll.horizontalNormalizedPosition = nextPos;
        }

        if (nextPos == 0 || nextPos == 1)
        {
            var strKey = type < 0 ? "UI21648" : "UI21649";
            PageMgr.AddSystemMessage(STR.Get(strKey));
        }
    }


    /// <summary>
    /// Assigned in Awake, which attaches their click listeners.
    /// </summary>
    private Button _btnRequestList;
    private Button _btnOneKeyGive;
    private Button _btnOneKeyGet;
    private Button _btnRecommend;//推荐好友
    private Button _btnAddFriend;//添加好友
}
