/*
 * Applies the server's acknowledgement replies for abyss, account, arena, attendance, raid boss,
 * chapter reward, charge, consumable, coupon, dimension pull and adventure-dungeon requests. Most
 * handlers first check jEvt.IsOK(), then read the payload fields in a fixed order with chained Get
 * calls or a Deserialize call. They write the values into the shared static state in Info and
 * Info.jAccountInfo, and then open or refresh pages through PageMgr or the page singletons. Some
 * replies trigger follow-up requests, such as an abyss reset re-requesting the abyss list, or
 * attendance re-requesting daily sign info. Every handler except OnDownloadRescore_ACK returns
 * jEvt.m_eRetValue, so the server's result code reaches the caller even when nothing was applied.
 */
using FastBuf;
using JClass;
using JDict;
using JEvtSys;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Xml.Serialization;
using UnityEngine;
using UtilSys;

namespace FenviDex
{
	internal partial class JNetClient : JEvtMapper
	{
		protected JError OnAbyssFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte itemNumInDropInfo = 1;
				bool isWin = false;
				int newGold = 0;
				JDropInfo itemDropInfo = new JDropInfo();
				// The Get chain must match the server's field order exactly: count, win flag,
				// gold, then drop info. Reordering it would shift every later field.
				jEvt.Read().Get(ref itemNumInDropInfo).Get(ref isWin).Get(ref newGold).Get(ref itemDropInfo);
				if (World.single != null)
				{
					// The battle world is told the finish result before the reward popup is pushed
					// on top of it.
					World.single.ReportFinishResult(true);
				}
				PageBattleTitle pageBattleTitle = (PageBattleTitle)PageMgr.Add("PopupBattleTitle");
				pageBattleTitle.SetAbyssReward(isWin, itemNumInDropInfo, newGold, itemDropInfo);
				// The popup gets the reward data whether or not the run was won. Gold, items and
				// the MAT event are applied to the account only on a win.
				if (isWin)
				{
					Info.jAccountInfo.m_nGold = newGold;
					Info.jAccountInfo.InsertItem(itemDropInfo);
					Info.SetMATEvent(EDunType.eAbyss, itemNumInDropInfo, 0);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnAbyssList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Dictionary<long, float> remainHP = new Dictionary<long, float>();
				Dictionary<byte, JAbyssInfo> otherDunInfo = new Dictionary<byte, JAbyssInfo>();
				int nRankPoint = 0;
				byte abyssResetCnt = 0;
				JHelperUnitInfo jHelperUnit = new JHelperUnitInfo();
				jEvt.Read().Get(ref remainHP).Get(ref otherDunInfo).Get(ref nRankPoint).Get(ref abyssResetCnt).Get(ref jHelperUnit);
				Info.jAccountInfo.m_nAbyssPoint = nRankPoint;
				// The active abyss run is cleared here. OnAbyssStart_ACK fills it again just
				// before starting a battle.
				Info.jAbyssInfo = null;
				Info.dictAbyssRemainHP = remainHP;
				Info.dictOtherAbyssInfo = otherDunInfo;
				Info.abyssResetCnt = abyssResetCnt;
				Info.jHelperUnit = jHelperUnit;
				// If the gate scene is already loaded, the zone popup opens directly. Otherwise
				// the gate scene is loaded with an argument string that asks it to open the same
				// popup.
				if (PageMgr.IsGateScene(Application.loadedLevelName))
				{
					PageMgr.Add("PopupSelectZone");
				}
				else
				{
					PageMgr.LoadScene(PageMgr.GateScene, "+PopupSelectZone,Type:0");
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnAbyssReset_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte resetCnt = 0;
				// The reset count is read but not stored. The list request below returns
				// abyssResetCnt again, and OnAbyssList_ACK writes it to Info.
				jEvt.Read().Get(ref resetCnt);
				AbyssList_REQ();
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnAbyssStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JAbyssInfo jAbyssInfo = new JAbyssInfo();
				jEvt.Read().Get(ref jAbyssInfo);
				Info.jAbyssInfo = jAbyssInfo;
				// The abyss info must be stored before StartBattle so the battle can read it from
				// Info.
				Info.StartBattle(PartyType.Abyss, null);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnAccountChange_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				string value = string.Empty;
				byte nResult = 0;
				// Both fields must be read in order to consume the payload. Only the option page's
				// flags are updated, and only if that page exists.
				jEvt.Read().Get(ref value).Get(ref nResult);
				if (PageSystemOption.obj != null)
				{
					PageSystemOption.obj.recieveAck = true;
					PageSystemOption.obj.recieveError = JError.eFRET_OK;
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnDownloadRescore_ACK(JEvent jEvt)
		{
			// Ignores the event's result and always reports success.
			return JError.eFRET_OK;
		}

		protected JError OnAccountLogin_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JAccountInfo account_info = new JAccountInfo();
				long time = 0L;
				jEvt.Read().Get(ref account_info).Get(ref time);
				// Server time is initialised from the reply before any time-dependent account
				// state is used.
				TimeMgr.getInstance().InitServerTime(time);
				// The old cache is cleared before the new account object is installed, so nothing
				// from a previous login survives.
				Info.ClearInfoCache();
				Info.jAccountInfo = account_info;
				// Info.jAccountInfo is the same object as account_info here, so each of its own
				// CommonItemDetails entries is inserted into its item store.
				for (int i = 0; i < account_info.CommonItemDetails.Count; i++)
				{
					Info.jAccountInfo.InsertItem(account_info.CommonItemDetails[i], false);
				}
				// The server-provided client timeout becomes the socket close time. The UID and
				// auth code are kept on this client for later requests.
				JNetClient.TimeOfCloseScocket = Info.jAccountInfo.m_sClientTimeout;
				this.m_nAccountUID = account_info.m_nAccountUID;
				this.m_sAuthCode = account_info.m_sAuthCode;
				VBPlugin.Obj.IgaSetUserID(account_info.m_strMail);
				VBPlugin.Obj.GS_IAPInit();
				VBPlugin.Obj.IgaFirstTimeExp("3_login_finsh");
				VBPlugin.Obj.IgaActivity("login");
				JDRChatClient.single.Connect();
				// An empty nickname sends the player to the tutorial/gate check, which presumably
				// leads to nickname creation. The SDK login report then happens in
				// OnAccountNickCreate_ACK instead.
				if (string.IsNullOrEmpty(Info.jAccountInfo.m_strNick))
				{
					this.CheckTutorialAndEnterContentsGate();
				}
				else
				{
					GameSDK.LoginSuccess(Info.jAccountInfo.m_nAccountUID.ToString(), Info.jAccountInfo.m_strNick, Info._nSelectServerID.ToString(), Info.GetServerInfoByID(Info._nSelectServerID).Name, ConfigMgrHelper.GetAccountLv(Info.jAccountInfo.m_nExp), Info.jAccountInfo.m_byVIPStep);
					// The gate is entered, the server recorded and the fighting state fetched only
					// when DownloadPack(-1) returns false. When it returns true, this handler does
					// nothing further.
					if (!CommonFun.DownloadPack(-1))
					{
						this.EnterContentsGate();
						Info.RecordLoginServer();
						CoroutineMgr.single.StartCoroutine(JDRAppliaction.S.GetFightingState());
					}
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnGetFightingState_ACK(JEvent jEvt)
		{
			// Unlike most handlers, this one does not check IsOK. The buffer is deserialized and
			// passed to the application in every case.
			GetFightingState_S2C getFightingState_S2C = new GetFightingState_S2C();
			getFightingState_S2C.Deserialize(jEvt.m_jBuff);
			JDRAppliaction.S.HandleFightingState(getFightingState_S2C.info);
			return jEvt.m_eRetValue;
		}

		protected JError OnAccountNickCreate_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				string value = string.Empty;
				// Nickname, fight teams and unit dictionary are each read with their own Read()
				// call. Both collections are cleared before being read into by reference.
				jEvt.Read().Get(ref value);
				Info.jAccountInfo.FightTeams.Clear();
				jEvt.Read().Get(ref Info.jAccountInfo.FightTeams);
				Info.jAccountInfo.m_dictUnit.Clear();
				jEvt.Read().Get(ref Info.jAccountInfo.m_dictUnit);
				Info.jAccountInfo.m_strNick = value;
				// The input-nick page is removed before the SDK login report and the gate entry,
				// matching the path OnAccountLogin_ACK takes for accounts that already have a
				// nickname.
				if (PageInputNick.obj)
				{
					PageMgr.RemoveTop(PageInputNick.obj);
				}
				GameSDK.LoginSuccess(Info.jAccountInfo.m_nAccountUID.ToString(), Info.jAccountInfo.m_strNick, Info._nSelectServerID.ToString(), Info.GetServerInfoByID(Info._nSelectServerID).Name, ConfigMgrHelper.GetAccountLv(Info.jAccountInfo.m_nExp), Info.jAccountInfo.m_byVIPStep);
				// The registration event label joins the literals and values with no separators.
				// For example, server 3 and nick "Ann" give "serverid3nickAnn".
				PlatformInterface.Instance.appsFlyerTrackRegisterEvent(string.Concat(new object[]
				{
					"serverid",
					Info._nSelectServerID,
					"nick",
					Info.jAccountInfo.m_strNick
				}), Info.jAccountInfo.m_nAccountUID.ToString());
				this.EnterContentsGate();
			}
			return jEvt.m_eRetValue;
		}

		protected JError GetStrongestForce_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				GetStrongestForce_S2C getStrongestForce_S2C = new GetStrongestForce_S2C();
				// The reply is deserialized, but only the main UI's war power display is
				// refreshed, and only if that page exists.
				getStrongestForce_S2C.Deserialize(jEvt.m_jBuff);
				if (null != PageMainUi.obj)
				{
					PageMainUi.obj.RefreshWarPower();
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnAccountSkill_LevelUp_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				short coolTabID = 0;
				byte newSkillLevel = 0;
				int money = 0;
				jEvt.Read().Get(ref coolTabID).Get(ref newSkillLevel).Get(ref money);
				Info.jAccountInfo.SetAccountSkillLevel(coolTabID, newSkillLevel);
				// The returned amount is inserted as reward type 52 and also written directly to
				// m_nGold.
				JMoneyInfo jMoneyInfo = new JMoneyInfo
				{
					m_byRewardType = 52,
					m_nRewardValue = money,
					m_nGetValue = 0
				};
				Info.jAccountInfo.InsertMoney(jMoneyInfo, false);
				Info.jAccountInfo.m_nGold = money;
				if (PageEquipment.Instance != null)
				{
					// Only the levelled skill's entry in the equipment page is refreshed.
					PageEquipment.Instance.RefreshAccountSkill(coolTabID);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnAccountWithdraw_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
				// On success, only a confirmation box is shown, with the "logout" action attached.
				// No local state is changed here.
				pageMsgBox.SetConfirm("UI1083", "logout", false);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaCooltimeBuy_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int nNewCubic = 0;
				int coolTime = 0;
				jEvt.Read().Get(ref nNewCubic).Get(ref coolTime);
				// Cubic is overwritten with the server's new total rather than adjusted by a
				// delta.
				Info.jAccountInfo.m_nCubic = nNewCubic;
				PageArena.obj.RefreshCoolTimeInfo(coolTime);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int nBefTopRank = 0;
				int nCurTopRank = 0;
				int nGetCubic = 0;
				bool arenaResult = false;
				JDropInfo jWinDropInfo = new JDropInfo();
				List<JMoneyInfo> jMoneyInfos = new List<JMoneyInfo>();
				ArenaFinish_S2C arenaFinish_S2C = new ArenaFinish_S2C();
				// All result fields come from ArenaFinish_S2C. The default values given above are
				// replaced right after deserialization.
				arenaFinish_S2C.Deserialize(jEvt.m_jBuff);
				nBefTopRank = arenaFinish_S2C.nBeforeTopRank;
				nCurTopRank = arenaFinish_S2C.nCurTopRank;
				nGetCubic = arenaFinish_S2C.nGetTopRankCubic;
				arenaResult = arenaFinish_S2C.bWin;
				jWinDropInfo = arenaFinish_S2C.jDropInfo;
				jMoneyInfos = arenaFinish_S2C.jMoneyInfos;
				if (World.single != null)
				{
					World.single.ReportFinishResult(true);
				}
				Info.preArenaTopRank = nBefTopRank;
				Info.curArenaTopRank = nCurTopRank;
				Info.rewardArenaTopRank = nGetCubic;
				byte privateRating;
				// Ratings are keyed by true for the player and false for the enemy. TryGetValue
				// leaves a missing rating at 0.
				Info.arenaResult.TryGetValue(true, out privateRating);
				byte enemyRating;
				Info.arenaResult.TryGetValue(false, out enemyRating);
				PageBattleTitleNew pageBattleTitleNew = (PageBattleTitleNew)PageMgr.Add("PopupBattleTitleNew");
				// Two entries are added with the ratings swapped, one from the player's side and
				// one from the enemy's.
				pageBattleTitleNew.AddRewardArena(Info.GetCurrentLeader(), privateRating, enemyRating, Info.jAccountInfo.m_strNick, true);
				pageBattleTitleNew.AddRewardArena(Info.jArenaEnemyInfo.m_sUnitID, enemyRating, privateRating, Info.jArenaEnemyInfo.m_strNick, false);
				pageBattleTitleNew.SetArenaReward(arenaResult, false, (int)privateRating, (int)enemyRating, Info.GetCurrentLeader(), Info.jArenaEnemyInfo.m_sUnitID, Info.jAccountInfo.m_strNick, Info.jArenaEnemyInfo.m_strNick, jMoneyInfos);
				// InitArenaInfo runs only after the popup has been given the enemy's unit and nick
				// from Info.jArenaEnemyInfo.
				Info.InitArenaInfo();
				bool b_isAccountLvUp = false;
				// The loop scans for reward type 60, works out the resulting exp through
				// GetCalcMaxAmount, and compares account levels before and after. For example,
				// level 9 before and level 10 after sets the flag and ends the loop at the first
				// match.
				for (int i = 0; i < jMoneyInfos.Count; i++)
				{
					if (jMoneyInfos[i].m_byRewardType == 60)
					{
						int newExp = Info.jAccountInfo.GetCalcMaxAmount(EMoneyType.eExp, jMoneyInfos[i].m_nRewardValue);
						int accountLv = ConfigMgrHelper.GetAccountLv(Info.jAccountInfo.m_nExp);
						int accountLv2 = ConfigMgrHelper.GetAccountLv(newExp);
						if (accountLv < accountLv2)
						{
							b_isAccountLvUp = true;
							break;
						}
					}
				}
				if (b_isAccountLvUp)
				{
					PageLevelUp.showLevelUpPage = true;
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JArenaMyInfo jArenaMyInfo = new JArenaMyInfo();
				List<JArenaOtherInfo> jArenaOtherInfos = new List<JArenaOtherInfo>();
				int currentRank = 0;
				short arenaPlayCnt = 0;
				byte buyArenaPlayCnt = 0;
				int arenaPoint = 0;
				jEvt.Read().Get(ref jArenaMyInfo).Get(ref jArenaOtherInfos).Get(ref currentRank).Get(ref arenaPlayCnt).Get(ref buyArenaPlayCnt).Get(ref arenaPoint);
				Info.jAccountInfo.m_nArenaPoint = arenaPoint;
				// Arena point is stored and cached arena info reset. Everything else goes straight
				// to the arena page, and is dropped if that page is not open.
				Info.InitArenaInfo();
				if (PageArena.obj != null)
				{
					PageArena.obj.SetArenaInfo(jArenaMyInfo, jArenaOtherInfos, currentRank, arenaPlayCnt, buyArenaPlayCnt);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaPlayBuy_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte b_isBuy = 0;
				short arenaPlayCnt = 0;
				byte moneyType = 0;
				int amount = 0;
				jEvt.Read().Get(ref b_isBuy).Get(ref arenaPlayCnt).Get(ref moneyType).Get(ref amount);
				// The buy flag is stored in the account's buy count field. The money change is
				// applied through InsertMoney by type.
				Info.jAccountInfo.m_byBuyArenaPlayCnt = b_isBuy;
				Info.jAccountInfo.InsertMoney(moneyType, amount, true);
				PageArena.obj.RefreshArenaPlayCnt(arenaPlayCnt);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaRank_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JArenaOtherInfo> jArenaOtherInfos = new List<JArenaOtherInfo>();
				jEvt.Read().Get(ref jArenaOtherInfos);
				PageArenaList pageArenaList = (PageArenaList)PageMgr.Add("PopupArenaList");
				pageArenaList.SetRankList(jArenaOtherInfos);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaRecord_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JArenaRecordInfo> jArenaRecordInfos = new List<JArenaRecordInfo>();
				jEvt.Read().Get(ref jArenaRecordInfos);
				// An empty record list shows a system message instead of opening an empty list
				// popup.
				if (jArenaRecordInfos.Count == 0)
				{
					PageMgr.AddSystemMessage("UI1000", string.Empty, string.Empty, string.Empty);
				}
				else
				{
					PageArenaList pageArenaList = (PageArenaList)PageMgr.Add("PopupArenaList");
					pageArenaList.SetRecordList(jArenaRecordInfos);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaRefresh_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JArenaOtherInfo> jArenaOtherInfos = new List<JArenaOtherInfo>();
				jEvt.Read().Get(ref jArenaOtherInfos);
				PageArena.obj.RefreshEnemyInfo(jArenaOtherInfos);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				ArenaStart_ACK arenaStart_ACK = new ArenaStart_ACK();
				arenaStart_ACK.Deserialize(jEvt.Read());
				// The selected dungeon ID is fixed to 7005 for arena battles. The deserialized
				// reply is stored as the battle data before StartBattle.
				Info.curSelectedDunID = 7005;
				Info.arenaBattleData = arenaStart_ACK;
				Info.NewNetBattle = false;
				Info.StartBattle(PartyType.Arena_Jpqx, null);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaTeamSet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Dictionary<byte, JArenaTeamInfo> jAccountTeamInfos = new Dictionary<byte, JArenaTeamInfo>();
				jEvt.Read().Get(ref jAccountTeamInfos);
				// The party popup is closed only when it is the focused page. The swap reply below
				// removes the top page unconditionally.
				if (PageMgr.focused.name == "PopupSetParty")
				{
					PageMgr.RemoveTop();
				}
				PageArena.obj.RefreshDefenceInfo(jAccountTeamInfos);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnArenaTeamSwap_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Dictionary<byte, JArenaTeamInfo> jAccountTeamInfos = new Dictionary<byte, JArenaTeamInfo>();
				jEvt.Read().Get(ref jAccountTeamInfos);
				PageMgr.RemoveTop();
				PageArena.obj.RefreshDefenceInfo(jAccountTeamInfos);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnAttend_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte b_receive = 0;
				JDropInfo jItemDropInfo = new JDropInfo();
				List<JMoneyInfo> jMoneyInfos = new List<JMoneyInfo>();
				jEvt.Read().Get(ref b_receive).Get(ref jItemDropInfo).Get(ref jMoneyInfos);
				// Marks today's reward as taken and stores the attend day from the reply before
				// the rewards are inserted.
				Info.jAccountInfo.m_jAttendinfo.m_bIsReward = true;
				Info.jAccountInfo.m_jAttendinfo.m_byAttendDay = b_receive;
				Info.jAccountInfo.InsertMoney(jMoneyInfos, true);
				Info.jAccountInfo.InsertItem(jItemDropInfo);
				// The reward popup opens only if at least one item or money entry was received.
				// The daily sign info is re-requested either way.
				if (ConfigMgrHelper.GetItemNumInDropInfo(jItemDropInfo) > 0 || jMoneyInfos.Count > 0)
				{
					PageMgr.Add("PopupMultipleReward");
					PageMultipleReward.obj.hide_parent = true;
					PageMultipleReward.obj.SetReward(jItemDropInfo, jMoneyInfos, false, -1, 0, string.Empty);
				}
				this.RequestDailySignInfo();
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnBossList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JArenaTeamInfo raidPartyInfo = new JArenaTeamInfo();
				List<short> today_raid_ids = new List<short>();
				short remainCnt = 0;
				byte buyCnt = 0;
				int remainOpenSec = -1;
				int field_buffID = -1;
				jEvt.Read().Get(ref raidPartyInfo).Get(ref today_raid_ids).Get(ref remainCnt).Get(ref buyCnt).Get(ref remainOpenSec).Get(ref field_buffID);
				Info.raidPartyInfo = raidPartyInfo;
				PageRaid.playBuyCnt = buyCnt;
				int count = ConfigMgr.getInstance().getList<FieldEffect_config>().Count;
				// Maps the server value into the range 1..count of FieldEffect_config entries. For
				// example, with 6 entries and -14, the result is 14 % 6 + 1 = 3.
				PageRaid.fieldBuffID = (short)(Mathf.Abs(field_buffID) % count + 1);
				PageRaid.remainPlayCnt = remainCnt;
				PageRaid.remainOpenSec = remainOpenSec;
				PageRaid.todayRaidIDs.Clear();
				PageRaid.todayRaidIDs.AddRange(today_raid_ids);
				// The raid page reads these static fields. If the page is not open, the raid scene
				// is loaded, and it finds the data already in place.
				PageRaid.receive_ack = true;
				if (PageRaid.obj == null)
				{
					PageMgr.obj.ChangeScene("volcano", "Raid");
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnBossTeamSet_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JArenaTeamInfo raidTeamInfo = new JArenaTeamInfo();
				jEvt.Read().Get(ref raidTeamInfo);
				// The new team replaces Info.raidPartyInfo, and then the raid page is refreshed
				// and the party popup closed, each only if present.
				Info.raidPartyInfo = raidTeamInfo;
				if (PageRaid.obj != null)
				{
					PageRaid.obj.RefreshPartyInfo();
				}
				if (PageSetParty.obj != null)
				{
					PageMgr.RemoveTop(PageSetParty.obj);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnChapterReward_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JChapterRewardinfo jChapter = new JChapterRewardinfo();
				JDropInfo jItemDropInfo = new JDropInfo();
				List<JMoneyInfo> jMoneyInfos = new List<JMoneyInfo>();
				jEvt.Read().Get(ref jChapter).Get(ref jItemDropInfo).Get(ref jMoneyInfos);
				Info.jAccountInfo.InsertMoney(jMoneyInfos, true);
				Info.jAccountInfo.InsertItem(jItemDropInfo);
				// Rewards are added to the account before the effect UI shows them. The chapter
				// reward state is updated afterwards for the zone page refresh.
				RewardEffectUI.SetRewardInfo(jItemDropInfo, jMoneyInfos, -1, 0);
				Info.SetChapterReward(jChapter);
				if (PageSelectZone.obj)
				{
					PageSelectZone.obj.RefreshChapterReward();
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnChargeCubicFinish_ACK(JEvent jEvt)
		{
			int nCubicTotal = 0;
			JDropInfo jItemDropInfo = new JDropInfo();
			List<JMoneyInfo> jMoneyInfos = new List<JMoneyInfo>();
			string chargeUID = string.Empty;
			int revenueCents = -1;
			// The payload is read before checking IsOK because chargeUID is needed on the failure
			// path too, to look up or remove the pending order.
			jEvt.Read().Get(ref nCubicTotal).Get(ref jItemDropInfo).Get(ref jMoneyInfos).Get(ref chargeUID).Get(ref revenueCents);
			if (jEvt.IsOK())
			{
				foreach (JMoneyInfo current in jMoneyInfos)
				{
					Info.jAccountInfo.InsertMoney(current.m_byRewardType, current.m_nRewardValue, false);
				}
				// Every money entry is inserted, and then nCubicTotal is inserted as reward type
				// 53.
				Info.jAccountInfo.InsertMoney(53, nCubicTotal, false);
				Info.jAccountInfo.InsertItem(jItemDropInfo);
				if (PageRechargeMorePanel.obj != null)
				{
					PageMgr.RemoveTop(PageRechargeMorePanel.obj);
				}
				JNetClient.Obj.RequestUnitExploreList();
				if (PageRechargePanel.obj != null)
				{
					JNetClient.Obj.RequestGetChargeInfo_REQ();
				}
				if (revenueCents > 0)
				{
					PlatformInterface.Instance.appsFlyerTrackPurchaseEvent(revenueCents);
				}
				PageMgr.AddSystemMessage(STR.Get("UI25816"), string.Empty, string.Empty, string.Empty);
				// The pending order is removed only after all rewards and messages have been
				// handled.
				PlatformDefine.Instance.RemoveOrderInfo(chargeUID);
			}
			else
			{
				// Failed results are retried through the coroutine until the order's reqCount
				// exceeds 4, so from the fifth count on. At that point a failure message is shown
				// and the order dropped.
				if (PlatformDefine.Instance.GetOrderInfo(chargeUID).reqCount > 4)
				{
					PageMgr.AddSystemMessage(STR.Get("UI25824"), string.Empty, string.Empty, string.Empty);
					PlatformDefine.Instance.RemoveOrderInfo(chargeUID);
				}
				else
				{
					CoroutineMgr.single.StartChargeResultQuerry(chargeUID);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnChargeCubicStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int shopID = -1;
				string chargeUID = string.Empty;
				// Shop ID and charge UID are read but not stored by this handler.
				jEvt.Read().Get(ref shopID).Get(ref chargeUID);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnChargeGrowthPackFinish_ACK(JEvent jEvt)
		{
			return jEvt.m_eRetValue;
		}

		protected JError OnChargeGrowthPackStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int shopID = -1;
				string chargeUID = string.Empty;
				jEvt.Read().Get(ref shopID).Get(ref chargeUID);
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnConsumeItemBuy_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int newCubic = 0;
				JConsumeItemInfo jConsumeItemInfo = new JConsumeItemInfo();
				BagItemDetail bagItemDetail = new BagItemDetail();
				Structure itemStructure = bagItemDetail;
				// The item is read through a Structure-typed variable that starts out referring to
				// bagItemDetail, and is then converted into a JConsumeItemInfo.
				jEvt.Read().Get(ref newCubic).Get(ref itemStructure);
				jConsumeItemInfo = ConfigMgrHelper.BageItemDetailToJconsumeItemInfo(bagItemDetail);
				Info.jAccountInfo.m_nCubic = newCubic;
				Info.jAccountInfo.InsertItem(jConsumeItemInfo, false);
				if (PageDunInfo.obj)
				{
					PageDunInfo.obj.RefreshTotSweepCnt();
				}
				if (PageInven.obj)
				{
					// The inventory refresh reads the item's count back from m_dictComsumeItem by
					// UID, so the InsertItem call above must come first.
					PageInven.obj.RefreshItemList(5, jConsumeItemInfo.m_sConsumeItemID, Info.jAccountInfo.m_dictComsumeItem[jConsumeItemInfo.m_nConsumeItemUID].m_nConsumeItemCnt);
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnCouponEnter_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				if (PageCoupon.obj != null)
				{
					PageMgr.RemoveTop(PageCoupon.obj);
				}
				// The coupon page is removed before the confirmation box opens. The post list is
				// re-requested only while the friend page is open.
				PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
				pageMsgBox.SetTitle("UI0937");
				pageMsgBox.SetText("UI0980");
				pageMsgBox.SetBtnYes("UI0003", null);
				if (PageFriend.obj != null)
				{
					this.PostList_REQ();
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnDimensionPull_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte b_dimensionType = 0;
				JDropInfo eqMaterialDropInfo = new JDropInfo();
				JMoneyInfo jMoneyInfo = new JMoneyInfo();
				byte b_freeCntOfToday = 0;
				int remainFreeGoldSec = 0;
				int remainFreeCubicSec = 0;
				int id = 0;
				int cnt = 0;
				// The read order differs from the declaration order: type, money, drop info, free
				// count, gold seconds, cubic seconds, then an optional item ID and count.
				jEvt.Read().Get(ref b_dimensionType).Get(ref jMoneyInfo).Get(ref eqMaterialDropInfo).Get(ref b_freeCntOfToday).Get(ref remainFreeGoldSec).Get(ref remainFreeCubicSec).Get(ref id).Get(ref cnt);
				Info.jAccountInfo.InsertMoney(jMoneyInfo, true);
				Info.jAccountInfo.InsertItem(eqMaterialDropInfo);
				Info.jAccountInfo.m_byDailyFreeGoldPullCnt = b_freeCntOfToday;
				Info.jAccountInfo.SetFreeCubicRemainTime(remainFreeCubicSec);
				Info.jAccountInfo.SetFreeGoldRemainTime(remainFreeGoldSec);
				// An ID of 0 means the reply carried no extra item, so InsertItem is skipped.
				if (id != 0)
				{
					Info.jAccountInfo.InsertItem(id, cnt);
				}
				// Types 5 and 8 set their first-ten flags once. Later pulls of these types leave
				// the flags true.
				if ((int)b_dimensionType == 5 && !Info.jAccountInfo.m_bDimenCubicTenFirst)
				{
					Info.jAccountInfo.m_bDimenCubicTenFirst = true;
				}
				if ((int)b_dimensionType == 8 && !Info.jAccountInfo.m_bDimenPremCubicTenFirst)
				{
					Info.jAccountInfo.m_bDimenPremCubicTenFirst = true;
				}
				this.DimensionBroadcastList_REQ();
				if (PageDimension.obj)
				{
					PageDimension.obj.RefreshPurchase(b_dimensionType);
					// An open reward page is updated in place with the new drops and an empty
					// money list. Otherwise the dimension page shows the reward itself.
					if (PageDimensionReward.obj == null)
					{
						PageDimension.obj.ShowReward(eqMaterialDropInfo);
					}
					else
					{
						PageDimensionReward.obj.SetReward(eqMaterialDropInfo, new List<JMoneyInfo>());
						PageDimensionReward.obj.RefreshPrice();
					}
				}
				// Single pulls add 1 to the achievement and ten-pulls add 10. Types not listed
				// leave the achievement unchanged.
				switch ((JDictDimensionInfo.Type)b_dimensionType)
				{
				case JDictDimensionInfo.Type.eGoldOne:
				case JDictDimensionInfo.Type.eCashOne:
				case JDictDimensionInfo.Type.eCashPremiumOne:
					Info.UpdateGoogleAchieve(EGSAchieve.eDimensionPull, 1, -1, false);
					break;
				case JDictDimensionInfo.Type.eGoldTen:
				case JDictDimensionInfo.Type.eCashTen:
				case JDictDimensionInfo.Type.eCashTenFirst:
				case JDictDimensionInfo.Type.eCashPremiumTen:
					Info.UpdateGoogleAchieve(EGSAchieve.eDimensionPull, 10, -1, false);
					break;
				}
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnDunAdvFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				bool isWin = false;
				JDropInfo jItemDropInfo = new JDropInfo();
				int newGold = 0;
				JAccountExpGogiInfo jAccountExpGogiInfo = new JAccountExpGogiInfo();
				bool b_isAccountLvUp = false;
				Dictionary<long, int> dicExpInfo = new Dictionary<long, int>();
				short nStage = -1;
				byte b_star = 0;
				int blackMarketRemainSec = 0;
				int itemDetailTotAmount = 0;
				int AddItemSweepCubic = 0;
				// Eleven fields are read in this exact order. The level-up flag comes from the
				// server rather than being computed locally as in OnArenaFinish_ACK.
				jEvt.Read().Get(ref isWin).Get(ref jItemDropInfo).Get(ref newGold).Get(ref jAccountExpGogiInfo).Get(ref b_isAccountLvUp).Get(ref dicExpInfo).Get(ref nStage).Get(ref b_star).Get(ref blackMarketRemainSec).Get(ref itemDetailTotAmount).Get(ref AddItemSweepCubic);
				if (World.single != null)
				{
					World.single.ReportFinishResult(true);
				}
				if (b_isAccountLvUp)
				{
					PageLevelUp.showLevelUpPage = true;
					Info.b_isAccountLvUp = true;
				}
				PageBattleResultNew pageBattleResultNew = (PageBattleResultNew)PageMgr.Add("PopupBattleResultNew");
				pageBattleResultNew.InitData(isWin, b_star, jAccountExpGogiInfo, AddItemSweepCubic, newGold, jItemDropInfo, dicExpInfo, true);
				// Account exp and gogi are applied whether the battle was won or lost.
				Info.UpdateAccountExp(jAccountExpGogiInfo.m_nAccountExp, jAccountExpGogiInfo.AccountAddExp);
				Info.jAccountInfo.m_sGogi = jAccountExpGogiInfo.m_sGogi;
				// Gold, items, unit exp, stars, black market time and the MAT event are applied
				// only on a win.
				if (isWin)
				{
					Info.jAccountInfo.m_nGold = newGold;
					Info.jAccountInfo.InsertItem(jItemDropInfo);
					Info.jAccountInfo.SetUnitExp(dicExpInfo);
					Info.jAccountInfo.SetDunResultStar(isWin, nStage, b_star);
					Info.jAccountInfo.SetBlackMarketRemainTime(blackMarketRemainSec);
					Info.SetMATEvent(EDunType.eDunNomal, nStage, 0);
				}
				// itemDetailTotAmount is inserted as reward type 56 on both wins and losses.
				Info.jAccountInfo.InsertMoney(56, itemDetailTotAmount, false);
				PushMgr.SetTDMsg(Info.jAccountInfo.m_sTopAdvDunID, "Dun");
			}
			return jEvt.m_eRetValue;
		}

		protected JError OnDunAdvStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				LJDunFightPrepare_S2C lJDunFightPrepare_S2C = new LJDunFightPrepare_S2C();
				lJDunFightPrepare_S2C.Deserialize(jEvt.Read());
				// The world's totals for items and gold are set before StartBattle, which also
				// receives the full prepare reply. The gogi and dungeon ID are narrowed to short.
				World.totalItemPut = lJDunFightPrepare_S2C.RewardCount;
				World.totalGoldPut = lJDunFightPrepare_S2C.Gold;
				Info.jAccountInfo.m_sGogi = (short)lJDunFightPrepare_S2C.CurGogi;
				Info.curSelectedDunID = (short)lJDunFightPrepare_S2C.DunId;
				Info.StartBattle(PartyType.Battle, lJDunFightPrepare_S2C);
			}
			return jEvt.m_eRetValue;
		}
	}
}
