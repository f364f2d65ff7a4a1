/*
 * Popup that shows the current rest point count, read once in Awake. Its shop button closes the
 * popup, opens the rest shop, stores the CheckRestPoint flag and blurs the background behind the
 * shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageRestPoint : PageTiny
{
    public static PageRestPoint obj;

    Text m_textCurrent;

    public void OnShopButton()
    {
        PageMgr.RemoveTop();

        // The cast requires "PopupShop" to yield a PageShop; any other page type throws here.
        var page = (PageShop)PageMgr.Add("PopupShop");
        page.SetType(JDict.EShopType.eShopRest, 0);

		PlayerSettingAccount.SetInt("CheckRestPoint", 1, true);

		BackgroundCapture.BlurFading(page);
    }

    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        Smart.IN("Board");
        m_textCurrent = Smart.CHILD<Text>("Block/Current");
        Smart.OUT();

        m_textCurrent.text = Info.jAccountInfo.m_nCurRestPoint.ToString();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (obj == this)
        obj = null;
    }

    void OnEnable()
    {
        obj = this;
    }
}
