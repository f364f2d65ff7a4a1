/*
 * Defines the team boss messages, all encoded field by field into a JEventBuff. They cover info
 * and invite-list requests and replies, a random-award request and reply, and a standalone award
 * record. The info reply carries a dictionary keyed by int, sent as a 16-bit count followed by key
 * and value pairs and rebuilt on read. Nested Structures such as TeamBossInfo and
 * TeamBossInviteInfo are written with Put and read with Get. Every Deserialize must consume values
 * in the same order its Serialize produced them.
 */
using System.Collections.Generic;
using JEvtSys;
using System;
using JClass;

/// <summary>
/// 获取boss信息
/// </summary>
public class TeamBossGetInfos_C2S : JClass.Structure 
{

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossGetInfos_C2S() 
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

/// <summary>
/// 获取boss信息 key为TeamBossWorldLevel（世界等级）
/// </summary>
public class TeamBossGetInfos_S2C : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public Dictionary<int, TeamBossInfo> TeamBossInfos;
	public int CurrentNum;
	/// <summary>
	/// 可邀请的账号id
	/// </summary>
	public List<long> UnitIds;
	public DateTime LastRefreshTime;
	/// <summary>
	/// 已进入次数
	/// </summary>
	public int EnterNum;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossGetInfos_S2C() 
	{
		TeamBossInfos = new Dictionary<int, TeamBossInfo>();
		CurrentNum = 0;
		UnitIds = new List<long>();
		LastRefreshTime = new DateTime();
		EnterNum = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// The dictionary is sent as a count followed by key and value pairs, in Dictionary
		// enumeration order. The reader rebuilds entries by key, so it does not depend on that
		// order.
		jEvt.Put(System.Convert.ToInt16(TeamBossInfos.Count));
		foreach(var item in TeamBossInfos)
		{
			jEvt.Put(item.Key);
			jEvt.Put(item.Value);
		}
		// CurrentNum follows the dictionary, then the count-prefixed UnitIds, then LastRefreshTime
		// and EnterNum.
		jEvt.Put(CurrentNum);
		jEvt.Put(System.Convert.ToInt16(UnitIds.Count));
		foreach(var info in UnitIds)
		{
			jEvt.Put(info);
		}
		jEvt.Put(LastRefreshTime);
		jEvt.Put(EnterNum);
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
			int teamBossWorldLevel = 0;
			jEvt.Get(ref teamBossWorldLevel);
			Structure item = new TeamBossInfo();
			jEvt.Get(ref item);
			// Indexer assignment overwrites a repeated key instead of throwing as Add would. For
			// example, pairs (5,A) and (5,B) leave a single entry, 5→B.
			TeamBossInfos[teamBossWorldLevel] = (TeamBossInfo)item;
		}
		jEvt.Get(ref CurrentNum);
		short countUnitIds = 0;
		jEvt.Get(ref countUnitIds);
		for (short i = 0; i < countUnitIds; i++)
		{
			long item = 0;
			jEvt.Get(ref item);
			UnitIds.Add(item);
		}
		// These two values are read last, after both the dictionary and the UnitIds loop have been
		// consumed.
		jEvt.Get(ref LastRefreshTime);
		jEvt.Get(ref EnterNum);
		return true;
	}
}

public class TeamBossInfo : JClass.Structure
{
	public int TeamDunId;
	public int WarStar;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossInfo() 
	{
		TeamDunId = 0;
		WarStar = 0;
		// Type is declared below the constructor but is still the third value written and read.
		Type = 0;
	}
	
	public int Type;

	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(TeamDunId);
		jEvt.Put(WarStar);
		jEvt.Put(Type);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref TeamDunId);
		jEvt.Get(ref WarStar);
		jEvt.Get(ref Type);
		return true;
	}
}

/// <summary>
/// 获取boss邀请信息
/// </summary>
public class TeamBossGetInviteInfos_C2S : JClass.Structure 
{
	/// <summary>
	/// 信息类型(1：默认，2：刷新，3：查找)
	/// </summary>
	public int InfoType;

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossGetInviteInfos_C2S() 
	{
		InfoType = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// InfoType is sent exactly as set. The constructor default is 0.
		jEvt.Put(InfoType);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref InfoType);
		return true;
	}
}

/// <summary>
/// 获取boss邀请信息
/// </summary>
public class TeamBossGetInviteInfos_S2C : JClass.Structure 
{
	/// <summary>
	/// 信息类型
	/// </summary>
	public int InfoType;
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public List<TeamBossInviteInfo> InviteInfos;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossGetInviteInfos_S2C() 
	{
		InfoType = 0;
		InviteInfos = new List<TeamBossInviteInfo>();
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// InfoType comes first, followed by the count-prefixed TeamBossInviteInfo records.
		jEvt.Put(InfoType);
		jEvt.Put(System.Convert.ToInt16(InviteInfos.Count));
		foreach(var info in InviteInfos)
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
		jEvt.Get(ref InfoType);
		short count = 0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			Structure item = new TeamBossInviteInfo();
			jEvt.Get(ref item);
			InviteInfos.Add((TeamBossInviteInfo)item);
		}
		return true;
	}
}

public class TeamBossInviteInfo : JClass.Structure
{
	public long AccountId;
	public int Exp;
	public string CharName;
	public int VipRank;
	public int IconId;
	public int HeroStar;
	public int BattleScore;

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossInviteInfo() 
	{
		AccountId = 0;
		Exp = 0;
		// CharName starts as an empty string rather than null, so Put always receives a string
		// unless the field is reassigned.
		CharName = string.Empty;
		VipRank = 0;
		IconId = 0;
		HeroStar = 0;
		BattleScore = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Seven values are written in a fixed order: the long id, ints, and CharName in third
		// place. Deserialize mirrors that order.
		jEvt.Put(AccountId);
		jEvt.Put(Exp);
		jEvt.Put(CharName);
		jEvt.Put(VipRank);
		jEvt.Put(IconId);
		jEvt.Put(HeroStar);
		jEvt.Put(BattleScore);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref AccountId);
		jEvt.Get(ref Exp);
		jEvt.Get(ref CharName);
		jEvt.Get(ref VipRank);
		jEvt.Get(ref IconId);
		jEvt.Get(ref HeroStar);
		jEvt.Get(ref BattleScore);
		return true;
	}
}

/// <summary>
/// 获取抽奖
/// </summary>
public class TeamBossGetRandomAward_C2S : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public int TeamDunId;
	public int RandomNum;

	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossGetRandomAward_C2S() 
	{
		TeamDunId = 0;
		RandomNum = 0;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// Two ints are written in the order TeamDunId, RandomNum.
		jEvt.Put(TeamDunId);
		jEvt.Put(RandomNum);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref TeamDunId);
		jEvt.Get(ref RandomNum);
		return true;
	}
}

/// <summary>
/// 获取抽奖
/// </summary>
public class TeamBossGetRandomAward_S2C : JClass.Structure 
{
	public int TeamDunId;
	public int RandomNum;
	public JDropInfo DropInfo;
	public JClass.JMoneyInfo MoneyInfo;
	public BagItemInfo Item;

	public TeamBossGetRandomAward_S2C() 
	{
		TeamDunId = 0;
		RandomNum = 0;
		DropInfo = new JDropInfo();
		MoneyInfo = new JClass.JMoneyInfo();
		Item = new BagItemInfo();
	}
	
	/// <summary>
	/// This reply carries one MoneyInfo rather than a list. It is written after DropInfo, and the
	/// BagItemInfo comes last.
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Put(TeamDunId);
		jEvt.Put(RandomNum);
		jEvt.Put(DropInfo);
		jEvt.Put(MoneyInfo);
		jEvt.Put(Item);
		return true;
	}
	
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref TeamDunId);
		jEvt.Get(ref RandomNum);
		JClass.Structure dropInfo = DropInfo;
		jEvt.Get(ref dropInfo);
		// MoneyInfo is passed to Get with its own type. DropInfo and Item instead go through
		// Structure-typed locals that refer to the field objects.
		jEvt.Get(ref MoneyInfo);
		JClass.Structure bagItem = Item;
		jEvt.Get(ref bagItem);
		return true;
	}
}

/// <summary>
/// Boss赠送的奖励
/// </summary>
public class TeamBossAward : JClass.Structure 
{
	/// <summary>
	/// 协议实体类(void)
	/// </summary>
	public int RandomNum;
	public string Reward;
	
	/// <summary>
	/// 协议实体类的构造函数
	/// </summary>
	public TeamBossAward() 
	{
		RandomNum = 0;
		Reward = string.Empty;
	}
	
	/// <summary>
	/// 协议实体类的序列化(void)
	/// </summary>
	public override bool Serialize(JEvtSys.JEventBuff jEvt) 
	{
		// An int and a string are written in that order, and Deserialize reads RandomNum before
		// Reward.
		jEvt.Put(RandomNum);
		jEvt.Put(Reward);
		return true;
	}
	
	/// <summary>
	/// 协议实体类的反序列化(void)
	/// </summary>
	public override bool Deserialize(JEvtSys.JEventBuff jEvt) 
	{
		jEvt.Get(ref RandomNum);
		jEvt.Get(ref Reward);
		return true;
	}
}
