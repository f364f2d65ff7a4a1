/*
 * Defines message payload classes, each deriving from Structure, that copy their fields into a
 * JEventBuff in Serialize and read them back in Deserialize. Put and Get calls are matched only by
 * the order in which they run, so any change to a field's position or type must be made in both
 * methods and on whatever reads the same bytes at the other end. Lists go out as an Int16 count
 * followed by each element. Nested Structures go out through a single Put. Several inner types are
 * reused inside more than one outer message. Each Serialize and Deserialize shown returns true
 * without checking what Put or Get did.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JEvtSys;
using JClass;
using Proto;

/// <summary>
/// Carries one LJAccountNobilityInfo as its whole payload. The constructor creates it, so a fresh
/// instance never puts a null and Deserialize has an object to hand to Get.
/// </summary>
public class GetAccountNobilityInfo_S2C : Structure
{
    public LJAccountNobilityInfo accountNobilityInfo;
    public GetAccountNobilityInfo_S2C() : base()
    {
        accountNobilityInfo = new LJAccountNobilityInfo();
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(accountNobilityInfo);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        // C# requires a ref argument to have exactly the parameter's type, so the field is copied
        // into a Structure-typed local before the call. The local is not assigned back to the
        // field afterwards, and the same pattern recurs below.
        Structure temp_accountNobilityInfo = accountNobilityInfo;
        jEvt.Get(ref temp_accountNobilityInfo);
        return true;
    }
}


/// <summary>
/// Nine fields: one Int64 followed by eight ints, in the order Serialize writes them. The three
/// outer messages that nest this type depend on this exact layout.
/// </summary>
public class LJAccountNobilityInfo : Structure
{
    public Int64 AccountId;
    public int iRenownFight;
    public int iRenownFightLv;
    public int iRenownExp;
    public int iRenownExpLv;
    public int iRenownWealth;
    public int iRenownWealthLv;
    public int iNobilityLv;
    public int iWealthDonate;
    public LJAccountNobilityInfo() : base()
    {
        AccountId = 0;
        iRenownFight = 0;
        iRenownFightLv = 0;
        iRenownExp = 0;
        iRenownExpLv = 0;
        iRenownWealth = 0;
        iRenownWealthLv = 0;
        iNobilityLv = 0;
        iWealthDonate = 0;
    }

    /// <summary>
    /// The order here is the layout. Deserialize below reads the same nine fields in the same
    /// sequence, and swapping any two ints in one method but not the other shifts every later
    /// value.
    /// </summary>
    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(iRenownFight);
        jEvt.Put(iRenownFightLv);
        jEvt.Put(iRenownExp);
        jEvt.Put(iRenownExpLv);
        jEvt.Put(iRenownWealth);
        jEvt.Put(iRenownWealthLv);
        jEvt.Put(iNobilityLv);
        jEvt.Put(iWealthDonate);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref iRenownFight);
        jEvt.Get(ref iRenownFightLv);
        jEvt.Get(ref iRenownExp);
        jEvt.Get(ref iRenownExpLv);
        jEvt.Get(ref iRenownWealth);
        jEvt.Get(ref iRenownWealthLv);
        jEvt.Get(ref iNobilityLv);
        jEvt.Get(ref iWealthDonate);
        return true;
    }
}


/// <summary>
/// Three fields: an Int64 and then two ints, written and read in declaration order.
/// </summary>
public class AccountNobility_UP_C2S : Structure
{
    public Int64 accountId;
    public int iCurrentNobiLv;
    public int iUpCurrentNobiLv;
    public AccountNobility_UP_C2S() : base()
    {
        accountId = 0;
        iCurrentNobiLv = 0;
        iUpCurrentNobiLv = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(accountId);
        jEvt.Put(iCurrentNobiLv);
        jEvt.Put(iUpCurrentNobiLv);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref accountId);
        jEvt.Get(ref iCurrentNobiLv);
        jEvt.Get(ref iUpCurrentNobiLv);
        return true;
    }
}


/// <summary>
/// Same layout as GetAccountNobilityInfo_S2C: a single nested LJAccountNobilityInfo and nothing
/// else. Only the class itself tells the two messages apart.
/// </summary>
public class AccountNobility_UP_S2C : Structure
{
    public LJAccountNobilityInfo accountNobilityInfo;
    public AccountNobility_UP_S2C() : base()
    {
        accountNobilityInfo = new LJAccountNobilityInfo();
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(accountNobilityInfo);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        Structure temp_accountNobilityInfo = accountNobilityInfo;
        jEvt.Get(ref temp_accountNobilityInfo);
        return true;
    }
}


/// <summary>
/// Five fields in a fixed order: an Int64 and then four ints. Every field is written whatever iType
/// holds, so unused ones still take space as zero.
/// </summary>
public class AccountNobilityDonate_C2S : Structure
{
    public Int64 accountId;
    public int iType;//捐献类型
    public int iGold;//元宝
    public int iProps;//道具ID
    public int iNum;//数量
    public AccountNobilityDonate_C2S() : base()
    {
        accountId = 0;
        iType = 0;
        iGold = 0;
        iProps = 0;
        iNum = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(accountId);
        jEvt.Put(iType);
        jEvt.Put(iGold);
        jEvt.Put(iProps);
        jEvt.Put(iNum);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref accountId);
        jEvt.Get(ref iType);
        jEvt.Get(ref iGold);
        jEvt.Get(ref iProps);
        jEvt.Get(ref iNum);
        return true;
    }
}


/// <summary>
/// Layout: int, Int16 count plus rewards, nobility info, drop info, Int16 count plus money entries,
/// bag item detail. The two lists and the three nested objects are interleaved, so each count must
/// be read at its own position.
/// </summary>
public class AccountNobilityDonate_S2C : Structure
{
    public int iCurrentGold;
    public List<LJNobilityDonateReward> lNobilityDonateReward;//捐献奖励信息
    public LJAccountNobilityInfo accountNobilityInfo;//爵位信息
    public JDropInfo jDropInfo;
    public List<JMoneyInfo> lJMoneyInfo;
    public BagItemDetail bagItemDetail;
    public AccountNobilityDonate_S2C() : base()
    {
        iCurrentGold = 0;
        lNobilityDonateReward = new List<LJNobilityDonateReward>();
        accountNobilityInfo = new LJAccountNobilityInfo();
        jDropInfo = new JDropInfo();
        lJMoneyInfo = new List<JMoneyInfo>();
        bagItemDetail = new BagItemDetail();
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(iCurrentGold);
        // Convert.ToInt16 throws OverflowException when Count exceeds 32767, so that is the
        // largest list this format can carry. For example, three rewards write the count 3
        // followed by three reward entries.
        jEvt.Put(Convert.ToInt16(lNobilityDonateReward.Count));
        foreach (var val in lNobilityDonateReward)
        {
            jEvt.Put(val);
        }
        jEvt.Put(accountNobilityInfo);
        jEvt.Put(jDropInfo);
        jEvt.Put(Convert.ToInt16(lJMoneyInfo.Count));
        foreach (var val in lJMoneyInfo)
        {
            jEvt.Put(val);
        }
        jEvt.Put(bagItemDetail);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref iCurrentGold);
        // The count is read as Int16 before the loop. Zero or a negative value runs no iterations.
        // Items are added to the list as it stands, which after the constructor is empty.
        Int16 _lNobilityDonateReward = 0;
        jEvt.Get(ref _lNobilityDonateReward);
        for (Int16 i = 0; i < _lNobilityDonateReward; i++)
        {
            // Declared as Structure so it can be passed by ref, then cast back to
            // LJNobilityDonateReward for the typed list.
            Structure _val = new LJNobilityDonateReward();
            jEvt.Get(ref _val);
            lNobilityDonateReward.Add((LJNobilityDonateReward)_val);
        }
        Structure temp_accountNobilityInfo = accountNobilityInfo;
        jEvt.Get(ref temp_accountNobilityInfo);
        Structure temp_jDropInfo = jDropInfo;
        jEvt.Get(ref temp_jDropInfo);
        Int16 _lJMoneyInfo = 0;
        jEvt.Get(ref _lJMoneyInfo);
        for (Int16 i = 0; i < _lJMoneyInfo; i++)
        {
            // Passed by ref with its own type rather than through a Structure local, so a Get
            // overload that accepts JMoneyInfo directly is used. The same holds in the other money
            // loops below.
            JMoneyInfo _val = new JMoneyInfo();
            jEvt.Get(ref _val);
            lJMoneyInfo.Add(_val);
        }
        Structure temp_bagItemDetail = bagItemDetail;
        jEvt.Get(ref temp_bagItemDetail);
        return true;
    }
}


/// <summary>
/// Two ints, an ID and a value, written and read in that order. Each element of a donation reward
/// list has this fixed size.
/// </summary>
public class LJNobilityDonateReward : Structure
{
    public int iRewardID;
    public int iRewardValue;
    public LJNobilityDonateReward() : base()
    {
        iRewardID = 0;
        iRewardValue = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(iRewardID);
        jEvt.Put(iRewardValue);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref iRewardID);
        jEvt.Get(ref iRewardValue);
        return true;
    }
}


/// <summary>
/// A single Int64 is the whole payload.
/// </summary>
public class DunAutoFightStatus_C2S : Structure
{
    public Int64 AccountID;
    public DunAutoFightStatus_C2S() : base()
    {
        AccountID = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(AccountID);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref AccountID);
        return true;
    }
}


/// <summary>
/// Wraps one DunAutoFightStatus, read through a Structure-typed local like the other nested fields.
/// </summary>
public class DunAutoFightStatus_S2C : Structure
{
    public DunAutoFightStatus dunAutoFightStatus;
    public DunAutoFightStatus_S2C() : base()
    {
        dunAutoFightStatus = new DunAutoFightStatus();
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(dunAutoFightStatus);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        Structure temp_dunAutoFightStatus = dunAutoFightStatus;
        jEvt.Get(ref temp_dunAutoFightStatus);
        return true;
    }
}


/// <summary>
/// Layout: Int16, DateTime, int, bool, bool, int. The ID is Int16 here and in the start and end
/// messages, unlike the Int32 IDs in the boss messages, so its width must match on both sides.
/// </summary>
public class DunAutoFightStatus : Structure
{
    public Int16 sDunID;//定时副本ID
    public DateTime autoFightStartTime;//副本开始时间
    public int iAutoFightNum;//副本挑战次数
    public bool isReward;//是否还有奖励
    public bool isComplete;//是否副本已完成
    public int iCompleteNum;//副本已经完成次数
    public DunAutoFightStatus() : base()
    {
        sDunID = 0;
        // default(DateTime) is DateTime.MinValue, so a status that was never filled in still has a
        // start time to put.
        autoFightStartTime = default(DateTime);
        iAutoFightNum = 0;
        isReward = false;
        isComplete = false;
        iCompleteNum = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(sDunID);
        jEvt.Put(autoFightStartTime);
        jEvt.Put(iAutoFightNum);
        jEvt.Put(isReward);
        jEvt.Put(isComplete);
        jEvt.Put(iCompleteNum);

        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref sDunID);
        jEvt.Get(ref autoFightStartTime);
        jEvt.Get(ref iAutoFightNum);
        jEvt.Get(ref isReward);
        jEvt.Get(ref isComplete);
        jEvt.Get(ref iCompleteNum);

        return true;
    }
}


/// <summary>
/// An Int16 ID followed by an int count.
/// </summary>
public class DunAutoFightStart_C2S : Structure
{
    public Int16 sDunID;
    public int iAutoFightNum;
    public DunAutoFightStart_C2S() : base()
    {
        sDunID = 0;
        iAutoFightNum = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(sDunID);
        jEvt.Put(iAutoFightNum);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref sDunID);
        jEvt.Get(ref iAutoFightNum);
        return true;
    }
}


/// <summary>
/// Repeats the request's two fields in the same order and adds one int after them, so the first two
/// values line up with DunAutoFightStart_C2S.
/// </summary>
public class DunAutoFightStart_S2C : Structure
{
    public Int16 sDunID;
    public int iAutoFightNum;
    public int iGogiTotal;
    public DunAutoFightStart_S2C() : base()
    {
        sDunID = 0;
        iAutoFightNum = 0;
        iGogiTotal = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(sDunID);
        jEvt.Put(iAutoFightNum);
        jEvt.Put(iGogiTotal);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref sDunID);
        jEvt.Get(ref iAutoFightNum);
        jEvt.Get(ref iGogiTotal);
        return true;
    }
}


/// <summary>
/// Carries only the Int16 ID.
/// </summary>
public class DunAutoFightEnd_C2S : Structure
{
    public Int16 sDunID;//定时副本ID
    public DunAutoFightEnd_C2S() : base()
    {
        sDunID = 0;
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(sDunID);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref sDunID);
        return true;
    }
}


/// <summary>
/// Wraps one DunAutoFightEnd, which holds all the result data.
/// </summary>
public class DunAutoFightEnd_S2C : Structure
{
    public DunAutoFightEnd dunAutoFightEnd;
    public DunAutoFightEnd_S2C() : base()
    {
        dunAutoFightEnd = new DunAutoFightEnd();
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(dunAutoFightEnd);
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        Structure temp_dunAutoFightEnd = dunAutoFightEnd;
        jEvt.Get(ref temp_dunAutoFightEnd);
        return true;
    }
}


/// <summary>
/// Layout: Int16, bool, int, int, int, bool, a nested exp info, a nested drop info, then an Int16
/// count plus money entries. The money list is last, so its count is the final fixed-position
/// value.
/// </summary>
public class DunAutoFightEnd : Structure
{
    public Int16 sDunID;//定时副本ID
    public bool isComplete;//是否副本已完成
    public int iCompleteNum;//副本已经完成次数
    public int iGogiRetun;//剩余体力
    public int iAddExp;//增加经验值
    public bool bLvUP;//等级增加
    public JAccountExpGogiInfo jAccountExpGogiInfo;
    public JDropInfo jDropInfo;
    public List<JMoneyInfo> lJMoneyInfo;
    public DunAutoFightEnd() : base()
    {
        sDunID = 0;
        isComplete = false;
        iCompleteNum = 0;
        iGogiRetun = 0;
        iAddExp = 0;
        bLvUP = false;
        // Spelled with its JClass namespace, which names the same type the using directive already
        // brings in.
        jAccountExpGogiInfo = new JClass.JAccountExpGogiInfo();
        jDropInfo = new JDropInfo();
        lJMoneyInfo = new List<JMoneyInfo>();
    }

    public override bool Serialize(JEventBuff jEvt)
    {
        jEvt.Put(sDunID);
        jEvt.Put(isComplete);
        jEvt.Put(iCompleteNum);
        jEvt.Put(iGogiRetun);
        jEvt.Put(iAddExp);
        jEvt.Put(bLvUP);
        jEvt.Put(jAccountExpGogiInfo);
        jEvt.Put(jDropInfo);
        jEvt.Put(Convert.ToInt16(lJMoneyInfo.Count));
        foreach (var val in lJMoneyInfo)
        {
            jEvt.Put(val);
        }
        return true;
    }

    public override bool Deserialize(JEventBuff jEvt)
    {
        jEvt.Get(ref sDunID);
        jEvt.Get(ref isComplete);
        jEvt.Get(ref iCompleteNum);
        jEvt.Get(ref iGogiRetun);
        jEvt.Get(ref iAddExp);
        jEvt.Get(ref bLvUP);
        // Passed by ref directly as its own type, with no Structure local. Because the field
        // itself is the ref argument, whatever Get leaves in it becomes the field's value.
        jEvt.Get(ref jAccountExpGogiInfo);
        Structure temp_jDropInfo = jDropInfo;
        jEvt.Get(ref temp_jDropInfo);
        Int16 _lJMoneyInfo = 0;
        jEvt.Get(ref _lJMoneyInfo);
        for (Int16 i = 0; i < _lJMoneyInfo; i++)
        {
            JMoneyInfo _val = new JMoneyInfo();
            jEvt.Get(ref _val);
            lJMoneyInfo.Add(_val);
        }
        return true;
    }
}

/// <summary>
/// An Int32, a DateTime and a Boolean. This is the payload GetFightingState_S2C returns.
/// </summary>
public class BossFightServerInfo : Structure
{
    public Int32 DunType;
    public DateTime begin;
    public Boolean IsFighting;
    public BossFightServerInfo()
        : base()
    {
        DunType = 0;
        begin = default(DateTime);
        IsFighting = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(DunType);
        jEvt.Put(begin);
        jEvt.Put(IsFighting);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref DunType);
        jEvt.Get(ref begin);
        jEvt.Get(ref IsFighting);
        return true;
    }
}

/// <summary>
/// Just a list of Int32 values, written as an Int16 count followed by each value.
/// </summary>
public class BossUserInfo : Structure
{
    public List<Int32> units;
    public BossUserInfo()
        : base()
    {
        units = new List<Int32>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(System.Convert.ToInt16(units.Count));
        foreach (int _val in units)
        {
            jEvt.Put(_val);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        System.Int16 _units = 0;
        jEvt.Get(ref _units);
        for (Int16 i = 0; i < _units; i++)
        {
            // new Int32() is zero and only serves as the ref target that Get overwrites.
            Int32 _val = new Int32();
            jEvt.Get(ref _val);
            units.Add(_val);
        }
        return true;
    }
}
/// <summary>
/// Writes nothing and reads nothing. Its whole content is which message class it is.
/// </summary>
public class GetFightingState_C2S : Structure
{
    public GetFightingState_C2S()
        : base()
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
/// <summary>
/// Wraps one BossFightServerInfo. Deserialize fills it through a Structure local that is not
/// written back.
/// </summary>
public class GetFightingState_S2C : Structure
{
    public BossFightServerInfo info;
    public GetFightingState_S2C()
        : base()
    {
        info = new BossFightServerInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure temp = info;
        jEvt.Get(ref temp);
        return true;
    }
}
/// <summary>
/// Layout: nested BossUserInfo, then an Int16, then an int. With units [5, 9], for example, the
/// stream holds count 2, 5, 9, then AuthCode and bossType.
/// </summary>
public class Boss_Login_C2S : Structure
{
    public BossUserInfo info;
    public Int16 AuthCode;
    public int bossType;
    public Boss_Login_C2S()
        : base()
    {
        info = new BossUserInfo();
        AuthCode = 0;
        bossType = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(info);
        jEvt.Put(AuthCode);
        jEvt.Put(bossType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Structure temp = info;
        jEvt.Get(ref temp);
        jEvt.Get(ref AuthCode);
        jEvt.Get(ref bossType);
        return true;
    }
}
/// <summary>
/// A Boolean then an int, so bossType can be matched to the one sent in Boss_Login_C2S.
/// </summary>
public class Boss_Login_S2C : Structure
{
    public Boolean Success;
    public int bossType;
    public Boss_Login_S2C()
        : base()
    {
        Success = false;
        bossType = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Success);
        jEvt.Put(bossType);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref Success);
        jEvt.Get(ref bossType);
        return true;
    }
}
/// <summary>
/// Two Int32 values followed by three strings. The strings start as String.Empty so a fresh
/// instance puts empty strings rather than nulls.
/// </summary>
public class Boss_BattleStart_NOT : Structure
{
    public Int32 DunId;
    public Int32 FightRoomId;
    public String LoginKey;
    public String SessionKey;
    public String RemoteInfo;
    public Boss_BattleStart_NOT()
        : base()
    {
        DunId = 0;
        FightRoomId = 0;
        LoginKey = String.Empty;
        SessionKey = String.Empty;
        RemoteInfo = String.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(DunId);
        jEvt.Put(FightRoomId);
        jEvt.Put(LoginKey);
        jEvt.Put(SessionKey);
        jEvt.Put(RemoteInfo);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref DunId);
        jEvt.Get(ref FightRoomId);
        jEvt.Get(ref LoginKey);
        jEvt.Get(ref SessionKey);
        jEvt.Get(ref RemoteInfo);
        return true;
    }
}
/// <summary>
/// An Int32 state followed by a Boolean, in that order.
/// </summary>
public class Boss_BattleEnd_NOT : Structure
{
    public Int32 FightState;
    public Boolean iswin;
    public Boss_BattleEnd_NOT()
        : base()
    {
        FightState = 0;
        iswin = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(FightState);
        jEvt.Put(iswin);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref FightState);
        jEvt.Get(ref iswin);
        return true;
    }
}
/// <summary>
/// The money list comes first and the drop info second. Boss_ReLogin_S2C carries the same two kinds
/// of data in the opposite order, so the two cannot share one reader.
/// </summary>
public class Boss_BattleNode_NOT : Structure
{
    public List<JMoneyInfo> moneyinfo;
    public JDropInfo dropinfo;
    public Boss_BattleNode_NOT()
        : base()
    {
        moneyinfo = new List<JMoneyInfo>();
        dropinfo = new JDropInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(moneyinfo.Count));
        foreach (var val in moneyinfo)
        {
            jEvt.Put(val);
        }
        jEvt.Put(dropinfo);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Int16 _moneyinfo = 0;
        jEvt.Get(ref _moneyinfo);
        for (Int16 i = 0; i < _moneyinfo; i++)
        {
            JMoneyInfo _val = new JMoneyInfo();
            jEvt.Get(ref _val);
            moneyinfo.Add(_val);
        }
        Structure temp_dropinfo = dropinfo;
        jEvt.Get(ref temp_dropinfo);
        return true;
    }
}
/// <summary>
/// Layout: Int32, Int64, Int32, then an Int16 count plus Int64 entries. Kinght_BattleStart_C2S is
/// similar but orders its fields differently and has no difficulty.
/// </summary>
public class Tyrant_BattleStart_C2S : Structure
{
    public Int32 type;
    public Int64 LogicId;
    public Int32 difficulty;
    public List<Int64> users;
    public Tyrant_BattleStart_C2S()
        : base()
    {
        type = 0;
        LogicId = 0;
        difficulty = 0;
        users = new List<Int64>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(type);
        jEvt.Put(LogicId);
        jEvt.Put(difficulty);
        // The user list is capped at 32767 by the Int16 conversion. For example, two users write
        // the count 2 and then two Int64 values.
        jEvt.Put(Convert.ToInt16(users.Count));
        foreach (var val in users)
        {
            jEvt.Put(val);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref type);
        jEvt.Get(ref LogicId);
        jEvt.Get(ref difficulty);
        Int16 _users = 0;
        jEvt.Get(ref _users);
        for (Int16 i = 0; i < _users; i++)
        {
            Int64 _val = new Int64();
            jEvt.Get(ref _val);
            users.Add(_val);
        }
        return true;
    }
}
/// <summary>
/// A single Boolean.
/// </summary>
public class Tyrant_BattleStart_S2C : Structure
{
    public Boolean success;
    public Tyrant_BattleStart_S2C()
        : base()
    {
        success = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(success);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref success);
        return true;
    }
}
/// <summary>
/// Empty payload. Both methods leave the buffer untouched.
/// </summary>
public class TyrantInfo_C2S : Structure
{
    public TyrantInfo_C2S()
        : base()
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
/// <summary>
/// Two Int32 values, then an Int16 count plus one Boolean per entry. For example, three states
/// write 3 followed by three booleans.
/// </summary>
public class TyrantInfo_S2C : Structure
{
    public Int32 TyrantGroupId;
    public Int32 attacktimes;
    public List<Boolean> statelist;
    public TyrantInfo_S2C()
        : base()
    {
        TyrantGroupId = 0;
        attacktimes = 0;
        statelist = new List<Boolean>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(TyrantGroupId);
        jEvt.Put(attacktimes);
        jEvt.Put(Convert.ToInt16(statelist.Count));
        foreach (var val in statelist)
        {
            jEvt.Put(val);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref TyrantGroupId);
        jEvt.Get(ref attacktimes);
        Int16 _statelist = 0;
        jEvt.Get(ref _statelist);
        for (Int16 i = 0; i < _statelist; i++)
        {
            Boolean _val = new Boolean();
            jEvt.Get(ref _val);
            statelist.Add(_val);
        }
        return true;
    }
}

/// <summary>
/// One string. It starts as String.Empty so a fresh instance serializes without a null.
/// </summary>
public class Boss_ReLogin_C2S : Structure
{
    public String LoginKey;
    public Boss_ReLogin_C2S()
        : base()
    {
        LoginKey = String.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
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
/// Layout: nested drop info, Int16 count plus money entries, then a single Byte. The Byte is read
/// last, so it is only reached after the whole money list has been consumed.
/// </summary>
public class Boss_ReLogin_S2C : Structure
{
    public JDropInfo jDropInfo;
    public List<JClass.JMoneyInfo> jMoneyInfos;
    public Byte state;
    public Boss_ReLogin_S2C()
        : base()
    {
        jDropInfo = new JDropInfo();
        jMoneyInfos = new List<JClass.JMoneyInfo>();
        state = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(jDropInfo);
        jEvt.Put(System.Convert.ToInt16(jMoneyInfos.Count));
        foreach (JMoneyInfo _val in jMoneyInfos)
        {
            jEvt.Put(_val);
        }
        jEvt.Put(state);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // Structure-typed local for the ref call. As with the other temps, it is not written back
        // to jDropInfo.
        Structure _jDropInfo = jDropInfo;
        jEvt.Get(ref _jDropInfo);
        System.Int16 _jMoneyInfos = 0;
        jEvt.Get(ref _jMoneyInfos);
        for (Int16 i = 0; i < _jMoneyInfos; i++)
        {
            JMoneyInfo _val = new JMoneyInfo();
            jEvt.Get(ref _val);
            jMoneyInfos.Add(_val);
        }
        jEvt.Get(ref state);
        return true;
    }
}
/// <summary>
/// Layout: Int64, Int32, then an Int16 count plus Int64 users. LogicId comes before type here, the
/// reverse of Tyrant_BattleStart_C2S.
/// </summary>
public class Kinght_BattleStart_C2S : Structure
{
    public Int64 LogicId;
    public Int32 type;
    public List<Int64> users;
    public Kinght_BattleStart_C2S()
        : base()
    {
        LogicId = 0;
        type = 0;
        users = new List<Int64>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(LogicId);
        jEvt.Put(type);
        jEvt.Put(Convert.ToInt16(users.Count));
        foreach (var val in users)
        {
            jEvt.Put(val);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref LogicId);
        jEvt.Get(ref type);
        Int16 _users = 0;
        jEvt.Get(ref _users);
        for (Int16 i = 0; i < _users; i++)
        {
            Int64 _val = new Int64();
            jEvt.Get(ref _val);
            users.Add(_val);
        }
        return true;
    }
}
/// <summary>
/// A single Boolean.
/// </summary>
public class Kinght_BattleStart_S2C : Structure
{
    public Boolean success;
    public Kinght_BattleStart_S2C()
        : base()
    {
        success = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(success);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref success);
        return true;
    }
}
/// <summary>
/// Empty payload, with nothing written or read.
/// </summary>
public class KinghtInfo_C2S : Structure
{
    public KinghtInfo_C2S()
        : base()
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
/// <summary>
/// Three Int32 values, written and read in declaration order.
/// </summary>
public class KinghtInfo_S2C : Structure
{
    public Int32 pOrder;
    public Int32 sOrder;
    public Int32 attacktimes;
    public KinghtInfo_S2C()
        : base()
    {
        pOrder = 0;
        sOrder = 0;
        attacktimes = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(pOrder);
        jEvt.Put(sOrder);
        jEvt.Put(attacktimes);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref pOrder);
        jEvt.Get(ref sOrder);
        jEvt.Get(ref attacktimes);
        return true;
    }
}
#region Boss伙伴
/// <summary>
/// Layout: Byte, String, Boolean, Int32, int. The first field is a single Byte, so only values from
/// 0 to 255 fit.
/// </summary>
public class AdventureRoomCreate_C2S : Structure
{
    public Byte roomType;
    public String roomName;
    public Boolean locked;
    public Int32 requireWarPower;
    public int wantedId;
    public AdventureRoomCreate_C2S() : base()
    {
        roomType = 0;
        roomName = String.Empty;
        locked = false;
        requireWarPower = 0;
        wantedId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(roomType);
        jEvt.Put(roomName);
        jEvt.Put(locked);
        jEvt.Put(requireWarPower);
        jEvt.Put(wantedId);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref roomType);
        jEvt.Get(ref roomName);
        jEvt.Get(ref locked);
        jEvt.Get(ref requireWarPower);
        jEvt.Get(ref wantedId);
        return true;
    }
}
/// <summary>
/// An Int32 followed by a nested GroupWarRoomInfo read through a Structure local.
/// </summary>
public class AdventureRoomCreate_S2C : Structure
{
    public Int32 employWantedRoomCnt;
    public GroupWarRoomInfo roomInfo;
    public AdventureRoomCreate_S2C()
        : base()
    {
        employWantedRoomCnt = 0;
        roomInfo = new GroupWarRoomInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(employWantedRoomCnt);
        jEvt.Put(roomInfo);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref employWantedRoomCnt);
        Structure temp_roomInfo = roomInfo;
        jEvt.Get(ref temp_roomInfo);
        return true;
    }
}
/// <summary>
/// Two strings, both initialised to String.Empty.
/// </summary>
public class AdventureRoomEnter_C2S : Structure
{
    public String roomId;
    public String title;
    public AdventureRoomEnter_C2S()
        : base()
    {
        roomId = String.Empty;
        title = String.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(roomId);
        jEvt.Put(title);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref roomId);
        jEvt.Get(ref title);
        return true;
    }
}
/// <summary>
/// The user list with its Int16 count comes first, then the room info. The count must be read
/// before the room info can be found.
/// </summary>
public class AdventureRoomEnter_S2C : Structure
{
    public List<JBossUserInfo> users;
    public GroupWarRoomInfo roomInfo;
    public AdventureRoomEnter_S2C()
        : base()
    {
        users = new List<JClass.JBossUserInfo>();
        roomInfo = new GroupWarRoomInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(users.Count));
        foreach (var val in users)
        {
            jEvt.Put(val);
        }
        jEvt.Put(roomInfo);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        Int16 _users = 0;
        jEvt.Get(ref _users);
        for (Int16 i = 0; i < _users; i++)
        {
            // Passed by ref as JBossUserInfo itself, so a Get overload for that type handles each
            // element.
            JBossUserInfo _val = new JBossUserInfo();
            jEvt.Get(ref _val);
            users.Add(_val);
        }
        Structure temp_roomInfo = roomInfo;
        jEvt.Get(ref temp_roomInfo);
        return true;
    }
}
/// <summary>
/// Empty payload.
/// </summary>
public class AdventureRoomStart_C2S : Structure
{
    public AdventureRoomStart_C2S()
        : base()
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
/// <summary>
/// Empty payload. AdventureRoomLeave_S2C, by contrast, carries two Int64 values.
/// </summary>
public class AdventureRoomLeave_C2S : Structure
{
    public AdventureRoomLeave_C2S()
        : base()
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
/// <summary>
/// Two Int64 values, written and read in declaration order.
/// </summary>
public class AdventureRoomLeave_S2C : Structure
{
    public Int64 accountUid;
    public Int64 roomMasterUid;
    public AdventureRoomLeave_S2C()
        : base()
    {
        accountUid = 0;
        roomMasterUid = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(accountUid);
        jEvt.Put(roomMasterUid);
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref accountUid);
        jEvt.Get(ref roomMasterUid);
        return true;
    }
}
/// <summary>
/// Both the count and each element are Int16. For example, unit IDs [3, 7] write 2, then 3, then 7.
/// </summary>
public class AdventureRoomSetTeam_C2S : Structure
{
    public List<Int16> unitIds;
    public AdventureRoomSetTeam_C2S()
        : base()
    {
        unitIds = new List<Int16>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(System.Convert.ToInt16(unitIds.Count));
        foreach (Int16 _val in unitIds)
        {
            jEvt.Put(_val);
        }
        return true;
    }
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        System.Int16 _unitIds = 0;
        jEvt.Get(ref _unitIds);
        for (Int16 i = 0; i < _unitIds; i++)
        {
            Int16 _val = new Int16();
            jEvt.Get(ref _val);
            unitIds.Add(_val);
        }
        return true;
    }
}
#endregion
