/*
 * Defines the labyrinth messages. These are requests and replies for fetching labyrinth state and
 * for starting and finishing a labyrinth battle, all encoded field by field into a JEventBuff.
 * LabyrinthData is the shared record: it appears as each element of GetLabyrinthData_SC2's list
 * and as the nested data of both battle replies. The two start-battle classes extend
 * fight-preparation base classes and call the base Serialize and Deserialize before their own
 * fields, so the base layout forms a prefix of those messages. Deserialize must mirror Serialize's
 * order exactly, including where each list's 16-bit count falls.
 */
using System.Collections.Generic;
using JEvtSys;
using System;
using JClass;

/// <summary>
/// Changing this field order alters three messages at once, because GetLabyrinthData_SC2,
/// StartBattleAboutLabyrinth_SC2 and FinishBattleAboutLabyrinth_SC2 all embed this record.
/// </summary>
public class LabyrinthData : JClass.Structure 
{
    /// <summary>
    /// 当前选中的类型
    /// </summary>
    public int CurSelFightType;
	/// <summary>
	/// 当前选中的难度
	/// </summary>
	public int CurSelFightDiff;
	/// <summary>
    /// 上次选中战斗的难度
	/// </summary>
	public int LastFightDiff;
	/// <summary>
	/// 是否已经通过该难度
	/// </summary>
	public bool HadPass;
    /// <summary>
    /// 是否已经选中过该天赋并且战斗过
    /// </summary>
    public bool IsHadSelectedAndFight;
	/// <summary>
	/// 本次关卡最快通关用了多少星星(星星越多，通关时间越短)
	/// </summary>
	public int star;
	/// <summary>
	/// 本次关卡最快通关所花的时间
	/// </summary>
	public int LastFightTime;
	/// <summary>
	/// 每个迷宫的最大星星值
	/// </summary>
	public List<int> StarMaxList;
	/// <summary>
	/// 保存每个迷宫最快通关过的时间(单位为秒)
	/// </summary>
	public List<int> FightTimeMinList;
	/// <summary>
	/// 每个迷宫的Pve的开始时间
	/// </summary>
	public DateTime FightStartTime;
	/// <summary>
	/// 每个迷宫的Pve的结束时间
	/// </summary>
	public DateTime FightEndTime;
    /// <summary>
    /// 最大星星
    /// </summary>
    public int maxStar;
    /// <summary>
    /// 当前天赋的最大难度
    /// </summary>
    public int maxDiff;

    /// <summary>
    /// 协议实体类的构造函数
    /// </summary>
    public LabyrinthData() 
	{
        CurSelFightType = 0;
		CurSelFightDiff = 0;
		LastFightDiff = 0;
		HadPass = false;
        IsHadSelectedAndFight = false;
		star = 0;
		LastFightTime = 0;
		StarMaxList = new List<int>();
		FightTimeMinList = new List<int>();
		// A default-constructed DateTime is DateTime.MinValue. Both times keep that value until
		// they are assigned or decoded.
		FightStartTime = new DateTime();
		FightEndTime = new DateTime();
        maxStar = 0;
        maxDiff = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(CurSelFightType);
		jEvt.Put(CurSelFightDiff);
		jEvt.Put(LastFightDiff);
		jEvt.Put(HadPass);
        jEvt.Put(IsHadSelectedAndFight);
		jEvt.Put(star);
		jEvt.Put(LastFightTime);
		// StarMaxList and FightTimeMinList each carry their own 16-bit count. Nothing here
		// requires the two lengths to match.
		jEvt.Put(System.Convert.ToInt16(StarMaxList.Count));
		foreach(var info in StarMaxList)
		{
			jEvt.Put(info);
		}
		jEvt.Put(System.Convert.ToInt16(FightTimeMinList.Count));
		foreach(var info in FightTimeMinList)
		{
			jEvt.Put(info);
		}
		// The two DateTime values and the two trailing ints come after both lists, so a reader
		// reaches them only after both list loops have finished.
		jEvt.Put(FightStartTime);
		jEvt.Put(FightEndTime);
        jEvt.Put(maxStar);
        jEvt.Put(maxDiff);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref CurSelFightType);
		jEvt.Get(ref CurSelFightDiff);
		jEvt.Get(ref LastFightDiff);
		jEvt.Get(ref HadPass);
        jEvt.Get(ref IsHadSelectedAndFight);
		jEvt.Get(ref star);
		jEvt.Get(ref LastFightTime);
		// The lists are read in the same order they were written: StarMaxList first, then
		// FightTimeMinList. Each is appended to, not cleared first.
		short countStarMaxList = 0;
		jEvt.Get(ref countStarMaxList);
		for (short i = 0; i < countStarMaxList; i++)
		{
			int item = 0;
			jEvt.Get(ref item);
			StarMaxList.Add(item);
		}
		short countFightTimeMinList = 0;
		jEvt.Get(ref countFightTimeMinList);
		for (short i = 0; i < countFightTimeMinList; i++)
		{
			int item = 0;
			jEvt.Get(ref item);
			FightTimeMinList.Add(item);
		}
		jEvt.Get(ref FightStartTime);
		jEvt.Get(ref FightEndTime);
        jEvt.Get(ref maxStar);
        jEvt.Get(ref maxDiff);
		return true;
	}
}

public class GetLabyrinthData_C2S : JClass.Structure 
{

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GetLabyrinthData_C2S() 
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

public class GetLabyrinthData_SC2 : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<LabyrinthData> LabyrinthList;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public GetLabyrinthData_SC2() 
	{
		LabyrinthList = new List<LabyrinthData>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(System.Convert.ToInt16(LabyrinthList.Count));
		foreach(var info in LabyrinthList)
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
			// The Structure-typed local satisfies Get's ref parameter, and the cast assumes Get
			// leaves a LabyrinthData in it.
			Structure item = new LabyrinthData();
			jEvt.Get(ref item);
			LabyrinthList.Add((LabyrinthData)item);
		}
		return true;
	}
}

public class StartBattleAboutLabyrinth_C2S : LJFightPrepareBase 
{
    /// <summary>
    /// 类型
    /// </summary>
    public int LabyType;
	/// <summary>
	/// 难度
	/// </summary>
	public int LabyDiff;
	public List<long> HeroList;
	
	public StartBattleAboutLabyrinth_C2S() 
	{
        LabyType = 0;
		LabyDiff = 0;
        HeroList = new List<long>();
	}
	
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The base class fields are written before LabyType, LabyDiff and the hero id list.
		// Deserialize calls base.Deserialize first for the same reason. The base method's return
		// value is ignored here.
		base.Serialize(jEvt);
        jEvt.Put(LabyType);
		jEvt.Put(LabyDiff);
		jEvt.Put(System.Convert.ToInt16(HeroList.Count));
		foreach(var info in HeroList)
		{
			jEvt.Put(info);
		}
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
        base.Deserialize(jEvt);
        jEvt.Get(ref LabyType);
		jEvt.Get(ref LabyDiff);
		short countHeroList = 0;
		jEvt.Get(ref countHeroList);
		// Hero ids are longs behind a 16-bit count. A count of zero or less leaves HeroList empty.
		for (short i = 0; i < countHeroList; i++)
		{
			long item = 0;
			jEvt.Get(ref item);
			HeroList.Add(item);
		}
		return true;
	}
}

public class StartBattleAboutLabyrinth_SC2 : LJFightPrepareResultBase 
{
	public List<long> HeroList;
    /// <summary>
    /// 当前关卡的状态和心源
    /// </summary>
    public LabyrinthData data;
    /// <summary>
    /// 战斗次数
    /// </summary>
    public int iGogi;

	public StartBattleAboutLabyrinth_SC2() 
	{
		HeroList = new List<long>();
        data = new LabyrinthData();
        iGogi = 0;
	}
	
    /// <summary>
    /// 序列化
    /// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The base layout comes first, then the hero list, then the nested LabyrinthData, and
		// iGogi last.
		base.Serialize(jEvt);
		jEvt.Put(System.Convert.ToInt16(HeroList.Count));
		foreach(var info in HeroList)
		{
			jEvt.Put(info);
		}
        jEvt.Put(data);
        jEvt.Put(iGogi);
		return true;
	}
	
    /// <summary>
    /// 反序列化
    /// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
        base.Deserialize(jEvt);
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			long item = 0;
			jEvt.Get(ref item);
			HeroList.Add(item);
		}
        // The field cannot be passed as ref Structure, so a Structure-typed local that refers to
        // the same LabyrinthData is handed to Get.
        Structure labyrinthData = data;
        jEvt.Get(ref labyrinthData);
        jEvt.Get(ref iGogi);
		return true;
	}
}

public class FinishBattleAboutLabyrinth_C2S : JClass.Structure 
{
	public bool Win;
	public int LabyType;
	public int LabyDiff;
	/// <summary>
	/// 本次关卡最快通关用了多少星星(星星越多，通关时间越短)
	/// </summary>
	public int star;
	/// <summary>
	/// 本次关卡最快通关所花的时间
	/// </summary>
	public int LastFightTime;

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public FinishBattleAboutLabyrinth_C2S() 
	{
		Win = false;
		LabyType = 0;
		LabyDiff = 0;
		star = 0;
		LastFightTime = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Five values are written in the fixed order Win, LabyType, LabyDiff, star, LastFightTime,
		// and Deserialize reads them back in that order.
		jEvt.Put(Win);
		jEvt.Put(LabyType);
		jEvt.Put(LabyDiff);
		jEvt.Put(star);
		jEvt.Put(LastFightTime);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref Win);
		jEvt.Get(ref LabyType);
		jEvt.Get(ref LabyDiff);
		jEvt.Get(ref star);
		jEvt.Get(ref LastFightTime);
		return true;
	}
}


public class FinishBattleAboutLabyrinth_SC2 : JClass.Structure 
{
    public bool Win;
    public int curWinLabyType;
	public int curWinLabyDiff;
	public JDropInfo DropInfo;
	public List<JClass.JMoneyInfo> resultMoneyInfo;
    /// <summary>
    /// 当前迷宫最新状态
    /// </summary>
    public LabyrinthData data;

    /// <summary>
    /// 协议实体类的构造函数
    /// </summary>
    public FinishBattleAboutLabyrinth_SC2() 
	{
		Win = false;
        curWinLabyType = 0;
		curWinLabyDiff = 0;
		DropInfo = new JDropInfo();
		resultMoneyInfo = new List<JClass.JMoneyInfo>();
        data = new LabyrinthData();
        // The field is declared below the constructor but initialised here, so Serialize finds an
        // object to write unless the field is later set to null.
        jAccountExpGogiInfo = new JClass.JAccountExpGogiInfo();
        
	}

    public JClass.JAccountExpGogiInfo jAccountExpGogiInfo;
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(Win);
        jEvt.Put(curWinLabyType);
		jEvt.Put(curWinLabyDiff);
		jEvt.Put(DropInfo);
		// The money list count is sent after DropInfo and before data, and the reader follows the
		// same sequence.
		jEvt.Put(System.Convert.ToInt16(resultMoneyInfo.Count));
		foreach(var info in resultMoneyInfo)
		{
			jEvt.Put(info);
		}
		jEvt.Put(data);
		// This is the final value in the message, written after the nested LabyrinthData.
		jEvt.Put(jAccountExpGogiInfo);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref Win);
        jEvt.Get(ref curWinLabyType);
        jEvt.Get(ref curWinLabyDiff);
		JClass.Structure dropInfo = DropInfo;
		jEvt.Get(ref dropInfo);
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			JClass.JMoneyInfo item = new JClass.JMoneyInfo();
			jEvt.Get(ref item);
			resultMoneyInfo.Add(item);
		}
		JClass.Structure labyrinthData = data;
		jEvt.Get(ref labyrinthData);
		// Unlike DropInfo and data, this field is passed to Get directly with its declared type,
		// without a Structure-typed local.
		jEvt.Get(ref jAccountExpGogiInfo);
		return true;
	}
}
