/*
 * Defines the network messages for team (troop) play and a few match, ranking and lookup requests.
 * Each one is a Structure subclass: Serialize writes its fields into a JEventBuff with Put, and
 * Deserialize reads them back with Get in exactly the same order. That order is the whole wire
 * format, so adding, removing or reordering a field on one side shifts every later field on the
 * other. Lists go out as an Int16 count followed by their entries. Nested records are read through
 * a Structure-typed local into an instance allocated beforehand. Every Serialize and Deserialize
 * shown returns true.
 */
using System;
using System.Collections.Generic;//需要使用泛型，所以引入该命名空间
using JClass;

/// <summary>
/// One team member's record. On the wire it is AccountId, IsCaption, UnitId, Level, NickName, the
/// units count and entries, isonline, GuildName, NobilityLv.
/// </summary>
public class TroopMemberInfo : Structure
{
    public long AccountId = 0; //账号Id
    public bool IsCaption = false;//队长标识
    public int UnitId = 0;//单位Id
    public int Level = 0;//当前玩家等级
    public string NickName = string.Empty;//昵称
    /// <summary>
    /// Sent as an Int16 count followed by one int per entry. Deserialize appends to whatever the
    /// list already holds.
    /// </summary>
    public List<int> units = new List<int>();//如果是单人，就是0、1、2、3。如果是队伍，就是队伍内成员的ID
    public bool isonline = false;//是否在线
	public string GuildName = string.Empty;//军团名称
	public int NobilityLv = 0;//爵位等级

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(IsCaption);
        jEvt.Put(UnitId);
        jEvt.Put(Level);
        jEvt.Put(NickName);
        // Convert.ToInt16 throws OverflowException when Count exceeds 32767. By then the earlier
        // fields are already in the buffer, so such a list can't be sent.
        jEvt.Put(Convert.ToInt16(units.Count));
        foreach (int u in units)
        {
            jEvt.Put(u);
        }
        jEvt.Put(isonline);
        jEvt.Put(GuildName);
        jEvt.Put(NobilityLv);

        return true;
    }
    /// <summary>
    /// Reads fields in the same order Serialize wrote them; no field can be skipped or moved.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref IsCaption);
        jEvt.Get(ref UnitId);
        jEvt.Get(ref Level);
        jEvt.Get(ref NickName);

        short count = 0;
        // The count arrives as a short. Zero or a negative value runs the loop zero times and
        // leaves units unchanged. A count of 3 reads the next three ints.
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            int unitEntry = 0;
            jEvt.Get(ref unitEntry);
            // Add does not clear earlier contents. Deserializing twice into one instance leaves
            // both sets of entries in the list.
            units.Add(unitEntry);
        }
        jEvt.Get(ref isonline);
        jEvt.Get(ref GuildName);
        jEvt.Get(ref NobilityLv);
        return true;
    }
}
/// <summary>
/// One team. The member list goes first, followed by the team-wide scalars.
/// </summary>
public class TroopInfo : Structure
{
    public List<TroopMemberInfo> list = new List<TroopMemberInfo>();
    public long TroopId = 0L; //队伍Id，也是队长的耀号
    public int TroopType = 0;//队伍类型
    public int MinLevel = 0;
    public int MaxLevel = 0;
    public bool Matching = false;//是否正在自动匹配中
	public bool isHadReqInList = false;

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // Same Int16 framing as the units list. More than 32767 members throws before the count is
        // written.
        jEvt.Put(Convert.ToInt16(list.Count));
        foreach(TroopMemberInfo t in list)
        {
            // Each member goes through the buffer's Structure overload of Put. Deserialize reads
            // it back with Get(ref Structure).
            jEvt.Put(t);
        }
        jEvt.Put(TroopId);
        jEvt.Put(TroopType);
        jEvt.Put(MinLevel);
        jEvt.Put(MaxLevel);
        jEvt.Put(Matching);
		jEvt.Put(isHadReqInList);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            // The local is typed Structure because a ref argument must match the parameter type
            // exactly. A fresh TroopMemberInfo is created each pass so every list entry is a
            // separate object, and it is cast back before being stored.
            Structure stru = new TroopMemberInfo();
            jEvt.Get(ref stru);
            list.Add((TroopMemberInfo)stru);
        }

        jEvt.Get(ref TroopId);
        jEvt.Get(ref TroopType);
        jEvt.Get(ref MinLevel);
        jEvt.Get(ref MaxLevel);
        jEvt.Get(ref Matching);
		jEvt.Get(ref isHadReqInList);
        return true;
    }
}
#region 请求队伍列表
/// <summary>
/// Asks for the teams of one type. The reply is GetTroopList_S2C.
/// </summary>
public class GetTroopList_C2S : Structure
{
    public int TroopType = 0;//队伍类型

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopType);
        return true;
    }
}
/// <summary>
/// Wire order is TroopType, the Int16-framed list of TroopInfo, then the two waiting counts.
/// </summary>
public class GetTroopList_S2C : Structure
{
    public int TroopType = 0;//队伍类型
    public List<TroopInfo> list = new List<TroopInfo>();
    public int WaitCaptionCount = 0;//在找队长的玩家数
    public int WaitMembercount = 0;//在找队员的玩家数，队伍列表是排除了等级不符合或者队伍人多于4人的情况的。此值是显示在界面上的数量值。
    
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopType);
        jEvt.Put(Convert.ToInt16(list.Count));
        foreach (TroopInfo t in list)
        {
            jEvt.Put(t);
        }
        jEvt.Put(WaitCaptionCount);
        jEvt.Put(WaitMembercount);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopType);
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            // A new TroopInfo per entry, which itself reads its own member list through the same
            // framing.
            Structure stru = new TroopInfo();
            jEvt.Get(ref stru);
            list.Add((TroopInfo)stru);
        }
        jEvt.Get(ref WaitCaptionCount);
        jEvt.Get(ref WaitMembercount);
        return true;
    }
}
#endregion

#region 刷新等待队长、队员数量
/// <summary>
/// Request for the two waiting counts. The flag travels after TroopType.
/// </summary>
public class RefreshWaitCount_C2S : Structure
{
    public int TroopType = 0;//队伍类型
    public bool isReqForAutoMatch = false; //是否请求的自动匹配等待数量

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopType);
        jEvt.Put(isReqForAutoMatch);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopType);
        jEvt.Get(ref isReqForAutoMatch);
        return true;
    }
}
/// <summary>
/// Reply to RefreshWaitCount_C2S. Both counts come first, then the same flag field the request
/// carries.
/// </summary>
public class RefreshWaitCount_S2C : Structure
{
    public int WaitCaptionCount = 0;//在找队长的玩家数
    public int WaitMembercount = 0;//在找队员的玩家数
    public bool isReqForAutoMatch = false; //是否请求的自动匹配等待数量
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(WaitCaptionCount);
        jEvt.Put(WaitMembercount);
        jEvt.Put(isReqForAutoMatch);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref WaitCaptionCount);
        jEvt.Get(ref WaitMembercount);
        jEvt.Get(ref isReqForAutoMatch);
        return true;
    }
}
#endregion

#region 创建队伍
/// <summary>
/// Team creation request carrying only the type.
/// </summary>
public class CreateTroop_C2S : Structure
{
    public int TroopType = 0;//队伍类型

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopType);
        return true;
    }
}
/// <summary>
/// Reply carrying the resulting team. The constructor allocates info so Deserialize has an object
/// to fill.
/// </summary>
public class CreateTroop_S2C : Structure
{
    public TroopInfo info;
    public CreateTroop_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // stru is a copy of the info reference. If Get filled the existing object, info sees the
        // data. If Get assigned a new object to stru, info would keep the empty one.
        Structure stru = info;
        jEvt.Get(ref stru);
        return true;
    }
}
#endregion

#region 自动匹配队伍
/// <summary>
/// Starts or, with IsCancel set, stops automatic matching for one team type.
/// </summary>
public class AutoMatch_C2S : Structure
{
    public int TroopType = 0;//队伍类型
    public bool IsCancel = false; //是否取消自动匹配操作

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopType);
        jEvt.Put(IsCancel);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopType);
        jEvt.Get(ref IsCancel);
        return true;
    }
}
/// <summary>
/// The team record comes first and IsCancel last. The reader must consume all of info before the
/// flag.
/// </summary>
public class AutoMatch_S2C : Structure
{
    public TroopInfo info;
    public bool IsCancel = false;
    public AutoMatch_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        jEvt.Put(IsCancel);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure stru = info;
        jEvt.Get(ref stru);
        jEvt.Get(ref IsCancel);
        return true;
    }
}
#endregion

#region 申请加入队伍
/// <summary>
/// Join application naming a team by id and type.
/// </summary>
public class ApplyJoinTroop_C2S : Structure
{
    public long TroopId = 0L;
    public int TroopType = 0;//队伍类型

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopId);
        jEvt.Put(TroopType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopId);
        jEvt.Get(ref TroopType);
        return true;
    }
}
/// <summary>
/// Reply holding a TroopInfo, read through the same Structure-local pattern as CreateTroop_S2C.
/// </summary>
public class ApplyJoinTroop_S2C : Structure
{
    public TroopInfo info;
    public ApplyJoinTroop_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure stru = info;
        jEvt.Get(ref stru);
        return true;
    }
}
#endregion

#region 刷新队伍信息

/// <summary>
/// Wire order is troopId, TroopType, MinLevel, MaxLevel. Its lowercase troopId fills the slot that
/// other requests call TroopId.
/// </summary>
public class UpdateTroopInfo_C2S : Structure
{
    public long troopId = 0; //队伍Id
    public int TroopType = 0;//队伍类型
    public int MinLevel = 0;
    public int MaxLevel = 0;

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(troopId);
        jEvt.Put(TroopType);
        jEvt.Put(MinLevel);
        jEvt.Put(MaxLevel);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref troopId);
        jEvt.Get(ref TroopType);
        jEvt.Get(ref MinLevel);
        jEvt.Get(ref MaxLevel);
        return true;
    }
}
/// <summary>
/// Reply with the team record after the change.
/// </summary>
public class UpdateTroopInfo_S2C : Structure
{
    public TroopInfo info;
    public UpdateTroopInfo_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure stru = info;
        jEvt.Get(ref stru);
        return true;
    }
}
#endregion
#region 退出队伍
/// <summary>
/// Leave request naming the team.
/// </summary>
public class ExitTroop_C2S : Structure
{
    public long TroopId = 0L;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopId);
        return true;
    }
}
/// <summary>
/// Has no payload; both methods write and read nothing.
/// </summary>
public class ExitTroop_S2C : Structure
{
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
#endregion

#region 请求某队伍的等待成员列表
/// <summary>
/// One pending application. Its order differs from TroopMemberInfo: Level comes before UnitId, time
/// sits between NickName and GuildName, and there is no captain flag, unit list or online flag.
/// </summary>
public class TroopApplyInfo : Structure
{
    public long AccountId = 0; //账号Id
    public int Level = 0;//当前等级
    public int UnitId = 0;//单位Id
    public string NickName = string.Empty;//NickName
    /// <summary>
    /// Holds DateTime's default value until Deserialize reads the value sent through the buffer's
    /// DateTime overload.
    /// </summary>
    public DateTime time = new DateTime();//请求时间
	public string GuildName = string.Empty;//军团名称
	public int NobilityLv = 0;//爵位等级

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(Level);
        jEvt.Put(UnitId);
        jEvt.Put(NickName);
        jEvt.Put(time);
        jEvt.Put(GuildName);
        jEvt.Put(NobilityLv);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref Level);
        jEvt.Get(ref UnitId);
        jEvt.Get(ref NickName);
        jEvt.Get(ref time);
        jEvt.Get(ref GuildName);
        jEvt.Get(ref NobilityLv);
        return true;
    }
}
/// <summary>
/// Requests the pending applications of one team.
/// </summary>
public class GetApplyList_C2S : Structure
{
    public long TroopId = 0L;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopId);
        return true;
    }
}
/// <summary>
/// Int16-framed list of TroopApplyInfo. It throws past 32767 entries, and Deserialize appends to
/// the existing list.
/// </summary>
public class GetApplyList_S2C : Structure
{
    public List<TroopApplyInfo> list = new List<TroopApplyInfo>();
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(list.Count));
        foreach(TroopApplyInfo t in list)
        {
            jEvt.Put(t);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            Structure stru = new TroopApplyInfo();
            jEvt.Get(ref stru);
            list.Add((TroopApplyInfo)stru);
        }
        return true;
    }
}

#endregion

#region 同意申请
/// <summary>
/// Accepts the applicant whose account id is given.
/// </summary>
public class AgreeApply_C2S : Structure
{
    public long AccountId = 0;

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        return true;
    }
}
/// <summary>
/// Reply with the team record read into the preallocated info.
/// </summary>
public class AgreeApply_S2C : Structure
{
    public TroopInfo info;
    public AgreeApply_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure stru = info;
        jEvt.Get(ref stru);
        return true;
    }
}
#endregion

#region 拒绝申请
/// <summary>
/// Rejects the applicant whose account id is given; the reply below carries no data.
/// </summary>
public class RefuseApply_C2S : Structure
{
    public long AccountId = 0;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        return true;
    }
}
public class RefuseApply_S2C : Structure
{
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
#endregion
#region 清空申请
/// <summary>
/// Both directions of this message are empty, so the request names no team or account.
/// </summary>
public class ClearApplyList_C2S : Structure
{
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
public class ClearApplyList_S2C : Structure
{

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
#endregion
#region 玩家详细信息
/// <summary>
/// Asks for details about one account.
/// </summary>
public class GetTargetDetailInfo_C2S : Structure
{
    public long AccountId = 0;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        return true;
    }
}
/// <summary>
/// The reply carries only one string.
/// </summary>
public class GetTargetDetailInfo_S2C : Structure
{
    public  string GuildName = string.Empty;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GuildName);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GuildName);
        return true;
    }
}
#endregion

#region 队长踢走队员
/// <summary>
/// Wire order is the target AccountId, then TroopId, then TroopType. HandOverCaption_C2S uses the
/// same layout.
/// </summary>
public class KickTroop_C2S : Structure
{
    public long AccountId = 0;
    public long TroopId = 0L;
    public int TroopType = 0;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(TroopId);
        jEvt.Put(TroopType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref TroopId);
        jEvt.Get(ref TroopType);
        return true;
    }
}
/// <summary>
/// Reply with the team record after the removal.
/// </summary>
public class KickTroop_S2C : Structure
{
    public TroopInfo info;
    public KickTroop_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure stru = info;
        jEvt.Get(ref stru);
        return true;
    }
}
#endregion

#region 队长把称号转交给队友
/// <summary>
/// Same three fields and order as KickTroop_C2S. AccountId names the member who receives the role.
/// </summary>
public class HandOverCaption_C2S : Structure
{
    public long AccountId = 0;
    public long TroopId = 0L;
    public int TroopType = 0;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(TroopId);
        jEvt.Put(TroopType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref TroopId);
        jEvt.Get(ref TroopType);
        return true;
    }
}
/// <summary>
/// Reply with the updated team record, filled through the Structure local.
/// </summary>
public class HandOverCaption_S2C : Structure
{
    public TroopInfo info;
    public HandOverCaption_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure stru = info;
        jEvt.Get(ref stru);
        return true;
    }
}
#endregion

#region 通过好友邀请加入队伍
/// <summary>
/// Joins by invitation, using the same id-then-type layout as ApplyJoinTroop_C2S.
/// </summary>
public class FriendAgree_C2S : Structure
{
    public long TroopId = 0L;
    public int TroopType = 0;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopId);
        jEvt.Put(TroopType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopId);
        jEvt.Get(ref TroopType);
        return true;
    }
}
/// <summary>
/// Reply with the joined team's record.
/// </summary>
public class FriendAgree_S2C : Structure
{
    public TroopInfo info;
    public FriendAgree_S2C()
    {
        info = new TroopInfo();
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure stru = info;
        jEvt.Get(ref stru);
        return true;
    }
}
#endregion

#region 队长发起战斗应答
/// <summary>
/// Acceptance sent with only the team id.
/// </summary>
public class TroopFightAgree_C2S : Structure
{
    public long TroopId = 0L;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopId);
        return true;
    }
}
/// <summary>
/// Int16-framed list of TroopFightState. TroopFightState is declared further down, which C# allows.
/// </summary>
public class TroopFightAgree_S2C : Structure
{
    public List<TroopFightState> list = new List<TroopFightState>();//队员的状态
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(list.Count));
        foreach (TroopFightState t in list)
        {
            jEvt.Put(t);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            Structure stru = new TroopFightState();
            jEvt.Get(ref stru);
            list.Add((TroopFightState)stru);
        }
        return true;
    }
}

#endregion

#region 队长发起战斗拒绝
/// <summary>
/// Refusal sent with only the team id, the same layout as TroopFightAgree_C2S.
/// </summary>
public class TroopFightRefuse_C2S : Structure
{
    public long TroopId = 0L;

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopId);
        return true;
    }
}
/// <summary>
/// Same layout as TroopFightAgree_S2C, so the two replies are told apart only by message type, not
/// by their content.
/// </summary>
public class TroopFightRefuse_S2C : Structure
{
    public List<TroopFightState> list = new List<TroopFightState>();//队员的状态
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(list.Count));
        foreach (TroopFightState t in list)
        {
            jEvt.Put(t);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            Structure stru = new TroopFightState();
            jEvt.Get(ref stru);
            list.Add((TroopFightState)stru);
        }
        return true;
    }
}
#endregion

#region 队长确认战斗开始的第二次应答
/// <summary>
/// TroopId first, then the IsEndTime flag.
/// </summary>
public class TroopFightStart_C2S : Structure
{
    public long TroopId = 0L;
    public bool IsEndTime = false;//是否为结束时的发送

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TroopId);
        jEvt.Put(IsEndTime);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TroopId);
        jEvt.Get(ref IsEndTime);
        return true;
    }
}
/// <summary>
/// A single bool decides whether the fight may begin.
/// </summary>
public class TroopFightStart_S2C : Structure
{
    public bool CanGoFight = false;//是否可以开始战斗
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(CanGoFight);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref CanGoFight);
        return true;
    }
}
#endregion

#region 其他
/// <summary>
/// Pairs an account with an int state. No meaning for the state values is defined here.
/// </summary>
public class TroopFightState : Structure
{
    public long AccountId = 0;
    public int state = 0;
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(state);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref state);
        return true;
    }
}

/// <summary>
/// Per-member online and fighting flags, in the order AccountId, IsOnline, IsFighting.
/// </summary>
public class TroopMemberState : Structure
{
    public long AccountId = 0L;
    public bool IsOnline = false;
    public bool IsFighting = false; 
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(IsOnline);
        jEvt.Put(IsFighting);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref IsOnline);
        jEvt.Get(ref IsFighting);
        return true;
    }
}

/// <summary>
/// Request with no payload.
/// </summary>
public class LJTop100AvgLv_C2S : Structure
{
	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		return true;
	}
}

/// <summary>
/// Reply with a single int.
/// </summary>
public class LJTop100AvgLv_S2C : Structure
{
	public int Lv;

	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(Lv);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		jEvt.Get(ref Lv);
		return true;
	}
}

/// <summary>
/// party goes first with Int16 framing, then serverID and AccountID. The list count must fit in a
/// short.
/// </summary>
public class LJPVPStartMatch_C2S : Structure
{
	public List<int> party=new List<int>();
	public int serverID=0;
	public long AccountID=0;
	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(Convert.ToInt16(party.Count));
		foreach(int a in party){
			jEvt.Put(a);
		}
		jEvt.Put(serverID);
		jEvt.Put(AccountID);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		// Negative or zero counts read no entries. Entries are appended to party.
		short count=0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			int a=0;
			jEvt.Get(ref a);
			party.Add(a);
		}
		jEvt.Get(ref serverID);
		jEvt.Get(ref AccountID);
		return true;
	}
}

/// <summary>
/// Wire order is state, RemoteIP, roomUID, RemoteLoginKey, LoginKey, then the opponent record. The
/// three strings sit between fixed-size fields, so their encoding decides where roomUID and later
/// values begin.
/// </summary>
public class LJPVPMatchResult_S2C : Structure
{
	public byte state=0;
	public string RemoteIP=string.Empty;
	public int roomUID=0;
	public string RemoteLoginKey=string.Empty;
	public string LoginKey=string.Empty;
	public JPVPUserInfo oppoUserInfo=new JPVPUserInfo();
	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(state);
		jEvt.Put(RemoteIP);
		jEvt.Put(roomUID);
		jEvt.Put(RemoteLoginKey);
		jEvt.Put(LoginKey);
		jEvt.Put(oppoUserInfo);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		jEvt.Get(ref state);
		jEvt.Get(ref RemoteIP);
		jEvt.Get(ref roomUID);
		jEvt.Get(ref RemoteLoginKey);
		jEvt.Get(ref LoginKey);
		// Passed by ref as its own type rather than through a Structure local, so this call uses
		// whatever Get overload accepts JPVPUserInfo.
		jEvt.Get(ref oppoUserInfo);
		return true;
	}
}

/// <summary>
/// state, byLeague and oppoLv are bytes, so each carries only 0 to 255. Next come oppoNick and
/// nScore, the drop record, an Int16-framed money list, and OtherAddScore last.
/// </summary>
public class LJPVPFinish_S2C : Structure
{
	public byte state=0;
	public byte byLeague=0;
	public byte oppoLv=0;
	public string oppoNick=string.Empty;
	public int nScore=0;

	public JDropInfo jDropInfo=new JDropInfo();

	public List<JMoneyInfo> jMoneyInfos=new List<JMoneyInfo>();
	public int OtherAddScore=0;

	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(state);
		jEvt.Put(byLeague);
		jEvt.Put(oppoLv);
		jEvt.Put(oppoNick);
		jEvt.Put(nScore);

		jEvt.Put(jDropInfo);

		// Convert.ToInt16 throws past 32767 entries, after the earlier fields are already written.
		jEvt.Put(Convert.ToInt16(jMoneyInfos.Count));
		foreach(JMoneyInfo jMoneyInfo in jMoneyInfos){
			jEvt.Put(jMoneyInfo);
		}
		jEvt.Put(OtherAddScore);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		jEvt.Get(ref state);
		jEvt.Get(ref byLeague);
		jEvt.Get(ref oppoLv);
		jEvt.Get(ref oppoNick);
		jEvt.Get(ref nScore);

		// The drop record is filled through a Structure local that refers to the preallocated
		// jDropInfo, as in the other replies.
		Structure s = jDropInfo;
		jEvt.Get(ref s);

		short count=0;
		jEvt.Get(ref count);
		for (short i = 0; i < count; i++)
		{
			// A new JMoneyInfo per entry is passed by ref as its own type, so each list slot is a
			// distinct object.
			JMoneyInfo jMoneyInfo=new JMoneyInfo();
			jEvt.Get(ref jMoneyInfo);
			jMoneyInfos.Add(jMoneyInfo);
		}
		// Read only after the whole money list, matching its place at the end of Serialize.
		jEvt.Get(ref OtherAddScore);
		return true;
	}
}

/// <summary>
/// Carries a single string.
/// </summary>
public class LJPVPUpdateLoginKey_S2C : Structure
{
	public string LoginKey=string.Empty;
	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(LoginKey);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		jEvt.Get(ref LoginKey);
		return true;
	}
}

/// <summary>
/// AccountId first, then LoginKey.
/// </summary>
public class LJPVPRequestState_C2S : Structure
{
	public long AccountId=0;
	public string LoginKey=string.Empty;
	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(AccountId);
		jEvt.Put(LoginKey);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		jEvt.Get(ref AccountId);
		jEvt.Get(ref LoginKey);
		return true;
	}
}

/// <summary>
/// Names the account and the unit, in the order AccountUid then UnitId.
/// </summary>
public class LookupPersonalEquip_C2S : Structure
{
	public long AccountUid=0;
	public int UnitId=0;

	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(AccountUid);
		jEvt.Put(UnitId);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		jEvt.Get(ref AccountUid);
		jEvt.Get(ref UnitId);
		return true;
	}
}

/// <summary>
/// Equip is allocated up front and filled through a Structure local, the same pattern as the
/// TroopInfo replies.
/// </summary>
public class LookupPersonalEquip_S2C : Structure
{
	public PersonalEquip Equip=new PersonalEquip();

	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(Equip);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		Structure s=Equip;
		jEvt.Get(ref s);
		return true;
	}
}

/// <summary>
/// Request with a single account id.
/// </summary>
public class GetAccountNobilityInfo_C2S : Structure
{
	public long AccountId=0;

	public override bool Serialize(JEvtSys.JEventBuff jEvt){
		jEvt.Put(AccountId);
		return true;
	}
	public override bool Deserialize(JEvtSys.JEventBuff jEvt){
		jEvt.Get(ref AccountId);
		return true;
	}
}
#endregion
