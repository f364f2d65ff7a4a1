/*
 * Handles server-to-client chat, guild, invitation, PK, troop-fight and blood-brother messages for
 * the client. Each handler mostly updates the shared static Info state, opens or closes pages
 * through PageMgr, shows system messages, or sends follow-up requests through JDRChatClient,
 * JNetClient and other clients. The constructor binds the ChatS2C.Stub delegates to this class's
 * handlers, and a handler only runs once its delegate has been set there. Payloads are read from
 * JEventBuff objects in the same order the sender wrote them. Many handlers check World.single and
 * JDRPagePlay.obj and act differently outside and inside a play scene. Handlers return true except
 * for the early exits in RoomInviteToTarget_NOT and TroopStartFight_NOT.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Nettention.Proud;
using JClass;
using JEvtSys;
using FastBuf;

namespace FenviDex
{
	/// <summary>
	/// Routes incoming chat-server messages to the client's UI and state. It keeps no instance
	/// state apart from the stub, and every handler reads from or writes to static members of Info,
	/// PageMgr and the page classes.
	/// </summary>
	internal class ChatS2CStub
	{
		/// <summary>
		/// The ChatS2C.Stub whose delegate fields the constructor fills in. It is public so that
		/// code outside this internal class can reach it.
		/// </summary>
		public ChatS2C.Stub stub = new ChatS2C.Stub();
		/// <summary>
		/// Assigns each stub delegate to the method with the matching name. The one exception is
		/// RollingNoticeNotify, which is bound to RollingNotice_NOT. Delegates that are not
		/// assigned here get no handler from this class.
		/// </summary>
		public ChatS2CStub()
		{
			stub.Login_ACK = new ChatS2C.Stub.Login_ACKDelegate(Login_ACK);
			stub.Chat_ACK = new ChatS2C.Stub.Chat_ACKDelegate(Chat_ACK);
			stub.Chat_NOT = new ChatS2C.Stub.Chat_NOTDelegate(Chat_NOT);
			stub.ChatGuild_ACK = new ChatS2C.Stub.ChatGuild_ACKDelegate(ChatGuild_ACK);
			stub.ChatGuild_NOT = new ChatS2C.Stub.ChatGuild_NOTDelegate(ChatGuild_NOT);
			stub.GuildJoin_ACK = new ChatS2C.Stub.GuildJoin_ACKDelegate(GuildJoin_ACK);
			stub.GuildWithdrawal_ACK = new ChatS2C.Stub.GuildWithdrawal_ACKDelegate(GuildWithdrawal_ACK);
			stub.GuildJoinAccept_NOT = new ChatS2C.Stub.GuildJoinAccept_NOTDelegate(GuildJoinAccept_NOT);
			stub.GuildKick_NOT = new ChatS2C.Stub.GuildKick_NOTDelegate(GuildKick_NOT);
			stub.ChatChannelChange_ACK = new ChatS2C.Stub.ChatChannelChange_ACKDelegate(ChatChannelChange_ACK);
			stub.ChatOperNotice_NOT = new ChatS2C.Stub.ChatOperNotice_NOTDelegate(ChatOperNotice_NOT);
			stub.SendError = new ChatS2C.Stub.SendErrorDelegate(SendError);

			stub.RoomInviteToTarget_NOT = new ChatS2C.Stub.RoomInviteToTarget_NOTDelegate(RoomInviteToTarget_NOT);
			stub.RoomInviteResult_NOT = new ChatS2C.Stub.RoomInviteResult_NOTDelegate(RoomInviteResult_NOT);
			stub.RoomInviteSet_ACK = new ChatS2C.Stub.RoomInviteSet_ACKDelegate(RoomInviteSet_ACK);

			stub.PrivateChat_NOT = new ChatS2C.Stub.PrivateChat_NOTDelegate(PrivateChat_NOT);

			stub.PKInviteResult_ACK = new ChatS2C.Stub.PKInviteResult_ACKDelegate(PKInviteResult_ACK);
			stub.PKInviteToTarget_NOT = new ChatS2C.Stub.PKInviteToTarget_NOTDelegate(PKInviteToTarget_NOT);
			stub.PKInviteSet_ACK = new ChatS2C.Stub.PKInviteSet_ACKDelegate(PKInviteSet_ACK);
			stub.PKInviteCancel_NOT = new ChatS2C.Stub.PKInviteCancel_NOTDelegate(PKInviteCancel_NOT);
			stub.PKInviteRefuse_NOT = new ChatS2C.Stub.PKInviteRefuse_NOTDelegate(PKInviteRefuse_NOT);
			stub.PKInviteConfirm_NOT = new ChatS2C.Stub.PKInviteConfirm_NOTDelegate(PKInviteConfirm_NOT);

			stub.GetOnlineFriendList_ACK = new ChatS2C.Stub.GetOnlineFriendList_ACKDelegate(GetOnlineFriendList_ACK);
			
			stub.TroopInvite_ACK = new ChatS2C.Stub.TroopInvite_ACKDelegate(TroopInvite_ACK);
			stub.TroopChat_ACK = new ChatS2C.Stub.TroopChat_ACKDelegate(TroopChat_ACK);
			stub.TroopEnter_ACK = new ChatS2C.Stub.TroopEnter_ACKDelegate(TroopEnter_ACK);
			stub.TroopLeave_ACK = new ChatS2C.Stub.TroopLeave_ACKDelegate(TroopLeave_ACK);
			stub.TroopChangeFormation_ACK = new ChatS2C.Stub.TroopChangeFormation_ACKDelegate(TroopChangeFormation_ACK);
			stub.TroopHandOverCaption_ACK = new ChatS2C.Stub.TroopHandOverCaption_ACKDelegate(TroopHandOverCaption_ACK);
			stub.TroopUpdateTroopInfo_ACK = new ChatS2C.Stub.TroopUpdateTroopInfo_ACKDelegate(TroopUpdateTroopInfo_ACK);
			stub.TroopMatchState_ACK = new ChatS2C.Stub.TroopMatchState_ACKDelegate(TroopMatchState_ACK);
			stub.TroopRequestFight_ACK = new ChatS2C.Stub.TroopRequestFight_ACKDelegate(TroopRequestFight_ACK);
			stub.TroopStartFight_ACK = new ChatS2C.Stub.TroopStartFight_ACKDelegate(TroopStartFight_ACK);
			stub.TroopAgreeFight_ACK = new ChatS2C.Stub.TroopAgreeFight_ACKDelegate(TroopAgreeFight_ACK);
			stub.TroopRefuseFight_ACK = new ChatS2C.Stub.TroopRefuseFight_ACKDelegate(TroopRefuseFight_ACK);
			stub.OnGetTroopAllState_ACK = new ChatS2C.Stub.OnGetTroopAllState_ACKDelegate(OnGetTroopAllState_ACK);
			
			
			stub.TroopInvite_NOT = new ChatS2C.Stub.TroopInvite_NOTDelegate(TroopInvite_NOT);
			stub.TroopChat_NOT = new ChatS2C.Stub.TroopChat_NOTDelegate(TroopChat_NOT);
			stub.TroopEnter_NOT = new ChatS2C.Stub.TroopEnter_NOTDelegate(TroopEnter_NOT);
			stub.TroopLeave_NOT = new ChatS2C.Stub.TroopLeave_NOTDelegate(TroopLeave_NOT);
			stub.TroopChangeFormation_NOT = new ChatS2C.Stub.TroopChangeFormation_NOTDelegate(TroopChangeFormation_NOT);
			stub.TroopHandOverCaption_NOT = new ChatS2C.Stub.TroopHandOverCaption_NOTDelegate(TroopHandOverCaption_NOT);
			stub.TroopUpdateTroopInfo_NOT = new ChatS2C.Stub.TroopUpdateTroopInfo_NOTDelegate(TroopUpdateTroopInfo_NOT);
			stub.TroopMatchState_NOT = new ChatS2C.Stub.TroopMatchState_NOTDelegate(TroopMatchState_NOT);
			stub.TroopRequestFight_NOT = new ChatS2C.Stub.TroopRequestFight_NOTDelegate(TroopRequestFight_NOT);
			stub.TroopStartFight_NOT = new ChatS2C.Stub.TroopStartFight_NOTDelegate(TroopStartFight_NOT);
			stub.TroopAgreeFight_NOT = new ChatS2C.Stub.TroopAgreeFight_NOTDelegate(TroopAgreeFight_NOT);
			stub.TroopRefuseFight_NOT = new ChatS2C.Stub.TroopRefuseFight_NOTDelegate(TroopRefuseFight_NOT);
			stub.PlayerOnOffline_NOT = new ChatS2C.Stub.PlayerOnOffline_NOTDelegate(PlayerOnOffline_NOT);
			stub.TroopApply_NOT = new ChatS2C.Stub.TroopApply_NOTDelegate(TroopApply_NOT);
			stub.Notify_TroopMemberLeave = new ChatS2C.Stub.Notify_TroopMemberLeaveDelegate(Notify_TroopMemberLeave);

			stub.BloodBrotherRequest_ACK = new ChatS2C.Stub.BloodBrotherRequest_ACKDelegate(BloodBrotherRequest_ACK);
			stub.BloodBrotherAgreeOrRefuse_ACK = new ChatS2C.Stub.BloodBrotherAgreeOrRefuse_ACKDelegate(BloodBrotherAgreeOrRefuse_ACK);
			stub.BloodBrotherRealEnter_ACK = new ChatS2C.Stub.BloodBrotherRealEnter_ACKDelegate(BloodBrotherRealEnter_ACK);

			stub.BloodBrotherRequest_NOT = new ChatS2C.Stub.BloodBrotherRequest_NOTDelegate(BloodBrotherRequest_NOT);
			stub.BloodBrotherAgreeOrRefuse_NOT = new ChatS2C.Stub.BloodBrotherAgreeOrRefuse_NOTDelegate(BloodBrotherAgreeOrRefuse_NOT);
			stub.BloodBrotherRealEnter_NOT = new ChatS2C.Stub.BloodBrotherRealEnter_NOTDelegate(BloodBrotherRealEnter_NOT);
			stub.BloodBrotherCreateSuc_NOT = new ChatS2C.Stub.BloodBrotherCreateSuc_NOTDelegate(BloodBrotherCreateSuc_NOT);
			stub.BloodBrotherDissolveSuc_NOT = new ChatS2C.Stub.BloodBrotherDissolveSuc_NOTDelegate(BloodBrotherDissolveSuc_NOT);

			stub.InviteResponse_ACK = new ChatS2C.Stub.InviteResponse_ACKDelegate(InviteResponse_ACK);
			stub.InviteResponse_NOT = new ChatS2C.Stub.InviteResponse_NOTDelegate(InviteResponse_NOT);
			// The delegate name and the handler name differ here, so a search for
			// RollingNoticeNotify will not find the handler.
			stub.RollingNoticeNotify = new ChatS2C.Stub.RollingNoticeNotifyDelegate(RollingNotice_NOT);
			// A generic entry point: the message carries its own type code, and Message_Recv hands
			// it on to JDRChatClient instead of to a dedicated delegate.
			stub.Message_Recv = new ChatS2C.Stub.Message_RecvDelegate(Message_Recv);
		}

		/// <summary>
		/// Reports the outcome of a public chat send. nRet 0 shows nothing. Any other value shows
		/// the UI0557 text, which is replaced by a specific text when nRet is 5000 or 7302. That
		/// text goes both into the chat log and into a PageMgr system message.
		/// </summary>
		protected bool Chat_ACK(HostID nHostID, RmiContext rmiContext,
		    int nRet)
		{
            // The cast to JError makes the log show the enum member name when nRet matches one;
            // otherwise it shows the number.
            GameDebug.Log("nRet: " + (JError)nRet);
            if (nRet != 0)
            {
                string contentStr = STR.Get("UI0557");
                // Only these two codes get their own text. Every other nonzero code keeps the
                // UI0557 default chosen above.
                if (nRet == 5000) contentStr = STR.Get("eFRET_CHAT_INPUT_FAST");
                else if (nRet == 7302) contentStr = STR.Get("eFRET_USER_SPEECHING");

                Info.AddSystemMsg(STR.Get("UI21183"), contentStr, true, true);
                PageMgr.AddSystemMessage(contentStr, string.Empty, string.Empty, string.Empty);
            }

			return true;
		}
	
		/// <summary>
		/// Decodes one broadcast chat line and appends it to the general chat list.
		/// </summary>
		protected bool Chat_NOT(HostID nHostID, RmiContext rmiContext,
		    List<byte> listMsg, bool isVoice)
		{
			JChatMsg jMsg = new JChatMsg();
			// The byte list is copied into an array so a JEventBuff can read it. The message then
			// deserializes into jMsg.
			JEventBuff jBuff = new JEventBuff(listMsg.ToArray());
			jBuff.Get(ref jMsg);
            // isVoice arrives as a separate parameter, not inside the buffer, so it is stamped
            // onto the decoded message afterwards.
            jMsg.isVoice = isVoice;
			
			Info.AddChatMsg(jMsg);

            // Voice messages are stored but do not trigger a main-UI chat refresh. The null check
            // covers the case where the main UI page is not open.
            if (!isVoice && PageMainUi.obj != null)
                PageMainUi.obj.UpdateChat();


            return true;
		}

		/// <summary>
		/// Same decoding as Chat_NOT, but the message is stored through Info.AddPrivateChatMsg
		/// instead of the general chat list.
		/// </summary>
		protected bool PrivateChat_NOT(HostID nHostID, RmiContext rmiContext,
		    List<byte> listMsg, bool isVoice)
		{
			JChatMsg jMsg = new JChatMsg();
			JEventBuff jBuff = new JEventBuff(listMsg.ToArray());
			jBuff.Get(ref jMsg);
            jMsg.isVoice = isVoice;

			Info.AddPrivateChatMsg(jMsg);

            if (!isVoice && PageMainUi.obj != null)
                PageMainUi.obj.UpdateChat();

			return true;
		}
		
		/// <summary>
		/// Completes a channel switch. The top two pages are removed before the result is examined,
		/// so they close whether the switch succeeded or failed.
		/// </summary>
		protected bool ChatChannelChange_ACK(HostID nHostID, RmiContext rmiContext,
        short sChannelNum, JEventBuff jBuff, int nRet)
        {
            PageMgr.RemoveTop(true);
            PageMgr.RemoveTop();

            if (nRet == 0)
            {
                // The history list is only read on success, so a failed reply's buffer is never
                // touched.
                List<JChatMsg> listMsg = new List<JChatMsg>();
                jBuff.Get(ref listMsg);

                // The current channel number is updated even when PageChat is closed. The history
                // rebuild below only happens while it is open.
                Info.sCurChatCannel = sChannelNum;

                if (PageChat.obj)
                {
                    // The old channel's lines are cleared first, so the view holds only the new
                    // channel's history followed by the notice.
                    Info.listChatContent.Clear();
                    for(int i=0; i<listMsg.Count; i++)
                    {
                        JChatMsg jMsg = listMsg[i];
                        Info.AddChatMsg(jMsg, false, false, true);
                    }

                    // Appends a notice built from UI0716 and the channel number. For example,
                    // channel 3 passes the string "3" into the UI0716 text.
                    Info.AddChatMsg(new JChatMsg { m_eType = JChatMsg.Type.eNotice, m_strMsg = STR.Get("UI0716", sChannelNum.ToString()) });                    
                }
            }
            else
            {
                // On failure the UI0720 default is used, replaced by a specific text for 5001 or
                // 5002. The result goes only to the chat log, not to a PageMgr message.
                string contentStr = STR.Get("UI0720");
                if (nRet == 5001) contentStr = STR.Get("eFRET_CHAT_CHANNEL_NOT_EXIST");
                else if (nRet == 5002) contentStr = STR.Get("eFRET_CHAT_CHANNEL_MAX_USER");

                Info.AddSystemMsg(STR.Get("UI21183"), contentStr, true, true);                 
            }

		    return true;
		}




        /// <summary>
        /// Reports the outcome of a guild chat send. Failure writes UI0557, or the 5000-specific
        /// text, into the chat log. Success shows a UI25428 system message instead.
        /// </summary>
        protected bool ChatGuild_ACK(HostID nHostID, RmiContext rmiContext,
            int nRet)
        {
            if (nRet != 0)
            {
                string contentStr = STR.Get("UI0557");
                if (nRet == 5000) contentStr = STR.Get("eFRET_CHAT_INPUT_FAST");

                Info.AddSystemMsg(STR.Get("UI21183"), contentStr, true, true);
            }
            else
            {
                PageMgr.AddSystemMessage(STR.Get("UI25428"), string.Empty, string.Empty, string.Empty);
            }

            return true;
        }

        /// <summary>
        /// Decodes one guild chat line and stores it through Info.AddGuildChatMsg, with the same
        /// voice handling as Chat_NOT.
        /// </summary>
        protected bool ChatGuild_NOT(HostID nHostID, RmiContext rmiContext,
            List<byte> listMsg, bool isVoice)
        {
            JChatMsg jMsg = new JChatMsg();
            JEventBuff jBuff = new JEventBuff(listMsg.ToArray());
            jBuff.Get(ref jMsg);
            jMsg.isVoice = isVoice;

            Info.AddGuildChatMsg(jMsg);

            if (!isVoice && PageMainUi.obj != null)
                PageMainUi.obj.UpdateChat();

            return true;
        }

        /// <summary>
        /// Decodes an operator notice into the general chat list. It has no voice flag, so the main
        /// UI chat is always refreshed when that page exists.
        /// </summary>
        protected bool ChatOperNotice_NOT(HostID nHostID, RmiContext rmiContext,
			List<byte> listMsg)
		{
			JChatMsg jMsg = new JChatMsg();
			JEventBuff jBuff = new JEventBuff(listMsg.ToArray());
			jBuff.Get(ref jMsg);
			
			Info.AddChatMsg(jMsg);

            if (PageMainUi.obj != null)
                PageMainUi.obj.UpdateChat();

			return true;
		}

        /// <summary>
        /// Logs the failing command and error code, then shows the STR text whose key is the JError
        /// member name for ret.
        /// </summary>
        protected bool SendError(HostID nHostID, RmiContext rmiContext,
			int cmd, int ret)
		{
			GameDebug.LogError("Command | " + cmd + " Error ID | " + ret); 
			// If ret matches no JError member, ToString yields the digits, so the STR key becomes
			// the number itself.
			PageMgr.AddSystemMessage(STR.Get(((JError)ret).ToString()), string.Empty, string.Empty, string.Empty);
			return true;
		}

		/// <summary>
		/// Builds a team-dungeon invitation from a guild member's invite and raises the top-bar
		/// alarm.
		/// </summary>
		protected bool RoomInviteToTarget_NOT(HostID nHostID, RmiContext rmiContext,
			JEventBuff jBuff)
		{
			int InviteType = -1;
			short sTeamDunEntry = -1;
			short sTeamNum = -1;
			string strNickName = string.Empty;
			string strUserID = string.Empty;
			short GuildID = -1;
			DateTime jTeamCreateTime = DateTime.Now;
			// Seven fields are read in exactly this order, so any change here has to match the
			// order in which the sender writes them.
			jBuff.Get(ref InviteType)
				.Get(ref sTeamDunEntry)
				.Get(ref sTeamNum)
				.Get(ref strNickName)
				.Get(ref strUserID)
				.Get(ref GuildID)
                .Get(ref jTeamCreateTime);

			// The invite is only handled outside the world scene, and only with a nonnegative type
			// and guild id and a nonempty user id. Anything else falls through and still returns
			// true.
			if (InviteType >= 0 && !strUserID.Equals(string.Empty) && GuildID >= 0
				&& null == World.single)
			{
				// Only GuildMember invites produce an invitation. Friend invites are accepted and
				// ignored, and other type values match no case.
				switch ((EnumTeamRaidInviteType)InviteType)
				{
					case EnumTeamRaidInviteType.GuildMember:
					    string strInviter = "[" + STR.Get("UI0014") + "]";
					    strInviter = strInviter + "[" + strNickName + "]";

						// GuildID is used as the TeamDun_config entry key, and that config's
						// TeamDunID in turn selects the Dungeon_config.
						TeamDun_config teamConfig = ConfigMgr.getInstance().getByEntry<TeamDun_config>(GuildID);
						if (teamConfig == null)
						{
							GameDebug.LogError("Invalid Team Dungeon ID | " + GuildID);
							// A missing config ends the handler with false before any invitation
							// is stored or alarm shown.
							return false;
						}

						Dungeon_config dungeonInfo = ConfigMgr.getInstance().getByEntry<Dungeon_config>(teamConfig.TeamDunID);
						if (dungeonInfo == null)
						{
							GameDebug.LogError("Nonsense Dungeon Info");
							return false;
						}

					    string strGrade = "[" + STR.Get(dungeonInfo.DunName) + "]";
					    strGrade = strGrade + "[" + STR.Get(teamConfig.GradeName) + "]";

						// The message combines two bracketed tags, "[UI0014 text][nickname]" and
						// "[dungeon name][grade name]", inserted into UI21535.
						string strInviteMessage = STR.Get("UI21535", strInviter, strGrade);

						// 부대 초대장을 추가해줌
						Info.TeamInviteContent invite = new Info.TeamInviteContent(strUserID, GuildID, strNickName, strInviteMessage, sTeamDunEntry, sTeamNum, jTeamCreateTime);
						Info.AddTeamInvitation(invite);
						
						// The invitation is stored even when the top bar is not open. Only the
						// alarm depends on it.
						if (null != TopBar.obj)
						{
							TopBar.obj.ShowTeamInivationAlarm(strInviteMessage);
						}
						break;
					case EnumTeamRaidInviteType.Friend:
						
						break;
				}
			}
			
			return true;
		}

		/// <summary>
		/// Accepts the invite result and ignores both targetHostID and bSuccess.
		/// </summary>
		protected bool RoomInviteResult_NOT(HostID nHostID, RmiContext rmiContext,
		    int targetHostID, bool bSuccess)
		{
			return true;
		}

		/// <summary>
		/// 초대 거부 설정
		/// </summary>
		protected bool RoomInviteSet_ACK(HostID nHostID, RmiContext rmiContext,
		    bool bForbidden)
		{
            // Stores the team-invite refusal flag as 1 or 0 under set_forbidden_invitation_team.
            // Login_ACK reads this key back and sends it to the server again after each chat
            // login.
            PlayerSettingAccount.SetInt("set_forbidden_invitation_team", bForbidden ? 1 : 0, true);
            // The chat page is refreshed only if it is open, so the stored setting is what a page
            // reads when it opens later.
            if (null != PageChat.obj)
            {
                PageChat.obj.UpdateInvitationForbidden();
            }
			return true;
		}

		/// <summary>
		/// Handles the reply to this client's PK invite. Code 0 opens the matching popup in
		/// PKInvite mode unless it is already open. Codes 1, 2 and 3 each show their own system
		/// message, and any other value does nothing.
		/// </summary>
		protected bool PKInviteResult_ACK(HostID nHostID, RmiContext rmiContext, int nRet)
		{
			GameDebug.Log("<color='#ff0000'> PKInviteResult_ACK : " + nRet + "</color>");
			switch (nRet)
			{
				case 0:
                    if (null == PageRaidMatching.obj)
                    {
                        // matchingType is assigned before PageMgr.Add, so it is already set when
                        // the popup page is created.
                        PageRaidMatching.matchingType = MatchingType.PKInvite;
                            PageMgr.Add("PopupRaidMatching");
                    }
					break;
				case 1:
                    PageMgr.AddSystemMessage(STR.Get("UI21733"), string.Empty, string.Empty, string.Empty);
					break;
				case 2:
                    PageMgr.AddSystemMessage(STR.Get("UI21759"), string.Empty, string.Empty, string.Empty);
					break;
               

				case 3:
					PageMgr.AddSystemMessage(STR.Get("UI25542"), string.Empty, string.Empty, string.Empty);
                    break;
			}

			return true;
		}
		/// <summary>
		/// Reads a PK invitation and, for friend invites received outside the world scene, stores
		/// it and raises the top-bar alarm.
		/// </summary>
		protected bool PKInviteToTarget_NOT(HostID nHostID, RmiContext rmiContext,
			JEventBuff jBuff)
		{
			int	inviteType = -1;
			short nickNameLength = -1;
			short strNickName = -1;
			string strUserID = string.Empty;
			long fromAccountUID = -1;
			System.DateTime pkInviteTime = System.DateTime.Now;
			// Six fields are read in this order. nickNameLength and strNickName are short values
			// that are passed unchanged into the PKInviteContent.
			jBuff.Get(ref inviteType)
				.Get(ref nickNameLength)
				.Get(ref strNickName)
				.Get(ref strUserID)
				.Get(ref fromAccountUID)
				.Get(ref pkInviteTime);

			GameDebug.Log("<color='#ff0000'>Receive PK Invite from " + strUserID + " fromAccountUID : " + fromAccountUID + " Type : " + inviteType + "</color>");
			// A negative type or sender account uid, or being inside the world scene, drops the
			// invite silently.
			if (inviteType >= 0
				&& fromAccountUID >= 0
				&& null == World.single)
			{
				// Guild and Stranger invites are accepted but produce nothing. Only Friend builds
				// an invitation.
				switch ((EnumPKInviteType)inviteType)
				{
					case EnumPKInviteType.Guild:
						break;

					case EnumPKInviteType.Friend:
					    string strInviter = "[" + STR.Get("UI21696") + "]";
					    strInviter = strInviter + "[" + strUserID + "]";

						string strInviteMessage = STR.Get("UI21741");

						PageMgr.AddSystemMessage("UI25538", strUserID, string.Empty, string.Empty);
						// The invitation is keyed by fromAccountUID. PKInviteCancel_NOT later
						// passes the same uid to Info.InvalidInvitation.
						Info.PKInviteContent invite = new Info.PKInviteContent(fromAccountUID, strUserID, strInviteMessage, nickNameLength, strNickName, pkInviteTime);
						Info.AddPKInvitation(invite);

						if (null != TopBar.obj)
						{
							TopBar.obj.ShowPKInivationAlarm(strInviteMessage);
						}
						break;

					case EnumPKInviteType.Stranger:
						break;
				}
			}
            return true;
		}
		/// <summary>
		/// Stores the PK-invite refusal flag as 1 or 0 under set_forbidden_invitation_pk, the key
		/// that Login_ACK reads and sends again after login.
		/// </summary>
		protected bool PKInviteSet_ACK(HostID nHostID, RmiContext rmiContext,
			bool bForbidden)
		{
            PlayerSettingAccount.SetInt("set_forbidden_invitation_pk", bForbidden ? 1 : 0, true);
            if (null != PageChat.obj)
            {
                PageChat.obj.UpdateInvitationForbidden();
            }
			return true;
		}

		/// <summary>
		/// Marks the invitation from accountUID as no longer valid through Info.InvalidInvitation.
		/// </summary>
		protected bool PKInviteCancel_NOT(HostID nHostID, RmiContext rmiContext, long accountUID)
		{
			GameDebug.Log("<color='#ff0000'> PKInviteCancel_NOT : " + accountUID + "</color>");
			Info.InvalidInvitation(accountUID);
			return true;
		}

		/// <summary>
		/// Handles a refusal of this client's PK invite. The matching popup closes and a refusal
		/// message appears only when the popup is open in PKInvite mode and the refusing account is
		/// Info.PKInviteAccountUID. Otherwise the notice is ignored.
		/// </summary>
		protected bool PKInviteRefuse_NOT(HostID nHostID, RmiContext rmiContext, long accountUID)
		{
			GameDebug.Log("<color='#ff0000'> PKInviteRefuse_NOT : " + accountUID + "</color>");
            if (null != PageRaidMatching.obj && PageRaidMatching.matchingType == MatchingType.PKInvite && accountUID == Info.PKInviteAccountUID)
            {
                PageMgr.RemoveTop(PageRaidMatching.obj);
                PageMgr.AddSystemMessage(STR.Get("UI21735", STR.Get("UI21736"), STR.Get("UI21732")), string.Empty, string.Empty, string.Empty);
            }
			return true;
		}

		/// <summary>
		/// Moves from PK invitation to PK login. It takes the confirm key, closes any matching
		/// popup, starts the PK match connection, and opens the popup again in PKLogin mode.
		/// </summary>
		protected bool PKInviteConfirm_NOT(HostID nHostID, RmiContext rmiContext, JEventBuff jBuff)
		{
			PKConfirm_S2C s2cPack = new PKConfirm_S2C();
			s2cPack.Deserialize( jBuff );
            
			GameDebug.Log(("<color='#ff0000'> PKInviteConfirm_NOT : " + s2cPack.confirmKey + "</color>")); 

            if (null != PageRaidMatching.obj)
            {
                PageMgr.RemoveTop(PageRaidMatching.obj);
            }
			// ConfirmKey is assigned before Connect, so the key is already in place when the
			// connection starts.
			PKMatchClient.single.ConfirmKey = s2cPack.confirmKey;
			PKMatchClient.single.Connect();

            // The mode is set before the popup is added, so the new page is created while the mode
            // is already PKLogin.
            PageRaidMatching.matchingType = MatchingType.PKLogin;
            PageMgr.Add("PopupRaidMatching");
			return true;
		}

		/// <summary>
		/// Enables guild chat after this client joins a guild. The history list is read from jBuff
		/// whatever bSuccess is, but it is only used on success.
		/// </summary>
		protected bool GuildJoin_ACK(HostID nHostID, RmiContext rmiContext,
		    bool bSuccess, JEventBuff jBuff)
		{
			List<JChatMsg> listMsg = new List<JChatMsg>();
			jBuff.Get(ref listMsg);

			if (bSuccess)
			{
				Info.bShowChatGuildTab = true;
				// Clearing the guild list first means the view holds only the join notice followed
				// by the history from this reply.
				Info.listGuildChatContent.Clear();

				// The join notice uses this client's own nickname and Info.myGuild's name, unlike
				// GuildJoinAccept_NOT, which uses the names it receives.
				Info.AddSystemMsg("【" + STR.Get("UI0014") + "】", STR.Get("UI0717", Info.jAccountInfo.m_strNick, Info.myGuild.guildName), true, true);

                // History is replayed in the order it arrived, unlike Login_ACK, which replays its
                // lists back to front.
                for (int i = 0; i < listMsg.Count; i++)
                {
                    JChatMsg jMsg = listMsg[i];                    
                    Info.AddGuildChatMsg(jMsg);
                }
			}

			return true;
		}

		/// <summary>
		/// Same guild-chat setup as GuildJoin_ACK but with no success flag, using the character and
		/// guild names sent by the server, and it also refreshes the main UI chat.
		/// </summary>
		protected bool GuildJoinAccept_NOT(HostID nHostID, RmiContext rmiContext,
		    string charName, string strGuildName, JEventBuff jBuff)
        {
            List<JChatMsg> listMsg = new List<JChatMsg>();
            jBuff.Get(ref listMsg);

			Info.bShowChatGuildTab = true;
			Info.listGuildChatContent.Clear();
            GameDebug.Log("GuildJoinAccept_NOT " + charName + " " + strGuildName);
			Info.AddSystemMsg("【" + STR.Get("UI0014") + "】", STR.Get("UI0717", charName, strGuildName), true, true);

            for (int i = 0; i < listMsg.Count; i++)
            {
                JChatMsg jMsg = listMsg[i];
                Info.AddGuildChatMsg(jMsg);
            }

			if (PageMainUi.obj != null)
				PageMainUi.obj.UpdateChat();



            return true;
		}

		/// <summary>
		/// Hides the guild chat tab. bKick picks the message: true shows UI0718 and false shows
		/// UI0719.
		/// </summary>
		protected bool GuildKick_NOT(HostID nHostID, RmiContext rmiContext,
		    bool bKick)
		{
			Info.bShowChatGuildTab = false;

            string strKey = bKick ? "UI0718" : "UI0719";
            Info.AddSystemMsg("【" + STR.Get("UI0014") + "】", STR.Get(strKey),true,true);            

			return true;
		}

		/// <summary>
		/// Hides the guild chat tab whatever bSuccess is.
		/// </summary>
		protected bool GuildWithdrawal_ACK(HostID nHostID, RmiContext rmiContext,
		    bool bSuccess)
		{
			Info.bShowChatGuildTab = false;

			return true;
		}

        /// <summary>
        /// Finishes the chat login. On success it replaces the general and guild chat history,
        /// sends the saved invite-refusal settings again, syncs the city and troop state, and
        /// requests troop data. On failure it only posts a notice.
        /// </summary>
        protected bool Login_ACK(HostID nHostID, RmiContext rmiContext,
            bool bSuccess, short sChannelNum, JEventBuff jBuff)
        {
            if (bSuccess)
            {
                CommonFun.AddDebugLogData("Login_ACK", "ReceiveChatLoginSuc");
                List<JChatMsg> listMsg = new List<JChatMsg>();
                List<JChatMsg> listGuildMsg = new List<JChatMsg>();
                // The general list comes first and the guild list second. Swapping these reads
                // would put each history into the wrong list.
                jBuff.Get(ref listMsg).Get(ref listGuildMsg);

                Info.sCurChatCannel = sChannelNum;

                Info.listChatContent.Clear();
                // The list is walked back to front. With Count 3 the indices are 2, 1, 0, so the
                // last received message is added first.
                for (int i = 0; i < listMsg.Count; i++)
                {
                    JChatMsg jmsg = listMsg[listMsg.Count - i - 1];
                    Info.AddChatMsg(jmsg, true);
                }
                // The guild tab is only switched on here, never off. A client without a guild
                // keeps whatever visibility was set before.
                if (Info.IsExistGuild())
                {
                    Info.bShowChatGuildTab = true;
                }
                Info.listGuildChatContent.Clear();
                // Guild history uses the same reverse order as the general history above.
                for (int i = 0; i < listGuildMsg.Count; i++)
                {
                    JChatMsg jmsg = listGuildMsg[listGuildMsg.Count - i - 1];
                    Info.AddGuildChatMsg(jmsg, true);
                }

                // A missing setting reads as 0, so the server is told invitations are allowed
                // unless a 1 was stored earlier by RoomInviteSet_ACK or PKInviteSet_ACK.
                JChatClient.Obj.RoomInviteForbidden_REQ(1 == PlayerSettingAccount.GetInt("set_forbidden_invitation_team", 0, true) ? true : false);
                JDRChatClient.single.PKInviteSet_REQ(1 == PlayerSettingAccount.GetInt("set_forbidden_invitation_pk", 0, true) ? true : false);

                // City re-entry and join-state calculation only happen while the gate page exists.
                if (PageGate.obj != null)
                {
                    if (PageGate.obj.CurPlayer != null)
                    {
                        PageGate.obj.SetUseRemeberPosData(true);
                        PageGate.obj.RemovePlayersWithOutSelf();
                    }
                    // A state that is already eKnown is left unchanged. Otherwise it is derived
                    // from whether the cached troop has any members.
                    if (Info.ChatPlayerJoinGroupState == EChatPlayerJoinGroupState.eKnown)
                    {

                    }
                    else
                    {
                        if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.list.Count > 0)
                        {
                            Info.ChatPlayerJoinGroupState = EChatPlayerJoinGroupState.eFormATeam;
                        }
                        else
                        {
                            Info.ChatPlayerJoinGroupState = EChatPlayerJoinGroupState.eUnFormATeam;
                        }
                    }
                    // The join state is sent as its integer value together with true.
                    JDRChatClient.single.EnterCity(true, (int)Info.ChatPlayerJoinGroupState);
                }

                if (JNetClient.Obj != null)
                {
                    JNetClient.Obj.GetTroopInfo_C2S();
                }

                JDRChatClient.single.GetTroopAllState_REQ((long)Info.mySelfTroopInfo.TroopId);

                if ((Info.mySelfTroopInfo != null) && (Info.mySelfTroopInfo.TroopId >= 0) && (Info.mySelfTroopInfo.list.Count > 0))
                {

                    JDRChatClient.single.GetTroopAllState_REQ((long)Info.mySelfTroopInfo.TroopId);
                }
            }
            else
            {
                // The failure notice is added with both extra flags set to true, under the UI21183
                // name with the UI0698 text.
                Info.AddChatMsg(new JChatMsg { m_eType = JChatMsg.Type.eNotice, m_strNick = STR.Get("UI21183"), m_strMsg = STR.Get("UI0698") }, true, true);
            }

            return true;
        }
		
		/// <summary>
		/// Delivers the online friend list for one of two invite screens, chosen by type. Any other
		/// type value is ignored.
		/// </summary>
		protected bool GetOnlineFriendList_ACK(HostID nHostID, RmiContext rmiContext
        , byte type, JEventBuff jBuff)
        {
            List<LJFriendInfo> lstInvitationOnLine = new List<LJFriendInfo>();
            /**	@brief jBuff로부터 데이터 얻기.
			*/
            jBuff.Get(ref lstInvitationOnLine);

            switch ((EnumFriendOnlineInviteType)type)
            {
                case EnumFriendOnlineInviteType.TeamType:

                    List<LJFriendInfo> onlinefriendlist = new List<LJFriendInfo>();

                    // For TeamType, friends whose AccountId already appears in the cached troop
                    // are dropped. For example, with friends {A, B, C} and troop members {B}, the
                    // list passed on is {A, C}.
                    foreach (LJFriendInfo info in lstInvitationOnLine)
                    {
                        // 부대에 존재하는지 체크
                        bool isinTroop = false;
                        foreach (TroopMemberInfo member in Info.mySelfTroopInfo.list)
                        {
                            if (info.AccountId == member.AccountId)
                            {
                                isinTroop = true;
                                break;
                            }
                        }
                        if (!isinTroop)
                        {
                            onlinefriendlist.Add(info);
                        }
                    }
                    // An open friend-list page gets the filtered list. Otherwise the popup is
                    // opened and filled right away.
                    if (null != PageFormATeamFriendList.obj)
                    {
                        PageFormATeamFriendList.obj.SetFriendList(onlinefriendlist);
                    }
                    else if (null == PageFormATeamFriendList.obj)
                    {
                        PageFormATeamFriendList page = (PageFormATeamFriendList)PageMgr.Add("PopupFormATeamFriendList");
                        page.SetFriendList(onlinefriendlist);
                    }
                    break;
                // For AdaType the unfiltered list goes to the raid invite list, with the Friend
                // tab selected and the helper list refreshed.
                case EnumFriendOnlineInviteType.AdaType:
                    if (null != PageTeamRaidInviteList.obj)
                    {
                        PageTeamRaidInviteList.obj.onlineFriendList = lstInvitationOnLine;
                        PageTeamRaidInviteList.obj.SetTabInviteType(EnumTeamRaidInviteType.Friend);
                        PageTeamRaidInviteList.obj.RefreshHelperList();
                    }
                    else if (null == PageTeamRaidInviteList.obj && null != PageTeamRaidRoomInfo.obj)
                    {
                        PageTeamRaidInviteList page = (PageTeamRaidInviteList)PageMgr.Add("TeamRaidInviteList");
                        PageTeamRaidInviteList.obj.onlineFriendList = lstInvitationOnLine;
                        PageTeamRaidInviteList.obj.SetTabInviteType(EnumTeamRaidInviteType.Friend);
                        PageTeamRaidInviteList.obj.RefreshHelperList();
                    }

                    break;
                default: 
                    break;
            }
            return true;
        }

        /// <summary>
        /// Reports the result of sending a troop invite. Failure shows the JError member name as
        /// raw text, without an STR lookup.
        /// </summary>
        protected bool TroopInvite_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet)
        {

            if (nRet == 0)
            {
                PageMgr.AddSystemMessage(STR.Get("UI25500"), string.Empty, string.Empty, string.Empty);
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;

        }
        /// <summary>
        /// Reports a troop chat send. Success closes the troop chat page if it is open and shows
        /// UI25428. Failure shows the JError member name.
        /// </summary>
        protected bool TroopChat_ACK(HostID nHostID, RmiContext rmiContext
            , int nRet)
        {
            if (nRet == 0)
            {
                if (null != PageFormATeamForChat.obj)
                {
                    PageMgr.RemoveTop(PageFormATeamForChat.obj);
                }
                PageMgr.AddSystemMessage(STR.Get("UI25428"), string.Empty, string.Empty, string.Empty);
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }
            return true;
        }
        /// <summary>
        /// Only a failure is visible: success shows nothing here, and failure shows the JError
        /// member name.
        /// </summary>
        protected bool TroopEnter_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet)
        {

            if (nRet == 0)
            {
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;

        }
        /// <summary>
        /// Only a failure is visible, shown as the JError member name. Success has no effect here.
        /// </summary>
        protected bool TroopLeave_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet)
        {

            if (nRet == 0)
            {
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;

        }
        /// <summary>
        /// Only a failure is visible, shown as the JError member name. Success has no effect here.
        /// </summary>
        protected bool TroopChangeFormation_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet)
        {
            if (nRet == 0)
            {

            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;

        }
        /// <summary>
        /// Only a failure is visible, shown as the JError member name. Success has no effect here.
        /// </summary>
        protected bool TroopHandOverCaption_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet)
        {

            if (nRet == 0)
            {
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;

        }
        /// <summary>
        /// Only a failure is visible, shown as the JError member name. Success has no effect here.
        /// </summary>
        protected bool TroopUpdateTroopInfo_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet)
        {

            if (nRet == 0)
            {
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;

        }
        /// <summary>
        /// Only a failure is visible, shown as the JError member name. Success has no effect here.
        /// </summary>
        protected bool TroopMatchState_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet)
        {

            if (nRet == 0)
            {
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;

        }

        /// <summary>
        /// Looks up a nickname in the cached troop by a linear scan and returns the first match. It
        /// returns an empty string when the account is not a member, so callers then format an
        /// empty name.
        /// </summary>
        private string GetMemberNameById(long accountId)
        {
            string memberName = string.Empty;
            foreach (TroopMemberInfo info in Info.mySelfTroopInfo.list)
            {
                if (info.AccountId == accountId)
                {
                    memberName = info.NickName;
                    break;
                }
            }
            return memberName;
        }

        /// <summary>
        /// Answers a fight request. For this client's own troop it records the matching flag and
        /// boss type, then checks the members' readiness. If everyone is ready it opens or uses the
        /// fight-waiting page and sends agreement; otherwise it reports the first member who is not
        /// ready.
        /// </summary>
        protected bool TroopRequestFight_ACK(HostID nHostID, RmiContext rmiContext, JEventBuff jBuff
        , long troopId, bool Matching,int bossType)
        {
            List<TroopMemberState> memberState = new List<TroopMemberState>();
            jBuff.Get(ref memberState);

            if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.TroopId == troopId)
            {
                Info.mySelfTroopInfo.Matching = Matching;
                // The same boss type is stored in both EPartyType and troopFightType. Later
                // handlers read troopFightType to decide how to end a battle.
                Info.EPartyType = (PartyType)bossType;
                Info.troopFightType = (PartyType)bossType;
                // UI pages are refreshed only outside the world scene and play page, but the Info
                // fields above are updated everywhere.
                if (null == World.single && null == JDRPagePlay.obj)
                {
                    if (null != PageMainUi.obj)
                    {
                        PageMainUi.obj.SetFormATeamInfo();
                    }
                    if (null != PageOwnTeamDetal.obj)
                    {
                        PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                        PageOwnTeamDetal.obj.SetTeamTargetInfo(Info.mySelfTroopInfo);
                        PageOwnTeamDetal.obj.SetAutoMatchInfo(Info.mySelfTroopInfo.Matching);
                    }
                }
            }

            // allOnline starts false, so an empty state list counts as not ready and shows an
            // empty message. BloodBrotherRequest_ACK starts at true instead.
            bool allOnline = false;
            string temp = string.Empty;
            string tempChat = string.Empty;
            string memberName = string.Empty;
            
            // The loop stops at the first member who is offline or fighting. For [ready, offline,
            // fighting], only the offline member is reported. A member who is both offline and
            // fighting gets the offline text.
            foreach (TroopMemberState info in memberState)
            {
                if (!info.IsFighting && info.IsOnline)
                {
                    allOnline = true;
                }
                else
                {
                    allOnline = false;
                    if (!info.IsOnline)
                    {
                        tempChat = STR.Get("UI25446");
                    }
                    else if (info.IsFighting)
                    {
                        tempChat = STR.Get("UI25447");
                    }
                    memberName = GetMemberNameById(info.AccountId);
                    temp += string.Format(STR.Get("UI25448"), memberName, tempChat);
                    break;
                }
            }
            // Both branches send agreement right after opening the page. They differ only in
            // whether the page enters as TeamLenus or TeamFight.
            if (allOnline)
            {
                if (null == PageFormATeamFightWaiting.obj)
                {
                    PageFormATeamFightWaiting page = (PageFormATeamFightWaiting)PageMgr.Add("PopupFormATeamFightWaiting");
                    if (Info.EPartyType == PartyType.TeamLenus)
                    {
                        page.pageEnterType = PageFormATeamFightWaiting.PageEnterType.TeamLenus;
                        page.SendFightStateAgree();      
                    }
                    else
                    {
                        page.pageEnterType = PageFormATeamFightWaiting.PageEnterType.TeamFight;
                        page.SendFightStateAgree();
                    }

                    // Team details are filled in after the agreement has been sent. If the page is
                    // already open, it only sends agreement again.
                    page.SetTeamDetailInfo(Info.mySelfTroopInfo, 0);
                }
                else
                {
                    PageFormATeamFightWaiting.obj.SendFightStateAgree();
                }

            }
            else
            {

                PageMgr.AddSystemMessage(temp, string.Empty, string.Empty, string.Empty);
            }


            return true;

        }

        /// <summary>
        /// Applies the start-fight result. nRet 0 with canFight starts the fight on the waiting
        /// page. nRet 0 without canFight closes that page. A nonzero nRet closes it and shows the
        /// JError member name.
        /// </summary>
        protected bool TroopStartFight_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet, bool canFight, JEventBuff jbuffFightState)
        {


            List<TroopFightState> FightStateList = new List<TroopFightState>();
            jbuffFightState.Get(ref FightStateList);
            if (nRet == 0)
            {
                if (canFight)
                {
                    if (null != PageFormATeamFightWaiting.obj)
                    {
                        PageFormATeamFightWaiting.obj.RealStartFormATeamFight();
                    }
    
                }
                else
                {
                    if (null != PageFormATeamFightWaiting.obj)
                    {
                        PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                    }
                }
            }
            else
            {
                if (null != PageFormATeamFightWaiting.obj)
                {
                    PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                }
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);

            }


            return true;

        }

        /// <summary>
        /// On success, stores the received fight states and either updates the open waiting page or
        /// opens a new one. When this client is the troop's captain, it also sends the real-fight
        /// request. Failure shows the JError member name.
        /// </summary>
        protected bool TroopAgreeFight_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet, long troopId, long agreeAccountId, string msg, JEventBuff jbuffFightState)
        {

            if (nRet == 0)
            {
                List<TroopFightState> FightStateList = new List<TroopFightState>();
                jbuffFightState.Get(ref FightStateList);
                Info.troopFightStateList = FightStateList;

                if (null != PageFormATeamFightWaiting.obj)
                {
                    PageFormATeamFightWaiting.obj.InitTeamInfoAndSetFightState(Info.mySelfTroopInfo, FightStateList);

                    // The captain check needs both conditions on the same entry: this client's own
                    // account uid and IsCaption set.
                    bool isLeaderOrCap = false;
                    foreach (TroopMemberInfo info in Info.mySelfTroopInfo.list)
                    {
                        if (info.AccountId == Info.jAccountInfo.m_nAccountUID && info.IsCaption)
                        {
                            isLeaderOrCap = true;
                            break;
                        }
                    }
                    if (isLeaderOrCap)
                    {
                        PageFormATeamFightWaiting.obj.SendRealFight(false);
                    }
                }
                else
                {
                    // A newly opened page only gets details and states. No real-fight request is
                    // sent from this branch.
                    PageFormATeamFightWaiting page = (PageFormATeamFightWaiting)PageMgr.Add("PopupFormATeamFightWaiting");
                    page.SetTeamDetailInfo(Info.mySelfTroopInfo, 0);
                    page.SetTeamMemberFightState(FightStateList);
                }

            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;
        }

        /// <summary>
        /// Restores a troop fight in progress, for example after a reconnect. It reads the fight
        /// states and request time from two separate buffers and, for this client's own troop with
        /// members, chooses the waiting-page type. FightType then selects the action: reopen the
        /// countdown, reconnect the match client, or close the waiting page.
        /// </summary>
        protected bool OnGetTroopAllState_ACK(HostID nHostID, RmiContext rmiContext
            , long troopId, JEventBuff teamReqStartTime, JEventBuff troopFightStateList, int bossType, int FightType)
        {
            List<TroopFightState> list = new List<TroopFightState>();
            troopFightStateList.Get(ref list);
            DateTime dt = new DateTime();
            teamReqStartTime.Get(ref dt);
            
            string msg="";
            foreach (TroopFightState info in list)
            {
                msg += info.AccountId + "___" + info.state + ",";
            }

            string datestr = string.Empty;
            datestr = dt.ToString();

            GameDebug.LogWarning("OnGetTroopAllState_ACK_______:_____troopId:" + troopId + "____teamReqStartTime:" + datestr + "___stateList:" + msg + "___bossType:" + bossType + "___FightType:" + FightType);
            
            // A different troop id, an empty member list or a missing troop cache skips everything
            // except the warning log above.
            if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {
                PageFormATeamFightWaiting.PageEnterType pageType = PageFormATeamFightWaiting.PageEnterType.TeamFight;

                // TeamLenus maps to TeamLenus, TeamDoom and TeamRaid map to TeamFight, and every
                // other boss type is treated as BloodBrother.
                if (bossType == (int)PartyType.TeamLenus)
                {
                    pageType = PageFormATeamFightWaiting.PageEnterType.TeamLenus;
                }
                else if (bossType == (int)PartyType.TeamDoom || bossType==(int)PartyType.TeamRaid)
                {
                    pageType = PageFormATeamFightWaiting.PageEnterType.TeamFight;
                }
                else
                {
                    pageType = PageFormATeamFightWaiting.PageEnterType.BloodBrother;
                }

                Info.troopFightStateList = list;
                Info.troopFightType = (PartyType)bossType;
                // Any match client for this boss type is closed before the FightType branch, so
                // case 2 reconnects from a closed state.
                CommonFun.CloseMatchClientByFightBossType(bossType);

                switch (FightType)
                {
                    case 1:
                        GameDebug.LogWarning("OnGetTroopAllState_ACK___________teamReqStartTime______________:" + teamReqStartTime);
                        DateTime t1 = dt;
                        GameDebug.LogWarning("OnGetTroopAllState_ACK___________troopFightReqTime_____________:" + t1.ToString());
                        GameDebug.LogWarning("OnGetTroopAllState_ACK___________ServerDateTime_____________:" + TimeMgr.getInstance().ServerDateTime.ToString());
                        // Elapsed time is measured on the server clock, not the local clock,
                        // against the request time from the buffer.
                        TimeSpan ts = TimeMgr.getInstance().ServerDateTime - t1;
                        GameDebug.LogWarning("OnGetTroopAllState_ACK___________timeSpan_____________:" + ts.TotalSeconds);

                        // The remaining time is 20 minus the whole elapsed seconds, floored at 0.
                        // An elapsed 7.8 s truncates to 7 and leaves 13. An elapsed 25 s gives -5,
                        // clamped to 0, which closes the page.
                        float waitTime = 20 - (int)(ts.TotalSeconds);
                        float leftTime = waitTime > 0 ? waitTime : 0;

                        if (leftTime > 0)
                        {
                            if (null != PageFormATeamFightWaiting.obj)
                            {
                                PageFormATeamFightWaiting.obj.OpenUiOfNew(Info.mySelfTroopInfo, list, pageType, leftTime);
                            }
                            else
                            {
                                PageFormATeamFightWaiting page = (PageFormATeamFightWaiting)PageMgr.Add("PopupFormATeamFightWaiting");
                                page.OpenUiOfNew(Info.mySelfTroopInfo, Info.troopFightStateList, pageType, leftTime);
                            }
                        }
                        else
                        {
                            if (null != PageFormATeamFightWaiting.obj)
                            {
                                PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                            }
                        }
                        break;
                    // Case 2 reconnects the match client for the boss type. Case 3 only closes the
                    // waiting page. Other values do nothing further.
                    case 2:
                        CommonFun.TryConnectMatchClientByFightBossType(bossType);
                        break;
                    case 3:
                        if (null != PageFormATeamFightWaiting.obj)
                        {

                            PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                        }
                        break;
                    default:
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles the reply to this client's own refusal to fight. For its own troop it closes the
        /// waiting page and ends the battle. The captain uses TerminateBattleWithOutByType; others
        /// clear all pages and use TerminateBattle. It then reports who refused.
        /// </summary>
        protected bool TroopRefuseFight_ACK(HostID nHostID, RmiContext rmiContext
        , int nRet, long troopId, long refuseAccountId, string msg, JEventBuff jbuffFightState)
        {


            List<TroopFightState> FightStateList = new List<TroopFightState>();
            jbuffFightState.Get(ref FightStateList);
            if (nRet == 0)
            {
               
                if (troopId == Info.mySelfTroopInfo.TroopId)
                {
                    if (null != PageFormATeamFightWaiting.obj)
                    {
                        PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                    }
                    bool isLeaderOrCap = false;
                    foreach (TroopMemberInfo info in Info.mySelfTroopInfo.list)
                    {
                        if (info != null && info.IsCaption && info.AccountId == Info.jAccountInfo.m_nAccountUID)
                        {
                            isLeaderOrCap = true;
                            break;
                        }
                    }
                    if (isLeaderOrCap)
                    {
                        XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
                    }
                    else
                    {

                        // Pages are cleared before TerminateBattle runs, and only on the
                        // non-captain path.
                        PageMgr.RemoveAllPageWithOutPage(string.Empty);
                        XSingleton<JDRAppliaction>.S.TerminateBattle();
                    }

                    string temp = string.Empty;

                    // When the refuser is this client, UI25492 stands in for the name. Otherwise
                    // the troop member's nickname is used, or an empty string if not found.
                    if (refuseAccountId == Info.jAccountInfo.m_nAccountUID)
                    {
                        temp = STR.Get("UI25492");
                    }
                    else
                    {
                        temp = GetMemberNameById(refuseAccountId);
                    }

                    PageMgr.AddSystemMessage(string.Format(STR.Get("UI25452"), temp), string.Empty, string.Empty, string.Empty);
                }
            }
            else
            {
                PageMgr.AddSystemMessage(((JError)nRet).ToString(), string.Empty, string.Empty, string.Empty);
            }

            return true;
        }

        /// <summary>
        /// Handles a troop invitation. While a play page is open, it sends a UI25647 reply with
        /// InviteResponse_REQ and the function id from the troop config, without asking. Otherwise
        /// it shows a message box whose buttons carry comma-separated agree and refuse commands.
        /// </summary>
        protected bool TroopInvite_NOT(HostID nHostID, RmiContext rmiContext
        , string msg, long troopId, int troopType, long accountId)
        {
            string temp = string.Empty;
            if (null != JDRPagePlay.obj || null != PagePlay.obj)
            {
                temp = STR.Get("UI25647");
                JDRChatClient.single.InviteResponse_REQ(temp, accountId, Info.jAccountInfo.m_strNick, ConfigMgrHelper.GetTroopConfig(troopType).FunId, true);
                return true;
            }
            if (null == JDRPagePlay.obj && null == PagePlay.obj)
            {
            PageMsgBox page = AddMsgBox();
            page.auto_close = false;
            page.SetTitle(STR.Get("UI25445"));
            page.SetText(msg);
            // temp is still empty on this path, so the first field is blank. For example,
            // accountId 42, troopId 7 and troopType 1 give "formateam_invite_agree,,42,7,1".
            page.SetBtnYes("UI21327", string.Format("formateam_invite_agree,{0},{1},{2},{3}", temp, accountId, troopId, troopType));
            page.SetBtnNo("UI21205", string.Format("formateam_invite_refuse,{0},{1},{2},{3}", temp, accountId, troopId, troopType));
            }


            return true;
        }
		
		

		/// <summary>
		/// Decodes one troop chat line into the team chat list, with the same voice rule as
		/// Chat_NOT.
		/// </summary>
		protected bool TroopChat_NOT(HostID nHostID, RmiContext rmiContext
        , List<byte> listMsg,bool isVoice)
        {
            JChatMsg jMsg = new JChatMsg();
            JEventBuff jBuff = new JEventBuff(listMsg.ToArray());
            jBuff.Get(ref jMsg);
            jMsg.isVoice = isVoice;
			
            Info.AddTeamChatMsg(jMsg);

            if (!isVoice && PageMainUi.obj != null)
                PageMainUi.obj.UpdateChat();

            return true;
        }
        /// <summary>
        /// Announces a member joining the troop outside the world scene, replacing the text with
        /// UI25444 when the new member is this client. Troop info is requested from the server in
        /// every case.
        /// </summary>
        protected bool TroopEnter_NOT(HostID nHostID, RmiContext rmiContext
        , string msg,long accountId)
        {
            if (null == World.single && JDRPagePlay.obj == null)
            {
                if (accountId == Info.jAccountInfo.m_nAccountUID)
                {
                    msg = STR.Get("UI25444");
                }
                PageMgr.AddSystemMessage(msg, string.Empty, string.Empty, string.Empty);

            }
            else
            {

            }
            JNetClient.Obj.GetTroopInfo_C2S();
            return true;
        }
        /// <summary>
        /// Handles a member leaving. Outside the world scene it updates the cached troop, refreshes
        /// the main UI and the team detail page, and shows a message. Troop info is requested from
        /// the server in every case.
        /// </summary>
        protected bool TroopLeave_NOT(HostID nHostID, RmiContext rmiContext
        , string msg, long accountId)
        {
            if (null == World.single && JDRPagePlay.obj == null)
            {
                string temp = string.Empty;
                for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
                {
                    TroopMemberInfo info = Info.mySelfTroopInfo.list[i];
                    // When this client is the one leaving, the first iteration empties the list
                    // and sets TroopId to -1. Count becomes 0, so the loop ends there.
                    if (accountId == Info.jAccountInfo.m_nAccountUID)
                    {
                        Info.mySelfTroopInfo.list.Clear();
                        Info.mySelfTroopInfo.TroopId = -1;
                        temp = STR.Get("UI25442");
                    }
                    else
                    {
                        if (info.AccountId == accountId)
                        {
                            temp = msg;
                            // Removal is followed by break, so the loop never continues over the
                            // shifted list. If no member matches, temp stays empty and an empty
                            // message is shown.
                            Info.mySelfTroopInfo.list.Remove(info);
                            break;
                        }
                    }
                }

                if (null != PageMainUi.obj)
                {
                    PageMainUi.obj.SetFormATeamInfo();
                }
                // The team detail page is not refreshed while the main scene has focus.
                if (PageMgr.obj.IsFocusMainScene() == true)
                {
                    /* Do Nothing. */
                }
                else if (null != PageOwnTeamDetal.obj)
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                }
                PageMgr.AddSystemMessage(temp, string.Empty, string.Empty, string.Empty);

            }
            else
            {

            }
            JNetClient.Obj.GetTroopInfo_C2S();
            return true;
        }
        /// <summary>
        /// Applies a member's new unit formation to the cached troop. The member's units list is
        /// replaced, and UnitId becomes the first unit when the list is not empty. Outside the
        /// world scene a message names the member; inside it, troop info is requested instead.
        /// </summary>
        protected bool TroopChangeFormation_NOT(HostID nHostID, RmiContext rmiContext
        , long AccountId, JEventBuff jbuffUnits)
        {
            List<int> units = new List<int>();
            jbuffUnits.Get(ref units);
            string tempUnitName = string.Empty;
            foreach (int unitId in units)
            {
                var config = ConfigMgr.getInstance().getByEntry<Unit_config>(unitId);
                if (config != null)
                {
                    tempUnitName += STR.Get(config.Name) + ",";
                }
            }
            string tempMemberName = string.Empty;
            for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
            {
                TroopMemberInfo info = Info.mySelfTroopInfo.list[i];
                if (info.AccountId == AccountId)
                {
                    // The decoded list object itself is stored on the member, so the member shares
                    // it with nothing else in this class.
                    info.units = units;
                    if (units.Count > 0)
                    {
                        info.UnitId = units[0];
                    }                 
                    tempMemberName = info.NickName;
                    break;
                }
            }

            if (null != PageOwnTeamDetal.obj)
            {
                PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
            }
            if (null == World.single && (null == JDRPagePlay.obj))
            {
                PageMgr.AddSystemMessage(STR.Get("UI25449", tempMemberName), string.Empty, string.Empty, string.Empty);
            }
            else
            {
                JNetClient.Obj.GetTroopInfo_C2S();
            }
            return true;
        }
        /// <summary>
        /// Moves the captain flag. Every cached member other than AccountId is set to false and
        /// matching members to true. If no member matches, no one is captain and the message gets
        /// an empty name.
        /// </summary>
        protected bool TroopHandOverCaption_NOT(HostID nHostID, RmiContext rmiContext
        , long AccountId)
        {
            string name = string.Empty;
            for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
            {
                TroopMemberInfo info = Info.mySelfTroopInfo.list[i];
                if (info.AccountId == AccountId)
                {
                    info.IsCaption = true;
                    name = info.NickName;
                }
                else
                {
                    info.IsCaption = false;
                }
            }

            // The cache update above always runs. UI refresh and the message only happen outside
            // the world scene and play page.
            if (null == World.single && (JDRPagePlay.obj == null))
            {
                if (null != PageMainUi.obj)
                {
                    PageMainUi.obj.SetFormATeamInfo();
                }
                if (PageMgr.obj.IsFocusMainScene() == true)
                {
                    /* Do Nothing. */
                }
                else if (null != PageOwnTeamDetal.obj)
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                }
                PageMgr.AddSystemMessage(STR.Get("UI25450",name), string.Empty, string.Empty, string.Empty);
            }
            else
            {
                
            }
            return true;
        }
        /// <summary>
        /// Updates the troop's type and level range when the id is this client's own troop, in any
        /// scene. Outside the world scene it announces the change, or requests fresh troop info
        /// when the id is a different troop.
        /// </summary>
        protected bool TroopUpdateTroopInfo_NOT(HostID nHostID, RmiContext rmiContext
        , long troopId, int type, int minLv, int maxLv)
        {
            if (Info.mySelfTroopInfo.TroopId == troopId)
            {
                Info.mySelfTroopInfo.TroopType = type;
                Info.mySelfTroopInfo.MinLevel = minLv;
                Info.mySelfTroopInfo.MaxLevel = maxLv;
            }

            if (null == World.single && (JDRPagePlay.obj == null))
            {
                if (Info.mySelfTroopInfo.TroopId == troopId)
                {
                    string temp = string.Empty;
                    // The first member flagged IsCaption supplies the name. If none is flagged,
                    // the name is empty.
                    foreach (TroopMemberInfo info in Info.mySelfTroopInfo.list)
                    {
                        if (info.IsCaption)
                        {
                            temp = info.NickName;
                            break;
                        }
                    }
                    string strName = string.Empty;
                    Troop_config troopConfig = ConfigMgr.getInstance().getByEntry<Troop_config>(type);
                    if (troopConfig != null)
                    {
                        strName = STR.Get(troopConfig.Name);
                    }
                    // The UI25451 format takes four values: captain name, troop type name (empty
                    // if Troop_config has no entry), minimum level and maximum level. For example,
                    // levels 10 and 30 fill the last two slots.
                    string messageContent = string.Format(STR.Get("UI25451"), temp, strName, minLv, maxLv);
                    PageMgr.AddSystemMessage(messageContent, string.Empty, string.Empty, string.Empty);
                    if (null != PageOwnTeamDetal.obj)
                    {
                        PageOwnTeamDetal.obj.SetTeamTargetInfo(Info.mySelfTroopInfo);
                    }
                }
                else
                {
                    JNetClient.Obj.GetTroopInfo_C2S();
                }
            }
            else
            {
                
            }
            return true;
        }
        /// <summary>
        /// Syncs the troop's auto-match flag. Outside the world scene it updates the flag only for
        /// this client's own troop with members and only when the value changes. An empty troop
        /// cache triggers a server refresh instead. Inside the world scene it only requests troop
        /// info.
        /// </summary>
        protected bool TroopMatchState_NOT(HostID nHostID, RmiContext rmiContext
        , bool isMatch, long troopId)
        {
            bool isSetMatching = false;
            if (null == World.single && (JDRPagePlay.obj == null))
            {
                if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.list.Count > 0)
                {
                    if (Info.mySelfTroopInfo.TroopId == troopId)
                    {
                        if (Info.mySelfTroopInfo.Matching != isMatch)
                        {
                            isSetMatching = true;
                            Info.mySelfTroopInfo.Matching = isMatch;
                        }
                    }
                }
                else if (Info.mySelfTroopInfo != null && Info.mySelfTroopInfo.list.Count == 0)
                {
                    JNetClient.Obj.GetTroopInfo_C2S();
                    // With an empty cache the flag is not written here, but the UI is still
                    // refreshed from whatever Matching value the cache holds.
                    isSetMatching = true;
                }
                if (isSetMatching)
                {
                    if (null == World.single)
                    {
                        if (null != PageMainUi.obj)
                        {
                            PageMainUi.obj.SetFormATeamMatchInfo();
                        }
                        if (null != PageOwnTeamDetal.obj)
                        {
                            PageOwnTeamDetal.obj.SetAutoMatchInfo(Info.mySelfTroopInfo.Matching);
                        }
                    }

                }
            }
            else
            {
                JNetClient.Obj.GetTroopInfo_C2S();
                
            }

            return true;

        }
        
        /// <summary>
        /// Passes the fight request to PageMgr.AddMsgBoxByBattleType, with 0 as the first argument
        /// and the server's values unchanged.
        /// </summary>
        protected bool TroopRequestFight_NOT(HostID nHostID, RmiContext rmiContext
        , long troopId, long AccountId, string msg, bool IsSuccess,int bossType,bool Matching)
        {
            GameDebug.Log("TroopRequestFight_NOT--------- " + IsSuccess + "  " + troopId + "  " +
                          Info.mySelfTroopInfo.TroopId + "  " + bossType);
            PageMgr.AddMsgBoxByBattleType(0, troopId, AccountId, msg, IsSuccess, bossType, Matching);

            return true;

        }

        /// <summary>
        /// Starts the fight for this client's own troop when allowed. When canFight is false it
        /// closes the waiting page and returns false. A nonzero eRet closes the page and shows the
        /// JError member name.
        /// </summary>
        protected bool TroopStartFight_NOT(HostID nHostID, RmiContext rmiContext
        , int eRet, long troopId, string msg, bool canFight, JEventBuff jbuffFightState)
        {
            if (eRet == 0)
            {
                if (Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
                {
                    if (!canFight)
                    {
                        GameDebug.Log("TroopStartFight_NOT____canFight____;" + canFight);
                        if (null != PageFormATeamFightWaiting.obj)
                        {
                            PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                        }
                        // This is the only path in the chat-message stub that returns false for a
                        // well-formed message.
                        return false;

                    }
                    if (null != PageFormATeamFightWaiting.obj)
                    {
                        PageFormATeamFightWaiting.obj.RealStartFormATeamFight();
                    }
                }
            }
            else
            {
                if (null != PageFormATeamFightWaiting.obj)
                {
                    PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                }
                PageMgr.AddSystemMessage(((JError)eRet).ToString(), string.Empty, string.Empty, string.Empty);
            }


            return true;

        }
        /// <summary>
        /// Another member agreed to fight. The received states are stored before any scene check,
        /// so Info.troopFightStateList is updated even in the world scene.
        /// </summary>
        protected bool TroopAgreeFight_NOT(HostID nHostID, RmiContext rmiContext
        , long troopId, long agreeAccountId, string msg, JEventBuff jbuffFightState)
        {

            List<TroopFightState> FightStateList = new List<TroopFightState>();
            jbuffFightState.Get(ref FightStateList);

            Info.troopFightStateList = FightStateList;
            if (null == World.single && (JDRPagePlay.obj == null))
            {

                // Only an open waiting page for this client's own troop is updated. Unlike
                // TroopAgreeFight_ACK, no page is opened here.
                if (troopId == Info.mySelfTroopInfo.TroopId && Info.mySelfTroopInfo.list.Count > 0)
                {
                    if (null != PageFormATeamFightWaiting.obj)
                    {
                        PageFormATeamFightWaiting.obj.InitTeamInfoAndSetFightState(Info.mySelfTroopInfo, FightStateList);
                        bool isLeaderOrCap = false;
                        foreach (TroopMemberInfo info in Info.mySelfTroopInfo.list)
                        {
                            if (info.AccountId == Info.jAccountInfo.m_nAccountUID && info.IsCaption)
                            {
                                isLeaderOrCap = true;
                                break;
                            }
                        }
                        // As in TroopAgreeFight_ACK, only the captain sends the real-fight request
                        // after the states are applied.
                        if (isLeaderOrCap)
                        {
                            PageFormATeamFightWaiting.obj.SendRealFight(false);
                        }
                    }


                }
            }
            else
            {

            }


            return true;



        }
        /// <summary>
        /// Another member refused to fight. For this client's own troop outside the world scene, it
        /// names the refuser, closes the waiting page, ends the battle the same way as
        /// TroopRefuseFight_ACK, and closes a message box whose GetMsgBoxType is true. The fight
        /// states are cleared in every case.
        /// </summary>
        protected bool TroopRefuseFight_NOT(HostID nHostID, RmiContext rmiContext
        , long troopId, long refuseAccountId, string msg, JEventBuff jbuffFightState)
        {
            List<TroopFightState> FightStateList = new List<TroopFightState>();
            jbuffFightState.Get(ref FightStateList);
            string temp = string.Empty;

            if ((Info.troopFightType == PartyType.TeamLenus) || (Info.troopFightType != PartyType.TeamTrialBattle) || (Info.troopFightType != PartyType.TeamTyrantBattle))
            {
                temp = STR.Get("UI25452");
            }
            else
            {
                temp = STR.Get("UI25496");
            }
            
            if (null == World.single && JDRPagePlay.obj == null
                && Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {

                // The message is only shown when the refuser is found in the cache, formatted with
                // that member's nickname.
                for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
                {
                    TroopMemberInfo info = Info.mySelfTroopInfo.list[i];
                    if (info.AccountId == refuseAccountId)
                    {
                        PageMgr.AddSystemMessage(string.Format(temp, info.NickName), string.Empty, string.Empty, string.Empty);
                        break;
                    }
                }
                if (null != PageFormATeamFightWaiting.obj)
                {
                    PageMgr.RemoveTop(PageFormATeamFightWaiting.obj);
                }
				bool isLeaderOrCap = false;
				foreach( TroopMemberInfo info in Info.mySelfTroopInfo.list )
				{
					if( info != null && info.IsCaption && info.AccountId == Info.jAccountInfo.m_nAccountUID )
					{
						isLeaderOrCap = true;
						break;
					}
				}
				if( isLeaderOrCap )
				{
                    XSingleton<JDRAppliaction>.S.TerminateBattleWithOutByType(Info.troopFightType);
				}
				else
				{
                    PageMgr.RemoveAllPageWithOutPage(string.Empty);
                    XSingleton<JDRAppliaction>.S.TerminateBattle();
				}

                // A message box whose GetMsgBoxType is true is closed after the battle has been
                // terminated.
                if( PageMsgBox.obj != null && PageMsgBox.obj.GetMsgBoxType == true )
                    PageMgr.RemoveTop( PageMsgBox.obj );
            }
            // A new empty list replaces the stored fight states, even when the troop checks above
            // failed.
            Info.troopFightStateList = new List<TroopFightState>();

            return true;


        }
        /// <summary>
        /// Updates one cached member's online flag for this client's own troop and refreshes the
        /// team detail page. Ids of other troops are ignored.
        /// </summary>
        protected bool PlayerOnOffline_NOT(HostID nHostID, RmiContext rmiContext
        , long accountId, bool isOnline, long troopId)
        {
            if (Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {
                for (int i = 0; i < Info.mySelfTroopInfo.list.Count; i++)
                {
                    TroopMemberInfo info = Info.mySelfTroopInfo.list[i];
                    if (info.AccountId == accountId)
                    {
                        info.isonline = isOnline;
                        break;
                    }
                }
                if (null != PageOwnTeamDetal.obj)
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                }
            }
            return true;
        }
        /// <summary>
        /// Sets the request-list red flag on the team detail page when it is open. The message text
        /// is not used.
        /// </summary>
        protected bool TroopApply_NOT(HostID nHostID, RmiContext rmiContext
        , string msg)
        {
            if (null != PageOwnTeamDetal.obj)
            {
                PageOwnTeamDetal.obj.SetReqInListRed(true);
            }
            return true;
        }

        /// <summary>
        /// Clears this client's cached troop data through CommonFun.ClearTroopDataInfo. The message
        /// carries no payload.
        /// </summary>
        protected bool Notify_TroopMemberLeave(HostID nHostID, RmiContext rmiContext)
        {
            
            CommonFun.ClearTroopDataInfo();
            return true;
        }

        /// <summary>
        /// Opens the MsgBox page and casts it. The cast throws InvalidCastException if PageMgr.Add
        /// returns a different page type.
        /// </summary>
        public PageMsgBox AddMsgBox()
        {
            return (PageMsgBox)PageMgr.Add("MsgBox");
        }
        #region WorldBoss

        /// <summary>
        /// Same delivery rule as the AdaType branch of GetOnlineFriendList_ACK, but fills the
        /// online guild member list and selects the GuildMember tab.
        /// </summary>
        protected bool ReceiveOnlineGuildUserList_ACK(HostID nHostID, RmiContext rmiContext, JEventBuff jBuff)
        {
            List<LJFriendInfo> onlineGuildMembers = new List<LJFriendInfo>();
            jBuff.Get(ref onlineGuildMembers);
            if (null != PageTeamRaidInviteList.obj)
            {
                PageTeamRaidInviteList.obj.onlineGuildMemberList = onlineGuildMembers;
                PageTeamRaidInviteList.obj.SetTabInviteType(EnumTeamRaidInviteType.GuildMember);
                PageTeamRaidInviteList.obj.RefreshHelperList();
            }
            else if (null == PageTeamRaidInviteList.obj && null != PageTeamRaidRoomInfo.obj)
            {
                PageTeamRaidInviteList page = (PageTeamRaidInviteList)PageMgr.Add("TeamRaidInviteList");
                PageTeamRaidInviteList.obj.onlineGuildMemberList = onlineGuildMembers;
                PageTeamRaidInviteList.obj.SetTabInviteType(EnumTeamRaidInviteType.GuildMember);
                PageTeamRaidInviteList.obj.RefreshHelperList();
            }

            return true;
        }

        /// <summary>
        /// Shows the UI25500 message whatever eRet is. toAccountUid and roomId are not used.
        /// </summary>
        protected bool AdventureRoomInvite_ACK(HostID remote, RmiContext rmiContext, long toAccountUid, string roomId, int eRet)
        {
            PageMgr.AddSystemMessage("UI25500", string.Empty, string.Empty, string.Empty);
            return true;
        }

        /// <summary>
        /// Handles an adventure room invitation the same way TroopInvite_NOT handles troop invites.
        /// It auto-replies with UI25647 during play, this time with the AdventureBoss function type
        /// and false. Otherwise it shows agree and refuse commands carrying the empty temp, the
        /// sender uid and the room id.
        /// </summary>
        protected bool AdventureRoomInviteNotify_ACK(HostID remote, RmiContext rmiContext, long fromAccountUid, string roomId, string msg)
        {
            string temp = string.Empty;
            if (null != JDRPagePlay.obj || null != PagePlay.obj)
            {
                temp = STR.Get("UI25647");
                JDRChatClient.single.InviteResponse_REQ(temp, fromAccountUid, Info.jAccountInfo.m_strNick, (byte)EnumFunType.AdventureBoss, false);
                return true;
            }
            if (null == JDRPagePlay.obj && null == PagePlay.obj)
            {
                PageMsgBox page = AddMsgBox();
                page.auto_close = false;
                page.SetTitle(STR.Get("UI25445"));
                page.SetText(msg);
                page.SetBtnYes("UI21204", string.Format("adventure_room_invite_member_agree,{0},{1},{2}", temp, fromAccountUid, roomId));
                page.SetBtnNo("UI21205", string.Format("adventure_room_invite_member_refuse,{0},{1},{2}", temp, fromAccountUid, roomId));
            }
            return true;
        }

        /// <summary>
        /// Joins the room after an accepted invitation. It first checks that the AdventureBoss
        /// function is open and that RealyFightTeam has at least 3 entries; either failing check
        /// ends the handler with true.
        /// </summary>
        protected bool AdventureRoomInvite_Response_ACK(HostID remote, RmiContext rmiContext, long toAccountUid, string roomId, int eRet)
        {
            if (!CommonFun.CheckFunLevelIsCanOpenWithTips((byte)EnumFunType.AdventureBoss))
            {
                return true;
            }

            int realyfightTeamCount = Info.jAccountInfo.RealyFightTeam.Count;
            // With 2 or fewer entries, UI21501 is shown and nothing further happens.
            if (realyfightTeamCount < 3)
            {
                PageMgr.AddSystemMessage(STR.Get("UI21501"), string.Empty, string.Empty, string.Empty);
                return true;
            }

            // A connected client sends the room-enter request directly with this client's nickname
            // and the room id.
            if (AdventureBossClient.single.IsConnect())
            {
                AdventureBossClient.single.Request_AdventureRoomEnter_C2S(Info.jAccountInfo.m_strNick, roomId);
            }
            else
            {
                // A newly opened entrance page is only told which room to enter. An entrance page
                // that is already open also gets an explicit Connect after TryEnterRoom.
                if (null == PageAdA_Entrance.obj)
                {
                    PageAdA_Entrance page = (PageAdA_Entrance)PageMgr.Add("PageAdA_Entrance");
                    page.TryEnterRoom(roomId);
                }
                else
                {
                    PageAdA_Entrance.obj.TryEnterRoom(roomId);
                    AdventureBossClient.single.Connect();
                }
            }

            return true;
        }

        /// <summary>
        /// Accepts the response notification and uses none of its fields.
        /// </summary>
        protected bool AdventureRoomInvite_Response_Notify_ACK(HostID remote, RmiContext rmiContext, long fromAccountUid, string roomId, bool accepted,
            byte funType, int charLevel, bool isWarring)
        {
            return true;
        }
        #endregion
        /// <summary>
        /// Reports the response to an invite this client sent. Acceptance shows nickName followed
        /// by UI25648. A refusal with no text shows nickName followed by UI25649. A refusal with
        /// text shows nickName followed by msg, so "A" with msg "x" shows "Ax".
        /// </summary>
        protected bool InviteResponse_NOT(HostID remote, RmiContext rmiContext,
		    string msg, long fromAccountId, string nickName, int funType, bool accepted)
		{
			if (accepted)
			{
				PageMgr.AddSystemMessage(nickName + STR.Get("UI25648"), string.Empty, string.Empty, string.Empty);
				return true;
			}

			if (msg.Equals(string.Empty) && !accepted)
			{
				PageMgr.AddSystemMessage(nickName + STR.Get("UI25649"), string.Empty, string.Empty, string.Empty);
				return true;
			}

			if (!msg.Equals(string.Empty) && !accepted)
			{
				PageMgr.AddSystemMessage(nickName + msg, string.Empty, string.Empty, string.Empty);
				return true;
			}

			return true;
		}

		/// <summary>
		/// Accepts the acknowledgement and ignores eRet.
		/// </summary>
		protected bool InviteResponse_ACK(HostID remote, RmiContext rmiContext,
		    int eRet)
		{
			return true;
		}

		/// <summary>
		/// Passes a rolling notice to GameNoticeMgr. The content becomes desc and the type becomes
		/// notLevel.
		/// </summary>
		protected bool RollingNotice_NOT(HostID remote, RmiContext rmiContext,
		    string content, int type)
		{
			GameNoticeMgr.GameNoticeShowData data = new GameNoticeMgr.GameNoticeShowData();
			data.desc			= content;
			data.notLevel	= type;

			GameNoticeMgr.getInstance().AddNoticeShowItem( data );

			return true;
		}

        /// <summary>
        /// Answers a blood-brother request with the members' readiness. If everyone is ready it
        /// opens the confirm page; otherwise it reports the first member who is offline or
        /// fighting.
        /// </summary>
        protected bool BloodBrotherRequest_ACK(HostID nHostID, RmiContext rmiContext, JEventBuff jBuff)
        {
            List<TroopMemberState> memberState = new List<TroopMemberState>();
            jBuff.Get(ref memberState);

            // allOnline starts true here, so an empty state list opens the confirm page.
            // TroopRequestFight_ACK starts at false in the same situation.
            bool allOnline = true;
            string temp = string.Empty;
            string tempChat = string.Empty;
            string memberName = string.Empty;

            // As in TroopRequestFight_ACK, the loop stops at the first member who is not ready,
            // and the offline text takes precedence over the fighting text.
            foreach (TroopMemberState info in memberState)
            {
                if (!info.IsFighting && info.IsOnline)
                {
                    allOnline = true;
                }
                else
                {
                    allOnline = false;
                    if (!info.IsOnline)
                    {
                        tempChat = STR.Get("UI25446");
                    }
                    else if (info.IsFighting)
                    {
                        tempChat = STR.Get("UI25447");
                    }
                    memberName = GetMemberNameById(info.AccountId);
                    temp += string.Format(STR.Get("UI25448"), memberName, tempChat);
                    break;
                }
            }

            if (allOnline)
            {
                CommonFun.OpenBloodBrotherConfirmPage();
            }
            else
            {
                PageMgr.AddSystemMessage(temp, string.Empty, string.Empty, string.Empty);
            }

            return true;
        }

        /// <summary>
        /// On success, records this client's own agree state on the open waiting page and redraws
        /// the members from the page's FightStateList. A nonzero nRet changes nothing.
        /// </summary>
        protected bool BloodBrotherAgreeOrRefuse_ACK(HostID nHostID, RmiContext rmiContext, int nRet, bool agreeState)
        {

            if (nRet == 0)
            {
                if (null != PageFormATeamFightWaiting.obj)
                {
                    PageFormATeamFightWaiting.obj.SetFightStateInfo(Info.jAccountInfo.m_nAccountUID, agreeState);
                    PageFormATeamFightWaiting.obj.SetTeamMemberFightState(PageFormATeamFightWaiting.obj.FightStateList);
                }

            }
            return true;
        }

        /// <summary>
        /// Enters the blood-brother scene only when nRet is 0.
        /// </summary>
        protected bool BloodBrotherRealEnter_ACK(HostID nHostID, RmiContext rmiContext, int nRet)
        {
            if (nRet == 0)
            {
                CommonFun.BloodBrotherSceneEnter();
            }
            return true;
        }

        /// <summary>
        /// Opens the confirm page only when the request succeeded and the id is this client's own
        /// troop with members.
        /// </summary>
        protected bool BloodBrotherRequest_NOT(HostID nHostID, RmiContext rmiContext, long troopId, long accountId, string msg, bool isSuccess)
        {
            bool isInTroopId = false;
            if (Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {
                isInTroopId = true;
            }
            if (isSuccess && isInTroopId)
            {
                CommonFun.OpenBloodBrotherConfirmPage();
            }
            return true;
        }

        /// <summary>
        /// Records another member's agree or refuse state on the open waiting page, redraws the
        /// member states, then calls RealEnterBloodBrotherScene(false) on that page. With no
        /// waiting page open, nothing visible happens.
        /// </summary>
        protected bool BloodBrotherAgreeOrRefuse_NOT(HostID nHostID, RmiContext rmiContext, long troopId, long agreeAccountId, bool agreeState, string msg)
        {
            GameDebug.Log("BloodBrotherAgreeOrRefuse_NOT=======agreeAccountId___:" + agreeAccountId + "____agreeState____:" + agreeState);

            bool isInTroopId = false;
            if (Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {
                isInTroopId = true;
            }

            if (null != PageFormATeamFightWaiting.obj)
            {
                PageFormATeamFightWaiting.obj.SetFightStateInfo(agreeAccountId, agreeState);
                PageFormATeamFightWaiting.obj.SetTeamMemberFightState(PageFormATeamFightWaiting.obj.FightStateList);
            }

            bool isLeaderOrCap = false;
            foreach (TroopMemberInfo info in Info.mySelfTroopInfo.list)
            {
                if (info.AccountId == Info.jAccountInfo.m_nAccountUID && info.IsCaption)
                {
                    isLeaderOrCap = true;
                    break;
                }
            }

            if (null != PageFormATeamFightWaiting.obj)
            {
                PageFormATeamFightWaiting.obj.RealEnterBloodBrotherScene(false);
            }

            return true;
        }
        /// <summary>
        /// Enters the blood-brother scene only for this client's own troop with members.
        /// </summary>
        protected bool BloodBrotherRealEnter_NOT(HostID nHostID, RmiContext rmiContext, long troopId, string msg)
        {
            GameDebug.LogWarning("BloodBrotherRealEnter_NOT________:" + nHostID);

            bool isInTroopId = false;
            if (Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {
                isInTroopId = true;
            }
            if (isInTroopId)
            {
                CommonFun.BloodBrotherSceneEnter();
            }
            return true;
        }

        /// <summary>
        /// Stores the new blood team id, which arrives as the msg text, and requests blood team
        /// infos. For this client's own troop it also closes the creation UI and announces the new
        /// id.
        /// </summary>
        protected bool BloodBrotherCreateSuc_NOT(HostID nHostID, RmiContext rmiContext, long troopId, string msg)
        {
            bool isInTroopId = false;
            if (Info.mySelfTroopInfo.TroopId == troopId && Info.mySelfTroopInfo.list.Count > 0)
            {
                isInTroopId = true;
            }

            // int.Parse throws FormatException when msg is not an integer, so nothing below runs
            // in that case. For example, "12" sets BloodTeamId to 12.
            int tempId = int.Parse(msg);
            Info.jAccountInfo.BloodTeamId = tempId;
            Info.jBloodBrotherInfo.isUpdateData = true;

            JNetClient.Obj.GetBloodTeamInfos_C2S();
            GameDebug.Log("BloodBrotherCreateSuc_NOT===========msg___:" + msg + "____isInTroopId___:" + isInTroopId);
            if (isInTroopId)
            {
                // When the gate page is in its NPC check, it leaves the NPC trigger and closes the
                // creation page. Otherwise CommonFun.RemoveTopBreak handles the closing.
                if (null != PageGate.obj && PageGate.obj.isNpcCheck)
                {
                    if (null != PageGate.obj)
                    {
                        PageGate.obj.OnLeaveTriggerNpc(false);
                    }
                    if (null != PageBloodBrotherCreate.obj)
                    {
                        PageMgr.RemoveTop(PageBloodBrotherCreate.obj);
                    }
                }
                else
                {
                    CommonFun.RemoveTopBreak();
                }
                string messageContent = string.Format(STR.Get("UI25453"), msg);
                PageMgr.AddSystemMessage(messageContent, string.Empty, string.Empty, string.Empty);
            }

            return true;
        }

        /// <summary>
        /// Applies a blood-brother team dissolution, only when Info.jBloodBrotherInfo reports this
        /// client as a member of bloodTeamId. The top pages are closed, a message is shown, the
        /// data is cleared, and the scene changes when PageGate.ChangeSceneToBloodBrother is set.
        /// </summary>
        protected bool BloodBrotherDissolveSuc_NOT(HostID nHostID, RmiContext rmiContext, int bloodTeamId, string msg)
        {
            bool isInBloodBrotherTeam = Info.jBloodBrotherInfo.JudgeSelIsInBloodBrotherTeam(bloodTeamId);
            if (isInBloodBrotherTeam)
            {
                CommonFun.RemoveTopBreak();
                string messageContent = string.Format(STR.Get("UI25454"));
                PageMgr.AddSystemMessage(messageContent, string.Empty, string.Empty, string.Empty);
                // The data is cleared after the message and before the possible scene change, so
                // the scene change runs with the blood-brother data already cleared.
                Info.jBloodBrotherInfo.ClearBloodBrotherData();
                if (null != PageGate.obj && PageGate.ChangeSceneToBloodBrother)
                {
                    PageGate.obj.ChangeToBloodBrotherScene();
                }
            }
            
            return true;
        }

        #region New Message Receive & Event Transfer
        /// <summary>
        /// Reads the leading int as the event type, then hands the same buffer, with that int
        /// already read, to JDRChatClient.HandleEvent.
        /// </summary>
        protected bool Message_Recv(HostID remote, RmiContext rmiContext, JEventBuff jEvt)
        {
            int _chatType = -1;
            jEvt.Get(ref _chatType);
            JDRChatClient.single.HandleEvent(_chatType, jEvt);
            return true;
        }

        #endregion
	}
}
