/*
 * Builds one reward row of a mine ranking table from a MineRanking_config entry. The rank text
 * comes from a '|'-separated range, and the reward string holds '_'-separated entries of the form
 * type|id|count. Each entry spawns a half-scale DynamicSlot child, placed left to right by a
 * running index that SetInfo passes by reference. Tooltips are attached and clicks are disabled on
 * each slot.
 */
using UnityEngine;
using System;
using FastBuf;
using JDict;
using UnityEngine.UI;

public class DwarvenMineRewardElt : MonoBehaviour
{

    private Text TextRank;

    void Awake()
    {
        this.TextRank = this.transform.FindChild("TextRank").GetComponent<Text>();
    }

    public void SetInfo(MineRanking_config info)
    {
        // "4" shows as "4" and "4|10" as "4-10"; any other part count leaves the text unchanged.
        string[] rankInts = info.Rank.Split('|');
        if(rankInts.Length == 1)
        {
            this.TextRank.text = rankInts[0];
        }
        else if(rankInts.Length == 2)
        {
            this.TextRank.text = rankInts[0] + "-" + rankInts[1];
        }

        string[] allReward = info.Reward.Split('_');
        var slotId = 0;
        foreach(var r in allReward)
        {
            // Each entry needs at least three numeric parts; int.Parse throws on non-numeric text,
            // and a short entry throws an index error. "3|1001|5" gives type 3, id 1001, count 5.
            var rInfo = r.Split(new string[] { "|" }, System.StringSplitOptions.None);
            int rewardType = int.Parse(rInfo[0]);
            short sID = (short)int.Parse(rInfo[1]);
            int nCnt = int.Parse(rInfo[2]);
            this.CreateItemSlot(ref slotId, rewardType, sID, nCnt);
        }
    }

    private void CreateItemSlot(ref int idx, int rewardType, short sID, int nCnt)
    {
        var constStartx = -255f;
        GameObject slotObj = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
        slotObj.name = "Item_" + idx;
        RectTransform slotRect = (RectTransform)slotObj.transform;
        slotRect.SetParent(transform);
        slotRect.localRotation = Quaternion.identity;
        slotRect.localScale = new Vector3(0.5f, 0.5f, 1);
        // x = -255 + (width - 60) * idx, using the unscaled prefab width; with width 160 the step
        // is 100, so slots sit at -255, -155, -55.
        slotRect.localPosition = new Vector3(constStartx + (slotRect.rect.width - 60) * idx, 0, 0);

        DynamicSlot slot = slotObj.GetComponent<DynamicSlot>();
        slot.SetBtnEnable(false);
        TooltipCreator.Add(slot, false);

        // The index advances before the type check, so a slot of an unmatched type still takes its
        // position.
        ++idx;

        JDict.ERandomBoxRewardType type = (JDict.ERandomBoxRewardType)rewardType;

        // Types 52 to 71 inclusive are shown as money of that numeric value, and the id is
        // ignored.
        if (rewardType > 51 && rewardType < 72)
        {
            slot.SetETC((JClass.EMoneyType)rewardType, nCnt);
            return;
        }

        // A type matching no case leaves the slot created and placed but with no content set.
        switch (type)
        {
            case ERandomBoxRewardType.eUnit:
            case ERandomBoxRewardType.eUnitPiece:
                slot.SetUnitID(sID, nCnt, 0);
                break;
            case ERandomBoxRewardType.eItem:
            case ERandomBoxRewardType.eItemPiece:
                slot.SetItemID(sID, nCnt);
                break;
            case ERandomBoxRewardType.eConsumeItem:
                slot.SetConsumeItemID(sID, nCnt, -1, DynamicSlot.ESlotType.ConsumeItemInven);
                break;
            case ERandomBoxRewardType.eGemstone:
                slot.SetNewCommonID(type, sID, nCnt);
                break;
        }
    }
}
