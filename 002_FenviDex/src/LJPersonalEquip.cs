/*
 * Message payloads for equipment level-up, refining and listing, each a JClass.Structure whose
 * Serialize writes its fields in a fixed order and whose Deserialize reads them back in that
 * order. EquipInfo and EquipCurInfo are element types: the list replies write them with jEvt.Put
 * and rebuild them one new instance at a time. Lists and maps are prefixed by an Int16 count, and
 * decoded entries are appended to collections the constructor created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One equipment record: an Int64 account id followed by six Int32 fields, from EquipID to Refine.
/// </summary>
public class EquipInfo : JClass.Structure
{
	public long AccountId;
	public Int32 EquipID;
	public Int32 UnitType;
	public Int32 EquipIndex;
	public Int32 Level;
	public Int32 Quality;
	public Int32 Refine;
	public EquipInfo()
	{

        AccountId = 0;
        EquipID = 0;
        UnitType = 0;
        EquipIndex = 0;
        Level = 0;
        Quality = 0;
        Refine = 0;
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(AccountId);
		jEvt.Put(EquipID);
		jEvt.Put(UnitType);
		jEvt.Put(EquipIndex);
		jEvt.Put(Level);
		jEvt.Put(Quality);
		jEvt.Put(Refine);
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref AccountId);
		jEvt.Get(ref EquipID);
		jEvt.Get(ref UnitType);
		jEvt.Get(ref EquipIndex);
		jEvt.Get(ref Level);
		jEvt.Get(ref Quality);
		jEvt.Get(ref Refine);
		return true;
	}
}
/// <summary>
/// Per-equipment entry inside EquipLvUp_S2C: id, gold cost, current level and result, all Int32.
/// </summary>
public class EquipCurInfo : JClass.Structure
{
	public Int32 EquipId;
	public Int32 CostGold;
	public Int32 CurEquIpLv;
	public Int32 result;
	public EquipCurInfo()
	{

        EquipId = 0;
        CostGold = 0;
        CurEquIpLv = 0;
        result = 0;

	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(EquipId);
		jEvt.Put(CostGold);
		jEvt.Put(CurEquIpLv);
		jEvt.Put(result);
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref EquipId);
		jEvt.Get(ref CostGold);
		jEvt.Get(ref CurEquIpLv);
		jEvt.Get(ref result);
		return true;
	}
}
/// <summary>
/// Level-up request; the wire order is upType, UnitType, EquipId, which differs from the
/// constructor's assignment order but matches Deserialize.
/// </summary>
public class EquipLvUp_C2S : JClass.Structure
{
	public Int32 upType;
	public Int32 UnitType;
	public Int32 EquipId;
	public EquipLvUp_C2S()
	{

        UnitType = 0;
        EquipId = 0;
        upType = 0;
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(upType);
		jEvt.Put(UnitType);
		jEvt.Put(EquipId);
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref upType);
		jEvt.Get(ref UnitType);
		jEvt.Get(ref EquipId);
		return true;
	}
}
/// <summary>
/// Level-up reply: an Int16 count, then each EquipCurInfo; more than 32767 entries makes
/// Convert.ToInt16 throw.
/// </summary>
public class EquipLvUp_S2C : JClass.Structure
{
	public List<EquipCurInfo> list;
	public EquipLvUp_S2C()
	{

        list = new List<EquipCurInfo>();
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
        jEvt.Put(System.Convert.ToInt16(list.Count));
        foreach (EquipCurInfo item in list)
        {
            jEvt.Put(item);
        }
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
        System.Int16 templistCount = 0;
        jEvt.Get(ref templistCount);
        for (System.Int16 i = 0; i < templistCount; ++i)
        {
            JClass.Structure newInfo = new EquipCurInfo();
            jEvt.Get(ref newInfo);
            list.Add((EquipCurInfo)newInfo);
        }
		return true;
	}
}
/// <summary>
/// Refine request: EquipID, UnitType, then an Int32-to-Int32 item map as an Int16 count and
/// key/value pairs; a key repeated on the wire keeps its last value.
/// </summary>
public class EquipRefine_C2S : JClass.Structure
{
	public Int32 EquipID;
	public Int32 UnitType;
	public Dictionary<Int32, Int32> itemList;
	public EquipRefine_C2S()
	{

        EquipID = 0;
        UnitType = 0;
        itemList = new Dictionary<int, int>();

	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(EquipID);
		jEvt.Put(UnitType);
        jEvt.Put(System.Convert.ToInt16(itemList.Count));
        foreach (KeyValuePair<int, int> item in itemList)
        {
            jEvt.Put(item.Key);
            jEvt.Put(item.Value);
        }
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref EquipID);
		jEvt.Get(ref UnitType);
        System.Int16 titemListCount = 0;
        jEvt.Get(ref titemListCount);
        for (System.Int16 i = 0; i < titemListCount; ++i)
        {
            int key = 0;
            jEvt.Get(ref key);
            int value = 0;
            jEvt.Get(ref value);
            itemList[key] = value;
        }
		return true;
	}
}
public class EquipRefine_S2C : JClass.Structure
{
	public Int32 EquipId;
	public List<BagItemDetail> resultItemList;
	public Int32 resultQuality;
	public Int32 lastRefine;
	public Int32 CostGold;
	public EquipRefine_S2C()
	{

        EquipId = 0;
        resultItemList = new List<BagItemDetail>();
        resultQuality = 0;
        lastRefine = 0;
        CostGold = 0;

	}

	/// <summary>
	/// The item list is written before EquipId even though EquipId is declared first, so readers
	/// must follow this order: count, items, EquipId, resultQuality, lastRefine, CostGold.
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
        jEvt.Put(System.Convert.ToInt16(resultItemList.Count));
        foreach (BagItemDetail item in resultItemList)
        {
            jEvt.Put(item);
        }
		jEvt.Put(EquipId);
		jEvt.Put(resultQuality);
		jEvt.Put(lastRefine);
		jEvt.Put(CostGold);
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
        System.Int16 tempresultItemListCount = 0;
        jEvt.Get(ref tempresultItemListCount);
        for (System.Int16 i = 0; i < tempresultItemListCount; ++i)
        {
            JClass.Structure newInfo = new BagItemDetail();
            jEvt.Get(ref newInfo);
            resultItemList.Add((BagItemDetail)newInfo);
        }
		jEvt.Get(ref EquipId);
		jEvt.Get(ref resultQuality);
		jEvt.Get(ref lastRefine);
		jEvt.Get(ref CostGold);
		return true;
	}
}

/// <summary>
/// Empty request: nothing is written or read, and both methods return true.
/// </summary>
public class GetEquipList_C2S : JClass.Structure
{
	public GetEquipList_C2S()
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
/// <summary>
/// Equipment list reply: an Int16 count followed by each EquipInfo; Deserialize appends new
/// EquipInfo objects to list.
/// </summary>
public class GetEquipList_S2C : JClass.Structure
{
	public List<EquipInfo> list;
	public GetEquipList_S2C()
	{

        list = new List<EquipInfo>();
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
        jEvt.Put(System.Convert.ToInt16(list.Count));
        foreach (EquipInfo item in list)
        {
            jEvt.Put(item);
        }
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
        System.Int16 templistCount = 0;
        jEvt.Get(ref templistCount);
        for (System.Int16 i = 0; i < templistCount; ++i)
        {
            JClass.Structure newInfo = new EquipInfo();
            jEvt.Get(ref newInfo);
            list.Add((EquipInfo)newInfo);
        }
		return true;
	}
}
