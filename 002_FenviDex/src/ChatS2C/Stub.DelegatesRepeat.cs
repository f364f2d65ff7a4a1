/*
 * Declares the callback types for incoming chat messages, covering chat channels, guilds, troops,
 * blood-brother groups, PK and room invitations. Every delegate returns bool. Each takes the
 * sender's HostID and the RmiContext first, then the message's own arguments in a fixed order. The
 * ID list reported to the RMI layer is the one held in Common.
 */
using UnityEngine;

using Game;

using Nettention.Proud;
using System.Collections.Generic;
using JEvtSys;
using JP2P;

namespace ChatS2C{
    public partial class Stub : RmiStub
    {
		/// <summary>
		/// Returns the static array held in Common itself, not a copy, so any change made to that
		/// array is seen through this property.
		/// </summary>
		public override RmiID[] GetRmiIDList{get{return Common.RmiIDList;}}
        /// <summary>
        /// Invite notifications carry the inviting account's id. The matching acknowledgements
        /// below carry the invited account's id and an int result code instead. Because the
        /// argument lists differ, one handler method cannot serve both.
        /// </summary>
        public delegate bool AdventureRoomInviteNotify_ACKDelegate(HostID remote, RmiContext rmiContext , long fromAccountUid, string roomId, string msg);
        public delegate bool AdventureRoomInvite_ACKDelegate(HostID remote, RmiContext rmiContext , long toAccountUid, string roomId, int eRet);
        public delegate bool AdventureRoomInvite_Response_ACKDelegate(HostID remote, RmiContext rmiContext , long toAccountUid, string roomId, int eRet);
        /// <summary>
        /// The reply notification has the widest argument list in this group. Besides the sender
        /// and the room, it reports whether the invite was accepted, plus a byte type, an int level
        /// and a bool flag, in that fixed order.
        /// </summary>
        public delegate bool AdventureRoomInvite_Response_Notify_ACKDelegate(HostID remote, RmiContext rmiContext , long fromAccountUid, string roomId, bool accepted, byte funType, int charLevel, bool isWarring);
        public delegate bool BloodBrotherAgreeOrRefuse_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet, bool agreeState);
        public delegate bool BloodBrotherAgreeOrRefuse_NOTDelegate(HostID remote, RmiContext rmiContext , long troopId, long agreeAccountId, bool agreeState, string msg);
        public delegate bool BloodBrotherCreateSuc_NOTDelegate(HostID remote, RmiContext rmiContext , long troopId, string msg);
        public delegate bool BloodBrotherDissolveSuc_NOTDelegate(HostID remote, RmiContext rmiContext , int bloodTeamId, string msg);
        public delegate bool BloodBrotherRealEnter_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool BloodBrotherRealEnter_NOTDelegate(HostID remote, RmiContext rmiContext , long troopId, string msg);
        /// <summary>
        /// Several messages carry a JEventBuff instead of typed fields. A handler receives the
        /// packed buffer as is and must unpack it itself.
        /// </summary>
        public delegate bool BloodBrotherRequest_ACKDelegate(HostID remote, RmiContext rmiContext , JEventBuff jEvt);
        public delegate bool BloodBrotherRequest_NOTDelegate(HostID remote, RmiContext rmiContext , long troopId, long accountId, string msg, bool isSuccess);
        /// <summary>
        /// The channel change reply bundles the new channel number as a short, a JEventBuff of
        /// messages and an int result code.
        /// </summary>
        public delegate bool ChatChannelChange_ACKDelegate(HostID remote, RmiContext rmiContext , short sChannelNum, JEventBuff listMsg, int nRet);
        public delegate bool ChatGuild_ACKDelegate(HostID remote, RmiContext rmiContext , int nRet);
        /// <summary>
        /// Chat text arrives as a raw List&lt;byte&gt; plus an isVoice flag. The same two-argument
        /// shape repeats for the guild, world, private and troop chat notifications. One method can
        /// therefore be assigned to all four, since a method group converts to any delegate type
        /// with a matching signature.
        /// </summary>
        public delegate bool ChatGuild_NOTDelegate(HostID remote, RmiContext rmiContext , List<byte> listMsg, bool isVoice);
        public delegate bool ChatOperNotice_NOTDelegate(HostID remote, RmiContext rmiContext , List<byte> listMsg);
        public delegate bool Chat_ACKDelegate(HostID remote, RmiContext rmiContext , int nRet);
        public delegate bool Chat_NOTDelegate(HostID remote, RmiContext rmiContext , List<byte> listMsg, bool isVoice);
        public delegate bool GetGuildOnlineMember_ACKDelegate(HostID remote, RmiContext rmiContext , JEventBuff listMsg);
        public delegate bool GetOnlineFriendList_ACKDelegate(HostID remote, RmiContext rmiContext , byte type, JEventBuff jEvt);
        public delegate bool GetOnlineGuildUserList_ACKDelegate(HostID remote, RmiContext rmiContext , JEventBuff jEvt);
        public delegate bool GuildDisperse_ACKDelegate(HostID remote, RmiContext rmiContext , bool bSuccess);
        public delegate bool GuildJoinAccept_NOTDelegate(HostID remote, RmiContext rmiContext , string charName, string strGuildName, JEventBuff listMsg);
        public delegate bool GuildJoin_ACKDelegate(HostID remote, RmiContext rmiContext , bool bSuccess, JEventBuff listMsg);
        public delegate bool GuildKick_NOTDelegate(HostID remote, RmiContext rmiContext , bool bKick);
        public delegate bool GuildWithdrawal_ACKDelegate(HostID remote, RmiContext rmiContext , bool bSuccess);
        public delegate bool InviteResponse_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool InviteResponse_NOTDelegate(HostID remote, RmiContext rmiContext , string msg, long fromAccountId, string nickName, int funType, bool accepted);
        public delegate bool Login_ACKDelegate(HostID remote, RmiContext rmiContext , bool bSuccess, short sChannelNum, JEventBuff listMsg);
        public delegate bool Message_RecvDelegate(HostID remote, RmiContext rmiContext , JEventBuff jEvt);
        /// <summary>
        /// This notification has no arguments of its own, so the message ID alone signals the
        /// event. A handler gets only the sender and the context.
        /// </summary>
        public delegate bool Notify_TroopMemberLeaveDelegate(HostID remote, RmiContext rmiContext );
        /// <summary>
        /// The troop state reply carries two separate JEventBuff payloads, placed between the team
        /// id and two trailing int values.
        /// </summary>
        public delegate bool OnGetTroopAllState_ACKDelegate(HostID remote, RmiContext rmiContext , long teamId, JEventBuff teamReqStartTime, JEventBuff troopFightStateList, int bossType, int FightType);
        public delegate bool PKInviteCancel_NOTDelegate(HostID remote, RmiContext rmiContext , long fromAccountUID);
        public delegate bool PKInviteConfirm_NOTDelegate(HostID remote, RmiContext rmiContext , JEventBuff listMsg);
        public delegate bool PKInviteRefuse_NOTDelegate(HostID remote, RmiContext rmiContext , long accountUID);
        public delegate bool PKInviteResult_ACKDelegate(HostID remote, RmiContext rmiContext , int nRet);
        public delegate bool PKInviteSet_ACKDelegate(HostID remote, RmiContext rmiContext , bool isForbid);
        public delegate bool PKInviteToTarget_NOTDelegate(HostID remote, RmiContext rmiContext , JEventBuff jEvt);
        public delegate bool PlayerOnOffline_NOTDelegate(HostID remote, RmiContext rmiContext , long AccountId, bool IsOnline, long TroopId);
        public delegate bool PrivateChat_NOTDelegate(HostID remote, RmiContext rmiContext , List<byte> listMsg, bool isVoice);
        /// <summary>
        /// Unlike the suffixed messages around it, the rolling notice takes only plain content text
        /// and an int type.
        /// </summary>
        public delegate bool RollingNoticeNotifyDelegate(HostID remote, RmiContext rmiContext , string content, int type);
        public delegate bool RoomInviteResult_NOTDelegate(HostID remote, RmiContext rmiContext , int targetHostId, bool isSendSuccess);
        public delegate bool RoomInviteSet_ACKDelegate(HostID remote, RmiContext rmiContext , bool isForbid);
        public delegate bool RoomInviteToTarget_NOTDelegate(HostID remote, RmiContext rmiContext , JEventBuff jEvt);
        /// <summary>
        /// The error message carries just two ints, cmd and ret, and is not tied to any one request
        /// type. A single handler may therefore see errors for many different requests.
        /// </summary>
        public delegate bool SendErrorDelegate(HostID remote, RmiContext rmiContext , int cmd, int ret);
        /// <summary>
        /// The agree and refuse replies share one layout: result code, troop id, account id, text
        /// and a fight-state JEventBuff. Their notify variants have the same layout without the
        /// leading result code.
        /// </summary>
        public delegate bool TroopAgreeFight_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet, long TroopId, long AgreeAccountId, string msg, JEventBuff jbuffFightState);
        public delegate bool TroopAgreeFight_NOTDelegate(HostID remote, RmiContext rmiContext , long TroopId, long AgreeAccountId, string msg, JEventBuff jbuffFightState);
        public delegate bool TroopApply_NOTDelegate(HostID remote, RmiContext rmiContext , string msg);
        public delegate bool TroopAutoMatch_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopChangeFormation_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopChangeFormation_NOTDelegate(HostID remote, RmiContext rmiContext , long AccountId, JEventBuff jbuffUnits);
        public delegate bool TroopChat_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopChat_NOTDelegate(HostID remote, RmiContext rmiContext , List<byte> listMsg, bool isVoice);
        public delegate bool TroopEnter_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopEnter_NOTDelegate(HostID remote, RmiContext rmiContext , string msg, long AccountId);
        public delegate bool TroopHandOverCaption_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopHandOverCaption_NOTDelegate(HostID remote, RmiContext rmiContext , long AccountId);
        public delegate bool TroopInvite_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopInvite_NOTDelegate(HostID remote, RmiContext rmiContext , string msg, long troopId, int troopType, long accountId);
        public delegate bool TroopLeave_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopLeave_NOTDelegate(HostID remote, RmiContext rmiContext , string msg, long AccountId);
        public delegate bool TroopMatchState_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        public delegate bool TroopMatchState_NOTDelegate(HostID remote, RmiContext rmiContext , bool isMatch, long TroopId);
        public delegate bool TroopRefuseFight_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet, long TroopId, long RefuseAccountId, string msg, JEventBuff jbuffFightState);
        public delegate bool TroopRefuseFight_NOTDelegate(HostID remote, RmiContext rmiContext , long TroopId, long RefuseAccountId, string msg, JEventBuff jbuffFightState);
        /// <summary>
        /// The fight request reply puts its JEventBuff first, before the troop id. Most messages
        /// here place the buffer last.
        /// </summary>
        public delegate bool TroopRequestFight_ACKDelegate(HostID remote, RmiContext rmiContext , JEventBuff jEvt, long troopId, bool Matching, int bossType);
        public delegate bool TroopRequestFight_NOTDelegate(HostID remote, RmiContext rmiContext , long TroopId, long AccountId, string msg, bool IsSuccess, int bossType, bool Matching);
        /// <summary>
        /// The start-fight pair is arranged differently from the agree and refuse pair. Here the
        /// notify variant keeps the int result code and adds a troop id and text. The reply has
        /// only the code, the canFight flag and the buffer.
        /// </summary>
        public delegate bool TroopStartFight_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet, bool canFight, JEventBuff jbuffFightState);
        public delegate bool TroopStartFight_NOTDelegate(HostID remote, RmiContext rmiContext , int eRet, long TroopId, string msg, bool canFight, JEventBuff jbuffFightState);
        public delegate bool TroopUpdateTroopInfo_ACKDelegate(HostID remote, RmiContext rmiContext , int eRet);
        /// <summary>
        /// The troop info notification passes the troop id as a long, followed by three ints: the
        /// type and the two level bounds, in that order.
        /// </summary>
        public delegate bool TroopUpdateTroopInfo_NOTDelegate(HostID remote, RmiContext rmiContext , long nTroopId, int nTroopType, int nMinLv, int nsMaxLv);
    } 

} 
