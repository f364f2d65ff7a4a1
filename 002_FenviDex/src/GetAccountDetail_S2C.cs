/*
 * Serializes the account detail, the friend flag, the team and the PK record in that order;
 * Deserialize reads the same four fields in the same order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Another account's details, its team and its PK record.
/// </summary>
public class GetAccountDetail_S2C : JClass.Structure
{
    public LJAccountDetail AccountDetail;
    public bool IsFriend;
    public TroopInfo InfoMsg;
    public PKUser_S2C PKMsg;

    public GetAccountDetail_S2C()
    {
        AccountDetail = new LJAccountDetail();
        IsFriend = false;
        InfoMsg = new TroopInfo();
        PKMsg = new PKUser_S2C();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AccountDetail);
        jEvt.Put(IsFriend);
        jEvt.Put(InfoMsg);
        jEvt.Put(PKMsg);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        // Each nested structure is passed through a JClass.Structure variable, which a ref
        // parameter of that type requires; IsFriend, a bool, is read directly.
        JClass.Structure item1 = AccountDetail;
        jEvt.Get(ref item1);
        jEvt.Get(ref IsFriend);
        JClass.Structure item3 = InfoMsg;
        jEvt.Get(ref item3);
        JClass.Structure item4 = PKMsg;
        jEvt.Get(ref item4);
        return true;
    }
}
