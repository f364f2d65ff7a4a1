using System.Collections.Generic;
using JEvtSys;
using JClass;

/// <summary>
/// 玩家宠物宝石装备数据
/// </summary>
public class GemstoneAllUpdate_S2C : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<GemstoneUpdate> gemstoneUpdates;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GemstoneAllUpdate_S2C() 
	{
		gemstoneUpdates = new List<GemstoneUpdate>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The count goes out as a 16-bit value; System.Convert.ToInt16 throws OverflowException
		// above 32767 items, so a list that large cannot be sent.
		jEvt.Put(System.Convert.ToInt16(gemstoneUpdates.Count));
		foreach(var info in gemstoneUpdates)
		{
			jEvt.Put(info);
		}
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		// Reads mirror Serialize: a short count, then that many GemstoneUpdate records; a count of
		// zero or less leaves the list empty.
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			Structure item = new GemstoneUpdate();
			jEvt.Get(ref item);
			// Items are appended, not replaced, so deserializing into an object that already holds
			// entries keeps the old ones ahead of the new.
			gemstoneUpdates.Add((GemstoneUpdate)item);
		}
		return true;
	}
}

/// <summary>
/// 玩家宠物宝石装备数据
/// </summary>
public class GemstoneUpdate : JClass.Structure 
{
	/// <summary>
	/// 宝石位置
	/// </summary>
	public short LocationId;
	/// <summary>
	/// 宝石ID
	/// </summary>
	public long GemstoneId;
	/// <summary>
	/// 替换ID
	/// </summary>
	public long ReplaceId;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GemstoneUpdate() 
	{
		LocationId = 0;
		GemstoneId = 0;
		ReplaceId = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Field order here must match Deserialize exactly: short LocationId, then long GemstoneId,
		// then long ReplaceId.
		jEvt.Put(LocationId);
		jEvt.Put(GemstoneId);
		jEvt.Put(ReplaceId);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref LocationId);
		jEvt.Get(ref GemstoneId);
		jEvt.Get(ref ReplaceId);
		return true;
	}
}

/// <summary>
/// 玩家宠物宝石卸下
/// </summary>
public class GemstoneAllDown_C2S : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<GemstoneDown> gemstoneDowns;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GemstoneAllDown_C2S() 
	{
		gemstoneDowns = new List<GemstoneDown>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Same short-count prefix as the update list; more than 32767 entries makes
		// Convert.ToInt16 throw before anything is written.
		jEvt.Put(System.Convert.ToInt16(gemstoneDowns.Count));
		foreach(var info in gemstoneDowns)
		{
			jEvt.Put(info);
		}
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			Structure item = new GemstoneDown();
			jEvt.Get(ref item);
			gemstoneDowns.Add((GemstoneDown)item);
		}
		return true;
	}
}

/// <summary>
/// 玩家宠物宝石卸下
/// </summary>
public class GemstoneAllDown_S2C : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<GemstoneDown> gemstoneDowns;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GemstoneAllDown_S2C() 
	{
		gemstoneDowns = new List<GemstoneDown>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// This reply uses the same layout as the request: a short count followed by GemstoneDown
		// records.
		jEvt.Put(System.Convert.ToInt16(gemstoneDowns.Count));
		foreach(var info in gemstoneDowns)
		{
			jEvt.Put(info);
		}
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			Structure item = new GemstoneDown();
			jEvt.Get(ref item);
			gemstoneDowns.Add((GemstoneDown)item);
		}
		return true;
	}
}

/// <summary>
/// 玩家宠物宝石卸下
/// </summary>
public class GemstoneDown : JClass.Structure 
{
	/// <summary>
	/// 宝石位置
	/// </summary>
	public short LocationId;
	/// <summary>
	/// 宝石ID
	/// </summary>
	public long GemstoneId;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GemstoneDown() 
	{
		LocationId = 0;
		GemstoneId = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Two fields only, short then long; adding a field here needs the same change in
		// Deserialize and on the peer.
		jEvt.Put(LocationId);
		jEvt.Put(GemstoneId);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref LocationId);
		jEvt.Get(ref GemstoneId);
		return true;
	}
}
