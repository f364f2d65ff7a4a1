/*
 * Declares message structures that each turn themselves into and out of a JEventBuff. Serialize
 * writes fields with Put in a fixed order, and Deserialize reads them back with Get in that same
 * order. The two methods of every class must stay in step with each other and with the other side
 * of the connection, because nothing in the buffer names a field. Each list is sent as an Int16
 * count followed by its items. Each nested structure is passed to the buffer as a JClass.Structure
 * at its place in the sequence, so one message can span several layouts.
 */
using System;
using System.Collections.Generic;
using JEvtSys;

/// <summary>
/// Wire order is iRankListType, myRank, myData, then an Int16 count and that many RankListCommon
/// entries. Deserialize must read them in exactly this sequence.
/// </summary>
public class GetCommonRankList_S2C : JClass.Structure
{
    /// <summary>
    /// The type number is written first and read first. This class does not tie its value to which
    /// entries follow.
    /// </summary>
    public int iRankListType;    // 1战力 2等级 3兵豢 4守护 5日出金额
    public int myRank;

    public RankListCommon myData;

    public List<RankListCommon> lRankListCommon;

    public GetCommonRankList_S2C()
    {
        iRankListType = 0;

        myRank = 0;
        // myData and the list are created up front, so Serialize has objects to write and
        // Deserialize has an instance to hand to the buffer.
        myData = new RankListCommon();

        lRankListCommon = new List<RankListCommon>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(iRankListType);
        jEvt.Put(myRank);
        // The cast makes the compiler pick the Put overload that takes JClass.Structure rather
        // than one matching the concrete type.
        jEvt.Put((JClass.Structure)myData);

        // Convert.ToInt16 throws OverflowException when the list has more than 32767 entries, and
        // by then the first three fields are already in the buffer. With 3 entries, the value 3 is
        // written, then the three entries in list order.
        jEvt.Put(Convert.ToInt16(lRankListCommon.Count));
        foreach (var iter in lRankListCommon)
        {
            jEvt.Put((JClass.Structure)iter);
        }

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref iRankListType);
        jEvt.Get(ref myRank);
        // A ref argument must have exactly the parameter's type, so the existing myData is passed
        // through a local typed as JClass.Structure.
        JClass.Structure myDataTemp = myData;
        jEvt.Get(ref myDataTemp);

        Int16 count = 0;
        // This reads back the Int16 count that Serialize wrote. A count of zero or below skips the
        // loop. For a count of 3, i runs 0, 1 and 2.
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            // Each pass hands a fresh RankListCommon to Get, and whatever Get leaves in value is
            // cast back before it is added.
            JClass.Structure value = new RankListCommon();
            jEvt.Get(ref value);
            // Entries are appended to the list as it stands. On a newly constructed instance the
            // list starts empty, so it ends holding only the decoded entries.
            lRankListCommon.Add((RankListCommon)value);
        }

        return true;
    }
}
/// <summary>
/// A single ranked entry. Its seven fields go out and come back in one order, and this class adds
/// no count or length of its own around them.
/// </summary>
public class RankListCommon : JClass.Structure
{
    public int iRank;

    public Int64 lAccountId;

    public Int64 lScore;

    public string sNickName;
    public bool IsOnline;
    public string GuildName;
    public int level;

    public RankListCommon()
    {
        iRank = 0;
        lAccountId = 0;
        lScore = 0;
        sNickName = string.Empty;
        IsOnline = false;
        GuildName = string.Empty;
        level = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(iRank);
        jEvt.Put(lAccountId);
        jEvt.Put(lScore);
        jEvt.Put(sNickName);
        jEvt.Put(IsOnline);
        jEvt.Put(GuildName);
        jEvt.Put(level);

        return true;
    }
    /// <summary>
    /// This method mirrors Serialize field for field. Adding a field to only one of the two shifts
    /// every later read, including the reads of the entries that follow in the enclosing list.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref iRank);
        jEvt.Get(ref lAccountId);
        jEvt.Get(ref lScore);
        jEvt.Get(ref sNickName);
        jEvt.Get(ref IsOnline);
        jEvt.Get(ref GuildName);
        jEvt.Get(ref level);

        return true;
    }
}

/// <summary>
/// Four ints are sent in fixed order. iBeginRank and iEndRank are passed exactly as set, with no
/// range or ordering check in this class.
/// </summary>
public class GetPerEquipRankList_C2S : JClass.Structure
{
    public int iRankListType;
    public int iUnitId;
    public int iBeginRank;
    public int iEndRank;

    public GetPerEquipRankList_C2S()
    {
        iRankListType = 0;

        iUnitId = 0;
        iBeginRank = 0;
        iEndRank = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(iRankListType);
        jEvt.Put(iUnitId);
        jEvt.Put(iBeginRank);
        jEvt.Put(iEndRank);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref iRankListType);
        jEvt.Get(ref iUnitId);
        jEvt.Get(ref iBeginRank);
        jEvt.Get(ref iEndRank);

        return true;
    }
}
/// <summary>
/// The layout has the same shape as GetCommonRankList_S2C, but its entries are RankListPerEquip.
/// Each list therefore decodes with its own entry layout, and the two replies are not
/// interchangeable on the wire.
/// </summary>
public class GetPerEquipRankList_S2C : JClass.Structure
{
    public int iRankListType;  // 6觉醒 7强化
    public int myRank;

    public RankListPerEquip myData;

    public List<RankListPerEquip> rankListPerEquip;

    public GetPerEquipRankList_S2C()
    {
        iRankListType = 0;

        myRank = 0;
        myData = new RankListPerEquip();

        rankListPerEquip = new List<RankListPerEquip>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(iRankListType);
        jEvt.Put(myRank);
        jEvt.Put((JClass.Structure)myData);

        // Here too Convert.ToInt16 limits the list to 32767 entries before anything of the list is
        // written.
        jEvt.Put(Convert.ToInt16(rankListPerEquip.Count));
        foreach (var iter in rankListPerEquip)
        {
            jEvt.Put((JClass.Structure)iter);
        }

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref iRankListType);
        jEvt.Get(ref myRank);
        JClass.Structure myDataTemp = myData;
        jEvt.Get(ref myDataTemp);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            JClass.Structure value = new RankListPerEquip();
            jEvt.Get(ref value);
            rankListPerEquip.Add((RankListPerEquip)value);
        }

        return true;
    }
}
/// <summary>
/// This entry layout puts UnitId, perEquipID and perEquipScore ahead of iRank, whereas
/// RankListCommon starts with iRank. Reading one as the other would misplace every field.
/// </summary>
public class RankListPerEquip : JClass.Structure
{
    public int UnitId;
    public int perEquipID;
    public int perEquipScore;

    public int iRank;

    public Int64 lAccountId;

    public string sNickName;
    public bool IsOnline;
    public int UnitGrade;

    public RankListPerEquip()
    {
        UnitId = 0;
        perEquipID = 0;
        perEquipScore = 0;

        iRank = 0;
        lAccountId = 0;
        sNickName = string.Empty;
        IsOnline = false;
        UnitGrade = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(UnitId);
        jEvt.Put(perEquipID);
        jEvt.Put(perEquipScore);

        jEvt.Put(iRank);
        jEvt.Put(lAccountId);
        jEvt.Put(sNickName);
        jEvt.Put(IsOnline);
        jEvt.Put(UnitGrade);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref UnitId);
        jEvt.Get(ref perEquipID);
        jEvt.Get(ref perEquipScore);

        jEvt.Get(ref iRank);
        jEvt.Get(ref lAccountId);
        jEvt.Get(ref sNickName);
        jEvt.Get(ref IsOnline);
        jEvt.Get(ref UnitGrade);

        return true;
    }
}

/// <summary>
/// Sends a team name and a list of Int64 values. Mumbers goes out as an Int16 count followed by
/// each value in list order, and this class performs no duplicate or length check.
/// </summary>
public class CreateBloodTeam_C2S : JClass.Structure
{
    public string TeamName;

    public List<Int64> Mumbers;

    public CreateBloodTeam_C2S()
    {
        TeamName = string.Empty;

        Mumbers = new List<Int64>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(TeamName);

        jEvt.Put(Convert.ToInt16(Mumbers.Count));
        foreach (var iter in Mumbers)
        {
            jEvt.Put(iter);
        }

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TeamName);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            // The local starts at zero and is then handed to Get by ref before being appended.
            Int64 l = new Int64();
            jEvt.Get(ref l);
            Mumbers.Add(l);
        }

        return true;
    }
}
/// <summary>
/// The whole body is one LJBloodTeamInfo, so this message's layout is exactly that structure's
/// layout.
/// </summary>
public class CreateBloodTeam_S2C : JClass.Structure
{
    public LJBloodTeamInfo TeamInfo;

    public CreateBloodTeam_S2C()
    {
        TeamInfo = new LJBloodTeamInfo();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put((JClass.Structure)TeamInfo);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // The exact-type rule for ref arguments is why TeamInfo goes through a JClass.Structure
        // local.
        JClass.Structure TeamInfoTemp = TeamInfo;
        jEvt.Get(ref TeamInfoTemp);

        return true;
    }
}

/// <summary>
/// Layout is teamId, TeamName, then an Int16 count of LJBloodTeamMumber entries.
/// CreateBloodTeam_S2C and GetBloodTeamInfos_S2C both embed this class, so any change here alters
/// both replies.
/// </summary>
public class LJBloodTeamInfo : JClass.Structure
{
    public int teamId;
    public string TeamName;

    public List<LJBloodTeamMumber> NumberInfos;

    public LJBloodTeamInfo()
    {
        teamId = 0;
        TeamName = string.Empty;

        NumberInfos = new List<LJBloodTeamMumber>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(teamId);
        jEvt.Put(TeamName);

        jEvt.Put(Convert.ToInt16(NumberInfos.Count));
        foreach (var iter in NumberInfos)
        {
            jEvt.Put((JClass.Structure)iter);
        }

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref teamId);
        jEvt.Get(ref TeamName);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            JClass.Structure value = new LJBloodTeamMumber();
            jEvt.Get(ref value);
            NumberInfos.Add((LJBloodTeamMumber)value);
        }
        return true;
    }
}

/// <summary>
/// Six fields in fixed order, one of them a DateTime that is handed straight to the buffer's Put
/// and Get.
/// </summary>
public class LJBloodTeamMumber : JClass.Structure
{
    public Int64 AccountId;
    public bool IsCaptain;
    public string CharName;
    public int Level;

    public DateTime LastTime;

    public int ConfigId;//兵蛊ID

    public LJBloodTeamMumber()
    {
        AccountId = 0;
        IsCaptain = false;
        CharName = string.Empty;
        Level = 0;
        // LastTime starts at the default DateTime value until a decode or the caller sets it.
        LastTime = new DateTime();
        ConfigId = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(IsCaptain);
        jEvt.Put(CharName);
        jEvt.Put(Level);
        jEvt.Put(LastTime);
        jEvt.Put(ConfigId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref IsCaptain);
        jEvt.Get(ref CharName);
        jEvt.Get(ref Level);
        jEvt.Get(ref LastTime);
        jEvt.Get(ref ConfigId);
        return true;
    }
}

/// <summary>
/// Holds no fields. Serialize and Deserialize touch nothing and return true, so the body adds
/// nothing to the buffer.
/// </summary>
public class GetBloodTeamInfos_C2S : JClass.Structure
{
    public GetBloodTeamInfos_C2S()
    {
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
/// <summary>
/// Same single-field layout as CreateBloodTeam_S2C, embedding one LJBloodTeamInfo.
/// </summary>
public class GetBloodTeamInfos_S2C : JClass.Structure
{
    public LJBloodTeamInfo TeamInfo;

    public GetBloodTeamInfos_S2C()
    {
        TeamInfo = new LJBloodTeamInfo();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put((JClass.Structure)TeamInfo);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        JClass.Structure TeamInfoTemp = TeamInfo;
        jEvt.Get(ref TeamInfoTemp);

        return true;
    }
}

/// <summary>
/// Sends one int, teamId, with no other content.
/// </summary>
public class DissolveBloodTeam_C2S : JClass.Structure
{
    public int teamId;
    public DissolveBloodTeam_C2S()
    {
        teamId = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(teamId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref teamId);
        return true;
    }
}
/// <summary>
/// An empty body: both methods return true without touching the buffer.
/// </summary>
public class DissolveBloodTeam_S2C : JClass.Structure
{
    public DissolveBloodTeam_S2C()
    {
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}

/// <summary>
/// ChooseResult travels as one string. Any structure inside that string is not parsed by this
/// class.
/// </summary>
public class StoryChoose_C2S : JClass.Structure
{
    public string ChooseResult;

    public StoryChoose_C2S()
    {
        ChooseResult = string.Empty;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(ChooseResult);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ChooseResult);
        return true;
    }
}
public class StoryChoose_S2C : JClass.Structure
{
    public StoryChoose_S2C()
    {
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}

/// <summary>
/// Sends the int held in GuideId as it stands.
/// </summary>
public class GuildGetInfoById_C2S : JClass.Structure
{
    public int GuideId;

    public GuildGetInfoById_C2S()
    {
        GuideId = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(GuideId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GuideId);
        return true;
    }
}
/// <summary>
/// The field is given to Put and Get directly, without a cast or temporary. Overload choice and ref
/// matching therefore use its declared type, JClass.JGuildRecommendInfo.
/// </summary>
public class GuildGetInfoById_S2C : JClass.Structure
{
    public JClass.JGuildRecommendInfo guildRecommendInfo;

    public GuildGetInfoById_S2C()
    {
        guildRecommendInfo = new JClass.JGuildRecommendInfo();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(guildRecommendInfo);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref guildRecommendInfo);
        return true;
    }
}

/// <summary>
/// A single string, MailId, is written and read.
/// </summary>
public class MailDelete_C2S : JClass.Structure
{
    public string MailId;

    public MailDelete_C2S()
    {
        MailId = string.Empty;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(MailId);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref MailId);

        return true;
    }
}
/// <summary>
/// The reply uses the same one-string layout as the request, so either side can decode it the same
/// way.
/// </summary>
public class MailDelete_S2C : JClass.Structure
{
    public string MailId;

    public MailDelete_S2C()
    {
        MailId = string.Empty;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(MailId);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref MailId);

        return true;
    }
}

/// <summary>
/// Carries one string, confirmKey, and nothing else.
/// </summary>
public class PKConfirm_S2C : JClass.Structure
{
    public string confirmKey;

    public PKConfirm_S2C()
    {
        confirmKey = string.Empty;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(confirmKey);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref confirmKey);

        return true;
    }
}

/// <summary>
/// Order is AuthCode as an Int16, then LoginKey and confirmKey, then an Int16 count followed by
/// that many Int16 values from PartyInfo.
/// </summary>
public class PKLogin_C2S : JClass.Structure
{
    public Int16 AuthCode;
    public string LoginKey;
    public string confirmKey;

    public List<Int16> PartyInfo;

    public PKLogin_C2S()
    {
        AuthCode = 0;
        LoginKey = string.Empty;
        confirmKey = string.Empty;

        PartyInfo = new List<Int16>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(AuthCode);
        jEvt.Put(LoginKey);
        jEvt.Put(confirmKey);

        jEvt.Put(Convert.ToInt16(PartyInfo.Count));
        foreach (var iter in PartyInfo)
        {
            jEvt.Put(iter);
        }

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AuthCode);
        jEvt.Get(ref LoginKey);
        jEvt.Get(ref confirmKey);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            // Each value is read into a zeroed Int16 local and then appended, so PartyInfo keeps
            // the order in which the values arrived.
            Int16 value = new Int16();
            jEvt.Get(ref value);
            PartyInfo.Add(value);
        }

        return true;
    }
}

/// <summary>
/// Sends only LoginKey as a string.
/// </summary>
public class PKGetState_C2S : JClass.Structure
{
    public string LoginKey;

    public PKGetState_C2S()
    {
        LoginKey = string.Empty;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(LoginKey);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref LoginKey);

        return true;
    }
}

/// <summary>
/// Has no fields, so its body is empty on the wire.
/// </summary>
public class PKUrgeMatchState_C2S : JClass.Structure
{
    public PKUrgeMatchState_C2S()
    {
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
/// <summary>
/// error is carried as a plain int. Its values are not interpreted anywhere in this class.
/// </summary>
public class PKUrgeMatchState_S2C : JClass.Structure
{
    public int error;

    public PKUrgeMatchState_S2C()
    {
        error = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(error);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref error);
        return true;
    }
}

/// <summary>
/// The user list sits between InviteType and state. The reader must consume every PKUserInfo entry
/// before it can read state, RemoteIP, roomUID and the two keys.
/// </summary>
public class PKStart_S2C : JClass.Structure
{
    public byte InviteType;//0:邀请 1:匹配
    public List<PKUserInfo> UserList;

    public byte state;
    public string RemoteIP;
    public int roomUID;
    public string RemoteLoginKey;
    public string LoginKey;

    public PKStart_S2C()
    {
        InviteType = 0;
        UserList = new List<PKUserInfo>();

        state = 0;
        RemoteIP = string.Empty;
        roomUID = 0;
        RemoteLoginKey = string.Empty;
        LoginKey = string.Empty;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(InviteType);
        // Moving this count or its list to another position would shift every field after it on
        // the reading side.
        jEvt.Put(Convert.ToInt16(UserList.Count));
        foreach (var iter in UserList)
        {
            jEvt.Put((JClass.Structure)iter);
        }

        jEvt.Put(state);
        jEvt.Put(RemoteIP);
        jEvt.Put(roomUID);
        jEvt.Put(RemoteLoginKey);
        jEvt.Put(LoginKey);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref InviteType);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            // Each PKUserInfo nests a PKUser_S2C and an LJFightUnitInfos, so one list entry spans
            // several layouts read back to back.
            JClass.Structure value = new PKUserInfo();
            jEvt.Get(ref value);
            UserList.Add((PKUserInfo)value);
        }

        jEvt.Get(ref state);
        jEvt.Get(ref RemoteIP);
        jEvt.Get(ref roomUID);
        jEvt.Get(ref RemoteLoginKey);
        jEvt.Get(ref LoginKey);

        return true;
    }
}

public class PKLeave_C2S : JClass.Structure
{
    public PKLeave_C2S()
    {
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
/// <summary>
/// Unlike PKLeave_C2S, this class writes one byte, nothing, so its body is not empty. Both sides
/// must write and read that byte.
/// </summary>
public class PKLeave_S2C : JClass.Structure
{
    public byte nothing;

    public PKLeave_S2C()
    {
        nothing = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(nothing);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref nothing);
        return true;
    }
}

/// <summary>
/// A result byte, then an Int16 count and that many JClass.JMoneyInfo values.
/// </summary>
public class PKBattleEnd_S2C : JClass.Structure
{
    public byte result;//0:成功 1:平局 2:失败

    //奖励
    public List<JClass.JMoneyInfo> JMoneyInfos;
    public PKBattleEnd_S2C()
    {
        result = 0;
        JMoneyInfos = new List<JClass.JMoneyInfo>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(result);

        jEvt.Put(Convert.ToInt16(JMoneyInfos.Count));
        foreach (var iter in JMoneyInfos)
        {
            // Money entries are passed without a cast, so Put resolves against the
            // JClass.JMoneyInfo type itself.
            jEvt.Put(iter);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref result);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            JClass.JMoneyInfo value = new JClass.JMoneyInfo();
            jEvt.Get(ref value);
            JMoneyInfos.Add(value);
        }

        return true;
    }
}

public class TowerGetInfo_C2S : JClass.Structure
{
    public TowerGetInfo_C2S()
    {
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}
/// <summary>
/// Three ints, TopFloor, SweepNum and ChallengeNum, in that order.
/// </summary>
public class TowerGetInfo_S2C : JClass.Structure
{
    public int TopFloor;
    public int SweepNum;      // 扫荡次数
    public int ChallengeNum;  // 挑战次数

    public TowerGetInfo_S2C()
    {
        TopFloor = 0;
        SweepNum = 0;
        ChallengeNum = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(TopFloor);
        jEvt.Put(SweepNum);
        jEvt.Put(ChallengeNum);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TopFloor);
        jEvt.Get(ref SweepNum);
        jEvt.Get(ref ChallengeNum);

        return true;
    }
}

/// <summary>
/// Extends LJFightPrepareBase rather than JClass.Structure directly, so the inherited fields come
/// first on the wire and ChallengeFloor follows them.
/// </summary>
public class TowerFightStart_C2S : LJFightPrepareBase
{
    public int ChallengeFloor;

    public TowerFightStart_C2S()
    {
        ChallengeFloor = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        // Calling the base first is what places the inherited fields ahead of ChallengeFloor.
        // Deserialize keeps the same order, and both methods return true whatever the base
        // returns.
        base.Serialize(jEvt);
        jEvt.Put(ChallengeFloor);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref ChallengeFloor);

        return true;
    }
}
/// <summary>
/// ChallengeFloor, then an Int16 count and that many LJFightUnitInfos entries.
/// </summary>
public class TowerFightStart_S2C : JClass.Structure
{
    public int ChallengeFloor;

    public List<LJFightUnitInfos> FightUnitInfos;

    public TowerFightStart_S2C()
    {
        ChallengeFloor = 0;

        FightUnitInfos = new List<LJFightUnitInfos>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(ChallengeFloor);
        jEvt.Put(Convert.ToInt16(FightUnitInfos.Count));
        foreach (var iter in FightUnitInfos)
        {
            jEvt.Put((JClass.Structure)iter);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ChallengeFloor);

        Int16 count = 0;
        jEvt.Get(ref count);

        for (Int16 i = 0; i < count; i++)
        {
            JClass.Structure value = new LJFightUnitInfos();
            jEvt.Get(ref value);
            FightUnitInfos.Add((LJFightUnitInfos)value);
        }
        return true;
    }
}

/// <summary>
/// A JDropInfo followed by a list of money entries. TowerFightEnd_S2C and TowerSweep_S2C embed this
/// class, so changing its layout changes both.
/// </summary>
public class LJDropMsg : JClass.Structure
{
    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public LJDropMsg()
    {
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        // DropInfo is written without a cast here, while Deserialize reads it through a
        // JClass.Structure local because of the exact-type rule for ref arguments.
        jEvt.Put(DropInfo);

        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
        foreach (var iter in MoneyInfos)
        {
            jEvt.Put(iter);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        JClass.Structure dropInfoTemp = DropInfo;
        jEvt.Get(ref dropInfoTemp);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            JClass.JMoneyInfo value = new JClass.JMoneyInfo();
            jEvt.Get(ref value);
            MoneyInfos.Add(value);
        }

        return true;
    }
}
/// <summary>
/// Sends the floor and a win flag, in that order.
/// </summary>
public class TowerFightEnd_C2S : JClass.Structure
{
    public int ChallengeFloor;
    public bool IsWin;

    public TowerFightEnd_C2S()
    {
        ChallengeFloor = 0;
        IsWin = false;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(ChallengeFloor);
        jEvt.Put(IsWin);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ChallengeFloor);
        jEvt.Get(ref IsWin);

        return true;
    }
}
/// <summary>
/// Four scalar fields come first, then two drop messages.
/// </summary>
public class TowerFightEnd_S2C : JClass.Structure
{
    public int ChallengeFloor;
    public bool IsWin;

    public int SweepNum;
    public int ChallengeNum;

    public LJDropMsg FirstDropMsg;
    public LJDropMsg DropMsg;

    public TowerFightEnd_S2C()
    {
        ChallengeFloor = 0;
        IsWin = false;

        SweepNum = 0;
        ChallengeNum = 0;

        FirstDropMsg = new LJDropMsg();
        DropMsg = new LJDropMsg();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(ChallengeFloor);
        jEvt.Put(IsWin);
        jEvt.Put(SweepNum);
        jEvt.Put(ChallengeNum);

        // FirstDropMsg is written and read before DropMsg. Swapping them on one side only would
        // attach each set of drops to the other field.
        jEvt.Put((JClass.Structure)FirstDropMsg);
        jEvt.Put((JClass.Structure)DropMsg);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref ChallengeFloor);
        jEvt.Get(ref IsWin);
        jEvt.Get(ref SweepNum);
        jEvt.Get(ref ChallengeNum);

        JClass.Structure firstTemp = FirstDropMsg;
        jEvt.Get(ref firstTemp);
        JClass.Structure dropTemp = DropMsg;
        jEvt.Get(ref dropTemp);

        return true;
    }
}

/// <summary>
/// SweepFloor then SweepNum, both ints.
/// </summary>
public class TowerSweep_C2S : JClass.Structure
{
    public int SweepFloor;
    public int SweepNum;

    public TowerSweep_C2S()
    {
        SweepFloor = 0;
        SweepNum = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(SweepFloor);
        jEvt.Put(SweepNum);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SweepFloor);
        jEvt.Get(ref SweepNum);

        return true;
    }
}
/// <summary>
/// SweepDropMsgs holds one LJDropMsg per list item. This class does not tie its length to SweepNum.
/// </summary>
public class TowerSweep_S2C : JClass.Structure
{
    public int SweepFloor;
    public int SweepNum;
    public int ChallengeNum;

    public List<LJDropMsg> SweepDropMsgs;

    public TowerSweep_S2C()
    {
        SweepFloor = 0;
        SweepNum = 0;
        ChallengeNum = 0;

        SweepDropMsgs = new List<LJDropMsg>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(SweepFloor);
        jEvt.Put(SweepNum);
        jEvt.Put(ChallengeNum);

        jEvt.Put(Convert.ToInt16(SweepDropMsgs.Count));
        foreach (var iter in SweepDropMsgs)
        {
            jEvt.Put((JClass.Structure)iter);
        }

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SweepFloor);
        jEvt.Get(ref SweepNum);
        jEvt.Get(ref ChallengeNum);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            JClass.Structure value = new LJDropMsg();
            jEvt.Get(ref value);
            SweepDropMsgs.Add((LJDropMsg)value);
        }
        return true;
    }
}

/// <summary>
/// Carries a single int, BuyNum.
/// </summary>
public class TowerBuyChallengeNum_C2S : JClass.Structure
{
    public int BuyNum;

    public TowerBuyChallengeNum_C2S()
    {
        BuyNum = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(BuyNum);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref BuyNum);

        return true;
    }
}
/// <summary>
/// Holds a JDropInfo and a money list as direct fields, the same two parts that LJDropMsg groups.
/// Its layout is BuyNum, ChallengeNum, DropInfo, then the Int16 count and the money entries.
/// </summary>
public class TowerBuyChallengeNum_S2C : JClass.Structure
{
    public int BuyNum;
    public int ChallengeNum;

    public JDropInfo DropInfo;
    public List<JClass.JMoneyInfo> MoneyInfos;

    public TowerBuyChallengeNum_S2C()
    {
        BuyNum = 0;
        ChallengeNum = 0;
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JClass.JMoneyInfo>();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(BuyNum);
        jEvt.Put(ChallengeNum);
        jEvt.Put(DropInfo);

        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));
        foreach (var iter in MoneyInfos)
        {
            jEvt.Put(iter);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref BuyNum);
        jEvt.Get(ref ChallengeNum);

        JClass.Structure dropInfoTemp = DropInfo;
        jEvt.Get(ref dropInfoTemp);

        Int16 count = 0;
        jEvt.Get(ref count);
        for (Int16 i = 0; i < count; i++)
        {
            JClass.JMoneyInfo value = new JClass.JMoneyInfo();
            jEvt.Get(ref value);
            MoneyInfos.Add(value);
        }
        return true;
    }
}

/// <summary>
/// An account id and two counters, all written in a fixed order. Besides standing alone, this class
/// is embedded in PKUserInfo as FightInfo.
/// </summary>
public class PKUser_S2C : JClass.Structure
{
    public Int64 AccountId;

    public int WinTimes;
    public int LoseTimes;

    public PKUser_S2C()
    {
        AccountId = 0;

        WinTimes = 0;
        LoseTimes = 0;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(WinTimes);
        jEvt.Put(LoseTimes);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref WinTimes);
        jEvt.Get(ref LoseTimes);

        return true;
    }
}

/// <summary>
/// AccountId, Nick and AccountLv come first, then FightInfo and UnitInfos as nested structures in
/// that order.
/// </summary>
public class PKUserInfo : JClass.Structure
{
    public Int64 AccountId;
    public string Nick;
    public byte AccountLv;

    public PKUser_S2C FightInfo; //战阵用的显示相关

    public LJFightUnitInfos UnitInfos;//战阵 用的战斗相关

    public PKUserInfo()
    {
        AccountId = 0;
        Nick = string.Empty;
        AccountLv = 0;

        FightInfo = new PKUser_S2C();
        UnitInfos = new LJFightUnitInfos();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(Nick);
        jEvt.Put(AccountLv);

        jEvt.Put((JClass.Structure)FightInfo);
        jEvt.Put((JClass.Structure)UnitInfos);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref Nick);
        jEvt.Get(ref AccountLv);

        // Both nested fields go through JClass.Structure locals to satisfy the exact-type rule for
        // ref arguments.
        JClass.Structure TempFightInfo = FightInfo;
        jEvt.Get(ref TempFightInfo);

        JClass.Structure TempUnitInfos = UnitInfos;
        jEvt.Get(ref TempUnitInfos);

        return true;
    }
}

/// <summary>
/// An Int64 followed by a bool. Reversing their order on one side would misread both fields.
/// </summary>
public class BuildPersonalEquipConfirm_C2S : JClass.Structure
{
    public Int64 equipUid;
    public bool replaceEquip;

    public BuildPersonalEquipConfirm_C2S()
    {
        equipUid = 0;

        replaceEquip = false;
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(equipUid);
        jEvt.Put(replaceEquip);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref equipUid);
        jEvt.Get(ref replaceEquip);

        return true;
    }
}
/// <summary>
/// The body is a single PersonalEquip passed as a JClass.Structure, so its layout is exactly that
/// structure's.
/// </summary>
public class BuildPersonalEquipConfirm_S2C : JClass.Structure
{
    public PersonalEquip equipInfo;

    public BuildPersonalEquipConfirm_S2C()
    {
        equipInfo = new PersonalEquip();
    }
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put((JClass.Structure)equipInfo);

        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        JClass.Structure temp = equipInfo;
        jEvt.Get(ref temp);

        return true;
    }
}
