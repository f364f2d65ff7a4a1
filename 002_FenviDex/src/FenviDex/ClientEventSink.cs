/*
 * Connects a Proud NetClient's connection and P2P group events to handlers. The handlers track
 * whether the client is connected or still waiting, show a message box or return to the previous
 * scene when a connection fails or drops, and forward member joins and leaves. Joins and leaves go
 * to the guild, boss, PK or default P2P client singleton, chosen by the sink's exact runtime type.
 * Server online and offline state is always written to JP2PClient.Obj, whatever the subclass.
 */
using Nettention.Proud;
using JClass;
using UnityEngine;

namespace FenviDex
{
	public class ClientEventSink
	{ 
		
		/// <summary>
		/// Handlers are assigned with =, not combined, so building a second sink on the same client
		/// replaces this one's callbacks.
		/// </summary>
		public ClientEventSink(NetClient Client)
		{
			m_Client = Client;
			m_Client.JoinServerCompleteHandler = OnJoinServerComplete;
			m_Client.LeaveServerHandler = OnLeaveServer;
			m_Client.P2PMemberJoinHandler = OnP2PMemberJoin;
			m_Client.P2PMemberLeaveHandler = OnP2PMemberLeave;
			m_Client.P2PMemberOfflineHandler = OnP2PMemberOfflineDelegate;
			m_Client.P2PMemberOnlineHandler = OnP2PMemberOnlineDelegate;
			m_Client.ServerOfflineHandler = ServerOfflineDelegate;
			m_Client.ServerOnlineHandler = ServerOnlineDelegate;
			m_Client.ErrorHandler = OnHandleError;
		}
		/// <summary>
		/// IsAdmin is true whenever Info.NewNetBattle is set; otherwise it compares the local host
		/// ID with idAdmin, which other code must assign.
		/// </summary>
		public bool IsAdmin() { return Info.NewNetBattle || idAdmin == m_Client.GetLocalHostID(); }
		public int LocalHostID() { return (int)m_Client.GetLocalHostID(); }
		public bool IsConnected() { return m_IsConnected; }
		public bool IsConnectWating() { return m_IsConnectWaiting; }
		public virtual void OnJoinServerComplete(ErrorInfo info, ByteArray replyFromServer)
		{
			// The waiting flag is cleared on both success and failure, so IsConnectWating turns
			// false even when the connection is refused.
			m_IsConnectWaiting = false;
			if (info.errorType == ErrorType.Ok)
			{
				GameDebug.Log("[P2P] Succeed to connet server. My HostID = " + m_Client.GetLocalHostID());
				m_IsConnected = true;
			}
			else
			{
				GameDebug.LogError("[P2P] Failed to connect server.\n" + info.errorType + " / " + info.detailType);
				if (PageMgr.obj != null)
				{
					// On failure, if a matching page exists, the top page is popped before the
					// confirm box is shown.
					if (PageLenusMatching.obj != null)
					{
						PageMgr.RemoveTop();
					}
					PageMsgBox msg = PageMgr.AddMsgBox();
					msg.SetConfirm(STR.Get("UI24057"), null, false);
				}
			}
		}
		public virtual void OnLeaveServer(ErrorInfo errorInfo)
		{
			m_IsConnected = false;
			GameDebug.LogWarning("[P2P] Leave to  server  " + errorInfo);
			
			// The system message and "back_scene" command happen only while a battle world exists
			// and isAllLoading is still false. Once all players have loaded, for example after
			// PVPFinish_ACK sets the flag, leaving the server only clears m_IsConnected.
			if (null != World.single && JP2PClient.Obj != null && !JP2PClient.Obj.isAllLoading)
			{
				PageMgr.AddSystemMessage(STR.Get("UI21716"), string.Empty, string.Empty, string.Empty);
				PageMgr.obj.ExcuteCommand("back_scene");
			}
		}
		public void OnP2PMemberJoin(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField)
		{
			GameDebug.Log("[P2P] Member(" + memberHostID.ToString() + ") enters this group(" + groupHostID.ToString() + ")\n" + memberCount.ToString() + " of member(s) exists..");

			// GetType() == typeof compares exact types, so a class derived from one of these sinks
			// falls through to the JP2PClient branch.
			if (this.GetType() == typeof(GuildClientEventSink))
			{
				JGuildClient.Obj.AddP2PGroupMemeber(memberHostID);
			}
			else if (this.GetType() == typeof(BossClientEventSink))
			{
				JBossClient.Obj.AddP2PGroupMemeber(memberHostID);
			}
			else if (this.GetType() == typeof(PKClientEventSink))
			{
				JPKClient.Obj.AddP2PGroupMemeber(memberHostID);
			}
			else
			{
				JP2PClient.Obj.AddP2PGroupMemeber(memberHostID);
			}
		}
		public void OnP2PMemberLeave(HostID memberHostID, HostID groupHostID, int memberCount)
		{
			GameDebug.Log("[P2P] Member(" + memberHostID.ToString() + ") leaves this group(" + groupHostID.ToString() + ")\n" + memberCount.ToString() + " of member(s) left..");

			// Uses the same type-to-client mapping as OnP2PMemberJoin, so a member is removed from
			// the same client it was added to.
			if (this.GetType() == typeof(GuildClientEventSink))
			{
				JGuildClient.Obj.RemoveP2PGroupMemeber(memberHostID);
			}
			else if (this.GetType() == typeof(BossClientEventSink))
			{
				JBossClient.Obj.RemoveP2PGroupMemeber(memberHostID);
			}
			else if (this.GetType() == typeof(PKClientEventSink))
			{
				JPKClient.Obj.RemoveP2PGroupMemeber(memberHostID);
			}
			else
			{
				JP2PClient.Obj.RemoveP2PGroupMemeber(memberHostID);
			}
		}
		public void OnP2PMemberOfflineDelegate(RemoteOfflineEventArgs args)
		{
			GameDebug.LogWarning("[P2P] Member(" + args.remoteHostID + ") Offline");
		}
		public void OnP2PMemberOnlineDelegate(RemoteOnlineEventArgs args)
		{
			GameDebug.LogWarning("[P2P] Member(" + args.remoteHostID + ") Online");
		}
		public void ServerOfflineDelegate(RemoteOfflineEventArgs args)
		{
			// Every sink subtype sets JP2PClient's flag here, not the guild, boss or PK client's.
			JP2PClient.Obj.IsServerOffline = true;
			GameDebug.LogWarning("[P2P] Server Offline");
		}
		public void ServerOnlineDelegate(RemoteOnlineEventArgs args)
		{
			JP2PClient.Obj.IsServerOffline = false;
			GameDebug.LogWarning("[P2P] Server Online");
		}

		public void OnHandleError(ErrorInfo errorInfo)
		{
			GameDebug.LogWarning("P2P Error : " + GetType().ToString() + " error comment : " + errorInfo.comment + " errorType : " + errorInfo.errorType);
		}

		public HostID idAdmin;
		public C2C.Proxy m_C2CProxy;
		public NetClient m_Client;

		public bool m_IsConnected;
		/// <summary>
		/// Starts true so IsConnectWating reports waiting from construction until
		/// OnJoinServerComplete runs.
		/// </summary>
		public bool m_IsConnectWaiting = true;
	}
}
