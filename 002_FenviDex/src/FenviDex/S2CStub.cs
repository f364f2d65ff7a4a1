/*
 * Routes server-to-client RPCs for the PVP and betting flows into game state and pages. A match
 * result parses the participant list and marks the matching page complete. A finish message
 * applies the league, score and win streak, then either shows a reward popup and stops the battle
 * units, or unwinds pages to the root. Loading-finished notices set JP2PClient.Obj.isAllLoading,
 * which OnLeaveServer reads to decide whether a disconnect aborts the scene. Several bet handlers
 * only return true.
 */
using System;
using UnityEngine;
using Nettention.Proud;
using JClass;
using ContainerSys;
using JEvtSys;

namespace FenviDex
{
	#region S2CStub
	class S2CStub
	{
		public S2C.Stub stub = new S2C.Stub();

		public S2CStub()
		{
			// Each handler is bound through an explicit delegate constructor; for S2CPingTime,
			// overload resolution picks whichever of the two overloads matches
			// S2CPingTimeDelegate's signature.
			stub.PVPMatchResult = new S2C.Stub.PVPMatchResultDelegate(PVPMatchResult);
			stub.PVPFinish_ACK = new S2C.Stub.PVPFinish_ACKDelegate(PVPFinish_ACK);
			stub.PVPAllLoadingFinish_NOT = new S2C.Stub.PVPAllLoadingFinish_NOTDelegate(PVPAllLoadingFinish_NOT);
			stub.S2CPingTime = new S2C.Stub.S2CPingTimeDelegate(S2CPingTime);
			stub.BetLogin_ACK = new S2C.Stub.BetLogin_ACKDelegate(BetLogin_ACK);
			stub.BetError_ACK = new S2C.Stub.BetError_ACKDelegate(BetError_ACK);
			stub.BetMatch_ACK = new S2C.Stub.BetMatch_ACKDelegate(BetMatch_ACK);
			stub.BetBeginMatching_ACK = new S2C.Stub.BetBeginMatching_ACKDelegate(BetBeginMatching_ACK);
			stub.BetMatch_Cancel_ACK = new S2C.Stub.BetMatch_Cancel_ACKDelegate(BetMatch_Cancel_ACK);
			stub.BetSetTeam_ACK = new S2C.Stub.BetSetTeam_ACKDelegate(BetSetTeam_ACK);
			stub.BetBeginPrepare_ACK = new S2C.Stub.BetBeginPrepare_ACKDelegate(BetBeginPrepare_ACK);
			stub.BetPrepareFinish_ACK = new S2C.Stub.BetPrepareFinish_ACKDelegate(BetPrepareFinish_ACK);
			stub.BetAllLoadingFinish_NOT = new S2C.Stub.BetAllLoadingFinish_NOTDelegate(BetAllLoadingFinish_NOT);
			stub.BetFinish_ACK = new S2C.Stub.BetFinish_ACKDelegate(BetFinish_ACK);
			stub.BetTakeoff = new S2C.Stub.BetTakeoffDelegate(BetTakeoff);
			stub.BetLeava = new S2C.Stub.BetLeavaDelegate(BetLeava);
		}

		protected bool S2CPingTime(HostID remote, RmiContext rmiContext, float time)
		{
			// Same formula as the peer ping: elapsed seconds times 500, so 0.2 s gives 100, stored
			// as the client-to-server ping.
			JP2PClient.Obj.C2SPing = (int)((Time.realtimeSinceStartup - time) * 500);
			return true;
		}

		protected bool PVPAllLoadingFinish_NOT(HostID remote, RmiContext rmiContext)
		{
			if (JP2PClient.Obj != null)
			{
				JP2PClient.Obj.isAllLoading = true;
			}
			GameDebug.Log("Recv All Loadiing from Server");
			return true;
		}

		protected bool PVPFinish_ACK(HostID remote, RmiContext rmiContext, bool bSuccess, bool bWin, byte byLeague, int nScore)
		{
			if (null != PageWaiting.obj)
			{
				PageMgr.OperateWattingPage(false);
			}

			if (null != World.single)
			{
				World.single.appreciate_complete = true;
				World.single.delayingReportFinish = true;
			}

			if (PageLoading.obj)
			{
				PageLoading.obj.callback_func = null;
			}

			// Setting isAllLoading here means a server disconnect after the match ends does not
			// trigger "back_scene" in OnLeaveServer.
			JP2PClient.Obj.isAllLoading = true;

			// The win stack and score change are read before the stored rank info is overwritten.
			// For example, with streak 7 and score 1000, a win at nScore 1030 gives a stack of 5
			// (capped), a change of 30, and the streak then becomes 8.
			int nWinStack = 0;
			if (bWin)
				nWinStack = Mathf.Min(Info.lenusMyRankInfo.m_byStreakWin, 5);

			int nChangeScore = nScore - Info.lenusMyRankInfo.m_nScore;
			GameDebug.Log("[PVP] <color='#00ff00'>Finish Recv..</color> " + (bWin ? "Win" : "Lose"));
			#region 리그스코어적용
			Info.lenusMyRankInfo.m_byLeague = byLeague;
			Info.lenusMyRankInfo.m_nScore = nScore;

			if (bWin)
			{
				Info.lenusMyRankInfo.m_byStreakWin++;
			}
			else
			{
				Info.lenusMyRankInfo.m_byStreakWin = 0;
			}
			#endregion
			if (World.single != null)
			{
				PageBattleTitleNew popup = PageMgr.Add("PopupBattleTitleNew") as PageBattleTitleNew;
				if (Info.lenusMachingInfo.m_listUnitList.Units.Count > 0)
				{
				}
				JUnitInfo petInfo = new JUnitInfo();
				petInfo.m_sUnitID = Info.lenusMachingInfo.m_UnitId;
				// The opponent's column reuses the negated change, so a +30 result shows -30 for
				// them; their streak bonus is shown only when the local player lost, capped at 5.
				popup.SetLenusRewardEx(
					bWin,
					Info.GetCurrentLeaderInfo(),
					nChangeScore,
					nWinStack,
					Info.jAccountInfo.m_strNick,
					petInfo,
					-nChangeScore,
					bWin ? 0 : Mathf.Min(Info.lenusMachingInfo.m_byStreakWin, 5),
					Info.lenusMachingInfo.m_strNick,
					Info.lenusMachingInfo.m_sAccountLv,
					null
				);

				//필드클리어
				UnitBattle[] Losers = bWin ? World.single.enemies : World.single.heroes;
				UnitBattle[] Winners = bWin ? World.single.heroes : World.single.enemies;

				// do/while(false) runs once, so break simply skips the block when the array is
				// null.
				do
				{
					if (Losers == null) break;
					foreach (UnitBattle e in Losers)
					{
						if (!e) continue;
						e.mustMoving = false;
						e.btnState = UnitBattle.ButtonState.None;
						e.FinalizeEffectForLoser();
						break;
					}
				} while (false);

				do
				{
					if (Winners == null) break;
					foreach (UnitBattle e in Winners)
					{
						// Unity object truthiness skips null or destroyed units; every remaining
						// winner stops moving and loses its button state.
						if (!e) continue;
						e.mustMoving = false;
						e.btnState = UnitBattle.ButtonState.None;
					}
				} while (false);
			}
			else
			{
				// Without a battle world, pages are popped until only the root remains, then the
				// Lenus page is refreshed if open.
				while (!PageMgr.onlyRootPage)
				{
					PageMgr.RemoveTop(true);
				}
				if (PageLenus.obj)
				{
					PageLenus.obj.RefreshLenusInfo();
				}
				PageMgr.AddSystemMessage("UI1055", string.Empty, string.Empty, string.Empty);
				MusicContainer.single.Play("quantum");
			}
			// Runs on both branches, so the leaderboard receives the new score whether or not a
			// battle world existed.
			Info.SubmitScoreLeaderBoard(nScore);
			return true;
		}

		protected bool PVPMatchResult(HostID remote, RmiContext rmiContext, bool bSuccess, int nRoomUID, JEvtSys.JEventBuff jTargetInfoBuff, int nAdminHostID, bool bBotMatch, int nRemainTimeSec)
		{
			if (null != PageWaiting.obj)
			{
				PageMgr.OperateWattingPage(false);
			}

			GameDebug.Log("<color='#ffff00'>[P2P] Recv match result</color>" + (bBotMatch ? " It's Bot!'" : string.Empty));

			// A positive remaining time means matching is not open. The seconds are stored, the
			// matching page is closed only if it is focused, and no match data is read.
			if (nRemainTimeSec > 0)
			{
				Info.lenusRemainOpenSec = nRemainTimeSec;
				if (PageMgr.focused == PageLenusMatching.obj)
				{
					PageMgr.RemoveTop();
				}
				PageMgr.AddSystemMessage("UI0831", string.Empty, string.Empty, string.Empty);
				return true;
			}
			if (null == PageLenusMatching.obj)
			{
				return true;
			}

			if (!bSuccess)
			{
				PageLenusMatching.obj.failed = STR.Get("UI0470");
				return true;
			}

			JP2PClient.Obj.SetAdminID(nAdminHostID);

			Info.isBotPVP = bBotMatch;

			// Reset first, so if the buffer holds no other account the opponent info is a fresh
			// empty object rather than the previous match's.
			Info.lenusMachingInfo = new JPVPUserInfo();

			// True at once for bot matches; otherwise it stays false until PVPAllLoadingFinish_NOT
			// sets it.
			JP2PClient.Obj.isAllLoading = bBotMatch;

			// The buffer holds an Int16 count followed by that many JPVPUserInfo records. The
			// entry matching the local account UID becomes lenusSelfInfo; any other entry
			// overwrites lenusMachingInfo, so with several opponents the last one is kept.
			Int16 nSize = 0;
			jTargetInfoBuff.Get(ref nSize);
			for (int i = 0; i < nSize; i++)
			{
				JPVPUserInfo jUserInfo = new JPVPUserInfo();
				jTargetInfoBuff.Get(ref jUserInfo);
				if (Info.jAccountInfo.m_nAccountUID == jUserInfo.m_nAccountUID)
				{
					Info.lenusSelfInfo = jUserInfo;
				}
				else
				{
					Info.lenusMachingInfo = jUserInfo;
				}
				GameDebug.Log(jUserInfo.log);
			}

			PageLenusMatching.obj.complete_matching = true;
			return true;
		}

		protected bool S2CPingTime(HostID remote, RmiContext rmiContext)
		{
			return true;
		}

		protected bool BetLogin_ACK(HostID remote, RmiContext rmiContext, JEventBuff buff)
		{

			return true;
		}

		protected bool BetMatch_ACK(HostID remote, RmiContext rmiContext, JEventBuff buff)
		{
			return true;
		}
		protected bool BetError_ACK(HostID remote, RmiContext rmiContext, int error, string info)
		{
			if (PageWaiting.obj != null)
			{
				PageMgr.OperateWattingPage(false);
			}
			// The integer is cast to JError and its enum name is used both in the log and as the
			// string key passed to STR.Get.
			GameDebug.LogWarning("________BetError_ACK ____" + ((JEvtSys.JError)error).ToString());
			PageMgr.AddSystemMessage(STR.Get(((JEvtSys.JError)error).ToString()), string.Empty, string.Empty, string.Empty);
			return true;
		}

		protected bool BetBeginMatching_ACK(HostID remote, RmiContext rmiContext, int error)
		{
			GameDebug.LogWarning("________BetBeginMatching_ACK");
			if (PageWaiting.obj != null)
			{
				PageMgr.OperateWattingPage(false);
			}
			// Zero means success and opens the combat matching popup; any other code is shown raw
			// in a system message.
			if (error == 0)
			{
				PageMgr.Add("PopupComBatMatching");
			}
			else
			{
				PageMgr.AddSystemMessage("当前错误：" + error, string.Empty, string.Empty, string.Empty);
			}
			return true;
		}

		protected bool BetMatch_Cancel_ACK(HostID remote, RmiContext rmiContext, int error)
		{
			return true;
		}

		protected bool BetSetTeam_ACK(HostID remote, RmiContext rmiContext, long accountId, int pos, int unitId)
		{

			return true;
		}

		protected bool BetBeginPrepare_ACK(HostID remote, RmiContext rmiContext, long accountId)
		{

			return true;
		}

		protected bool BetPrepareFinish_ACK(HostID remote, RmiContext rmiContext, JEventBuff buff)
		{

			return true;

		}

		protected bool BetAllLoadingFinish_NOT(HostID remote, RmiContext rmiContext)
		{

			GameDebug.LogWarning("________BetAllLoadingFinish_NOT");
			if (PageWaiting.obj != null)
			{
				PageMgr.OperateWattingPage(false);
			}
			// Shares the isAllLoading flag with the PVP flow, so OnLeaveServer treats a bet match
			// the same way once loading has finished.
			JP2PClient.Obj.isAllLoading = true;
			return true;
		}

		protected bool BetFinish_ACK(HostID remote, RmiContext rmiContext, JEventBuff buff)
		{

			return true;
		}

		protected bool BetTakeoff(HostID remote, RmiContext rmiContext, int moneyType, int value)
		{
			if (PageWaiting.obj != null)
			{
				PageMgr.OperateWattingPage(false);
			}
			// The money type and value are packed into a JMoneyInfo and added to the account with
			// InsertMoney's second argument false.
			JMoneyInfo jInfo = ConfigMgrHelper.PackageJMoneyInfoByTypeAndValue(moneyType, value);
			GameDebug.Log(string.Format("BetTakeoff____Type:{0}_________value:{1};", ((JClass.EMoneyType)moneyType).ToString(), value.ToString()));
			Info.jAccountInfo.InsertMoney(jInfo, false);
			return true;
		}

		protected bool BetLeava(HostID remote, RmiContext rmiContext, long accountId)
		{
			return true;
		}


	}
	#endregion

}
