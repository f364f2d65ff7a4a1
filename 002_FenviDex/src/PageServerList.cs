/*
 * Builds and drives a server-picker page with four panels (recent servers, a single "my server"
 * slot, recommended servers and a paged full server list) and a scrolling tab column. Awake
 * resolves the panels from fixed child paths. Start then creates fixed pools of list slots and one
 * tab per panel or ten-server page, and turns on the initial tab, whose SelectServerSec call
 * toggles the panels and fills them through the Show methods. Each Show method hides its whole
 * pool, then activates and fills as many slots as the data in Info allows. SelectServer stores the
 * chosen server, closes the page and refreshes the home page; the static tab and list type outlive
 * the instance, so the next opening returns to the same tab and highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using ClientStage;

public class PageServerList : Page
{
    /// <summary>
    /// Points at the most recently enabled instance, set in OnEnable, and is cleared in OnDestroy
    /// only while it still refers to the instance being destroyed.
    /// </summary>
    public static PageServerList obj;

    // layout
    private ToggleGroup m_tgpBoard = null;

    // tap
    private ToggleGroup m_tgpTab = null;
    private ScrollRect m_scrollTab = null;
    private RectTransform m_trScrollTab = null;
    /// <summary>
    /// Tabs created by Start, in creation order; emptied at the start of each Start.
    /// </summary>
    private List<ServerTabElt> m_listTabElts = new List<ServerTabElt>();
    /// <summary>
    /// Receives every created tab that carries a ServerTabElt component; Start does not clear it,
    /// unlike m_listTabElts.
    /// </summary>
    private List<ServerTabElt> serverTabList = new List<ServerTabElt>();

    // last server
    private GameObject m_objLastServer = null;
    private ScrollRect m_scrollLastServer = null;
    private RectTransform m_trScrollLastServer = null;
    /// <summary>
    /// Fixed pool of four recent-server slots; ShowLastServerList indexes slots 0 to 3 directly, so
    /// the count built in Start must match.
    /// </summary>
    private List<ServerRoleElt> m_listLastServerElts = new List<ServerRoleElt>();

    // server list
    private GameObject m_objServerList = null;
    private ScrollRect m_scrollServerList = null;
    private RectTransform m_trScrollServerList = null;
    private Text m_txtServerSection = null;
    /// <summary>
    /// Ten slots, exactly one page of the full server list as ShowServerList pages it.
    /// </summary>
    private List<ServerRoleElt> m_listServerElts = new List<ServerRoleElt>();

    // recommend server
    private GameObject m_objRecommendServer = null;
    private ScrollRect m_scrollRecommendServer = null;
    private RectTransform m_trScrollRecommendServer = null;
    private List<ServerRoleElt> m_listRecommendServerElts = new List<ServerRoleElt>();

    // my server
    private GameObject m_objMyServer = null;
    private ScrollRect m_scrollMyServer = null;
    private RectTransform m_trScrollMyServer = null;
    private List<ServerRoleElt> m_listMyServerElts = new List<ServerRoleElt>();

    // static
    public static ServerTabType CurTabType = ServerTabType.Invalid;

    // mics
    private bool m_bReadyForSelect = false;
    /// <summary>
    /// Records which panel the current selection came from; every Show method except ShowServerList
    /// highlights a matching server ID only when this equals its own list type, so a server
    /// appearing in several panels is highlighted in just one.
    /// </summary>
    public static ServerListType CurListType = ServerListType.MyServer;


    //=========================================================================
    // interface
    //=========================================================================
    public void SelectServer(int serverID, ServerListType listType)
    {
        // 초기 세팅이 끝나지 않은 상태의 선택 요청은 무시
        if (m_bReadyForSelect == false)
            return;

        // The ID and its source panel are stored before the page is popped and PageHome refreshed,
        // so RefreshSelectedServer reads the new choice.
        Info._nSelectServerID = serverID;
        CurListType           = listType;

        PageMgr.RemoveTop(this);

        if (null != PageHome.obj)
            PageHome.obj.RefreshSelectedServer();
    }


    /// <summary>
    /// Switches the visible panels for a tab; serverSecIdx is the ten-server page to fill and
    /// matters only for the ServerList tab. Reselecting the tab already shown is ignored, except
    /// for ServerList, whose pages share one tab type, or when bInit forces it during Start.
    /// m_bReadyForSelect stays false for the whole switch, so SelectServer calls arriving while
    /// panels are refilled are dropped.
    /// </summary>
    public void SelectServerSec(ServerTabType tabType, int serverSecIdx, bool bInit = false)
    {
        if (ServerTabType.ServerList != tabType && tabType == CurTabType && false == bInit)
            return;

        // 초기 세팅이 끝나지 않은 상태의 선택 요청은 무시
        m_bReadyForSelect = false;

        // For a tab type ordered before ServerList, the my-server panel is refilled and shown
        // unless the product of the new and current tab values equals RecommendServer's value; the
        // ServerList case below hides it again.
        if (tabType < ServerTabType.ServerList && (int)tabType * (int)CurTabType != (int)ServerTabType.RecommendServer)
            ShowMyServerList(true);


        // switch
        CurTabType = tabType;

        // MyServer and RecommendServer leave the my-server panel as set above; only ServerList
        // hides it explicitly. The default case changes no panel but still re-enables selection.
        switch (tabType)
        {
            case ServerTabType.MyServer:
                ShowLastServerList(true);
                ShowServerList(false);
                ShowRecommendServerList(false);
                break;

            case ServerTabType.RecommendServer:
                ShowLastServerList(false);
                ShowServerList(false);
                ShowRecommendServerList(true);
                break;

            case ServerTabType.ServerList:
                ShowLastServerList(false);
                ShowServerList(true, serverSecIdx);
                ShowRecommendServerList(false);
                ShowMyServerList(false);
                break;

            default:
                break;
        }

        m_bReadyForSelect = true;
    }


    //=========================================================================
    // automatic canvas methods
    //=========================================================================
    public void RefreshTabControl()
    {
    }


    public void ShowLastServerList(bool bShow)
    {
        // Visibility is toggled in both directions, while contents are rebuilt only when showing.
        m_objLastServer.SetActive(bShow);

        if (bShow == true)
        {
            // deactivate
            for (int i = 0; i < 4; ++i)
            {
                // Every pooled slot is reset first, so entries from an earlier, longer record list
                // do not linger.
                ServerRoleElt serverRoleElt = m_listLastServerElts[i];
                serverRoleElt.gameObject.SetActive(false);
                serverRoleElt.SetSelected(false);
            }

            // active
            int nActiveCount = Mathf.Min(Info.listServerRecord.Count, 4);
            // At most the first four records are shown; a null record leaves its slot hidden but
            // still uses one of the four, e.g. three records with the second null fill slots 0 and
            // 2.
            for (int i = 0; i < nActiveCount; ++i)
            {
                ServerRoleElt serverRoleElt = m_listLastServerElts[i];
                Info.ServerRoleInfo serverRoleInfo = Info.listServerRecord[i];
                if (serverRoleInfo == null)
                    continue;

                serverRoleElt.gameObject.SetActive(true);
                serverRoleElt.SetServerRoleInfo(serverRoleInfo, ServerListType.LastServer);

                if (PageServerList.CurListType == ServerListType.LastServer)
                {
                    if (serverRoleInfo.ID == Info._nSelectServerID)
                        serverRoleElt.SetSelected(true);
                }
            }
        }
    }


    /// <summary>
    /// Fills one ten-server page of Info.listServers; with the default index of -1 the panel is
    /// only toggled and its earlier contents stay.
    /// </summary>
    public void ShowServerList(bool bShow, int nServerSecIndex = -1)
    {
        m_objServerList.SetActive(bShow);

        if (bShow == true && nServerSecIndex >= 0)
        {
            // deactivate
            for (int i = 0; i < 10; ++i)
            {
                ServerRoleElt serverEle = m_listServerElts[i];
                serverEle.gameObject.SetActive(false);
                serverEle.SetSelected(false);
            }

            // active
            int nFrom = nServerSecIndex * 10;
            // nFrom is page × 10 and nTo is the page's last index clipped to the list end: with 23
            // servers, page 1 covers 10..19 and page 2 covers 20..22, so only three slots are
            // filled. nFrom must be a valid position in listServers because it is read directly.
            int nTo   = Mathf.Min((nServerSecIndex + 1) * 10 - 1, (Info.listServers.Count - 1));

            int nSec1 = Info.listServers[nFrom];
            int nSec2 = Info.listServers[nTo];
            // The title is built from the server IDs at the page's first and last positions,
            // nested through two string-table entries.
            m_txtServerSection.text = STR.Get("UI1112", STR.Get("UI21406", nSec1.ToString(), nSec2.ToString()));

            for (int i = nFrom; i <= nTo; ++i)
            {
                // Position i - nFrom maps the list position to pool slot 0..9; a server with no
                // info leaves its slot hidden.
                ServerRoleElt serverEle = m_listServerElts[i - nFrom];
                Info.ServerInfo serverInfo = Info.GetServerInfoByID(Info.listServers[i]);
                if(serverInfo == null)
                    continue;

                serverEle.gameObject.SetActive(true);
                serverEle.SetServerInfo(serverInfo, ServerListType.ServerList);

                // Unlike the other panels, this highlights a match whatever CurListType is.
                if (serverInfo.ID == Info._nSelectServerID)
                    serverEle.SetSelected(true);
            }
        }
    }


    public void ShowRecommendServerList(bool bShow)
    {
        m_objRecommendServer.SetActive(bShow);

        if (bShow == true)
        {
            // deactivate
            for (int i = 0; i < 6; ++i)
            {
                ServerRoleElt recommendEle = m_listRecommendServerElts[i];
                recommendEle.gameObject.SetActive(false);
                recommendEle.SetSelected(false);
            }

            // 추천 리스트 뽑기
            int nFrom = Info.listServers.Count;
            int nTo = 0;

            // Walks Info.listServers from its last entry back to the first and keeps IDs whose
            // state is Recommend, so the result runs in reverse list order: a list of IDs 1..8
            // with 3, 5 and 7 recommended gives [7, 5, 3].
            List<int> listRecommends = new List<int>();
            for (int i = nFrom - 1; i >= nTo; --i)
            {
                Info.ServerInfo serverInfo = Info.GetServerInfoByID(Info.listServers[i]);
                if(serverInfo == null)
                    continue;

                if( serverInfo.State == Info.ServerState.Recommend )
                    listRecommends.Add(Info.listServers[i]);
            }

            // active
            nFrom = System.Math.Min(listRecommends.Count, 6);

            // nFrom is reused as the visible count, capped at the six pooled slots.
            for (int i = 0; i < nFrom; ++i)
            {
                ServerRoleElt recommendEle = m_listRecommendServerElts[i];
                // Every ID in listRecommends already resolved to non-null info during the scan, so
                // no null check repeats here.
                Info.ServerInfo serverInfo = Info.GetServerInfoByID(listRecommends[i]);

                recommendEle.gameObject.SetActive( true );
                recommendEle.SetServerInfo(serverInfo, ServerListType.RecommendServer);

                if( PageServerList.CurListType == ServerListType.RecommendServer && serverInfo.ID == Info._nSelectServerID )
                    recommendEle.SetSelected( true );
            }
        }
    }


    /// <summary>
    /// Same pattern as ShowLastServerList with a single slot, so only the first record of
    /// Info.listServerRecord is ever shown.
    /// </summary>
    public void ShowMyServerList(bool bShow)
    {
        m_objMyServer.SetActive(bShow);

        if (bShow == true)
        {
            // deactivate
            for (int i = 0; i < 1; ++i)
            {
                ServerRoleElt myServerEle = m_listMyServerElts[i];
                myServerEle.gameObject.SetActive(false);
                myServerEle.SetSelected(false);
            }

            // active
            int nActiveCount = Mathf.Min(Info.listServerRecord.Count, 1);
            for (int i = 0; i < nActiveCount; ++i)
            {
                ServerRoleElt serverRoleElt = m_listMyServerElts[i];
                Info.ServerRoleInfo serverRoleInfo = Info.listServerRecord[i];
                if (serverRoleInfo == null)
                    continue;

                serverRoleElt.gameObject.SetActive(true);
                serverRoleElt.SetServerRoleInfo(serverRoleInfo, ServerListType.MyServer);

                if (PageServerList.CurListType == ServerListType.MyServer)
                {
                    if (serverRoleInfo.ID == Info._nSelectServerID)
                        serverRoleElt.SetSelected(true);
                }
            }
        }
    }



    protected override void Start()
    {
        base.Start();

        // tab 선택을 안했을 경우 강제로 로드한다
        if (CurTabType == ServerTabType.Invalid)
        {
            // 최근서버 정보가 없으면 추천서버 정보를 보여준다
            if( Info.listServerRecord.Count > 0 )
                CurTabType = ServerTabType.MyServer;
            else
                CurTabType = ServerTabType.RecommendServer;
        }

        // tab insert
        m_listTabElts.Clear();
        m_listLastServerElts.Clear();
        m_listServerElts.Clear();
        m_listRecommendServerElts.Clear();
        m_listMyServerElts.Clear();

        // Pools are rebuilt from scratch each Start with fixed capacities of 4, 10, 6 and 1, which
        // the Show methods loop over; recent and my-server slots come from AddServerRoleElt,
        // full-list and recommended slots from AddServerElt.
        for (int i = 0; i < 4; ++i)
        {
            ServerRoleElt ele = AddServerRoleElt(m_scrollLastServer, m_trScrollLastServer, i);
            m_listLastServerElts.Add(ele);
        }

        for (int i = 0; i < 10; ++i)
        {
            ServerRoleElt ele = AddServerElt(m_scrollServerList, m_trScrollServerList, i);
            m_listServerElts.Add(ele);
        }

        for (int i = 0; i < 6; ++i)
        {
            ServerRoleElt ele = AddServerElt(m_scrollRecommendServer, m_trScrollRecommendServer, i);
            m_listRecommendServerElts.Add(ele);
        }

        for (int i = 0; i < 1; ++i)
        {
            ServerRoleElt ele = AddServerRoleElt(m_scrollMyServer, m_trScrollMyServer, i);
            m_listMyServerElts.Add(ele);
        }

        // number of tabs
        int nCount = 2 + (int)Mathf.CeilToInt((float)Info.listServers.Count / 10f);
        // Two fixed tabs plus one per started group of ten servers, so 23 servers give 2 + 3 = 5
        // tabs. The selected server's list position picks its page: position 14 lands on page 1.
        int nSelectServerIdx = Info.GetServerIndexByID(Info._nSelectServerID);
        int nSelectTabIdx = nSelectServerIdx / 10;

        // Tab Elts
        for (int i = 0; i < nCount; ++i)
        {
            ServerTabElt ele = AddServerTabElt(m_scrollTab, m_trScrollTab, i);

            // Index i is cast to tab type i + 1; indices whose cast matches MyServer or
            // RecommendServer become those tabs, and any other index becomes server-list page i -
            // 2.
            switch ((ServerTabType)(i + 1))
            {
            case ServerTabType.MyServer:
            case ServerTabType.RecommendServer:
                ele.SetTab((ServerTabType)(i + 1));
                if (PageServerList.CurTabType == ((ServerTabType)(i + 1)))
                {
                    // Passing bInit makes SelectServerSec fill the panel even though CurTabType
                    // already equals this tab, which would otherwise hit its early return.
                    ele.GetComponent<Toggle>().isOn = true;
                    SelectServerSec(PageServerList.CurTabType, -1, true);
                }
                break;
            default:
                int nTabIdx = i - 2;
                ele.SetTab(ServerTabType.ServerList, nTabIdx);
                if (PageServerList.CurTabType == ServerTabType.ServerList && nTabIdx == nSelectTabIdx)
                {
                    ele.GetComponent<Toggle>().isOn = true;
                    // A ServerList start opens on the page holding the selected server; if no page
                    // index matches, Start makes no SelectServerSec call.
                    SelectServerSec(PageServerList.CurTabType, nSelectTabIdx, true);
                }
                break;
            }
            
            m_listTabElts.Add(ele);
        }
    }
    

    /// <summary>
    /// Creates one tab from the "ServerTabElt" container entry, puts it in the tab toggle group,
    /// stacks it below the earlier tabs and grows the scroll content to reach it.
    /// </summary>
    protected ServerTabElt AddServerTabElt(ScrollRect scroll, RectTransform rtrParent, int nScrollIndex)
    {
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ServerTabElt"));
        obj.name = "ServerTabElt_" + (nScrollIndex + 1).ToString();

        RectTransform rtrEle = (RectTransform)obj.transform;
        rtrEle.SetParent(rtrParent);
        UtilSys.JUtil.InitTransform(rtrEle);

        Toggle tgl = obj.GetComponentInChildren<Toggle>();
        tgl.group = m_tgpTab;

        rtrEle.anchorMin = new Vector2(0, 1.0f);
        rtrEle.anchorMax = new Vector2(0, 1.0f);

        // y = -(height + 10) × index; with a height of 60, the third tab (index 2) sits at -140.
        rtrEle.anchoredPosition = (Vector2)new Vector3(0, -1.0f * ((rtrEle.rect.height + 10) * nScrollIndex));

        ServerTabElt tabElt = rtrEle.GetComponent<ServerTabElt>();
        if (tabElt != null)
            serverTabList.Add(tabElt);

        // refresh scroll height
        float fScrollHeight = rtrEle.anchoredPosition.y - rtrEle.rect.height * 0.5f;
        // Content height becomes the distance down to the tab's lower half-edge: -140 - 30 = -170
        // sizes the content to 170 in that example. Tabs are added in order, so the last one sets
        // the final height.
        rtrParent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fScrollHeight);
        scroll.verticalNormalizedPosition = 1.0f;

        // Returned even when the component is missing, while only non-null components were added
        // to serverTabList.
        return tabElt;
    }

    public void SetTabListData(int index)
    {
    }

    /// <summary>
    /// Creates one slot from the "ServerRoleElt" entry, inactive until a Show method fills it, in
    /// the board toggle group shared by every server slot, and laid out in a two-column grid that
    /// grows downward.
    /// </summary>
    protected ServerRoleElt AddServerRoleElt(ScrollRect scroll, RectTransform rtrParent, int nScrollIndex)
    {
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ServerRoleElt"));
        obj.name = "ServerRoleElt_" + (nScrollIndex + 1).ToString();
        obj.SetActive(false);

        RectTransform rtrEle = (RectTransform)obj.transform;
        rtrEle.SetParent(rtrParent);
        UtilSys.JUtil.InitTransform(rtrEle);

        Toggle tgl = obj.GetComponentInChildren<Toggle>();
		tgl.group = m_tgpBoard;

        rtrEle.anchorMin = new Vector2(0, 1.0f);
        rtrEle.anchorMax = new Vector2(0, 1.0f);

        // 세로길이를 두개씩 붙임
        int nIndex = nScrollIndex % 2;
        int nIndex2 = nScrollIndex / 2;
        // Column is index % 2 and row is index / 2; x = (width + 9) × column and y = -(height / 2
        // + (height + 14) × row). With width 200, height 80 and index 3: column 1, row 1, position
        // (209, -134).
        rtrEle.anchoredPosition = (Vector2)new Vector3(((rtrEle.rect.width + 9) * nIndex), -1.0f * (rtrEle.rect.height * 0.5f + (rtrEle.rect.height + 14) * nIndex2));

        ServerRoleElt roleElt = rtrEle.GetComponent<ServerRoleElt>();

        // refresh scroll height
        float fScrollHeight = rtrEle.anchoredPosition.y - (rtrEle.rect.height * 0.5f);
        // Content height reaches the slot's bottom edge: -134 - 40 = -174 gives 174 for the
        // example above.
        rtrParent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fScrollHeight);

        // init scroll position(공식 구현버그)
        // https://forum.unity3d.com/threads/contentsizefitter-issues-with-scrollrect-reset-to-top.416824/
        PerformAfterSeconds(0, delegate()
        {
            // The reset to the top goes through PerformAfterSeconds with zero delay, whereas
            // AddServerElt sets it immediately.
            scroll.verticalNormalizedPosition = 1.0f;
        });

        return roleElt;
    }


    /// <summary>
    /// Same grid as AddServerRoleElt, built from the "ServerElt" entry, with 8 units between
    /// columns, a 10-unit left inset and the whole grid lifted by 30.
    /// </summary>
    protected ServerRoleElt AddServerElt(ScrollRect scroll, RectTransform rtrParent, int nScrollIndex)
    {
        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ServerElt"));
        obj.name = "ServerElt_" + (nScrollIndex + 1).ToString();
        obj.SetActive(false);

        RectTransform rtrEle = (RectTransform)obj.transform;
        rtrEle.SetParent(rtrParent);
        UtilSys.JUtil.InitTransform(rtrEle);

        Toggle tgl = obj.GetComponentInChildren<Toggle>();
		tgl.group = m_tgpBoard;

        rtrEle.anchorMin = new Vector2(0, 1.0f);
        rtrEle.anchorMax = new Vector2(0, 1.0f);

        // 세로길이를 두개씩 붙임
        int nIndex = nScrollIndex % 2;
        int nIndex2 = nScrollIndex / 2;
        // With width 200, height 80 and index 3 this gives (10 + 208, 30 - 134) = (218, -104), and
        // the content height becomes 104 + 40 = 144.
        rtrEle.anchoredPosition = (Vector2)new Vector3(10 + ((rtrEle.rect.width + 8) * nIndex), 30 - 1.0f * (rtrEle.rect.height * 0.5f + (rtrEle.rect.height + 14) * nIndex2));

        ServerRoleElt roleElt = rtrEle.GetComponent<ServerRoleElt>();

        // refresh scroll height
        float fScrollHeight = rtrEle.anchoredPosition.y - (rtrEle.rect.height * 0.5f);
        rtrParent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -fScrollHeight);
        scroll.verticalNormalizedPosition = 1.0f;

        return roleElt;
    }



    //=========================================================================
    // class methods
    //=========================================================================
    protected override void Awake()
	{
        base.Awake();

        SetCommonFrameInfo(STR.Get("UI21607"), "default");

		// layout
		m_tgpBoard = transform.FindChild("Board").GetComponent<ToggleGroup>();

        // tab
        m_tgpTab = transform.FindChild("Board/TableControl").GetComponent<ToggleGroup>();
        // All panel, scroll and text references come from fixed child paths below this page; a
        // moved or renamed child leaves FindChild null, and the chained GetComponent call then
        // throws.
        m_scrollTab = transform.FindChild("Board/TableControl/ScrollGroup").GetComponent<ScrollRect>();
        m_trScrollTab = transform.FindChild("Board/TableControl/ScrollGroup/ScrollRect").GetComponent<RectTransform>();

        // last server
        m_objLastServer = transform.FindChild("Board/LastServer").gameObject;
        m_scrollLastServer = transform.FindChild("Board/LastServer/ScrollGroup").GetComponent<ScrollRect>();
        m_trScrollLastServer = transform.FindChild("Board/LastServer/ScrollGroup/ScrollRect").GetComponent<RectTransform>();

        // server list
        m_objServerList = transform.FindChild("Board/ServerList").gameObject;
        m_scrollServerList = transform.FindChild("Board/ServerList/ScrollGroup").GetComponent<ScrollRect>();
        m_trScrollServerList = transform.FindChild("Board/ServerList/ScrollGroup/ScrollRect").GetComponent<RectTransform>();
        m_txtServerSection = transform.FindChild("Board/ServerList/Title").GetComponent<Text>();

        // recommend server
        m_objRecommendServer = transform.FindChild("Board/RecommendServer").gameObject;
        m_scrollRecommendServer = transform.FindChild("Board/RecommendServer/ScrollGroup").GetComponent<ScrollRect>();
        m_trScrollRecommendServer = transform.FindChild("Board/RecommendServer/ScrollGroup/ScrollRect").GetComponent<RectTransform>();

        // my server
        m_objMyServer = transform.FindChild("Board/MyServer").gameObject;
        m_scrollMyServer = transform.FindChild("Board/MyServer/ScrollGroup").GetComponent<ScrollRect>();
        m_trScrollMyServer = transform.FindChild("Board/MyServer/ScrollGroup/ScrollRect").GetComponent<RectTransform>();
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Only the registered instance clears the static reference, so destroying an older
        // instance does not unset a newer enabled one.
        if (PageServerList.obj == this)
            PageServerList.obj = null;
    }


    void OnEnable()
    {
        obj = this;
    }
}
