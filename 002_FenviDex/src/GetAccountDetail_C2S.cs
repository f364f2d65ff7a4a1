/*
 * The request holds one long, the account id asked about, written and read as a single value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Asks for another account's details.
/// </summary>
public class GetAccountDetail_C2S : JClass.Structure
{
    public long AccountId;

    public GetAccountDetail_C2S()
    {
        AccountId = 0;
    }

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
