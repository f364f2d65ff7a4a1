/*
 * Defines request (_C2S) and reply (_S2C) message types that write their fields into a Buffer and
 * read them back. Each Serialize calls Put once per field and each Deserialize calls Get for the
 * same fields in the same order, so the two methods must always be changed together. Types with no
 * fields write and read nothing and still return true. The one list field is written as a 16-bit
 * count followed by its elements.
 */
using System.Collections.Generic;
using JClass;
using JEvtSys;

using Buffer = JEvtSys.JEventBuff;

//自动产生, 不要修改


public class UpPersonalEquipControlLv_C2S : Structure
{

    public int unitId;

    public UpPersonalEquipControlLv_C2S()
    {
        unitId = 0;
    }

    /// <summary>
    /// Writes only unitId; Deserialize reads the same single field back, so the payload is one int.
    /// </summary>
    public override bool Serialize(Buffer jEvt)
    {

        jEvt.Put(unitId);

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {
        jEvt.Get(ref unitId);
        return true;
    }
}
/// <summary>
/// Reply with three fields, written and read in the fixed order unitId, currentLv, consumeMoney.
/// </summary>
public class UpPersonalEquipControlLv_S2C : Structure
{

    public int unitId;

    public int currentLv;

    public JMoneyInfo consumeMoney;

    public UpPersonalEquipControlLv_S2C()
    {
        unitId = 0;
        currentLv = 0;
        // consumeMoney is built here so a freshly constructed reply always has an instance for
        // Serialize to put.
        consumeMoney = new JMoneyInfo();
    }

    public override bool Serialize(Buffer jEvt)
    {

        jEvt.Put(unitId);

        jEvt.Put(currentLv);

        jEvt.Put(consumeMoney);

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {
        jEvt.Get(ref unitId);
        jEvt.Get(ref currentLv);
        jEvt.Get(ref consumeMoney);
        return true;
    }
}
public class AccountTitleUpdate_C2S : Structure
{

    public int titleId;

    public AccountTitleUpdate_C2S()
    {
        titleId = 0;
    }

    public override bool Serialize(Buffer jEvt)
    {

        jEvt.Put(titleId);

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {
        jEvt.Get(ref titleId);
        return true;
    }
}
public class AccountTitleUpdate_S2C : Structure
{

    /// <summary>
    /// No fields: Serialize and Deserialize leave the buffer untouched and report success.
    /// </summary>
    public AccountTitleUpdate_S2C()
    {
    }

    public override bool Serialize(Buffer jEvt)
    {

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {

        return true;
    }
}
public class AccountTitleDown_C2S : Structure
{

    public int titleId;

    public AccountTitleDown_C2S()
    {
        titleId = 0;
    }

    public override bool Serialize(Buffer jEvt)
    {

        jEvt.Put(titleId);

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {
        jEvt.Get(ref titleId);
        return true;
    }
}
public class AccountTitleDown_S2C : Structure
{

    public AccountTitleDown_S2C()
    {
    }

    public override bool Serialize(Buffer jEvt)
    {

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {

        return true;
    }
}
public class AccountTitleGet_C2S : Structure
{

    public AccountTitleGet_C2S()
    {
    }

    public override bool Serialize(Buffer jEvt)
    {

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {

        return true;
    }
}
public class AccountTitleGet_S2C : Structure
{

    public int rankTitleUsed;

    public string rankTitle;

    public AccountTitleGet_S2C()
    {
        rankTitleUsed = 0;
        // Starts as an empty string rather than null, so an unfilled reply still has a string to
        // write.
        rankTitle = string.Empty;
    }

    public override bool Serialize(Buffer jEvt)
    {

        jEvt.Put(rankTitleUsed);

        jEvt.Put(rankTitle);

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {
        jEvt.Get(ref rankTitleUsed);
        jEvt.Get(ref rankTitle);
        return true;
    }
}
public class GetChargeInfo_C2S : Structure
{

    public GetChargeInfo_C2S()
    {
    }

    public override bool Serialize(Buffer jEvt)
    {

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {

        return true;
    }
}
public class GetChargeInfo_S2C : Structure
{

    public List<int> entrys;

    public GetChargeInfo_S2C()
    {
        entrys = new List<int>();
    }

    public override bool Serialize(Buffer jEvt)
    {


        // Count goes first as a 16-bit value and the ints follow, e.g. entrys {7, 9} writes 2, 7,
        // 9. Convert.ToInt16 throws OverflowException when Count is above 32767.
        jEvt.Put(System.Convert.ToInt16(entrys.Count));
        foreach (int var in entrys)
        {
            jEvt.Put(var);
        }
        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {


        // Elements are appended to the existing list, which is not cleared, so deserializing into
        // a reused object adds to what it already holds. A count of zero or below reads no further
        // values.
        short entrysCount = 0;
        jEvt.Get(ref entrysCount);
        for (short i = 0; i < entrysCount; i++)
        {
            int element_entrys = 0;
            jEvt.Get(ref element_entrys);
            entrys.Add(element_entrys);
        }
        return true;
    }
}
public class DownloadRescore_C2S : Structure
{

    public int PackCount;

    public DownloadRescore_C2S()
    {
        PackCount = 0;
    }

    public override bool Serialize(Buffer jEvt)
    {

        jEvt.Put(PackCount);

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {
        jEvt.Get(ref PackCount);
        return true;
    }
}
public class DownloadRescore_S2C : Structure
{

    public DownloadRescore_S2C()
    {
    }

    public override bool Serialize(Buffer jEvt)
    {

        return true;
    }

    public override bool Deserialize(Buffer jEvt)
    {

        return true;
    }
}
