/*
 * Item structures for bag contents and single items, serialized by writing fields to a
 * JEvtSys.JEventBuff and reading them back in the same order. BagItemDetail extends BagItemInfo
 * and calls the base methods first, so its wire form is the base fields followed by its own.
 * SingleItemDetail stands alone with a layout of its own.
 */
using System;
using TalnoTec;

/// <summary>
/// Only Type, ConfigId and Num pass through the buffer. Index, Weight, IsOld and AddStr are neither
/// written nor read, so after Deserialize they keep their constructor values.
/// </summary>
public class BagItemInfo : JClass.Structure
{
	public int Type;
	public int ConfigId;
	public int Num;
	public int Index;
	public int Weight;
	public bool IsOld;
	public string AddStr;

	public BagItemInfo()
	{
		this.Type = 0;
		this.ConfigId = 0;
		this.Num = 0;
		this.Index = 0;
		this.Weight = 0;
		this.IsOld = false;
		this.AddStr = string.Empty;
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.Type);
		jEvt.Put(this.ConfigId);
		jEvt.Put(this.Num);
		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.Type);
		jEvt.Get(ref this.ConfigId);
		jEvt.Get(ref this.Num);
		return true;
	}
}

public class BagItemDetail : BagItemInfo
{
	public long Id;
	public int ChangeNum;
	public int SourceID;
	public DateTime SaleCoolTime;

	public BagItemDetail()
	{
		this.Id = 0;
		this.ChangeNum = 0;
		this.SourceID = 0;
		this.SaleCoolTime = new DateTime();
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		// Base fields come first. For Type 1, ConfigId 2, Num 3 and Id 4, the buffer holds 1, 2
		// and 3, then 4, followed by ChangeNum, SourceID and SaleCoolTime.
		base.Serialize(jEvt);
		jEvt.Put(this.Id);
		jEvt.Put(this.ChangeNum);
		jEvt.Put(this.SourceID);
		jEvt.Put(this.SaleCoolTime);

		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		base.Deserialize(jEvt);
		jEvt.Get(ref this.Id);
		jEvt.Get(ref this.ChangeNum);
		jEvt.Get(ref this.SourceID);
		jEvt.Get(ref this.SaleCoolTime);

		return true;
	}
}

/// <summary>
/// Seven fields in declaration order, including the string AddAttrs, which starts empty rather than
/// null.
/// </summary>
public class SingleItemDetail : JClass.Structure
{
	public int ItemType;
	public long ItemId;
	public int ConfigId;
	public string AddAttrs;
	public int ChangeNum;
	public int SourceID;
	public DateTime SaleCoolTime;

	public SingleItemDetail()
	{
		this.ItemType = 0;
		this.ItemId = 0;
		this.ConfigId = 0;
		this.AddAttrs = string.Empty;
		this.ChangeNum = 0;
		this.SourceID = 0;
		this.SaleCoolTime = new DateTime();
	}

	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.ItemType);
		jEvt.Put(this.ItemId);
		jEvt.Put(this.ConfigId);
		jEvt.Put(this.AddAttrs);
		jEvt.Put(this.ChangeNum);
		jEvt.Put(this.SourceID);
		jEvt.Put(this.SaleCoolTime);

		return true;
	}

	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.ItemType);
		jEvt.Get(ref this.ItemId);
		jEvt.Get(ref this.ConfigId);
		jEvt.Get(ref this.AddAttrs);
		jEvt.Get(ref this.ChangeNum);
		jEvt.Get(ref this.SourceID);
		jEvt.Get(ref this.SaleCoolTime);

		return true;
	}
}
