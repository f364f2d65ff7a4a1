/*
 * Returns a page of room entries together with an overall room total. The total is written first,
 * then the number of entries as a 16-bit value, then each GroupWarRoomInfo. Deserialize reads them
 * back in that order and appends to rooms.
 */
using System;
using System.Collections.Generic;

public class AdventureRoomList_S2C : JClass.Structure
{
    public int totalRoomCnt;
    public List<GroupWarRoomInfo> rooms;

    public AdventureRoomList_S2C()
    {
        totalRoomCnt = 0;
        rooms = new List<GroupWarRoomInfo>();
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Put(totalRoomCnt);
        jEvt.Put(Convert.ToInt16(rooms.Count));
        foreach (var r in rooms)
        {
            jEvt.Put(r);
        }
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        jEvt.Get(ref totalRoomCnt);
        short roomCnt = 0;
        jEvt.Get(ref roomCnt);
        for (short i = 0; i < roomCnt; i++)
        {
            JClass.Structure tmpStruct = new GroupWarRoomInfo();
            jEvt.Get(ref tmpStruct);
            rooms.Add((GroupWarRoomInfo)tmpStruct);
        }
        return true;
    }
}
