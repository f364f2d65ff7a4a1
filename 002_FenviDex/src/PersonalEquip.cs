/*
 * PersonalEquip is the full personal equipment record that the bag, build, inherit and smelt
 * messages carry, with PersonalEquipAttr and PersonalEquipSikll as its id/value list elements.
 * Serialize writes the scalar ids, two Int32-to-Int32 maps, the two lists, MaxSkillCount and
 * SaleCoolTime in a fixed order, and Deserialize must read them in that same order. Every
 * collection goes out as an Int16 count followed by its entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Id/value pair, both Int32, with id written first.
/// </summary>
public class PersonalEquipAttr : JClass.Structure
{
    public int id;
    public int value;
    
    public PersonalEquipAttr()
    {
        id = 0;
        value = 0;
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(id);
        jEvt.Put(value);
        return true;
    }
    
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref id);
        jEvt.Get(ref value);
        return true;
    }
}

/// <summary>
/// Same two-Int32 layout as PersonalEquipAttr, kept as a separate type for the Skills list.
/// </summary>
public class PersonalEquipSikll : JClass.Structure
{
    public int id;
    public int value;
    
    public PersonalEquipSikll()
    {
        id = 0;
        value = 0;
    }
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(id);
        jEvt.Put(value);
        return true;
    }
    
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref id);
        jEvt.Get(ref value);
        return true;
    }
}

public class PersonalEquip : JClass.Structure
{
    public long Id;
    public int UnitID;
    public int EquipID;
    public Dictionary<int, int> EquipExProperties;
    public Dictionary<int, int> EquipExPropertiesEvo;
    public List<PersonalEquipAttr> Attrs;
    public List<PersonalEquipSikll> Skills;
    public byte MaxSkillCount;
    /// <summary>
    /// SaleCoolTime starts at default(DateTime), which is DateTime.MinValue.
    /// </summary>
    public DateTime SaleCoolTime;

    public PersonalEquip()
    {
        Id = 0;
        UnitID = 0;
        EquipID = 0;
        EquipExProperties = new Dictionary<int, int>();
        EquipExPropertiesEvo = new Dictionary<int, int>();
        Attrs = new List<PersonalEquipAttr>();
        Skills = new List<PersonalEquipSikll>();
        MaxSkillCount = 0;
        SaleCoolTime = default(DateTime);
    }
    /// <summary>
    /// Layout: Int64 Id, UnitID and EquipID, then EquipExProperties and EquipExPropertiesEvo as a
    /// count plus pairs, Attrs and Skills as a count plus elements, then the Byte MaxSkillCount and
    /// the DateTime. Each Convert.ToInt16 throws on more than 32767 entries.
    /// </summary>
    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
            jEvt.Put(Id);
            jEvt.Put(UnitID);
            jEvt.Put(EquipID);
            jEvt.Put(System.Convert.ToInt16(EquipExProperties.Count));
            foreach (KeyValuePair<int, int> item in EquipExProperties)
            {
                jEvt.Put(item.Key);
                jEvt.Put(item.Value);
            }
            jEvt.Put(System.Convert.ToInt16(EquipExPropertiesEvo.Count));
            foreach (KeyValuePair<int, int> item in EquipExPropertiesEvo)
            {
                jEvt.Put(item.Key);
                jEvt.Put(item.Value);
            }
            jEvt.Put(System.Convert.ToInt16(Attrs.Count));
            foreach (PersonalEquipAttr item in Attrs)
            {
                jEvt.Put(item);
            }
            jEvt.Put(System.Convert.ToInt16(Skills.Count));
            foreach (PersonalEquipSikll item in Skills)
            {
                jEvt.Put(item);
            }
            jEvt.Put(MaxSkillCount);
            jEvt.Put(SaleCoolTime);
            return true;
    }
    
    /// <summary>
    /// With one property {10: 50} and no other entries, this reads Id, UnitID, EquipID, count 1 and
    /// the pair (10, 50), then counts 0, 0 and 0, then MaxSkillCount and SaleCoolTime. A map key
    /// repeated on the wire keeps its last value, and list entries are appended.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref Id);
        jEvt.Get(ref UnitID);
        jEvt.Get(ref EquipID);
        System.Int16 tempEquipProDicCount = 0;
        jEvt.Get(ref tempEquipProDicCount);
        for (System.Int16 i = 0; i < tempEquipProDicCount; ++i)
        {
            int key = 0;
            jEvt.Get(ref key);
            int value = 0;
            jEvt.Get(ref value);
            EquipExProperties[key] = value;
        }
        System.Int16 tempEquipEvoDicCount = 0;
        jEvt.Get(ref tempEquipEvoDicCount);
        for (System.Int16 i = 0; i < tempEquipEvoDicCount; ++i)
        {
            int key = 0;
            jEvt.Get(ref key);
            int value = 0;
            jEvt.Get(ref value);
            EquipExPropertiesEvo[key] = value;
        }
        System.Int16 tempAttrsCount = 0;
        jEvt.Get(ref tempAttrsCount);
        for (System.Int16 i = 0; i < tempAttrsCount; ++i)
        {
            JClass.Structure newInfo = new PersonalEquipAttr();
            jEvt.Get(ref newInfo);
            Attrs.Add((PersonalEquipAttr)newInfo);
        }

        System.Int16 tempSkillsCount = 0;
        jEvt.Get(ref tempSkillsCount);
        for (System.Int16 i = 0; i < tempSkillsCount; ++i)
        {
            JClass.Structure newInfo = new PersonalEquipSikll();
            jEvt.Get(ref newInfo);
            Skills.Add((PersonalEquipSikll)newInfo);
        }
        jEvt.Get(ref MaxSkillCount);
        jEvt.Get(ref SaleCoolTime);
        return true;
    }
}
