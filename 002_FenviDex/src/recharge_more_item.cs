/*
 * One row of a recharge reward list that shows either an item (slot, name and count) or an amount
 * of money, hiding the other child so only one is visible. Awake resolves the children by fixed
 * paths, so the item, money and line children must exist before either Fill method is called.
 */
using JClass;
using UnityEngine;
using UnityEngine.UI;

public class recharge_more_item : MonoBehaviour
{
    protected DynamicSlot slot;
    protected Text txt_name;
    protected Text txt_num;
    protected MoneyInfo money;
    protected Transform trItem;
    protected Image img_split_line;


	// Use this for initialization
    public void Awake()
	{
        trItem = transform.Find("item");
        slot = transform.Find("item/DynamicSlot").GetComponent<DynamicSlot>();
        txt_name = transform.Find("item/txt_name").GetComponent<Text>();
        txt_num = transform.Find("item/txt_num").GetComponent<Text>();
        money = transform.Find("money").GetComponent<MoneyInfo>();
        img_split_line = transform.Find("img_split_line").GetComponent<Image>();
	}
    public void FillItemData(int itemType, int itemEnrty, int num, bool isShowLine=true)
    {
        money.gameObject.SetActive(false);
        // The item type is also cast to EMoneyType to look up the display name together with the
        // entry.
        slot.SetRechargeItemInfo(itemType, itemEnrty, 0, true);
        txt_name.text = MoneyInfo.GetTypeName((EMoneyType)itemType, itemEnrty);
        txt_num.text = num.ToString();
        trItem.gameObject.SetActive(true);
    }
    public void FillMoneyData(EMoneyType moneyType, int count)
    {
        trItem.gameObject.SetActive(false);
        // The label shown beside the amount comes from the localized UI25781 string.
        money.SetMoneyInfo(moneyType, count,STR.Get("UI25781"));
        money.gameObject.SetActive(true);
    }

    // Update is called once per frame
    public void Update()
    {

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
