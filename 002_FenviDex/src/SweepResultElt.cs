/*
 * Builds one row of a sweep result. SetItemInfo counts the rewards, computes a centred start x,
 * and then creates scaled slots under Inner in this order: gold, exp, common items, single items,
 * equipment and units. It shows the Empty object when no slot was made. Both slot builders take
 * idx by reference, so each slot created takes the next 120-unit position.
 */
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using ERandomBoxRewardType = JDict.ERandomBoxRewardType;

public class SweepResultElt : MonoBehaviour {

	public Text textTurn;
    Text textExpVal;
    Text textGoldVal;

    GameObject objEmpty;
	Transform trInner;

    void Awake() {

		textTurn = transform.FindChild("Turn").GetComponent<Text>();
        textExpVal = transform.FindChild("ExpVal").GetComponent<Text>();
        textGoldVal = transform.FindChild("GoldVal").GetComponent<Text>();

        objEmpty = transform.FindChild("Empty").gameObject;
		trInner = transform.FindChild("Inner");
	}

    public void SetItemInfo(JDropInfo jDropInfo, int nTurn, int nExp = 0, int nGold = 0) {

        int idx = 0;
        int nItemCnt = (jDropInfo.Commons.Count + jDropInfo.Equips.Count + jDropInfo.UnitInfos.Count + jDropInfo.SingleItems.Count);
        if (nGold > 0)
            nItemCnt += 1;
        if (nExp > 0)
            nItemCnt += 1;


        const float itemWidth = 120;

        // Centres nItemCnt slots spaced 120 apart around x 0: three items give startX -120 and
        // slots at -120, 0 and 120, while one item sits at 0. The count includes entries that end
        // up with no slot.
        float startX = itemWidth * (-0.5f) * (nItemCnt - 1);

        if (nGold > 0) {
            CreateItemSlot(ref idx, ERandomBoxRewardType.eGold, -1, nGold, startX);
        }
        if (nExp > 0) {
            CreateItemSlot(ref idx, ERandomBoxRewardType.eExp, -1, nExp, startX);
        }

        for (int i = 0; i < jDropInfo.Commons.Count; ++i) {

            BagItemDetail ui = jDropInfo.Commons[i];

            short sID = (short)ui.ConfigId;
            int nCnt = ui.ChangeNum;

            // Common entry types 2, 3, 4, 5 and 8 map to a reward type; any other type creates no
            // slot and leaves idx unchanged.
            if (ui.Type == 2) {
                CreateItemSlot(ref idx, ERandomBoxRewardType.eUnitPiece, sID, nCnt, startX);
            } else if (ui.Type == 3) {
                CreateItemSlot(ref idx, ERandomBoxRewardType.eItem, sID, nCnt, startX);
            } else if (ui.Type == 4) {
                CreateItemSlot(ref idx, ERandomBoxRewardType.eItemPiece, sID, nCnt, startX);
            } else if (ui.Type == 5) {
                CreateItemSlot(ref idx, ERandomBoxRewardType.eConsumeItem, sID, nCnt, startX);
            } else if (ui.Type == 8) {
                CreateItemSlot(ref idx, ERandomBoxRewardType.eGemstone, sID, nCnt, startX);
            }
        }

        for (int i = 0; i < jDropInfo.SingleItems.Count; ++i)
        {

            SingleItemDetail ui = jDropInfo.SingleItems[i];

            short sID = (short)ui.ConfigId;
            int nCnt = ui.ChangeNum;

            // Of the single items, only type 8 is shown, as a gemstone.
            if (ui.ItemType == 8)
            {
                CreateItemSlot(ref idx, ERandomBoxRewardType.eGemstone, sID, nCnt, startX);
            } 
        }

        for (int i = 0; i < jDropInfo.Equips.Count; ++i) {

            int nid = jDropInfo.Equips[i].EquipID;
            int nCnt = jDropInfo.Equips[i].m_nPersonalEquipCnt;

            CreatePersonalItemSlot(ref idx, jDropInfo.Equips[i].Convert(), nCnt, startX);
        }

        for (int i = 0; i < jDropInfo.UnitInfos.Count; ++i) {

            short sID = (short)jDropInfo.UnitInfos[i].m_sUnitID;
            int nCnt = 0;

            CreateItemSlot(ref idx, ERandomBoxRewardType.eUnit, sID, nCnt, startX);
        }

        // idx counts only the slots actually made, so the Empty marker shows whenever every entry
        // was skipped.
        objEmpty.SetActive(idx == 0);
    }


    /// <summary>
    /// Personal equipment slots are made only while idx is below 5; CreateItemSlot checks no such
    /// limit.
    /// </summary>
    void CreatePersonalItemSlot(ref int idx, PersonalEquip pe, int nCnt, float startX) {
		if(idx >= 5) {
			return;
		}

        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));

        obj.name = "Item_" + idx;

        RectTransform trItem = (RectTransform)obj.transform;
        trItem.SetParent(trInner);
        trItem.localRotation = Quaternion.identity;
		// Slots are drawn at 0.6 scale but placed 120 apart, the same spacing that startX assumes.
		trItem.localScale = new Vector3(0.6f, 0.6f, 1f);
        trItem.localPosition = new Vector3(startX + 120 * idx, 0f, 0f);

        DynamicSlot slot = obj.GetComponent<DynamicSlot>();

        slot.SetBtnEnable(false);
        slot.showPiece = false;

        TooltipCreator.Add(slot, false);

        slot.SetPersonalItemID(pe, nCnt);

		++idx;
	}

	/// <summary>
	/// Group-box rewards are skipped without advancing idx. Piece types show the piece marker. The
	/// switch fills the slot by type; gold and exp go through a reward info with a fixed type code
	/// and the caller's sID of -1.
	/// </summary>
	void CreateItemSlot(ref int idx, ERandomBoxRewardType eType, int sID, int nCnt, float startX) {

		if(eType == ERandomBoxRewardType.eGroupBox) {
			return;
		}

        GameObject obj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));

        obj.name = "Item_" + idx;

        RectTransform trItem = (RectTransform)obj.transform;
		trItem.SetParent(trInner);
		trItem.localRotation = Quaternion.identity;
		trItem.localScale = new Vector3(0.6f, 0.6f, 1f);
		trItem.localPosition = new Vector3(startX + 120 * idx, 0f, 0f);

        DynamicSlot slot = obj.GetComponent<DynamicSlot>();

        slot.SetBtnEnable(false);
        slot.showPiece = (eType == ERandomBoxRewardType.eUnitPiece || eType == ERandomBoxRewardType.eItemPiece);

        TooltipCreator.Add(slot, false);

        switch (eType) {
            case ERandomBoxRewardType.eUnit:
            case ERandomBoxRewardType.eUnitPiece:
                slot.SetUnitID(sID, nCnt, 0);
                break;
            case ERandomBoxRewardType.eItem:
            case ERandomBoxRewardType.eItemPiece:
                slot.SetItemID(sID, nCnt);
                break;
            case ERandomBoxRewardType.eConsumeItem:
                slot.SetConsumeItemID(sID, nCnt);
                break;
            case ERandomBoxRewardType.eGemstone:
                slot.SetNewCommonID(eType, sID, nCnt);
                break;
            case ERandomBoxRewardType.eGold:
                slot.SetRewardInfo(new JClass.JRewardInfo((byte)52, sID, nCnt), false);
                break;
            case ERandomBoxRewardType.eExp:
                slot.SetRewardInfo(new JClass.JRewardInfo((byte)60, sID, nCnt), false);
                break;
        }

        if (eType == ERandomBoxRewardType.eItem || eType == ERandomBoxRewardType.eItemPiece) {
            // Item and item-piece slots also get the needed-item alarm icon.
            slot.AddNeedItemAlarmIcon(sID, 40);
        }

        ++idx;
    }
}
