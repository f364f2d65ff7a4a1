/*
 * Reports the result of using a bag item: the item id, its current count, a JDropInfo and a list
 * of money entries. Fields go out in that order with the list prefixed by a 16-bit count, and
 * Deserialize reads them back the same way, appending to the list.
 */
using System;
using System.Collections.Generic;

public class BagItemUse_S2C : JClass.Structure
{
    public int ItemId;
    public int CurrentNum;
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public BagItemUse_S2C()
    {
        ItemId = 0;
        CurrentNum = 0;
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ItemId);
        jEvt.Put(CurrentNum);
        jEvt.Put(DropInfo);
        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
        foreach (var n in MoneyInfos)
        {
            jEvt.Put(n);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ItemId);
        jEvt.Get(ref CurrentNum);
        // DropInfo goes through a Structure-typed local because a ref argument must match its
        // parameter type exactly.
        JClass.Structure placeholder1 = DropInfo;
        jEvt.Get(ref placeholder1);
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            JClass.JMoneyInfo tmpVal = new JClass.JMoneyInfo();
            jEvt.Get(ref tmpVal);
            MoneyInfos.Add(tmpVal);
        }
        return true;
    }
}
