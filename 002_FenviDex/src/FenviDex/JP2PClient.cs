/*
 * Connects a game client to a relay server over a Nettention Proud NetClient and exchanges battle,
 * ping and betting messages with the server and the other group members. Connect builds a fresh
 * NetClient and member list, then calls _SetEventSink to attach proxies and stubs before
 * connecting. FrameMove must then be called repeatedly so the client dispatches incoming messages
 * and sends heartbeats. One member, the admin, is the authority: other members send controls only
 * to the admin, and only the admin broadcasts actions. The PK stub and event sink classes react to
 * PK server messages and connection changes by updating pages and world flags.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Nettention.Proud;
using JEvtSys;
using Random = UnityEngine.Random;
using Path = System.IO.Path;

#endregion


namespace FenviDex
{
	/// <summary>
	/// Subclasses change behaviour through the virtual _SetEventSink, _ReportControl and
	/// _BroadCastAction hooks, and Connect picks a server entry from the exact runtime type.
	/// </summary>
	public class JP2PClient
	{
		#region Vars
		protected string m_strIP = string.Empty;
		protected NetClient m_jClient;
		protected ClientEventSink m_jEventSink;
		protected List<HostID> m_listMember;
		protected UInt16 m_usPort;
		/// <summary>
		/// Obj fills this field only with a base JP2PClient.
		/// </summary>
		static JP2PClient m_jInstance = null;
		C2C.Proxy m_jC2Cproxy = null;
		C2S.Proxy m_jC2Sproxy = null;
		/// <summary>
		/// Upper bound of every ping getter, and the value they return when no NetClient exists.
		/// </summary>
		public static byte MAX_PING_MS = 200;
		/// <summary>
		/// Set by PKAllLoadingFinish_NOT; PKBattleEnd_NOT reads it to choose between showing the
		/// result popup and leaving the battle scene.
		/// </summary>
		public bool isAllLoading;
		/// <summary>
		/// IsConnected reports false while this is true, even when the event sink is connected;
		/// Connect clears it.
		/// </summary>
		public bool IsServerOffline;
		#endregion
		#region Init
		/// <summary>
		/// These defaults are used only when Connect finds no entry in Info._dictOtherServers.
		/// </summary>
		public JP2PClient()
		{
			m_strIP = "203.0.113.10";
			m_usPort = (UInt16)10254;//프라우드넷 서버 포트

		}
		/// <summary>
		/// The finalizer runs Shutdown so a collected client still disconnects and disposes its
		/// NetClient.
		/// </summary>
		~JP2PClient()
		{
			GameDebug.Log("[P2P] <color='#00ff00'>~JP2PClient()</color>");
			Shutdown();
		}
		#endregion
		/// <summary>
		/// Created lazily on first access and kept for the rest of the process.
		/// </summary>
		public static JP2PClient Obj
		{
			get
			{
				if (m_jInstance == null)
				{
					m_jInstance = new JP2PClient();
				}
				return m_jInstance;
			}
		}
		/// <summary>
		/// Returns false only when NetClient.Connect itself refuses the request. A true result
		/// means the request was issued; the join outcome arrives later through the event sink's
		/// OnJoinServerComplete during FrameMove.
		/// </summary>
		public bool Connect()
		{
			// Shutting down first keeps at most one NetClient alive per instance.
			if (m_jClient != null) Shutdown();
			if (Info._dictOtherServers.Count > 0)
			{
				Info.ServerType serverType = Info.ServerType.Max;
				// Exact type comparison: a class derived from JPKClient would fall through to PVP.
				if (GetType() == typeof(JGuildClient))
				{
					serverType = Info.ServerType.GuildWar;
				}
				else if (GetType() == typeof(JBossClient))
				{
					serverType = Info.ServerType.BossRaid;
				}
				else if (GetType() == typeof(JPKClient))
				{
					serverType = Info.ServerType.PK;
				}
				else
				{
					serverType = Info.ServerType.PVP;
				}
				Info.OtherServerInfo _OtherServerInfo = Info.GetOtherServerInfoByID(Info._nSelectServerID, serverType);
				if (_OtherServerInfo != null)
				{
					m_strIP = _OtherServerInfo.IP;
					m_usPort = _OtherServerInfo.Port;
					GameDebug.Log("Set P2PServers : " + m_strIP + " " + m_usPort);
				}
				else
				{
					GameDebug.Log("Error Info._dictP2PServers : " + Info._nSelectServerID);
				}
			}
			// The member list is rebuilt on every connect, so members from an earlier session are
			// dropped.
			m_jClient = new NetClient();
			m_listMember = new List<HostID>();

			// Must follow the NetClient creation, because the sink wraps m_jClient and the proxies
			// and stubs are attached to it.
			_SetEventSink();
			NetConnectionParam cp = new NetConnectionParam();

			// The server rejects the join when this protocol version differs from its own.
			cp.protocolVersion = new Nettention.Proud.Guid();
			cp.protocolVersion.Set(JP2P.Vars.m_Version);

			cp.serverIP = m_strIP;
			cp.serverPort = m_usPort;

			cp.enableAutoConnectionRecovery = true; // 네트워크 연결 끊김 자동 복구 기능 하용

			try
			{
				bool ret = m_jClient.Connect(cp);
				if (ret == false)
				{
					GameDebug.Log("m_jClient.Connect fail)");
					return false;
				}
			}
			catch (Exception e)
			{
				GameDebug.LogError("P2PClient Connect Error : " + e.ToString());
			}
			// Reached whenever Connect did not return false, including after an exception was
			// caught and logged.
			IsServerOffline = false;

			return true;
		}
		/// <summary>
		/// Safe to call repeatedly: the NetClient is disconnected with the UTF-8 comment, disposed
		/// and nulled only once, and the sink flag is cleared so IsConnected returns false right
		/// away.
		/// </summary>
		public void Shutdown(string comment = "Client Shutown Connect")
		{
			GameDebug.Log("[P2P] <color='#00ff00'>Shut Down</color> At : ");
			if (m_jClient != null)
			{
				DisconnectArgs args = new DisconnectArgs();
				args.SetComment(new ByteArray(System.Text.Encoding.UTF8.GetBytes(comment)));
				m_jClient.Disconnect(args);
				m_jClient.Dispose();
				m_jClient = null;
			}
			if (m_jEventSink != null)
			{
				m_jEventSink.m_IsConnected = false;
			}
			// The type name is trimmed for the log line only; for example "FenviDex.JPKClient"
			// becomes "PK".
			string type = this.GetType().ToString();
			if (type.StartsWith("FenviDex.J"))
			{
				type = type.Substring(9);
			}
			if (type.EndsWith("Client"))
			{
				type = type.Substring(0, type.Length - 6);
			}
			GameDebug.Log("<color='#00ff00'>[" + type + "] Shut Down</color> At : ");
		}
		/// <summary>
		/// Subclasses override this to attach their own proxies, stubs and event sink; the base
		/// attaches the general C2S and C2C proxies and the S2C and C2C stubs.
		/// </summary>
		protected virtual void _SetEventSink()
		{
			m_jC2Sproxy = new C2S.Proxy();
			m_jC2Cproxy = new C2C.Proxy();
			m_jEventSink = new ClientEventSink(m_jClient);
			m_jClient.AttachProxy(m_jC2Sproxy);
			m_jClient.AttachProxy(m_jC2Cproxy);
			m_jClient.AttachStub(new S2CStub().stub);
			m_jClient.AttachStub(new C2CStub().stub);
		}
		/// <summary>
		/// Call once per frame; NetClient.FrameMove is where received messages and connection
		/// events reach the stubs and sink.
		/// </summary>
		public void FrameMove()
		{
			if (m_jClient != null)
			{
				m_jClient.FrameMove();
				if (IsConnected() == true)
				{
					// Heartbeats go out only while connected and only when the repeating timer
					// fires, not every frame.
					if (RemainTime.Check(RemainTime.EType.eRpeat_CheckP2PReport))
						HeartBeat_NOT();
				}
			}
		}
		public bool IsConnected()
		{
			if (m_jEventSink == null)
				return false;
			return m_jEventSink.IsConnected() && IsServerOffline == false;
		}
		public bool IsInited()
		{
			return (m_jClient != null);
		}
		public virtual void AddP2PGroupMemeber(HostID nHostID)
		{
			m_listMember.Add(nHostID);
		}
		public virtual void RemoveP2PGroupMemeber(HostID nHostID)
		{
			m_listMember.Remove(nHostID);
		}
		/// <summary>
		/// Reliable round-trip time to the server, clamped to 0..200 ms to fit a byte; for example
		/// 350 ms becomes 200.
		/// </summary>
		public byte GetPing() //나에서 서버 핑
		{
			if (m_jClient == null)
			{
				return MAX_PING_MS;
			}
			return (byte)Mathf.Clamp(m_jClient.GetRecentReliablePingMs(HostID.HostID_Server), 0, MAX_PING_MS);
		}
		int ping = 0;
		int c2sPing = 0;
		public int P2PPing { get { return ping; } set { ping = value; } }
		public int C2SPing { get { return c2sPing; } set { c2sPing = value; } }
		/// <summary>
		/// Sends the given time to every other group member and to the server, all unreliably, so a
		/// lost packet just skips one measurement.
		/// </summary>
		public void SendPingTime(float time)
		{
			foreach (HostID member in m_listMember)
			{
				if (member == m_jClient.GetLocalHostID())
					continue;
				m_jC2Cproxy.SendPingTime(member, RmiContext.UnreliableSend, time);
			}
			m_jC2Sproxy.C2SPingTime(HostID.HostID_Server, RmiContext.UnreliableSend, time);
		}
		/// <summary>
		/// Forwards the received time to every other member using the incoming message's context,
		/// not only to the sender.
		/// </summary>
		public void RecievePingTime(RmiContext rc, float time)
		{
			foreach (HostID member in m_listMember)
			{
				if (member == m_jClient.GetLocalHostID())
					continue;
				m_jC2Cproxy.RecievePingTime(member, rc, time);
			}
		}
		/// <summary>
		/// The admin measures to the last non-local member in the list, and returns 0 when it has
		/// no peer; any other member measures to the admin.
		/// </summary>
		public byte GetPing2Other() //서버를 통한 다른 사람 핑
		{
			if (m_jClient == null)
			{
				return MAX_PING_MS;
			}
			if (this.IsAdmin())
			{
				HostID rmtID = HostID.HostID_None;
				foreach (HostID member in m_listMember)
				{
					if (member == m_jClient.GetLocalHostID())
						continue;

					rmtID = member;
				}
				if (rmtID == HostID.HostID_None)
					return 0;
				return (byte)Mathf.Clamp(m_jClient.GetRecentReliablePingMs(rmtID), 0, MAX_PING_MS);
			}
			// If no admin id has been set, the id passed is HostID_None.
			return (byte)Mathf.Clamp(m_jClient.GetRecentReliablePingMs(m_jEventSink.idAdmin), 0, MAX_PING_MS);
		}
		/// <summary>
		/// Tells the server this client finished loading; the PK server answers with
		/// PKAllLoadingFinish_NOT.
		/// </summary>
		public virtual bool LoadingFinish()
		{
			return m_jC2Sproxy.PVPLoadingFinish_NOT(HostID.HostID_Server, RmiContext.ReliableSend);
		}
		public bool PVP_TestJoin()
		{
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.PVP_TestJoin(HostID.HostID_Server, RmiContext.SecureReliableSend);
		}
		/// <summary>
		/// The account UID, auth code narrowed to Int16, three unit UIDs and the selected server id
		/// make up the match request.
		/// </summary>
		public bool PVPMatchStart(Int64 nUnitUID1, Int64 nUnitUID2, Int64 nUnitUID3)
		{
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.PVPMatchStart(HostID.HostID_Server, RmiContext.SecureReliableSend,
				Info.jAccountInfo.m_nAccountUID, (Int16)Info.jAccountInfo.m_sAuthCode, nUnitUID1, nUnitUID2, nUnitUID3, Info._nSelectServerID);
		}
		public bool PVPLeave()
		{
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.PVPLeave_NOT(HostID.HostID_Server, RmiContext.SecureReliableSend);
		}
		/// <summary>
		/// The last argument is the battle duration in whole seconds, truncated: a real time of
		/// 125.8 with a battle start of 20.3 sends 105.
		/// </summary>
		public bool PVPFinish()
		{
			bool strangeWinner = World.single && World.single.strangeWinner;
			JEventBuff buff = new JEventBuff();
			return m_jC2Sproxy.PVPFinish_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, strangeWinner, buff, (int)(Time.realtimeSinceStartup - Info.battleStartTime));
		}
		public bool PVPBotFinish(bool win)
		{
			JEventBuff buff = new JEventBuff();
			return m_jC2Sproxy.PVPBotFinish_REQ(HostID.HostID_Server, RmiContext.SecureReliableSend, win, buff, (int)(Time.realtimeSinceStartup - Info.battleStartTime));
		}
		public bool CombatBetLogin()
		{
			GameDebug.LogWarning("________CombatBetLogin");
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.BetLogin(HostID.HostID_Server, RmiContext.UnreliableSend,
				Info.jAccountInfo.m_nAccountUID, (Int16)Info.jAccountInfo.m_sAuthCode, Info._nSelectServerID);
		}

		public bool CombatBetQuickMatch(int lvId)
		{
			GameDebug.LogWarning("________CombatBetQuickMatch");
			if (m_jEventSink.IsConnected() == false || m_jC2Cproxy == null)
				return false;
			return m_jC2Sproxy.BetQuickMatch(HostID.HostID_Server, RmiContext.UnreliableSend, lvId);
		}
		public bool CombatBetMatchCancel()
		{
			GameDebug.LogWarning("________CombatBetMatchCancel");
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.BetMatchCancel(HostID.HostID_Server, RmiContext.UnreliableSend);
		}
		public bool CombatBetSetTeam(byte pos, int unitId)
		{
			GameDebug.LogWarning("________CombatBetSetTeam");
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.BetSetTeam(HostID.HostID_Server, RmiContext.UnreliableSend, pos, unitId);
		}
		public bool CombatBetPrepareFinish(int unitId_1, int unitId_2, int unitId_3)
		{
			GameDebug.LogWarning("________CombatBetPrepareFinish");
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.BetPrepareFinish(HostID.HostID_Server, RmiContext.UnreliableSend,unitId_1,unitId_2,unitId_3);
		}
		public bool CombatBetLoadingFinish()
		{
			GameDebug.LogWarning("________CombatBetLoadingFinish");
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.BetLoadingFinish_NOT(HostID.HostID_Server, RmiContext.UnreliableSend);
		}
		public bool CombatBetFinish(bool isDraw, Int64 winnerId)
		{
			GameDebug.LogWarning("________CombatBetFinish_______isDraw____:" + isDraw);
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;
			return m_jC2Sproxy.BetFinish(HostID.HostID_Server, RmiContext.UnreliableSend, isDraw, winnerId, (int)(Time.realtimeSinceStartup - Info.battleStartTime));
		}
		/// <summary>
		/// The int is cast directly to HostID, so it must be an id the server assigned.
		/// </summary>
		public void SetAdminID(int id)
		{
			m_jEventSink.idAdmin = (HostID)id;
		}
		public void SetAdminSelf()
		{
			m_jEventSink.idAdmin = m_jClient.GetLocalHostID();
		}
		public Int32 LocalHostID()
		{
			return m_jEventSink.LocalHostID();
		}
		/// <summary>
		/// Under Info.NewNetBattle every client counts as admin here; ReportControl and
		/// BroadCastAction call the sink's IsAdmin directly and ignore this override.
		/// </summary>
		public bool IsAdmin()
		{
			if (Info.NewNetBattle)
				return true;

			return m_jEventSink.IsAdmin();
		}
		/// <summary>
		/// Only a non-admin sends controls, and only to the admin. If the admin id is not in the
		/// member list, nothing is sent and true is returned.
		/// </summary>
		public bool ReportControl(string strUIDChar, byte btn, byte angle, bool reliable)
		{
			if (m_jEventSink.idAdmin == HostID.HostID_None)
				return false;
			if (m_jEventSink.IsAdmin() == true)
				return false;
			RmiContext rc = reliable == true ? RmiContext.ReliableSend : RmiContext.UnreliableSend;
			foreach (HostID member in m_listMember)
			{
				if (member != m_jEventSink.idAdmin)
					continue;
				if (false == _ReportControl(member, rc, strUIDChar, btn, angle))
				{
					GameDebug.LogError("[P2P] ReportControl : " + member);
					return false;
				}
			}
			return true;
		}
		protected virtual bool _ReportControl(HostID nHostID, RmiContext rc, string strUIDChar, byte btn, byte angle)
		{
			return m_jC2Cproxy.ReportControl(nHostID, rc, strUIDChar, btn, angle);
		}
		/// <summary>
		/// Under NewNetBattle no heartbeat is sent, but success is reported so callers don't treat
		/// it as a failure.
		/// </summary>
		public virtual bool HeartBeat_NOT()
		{
			if (Info.NewNetBattle)
				return true;

			if (m_jEventSink == null)
				return false;
			if (m_jEventSink.IsConnected() == false || m_jC2Sproxy == null)
				return false;

			return m_jC2Sproxy.HeartBeat_NOT(HostID.HostID_Server, RmiContext.SecureReliableSend);
		}
		/// <summary>
		/// Only the admin may broadcast. With no other members there is nothing to send, so it
		/// returns true.
		/// </summary>
		public bool BroadCastAction(List<byte> list, bool reliable)
		{
			if (m_jEventSink == null)
				return false;
			if (m_jEventSink.idAdmin == HostID.HostID_None)
				return false;
			if (m_jEventSink.IsAdmin() == false)
				return false;
			RmiContext rc = reliable == true ? RmiContext.ReliableSend : RmiContext.UnreliableSend;
			List<HostID> listProxy = new List<HostID>();
			foreach (HostID member in m_listMember)
			{
				if (member == m_jClient.GetLocalHostID())
					continue;
				listProxy.Add(member);
			}
			if (listProxy.Count == 0)
				return true;

			if (false == _BroadCastAction(listProxy.ToArray(), rc, list))
			{
				GameDebug.LogError("[P2P] BroadCastAction to others(" + listProxy.Count + ")");
				return false;
			}
			return true;
		}
		protected virtual bool _BroadCastAction(HostID[] remotes, RmiContext rc, List<byte> list)
		{
			return m_jC2Cproxy.BroadCastAction(remotes, rc, list);
		}
		/// <summary>
		/// Unlike BroadCastAction, this sends whether or not this client is admin, but it still
		/// returns false when no event sink exists.
		/// </summary>
		public bool BroadCastAction2(List<byte> list, bool reliable, bool assurance)
		{
			if (m_jEventSink == null)
				return false;
			RmiContext rc = reliable == true ? RmiContext.ReliableSend : RmiContext.UnreliableSend;

			List<HostID> listProxy = new List<HostID>();
			foreach (HostID member in m_listMember)
			{
				if (member == m_jClient.GetLocalHostID())
					continue;
				listProxy.Add(member);
			}
			if (listProxy.Count == 0)
				return true;

			HostID[] arrRmt = listProxy.ToArray();
			
			if (false == _BroadCastAction(arrRmt, rc, list))
			{
				JLog.FATAL("[P2P] BroadCastAction2 to others(" + listProxy.Count + ")");
				return false;
			}
			// With reliable and assurance both requested and Watcher.useAssurance on, the reliable
			// send is followed by unreliable copies, so receivers may get the same action several
			// times.
			if(reliable == true && assurance == true && Watcher.useAssurance == true)
			{//assurance
				// The extra copies are an unreliable send with default settings and a
				// high-priority unencrypted send with relay ratio 0.3.
				_BroadCastAction(arrRmt, RmiContext.UnreliableSend, list);
				RmiContext src = new RmiContext(MessagePriority.High, MessageReliability.Unreliable, EncryptMode.NotEncrypt);
				src.forceRelayThresholdRatio = 0.3d;
				_BroadCastAction(arrRmt, src, list);

				foreach (HostID member in arrRmt)
				{
					// Peers with a direct, non-relayed P2P link also get one more high-priority
					// copy with relay ratio 1.0, each sent to that peer alone.
					NetPeerInfo peerInfo = m_jClient.GetPeerInfo(member);
					if (peerInfo != null && peerInfo.relayedP2P == false)
					{
						RmiContext p2p = new RmiContext(MessagePriority.High, MessageReliability.Unreliable, EncryptMode.NotEncrypt);
						p2p.forceRelayThresholdRatio = 1.0;
						HostID[] remotes = new HostID[] { member };
						_BroadCastAction(remotes, p2p, list);
					}
				}
			}
			return true;
		}
	}
	
}
namespace FenviDex
{
	/// <summary>
	/// Handles server-to-client PK messages; the stub field holds the generated dispatcher these
	/// methods are bound to.
	/// </summary>
	internal class PKS2CStub
	{
		public  PKS2C.Stub stub = new PKS2C.Stub();
		/// <summary>
		/// Each handler returns true to report the message as handled.
		/// </summary>
		public PKS2CStub()
		{
			stub.PKLogin_NOT = new PKS2C.Stub.PKLogin_NOTDelegate(PKLogin_NOT);
			stub.PKSetTeam_ACK = new PKS2C.Stub.PKSetTeam_ACKDelegate(PKSetTeam_ACK);
			stub.PKSetTeam_NOT = new PKS2C.Stub.PKSetTeam_NOTDelegate(PKSetTeam_NOT);
			stub.PKStart_NOT = new PKS2C.Stub.PKStart_NOTDelegate(PKStart_NOT);
			stub.PKLeave_NOT = new PKS2C.Stub.PKLeave_NOTDelegate(PKLeave_NOT);
			stub.PKBattleEnd_NOT = new PKS2C.Stub.PKBattleEnd_NOTDelegate(PKBattleEnd_NOT);
			stub.PKError = new PKS2C.Stub.PKErrorDelegate(PKError);
            stub.PKAllLoadingFinish_NOT = new PKS2C.Stub.PKAllLoadingFinish_NOTDelegate(PKAllLoadingFinish_NOT);
		}

		protected bool PKLogin_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEventBuff jBuff)
		{
			return true;
		}
		/// <summary>
		/// The acknowledgement only closes the waiting page; nRet is not checked.
		/// </summary>
		protected bool PKSetTeam_ACK(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int nRet)
        {
			if (null != PageWaiting.obj)
			{
				PageMgr.RemoveTop(PageWaiting.obj);
			}
			GameDebug.Log("Recv PKSetTeam_ACK");
			return true;
		}
		protected bool PKSetTeam_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEventBuff jBuff)
		{
			return true;
		}
		protected bool PKStart_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, JEventBuff jBuff, Int32 nAdminHostID)
		{
			return true;
		}
		/// <summary>
		/// During a battle, shows a notice and returns to the previous scene. Outside a battle it
		/// closes the matching popup when that popup is on top, and then tells the PK main page
		/// that the opponent left.
		/// </summary>
		protected bool PKLeave_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
		{
			if (null != PageWaiting.obj)
			{
				PageMgr.RemoveTop(PageWaiting.obj);
			}
			GameDebug.Log("Recv PKLeave_NOT");

            if (null != World.single)
            {
                PageMgr.AddSystemMessage(STR.Get("UI1055") + "," + STR.Get("UI21740"), string.Empty, string.Empty, string.Empty);
                PageMgr.obj.ExcuteCommand("back_scene");
            }
            else if (PageMgr.focused.name == "PopupRaidMatching")
			{
				PageMgr.RemoveTop();
            }

            if (null != PagePKMain.obj)
            {
                PagePKMain.obj.OppoLeave();
            }

			return true;
	}
		/// <summary>
		/// Raising both world flags first keeps PKClientEventSink.OnLeaveServer from navigating or
		/// showing its own message when the server disconnects after the result.
		/// </summary>
		protected bool PKBattleEnd_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Int32 ret, bool bSuccess, Int32 star, JEventBuff jBuff)
		{
			if (null != PageWaiting.obj)
			{
				PageMgr.RemoveTop(PageWaiting.obj);
			}
            if (null != World.single)
            {
                World.single.appreciate_complete = true;
                World.single.delayingReportFinish = true;
            }
            GameDebug.Log("Recv PKBattleEnd_ACK Error: " + ret);

			// Only eFRET_OK counts as success; any other code is shown as a message box whose text
			// key is that JError enum name.
			if (ret == (Int32)JEvtSys.JError.eFRET_OK)
            {
                // If all players finished loading, the result popup is shown. Otherwise, while
                // still in the battle world, the client shows a notice, goes back, and shuts the
                // PK client down two seconds later.
                if (true == JPKClient.Obj.isAllLoading)
                {
                    PageBattleTitleNew line = PageMgr.Add("PopupBattleTitleNew") as PageBattleTitleNew;
                    line.SetPKResult(bSuccess);
                }
                else if (null != World.single)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI1055") + "," + STR.Get("UI21740"), string.Empty, string.Empty, string.Empty);
                    PageMgr.obj.ExcuteCommand("back_scene");
                    CoroutineMgr.single.PerformAfterSeconds(2f, () => { JPKClient.Obj.Shutdown(); });
                }
            }
			else
			{
                // Confirming the box runs back_scene.
                PageMsgBox line = PageMgr.AddMsgBox();
				line.SetConfirm(STR.Get(((JEvtSys.JError)ret).ToString()), "back_scene");

			}
			return true;
		}
		/// <summary>
		/// The error code is turned into its JError name and used as the text key; cmd is only
		/// logged.
		/// </summary>
		protected bool PKError(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Int32 cmd, Int32 ret)
        {
            if (null != PageWaiting.obj)
            {
                PageMgr.RemoveTop(PageWaiting.obj);
            }
            GameDebug.LogError("Recv PKError Command | " + cmd + " Error ID | " + ret);
            PageMgr.AddSystemMessage(STR.Get(((JEvtSys.JError)ret).ToString()), string.Empty, string.Empty, string.Empty);
			return true;
		}

		/// <summary>
		/// Besides closing the waiting page, this sets isAllLoading, which PKBattleEnd_NOT checks
		/// later.
		/// </summary>
		protected bool PKAllLoadingFinish_NOT(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext)
		{
			if (null != PageWaiting.obj)
			{
				PageMgr.RemoveTop(PageWaiting.obj);
			}

			if (JPKClient.Obj != null)
			{
				JPKClient.Obj.isAllLoading = true;
			}


			GameDebug.Log("PK Recv All Loadiing from Server");


			return true;
		}
	}

	//내부 통신은 여기에
	internal class PKC2CStub
	{
		/// <summary>
		/// PK peer messages reuse the shared handlers in C2CStub, so PK and regular battles treat
		/// peer controls and actions the same way.
		/// </summary>
		public PKC2C.Stub stub = new PKC2C.Stub();
		public PKC2CStub()
		{
			stub.ReportControl = C2CStub.ReportControl;
			stub.BroadCastAction = C2CStub.BroadCastAction;
			stub.BroadCastAuto = C2CStub.BroadCastAuto;
		}
	}

	/// <summary>
	/// Extends the base sink with PK screen handling for join results and disconnects.
	/// </summary>
	public class PKClientEventSink : ClientEventSink
	{
		public PKClientEventSink(NetClient Client) : base(Client)
        {

        }
		// 서버에 접속하는 데 대한 응답을 받으면 이 함수가 호출된다.
		public override void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
		{
			// The waiting page is closed on success and on failure alike.
			if (PageWaiting.obj)
			{
				PageMgr.RemoveTop(true);
			}
			// On failure m_IsConnected stays as it was, so IsConnected keeps reporting not
			// connected.
			m_IsConnectWaiting = false;
            if (ErrorType.Ok == info.errorType)
            {
                GameDebug.Log("[PK] Succeed to connet server. My HostID = " + m_Client.GetLocalHostID());
                m_IsConnected = true;
            }
            else
            {
                GameDebug.LogError("[PK] Failed to connect server.\n" + info.errorType + " / " + info.detailType);
                // 접속 실패시 PK-> Start UI로 Back
                if (PageMgr.obj != null)
                {
                    // The matching page is removed first so the failure message box appears over
                    // the PK start UI.
                    if (PageLenusMatching.obj != null)
                    {
                        PageMgr.RemoveTop();
                    }
                    PageMsgBox line = PageMgr.AddMsgBox();
                    line.SetConfirm(STR.Get("UI24057"), null);
                }
            }
        }
		// 서버에서 일방통보로 강제 접속해제 메시지가 날아오거나, 클라이언트에서 접속해제를 호출하여 나갈 수 있다.
		public override void OnLeaveServer(ErrorInfo errorInfo)
		{
			GameDebug.Log("[PK] <color='#ffffff'>OnLeaveServer.</color>");
			// Cleared first so IsConnected turns false even on the early-return path.
			m_IsConnected = false;
            // Inside a battle the client goes back only when neither result flag is set; after
            // PKBattleEnd_NOT has set them, it returns without navigating or showing a message.
            if (null != World.single)
            {
                //클라이언트가 이탈할 경우는 제외
                if (true != World.single.appreciate_complete && false == World.single.delayingReportFinish)
                {   //앱 통신 종료 및 슬레이브 결과창이 뜨지 않은 경우에만 되돌아감.
                    //정상 종료시 빽션 처리 하지 않음.
                    PageMgr.obj.ExcuteCommand("back_scene");
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Outside a battle, the top page is removed before the disconnect notice is shown.
                CommonFun.RemoveTopBreak();
            }

            // 에러메세지 호출
            PageMgr.AddSystemMessage(STR.Get("UI21716"), string.Empty, string.Empty, string.Empty);
		}
	}
}
