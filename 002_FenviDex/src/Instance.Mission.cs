/*
 * Messages for starting, ending and sweeping a boss fight in an experience instance, each as a
 * client-to-server and server-to-client class. The buffer has no field tags, so every Deserialize
 * must mirror its Serialize field for field; reading one field out of order shifts every later
 * value. Two classes extend fight base classes and put the base fields ahead of their own, while
 * the rest derive directly from JClass.Structure. Collections are written as a 16-bit count
 * followed by their entries. Reading appends to the collections created in the constructors.
 */
using TalnoTec;
using System;
using System.Collections.Generic;


public class ExperienceBossStart_C2S : JClass.Structure
{
	public int SectionId;
	public List<short> UnitIds;
	
	public ExperienceBossStart_C2S()
	{
		this.SectionId = 0;
		this.UnitIds = new List<short>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.SectionId);
		// Unit ids in this request are 16-bit. The count goes through Convert.ToInt16, which
		// throws OverflowException above 32767 entries before any id is written.
		jEvt.Put(System.Convert.ToInt16(this.UnitIds.Count));
		foreach (short item in this.UnitIds)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.SectionId);
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			short item = 0;
			jEvt.Get(ref item);
			this.UnitIds.Add(item);
		}
		return true;
	}
}

public class ExperienceBossStart_S2C : LJFightPrepareResultBase
{
	public int SectionId;
	public int Gold;
	public int RewardCount;
	
	public ExperienceBossStart_S2C()
	{
		this.SectionId = 0;
		this.Gold = 0;
		this.RewardCount = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		// The base class's fields come before SectionId, Gold and RewardCount, and Deserialize
		// reads them in the same order. The base call's return value is not checked, so this
		// method always returns true.
		base.Serialize(jEvt);
		jEvt.Put(this.SectionId);
		jEvt.Put(this.Gold);
		jEvt.Put(this.RewardCount);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		base.Deserialize(jEvt);
		jEvt.Get(ref this.SectionId);
		jEvt.Get(ref this.Gold);
		jEvt.Get(ref this.RewardCount);
		return true;
	}
	
}

public class ExperienceBossEnd_C2S : LJFightFinishedBase
{
	public int SectionId;
	public bool IsSuccess;
	public byte WarStar;
	public List<long> UnitIds;
	
	public ExperienceBossEnd_C2S()
	{
		this.SectionId = 0;
		this.IsSuccess = false;
		this.WarStar = 0;
		this.UnitIds = new List<long>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		// Base fields first, then SectionId, IsSuccess, the byte WarStar and the unit list.
		base.Serialize(jEvt);
		jEvt.Put(this.SectionId);
		jEvt.Put(this.IsSuccess);
		jEvt.Put(this.WarStar);
		// UnitIds here are 64-bit, so each entry takes a long in the buffer, unlike the 16-bit ids
		// of the start request.
		jEvt.Put(System.Convert.ToInt16(this.UnitIds.Count));
		foreach (long item in this.UnitIds)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		base.Deserialize(jEvt);
		jEvt.Get(ref this.SectionId);
		jEvt.Get(ref this.IsSuccess);
		jEvt.Get(ref this.WarStar);
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			long item = 0L;
			jEvt.Get(ref item);
			this.UnitIds.Add(item);
		}
		return true;
	}
}

public class ExperienceBossEnd_S2C : JClass.Structure
{
	public int SectionId;
	public bool IsSuccess;
	public byte WarStar;
	public JDropInfo DropInfo;
	public List<JClass.JMoneyInfo> MoneyInfos;
	public int GoldNum;
	/// <summary>
	/// Maps a 64-bit key to an int. On the wire it is a short count followed by alternating key and
	/// value.
	/// </summary>
	public Dictionary<long, int> DictUnitExp;
	public JClass.JAccountExpGogiInfo AccountInfo;
	public bool IsLvUp;
	
	public ExperienceBossEnd_S2C()
	{
		this.SectionId = 0;
		this.IsSuccess = false;
		this.WarStar = 0;
		this.DropInfo = new JDropInfo();
		this.MoneyInfos = new List<JClass.JMoneyInfo>();
		this.GoldNum = 0;
		this.DictUnitExp = new Dictionary<long, int>();
		this.AccountInfo = new JClass.JAccountExpGogiInfo();
		this.IsLvUp = false;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.SectionId);
		jEvt.Put(this.IsSuccess);
		jEvt.Put(this.WarStar);
		jEvt.Put(this.DropInfo);
		jEvt.Put(System.Convert.ToInt16(this.MoneyInfos.Count));
		foreach (JClass.JMoneyInfo item in this.MoneyInfos)
		{
			jEvt.Put(item);
		}
		jEvt.Put(this.GoldNum);
		jEvt.Put(System.Convert.ToInt16(this.DictUnitExp.Count));
		// Pairs are written in the dictionary's enumeration order. The reader inserts by key, so
		// the order does not affect the result.
		using (Dictionary<long, int>.Enumerator unitExpEnumerator = this.DictUnitExp.GetEnumerator())
		{
			while (unitExpEnumerator.MoveNext())
			{
				KeyValuePair<long, int> current = unitExpEnumerator.Current;
				jEvt.Put(current.Key);
				jEvt.Put(current.Value);
			}
		}
		jEvt.Put(this.AccountInfo);
		jEvt.Put(this.IsLvUp);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.SectionId);
		jEvt.Get(ref this.IsSuccess);
		jEvt.Get(ref this.WarStar);
		// A ref argument must match the parameter type exactly, so DropInfo is passed through a
		// local of type JClass.Structure. The field itself is not reassigned from that local
		// afterwards.
		JClass.Structure structure = this.DropInfo;
		jEvt.Get(ref structure);
		short moneyCount = 0;
		jEvt.Get(ref moneyCount);
		for (short moneyIndex = 0; moneyIndex < moneyCount; moneyIndex += 1)
		{
			JClass.JMoneyInfo jmoneyInfo = new JClass.JMoneyInfo();
			jEvt.Get(ref jmoneyInfo);
			this.MoneyInfos.Add(jmoneyInfo);
		}
		jEvt.Get(ref this.GoldNum);
		short expCount = 0;
		jEvt.Get(ref expCount);
		for (short expIndex = 0; expIndex < expCount; expIndex += 1)
		{
			long key = 0L;
			jEvt.Get(ref key);
			int value = 0;
			jEvt.Get(ref value);
			// Indexer assignment means a key repeated in the buffer keeps its last value. For
			// pairs (7, 10) and (7, 15), DictUnitExp holds only 7 → 15, with one entry for an
			// expCount of 2.
			this.DictUnitExp[key] = value;
		}
		jEvt.Get(ref this.AccountInfo);
		jEvt.Get(ref this.IsLvUp);
		return true;
	}
}

public class ExperienceBossSweep_C2S : JClass.Structure
{
	public int SectionId;
	public int SweepNum;
	
	public ExperienceBossSweep_C2S()
	{
		this.SectionId = 0;
		this.SweepNum = 0;
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.SectionId);
		jEvt.Put(this.SweepNum);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.SectionId);
		jEvt.Get(ref this.SweepNum);
		return true;
	}
	
}

/// <summary>
/// Holds the same kinds of data as the end-of-fight reply, but in a different order: account info
/// and the level-up flag come before gold and drops, and the money list is last.
/// </summary>
public class ExperienceBossSweep_S2C : JClass.Structure
{
	public int SectionId;
	public int SweepNum;
	public JClass.JAccountExpGogiInfo AccountInfo;
	public bool IsLvUp;
	public int GoldNum;
	public JDropInfo DropInfo;
	public List<JClass.JMoneyInfo> MoneyInfos;
	
	public ExperienceBossSweep_S2C()
	{
		this.SectionId = 0;
		this.SweepNum = 0;
		this.AccountInfo = new JClass.JAccountExpGogiInfo();
		this.IsLvUp = false;
		this.GoldNum = 0;
		this.DropInfo = new JDropInfo();
		this.MoneyInfos = new List<JClass.JMoneyInfo>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Put(this.SectionId);
		jEvt.Put(this.SweepNum);
		jEvt.Put(this.AccountInfo);
		jEvt.Put(this.IsLvUp);
		jEvt.Put(this.GoldNum);
		jEvt.Put(this.DropInfo);
		jEvt.Put(System.Convert.ToInt16(this.MoneyInfos.Count));
		foreach (JClass.JMoneyInfo item in this.MoneyInfos)
		{
			jEvt.Put(item);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt)
	{
		jEvt.Get(ref this.SectionId);
		jEvt.Get(ref this.SweepNum);
		jEvt.Get(ref this.AccountInfo);
		jEvt.Get(ref this.IsLvUp);
		jEvt.Get(ref this.GoldNum);
		JClass.Structure structure = this.DropInfo;
		jEvt.Get(ref structure);
		short entryCount = 0;
		jEvt.Get(ref entryCount);
		for (short entryIndex = 0; entryIndex < entryCount; entryIndex += 1)
		{
			// A new JMoneyInfo is created for each entry and handed to Get by ref before it is
			// added to MoneyInfos.
			JClass.JMoneyInfo jmoneyInfo = new JClass.JMoneyInfo();
			jEvt.Get(ref jmoneyInfo);
			this.MoneyInfos.Add(jmoneyInfo);
		}
		return true;
	}
	
}
