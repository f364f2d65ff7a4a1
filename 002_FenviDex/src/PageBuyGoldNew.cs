/*
 * Small popup with two exits: each button first removes this popup from the page stack, then opens
 * either the gold purchase page or the shop popup set to the general shop type. The static obj
 * points at the enabled instance and is cleared on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

using UtilSys;
using ContainerSys;

using FastBuf;

public class PageBuyGoldNew : PageTiny
{
	public static PageBuyGoldNew obj;

	protected override void Awake ()
	{
		base.Awake ();
		ShowConmonFrame (false);

		Smart.BeginSearch (this);

		{
			// The close button only pops this page and opens nothing else.
			Button btnResetBack = Smart.CHILD<Button> ("Back/btn_close");
			btnResetBack.onClick.AddListener(()=>{
				PageMgr.RemoveTop(this);
			});
		}

		Smart.CHILD<Button> ("BuyButton").onClick.AddListener(()=>{
			PageMgr.RemoveTop(this);
			//使用新版购买金币界面
			PageMgr.Add("BuyGold");
			});
		Smart.CHILD<Button> ("SaleButton").onClick.AddListener(()=>{
			PageMgr.RemoveTop(this);
			PageShop shop = (PageShop)PageMgr.Add("PopupShop");
			shop.SetType(JDict.EShopType.eShop, 0);
		});
	}

	protected override void OnDestroy() 
	{
		base.OnDestroy ();
		if (obj == this) {
			obj = null;
		}
	}

	public void ClosePage() 
	{
		PageMgr.obj.ExcuteCommand ("back");
	}

	void OnEnable() 
	{
		obj = this;
	}
}
