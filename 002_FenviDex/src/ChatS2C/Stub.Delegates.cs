/*
 * Declares, for each S2C call, a delegate type and a public field of that type on Stub, which
 * derives from the Nettention.Proud RmiStub. Every call field starts as a lambda that does nothing
 * and returns false, so application code assigns its own handler to each call it wants to react
 * to. Every delegate takes the sender's HostID and an RmiContext first, then that call's own
 * arguments in a fixed order. The Before and After invocation fields start as empty lambdas, and
 * GetRmiIDList gives the base class the ID list held by Common.
 */
using System.Collections.Generic;
using Nettention.Proud;

namespace ChatS2C
{
    /// <summary>
    /// RMI stub class of S2C.
    /// !! CAUTION !!
    /// Do not directly edit this file since this may be overwritten by MidlCompiler.exe.
    /// </summary>
    public partial class Stub : RmiStub
    {
        /// <summary>
        /// Overrides the RmiStub property by forwarding to Common.RmiIDList instead of building a
        /// list here, so the set of IDs this stub reports is changed in Common, not in this class.
        /// </summary>
        public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
        /// <summary>
        /// Starts as an empty lambda rather than null, so it can be invoked without a null check;
        /// assigning null to this public field later would remove that guarantee. Its summary
        /// argument has the type fixed by RmiStub.AfterRmiInvocationDelegate.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = (summary) => { };
        /// <summary>
        /// Same no-op default as AfterRmiInvocation; adding a handler with += keeps the empty
        /// lambda in the invocation list, which only costs one extra call that does nothing.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = (summary) => { };
        /// <summary>
        /// Every pair below follows this pattern: a delegate type giving the exact parameter list,
        /// then a public field of that type. Because it is a plain field, = replaces the default
        /// lambda and += appends to it. For a multicast delegate returning bool, C# returns only
        /// the last invoked method's result, so after Login_ACK += h the default still runs first
        /// but h's return value is the one the caller sees. sChannelNum is a short, so it holds
        /// -32768 to 32767.
        /// </summary>
        public delegate bool Login_ACKDelegate(HostID remote, RmiContext rmiContext, bool bSuccess, short sChannelNum, JEvtSys.JEventBuff listMsg);
        /// <summary>
        /// RMI delegate of S2C::Login_ACK.
        /// </summary>
        public Login_ACKDelegate Login_ACK = (
            remote, rmiContext, bSuccess, sChannelNum, listMsg) => { return false; } ;
        /// <summary>
        /// Carries only an int nRet; the delegate puts no range on it, so a handler decides itself
        /// how to treat zero, negative or unknown values.
        /// </summary>
        public delegate bool Chat_ACKDelegate(HostID remote, RmiContext rmiContext, int nRet);
        /// <summary>
        /// RMI delegate of S2C::Chat_ACK.
        /// </summary>
        public Chat_ACKDelegate Chat_ACK = (
            remote, rmiContext, nRet) => { return false; } ;
        /// <summary>
        /// listMsg arrives as a List&lt;byte&gt;, not a string, so the handler decodes the bytes
        /// itself; isVoice is a separate flag and nothing in the signature ties it to the byte
        /// content. An empty list is a valid argument for this type.
        /// </summary>
        public delegate bool Chat_NOTDelegate(HostID remote, RmiContext rmiContext, List<byte> listMsg, bool isVoice);
        /// <summary>
        /// RMI delegate of S2C::Chat_NOT.
        /// </summary>
        public Chat_NOTDelegate Chat_NOT = (
            remote, rmiContext, listMsg, isVoice) => { return false; } ;
        /// <summary>
        /// Same parameter list as Chat_ACK, yet the two delegate types are distinct: one method can
        /// be assigned to both fields as a method group, but a Chat_ACKDelegate value cannot be
        /// stored in this field without wrapping it in a lambda.
        /// </summary>
        public delegate bool ChatGuild_ACKDelegate(HostID remote, RmiContext rmiContext, int nRet);
        /// <summary>
        /// RMI delegate of S2C::ChatGuild_ACK.
        /// </summary>
        public ChatGuild_ACKDelegate ChatGuild_ACK = (
            remote, rmiContext, nRet) => { return false; } ;
        /// <summary>
        /// Same parameters as Chat_NOT, so a single method taking (HostID, RmiContext,
        /// List&lt;byte&gt;, bool) can serve both by being assigned to each field.
        /// </summary>
        public delegate bool ChatGuild_NOTDelegate(HostID remote, RmiContext rmiContext, List<byte> listMsg, bool isVoice);
        /// <summary>
        /// RMI delegate of S2C::ChatGuild_NOT.
        /// </summary>
        public ChatGuild_NOTDelegate ChatGuild_NOT = (
            remote, rmiContext, listMsg, isVoice) => { return false; } ;
        /// <summary>
        /// bSuccess comes before the JEvtSys.JEventBuff payload; lambda parameters bind by
        /// position, not by name, so any handler must list them in exactly this order.
        /// </summary>
        public delegate bool GuildJoin_ACKDelegate(HostID remote, RmiContext rmiContext, bool bSuccess, JEvtSys.JEventBuff listMsg);
        /// <summary>
        /// RMI delegate of S2C::GuildJoin_ACK.
        /// </summary>
        public GuildJoin_ACKDelegate GuildJoin_ACK = (
            remote, rmiContext, bSuccess, listMsg) => { return false; } ;
        /// <summary>
        /// The only payload is a bool, so a handler gets no further detail through this delegate
        /// beyond remote and rmiContext.
        /// </summary>
        public delegate bool GuildWithdrawal_ACKDelegate(HostID remote, RmiContext rmiContext, bool bSuccess);
        /// <summary>
        /// RMI delegate of S2C::GuildWithdrawal_ACK.
        /// </summary>
        public GuildWithdrawal_ACKDelegate GuildWithdrawal_ACK = (
            remote, rmiContext, bSuccess) => { return false; } ;
        /// <summary>
        /// Identical signature to GuildWithdrawal_ACK; the default for both returns false whatever
        /// bSuccess is.
        /// </summary>
        public delegate bool GuildDisperse_ACKDelegate(HostID remote, RmiContext rmiContext, bool bSuccess);
        /// <summary>
        /// RMI delegate of S2C::GuildDisperse_ACK.
        /// </summary>
        public GuildDisperse_ACKDelegate GuildDisperse_ACK = (
            remote, rmiContext, bSuccess) => { return false; } ;
        /// <summary>
        /// charName and strGuildName are adjacent strings; a lambda that swaps them still compiles
        /// and would silently read each as the other, so match this order by hand.
        /// </summary>
        public delegate bool GuildJoinAccept_NOTDelegate(HostID remote, RmiContext rmiContext, string charName, string strGuildName, JEvtSys.JEventBuff listMsg);
        /// <summary>
        /// RMI delegate of S2C::GuildJoinAccept_NOT.
        /// </summary>
        public GuildJoinAccept_NOTDelegate GuildJoinAccept_NOT = (
            remote, rmiContext, charName, strGuildName, listMsg) => { return false; } ;
        /// <summary>
        /// bKick is the whole payload, so anything else a handler needs must come from remote,
        /// rmiContext or state the handler keeps itself.
        /// </summary>
        public delegate bool GuildKick_NOTDelegate(HostID remote, RmiContext rmiContext, bool bKick);
        /// <summary>
        /// RMI delegate of S2C::GuildKick_NOT.
        /// </summary>
        public GuildKick_NOTDelegate GuildKick_NOT = (
            remote, rmiContext, bKick) => { return false; } ;
        /// <summary>
        /// Puts nRet last, after sChannelNum and the buffer, unlike the delegates that carry nRet
        /// alone; storing the short sChannelNum in an int widens it without loss.
        /// </summary>
        public delegate bool ChatChannelChange_ACKDelegate(HostID remote, RmiContext rmiContext, short sChannelNum, JEvtSys.JEventBuff listMsg, int nRet);
        /// <summary>
        /// RMI delegate of S2C::ChatChannelChange_ACK.
        /// </summary>
        public ChatChannelChange_ACKDelegate ChatChannelChange_ACK = (
            remote, rmiContext, sChannelNum, listMsg, nRet) => { return false; } ;
        /// <summary>
        /// Takes raw bytes like Chat_NOT but has no isVoice flag, so a handler shared with Chat_NOT
        /// needs a wrapper that supplies one.
        /// </summary>
        public delegate bool ChatOperNotice_NOTDelegate(HostID remote, RmiContext rmiContext, List<byte> listMsg);
        /// <summary>
        /// RMI delegate of S2C::ChatOperNotice_NOT.
        /// </summary>
        public ChatOperNotice_NOTDelegate ChatOperNotice_NOT = (
            remote, rmiContext, listMsg) => { return false; } ;
        /// <summary>
        /// The whole result travels in one JEvtSys.JEventBuff; the delegate passes no separate
        /// count or success flag with it.
        /// </summary>
        public delegate bool GetGuildOnlineMember_ACKDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff listMsg);
        /// <summary>
        /// RMI delegate of S2C::GetGuildOnlineMember_ACK.
        /// </summary>
        public GetGuildOnlineMember_ACKDelegate GetGuildOnlineMember_ACK = (
            remote, rmiContext, listMsg) => { return false; } ;
        /// <summary>
        /// cmd and ret are both int and adjacent, so a lambda written as (remote, ctx, ret, cmd)
        /// compiles and gets them reversed; keep the parameter order of this declaration.
        /// </summary>
        public delegate bool SendErrorDelegate(HostID remote, RmiContext rmiContext, int cmd, int ret);
        /// <summary>
        /// RMI delegate of S2C::SendError.
        /// </summary>
        public SendErrorDelegate SendError = (
            remote, rmiContext, cmd, ret) => { return false; } ;
        /// <summary>
        /// The payload is named jEvt rather than listMsg, but its type is the same
        /// JEvtSys.JEventBuff used by other delegates; only type and position matter to a handler.
        /// </summary>
        public delegate bool RoomInviteToTarget_NOTDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jEvt);
        /// <summary>
        /// RMI delegate of S2C::RoomInviteToTarget_NOT.
        /// </summary>
        public RoomInviteToTarget_NOTDelegate RoomInviteToTarget_NOT = (
            remote, rmiContext, jEvt) => { return false; } ;
        /// <summary>
        /// targetHostId is typed int, not HostID like remote, so a handler that compares or mixes
        /// the two has to convert between them.
        /// </summary>
        public delegate bool RoomInviteResult_NOTDelegate(HostID remote, RmiContext rmiContext, int targetHostId, bool isSendSuccess);
        /// <summary>
        /// RMI delegate of S2C::RoomInviteResult_NOT.
        /// </summary>
        public RoomInviteResult_NOTDelegate RoomInviteResult_NOT = (
            remote, rmiContext, targetHostId, isSendSuccess) => { return false; } ;
        /// <summary>
        /// isForbid is the only payload; PKInviteSet_ACK below has the identical parameter list.
        /// </summary>
        public delegate bool RoomInviteSet_ACKDelegate(HostID remote, RmiContext rmiContext, bool isForbid);
        /// <summary>
        /// RMI delegate of S2C::RoomInviteSet_ACK.
        /// </summary>
        public RoomInviteSet_ACKDelegate RoomInviteSet_ACK = (
            remote, rmiContext, isForbid) => { return false; } ;
        /// <summary>
        /// Same (List&lt;byte&gt;, bool isVoice) list as Chat_NOT and ChatGuild_NOT; TroopChat_NOT
        /// repeats it further down.
        /// </summary>
        public delegate bool PrivateChat_NOTDelegate(HostID remote, RmiContext rmiContext, List<byte> listMsg, bool isVoice);
        /// <summary>
        /// RMI delegate of S2C::PrivateChat_NOT.
        /// </summary>
        public PrivateChat_NOTDelegate PrivateChat_NOT = (
            remote, rmiContext, listMsg, isVoice) => { return false; } ;
        /// <summary>
        /// One int nRet, same shape as Chat_ACK and ChatGuild_ACK.
        /// </summary>
        public delegate bool PKInviteResult_ACKDelegate(HostID remote, RmiContext rmiContext, int nRet);
        /// <summary>
        /// RMI delegate of S2C::PKInviteResult_ACK.
        /// </summary>
        public PKInviteResult_ACKDelegate PKInviteResult_ACK = (
            remote, rmiContext, nRet) => { return false; } ;
        /// <summary>
        /// Same parameters as RoomInviteToTarget_NOT, so one method can back both fields.
        /// </summary>
        public delegate bool PKInviteToTarget_NOTDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jEvt);
        /// <summary>
        /// RMI delegate of S2C::PKInviteToTarget_NOT.
        /// </summary>
        public PKInviteToTarget_NOTDelegate PKInviteToTarget_NOT = (
            remote, rmiContext, jEvt) => { return false; } ;
        /// <summary>
        /// Mirrors RoomInviteSet_ACK: a single bool isForbid.
        /// </summary>
        public delegate bool PKInviteSet_ACKDelegate(HostID remote, RmiContext rmiContext, bool isForbid);
        /// <summary>
        /// RMI delegate of S2C::PKInviteSet_ACK.
        /// </summary>
        public PKInviteSet_ACKDelegate PKInviteSet_ACK = (
            remote, rmiContext, isForbid) => { return false; } ;
        /// <summary>
        /// fromAccountUID is a 64-bit long, so copying it into an int would truncate any value
        /// above 2,147,483,647.
        /// </summary>
        public delegate bool PKInviteCancel_NOTDelegate(HostID remote, RmiContext rmiContext, long fromAccountUID);
        /// <summary>
        /// RMI delegate of S2C::PKInviteCancel_NOT.
        /// </summary>
        public PKInviteCancel_NOTDelegate PKInviteCancel_NOT = (
            remote, rmiContext, fromAccountUID) => { return false; } ;
        /// <summary>
        /// Same shape as PKInviteCancel_NOT; the parameter is named accountUID here, which affects
        /// readability only, since binding is positional.
        /// </summary>
        public delegate bool PKInviteRefuse_NOTDelegate(HostID remote, RmiContext rmiContext, long accountUID);
        /// <summary>
        /// RMI delegate of S2C::PKInviteRefuse_NOT.
        /// </summary>
        public PKInviteRefuse_NOTDelegate PKInviteRefuse_NOT = (
            remote, rmiContext, accountUID) => { return false; } ;
        /// <summary>
        /// A single JEvtSys.JEventBuff named listMsg; despite the name it is not the
        /// List&lt;byte&gt; used by the chat delegates.
        /// </summary>
        public delegate bool PKInviteConfirm_NOTDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff listMsg);
        /// <summary>
        /// RMI delegate of S2C::PKInviteConfirm_NOT.
        /// </summary>
        public PKInviteConfirm_NOTDelegate PKInviteConfirm_NOT = (
            remote, rmiContext, listMsg) => { return false; } ;
        /// <summary>
        /// type is a byte, so it ranges 0 to 255; whoever invokes this field with a wider integer
        /// must cast it first.
        /// </summary>
        public delegate bool GetOnlineFriendList_ACKDelegate(HostID remote, RmiContext rmiContext, byte type, JEvtSys.JEventBuff jEvt);
        /// <summary>
        /// RMI delegate of S2C::GetOnlineFriendList_ACK.
        /// </summary>
        public GetOnlineFriendList_ACKDelegate GetOnlineFriendList_ACK = (
            remote, rmiContext, type, jEvt) => { return false; } ;
        /// <summary>
        /// Uses the name eRet where earlier results used nRet; both are plain int, so the same
        /// handler method fits either shape.
        /// </summary>
        public delegate bool TroopInvite_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopInvite_ACK.
        /// </summary>
        public TroopInvite_ACKDelegate TroopInvite_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// troopId and accountId are both long with the int troopType between them; swapping the
        /// two longs in a lambda compiles unnoticed, so follow this order.
        /// </summary>
        public delegate bool TroopInvite_NOTDelegate(HostID remote, RmiContext rmiContext, string msg, long troopId, int troopType, long accountId);
        /// <summary>
        /// RMI delegate of S2C::TroopInvite_NOT.
        /// </summary>
        public TroopInvite_NOTDelegate TroopInvite_NOT = (
            remote, rmiContext, msg, troopId, troopType, accountId) => { return false; } ;
        /// <summary>
        /// Fourth delegate with the (List&lt;byte&gt;, bool isVoice) list, so a shared
        /// byte-decoding method can be assigned here as well.
        /// </summary>
        public delegate bool TroopChat_NOTDelegate(HostID remote, RmiContext rmiContext, List<byte> listMsg, bool isVoice);
        /// <summary>
        /// RMI delegate of S2C::TroopChat_NOT.
        /// </summary>
        public TroopChat_NOTDelegate TroopChat_NOT = (
            remote, rmiContext, listMsg, isVoice) => { return false; } ;
        /// <summary>
        /// One int eRet; TroopEnter_ACK, TroopLeave_ACK and several other Troop results below have
        /// the same shape.
        /// </summary>
        public delegate bool TroopChat_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopChat_ACK.
        /// </summary>
        public TroopChat_ACKDelegate TroopChat_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// Same int-only signature as TroopChat_ACK.
        /// </summary>
        public delegate bool TroopEnter_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopEnter_ACK.
        /// </summary>
        public TroopEnter_ACKDelegate TroopEnter_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// string msg comes first and the long AccountId second; the capitalised parameter name has
        /// no effect on handlers.
        /// </summary>
        public delegate bool TroopEnter_NOTDelegate(HostID remote, RmiContext rmiContext, string msg, long AccountId);
        /// <summary>
        /// RMI delegate of S2C::TroopEnter_NOT.
        /// </summary>
        public TroopEnter_NOTDelegate TroopEnter_NOT = (
            remote, rmiContext, msg, AccountId) => { return false; } ;
        /// <summary>
        /// Same int-only signature as TroopEnter_ACK.
        /// </summary>
        public delegate bool TroopLeave_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopLeave_ACK.
        /// </summary>
        public TroopLeave_ACKDelegate TroopLeave_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// Same parameter list as TroopEnter_NOT, so one method can serve both fields.
        /// </summary>
        public delegate bool TroopLeave_NOTDelegate(HostID remote, RmiContext rmiContext, string msg, long AccountId);
        /// <summary>
        /// RMI delegate of S2C::TroopLeave_NOT.
        /// </summary>
        public TroopLeave_NOTDelegate TroopLeave_NOT = (
            remote, rmiContext, msg, AccountId) => { return false; } ;
        /// <summary>
        /// Same int-only signature as the other Troop result delegates.
        /// </summary>
        public delegate bool TroopChangeFormation_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopChangeFormation_ACK.
        /// </summary>
        public TroopChangeFormation_ACKDelegate TroopChangeFormation_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// Pairs a long AccountId with a JEvtSys.JEventBuff named jbuffUnits, in that order.
        /// </summary>
        public delegate bool TroopChangeFormation_NOTDelegate(HostID remote, RmiContext rmiContext, long AccountId, JEvtSys.JEventBuff jbuffUnits);
        /// <summary>
        /// RMI delegate of S2C::TroopChangeFormation_NOT.
        /// </summary>
        public TroopChangeFormation_NOTDelegate TroopChangeFormation_NOT = (
            remote, rmiContext, AccountId, jbuffUnits) => { return false; } ;
        /// <summary>
        /// Same int-only signature as the other Troop result delegates.
        /// </summary>
        public delegate bool TroopHandOverCaption_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopHandOverCaption_ACK.
        /// </summary>
        public TroopHandOverCaption_ACKDelegate TroopHandOverCaption_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// The only payload is a long AccountId.
        /// </summary>
        public delegate bool TroopHandOverCaption_NOTDelegate(HostID remote, RmiContext rmiContext, long AccountId);
        /// <summary>
        /// RMI delegate of S2C::TroopHandOverCaption_NOT.
        /// </summary>
        public TroopHandOverCaption_NOTDelegate TroopHandOverCaption_NOT = (
            remote, rmiContext, AccountId) => { return false; } ;
        /// <summary>
        /// Same int-only signature as the other Troop result delegates.
        /// </summary>
        public delegate bool TroopAutoMatch_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopAutoMatch_ACK.
        /// </summary>
        public TroopAutoMatch_ACKDelegate TroopAutoMatch_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// Same int-only signature as the other Troop result delegates.
        /// </summary>
        public delegate bool TroopUpdateTroopInfo_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopUpdateTroopInfo_ACK.
        /// </summary>
        public TroopUpdateTroopInfo_ACKDelegate TroopUpdateTroopInfo_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// nMinLv and nsMaxLv are both int and nothing in the delegate requires nMinLv &lt;=
        /// nsMaxLv; invoking it with 30 and 10 hands the handler exactly those values, so a handler
        /// that depends on the order must check it.
        /// </summary>
        public delegate bool TroopUpdateTroopInfo_NOTDelegate(HostID remote, RmiContext rmiContext, long nTroopId, int nTroopType, int nMinLv, int nsMaxLv);
        /// <summary>
        /// RMI delegate of S2C::TroopUpdateTroopInfo_NOT.
        /// </summary>
        public TroopUpdateTroopInfo_NOTDelegate TroopUpdateTroopInfo_NOT = (
            remote, rmiContext, nTroopId, nTroopType, nMinLv, nsMaxLv) => { return false; } ;
        /// <summary>
        /// Same int-only signature as the other Troop result delegates.
        /// </summary>
        public delegate bool TroopMatchState_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::TroopMatchState_ACK.
        /// </summary>
        public TroopMatchState_ACKDelegate TroopMatchState_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// isMatch comes before the long TroopId; a handler shared with a delegate that puts the id
        /// first needs reordering.
        /// </summary>
        public delegate bool TroopMatchState_NOTDelegate(HostID remote, RmiContext rmiContext, bool isMatch, long TroopId);
        /// <summary>
        /// RMI delegate of S2C::TroopMatchState_NOT.
        /// </summary>
        public TroopMatchState_NOTDelegate TroopMatchState_NOT = (
            remote, rmiContext, isMatch, TroopId) => { return false; } ;
        /// <summary>
        /// Carries no eRet; any success signal has to come from the buffer or the other arguments.
        /// Matching comes before bossType here.
        /// </summary>
        public delegate bool TroopRequestFight_ACKDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jEvt, long troopId, bool Matching, int bossType);
        /// <summary>
        /// RMI delegate of S2C::TroopRequestFight_ACK.
        /// </summary>
        public TroopRequestFight_ACKDelegate TroopRequestFight_ACK = (
            remote, rmiContext, jEvt, troopId, Matching, bossType) => { return false; } ;
        /// <summary>
        /// Two longs, then msg, IsSuccess, bossType and Matching; TroopRequestFight_ACK puts
        /// Matching before bossType, so a lambda cannot be copied between the two fields unchanged.
        /// </summary>
        public delegate bool TroopRequestFight_NOTDelegate(HostID remote, RmiContext rmiContext, long TroopId, long AccountId, string msg, bool IsSuccess, int bossType, bool Matching);
        /// <summary>
        /// RMI delegate of S2C::TroopRequestFight_NOT.
        /// </summary>
        public TroopRequestFight_NOTDelegate TroopRequestFight_NOT = (
            remote, rmiContext, TroopId, AccountId, msg, IsSuccess, bossType, Matching) => { return false; } ;
        /// <summary>
        /// eRet and canFight are separate arguments; the delegate does not tie one to the other, so
        /// a handler reads both.
        /// </summary>
        public delegate bool TroopStartFight_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet, bool canFight, JEvtSys.JEventBuff jbuffFightState);
        /// <summary>
        /// RMI delegate of S2C::TroopStartFight_ACK.
        /// </summary>
        public TroopStartFight_ACKDelegate TroopStartFight_ACK = (
            remote, rmiContext, eRet, canFight, jbuffFightState) => { return false; } ;
        /// <summary>
        /// Compared with TroopStartFight_ACK, inserts TroopId and msg between eRet and canFight.
        /// </summary>
        public delegate bool TroopStartFight_NOTDelegate(HostID remote, RmiContext rmiContext, int eRet, long TroopId, string msg, bool canFight, JEvtSys.JEventBuff jbuffFightState);
        /// <summary>
        /// RMI delegate of S2C::TroopStartFight_NOT.
        /// </summary>
        public TroopStartFight_NOTDelegate TroopStartFight_NOT = (
            remote, rmiContext, eRet, TroopId, msg, canFight, jbuffFightState) => { return false; } ;
        /// <summary>
        /// TroopId and AgreeAccountId are adjacent longs; swapping them in a lambda compiles
        /// without warning.
        /// </summary>
        public delegate bool TroopAgreeFight_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet, long TroopId, long AgreeAccountId, string msg, JEvtSys.JEventBuff jbuffFightState);
        /// <summary>
        /// RMI delegate of S2C::TroopAgreeFight_ACK.
        /// </summary>
        public TroopAgreeFight_ACKDelegate TroopAgreeFight_ACK = (
            remote, rmiContext, eRet, TroopId, AgreeAccountId, msg, jbuffFightState) => { return false; } ;
        /// <summary>
        /// Same as TroopAgreeFight_ACK without the leading eRet.
        /// </summary>
        public delegate bool TroopAgreeFight_NOTDelegate(HostID remote, RmiContext rmiContext, long TroopId, long AgreeAccountId, string msg, JEvtSys.JEventBuff jbuffFightState);
        /// <summary>
        /// RMI delegate of S2C::TroopAgreeFight_NOT.
        /// </summary>
        public TroopAgreeFight_NOTDelegate TroopAgreeFight_NOT = (
            remote, rmiContext, TroopId, AgreeAccountId, msg, jbuffFightState) => { return false; } ;
        /// <summary>
        /// Mirrors TroopAgreeFight_ACK with RefuseAccountId in place of AgreeAccountId, so one
        /// method with a matching parameter list can back both fields.
        /// </summary>
        public delegate bool TroopRefuseFight_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet, long TroopId, long RefuseAccountId, string msg, JEvtSys.JEventBuff jbuffFightState);
        /// <summary>
        /// RMI delegate of S2C::TroopRefuseFight_ACK.
        /// </summary>
        public TroopRefuseFight_ACKDelegate TroopRefuseFight_ACK = (
            remote, rmiContext, eRet, TroopId, RefuseAccountId, msg, jbuffFightState) => { return false; } ;
        /// <summary>
        /// Mirrors TroopAgreeFight_NOT with RefuseAccountId in the second position.
        /// </summary>
        public delegate bool TroopRefuseFight_NOTDelegate(HostID remote, RmiContext rmiContext, long TroopId, long RefuseAccountId, string msg, JEvtSys.JEventBuff jbuffFightState);
        /// <summary>
        /// RMI delegate of S2C::TroopRefuseFight_NOT.
        /// </summary>
        public TroopRefuseFight_NOTDelegate TroopRefuseFight_NOT = (
            remote, rmiContext, TroopId, RefuseAccountId, msg, jbuffFightState) => { return false; } ;
        /// <summary>
        /// A lone string msg, with no ids alongside it.
        /// </summary>
        public delegate bool TroopApply_NOTDelegate(HostID remote, RmiContext rmiContext, string msg);
        /// <summary>
        /// RMI delegate of S2C::TroopApply_NOT.
        /// </summary>
        public TroopApply_NOTDelegate TroopApply_NOT = (
            remote, rmiContext, msg) => { return false; } ;
        /// <summary>
        /// Two longs separated by a bool, AccountId then IsOnline then TroopId; keep the longs in
        /// this order.
        /// </summary>
        public delegate bool PlayerOnOffline_NOTDelegate(HostID remote, RmiContext rmiContext, long AccountId, bool IsOnline, long TroopId);
        /// <summary>
        /// RMI delegate of S2C::PlayerOnOffline_NOT.
        /// </summary>
        public PlayerOnOffline_NOTDelegate PlayerOnOffline_NOT = (
            remote, rmiContext, AccountId, IsOnline, TroopId) => { return false; } ;
        /// <summary>
        /// Same shape as GetGuildOnlineMember_ACK but a separate field, so each keeps its own
        /// handler.
        /// </summary>
        public delegate bool GetOnlineGuildUserList_ACKDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jEvt);
        /// <summary>
        /// RMI delegate of S2C::GetOnlineGuildUserList_ACK.
        /// </summary>
        public GetOnlineGuildUserList_ACKDelegate GetOnlineGuildUserList_ACK = (
            remote, rmiContext, jEvt) => { return false; } ;
        /// <summary>
        /// roomId is a string, not a number, so a handler compares room ids as strings;
        /// toAccountUid is a long.
        /// </summary>
        public delegate bool AdventureRoomInvite_ACKDelegate(HostID remote, RmiContext rmiContext, long toAccountUid, string roomId, int eRet);
        /// <summary>
        /// RMI delegate of S2C::AdventureRoomInvite_ACK.
        /// </summary>
        public AdventureRoomInvite_ACKDelegate AdventureRoomInvite_ACK = (
            remote, rmiContext, toAccountUid, roomId, eRet) => { return false; } ;
        /// <summary>
        /// Takes fromAccountUid where AdventureRoomInvite_ACK takes toAccountUid, then roomId and
        /// msg, two adjacent strings that must stay in this order.
        /// </summary>
        public delegate bool AdventureRoomInviteNotify_ACKDelegate(HostID remote, RmiContext rmiContext, long fromAccountUid, string roomId, string msg);
        /// <summary>
        /// RMI delegate of S2C::AdventureRoomInviteNotify_ACK.
        /// </summary>
        public AdventureRoomInviteNotify_ACKDelegate AdventureRoomInviteNotify_ACK = (
            remote, rmiContext, fromAccountUid, roomId, msg) => { return false; } ;
        /// <summary>
        /// Same parameter list as AdventureRoomInvite_ACK.
        /// </summary>
        public delegate bool AdventureRoomInvite_Response_ACKDelegate(HostID remote, RmiContext rmiContext, long toAccountUid, string roomId, int eRet);
        /// <summary>
        /// RMI delegate of S2C::AdventureRoomInvite_Response_ACK.
        /// </summary>
        public AdventureRoomInvite_Response_ACKDelegate AdventureRoomInvite_Response_ACK = (
            remote, rmiContext, toAccountUid, roomId, eRet) => { return false; } ;
        /// <summary>
        /// funType is a byte here but an int in InviteResponse_NOT, so code passing values between
        /// the two converts them; a byte holds 0 to 255.
        /// </summary>
        public delegate bool AdventureRoomInvite_Response_Notify_ACKDelegate(HostID remote, RmiContext rmiContext, long fromAccountUid, string roomId, bool accepted, byte funType, int charLevel, bool isWarring);
        /// <summary>
        /// RMI delegate of S2C::AdventureRoomInvite_Response_Notify_ACK.
        /// </summary>
        public AdventureRoomInvite_Response_Notify_ACKDelegate AdventureRoomInvite_Response_Notify_ACK = (
            remote, rmiContext, fromAccountUid, roomId, accepted, funType, charLevel, isWarring) => { return false; } ;
        /// <summary>
        /// A single JEvtSys.JEventBuff with no separate result code.
        /// </summary>
        public delegate bool BloodBrotherRequest_ACKDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jEvt);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherRequest_ACK.
        /// </summary>
        public BloodBrotherRequest_ACKDelegate BloodBrotherRequest_ACK = (
            remote, rmiContext, jEvt) => { return false; } ;
        /// <summary>
        /// isSuccess comes last, after msg, unlike the Troop delegates that put the flag earlier.
        /// </summary>
        public delegate bool BloodBrotherRequest_NOTDelegate(HostID remote, RmiContext rmiContext, long troopId, long accountId, string msg, bool isSuccess);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherRequest_NOT.
        /// </summary>
        public BloodBrotherRequest_NOTDelegate BloodBrotherRequest_NOT = (
            remote, rmiContext, troopId, accountId, msg, isSuccess) => { return false; } ;
        /// <summary>
        /// eRet and agreeState are independent arguments; the signature does not link one to the
        /// other.
        /// </summary>
        public delegate bool BloodBrotherAgreeOrRefuse_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet, bool agreeState);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherAgreeOrRefuse_ACK.
        /// </summary>
        public BloodBrotherAgreeOrRefuse_ACKDelegate BloodBrotherAgreeOrRefuse_ACK = (
            remote, rmiContext, eRet, agreeState) => { return false; } ;
        /// <summary>
        /// troopId and agreeAccountId are adjacent longs, followed by agreeState and msg.
        /// </summary>
        public delegate bool BloodBrotherAgreeOrRefuse_NOTDelegate(HostID remote, RmiContext rmiContext, long troopId, long agreeAccountId, bool agreeState, string msg);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherAgreeOrRefuse_NOT.
        /// </summary>
        public BloodBrotherAgreeOrRefuse_NOTDelegate BloodBrotherAgreeOrRefuse_NOT = (
            remote, rmiContext, troopId, agreeAccountId, agreeState, msg) => { return false; } ;
        /// <summary>
        /// Same int-only signature as the Troop result delegates.
        /// </summary>
        public delegate bool BloodBrotherRealEnter_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherRealEnter_ACK.
        /// </summary>
        public BloodBrotherRealEnter_ACKDelegate BloodBrotherRealEnter_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// A long troopId then a string msg; BloodBrotherCreateSuc_NOT has the same list.
        /// </summary>
        public delegate bool BloodBrotherRealEnter_NOTDelegate(HostID remote, RmiContext rmiContext, long troopId, string msg);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherRealEnter_NOT.
        /// </summary>
        public BloodBrotherRealEnter_NOTDelegate BloodBrotherRealEnter_NOT = (
            remote, rmiContext, troopId, msg) => { return false; } ;
        /// <summary>
        /// Same parameter list as BloodBrotherRealEnter_NOT.
        /// </summary>
        public delegate bool BloodBrotherCreateSuc_NOTDelegate(HostID remote, RmiContext rmiContext, long troopId, string msg);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherCreateSuc_NOT.
        /// </summary>
        public BloodBrotherCreateSuc_NOTDelegate BloodBrotherCreateSuc_NOT = (
            remote, rmiContext, troopId, msg) => { return false; } ;
        /// <summary>
        /// bloodTeamId is an int, whereas the neighbouring delegates carry troopId as a long, so
        /// values above 2,147,483,647 cannot be passed here.
        /// </summary>
        public delegate bool BloodBrotherDissolveSuc_NOTDelegate(HostID remote, RmiContext rmiContext, int bloodTeamId, string msg);
        /// <summary>
        /// RMI delegate of S2C::BloodBrotherDissolveSuc_NOT.
        /// </summary>
        public BloodBrotherDissolveSuc_NOTDelegate BloodBrotherDissolveSuc_NOT = (
            remote, rmiContext, bloodTeamId, msg) => { return false; } ;
        /// <summary>
        /// funType is an int here, unlike the byte in AdventureRoomInvite_Response_Notify_ACK;
        /// accepted comes last.
        /// </summary>
        public delegate bool InviteResponse_NOTDelegate(HostID remote, RmiContext rmiContext, string msg, long fromAccountId, string nickName, int funType, bool accepted);
        /// <summary>
        /// RMI delegate of S2C::InviteResponse_NOT.
        /// </summary>
        public InviteResponse_NOTDelegate InviteResponse_NOT = (
            remote, rmiContext, msg, fromAccountId, nickName, funType, accepted) => { return false; } ;
        /// <summary>
        /// Same int-only signature as the other result delegates.
        /// </summary>
        public delegate bool InviteResponse_ACKDelegate(HostID remote, RmiContext rmiContext, int eRet);
        /// <summary>
        /// RMI delegate of S2C::InviteResponse_ACK.
        /// </summary>
        public InviteResponse_ACKDelegate InviteResponse_ACK = (
            remote, rmiContext, eRet) => { return false; } ;
        /// <summary>
        /// A single JEvtSys.JEventBuff; despite its different naming it is wired the same way, as a
        /// replaceable field defaulting to false.
        /// </summary>
        public delegate bool Message_RecvDelegate(HostID remote, RmiContext rmiContext, JEvtSys.JEventBuff jEvt);
        /// <summary>
        /// RMI delegate of S2C::Message_Recv.
        /// </summary>
        public Message_RecvDelegate Message_Recv = (
            remote, rmiContext, jEvt) => { return false; } ;
        /// <summary>
        /// Two JEvtSys.JEventBuff arguments in a row, teamReqStartTime then troopFightStateList; a
        /// lambda that swaps them compiles, and bossType and FightType are adjacent ints with the
        /// same risk.
        /// </summary>
        public delegate bool OnGetTroopAllState_ACKDelegate(HostID remote, RmiContext rmiContext, long teamId, JEvtSys.JEventBuff teamReqStartTime, JEvtSys.JEventBuff troopFightStateList, int bossType, int FightType);
        /// <summary>
        /// RMI delegate of S2C::OnGetTroopAllState_ACK.
        /// </summary>
        public OnGetTroopAllState_ACKDelegate OnGetTroopAllState_ACK = (
            remote, rmiContext, teamId, teamReqStartTime, troopFightStateList, bossType, FightType) => { return false; } ;
        /// <summary>
        /// The only delegate here with no payload at all, so a handler learns nothing beyond remote
        /// and rmiContext.
        /// </summary>
        public delegate bool Notify_TroopMemberLeaveDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// RMI delegate of S2C::Notify_TroopMemberLeave.
        /// </summary>
        public Notify_TroopMemberLeaveDelegate Notify_TroopMemberLeave = (
            remote, rmiContext) => { return false; } ;
        /// <summary>
        /// content then type; type is an int here, while GetOnlineFriendList_ACK uses a byte for
        /// its type.
        /// </summary>
        public delegate bool RollingNoticeNotifyDelegate(HostID remote, RmiContext rmiContext, string content, int type);
        /// <summary>
        /// RMI delegate of S2C::RollingNoticeNotify.
        /// </summary>
        public RollingNoticeNotifyDelegate RollingNoticeNotify = (
            remote, rmiContext, content, type) => { return false; } ;
    }
}
