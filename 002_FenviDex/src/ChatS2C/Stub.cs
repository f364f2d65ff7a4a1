/*
 * Holds the fixed state of a ProudNet RmiStub subclass for the ChatS2C server-to-client service.
 * It has one private string constant per message name and, for each name, a private static field
 * of the matching delegate type, plus one pair of hooks typed for before and after an RMI
 * invocation. The names cover login and chat, guild actions, room and PK invites, friend lists,
 * troops and fight matching, adventure-room invites, blood-brother pairing and notices.
 * RmiName_First is tied to Login_ACK by name, not by position, so reordering the list does not
 * change it. Every field here is static, so whatever is stored in one is shared by all Stub
 * instances in the process, and each stays null until assigned.
 */
using System;
using Nettention.Proud;

namespace ChatS2C
{
    // Server to client RMI stub of ChatS2C service
    public partial class Stub : RmiStub
    {

        // RMI names
        private const String RmiName_Login_ACK = "Login_ACK";
        /// <summary>
        /// Each constant's value is exactly the text after the RmiName_ prefix, for example
        /// RmiName_Chat_ACK holds "Chat_ACK". A new entry should keep that one-to-one match between
        /// identifier and string.
        /// </summary>
        private const String RmiName_Chat_ACK = "Chat_ACK";
        /// <summary>
        /// Many messages come as an _ACK and _NOT pair under the same base name, as Chat_ACK and
        /// Chat_NOT do here. Both halves get their own constant and their own delegate field below.
        /// </summary>
        private const String RmiName_Chat_NOT = "Chat_NOT";
        /// <summary>
        /// The guild chat pair mirrors the plain chat pair above with a Guild infix. Its values
        /// again repeat the identifier suffix exactly.
        /// </summary>
        private const String RmiName_ChatGuild_ACK = "ChatGuild_ACK";
        private const String RmiName_ChatGuild_NOT = "ChatGuild_NOT";
        private const String RmiName_GuildJoin_ACK = "GuildJoin_ACK";
        private const String RmiName_GuildWithdrawal_ACK = "GuildWithdrawal_ACK";
        private const String RmiName_GuildDisperse_ACK = "GuildDisperse_ACK";
        private const String RmiName_GuildJoinAccept_NOT = "GuildJoinAccept_NOT";
        private const String RmiName_GuildKick_NOT = "GuildKick_NOT";
        /// <summary>
        /// This is a single _ACK with no _NOT partner, like several guild names just above it.
        /// Pairs are not required.
        /// </summary>
        private const String RmiName_ChatChannelChange_ACK = "ChatChannelChange_ACK";
        private const String RmiName_ChatOperNotice_NOT = "ChatOperNotice_NOT";
        private const String RmiName_GetGuildOnlineMember_ACK = "GetGuildOnlineMember_ACK";
        /// <summary>
        /// SendError has neither an _ACK nor a _NOT suffix. Its value is still the bare identifier
        /// text, so the naming rule holds even where the suffix pattern does not.
        /// </summary>
        private const String RmiName_SendError = "SendError";
        private const String RmiName_RoomInviteToTarget_NOT = "RoomInviteToTarget_NOT";
        private const String RmiName_RoomInviteResult_NOT = "RoomInviteResult_NOT";
        private const String RmiName_RoomInviteSet_ACK = "RoomInviteSet_ACK";
        private const String RmiName_PrivateChat_NOT = "PrivateChat_NOT";
        /// <summary>
        /// The six PK invite names run Result, ToTarget, Set, Cancel, Refuse and Confirm. Only
        /// Result and Set end in _ACK, and the rest end in _NOT.
        /// </summary>
        private const String RmiName_PKInviteResult_ACK = "PKInviteResult_ACK";
        private const String RmiName_PKInviteToTarget_NOT = "PKInviteToTarget_NOT";
        private const String RmiName_PKInviteSet_ACK = "PKInviteSet_ACK";
        private const String RmiName_PKInviteCancel_NOT = "PKInviteCancel_NOT";
        private const String RmiName_PKInviteRefuse_NOT = "PKInviteRefuse_NOT";
        private const String RmiName_PKInviteConfirm_NOT = "PKInviteConfirm_NOT";
        private const String RmiName_GetOnlineFriendList_ACK = "GetOnlineFriendList_ACK";
        /// <summary>
        /// Troop messages start here and make up the largest group, running through TroopApply_NOT.
        /// Most of them come in _ACK and _NOT pairs.
        /// </summary>
        private const String RmiName_TroopInvite_ACK = "TroopInvite_ACK";
        private const String RmiName_TroopInvite_NOT = "TroopInvite_NOT";
        private const String RmiName_TroopChat_NOT = "TroopChat_NOT";
        private const String RmiName_TroopChat_ACK = "TroopChat_ACK";
        private const String RmiName_TroopEnter_ACK = "TroopEnter_ACK";
        private const String RmiName_TroopEnter_NOT = "TroopEnter_NOT";
        private const String RmiName_TroopLeave_ACK = "TroopLeave_ACK";
        private const String RmiName_TroopLeave_NOT = "TroopLeave_NOT";
        private const String RmiName_TroopChangeFormation_ACK = "TroopChangeFormation_ACK";
        private const String RmiName_TroopChangeFormation_NOT = "TroopChangeFormation_NOT";
        private const String RmiName_TroopHandOverCaption_ACK = "TroopHandOverCaption_ACK";
        private const String RmiName_TroopHandOverCaption_NOT = "TroopHandOverCaption_NOT";
        /// <summary>
        /// TroopAutoMatch_ACK has no _NOT partner, unlike the troop entries around it.
        /// TroopApply_NOT further down is likewise a lone _NOT.
        /// </summary>
        private const String RmiName_TroopAutoMatch_ACK = "TroopAutoMatch_ACK";
        private const String RmiName_TroopUpdateTroopInfo_ACK = "TroopUpdateTroopInfo_ACK";
        private const String RmiName_TroopUpdateTroopInfo_NOT = "TroopUpdateTroopInfo_NOT";
        private const String RmiName_TroopMatchState_ACK = "TroopMatchState_ACK";
        private const String RmiName_TroopMatchState_NOT = "TroopMatchState_NOT";
        private const String RmiName_TroopRequestFight_ACK = "TroopRequestFight_ACK";
        private const String RmiName_TroopRequestFight_NOT = "TroopRequestFight_NOT";
        private const String RmiName_TroopStartFight_ACK = "TroopStartFight_ACK";
        private const String RmiName_TroopStartFight_NOT = "TroopStartFight_NOT";
        private const String RmiName_TroopAgreeFight_ACK = "TroopAgreeFight_ACK";
        private const String RmiName_TroopAgreeFight_NOT = "TroopAgreeFight_NOT";
        private const String RmiName_TroopRefuseFight_ACK = "TroopRefuseFight_ACK";
        private const String RmiName_TroopRefuseFight_NOT = "TroopRefuseFight_NOT";
        private const String RmiName_TroopApply_NOT = "TroopApply_NOT";
        /// <summary>
        /// PlayerOnOffline_NOT is a lone notify name placed between the troop group and the guild
        /// list name.
        /// </summary>
        private const String RmiName_PlayerOnOffline_NOT = "PlayerOnOffline_NOT";
        private const String RmiName_GetOnlineGuildUserList_ACK = "GetOnlineGuildUserList_ACK";
        /// <summary>
        /// The four adventure-room names all end in _ACK, including the Notify variants. Two of
        /// them carry an extra underscore-separated Response segment inside the name, and the value
        /// keeps it verbatim.
        /// </summary>
        private const String RmiName_AdventureRoomInvite_ACK = "AdventureRoomInvite_ACK";
        private const String RmiName_AdventureRoomInviteNotify_ACK = "AdventureRoomInviteNotify_ACK";
        private const String RmiName_AdventureRoomInvite_Response_ACK = "AdventureRoomInvite_Response_ACK";
        private const String RmiName_AdventureRoomInvite_Response_Notify_ACK = "AdventureRoomInvite_Response_Notify_ACK";
        /// <summary>
        /// The blood-brother group pairs Request, AgreeOrRefuse and RealEnter as _ACK/_NOT.
        /// CreateSuc and DissolveSuc exist only as _NOT.
        /// </summary>
        private const String RmiName_BloodBrotherRequest_ACK = "BloodBrotherRequest_ACK";
        private const String RmiName_BloodBrotherRequest_NOT = "BloodBrotherRequest_NOT";
        private const String RmiName_BloodBrotherAgreeOrRefuse_ACK = "BloodBrotherAgreeOrRefuse_ACK";
        private const String RmiName_BloodBrotherAgreeOrRefuse_NOT = "BloodBrotherAgreeOrRefuse_NOT";
        private const String RmiName_BloodBrotherRealEnter_ACK = "BloodBrotherRealEnter_ACK";
        private const String RmiName_BloodBrotherRealEnter_NOT = "BloodBrotherRealEnter_NOT";
        private const String RmiName_BloodBrotherCreateSuc_NOT = "BloodBrotherCreateSuc_NOT";
        private const String RmiName_BloodBrotherDissolveSuc_NOT = "BloodBrotherDissolveSuc_NOT";
        /// <summary>
        /// Here the _NOT entry comes before its _ACK partner, the reverse of most pairs above.
        /// Order in this list carries no meaning for the constants themselves.
        /// </summary>
        private const String RmiName_InviteResponse_NOT = "InviteResponse_NOT";
        private const String RmiName_InviteResponse_ACK = "InviteResponse_ACK";
        /// <summary>
        /// Message_Recv uses a Recv suffix instead of _ACK or _NOT. Its string still equals the
        /// identifier text.
        /// </summary>
        private const String RmiName_Message_Recv = "Message_Recv";
        /// <summary>
        /// The On prefix is part of the message name itself and is kept in the string value, not
        /// just in the identifier.
        /// </summary>
        private const String RmiName_OnGetTroopAllState_ACK = "OnGetTroopAllState_ACK";
        private const String RmiName_Notify_TroopMemberLeave = "Notify_TroopMemberLeave";
        /// <summary>
        /// RollingNoticeNotify is the last name. It spells Notify out in full with no underscore
        /// suffix.
        /// </summary>
        private const String RmiName_RollingNoticeNotify = "RollingNoticeNotify";

        // RMI IDs
        private const String RmiName_First = RmiName_Login_ACK;

        /// <summary>
        /// These two hooks are static, so one assignment applies to every Stub instance. Each is
        /// null until something assigns it.
        /// </summary>
        private static AfterRmiInvocationDelegate staticAfterCallDelegate;
        /// <summary>
        /// It is typed by ProudNet's BeforeRmiInvocationDelegate, the counterpart of the after-call
        /// hook above.
        /// </summary>
        private static BeforeRmiInvocationDelegate staticBeforeCallDelegate;

        // Middle level delegates and level-split-methods
        private static Login_ACKDelegate staticLogin_ACKDelegate;
        /// <summary>
        /// Each delegate field pairs with the name constant of the same base name and uses a
        /// delegate type named after it. Because the fields are static, they are shared
        /// process-wide and default to null.
        /// </summary>
        private static Chat_ACKDelegate staticChat_ACKDelegate;
        private static Chat_NOTDelegate staticChat_NOTDelegate;
        private static ChatGuild_ACKDelegate staticChatGuild_ACKDelegate;
        private static ChatGuild_NOTDelegate staticChatGuild_NOTDelegate;
        private static GuildJoin_ACKDelegate staticGuildJoin_ACKDelegate;
        private static GuildWithdrawal_ACKDelegate staticGuildWithdrawal_ACKDelegate;
        private static GuildDisperse_ACKDelegate staticGuildDisperse_ACKDelegate;
        private static GuildJoinAccept_NOTDelegate staticGuildJoinAccept_NOTDelegate;
        private static GuildKick_NOTDelegate staticGuildKick_NOTDelegate;
        private static ChatChannelChange_ACKDelegate staticChatChannelChange_ACKDelegate;
        private static ChatOperNotice_NOTDelegate staticChatOperNotice_NOTDelegate;
        private static GetGuildOnlineMember_ACKDelegate staticGetGuildOnlineMember_ACKDelegate;
        /// <summary>
        /// This field matches the unsuffixed SendError name above and uses its own
        /// SendErrorDelegate type.
        /// </summary>
        private static SendErrorDelegate staticSendErrorDelegate;
        private static RoomInviteToTarget_NOTDelegate staticRoomInviteToTarget_NOTDelegate;
        private static RoomInviteResult_NOTDelegate staticRoomInviteResult_NOTDelegate;
        private static RoomInviteSet_ACKDelegate staticRoomInviteSet_ACKDelegate;
        private static PrivateChat_NOTDelegate staticPrivateChat_NOTDelegate;
        private static PKInviteResult_ACKDelegate staticPKInviteResult_ACKDelegate;
        private static PKInviteToTarget_NOTDelegate staticPKInviteToTarget_NOTDelegate;
        private static PKInviteSet_ACKDelegate staticPKInviteSet_ACKDelegate;
        private static PKInviteCancel_NOTDelegate staticPKInviteCancel_NOTDelegate;
        private static PKInviteRefuse_NOTDelegate staticPKInviteRefuse_NOTDelegate;
        private static PKInviteConfirm_NOTDelegate staticPKInviteConfirm_NOTDelegate;
        private static GetOnlineFriendList_ACKDelegate staticGetOnlineFriendList_ACKDelegate;
        /// <summary>
        /// The troop delegate fields follow the same order as the troop name constants, one field
        /// per name.
        /// </summary>
        private static TroopInvite_ACKDelegate staticTroopInvite_ACKDelegate;
        private static TroopInvite_NOTDelegate staticTroopInvite_NOTDelegate;
        private static TroopChat_NOTDelegate staticTroopChat_NOTDelegate;
        private static TroopChat_ACKDelegate staticTroopChat_ACKDelegate;
        private static TroopEnter_ACKDelegate staticTroopEnter_ACKDelegate;
        private static TroopEnter_NOTDelegate staticTroopEnter_NOTDelegate;
        private static TroopLeave_ACKDelegate staticTroopLeave_ACKDelegate;
        private static TroopLeave_NOTDelegate staticTroopLeave_NOTDelegate;
        private static TroopChangeFormation_ACKDelegate staticTroopChangeFormation_ACKDelegate;
        private static TroopChangeFormation_NOTDelegate staticTroopChangeFormation_NOTDelegate;
        private static TroopHandOverCaption_ACKDelegate staticTroopHandOverCaption_ACKDelegate;
        private static TroopHandOverCaption_NOTDelegate staticTroopHandOverCaption_NOTDelegate;
        private static TroopAutoMatch_ACKDelegate staticTroopAutoMatch_ACKDelegate;
        private static TroopUpdateTroopInfo_ACKDelegate staticTroopUpdateTroopInfo_ACKDelegate;
        private static TroopUpdateTroopInfo_NOTDelegate staticTroopUpdateTroopInfo_NOTDelegate;
        private static TroopMatchState_ACKDelegate staticTroopMatchState_ACKDelegate;
        private static TroopMatchState_NOTDelegate staticTroopMatchState_NOTDelegate;
        private static TroopRequestFight_ACKDelegate staticTroopRequestFight_ACKDelegate;
        private static TroopRequestFight_NOTDelegate staticTroopRequestFight_NOTDelegate;
        private static TroopStartFight_ACKDelegate staticTroopStartFight_ACKDelegate;
        private static TroopStartFight_NOTDelegate staticTroopStartFight_NOTDelegate;
        private static TroopAgreeFight_ACKDelegate staticTroopAgreeFight_ACKDelegate;
        private static TroopAgreeFight_NOTDelegate staticTroopAgreeFight_NOTDelegate;
        private static TroopRefuseFight_ACKDelegate staticTroopRefuseFight_ACKDelegate;
        private static TroopRefuseFight_NOTDelegate staticTroopRefuseFight_NOTDelegate;
        private static TroopApply_NOTDelegate staticTroopApply_NOTDelegate;
        private static PlayerOnOffline_NOTDelegate staticPlayerOnOffline_NOTDelegate;
        private static GetOnlineGuildUserList_ACKDelegate staticGetOnlineGuildUserList_ACKDelegate;
        /// <summary>
        /// These four fields match the four adventure-room names, including the two Response
        /// variants.
        /// </summary>
        private static AdventureRoomInvite_ACKDelegate staticAdventureRoomInvite_ACKDelegate;
        private static AdventureRoomInviteNotify_ACKDelegate staticAdventureRoomInviteNotify_ACKDelegate;
        private static AdventureRoomInvite_Response_ACKDelegate staticAdventureRoomInvite_Response_ACKDelegate;
        private static AdventureRoomInvite_Response_Notify_ACKDelegate staticAdventureRoomInvite_Response_Notify_ACKDelegate;
        /// <summary>
        /// The blood-brother fields keep the Request, AgreeOrRefuse and RealEnter pairs followed by
        /// the CreateSuc and DissolveSuc notify fields, as the names do.
        /// </summary>
        private static BloodBrotherRequest_ACKDelegate staticBloodBrotherRequest_ACKDelegate;
        private static BloodBrotherRequest_NOTDelegate staticBloodBrotherRequest_NOTDelegate;
        private static BloodBrotherAgreeOrRefuse_ACKDelegate staticBloodBrotherAgreeOrRefuse_ACKDelegate;
        private static BloodBrotherAgreeOrRefuse_NOTDelegate staticBloodBrotherAgreeOrRefuse_NOTDelegate;
        private static BloodBrotherRealEnter_ACKDelegate staticBloodBrotherRealEnter_ACKDelegate;
        private static BloodBrotherRealEnter_NOTDelegate staticBloodBrotherRealEnter_NOTDelegate;
        private static BloodBrotherCreateSuc_NOTDelegate staticBloodBrotherCreateSuc_NOTDelegate;
        private static BloodBrotherDissolveSuc_NOTDelegate staticBloodBrotherDissolveSuc_NOTDelegate;
        private static InviteResponse_NOTDelegate staticInviteResponse_NOTDelegate;
        private static InviteResponse_ACKDelegate staticInviteResponse_ACKDelegate;
        /// <summary>
        /// This field matches Message_Recv and is typed Message_RecvDelegate, keeping the Recv
        /// suffix.
        /// </summary>
        private static Message_RecvDelegate staticMessage_RecvDelegate;
        private static OnGetTroopAllState_ACKDelegate staticOnGetTroopAllState_ACKDelegate;
        private static Notify_TroopMemberLeaveDelegate staticNotify_TroopMemberLeaveDelegate;
        /// <summary>
        /// The last field matches the last name constant, so names and fields stay one-to-one from
        /// Login_ACK through RollingNoticeNotify.
        /// </summary>
        private static RollingNoticeNotifyDelegate staticRollingNoticeNotifyDelegate;
    }
}
