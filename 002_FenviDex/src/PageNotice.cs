/*
 * Shows game notices in two ways: a structured list of notices with image banners, or a single
 * block of plain text downloaded from a URL. SetData parses a tagged string with ParseStr and
 * passes the result to the RefreshNotice coroutine. That coroutine fills the NoticeElt and
 * BannerElt slots, downloads each banner image and then shows the list. ShowNoticeContents swaps
 * the list for a single opened notice, and ShowNoticeList swaps back. StartFetchLJNotice runs
 * FetchNoticeText, which loads text from the NoticeUrl game setting into the scrolling text view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UtilSys;


/// <summary>
/// Fields of one parsed notice, each filled by ParseStr from the tag of the same name.
/// </summary>
public class JNoticeInfo
{
    public string     category;
    public string     date;
    public string     title;
    public string     contentsLink;
    public string     contentsLinkText;
    public string     contents;
}

/// <summary>
/// One banner, holding the image address, link and text from ParseStr; img stays null until
/// RefreshNotice downloads the image.
/// </summary>
public class JBannerInfo
{
    public string     addrImg;
    public string     link;
    public string     contents;
    public Texture    img;
}

public class PageNotice : PageTiny
{
    /// <summary>
    /// Set in OnEnable to the enabled instance, and cleared in OnDestroy only when it still refers
    /// to this instance.
    /// </summary>
    public static PageNotice obj;

    public BannerElt[] bannerElts;
    public NoticeElt[] noticeElts;
    public GameObject objEmpty;
    public GameObject objNoticeContents;
    public GameObject objNoticeList;
    public GameObject objWaiting;
    public Text openedContents;
    public Text openedContentsLink;
    public RectTransform openedContentsLinkUnderline;
    public Text openedTitle;
    public RectTransform rtScrollRect;
    public ScrollRect scrollContents;

    [Header ( "Notice" )]
    private ScrollRect      m_sTextScroll;
    private RectTransform   m_rtTextScroll;
    private Text            m_txtContents;


    public void OpenContentsLink(string url)
    {
        Application.OpenURL(url);
    }

    public IEnumerator RefreshNotice(List<JNoticeInfo> listNotice, List<JBannerInfo> listBanner)
    {
        objWaiting.SetActive(true);
        // The empty marker shows only when there are no notices.
        objEmpty.SetActive(listNotice.Count <= 0);

        for (int i = 0; i < noticeElts.Length; ++i )
        {
            if (noticeElts[i] == null)
                continue;

            // Slots past the end of the list are hidden, and null slots are skipped entirely.
            noticeElts[i].gameObject.SetActive(i < listNotice.Count);
            if (i >= listNotice.Count)
                continue;

            noticeElts[i].SetInfo(listNotice[i]);
        }

        for (int i = 0; i < bannerElts.Length; ++i)
        {
            if (bannerElts[i] == null)
                continue;

            bannerElts[i].gameObject.SetActive(i < listBanner.Count);
            if (i >= listBanner.Count)
                continue;

            // Banners download one after another, because each yield waits for the current request
            // to finish.
            WWW www = new WWW(listBanner[i].addrImg);
            yield return www;
            // A failed download leaves the slot active without calling SetInfo, so the slot keeps
            // whatever it showed before.
            if (!string.IsNullOrEmpty(www.error) || !www.isDone)
                continue;

            listBanner[i].img = www.texture;
            bannerElts[i].SetInfo(listBanner[i]);
        }

        objWaiting.SetActive(false);
        ShowNoticeList();
    }

    public void SetData(string str)
    {
        List<JNoticeInfo> listNotice;
        List<JBannerInfo> listBanner;
        ParseStr(str, out listNotice, out listBanner);
        StartCoroutine(RefreshNotice(listNotice, listBanner));
    }

    /// <summary>
    /// contentsLink and contentsLinkText default to empty strings, so callers may pass only a title
    /// and contents.
    /// </summary>
    public void ShowNoticeContents(string title, string contents, string contentsLink = "", string contentsLinkText = "")
    {
        float offset = 0;

        openedContentsLink.gameObject.SetActive(false);

        // A link counts only if it contains a scheme separator; in that case an offset of 100
        // makes room for the link line above the contents.
        if (contentsLink.Contains("://"))
        {
            offset = 100;
            openedContentsLink.gameObject.SetActive(true);

            // An empty link text, or "none" in any letter case, shows the UI1018 label followed by
            // the raw URL.
            if (string.IsNullOrEmpty(contentsLinkText) || contentsLinkText.ToLower() == "none")
            {
                openedContentsLink.text = STR.Get("UI1018") + " : " + contentsLink;
            }
            else
            {
                openedContentsLink.text = contentsLinkText;
            }

            // The underline width follows the text width but never exceeds the link's own rect.
            openedContentsLinkUnderline.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(openedContentsLink.preferredWidth, openedContentsLink.rectTransform.rect.width));
            Button button = openedContentsLink.GetComponent<Button>();
            // Old listeners are removed first, so reopening notices does not stack up handlers for
            // earlier links.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                OpenContentsLink(contentsLink);
            });
        }

        openedTitle.text = title;
        openedContents.text = contents;
        // Contents start 20 below the top, or 120 when there is a link; the scroll height is the
        // text's preferred height plus 50 plus the same offset, for example 400 + 50 + 100 = 550.
        openedContents.rectTransform.anchoredPosition = Vector2.up * -(20 + offset);
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, openedContents.preferredHeight + 50 + offset);
        // A value of 1 scrolls back to the top.
        scrollContents.verticalNormalizedPosition = 1;

        objNoticeList.SetActive(false);
        objNoticeContents.SetActive(true);
    }

    public void ShowNoticeList()
    {
        objNoticeList.SetActive(true);
        objNoticeContents.SetActive(false);
    }


    public void StartFetchLJNotice()
    {
        m_txtContents.text = string.Empty;
        StartCoroutine(FetchNoticeText());
    }


    protected override void Awake()
    {
        base.Awake();
        // Starts with the waiting indicator on and every other view hidden until data arrives.
        objWaiting.SetActive(true);
        objEmpty.SetActive(false);
        objNoticeList.SetActive(false);
        objNoticeContents.SetActive(false);

        // These widgets form the plain-text view that FetchNoticeText fills.
        m_sTextScroll   = transform.FindChild("Board/TextList").GetComponent<ScrollRect>();
        m_rtTextScroll  = transform.FindChild("Board/TextList/ScrollRect").GetComponent<RectTransform>();
        m_txtContents   = transform.FindChild("Board/TextList/ScrollRect/Value").GetComponent<Text>();
        m_txtContents.text  = string.Empty;

        //이 페이지는 상단 우측의 확인 버튼이 불필요하고, 특별히 사이즈를 키워야 하므로, 이와 같이 꺼준다.
        canvas.sortingOrder = 100;
        ShowConmonFrame(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    protected override void Start()
    {
        base.Start();
    }

    void OnEnable()
    {
        obj = this;
    }

    IEnumerator FetchNoticeText()
    {
        objWaiting.SetActive(true);
        m_txtContents.text = string.Empty;

        string noticeUrl = Info.GetGameUrlByKey("NoticeUrl");
        if (string.IsNullOrEmpty(noticeUrl))
        {
            GameDebug.LogError("Blank Notice Url!");
            yield break;
        }

        // Appends a random query value from 0 to 9998 so each request uses a different URL.
        noticeUrl += "?nocache=" + Random.Range(0, 9999).ToString();

        WWW www = new WWW(noticeUrl);
        yield return www;
        
        // On a download error the coroutine stops and the text stays empty.
        if (string.IsNullOrEmpty(www.error) == false)
        {
            GameDebug.LogError("Invalid Notice Url! No Contents Get!");
            yield break;
        }
        m_txtContents.text = www.text;
        // Sizes the scroll content to the full text height before scrolling to the top.
        m_rtTextScroll.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_txtContents.preferredHeight);
        m_sTextScroll.verticalNormalizedPosition = 1f;
        // Repeats the scroll-to-top through PerformAfterSeconds with zero delay, so it is applied
        // again when that scheduled callback runs.
        PerformAfterSeconds
            (
            0f,
            () => { m_sTextScroll.verticalNormalizedPosition = 1f; }
            );

        objWaiting.SetActive(false);
    }

    /// <summary>
    /// Expected input is NumNotice&lt;n&gt;, then for each notice Filter, Category, Date, Title,
    /// ContentsLink, ContentsLinkText and Contents tags, then NumBanner&lt;m&gt;, then for each
    /// banner Filter, Img, Link and Contents tags. A null or empty input returns two empty lists.
    /// </summary>
    void ParseStr(string str, out List<JNoticeInfo> listNotice, out List<JBannerInfo> listBanner)
    {
        listNotice = new List<JNoticeInfo>();
        listBanner = new List<JBannerInfo>();
        if (string.IsNullOrEmpty(str))
            return;

        // Every lookup reads from this working copy, which is passed by reference to
        // JUtil.Load_Keyword.
        string tt = str;
        string countText;
        if (!JUtil.Load_Keyword(ref tt, out countText, "NumNotice<", ">"))
            return;

        // int.Parse throws if the count is not a number.
        int numNotice = int.Parse(countText);
        for (int i = 0; i < numNotice; ++i)
        {
            string filter;
            // A missing Filter ends parsing and keeps the notices already parsed, and in that case
            // no banners are read.
            if (!JUtil.Load_Keyword(ref tt, out filter, "Filter<", ">"))
                return;
            bool exists = false;
            // An entry is kept only when one of its comma-separated filters, lowercased, equals
            // BundleHelper.GetStoreFullName().
            string[] filters = filter.Split(',');
            for (int j = 0; j < filters.Length; ++j)
            {
                string compared = filters[j].ToLower();
                if (compared == BundleHelper.GetStoreFullName())
                {
                    exists = true;
                }
            }
            if (!exists)
                continue;

            JNoticeInfo notice = new JNoticeInfo();
            // A missing field drops only this notice, and parsing moves on to the next count.
            if (!JUtil.Load_Keyword(ref tt, out notice.category, "Category<", ">"))
                continue;
            if (!JUtil.Load_Keyword(ref tt, out notice.date, "Date<", ">"))
                continue;
            if (!JUtil.Load_Keyword(ref tt, out notice.title, "Title<", ">"))
                continue;
            if (!JUtil.Load_Keyword(ref tt, out notice.contentsLink, "ContentsLink<", ">"))
                continue;
            if (!JUtil.Load_Keyword(ref tt, out notice.contentsLinkText, "ContentsLinkText<", ">"))
                continue;
            if (!JUtil.Load_Keyword(ref tt, out notice.contents, "Contents<", ">"))
                continue;

            listNotice.Add(notice);
        }

        if (!JUtil.Load_Keyword(ref tt, out countText, "NumBanner<", ">"))
            return;
        int numBanner = int.Parse(countText);
        for (int i = 0; i < numBanner; ++i)
        {
            string filter;
            // As with notices, a missing banner Filter ends parsing and keeps the banners already
            // parsed.
            if (!JUtil.Load_Keyword(ref tt, out filter, "Filter<", ">"))
                return;
            bool exists = false;
            string[] filters = filter.Split(',');
            for (int j = 0; j < filters.Length; ++j)
            {
                string compared = filters[j].ToLower();
                if (compared == BundleHelper.GetStoreFullName())
                {
                    exists = true;
                }
            }
            if (!exists)
                continue;

            JBannerInfo banner = new JBannerInfo();
            if (!JUtil.Load_Keyword(ref tt, out banner.addrImg, "Img<", ">"))
                continue;
            if (!JUtil.Load_Keyword(ref tt, out banner.link, "Link<", ">"))
                continue;
            banner.contents = string.Empty;
            if (!JUtil.Load_Keyword(ref tt, out banner.contents, "Contents<", ">"))
                continue;
            banner.img = null;

            listBanner.Add(banner);
        }
    }
}
