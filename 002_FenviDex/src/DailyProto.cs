/*
 * Defines the message bodies for quest, quest-award, guide and daily-task exchanges. Each class is
 * a JClass.Structure whose Serialize writes its fields into a JEventBuff and whose Deserialize
 * reads them back in exactly the same order. A list travels as a 16-bit count followed by its
 * elements. Nested Structure values such as LJQuestInfo are written with Put and read with Get on
 * the same buffer. The classes share no state, but any change to the field order in one method
 * must be mirrored in its counterpart.
 */
using System.Collections.Generic;
using JEvtSys;
using System;
using JClass;

/// <summary>
/// This message has no fields. Serialize and Deserialize leave the buffer untouched and return
/// true.
/// </summary>
public class QuestGetInfo_C2S : JClass.Structure 
{

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public QuestGetInfo_C2S() 
	{
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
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

public class QuestGetInfo_S2C : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<LJQuestInfo> TaskInfos;
	/// <summary>
	/// 酒馆任务
	/// </summary>
	public LJQuestInfo RandomQuestInfo;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public QuestGetInfo_S2C() 
	{
		// Both members are created up front. Serialize can then read Count at once, and
		// Deserialize can append to the list and decode into the existing record without null
		// checks.
		TaskInfos = new List<LJQuestInfo>();
		RandomQuestInfo = new LJQuestInfo();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Convert.ToInt16 throws OverflowException when there are more than 32767 entries. The
		// 16-bit prefix therefore caps the list size, and the reader loops on a short to match it.
		jEvt.Put(System.Convert.ToInt16(TaskInfos.Count));
		foreach(var info in TaskInfos)
		{
			jEvt.Put(info);
		}
		// RandomQuestInfo comes after the list, so the reader must consume all count entries
		// before decoding it. For two tasks, the stream holds count 2, then two LJQuestInfo
		// records, then this record.
		jEvt.Put(RandomQuestInfo);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		short count = 0;
		jEvt.Get(ref count);
		// A count of zero or less skips the loop. Items are appended rather than replacing earlier
		// ones, so only a fresh instance ends up holding exactly what was on the wire.
		for (short i = 0; i < count; i++)
		{
			// The local is typed Structure because a ref argument must match Get's parameter type
			// exactly. The cast afterwards expects Get to leave an LJQuestInfo in it.
			Structure item = new LJQuestInfo();
			jEvt.Get(ref item);
			TaskInfos.Add((LJQuestInfo)item);
		}
		// The same ref-typing rule applies here. The LJQuestInfo field cannot be passed as ref
		// Structure, so Get receives a Structure-typed local that refers to the same object.
		JClass.Structure randomQuestInfo = RandomQuestInfo;
		jEvt.Get(ref randomQuestInfo);
		return true;
	}
}

public class LJQuestInfo : JClass.Structure 
{
	public int QuestId;
	public int Step;
	public int CurValue;
	public int RewardStep;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public LJQuestInfo() 
	{
		QuestId = 0;
		Step = 0;
		CurValue = 0;
		RewardStep = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Four ints are written in the fixed order QuestId, Step, CurValue, RewardStep, which
		// Deserialize repeats.
		jEvt.Put(QuestId);
		jEvt.Put(Step);
		jEvt.Put(CurValue);
		jEvt.Put(RewardStep);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref QuestId);
		jEvt.Get(ref Step);
		jEvt.Get(ref CurValue);
		jEvt.Get(ref RewardStep);
		return true;
	}
}

public class QuestGetAward_C2S : JClass.Structure 
{
	public int QuestId;
	public int Step;
	public int RewardIndex;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public QuestGetAward_C2S() 
	{
		QuestId = 0;
		Step = 0;
		RewardIndex = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(QuestId);
		jEvt.Put(Step);
		jEvt.Put(RewardIndex);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref QuestId);
		jEvt.Get(ref Step);
		jEvt.Get(ref RewardIndex);
		return true;
	}
}

public class QuestGetAward_S2C : JClass.Structure 
{
	public int QuestId;
	public int Step;
	public int RewardIndex;
	public JDropInfo DropInfo;
	public List<JClass.JMoneyInfo> MoneyInfos;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public QuestGetAward_S2C() 
	{
		QuestId = 0;
		Step = 0;
		RewardIndex = 0;
		DropInfo = new JDropInfo();
		MoneyInfos = new List<JClass.JMoneyInfo>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(QuestId);
		jEvt.Put(Step);
		jEvt.Put(RewardIndex);
		// DropInfo sits between the three ints and the money list, and Deserialize decodes it at
		// that same position.
		jEvt.Put(DropInfo);
		jEvt.Put(System.Convert.ToInt16(MoneyInfos.Count));
		foreach(var info in MoneyInfos)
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
		jEvt.Get(ref QuestId);
		jEvt.Get(ref Step);
		jEvt.Get(ref RewardIndex);
		JClass.Structure dropInfo = DropInfo;
		jEvt.Get(ref dropInfo);
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			// Unlike the LJQuestInfo loop, this item is passed to Get with its own type, so no
			// Structure-typed local or cast is needed.
			JClass.JMoneyInfo item = new JClass.JMoneyInfo();
			jEvt.Get(ref item);
			MoneyInfos.Add(item);
		}
		return true;
	}
}

public class QuestGuide_C2S : JClass.Structure 
{
	public int GuideType;
	public int GuideId;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public QuestGuide_C2S() 
	{
		GuideType = 0;
		GuideId = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(GuideType);
		jEvt.Put(GuideId);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref GuideType);
		jEvt.Get(ref GuideId);
		return true;
	}
}

public class QuestGuide_S2C : JClass.Structure 
{
	public int GuideType;
	public int GuideId;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public QuestGuide_S2C() 
	{
		GuideType = 0;
		GuideId = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The layout is the same as QuestGuide_C2S: GuideType, then GuideId.
		jEvt.Put(GuideType);
		jEvt.Put(GuideId);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref GuideType);
		jEvt.Get(ref GuideId);
		return true;
	}
}

public class DailyTaskGetInfo_C2S : JClass.Structure 
{

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public DailyTaskGetInfo_C2S() 
	{
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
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

public class DailyTaskGetInfo_S2C : JClass.Structure 
{
	public int CurrentActivePoint;
	/// <summary>
	/// 已经领取的活度奖励档次
	/// </summary>
	public List<int> AlreadyAwardList;
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<LJDailyTaskInfo> TaskInfos;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public DailyTaskGetInfo_S2C() 
	{
		CurrentActivePoint = 0;
		AlreadyAwardList = new List<int>();
		TaskInfos = new List<LJDailyTaskInfo>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The layout is CurrentActivePoint, then AlreadyAwardList as a count plus ints, then
		// TaskInfos as a count plus records. For example, 40 points, awards [1,2] and no tasks are
		// written as 40, 2, 1, 2, 0.
		jEvt.Put(CurrentActivePoint);
		jEvt.Put(System.Convert.ToInt16(AlreadyAwardList.Count));
		foreach(var info in AlreadyAwardList)
		{
			jEvt.Put(info);
		}
		jEvt.Put(System.Convert.ToInt16(TaskInfos.Count));
		foreach(var info in TaskInfos)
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
		jEvt.Get(ref CurrentActivePoint);
		// Each list has its own counter, read immediately before that list's elements. The first
		// list must therefore be fully consumed before the second count is read.
		short countAlreadyAwardList = 0;
		jEvt.Get(ref countAlreadyAwardList);
		for (short i = 0; i < countAlreadyAwardList; i++)
		{
			int item = 0;
			jEvt.Get(ref item);
			AlreadyAwardList.Add(item);
		}
		short countTaskInfos = 0;
		jEvt.Get(ref countTaskInfos);
		for (short i = 0; i < countTaskInfos; i++)
		{
			Structure item = new LJDailyTaskInfo();
			jEvt.Get(ref item);
			TaskInfos.Add((LJDailyTaskInfo)item);
		}
		return true;
	}
}
