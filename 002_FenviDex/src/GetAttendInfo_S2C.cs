/*
 * Carries one JAttendInfo from server to client. The constructor makes an instance before any
 * read, and Serialize and Deserialize each handle only that one nested structure.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The account's sign-in state.
/// </summary>
public class GetAttendInfo_S2C : JClass.Structure
{
    public JClass.JAttendInfo AttendInfo;

    public GetAttendInfo_S2C()
    {
        AttendInfo = new JClass.JAttendInfo();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(AttendInfo);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref AttendInfo);
        return true;
    }
}
