/*
 * Defines the seven-day event messages. These are an empty list request, a reply holding a day
 * number and SevenEventInfo records, and a reward request and reply keyed by EventId. Each class
 * writes its fields into a JEventBuff in Serialize and reads them back in the same order in
 * Deserialize. Lists carry a 16-bit count prefix, so a list of more than 32767 items makes
 * Convert.ToInt16 throw.
 */
using System.Collections.Generic;
using JEvtSys;
using JClass;

/// <summary>
/// 七日活动
/// </summary>
public class SevenEventInfo : JClass.Structure 
{
	public int EventId;
	/// <summary>
	/// 是否领取
	/// </summary>
	public bool Reward;
	/// <summary>
	/// 人数
	/// </summary>
	public int count;
	/// <summary>
	/// 活动是否完成
	/// </summary>
	public bool IsDone;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public SevenEventInfo() 
	{
		EventId = 0;
		Reward = false;
		count = 0;
		IsDone = false;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Two ints and two bools are written in the order EventId, Reward, count, IsDone.
		// Deserialize reads them in that same order.
		jEvt.Put(EventId);
		jEvt.Put(Reward);
		jEvt.Put(count);
		jEvt.Put(IsDone);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref EventId);
		jEvt.Get(ref Reward);
		jEvt.Get(ref count);
		jEvt.Get(ref IsDone);
		return true;
	}
}

public class GetSevenEventList_C2S : JClass.Structure 
{

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GetSevenEventList_C2S() 
	{
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The request has no payload, so both methods return true without touching the buffer.
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		return true;
	}
}

public class GetSevenEventList_S2C : JClass.Structure 
{
	public int day;
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<SevenEventInfo> list;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GetSevenEventList_S2C() 
	{
		day = 0;
		list = new List<SevenEventInfo>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// day comes before the list. For example, day 3 with two events is written as 3, count 2,
		// then two SevenEventInfo records.
		jEvt.Put(day);
		jEvt.Put(System.Convert.ToInt16(list.Count));
		foreach(var info in list)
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
		jEvt.Get(ref day);
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			// The Structure-typed local matches Get's ref parameter, and the cast assumes an
			// SevenEventInfo comes back.
			Structure item = new SevenEventInfo();
			jEvt.Get(ref item);
			list.Add((SevenEventInfo)item);
		}
		return true;
	}
}

public class TakeSevenReward_C2S : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public int EventId;

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TakeSevenReward_C2S() 
	{
		EventId = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The body is a single int, so the matching Deserialize reads exactly one value.
		jEvt.Put(EventId);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref EventId);
		return true;
	}
}

public class TakeSevenReward_S2C : JClass.Structure 
{
	public JDropInfo DropInfo;
	public List<JClass.JMoneyInfo> JMoneyInfo;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TakeSevenReward_S2C() 
	{
		DropInfo = new JDropInfo();
		JMoneyInfo = new List<JClass.JMoneyInfo>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// DropInfo comes first, followed by the count-prefixed money list, matching the reward
		// layout used elsewhere.
		jEvt.Put(DropInfo);
		jEvt.Put(System.Convert.ToInt16(JMoneyInfo.Count));
		foreach(var info in JMoneyInfo)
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
		// The field goes through a Structure-typed local because ref arguments must match Get's
		// parameter type exactly.
		JClass.Structure dropInfo = DropInfo;
		jEvt.Get(ref dropInfo);
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			JClass.JMoneyInfo item = new JClass.JMoneyInfo();
			jEvt.Get(ref item);
			JMoneyInfo.Add(item);
		}
		return true;
	}
}
