/*
 * Fills one row of a mine ranking list. Awake must run first: it resolves the row's Text fields
 * and slot by child path through Smart. SetInfo then writes an LJMineTopInfo entry into them.
 */
using UnityEngine;
using FastBuf;
using Proto;
using UnityEngine.UI;
using FenviDex;

public class DwarvenMineRankElt : MonoBehaviour {

    private DynamicSlot slot;
    private Text textName;
    private Text textLv;
    private Text textRank;
    private Text textGetGold;
    private Text textGatherGold;
    private Text textRobGold;

    void Awake()
    {
        Smart.BeginSearch(this);
        this.textName = Smart.CHILD<Text>("TextName");
        this.textRank = Smart.CHILD <Text>("TextRank");
        this.textLv = Smart.CHILD <Text>("TextLv");
        this.textGetGold = Smart.CHILD<Text>("TextGet/Text");
        this.textGatherGold = Smart.CHILD<Text>("TextGather/Text");
        this.textRobGold = Smart.CHILD<Text>("TextRob/Text");
        this.slot = Smart.CHILD <DynamicSlot>("Slot");
    }

    public void SetInfo(LJMineTopInfo info)
    {
        this.textName.text = info.Name;
        this.textRank.text = info.Rank.ToString();
        this.textLv.text = STR.Get("UI0110") + "  " + info.Level;
        this.textGatherGold.text = info.HarvestGolds.ToString();
        this.textRobGold.text = info.RobGolds.ToString();
        // Total gold is harvest plus rob, so 120 harvested and 30 robbed shows "150".
        this.textGetGold.text = (info.HarvestGolds + info.RobGolds) + "";
        // The icon id is cast to short before it is handed to the slot, with both other arguments
        // fixed at 0.
        this.slot.SetUnitID((short)info.IconId, 0, 0);

    }
}
