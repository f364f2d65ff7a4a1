/*
 * Builds the help list for the topic stored in Info.byHelpContent from the Help_config rows, kept
 * in table order. Each row creates an element prefab chosen by its EltType. Elements stack
 * downward with a 4-unit gap, then the content is resized and scrolled to the top. A run of
 * consecutive eMultiText rows shares one HelpTitleDescElt instance whose height is counted once,
 * when the run ends. The list is built once from Start, and afterwards the topic is reset to 0.
 */
using System.Collections;
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using UtilSys;

public class PageHelp : PageTiny
{
    public static PageHelp obj = null;

    private RectTransform rtList;
    private ScrollRect m_scroll;

    private Text m_txtTitleName;
    private Button m_btnClose;

    public void SetHelp()
    {
        ArrayList arRes = ConfigMgr.getInstance().getList<Help_config>();
        List<Help_config> list = new List<Help_config>();

        for (int i = 0; i < arRes.Count; ++i)
        {
            Help_config row = arRes[i] as Help_config;
            if (row.ContentType == Info.byHelpContent)
            {
                list.Add(row);
            }
        }

        // With no matching rows nothing is built, and the return comes before Info.byHelpContent
        // is reset.
        if (list.Count == 0)
        {
            return;
        }

        GameObject instance = null;
        HelpElt script = null;
        RectTransform rtInstance;

        // Running vertical offset, which grows more negative. Each element is anchored at sumY,
        // then sumY drops by its height plus 4.
        float sumY = 0.0f;

        GameObject multiText = null;

        for (int i = 0; i < list.Count; ++i)
        {
            // A non-multitext row after a run flushes the run's height here, while script still
            // points at the shared element. If a run at -50 is 100 tall, the next row lands at
            // -154.
            if (list[i].EltType != (int)EHelpEltType.eMultiText)
            {
                sumY -= multiText == null ? 0.0f : script.GetHeight() + 4.0f;
                multiText = null;
            }
            switch ((EHelpEltType)list[i].EltType)
            {
                case EHelpEltType.eTitle:
                    instance = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HelpTitleElt"));
                    script = instance.GetComponent<HelpTitleElt>();
                    break;
                case EHelpEltType.eBlockText:
                    instance = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HelpTitleDescElt"));
                    script = instance.GetComponent<HelpTitleDescElt>();
                    break;
                case EHelpEltType.eSimpleText:
                    instance = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HelpSimpleTextElt"));
                    script = instance.GetComponent<HelpSimpleTextElt>();
                    break;
                case EHelpEltType.eRankText:
                    instance = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HelpRankTextElt"));
                    script = instance.GetComponent<HelpRankTextElt>();
                    break;
                case EHelpEltType.eRankReward:
                    instance = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HelpRankRewardElt"));
                    script = instance.GetComponent<HelpRankRewardElt>();
                    break;
                case EHelpEltType.eRankList:
                    instance = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HelpRankListElt"));
                    script = instance.GetComponent<HelpRankListElt>();
                    break;
                // The first row of a run creates the element and later rows reuse it, calling
                // SetInfo again on it. sumY does not move within a run, so the element stays at
                // the run's start.
                case EHelpEltType.eMultiText:
                    if (multiText == null)
                        instance = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("HelpTitleDescElt"));
                    else
                        instance = multiText;
                    script = instance.GetComponent<HelpTitleDescElt>();
                    multiText = instance;
                    break;
                // Rows of unknown type are skipped without creating an element or moving the
                // offset.
                default:
                    continue;
            }
            rtInstance = instance.transform as RectTransform;
            rtInstance.SetParent(rtList);
            rtInstance.InitTransform();
            rtInstance.anchoredPosition = new Vector2(0, sumY);

            script.SetInfo(list[i]);
            if (list[i].EltType != (int)EHelpEltType.eMultiText)
                sumY -= script.GetHeight() + 4.0f;
        }

        // Flushes the height of a run that ends the list.
        if (multiText)
            sumY -= script.GetHeight() + 4.0f;

        // -sumY is the total stacked height, used as the content height.
        rtList.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -sumY);

        Info.byHelpContent = 0;

        // Scrolling to the top (1.0) is deferred through PerformAfterSeconds rather than set
        // during the build.
        PerformAfterSeconds(0.0f, () => { m_scroll.verticalNormalizedPosition = 1.0f; });
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        {
            // The ScrollRect is found by a direct path from the page root, not through the Smart
            // search.
            m_scroll = transform.FindChild("obj_board/EltList/ScrollGroup").GetComponent<ScrollRect>();
            rtList = Smart.CHILD("EltList/ScrollGroup/ScrollRect") as RectTransform;
            m_txtTitleName = Smart.CHILD< Text>("obj_common_frame_mini/txt_title");
            m_btnClose = Smart.CHILD< Button>("obj_common_frame_mini/btn_close");
        }
        Smart.OUT();

        m_txtTitleName.text = STR.Get("UI0198");
        m_btnClose.onClick.AddListener(() => { OnClickBtnClose(); });
    }

    private void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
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
        SetHelp();
    }

    private void OnEnable()
    {
        obj = this;
    }
}
