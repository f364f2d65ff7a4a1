/*
 * Runs the in-game shop page: it shows the goods of one shop type at a time in a three-column
 * scrolling grid and lets the player switch shops by tab or by stepping through them. Awake picks
 * a tab layout from Info.openShopUIType and fills listShop (the stepping order) and m_dictRef (tab
 * index to shop type). SetType records the current shopType, syncs the tab toggles and asks the
 * server for that shop's list. SetItemList then rebuilds the grid from the product dictionary it
 * is given. For the black shop mall, SetItemList also stores the refresh count and countdown, and
 * Update re-requests the list with refreshType 1 once that countdown reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PageShop : PageTiny
{
	/// <summary>
	/// Set in OnEnable and cleared in OnDestroy, but only while it still points at the instance
	/// being destroyed.
	/// </summary>
	public static PageShop obj;

	/// <summary>
	/// Grid elements keyed by the product key from the dictionary given to SetItemList; every
	/// SetItemList call destroys and empties it first.
	/// </summary>
	private Dictionary<int, ShopItemElt> dicShopItem;

	private List<int> listRefreshHour = new List<int>
	{
		9,
		12,
		18,
		21
	};

	/// <summary>
	/// Order used by NextShop when stepping left or right; Awake fills it differently for the mall
	/// layout and the normal layout.
	/// </summary>
	private List<JDict.EShopType> listShop;

	private GameObject objBtnRefresh;

	private GameObject shopsTab;

	private GameObject objWaiting;

	private float posLeft;

	private float posRight;

	/// <summary>
	/// Kept in the range [0, 2) by UpdateFocus.
	/// </summary>
	private float rateArrowMove;

	private JDict.EShopType shopType;

	private Text textRefreshTime;

	private MoneyInfo refreshCostMoneyinfo;

	private Transform TrRefreshInfo;

	private RectTransform trScrollRect;

	/// <summary>
	/// Maps a tab index, matching a child named "toggle_&lt;index&gt;", to its shop type. In the
	/// normal layout the keys are 0 to 3, plus 5 to 7 when m_bIsNotShowShop is set.
	/// </summary>
	private Dictionary<int, JDict.EShopType> m_dictRef = new Dictionary<int, JDict.EShopType>();

	private ToggleGroup m_toggleGroupTab;

	private ToggleGroup m_toggleGroupTabMall;

	/// <summary>
	/// When true, Awake adds the labyrinth, abyss and rest shops to the list and to the tabs.
	/// </summary>
	private bool m_bIsNotShowShop;

	/// <summary>
	/// Number of paid refreshes already bought, from the server; it selects the price step in
	/// GetVipReFreshPrice.
	/// </summary>
	private int _haveBuyRefreshCount;

	private int _nextRefRemainSeconds;

	/// <summary>
	/// Toggles are appended in the order InitSigleToggleTab registers them, so a position here
	/// matches an m_dictRef key only while the keys run 0, 1, 2… with no gap.
	/// </summary>
	private List<Toggle> m_toggleTabList = new List<Toggle>();

	private GameObject m_goObjTabshopMall;

	private GameObject m_goObjTabShops;

	private ScrollRect m_scrollrect_group;

	private MoneyInfo m_moneyInfo;

	/// <summary>
	/// m_dictRef key of the tab currently selected.
	/// </summary>
	private int m_curShopTab;

	public PageShop()
	{
		this.dicShopItem = new Dictionary<int, ShopItemElt>();
		this.listShop = new List<JDict.EShopType>();
		// Start calls SetType with this value, so the page opens on the general shop unless
		// InterpretOption changes shopType first.
		this.shopType = JDict.EShopType.eShop;
	}

	/// <summary>
	/// Confirms a paid refresh. If Info.CanRefreshShop fails, it shows the shortage message for the
	/// refresh currency and sends nothing. Otherwise it closes the top page and sends the refresh
	/// purchase with the shop type cast to a byte.
	/// </summary>
	public void FinishRefresh()
	{
		if (!Info.CanRefreshShop(this.shopType))
		{
			this.ShowCantRefresh();
			return;
		}
		PageMgr.RemoveTop();
		FenviDex.JNetClient.Obj.ShopRefreshBuy_REQ((byte)this.shopType);
	}

	/// <summary>
	/// Only turns the matching toggle on and never turns any off; an index outside the list does
	/// nothing.
	/// </summary>
	public void SelectTab(int index)
	{
		for (int i = 0; i < this.m_toggleTabList.Count; i++)
		{
			if (i == index)
			{
				this.m_toggleTabList[i].isOn = true;
			}
		}
	}

	public void GuildTabChange(int type)
	{
		// The int is cast straight to the enum; picking the shop already shown does nothing.
		JDict.EShopType shopType = (JDict.EShopType)type;
		if (this.shopType == shopType)
		{
			return;
		}
		this.SetType(shopType, 0);
	}

	/// <summary>
	/// An option such as "Type:3" passes "3" to SetType(string), which parses it as the enum's
	/// integer value. Text after the prefix that is not a number makes int.Parse throw.
	/// </summary>
	public override void InterpretOption(string opt)
	{
		if (opt.StartsWith("Type:"))
		{
			this.SetType(opt.Substring(5));
		}
	}

	/// <summary>
	/// Switches to tarType only if the account meets its unlock rule. Labyrinth, Lenus, abyss and
	/// arena each need an account level from static config, and the guild shop also needs the
	/// player to be in a guild. Any other type is open.
	/// </summary>
	private void SkipShop(JDict.EShopType tarType)
	{
		// IndexOf returns -1 for a type not in listShop, and the indexer below then throws.
		int index = this.listShop.IndexOf(tarType);
		int accountLv = Info.accountLv;
		bool isUnlocked = true;
		switch (this.listShop[index])
		{
		case JDict.EShopType.eShopLabyrinth:
			isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Labirynth"));
			break;
		case JDict.EShopType.eShopLenus:
			isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Lenus"));
			break;
		case JDict.EShopType.eShopAbyss:
			isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Abyss"));
			break;
		case JDict.EShopType.eShopGuild:
			isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Guild") && Info.IsExistGuild());
			break;
		case JDict.EShopType.eShopArena:
			isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Arena"));
			break;
		}
		if (isUnlocked)
		{
			this.SetType(this.listShop[index], 0);
		}
		else
		{
			// When the shop is locked, the previously selected tab is switched back on, so the tab
			// row does not stay on a shop that was not opened.
			this.SelectTab(this.m_curShopTab);
		}
	}

	/// <summary>
	/// Steps to the next (bNext true) or previous unlocked shop in listShop, wrapping at both ends.
	/// </summary>
	public void NextShop(bool bNext)
	{
		JDict.EShopType eShopType = this.shopType;
		switch (eShopType)
		{
		// The black market and guild war shops are not placed in listShop, so stepping starts from
		// the general shop or guild shop instead.
		case JDict.EShopType.eShopBlackMarket:
			eShopType = JDict.EShopType.eShop;
			break;
		case JDict.EShopType.eShopGuildWar:
			eShopType = JDict.EShopType.eShopGuild;
			break;
		}
		int shopIndex = this.listShop.IndexOf(eShopType);
		int stepDir = (!bNext) ? -1 : 1;
		int accountLv = Info.accountLv;
		for (;;)
		{
			// Adding Count before the modulo keeps the index non-negative when stepping back; for
			// example, with Count 4, index 0 and step -1, this gives (0 - 1 + 4) % 4 = 3.
			shopIndex = (shopIndex + stepDir + this.listShop.Count) % this.listShop.Count;
			// Labyrinth, abyss, rest and black market entries are always passed over, so their
			// level checks below never apply here.
			while (this.listShop[shopIndex] == JDict.EShopType.eShopLabyrinth || this.listShop[shopIndex] == JDict.EShopType.eShopAbyss || this.listShop[shopIndex] == JDict.EShopType.eShopRest || this.listShop[shopIndex] == JDict.EShopType.eShopBlackMarket)
			{
				shopIndex = (shopIndex + stepDir + this.listShop.Count) % this.listShop.Count;
			}
			bool isUnlocked = true;
			switch (this.listShop[shopIndex])
			{
			case JDict.EShopType.eShopLabyrinth:
				isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Labirynth"));
				break;
			case JDict.EShopType.eShopLenus:
				isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Lenus"));
				break;
			case JDict.EShopType.eShopAbyss:
				isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Abyss"));
				break;
			case JDict.EShopType.eShopGuild:
				isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Guild") && Info.IsExistGuild());
				break;
			case JDict.EShopType.eShopArena:
				isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Arena"));
				break;
			}
			// The loop ends at the first unlocked shop. The general shop and both mall shops fall
			// to the default case and count as unlocked.
			if (isUnlocked)
			{
				break;
			}
		}
		this.SetType(this.listShop[shopIndex], 0);
	}

	/// <summary>
	/// Checks the VIP refresh allowance for this shop first and shows UI0549 if none is left.
	/// Otherwise it builds a confirmation text from the refresh currency's name and the price for
	/// the current buy count. It then opens a message box whose yes button is bound to the
	/// finish_refresh_shop command.
	/// </summary>
	public void OnClickRefreshBtn()
	{
		if (!Info.CheckCountVIPRefresh(Info.GetVIPRefreshType(this.shopType), -1))
		{
			PageMgr.AddSystemMessage("UI0549", string.Empty, string.Empty, string.Empty);
			return;
		}
		int moneyValue = ConfigMgrHelper.GetVipReFreshPrice(20, this._haveBuyRefreshCount);
		int vIPCount = Info.GetVIPCount(Info.GetVIPRefreshType(this.shopType));
		string text = STR.Get("UI0546", new object[]
		{
			MoneyInfo.GetTypeName(Info.GetShopRefreshMoneyType(this.shopType), -1),
			moneyValue.ToString()
		});
		ExcuteCommand("+MsgBox,Title:UI0116,Text:" + text + ",BtnYes:UI0003/finish_refresh_shop,BtnNo:UI0118");
	}

	/// <summary>
	/// Tells whichever other page displays this shop's currency to redraw its balance, then updates
	/// this page's own balance panel. The Unity object checks skip pages that are not open.
	/// </summary>
	public void RefreshMoney()
	{
		switch (this.GetMoneyType(this.shopType))
		{
		case JClass.EMoneyType.eLabyrinthPoint:
			if (PageLabyrinth.obj)
			{
				PageLabyrinth.obj.RefreshCoin();
			}
			break;
		case JClass.EMoneyType.eLenusPoint:
			if (PageLenus.obj)
			{
				PageLenus.obj.RefreshPoint();
			}
			break;
		case JClass.EMoneyType.eAbyssPoint:
			if (PageSelectZone.obj)
			{
				PageSelectZone.obj.RefreshAbyssPt();
			}
			break;
		case JClass.EMoneyType.eArenaPoint:
			if (PageArena.obj)
			{
				PageArena.obj.RefreshPoint();
			}
			break;
		case JClass.EMoneyType.eUserDonatePoint:
		case JClass.EMoneyType.eGuildWarPoint:
			if (PageGuildInfo.obj)
			{
				PageGuildInfo.obj.RefreshPoint();
			}
			break;
		}
		this.RefLeftMoneyInfo();
	}

	/// <summary>
	/// Rebuilds the whole grid: it hides and destroys every old element, empties dicShopItem and
	/// shrinks the scroll content to 100. It then creates one element per product in the
	/// dictionary's enumeration order, numbered from 1.
	/// </summary>
	public void SetItemList(JDict.EShopType type, Dictionary<int, JClass.JShopInfo> dictProductInfo, int refCount = 0, int nextRefRemainSeconds = 0)
	{
		if (type == JDict.EShopType.eBlackShopMall)
		{
			this._haveBuyRefreshCount = refCount;
			this._nextRefRemainSeconds = nextRefRemainSeconds;
			// Hands the countdown to RemainTime, which UpdateBtnRefreshRemainTime reads each
			// frame.
			RemainTime.Set(RemainTime.EType.eBlackShopMallRefreshRemainTime, this._nextRefRemainSeconds);
			this.SetRefreshInfo();
			this.TrRefreshInfo.gameObject.SetActive(true);
		}
		else
		{
			this.TrRefreshInfo.gameObject.SetActive(false);
		}
		foreach (ShopItemElt shopItemElt in this.dicShopItem.Values)
		{
			shopItemElt.gameObject.SetActive(false);
			UnityEngine.Object.DestroyImmediate(shopItemElt.gameObject);
		}
		this.dicShopItem.Clear();
		this.trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100f);
		int itemPosition = 1;
		foreach (KeyValuePair<int, JClass.JShopInfo> current in dictProductInfo)
		{
			ShopItemElt itemElt = this.GetShopItemElt(current.Key, itemPosition);
			itemElt.SetInfo(current.Key, current.Value);
			itemPosition++;
		}
		// A normalized position of 1 scrolls the list back to the top.
		this.m_scrollrect_group.verticalNormalizedPosition = 1f;
		this.objWaiting.SetActive(false);
	}

	/// <summary>
	/// Shows the price of the next paid refresh, using RefreshBuyCount_config entry 20, and greys
	/// out the button when the player cannot afford it. A missing config entry leaves the panel as
	/// it was.
	/// </summary>
	public void SetRefreshInfo()
	{
		FastBuf.RefreshBuyCount_config byEntry = ConfigMgr.getInstance().getByEntry<FastBuf.RefreshBuyCount_config>(20);
		if (byEntry == null)
		{
			return;
		}
		int vipReFreshPrice = ConfigMgrHelper.GetVipReFreshPrice(20, this._haveBuyRefreshCount);
		this.refreshCostMoneyinfo.SetMoneyInfo((JClass.EMoneyType)byEntry.MoneyType, vipReFreshPrice, "UI25507", -1, -1, -1, true);
		if (Info.jAccountInfo.GetMoneyVal((JClass.EMoneyType)byEntry.MoneyType) >= vipReFreshPrice)
		{
			this.objBtnRefresh.GetComponent<Button>().interactable = true;
			this.objBtnRefresh.GetComponent<Image>().material = null;
		}
		else
		{
			this.objBtnRefresh.GetComponent<Button>().interactable = false;
			this.objBtnRefresh.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
		}
	}

	/// <summary>
	/// Makes type the current shop and asks the server for its item list. refreshType is forwarded
	/// to ShopList_REQ; the countdown in UpdateBtnRefreshRemainTime passes 1.
	/// </summary>
	public void SetType(JDict.EShopType type, byte refreshType = 0)
	{
		foreach (KeyValuePair<int, JDict.EShopType> current in this.m_dictRef)
		{
			if (type == current.Value && this.m_toggleTabList.Count > current.Key)
			{
				// Setting isOn to true raises the toggle's onValueChanged when the value actually
				// changes, and the listener added in InitSigleToggleTab then runs OnClickshopsTab.
				this.m_toggleTabList[current.Key].isOn = true;
			}
		}
		this.shopType = type;
		// Only keys 0 to Count-1 are tried here. A type reached only through a higher key leaves
		// m_curShopTab unchanged.
		for (int i = 0; i < this.m_dictRef.Values.Count; i++)
		{
			JDict.EShopType eShopType;
			if (this.m_dictRef.TryGetValue(i, out eShopType) && eShopType == type)
			{
				this.m_curShopTab = i;
				this.RefreshAllShopsTabUI();
				break;
			}
		}
		FenviDex.JNetClient.Obj.ShopList_REQ((byte)this.shopType, refreshType);
		base.SetCommonFrameInfo(this.GetShopName(type), "Dynamic_MainBg_Shop", null, true, true);
		this.TrRefreshInfo.gameObject.SetActive(type == JDict.EShopType.eBlackShopMall);
	}

	/// <summary>
	/// Picks a shortage message by currency: fixed texts for gold and rest points, the shared
	/// not-enough-cubic prompt for cubic, and a generic text with the currency's name for the rest.
	/// </summary>
	public void ShowCantPurchase(JClass.EMoneyType eType)
	{
		if (eType == JClass.EMoneyType.eGold)
		{
			PageMgr.AddSystemMessage("UI0046", string.Empty, string.Empty, string.Empty);
		}
		else if (eType == JClass.EMoneyType.eCubic)
		{
			PageMgr.AddNotEnoughCubic();
		}
		else if (eType == JClass.EMoneyType.eRestPoint)
		{
			PageMgr.AddSystemMessage("UI1045", string.Empty, string.Empty, string.Empty);
		}
		else
		{
			PageMgr.AddSystemMessage("UI0550", MoneyInfo.GetTypeName(eType, -1), string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// Product indices with no grid element are ignored.
	/// </summary>
	public void SoldOut(JDict.EShopType type, int idx)
	{
		if (!this.dicShopItem.ContainsKey(idx))
		{
			return;
		}
		this.dicShopItem[idx].SoldOut(true);
	}

	public void UpdateBuyCount(JDict.EShopType type, int idx, int iBuyCount)
	{
		if (!this.dicShopItem.ContainsKey(idx))
		{
			return;
		}
		this.dicShopItem[idx].UpdateBuyCount(iBuyCount);
	}

	/// <summary>
	/// Unlike GuildTabChange, this refuses the black market while its RemainTime open timer is at
	/// or below zero, showing UI0874 instead.
	/// </summary>
	public void TabChange(int type)
	{
		JDict.EShopType shopType = (JDict.EShopType)type;
		if (this.shopType == shopType)
		{
			return;
		}
		if (shopType == JDict.EShopType.eShopBlackMarket && RemainTime.Get(RemainTime.EType.eBlackMarketOpen) <= 0)
		{
			PageMgr.AddSystemMessage("UI0874", string.Empty, string.Empty, string.Empty);
			return;
		}
		this.SetType(shopType, 0);
	}

	public override void UpdateFocus()
	{
		// Unscaled time keeps the value moving when Time.timeScale is 0. Subtracting 2 instead of
		// resetting keeps the overshoot; for example, 1.9 plus 0.15 becomes 0.05.
		this.rateArrowMove += Time.unscaledDeltaTime * 1.5f;
		if (this.rateArrowMove > 2f)
		{
			this.rateArrowMove -= 2f;
		}
	}

	/// <summary>
	/// Polls the black shop mall countdown every frame.
	/// </summary>
	public void Update()
	{
		this.UpdateBtnRefreshRemainTime();
	}

	protected override void Awake()
	{
		base.Awake();
		base.ShowConmonFrame(true);
		base.SetCommonFrameInfo("UI25740", "default", null, true, true);
		Smart.BeginSearch(this);
		this.m_scrollrect_group = Smart.CHILD<ScrollRect>("obj_board/obj_item_list/ScrollGroup");
		this.trScrollRect = Smart.CHILD<RectTransform>("obj_board/obj_item_list/ScrollGroup/Viewport/ScrollRect");
		this.objWaiting = Smart.CHILD("obj_board/obj_item_list/img_waiting").gameObject;
		this.m_goObjTabShops = Smart.CHILD("obj_board/obj_tab_shops").gameObject;
		this.m_goObjTabshopMall = Smart.CHILD("obj_board/obj_tab_shop_mall").gameObject;
		this.m_moneyInfo = Smart.CHILD("obj_money_info").GetComponent<MoneyInfo>();
		this.m_moneyInfo.gameObject.SetActive(false);
		this.objBtnRefresh = Smart.CHILD("obj_board/refreshInfo/btn_refresh").gameObject;
		this.textRefreshTime = Smart.CHILD<Text>("obj_board/refreshInfo/obj_refresh_time");
		this.refreshCostMoneyinfo = Smart.CHILD("obj_board/refreshInfo/cost_money").GetComponent<MoneyInfo>();
		this.TrRefreshInfo = base.transform.Find("obj_board/refreshInfo");
		this.m_toggleGroupTab = Smart.CHILD<ToggleGroup>("obj_board/obj_tab_shops/obj_tab_group");
		this.m_toggleGroupTabMall = Smart.CHILD<ToggleGroup>("obj_board/obj_tab_shop_mall/obj_tab/obj_tab_group");
		// Starts the fade from the current music track to the shop track.
		base.StartCoroutine(this._PlayMusic());
		// The mall layout offers only the mall and black mall shops, each on its own tab.
		if (Info.openShopUIType == JClass.LJFunType.ShopMall)
		{
			this.m_goObjTabShops.SetActive(false);
			this.m_goObjTabshopMall.SetActive(true);
			this.listShop.Clear();
			this.listShop.Add(JDict.EShopType.eShopMall);
			this.listShop.Add(JDict.EShopType.eBlackShopMall);
			this.m_dictRef.Clear();
			this.m_dictRef.Add(0, JDict.EShopType.eShopMall);
			this.m_dictRef.Add(1, JDict.EShopType.eBlackShopMall);
			for (int i = 0; i < this.m_dictRef.Count; i++)
			{
				this.InitSigleToggleTab(i);
			}
		}
		else
		{
			this.m_goObjTabShops.SetActive(true);
			this.m_goObjTabshopMall.SetActive(false);
			// Stepping order here is shop, Lenus, guild, friend, while the tab keys below put
			// friend before guild.
			this.listShop.Add(JDict.EShopType.eShop);
			this.listShop.Add(JDict.EShopType.eShopLenus);
			this.listShop.Add(JDict.EShopType.eShopGuild);
			this.listShop.Add(JDict.EShopType.eShopFriend);
			if (this.m_bIsNotShowShop)
			{
				this.listShop.Add(JDict.EShopType.eShopLabyrinth);
				this.listShop.Add(JDict.EShopType.eShopAbyss);
				this.listShop.Add(JDict.EShopType.eShopRest);
			}
			this.m_dictRef.Clear();
			this.m_dictRef.Add(0, JDict.EShopType.eShop);
			this.m_dictRef.Add(1, JDict.EShopType.eShopLenus);
			this.m_dictRef.Add(2, JDict.EShopType.eShopFriend);
			this.m_dictRef.Add(3, JDict.EShopType.eShopGuild);
			if (this.m_bIsNotShowShop)
			{
				this.m_dictRef.Add(5, JDict.EShopType.eShopRest);
				this.m_dictRef.Add(6, JDict.EShopType.eShopLabyrinth);
				this.m_dictRef.Add(7, JDict.EShopType.eShopAbyss);
			}
			for (int j = 0; j < this.m_dictRef.Count; j++)
			{
				this.InitSigleToggleTab(j);
			}
		}
	}

	/// <summary>
	/// Hooks the toggle child "toggle_&lt;index&gt;" from the tab group of the active layout. A
	/// toggle whose index has no shop in m_dictRef is hidden and left out of m_toggleTabList. A
	/// missing child or Toggle component is skipped.
	/// </summary>
	public void InitSigleToggleTab(int index)
	{
		Transform transform = null;
		if (Info.openShopUIType == JClass.LJFunType.ShopMall)
		{
			transform = this.m_toggleGroupTabMall.transform.FindChild("toggle_" + index);
		}
		else
		{
			transform = this.m_toggleGroupTab.transform.FindChild("toggle_" + index);
		}
		if (transform != null)
		{
			Toggle component = transform.GetComponent<Toggle>();
			if (component != null)
			{
				component.onValueChanged.AddListener(delegate(bool isOn)
				{
					// The lambda captures index, so each toggle reports its own tab index.
					this.OnClickshopsTab(isOn, index);
				});
				JDict.EShopType item;
				if (this.m_dictRef.TryGetValue(index, out item))
				{
					this.m_toggleTabList.Add(component);
				}
				else
				{
					transform.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Besides clearing the static reference, this restores full music volume and calls PlayReturn
	/// on the music container.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (PageShop.obj == this)
		{
			PageShop.obj = null;
		}
		if (ContainerSys.MusicContainer.single)
		{
			ContainerSys.MusicContainer.single.GetComponent<AudioSource>().volume = 1f;
			ContainerSys.MusicContainer.single.PlayReturn();
		}
	}

	protected override void Start()
	{
		base.Start();
		// While no talk box page is open, the multiple-sell popup is opened when Info.GetSellItems
		// reports at least one item.
		if (PageTalkBox.obj == null)
		{
			List<JClass.JRewardInfo> list = new List<JClass.JRewardInfo>();
			if (Info.GetSellItems(ref list) > 0)
			{
				PageMgr.Add("PopupMultipleSell");
			}
		}
		// Requests the starting shop once the page has been set up in Awake.
		this.SetType(this.shopType, 0);
	}

	/// <summary>
	/// Fades the current music out over 0.5 seconds of unscaled time, then plays the shop track at
	/// full volume. For example, at 0.25 s, a = 0.5 and the volume is 0.5; Mathf.Min holds a at 1
	/// once the time runs over.
	/// </summary>
	private IEnumerator _PlayMusic()
	{
		float timeToPlay = Time.unscaledTime;
		float elapsed = 0f;
		while (elapsed < 0.5f)
		{
			elapsed = Time.unscaledTime - timeToPlay;
			float a = Mathf.Min(1f, elapsed * 2f);
			ContainerSys.MusicContainer.single.GetComponent<AudioSource>().volume = 1f - a;
			yield return null;
		}
		ContainerSys.MusicContainer.single.GetComponent<AudioSource>().volume = 1f;
		ContainerSys.MusicContainer.single.Play("peacefulheightsoftranquilbeauty");
	}

	private void RefreshAllShopsTabUI()
	{
		for (int i = 0; i < this.m_dictRef.Count; i++)
		{
			this.RefreshShopsTabUI(i);
		}
	}

	/// <summary>
	/// Works out, for the shop on tab freshID, whether the account meets its unlock rule, using the
	/// same level thresholds as SkipShop and NextShop. A key missing from m_dictRef is skipped.
	/// </summary>
	private void RefreshShopsTabUI(int freshID)
	{
		JDict.EShopType eShopType;
		if (this.m_dictRef.TryGetValue(freshID, out eShopType))
		{
			bool isUnlocked = true;
			// A tab type that is not in listShop gives -1 here, and the indexer below then throws.
			int index = this.listShop.IndexOf(eShopType);
			int accountLv = Info.accountLv;
			GameDebug.Log("RefreshShopsTabUI>>>>>>>>>>>>>>>>>>> " + index);
			switch (this.listShop[index])
			{
			case JDict.EShopType.eShopLabyrinth:
                isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Labirynth"));
				break;
			case JDict.EShopType.eShopLenus:
                isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Lenus"));
				break;
			case JDict.EShopType.eShopAbyss:
                isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Abyss"));
				break;
			case JDict.EShopType.eShopGuild:
				if (Info.myGuild != null && Info.myGuild.m_infoGuild != null)
				{
					int level = ConfigMgr.getInstance().getByEntry<FastBuf.function_limitlevel_config>(5).Level;
					int byGuildLv = (int)Info.myGuild.m_infoGuild.m_byGuildLv;
					isUnlocked = (level >= byGuildLv);
				}
				else
				{
					isUnlocked = false;
				}
                isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Guild") && Info.IsExistGuild());
				break;
			case JDict.EShopType.eShopArena:
                isUnlocked = (accountLv >= (int)ConfigMgrHelper.GetOldStaticConfig("ReqLevel_Arena"));
				break;
			}
		}
	}

	/// <summary>
	/// Runs on both on and off changes, since isOn is not checked; clicking the tab already
	/// selected does nothing.
	/// </summary>
	private void OnClickshopsTab(bool isOn, int idx)
	{
		if (this.m_curShopTab == idx)
		{
			return;
		}
		JDict.EShopType shopType;
		if (this.m_dictRef.TryGetValue(idx, out shopType))
		{
			this.SkipShop(shopType);
			this.m_curShopTab = idx;
			this.RefreshAllShopsTabUI();
			this.RefLeftMoneyInfo();
		}
	}

	/// <summary>
	/// Currency each shop sells for. Both mall shops use dragon coins, and the general shop, black
	/// market and any unlisted type fall back to gold.
	/// </summary>
	private JClass.EMoneyType GetMoneyType(JDict.EShopType type)
	{
		switch (type)
		{
		case JDict.EShopType.eShopAbyss:
			return JClass.EMoneyType.eAbyssPoint;
		case JDict.EShopType.eShopLabyrinth:
			return JClass.EMoneyType.eLabyrinthPoint;
		case JDict.EShopType.eShopGuild:
			return JClass.EMoneyType.eUserDonatePoint;
		case JDict.EShopType.eShopArena:
			return JClass.EMoneyType.eArenaPoint;
		case JDict.EShopType.eShopLenus:
			return JClass.EMoneyType.eLenusPoint;
		case JDict.EShopType.eShopRest:
			return JClass.EMoneyType.eRestPoint;
		case JDict.EShopType.eShopGuildWar:
			return JClass.EMoneyType.eGuildWarPoint;
		case JDict.EShopType.eShopFriend:
			return JClass.EMoneyType.eFriendshipPoint;
		case JDict.EShopType.eShopMall:
			return JClass.EMoneyType.eDragonCoin;
		case JDict.EShopType.eBlackShopMall:
			return JClass.EMoneyType.eDragonCoin;
		default:
			return JClass.EMoneyType.eGold;
		}
	}

	private int GetMoneyVal(JDict.EShopType type)
	{
		return Info.jAccountInfo.GetMoneyVal(this.GetMoneyType(type));
	}

	/// <summary>
	/// Returns the element for product key index, creating it if needed, and places it by its
	/// 1-based position iIndex in a three-column grid. For example, for iIndex 5 with a 200 by 250
	/// element, the column is 1 and the row is 1. That puts it at x = 206 + 3 = 209 and y = -258 -
	/// 5 = -263.
	/// </summary>
	private ShopItemElt GetShopItemElt(int index, int iIndex)
	{
		GameObject gameObject;
		RectTransform rectTransform;
		ShopItemElt shopItemElt;
		if (this.dicShopItem.ContainsKey(index))
		{
			shopItemElt = this.dicShopItem[index];
			gameObject = shopItemElt.gameObject;
			rectTransform = (RectTransform)gameObject.transform;
			gameObject.SetActive(true);
		}
		else
		{
			gameObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("ShopItemElt"));
			gameObject.name = "Elt" + index.ToString("000");
			rectTransform = (RectTransform)gameObject.transform;
			rectTransform.SetParent(this.trScrollRect);
			UtilSys.JUtil.InitTransform(rectTransform);
			Vector2 zero = Vector2.zero;
			int column = (iIndex - 1) % 3;
			zero.x = (rectTransform.rect.width + 6f) * (float)column + 3f;
			// (iIndex - 1) / 3 is already integer division, so Mathf.Floor does not change the row
			// number.
			zero.y = -(rectTransform.rect.height + 8f) * Mathf.Floor((float)((iIndex - 1) / 3)) - 5f;
			rectTransform.anchoredPosition = zero;
			shopItemElt = gameObject.GetComponent<ShopItemElt>();
			this.dicShopItem.Add(index, shopItemElt);
		}
		// Grows the content height to fit the row of this element, for example (258 × 1) + 250 +
		// 20 = 528 for row 1. Because elements arrive in order, the last call sizes the list for
		// its final row.
		this.trScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (rectTransform.rect.height + 8f) * Mathf.Floor((float)((iIndex - 1) / 3)) + rectTransform.rect.height + 20f);
		return shopItemElt;
	}

	private string GetShopName(JDict.EShopType type)
	{
		switch (type)
		{
		case JDict.EShopType.eShopAbyss:
			return STR.Get("UI1108");
		case JDict.EShopType.eShopLabyrinth:
			return STR.Get("UI24009");
		case JDict.EShopType.eShopGuild:
		case JDict.EShopType.eShopGuildWar:
			// Guild, guild war, Lenus and friend shops get an empty title for the common frame.
			return string.Empty;
		case JDict.EShopType.eShopArena:
			return STR.Get("UI24014");
		case JDict.EShopType.eShopLenus:
			return string.Empty;
		case JDict.EShopType.eShopRest:
			return STR.Get("UI0525");
		case JDict.EShopType.eShopBlackMarket:
			return STR.Get("UI0866");
		case JDict.EShopType.eShop:
			return STR.Get("UI25740");
		case JDict.EShopType.eShopFriend:
			return string.Empty;
		case JDict.EShopType.eShopMall:
			return STR.Get("UI25384");
		case JDict.EShopType.eBlackShopMall:
			return STR.Get("UI0866");
		default:
			return STR.Get("UI0023");
		}
	}

	private void OnEnable()
	{
		PageShop.obj = this;
	}

	private void SetType(string type)
	{
		// Parses the text as the enum's integer value.
		this.SetType((JDict.EShopType)int.Parse(type), 0);
	}

	private void ShowCantRefresh()
	{
		// Uses the currency charged for refreshing, which may differ from the currency the shop
		// sells for.
		JClass.EMoneyType shopRefreshMoneyType = Info.GetShopRefreshMoneyType(this.shopType);
		this.ShowCantPurchase(shopRefreshMoneyType);
	}

	private void RefLeftMoneyInfo()
	{
		// No separate balance panel is shown for gold, cubic or dragon coins. For any other
		// currency, the panel shows the current balance and is moved to the last sibling so it
		// draws above its siblings.
		switch (this.GetMoneyType(this.shopType))
		{
		case JClass.EMoneyType.eGold:
		case JClass.EMoneyType.eCubic:
		case JClass.EMoneyType.eDragonCoin:
			this.m_moneyInfo.gameObject.SetActive(false);
			break;
		default:
		{
			JClass.EMoneyType moneyType = this.GetMoneyType(this.shopType);
			int moneyVal = Info.jAccountInfo.GetMoneyVal(moneyType);
			this.m_moneyInfo.gameObject.SetActive(true);
			this.m_moneyInfo.GetComponent<RectTransform>().SetAsLastSibling();
			this.m_moneyInfo.SetMoneyInfo(moneyType, moneyVal, string.Empty, -1, -1, -1, false);
			break;
		}
		}
	}

	/// <summary>
	/// Only the black shop mall has a countdown; it is formatted as HH:MM:SS and the label is
	/// rewritten only when the text changes.
	/// </summary>
	private void UpdateBtnRefreshRemainTime()
	{
		if (this.shopType == JDict.EShopType.eBlackShopMall)
		{
			int remainSec = RemainTime.Get(RemainTime.EType.eBlackShopMallRefreshRemainTime);
			string text = STR.Get("UI21576", new object[]
			{
				Info.TimeToString_HHMMSS(remainSec)
			});
			if (this.textRefreshTime.text != text)
			{
				this.textRefreshTime.text = text;
				// This check sits inside the text-changed branch, so a countdown that stays at
				// zero with the same text sends the refresh request once rather than every frame.
				if (remainSec <= 0)
				{
					this.SetType(JDict.EShopType.eBlackShopMall, 1);
				}
			}
		}
	}
}
