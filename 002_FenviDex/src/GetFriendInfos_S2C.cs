/*
 * Friend-list reply: a 16-bit count, then each LJFriendInfo, then TodayGetNum. Deserialize reads
 * the fields in that same order. It adds to FriendInfos without clearing it first.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Friend list reply: the friends and how many gifts were taken today.
/// </summary>
public class GetFriendInfos_S2C : JClass.Structure
{
    public List<LJFriendInfo> FriendInfos;
    public int TodayGetNum;

    public GetFriendInfos_S2C()
    {
        FriendInfos = new List<LJFriendInfo>();
        TodayGetNum = 0;
    }

    public override bool Serialize(JEvtSys.JEventBuff jEvt)
    {
        // Convert.ToInt16 throws OverflowException at 32768 entries or more, so the list can hold
        // at most 32767.
        jEvt.Put(Convert.ToInt16(FriendInfos.Count));
        foreach (var n in FriendInfos)
        {
            jEvt.Put(n);
        }
        jEvt.Put(TodayGetNum);
        return true;
    }

    public override bool Deserialize(JEvtSys.JEventBuff jEvt)
    {
        short count1 = 0;
        jEvt.Get(ref count1);
        for (short i = 0; i < count1; i++)
        {
            // Each entry starts as a new LJFriendInfo held in a Structure local, because a ref
            // argument must match its parameter type exactly. The cast back depends on Get leaving
            // an LJFriendInfo in that local.
            JClass.Structure item = new LJFriendInfo();
            jEvt.Get(ref item);
            FriendInfos.Add((LJFriendInfo)item);
        }
        jEvt.Get(ref TodayGetNum);
        return true;
    }
}
