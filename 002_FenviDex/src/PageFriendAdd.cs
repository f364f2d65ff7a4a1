/*
 * Lets the player search for other accounts and shows the matches as a scrolling list of recommend
 * entries. Awake finds the child controls and wires the close button, the search button and the
 * input field's end-edit event. A finished edit goes through InputChat, which sends the search
 * text to the server. The server's answer is passed to SetRecommendList, which rebuilds the list.
 * RefreshAddList later greys one entry's button by account id, using the stored recommend list to
 * find that entry's index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FenviDex;

public class PageFriendAdd : PageTiny
{
    /// <summary>
    /// Set in OnEnable to the latest enabled page and cleared in OnDestroy only while it still
    /// refers to this page.
    /// </summary>
    public static PageFriendAdd obj;

    private Button m_btnClose;
    private Button m_btnSearch;
    private RectTransform rtScrollRect;
    private ScrollRect scrollRect;
    private InputField inputField;

    private Text m_txtAddFriend;
    private string strSearch = string.Empty;
    List<LJRecommendedInfo> listRecommends = new List<LJRecommendedInfo>();

    /// <summary>
    /// Set once a search has been sent from the input field; the next search-button click only
    /// clears it and sends nothing.
    /// </summary>
    private bool bSendmsg = false;

    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI21701"), "default");

        Smart.BeginSearch(this);
        Smart.IN("Board");

        m_btnClose = Smart.CHILD<Button>("Top/btn_close");
        m_btnSearch = Smart.CHILD<Button>("btnSearch");
        scrollRect = Smart.CHILD<ScrollRect>("Inner/ScrollGroup");
        rtScrollRect = Smart.CHILD<RectTransform>("Inner/ScrollGroup/ScrollRect");
        inputField = Smart.CHILD<InputField>("input");

        m_txtAddFriend = Smart.CHILD<Text>("txtNoFriend");
        
        Smart.OUT();

        m_btnClose.onClick.AddListener(delegate() { OnClickBtnClose(); });
        m_btnSearch.onClick.AddListener(delegate() { OnClickBtnSearch(); });
        inputField.onEndEdit.AddListener(delegate(string Text) { InputChat(Text); });

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// An empty result only shows a system message and returns, so the previous rows and
    /// listRecommends stay as they were.
    /// </summary>
    public void SetRecommendList(List<LJRecommendedInfo> infos)
    {
        if (infos.Count == 0)
        {
            PageMgr.AddSystemMessage("UI21713", string.Empty, string.Empty, string.Empty);
            return;
        }

        listRecommends = infos;

        m_txtAddFriend.gameObject.SetActive(false);

        ClearList();

        // Rows hang from the top centre of the content, each one row height plus 7 lower than the
        // last. With a height of 80 and three rows they sit at -50, -137 and -224, so Y_unitDeta
        // ends at -274 and the content is 274 high.
        float Y_start = 50f;
        float Y_unitDeta = 0f;
        int count = 0;

        foreach (LJRecommendedInfo info in infos)
        {
            // Null entries are skipped without advancing count, so no gap is left in the layout.
            if (info == null)
            {
                continue;
            }
            GameObject goFriendElt = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("FriendRecommendElt"));
            goFriendElt.name = "Elt" + count.ToString();
            FriendRecommendElt fre = goFriendElt.GetComponent<FriendRecommendElt>();
            fre.SetFriendInfo(info);

            RectTransform trElt = (RectTransform)goFriendElt.transform;
            trElt.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(trElt);
            float elt_x = 0;
            float elt_y = -Y_start - count * (trElt.rect.height + 7);
            trElt.anchorMin = new Vector2(0.5f, 1f);
            trElt.anchorMax = new Vector2(0.5f, 1f);
            trElt.anchoredPosition = new Vector2(elt_x, elt_y);

            Y_unitDeta = (trElt.anchoredPosition.y - Y_start);
            count++;
        }

        // If every entry was null, Y_unitDeta is still 0 and the content height becomes 0.
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -Y_unitDeta);

        // Deferred through PerformAfterSeconds with a zero delay so the scroll goes back to the
        // top after the new rows are in place.
        PerformAfterSeconds(0, delegate()
        {
            scrollRect.verticalNormalizedPosition = 1;
        });
    }

    private void ClearList()
    {
        for (int i = 0; i < rtScrollRect.childCount; ++i)
        {
            Destroy(rtScrollRect.GetChild(i).gameObject);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.0f);
    }

    /// <summary>
    /// Relies on the stored list index matching the child index under rtScrollRect; only the first
    /// match is greyed.
    /// </summary>
    public void RefreshAddList(long RequestId)
    {
        for (int i = 0; i < listRecommends.Count; i++)
        {
            if (listRecommends[i].AccountId == RequestId)
            {
                FriendRecommendElt elt = rtScrollRect.GetChild(i).GetComponent<FriendRecommendElt>();
                elt.SetBtnGrey();
                break;
            }
        }
    }

    public void InputChat(string text)
    {
        // Empty text, text with a line break, or text starting with a space clears the field and
        // sends nothing.
        if (text.Length == 0 || text.Contains("\n") || text.IndexOf(" ") == 0)
        {
            inputField.text = string.Empty;
            return;
        }

        strSearch = text;
        JNetClient.Obj.GetRecommendedFriendInfos_C2S(strSearch);
        // strSearch is emptied right after sending, so a later search-button click sends an empty
        // string.
        strSearch = string.Empty;
        inputField.text = string.Empty;
        bSendmsg = true;

    }

    void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
    }

    void OnClickBtnSearch()
    {
        if (bSendmsg)
        {
            bSendmsg = false;
            return;
        }
        JNetClient.Obj.GetRecommendedFriendInfos_C2S(strSearch);
    }


}
