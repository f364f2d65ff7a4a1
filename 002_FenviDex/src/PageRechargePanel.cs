/*
 * Builds the recharge shop list from a list of charge config entries. SetRechargeList resolves and
 * sorts the configs, then ClearOldChargeItemList and InitChargeItemList rebuild the grid rows.
 * GoodEltObjList tracks the rows created so far. Each row is a recharge_list_normal_item showing
 * either one big pack or up to two small packs side by side. Start also asks the platform layer to
 * check purchases still in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;
using FastBuf;
using System.Collections.Generic;
using ContainerSys;

public class PageRechargePanel : PageTiny 
{
    protected Button btn_close;
    protected Button btn_help; 
    protected GridLayoutGroup recharge_grid_list;

    /// <summary>
    /// Rows in creation order; InitChargeItemList reads the last one to place a second small pack
    /// into it.
    /// </summary>
    protected List<GameObject> GoodEltObjList = new List<GameObject>();
    protected List<Charge_config> chargeCfgList = new List<Charge_config>();

    public enum GoodShowType
    {
        TypeSimple = 0,
        TypeNormal = 1
    }

    public static PageRechargePanel obj;
    protected override void Start () 
    {
        base.Start();
        PlatformInterface.Instance.CheckOnGoingPurchases_Hw();
	}
    public void OnEnable()
    {
        obj = this;
    }
    public void OnDisable()
    {
    }
    protected override void OnDestroy()
    {
        // obj is only cleared if it still points to this instance, so a newer panel set in
        // OnEnable is kept.
        if (obj == this)
        {
            obj = null;
        }
        base.OnDestroy();
    }
    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);
        btn_close = transform.Find("Board/btn_close").GetComponent<Button>();
        recharge_grid_list = transform.Find("Board/recharge_list_view/Viewport/recharge_grid_list").GetComponent<GridLayoutGroup>();
        btn_help = transform.Find("Board/btn_help").GetComponent<Button>();

        btn_close.onClick.AddListener(() => { OnClickBtnClose(); });
        btn_help.onClick.AddListener(() => { OnClickBtnHelp(); });
    }

    /// <summary>
    /// 依然有比较特殊的规则
    /// </summary>
    public void InitChargeItemList()
    {
        // Counts small packs only, so its parity alone decides whether a small pack takes the left
        // or the right slot.
        int simpleItemCounter = 0;
        for (int i=0;i<chargeCfgList.Count;i++)
        {
            Charge_config _cc = chargeCfgList[i];
            switch ((GoodShowType)_cc.ShowType)
            {
                case GoodShowType.TypeSimple:
                    int idxLeftOrRight = simpleItemCounter % 2; //oddOrEven 0左 1右
                    // Every even-numbered small pack opens a new row and fills its left slot; the
                    // next small pack fills the right slot of the last row created.
                    if (idxLeftOrRight == 0)
                    {
                        GameObject newItem = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("recharge_list_normal_item"));
                        newItem.transform.SetParent(recharge_grid_list.transform);
                        newItem.name = "goodItem" + i;
                        newItem.transform.localPosition = Vector3.zero;
                        newItem.transform.localScale = Vector3.one;

                        recharge_list_normal_item newGoodItem = newItem.GetComponent<recharge_list_normal_item>();
                        newGoodItem.FillSmallGoodItemData(_cc, idxLeftOrRight);
                        GoodEltObjList.Add(newItem);
                    }
                    else
                    {
                        recharge_list_normal_item unionItem = GoodEltObjList[GoodEltObjList.Count - 1].GetComponent<recharge_list_normal_item>();
                        unionItem.FillSmallGoodItemData(_cc, idxLeftOrRight);
                    }
                 
                    ++simpleItemCounter;
                    break;
                case GoodShowType.TypeNormal:
                    GameObject newItem2 = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("recharge_list_normal_item"));
                    newItem2.transform.SetParent(recharge_grid_list.transform);
                    newItem2.name = "goodItem" + i;
                    newItem2.transform.localPosition = Vector3.zero;
                    newItem2.transform.localScale = Vector3.one;

                    recharge_list_normal_item newGoodItem2 = newItem2.GetComponent<recharge_list_normal_item>();
                    newGoodItem2.FillBigGoodItemData(_cc);
                    GoodEltObjList.Add(newItem2);
                    break;
                // Unknown ShowType values create no row and do not advance the small pack counter.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 传入充值配置表的id，每个充值item的类型都在充值配置表中配置
    /// </summary>
    /// <param name="goodEntryList"></param>
    public void SetRechargeList(List<int> goodEntryList)
    {
        // A null or empty list returns early and leaves the current rows shown.
        if (goodEntryList == null || goodEntryList.Count <= 0)
        {
            return;
        }
        chargeCfgList.Clear();
        foreach (var goodEntry in goodEntryList)
        {
            Charge_config _cc = ConfigMgr.getInstance().getByEntry<Charge_config>(goodEntry);
            if (_cc == null)
            {
                continue;
            }

            chargeCfgList.Add(_cc);
        }
       
        // Integer CompareTo gives -1, 0 or 1, so the ShowType term, weighted 100, outweighs the
        // Entry term, weighted 10, and its minus sign puts the higher ShowType first. Normal packs
        // therefore come before simple ones, and each group is in ascending Entry order. For A
        // (type 1, entry 5) and B (type 0, entry 2), the result is 10 - 100 = -90, so A comes
        // first. Keeping the simple packs together lets each odd one join a row made for a simple
        // pack.
        chargeCfgList.Sort((a, b) => { return a.Entry.CompareTo(b.Entry)*10 - a.ShowType.CompareTo(b.ShowType) * 100; });
        ClearOldChargeItemList();
        InitChargeItemList();
    }

    public void ClearOldChargeItemList()
    {
        // The tracking list is emptied even when the grid is missing.
        GoodEltObjList.Clear();
        if (recharge_grid_list == null)
        {
            return;
        }
        while (recharge_grid_list.transform.childCount > 0)
        {
            DestroyImmediate(recharge_grid_list.transform.GetChild(0).gameObject);
        }
    }

    public void OnClickBtnHelp()
    {
        Info.byHelpContent = 19;
        PageMgr.Add("PopupHelp");
    }

    public void OnClickBtnClose()
    {
        PageMgr.RemoveTop(this);
    }
}
