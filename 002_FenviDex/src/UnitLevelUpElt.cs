/*
 * One row of the unit level-up list for an experience consumable. SetItem fills the name,
 * description and slot from the config and the account's stock, then greys the row and disables
 * the use button when none are left. Awake collects the row's graphics, excluding the buy
 * button's, and records their original colours so SetItem can restore them. RefreshAmount updates
 * the count and rebuilds the row only when the amount reaches or leaves zero.
 */
using System.Collections.Generic;
using FastBuf;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UnitLevelUpElt : MonoBehaviour
{
	private Button buttonBuy;

	private Button buttonUse;

	private short expItemID;

	private int expItemRemainCount;

	private ConsumeItem_config itemInfo;

	private DynamicSlot slot;

	private Text textDesc;

	private Text textName;

	private Image imgBg;

	private Image imgSelected;

	/// <summary>
	/// graphics and originalCol are index-aligned: entry i of originalCol is the colour graphic i
	/// had in Awake.
	/// </summary>
	private List<MaskableGraphic> graphics = new List<MaskableGraphic>();

	private List<Color> originalCol = new List<Color>();

	public void SlectedElt(bool isSelect)
	{
		imgSelected.gameObject.SetActive(isSelect);
		imgBg.gameObject.SetActive(!isSelect);
	}

	public void Buy()
	{
		// Below the item's required account level a system message shows that level; otherwise the
		// consume-item purchase opens.
		if (Info.accountLv < itemInfo.CubicBuyReqLevel)
		{
			PageMgr.AddSystemMessage("UI0841", itemInfo.CubicBuyReqLevel.ToString());
		}
		else
		{
			PageMgr.AddBuyConsumeItem((short)itemInfo.ConsumeItemID, 10, 50);
		}
	}

	public void AddTutoTag(int index)
	{
		TutorialTag tutorialTag = buttonUse.gameObject.AddComponent<TutorialTag>();
		// Tags the use button so the tutorial can find the row by its index.
		tutorialTag.SetTag("UnitLevelUpElt" + index);
	}

	public void OnUseButtonDown()
	{
	}

	public void OnAutoLeveupButton()
	{
	}

	public void RefreshAmount()
	{
		int prevRemainCount = expItemRemainCount;
		expItemRemainCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, expItemID);
		slot.SetAmount(expItemRemainCount);
		// Example: going from 3 to 2 only updates the count, but going from 0 to 5 rebuilds the
		// row so the use button is enabled again.
		if (expItemRemainCount <= 0 || prevRemainCount <= 0)
		{
			SetItem();
		}
	}

	public ConsumeItem_config GetItemInfo()
	{
		return itemInfo;
	}

	public void SetItem(ConsumeItem_config info)
	{
		itemInfo = info;
		textName.text = STR.Get(itemInfo.Name);
		textDesc.text = STR.Get("UI0929", itemInfo.Value.ToString());
		expItemID = (short)itemInfo.ConsumeItemID;
		expItemRemainCount = Info.jAccountInfo.GetAmount(JClass.EMoneyType.eConsumeItem, expItemID);
		slot.SetConsumeItemID(expItemID, expItemRemainCount, -1L, DynamicSlot.ESlotType.ConsumeItemInven);
		slot.SetBtnEnable(false);
		graphics.AddRange(slot.GetComponentsInChildren<MaskableGraphic>());
		// Iterates backwards so removing destroyed graphics does not skip entries, and removes the
		// matching colour to keep the lists aligned.
		for (int graphicIndex = graphics.Count - 1; graphicIndex >= 0; graphicIndex--)
		{
			if (graphics[graphicIndex] == null)
			{
				graphics.RemoveAt(graphicIndex);
				if (graphicIndex < originalCol.Count)
				{
					originalCol.RemoveAt(graphicIndex);
				}
				continue;
			}
			// Graphics added after Awake have no recorded colour and use white.
			Color color = ((graphicIndex < originalCol.Count) ? originalCol[graphicIndex] : Color.white);
			graphics[graphicIndex].color = ((expItemRemainCount > 0) ? color : Color.gray);
		}
		ButtonEffect component = buttonUse.GetComponent<ButtonEffect>();
		component.enabled = expItemRemainCount > 0;
		if (expItemRemainCount <= 0)
		{
			component.ShineOff();
			textName.color = new Color(255f, 255f, 255f);
		}
		// The use button stops responding to clicks and event triggers when the stock is empty;
		// its image alpha is set to zero on every call.
		buttonUse.GetComponent<EventTrigger>().enabled = expItemRemainCount > 0;
		buttonUse.enabled = expItemRemainCount > 0;
		buttonUse.GetComponent<Image>().color = new Color(buttonUse.GetComponent<Image>().color.r, buttonUse.GetComponent<Image>().color.g, buttonUse.GetComponent<Image>().color.b, 0f);
	}

	public void SetItem()
	{
		SetItem(itemInfo);
	}

	private void Awake()
	{
		Smart.BeginSearch(this);
		textName = Smart.CHILD<Text>("Name");
		textDesc = Smart.CHILD<Text>("Desc");
		slot = Smart.CHILD<DynamicSlot>("Slot");
		buttonUse = Smart.CHILD<Button>("BtnUse");
		buttonBuy = Smart.CHILD<Button>("BtnBuy");
		imgBg = Smart.CHILD<Image>("Img_Bg");
		imgSelected = Smart.CHILD<Image>("Img_Selected");
		graphics.AddRange(GetComponentsInChildren<MaskableGraphic>());
		// Buy-button graphics are excluded so they are never greyed out.
		MaskableGraphic[] componentsInChildren = buttonBuy.GetComponentsInChildren<MaskableGraphic>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			graphics.Remove(componentsInChildren[i]);
		}
		for (int j = 0; j < graphics.Count; j++)
		{
			originalCol.Add(graphics[j].color);
		}
	}
}
