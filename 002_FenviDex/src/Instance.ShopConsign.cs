/*
 * Request and reply messages for a consignment sale market. Requests carry a goods id, a goods
 * type, filter fields or nothing; replies return listings, drop info and money info. Each class
 * writes its fields to a JEvtSys.JEventBuff with Put and reads them back with Get in the same
 * order, so statement order is the wire format. LJConsignSaleItemInfo describes one listing and is
 * shared by three list replies and the sale reply; LJMarketSaleInfo is one entry of a
 * per-goods-type list. Lists go out as a 16-bit count and then each element, and nested structures
 * are read through a JClass.Structure local.
 */
using TalnoTec;
using System;
using System.Collections.Generic;


/// <summary>
/// An empty request: nothing is written or read, and both methods return true.
/// </summary>
public class ConsignSaleGetMyAttentions_C2S : JClass.Structure
{
	
	public ConsignSaleGetMyAttentions_C2S()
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

public class ConsignSaleGetMyAttentions_S2C : JClass.Structure
{
	/// <summary>
	/// Deserialize fills this with one LJConsignSaleItemInfo per entry, appended after anything the
	/// list already holds.
	/// </summary>
	public List<LJConsignSaleItemInfo> MyAttentionInfos;
	
	public ConsignSaleGetMyAttentions_S2C()
	{
		this.MyAttentionInfos = new List<LJConsignSaleItemInfo>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		// The count goes out as a short. Convert.ToInt16 throws OverflowException when the list
		// holds more than 32767 listings, before any item is written.
		jEvt.Put(System.Convert.ToInt16(this.MyAttentionInfos.Count));
		foreach (LJConsignSaleItemInfo item in this.MyAttentionInfos)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			// Each element starts as a new LJConsignSaleItemInfo held in a JClass.Structure local,
			// because a ref argument must match the parameter type exactly. The cast back throws
			// InvalidCastException if Get leaves an object of another type in that local.
			JClass.Structure structure = new LJConsignSaleItemInfo();
			jEvt.Get(ref structure);
			this.MyAttentionInfos.Add((LJConsignSaleItemInfo)((JClass.Structure)structure));
		}
		return true;
	}
	
}

/// <summary>
/// The request and reply each carry only the 64-bit goods id, so their layouts are identical. The
/// cancel pair that follows has the same shape.
/// </summary>
public class ConsignSaleAttention_C2S : JClass.Structure
{
	public long GoodsId;
	
	public ConsignSaleAttention_C2S()
	{
		this.GoodsId = 0L;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		return true;
	}
	
}

public class ConsignSaleAttention_S2C : JClass.Structure
{
	public long GoodsId;
	
	public ConsignSaleAttention_S2C()
	{
		this.GoodsId = 0L;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		return true;
	}
	
}

public class ConsignSaleCancleAttention_C2S : JClass.Structure
{
	public long GoodsId;
	
	public ConsignSaleCancleAttention_C2S()
	{
		this.GoodsId = 0L;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		return true;
	}
	
}

public class ConsignSaleCancleAttention_S2C : JClass.Structure
{
	public long GoodsId;
	
	public ConsignSaleCancleAttention_S2C()
	{
		this.GoodsId = 0L;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		return true;
	}
	
}

/// <summary>
/// The request carries a single 16-bit goods type, and the reply repeats that value ahead of its
/// list.
/// </summary>
public class CancelMarketGetInfo_C2S : JClass.Structure
{
	public short GoodsType;
	
	public CancelMarketGetInfo_C2S()
	{
		this.GoodsType = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsType);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsType);
		return true;
	}
	
}

public class CancelMarketGetInfo_S2C : JClass.Structure
{
	public short GoodsType;
	/// <summary>
	/// Each entry holds two fields, a short item type and a flag. With two entries, the list part
	/// is the short 2 followed by four values.
	/// </summary>
	public List<LJMarketSaleInfo> SaleInfos;
	
	public CancelMarketGetInfo_S2C()
	{
		this.GoodsType = 0;
		this.SaleInfos = new List<LJMarketSaleInfo>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsType);
		jEvt.Put(System.Convert.ToInt16(this.SaleInfos.Count));
		foreach (LJMarketSaleInfo item in this.SaleInfos)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsType);
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			JClass.Structure structure = new LJMarketSaleInfo();
			jEvt.Get(ref structure);
			// Same steps as the other listing lists: a new object is read through a base-typed
			// local and then cast back.
			this.SaleInfos.Add((LJMarketSaleInfo)((JClass.Structure)structure));
		}
		return true;
	}
}

public class LJMarketSaleInfo : JClass.Structure
{
	public short ItemType;
	public bool IsRemain;
	
	public LJMarketSaleInfo()
	{
		this.ItemType = 0;
		this.IsRemain = false;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.ItemType);
		jEvt.Put(this.IsRemain);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.ItemType);
		jEvt.Get(ref this.IsRemain);
		return true;
	}
}

/// <summary>
/// A filter and sort request. The reply repeats the same six fields in the same order before its
/// listings, so a change to the field order must be made in both classes and in both of their
/// methods.
/// </summary>
public class ConsignSaleGetItems_C2S : JClass.Structure
{
	public bool IsShowItem;
	public short GoodsType;
	public short ItemType;
	public int ItemValue;
	public int ItemLevel;
	public bool IsAscending;
	
	public ConsignSaleGetItems_C2S()
	{
		this.IsShowItem = false;
		this.GoodsType = 0;
		this.ItemType = 0;
		this.ItemValue = 0;
		this.ItemLevel = 0;
		this.IsAscending = false;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.IsShowItem);
		jEvt.Put(this.GoodsType);
		jEvt.Put(this.ItemType);
		jEvt.Put(this.ItemValue);
		jEvt.Put(this.ItemLevel);
		jEvt.Put(this.IsAscending);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.IsShowItem);
		jEvt.Get(ref this.GoodsType);
		jEvt.Get(ref this.ItemType);
		jEvt.Get(ref this.ItemValue);
		jEvt.Get(ref this.ItemLevel);
		jEvt.Get(ref this.IsAscending);
		return true;
	}
	
}

public class ConsignSaleGetItems_S2C : JClass.Structure
{
	public bool IsShowItem;
	public short GoodsType;
	public short ItemType;
	public int ItemValue;
	public int ItemLevel;
	public bool IsAscending;
	public List<LJConsignSaleItemInfo> ItemInfos;
	
	public ConsignSaleGetItems_S2C()
	{
		this.IsShowItem = false;
		this.GoodsType = 0;
		this.ItemType = 0;
		this.ItemValue = 0;
		this.ItemLevel = 0;
		this.IsAscending = false;
		this.ItemInfos = new List<LJConsignSaleItemInfo>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.IsShowItem);
		jEvt.Put(this.GoodsType);
		jEvt.Put(this.ItemType);
		jEvt.Put(this.ItemValue);
		jEvt.Put(this.ItemLevel);
		jEvt.Put(this.IsAscending);
		// The listings follow the six repeated fields. A count above 32767 throws in
		// Convert.ToInt16.
		jEvt.Put(System.Convert.ToInt16(this.ItemInfos.Count));
		foreach (LJConsignSaleItemInfo item in this.ItemInfos)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.IsShowItem);
		jEvt.Get(ref this.GoodsType);
		jEvt.Get(ref this.ItemType);
		jEvt.Get(ref this.ItemValue);
		jEvt.Get(ref this.ItemLevel);
		jEvt.Get(ref this.IsAscending);
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			JClass.Structure structure = new LJConsignSaleItemInfo();
			jEvt.Get(ref structure);
			this.ItemInfos.Add((LJConsignSaleItemInfo)((JClass.Structure)structure));
		}
		return true;
	}
	
}

public class ConsignSaleGetInfo_C2S : JClass.Structure
{
	
	public ConsignSaleGetInfo_C2S()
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
/// The reply to the empty info request: one listing list, laid out as a short count followed by
/// each LJConsignSaleItemInfo.
/// </summary>
public class ConsignSaleGetInfo_S2C : JClass.Structure
{
	public List<LJConsignSaleItemInfo> SaleInfos;
	
	public ConsignSaleGetInfo_S2C()
	{
		this.SaleInfos = new List<LJConsignSaleItemInfo>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(System.Convert.ToInt16(this.SaleInfos.Count));
		foreach (LJConsignSaleItemInfo item in this.SaleInfos)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			JClass.Structure structure = new LJConsignSaleItemInfo();
			jEvt.Get(ref structure);
			this.SaleInfos.Add((LJConsignSaleItemInfo)((JClass.Structure)structure));
		}
		return true;
	}
}

/// <summary>
/// One listing made of ten fields, written in declaration order. These include a DateTime and a
/// string, whose encodings are left to JEventBuff's Put and Get overloads.
/// </summary>
public class LJConsignSaleItemInfo : JClass.Structure
{
	public long GoodsId;
	public short GoodsType;
	public int ConfigId;
	public long SaleAccoundId;
	public int GoodsNum;
	public byte MoneyType;
	public int MoneyNum;
	public DateTime ShowEndTime;
	public bool IsAttention;
	public string AddAttrs;
	
	public LJConsignSaleItemInfo()
	{
		this.GoodsId = 0L;
		this.GoodsType = 0;
		this.ConfigId = 0;
		this.SaleAccoundId = 0L;
		this.GoodsNum = 0;
		this.MoneyType = 0;
		this.MoneyNum = 0;
		// Until a read happens, ShowEndTime holds default(DateTime), which equals
		// DateTime.MinValue.
		this.ShowEndTime = default(DateTime);
		this.IsAttention = false;
		// AddAttrs starts as an empty string rather than null.
		this.AddAttrs = string.Empty;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		jEvt.Put(this.GoodsType);
		jEvt.Put(this.ConfigId);
		jEvt.Put(this.SaleAccoundId);
		jEvt.Put(this.GoodsNum);
		jEvt.Put(this.MoneyType);
		jEvt.Put(this.MoneyNum);
		jEvt.Put(this.ShowEndTime);
		jEvt.Put(this.IsAttention);
		jEvt.Put(this.AddAttrs);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		jEvt.Get(ref this.GoodsType);
		jEvt.Get(ref this.ConfigId);
		jEvt.Get(ref this.SaleAccoundId);
		jEvt.Get(ref this.GoodsNum);
		jEvt.Get(ref this.MoneyType);
		jEvt.Get(ref this.MoneyNum);
		jEvt.Get(ref this.ShowEndTime);
		jEvt.Get(ref this.IsAttention);
		jEvt.Get(ref this.AddAttrs);
		return true;
	}
	
}

/// <summary>
/// Goods type, item id, config id, a byte MoneyType, an int MoneyNum and an int Number, read back
/// in that exact order.
/// </summary>
public class ConsignSale_C2S : JClass.Structure
{
	public short GoodsType;
	public long ItemId;
	public int ConfigId;
	public byte MoneyType;
	public int MoneyNum;
	public int Number;
	
	public ConsignSale_C2S()
	{
		this.GoodsType = 0;
		this.ItemId = 0L;
		this.ConfigId = 0;
		this.MoneyType = 0;
		this.MoneyNum = 0;
		this.Number = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsType);
		jEvt.Put(this.ItemId);
		jEvt.Put(this.ConfigId);
		jEvt.Put(this.MoneyType);
		jEvt.Put(this.MoneyNum);
		jEvt.Put(this.Number);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsType);
		jEvt.Get(ref this.ItemId);
		jEvt.Get(ref this.ConfigId);
		jEvt.Get(ref this.MoneyType);
		jEvt.Get(ref this.MoneyNum);
		jEvt.Get(ref this.Number);
		return true;
	}
}

public class ConsignSale_S2C : JClass.Structure
{
	public JDropInfo DropInfo;
	public LJConsignSaleItemInfo ItemInfo;
	public JClass.JMoneyInfo MoneyInfo;
	
	public ConsignSale_S2C()
	{
		this.DropInfo = new JDropInfo();
		this.ItemInfo = new LJConsignSaleItemInfo();
		this.MoneyInfo = new JClass.JMoneyInfo();
	}
	
	/// <summary>
	/// Three nested structures in a row. The length of each comes from that structure's own
	/// Serialize, so the reader must consume them in this order.
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.DropInfo);
		jEvt.Put(this.ItemInfo);
		jEvt.Put(this.MoneyInfo);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		// DropInfo and ItemInfo go through JClass.Structure locals and are not reassigned from
		// them. MoneyInfo is passed by ref directly, which relies on a Get overload taking that
		// type.
		JClass.Structure structure = this.DropInfo;
		jEvt.Get(ref structure);
		JClass.Structure itemStructure = this.ItemInfo;
		jEvt.Get(ref itemStructure);
		jEvt.Get(ref this.MoneyInfo);
		return true;
	}
}

public class CancelConsignSale_C2S : JClass.Structure
{
	public long GoodsId;
	
	public CancelConsignSale_C2S()
	{
		this.GoodsId = 0L;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		return true;
	}
	
}

/// <summary>
/// The goods id, then a nested drop info. Deserialize reads the drop info through a base-typed
/// local, as the other replies do.
/// </summary>
public class CancelConsignSale_S2C : JClass.Structure
{
	public long GoodsId;
	public JDropInfo DropInfo;
	
	public CancelConsignSale_S2C()
	{
		this.GoodsId = 0L;
		this.DropInfo = new JDropInfo();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		jEvt.Put(this.DropInfo);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		JClass.Structure structure = this.DropInfo;
		jEvt.Get(ref structure);
		return true;
	}
	
}

/// <summary>
/// The 64-bit goods id followed by an int BuyNum.
/// </summary>
public class CancelMarketBuyItem_C2S : JClass.Structure
{
	public long GoodsId;
	public int BuyNum;
	
	public CancelMarketBuyItem_C2S()
	{
		this.GoodsId = 0L;
		this.BuyNum = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		jEvt.Put(this.BuyNum);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		jEvt.Get(ref this.BuyNum);
		return true;
	}
	
}

/// <summary>
/// The drop info sits between two groups of primitives, so its serialized length must match exactly
/// for the byte MoneyType and int MoneyNum after it to be read correctly.
/// </summary>
public class CancelMarketBuyItem_S2C : JClass.Structure
{
	public long GoodsId;
	public int RemainNum;
	public JDropInfo DropInfo;
	public byte MoneyType;
	public int MoneyNum;
	
	public CancelMarketBuyItem_S2C()
	{
		this.GoodsId = 0L;
		this.RemainNum = 0;
		this.DropInfo = new JDropInfo();
		this.MoneyType = 0;
		this.MoneyNum = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.GoodsId);
		jEvt.Put(this.RemainNum);
		jEvt.Put(this.DropInfo);
		jEvt.Put(this.MoneyType);
		jEvt.Put(this.MoneyNum);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.GoodsId);
		jEvt.Get(ref this.RemainNum);
		JClass.Structure structure = this.DropInfo;
		jEvt.Get(ref structure);
		jEvt.Get(ref this.MoneyType);
		jEvt.Get(ref this.MoneyNum);
		return true;
	}
	
}

public class AssociationSale_C2S : JClass.Structure
{
	public int ConfigId;
	
	public AssociationSale_C2S()
	{
		this.ConfigId = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.ConfigId);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.ConfigId);
		return true;
	}
	
}

public class AssociationSale_S2C : JClass.Structure
{
	/// <summary>
	/// BagItemDetail writes its BagItemInfo part first. ItemDetail's layout is therefore Type,
	/// ConfigId and Num, followed by Id, ChangeNum, SourceID and SaleCoolTime.
	/// </summary>
	public BagItemDetail ItemDetail;
	public JClass.JMoneyInfo MoneyInfo;
	
	public AssociationSale_S2C()
	{
		this.ItemDetail = new BagItemDetail();
		this.MoneyInfo = new JClass.JMoneyInfo();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.ItemDetail);
		jEvt.Put(this.MoneyInfo);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		JClass.Structure structure = this.ItemDetail;
		jEvt.Get(ref structure);
		jEvt.Get(ref this.MoneyInfo);
		return true;
	}
	
}

/// <summary>
/// An empty request whose reply carries only a JMoneyInfo.
/// </summary>
public class CancelMarketClearCd_C2S : JClass.Structure
{
	
	public CancelMarketClearCd_C2S()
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

public class CancelMarketClearCd_S2C : JClass.Structure
{
	public JClass.JMoneyInfo MoneyInfo;
	
	public CancelMarketClearCd_S2C()
	{
		this.MoneyInfo = new JClass.JMoneyInfo();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.MoneyInfo);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.MoneyInfo);
		return true;
	}
	
}
