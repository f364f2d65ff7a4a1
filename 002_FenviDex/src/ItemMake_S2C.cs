/*
 * Returns an item id, a quantity, two JDropInfo objects and a list of money entries, in the same
 * layout as the combining reply. The two drop objects are distinguished only by position, with
 * NewDropInfo first. The money list is sent as a 16-bit count followed by each entry.
 */
using System;
using System.Collections.Generic;

public class ItemMake_S2C : JClass.Structure
{
    public int ItemId;
    public int Num;
    public JDropInfo NewDropInfo;
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public ItemMake_S2C()
    {
        ItemId = 0;
        Num = 0;
        NewDropInfo = new JDropInfo();
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(ItemId);
        jEvt.Put(Num);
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
        jEvt.Get(ref Num);
        JClass.Structure placeholder1 = NewDropInfo;
        jEvt.Get(ref placeholder1);
        JClass.Structure placeholder2 = DropInfo;
        jEvt.Get(ref placeholder2);
        // Money entries are appended, so the list has to start empty, as the constructor leaves
        // it.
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
