/*
 * Announces a fight with a room id, three strings, two lists of LJ3V3UserInfo and a trailing
 * state. Serialize writes the scalars, then each list as a 16-bit count followed by its entries
 * with blue before red, then state. Deserialize reads everything in the same order.
 */
using System;
using System.Collections.Generic;

public class LJ3V3_FightStart_NOT : JClass.Structure
{
    public int FightRoomId;
    public string LoginKey;
    public string SessionKey;
    public string RemoteInfo;
    public List<LJ3V3UserInfo> BlueInfo;
    public List<LJ3V3UserInfo> RedInfo;
    public int state;

    public LJ3V3_FightStart_NOT()
    {
        FightRoomId = 0;
        LoginKey = string.Empty;
        SessionKey = string.Empty;
        RemoteInfo = string.Empty;
        BlueInfo = new List<LJ3V3UserInfo>();
        RedInfo = new List<LJ3V3UserInfo>();
        state = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(FightRoomId);
        jEvt.Put(LoginKey);
        jEvt.Put(SessionKey);
        jEvt.Put(RemoteInfo);
        // The two lists share one format, so only their position tells them apart; swapping these
        // blocks would swap the teams on the reading side.
        jEvt.Put(Convert.ToInt16(BlueInfo.Count));
        foreach (var unit in BlueInfo)
        {
            jEvt.Put(unit);
        }
        jEvt.Put(Convert.ToInt16(RedInfo.Count));
        foreach (var unit in RedInfo)
        {
            jEvt.Put(unit);
        }
        jEvt.Put(state);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref FightRoomId);
        jEvt.Get(ref LoginKey);
        jEvt.Get(ref SessionKey);
        jEvt.Get(ref RemoteInfo);
        short count = 0;
        jEvt.Get(ref count);
        for (short i = 0; i < count; i++)
        {
            // Each entry is created as LJ3V3UserInfo but held in a Structure-typed local so it can
            // be passed by ref, then cast back before it is added.
            JClass.Structure tmpUnit = new LJ3V3UserInfo();
            jEvt.Get(ref tmpUnit);
            BlueInfo.Add((LJ3V3UserInfo)tmpUnit);
        }
        short count2 = 0;
        jEvt.Get(ref count2);
        for (short i = 0; i < count2; i++)
        {
            JClass.Structure tmpUnit = new LJ3V3UserInfo();
            jEvt.Get(ref tmpUnit);
            RedInfo.Add((LJ3V3UserInfo)tmpUnit);
        }
        jEvt.Get(ref state);
        return true;
    }
}
