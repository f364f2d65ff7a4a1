/*
 * Drives the mailbox page: a scrolling list of post summaries on one side and a detail panel with
 * rewards on the other. Summaries live in the static listPost, and details fetched from the server
 * are cached in dicPostDetail. Opening a post goes through OnReadPost, which uses the cache or
 * sends a request. ReadPost stores the detail, marks the summary read and calls SetPostInfo to
 * fill the panel, and UpdatePostList then redraws the list. Claiming rewards removes the post from
 * both collections and opens the first remaining one.
 */
using ContainerSys;
using FastBuf;
using JClass;
using FenviDex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UtilSys;

public class PagePostList : PageTiny
{
    /// <summary>
    /// Static, so these flags keep their values across page instances; only RefreshPostState
    /// recomputes them from listPost.
    /// </summary>
    public static bool bPostExist = false;
    public static bool bPostNew = false;
    public static List<JPostMainInfo> listPost;
    /// <summary>
    /// Detail cache keyed by post UID, shared by all instances and kept after the page is
    /// destroyed; entries leave only through ReceiveItem.
    /// </summary>
    private static Dictionary<string, JPostInfo> dicPostDetail = new Dictionary<string, JPostInfo>();
    public static PagePostList obj;
    private GameObject m_objAttendEmpty;
    private GameObject m_objConfirmBtn;
    private GameObject m_objDeleteBtn;
    private GameObject m_objEmpty;
    private GameObject m_objReceiveBtn;
    private GameObject m_objWaiting;
    /// <summary>
    /// UID of the post shown in the detail panel; empty when the panel is closed. OnReadPost
    /// compares against it to toggle the panel.
    /// </summary>
    private string m_nCurPostUID = string.Empty;
    private Text m_textContent;
    private Text m_textTitle;
    private Transform m_trAttendList;
    private Transform m_trScrollRect;

    private CanvasGroup postContent;

	private RectTransform rtRewardContent;
	private ScrollRect rewardScroll;
	private Button btnArrowLeft;
	private Button btnArrowRight;
	/// <summary>
	/// Normalized horizontal scroll step for one reward slot, recomputed in SetPostInfo and used by
	/// both arrow buttons.
	/// </summary>
	private float pageMove;
	private Vector3 arrowLeftPos;
	private Vector3 arrowRightPos;
	/// <summary>
	/// Animation phase kept in [0, 2); one full sine cycle of the arrow bob.
	/// </summary>
	private float rateArrowMove;
    private GameObject objPostContent;
	private float rewardEltGap = 88.8f;

    /// <summary>
    /// bPostExist counts every summary, including expired ones that UpdatePostList hides; bPostNew
    /// becomes true as soon as one unread post is found.
    /// </summary>
    public static void RefreshPostState()
    {
        bPostExist = listPost.Count > 0;
        bPostNew = false;
        for (int i = 0; i < listPost.Count; i++)
        {
            if (!listPost[i].m_bRead)
            {
                bPostNew = true;
                break;
            }
        }
    }

    /// <summary>
    /// Clears the current UID before redrawing the list, so no list element is drawn as selected.
    /// </summary>
    public void HidePostContent()
    {
        m_nCurPostUID = string.Empty;
        StartAni("hide_content");
        objPostContent.SetActive(false);
        UpdatePostList();
    }

    private void ShowPostContent()
    {
		objPostContent.SetActive (true);
		StartAni("show_content");
    }

    public void CallHelpPopup()
    {
        PageMgr.AddHelp(EHelpType.eKillEvil);
    }

    /// <summary>
    /// Acts as a toggle. Picking the post already shown closes the panel, and a cached detail is
    /// shown at once. Anything else is requested from the server, and this method shows nothing in
    /// that case.
    /// </summary>
    public void OnReadPost(string postUID)
    {
        if (m_nCurPostUID == postUID)
        {
            HidePostContent();
        }
        else if (dicPostDetail.ContainsKey(postUID))
        {
            ReadPost(dicPostDetail[postUID]);
        }
        else
        {
            JNetClient.Obj.PostDetail_REQ(postUID);
        }
    }

    public void OnReceive()
    {
        if (dicPostDetail.ContainsKey(m_nCurPostUID))
        {
            JPostInfo info = dicPostDetail[m_nCurPostUID];
        }
        JNetClient.Obj.PostListReceipt_REQ(m_nCurPostUID);
    }

    /// <summary>
    /// Overwrites any cached copy with the latest detail before the read flag and the panel are
    /// updated.
    /// </summary>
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
    /// HidePostContent has already emptied m_nCurPostUID when openPostUID is chosen. When no post
    /// remains, OnReadPost therefore gets the empty UID, matches the current one, and only hides
    /// the panel again.
    /// </summary>
    public void ReceiveItem()
    {
        for (int i = 0; i < listPost.Count; i++)
        {
            if (listPost[i].m_nPostUID == m_nCurPostUID)
            {
                listPost.RemoveAt(i);
                break;
            }
        }
        if (dicPostDetail.ContainsKey(m_nCurPostUID))
        {
            dicPostDetail.Remove(m_nCurPostUID);
        }
        HidePostContent();
        RefreshPostState();
        UpdatePostList();

        // 자동으로 다음 우편을 읽도록

        var openPostUID = listPost.Count > 0 ? listPost[0].m_nPostUID : m_nCurPostUID;
        OnReadPost(openPostUID);
    }

    /// <summary>
    /// The list is redrawn from scratch: every pooled element is hidden first, and GetPostElt
    /// reactivates as many as are needed.
    /// </summary>
    public void UpdatePostList()
    {
        m_objWaiting.SetActive(false);
        m_objEmpty.SetActive(!bPostExist);
        for (int j = 0; j < m_trScrollRect.childCount; j++)
        {
            m_trScrollRect.GetChild(j).gameObject.SetActive(false);
        }
        if (!bPostExist)
        {
            return;
        }

        // postIndex walks listPost while index counts only drawn elements, so posts whose
        // remaining time is zero or less leave no gap in the layout.
        var postIndex = 0;
        var index = 0;
        float endHeight = 0f;
        while (true)
        {
            JPostMainInfo postData = null;
            if (postIndex < listPost.Count)
            {
                postData = listPost[postIndex++];
                if (postData.m_nRemainTime <= 0)
                {
                    continue;
                } //post valid time if not return..
            }
            else
            {
                break;
            }

            var objElt = GetPostElt(index);
            var elt = objElt.GetComponent<PostElt>();
            elt.SetPostInfo(postData, (postData != null) && (m_nCurPostUID == postData.m_nPostUID));
            if (postIndex <= listPost.Count)
            {
                RectTransform rtElt = (RectTransform) objElt.transform;
                // Records the bottom edge of the latest element plus a 6-unit margin. With
                // 100-high elements, the second one (index 1) sits at -154.5, which gives -154.5 -
                // 50 - 6 = -210.5.
                endHeight = (rtElt.anchoredPosition.y - (rtElt.rect.height / 2f)) - 6f;
            }
            index++;
        }
        ((RectTransform) this.m_trScrollRect).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -endHeight + 40f);
    }

    public override void UpdateFocus()
    {
		// Advancing by 1.5 per second with wrap at 2 gives one cycle about every 1.33 seconds,
		// independent of time scale.
		rateArrowMove += Time.unscaledDeltaTime * 1.5f;
		if (rateArrowMove > 2f)
		{
			rateArrowMove -= 2f;
        }

		// The offset swings between -7 and 7; the left arrow moves opposite to the right one, so
		// they pulse outward and inward together.
		var y = Mathf.Sin (rateArrowMove * Mathf.PI) * 7f;
		btnArrowLeft.GetComponent<RectTransform>().anchoredPosition = new Vector2(arrowLeftPos.x - y, arrowLeftPos.y);
		btnArrowRight.GetComponent<RectTransform>().anchoredPosition = new Vector2(arrowRightPos.x + y, arrowRightPos.y);        
    }

    protected override void Awake()
    {
        base.Awake();
        
        // The page's own Awake wires the frame title and then looks up every child by its fixed
        // hierarchy path.
        base.SetCommonFrameInfo(
			STR.Get("UI21498"),
			"default",
			null,
			false,
			true);
        
        m_trScrollRect = Any.CHILD(base.transform, "Boder/PostList/List/ScrollGroup/ScrollRect");
        m_objWaiting = Any.CHILD(base.transform, "Boder/PostList/Waiting").gameObject;
        m_objEmpty = Any.CHILD(base.transform, "Boder/PostList/Empty").gameObject;
        this.postContent = Any.CHILD<CanvasGroup>(base.transform, "Boder/PostContent");
		objPostContent = Any.CHILD(base.transform, "Boder/PostContent/Content").gameObject;
		m_textTitle = Any.CHILD<Text>(base.transform, "Boder/PostContent/Content/TitleBack/TitleText");
        m_objReceiveBtn = Any.CHILD(base.transform, "Boder/PostContent/Content/BtnReceive").gameObject;
        m_objConfirmBtn = Any.CHILD(base.transform, "Boder/PostContent/Content/BtnConfirm").gameObject;
        m_objDeleteBtn = Any.CHILD(base.transform, "Boder/PostContent/Content/BtnDelete").gameObject;
        m_textContent = Any.CHILD<Text>(base.transform, "Boder/PostContent/Content/Text");
        m_trAttendList = Any.CHILD(base.transform, "Boder/PostContent/Content/AttendList");
        m_objAttendEmpty = Any.CHILD(base.transform, "Boder/PostContent/Content/AttendEmpty").gameObject;
		rtRewardContent = Any.CHILD<RectTransform>(base.transform, "Boder/PostContent/Content/RewardList/Content");
		rewardScroll = Any.CHILD<ScrollRect>(base.transform, "Boder/PostContent/Content/RewardList");
		btnArrowLeft = Any.CHILD<Button>(base.transform, "Boder/PostContent/Content/img_arrow_left");
		btnArrowRight = Any.CHILD<Button>(base.transform, "Boder/PostContent/Content/img_arrow_right");

		// The detail panel starts invisible and inactive until ShowPostContent is called.
		postContent.alpha = 0;
        objPostContent.SetActive(false);
        m_objEmpty.SetActive(false);
        // Must run after the arrow buttons are found, since Init reads their positions and adds
        // click listeners.
        Init();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
    
    /// <summary>
    /// Reuses the child at this index if one exists, otherwise creates a new element. Either way
    /// the element is anchored to the top centre and stacked downward.
    /// </summary>
    private GameObject GetPostElt(int index)
    {
        GameObject p = null;
        if (index >= this.m_trScrollRect.childCount)
        {
            p = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("PostElt"));
            p.name = "PostElt_" + index;

            p.transform.SetParent(m_trScrollRect);
            JUtil.InitTransform(p.transform);
        }
        else
        {
            p = m_trScrollRect.GetChild(index).gameObject;
            p.SetActive(true);
        }
        RectTransform component = (RectTransform) p.transform;
        component.anchorMin = new Vector2(0.5f, 1f);
        component.anchorMax = new Vector2(0.5f, 1f);
        // Element centres are spaced by height + 1. For height 100: index 0 is at -53.5, index 1
        // at -154.5.
        component.anchoredPosition = new Vector2(5f, (component.rect.height + 1f) * -(((float) index) + 0.5f) - 3f);
        return p;
    }

    /// <summary>
    /// The list is requested only when this instance is not yet the registered one, so re-enabling
    /// the same page does not ask the server again.
    /// </summary>
    private void OnEnable()
    {
        if (obj != this)
        {
            JNetClient.Obj.PostList_REQ();
        }
        obj = this;
    }

    /// <summary>
    /// The default title is replaced when the summary with the matching UID is found. With a reward
    /// config, the title and body come from its text keys; otherwise they come from the summary
    /// title and the detail text.
    /// </summary>
    private void SetPostInfo(JPostInfo infoPost)
    {
        m_nCurPostUID = infoPost.m_nPostUID;
        m_textTitle.text = STR.Get("UI0181");

        for (int i = 0; i < listPost.Count; i++)
        {
            if (listPost[i].m_nPostUID == infoPost.m_nPostUID)
            {
                RewardStatic_config byEntry = ConfigMgr.getInstance().getByEntry<RewardStatic_config>(listPost[i].ConfigId);
                if (byEntry != null)
                {
                    m_textTitle.text = STR.Get(byEntry.PostTitle);
                    m_textContent.text = STR.Get(STR.Get(byEntry.PostContents), infoPost.m_strPostContent);
                    if (!string.IsNullOrEmpty(infoPost.m_Para))
                    {
                        // The number of comma-separated values picks the format. One value is an
                        // integer argument, and two are a league byte plus a rank. Three are a
                        // name, an amount and a money type, and seven fill a longer template. Any
                        // other count keeps the body set just above.
                        string[] args = infoPost.m_Para.Split(new string[] { "," }, StringSplitOptions.None);
                        if (args.Length == 1)
                        {
                            int paraValue = int.Parse(args[0]);
                            m_textContent.text = STR.Get(byEntry.PostContents, paraValue.ToString());
                        }
                        else if (args.Length == 2)
                        {
                            byte bLeague = byte.Parse(args[0]);
                            int nRank = int.Parse(args[1]);
                            m_textContent.text = STR.Get(STR.Get(byEntry.PostContents), Info.GetLeagueName(bLeague, nRank, false));
                        }
                        else if (args.Length == 3)
                        {
                            string a = args[0];
                            int moneyAmount = int.Parse(args[1]);
                            int moneyType = int.Parse(args[2]);
                            string typeName = MoneyInfo.GetTypeName((EMoneyType) moneyType, -1);
                            m_textContent.text = STR.Get(STR.Get(byEntry.PostContents), a, moneyAmount.ToString(), typeName);
                        }
                        else if (args.Length == 7)
                        {
                            string str4 = args[0];
                            int min = int.Parse(args[1]);
                            int moneyType = int.Parse(args[2]);
                            string moneyTypeName = MoneyInfo.GetTypeName((EMoneyType) moneyType, -1);
                            string str6 = args[3];
                            int num8 = int.Parse(args[4]);
                            string str7 = args[5];
                            int num9 = int.Parse(args[6]);
                            m_textContent.text = STR.Get(STR.Get(byEntry.PostContents), new object[] { str4, min.ToString(), moneyTypeName, str6, num8.ToString(), str7, num9.ToString() });
                        }
                    }
                    
                }
                else
                {
                    m_textTitle.text = listPost[i].m_strPostTitle;
                    m_textContent.text = infoPost.m_strPostContent;
                }
                break;
            }
        }
        
        // Old attendance entries are destroyed, while reward slots are pooled: all are hidden, and
        // the first ones are refilled in order.
        for (int j = this.m_trAttendList.childCount - 1; j >= 0; j--)
        {
            UnityEngine.Object.Destroy(m_trAttendList.GetChild(j).gameObject);
        }

        int childCount = this.rtRewardContent.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            this.rtRewardContent.transform.GetChild(i).gameObject.SetActive(false);
        }
        int rewardIndex = 0;
        float perHeight = 0f;
        var listBagInfo = new List<BagItemInfo>();
        JBagItemInfoHelper.ToBagItems(infoPost.m_listPostRewardInfo, out listBagInfo);
        foreach (BagItemInfo bagItem in listBagInfo)
        {
            if (rewardIndex < childCount)
            {
                var child = this.rtRewardContent.transform.GetChild(rewardIndex);
                if (child != null)
                {
                    child.GetComponent<DynamicSlot>().Reset();
                    child.GetComponent<DynamicSlot>().SetRewardInfo(bagItem);
                    child.gameObject.SetActive(true);
                    rewardIndex++;
                    continue;
                }
            }

            // A new slot is created only when the pooled children run out. It is 150 by 150 and
            // scaled by 0.5066667, which is about 76 units across.
            var eltObj = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            eltObj.name = "Reward_" + rewardIndex;
            RectTransform rtReward = (RectTransform)eltObj.transform;
            rtReward.SetParent(rtRewardContent);
            JUtil.InitTransform(rtReward);

            rtReward.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150f);
            rtReward.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);

            rtReward.anchorMax = new Vector2(0, 0.5f);
            rtReward.anchorMin = new Vector2(0, 0.5f);

            rtReward.localScale = (0.5066667f * UnityEngine.Vector3.one);

            // For example, the third slot (rewardIndex=2) is at 51.6+2*88.8 = 229.2.
            float posX = 51.6f + rewardIndex * rewardEltGap; // 51.6f가 첫번째 엘레먼트(스크롤 에리어에서 보이는 첫번째 엘레먼트)의 위치
            // Updated only for newly created slots. If every reward fits in existing children, it
            // stays 0 and the content keeps its current width. With three new slots ending at
            // index 2, it is 3 * 88.8 + 10 = 276.4.
            perHeight = (rewardIndex+1) * rewardEltGap + 10f;
            rtReward.anchoredPosition = (Vector2)((Vector3.right * posX));

            DynamicSlot targetSlot = rtReward.GetComponent<DynamicSlot>();
            targetSlot.SetRewardInfo(bagItem);
            targetSlot.SetBtnEnable(false);

            rewardIndex++;
        }
		float originWidth = this.rtRewardContent.rect.width;
        this.rtRewardContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (perHeight > originWidth) ? perHeight : originWidth);

        // Every newly opened post starts with its rewards scrolled to the far left.
        rewardScroll.horizontalNormalizedPosition = 0;

		if (rewardEltGap != 0)
        {
			// One arrow press moves by one slot gap relative to the scrollable overflow. With
			// content 400 wide and viewport 300 wide, 88.8 / 100 gives 0.888.
			pageMove = rewardEltGap / (rtRewardContent.rect.width - rewardScroll.GetComponent<RectTransform> ().rect.width);
			pageMove = Mathf.Clamp (pageMove, 0, 1f);
		}

		// Posts without rewards show confirm, delete and the empty notice; posts with rewards show
		// only the receive button.
		m_objConfirmBtn.SetActive(listBagInfo.Count <= 0);
		m_objDeleteBtn.SetActive(listBagInfo.Count <= 0);
		m_objAttendEmpty.SetActive(listBagInfo.Count <= 0);
		m_objReceiveBtn.SetActive(listBagInfo.Count > 0);
        ShowPostContent();
        UpdatePostList();
    }
    
    //======================================
    private void RewardScrollTurnPage(float move, int type) {
		// type only selects which edge message to show: negative means left, anything else means
		// right.
		var pagePos = rewardScroll.horizontalNormalizedPosition;
		var targetPos = Mathf.Clamp (pagePos + move, 0, 1f);
		if (pagePos != targetPos)
			rewardScroll.horizontalNormalizedPosition = targetPos;
		// The edge message also appears when the press lands exactly on an end, not only when the
		// scroll is already there.
		if (targetPos == 0f || targetPos == 1f) {
			var text = (type < 0) ? "UI21648" : "UI21649";
			PageMgr.AddSystemMessage (STR.Get (text));
		}

	}
		
    private void Init()
    {
		// The resting positions are captured here, before UpdateFocus starts offsetting the arrows
		// from them.
		arrowLeftPos = btnArrowLeft.GetComponent<RectTransform> ().anchoredPosition;
		arrowRightPos = btnArrowRight.GetComponent<RectTransform> ().anchoredPosition;

		btnArrowLeft.onClick.AddListener (delegate {
			RewardScrollTurnPage (-this.pageMove, -1);
		});

		btnArrowRight.onClick.AddListener (delegate {
			RewardScrollTurnPage(this.pageMove, 1);
		});
    }
}
