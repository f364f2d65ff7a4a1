/*
 * Shows one reward item in a recharge pack: the slot icon, the name from MoneyInfo.GetTypeName and
 * the count. Awake must run before FillData, since FillData uses the child components that Awake
 * finds.
 */
using UnityEngine;
using UnityEngine.UI;
using JClass;

public class recharge_good_item_little : MonoBehaviour 
{
    protected DynamicSlot slot;
    protected Text txt_name;
    protected Text txt_num;

    public void Awake()
    {
        slot = transform.Find("DynamicSlot").GetComponent<DynamicSlot>();
        txt_name = transform.Find("txt_name").GetComponent<Text>();
        txt_num = transform.Find("txt_num").GetComponent<Text>();
    }

    /// <summary>
    /// itemType goes both to the slot and, cast to EMoneyType, to the name lookup.
    /// </summary>
    public void FillData(int itemType, int itemEnrty, int num)
    {
        slot.SetRechargeItemInfo(itemType, itemEnrty, 0, true);

        txt_name.text = MoneyInfo.GetTypeName((JClass.EMoneyType)itemType, itemEnrty);
        txt_num.text = num.ToString();
    }

    public void Update () 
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
