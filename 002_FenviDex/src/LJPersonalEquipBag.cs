/*
 * Request and reply for the personal equipment bag. The request writes nothing. The reply carries
 * the bag as an Int16 count followed by each PersonalEquip, rebuilt as new instances and appended
 * on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class LJPersonalEquipBag_C2S : JClass.Structure
{
	public LJPersonalEquipBag_C2S()
	{
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		return true;
	}
}
public class LJPersonalEquipBag_S2C : JClass.Structure
{	
	public List<PersonalEquip> Bag;
	
	public LJPersonalEquipBag_S2C()
	{
        Bag = new List<PersonalEquip>();
	}

	/// <summary>
	/// Convert.ToInt16 throws OverflowException if the bag holds more than 32767 items.
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
        jEvt.Put(System.Convert.ToInt16(Bag.Count));
        foreach (PersonalEquip item in Bag)
        {
            jEvt.Put(item);
        }
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
        System.Int16 tempBagCount = 0;
        jEvt.Get(ref tempBagCount);
        for (System.Int16 i = 0; i < tempBagCount; ++i)
        {
            JClass.Structure newInfo = new PersonalEquip();
            jEvt.Get(ref newInfo);
            Bag.Add((PersonalEquip)newInfo);
        }
		return true;
	}
}
