/*
 * Drives one row of the recharge list, which shows either one big pack under the big child or up
 * to two small packs under the small child. A completed fill activates its own area and hides the
 * other. Awake caches the child components and builds the two small slots, whose buy buttons read
 * each slot's goodEntry at click time. When the config is found, a buy click starts a payment, and
 * the more button opens PageRechargeMorePanel for the big pack. Once a big pack is set, Update
 * refreshes a countdown to the end of the current server hour.
 */
using System.Collections.Generic;
using FastBuf;
using JClass;
using static PlatformDefine;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;

public class recharge_list_normal_item : MonoBehaviour 
{
	public class SmallGoodModel
	{
		public Transform trItem;
		public MoneyInfo getMoney;
		public Button btn_buy;
		public Text txt_diamond_num;
		public recharge_good_item_little rgil_item;
		public Image img_bg;
		public Image img_diamond_box;

		/// <summary>
		/// The charge config entry shown in this slot, or -1 until filled; a value above zero also
		/// marks the slot as filled for later fills of the same row.
		/// </summary>
		public int goodEntry = -1;
	}

    private Image img_bg;
    private Image img_limit_bg;
    private Text txt_limit_desc;
    private Text txt_activity_title;
    //发货于限购时间
    private Text txt_remain_time;
    //小面额档位标题
    private Text txt_small_title;
    //赠送钻石数量
    private Text txt_diamond_num;
    //获取钻石样式:从商城购买物品  仅能钻石 & 绑定钻石
    private MoneyInfo get_money;

    //除钻石以外的物品列表控件
    private GridLayoutGroup goodsGrid;
    //除钻石以外区域的跳转按钮
    private Button btn_more;
    //购买按钮
	private Button btn_buy;
    //大面额中对充值规则的简单介绍
	private Text txt_desc;

    //发货以及限购时间区域
	private Transform TrBig;
    //小面额档位区域
	private Transform TrSmall;

    public Image img_diamond_box;

	public List<SmallGoodModel> smallGoodObjList = new List<SmallGoodModel>();

    /// <summary>
    /// Set by FillBigGoodItemData; while it is not positive, the countdown and the more button do
    /// nothing.
    /// </summary>
    protected int bigGoodEntry = -1;

	public void Awake()
	{
		TrBig = transform.Find("big");
		TrSmall = transform.Find("small");
		img_bg = transform.Find("big/img_bg").GetComponent<Image>();
		img_limit_bg = transform.Find("big/img_limit_bg").GetComponent<Image>();
		txt_limit_desc = transform.Find("big/img_limit_bg/txt_limit_desc").GetComponent<Text>();
		txt_activity_title = transform.Find("big/txt_activity_title").GetComponent<Text>();
		txt_remain_time = transform.Find("big/txt_remain_time").GetComponent<Text>();
		txt_small_title = transform.Find("big/title_small/txt_small_title").GetComponent<Text>();
		txt_diamond_num = transform.Find("big/txt_diamond_num").GetComponent<Text>();
		get_money = transform.Find("big/get_money").GetComponent<MoneyInfo>();
		goodsGrid = transform.Find("big/goodsGrid").GetComponent<GridLayoutGroup>();
		btn_more = transform.Find("big/btn_more").GetComponent<Button>();
		btn_buy = transform.Find("big/btn_buy").GetComponent<Button>();
		txt_desc = transform.Find("big/img_desc_bg/txt_desc").GetComponent<Text>();


        btn_buy.onClick.AddListener(() => { OnClickBigGoodBtnBuy(); });
        btn_more.onClick.AddListener(() => { OnClickBtnMore(); });

        //钻石类型icon初始化
        img_diamond_box = transform.Find("big/img_diamond_box").GetComponent<Image>();

		//小面额档位
		for (int i = 0;i < 2; i++)
		{
			SmallGoodModel _tmpSg = new SmallGoodModel();

			_tmpSg.trItem = transform.Find("small/item_"+i);
			_tmpSg.btn_buy = transform.Find("small/item_"+i+"/btn_buy").GetComponent<Button>();
			_tmpSg.img_bg = transform.Find("small/item_"+i+"/img_bg").GetComponent<Image>();
			_tmpSg.getMoney = transform.Find("small/item_"+i+"/get_money").GetComponent<MoneyInfo>();
			_tmpSg.txt_diamond_num = transform.Find("small/item_"+i+"/txt_diamond_num").GetComponent<Text>();
			_tmpSg.img_diamond_box = transform.Find("small/item_"+i+"/img_diamond_box").GetComponent<Image>();
			_tmpSg.rgil_item = transform.Find("small/item_"+i+"/recharge_good_item_little").GetComponent<recharge_good_item_little>();

            // _tmpSg is declared inside the loop, so each lambda captures its own slot and reads
            // its goodEntry when clicked, not the -1 it holds here.
            _tmpSg.btn_buy.onClick.AddListener(() => { OnClickSmallGoodBtnBuy(_tmpSg.goodEntry); });
			smallGoodObjList.Add(_tmpSg);
		}
	}

	//小面额的赠送信息
	public void FillSmallGoodItemData(Charge_config _cc, int index)
	{
		// Hides any slot that has no pack yet and resets the bonus item of the slot being filled,
		// so a slot filled earlier keeps its pack and its bonus display.
		foreach (SmallGoodModel _sgm in smallGoodObjList)
		{
            _sgm.rgil_item.gameObject.SetActive(_sgm.rgil_item.gameObject.activeSelf && _sgm.goodEntry > 0);
            _sgm.trItem.gameObject.SetActive(_sgm.goodEntry > 0);
            if (smallGoodObjList.IndexOf(_sgm) == index) _sgm.rgil_item.gameObject.SetActive(false);
		}
        // Slots exist only for index 0 and 1; larger indices return after the visibility pass.
        if (index >= 2)
		{
			return;
		}
		if (_cc == null)
		{
			return;
		}
		// Storing the entry here is what keeps this slot visible when the other slot is filled
		// next. For a row filled with index 0 and then index 1, the first call hides both slots
		// before showing slot 0; the second keeps slot 0 and fills slot 1.
		smallGoodObjList[index].goodEntry = _cc.Entry;
        ContainerSys.TexContainer.single.SetSprite(_cc.Icon, smallGoodObjList[index].img_bg);

		smallGoodObjList[index].txt_diamond_num.text = _cc.ProductVal + STR.Get("UI0369");

        //赠送物品ICON获取
        ContainerSys.TexContainer.single.SetSprite(_cc.DiamondsIcon, smallGoodObjList[index].img_diamond_box);
        smallGoodObjList[index].img_diamond_box.SetNativeSize();

        smallGoodObjList[index].getMoney.SetMoneyInfo(JClass.EMoneyType.eCubic, _cc.ProductVal, string.Empty, -1, -1, -1, false);

		smallGoodObjList[index].btn_buy.GetComponentInChildren<Text>().text = "$" + _cc.USARequirePrice + "  " + STR.Get("UI0178");

		// Only the first reward entry is shown, and only when it has exactly three numbers (type,
		// id and count); otherwise the bonus item stays hidden.
		List<string> reward_str_List = StrParser.ParseDecStringListEx(_cc.Reward, '_');
		if (reward_str_List.Count > 0)
		{
			string reward_item_str = reward_str_List[0];
            List<int> reward_item_id_List = StrParser.ParseDecIntListEx(reward_item_str, -1, '|');
			if (reward_item_id_List.Count == 3)
			{
				smallGoodObjList[index].rgil_item.FillData(reward_item_id_List[0], reward_item_id_List[1], reward_item_id_List[2]);
                smallGoodObjList[index].rgil_item.gameObject.SetActive(true);
			}
		}
		smallGoodObjList[index].trItem.gameObject.SetActive(true);

        TrSmall.gameObject.SetActive(true);
        TrBig.gameObject.SetActive(false);
	}
	//大面额商城显示
	public void FillBigGoodItemData(Charge_config _cc)
	{
		if (_cc == null)
		{
			return;
		}
        ContainerSys.TexContainer.single.SetSprite(_cc.Icon,img_bg);
		bigGoodEntry = _cc.Entry;
		txt_limit_desc.text = STR.Get("UI25783");
        // Any positive Limit shows the limit banner.
        img_limit_bg.gameObject.SetActive(_cc.Limit > 0);
        // The big layout shows ProductVal as the "+" text and ProductBoundVal in the money widget.
        txt_diamond_num.text = "+" + _cc.ProductVal;

        get_money.SetMoneyInfo(JClass.EMoneyType.eCubic, _cc.ProductBoundVal, STR.Get("UI25781"), -1, -1, -1, false);
        txt_small_title.text = STR.Get("UI25830");
		btn_buy.GetComponentInChildren<Text>().text = "$"+_cc.USARequirePrice + "  "+ STR.Get("UI0178");
		btn_more.GetComponentInChildren<Text>().text = STR.Get("UI25782");
		txt_activity_title.text = STR.Get(_cc.Name);
        txt_desc.text = STR.Get(_cc.Recommend);

		List<string> reward_str_List = StrParser.ParseDecStringListEx(_cc.Reward, '_');
		// At most the first two reward entries are read; a malformed entry is skipped but still
		// uses one of the two places. For "x_1|2|3_4|5|6", only 1|2|3 is shown.
		for (int i = 0; i < reward_str_List.Count;i ++)
		{
			if (i >= 2)
			{
				break;
			}
			string reward_item_str = reward_str_List[i];
            List<int> reward_item_id_list = StrParser.ParseDecIntListEx(reward_item_str, -1, '|');
			if (reward_item_id_list.Count != 3)
			{
				continue;
			}
			SetRewardItem(reward_item_id_list[0], reward_item_id_list[1], reward_item_id_list[2],i);
		}

        TrBig.gameObject.SetActive(true);
        TrSmall.gameObject.SetActive(false);
	}

	public void SetRewardItem(int itemType, int id, int count, int index)
	{
        // Each call adds a new reward object under goodsGrid, named by its reward index.
        GameObject prefab = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("recharge_good_item_little"));
        prefab.transform.SetParent(goodsGrid.transform);
        prefab.name = "rewardItem" + index;
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localScale = Vector3.one;

        recharge_good_item_little _rgil = prefab.GetComponent<recharge_good_item_little>();
		if(_rgil == null)
		{
			return;
		}

        _rgil.FillData(itemType, id, count);
	}

    public void OnClickSmallGoodBtnBuy(int goodEntry)
    {
        Charge_config _cc = ConfigMgr.getInstance().getByEntry<Charge_config>(goodEntry);
        if (_cc == null)
        {
            return;
        }

        // The slot's entry is passed as the last argument, along with the product id and the
        // account, server, channel and level values from Info.
        PlatformInterface.Instance.Pay_Hw(JoyPayType.GOOGLE_PAY, _cc.ProductID, Info.jAccountInfo.m_nAccountUID.ToString(), Info._nSelectServerID.ToString(), Info.strChannelId, Info.accountLv.ToString(), goodEntry.ToString());
    }

    /// <summary>
    /// 针对大面额，展示一个新界面说明礼包详细的活动内容
    /// </summary>
    public void OnClickBtnMore()
    {
        // No big pack is set, so there is nothing to show.
        if (bigGoodEntry <= 0)
        {
            return;
        }
        // The cast expects PageMgr.Add to return the new page for this name.
        PageRechargeMorePanel newPanel = (PageRechargeMorePanel)PageMgr.Add("PageRechargeMorePanel");
        newPanel.ShowMorePanel(bigGoodEntry);
    }

    public void OnClickBigGoodBtnBuy()
    {
        Charge_config _cc = ConfigMgr.getInstance().getByEntry<Charge_config>(bigGoodEntry);
        if (_cc == null)
        {
            return;
        }
        PlatformInterface.Instance.Pay_Hw(JoyPayType.GOOGLE_PAY, _cc.ProductID, Info.jAccountInfo.m_nAccountUID.ToString(), Info._nSelectServerID.ToString(), Info.strChannelId, Info.accountLv.ToString(), _cc.Entry.ToString());
    }

	public void Update () 
	{
        //RefreshRemainTime
        UpdateRefreshRemainTime();
	}

    private void UpdateRefreshRemainTime()
    {
        if (bigGoodEntry > 0)
        {
            // Seconds left until the next full hour of server time: at 14:25:10, 3600 - (10 + 25 *
            // 60) = 2090.
            int start = 3600 - (TimeMgr.getInstance().ServerDateTime.TimeOfDay.Seconds + TimeMgr.getInstance().ServerDateTime.TimeOfDay.Minutes * 60);
            string str_RemainTime = Info.TimeToString_HHMMSS(start).ToString();
            // The text is only assigned when the formatted value changes, not on every frame.
            if (txt_remain_time.text != str_RemainTime)
            {
                txt_remain_time.text = str_RemainTime;
            }
        }
    }

    public void Start()
    {

    }
    public void OnEnable()
    {
    }
    public void OnDisable()
    {
    }
    public void OnDestroy()
    {
    }
}
