/*
 * Shows a list of server-recommended friends together with the player's friend count out of 100.
 * The refresh button asks the server for recommendations with an empty search string.
 * SetRecommendList clears the old rows and lays out one instantiated entry per non-null info from
 * the top down, then sizes the content and scrolls back to the top. RefreshRecommendList greys the
 * entry whose account id matches, using the stored list's index as the child index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using FenviDex;

public class PageFriendRecommend : PageTiny
{
    public static PageFriendRecommend obj;

     private Button m_btnRefresh;
     private RectTransform rtScrollRect;
     private ScrollRect scrollRect;
     private Text text_coount;

     List<LJRecommendedInfo> listRecommends = new List<LJRecommendedInfo>();

    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI21710"), "default");

        Smart.BeginSearch(this);
        Smart.IN("Board");

        m_btnRefresh = Smart.CHILD<Button>("Bottom/btnRefresh");
        scrollRect = Smart.CHILD<ScrollRect>("Inner/ScrollGroup");
        rtScrollRect = Smart.CHILD<RectTransform>("Inner/ScrollGroup/ScrollRect");
        text_coount = Smart.CHILD<Text>("Top/txt_count");

        Smart.OUT();

        m_btnRefresh.onClick.AddListener(delegate() { OnClickBtnRefresh(); });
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

    public void SetRecommendList(List<LJRecommendedInfo> infos)
    {

        // The count text is rebuilt from Info.friendCount each time the list is set.
        text_coount.text = Info.friendCount + "/100";

        // Unlike the add page, an empty list still clears the rows and leaves a zero-height
        // content.
        ClearList();

        listRecommends = infos;

        float Y_start = 50f;
        float Y_unitDeta = 0f;
        int count = 0;

        foreach (LJRecommendedInfo info in infos)
        {
            if (info == null)
            {
                continue;
            }
            GameObject goFriendElt = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("FriendRecommendElt"));
            goFriendElt.name = "Elt" + count ;
            FriendRecommendElt fre = goFriendElt.GetComponent<FriendRecommendElt>();
            fre.SetFriendInfo(info);

            RectTransform trElt = (RectTransform)goFriendElt.transform;
            trElt.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(trElt);
            float elt_x = 0;
            // Same layout as the add page: a top offset of 50, then one row height plus 7 per row.
            // The content height is then set to 100 plus (rows − 1) × (height + 7).
            float elt_y = - Y_start - count * (trElt.rect.height + 7);
            trElt.anchorMin = new Vector2(0.5f, 1f);
            trElt.anchorMax = new Vector2(0.5f, 1f);
            trElt.anchoredPosition = new Vector2(elt_x, elt_y);

            Y_unitDeta = (trElt.anchoredPosition.y - Y_start);
            count++;
        }

        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, - Y_unitDeta);

        PerformAfterSeconds(0, delegate()
        {
            scrollRect.verticalNormalizedPosition = 1;
        });
    }

    private void ClearList()
    {
        for (int i = 0; i < rtScrollRect.childCount; ++i)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop and every child is visited.
            Destroy(rtScrollRect.GetChild(i).gameObject);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0.0f);

    }
    public void RefreshRecommendList(long RequestId)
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
    void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
    }

    void OnClickBtnRefresh()
    {
        JNetClient.Obj.GetRecommendedFriendInfos_C2S(string.Empty);
    }
}
