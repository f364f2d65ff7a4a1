/*
 * Message classes for the dungeon start, finish, remaining-time, clear, ranking and info
 * exchanges, each turning its fields into a JEventBuff stream and back. Serialize writes fields
 * with Put in a fixed order and Deserialize reads them with Get in that same order, so a reordered
 * or added field must change both methods together. Collections are written as an Int16 count
 * followed by each element, and dictionaries write key then value for each entry. Nested Structure
 * types such as DunEvilDamage and EvilRankInfo are written inside the enclosing message, so their
 * own field order becomes part of its layout.
 */
using System;
using System.Collections.Generic;
using JClass;

public class DunEvilStart_Req : LJFightPrepareBase
{
    public short sDunID;
    public DunEvilStart_Req()
    {
        sDunID = 0;
    }

    /// <summary>
    /// The base class's fields go first and sDunID after them; Deserialize calls base.Deserialize
    /// first for the same reason.
    /// </summary>
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        base.Serialize(jEvt);
        jEvt.Put(sDunID);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref sDunID);
        return true;
    }
}

/// <summary>
/// Layout after the base result fields: two ints, then the Int16 sCurGogi.
/// </summary>
public class DunEvilStart_Ack : LJFightPrepareResultBase
{
    public int nTotalGoldPut;
    public int nTotalItemPut;
    public short sCurGogi;
    public DunEvilStart_Ack()
    {
        nTotalGoldPut = 0;
        nTotalItemPut = 0;
        sCurGogi = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        base.Serialize(jEvt);
        jEvt.Put(nTotalGoldPut);
        jEvt.Put(nTotalItemPut);
        jEvt.Put(sCurGogi);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref nTotalGoldPut);
        jEvt.Get(ref nTotalItemPut);
        jEvt.Get(ref sCurGogi);
        return true;
    }

}

/// <summary>
/// Layout: base fields, Int16 sDunID, float process, Int16 entry count, each int key followed by
/// its DunEvilDamage, then int time.
/// </summary>
public class DunEvilFinish_Req : LJFightFinishedBase
{
    public short sDunID;
    public float process;
    public Dictionary<int, DunEvilDamage> dictUnit;
    public int time;
    public DunEvilFinish_Req()
    {
        sDunID = 0;
        process = 0;
        dictUnit = new Dictionary<int, DunEvilDamage>();
        time = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        base.Serialize(jEvt);
        jEvt.Put(sDunID);
        jEvt.Put(process);
        // Convert.ToInt16 throws OverflowException once the count exceeds 32767, leaving the
        // fields already Put in the buffer. Example: two units write count 2, then key, damage,
        // key, damage.
        jEvt.Put(Convert.ToInt16(dictUnit.Count));

        // Entries come out in the dictionary's enumeration order; the reader rebuilds by key, so
        // that order does not matter to it.
        foreach (var element in dictUnit)
        {

            jEvt.Put(element.Key);
            // The cast selects the Structure overload of Put for the value.
            jEvt.Put((Structure)element.Value);
        }

        jEvt.Put(time);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        base.Deserialize(jEvt);
        jEvt.Get(ref sDunID);
        jEvt.Get(ref process);

        // A negative or zero count read from the buffer makes the loop run zero times.
        Int16 dictUnit_Count = 0;
        jEvt.Get(ref dictUnit_Count);

        for (Int16 index = 0; index < dictUnit_Count; ++index)
        {
            int first = 0;
            jEvt.Get(ref first);
            // Get takes a Structure by ref, so a fresh DunEvilDamage is passed as Structure and
            // cast back afterwards.
            Structure second = new DunEvilDamage();

            jEvt.Get(ref second);
            // Indexer assignment: a repeated key overwrites the earlier entry instead of throwing,
            // and entries already in dictUnit stay.
            dictUnit[first] = (DunEvilDamage)second;
        }

        jEvt.Get(ref time);
        return true;
    }

}

/// <summary>
/// Per-unit record of int unitID, int damageHp and Int16 time; used as a dictionary value in
/// DunEvilFinish_Req and as list elements in DunEvilInfo_S2C.
/// </summary>
public class DunEvilDamage : Structure
{
    public int unitID;
    public int damageHp;
    public short time;
    public DunEvilDamage()
    {
        unitID = 0;
        damageHp = 0;
        time = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(unitID);
        jEvt.Put(damageHp);
        jEvt.Put(time);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref unitID);
        jEvt.Get(ref damageHp);
        jEvt.Get(ref time);
        return true;
    }

}
/// <summary>
/// Layout: bool bSuccess, Int16 count, each JDropInfo, then int maxProcess.
/// </summary>
public class DunEvilFinish_Ack : Structure
{
    public bool bSuccess;
    public List<JDropInfo> resultDropInfos;
    public int maxProcess;

    public DunEvilFinish_Ack()
    {
        bSuccess = false;
        resultDropInfos = new List<JDropInfo>();
        maxProcess = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(bSuccess);
        // Convert.ToInt16 throws OverflowException past 32767 drop entries.
        jEvt.Put(Convert.ToInt16(resultDropInfos.Count));

        foreach (JDropInfo element in resultDropInfos)
        {

            jEvt.Put(element);
        }

        jEvt.Put(maxProcess);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref bSuccess);

        Int16 resultDropInfos_Count = 0;
        jEvt.Get(ref resultDropInfos_Count);

        for (Int16 index = 0; index < resultDropInfos_Count; ++index)
        {

            Structure element = new JDropInfo();
            jEvt.Get(ref element);
            // Items are appended, so a Deserialize into a reused instance leaves earlier entries
            // in resultDropInfos ahead of the new ones.
            resultDropInfos.Add((JDropInfo)element);

        }


        jEvt.Get(ref maxProcess);
        return true;
    }

}

public class DunEvilGetRemainSec_C2S : Structure
{
    public DunEvilGetRemainSec_C2S() { }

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
/// Layout: Int64 RemainSec, then the ints surplusNum and LastUsrLv.
/// </summary>
public class DunEvilGetRemainSec_S2C : Structure
{

    public Int64 RemainSec;
    public int surplusNum;
    public int LastUsrLv;

    public DunEvilGetRemainSec_S2C()
    {
        RemainSec = 0;
        surplusNum = 0;
        LastUsrLv = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {

        jEvt.Put(RemainSec);
        jEvt.Put(surplusNum);
        jEvt.Put(LastUsrLv);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {

        jEvt.Get(ref RemainSec);
        jEvt.Get(ref surplusNum);
        jEvt.Get(ref LastUsrLv);
        return true;
    }
}

public class DunEvilClearData_C2S : Structure
{
    public DunEvilClearData_C2S() { }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        return true;
    }
}

public class DunEvilClearData_S2C : Structure
{
    public DunEvilClearData_S2C() { }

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
/// Two ints, LvSection then type.
/// </summary>
public class DunEvilRankList_Req : Structure
{
     public  int LvSection;
     public int type;

     public DunEvilRankList_Req()
     {
         LvSection = 0;
         type = 0;
     }

     public override bool Serialize(JEvtSys.JEventBuff jEvt)
     {
         jEvt.Put(LvSection);
         jEvt.Put(type);
         return true;
     }

     public override bool Deserialize(JEvtSys.JEventBuff jEvt)
     {
         jEvt.Get(ref LvSection);
         jEvt.Get(ref type);
         return true;
     }

}

/// <summary>
/// Layout: Int16 count, then each EvilRankInfo; an empty RabkList writes only the count 0.
/// </summary>
public class DunEvilRankList_Ack : Structure
{
    public  List<EvilRankInfo> RabkList;

    public DunEvilRankList_Ack()
    {
        RabkList = new List<EvilRankInfo>();

    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(RabkList.Count));

        foreach (EvilRankInfo element in RabkList)
        {

            jEvt.Put((Structure)element);
        }

        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {

        Int16 RabkList_Count = 0;
        jEvt.Get(ref RabkList_Count);

        // Each element is a fresh EvilRankInfo passed to Get as Structure and appended to
        // RabkList.
        for (Int16 index = 0; index < RabkList_Count; ++index)
        {

            Structure element = new EvilRankInfo();
            jEvt.Get(ref element);
            RabkList.Add((EvilRankInfo)element);

        }

        return true;
    }
}

public class DunEvilInfo_C2S : Structure
{
    public DunEvilInfo_C2S() { }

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
/// recordList is a list of lists: only the outer Int16 count is written here, and each inner
/// List&lt;DunEvilDamage&gt; goes to Put whole.
/// </summary>
public class DunEvilInfo_S2C : Structure
{
    public List<List<DunEvilDamage>> recordList;

    public DunEvilInfo_S2C()
    {
        recordList = new List<List<DunEvilDamage>>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(Convert.ToInt16(recordList.Count));

        foreach (List<DunEvilDamage> element in recordList)
        {

            jEvt.Put(element);
        }


        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {

        Int16 recordList_Count = 0;
        jEvt.Get(ref recordList_Count);

        for (Int16 index = 0; index < recordList_Count; ++index)
        {
            // A new inner list is made for each record and filled by Get before being added.
            List<DunEvilDamage> element = new List<DunEvilDamage>();
            jEvt.Get(ref element);
            recordList.Add(element);
        }

        return true;
    }
}

/// <summary>
/// Rank row of nine fields; CharName is the only string, and the Int16 fields TotalTime and order
/// sit between ints, so their positions matter to the reader.
/// </summary>
public class EvilRankInfo : Structure
{
    public Int64 AccountId;
    public string CharName;
    public int TotalDamage;
    public Int16 TotalTime;
    public Int16 order;
    public int IsReceive;
    public int AccountLv;
    public int UnitId;
    public int UnitGrade;

    public EvilRankInfo()
    {
        AccountId = 0;
        CharName = string.Empty;
        TotalDamage = 0;
        TotalTime = 0;
        order = 0;
        IsReceive = 0;
        AccountLv = 0;
        UnitId = 0;
        UnitGrade = 0;

    }

    // 패킷 쓰기
    // true : 성공, false : 실패
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(CharName);
        jEvt.Put(TotalDamage);
        jEvt.Put(TotalTime);
        jEvt.Put(order);
        jEvt.Put(IsReceive);
        jEvt.Put(AccountLv);
        jEvt.Put(UnitId);
        jEvt.Put(UnitGrade);
        return true;
    }

    // 패킷 읽기
    // true : 성공, false : 실패
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref CharName);
        jEvt.Get(ref TotalDamage);
        jEvt.Get(ref TotalTime);
        jEvt.Get(ref order);
        jEvt.Get(ref IsReceive);
        jEvt.Get(ref AccountLv);
        jEvt.Get(ref UnitId);
        jEvt.Get(ref UnitGrade);
        return true;
    }
}
