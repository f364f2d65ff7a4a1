/*
 * Carries the login to the PVP match server: the account, its server, the chosen unit ids, an auth
 * code and a login key.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Login to the PVP match server.
/// </summary>
public class LJPVPLogin_C2S : JClass.Structure
{
    public long AccountId;
    public int ServerId;
    public List<long> UnitUIds;
    public short AuthCode;
    public string LoginKey;

    public LJPVPLogin_C2S()
    {
        AccountId = 0;
        ServerId = 0;
        // A fresh login holds an empty unit list, not null.
        UnitUIds = new List<long>();
        AuthCode = 0;
        LoginKey = string.Empty;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountId);
        jEvt.Put(ServerId);
        jEvt.Put(UnitUIds);
        jEvt.Put(AuthCode);
        jEvt.Put(LoginKey);
        return true;
    }

    /// <summary>
    /// Reads the fields in exactly the order Serialize writes them, so both methods must change
    /// together.
    /// </summary>
    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AccountId);
        jEvt.Get(ref ServerId);
        jEvt.Get(ref UnitUIds);
        jEvt.Get(ref AuthCode);
        jEvt.Get(ref LoginKey);
        return true;
    }
}
