using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using JClass;

/// <summary>
/// The VIP popup (PopupVIP): the account's VIP step and its progress toward the next step
/// (cubic charged against the next step's GoalValue), and one step at a time, picked
/// with the arrows or by ChangeInfo (its number, its gift pack and the pack's price). Each step has a gift pack (the seven LP_ rewards of
/// VIP_config) sold once for SellCubic to accounts that have reached the step: the buy button asks
/// first ("finish_buy_confirm,vip_product,step"), and PageMsgBox calls FinishBuyVIPProduct on
/// Yes. The buy answer (VIPProductBuy_ACK) calls RefreshVIPInfo. Below, the recharge products
/// (ShopChargeElt), which is why a lack of cubic sends players here ("+PopupVIP").
/// </summary>
public class PageVIP : PageTiny
{
    public static PageVIP obj = null;

    const int GIFT_SLOT_COUNT = 7;

    private byte curStep = 1;

    private Text txtVIPStep;
    private Text txtNextDesc;
    private RectTransform rtGauge;
    private Text txtGauge;
    private Text txtBenefitTitle;
    private Text txtOriginalCubic;
    private Text txtSellCubic;
    private Button btnPrev;
    private Button btnNext;
    private Button btnBuy;
    private Transform trChargeContent;
    private DynamicSlot[] slotGifts = new DynamicSlot[GIFT_SLOT_COUNT];

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        Smart.BeginSearch(this);
        Smart.IN("board");
        txtVIPStep = Smart.CHILD<Text>("Top/txt_vip");
        txtNextDesc = Smart.CHILD<Text>("Top/txt_next");
        rtGauge = Smart.CHILD<RectTransform>("Top/Gauge");
        txtGauge = Smart.CHILD<Text>("Top/txt_gauge");
        trChargeContent = Smart.CHILD<Transform>("Charge/ScrollRect/Content");
        txtBenefitTitle = Smart.CHILD<Text>("Benefit/txt_title");
        btnPrev = Smart.CHILD<Button>("Benefit/btn_prev");
        btnNext = Smart.CHILD<Button>("Benefit/btn_next");
        for (int i = 0; i < GIFT_SLOT_COUNT; ++i)
        {
            slotGifts[i] = Smart.CHILD<DynamicSlot>("Gift/DynamicSlot" + i.ToString());
        }
        txtOriginalCubic = Smart.CHILD<Text>("Gift/txt_original");
        txtSellCubic = Smart.CHILD<Text>("Gift/txt_sell");
        btnBuy = Smart.CHILD<Button>("Gift/btn_buy");
        Smart.OUT();

        btnPrev.onClick.AddListener(delegate() { ChangeInfo((byte)(curStep - 1)); });
        btnNext.onClick.AddListener(delegate() { ChangeInfo((byte)(curStep + 1)); });
        btnBuy.onClick.AddListener(OnClickBuy);

        // Opens on the step after the account's own, or on the last one.
        curStep = (byte)Mathf.Clamp(Info.jAccountInfo.m_byVIPStep + 1, 1, ConfigMgrHelper.GetVipMaxVipLevel());
    }

    void Start()
    {
        _buildChargeList();
        RefreshVIPInfo();
    }

    /// <summary>
    /// One ShopChargeElt per recharge product; its charge button opens the purchase question.
    /// </summary>
    void _buildChargeList()
    {
        PageMgr.ClearScroll(trChargeContent);
        foreach (ReCharge_config info in ConfigMgr.getInstance().getList<ReCharge_config>())
        {
            GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ShopChargeElt"));
            go.transform.SetParent(trChargeContent, false);
            ShopChargeElt elt = go.GetComponent<ShopChargeElt>();
            elt.SetInfo(info);
            go.transform.Find("btn_charge").GetComponent<Button>().onClick.AddListener(elt.Charge);
        }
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
    /// Re-reads the account's VIP step and charged cubic, and redraws the shown step (its buy
    /// button depends on both).
    /// </summary>
    public void RefreshVIPInfo()
    {
        byte myStep = Info.jAccountInfo.m_byVIPStep;
        byte maxStep = ConfigMgrHelper.GetVipMaxVipLevel();
        txtVIPStep.text = "VIP " + myStep.ToString();

        VIP_config next = myStep < maxStep ? ConfigMgrHelper.GetVipConfigByStep((byte)(myStep + 1)) : null;
        float rate = 1f;
        if (next != null)
        {
            txtNextDesc.text = "VIP " + next.VIPStep.ToString();
            txtGauge.text = Info.jAccountInfo.m_nVIPCubic.ToString() + " / " + next.GoalValue.ToString();
            rate = next.GoalValue > 0 ? Mathf.Min(1f, (float)Info.jAccountInfo.m_nVIPCubic / next.GoalValue) : 1f;
        }
        else
        {
            // At the top step there is nothing left to reach.
            txtNextDesc.text = STR.Get("UI1115");
            txtGauge.text = Info.jAccountInfo.m_nVIPCubic.ToString();
        }
        rtGauge.localScale = new Vector3(rate, 1f, 1f);

        ChangeInfo(curStep);
    }

    /// <summary>
    /// Shows step byStep's gift pack and its price; steps outside 1..max are clamped.
    /// </summary>
    public void ChangeInfo(byte byStep)
    {
        byte maxStep = ConfigMgrHelper.GetVipMaxVipLevel();
        curStep = (byte)Mathf.Clamp(byStep, 1, Mathf.Max(1, (int)maxStep));
        btnPrev.gameObject.SetActive(curStep > 1);
        btnNext.gameObject.SetActive(curStep < maxStep);

        VIP_config cfg = ConfigMgrHelper.GetVipConfigByStep(curStep);
        if (cfg == null)
        {
            return;
        }
        txtBenefitTitle.text = "VIP " + curStep.ToString();

        List<JRewardInfo> gifts = _gifts(cfg);
        for (int i = 0; i < GIFT_SLOT_COUNT; ++i)
        {
            slotGifts[i].gameObject.SetActive(i < gifts.Count);
            if (i < gifts.Count)
            {
                slotGifts[i].SetRewardInfo(gifts[i]);
            }
        }
        txtOriginalCubic.text = cfg.OriginalCubic.ToString();
        txtSellCubic.text = cfg.SellCubic.ToString();

        // A pack is sold once, and only to accounts that have reached its step.
        btnBuy.interactable = !Info.AlreadyVIPProductBuy(curStep) && Info.jAccountInfo.m_byVIPStep >= curStep;
    }

    /// <summary>
    /// Yes on the buy question: sends the buy request for step nStep, or offers the charge shop
    /// when the cubic does not cover the price.
    /// </summary>
    public void FinishBuyVIPProduct(int nStep)
    {
        VIP_config cfg = ConfigMgrHelper.GetVipConfigByStep((byte)nStep);
        if (cfg == null || Info.AlreadyVIPProductBuy((byte)nStep))
        {
            return;
        }
        if (Info.jAccountInfo.m_nCubic < cfg.SellCubic)
        {
            PageMgr.AddNotEnoughCubic();
            return;
        }
        FenviDex.JNetClient.Obj.VIPProductBuy_REQ((byte)nStep);
    }

    void OnClickBuy()
    {
        VIP_config cfg = ConfigMgrHelper.GetVipConfigByStep(curStep);
        if (cfg == null)
        {
            return;
        }
        PageMsgBox msgBox = PageMgr.AddMsgBox();
        msgBox.SetTitle("UI0178");
        msgBox.SetText(STR.Get("UI1099", cfg.SellCubic.ToString(), "1"));
        msgBox.SetBtnYes("UI0004", "finish_buy_confirm,vip_product," + curStep.ToString());
        msgBox.SetBtnNo("UI0005", null);
    }

    /// <summary>
    /// The gift pack's rewards: the LP_Type/ID/Cnt triples whose type is set.
    /// </summary>
    static List<JRewardInfo> _gifts(VIP_config cfg)
    {
        int[,] lp = new int[GIFT_SLOT_COUNT, 3]
        {
            { cfg.LP_Type1, cfg.LP_ID1, cfg.LP_Cnt1 },
            { cfg.LP_Type2, cfg.LP_ID2, cfg.LP_Cnt2 },
            { cfg.LP_Type3, cfg.LP_ID3, cfg.LP_Cnt3 },
            { cfg.LP_Type4, cfg.LP_ID4, cfg.LP_Cnt4 },
            { cfg.LP_Type5, cfg.LP_ID5, cfg.LP_Cnt5 },
            { cfg.LP_Type6, cfg.LP_ID6, cfg.LP_Cnt6 },
            { cfg.LP_Type7, cfg.LP_ID7, cfg.LP_Cnt7 },
        };
        List<JRewardInfo> list = new List<JRewardInfo>();
        for (int i = 0; i < GIFT_SLOT_COUNT; ++i)
        {
            if (lp[i, 0] <= 0)
            {
                continue;
            }
            JRewardInfo reward = new JRewardInfo();
            reward.m_byRewardType = (byte)lp[i, 0];
            reward.m_sRewardID = lp[i, 1];
            reward.m_nRewardValue = lp[i, 2];
            list.Add(reward);
        }
        return list;
    }
}
