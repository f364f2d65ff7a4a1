/*
 * Shows one scrolling list page for forming teams, in two modes: online friends (SetFriendList)
 * and requests to join the player's own troop (SetReqInList). Each list method first calls
 * SetType, which sets the title, the cancel label and the empty-tip text for the mode and rewires
 * the cancel button. It then clears the scroll content and builds one obj_formateam_friend item
 * per entry, stacked from the top down. A null or empty list shows the empty tip instead. In
 * join-request mode, applicants who are already members of Info.mySelfTroopInfo are dropped before
 * the list is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using TalnoTec;
using UnityEngine.Events;
using Proto;
using UtilSys;

public class PageFormATeamFriendList : PageTiny
{
    /// <summary>
    /// Selects both the labels set by SetType and what the cancel button does.
    /// </summary>
    public enum FriendType
    {
        OnLine,//在线好友列表
        ReqIn//邀请入队列表
    }

    public static PageFormATeamFriendList obj = null;

    private Button m_btnCancel = null;
    private Text m_txtBtnCancel = null;

    private Transform m_trFriendList;
    private ScrollRect m_rectGroup = null;

    private Text m_txtEmpty = null;
    private GameObject m_goTxtEmpty = null;

    private CommonFrameMini m_commonFrameMini = null;
    /// <summary>
    /// The last mode passed to SetType. InitEvent branches on it, and each built item receives it
    /// through SetFriendType.
    /// </summary>
    public FriendType friendType = FriendType.OnLine;

    public PageFormATeamFriendList()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        Smart.BeginSearch(this);
        
        Smart.IN("obj_board");
        {
            m_commonFrameMini = Smart.CHILD<CommonFrameMini>("obj_common_frame_mini");

           m_btnCancel = Smart.CHILD<Button>("btn_cancel");
           m_trFriendList = Smart.CHILD<Transform>("obj_friend_info/rect_group/Viewport/obj_friend_list");
           m_rectGroup = Smart.CHILD<ScrollRect>("obj_friend_info/rect_group");

           m_txtEmpty = Smart.CHILD<Text>("obj_friend_info/obj_common_empty_tip/txt_action_empty");
           m_goTxtEmpty = Smart.CHILD<Transform>("obj_friend_info/obj_common_empty_tip").gameObject;
           m_txtBtnCancel = Smart.CHILD<Text>("btn_cancel/txt_cancel");
        }
        Smart.OUT();
    }

    protected override void Start()
    {
        base.Start();
    }

    public void SetType(FriendType type)
    {
        friendType = type;
        string title = string.Empty;
        string cancel = string.Empty;
        string empty = string.Empty;
        switch (type)
        {
            case FriendType.OnLine:
                title = STR.Get("UI25475");
                cancel = STR.Get("UI0118");
                empty = STR.Get("UI25476");
                break;
            case FriendType.ReqIn:
                title = STR.Get("UI25477");
                cancel = STR.Get("UI25478");
                empty = STR.Get("UI25479");
                break;
            // Reached only by a value outside the two declared ones, for example an out-of-range
            // cast. It falls back to the online-friend texts.
            default:
                title = STR.Get("UI25475");
                cancel = STR.Get("UI0118");
                empty = STR.Get("UI25476");
                break;
        }
        m_commonFrameMini.SetFrameTitle(title, this, true);
        m_txtBtnCancel.text = cancel;
        m_txtEmpty.text = empty;
        InitEvent();
    }

    private void InitEvent()
    {
        // Clearing first means that calling SetType again leaves the button with a single handler.
        // Both list methods call SetType on every refresh.
        m_btnCancel.onClick.RemoveAllListeners();
        if (friendType == FriendType.OnLine)
        {
            m_btnCancel.onClick.AddListener(delegate
            {
                ExcuteCommand("close_page");
            });
        }
        else if (friendType == FriendType.ReqIn)
        {
            // In join-request mode the cancel button only sends ClearApplyList_C2S. The page
            // itself is not closed here.
            m_btnCancel.onClick.AddListener(delegate
            {
                OnClickBtnCancel();
            });
        }
    }

    private void OnClickBtnCancel()
    {
        GameDebug.Log("OnClickBtnCancel");
        //和服务器一样，玩家关闭，申请状态解除，取消申请列表中的申请 
        FenviDex.JNetClient.Obj.ClearApplyList_C2S();
    }

    /// <summary>
    /// 好友列表
    /// </summary>
    /// <param name="friendList"></param>
    public void SetFriendList(List<LJFriendInfo> friendList)
    {
        SetType(FriendType.OnLine);
        PageMgr.ClearScroll(m_trFriendList);
        // A null list shows the empty tip and returns after the old items are cleared, leaving the
        // content height unchanged.
        if (friendList == null)
        {
            m_txtEmpty.gameObject.SetActive(true);
            m_goTxtEmpty.SetActive(true);
            return;
        }

        // With a count of 0 the empty tip shows and the loop never runs. fTotalHeight stays 0, so
        // the content height is set to 0.
        m_txtEmpty.gameObject.SetActive(friendList.Count <= 0);
        m_goTxtEmpty.SetActive(friendList.Count <= 0);
        float fTotalHeight = 0f;
        for (int i = 0; i < friendList.Count; i++)
        {
            int index = i;
            LJFriendInfo jfi = friendList[index];
            GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_formateam_friend"));
            obj.name = "objPerson_" + index;
            RectTransform rectItem = (RectTransform)obj.transform;
            rectItem.SetParent(m_trFriendList);
            rectItem.InitTransform();

            // With the anchor at top centre, anchoredPosition.y is measured from the top of the
            // content, so rows go downward with negative y.
            rectItem.anchorMin = new Vector2(0.5f, 1f);
            rectItem.anchorMax = new Vector2(0.5f, 1f);

            float fPosX = 0f;
            // Rows start 15 down and step by the item height plus a gap of 20. With items 100
            // high, index 0 sits at -15, index 1 at -135 and index 2 at -255.
            float fPosY = -15f - index * (rectItem.rect.height + 20);
            rectItem.anchoredPosition = new Vector2(fPosX, fPosY);
            FormTeamFriendItem script = obj.GetComponent<FormTeamFriendItem>();
            if (script != null)
            {
                script.SetFriendType(friendType);
                script.SetFriendInfo(jfi, FriendType.OnLine);
            }
            // This is overwritten on each pass, so after the loop it holds the last row's y minus
            // its height. Three rows 100 high give -255 - 100 = -355, and the statement after the
            // loop sizes the content to 355.
            fTotalHeight = rectItem.anchoredPosition.y - rectItem.rect.height;
        }
        ((RectTransform)m_trFriendList).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fTotalHeight);

        // Scrolls back to the top half a second after the rebuild; a verticalNormalizedPosition of
        // 1 is the top edge.
        PerformAfterSeconds(0.5f, () =>
        {
            m_rectGroup.verticalNormalizedPosition = 1;

        });
    }

    public void SetReqInList(List<TroopApplyInfo> leftApplayInfoData)
    {
        if (leftApplayInfoData == null)
        {
            SetType(FriendType.ReqIn);
            PageMgr.ClearScroll(m_trFriendList);
            m_txtEmpty.gameObject.SetActive(true);
            m_goTxtEmpty.SetActive(true);
            return;
        }
        List<TroopApplyInfo> reqInListTemp = new List<TroopApplyInfo>();
        // Drops applicants whose AccountId matches a current member of the player's troop. Remove
        // acts on the list passed in, so the caller's list is changed too.
        if(Info.mySelfTroopInfo!=null)
        {
            for(int i = 0; i<Info.mySelfTroopInfo.list.Count;i++)
            {
                TroopMemberInfo member = Info.mySelfTroopInfo.list[i];
                for(int j = 0;j<leftApplayInfoData.Count;j++)
                {
                    TroopApplyInfo apply = leftApplayInfoData[j];
                    if (apply != null && member != null && member.AccountId == apply.AccountId)
                    {
                        leftApplayInfoData.Remove(apply);
                    }
                }
            }
        }
        reqInListTemp = leftApplayInfoData;

        SetType(FriendType.ReqIn);
        PageMgr.ClearScroll(m_trFriendList);
        if (reqInListTemp == null)
        {
            m_txtEmpty.gameObject.SetActive(true);
            m_goTxtEmpty.SetActive(true);
            return;
        }

        m_txtEmpty.gameObject.SetActive(reqInListTemp.Count <= 0);
        m_goTxtEmpty.SetActive(reqInListTemp.Count <= 0);
        float fTotalHeight = 0f;
        for (int i = 0; i < reqInListTemp.Count; i++)
        {
            int index = i;
            TroopApplyInfo jfi = reqInListTemp[index];
            GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_formateam_friend"));
            obj.name = "objPerson_" + index;
            RectTransform rectItem = (RectTransform)obj.transform;
            rectItem.SetParent(m_trFriendList);
            rectItem.InitTransform();

            rectItem.anchorMin = new Vector2(0.5f, 1f);
            rectItem.anchorMax = new Vector2(0.5f, 1f);

            float fPosX = 0f;
            float fPosY = -15f - index * (rectItem.rect.height + 20);
            rectItem.anchoredPosition = new Vector2(fPosX, fPosY);

            FormTeamFriendItem script = obj.GetComponent<FormTeamFriendItem>();
            if (script != null)
            {
                // Items here are filled through SetFreindReqIn with the TroopApplyInfo, not
                // through SetFriendInfo.
                script.SetFriendType(friendType);
                script.SetFreindReqIn(jfi, FriendType.ReqIn);
            }
            fTotalHeight = rectItem.anchoredPosition.y - rectItem.rect.height;
        }
        ((RectTransform)m_trFriendList).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fTotalHeight);

        // Uses the same layout and scroll reset as SetFriendList, but here the reset is queued
        // with no delay.
        PerformAfterSeconds(0.0f, () =>
        {
            m_rectGroup.verticalNormalizedPosition = 1;

        });
    }


    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared only while obj is still this instance; OnEnable sets obj again on every enable.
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
