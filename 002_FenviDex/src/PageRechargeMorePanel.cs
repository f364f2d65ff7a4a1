/*
 * Shows the detail panel for a single charge pack: its diamond amount, an optional bound bonus,
 * its reward items and a buy button. ShowMorePanel drives everything. It clears the previous
 * reward rows, remembers the pack entry in bigGoodEntry and fills the view from the Charge_config
 * found for it. OnClickBtnBuy later looks up the same entry to start the payment. The static obj
 * points to the instance that most recently awoke or was enabled, and it is cleared when that
 * instance is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FastBuf;
using System.Collections.Generic;
using static PlatformDefine;
using ContainerSys;

public class PageRechargeMorePanel : PageTiny 
{
    public static PageRechargeMorePanel obj;
    private MoneyInfo getMoney;
    private CommonFrameMini m_commonFrameMini;
    private Button btn_buy;
    private Transform trScrollView;
    private GridLayoutGroup glContent;
    private Text txt_desc_title;
    private Image img_limit_bg;
    private Text txt_limit_desc;
    protected int bigGoodEntry = -1;

    protected override void Start () 
    {
        base.Start();
	}

    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        m_commonFrameMini = transform.Find("Board/obj_common_frame_mini").GetComponent<CommonFrameMini>();
        getMoney = transform.Find("Board/get_money").GetComponent<MoneyInfo>();
        btn_buy = transform.Find("Board/btn_buy").GetComponent<Button>();
        trScrollView = transform.Find("Board/ScrollView");
        glContent = trScrollView.transform.Find("Viewport/Content").GetComponent<GridLayoutGroup>();
        txt_desc_title = transform.Find("Board/title_desc/txt_desc_title").GetComponent<Text>();

        img_limit_bg = transform.Find("Board/img_limit_bg").GetComponent<Image>();
        txt_limit_desc = transform.Find("Board/img_limit_bg/txt_limit_desc").GetComponent<Text>();

        txt_limit_desc.text = STR.Get("UI25783");

        btn_buy.onClick.AddListener(() => { OnClickBtnBuy(); });

        obj = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        obj = null;
    }

    private void OnEnable()
    {
        obj = this;
    }

    public void OnClickBtnBuy()
    {
        // bigGoodEntry is only set by ShowMorePanel; when no config exists for it, the click does
        // nothing.
        Charge_config _cc = ConfigMgr.getInstance().getByEntry<Charge_config>(bigGoodEntry);
        if (_cc == null)
        {
            return;
        }
        PlatformInterface.Instance.Pay_Hw(JoyPayType.GOOGLE_PAY, _cc.ProductID, Info.jAccountInfo.m_nAccountUID.ToString(), Info._nSelectServerID.ToString(), Info.strChannelId, Info.accountLv.ToString(), _cc.Entry.ToString());
    }

    public void ShowMorePanel(int goodEntry)
    {
        // Old rows are cleared before the config check, so an unknown entry leaves the list empty
        // and the earlier texts in place.
        ClearOldRewardItemList();

        bigGoodEntry = goodEntry;
        Charge_config _cc = ConfigMgr.getInstance().getByEntry<Charge_config>(bigGoodEntry);
        if (_cc == null)
        {
            return;
        }
        txt_desc_title.text = STR.Get("UI25830");
        btn_buy.GetComponentInChildren<Text>().text = "$" + _cc.USARequirePrice + "  " + STR.Get("UI0178");
        m_commonFrameMini.SetFrameTitle(STR.Get(_cc.Name), this, true);

        img_limit_bg.gameObject.SetActive(_cc.Limit == 1);

        getMoney.SetMoneyInfo(JClass.EMoneyType.eCubic, _cc.ProductVal, string.Empty, -1, -1, -1, true);
        // The bound bonus, when positive, is added first as row index 0 through FillMoneyData;
        // reward rows start at index 1.
        if (_cc.ProductBoundVal > 0)
        {
            SetRewardItem(53, 0, _cc.ProductBoundVal,0,true,true);
        }

        // Rewards are '_'-separated entries of three '|'-separated integers: type, id and count.
        // Entries with any other count are skipped. For "1|2|3_4|5|6", two rows named rewardItem1
        // and rewardItem2 are made, and only the last one is told not to show its line.
        List<string> reward_str_List = StrParser.ParseDecStringListEx(_cc.Reward, '_');
        for (int i = 0;i < reward_str_List.Count;i++)
        {
            string reward_item_str = reward_str_List[i];
            List<int> reward_item_id_list = StrParser.ParseDecIntListEx(reward_item_str, -1, '|');
            if (reward_item_id_list.Count != 3)
            {
                continue;
            }
            SetRewardItem(reward_item_id_list[0], reward_item_id_list[1], reward_item_id_list[2], i+1,i != (reward_str_List.Count - 1));
        }
    }

    public void SetRewardItem(int itemType, int id, int count,int index,bool isShowLine, bool isBoundVal = false)
    {
        GameObject newItem = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("recharge_more_item"));
        newItem.transform.SetParent(glContent.transform);
        newItem.name = "rewardItem" + index;
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;

        recharge_more_item newGoodItem = newItem.GetComponent<recharge_more_item>();
        if (newGoodItem == null)
        {
            return;
        }
        if (isBoundVal)
        {
            newGoodItem.FillMoneyData((EMoneyType)itemType, count);
        }
        else
        {
            newGoodItem.FillItemData(itemType, id, count, isShowLine);
        }
    }

    public void ClearOldRewardItemList()
    {
        if (glContent == null)
        {
            return;
        }
        // DestroyImmediate removes the child at once, so childCount drops on each pass; a deferred
        // Destroy would leave the count unchanged and the loop would never end.
        while (glContent.transform.childCount > 0)
        {
            DestroyImmediate(glContent.transform.GetChild(0).gameObject);
        }
    }
}
