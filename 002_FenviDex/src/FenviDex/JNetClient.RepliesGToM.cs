/*
 * Applies server replies for guild, guild war, helper, item, labyrinth, leader, Lenus, mine and
 * post requests to the client's cached state and open pages. Every handler first checks
 * jEvt.IsOK(). It then reads its payload, either through chained Get calls whose order must match
 * the sender's field order or through a message type's Deserialize. The values are written into
 * shared static state such as Info, Info.jAccountInfo and ConfigMgrHelper, and then any open page
 * is refreshed through its static obj or Instance field. Every handler returns jEvt.m_eRetValue
 * whether or not it succeeded, so errors are reported to the caller unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UtilSys;
using JEvtSys;
using Proto;
using FastBuf;
using JClass;
using JDict;

namespace FenviDex
{
	internal partial class JNetClient : JEvtMapper
	{

		/// <summary>
		/// Reads the new guild exp and then the new guild level, applies them to the cached guild
		/// and refreshes the guild info page. It then closes the top page and shows message UI0324.
		/// PageGuildInfo.obj is used without a null check, so this reply expects that page to be
		/// open.
		/// </summary>
		protected JError OnGuildLvUp_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int nGuildExpNew = 0;
				byte byGuildLvNew = 0;
				// Get returns the reader, so fields chain; the wire order here is an int followed
				// by a byte.
				jEvt.Read().Get(ref nGuildExpNew).Get(ref byGuildLvNew);

				Info.myGuild.GuildLevelup(nGuildExpNew, byGuildLvNew);

				PageGuildInfo.obj.RefreshGuildInfo();

				PageMgr.RemoveTop();
				PageMgr.AddSystemMessage("UI0324", string.Empty, string.Empty, string.Empty);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Shows UI0337 and closes the post-send page only when it exists and is the focused page,
		/// so any other page on top is left open.
		/// </summary>
		protected JError OnGuildMailSend_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				PageMgr.AddSystemMessage("UI0337", string.Empty, string.Empty, string.Empty);

				if (PagePostSend.obj != null && PageMgr.focused == PagePostSend.obj)
					PageMgr.RemoveTop(PagePostSend.obj);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// The server sends only the new master's UID, and the role swap is rebuilt locally: grade
		/// 1 is the master and grade 2 is given to the previous master. For example, if the local
		/// account has grade 1 and delegates to a member with grade 3, the local entry becomes 2
		/// and the member becomes 1. A UID missing from dicUser is skipped by TryGetValue.
		/// </summary>
		protected JError OnGuildMasterDelegate_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				long n64NewGuildMaster = -1;
				jEvt.Read().Get(ref n64NewGuildMaster);

				// 저장 전 백업
				List<KeyValuePair<long, JGuildUserInfo>> beforeChgList =
					new List<KeyValuePair<long, JGuildUserInfo>>(Info.myGuild.dicUser);

				// 기존 유저 마스터 권한 변경
				JGuildUserInfo oldUser = null; 
				// The local account is the one that delegated, so its entry is demoted only if it
				// currently holds grade 1.
				if (Info.myGuild.dicUser.TryGetValue(Info.jAccountInfo.m_nAccountUID, out oldUser))
				{
					if (oldUser != null && oldUser.m_byGrade == 1)
						oldUser.m_byGrade = 2;
				}

				// 변경할 유저 마스터 권한 변경
				JGuildUserInfo chgUser = null;
				// Promotes the received UID only if that member is present in the cached member
				// dictionary.
				if (Info.myGuild.dicUser.TryGetValue(n64NewGuildMaster, out chgUser))
				{
					if (chgUser != null && chgUser.m_byGrade != 1)
						chgUser.m_byGrade = 1;
				}

				// 플레이어 정보 권한 변경
				Info.myGuild.m_infoGuild.m_byGrade = 2;

				// Reopens manage tab 0 so the page redraws with the changed grades; this is
				// skipped when the page is not open.
				if (PageGuildInfo.obj != null)
					PageGuildInfo.obj.ChangeTab_Manage(0);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// The reply carries no notice text. The new notice is copied from the notice-change page's
		/// newNotice, so that page must still exist when the reply arrives.
		/// </summary>
		protected JError OnGuildNotice_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Info.myGuild.guildNotice = PageGuildNoticeChange.obj.newNotice;

				// Closes the page only after its value has been copied above.
				PageMgr.RemoveTop();

				PageGuildInfo.obj.RefreshGuildInfo();
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Passes the received recommendation list straight to the guild info page, including when
		/// the list is empty.
		/// </summary>
		protected JError OnGuildSearch_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JGuildRecommendInfo> JrecommendList = new List<JGuildRecommendInfo>();
				jEvt.Read().Get(ref JrecommendList);

				PageGuildInfo.obj.OnGuildSearckACK(JrecommendList);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Reads one byte, the chosen guild skill index, and stores it as the current skill. The
		/// blacksmith page's next-open skill is refreshed before its skill list.
		/// </summary>
		protected JError OnGuildSkillIdxSel_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte byCompensation = 0;
				jEvt.Read().Get(ref byCompensation);

				Info.myGuild.curSkill = byCompensation;

				PageGuildBlackSmith.obj.RefreshNextOpenSkill();
				PageGuildBlackSmith.obj.RefreshSkillList();

				// Closes the skill info popup only when it is the focused page, then shows UI0340.
				if (PageMgr.focused == PageGuildSkillInfo.obj)
					PageMgr.RemoveTop();

				PageMgr.AddSystemMessage("UI0340", string.Empty, string.Empty, string.Empty);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// After leaving the guild, requests a fresh guild list from the game server and notifies
		/// the chat client, so both connections reflect the withdrawal. No local guild state is
		/// cleared here.
		/// </summary>
		protected JError OnGuildWithdrawal_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Obj.GuildList_REQ();
				JDRChatClient.single.GuildWithdrawal_REQ();
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnGWarDonateList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JGWarDonateInfo> listDonate = new List<JGWarDonateInfo>();
				byte byMyDonate = 0;
				// Wire order is the donation list followed by the local player's own donation
				// byte.
				jEvt.Read().Get(ref listDonate).Get(ref byMyDonate);

				if (PageGuildWarBuffConfirm.obj)
					PageGuildWarBuffConfirm.obj.SetInfo(byMyDonate, listDonate);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Reads job class, grade and a guild war value, in that order, and forwards them to the
		/// guild war page if it exists. Nothing is cached on Info.
		/// </summary>
		protected JError OnGWarJobChange_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int newJobClassDesc = -1;
				byte newGrade = 0;
				int newUpadeGuildWarLp = -1;
				jEvt.Read().Get(ref newJobClassDesc).Get(ref newGrade).Get(ref newUpadeGuildWarLp);
				if (PageGuildWar.obj)
					PageGuildWar.obj.ChangePosition(newJobClassDesc, newGrade, newUpadeGuildWarLp);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Replaces the guild war page's position list with the received list; nothing is stored
		/// when the page is absent.
		/// </summary>
		protected JError OnGWarJobList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JGWarJobInfo> listJob = new List<JGWarJobInfo>();
				jEvt.Read().Get(ref listJob);
				if (PageGuildWar.obj)
					PageGuildWar.obj.RefreshPositionList(listJob);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Stores the received team as the guild war team before refreshing the party display, so
		/// the refresh reads the new team.
		/// </summary>
		protected JError OnGWarTeamSet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JArenaTeamInfo jTeamInfo = new JArenaTeamInfo();
				jEvt.Read().Get(ref jTeamInfo);

				Info.guildwarTeamInfo = jTeamInfo;

				if (PageGuildWar.obj != null)
					PageGuildWar.obj.RefreshPartyInfo();

				PageMgr.RemoveTop();
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Reads helper units keyed by int, the slot list and one standalone helper unit, in that
		/// order.
		/// </summary>
		protected JError OnHelperList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Dictionary<int, JHelperUnitInfo> dictHelperUnit = new Dictionary<int, JHelperUnitInfo>();
				List<int> listSlotInfo = new List<int>();
				JHelperUnitInfo jHelper = new JHelperUnitInfo();
				jEvt.Read().Get(ref dictHelperUnit).Get(ref listSlotInfo).Get(ref jHelper);

				// The old dictionary is cleared before Info's reference is swapped to the new
				// instance, so any other holder of the old dictionary sees it empty.
				Info.dictHelperUnit.Clear();
				Info.dictHelperUnit = dictHelperUnit;

				Info.jHelperUnit = jHelper;

				if (PageSetParty.obj)
					PageSetParty.obj.SetHelperUserInvenSlot(dictHelperUnit, listSlotInfo);
			}

			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Reads the gold balance, the consumed materials, the updated piece info and the composed
		/// item. Gold is overwritten with the server's absolute value rather than adjusted.
		/// Materials and the piece are inserted with true and the new item with false.
		/// </summary>
		protected JError OnItemCompose_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int nGold = 0;
				List<JItemInfo> listRequired = new List<JItemInfo>();
				JItemPieceInfo jPieceInfo = new JItemPieceInfo();
				JItemInfo jComposeItem = new JItemInfo();
				jEvt.Read().Get(ref nGold).Get(ref listRequired).Get(ref jPieceInfo).Get(ref jComposeItem);

				Info.jAccountInfo.m_nGold = nGold;
				Info.jAccountInfo.InsertItem(listRequired, true);
				Info.jAccountInfo.InsertItem(jPieceInfo, true);
				Info.jAccountInfo.InsertItem(jComposeItem, false);

				// The refresh and effect run only when the focused page's name matches
				// "PopupItemCompose".
				if (PageMgr.focused.name == "PopupItemCompose")
				{
					PageItemCompose.obj.RefreshInfo(jPieceInfo);

					PageItemCompose.obj.ShowEffect();
				}

				// Sets sendNext on the unit info page when it exists.
				if (PageUnitInfo.obj != null)
					PageUnitInfo.obj.sendNext = true;
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Reads the sold item's detail and the new gold total, converts the item into a reward
		/// entry and applies both. The item is read through a Structure-typed variable that starts
		/// out referring to sellItem, and the reward is then built from sellItem.
		/// </summary>
		protected JError OnItemSell_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JResultInfo jReward = new JResultInfo();
				int nCurGold = 0;
				BagItemDetail sellItem = new BagItemDetail();
				Structure item = sellItem;

				jEvt.Read().Get(ref item).Get(ref nCurGold);

				jReward = ConfigMgrHelper.BagItemDetailToJResultInfo(sellItem);

				// The gain is computed before the cached gold is updated. For example, with 1000
				// cached and a server total of 1250, nGainGold is 250.
				int nGainGold = nCurGold - Info.jAccountInfo.m_nGold;

				Info.jAccountInfo.InsertItem(jReward, true);

				// The money entry carries both the new absolute total and the delta.
				JMoneyInfo moneyInfo = new JMoneyInfo();
				moneyInfo.m_byRewardType = EREWARD_TYPE.eGOLD;
				moneyInfo.m_nRewardValue = nCurGold;
				moneyInfo.m_nGetValue = nGainGold;
				Info.jAccountInfo.InsertMoney(moneyInfo, false);

				if (PageInven.obj)
					PageInven.obj.RefreshItemList(jReward.m_byRewardType, jReward.m_sID, jReward.m_nCurCount);

				if (PageItemSell.obj)
					PageMgr.RemoveTop(PageItemSell.obj);

				// When the multiple-sell page is open, each sale adds to its running gainGold and
				// sets sendNext instead of showing a message. Three sales of 250 each therefore
				// accumulate 750. Without that page, UI0503 shows this sale's gain.
				if (PageMultipleSell.obj)
				{
					PageMultipleSell.obj.sendNext = true;
					PageMultipleSell.obj.gainGold += nGainGold;
				}
				else
					PageMgr.AddSystemMessage("UI0503", nGainGold.ToString(), string.Empty, string.Empty);

				// Rebuilds the bag with its current tab so the sold item's count is reflected.
				if (PageAllItemBag.obj != null)
					PageAllItemBag.obj.InitData(PageAllItemBag.obj.GetTabType());
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnLabyrinthBuffGet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte byIndex = 0;
				short sBuffId = -1;

				// Wire order is the buff id (short) before the index (byte), the reverse of
				// LbyBuffGet's parameter order.
				jEvt.Read().Get(ref sBuffId).Get(ref byIndex);

				World.single.LbyBuffGet(byIndex, sBuffId);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Reads the win flag, dungeon id and labyrinth type, reports the finish to World and opens
		/// the battle title popup with the labyrinth reward. On a win it marks the selected dungeon
		/// cleared and records mid-boss and boss kills.
		/// </summary>
		protected JError OnLabyrinthDunFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				bool bWin = false;
				short sDunID = -1;
				byte byLbyType = 0;

				jEvt.Read().Get(ref bWin).Get(ref sDunID).Get(ref byLbyType);

				if(World.single != null)
					World.single.ReportFinishResult(true);

				PageBattleTitle pageWinInfo = (PageBattleTitle)PageMgr.Add(PagePath.PopupBattleTitle);
				pageWinInfo.SetLabyrinthReward(bWin, true);

				if (bWin)
				{
					// Every slot equal to curSelectedDunID is set to -1, not just the first. For
					// example, remaining [101, 102, 103] with 102 selected becomes [101, -1, 103].
					for (int i = 0; i < Info.lbyFieldProg.m_anRemainDunID.Length; ++i)
					{
						if (Info.lbyFieldProg.m_anRemainDunID[i] == Info.curSelectedDunID)
							Info.lbyFieldProg.m_anRemainDunID[i] = -1;
					}

					if (Info.curLbyBattle.isMidBoss)
						Info.lbyFieldProg.m_bMidBossKill = true;

					// Clearing a boss marks the whole floor as cleared.
					if (Info.curLbyBattle.isBoss)
						Info.isLbyFloorClear = true;
				}
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnLabyrinthFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JDropInfo getReward = new JDropInfo();
				short sCurLabyrinthID = -1;
				short sDunID = -1;
				int nGogi = 0;
				// Wire order is the drop info, the current labyrinth id, the dungeon id and the
				// gogi amount.
				jEvt.Read().Get(ref getReward).Get(ref sCurLabyrinthID).Get(ref sDunID).Get(ref nGogi);

				// The reward popup is opened before the account state is updated below.
				PageBattleTitle pageWinInfo = (PageBattleTitle)PageMgr.Add(PagePath.PopupBattleTitle);
				pageWinInfo.SetLabyrinthReward(true, false, getReward, nGogi);

				Info.jAccountInfo.InsertMoney(EREWARD_TYPE.eGOGI, nGogi, false);

				Info.jAccountInfo.InsertItem(getReward);

				if (!Info.jAccountInfo.m_listLabyHistory.Contains(sCurLabyrinthID))
					Info.jAccountInfo.m_listLabyHistory.Add(sDunID);

				Info.labyrinthProg.Finish(sCurLabyrinthID, sDunID);

				VBPlugin.Obj.IgaActivity("labyrinth");

				Info.SetMATEvent(EDunType.eDunLabyrinth, sDunID, 0);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Applies the server's update info, reinitializes the labyrinth UI state and refreshes the
		/// page. PageLabyrinth.obj is used without a null check.
		/// </summary>
		protected JError OnLabyrinthGiveup_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JLabyrinthUpdateInfo jInfo = new JLabyrinthUpdateInfo();

				jEvt.Read().Get(ref jInfo);

				Info.labyrinthProg.SetUpdate(jInfo);

				Info.LabyrinthUIInit();

				PageLabyrinth.obj.RefreshUI();
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnLabyrinthStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JLabyrinthProgInfo jInfo = new JLabyrinthProgInfo();

				jEvt.Read().Get(ref jInfo);

				// The same progress object is stored on Info.lbyFieldProg and handed to
				// labyrinthProg, and StartFloor runs only after SetFieldProg.
				Info.lbyFieldProg = jInfo;
				Info.labyrinthProg.SetFieldProg(jInfo);

				Info.labyrinthProg.StartFloor(jInfo.m_sLbyID, jInfo.m_sLastLbyID);

				Info.OpenPageSetParty(PartyType.Labyrinth);

				// The dungeon id is looked up from the currently selected labyrinth type and that
				// type's selected fight difficulty, then narrowed from int to short. BattleStart
				// runs before StartBattle.
				Info.curSelectedDunID = (short)ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, ConfigMgrHelper.GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype).CurSelFightDiff);
				Info.curLbyBattle.BattleStart();
				Info.StartBattle(PartyType.Labyrinth);
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnGetLabyrinthData_S2C(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				GetLabyrinthData_SC2 recv = new GetLabyrinthData_SC2();
				// This handler decodes a generated message from the raw buffer instead of chaining
				// Get calls.
				recv.Deserialize(jEvt.m_jBuff);

				// The four ConfigMgrHelper calls run in this order: reset the client list, apply
				// the received list, initialize the current selection, then update the client
				// list.
				ConfigMgrHelper.InitClientLabyrinthList();
				ConfigMgrHelper.UpdateLabyrithDataList(recv.LabyrinthList);
				ConfigMgrHelper.InitCurSelLabyrinthData();
				ConfigMgrHelper.UpdateClientLabyrinthList();

				if (PageLabyrinthOfNew.obj)
					PageLabyrinthOfNew.obj.RefreshBossTypeInfo();
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnStartBattleAboutLabyrinth_S2C(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				StartBattleAboutLabyrinth_SC2 recv = new StartBattleAboutLabyrinth_SC2();
				recv.Deserialize(jEvt.m_jBuff);
				
				ConfigMgrHelper.UpdateLabyrinthData(recv.data);
				
				// The gogi count arrives as an int and is narrowed to short.
				Info.jAccountInfo.m_sGogi = (short)recv.iGogi;

				// Uses the same dungeon id lookup as OnLabyrinthStart_ACK. The decoded message is
				// passed into StartBattle.
				Info.curSelectedDunID = (short)ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, ConfigMgrHelper.GetClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype).CurSelFightDiff);
				Info.curLbyBattle.BattleStart();
				Info.StartBattle(PartyType.Labyrinth, recv);
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnFinishBattleAboutLabyrinth_S2C(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				FinishBattleAboutLabyrinth_SC2 recv = new FinishBattleAboutLabyrinth_SC2();
				recv.Deserialize(jEvt.m_jBuff);

				if (World.single != null)
					World.single.ReportFinishResult(true);

				// The result popup opens before any state changes, whether or not the battle was
				// won.
				PageBattleResultNew pageWinInfo = (PageBattleResultNew)PageMgr.Add(PagePath.PopupBattleResultNew);
				// Gained exp is the server exp plus the added exp minus the client's current exp.
				// For example, 5000 + 300 - 5100 = 200.
				pageWinInfo.InitData(recv.Win, (byte)recv.data.star, recv.jAccountExpGogiInfo, recv.jAccountExpGogiInfo.m_nAccountExp + recv.jAccountExpGogiInfo.AccountAddExp - Info.AccountRealExp, 0, recv.DropInfo, recv.DropInfo.UnitExps, false);

				// On a win, account exp, items and money are applied, and dungeon slots and boss
				// flags are updated exactly as in OnLabyrinthDunFinish_ACK.
				if (recv.Win)
				{
					Info.UpdateAccountExp(recv.jAccountExpGogiInfo.m_nAccountExp, recv.jAccountExpGogiInfo.AccountAddExp);

					Info.jAccountInfo.InsertItem(recv.DropInfo);

					Info.jAccountInfo.InsertMoney(recv.resultMoneyInfo, false);

					for (int i = 0; i < Info.lbyFieldProg.m_anRemainDunID.Length; ++i)
					{
						if (Info.lbyFieldProg.m_anRemainDunID[i] == Info.curSelectedDunID)
							Info.lbyFieldProg.m_anRemainDunID[i] = -1;
					}

					if (Info.curLbyBattle.isMidBoss)
						Info.lbyFieldProg.m_bMidBossKill = true;

					if (Info.curLbyBattle.isBoss)
						Info.isLbyFloorClear = true;
				}
			}

			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Stores the new leader unit id and refreshes the equipment page's leader picture. In the
		/// waiting room it also refreshes the local avatar and sends the chat client the unit id,
		/// unit grade, personal equip id and that equip's grade. RecordLoginServer runs after every
		/// successful reply.
		/// </summary>
		protected JError OnLeaderUnitChange_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				short sLeaderUnitID = -1;

				jEvt.Read().Get(ref sLeaderUnitID);

				Info.jAccountInfo.m_sUnitID = sLeaderUnitID;

				if (PageEquipment.Instance != null)
					PageEquipment.Instance.RefTeamLeaderPic();

				// 대기방에서 자신의 대표캐릭터가 바뀌면
				if (PageGate.obj != null)
				{
					// 본인 엔티티에 새로운 외모 설정으로 표시함
					PageGate.obj.LocalPlayerRefreshAvatar();

					// leaderUnit is dereferenced below, so the leader must exist in Info's unit
					// list.
					JUnitInfo leaderUnit = Info.GetUnitInfoByID(Info.jAccountInfo.m_sUnitID);
					Unit_config leaderConfig = ConfigMgrHelper.GetUnitOrMonsterInfo(Info.jAccountInfo.m_sUnitID);

					// 대표캐릭터 개인장비 등급 이벤트 타는지 체크용
					PersonalEquip leaderPersonalEquip = Info.jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip((short)leaderUnit.m_sUnitID);
					// The equip grade comes from the equip id and its total score. When there is
					// no personal equip, the grade sent is 0 and the equip id sent is -1.
					int iCurPersonalEquipGrade = leaderPersonalEquip != null ? Info.Dict.GetUnitPersonalEquipGrade(leaderPersonalEquip.EquipID, Info.Dict.GetUnitPersonalTotalEquipScore(leaderPersonalEquip, 0)) : 0;

					JDRChatClient.single.PlayerMainHeroChange(Info.jAccountInfo.m_sUnitID, (byte)leaderUnit.m_byUnitGrade, leaderPersonalEquip != null ? leaderPersonalEquip.EquipID : -1, iCurPersonalEquipGrade);
				}

				Info.RecordLoginServer();
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnLenusList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JLenusMyRankInfo myInfo = new JLenusMyRankInfo();
				int nPoint = 0;
				short sRemainPlayCnt = 0;
				byte byBuyPlayCnt = 0;
				JArenaTeamInfo teamInfo = new JArenaTeamInfo();
				int nRemainOpenSec = -1;
				long recoverTimeTick = -1;

				// Reads seven fields in this order: rank info, point, remaining plays, bought
				// plays, team, seconds until open and recovery time ticks.
				jEvt.Read().Get(ref myInfo).Get(ref nPoint).Get(ref sRemainPlayCnt).Get(ref byBuyPlayCnt).Get(ref teamInfo).Get(ref nRemainOpenSec).Get(ref recoverTimeTick);

				Info.jAccountInfo.m_nLenusPoint = nPoint;

				// The baseline league and rank are seeded only while they are still 0. This method
				// does not update them afterwards, so later comparisons use the first non-zero
				// values seen.
				if (Info.preLenusTopLeague == 0)
					Info.preLenusTopLeague = myInfo.m_byTopLeague;

				if (Info.preLenusTopRank == 0)
					Info.preLenusTopRank = myInfo.m_nTopRank;

				Info.lenusMyRankInfo = myInfo;

				Info.LenusPlayRemain = sRemainPlayCnt;

				// The recovery time is built directly from the received tick count.
				Info.LenusRecoverTime = new DateTime(recoverTimeTick);

				Info.jAccountInfo.m_byBuyLenusPlayCnt = byBuyPlayCnt;
				Info.lenusTeamInfo = teamInfo;
				Info.lenusRemainOpenSec = nRemainOpenSec;

				if(PageLenus.obj != null)
					PageLenus.obj.RefreshLenusInfo();


				// The best-record popup opens when the league rose above the baseline, or when the
				// rank is within the top 100 and is a smaller number than the baseline. For
				// example, a baseline of 150 and a new rank of 90 opens it; a baseline of 80 and a
				// new rank of 90 does not.
				if ( (Info.preLenusTopLeague < Info.lenusMyRankInfo.m_byTopLeague) ||  //리그가 올라갔거나
					 (Info.lenusMyRankInfo.m_nTopRank < 101 && Info.preLenusTopRank > myInfo.m_nTopRank) ) // 랭킹에 들었거나 & 랭킹이 올라갔거나
				{
					PageArenaBestRecord page = (PageArenaBestRecord)PageMgr.Add(PagePath.PopupArenaBestRecord);
					page.SetInfo(PageArenaBestRecord.ERecordType.eLenusLeague);
				}

			}
			return jEvt.m_eRetValue;
		}

		protected JError OnLenusPlayBuy_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte byBuyPlayCnt = 0;
				short sRemainPlayCnt = 0;
				byte byPayType = 0;
				int nPayValue = 0;
				// Reads the bought count, the remaining plays, and the type and amount of the
				// payment used, in that order.
				jEvt.Read().Get(ref byBuyPlayCnt).Get(ref sRemainPlayCnt).Get(ref byPayType).Get(ref nPayValue);
				// The payment is applied with true, unlike the false used for reward inserts
				// elsewhere here.
				Info.jAccountInfo.InsertMoney(byPayType, nPayValue, true);
				Info.LenusPlayRemain = sRemainPlayCnt;

				Info.jAccountInfo.m_byBuyLenusPlayCnt = byBuyPlayCnt;

				if (PageLenus.obj != null)
					PageLenus.obj.RefreshLenusInfo();
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnLenusRank_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JLenusRankInfo> rankList = new List<JLenusRankInfo>();
				jEvt.Read().Get(ref rankList);

				if (PageLenus.obj != null)
				{
					// The page switches to the rank tab before the list is set.
					PageLenus.obj.SetTabTangStateInfo(PageLenus.ETabType.Rank);
					PageLenus.obj.SetRankList(rankList);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnLenusTeamSet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JArenaTeamInfo jTeamInfo = new JArenaTeamInfo();
				jEvt.Read().Get(ref jTeamInfo);

				// Stores the Lenus team first, refreshes the party display, and closes the party
				// setup page only if it exists.
				Info.lenusTeamInfo = jTeamInfo;

				if (PageLenus.obj != null)
					PageLenus.obj.RefreshPartyInfo();

				if (PageSetParty.obj != null)
					PageMgr.RemoveTop(PageSetParty.obj);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineGatherChangeUnit_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JMineGatherInfo jMineGatherInfo = new JMineGatherInfo();

				jEvt.Read().Get(ref jMineGatherInfo);

				// PageDwarvenMine.obj is used without a null check, so the mine page must be open.
				PageDwarvenMine.obj.RefreshGatherInfo(jMineGatherInfo);

				if (PageSetParty.obj != null)
					PageMgr.RemoveTop(PageSetParty.obj);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineGatherHarvest_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				long n64AccountUID = -1;
				int nAddDropItemCnt = 0;
				int nDecreaseRespotCnt = 0;
				JConsumeItemInfo consumeInfo = new JConsumeItemInfo();
				int nConsumeItemID = 0;
				int nOfflineRewardItemID = 0;

				JDropInfo dropInfo = new JDropInfo();
				List<JMoneyInfo> listMoney = new List<JMoneyInfo>();

				DateTime lastVisitTime = new DateTime();
				int nOfflineRewardTime = 0;
				// Wire order is the account UID, the drops, the money list, the last visit time
				// and the offline reward time.
				jEvt.Read().Get(ref n64AccountUID).Get(ref dropInfo).Get(ref listMoney).Get(ref lastVisitTime).Get(ref nOfflineRewardTime);

				// Money, drops and the page update are applied only when the money list is
				// non-empty, so drops that arrive with an empty money list are not inserted.
				if (listMoney.Count > 0)
				{
					Info.jAccountInfo.InsertMoney(listMoney, true);

					Info.jAccountInfo.InsertItem(dropInfo);

					//아이템정보UI 갱신--
					PageDwarvenMine.obj.OnHarvest(n64AccountUID, dropInfo, listMoney, lastVisitTime, nOfflineRewardTime);
				}

				// Requests a fresh gather state on every successful harvest, so
				// OnMineGatherStateGet_ACK follows this reply.
				MineGatherStateGet_REQ();

				VBPlugin.Obj.IgaActivity("mine_havert");
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineGatherStateGet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Dictionary<long, JMineGatherInfo > dictGatherState = new Dictionary<long, JMineGatherInfo>();
				int nRemainSec = 0;
				int nCandleCnt = 0;

				// Wire order is the candle count before the remaining seconds, the reverse of how
				// the locals are declared.
				jEvt.Read().Get(ref dictGatherState).Get(ref nCandleCnt).Get(ref nRemainSec);
				
				Info.jAccountInfo.m_sCandleCnt = (short)nCandleCnt;
				// Opens the mine popup when it is absent. The next line relies on PageMgr.Add
				// having set PageDwarvenMine.obj.
				if (PageDwarvenMine.obj == null)
					PageMgr.Add(PagePath.PopupDwarvenMine);
				PageDwarvenMine.obj.SetGatherState(dictGatherState, nRemainSec);
				
			}

			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Only the remaining candle count is stored.
		/// </summary>
		protected JError OnMineRobCandleGet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				long n64AccountUID = -1;
				short sRemainCandleCnt = 0;
				jEvt.Read().Get(ref n64AccountUID).Get(ref sRemainCandleCnt);
				//양초 갯수 클라이언트에 갱신만--
				Info.jAccountInfo.m_sCandleCnt = sRemainCandleCnt;
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnMineRobFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				bool bWin = false;
				int nGetGold = 0;
				int nCurGold = 0;
				JConsumeItemInfo jConsumeItemInfo = new JConsumeItemInfo();
				BagItemDetail itemBagDetailInfo = new BagItemDetail();
				short sRemainStealCnt = 0;
				int nGetCubic = 0;
				int nCurCubic = 0;
				Structure item = itemBagDetailInfo;

				// Reads the win flag, gained and current gold, the item detail, remaining steals,
				// and gained and current cubic, in that order.
				jEvt.Read().Get(ref bWin).Get(ref nGetGold).Get(ref nCurGold).Get(ref item).Get(ref sRemainStealCnt).Get(ref nGetCubic).Get(ref nCurCubic);

				jConsumeItemInfo = ConfigMgrHelper.BageItemDetailToJconsumeItemInfo(itemBagDetailInfo);

				if (World.single != null)
					World.single.ReportFinishResult(true);

				// The result popup is shown for both wins and losses.
				PageBattleTitleNew pageWinInfo = (PageBattleTitleNew)PageMgr.Add(PagePath.PopupBattleTitleNew);
				pageWinInfo.SetMineRobReward(bWin, nGetGold, nGetCubic, jConsumeItemInfo);

				if (bWin)
				{
					// Gold is set to the server total only when some gold was gained. The item is
					// inserted only when no gold was gained and the item id is positive, so a win
					// applies gold or an item but not both.
					if (nGetGold > 0)
						Info.jAccountInfo.m_nGold = nCurGold;
					else if (jConsumeItemInfo.m_sConsumeItemID > 0)
						Info.jAccountInfo.InsertItem(jConsumeItemInfo, false);

					if (nGetCubic > 0)
						Info.jAccountInfo.m_nCubic = nCurCubic;
				}

				// The candle count is updated whether the fight was won or lost.
				Info.jAccountInfo.m_sCandleCnt = sRemainStealCnt;
			}

			return jEvt.m_eRetValue;
		}

		protected JError OnMineRobHistoryGet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JMineRobHistory> listHistory = new List<JMineRobHistory>();

				jEvt.Read().Get(ref listHistory);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineRobSearch_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JMineGatherInfo enemyInfo = new JMineGatherInfo();
				List<JUnitMinInfo> enemyList = new List<JUnitMinInfo>();
				int nCurGold = 0;
				string enemyNick = String.Empty;
				jEvt.Read().Get(ref enemyInfo).Get(ref enemyList).Get(ref nCurGold).Get(ref enemyNick);
				// Overwrites cached gold with the server's absolute value and keeps the enemy's
				// nick and type on Info.
				Info.jAccountInfo.m_nGold = nCurGold;
				Info.mineRobEnemyNick = enemyNick;
				Info.mineRobEnemyType = enemyInfo.m_byType;
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineRobStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				MineRobStart_S2C recv = new MineRobStart_S2C();
				// Unlike the labyrinth messages, these mine messages deserialize from jEvt.Read()
				// rather than from m_jBuff.
				recv.Deserialize(jEvt.Read());
				Info.jAccountInfo.m_sCandleCnt = recv.CurCandle;
				Info.mineRobEnemyUnitList = recv.Defenders;
				// The candle count, the defenders and the player's own units are stored on Info
				// before StartBattle is called.
				Info.mineSelfUnitList = recv.Units;
				Info.StartBattle(PartyType.DwarvenRob);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineBuyRobNum_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				MineBuyRobNum_S2C recv = new MineBuyRobNum_S2C();
				recv.Deserialize(jEvt.Read());
				// The current rob count is narrowed to short and stored as the candle count.
				Info.jAccountInfo.m_sCandleCnt = (short)recv.CurrentRobNum;
				Info.jAccountInfo.InsertMoney(recv.MoneyInfo, false);
				if (PageDwarvenMine.obj != null)
				{
					// The mine page's buy count is updated before RefreshCandle so the redraw uses
					// the new value.
					PageDwarvenMine.obj.buyTimes = recv.AlreadyBuyNum;
					PageDwarvenMine.obj.RefreshCandle();
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineGetTopList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				MineGetTopList_S2C jRecv = new MineGetTopList_S2C();
				jRecv.Deserialize(jEvt.Read());
				// Forwards the top list, the player's own entry and the top floor only when the
				// ranking page is open.
				if (PageDwarvenMineRanking.obj != null)
					PageDwarvenMineRanking.obj.SetRankInfo(jRecv.MineTopList, jRecv.MyMineInfo, jRecv.TopFloor);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnMineReceiveTopReward_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				MineReceiveTopReward_S2C jRecv = new MineReceiveTopReward_S2C();
				jRecv.Deserialize(jEvt.Read());

				// Money and items are added to the account before the reward popup is shown.
				Info.jAccountInfo.InsertMoney(jRecv.MoneyInfos, true);
				Info.jAccountInfo.InsertItem(jRecv.DropInfo);
				PageMgr.Add(PagePath.PopupMultipleReward);
				// Uses PageMultipleReward.obj right after PageMgr.Add, so it relies on Add having
				// set that field.
				PageMultipleReward.obj.SetReward(jRecv.DropInfo, jRecv.MoneyInfos, false, -1, 0, string.Empty);
				if (PageDwarvenMineReward.obj != null)
					PageDwarvenMineReward.obj.UpdateRewardState(jRecv.IsReceive);

			}
			return jEvt.m_eRetValue;
		}

		protected JError OnPostDetail_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JPostInfo jInfo = new JPostInfo();
				jEvt.Read().Get(ref jInfo);
				if (PageFriend.obj != null)
					PageFriend.obj.ReadPost(jInfo);
			}
			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// The post list and RefreshPostState are static, so the cached list and post state update
		/// even when the friend page is closed; only UpdatePostList needs an open instance.
		/// </summary>
		protected JError OnPostList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JPostMainInfo> jInfo = new List<JPostMainInfo>();
				jEvt.Read().Get(ref jInfo);
				PageFriend.listPost = jInfo;
				PageFriend.RefreshPostState();
				if (PageFriend.obj != null)
					PageFriend.obj.UpdatePostList();
			}
			return jEvt.m_eRetValue;
		}
	}
}
