/*
 * Returns an item id, a combine count, two JDropInfo objects and a list of money entries.
 * NewDropInfo is written and read before DropInfo, so the two same-typed objects are told apart
 * only by position. The money list follows as a 16-bit count and its entries.
 */
using System;
using System.Collections.Generic;

public class ItemCombining_S2C : JClass.Structure
{
    public int ItemId;
    public int ComNum;
    public JDropInfo NewDropInfo;
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public ItemCombining_S2C()
    {
        ItemId = 0;
        ComNum = 0;
        NewDropInfo = new JDropInfo();
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ItemId);
        jEvt.Put(ComNum);
        jEvt.Put(NewDropInfo);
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
        jEvt.Get(ref ComNum);
        // Each JDropInfo is passed through its own Structure-typed local, since a ref argument
        // must match its parameter type exactly.
        JClass.Structure placeholder1 = NewDropInfo;
        jEvt.Get(ref placeholder1);
        JClass.Structure placeholder2 = DropInfo;
        jEvt.Get(ref placeholder2);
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
