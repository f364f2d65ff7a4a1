/*
 * Request and reply messages for guild actions: member details, vice-chairman changes, signing and
 * its awards, and the guild map's info, top list, awards, opening and entry. Every class follows
 * one pattern: Serialize Puts its fields in declaration order and Deserialize Gets them back in
 * that same order, so the two methods of a class must change together. Lists go out as an Int16
 * count followed by each element. Nested GuildMapInfo, GuildMapTopInfo, JDropInfo and JMoneyInfo
 * structures are written in place inside the enclosing message, so their field order is part of
 * its layout.
 */
using System;
using System.Collections.Generic;
using JClass;

/// <summary>
/// Carries a single Int64, AccountId.
/// </summary>
public class GuildUserDetail_Req : Structure
{
    public Int64 AccountId;

    public GuildUserDetail_Req()
    {
        AccountId = 0;
    }

    // 패킷 쓰기
    // true : 성공, false : 실패
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);

        return true;
    }

    // 패킷 읽기
    // true : 성공, false : 실패
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);

        return true;
    }

}
/// <summary>
/// Layout: Int64 AccountId, string CharName, then the ints VipRank, CharExp and IconId.
/// </summary>
public class GuildUserDetail_Ack : Structure
{
    public Int64 AccountId;
    public string CharName;
    public int VipRank;
    public int CharExp;
    public int IconId;

    public GuildUserDetail_Ack()
    {
        AccountId = 0;
        CharName = string.Empty;
        VipRank = 0;
        CharExp = 0;
        IconId = 0;
    }

    // 패킷 쓰기
    // true : 성공, false : 실패
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(CharName);
        jEvt.Put(VipRank);
        jEvt.Put(CharExp);
        jEvt.Put(IconId);
        return true;
    }

    // 패킷 읽기
    // true : 성공, false : 실패
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref CharName);
        jEvt.Get(ref VipRank);
        jEvt.Get(ref CharExp);
        jEvt.Get(ref IconId);
        return true;
    }

}
/// <summary>
/// UpOrDown travels as a plain int; the shown code puts no range on it.
/// </summary>
public class GuildUpViceChairman_Req : Structure
{
    public Int64 AccountId;
    public int UpOrDown;

    public GuildUpViceChairman_Req()
    {
        AccountId = 0;
        UpOrDown = 0;
    }

    // 패킷 쓰기
    // true : 성공, false : 실패
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(UpOrDown);
        return true;
    }

    // 패킷 읽기
    // true : 성공, false : 실패
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref UpOrDown);
        return true;
    }

}
/// <summary>
/// Starts with the same two fields as GuildUpViceChairman_Req, then adds CurrentGrade.
/// </summary>
public class GuildUpViceChairman_Ack : Structure
{
    public Int64 AccountId;
    public int UpOrDown;
    public int CurrentGrade;

    public GuildUpViceChairman_Ack()
    {
        AccountId = 0;
        UpOrDown = 0;
        CurrentGrade = 0;
    }

    // 패킷 쓰기
    // true : 성공, false : 실패
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(UpOrDown);
        jEvt.Put(CurrentGrade);
        return true;
    }

    // 패킷 읽기
    // true : 성공, false : 실패
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref UpOrDown);
        jEvt.Get(ref CurrentGrade);
        return true;
    }
}

/// <summary>
/// Three ints in the order SignMsg, SignAwardInfo, SignTypeInfo; GuildSign_Ack carries SignMsg and
/// SignTypeInfo at other positions, so the two layouts are not interchangeable.
/// </summary>
public class GuildGetSignInfo_Ack : Structure
{
    public int SignMsg;
    public int SignAwardInfo;
    public int SignTypeInfo;

    public GuildGetSignInfo_Ack()
    {
        SignMsg = 0;
        SignAwardInfo = 0;
        SignTypeInfo = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SignMsg);
        jEvt.Put(SignAwardInfo);
        jEvt.Put(SignTypeInfo);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SignMsg);
        jEvt.Get(ref SignAwardInfo);
        jEvt.Get(ref SignTypeInfo);
        return true;
    }


}
/// <summary>
/// A single int, SignType, which GuildSign_Ack writes first as well.
/// </summary>
public class GuildSign_Req : Structure
{
    public int SignType;

    public GuildSign_Req()
    {
        SignType = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SignType);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SignType);
        return true;
    }


}
/// <summary>
/// Six ints, in declaration order from SignType to GuildPoint.
/// </summary>
public class GuildSign_Ack : Structure
{
    public int SignType;
    public int SignMsg;
    public int SignTypeInfo;
    public int CurrentMoneyNum;
    public int CurrentGuildPoint;
    public int GuildPoint;

    public GuildSign_Ack()
    {
        SignType = 0;
        SignMsg = 0;
        SignTypeInfo = 0;
        CurrentMoneyNum = 0;
        CurrentGuildPoint = 0;
        GuildPoint = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SignType);
        jEvt.Put(SignMsg);
        jEvt.Put(SignTypeInfo);
        jEvt.Put(CurrentMoneyNum);
        jEvt.Put(CurrentGuildPoint);
        jEvt.Put(GuildPoint);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SignType);
        jEvt.Get(ref SignMsg);
        jEvt.Get(ref SignTypeInfo);
        jEvt.Get(ref CurrentMoneyNum);
        jEvt.Get(ref CurrentGuildPoint);
        jEvt.Get(ref GuildPoint);
        return true;
    }


}
/// <summary>
/// A single int, SignTime; GuildAwardGift_Ack starts with the same field.
/// </summary>
public class GuildAwardGift_Req : Structure
{
    public int SignTime;

    public GuildAwardGift_Req()
    {
        SignTime = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SignTime);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SignTime);

        return true;
    }


}

/// <summary>
/// Layout: SignTime, SignAwardInfo, one JDropInfo, then an Int16 count and each JMoneyInfo.
/// </summary>
public class GuildAwardGift_Ack : Structure
{
    public int SignTime;
    public int SignAwardInfo;

    public JDropInfo DropInfo;
    public List<JMoneyInfo> MoneyInfos;

    public GuildAwardGift_Ack()
    {
        SignTime = 0;
        SignAwardInfo = 0;
        DropInfo = new JDropInfo();
        MoneyInfos = new List<JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(SignTime);
        jEvt.Put(SignAwardInfo);
        // DropInfo has no count before it, so exactly one drop structure is written at this
        // position.
        jEvt.Put(DropInfo);
        // Convert.ToInt16 throws OverflowException past 32767 money entries, after the earlier
        // fields are already in the buffer.
        jEvt.Put(Convert.ToInt16(MoneyInfos.Count));

        foreach (JMoneyInfo element in MoneyInfos)
        {

            jEvt.Put(element);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref SignTime);
        jEvt.Get(ref SignAwardInfo);
        // The existing DropInfo object is handed to Get through a Structure local, because Get's
        // parameter here is a Structure ref.
        Structure dropinfo = DropInfo;
        jEvt.Get(ref dropinfo);

        Int16 MoneyInfos_Count = 0;
        // The count must be read after the drop structure, matching the order Serialize wrote them
        // in.
        jEvt.Get(ref MoneyInfos_Count);

        for (Int16 index = 0; index < MoneyInfos_Count; ++index)
        {

            // Here the element local is typed JMoneyInfo rather than Structure, so this Get binds
            // to whichever overload accepts that type.
            JMoneyInfo element = new JMoneyInfo();
            jEvt.Get(ref element);
            // Elements are appended, so MoneyInfos keeps whatever it held before this call.
            MoneyInfos.Add((JMoneyInfo)element);

        }
        return true;
    }


}

public class GuildMapGetInfo_C2S : Structure
{
    public GuildMapGetInfo_C2S() { }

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
/// Layout: int CurrentHurtValue, int CurrentRank, then an Int16 count and each GuildMapInfo.
/// </summary>
public class GuildMapGetInfo_S2C : Structure
{
    public int CurrentHurtValue;
    public int CurrentRank;
    public List<GuildMapInfo> GuildInfo;

    public GuildMapGetInfo_S2C()
    {
        CurrentHurtValue = 0;
        CurrentRank = 0;
        GuildInfo = new List<GuildMapInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(CurrentHurtValue);
        jEvt.Put(CurrentRank);
        jEvt.Put(Convert.ToInt16(GuildInfo.Count));

        foreach (GuildMapInfo element in GuildInfo)
        {

            jEvt.Put((Structure)element);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {

        jEvt.Get(ref CurrentHurtValue);
        jEvt.Get(ref CurrentRank);


        Int16 guildInfo_Count = 0;
        jEvt.Get(ref guildInfo_Count);

        // A negative or zero count skips the loop and leaves GuildInfo as it was.
        for (Int16 index = 0; index < guildInfo_Count; ++index)
        {

            Structure element = new GuildMapInfo();
            jEvt.Get(ref element);
            GuildInfo.Add((GuildMapInfo)element);

        }
        return true;
    }

}
/// <summary>
/// Four ints: GuildDunId, MapType, CurHP, MaxHP; also sent on its own as DunInfo in
/// GuildMapOpen_S2C.
/// </summary>
public class GuildMapInfo : Structure
{
    public int GuildDunId;
    public int MapType;
    public int CurHP;
    public int MaxHP;

    public GuildMapInfo()
    {
        GuildDunId = 0;
        MapType = 0;
        CurHP = 0;
        MaxHP = 0;
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {

        jEvt.Put(GuildDunId);
        jEvt.Put(MapType);
        jEvt.Put(CurHP);
        jEvt.Put(MaxHP);

        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GuildDunId);
        jEvt.Get(ref MapType);
        jEvt.Get(ref CurHP);
        jEvt.Get(ref MaxHP);

        return true;
    }

}

public class GuildMapGetTopList_C2S : Structure
{
    public GuildMapGetTopList_C2S() { }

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
/// Layout: Int16 count, then each GuildMapTopInfo; an empty list writes only the count 0.
/// </summary>
public class GuildMapGetTopList_S2C : Structure
{
    public List<GuildMapTopInfo> TopInfos;

    public GuildMapGetTopList_S2C()
    {
        TopInfos = new List<GuildMapTopInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(TopInfos.Count));

        foreach (GuildMapTopInfo element in TopInfos)
        {

            jEvt.Put((Structure)element);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {


        Int16 topInfos_Count = 0;
        jEvt.Get(ref topInfos_Count);

        for (Int16 index = 0; index < topInfos_Count; ++index)
        {

            Structure element = new GuildMapTopInfo();
            jEvt.Get(ref element);
            TopInfos.Add((GuildMapTopInfo)element);

        }
        return true;
    }

}
/// <summary>
/// Seven fields: Int64 AccountId, string CharName, then five ints; it shares fields with
/// GuildUserDetail_Ack but orders them differently, with IconId before VipRank.
/// </summary>
public class GuildMapTopInfo : Structure
{
    public Int64 AccountId;
    public string CharName;
    public int CharExp;
    public int IconId;
    public int VipRank;
    public int HeroStar;
    public int HurtValue;

    public GuildMapTopInfo()
    {
        AccountId = 0;
        CharName = string.Empty;
        CharExp = 0;
        IconId = 0;
        VipRank = 0;
        HeroStar = 0;
        HurtValue = 0;
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(CharName);
        jEvt.Put(CharExp);
        jEvt.Put(IconId);
        jEvt.Put(VipRank);
        jEvt.Put(HeroStar);
        jEvt.Put(HurtValue);

        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {

        jEvt.Get(ref AccountId);
        jEvt.Get(ref CharName);
        jEvt.Get(ref CharExp);
        jEvt.Get(ref IconId);
        jEvt.Get(ref VipRank);
        jEvt.Get(ref HeroStar);
        jEvt.Get(ref HurtValue);

        return true;

    }
}

/// <summary>
/// One int, GuildDunId; GuildMapOpen_C2S and GuildMapEnter_C2S have the identical one-int layout.
/// </summary>
public class GuildMapGetAward_C2S : Structure
{
    public int GuildDunId;

    public GuildMapGetAward_C2S()
    {
        GuildDunId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GuildDunId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GuildDunId);

        return true;
    }
}

/// <summary>
/// Same tail as GuildAwardGift_Ack: one JDropInfo with no count, then an Int16 count and each
/// JMoneyInfo.
/// </summary>
public class GuildMapGetAward_S2C : Structure
{
    public int GuildDunId;
    public JDropInfo DropInfo;
    public List<JMoneyInfo> JMoneyInfos;

    public GuildMapGetAward_S2C()
    {
        GuildDunId = 0;
        DropInfo = new JDropInfo();
        JMoneyInfos = new List<JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GuildDunId);
        jEvt.Put(DropInfo);
        jEvt.Put(Convert.ToInt16(JMoneyInfos.Count));

        foreach (JMoneyInfo element in JMoneyInfos)
        {

            jEvt.Put(element);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GuildDunId);
        // The existing DropInfo object goes to Get through a Structure local, as in
        // GuildAwardGift_Ack.
        Structure dropInfo = DropInfo;
        jEvt.Get(ref dropInfo);

        Int16 moneyInfos_Count = 0;
        jEvt.Get(ref moneyInfos_Count);

        for (Int16 index = 0; index < moneyInfos_Count; ++index)
        {

            JMoneyInfo element = new JMoneyInfo();
            jEvt.Get(ref element);
            // Appends to JMoneyInfos, so a reused instance keeps its earlier entries ahead of the
            // new ones.
            JMoneyInfos.Add((JMoneyInfo)element);

        }
        return true;
    }


}

public class GuildMapOpen_C2S : Structure
{
    public int GuildDunId;

    public GuildMapOpen_C2S()
    {
        GuildDunId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GuildDunId);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GuildDunId);
        return true;
    }
}

/// <summary>
/// GuildMapInfo's four ints come first, then WarNum.
/// </summary>
public class GuildMapOpen_S2C : Structure
{
    public GuildMapInfo DunInfo;
    public int WarNum;

    public GuildMapOpen_S2C()
    {
        DunInfo = new GuildMapInfo();
        WarNum = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put((Structure)DunInfo);
        jEvt.Put(WarNum);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // DunInfo goes to Get through a Structure local and must be read before WarNum.
        Structure dunInfo = DunInfo;
        jEvt.Get(ref dunInfo);
        jEvt.Get(ref WarNum);

        return true;
    }


}
public class GuildMapEnter_C2S : Structure
{
    public int GuildDunId;

    public GuildMapEnter_C2S()
    {
        GuildDunId = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(GuildDunId);
        return true;
    } 
    
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref GuildDunId);
        return true;
    }

}

/// <summary>
/// Layout: Int16 count, then each GuildMapHeroInfo, whose own Serialize decides the element layout.
/// </summary>
public class GuildMapEnter_S2C : Structure
{
    public List<GuildMapHeroInfo> HeroInfos;

    public GuildMapEnter_S2C()
    {
        HeroInfos = new List<GuildMapHeroInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(HeroInfos.Count));

        foreach (GuildMapHeroInfo element in HeroInfos)
        {

            jEvt.Put((Structure)element);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {

        Int16 heroInfos_Count = 0;
        jEvt.Get(ref heroInfos_Count);

        for (Int16 index = 0; index < heroInfos_Count; ++index)
        {

            // Each element is a fresh GuildMapHeroInfo passed to Get as Structure and cast back
            // before it is appended.
            Structure element = new GuildMapHeroInfo();
            jEvt.Get(ref element);
            HeroInfos.Add((GuildMapHeroInfo)element);

        }
        return true;
    }



}
