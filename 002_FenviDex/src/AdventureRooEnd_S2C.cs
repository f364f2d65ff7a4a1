/*
 * Holds the outcome of an adventure room run: a success flag, reward type, item boxes, a drop
 * result, three money lists, a consumed ticket, experience info, a level-up flag and three ints.
 * Serialize writes every field in one fixed order and prefixes each of the four lists with its
 * count as a 16-bit value. Deserialize reads them back in exactly that order, so the two methods
 * must be changed together.
 */
using System;
using System.Collections.Generic;

public class AdventureRooEnd_S2C : JClass.Structure
{
    public bool successed;
    public byte rewardType;
    public List<BagItemInfo> boxInfo;
    public JDropInfo dropReward;
    public List<JClass.JMoneyInfo> changedMoneys;
    public List<JClass.JMoneyInfo> rewardOtherMoney;
    public List<JClass.JMoneyInfo> spendOtherMoney;
    public BagItemDetail consumeTicket;
    public JClass.JAccountExpGogiInfo expGogiInfo;
    public bool isLevelUp;
    public int changedExp;
    public int employRoomCnt;
    public int FightState;

    /// <summary>
    /// Every reference field starts as an empty object or list. Serialize can then run on a fresh
    /// instance without null checks, and Deserialize has instances and lists to fill.
    /// </summary>
    public AdventureRooEnd_S2C()
    {
        successed = false;
        rewardType = 0;
        boxInfo = new List<BagItemInfo>();
        dropReward = new JDropInfo();
        changedMoneys = new List<JClass.JMoneyInfo>();
        rewardOtherMoney = new List<JClass.JMoneyInfo>();
        spendOtherMoney = new List<JClass.JMoneyInfo>();
        consumeTicket = new BagItemDetail();
        expGogiInfo = new JClass.JAccountExpGogiInfo();
        isLevelUp = false;
        changedExp = 0;
        employRoomCnt = 0;
        FightState = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(successed);
        jEvt.Put(rewardType);
        // Convert.ToInt16 throws OverflowException when a list holds more than 32767 entries, so
        // each list is limited to that size on the wire.
        jEvt.Put(Convert.ToInt16(boxInfo.Count));
        foreach (var intemInfo in boxInfo)
        {
            jEvt.Put(intemInfo);
        }
        jEvt.Put(dropReward);
        jEvt.Put(Convert.ToInt16(changedMoneys.Count));
        foreach (var moneyInfo in changedMoneys)
        {
            jEvt.Put(moneyInfo);
        }
        jEvt.Put(Convert.ToInt16(rewardOtherMoney.Count));
        foreach (var moneyInfo in rewardOtherMoney)
        {
            jEvt.Put(moneyInfo);
        }
        jEvt.Put(Convert.ToInt16(spendOtherMoney.Count));
        foreach (var moneyInfo in spendOtherMoney)
        {
            jEvt.Put(moneyInfo);
        }
        jEvt.Put(consumeTicket);
        jEvt.Put(expGogiInfo);
        jEvt.Put(isLevelUp);
        jEvt.Put(changedExp);
        jEvt.Put(employRoomCnt);
        jEvt.Put(FightState);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref successed);
        jEvt.Get(ref rewardType);
        // The count is read as a short, so a negative value makes the loop below run zero times.
        // Items are appended to boxInfo, so a reused instance keeps its earlier entries.
        short boxInfoCnt = 0;
        jEvt.Get(ref boxInfoCnt);
        for (int i = 0; i < boxInfoCnt; i++)
        {
            JClass.Structure inteminfo = new BagItemInfo();
            jEvt.Get(ref inteminfo);
            boxInfo.Add((BagItemInfo)inteminfo);
        }
        // A ref argument must match the parameter type exactly, so dropReward is passed through a
        // Structure-typed local that refers to the same object.
        JClass.Structure placeholder1 = dropReward;
        jEvt.Get(ref placeholder1);
        short changedMoneyCnt = 0;
        jEvt.Get(ref changedMoneyCnt);
        for (int i = 0; i < changedMoneyCnt; i++)
        {
            JClass.JMoneyInfo moneyinfo = new JClass.JMoneyInfo();
            jEvt.Get(ref moneyinfo);
            changedMoneys.Add(moneyinfo);
        }
        short rewardOtherMoneyCnt = 0;
        jEvt.Get(ref rewardOtherMoneyCnt);
        for (int i = 0; i < rewardOtherMoneyCnt; i++)
        {
            JClass.JMoneyInfo moneyinfo = new JClass.JMoneyInfo();
            jEvt.Get(ref moneyinfo);
            rewardOtherMoney.Add(moneyinfo);
        }
        short spendOtherMoneyCnt = 0;
        jEvt.Get(ref spendOtherMoneyCnt);
        for (int i = 0; i < spendOtherMoneyCnt; i++)
        {
            JClass.JMoneyInfo moneyinfo = new JClass.JMoneyInfo();
            jEvt.Get(ref moneyinfo);
            spendOtherMoney.Add(moneyinfo);
        }
        JClass.Structure placeholder2 = consumeTicket;
        jEvt.Get(ref placeholder2);
        jEvt.Get(ref expGogiInfo);
        jEvt.Get(ref isLevelUp);
        jEvt.Get(ref changedExp);
        jEvt.Get(ref employRoomCnt);
        jEvt.Get(ref FightState);
        return true;
    }
}
