/*
 * Small popup page that offers ways to get gold; it opens the gold purchase page or the shop,
 * closing itself first through the page manager's back command.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class PageCommonTip : PageTiny
{
	public static PageCommonTip Instance = null;
	public GameObject GoldObj;

	public enum TipType
	{
		GOLD,
	}
	
	public void SetType(TipType type)
	{
		switch (type)
		{
			case TipType.GOLD:
				GoldObj.SetActive(true);
				break;
			default:
				break;

		}
	}
	
	public void OpenShop()
	{
		ClosePage();
		PageMgr.Add("BuyGold");
	}
	
	public void OpenVarienty()
	{
		ClosePage();
		PageShop page_shop = (PageShop)PageMgr.Add("PopupShop");
		page_shop.SetType(JDict.EShopType.eShop, 0);
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		SetCommonFrameInfo(STR.Get("UI21384"), "default", null, false, true);
		// Sorting order 100 draws this canvas above canvases with a lower order.
		canvas.sortingOrder = 100;
	}

	public void ClosePage()
	{
		PageMgr.obj.ExcuteCommand("back");
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		// Only clear the static reference if it still points at this page.
		if(Instance == this)
		{
			Instance = null;
		}
	}

	protected override void Start ()
	{
		base.Start();
	}

	void OnEnable()
	{
		// The most recently enabled instance becomes Instance.
		Instance = this;
	}

	public void BuyGold()
	{
		PageMgr.Add ("BuyGold");
	}

    public void OpenPage(string cmd)
    {
        PageMgr.obj.ExcuteCommand(cmd);
	}
}
