/*
 * Confirmation dialog for buying one recharge product. SetInfo stores the product config and fills
 * in the name, the localized price text and the icon. It also shows the first-purchase badge and
 * description only for products missing from the account's first-buy list whose ProductType is not
 * 1. Yes passes the product id and price string to GameSDK.Pay, and No and the close button both
 * send close_page. ChargeStart sends a start request to the server for ProductType 0 only.
 * chargeInfo stays unset until SetInfo gets a non-null config, so ChargeStart and OnCharge need
 * SetInfo first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PageConfirmCharge : PageTiny
{
    public static PageConfirmCharge obj;
    FastBuf.ReCharge_config chargeInfo;
    Image imgIcon;
    GameObject objEventIcon;
    GameObject objFirstDesc;
    Text textConfirmDesc;
    Text textDesc;
    Text textName;

    Button m_btnYes;
    Button m_btnNo;

    Text m_txtBtnYesName;
    Text m_txtBtnNoName;

    Text m_txtTitleName;

    Button m_btnClose;

    public PageConfirmCharge()
    {
    }

    /// <summary>
    /// Any existing waiting page is closed first, and a fresh one opens with no time limit while
    /// the start request is sent. Other product types do nothing here.
    /// </summary>
    public void ChargeStart()
    {
        if (chargeInfo.ProductType == 0)
        {
            if (null != PageWaiting.obj)
                PageMgr.OperateWattingPage(false);
            PageWaiting pageW = PageMgr.OperateWattingPage(true);
            pageW.use_time_limit = false;
            pageW.timeout_cmd = "nothing";
            FenviDex.JNetClient.Obj.ChargeCubicStart_REQ(chargeInfo.ProductID);
        }
    }

    public void OnCharge()
    {
        GameSDK.Pay(chargeInfo.ProductID, chargeInfo.RequirePrice.ToString());
    }

    public void SetInfo(FastBuf.ReCharge_config info)
    {
        // A null config is ignored, and the dialog keeps the previous product and texts.
        if (info == null) return;
        chargeInfo = info;
        textName.text = info.Name;
        string str = STR.Get("UI1052", Info.MoneyToString(info.RequirePrice));
        textConfirmDesc.text = STR.Get("UI0870", str);
        ContainerSys.TexContainer.single.SetSprite(info.Icon, imgIcon);
        objEventIcon.SetActive((!Info.jAccountInfo.m_listFirstBuy.Contains(info.ProductID)) && info.ProductType != 1);
		
		objFirstDesc.SetActive (objEventIcon.activeSelf);
    }

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        Smart.BeginSearch(this);
        // Lookups between IN and OUT are resolved under obj_board.
        Smart.IN("obj_board");
        textName = Smart.CHILD<Text>("img_name_bg/txt_name");
        imgIcon = Smart.CHILD<Image>("img_icon");
        objFirstDesc = Smart.CHILD("txt_firstdesc").gameObject;
        textConfirmDesc = Smart.CHILD<Text>("txt_confirmdesc");
        objEventIcon = Smart.CHILD("img_eventicon").gameObject;
        m_txtTitleName = Smart.CHILD<Text>("obj_common_page_small_1_frame/txt_titlename");
        m_btnYes = Smart.CHILD<Button>("btn_yes/obj_common_mid_btn");
        m_btnNo = Smart.CHILD<Button>("btn_no/obj_common_mid_btn");
        m_txtBtnYesName = Smart.CHILD<Text>("btn_yes/obj_common_mid_btn/txt_btn");
        m_txtBtnNoName = Smart.CHILD<Text>("btn_no/obj_common_mid_btn/txt_btn");
        m_btnClose = Smart.CHILD<Button>("obj_common_page_small_1_frame/btn_close");
        Smart.OUT();
        m_txtTitleName.text = STR.Get("UI0853");
        m_txtBtnYesName.text = STR.Get("UI0178");
        m_txtBtnNoName.text = STR.Get("UI0118");
        m_btnYes.onClick.AddListener(() => {  OnCharge();});
        m_btnNo.onClick.AddListener(() => {  ExcuteCommand("close_page");});
        m_btnClose.onClick.AddListener(() => {  ExcuteCommand("close_page");});
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this) obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }
}
