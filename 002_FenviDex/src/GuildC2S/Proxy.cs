/*
 * Builds and sends the client-to-server guild war messages over ProudNet remote method invocation.
 * Each public method creates a fresh Message, copies the core's simple-packet setting into it,
 * writes a numeric RMI ID from 7001 to 7013, then writes its arguments in parameter order, and
 * passes the message to RmiSend together with a name constant and the same ID. Every message has
 * two overloads with identical bytes: one wraps a single HostID in a one-element array, and the
 * other passes the caller's HostID array on as given. The receiver reads the ID first to choose a
 * handler and then reads the fields in the same order and types, so any change here must be
 * matched on the reading side. GetRmiIDList reports the ID list kept in Common rather than one
 * built from this class.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

namespace GuildC2S {
  /// <summary>
  /// Holds no per-call state of its own; each send builds its own Message, and the only shared
  /// state is the core read from the RmiProxy base.
  /// </summary>
  public class Proxy : RmiProxy {
    /// <summary>
    /// Each name constant is passed to RmiSend next to the numeric ID of its method, so a method's
    /// name and ID must be kept as a matching pair.
    /// </summary>
    private const string RmiName_GWarLogin_REQ = "GWarLogin_REQ";
    private const string RmiName_GWarMatchApply_REQ = "GWarMatchApply_REQ";
    private const string RmiName_GWarBuffDonateList_REQ = "GWarBuffDonateList_REQ";
    private const string RmiName_GWarBuffDonate_REQ = "GWarBuffDonate_REQ";
    private const string RmiName_GWarMatchCancel_REQ = "GWarMatchCancel_REQ";
    private const string RmiName_GWarBattleJoin_REQ = "GWarBattleJoin_REQ";
    private const string RmiName_GWarBattleMove_REQ = "GWarBattleMove_REQ";
    private const string RmiName_GWarBattlePVPFinish_REQ = "GWarBattlePVPFinish_REQ";
    private const string RmiName_GWarBattleSkillCast_REQ = "GWarBattleSkillCast_REQ";
    private const string RmiName_GWarBattleLeave_REQ = "GWarBattleLeave_REQ";
    private const string RmiName_GWarUserHistory_REQ = "GWarUserHistory_REQ";
    private const string RmiName_GWarBattlePVPLoadingFinish_NOT = "GWarBattlePVPLoadingFinish_NOT";
    private const string RmiName_HeartBeat_NOT = "HeartBeat_NOT";
    /// <summary>
    /// Holds the same text as the login name, which belongs to the lowest ID in this class, 7001.
    /// </summary>
    private const string RmiName_First = "GWarLogin_REQ";
    
    /// <summary>
    /// Nothing is set up here; every method reads base.core, so the core must be non-null by the
    /// time any send is called.
    /// </summary>
    public Proxy(){}
    
    /// <summary>
    /// For example, GWarLogin_REQ(remote, ctx, 5, 2, 10) produces a message holding ID 7001, then
    /// the long 5, the short 2 and the int 10, in that order.
    /// </summary>
    public bool GWarLogin_REQ(HostID remote, RmiContext rmiContext, long nAccountUID, short sAuthCode, int serverId)
    {
      Message __msg = new Message();
      // The mode is read from the core when each message is built, so a message follows whatever
      // setting the core has at that moment.
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7001);
      // The ID goes in before any argument because the receiver reads it first to decide how to
      // parse the rest.
      __msg.Write(__rmiID);
      // Field order is part of the wire format: account UID, then auth code, then server id;
      // reordering these lines would make the receiver read wrong values.
      Marshaler.Write( __msg, nAccountUID);
      Marshaler.Write( __msg, sAuthCode);
      Marshaler.Write( __msg, serverId);
    
      // A single target is wrapped in a one-element array so that both overloads reach the same
      // RmiSend call.
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      // The ID is passed again as its own argument beside the copy already written into the
      // message, and the two must be the same value.
      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarLogin_REQ, (RmiID)7001);
    }
    
    /// <summary>
    /// Produces the same bytes as the single-target overload; the array is handed to RmiSend as it
    /// is, so what happens with an empty array or duplicate hosts is decided there.
    /// </summary>
    public bool GWarLogin_REQ(HostID[] remotes, RmiContext rmiContext, long nAccountUID, short sAuthCode, int serverId)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7001);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, nAccountUID);
      Marshaler.Write( __msg, sAuthCode);
      Marshaler.Write( __msg, serverId);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarLogin_REQ, (RmiID)7001);
    }
    
    /// <summary>
    /// Hour and minute are bytes, so each is limited to 0 to 255; no check for a valid time of day
    /// is made here.
    /// </summary>
    public bool GWarMatchApply_REQ(HostID remote, RmiContext rmiContext, byte byMatchHour, byte byMatchMinute)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7002);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byMatchHour);
      Marshaler.Write( __msg, byMatchMinute);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarMatchApply_REQ, (RmiID)7002);
    }
    
    public bool GWarMatchApply_REQ(HostID[] remotes, RmiContext rmiContext, byte byMatchHour, byte byMatchMinute)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7002);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byMatchHour);
      Marshaler.Write( __msg, byMatchMinute);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarMatchApply_REQ, (RmiID)7002);
    }
    
    /// <summary>
    /// Carries no arguments, so the message holds only the ID 7003.
    /// </summary>
    public bool GWarBuffDonateList_REQ(HostID remote, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7003);
      __msg.Write(__rmiID);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBuffDonateList_REQ, (RmiID)7003);
    }
    
    public bool GWarBuffDonateList_REQ(HostID[] remotes, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7003);
      __msg.Write(__rmiID);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBuffDonateList_REQ, (RmiID)7003);
    }
    
    /// <summary>
    /// Writes the buff index byte before the donation int; the int is signed and is sent without
    /// checking for zero or negative amounts.
    /// </summary>
    public bool GWarBuffDonate_REQ(HostID remote, RmiContext rmiContext, byte byBuffIdx, int nGWarDonate)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7004);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byBuffIdx);
      Marshaler.Write( __msg, nGWarDonate);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBuffDonate_REQ, (RmiID)7004);
    }
    
    public bool GWarBuffDonate_REQ(HostID[] remotes, RmiContext rmiContext, byte byBuffIdx, int nGWarDonate)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7004);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byBuffIdx);
      Marshaler.Write( __msg, nGWarDonate);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBuffDonate_REQ, (RmiID)7004);
    }
    
    /// <summary>
    /// Carries only the ID 7005; the receiver gets nothing to say which match to cancel.
    /// </summary>
    public bool GWarMatchCancel_REQ(HostID remote, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7005);
      __msg.Write(__rmiID);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarMatchCancel_REQ, (RmiID)7005);
    }
    
    public bool GWarMatchCancel_REQ(HostID[] remotes, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7005);
      __msg.Write(__rmiID);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarMatchCancel_REQ, (RmiID)7005);
    }
    
    /// <summary>
    /// Carries only the ID 7006, like the other argument-free messages.
    /// </summary>
    public bool GWarBattleJoin_REQ(HostID remote, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7006);
      __msg.Write(__rmiID);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBattleJoin_REQ, (RmiID)7006);
    }
    
    public bool GWarBattleJoin_REQ(HostID[] remotes, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7006);
      __msg.Write(__rmiID);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleJoin_REQ, (RmiID)7006);
    }
    
    /// <summary>
    /// X is written before Y; swapping the two Write calls would swap the coordinates on the
    /// receiving side. Both are bytes, so positions range from 0 to 255.
    /// </summary>
    public bool GWarBattleMove_REQ(HostID remote, RmiContext rmiContext, byte byPosX, byte byPosY)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7007);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byPosX);
      Marshaler.Write( __msg, byPosY);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBattleMove_REQ, (RmiID)7007);
    }
    
    public bool GWarBattleMove_REQ(HostID[] remotes, RmiContext rmiContext, byte byPosX, byte byPosY)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7007);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byPosX);
      Marshaler.Write( __msg, byPosY);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleMove_REQ, (RmiID)7007);
    }
    
    /// <summary>
    /// The payload is a byte list written by JP2P.JMarshaler instead of the Proud Marshaler used
    /// for the plain values, so the receiver must read it with the matching JP2P reader.
    /// </summary>
    public bool GWarBattlePVPFinish_REQ(HostID remote, RmiContext rmiContext, List<byte> jInfo)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7008);
      __msg.Write(__rmiID);
    
      // Only this one field follows the ID; its encoding and how a null or empty list is handled
      // are decided by JMarshaler.
      JP2P.JMarshaler.Write( __msg, jInfo);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBattlePVPFinish_REQ, (RmiID)7008);
    }
    
    public bool GWarBattlePVPFinish_REQ(HostID[] remotes, RmiContext rmiContext, List<byte> jInfo)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7008);
      __msg.Write(__rmiID);
    
      JP2P.JMarshaler.Write( __msg, jInfo);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattlePVPFinish_REQ, (RmiID)7008);
    }
    
    /// <summary>
    /// Three bytes follow the ID: buff index, then X, then Y, in the same order as the parameters.
    /// </summary>
    public bool GWarBattleSkillCast_REQ(HostID remote, RmiContext rmiContext, byte byBuffIdx, byte byPosX, byte byPosY)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7009);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byBuffIdx);
      Marshaler.Write( __msg, byPosX);
      Marshaler.Write( __msg, byPosY);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBattleSkillCast_REQ, (RmiID)7009);
    }
    
    /// <summary>
    /// The array overload writes the same three bytes in the same order as the single-target
    /// version above.
    /// </summary>
    public bool GWarBattleSkillCast_REQ(HostID[] remotes, RmiContext rmiContext, byte byBuffIdx, byte byPosX, byte byPosY)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7009);
      __msg.Write(__rmiID);
      Marshaler.Write( __msg, byBuffIdx);
      Marshaler.Write( __msg, byPosX);
      Marshaler.Write( __msg, byPosY);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleSkillCast_REQ, (RmiID)7009);
    }
    
    /// <summary>
    /// Carries only the ID 7010.
    /// </summary>
    public bool GWarBattleLeave_REQ(HostID remote, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7010);
      __msg.Write(__rmiID);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBattleLeave_REQ, (RmiID)7010);
    }
    
    public bool GWarBattleLeave_REQ(HostID[] remotes, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7010);
      __msg.Write(__rmiID);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattleLeave_REQ, (RmiID)7010);
    }
    
    /// <summary>
    /// Uses the same byte-list payload and writer as the PVP finish message, under ID 7011.
    /// </summary>
    public bool GWarUserHistory_REQ(HostID remote, RmiContext rmiContext, List<byte> jInfo)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7011);
      __msg.Write(__rmiID);
    
      JP2P.JMarshaler.Write( __msg, jInfo);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarUserHistory_REQ, (RmiID)7011);
    }
    
    /// <summary>
    /// The history list is written by the same JMarshaler call as in the single-target overload.
    /// </summary>
    public bool GWarUserHistory_REQ(HostID[] remotes, RmiContext rmiContext, List<byte> jInfo)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7011);
      __msg.Write(__rmiID);
    
      JP2P.JMarshaler.Write( __msg, jInfo);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarUserHistory_REQ, (RmiID)7011);
    }
    
    /// <summary>
    /// The _NOT name marks a notification, but it is sent through the same RmiSend path as the
    /// request messages, under ID 7012.
    /// </summary>
    public bool GWarBattlePVPLoadingFinish_NOT(HostID remote, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7012);
      __msg.Write(__rmiID);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_GWarBattlePVPLoadingFinish_NOT, (RmiID)7012);
    }
    
    /// <summary>
    /// Like the other argument-free messages, this one holds only its ID.
    /// </summary>
    public bool GWarBattlePVPLoadingFinish_NOT(HostID[] remotes, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7012);
      __msg.Write(__rmiID);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_GWarBattlePVPLoadingFinish_NOT, (RmiID)7012);
    }
    
    /// <summary>
    /// Heartbeat, ID 7013, is the highest ID in this class and has no payload.
    /// </summary>
    public bool HeartBeat_NOT(HostID remote, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7013);
      __msg.Write(__rmiID);
    
      HostID[] __sendTo = new HostID[1];
      __sendTo[0] = remote;

      return RmiSend(__sendTo, rmiContext, __msg, RmiName_HeartBeat_NOT, (RmiID)7013);
    }
    
    /// <summary>
    /// Sends the bare ID 7013 to each host in the array.
    /// </summary>
    public bool HeartBeat_NOT(HostID[] remotes, RmiContext rmiContext)
    {
      Message __msg = new Message();
      __msg.SimplePacketMode = base.core.IsSimplePacketMode();
      RmiID __rmiID = (RmiID)(7013);
      __msg.Write(__rmiID);
    
      return RmiSend(remotes, rmiContext, __msg, RmiName_HeartBeat_NOT, (RmiID)7013);
    }
    


    /// <summary>
    /// Returns the list held in Common instead of building one from the IDs used above, so the IDs
    /// this proxy reports come from Common.
    /// </summary>
    public override RmiID[] GetRmiIDList()
    {
      return Common.RmiIDList;	
    }
  }
}
