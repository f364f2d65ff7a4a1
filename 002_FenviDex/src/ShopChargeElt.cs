/*
 * Shows one recharge product from a ReCharge_config. Awake caches the children. SetInfo fills the
 * icon, title, price button and event marker. Charge, a click handler, opens the
 * PopupConfirmCharge page with the same config. Products with ProductType 1 get a different button
 * label and no marker, and Charge opens the popup only for ProductType 0.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;

public class ShopChargeElt : MonoBehaviour
{
    ReCharge_config dictInfo;

    Image icon;
    Image icon_bg;
    Text textTitle;
    Text textCash;
    GameObject objEventIcon;
    GameObject objDesc;
    Text textDesc;
    
    float originalTitleWidth;

    void Awake()
    {
        Smart.BeginSearch(this);
        icon = Smart.CHILD<Image>("img_icon");
        icon_bg = Smart.CHILD<Image>("img_bg");
        textTitle = Smart.CHILD<Text>("txt_name");
        textCash = Smart.CHILD<Text>("btn_charge/txt_btncharge");
        objDesc = Smart.IN("obj_desc").gameObject;
        textDesc = Smart.CHILD<Text>("txt_desc");
        Smart.OUT();
        objEventIcon = Smart.CHILD("img_eventicon").gameObject;

        originalTitleWidth = textTitle.rectTransform.rect.width;
    }

    public void Charge()
    {
        // Does nothing until SetInfo has stored a config.
        if (dictInfo == null)
            return;

        // Other product types are ignored by this handler.
        if (dictInfo.ProductType == 0)
        {
            PageConfirmCharge pageIns = (PageConfirmCharge)PageMgr.Add("PopupConfirmCharge");

            pageIns.SetInfo(dictInfo);
        }
    }

    public void SetInfo(ReCharge_config info)
    {
        dictInfo = info;

        ContainerSys.TexContainer.single.SetSprite(info.Icon, icon);
        ContainerSys.TexContainer.single.SetSprite(info.IconBg, icon_bg);

        // The title is the product value as plain number text.
        textTitle.text = info.ProductVal.ToString();
        if (dictInfo.ProductType == 1)
            textCash.text = STR.Get("UI0769");
        else
            textCash.text = STR.Get("UI1052", Info.MoneyToString(info.RequirePrice));

        if (dictInfo.ProductType == 1)
        {
            // For type 1 both markers stay hidden.
            objEventIcon.SetActive(false);
            objDesc.SetActive(false);
        }
        else if (Info.jAccountInfo.m_listFirstBuy.Contains(info.ProductID) == false)
        {
            objEventIcon.SetActive(true);
            objDesc.SetActive(false);
        }
        else
        {
            objEventIcon.SetActive(false);
            objDesc.SetActive(false);
        }
    }
}
