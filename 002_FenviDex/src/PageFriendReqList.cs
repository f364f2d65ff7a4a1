/*
 * Lists incoming friend requests in a scrolling column and updates it when one is answered. Start
 * issues the network call for the requests. SetRequestList stores the received list and builds the
 * rows. RefreshRequestList removes one answered request by account ID, shows a result message and
 * rebuilds. Rows are created on demand and reused across rebuilds, and unused ones are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Proto;
using JClass;
using UtilSys;

public class PageFriendReqList : PageTiny
{
    /// <summary>
    /// Set on every enable, unlike the tower pages, and cleared on destroy.
    /// </summary>
    public static PageFriendReqList Obj = null;

    private Text _textNoFriendReq = null;           // 没有好友请求

    private ScrollRect _scReqList = null;
    private RectTransform _rtReqListContent = null;

    /// <summary>
    /// SetRequestList replaces this with the list object passed in, by reference and without a
    /// copy.
    /// </summary>
    private List<LJRequestInfo> _requestList = new List<LJRequestInfo>();  // 请求列表
    /// <summary>
    /// Row components in display order. Row i shows the i-th non-null request.
    /// </summary>
    private List<FriendRequestElt> _requestEltList = new List<FriendRequestElt>();

    /// <summary>
    /// 刷新好友请求列表
    /// </summary>
    /// <param name="nRequestId"></param>
    public void RefreshRequestList(long nRequestId, int type)
    {
        // 获取到好友请求
        LJRequestInfo targetInfo = new LJRequestInfo();
        // Matches by AccountId. The message plays only for a match with a positive AccountId, and
        // the list is rebuilt either way.
        foreach (LJRequestInfo reqInfo in _requestList)
        {
            if (nRequestId == reqInfo.AccountId)
            {
                targetInfo = reqInfo;
                break;
            }
        }

        // 播放信息提示动画
        if (targetInfo.AccountId > 0)
        {
            // The result type picks between two message keys, and both are filled with the
            // requester's name.
            PageMgr.AddSystemMessage(
                type == FriendRequestResult.fReResult_Accept ? STR.Get("UI21691", targetInfo.CharName) : STR.Get("UI21692", targetInfo.CharName),
                string.Empty,
                string.Empty,
                string.Empty);
        }

        _requestList.Remove(targetInfo);
        SetFriendReqList();
    }

    /// <summary>
    /// 设置好友请求列表
    /// </summary>
    /// <param name="requestList"></param>
    public void SetRequestList(List<LJRequestInfo> requestList)
    {
        _requestList = requestList;
        SetFriendReqList();
    }
 
    /// <summary>
    /// 设置好友请求列表
    /// </summary>
    private void SetFriendReqList()
    {
        _textNoFriendReq.gameObject.SetActive(_requestList.Count == 0);

        float oneHeight = 50;   // 第一个元素的Y坐标
        float contentHeight = 0; // 列表实际高度

        // Counts only non-null requests, so null entries leave no gap between rows.
        int cnt = 0;
        foreach (LJRequestInfo reqInfo in _requestList)
        {
            if (reqInfo == null) continue;

            FriendRequestElt aimElt = null;

            if(cnt < _requestEltList.Count)
            {
                aimElt = _requestEltList[cnt];

                _requestEltList[cnt].gameObject.SetActive(true);
            }
                
            // 生成通知界面
            if (aimElt == null)
            {
                GameObject item_element = ContainerSys.ContainerMonitor.Instantiate(UIContainer.single.Get("FriendRequestElt"));
                item_element.name = "Elt" + cnt; 
                aimElt = item_element.GetComponent<FriendRequestElt>();

                RectTransform trans = (RectTransform)item_element.transform;
                trans.SetParent(_rtReqListContent);
                JUtil.InitTransform(trans);

                // New rows are placed top-down: 50 below the top, then row height plus 7 for each
                // row. With 60-high rows, rows 0, 1 and 2 sit at -50, -117 and -184.
                float nPosY = -oneHeight - cnt * (trans.rect.height + 7);
                trans.anchorMin = new Vector2(0.5f, 1);
                trans.anchorMax = new Vector2(0.5f, 1);
                trans.anchoredPosition = new Vector2(0,nPosY);

                _requestEltList.Add(aimElt);
            }  

            // Content height follows the last row's y minus 50. In the three-row example, -184 -
            // 50 = -234 gives a height of 234, and with no rows it stays 0.
            contentHeight = aimElt.GetComponent<RectTransform>().anchoredPosition.y - oneHeight;
            aimElt.SetRequestInfo(reqInfo);
            cnt++;
        }

        for (; cnt < _requestEltList.Count; cnt++)
        {
            _requestEltList[cnt].gameObject.SetActive(false);
        }
        
        _rtReqListContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -contentHeight);

        // The scroll is reset to the top after the resize, through a zero-second
        // PerformAfterSeconds call instead of directly.
        PerformAfterSeconds(0, () => { _scReqList.verticalNormalizedPosition = 1; }); 
    }

    protected override void Awake()
    {
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21697"), "default", null, false, true);
        ShowConmonFrame(true);

        _textNoFriendReq = transform.FindChild("Board/txtNoFriendAdd").GetComponent<Text>();
        _scReqList = transform.FindChild("Board/ScrollGroup").GetComponent<ScrollRect>();
        _rtReqListContent = transform.FindChild("Board/ScrollGroup/ScrollRect").GetComponent <RectTransform>();
    }

    protected override void Start()
    {
        base.Start();

        FenviDex.JNetClient.Obj.GetFriendRequestInfos_C2S();
    }

    void OnEnable()
    {
        Obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Obj != null)
        {
            Obj = null;
        }
    }
}
