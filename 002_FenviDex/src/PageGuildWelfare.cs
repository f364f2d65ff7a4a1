/*
 * Shows the guild welfare page: a grid of shop cells, four per row, built from a list of goods
 * entries, plus the guild donate point balance. InitData refreshes the balance and then rebuilds
 * the grid, which clears the old cells first, so it can be called again. The static obj holds the
 * last enabled instance and is cleared on destroy only if it still points at this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FastBuf;

// 军团福利
public class PageGuildWelfare : PageTiny
{
    public static PageGuildWelfare obj;

    private Transform m_trItemList;
    private ScrollRect m_scrollrectGroup;
    private Transform m_trListContent;

    private MoneyInfo m_moneyInfo;
    private Text m_txtTitleTag;

    private List<ShopItemElt> m_welfareItemList = new List<ShopItemElt>();

    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI24291"), "Dynamic_MainBg_Guild", null, true, true);
        // The two Smart.IN calls nest the lookups under obj_board and then obj_down_info; the two
        // Smart.OUT calls unwind both levels.
        Smart.BeginSearch(this);
        Smart.IN("obj_board");
        m_trItemList = Smart.CHILD<Transform>("obj_item_list");
        m_scrollrectGroup = Smart.CHILD<ScrollRect>("obj_item_list/scrollrect_group");
        m_trListContent = Smart.CHILD<Transform>("obj_item_list/scrollrect_group/obj_list_content");
        Smart.IN("obj_down_info");
        m_moneyInfo = Smart.CHILD<MoneyInfo>("obj_first_money/obj_common_money_owninfo");
        m_txtTitleTag = Smart.CHILD<Text>("obj_titile_tag");
        Smart.OUT();
        Smart.OUT();
        m_txtTitleTag.text = STR.Get("UI25741");
    }

    private void TestData()
    {
        List<LJGuildGoodsInfo> tmpList = new List<LJGuildGoodsInfo>();
        for (int i = 0; i < 3; i++)
        {
            LJGuildGoodsInfo tmpInfo = new LJGuildGoodsInfo();
            tmpInfo.GoodsId = i + 1;
            tmpInfo.Num = 1;
            tmpList.Add(tmpInfo);
        }
        InitData(tmpList);
    }

    protected override void Start()
    {
        base.Start();
        // Start builds the grid from three generated entries: goods ids 1 to 3, each with Num 1.
        TestData();
    }

    public void InitData(List<LJGuildGoodsInfo> welfareList)
    {
        SetMoneyInfo();
        SetWelfareListInfo(welfareList);
    }

    public void SetMoneyInfo()
    {
        if (m_moneyInfo != null && Info.myGuild != null)
        {
            // The balance is written only for the master or a member with isVoiceChairman set; for
            // anyone else the widget keeps whatever it showed.
            if (Info.myGuild.isMaster || Info.myGuild.isVoiceChairman)
            {
                m_moneyInfo.SetMoneyInfo(JClass.EMoneyType.eGuildDonatePoint, Info.myGuild.m_infoGuild.m_nDonatePoint);
            }
        }
    }

    private void SetWelfareListInfo(List<LJGuildGoodsInfo> welfareList)
    {
        PageMgr.ClearScroll(m_trListContent);
        m_welfareItemList.Clear();
        // Cells are cleared before this check, so a null or empty list leaves an empty grid.
        if (welfareList == null || welfareList.Count <= 0)
        {
            return;
        }
        int ROW_COUNT = 4;
        int colIndex = 0;
        int rowIndex = 0;
        float height = 0;
        for (int i = 0; i < welfareList.Count; i++)
        {
            int index = i;
            LJGuildGoodsInfo info = welfareList[index];
            if (welfareList == null)
            { continue; }

            GameObject item = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_welfare_shop_item"));
            ShopItemElt itemElt = item.GetComponent<ShopItemElt>();
            RectTransform transItem = item.transform as RectTransform;
            transItem.SetParent(m_trListContent);
            UtilSys.JUtil.InitTransform(transItem);

            transItem.anchorMin = new Vector2(0.5f, 1f);
            transItem.anchorMax = new Vector2(0.5f, 1f);

            colIndex = index % ROW_COUNT;
            rowIndex = index / ROW_COUNT;
            // Cells use top-centre anchors, so a 200-wide cell at index 5 (column 1, row 1) sits
            // at x = -480 + 206 = -274, one 6-unit gap past column 0.
            float posx = -480 + (transItem.rect.width + 6) * colIndex;
            float posy = 0 - (transItem.rect.height + 6) * rowIndex;
            transItem.anchoredPosition = new Vector2(posx, posy);

            if (itemElt == null) continue;

            m_welfareItemList.Add(itemElt);
            itemElt.SetGuildWelfareInfo(info);

            // height ends as the bottom edge of the last placed cell, which is negative; six
            // 100-high cells give -106 - 100 = -206, so the content is sized 206 tall.
            height = transItem.anchoredPosition.y - transItem.rect.height;
        }

        (m_trListContent as RectTransform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -height);
        m_scrollrectGroup.verticalNormalizedPosition = 1f;
    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    private void OnEnable()
    {
        obj = this;
        SetMoneyInfo();
    }

}
