/*
 * Closes the client TCP socket and decides which outgoing request events show a loading indicator.
 * SocketClose always leaves m_bConnect false and, on both its normal and exception paths, nulls
 * m_socClient, so later code can test for null to know a new socket is needed. CheckShowIndicator
 * treats its listed request IDs as silent and every other ID as indicator-worthy.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using JClass;
using JEvtSys;
using LitJson;
using UtilSys;
using Nettention.Proud;
namespace FenviDex
{
	//****************************************************************************************
	// 클라이언트
	//****************************************************************************************
	partial class JNetClient : JEvtMapper
	{
		public static int TimeOfCloseScocket = 5;

		//---------------------------------------------------------------------------------------
		// 클라이언트 소켓을 닫는다
		//---------------------------------------------------------------------------------------
		protected void SocketClose()
		{
			try
			{
				if (m_socClient != null)
				{
					// Shutdown is called only on a connected socket, since shutting down an
					// unconnected one raises a SocketException; Close still runs in either case.
					if (m_socClient.Connected)
						m_socClient.Shutdown(System.Net.Sockets.SocketShutdown.Both);
					m_socClient.Close();
					m_socClient = null;
					GameDebug.Log("JTCPServer SocketClose ");
				}
			}
			catch (Exception e)
			{
				GameDebug.LogError("JTCPServer SocketClose Exception : " + e.ToString());
				// The field is nulled even after an exception, so a failed close never leaves a
				// half-closed socket referenced.
				m_socClient = null;
			}

			// Reached on every path, including when m_socClient was already null.
			m_bConnect = false;
		}

		//------------------------------------------------------------------
		//  이벤트 보일지 결정
		//------------------------------------------------------------------
		private bool CheckShowIndicator(EEventID eventID)
		{
			// Any event ID not listed, including newly added ones, falls to default and shows the
			// indicator.
			switch (eventID)
			{
				// 아래에 리스트에 있는 이벤트에 대해서는 인디케이터를 보여주지 않는다.
				case EEventID.eStory_Update_REQ:
				case EEventID.eAccountSkill_LevelUp_REQ:
				case EEventID.eAccountNickCreate_REQ:
				case EEventID.eChargeCubicStart_REQ:
				case EEventID.eChargeCubicFinish_REQ:
				case EEventID.eChargeGrowthPackStart_REQ:
				case EEventID.eChargeGrowthPackFinish_REQ:
				case EEventID.LJQuestGetInfo_C2S:
				case EEventID.LJQuestGetAward_C2S:
				case EEventID.LJQuestGuide_C2S:
				case EEventID.eTopbarNewCheck_REQ:
				case EEventID.eEventRead_REQ:
				case EEventID.eAccountLogin_REQ:
				case EEventID.eArenaList_REQ:
				case EEventID.eDynamicDataUpdate_REQ:
				case EEventID.ePostList_REQ:
				case EEventID.eMineRobHistoryGet_REQ:
				case EEventID.eLenusList_REQ:
				case EEventID.eQuestList_REQ:
				case EEventID.eShopList_REQ:
				case EEventID.eFrontADList_REQ:
				case EEventID.LJGemstoneGetBagDetail_C2S:
				case EEventID.LJLabyrinthGetInfo_C2S:
					return false;
				default: return true;
			}
		}
	}
}
