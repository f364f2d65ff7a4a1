/*
 * Network client for boss raids and group-war rooms, built on the P2P client base and reached
 * through a lazily created singleton. _SetEventSink creates a client-to-server proxy, a
 * client-to-client proxy, the event sink and two stubs, and attaches them all to the shared
 * client. Most request methods first check for a connected sink and an existing server proxy, then
 * pack identity from Info and make a secure reliable call to the server, returning the proxy's
 * result. Peer broadcasts go through the second proxy to the other group members. HandleAfterLeave
 * picks which page or scene to close after leaving, then shuts the connection down.
 */
using System;


using System.Collections.Generic;



using UnityEngine;

using Nettention.Proud;



using JClass;

using JEvtSys;



namespace FenviDex

{
	// RAID // BOSS



	//==========================================================================================================

	//==========================================================================================================

	// Boss 클라이언트에 대한 처리를 JBossClient 클래스에 선언한다.

	//==========================================================================================================

	public class JBossClient : JP2PClient

	{

		// 싱글톤 구현..........................

		private static JBossClient m_jInstance = null;



		/// <summary>
		/// Sends client-to-client calls to peers; BroadCastAuto, _BroadCastAction and
		/// _ReportControl use it without a null check, so _SetEventSink must have run before they
		/// are called.
		/// </summary>
		private BossC2C.Proxy		m_jBossC2Cproxy = null;

		/// <summary>
		/// Sends client-to-server calls; it stays null until _SetEventSink runs, and the guarded
		/// request methods return without sending while it is.
		/// </summary>
		private BossC2S.Proxy		m_jBossC2Sproxy = null;



		// client most use this function

		public static JBossClient Obj

		{

			get

			{

				// Created on the first read; later reads return the same instance.
				if( null == m_jInstance )

				{

					m_jInstance = new JBossClient();

				}



				return m_jInstance;

			}

		}



		//==========================================================================================================

		// 생성자

		//==========================================================================================================

		public JBossClient()

		{

			// Sets the inherited endpoint fields to the boss server's fixed address and port.
			m_strIP		= "203.0.113.10";

			m_usPort	= 10257;

		}



		//==========================================================================================================

		// 기타 상속

		//==========================================================================================================

		public override bool LoadingFinish()

		{

			// Returns false without sending when there is no sink, the sink reports no connection
			// or the proxy is not created yet; otherwise the result is whatever the proxy's send
			// returns.
			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			return m_jBossC2Sproxy.BossLoadingFinish_NOT( HostID.HostID_Server, RmiContext.SecureReliableSend );

		}



		//==========================================================================================================

		//==========================================================================================================

		// 클라이언트는 부모 클래스 ClientEventSink에서

		// 적절히 상속받아 메세지들을 처리한다.

		//==========================================================================================================

		protected override void _SetEventSink()

		{

			// The proxies must exist before they are attached below, and the send methods rely on
			// them from here on.
			m_jBossC2Sproxy	= new BossC2S.Proxy();

			m_jBossC2Cproxy = new BossC2C.Proxy();



	        // The boss sink tracks join and leave results, and its IsConnected answer gates the
	        // server requests in this class.
	        m_jEventSink	= new BossClientEventSink( m_jClient );



			m_jClient.AttachProxy( m_jBossC2Sproxy );

			m_jClient.AttachProxy( m_jBossC2Cproxy );



			// Stubs receive server-to-client and peer-to-peer messages; only each wrapper's stub
			// field is attached, and the wrapper itself is not kept.
			m_jClient.AttachStub( new BossS2CStub().stub );

			m_jClient.AttachStub( new BossC2CStub().stub );

		}



		public override void AddP2PGroupMemeber(HostID nHostID)

		{

			// The base call runs first, so the party count shown on the raid matching page is read
			// after the base has handled the new host.
			base.AddP2PGroupMemeber( nHostID );

			

			// RAID // 매칭 로딩 화면에서 유저가 들어왔을 때

			if( PageRaidMatching.obj != null ) PageRaidMatching.obj.curPartyNum = m_listMember.Count;

		}



		public override void RemoveP2PGroupMemeber(HostID nHostID)

		{

			// As in AddP2PGroupMemeber, the count is taken after the base call, so it reflects the
			// member list once the host has been handled.
			base.RemoveP2PGroupMemeber( nHostID );

			

			// RAID // 매칭 로딩 화면에서 유저가 나갔을 때

			if( PageRaidMatching.obj != null ) PageRaidMatching.obj.curPartyNum = m_listMember.Count;

		}



		// SERVER_SEND_RESULT BossMatchStart_REQ(int32_t nServerUID, int64_t nAccountUID, int16_t sSecurityCode, int16_t sBossLv, CWString wsNickTitle, CJEventBuff evtBuffPartyInfo);

		public bool BossMatchStart_REQ(short sBossLv, string strNickTitle, List<short> listUnitUID)

		{

			// This three-part guard (sink present, sink connected, server proxy present) recurs in
			// most requests below, and failing any part returns false with nothing sent.
			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();



			// The unit list is serialized into an event buffer, which is passed as the last RMI
			// argument.
			buf.Put( listUnitUID );



			// Identity comes from Info: the selected server ID, the account UID and the auth code
			// narrowed to short. In an unchecked context the cast keeps only the low 16 bits, so a
			// value of 40000 would arrive as -25536.
			return m_jBossC2Sproxy.BossMatchStart_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															Info._nSelectServerID,

															Info.jAccountInfo.m_nAccountUID,

															(short)Info.jAccountInfo.m_sAuthCode,

															sBossLv,

															strNickTitle,

															buf );

		}



		//==========================================================================================================

		// REQ_LEAVE(R) 마침

		//

		// 파티의 멤버가 나갈때 요청.

		//

		// REQ_LEAVE(R)

		//			GS_RES_LEAVE(R);

		//			REQ_LEAVE_TS(S);	R to S

		//			GS_BROAD_LEAVE(R);		R to R

		//==========================================================================================================

		public bool BossLeave_NOT()

		{

			// Unlike most requests, this uses the base IsConnected() and reports true when
			// disconnected or without a proxy, so a leave with no live connection counts as done.
			if( !IsConnected() ) return true;



			if( m_jBossC2Sproxy == null ) return true;



			return m_jBossC2Sproxy.BossLeave_NOT( HostID.HostID_Server, RmiContext.SecureReliableSend );

		}



		//==========================================================================================================

		// 보스 레이드 시작 요청 패킷(매칭 패킷을 받아 게임서버 내부 레이드를 시작)

		//==========================================================================================================

		public bool BossRaidStart_REQ( int nRoomUID )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;

			GameDebug.Log( "BossRaidStart_REQ sRaidID: " + PageRaid.playRaidID );

			// The raid ID is read from the static PageRaid.playRaidID, so it has to be set before
			// this request is sent.
			return m_jBossC2Sproxy.BossRaidStart_REQ(	HostID.HostID_Server, RmiContext.SecureReliableSend,

														nRoomUID, PageRaid.playRaidID);

		}



		public override bool HeartBeat_NOT()

		{

			if( m_jEventSink == null ) return false;



			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			// _tickUID wraps to 0 when it reaches short.MaxValue, before the post-increment below,
			// so the sent values stay within 0 to 32766. At 32766 the call sends 32766 and leaves
			// the counter at 32767, and the next call resets it and sends 0.
			if( _tickUID == short.MaxValue ) _tickUID = 0;



			// The heartbeat is sent as a boss state tick that carries the running sequence number.
			bool result = m_jBossC2Sproxy.BossStateTick_NOT( HostID.HostID_Server, RmiContext.SecureReliableSend, _tickUID++ );



			// The log prints the counter after the increment, one above the value that was sent.
			GameDebug.LogWarning( "<color=#00ff00>[Boss] BossStateTick_NOT / HeartBeat " + _tickUID + " </color> " + ( result ? "Succeeded" : "Failed" ) );



			return result;

		}



		public bool BossRaidDie_NOT()

		{

			if( m_jEventSink == null ) return false;



			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			// Sends a notice with no payload beyond routing and send options.
			return m_jBossC2Sproxy.BossRaidDie_NOT( HostID.HostID_Server, RmiContext.SecureReliableSend );

		}



		public bool BossRaidFPS_NOT( float fFPS )

		{

			if( m_jEventSink == null ) return false;



			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log( "Send BossRaidFPS_NOT fFPS : " + fFPS );



			// The frame rate is passed through exactly as the caller measured it.
			return m_jBossC2Sproxy.BossRaidFPS_NOT( HostID.HostID_Server, RmiContext.SecureReliableSend, fFPS );

		}



		// Get RaidFinish_BREAK, RaidFinish_RESULT Packet

		public bool BossRaidFinish_REQ( bool bSuccess )

		{

			// The sink state is logged only when a sink exists.
			if( m_jEventSink != null ) JLog.WHITE( "BossRaidFinish_REQ\nisConnected: " + m_jEventSink.IsConnected() + "\nAdmin: " + m_jEventSink.IsAdmin() + "\nBattleTitle: " + ( PageBattleTitle.obj != null ) );

			// While the battle title page is open, no finish request is sent and the call reports
			// success.
			if( PageBattleTitle.obj ) return true;



			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;

			// Only a sink that reports admin sends the finish request; other clients return true
			// without sending.
			if( !m_jEventSink.IsAdmin() ) return true;



			// The room UID and raid ID come from static PageRaid state, and the outcome comes from
			// the caller.
			return m_jBossC2Sproxy.BossRaidFinish_REQ( HostID.HostID_Server, RmiContext.SecureReliableSend, PageRaid.roomUID, PageRaid.playRaidID, bSuccess );

		}



		public bool BossRaidRevial_REQ()

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			return m_jBossC2Sproxy.BossRaidRevial_REQ( HostID.HostID_Server, RmiContext.SecureReliableSend );

		}



		public bool TeamSwiftMatchStart_REQ( short sDunID, string strNickTitle, List<short> listParty )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomSetTeam_REQ sDunID " + sDunID.ToString());



			// Packed like BossMatchStart_REQ, with a dungeon ID in place of the boss level and the
			// party list in the buffer.
			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();



			buf.Put( listParty );



			return m_jBossC2Sproxy.TeamSwiftMatchStart_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															Info._nSelectServerID,

															Info.jAccountInfo.m_nAccountUID,

															(short)Info.jAccountInfo.m_sAuthCode,

															sDunID,

															strNickTitle,

															buf );

		}



		public bool TeamSwiftMatchCancel_REQ()

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send TeamSwiftMatchCancel_REQ ");



			// Cancel sends only the server ID and account UID, without the auth code or a buffer.
			return m_jBossC2Sproxy.TeamSwiftMatchCancel_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															Info._nSelectServerID,

															Info.jAccountInfo.m_nAccountUID );

		}



		public bool WantedList_REQ()

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send WantedList_REQ ");



			// An empty buffer is still passed, because the proxy call takes one as its last
			// argument.
			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();



			return m_jBossC2Sproxy.WantedList_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															Info._nSelectServerID,

															Info.jAccountInfo.m_nAccountUID,

															(short)Info.jAccountInfo.m_sAuthCode,

															buf );

		}



		//==========================================================================================================

		// REQ GroupwarRoomSetTeam_REQ

		//==========================================================================================================

		public bool RoomSetTeam_REQ( List<Int16> listParty )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomSetTeam_REQ ");



			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();



			// The party list goes into the buffer unchanged; unlike RoomEnter_REQ, no empty list
			// is substituted for null.
			buf.Put( listParty );



			return m_jBossC2Sproxy.RoomSetTeam_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															Info._nSelectServerID,

															Info.jAccountInfo.m_nAccountUID,

															(short)Info.jAccountInfo.m_sAuthCode,

															buf );

		}



		//==========================================================================================================

		// REQ GroupwarRoomCreate_REQ

		//==========================================================================================================

		public bool RoomCreate_REQ( byte roomType, int wantedID, string roomName, bool bLocked, int requireWarPower, List<Int16> listParty )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;

			

			// The room type byte is cast to GroupWarType only to make the log readable; the raw
			// byte is what gets sent.
			GameDebug.Log("Send RoomSetTeam_REQ roomType " + ( GroupWarType ) roomType + " WantedID " + wantedID );



			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();



			buf.Put( listParty );



			return m_jBossC2Sproxy.RoomCreate_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															Info._nSelectServerID,

															Info.jAccountInfo.m_nAccountUID,

															(short)Info.jAccountInfo.m_sAuthCode,

															roomType,

															wantedID,

															roomName,

															bLocked,

															requireWarPower,

															buf );

		}



		//==========================================================================================================

		// REQ GroupwarRoomInvite_REQ

		//==========================================================================================================

		public bool RoomInvite_REQ(int nRoomUID, long nInviteAccountUID)

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomSetTeam_REQ nRoomUID " + nRoomUID + " nInviteAccountUID " + nInviteAccountUID );



			// Only the room UID and the invitee's account UID are sent, with no server ID or auth
			// code.
			return m_jBossC2Sproxy.RoomInvite_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															nRoomUID,

															nInviteAccountUID );

		}



		//==========================================================================================================

		// REQ GroupwarRoomEnter_REQ

		//==========================================================================================================

		public bool RoomEnter_REQ( short sDunID, string strNickTitle, int nRoomUID, List<Int16> listParty )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("<><><><><><><><><><><><><><><><><><><><>Send RoomEnter_REQ " + sDunID + " RoomUID : " + nRoomUID );



			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();



			// A null party list is replaced by an empty one, so the buffer always holds a list.
			buf.Put( ( null != listParty ) ? listParty : new List<Int16>() );



			return m_jBossC2Sproxy.RoomEnter_REQ(	HostID.HostID_Server,

													RmiContext.SecureReliableSend,

													Info._nSelectServerID,

													Info.jAccountInfo.m_nAccountUID,

													(short)Info.jAccountInfo.m_sAuthCode,

													sDunID,

													strNickTitle,

													nRoomUID,

													buf );

		}



		//==========================================================================================================

		// REQ GroupwarRoomQuickEnter_REQ

		//==========================================================================================================

		public bool RoomQuickEnter_REQ( byte rewardType, List<Int16> listParty )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomQuickEnter_REQ rewardType " + ( GroupWarRewardType ) rewardType );



			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();

			// Null party lists become empty here too, as in RoomEnter_REQ.
			buf.Put( ( null != listParty ) ? listParty : new List<Int16>() );



			return m_jBossC2Sproxy.RoomQuickEnter_REQ( HostID.HostID_Server,

														RmiContext.SecureReliableSend,

														Info._nSelectServerID,

														Info.jAccountInfo.m_nAccountUID,

														(short)Info.jAccountInfo.m_sAuthCode,

														rewardType,

														buf );

		}



		//==========================================================================================================

		// REQ GroupwarRoomStart_REQ

		//==========================================================================================================

		public bool RoomStart_REQ(int nRoomUID, short sDunID)

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomStart_REQ nRoomUID " + nRoomUID + " sDunID " + sDunID );



			// Starting a room sends just the room UID and the dungeon ID.
			return m_jBossC2Sproxy.RoomStart_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															nRoomUID,

															sDunID );

		}



		// REQ GroupwarRoomLeave_NOT

		public bool RoomLeave_NOT(int nRoomUID)

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomLeave_NOT nRoomUID " + nRoomUID ); 



			// Leaving a room needs only the room UID; the other leave calls in this class do not
			// take one.
			return m_jBossC2Sproxy.RoomLeave_NOT(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															nRoomUID );

		}



		//==========================================================================================================

		// REQ GroupwarRoomKick_NOT

		//==========================================================================================================

		public bool RoomKick_C2S_NOT( int nRoomUID, long nKickedAccountID )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log( "Send RoomLeave_NOT nRoomUID " + nRoomUID + " nKickedHostID " + nKickedAccountID );



			// Goes out through the proxy's RoomKick_NOT, naming the kicked player by account ID.
			return m_jBossC2Sproxy.RoomKick_NOT( HostID.HostID_Server,

													RmiContext.SecureReliableSend,

													nRoomUID,

													nKickedAccountID );



		}





		//==========================================================================================================

		// REQ GroupwarRoomLoadingFinish_NOT

		//==========================================================================================================

		public bool RoomLoadingFinish_NOT()

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			// The log stamps the send with Time.realtimeSinceStartup.
			GameDebug.Log("<color='#ffff00'>[Boss] Send RoomAllLoadingFinish_NOT At </color>" + Time.realtimeSinceStartup );



			return m_jBossC2Sproxy.RoomLoadingFinish_NOT( HostID.HostID_Server, RmiContext.SecureReliableSend );

		}



		//==========================================================================================================

		// RoomPing_C2S_NOT

		//==========================================================================================================

		public bool RoomPing_C2S_NOT( long mAccountId, int nPing )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomSelfNetPing_NOT nPing " + nPing);



			// The ping is reported for the account ID passed in, together with the caller's
			// measured value.
			return m_jBossC2Sproxy.RoomPing_NOT(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															mAccountId,

															nPing );

		}



		//==========================================================================================================

		// REQ CGroupwarRoomReadyState_NOT

		//==========================================================================================================

		public bool RoomReadyState_C2S_NOT( long mAccountId, int nState )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send RoomSelfReadyState_NOT nState " + nState);



			return m_jBossC2Sproxy.RoomReadyState_NOT(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															mAccountId,

															nState );

		}



		//==========================================================================================================

		// REQ GroupwarRoomList_REQ

		//==========================================================================================================

		public bool RoomList_REQ(byte rewardType, byte orderType, int pageIndex, int listCount)

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			// The bytes are cast to enums only for the log text; the casts back to byte in the
			// call below leave the values unchanged.
			GameDebug.Log("Send RoomList_REQ rewardType " + ( GroupWarRewardType ) rewardType + " orderType " + ( GroupWarRoomPriority ) orderType + " pageIndex " + pageIndex );



			JEvtSys.JEventBuff buf = new JEvtSys.JEventBuff();



			return m_jBossC2Sproxy.RoomList_REQ(	HostID.HostID_Server,

													RmiContext.SecureReliableSend,

													Info._nSelectServerID,

													Info.jAccountInfo.m_nAccountUID,

													(short)Info.jAccountInfo.m_sAuthCode,

													(byte) rewardType,

													(byte)orderType,

													pageIndex,

													listCount,

													buf );

		}



		//==========================================================================================================

		// REQ CBossC2S::TeamBattleLeave_NOT

		//==========================================================================================================

		public bool TeamBattleLeave_NOT()

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send TeamBattleLeave_NOT ");



			// Stays -1 when no room info is held. Otherwise the stored room UID goes through
			// Convert.ToInt32, which throws OverflowException if the value does not fit an int.
			int nRoomUID = -1;

			if( null != PageTeamRaidRoomInfo.RoomInfo ) nRoomUID = System.Convert.ToInt32( PageTeamRaidRoomInfo.RoomInfo.roomUID ); 



			return m_jBossC2Sproxy.TeamBattleLeave_NOT(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															nRoomUID );

		}



		//==========================================================================================================

		// REQ TeamBattleEnd_REQ

		//==========================================================================================================

		public bool TeamBattleEnd_REQ( bool success, int nStar )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send TeamBattleEnd_REQ success " + ( success ? "True" : "False" ) );



			// Elapsed time is real seconds since Info.battleStartTime, truncated toward zero. For
			// example, a start at 100.0 and a current time of 163.8 send 63.
			return m_jBossC2Sproxy.TeamBattleEnd_REQ(

														HostID.HostID_Server,

														RmiContext.SecureReliableSend,

														success,

														nStar,

														( int ) ( Time.realtimeSinceStartup - Info.battleStartTime ) );

		}





		//==========================================================================================================

		// REQ CGroupwarRoomAddBot_NOT

		//==========================================================================================================

		public bool AddRoomBot_REQ( int nRoomUID )

		{

			if( m_jEventSink == null || !m_jEventSink.IsConnected() || m_jBossC2Sproxy == null ) return false;



			GameDebug.Log("Send AddRoomBot_REQ nRoomUID " + nRoomUID );



			return m_jBossC2Sproxy.AddRoomBot_REQ(

															HostID.HostID_Server,

															RmiContext.SecureReliableSend,

															nRoomUID );

		}



		//==========================================================================================================

		// REQ CBossC2S::BroadCastAuto

		//==========================================================================================================

		public bool BroadCastAuto( long uidAcc, int isAuto)

		{

			// Only the sink is checked here; the peer proxy must already exist, and being
			// connected to the server is not required.
			if( m_jEventSink == null ) return false;

			List<HostID> tempList = new List<HostID>();

			foreach( HostID nMemHostID in m_listMember )

			{

				// The local host is skipped, so the broadcast reaches only the other group
				// members.
				if( nMemHostID == m_jClient.GetLocalHostID() ) continue;



				tempList.Add( nMemHostID );

			}



			// With no other members nothing is sent, and the call reports success.
			if( tempList.Count == 0 )

				return true;



			// Uses a plain reliable send, not the secure variant used for server requests, and
			// logs the number of intended recipients when it fails.
			if( !m_jBossC2Cproxy.BroadCastAuto(tempList.ToArray(), RmiContext.ReliableSend, uidAcc, isAuto) )

			{

				JLog.FATAL( "[P2P] BroadCastAuto to others(" + tempList.Count + ")" );

				return false;

			}



			return true;

		}



		//==========================================================================================================

		// REQ CBossC2C::BroadCastAction

		//==========================================================================================================

		protected override bool _BroadCastAction( HostID[] remotes, RmiContext rc, List<byte> list)

		{

			// Override of the base hook that routes the generic action broadcast through the boss
			// peer proxy.
			return m_jBossC2Cproxy.BroadCastAction( remotes, rc, list );

		}



		// REQ BossC2C::ReportControl

		protected override bool _ReportControl( HostID nHostID, RmiContext rc, string strUIDChar, byte btn, byte angle )

		{

			// Override of the base hook that sends one control report to a single peer through the
			// boss peer proxy.
			return m_jBossC2Cproxy.ReportControl( nHostID, rc, strUIDChar, btn, angle );

		}



		/// <summary>
		/// When a world is loaded, it goes back a scene unless appreciation is complete or a finish
		/// report is delayed; in that case it returns at once, with no shutdown or message. Without
		/// a world, it closes the raid matching page if that page exists, or the top page
		/// otherwise.
		/// </summary>
		static public void HandleAfterLeave()

		{

			if( null != World.single )

			{

				if( World.single.appreciate_complete || World.single.delayingReportFinish ) return;

				else PageMgr.obj.ExcuteCommand( "back_scene" );

			}

			else if( null != PageRaidMatching.obj ) PageMgr.RemoveTop( PageRaidMatching.obj );

			else CommonFun.RemoveTopBreak();

			GameDebug.Log("HandleAfterLeave");

			// Only paths that do not return early reach this point: the singleton's connection is
			// shut down through the coroutine manager, and then a system message is shown.
			CoroutineMgr.single.ShutDownServer( Obj );

			PageMgr.AddSystemMessage(STR.Get("UI21716"),string.Empty,string.Empty,string.Empty);

		}



		/// <summary>
		/// Static heartbeat sequence counter shared by every instance; HeartBeat_NOT alone reads
		/// and advances it.
		/// </summary>
		private static short _tickUID;



		//----------------------------------------------------------------------------------------------------------

	}



}
