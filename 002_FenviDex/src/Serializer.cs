using System;
using System.Collections.Generic;

/// <summary>
/// One hero's state on the guild map: id, HP rate and revive count, written and read in that order.
/// </summary>
public class GuildMapHeroInfo : JClass.Structure
{
		public long HeroUId;
		public float HPRate;
		public int AlreadyReviveNum;
		
		public GuildMapHeroInfo()
		{
			HeroUId = 0;
			HPRate = 0;
			AlreadyReviveNum = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(HeroUId);
			jEvt.Put(HPRate);
			jEvt.Put(AlreadyReviveNum);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref HeroUId);
			jEvt.Get(ref HPRate);
			jEvt.Get(ref AlreadyReviveNum);
			return true;
		}
}

public class GuildMapHeroRevive_C2S : JClass.Structure
{
		public long HeroId;
		
		public GuildMapHeroRevive_C2S()
		{
			HeroId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(HeroId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref HeroId);
			return true;
		}
}

/// <summary>
/// Reply to a revive request, giving the hero's updated revive count and CurCubic after the revive.
/// </summary>
public class GuildMapHeroRevive_S2C : JClass.Structure
{
		public long HeroId;
		public int AlreadyReviveNum;
		public int CurCubic;
		
		public GuildMapHeroRevive_S2C()
		{
			HeroId = 0;
			AlreadyReviveNum = 0;
			CurCubic = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(HeroId);
			jEvt.Put(AlreadyReviveNum);
			jEvt.Put(CurCubic);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref HeroId);
			jEvt.Get(ref AlreadyReviveNum);
			jEvt.Get(ref CurCubic);
			return true;
		}
}

public class GuildMapWarStart_C2S : LJFightPrepareBase
{
		public int GuildDunId;
		
		public GuildMapWarStart_C2S()
		{
			GuildDunId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			// The base fields must be written first and read first; the peer reads in this same
			// order, so moving GuildDunId ahead of them shifts every later field.
			base.Serialize(jEvt);
			jEvt.Put(GuildDunId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			base.Deserialize(jEvt);
			jEvt.Get(ref GuildDunId);
			return true;
		}
}

public class GuildMapWarStart_S2C : LJFightPrepareResultBase
{
		public GuildMapInfo DunInfo;
		
		public GuildMapWarStart_S2C()
		{
			DunInfo = new GuildMapInfo();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			base.Serialize(jEvt);
			jEvt.Put((JClass.Structure)DunInfo);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			base.Deserialize(jEvt);
			{ JClass.Structure x = DunInfo; jEvt.Get(ref x); }
			return true;
		}
}

public class GuildMapWarEnd_C2S : LJFightFinishedBase
{
		public int GuildDunId;
		public Dictionary<long, float> dictUnitHP;
		public Dictionary<short, float> listEnemyHurt;
		
		public GuildMapWarEnd_C2S()
		{
			GuildDunId = 0;
			dictUnitHP = new Dictionary<long, float>();
			listEnemyHurt = new Dictionary<short, float>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			base.Serialize(jEvt);
			jEvt.Put(GuildDunId);
			// The count goes out as a 16-bit value; Convert.ToInt16 throws OverflowException above
			// 32767 entries, so the message cannot be written rather than being truncated.
			jEvt.Put(Convert.ToInt16(dictUnitHP.Count));
			foreach(KeyValuePair<long, float> kvp in dictUnitHP)
			{
				jEvt.Put(kvp.Key);
				jEvt.Put(kvp.Value);
			}
			
			// listEnemyHurt is a dictionary despite its name; its keys are written as 16-bit
			// values, matching the short read back in Deserialize.
			jEvt.Put(Convert.ToInt16(listEnemyHurt.Count));
			foreach(KeyValuePair<short, float> kvp in listEnemyHurt)
			{
				jEvt.Put(kvp.Key);
				jEvt.Put(kvp.Value);
			}
			
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			base.Deserialize(jEvt);
			jEvt.Get(ref GuildDunId);
			
			// Deserialize adds to dictUnitHP without clearing it, so reading into an object that
			// already holds entries merges the old ones with the new.
			short cnt_dictUnitHP = 0;
			jEvt.Get(ref cnt_dictUnitHP);
			// Entries are read back in the order they were written, key then value, and a repeated
			// key overwrites the earlier value instead of throwing.
			for(short i = 0; i < cnt_dictUnitHP; ++i)
			{
				long tmpKey_dictUnitHP = 0;
				jEvt.Get(ref tmpKey_dictUnitHP);
				float tmpValue_dictUnitHP = 0;
				jEvt.Get(ref tmpValue_dictUnitHP);
				dictUnitHP[tmpKey_dictUnitHP] = tmpValue_dictUnitHP;
			}
			
			short cnt_listEnemyHurt = 0;
			jEvt.Get(ref cnt_listEnemyHurt);
			for(short i = 0; i < cnt_listEnemyHurt; ++i)
			{
				short tmpKey_listEnemyHurt = 0;
				jEvt.Get(ref tmpKey_listEnemyHurt);
				float tmpValue_listEnemyHurt = 0;
				jEvt.Get(ref tmpValue_listEnemyHurt);
				listEnemyHurt[tmpKey_listEnemyHurt] = tmpValue_listEnemyHurt;
			}
			
			return true;
		}
}

/// <summary>
/// This reply carries no fields; receiving it is the whole signal, and both methods write and read
/// nothing.
/// </summary>
public class GuildMapWarEnd_S2C : JClass.Structure
{
		
		public GuildMapWarEnd_S2C()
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

public class GuildGetOptMsg_C2S : JClass.Structure
{
		
		public GuildGetOptMsg_C2S()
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

public class GuildGetOptMsg_S2C : JClass.Structure
{
		public List<string> OptMsgs;
		
		public GuildGetOptMsg_S2C()
		{
			OptMsgs = new List<string>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			// Every list in these messages is prefixed by a 16-bit count; a negative or zero count
			// read back leaves the list unchanged, since the loop does not run.
			jEvt.Put(Convert.ToInt16(OptMsgs.Count));
			foreach(var OptMsgs0 in OptMsgs)
			{
				jEvt.Put(OptMsgs0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			short cnt_OptMsgs = 0;
			jEvt.Get(ref cnt_OptMsgs);
			// Strings are appended to OptMsgs, so a reused message keeps any strings from an
			// earlier read.
			for(short i = 0; i < cnt_OptMsgs; ++i)
			{
				string OptMsgs0 = string.Empty;
				jEvt.Get(ref OptMsgs0);
				OptMsgs.Add(OptMsgs0);
			}
			return true;
		}
}

public class GuildImpeach_C2S : JClass.Structure
{
		public long OldMasterId;
		
		public GuildImpeach_C2S()
		{
			OldMasterId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(OldMasterId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref OldMasterId);
			return true;
		}
}

public class GuildImpeach_S2C : JClass.Structure
{
		public long OldMasterId;
		
		public GuildImpeach_S2C()
		{
			OldMasterId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(OldMasterId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref OldMasterId);
			return true;
		}
}

public class GuildTaskGetTeamList_C2S : JClass.Structure
{
		
		public GuildTaskGetTeamList_C2S()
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

public class GuildTaskGetTeamList_S2C : JClass.Structure
{
		public List<LJGuildTaskTeamInfo> TeamInfos;
		
		public GuildTaskGetTeamList_S2C()
		{
			TeamInfos = new List<LJGuildTaskTeamInfo>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(Convert.ToInt16(TeamInfos.Count));
			foreach(var TeamInfos0 in TeamInfos)
			{
				jEvt.Put((JClass.Structure)TeamInfos0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			short cnt_TeamInfos = 0;
			jEvt.Get(ref cnt_TeamInfos);
			for(short i = 0; i < cnt_TeamInfos; ++i)
			{
				// A fresh LJGuildTaskTeamInfo is created for each entry and filled through the
				// base-type reference, then cast back; the cast succeeds only if Get keeps or
				// returns that same type.
				JClass.Structure TeamInfos0 = new LJGuildTaskTeamInfo();
				jEvt.Get(ref TeamInfos0);
				TeamInfos.Add((LJGuildTaskTeamInfo)TeamInfos0);
			}
			return true;
		}
}

/// <summary>
/// Field order here defines the wire layout for a team entry; TaskType is a single byte on both
/// sides, so changing its type changes the size of every entry.
/// </summary>
public class LJGuildTaskTeamInfo : JClass.Structure
{
		public long TeamId;
		public byte TaskType;
		public int TeamIcon;
		public string TeamName;
		public int NumberCount;
		public bool IsComplete;
		
		public LJGuildTaskTeamInfo()
		{
			TeamId = 0;
			TaskType = 0;
			TeamIcon = 0;
			TeamName = string.Empty;
			NumberCount = 0;
			IsComplete = false;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(TeamId);
			jEvt.Put(TaskType);
			jEvt.Put(TeamIcon);
			jEvt.Put(TeamName);
			jEvt.Put(NumberCount);
			jEvt.Put(IsComplete);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref TeamId);
			jEvt.Get(ref TaskType);
			jEvt.Get(ref TeamIcon);
			jEvt.Get(ref TeamName);
			jEvt.Get(ref NumberCount);
			jEvt.Get(ref IsComplete);
			return true;
		}
}

public class GuildTaskGetMyTeamInfo_C2S : JClass.Structure
{
		
		public GuildTaskGetMyTeamInfo_C2S()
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

public class GuildTaskGetMyTeamInfo_S2C : JClass.Structure
{
		public List<LJGuildTaskMemberInfo> MemberInfos;
		
		public GuildTaskGetMyTeamInfo_S2C()
		{
			MemberInfos = new List<LJGuildTaskMemberInfo>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(Convert.ToInt16(MemberInfos.Count));
			foreach(var MemberInfos0 in MemberInfos)
			{
				jEvt.Put((JClass.Structure)MemberInfos0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			short cnt_MemberInfos = 0;
			jEvt.Get(ref cnt_MemberInfos);
			for(short i = 0; i < cnt_MemberInfos; ++i)
			{
				JClass.Structure MemberInfos0 = new LJGuildTaskMemberInfo();
				jEvt.Get(ref MemberInfos0);
				MemberInfos.Add((LJGuildTaskMemberInfo)MemberInfos0);
			}
			return true;
		}
}

/// <summary>
/// One member's task state; the unit list sits between IsCaptain and BossId on the wire, so its
/// count and entries must be read at exactly that point.
/// </summary>
public class LJGuildTaskMemberInfo : JClass.Structure
{
		public long AccountId;
		public long TeamId;
		public byte TaskType;
		public string Name;
		public bool IsCaptain;
		public List<LJGuildTaskUnit> UnitList;
		
			
	public int BossId;
	public bool IsComplete;
	public DateTime TaskEndTime;
	
		
		public LJGuildTaskMemberInfo()
		{
			AccountId = 0;
			TeamId = 0;
			TaskType = 0;
			Name = string.Empty;
			IsCaptain = false;
			UnitList = new List<LJGuildTaskUnit>();
			BossId = 0;
			IsComplete = false;
			// A default DateTime is used until the value is read from the buffer.
			TaskEndTime = new DateTime();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(AccountId);
			jEvt.Put(TeamId);
			jEvt.Put(TaskType);
			jEvt.Put(Name);
			jEvt.Put(IsCaptain);
			jEvt.Put(Convert.ToInt16(UnitList.Count));
			foreach(var UnitList0 in UnitList)
			{
				jEvt.Put((JClass.Structure)UnitList0);
			}
			jEvt.Put(BossId);
			jEvt.Put(IsComplete);
			// TaskEndTime is written as a DateTime directly; both sides must agree on how the
			// buffer encodes it.
			jEvt.Put(TaskEndTime);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref AccountId);
			jEvt.Get(ref TeamId);
			jEvt.Get(ref TaskType);
			jEvt.Get(ref Name);
			jEvt.Get(ref IsCaptain);
			short cnt_UnitList = 0;
			jEvt.Get(ref cnt_UnitList);
			for(short i = 0; i < cnt_UnitList; ++i)
			{
				JClass.Structure UnitList0 = new LJGuildTaskUnit();
				jEvt.Get(ref UnitList0);
				UnitList.Add((LJGuildTaskUnit)UnitList0);
			}
			jEvt.Get(ref BossId);
			jEvt.Get(ref IsComplete);
			jEvt.Get(ref TaskEndTime);
			return true;
		}
}

public class LJGuildTaskUnit : JClass.Structure
{
		public int ConfigId;
		public int Level;
		
		public LJGuildTaskUnit()
		{
			ConfigId = 0;
			Level = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(ConfigId);
			jEvt.Put(Level);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref ConfigId);
			jEvt.Get(ref Level);
			return true;
		}
}

public class GuildTaskPublish_C2S : JClass.Structure
{
		public byte TaskType;
		
		public GuildTaskPublish_C2S()
		{
			TaskType = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(TaskType);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref TaskType);
			return true;
		}
}

public class GuildTaskPublish_S2C : JClass.Structure
{
		public LJGuildTaskMemberInfo MemberInfo;
		public List<JClass.JMoneyInfo> MoneyInfos;
		
		public GuildTaskPublish_S2C()
		{
			MemberInfo = new LJGuildTaskMemberInfo();
			MoneyInfos = new List<JClass.JMoneyInfo>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put((JClass.Structure)MemberInfo);
			jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
			foreach(var MoneyInfos0 in MoneyInfos)
			{
				// Money entries are put without the cast to JClass.Structure used for other nested
				// types, so they go through whatever Put overload matches JClass.JMoneyInfo.
				jEvt.Put(MoneyInfos0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			{ JClass.Structure x = MemberInfo; jEvt.Get(ref x); }
			
			short cnt_MoneyInfos = 0;
			jEvt.Get(ref cnt_MoneyInfos);
			for(short i = 0; i < cnt_MoneyInfos; ++i)
			{
				var MoneyInfos0 = new JClass.JMoneyInfo();
				jEvt.Get(ref MoneyInfos0);
				MoneyInfos.Add(MoneyInfos0);
			}
			return true;
		}
}

public class GuildTaskJoinTeam_C2S : JClass.Structure
{
		public long TeamId;
		
		public GuildTaskJoinTeam_C2S()
		{
			TeamId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(TeamId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref TeamId);
			return true;
		}
}

public class GuildTaskJoinTeam_S2C : JClass.Structure
{
		public long TeamId;
		public List<LJGuildTaskMemberInfo> MemberInfos;
		
		public GuildTaskJoinTeam_S2C()
		{
			TeamId = 0;
			MemberInfos = new List<LJGuildTaskMemberInfo>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(TeamId);
			jEvt.Put(Convert.ToInt16(MemberInfos.Count));
			foreach(var MemberInfos0 in MemberInfos)
			{
				jEvt.Put((JClass.Structure)MemberInfos0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref TeamId);
			short cnt_MemberInfos = 0;
			jEvt.Get(ref cnt_MemberInfos);
			for(short i = 0; i < cnt_MemberInfos; ++i)
			{
				JClass.Structure MemberInfos0 = new LJGuildTaskMemberInfo();
				jEvt.Get(ref MemberInfos0);
				MemberInfos.Add((LJGuildTaskMemberInfo)MemberInfos0);
			}
			return true;
		}
}

public class GuildTaskExitTeam_C2S : JClass.Structure
{
		public long TeamId;
		public bool IsInitiative;
		
		public GuildTaskExitTeam_C2S()
		{
			TeamId = 0;
			IsInitiative = false;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(TeamId);
			// IsInitiative is one bool after the team id; the receiver reads both in this order.
			jEvt.Put(IsInitiative);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref TeamId);
			jEvt.Get(ref IsInitiative);
			return true;
		}
}

public class GuildTaskExitTeam_S2C : JClass.Structure
{
		public long TeamId;
		
		public GuildTaskExitTeam_S2C()
		{
			TeamId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(TeamId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref TeamId);
			return true;
		}
}

public class GuildGetWelfareShopInfo_C2S : JClass.Structure
{
		
		public GuildGetWelfareShopInfo_C2S()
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

public class GuildGetWelfareShopInfo_S2C : JClass.Structure
{
		public List<LJGuildGoodsInfo> GoodsInfos;
		
		public GuildGetWelfareShopInfo_S2C()
		{
			GoodsInfos = new List<LJGuildGoodsInfo>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(Convert.ToInt16(GoodsInfos.Count));
			foreach(var GoodsInfos0 in GoodsInfos)
			{
				jEvt.Put((JClass.Structure)GoodsInfos0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			short cnt_GoodsInfos = 0;
			jEvt.Get(ref cnt_GoodsInfos);
			for(short i = 0; i < cnt_GoodsInfos; ++i)
			{
				JClass.Structure GoodsInfos0 = new LJGuildGoodsInfo();
				jEvt.Get(ref GoodsInfos0);
				GoodsInfos.Add((LJGuildGoodsInfo)GoodsInfos0);
			}
			return true;
		}
}

public class LJGuildGoodsInfo : JClass.Structure
{
		public int GoodsId;
		public int Num;
		
		public LJGuildGoodsInfo()
		{
			GoodsId = 0;
			Num = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(GoodsId);
			jEvt.Put(Num);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref GoodsId);
			jEvt.Get(ref Num);
			return true;
		}
}

public class GuildBuyWelfareGift_C2S : JClass.Structure
{
		public int GoodsId;
		
		public GuildBuyWelfareGift_C2S()
		{
			GoodsId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(GoodsId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref GoodsId);
			return true;
		}
}

public class GuildBuyWelfareGift_S2C : JClass.Structure
{
		public LJGuildGoodsInfo GoodsInfo;
		public List<JClass.JMoneyInfo> MoneyInfos;
		
		public GuildBuyWelfareGift_S2C()
		{
			GoodsInfo = new LJGuildGoodsInfo();
			MoneyInfos = new List<JClass.JMoneyInfo>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put((JClass.Structure)GoodsInfo);
			jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
			foreach(var MoneyInfos0 in MoneyInfos)
			{
				jEvt.Put(MoneyInfos0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			{ JClass.Structure x = GoodsInfo; jEvt.Get(ref x); }
			
			short cnt_MoneyInfos = 0;
			jEvt.Get(ref cnt_MoneyInfos);
			for(short i = 0; i < cnt_MoneyInfos; ++i)
			{
				var MoneyInfos0 = new JClass.JMoneyInfo();
				jEvt.Get(ref MoneyInfos0);
				MoneyInfos.Add(MoneyInfos0);
			}
			return true;
		}
}

/// <summary>
/// Guardian goddess status shared by the info reply; the three ints must stay in this order on both
/// sides.
/// </summary>
public class LJGuardianGoddessInfo : JClass.Structure
{
		public int RemainNum;
		public int HardLevel;
		public int DunId;
		
		public LJGuardianGoddessInfo()
		{
			RemainNum = 0;
			HardLevel = 0;
			DunId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(RemainNum);
			jEvt.Put(HardLevel);
			jEvt.Put(DunId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref RemainNum);
			jEvt.Get(ref HardLevel);
			jEvt.Get(ref DunId);
			return true;
		}
}

public class LJGuardianGoddessInfo_C2S : JClass.Structure
{
		
		public LJGuardianGoddessInfo_C2S()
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

public class LJGuardianGoddessInfo_S2C : JClass.Structure
{
		public LJGuardianGoddessInfo Info;
		public int LastFightLevel;
		
		public LJGuardianGoddessInfo_S2C()
		{
			Info = new LJGuardianGoddessInfo();
			LastFightLevel = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put((JClass.Structure)Info);
			jEvt.Put(LastFightLevel);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			{ JClass.Structure x = Info; jEvt.Get(ref x); }
			
			jEvt.Get(ref LastFightLevel);
			return true;
		}
}

public class LJGuardianGoddessStart_Req : LJFightPrepareBase
{
		public int DunId;
		
		public LJGuardianGoddessStart_Req()
		{
			DunId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			base.Serialize(jEvt);
			jEvt.Put(DunId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			base.Deserialize(jEvt);
			jEvt.Get(ref DunId);
			return true;
		}
}

public class LJGuardianGoddessStart_Ack : LJFightPrepareResultBase
{
		public int RemainNum;
		public int DunId;
		
		public LJGuardianGoddessStart_Ack()
		{
			RemainNum = 0;
			DunId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			base.Serialize(jEvt);
			jEvt.Put(RemainNum);
			jEvt.Put(DunId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			base.Deserialize(jEvt);
			jEvt.Get(ref RemainNum);
			jEvt.Get(ref DunId);
			return true;
		}
}

public class LJGuardianGoddessFinish_Req : LJFightFinishedBase
{
		public int Points;
		public int Times;
		public int DunId;
		
		public LJGuardianGoddessFinish_Req()
		{
			Points = 0;
			Times = 0;
			DunId = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			base.Serialize(jEvt);
			jEvt.Put(Points);
			jEvt.Put(Times);
			jEvt.Put(DunId);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			base.Deserialize(jEvt);
			jEvt.Get(ref Points);
			jEvt.Get(ref Times);
			jEvt.Get(ref DunId);
			return true;
		}
}

/// <summary>
/// Result of a guardian goddess run; an empty drop or money list still writes its zero count.
/// </summary>
public class LJGuardianGoddessFinish_Ack : JClass.Structure
{
		public bool IsHardUp;
		public bool IsPass;
		public List<JDropInfo> DropInfo;
		public int maxProcess;
		/// <summary>
		/// Each element is itself a list of money entries, written by one Put per inner list; the
		/// outer count is the only prefix written here.
		/// </summary>
		public List<List<JClass.JMoneyInfo>> MoneyInfo;
		
		public LJGuardianGoddessFinish_Ack()
		{
			IsHardUp = false;
			IsPass = false;
			DropInfo = new List<JDropInfo>();
			maxProcess = 0;
			MoneyInfo = new List<List<JClass.JMoneyInfo>>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(IsHardUp);
			jEvt.Put(IsPass);
			// Drop list, then maxProcess, then the nested money lists: the receiver depends on
			// this exact sequence.
			jEvt.Put(Convert.ToInt16(DropInfo.Count));
			foreach(var DropInfo0 in DropInfo)
			{
				// Drop entries are put without a cast but read back as JClass.Structure instances
				// of JDropInfo, so both paths must produce the same bytes.
				jEvt.Put(DropInfo0);
			}
			jEvt.Put(maxProcess);
			jEvt.Put(Convert.ToInt16(MoneyInfo.Count));
			foreach(var MoneyInfo0 in MoneyInfo)
			{
				jEvt.Put(MoneyInfo0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref IsHardUp);
			jEvt.Get(ref IsPass);
			short cnt_DropInfo = 0;
			jEvt.Get(ref cnt_DropInfo);
			for(short i = 0; i < cnt_DropInfo; ++i)
			{
				JClass.Structure DropInfo0 = new JDropInfo();
				jEvt.Get(ref DropInfo0);
				DropInfo.Add((JDropInfo)DropInfo0);
			}
			jEvt.Get(ref maxProcess);
			short cnt_MoneyInfo = 0;
			jEvt.Get(ref cnt_MoneyInfo);
			for(short i = 0; i < cnt_MoneyInfo; ++i)
			{
				var MoneyInfo0 = new List<JClass.JMoneyInfo>();
				// Each inner list is read by a single Get call into a new empty list, mirroring
				// the single Put per inner list on the writing side.
				jEvt.Get(ref MoneyInfo0);
				MoneyInfo.Add(MoneyInfo0);
			}
			return true;
		}
}

public class LJDunGoddessUpHard_Req : JClass.Structure
{
		
		public LJDunGoddessUpHard_Req()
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

public class LJDunGoddessUpHard_Ack : JClass.Structure
{
		public int CurHardLevel;
		
		public LJDunGoddessUpHard_Ack()
		{
			CurHardLevel = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(CurHardLevel);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref CurHardLevel);
			return true;
		}
}

public class LJDunGoddessRankList_C2S : JClass.Structure
{
		public int lvSection;
		
		public LJDunGoddessRankList_C2S()
		{
			lvSection = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(lvSection);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref lvSection);
			return true;
		}
}

public class LJDunGoddessRankList_S2C : JClass.Structure
{
		public List<EvilRankInfo> list;
		public int myrank;
		public int mypoints;
		public int mytime;
		public int preRank;
		public int preLevel;
		public bool preIsGet;
		
		public LJDunGoddessRankList_S2C()
		{
			list = new List<EvilRankInfo>();
			myrank = 0;
			mypoints = 0;
			mytime = 0;
			preRank = 0;
			preLevel = 0;
			preIsGet = false;
		}
		
		/// <summary>
		/// The ranking entries come first, followed by the caller's own rank, points, time and the
		/// previous-period fields in fixed order.
		/// </summary>
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(Convert.ToInt16(list.Count));
			foreach(var rankInfo in list)
			{
				jEvt.Put((JClass.Structure)rankInfo);
			}
			jEvt.Put(myrank);
			jEvt.Put(mypoints);
			jEvt.Put(mytime);
			jEvt.Put(preRank);
			jEvt.Put(preLevel);
			jEvt.Put(preIsGet);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			short cnt_list = 0;
			jEvt.Get(ref cnt_list);
			for(short i = 0; i < cnt_list; ++i)
			{
				JClass.Structure rankInfo = new EvilRankInfo();
				jEvt.Get(ref rankInfo);
				list.Add((EvilRankInfo)rankInfo);
			}
			jEvt.Get(ref myrank);
			jEvt.Get(ref mypoints);
			jEvt.Get(ref mytime);
			jEvt.Get(ref preRank);
			jEvt.Get(ref preLevel);
			jEvt.Get(ref preIsGet);
			return true;
		}
}

public class LJDunGoddessGetReward_C2S : JClass.Structure
{
		public int rank;
		public int ranklv;
		
		public LJDunGoddessGetReward_C2S()
		{
			rank = 0;
			ranklv = 0;
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Put(rank);
			jEvt.Put(ranklv);
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			jEvt.Get(ref rank);
			jEvt.Get(ref ranklv);
			return true;
		}
}

public class LJDunGoddessGetReward_S2C : JClass.Structure
{
		public JDropInfo jResultDropInfo;
		public List<JClass.JMoneyInfo> listResultMoneyInfo;
		
		public LJDunGoddessGetReward_S2C()
		{
			jResultDropInfo = new JDropInfo();
			listResultMoneyInfo = new List<JClass.JMoneyInfo>();
		}
		
		public override bool Serialize(JEvtSys.JEventBuff jEvt)
		{
			// The drop info is put directly but read back through a JClass.Structure temporary
			// into the existing instance, so jResultDropInfo must not be null when deserializing.
			jEvt.Put(jResultDropInfo);
			jEvt.Put(Convert.ToInt16(listResultMoneyInfo.Count));
			foreach(var listResultMoneyInfo0 in listResultMoneyInfo)
			{
				jEvt.Put(listResultMoneyInfo0);
			}
			return true;
		}
		
		public override bool Deserialize(JEvtSys.JEventBuff jEvt)
		{
			{ JClass.Structure x = jResultDropInfo; jEvt.Get(ref x); }
			
			short cnt_listResultMoneyInfo = 0;
			jEvt.Get(ref cnt_listResultMoneyInfo);
			for(short i = 0; i < cnt_listResultMoneyInfo; ++i)
			{
				var listResultMoneyInfo0 = new JClass.JMoneyInfo();
				jEvt.Get(ref listResultMoneyInfo0);
				listResultMoneyInfo.Add(listResultMoneyInfo0);
			}
			return true;
		}
}

public class DunGoddessClearData_C2S : JClass.Structure
{
		
		public DunGoddessClearData_C2S()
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

public class DunGoddessClearData_S2C : JClass.Structure
{
		
		public DunGoddessClearData_S2C()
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
