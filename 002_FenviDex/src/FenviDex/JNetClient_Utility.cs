/*
 * Keeps the connection state for a socket client: endpoint, socket, worker thread, two event
 * queues and a lock object. Construction picks an endpoint and then starts a thread running Loop.
 * EnterContentsGate sends an account with no nickname to the nickname popup. Otherwise it loads
 * the gate scene, seeds the account's timers and sends a batch of requests. It also re-arms
 * FirstConnectChatSever, so the chat client connects again after each gate entry.
 */
using JEvtSys;
using Proto;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using UtilSys;
using ClientStage;

namespace FenviDex
{
	internal partial class JNetClient : JEvtMapper
	{
		private int test;

		private static JNetClient m_jInstance;

		public short m_nVersion = -1;

		protected bool m_bLoopRun = true;

		protected Dictionary<short, byte> m_dictQuestComList = new Dictionary<short, byte>();

		protected bool m_bConnect;

		protected bool m_bShowEvtLog;

		protected IPEndPoint m_ipEndPoint;

		protected Socket m_socClient;

		private DateTime TimeToCloeseSocket;

		protected Thread m_thLoop;

		protected AutoResetEvent m_evtConnect = new AutoResetEvent(false);

		protected object m_lockObject = new object();

		protected XNet.Libs.Net.MessageQueue<JEvent> m_queProcess = new XNet.Libs.Net.MessageQueue<JEvent>();

		protected XNet.Libs.Net.MessageQueue<JEvent> m_queReceiveEvt = new XNet.Libs.Net.MessageQueue<JEvent>();

		protected JShort m_sAuthCode = (JShort)(short)0;

		protected HashSet<EEventID> m_setSendFailed = new HashSet<EEventID>();

		protected string m_strIP = "203.0.113.10";

		protected AddressFamily m_addressfamily = AddressFamily.InterNetwork;

		protected ushort m_usPort = 9996;

		public Page pageWating;

		public PageMsgBox errorTip;

		private bool isFirstConnectChat = true;

		private JEvent curHandleEvt;

		private int eventNumber;

		private bool isCanSendMsg = true;

		private long LastCostTime = -1L;

		/// <summary>
		/// Field initializers have already run here, so the queues and lock exist before the thread
		/// starts.
		/// </summary>
		private JNetClient()
		{
			// With a server list, SetRandomServerSelect does the choosing. Without one, getIPType
			// turns the fixed IP and port into address text and sets the address family.
			// IPAddress.Parse throws a FormatException if that text is not a valid address.
			if (Info.listServers.Count > 0)
			{
				this.SetRandomServerSelect();
			}
			else
			{
				string text = string.Empty;
				PlatformInterface.Instance.getIPType(this.m_strIP, this.m_usPort.ToString(), out text, out this.m_addressfamily);
				System.Net.IPAddress address = System.Net.IPAddress.Parse(text);
				this.m_ipEndPoint = new IPEndPoint(address, (int)this.m_usPort);
			}
			// The endpoint is set before Loop starts running. IsBackground is left unset, so this
			// is a foreground thread.
			this.m_thLoop = new Thread(new ThreadStart(this.Loop));
			this.m_thLoop.Name = "JNetClient";
			this.m_thLoop.Start();
		}

		public void BillingTracking(string strProductID, string strTranID)
		{
		}

		/// <summary>
		/// Logs the nickname and always loads the CreateAccount scene, with no condition checked.
		/// </summary>
		public void CheckTutorialAndEnterContentsGate()
		{
			GameDebug.Log("Your nickname is <color=#ffff00>'" + Info.jAccountInfo.m_strNick + "'</color>");
			PageMgr.LoadScene("CreateAccount", string.Empty);
		}

		public void EnterContentsGate()
		{
			// An empty or null nickname marks the account as new and opens the nickname popup, and
			// no requests are sent.
			if (string.IsNullOrEmpty(Info.jAccountInfo.m_strNick))
			{
				PageMgr.IsNewAccount = true;
				PageMgr.Add("PopupInputNick");
			}
			else
			{
				PageMgr.IsFirstLoadGateSence = true;
				PageMgr.LoadScene(PageMgr.GateScene, string.Empty);
				if (Info.jAccountInfo != null)
				{
					Info.labyrinthProg.SetUpdate(Info.jAccountInfo.m_jLabyUpdateInfo);
					PageLevelUp.InitAccountLv(Info.accountLv);
					RemainTime.InitRepeatTpye();
					// Each timer is seeded from its remaining-seconds field on the account info.
					Info.jAccountInfo.SetGogiRemainTime(Info.jAccountInfo.m_nGogiRemainSec);
					Info.jAccountInfo.SetBlackMarketRemainTime(Info.jAccountInfo.m_nBlackmarketRemainSec);
					Info.jAccountInfo.SetFreeGoldRemainTime(Info.jAccountInfo.m_nFreeGoldRemainSec);
					Info.jAccountInfo.SetFreeCubicRemainTime(Info.jAccountInfo.m_nFreeCubicRemainSec);
					Info.jAccountInfo.SetSkillPointRemainTime(Info.jAccountInfo.m_nSkillPointRemainSec);
					// The gem bag request is sent only when function type 11 is open.
					if (ConfigMgrHelper.IsFuncOpenByType(11))
					{
						JNetClient.Obj.RequestGemBagInfo_REQ();
					}
					this.TopbarNewCheck_REQ();
					JNetClient.Obj.ExclusiveInfo_REQ();
					JNetClient.Obj.GetEquipList_REQ();
					JNetClient.Obj.EquipStarsInfo_REQ();
					this.GetFriendRequestInfos_C2S();
					JNetClient.Obj.GuildList_REQ();
					JNetClient.Obj.GetStrongestForce_REQ();
					this.RequestDailySignInfo();
					GameDebug.Log("------------ EnterContentsGate GetTroopInfo_C2S");
					JNetClient.Obj.GetTroopInfo_C2S(false);
					// Blood team data is requested only for a positive BloodTeamId, and
					// isUpdateData is flagged before the request goes out.
					if (Info.jAccountInfo != null && Info.jAccountInfo.BloodTeamId > 0)
					{
						Info.jBloodBrotherInfo.isUpdateData = true;
						JNetClient.Obj.GetBloodTeamInfos_C2S();
					}
					JNetClient.Obj.RequestTop100AvgLv_REQ();
					JNetClient.Obj.RequestFigtTourInfo();
					PageActivity.requestData = 0;
					// Resetting this lets the next FirstConnectChatSever call connect the chat
					// client again.
					this.isFirstConnectChat = true;
					JNetClient.Obj.RequestNewActivityList();
				}
				PlayerSettingAccount.DeleteKey("CheckRestPoint");
			}
		}

		/// <summary>
		/// Connects the chat client only while the flag is set, then clears it. Later calls only
		/// log until EnterContentsGate sets the flag again.
		/// </summary>
		public void FirstConnectChatSever()
		{
			if (this.isFirstConnectChat)
			{
				GameDebug.Log("FirstConnectChatSever--------isFirstConnectChat is true");
				JChatClient.Obj.Connect();
				this.isFirstConnectChat = false;
			}
			else
			{
				GameDebug.Log("FirstConnectChatSever--------isFirstConnectChat is false");
			}
		}

		/// <summary>
		/// Hides the home page UI only when a PageHome instance exists, and does nothing more.
		/// </summary>
		public void StartTutorialBattle()
		{
			if (PageHome.obj != null)
			{
				PageHome.obj.HideAllUI();
			}
		}
	}
}
