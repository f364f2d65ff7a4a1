/*
 * Defines message payloads and nested records that travel through JEvtSys.JEventBuff. Each type
 * derives from JClass.Structure: Serialize writes the fields with Put, and Deserialize reads them
 * back with Get in exactly the same order, so the two methods together define one wire layout and
 * must change together. Every list or dictionary is sent as an Int16 count followed by its
 * entries. Records nest by putting one structure inside another, as with JDropInfo inside several
 * replies. Types ending in _C2S and _S2C pair a request with its reply, and every method here
 * returns true whatever the buffer calls do.
 */
using System.Collections.Generic;

/// <summary>
/// Groups five collections that are written one after another, and is embedded whole in
/// WantedDiscovery_S2C, WantedDiscoveryReward_S2C and MineReceiveTopReward_S2C.
/// </summary>
public class JDropInfo : JClass.Structure
{
    /// <summary>
    /// Read back as BagItemDetail through a JClass.Structure local and then cast, unlike Equips and
    /// UnitInfos, which Get fills through their own types.
    /// </summary>
    public List<BagItemDetail> Commons;

    public List<JClass.JPersonalEquipInfo> Equips;

    public List<JClass.JUnitInfo> UnitInfos;

    public List<SingleItemDetail> SingleItems;

    /// <summary>
    /// Maps a long key to an int amount. On the wire each entry is the key followed by the value,
    /// and if a key repeats in the stream only its last value is kept.
    /// </summary>
    public Dictionary<long, int> UnitExps;

    /// <summary>
    /// All five collections start empty rather than null, so Serialize can read each Count at once
    /// and Deserialize can add to them without checks. An untouched drop serializes as five zero
    /// counts.
    /// </summary>
    public JDropInfo()
    {
        Commons = new System.Collections.Generic.List<BagItemDetail>();
        Equips = new System.Collections.Generic.List<JClass.JPersonalEquipInfo>();
        UnitInfos = new System.Collections.Generic.List<JClass.JUnitInfo>();
        SingleItems = new System.Collections.Generic.List<SingleItemDetail>();
        UnitExps = new System.Collections.Generic.Dictionary<long, int>();
    }

    /// <summary>
    /// Writes each collection as an Int16 count and then its elements, in the order Commons,
    /// Equips, UnitInfos, SingleItems, UnitExps. For example, two commons and nothing else gives 2,
    /// the two items, then 0, 0, 0, 0. Convert.ToInt16 throws OverflowException for a count above
    /// 32767, and by then the earlier collections are already in the buffer.
    /// </summary>
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(System.Convert.ToInt16(this.Commons.Count));
        foreach (BagItemDetail jCommonDetail in this.Commons)
        {
            jEvt.Put(jCommonDetail);
        }
        jEvt.Put(System.Convert.ToInt16(this.Equips.Count));
        foreach (JClass.JPersonalEquipInfo jEquipInfo in this.Equips)
        {
            jEvt.Put(jEquipInfo);
        }
        jEvt.Put(System.Convert.ToInt16(this.UnitInfos.Count));
        foreach (JClass.JUnitInfo jUnitInfo in this.UnitInfos)
        {
            jEvt.Put(jUnitInfo);
        }
        jEvt.Put(System.Convert.ToInt16(this.SingleItems.Count));
        foreach (SingleItemDetail jSingleDetail in this.SingleItems)
        {
            jEvt.Put(jSingleDetail);
        }
        jEvt.Put(System.Convert.ToInt16(this.UnitExps.Count));
        foreach (System.Collections.Generic.KeyValuePair<long, int> pairValue in this.UnitExps)
        {
            // Each entry is written as a long then an int, with no marker between entries;
            // Deserialize reads them back in that same pair order.
            jEvt.Put(pairValue.Key);
            jEvt.Put(pairValue.Value);
        }
        return true;
    }

    /// <summary>
    /// Reads the five counted sections in the order Serialize wrote them and appends to the
    /// existing collections without clearing them, so it expects a freshly constructed instance.
    /// Reading twice into one object would double every list. A zero or negative count skips its
    /// loop entirely.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short nCounts = 0;
        jEvt.Get(ref nCounts);
        for (short index = 0; index < nCounts; ++index)
        {
            // The element is created as its concrete type but held as JClass.Structure, because a
            // ref argument must match the parameter type exactly; the cast turns it back into the
            // list's element type.
            JClass.Structure jCommonDetail = new BagItemDetail();
            jEvt.Get(ref jCommonDetail);
            this.Commons.Add((BagItemDetail)jCommonDetail);
        }
        short nTemCounts = 0;
        jEvt.Get(ref nTemCounts);
        for (short index = 0; index < nTemCounts; ++index)
        {
            // Equipment records are read through Get with their own type and need no cast.
            JClass.JPersonalEquipInfo jEquipInfo = new JClass.JPersonalEquipInfo();
            jEvt.Get(ref jEquipInfo);
            this.Equips.Add(jEquipInfo);
        }
        short tempCounts = 0;
        jEvt.Get(ref tempCounts);
        for (short index = 0; index < tempCounts; ++index)
        {
            JClass.JUnitInfo jUnitInfo = new JClass.JUnitInfo();
            jEvt.Get(ref jUnitInfo);
            this.UnitInfos.Add(jUnitInfo);
        }
        short nSingleCounts = 0;
        jEvt.Get(ref nSingleCounts);
        for (short index = 0; index < nSingleCounts; ++index)
        {
            JClass.Structure jSingleDetail = new SingleItemDetail();
            jEvt.Get(ref jSingleDetail);
            this.SingleItems.Add((SingleItemDetail)jSingleDetail);
        }
        short nUnitExpsCounts = 0;
        jEvt.Get(ref nUnitExpsCounts);
        for (short index = 0; index < nUnitExpsCounts; ++index)
        {
            long accountUnitId = 0;
            jEvt.Get(ref accountUnitId);
            int addExp = 0;
            jEvt.Get(ref addExp);
            // Uses indexer assignment rather than Add, so a key that appears twice in the stream
            // overwrites the earlier amount instead of throwing. The dictionary can therefore end
            // with fewer entries than the count read.
            this.UnitExps[accountUnitId] = addExp;
        }
        return true;
    }
}

/// <summary>
/// Flat record of twelve scalar and string fields. Serialize and Deserialize walk them in the same
/// order, so a new field must go in at the same position in both methods.
/// </summary>
public class RoomInfo : JClass.Structure
{
    public int roomUid;

    public long accountId;

    public int wantedId;

    /// <summary>
    /// Declared as byte, so the byte overloads of Put and Get are chosen; changing its type changes
    /// which overload runs on both sides.
    /// </summary>
    public byte roomType;

    public string roomName;

    public bool locked;

    public int requireWarPower;

    public int suggestWarPower;

    public int maxCount;

    public int hardLevel;

    public int rewardId;

    public int gogi;

    public RoomInfo()
    {
        this.roomUid = 0;
        this.accountId = 0L;
        this.wantedId = 0;
        this.roomType = 0;
        // roomName starts as string.Empty rather than null, so a default room can be serialized
        // without a null string reaching Put.
        this.roomName = string.Empty;
        this.locked = false;
        this.requireWarPower = 0;
        this.suggestWarPower = 0;
        this.maxCount = 0;
        this.hardLevel = 0;
        this.rewardId = 0;
        this.gogi = 0;
    }

    /// <summary>
    /// Writes the twelve fields in declaration order, starting with roomUid and ending with gogi.
    /// </summary>
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.roomUid);
        jEvt.Put(this.accountId);
        jEvt.Put(this.wantedId);
        jEvt.Put(this.roomType);
        jEvt.Put(this.roomName);
        jEvt.Put(this.locked);
        jEvt.Put(this.requireWarPower);
        jEvt.Put(this.suggestWarPower);
        jEvt.Put(this.maxCount);
        jEvt.Put(this.hardLevel);
        jEvt.Put(this.rewardId);
        jEvt.Put(this.gogi);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.roomUid);
        jEvt.Get(ref this.accountId);
        jEvt.Get(ref this.wantedId);
        jEvt.Get(ref this.roomType);
        jEvt.Get(ref this.roomName);
        jEvt.Get(ref this.locked);
        jEvt.Get(ref this.requireWarPower);
        jEvt.Get(ref this.suggestWarPower);
        jEvt.Get(ref this.maxCount);
        jEvt.Get(ref this.hardLevel);
        jEvt.Get(ref this.rewardId);
        jEvt.Get(ref this.gogi);
        return true;
    }
}

/// <summary>
/// A room record with nine fields, from roomUID to roomMasterUid, written and read in the same
/// order.
/// </summary>
public class GroupWarRoomInfo : JClass.Structure
{
    /// <summary>
    /// Unlike RoomInfo.roomUid, this identifier is a string, so the two room records have different
    /// layouts and cannot share a reader.
    /// </summary>
    public string roomUID;

    public int wantedId;

    public byte roomType;

    public string roomName;

    public bool locked;

    public int requireWarPower;

    public int currentNum;

    public int roomPing;

    public long roomMasterUid;

    public GroupWarRoomInfo()
    {
        this.roomUID = string.Empty;
        this.wantedId = 0;
        this.roomType = 0;
        this.roomName = string.Empty;
        this.locked = false;
        this.requireWarPower = 0;
        this.currentNum = 0;
        this.roomPing = 0;
        this.roomMasterUid = 0L;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.roomUID);
        jEvt.Put(this.wantedId);
        jEvt.Put(this.roomType);
        jEvt.Put(this.roomName);
        jEvt.Put(this.locked);
        jEvt.Put(this.requireWarPower);
        jEvt.Put(this.currentNum);
        jEvt.Put(this.roomPing);
        jEvt.Put(this.roomMasterUid);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.roomUID);
        jEvt.Get(ref this.wantedId);
        jEvt.Get(ref this.roomType);
        jEvt.Get(ref this.roomName);
        jEvt.Get(ref this.locked);
        jEvt.Get(ref this.requireWarPower);
        jEvt.Get(ref this.currentNum);
        jEvt.Get(ref this.roomPing);
        jEvt.Get(ref this.roomMasterUid);
        return true;
    }
}

/// <summary>
/// Wraps a list of GroupWarRoomInfo so that a whole list can travel as one structure: an Int16
/// count followed by each room.
/// </summary>
public class GroupWarRoomInfoList : JClass.Structure
{
    public List<GroupWarRoomInfo> List;

    public GroupWarRoomInfoList()
    {
        this.List = new System.Collections.Generic.List<GroupWarRoomInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(System.Convert.ToInt16(this.List.Count));
        foreach (GroupWarRoomInfo info in this.List)
        {
            jEvt.Put(info);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short listCount = 0;
        jEvt.Get(ref listCount);
        // Each room is read into a new instance; reusing one object across iterations would fill
        // the list with references to a single room.
        for (short index = 0; index < listCount; ++index)
        {
            JClass.Structure info = new GroupWarRoomInfo();
            jEvt.Get(ref info);
            this.List.Add((GroupWarRoomInfo)info);
        }
        return true;
    }
}

/// <summary>
/// Request with no fields: both methods leave the buffer untouched, so sending it adds nothing to
/// the payload.
/// </summary>
public class WantedDiscoveryInfo_C2S : JClass.Structure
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

/// <summary>
/// Reply giving an int count and a DateTime. The DateTime goes through Put and Get as a whole
/// value, and its encoding is left to JEventBuff.
/// </summary>
public class WantedDiscoveryInfo_S2C : JClass.Structure
{
    public int discoveryTimes;

    public System.DateTime lastDiscoveryTime;

    public WantedDiscoveryInfo_S2C()
    {
        this.discoveryTimes = 0;
        // default(DateTime) equals DateTime.MinValue, which is what is sent if the field is never
        // assigned.
        this.lastDiscoveryTime = default(System.DateTime);
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.discoveryTimes);
        jEvt.Put(this.lastDiscoveryTime);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.discoveryTimes);
        jEvt.Get(ref this.lastDiscoveryTime);
        return true;
    }
}

/// <summary>
/// Another request with no fields; Serialize writes nothing.
/// </summary>
public class WantedDiscoveryClearCD_C2S : JClass.Structure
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

/// <summary>
/// Reply carrying one JMoneyInfo, created in the constructor so Serialize never meets a null field.
/// </summary>
public class WantedDiscoveryClearCD_S2C : JClass.Structure
{
    public JClass.JMoneyInfo consumeInfo;

    public WantedDiscoveryClearCD_S2C()
    {
        this.consumeInfo = new JClass.JMoneyInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.consumeInfo);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.consumeInfo);
        return true;
    }
}

/// <summary>
/// Request carrying only chapterID, a single int.
/// </summary>
public class WantedDiscovery_C2S : JClass.Structure
{
    public int chapterID;

    public WantedDiscovery_C2S()
    {
        this.chapterID = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.chapterID);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.chapterID);
        return true;
    }
}

/// <summary>
/// Reply nesting two structures: a WantedDiscoveryInfo_S2C followed by a JDropInfo, each writing
/// its own fields in place.
/// </summary>
public class WantedDiscovery_S2C : JClass.Structure
{
    public WantedDiscoveryInfo_S2C discoveryInfo;

    public JDropInfo dropInfo;

    public WantedDiscovery_S2C()
    {
        this.discoveryInfo = new WantedDiscoveryInfo_S2C();
        this.dropInfo = new JDropInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.discoveryInfo);
        jEvt.Put(this.dropInfo);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // Each nested field is handed to Get through a JClass.Structure local, because a ref
        // argument must have exactly that type; the field itself is not reassigned afterwards.
        JClass.Structure temp = this.discoveryInfo;
        jEvt.Get(ref temp);
        JClass.Structure temp2 = this.dropInfo;
        jEvt.Get(ref temp2);
        return true;
    }
}

/// <summary>
/// Request carrying a chapter id followed by a bool; the reply sends a bool of the same name after
/// its drop data.
/// </summary>
public class WantedDiscoveryReward_C2S : JClass.Structure
{
    public int chapterID;

    public bool getReward;

    public WantedDiscoveryReward_C2S()
    {
        this.chapterID = 0;
        this.getReward = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.chapterID);
        jEvt.Put(this.getReward);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.chapterID);
        jEvt.Get(ref this.getReward);
        return true;
    }
}

/// <summary>
/// Reply with a nested JDropInfo followed by one bool.
/// </summary>
public class WantedDiscoveryReward_S2C : JClass.Structure
{
    public JDropInfo dropInfo;

    public bool getReward;

    public WantedDiscoveryReward_S2C()
    {
        this.dropInfo = new JDropInfo();
        this.getReward = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.dropInfo);
        jEvt.Put(this.getReward);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // The drop is read before getReward, mirroring Serialize; swapping them would read the
        // bool from the start of the drop's first count.
        JClass.Structure temp = this.dropInfo;
        jEvt.Get(ref temp);
        jEvt.Get(ref this.getReward);
        return true;
    }
}


// 夺宝奇兵挖矿
public class MineBuyRobNum_C2S : JClass.Structure
{
    /// <summary>
    /// Writes nothing, because this request has no fields.
    /// </summary>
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
/// Reply with two int counters followed by a JMoneyInfo, in that wire order.
/// </summary>
public class MineBuyRobNum_S2C : JClass.Structure
{
    public int CurrentRobNum;

    public int AlreadyBuyNum;

    public JClass.JMoneyInfo MoneyInfo;

    public MineBuyRobNum_S2C()
    {
        this.CurrentRobNum = 0;
        this.AlreadyBuyNum = 0;
        this.MoneyInfo = new JClass.JMoneyInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.CurrentRobNum);
        jEvt.Put(this.AlreadyBuyNum);
        jEvt.Put(this.MoneyInfo);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.CurrentRobNum);
        jEvt.Get(ref this.AlreadyBuyNum);
        // JMoneyInfo is read by ref straight into the field, unlike the nested structures that go
        // through a JClass.Structure local.
        jEvt.Get(ref this.MoneyInfo);
        return true;
    }
}

/// <summary>
/// Request holding one int, TopFloor; the reply begins with a field of the same name.
/// </summary>
public class MineGetTopList_C2S : JClass.Structure
{
    public int TopFloor;

    public MineGetTopList_C2S()
    {
        this.TopFloor = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.TopFloor);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.TopFloor);
        return true;
    }
}

/// <summary>
/// Reply built from TopFloor, an Int16-counted list of LJMineTopInfo rows, and then one
/// LJMyMineInfo. The count tells the reader where the rows end and LJMyMineInfo begins.
/// </summary>
public class MineGetTopList_S2C : JClass.Structure
{
    public int TopFloor;

    public List<LJMineTopInfo> MineTopList;

    public LJMyMineInfo MyMineInfo;

    public MineGetTopList_S2C()
    {
        this.TopFloor = 0;
        this.MineTopList = new System.Collections.Generic.List<LJMineTopInfo>();
        this.MyMineInfo = new LJMyMineInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.TopFloor);
        jEvt.Put(System.Convert.ToInt16(this.MineTopList.Count));
        foreach (LJMineTopInfo mineTopInfo in this.MineTopList)
        {
            jEvt.Put(mineTopInfo);
        }
        jEvt.Put(this.MyMineInfo);
        return true;
    }

    /// <summary>
    /// Mirrors Serialize: TopFloor, the count, that many rows appended to MineTopList, then
    /// LJMyMineInfo read through a base-typed local. Because rows are appended, a reused instance
    /// would keep its old rows.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.TopFloor);
        short mineTopListCount = 0;
        jEvt.Get(ref mineTopListCount);
        for (short index = 0; index < mineTopListCount; ++index)
        {
            JClass.Structure mineTopInfo = new LJMineTopInfo();
            jEvt.Get(ref mineTopInfo);
            this.MineTopList.Add((LJMineTopInfo)mineTopInfo);
        }
        JClass.Structure myMineInfo = this.MyMineInfo;
        jEvt.Get(ref myMineInfo);
        return true;
    }
}

/// <summary>
/// One ranking row of seven fields. Name is the only string and is sent between Level and IconId.
/// </summary>
public class LJMineTopInfo : JClass.Structure
{
    public int Rank;

    public long AccountId;

    public int Level;

    public string Name;

    public int IconId;

    public int RobGolds;

    public int HarvestGolds;

    public LJMineTopInfo()
    {
        this.Rank = 0;
        this.AccountId = 0L;
        this.Level = 0;
        this.Name = string.Empty;
        this.IconId = 0;
        this.RobGolds = 0;
        this.HarvestGolds = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.Rank);
        jEvt.Put(this.AccountId);
        jEvt.Put(this.Level);
        jEvt.Put(this.Name);
        jEvt.Put(this.IconId);
        jEvt.Put(this.RobGolds);
        jEvt.Put(this.HarvestGolds);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.Rank);
        jEvt.Get(ref this.AccountId);
        jEvt.Get(ref this.Level);
        jEvt.Get(ref this.Name);
        jEvt.Get(ref this.IconId);
        jEvt.Get(ref this.RobGolds);
        jEvt.Get(ref this.HarvestGolds);
        return true;
    }
}

/// <summary>
/// Six fields with IsReceive last. MineReceiveTopReward_S2C sends IsReceive, HistoryFloor and
/// HistoryRank again, but in a different order with IsReceive first.
/// </summary>
public class LJMyMineInfo : JClass.Structure
{
    public int CurrentRank;

    public int CurrentRobGolds;

    public int CurrentHarvestGolds;

    public int HistoryFloor;

    public int HistoryRank;

    public bool IsReceive;

    public LJMyMineInfo()
    {
        this.CurrentRank = 0;
        this.CurrentRobGolds = 0;
        this.CurrentHarvestGolds = 0;
        this.HistoryFloor = 0;
        this.HistoryRank = 0;
        this.IsReceive = false;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.CurrentRank);
        jEvt.Put(this.CurrentRobGolds);
        jEvt.Put(this.CurrentHarvestGolds);
        jEvt.Put(this.HistoryFloor);
        jEvt.Put(this.HistoryRank);
        jEvt.Put(this.IsReceive);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.CurrentRank);
        jEvt.Get(ref this.CurrentRobGolds);
        jEvt.Get(ref this.CurrentHarvestGolds);
        jEvt.Get(ref this.HistoryFloor);
        jEvt.Get(ref this.HistoryRank);
        jEvt.Get(ref this.IsReceive);
        return true;
    }
}

/// <summary>
/// Request with no fields; both methods leave the buffer untouched.
/// </summary>
public class MineReceiveTopReward_C2S : JClass.Structure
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

/// <summary>
/// Reply of three scalars, a nested JDropInfo and then an Int16-counted list of JMoneyInfo. For
/// example, three money entries are written as 3 followed by three JMoneyInfo records.
/// </summary>
public class MineReceiveTopReward_S2C : JClass.Structure
{
    public bool IsReceive;

    public int HistoryFloor;

    public int HistoryRank;

    public JDropInfo DropInfo;

    public List<JClass.JMoneyInfo> MoneyInfos;

    public MineReceiveTopReward_S2C()
    {
        this.IsReceive = false;
        this.HistoryFloor = 0;
        this.HistoryRank = 0;
        this.DropInfo = new JDropInfo();
        this.MoneyInfos = new System.Collections.Generic.List<JClass.JMoneyInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // IsReceive goes first here, whereas LJMyMineInfo writes it after the history fields.
        jEvt.Put(this.IsReceive);
        jEvt.Put(this.HistoryFloor);
        jEvt.Put(this.HistoryRank);
        jEvt.Put(this.DropInfo);
        jEvt.Put(System.Convert.ToInt16(this.MoneyInfos.Count));
        foreach (JClass.JMoneyInfo moneyInfo in this.MoneyInfos)
        {
            jEvt.Put(moneyInfo);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.IsReceive);
        jEvt.Get(ref this.HistoryFloor);
        jEvt.Get(ref this.HistoryRank);
        JClass.Structure temp = this.DropInfo;
        jEvt.Get(ref temp);
        short moneyInfoCount = 0;
        jEvt.Get(ref moneyInfoCount);
        for (short index = 0; index < moneyInfoCount; ++index)
        {
            // Money entries are read with the JMoneyInfo overload of Get, so no cast is needed.
            JClass.JMoneyInfo moneyInfo = new JClass.JMoneyInfo();
            jEvt.Get(ref moneyInfo);
            this.MoneyInfos.Add(moneyInfo);
        }
        return true;
    }
}

// 斗技场 Begin
public class LJCharBaseInfo : JClass.Structure
{
    /// <summary>
    /// First of the five base fields that BetCharInfo writes ahead of its own data by calling the
    /// base Serialize.
    /// </summary>
    public long AccountId;

    public string CharName;

    public int Lv;

    public int GuildId;

    public string GuildName;

    public LJCharBaseInfo()
    {
        this.AccountId = 0L;
        this.CharName = string.Empty;
        this.Lv = 0;
        this.GuildId = 0;
        this.GuildName = string.Empty;
    }

    /// <summary>
    /// Writes AccountId, CharName, Lv, GuildId and GuildName. BetCharInfo calls this first, so any
    /// change here also shifts every field BetCharInfo adds after it.
    /// </summary>
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.AccountId);
        jEvt.Put(this.CharName);
        jEvt.Put(this.Lv);
        jEvt.Put(this.GuildId);
        jEvt.Put(this.GuildName);

        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.AccountId);
        jEvt.Get(ref this.CharName);
        jEvt.Get(ref this.Lv);
        jEvt.Get(ref this.GuildId);
        jEvt.Get(ref this.GuildName);
        return true;
    }
}

/// <summary>
/// Four ints written in the order type, SuccessTimes, FialureTimes, DrawTimes, and read back in
/// that order.
/// </summary>
public class BetFightInfo : JClass.Structure
{
    public int type;

    public int SuccessTimes;

    public int FialureTimes;

    public int DrawTimes;

    public BetFightInfo()
    {
        this.type = 0;
        this.SuccessTimes = 0;
        this.FialureTimes = 0;
        this.DrawTimes = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(type);
        jEvt.Put(SuccessTimes);
        jEvt.Put(FialureTimes);
        jEvt.Put(DrawTimes);

        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref type);
        jEvt.Get(ref SuccessTimes);
        jEvt.Get(ref FialureTimes);
        jEvt.Get(ref DrawTimes);
        return true;
    }
}

/// <summary>
/// Extends LJCharBaseInfo: the inherited fields are written first, followed by an Int16-counted
/// list of BetFightInfo.
/// </summary>
public class BetCharInfo : LJCharBaseInfo
{
    public List<BetFightInfo> FightInfos;

    /// <summary>
    /// The base constructor runs first and sets the inherited fields, so only the list needs
    /// creating here.
    /// </summary>
    public BetCharInfo()
    {
        this.FightInfos = new System.Collections.Generic.List<BetFightInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // Base fields go first. The base method always returns true, so its result is not checked.
        base.Serialize(jEvt);

        jEvt.Put(System.Convert.ToInt16(this.FightInfos.Count));
        foreach (BetFightInfo jFightAttachInfo in this.FightInfos)
        {
            jEvt.Put(jFightAttachInfo);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // Base fields are read before the count to match Serialize, and entries are appended to
        // FightInfos.
        base.Deserialize( jEvt);

        short nCounts = 0;
        jEvt.Get(ref nCounts);
        for (short index = 0; index < nCounts; index++)
        {
            JClass.Structure jFightAttachInfo = new BetFightInfo();
            jEvt.Get(ref jFightAttachInfo);
            this.FightInfos.Add((BetFightInfo)jFightAttachInfo);
        }
        return true;
    }
}

/// <summary>
/// Eight fields, including two nested JMoneyInfo and two longs named BeginTime and EndTime. The
/// longs are passed through as raw numbers with no conversion.
/// </summary>
public class BetLvTrialGroundInfo : JClass.Structure
{
    public int id;

    public int type;

    public string name;

    public int inGroundPersonNum;

    public JClass.JMoneyInfo consumeMoneyInfo;

    public JClass.JMoneyInfo RewardMoneyInfo;

    public long BeginTime;

    public long EndTime;

    public BetLvTrialGroundInfo()
    {
        this.id = 0;
        this.type = 0;
        this.name = string.Empty;
        this.inGroundPersonNum = 0;
        this.consumeMoneyInfo = new JClass.JMoneyInfo();
        this.RewardMoneyInfo = new JClass.JMoneyInfo();
        this.BeginTime = 0L;
        this.EndTime = 0L;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(id);
        jEvt.Put(type);
        jEvt.Put(name);
        jEvt.Put(inGroundPersonNum);
        jEvt.Put(consumeMoneyInfo);
        jEvt.Put(RewardMoneyInfo);
        jEvt.Put(BeginTime);
        jEvt.Put(EndTime);
        return true;

    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref id);
        jEvt.Get(ref type);
        jEvt.Get(ref name);
        jEvt.Get(ref inGroundPersonNum);
        // The two money records are read in the order they were written: consumeMoneyInfo before
        // RewardMoneyInfo.
        jEvt.Get(ref consumeMoneyInfo);
        jEvt.Get(ref RewardMoneyInfo);
        jEvt.Get(ref BeginTime);
        jEvt.Get(ref EndTime);
        return true;
    }
}

/// <summary>
/// Reply with one BetCharInfo, which itself carries the base character fields and its fight list,
/// followed by an Int16-counted list of BetLvTrialGroundInfo.
/// </summary>
public class BetLogin_S2C : JClass.Structure
{
    public BetCharInfo CharInfo;

    public List<BetLvTrialGroundInfo> ActiveInfos;

    public BetLogin_S2C()
    {
        this.CharInfo = new BetCharInfo();
        this.ActiveInfos = new System.Collections.Generic.List<BetLvTrialGroundInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.CharInfo);
        jEvt.Put(System.Convert.ToInt16(this.ActiveInfos.Count));
        foreach (BetLvTrialGroundInfo jActiveInfo in this.ActiveInfos)
        {
            jEvt.Put(jActiveInfo);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // The local has the same name as the field but is typed JClass.Structure so it can be
        // passed by ref; this.CharInfo on the right still refers to the field.
        JClass.Structure CharInfo = this.CharInfo;
        jEvt.Get(ref CharInfo);
        short nCounts = 0;
        jEvt.Get(ref nCounts);
        for (short index = 0; index < nCounts; index++)
        {
            JClass.Structure jActiveInfo = new BetLvTrialGroundInfo();
            jEvt.Get(ref jActiveInfo);
            this.ActiveInfos.Add((BetLvTrialGroundInfo)jActiveInfo);
        }
        return true;
    }
}

/// <summary>
/// A long AccountId followed by an Int16-counted list of JUnitInfo, which is read with its own
/// overload of Get.
/// </summary>
public class BetCharFighting : JClass.Structure
{
    public long AccountId;

    public List<JClass.JUnitInfo> UnitInfos;

    public BetCharFighting()
    {
        this.AccountId = 0L;
        this.UnitInfos = new System.Collections.Generic.List<JClass.JUnitInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(System.Convert.ToInt16(UnitInfos.Count));
        foreach (JClass.JUnitInfo jUnitInfo in this.UnitInfos)
        {
            jEvt.Put(jUnitInfo);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        short nUnitCounts = 0;
        jEvt.Get(ref nUnitCounts);
        for (short unitIndex = 0; unitIndex < nUnitCounts; ++unitIndex)
        {
            JClass.JUnitInfo jUnitInfo = new JClass.JUnitInfo();
            jEvt.Get(ref jUnitInfo);
            this.UnitInfos.Add(jUnitInfo);
        }
        return true;
    }
}

/// <summary>
/// Reply with two ints and then two BetCharFighting records, Left before Right.
/// </summary>
public class BetPrepareFinish_S2C : JClass.Structure
{
    public int AdminHostID;

    public int RoomId;

    public BetCharFighting Left;

    public BetCharFighting Right;

    public BetPrepareFinish_S2C()
    {
        this.AdminHostID = 0;
        this.RoomId = 0;
        this.Left = new BetCharFighting();
        this.Right = new BetCharFighting();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.AdminHostID);
        jEvt.Put(RoomId);
        jEvt.Put(this.Left);
        jEvt.Put(this.Right);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.AdminHostID);
        jEvt.Get(ref RoomId);
        // One base-typed local serves both sides: it first refers to Left, then is pointed at
        // Right before the second read, keeping the Left-then-Right order of Serialize.
        JClass.Structure temp = this.Left;
        jEvt.Get(ref temp);
        temp = this.Right;
        jEvt.Get(ref temp);
        return true;
    }

}


// 斗技场 End

public class GetStrongestForce_C2S : JClass.Structure
{
    /// <summary>
    /// Writes nothing, because this request has no fields.
    /// </summary>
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
/// Reply with a single int, force.
/// </summary>
public class GetStrongestForce_S2C : JClass.Structure
{
    public int force;

    public GetStrongestForce_S2C()
    {
        this.force = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.force);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.force);
        return true;
    }
}

public class GetAccountGradeInfo_C2S : JClass.Structure
{
    /// <summary>
    /// Writes nothing, because this request has no fields.
    /// </summary>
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
/// Reply with AccountGrade and AccountExp, two ints in that order.
/// </summary>
public class GetAccountGradeInfo_S2C : JClass.Structure
{
    public int AccountGrade;

    public int AccountExp;

    public GetAccountGradeInfo_S2C()
    {
        this.AccountGrade = 0;
        this.AccountExp = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.AccountGrade);
        jEvt.Put(this.AccountExp);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.AccountGrade);
        jEvt.Get(ref this.AccountExp);

        return true;
    }
}

// 官级活动 Begin

public class AccountGradeLevelUp_C2S : JClass.Structure
{
    /// <summary>
    /// Writes nothing, because this request has no fields.
    /// </summary>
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
/// Reply with the grade, the current experience, a bool and CurrentGogi. The bool sits between
/// ints, so how Put encodes a bool decides where CurrentGogi starts.
/// </summary>
public class AccountGradeLevelUp_S2C : JClass.Structure
{
    public int AccountGrade;

    public int CurrentExp;

    public bool IsLvUp;

    public int CurrentGogi;

    public AccountGradeLevelUp_S2C()
    {
        this.AccountGrade = 0;
        this.CurrentExp = 0;
        this.IsLvUp = false;
        this.CurrentGogi = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.AccountGrade);
        jEvt.Put(this.CurrentExp);
        jEvt.Put(this.IsLvUp);
        jEvt.Put(this.CurrentGogi);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.AccountGrade);
        jEvt.Get(ref this.CurrentExp);
        jEvt.Get(ref this.IsLvUp);
        jEvt.Get(ref this.CurrentGogi);
        return true;
    }
}

public class ActivityGetList_C2S : JClass.Structure
{
    /// <summary>
    /// Writes nothing, because this request has no fields.
    /// </summary>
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
/// Reply holding activities in a dictionary keyed by int. Each entry travels as the key followed by
/// the LJActivity, behind an Int16 count.
/// </summary>
public class ActivityGetList_S2C : JClass.Structure
{
    public System.Collections.Generic.Dictionary<int, LJActivity> ActivityList;

    public ActivityGetList_S2C()
    {
        this.ActivityList = new System.Collections.Generic.Dictionary<int, LJActivity>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(System.Convert.ToInt16(ActivityList.Count));
        // Entries go out in the dictionary's enumeration order; the reader does not depend on that
        // order, because it stores each activity under its key.
        foreach (System.Collections.Generic.KeyValuePair<int, LJActivity> pair in this.ActivityList)
        {
            jEvt.Put(pair.Key);
            jEvt.Put(pair.Value);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count = 0;
        jEvt.Get(ref count);
        for (short pos = 0; pos < count; ++pos)
        {
            int key = 0;
            jEvt.Get(ref key);
            JClass.Structure activity = new LJActivity();
            jEvt.Get(ref activity);
            // Assigns through the indexer, so a key sent twice keeps the later activity and the
            // dictionary may hold fewer entries than the count. The key is carried separately and
            // is not compared with ActivityId.
            this.ActivityList[key] = (LJActivity)activity;
        }
        return true;
    }
}

/// <summary>
/// Three ints, an Int16-counted list of LJActivityItem, then seven strings. The list sits in the
/// middle, so the strings can only be read after every item has been read.
/// </summary>
public class LJActivity : JClass.Structure
{
    public int ActivityId;

    public int ActivityType;

    public int CurrentValue;

    public List<LJActivityItem> ItemInfos;

    // 活动的大字说明
    public string Desc;

    // 活动的标题
    public string Name;

    // 活动的内容
    public string ActivityContent;

    // 活动的详情界面的活动主图
    public string Image;

    // 活动列表界面图片
    public string ListImage;

    // 道具的名字
    public string ItemName;

    // 道具的描述
    public string DetailDesc;

    /// <summary>
    /// Every string starts as string.Empty, so an activity with unset texts can still be
    /// serialized.
    /// </summary>
    public LJActivity()
    {
        this.ActivityId = 0;
        this.ActivityType = 0;
        this.CurrentValue = 0;
        this.ItemInfos = new System.Collections.Generic.List<LJActivityItem>();
        Desc = string.Empty;
        Name = string.Empty;
        ActivityContent = string.Empty;
        Image = string.Empty;
        ListImage = string.Empty;
        ItemName = string.Empty;
        DetailDesc = string.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(this.ActivityId);
        jEvt.Put(this.ActivityType);
        jEvt.Put(this.CurrentValue);
        // The item list is counted as Int16 like every other collection here; more than 32767
        // items makes Convert.ToInt16 throw OverflowException.
        jEvt.Put(System.Convert.ToInt16(this.ItemInfos.Count));
        foreach (LJActivityItem itemInfo in this.ItemInfos)
        {
            jEvt.Put(itemInfo);
        }

        jEvt.Put(Desc);
        jEvt.Put(Name);
        jEvt.Put(this.ActivityContent);
        jEvt.Put(this.Image);
        jEvt.Put(this.ListImage);
        jEvt.Put(this.ItemName);
        jEvt.Put(this.DetailDesc);
        return true;
    }

    /// <summary>
    /// Reads in the same order as Serialize and appends the items to ItemInfos rather than
    /// replacing them.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref this.ActivityId);
        jEvt.Get(ref this.ActivityType);
        jEvt.Get(ref this.CurrentValue);
        short itemCount = 0;
        jEvt.Get(ref itemCount);
        for (short pos = 0; pos < itemCount; ++pos)
        {
            JClass.Structure item = new LJActivityItem();
            jEvt.Get(ref item);
            this.ItemInfos.Add((LJActivityItem)item);
        }

        jEvt.Get(ref Desc);
        jEvt.Get(ref Name);
        jEvt.Get(ref this.ActivityContent);
        jEvt.Get(ref this.Image);
        jEvt.Get(ref this.ListImage);
        jEvt.Get(ref this.ItemName);
        jEvt.Get(ref this.DetailDesc);
        return true;
    }
}
// 官级活动 End
