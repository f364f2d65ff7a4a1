/*
 * One equipment slot on a unit info page. SetUnitEquipInfo stores the item and slot type, shows
 * the item in the child DynamicSlot and rewires the slot button. A click then highlights this
 * element and asks PageUnitInfo to select and open that slot's item info. Awake finds the
 * "Slot_equip" and "Img_Select" children that the other methods use.
 */
using FastBuf;
using UnityEngine;
using UnityEngine.UI;

public class UnitEquipItemElt : MonoBehaviour
{
	private enum eltType
	{
		eItem = 1,
		eItemGrid
	}

	private DynamicSlot itemSlot;

	private UnitEquipItem item;

	private Image imgSelect;

	private Button btnElt;

	private UnitEquipItemType itemType;

	public UnitEquipItem GetEquipedItem
	{
		get
		{
			return item;
		}
	}

	public UnitEquipItemType EquipedItemType
	{
		get
		{
			return itemType;
		}
	}

	public void SetUnitEquipInfo(UnitEquipItem item, UnitEquipItemType equipType)
	{
		itemType = equipType;
		this.item = item;
		RefWidget();
		RefItemBg(itemType);
		if (btnElt != null)
		{
            btnElt.onClick.RemoveAllListeners();
            // Listeners are cleared first so repeated calls leave a single handler; the handler
            // reads this.item at click time, so an emptied slot ignores clicks.
            btnElt.onClick.AddListener((UnityEngine.Events.UnityAction)delegate
            {
                if (this.item != null)
                {
                    OnSelected(true);
                    if (PageUnitInfo.obj != null)
                    {
                        // The slot type minus one is the grid index passed to the page.
                        PageUnitInfo.obj.EquipGridSelected((int)(itemType - 1));
                        PageUnitInfo.obj.OpenEquipInfoPage(GemInfoDisPlayType.eGemImplanted, this.item, (int)(itemType - 1));
                    }
                }
            });
		}
	}

	private void RefWidget()
	{
		EquipItemOnUnit(item);
	}

	private void RefItemBg(UnitEquipItemType equipType)
	{
		string iconName = null;
		switch (equipType)
		{
			case UnitEquipItemType.eHelmet:
				iconName = "Helmet";
				break;
			case UnitEquipItemType.eNeckLace:
				iconName = "NeckLace";
				break;
			case UnitEquipItemType.eArmour:
				iconName = "Armour";
				break;
			case UnitEquipItemType.eGlove:
				iconName = "Glove";
				break;
			case UnitEquipItemType.eShoes:
				iconName = "Shoes";
				break;
			case UnitEquipItemType.eRing:
				iconName = "Ring";
				break;
		}
	}

	public void EquipItemOnUnit(UnitEquipItem item)
	{
		// The slot is shown whenever there is an item, but its contents are only updated when the
		// item's equip type matches this element's slot type.
		itemSlot.gameObject.SetActive(item != null);
		this.item = item;
		if (item != null && itemType == item.EquipType)
		{
			itemSlot.SetNewUnitEquipItem(item);
		}
	}

	public void RemoveItemOnUnit()
	{
		if (item != null)
		{
			item = null;
		}
		itemSlot.gameObject.SetActive(item != null);
	}

	public void OnSelected(bool isSlected)
	{
		imgSelect.gameObject.SetActive(isSlected);
	}

	private void Awake()
	{
		Transform transform = base.transform.FindChild("Slot_equip");
		if (transform != null)
		{
			itemSlot = transform.GetComponent<DynamicSlot>();
			btnElt = itemSlot.GetComponent<Button>();
		}
		transform = base.transform.FindChild("Img_Select");
		if (transform != null)
		{
			imgSelect = transform.GetComponent<Image>();
		}
	}

	private void Start()
	{
		// Starts deselected and redraws whatever item was assigned before Start ran.
		OnSelected(false);
		RefWidget();
	}
}
