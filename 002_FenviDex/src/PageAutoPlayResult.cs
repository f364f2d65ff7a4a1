/*
 * Builds the auto-battle result popup: it fills count, experience, gold and return text labels,
 * then lays out one small item slot per reward in a single horizontal row. Awake looks up the
 * labels and the scroll container once. SetReward writes the label values, calls SetDrop to create
 * the slots, then sums gold from the extra money list into m_iAddGold. Every slot comes from
 * MakeDynamicSlot, which takes its horizontal position from the running idx that SetDrop passes
 * in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ContainerSys;
using JClass;
using UtilSys;

public class PageAutoPlayResult : PageTiny
{
	public RectTransform m_rtScrollRect;

	int cntDynamic;

	Text m_txtFightCount;
	Text m_txtExper;
	Text m_txtGold;
	Text m_txtGogiReturn;

	int m_iAddGold;

	//=================================================================
	protected override void Awake()
	{
		base.Awake();
		ShowConmonFrame ( false );

		// Each Smart.IN is paired with a Smart.OUT below, so the searches under obj_inner happen
		// inside the obj_board scope.
		Smart.BeginSearch ( this );
		
		Smart.IN ( "obj_board" ); // 보드 
		m_rtScrollRect = Smart.CHILD<RectTransform> ( "ScrollGroup/ScrollRect" );

		Smart.IN ( "obj_inner" ); // 보드 내부
		m_txtFightCount = Smart.CHILD<Text> ( "txt_count" );
		m_txtExper = Smart.CHILD<Text> ( "txt_exper" );
		m_txtGold = Smart.CHILD<Text> ( "txt_gold" );
		m_txtGogiReturn = Smart.CHILD<Text> ( "txt_gogiReturn" );
		
		Smart.OUT ();

		Smart.OUT ();
	}
	
	//=================================================================
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	///  자동전투 보상 드랍정보 표현
	/// </summary>
	/// <param name="jDrop"></param>
	public void SetReward(JDropInfo jDrop, List<JMoneyInfo> rewardOtherMoney, int iCompleteNum, int iGogiReturn, int iAddExp )
	{
		m_txtFightCount.text = iCompleteNum.ToString();
		m_txtGogiReturn.text = iGogiReturn.ToString();
		m_txtExper.text = iAddExp.ToString();

		// Gold shows "0" until the sum at the end of this method replaces it.
		m_txtGold.text = "0";

		SetDrop(jDrop);


		// Only eGold entries are added to the gold total; other money types are ignored here.
		foreach( JMoneyInfo mInfo in rewardOtherMoney )
		{
			if ( mInfo.m_byRewardType == (byte)JDict.ERandomBoxRewardType.eGold )
			{
				SetDropMoney( mInfo );
			}
		}
		
		m_txtGold.text = m_iAddGold.ToString();
	}

	void SetDropMoney( JMoneyInfo info )
	{
		m_iAddGold += info.m_nGetValue;
	}

	//=================================================================
	void SetDrop(JDropInfo drop)
	{
		// idx is shared across all groups, so slots appear in this order: units, then gemstone
		// single items, then merged common items.
		DynamicSlot slot;

		int idx = 0;
		foreach (JUnitInfo unit in drop.UnitInfos)
		{
			slot = MakeDynamicSlot(idx);
			slot.SetUnitID((short)unit.m_sUnitID, 1, (byte)unit.m_byUpgStep);
			idx++;
		}

		//	같은 아이템은 배열에 합쳐서 처리해줌
		List<BagItemDetail> mergedMaterialItems = new List<BagItemDetail>();
		// Entries with the same ConfigId and Type collapse into the first one found, and that
		// entry's ChangeNum becomes the total, e.g. two Material 12 entries of 3 and 5 become one
		// slot showing 8.
		foreach( var info in drop.Commons )
		{
			var exist = mergedMaterialItems.Find( (BagItemDetail b) => { return b.ConfigId == info.ConfigId && b.Type == info.Type; } );
			if( exist != null )
				exist.ChangeNum += info.ChangeNum;
			else 
				mergedMaterialItems.Add(info);
		}

		for (int j = 0; j < drop.SingleItems.Count; j++)
		{
			if (drop.SingleItems[j].ItemType == (byte)SlotItemType.eStone)
			{
				slot = MakeDynamicSlot(idx);
				slot.SetNewCommonID(JDict.ERandomBoxRewardType.eGemstone, (short)drop.SingleItems[j].ConfigId, drop.SingleItems[j].ChangeNum);
				idx++;
			}
		}

		// A Type that matches none of these branches gets no slot and does not advance idx, so no
		// gap is left in the row.
		foreach (BagItemDetail item in mergedMaterialItems)
		{
			if (item.Type == (byte)ItemType.Piece)
			{
				slot = MakeDynamicSlot(idx);
				slot.showPiece = true;
				slot.SetUnitID((short)item.ConfigId, item.ChangeNum, 0);
				idx++;
			}
			else if (item.Type == (byte)ItemType.Material)
			{
				slot = MakeDynamicSlot(idx);
				slot.SetItemID((short)item.ConfigId, item.ChangeNum);
				slot.AddNeedItemAlarmIcon((short)item.ConfigId, 30);
				idx++;
			}
			else if (item.Type == (byte)ItemType.MaterialPiece)
			{
				slot = MakeDynamicSlot(idx);
				slot.showPiece = true;
				slot.SetItemID((short)item.ConfigId, item.ChangeNum);
				slot.AddNeedItemAlarmIcon((short)item.ConfigId, 30);
				idx++;
			}
			else if (item.Type == (byte)ItemType.Consume)
			{
				slot = MakeDynamicSlot(idx);
				slot.SetConsumeItemID((short)item.ConfigId, item.ChangeNum, -1, DynamicSlot.ESlotType.ConsumeItemInven);
				idx++;
			}
			else if (item.Type == (byte)ItemType.Stone)
			{
				slot = MakeDynamicSlot(idx);
				slot.SetNewCommonID(JDict.ERandomBoxRewardType.eGemstone, (short)item.ConfigId, item.ChangeNum);
				slot.AddNeedItemAlarmIcon((short)item.ConfigId, 40);
				idx++;
			}
		}	
	}

	//=================================================================
	DynamicSlot MakeDynamicSlot(int idx)
	{
		GameObject origin = UIContainer.single.Get("DynamicSlot");

		GameObject item = ContainerMonitor.Instantiate<GameObject>(origin);
		// cntDynamic only names the objects (Item00, Item01, ...) and is never reset, unlike idx,
		// which sets the position.
		item.name = "Item" + cntDynamic.ToString("00");
		cntDynamic++;

		item.transform.SetParent(m_rtScrollRect);

		RectTransform trans = (RectTransform)item.transform;
		JUtil.InitTransform(trans);
		const float SCALE_RATE = 0.55f;
		trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150.0f);
		trans.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150.0f);
		trans.localScale = new UnityEngine.Vector3(SCALE_RATE, SCALE_RATE, SCALE_RATE);
		const float START_POS_X = -195.0f;
		const float START_POS_Y = -41.5f;
		// Each slot is 150 wide scaled by 0.55, so 82.5, plus an 8 gap, which gives a 90.5 step:
		// idx 0 is at -195, idx 1 at -104.5 and idx 2 at -14.
		float posX = START_POS_X + (trans.rect.width * SCALE_RATE+8/*간격*/) * idx;
		float posY = START_POS_Y;
		trans.anchorMin = new Vector2(0.5f, 1.0f);
		trans.anchorMax = new Vector2(0.5f, 1.0f);
		trans.anchoredPosition = new Vector2(posX, posY);

		DynamicSlot tr = item.GetComponent<DynamicSlot>();
		// The slot button is disabled, so the added tooltip is its only interaction.
		tr.SetBtnEnable(false);
		TooltipCreator.Add(tr, false);

		return item.GetComponent<DynamicSlot>();
	}

}
