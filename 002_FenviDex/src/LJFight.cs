/*
 * Defines fight, dungeon, personal-equipment, dimension, hero-star and destiny message payloads as
 * JClass.Structure subclasses. Each Serialize writes its fields to a JEvtSys.JEventBuff, and each
 * Deserialize reads them back in the same order. Derived messages call the base method first, so
 * base fields always come before their own on the wire. Collections go out as an Int16 count
 * followed by the elements, and nested structures are written through jEvt.Put and read through
 * jEvt.Get. Deserialize adds to collections the constructor created without clearing them, so an
 * instance is meant to be read once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region base

    /// <summary>
    /// Base for fight-prepare requests: holds the unit ids as Int16 values, written as a count
    /// followed by each id.
    /// </summary>
    public class LJFightPrepareBase : JClass.Structure
    {
        public List<Int16> Units;

        public LJFightPrepareBase()
        {
            Units = new List<Int16>();
        }

        /// <summary>
        /// Writes the count, then each id; for Units [3, 7] the buffer gets Int16 2, then 3, then
        /// 7. Convert.ToInt16 throws OverflowException once the list holds more than 32767 entries,
        /// before anything is written for this field.
        /// </summary>
        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(System.Convert.ToInt16(Units.Count));
            foreach (Int16 item in Units)
            {
                jEvt.Put(item);
            }
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            // Reads the Int16 count, then that many Int16 ids; a zero or negative count adds
            // nothing. Ids are appended to Units, so entries already in the list remain.
            Int16 tempUnitsCount = 0;
            jEvt.Get(ref tempUnitsCount);
            for (Int16 i = 0; i < tempUnitsCount; ++i)
            {
                System.Int16 newInfo = 0;
                jEvt.Get(ref newInfo);
                Units.Add((Int16)newInfo);
            }

            return true;
        }
    }

    /// <summary>
    /// Base for fight-prepare replies: wraps one LJFightUnitInfos, which derived replies write
    /// before their own fields.
    /// </summary>
    public class LJFightPrepareResultBase : JClass.Structure
    {
        public LJFightUnitInfos Units;

        public LJFightPrepareResultBase()
        {
            Units = new LJFightUnitInfos();
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(Units);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            // A ref argument needs a variable of exactly the parameter type, so the existing Units
            // object goes through a JClass.Structure local; the Units field itself is not
            // reassigned here.
            JClass.Structure tmpUnits = Units;
            jEvt.Get(ref tmpUnits);
            return true;
        }
    }

    /// <summary>
    /// Base for fight-finished messages: puts the FightFinishedVerify block ahead of each derived
    /// message's fields.
    /// </summary>
    public class LJFightFinishedBase : JClass.Structure
    {
        public FightFinishedVerify VerifyData;

        public LJFightFinishedBase()
        {
            VerifyData = new FightFinishedVerify();
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(VerifyData);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            // Same pattern as in the prepare reply: the existing VerifyData object is passed
            // through a local typed JClass.Structure, and the field keeps its reference.
            JClass.Structure tmpVerifyData = VerifyData;
            jEvt.Get(ref tmpVerifyData);
            return true;
        }
    }
#endregion
#region LJDunFightPrepare

    // == Send ==
    public class LJDunFightPrepare_C2S : LJFightPrepareBase
    {
        /// <summary>
        /// Dungeon fight request: the base unit list comes first, then DunId, HelperAccountUID and
        /// HelperUnitID in that order.
        /// </summary>
        public Int32 DunId;
        public Int32 HelperAccountUID;
        public Int16 HelperUnitID;

        public LJDunFightPrepare_C2S()
        {
            DunId = 0;
            HelperAccountUID = 0;
            HelperUnitID = 0;
        }

        /// <summary>
        /// Wire layout for Units [3, 7] and DunId 12: Int16 2, 3, 7, then Int32 12, the Int32
        /// helper account and the Int16 helper unit. Deserialize must keep this order.
        /// </summary>
        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            // 基类
            base.Serialize(jEvt);

            jEvt.Put(DunId);
            jEvt.Put(HelperAccountUID);
            jEvt.Put(HelperUnitID);
            return true;
        }

        /// <summary>
        /// Reading the base list first leaves the cursor at DunId; reads out of step with Serialize
        /// would assign every later field the wrong bytes.
        /// </summary>
        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            // 基类
            base.Deserialize(jEvt);

            jEvt.Get(ref DunId);
            jEvt.Get(ref HelperAccountUID);
            jEvt.Get(ref HelperUnitID);
            return true;
        }
    }

    /// <summary>
    /// Team snapshot carried inside fight-prepare replies: unit infos, guild skill info, fight
    /// point, an Int16-to-Byte skill map, blood team id and name, and the account id, name and
    /// level.
    /// </summary>
    public class LJFightUnitInfos : JClass.Structure
    {
        public List<JClass.JUnitInfo> Units;
        public JClass.JGuildSkillInfo GuildSkillInfo;
        public Int32 FightPoint;
        public Dictionary<Int16, Byte> Skills;
		public Int32 BloodTeamId;
        public string BloodTeamName;

        // 玩家相关
        public Int64 AccountId;
        public string CharName;
        public Int32 CharLevel;

        public LJFightUnitInfos()
        {
            Units = new List<JClass.JUnitInfo>();
            GuildSkillInfo = new JClass.JGuildSkillInfo();
            FightPoint = 0;
            Skills = new Dictionary<Int16, byte>();
            BloodTeamId = 0;
            BloodTeamName = System.String.Empty;
            AccountId = 0;
            CharName = System.String.Empty;
            CharLevel = 0;
        }

        /// <summary>
        /// Layout: Int16 unit count and units, GuildSkillInfo, FightPoint, Int16 skill count and
        /// key/value pairs, then BloodTeamId, BloodTeamName, AccountId, CharName and CharLevel. The
        /// casts only restate each field's own type. Both counts go through Convert.ToInt16 and
        /// throw past 32767.
        /// </summary>
        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(System.Convert.ToInt16(Units.Count));
            foreach (JClass.JUnitInfo item in Units)
            {
                jEvt.Put(item);
            }
            jEvt.Put(GuildSkillInfo);
            jEvt.Put(FightPoint);
            jEvt.Put(System.Convert.ToInt16(Skills.Count));
            // Pairs are written in the dictionary's enumeration order; Deserialize stores them by
            // key, so the reader does not depend on that order.
            foreach (KeyValuePair<Int16, Byte> item in Skills)
            {
                jEvt.Put(item.Key);
                jEvt.Put(item.Value);
            }
            jEvt.Put((Int32)BloodTeamId);
            jEvt.Put((System.String)BloodTeamName);
            jEvt.Put((Int64)AccountId);
            jEvt.Put((System.String)CharName);
            jEvt.Put((Int32)CharLevel);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            Int16 tempUnitsCount = 0;
            jEvt.Get(ref tempUnitsCount);
            for (Int16 i = 0; i < tempUnitsCount; ++i)
            {
                // A fresh JUnitInfo is created for each element, so each list entry is a separate
                // object.
                JClass.JUnitInfo newInfo = new JClass.JUnitInfo();
                jEvt.Get(ref newInfo);
                Units.Add(newInfo);
            }
            // GuildSkillInfo is passed by ref directly rather than through a base-typed local, so
            // whatever Get assigns lands in the field.
            jEvt.Get(ref GuildSkillInfo);
            jEvt.Get(ref FightPoint);
            Int16 tempSkillsCount = 0;
            jEvt.Get(ref tempSkillsCount);
            for (Int16 i = 0; i < tempSkillsCount; ++i)
            {
                Int16 key = 0;
                jEvt.Get(ref key);
                Byte value = 0;
                jEvt.Get(ref value);
                // Indexer assignment means a key repeated in the buffer keeps its last value
                // instead of throwing, as Add would.
                Skills[key] = value;
            }
            jEvt.Get(ref BloodTeamId);
            jEvt.Get(ref BloodTeamName);
            jEvt.Get(ref AccountId);
            jEvt.Get(ref CharName);
            jEvt.Get(ref CharLevel);
            return true;
        }
    }

    // == Recv ==
    public class LJDunFightPrepare_S2C : LJFightPrepareResultBase
    {
        /// <summary>
        /// Dungeon fight reply: the base team snapshot goes first, followed by DunId, Gogi (Int16),
        /// CurGogi, Gold and RewardCount.
        /// </summary>
        public Int32 DunId;
        public Int16 Gogi;
        public Int32 CurGogi;
        public Int32 Gold;
        public Int32 RewardCount;

        public LJDunFightPrepare_S2C()
        {
            DunId = 0;
            Gogi = 0;
            CurGogi = 0;
            Gold = 0;
            RewardCount = 0;
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            // 基类
            base.Serialize(jEvt);

            jEvt.Put(DunId);
            jEvt.Put(Gogi);
            jEvt.Put(CurGogi);
            jEvt.Put(Gold);
            jEvt.Put(RewardCount);
            return true;
        }

        /// <summary>
        /// The base read fills Units before these five values are read, matching the order
        /// Serialize wrote them.
        /// </summary>
        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            // 基类
            base.Deserialize(jEvt);

            jEvt.Get(ref DunId);
            jEvt.Get(ref Gogi);
            jEvt.Get(ref CurGogi);
            jEvt.Get(ref Gold);
            jEvt.Get(ref RewardCount);
            return true;
        }
    }

#endregion

#region FightFinish
    /// <summary>
    /// Single Int32 counter that LJFightFinishedBase writes ahead of each derived fight-finished
    /// message.
    /// </summary>
    public class FightFinishedVerify : JClass.Structure
    {
        public Int32 times;
        public FightFinishedVerify()
        {
            times = 0;
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(times);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref times);
            return true;
        }
    }

    /// <summary>
    /// Dungeon fight result sent to the server: VerifyData, then an Int16 count with Int64 unit
    /// ids, then DunID, Success, Star and Gold.
    /// </summary>
    public class LJDunFightFinished_C2S : LJFightFinishedBase
    {
        public List<Int64> UnitIds;         // 客户端战斗胜利时各位置的Unitid

        public Int16 DunID;
        public Boolean Success;
        public Byte Star;
        public Int32 Gold;

        public LJDunFightFinished_C2S()
        {
            UnitIds = new List<long>();
            DunID = 0;
            Success = false;
            Star = 0;
            Gold = 0;
        }

        /// <summary>
        /// For VerifyData.times 5, UnitIds [100, 200] and DunID 4, the buffer gets Int32 5, Int16
        /// 2, Int64 100, Int64 200, Int16 4, then the Boolean, Byte and Int32. A list of more than
        /// 32767 ids throws in Convert.ToInt16.
        /// </summary>
        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            base.Serialize(jEvt);
            jEvt.Put(System.Convert.ToInt16(UnitIds.Count));
            foreach (System.Int64 item in UnitIds)
            {
                jEvt.Put(item);
            }

            jEvt.Put(DunID);
            jEvt.Put(Success);
            jEvt.Put(Star);
            jEvt.Put(Gold);
            return true;
        }

        /// <summary>
        /// Reads VerifyData through the base first. Unit ids are appended to UnitIds, so a reused
        /// instance keeps its earlier ids.
        /// </summary>
        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            base.Deserialize(jEvt);
            System.Int16 tempUnitIdsCount = 0;
            jEvt.Get(ref tempUnitIdsCount);
            for (System.Int16 i = 0; i < tempUnitIdsCount; ++i)
            {
                System.Int64 newInfo = 0;
                jEvt.Get(ref newInfo);
                UnitIds.Add(newInfo);
            }

            jEvt.Get(ref DunID);
            jEvt.Get(ref Success);
            jEvt.Get(ref Star);
            jEvt.Get(ref Gold);
            return true;
        }
    }
#endregion

#region LJUsePersonalEquip
    /// <summary>
    /// Request to equip a personal equipment item: unit id as Int32, then equipment id as Int64.
    /// </summary>
    public class UsePersonalEquip_C2S : JClass.Structure
    {
        public Int32 unitID;
        public Int64 id;

        public UsePersonalEquip_C2S()
        {
            unitID = 0;
            id = 0;
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(unitID);
            jEvt.Put(id);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref unitID);
            jEvt.Get(ref id);
            return true;
        }
    }
    /// <summary>
    /// Reply to the equip request: echoes the unit and equipment ids and adds oldId as a third
    /// Int64, read back in the same order.
    /// </summary>
    public class UsePersonalEquip_S2C : JClass.Structure
    {
        public Int32 unitID;
        public Int64 id;
        public Int64 oldId;

        public UsePersonalEquip_S2C()
        {
            unitID = 0;
            id = 0;
            oldId = 0;
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(unitID);
            jEvt.Put(id);
            jEvt.Put(oldId);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref unitID);
            jEvt.Get(ref id);
            jEvt.Get(ref oldId);
            return true;
        }
    }
#endregion

#region LJSellPersonalEquip
    /// <summary>
    /// Sell request listing equipment ids, written as an Int16 count followed by the Int64 ids.
    /// </summary>
    public class SellPersonalEquip_C2S : JClass.Structure
    {
        public List<Int64> ids;

        public SellPersonalEquip_C2S()
        {
            ids = new List<Int64>();
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(System.Convert.ToInt16(ids.Count));
            foreach (System.Int64 item in ids)
            {
                jEvt.Put(item);
            }
            return true;
        }

        /// <summary>
        /// A zero count leaves ids untouched; read ids are appended to whatever the list already
        /// holds.
        /// </summary>
        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            System.Int16 tempIdsCount = 0;
            jEvt.Get(ref tempIdsCount);
            for (System.Int16 i = 0; i < tempIdsCount; ++i)
            {
                System.Int64 newInfo = 0;
                jEvt.Get(ref newInfo);
                ids.Add(newInfo);
            }
            return true;
        }
    }
    /// <summary>
    /// Sell reply: the sold ids first, then one BagItemDetail written after the list.
    /// </summary>
    public class SellPersonalEquip_S2C : JClass.Structure
    {
        public List<Int64> ids;
        public BagItemDetail consumeInfo;

        public SellPersonalEquip_S2C()
        {
            ids = new List<Int64>();
            consumeInfo = new BagItemDetail();
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(System.Convert.ToInt16(ids.Count));
            foreach (System.Int64 item in ids)
            {
                jEvt.Put(item);
            }
            jEvt.Put(consumeInfo);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            System.Int16 tempIdsCount = 0;
            jEvt.Get(ref tempIdsCount);
            for (System.Int16 i = 0; i < tempIdsCount; ++i)
            {
                System.Int64 newInfo = 0;
                jEvt.Get(ref newInfo);
                ids.Add(newInfo);
            }
            // The existing consumeInfo object is passed through a JClass.Structure local; the
            // field keeps its reference.
            JClass.Structure tmpConsumeInfo = consumeInfo;
            jEvt.Get(ref tmpConsumeInfo);
            return true;
        }
    }
#endregion

#region LJBuildPersonalEquip
    /// <summary>
    /// Build request: equipment id, then a Byte goldType.
    /// </summary>
    public class BuildPersonalEquip_C2S : JClass.Structure
    {
        public Int64 id;
        public Byte goldType;

        public BuildPersonalEquip_C2S()
        {
            id = 0;
            goldType = 0;
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(id);
            jEvt.Put(goldType);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref id);
            jEvt.Get(ref goldType);
            return true;
        }
    }

    /// <summary>
    /// Build reply: the built PersonalEquip, goldType, a JMoneyInfo and a BagItemDetail, read back
    /// in the same order.
    /// </summary>
    public class BuildPersonalEquip_S2C : JClass.Structure
    {
        public PersonalEquip equipInfo;
        public Byte goldType;
        public JClass.JMoneyInfo consumCubic;
        public BagItemDetail consumeGodGold;

        public BuildPersonalEquip_S2C()
        {
            equipInfo = new PersonalEquip();
            goldType = 0;
            consumCubic = new JClass.JMoneyInfo();
            consumeGodGold = new BagItemDetail();
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(equipInfo);
            jEvt.Put(goldType);
            jEvt.Put(consumCubic);
            jEvt.Put(consumeGodGold);
            return true;
        }

        /// <summary>
        /// equipInfo and consumeGodGold go through base-typed locals, while consumCubic is passed
        /// by ref directly, so consumCubic is the only field here that Get can reassign.
        /// </summary>
        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            JClass.Structure tmpequipInfo = equipInfo;
            jEvt.Get(ref tmpequipInfo);
            jEvt.Get(ref goldType);
            jEvt.Get(ref consumCubic);
            JClass.Structure tmpconsumeGodGold = consumeGodGold;
            jEvt.Get(ref tmpconsumeGodGold);
            return true;
        }
    }
#endregion

#region InheritPersonalEquip
    // 武神继承
    public class InheritPersonalEquip_C2S : JClass.Structure
    {
        /// <summary>
        /// Inherit request: source and target equipment ids, with idFrom written first.
        /// </summary>
        public Int64 idFrom;
        public Int64 idTo;

        public InheritPersonalEquip_C2S()
        {
            idFrom = 0;
            idTo = 0;
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(idFrom);
            jEvt.Put(idTo);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref idFrom);
            jEvt.Get(ref idTo);
            return true;
        }
    }

    /// <summary>
    /// Inherit reply: idFrom, the resulting PersonalEquip, then a JMoneyInfo; the read order
    /// mirrors Serialize.
    /// </summary>
    public class InheritPersonalEquip_S2C : JClass.Structure
    {
        public Int64 idFrom;
        public PersonalEquip equipInfo;
        public JClass.JMoneyInfo consumCubic;

        public InheritPersonalEquip_S2C()
        {
            idFrom = 0;
            equipInfo = new PersonalEquip();
            consumCubic = new JClass.JMoneyInfo();
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(idFrom);
            jEvt.Put(equipInfo);
            jEvt.Put(consumCubic);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref idFrom);
            JClass.Structure tmpequipInfo = equipInfo;
            jEvt.Get(ref tmpequipInfo);
            jEvt.Get(ref consumCubic);
            return true;
        }
    }
#endregion

#region SmeltPersonalEquip
    // 装备熔炼
    public class SmeltPersonalEquip_C2S : JClass.Structure
    {
        /// <summary>
        /// Smelt request with the same two-id layout as the inherit request: idFrom, then idTo.
        /// </summary>
        public Int64 idFrom;
        public Int64 idTo;

        public SmeltPersonalEquip_C2S()
        {
            idFrom = 0;
            idTo = 0;
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(idFrom);
            jEvt.Put(idTo);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref idFrom);
            jEvt.Get(ref idTo);
            return true;
        }
    }

    /// <summary>
    /// Smelt reply with the same layout as the inherit reply: idFrom, PersonalEquip, then
    /// JMoneyInfo.
    /// </summary>
    public class SmeltPersonalEquip_S2C : JClass.Structure
    {
        public Int64 idFrom;
        public PersonalEquip equipInfo;
        public JClass.JMoneyInfo consumCubic;

        public SmeltPersonalEquip_S2C()
        {
            idFrom = 0;
            equipInfo = new PersonalEquip();
            consumCubic = new JClass.JMoneyInfo();
        }

        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(idFrom);
            jEvt.Put(equipInfo);
            jEvt.Put(consumCubic);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref idFrom);
            JClass.Structure tmpequipInfo = equipInfo;
            jEvt.Get(ref tmpequipInfo);
            jEvt.Get(ref consumCubic);
            return true;
        }
    }
#endregion

#region LJDimension.cs
    /// <summary>
    /// One dimension pull entry: character name, Int16 unit id, Int32 grade and a DateTime, in that
    /// wire order.
    /// </summary>
    public class DimensionPullInfo : JClass.Structure
    {
        public string CharName;
        public Int16 UnitId;
        public Int32 Grade;
        public DateTime Time;

        public DimensionPullInfo()
        {
            CharName = String.Empty;
            UnitId = 0;
            Grade = 0;
            // new DateTime() equals DateTime.MinValue, so an entry whose Time is never set
            // serializes the minimum date.
            Time = new DateTime();
        }
        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(CharName);
            jEvt.Put(UnitId);
            jEvt.Put(Grade);
            jEvt.Put(Time);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref CharName);
            jEvt.Get(ref UnitId);
            jEvt.Get(ref Grade);
            jEvt.Get(ref Time);
            return true;
        }
    }

    /// <summary>
    /// Reply holding a list of pull entries, written as an Int16 count followed by each entry.
    /// </summary>
    public class DimensionPullInfos_S2C : JClass.Structure
    {
        public List<DimensionPullInfo> Infos;

        public DimensionPullInfos_S2C()
        {
            Infos = new List<DimensionPullInfo>();
        }
        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(System.Convert.ToInt16(Infos.Count));
            foreach (DimensionPullInfo item in Infos)
            {
                jEvt.Put(item);
            }
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            System.Int16 tempInfosCount = 0;
            jEvt.Get(ref tempInfosCount);
            for (System.Int16 i = 0; i < tempInfosCount; ++i)
            {
                // Each entry is created as a DimensionPullInfo but held in a base-typed local for
                // the ref call, then cast back before it is added.
                JClass.Structure newInfo = new DimensionPullInfo();
                jEvt.Get(ref newInfo);
                Infos.Add((DimensionPullInfo)newInfo);
            }

            return true;
        }
    }

#endregion

#region LJHeroUpStar.cs
    /// <summary>
    /// Star-up request carrying only an Int32 hero id.
    /// </summary>
    public class HeroUpStar_C2S : JClass.Structure
    {
        public Int32 HeroId;

        public HeroUpStar_C2S()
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
    /// Star-up reply: HeroId, HeroStar, a BagItemDetail, then CurrentGoldNum.
    /// </summary>
    public class HeroUpStar_S2C : JClass.Structure
    {
        public Int32 HeroId;
        public Int32 HeroStar;
        public BagItemDetail UnitPieceInfo;
        public Int32 CurrentGoldNum;

        public HeroUpStar_S2C()
        {
            HeroId = 0;
            HeroStar = 0;
            UnitPieceInfo = new BagItemDetail();
            CurrentGoldNum = 0;
        }
        public override bool Serialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Put(HeroId);
            jEvt.Put(HeroStar);
            jEvt.Put(UnitPieceInfo);
            jEvt.Put(CurrentGoldNum);
            return true;
        }

        public override bool Deserialize(JEvtSys.JEventBuff jEvt)
        {
            jEvt.Get(ref HeroId);
            jEvt.Get(ref HeroStar);
            // UnitPieceInfo is read through a base-typed local between the Int32 reads, keeping
            // the cursor in step with Serialize.
            JClass.Structure tmpUnitPieceInfo = UnitPieceInfo;
            jEvt.Get(ref tmpUnitPieceInfo);
            jEvt.Get(ref CurrentGoldNum);
            return true;
        }
    }
#endregion

#region LJ.cs

/// <summary>
/// Destiny info request carrying only an Int32 hero id.
/// </summary>
public class HeroGetDestiniyInfo_C2S : JClass.Structure
{
    public int HeroId;

    public HeroGetDestiniyInfo_C2S()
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
/// Destiny info reply: the hero id, followed by an Int32-to-Int32 map written as an Int16 count and
/// key/value pairs.
/// </summary>
public class HeroGetDestiniyInfo_S2C : JClass.Structure
{
    public int HeroId;
    public Dictionary<int, int> DestiniyInfos;

    public HeroGetDestiniyInfo_S2C()
    {
        HeroId = 0;
        DestiniyInfos = new Dictionary<int, int>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(HeroId);
        jEvt.Put(System.Convert.ToInt16(DestiniyInfos.Count));
        foreach (KeyValuePair<int, int> item in DestiniyInfos)
        {
            jEvt.Put(item.Key);
            jEvt.Put(item.Value);
        }

        return true;
    }

    /// <summary>
    /// For HeroId 9 and map {1: 3, 2: 5}, this reads 9, count 2, then the pairs (1, 3) and (2, 5).
    /// A repeated key keeps its last value, and entries are added to whatever DestiniyInfos already
    /// holds.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref HeroId);

        System.Int16 tempDestiniyInfosCount = 0;
        jEvt.Get(ref tempDestiniyInfosCount);
        for (System.Int16 i = 0; i < tempDestiniyInfosCount; ++i)
        {
            Int32 key = 0;
            jEvt.Get(ref key);
            Int32 value = 0;
            jEvt.Get(ref value);
            DestiniyInfos[key] = value;
        }

        return true;
    }
}

#endregion
