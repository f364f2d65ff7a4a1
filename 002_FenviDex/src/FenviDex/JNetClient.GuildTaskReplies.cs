/*
 * Server reply handlers for one part of the network client. Each handler checks IsOK and, on
 * success, deserializes jEvt.m_jBuff into the matching S2C message. Most then write the result
 * into the shared Info cache (account, guild, blood team, dungeon status, tower data) and only
 * after that refresh whichever page singleton is open, so pages read the fresh values. Some also
 * send follow-up requests, such as chat notices to troop members or a quest list refresh. Every
 * handler returns jEvt.m_eRetValue whether or not it succeeded, so the server's result code
 * reaches the event dispatcher unchanged.
 */
using System.Collections.Generic;
using JClass;
namespace FenviDex
{
		/// <summary>
		/// 网络客户端
		/// </summary>
		internal partial class JNetClient : UtilSys.JEvtMapper
		{
				#region GUILD

				/// <summary>
				/// 公会建立的同时 创建血盟
				/// </summary>
				protected JEvtSys.JError CreateBloodTeam_S2C(JEvtSys.JEvent jEvt)
				{
						// On failure nothing is changed locally; the error code still reaches the
						// caller through the return value.
						if (jEvt.IsOK())
						{
								//消息:建立血盟-成功 
								CreateBloodTeam_S2C _Return = new CreateBloodTeam_S2C();
								// Deserialize fills _Return from the raw reply buffer, and every
								// field read below comes from it.
								_Return.Deserialize(jEvt.m_jBuff);

								//设置血盟数据
								Info.jBloodBrotherInfo.SetBloodTeamData(_Return.TeamInfo);

								//清理阻挡
								CommonFun.RemoveTopBreak();

								//发公告
								string sMsg = string.Format (STR.Get ("UI25453"), _Return.TeamInfo.TeamName);
								// The announcement puts the new team's name into the localized
								// text resolved by STR.Get.
								PageMgr.AddSystemMessage (sMsg, string.Empty, string.Empty, string.Empty);

								// Gathers the account IDs of the other troop members only. For
								// example, a troop of three that includes the local player gives
								// two IDs, because the local account UID is skipped.
								List<long> list_accountID = new List<long>();
		
								foreach ( TroopMemberInfo item in Info.mySelfTroopInfo.list )
								{
										if (item.AccountId != Info.jAccountInfo.m_nAccountUID) 
										{
												list_accountID.Add(item.AccountId);
										}
								}

								//让公会队员创建血盟
								string teamid = _Return.TeamInfo.teamId.ToString();
								// The team ID is sent as a string, together with the troop ID, so
								// the chat server can tell the other members to create the blood
								// team on their side.
								JDRChatClient.single.BloodBrotherCreateSuc_REQ(list_accountID, 
										Info.mySelfTroopInfo.TroopId, teamid);
						}
						else
						{
								//消息:建立血盟-失败 
						}	
						// The result code is returned on both branches.
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// 获得血盟信息
				/// </summary>
				protected JEvtSys.JError GetBloodTeamInfos_S2C(JEvtSys.JEvent jEvt)
				{
						// The server data is always stored first, whatever the isUpdateData flag
						// says below.
						if (jEvt.IsOK())
						{
								//消息: 查看血盟-成功
								GetBloodTeamInfos_S2C _Return=new GetBloodTeamInfos_S2C();
								_Return.Deserialize(jEvt.m_jBuff);

								//设置血盟数据
								Info.jBloodBrotherInfo.SetBloodTeamData(_Return.TeamInfo);

								//设置完血盟数据后,给PageFriend 赋值
								if (!Info.jBloodBrotherInfo.isUpdateData) 
								{
										if(PageFriend.obj != null)
										{
												PageFriend.obj.SetBloodData(_Return.TeamInfo);
										}else
										{

										}
								}
								else
								{
										// Clearing the flag here means the next reply of this kind
										// updates PageFriend again.
										Info.jBloodBrotherInfo.isUpdateData = false;
								}
						}
						else
						{
								//消息: 查看血盟-失败
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// 解散血盟信息(队长进去)
				/// </summary>
				protected JEvtSys.JError DissolveBloodTeam_S2C(JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK())
						{
								//消息: 解散-血盟-成功
								DissolveBloodTeam_S2C _Return=new DissolveBloodTeam_S2C();
								// The parsed message is not read further; the handler relies on
								// the cached troop and blood team data.
								_Return.Deserialize(jEvt.m_jBuff);

								//通知公会队员自己解散血盟
								List<long> list_accountID = new List<long>();
								// Uses the same filter as the create handler: every troop member
								// except the local account gets notified.
								foreach (TroopMemberInfo item in Info.mySelfTroopInfo.list)
								{
										if (item.AccountId != Info.jAccountInfo.m_nAccountUID) 
										{
												list_accountID.Add(item.AccountId);
										}
								}
								// mySelfBloodTeamInfo.teamId is read here, before
								// ClearBloodBrotherData runs further down. Clearing first would
								// lose the ID sent to the chat server.
								JDRChatClient.single.BloodBrotherDissolveSuc_REQ (list_accountID, 
										Info.jBloodBrotherInfo.mySelfBloodTeamInfo.teamId, string.Empty);

								//清理阻挡
								CommonFun.RemoveTopBreak();

								//发公告
								PageMgr.AddSystemMessage("UI25805", string.Empty, string.Empty, string.Empty);

								//清除血盟数据
								Info.jBloodBrotherInfo.ClearBloodBrotherData();

						}
						else
						{
								//消息: 解散-血盟-失败
						}		
						// The result code is returned whether or not the dissolve succeeded.
						return jEvt.m_eRetValue;
				}
				#endregion GUILD

				#region 贵族
				/// <summary>
				/// 获取世界等级
				/// </summary>
				public JEvtSys.JError GetLJTop100AvgLv_ACK(JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK()) 
						{
								LJTop100AvgLv_S2C _Return=new LJTop100AvgLv_S2C();
								_Return.Deserialize(jEvt.m_jBuff);
								// Stores the world level from the reply directly into the account
								// cache.
								Info.jAccountInfo.m_WorldLevel = _Return.Lv;
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// 获取帐号信息寶石
				/// </summary>
				public JEvtSys.JError GetAccountNobilityInfo_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GetAccountNobilityInfo_S2C _Return = new GetAccountNobilityInfo_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								//賦值資訊
								Info.nobilityInfo = _Return.accountNobilityInfo;
								if (PageEquipment.Instance != null) {
										// b_isUpateJazz is false here, so InitJazz is called in
										// its plain refresh mode.
										Info.b_isUpateJazz = false;
										PageEquipment.Instance.InitJazz (_Return.accountNobilityInfo);
								}
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// 喚醒寶石
				/// </summary>
				public JEvtSys.JError GetAccountNobility_UP_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								AccountNobility_UP_S2C _Return = new  AccountNobility_UP_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
						
								Info.nobilityInfo = _Return.accountNobilityInfo;
								// The nobility level is copied onto the account before
								// ChangePlayerHeadInfo runs, so the header shows the new level.
								Info.jAccountInfo.m_iNobilityLv = _Return.accountNobilityInfo.iNobilityLv;

								if (PageGate.obj != null)
										PageGate.obj.ChangePlayerHeadInfo ();
								if (PageEquipment.Instance != null) {
										// b_isUpateJazz is true only for the duration of this
										// InitJazz call. It is reset right after, so later
										// refreshes do not see the upgrade flag.
										Info.b_isUpateJazz = true;
										PageEquipment.Instance.InitJazz (_Return.accountNobilityInfo);
										Info.b_isUpateJazz = false;
								}
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// 升級寶石
				/// </summary>
				public JEvtSys.JError GetAccountNobilityDonate_ACK (JEvtSys.JEvent jEvt)
				{
						// Same state update as the awaken reply: level and nobility info are
						// cached first, then the gate header is refreshed.
						if (jEvt.IsOK ()) {
								AccountNobilityDonate_S2C _Return = new AccountNobilityDonate_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								
								Info.jAccountInfo.m_iNobilityLv = _Return.accountNobilityInfo.iNobilityLv;
								Info.nobilityInfo = _Return.accountNobilityInfo;
								
								if (PageGate.obj != null)
										PageGate.obj.ChangePlayerHeadInfo ();
								
								// The gold, money and bag item updates below run only when
								// PagePresent.Instance exists.
								if (PagePresent.Instance != null) {
										Info.jAccountInfo.m_nGold = _Return.iCurrentGold;
										List<JMoneyInfo> ls = new List<JMoneyInfo> ();
										// The gold entry carries the server's current total as
										// m_nRewardValue, wrapped in a one-element list for
										// InsertMoney.
										var gold = new JMoneyInfo () {
												m_byRewardType = (byte)EMoneyType.eGold,
												m_nRewardValue = _Return.iCurrentGold, 
												m_nGetValue =0//若为0 设置传进来的值 若不为零设置为设置为原来的值
										};
										ls.Add (gold);
										Info.jAccountInfo.InsertMoney (ls, false);
										//更新道具金币信息
										Info.jAccountInfo.InsertItem (_Return.bagItemDetail, true);
										// InitData runs before DropTips and InitDataSpecial, so
										// the tips and special data are shown on top of the
										// refreshed page.
										PagePresent.Instance.InitData ();
										PagePresent.Instance.DropTips (_Return.jDropInfo, _Return.lJMoneyInfo);// 可能会获得道具 和 金币
										PagePresent.Instance.InitDataSpecial ();
								}
								
								if (PageEquipment.Instance != null) {
										Info.b_isUpateJazz = false;
										PageEquipment.Instance.InitJazz (_Return.accountNobilityInfo);
								}
								//刷新任务
								QuestList_REQ();
								// After the quest list request is sent, a localized success
								// message is posted.
								PageMgr.AddSystemMessage(STR.Get("UI25686"), string.Empty, string.Empty, string.Empty);
						}
		
						return jEvt.m_eRetValue;
				}
				#endregion 贵族

				#region 自动狩猎自动战斗

				/// <summary>
				/// 获取自动战斗数据
				/// </summary>
				public JEvtSys.JError GetDunAutoFightStatus_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								DunAutoFightStatus_S2C _Return = new DunAutoFightStatus_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// The whole status object is replaced by the server's copy, so the
								// branches below read only fresh values.
								Info.dunAutoFightStatus = _Return.dunAutoFightStatus;
								//提示主界面 是否放弃自动狩猎
								if (Info.dunAutoFightStatus.sDunID > 0 && !Info.dunAutoFightStatus.isReward) {

										if (Info.dunAutoFightStatus.sDunID != -1) {
												// This branch is reached when the status holds a
												// dungeon ID above 0 whose reward is not yet taken.
												// It selects that dungeon and opens PopupDunInfo
												// with fromSelectZone set to false.
												Info.curSelectedDunID = Info.dunAutoFightStatus.sDunID;
												PageDunInfo dunInfoPage = PageMgr.Add ("PopupDunInfo") as PageDunInfo;
												dunInfoPage.fromSelectZone = false;
										} else {
												GameDebug.LogError ("DunID == -1");
										}
								} else if (Info.iGoDup == 1) {

										// With no pending run, iGoDup decides what happens next: 1
										// opens the main UI popup if the main page exists, 2 opens
										// zone selection, and any other value opens nothing.
										if (PageMainUi.obj != null) {
												PageMainUi.obj.OpenPopupFromNet ();
										}
								} else if (Info.iGoDup == 2) {

										CommonFun.OpenPageSelectZone ();
								}
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// Start reply: stores the gogi total the server reports and starts the auto-fight
				/// display if PageAutoPlay is open.
				/// </summary>
				public JEvtSys.JError GetDunAutoFightStart_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								DunAutoFightStart_S2C _Return = new DunAutoFightStart_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// iGogiTotal is narrowed to short to fit m_sGogi.
								Info.jAccountInfo.m_sGogi = (short)_Return.iGogiTotal;
								if (PageAutoPlay.obj != null) {
										PageAutoPlay.obj.StartAutoFight ();
								}
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// End reply: applies the rewards, updates the cached auto-fight status and shows
				/// the result and level-up popups.
				/// </summary>
				public JEvtSys.JError GetDunAutoFightEnd_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								DunAutoFightEnd_S2C _Return = new DunAutoFightEnd_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								//把奖励和体力更新到内存
								Info.jAccountInfo.InsertMoney (_Return.dunAutoFightEnd.lJMoneyInfo, true);
								Info.jAccountInfo.InsertItem (_Return.dunAutoFightEnd.jDropInfo);
								Info.jAccountInfo.m_sGogi = _Return.dunAutoFightEnd.jAccountExpGogiInfo.m_sGogi;
								Info.UpdateAccountExp (_Return.dunAutoFightEnd.jAccountExpGogiInfo.m_nAccountExp, _Return.dunAutoFightEnd.jAccountExpGogiInfo.AccountAddExp);
								//弹出自动狩猎界面 并设置界面信息
								Info.dunAutoFightStatus.sDunID = _Return.dunAutoFightEnd.sDunID;
								Info.dunAutoFightStatus.isReward = true;
								Info.dunAutoFightStatus.isComplete = _Return.dunAutoFightEnd.isComplete;
								// The popup is cast with as, and SetReward is skipped if the cast
								// gives null.
								PageAutoPlayResult page = PageMgr.Add ("PopupAutoPlayResult") as PageAutoPlayResult;
								if (page != null) {
										page.SetReward (_Return.dunAutoFightEnd.jDropInfo, _Return.dunAutoFightEnd.lJMoneyInfo, _Return.dunAutoFightEnd.iCompleteNum, _Return.dunAutoFightEnd.iGogiRetun, _Return.dunAutoFightEnd.iAddExp);
								}
								//检查是否升级
								if (_Return.dunAutoFightEnd.bLvUP) {
										PageLevelUp levelUpPage = PageMgr.Add ("PopupLevelUp") as PageLevelUp;
										// OnlyCloseSelf is set on the level-up popup, and the
										// dungeon gate label is refreshed only if the gate
										// instance exists.
										levelUpPage.OnlyCloseSelf = true;
										if (DungeonGate.Instance)
												DungeonGate.Instance.RefreshLab ();
								}
								//若界面开启，则关闭
								if (PageDunInfo.obj != null) {
										// The dungeon info page is told to close its auto-play
										// part only when that page is open.
										PageDunInfo.obj.CloseAutoPlay ();
								}
						}
						return jEvt.m_eRetValue;
				}
				#endregion 自动狩猎自动战斗

				#region 公会悬赏
				//公会 - 悬赏 - 获取队伍信息
				protected JEvtSys.JError GuildTaskGetTeamList_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildTaskGetTeamList_S2C _Return = new GuildTaskGetTeamList_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// The full team list is cached first, and then an open reward page
								// switches to the total tab built from it.
								Info.myGuild.PostRewardTeamList = _Return.TeamInfos;
								//界面已经显示时 直接刷新
								if (PageGuildPostReward.obj != null) {
										PageGuildPostReward.obj.SetTabTypeData (PageGuildPostReward.PostRewardTabType.eTotal);
								}
						}
						return jEvt.m_eRetValue;
				}

				//公会 - 悬赏 - 获取自己队伍信息
				protected JEvtSys.JError GuildTaskGetMyTeamInfo_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildTaskGetMyTeamInfo_S2C _Return = new GuildTaskGetMyTeamInfo_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// Only the member list is replaced, and an open page shows the
								// self tab.
								Info.myGuild.PostRewardMemberInfos = _Return.MemberInfos;
								//界面已经显示时 直接刷新
								if (PageGuildPostReward.obj != null) {
										PageGuildPostReward.obj.SetTabTypeData (PageGuildPostReward.PostRewardTabType.eSelf);
								}
						}
						return jEvt.m_eRetValue;
				}

				//公会 - 悬赏 - 发起服务队
				protected JEvtSys.JError GuildTaskPublish_S2C (JEvtSys.JEvent jEvt)
				{
						// The deducted money comes back as the new totals and is applied with
						// InsertMoney.
						if (jEvt.IsOK ()) {
								GuildTaskPublish_S2C _Return = new GuildTaskPublish_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								//发起队伍后扣除灵魂之书 [返回扣除后的个数]
				Info.jAccountInfo.InsertMoney(_Return.MoneyInfos, false);
								//刷新显示信息
								if (null != _Return.MemberInfo) {
#region 6.22公会悬赏单通知
										// When the reply has a member entry, the guild is marked
										// as taking part. The member list becomes a one-element
										// list holding only the publisher's own entry.
										Info.myGuild.SetGuildPostRewardData (true);
										List<LJGuildTaskMemberInfo> infos = new List<LJGuildTaskMemberInfo> ();
										infos.Add (_Return.MemberInfo);
										Info.myGuild.PostRewardMemberInfos = infos;
										//界面开启时 刷新
										if (PageGuildPostReward.obj != null) {
												PageGuildPostReward.obj.SetTabTypeData (PageGuildPostReward.PostRewardTabType.eSelf);
										}
#endregion
								}
						}
						return jEvt.m_eRetValue;
				}

				//公会 - 悬赏 - 加入服务队
				protected JEvtSys.JError GuildTaskJoinTeam_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildTaskJoinTeam_S2C _Return = new GuildTaskJoinTeam_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// On joining, the guild is marked as taking part and the member
								// list is replaced. If the page is closed, the system message is
								// shown instead of a refresh.
								Info.myGuild.SetGuildPostRewardData (true);
								Info.myGuild.PostRewardMemberInfos = _Return.MemberInfos;
								if (null != PageGuildPostReward.obj) {
										PageGuildPostReward.obj.SetTabTypeData (PageGuildPostReward.PostRewardTabType.eSelf);
								} else {
										PageMgr.AddSystemMessage ("UI25486", string.Empty, string.Empty, string.Empty);
								}
						}
						return jEvt.m_eRetValue;
				}
				//公会 - 悬赏 - 退出服务队
				protected JEvtSys.JError GuildTaskExitTeam_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildTaskExitTeam_S2C _Return = new GuildTaskExitTeam_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
				// Leaving reverses joining: the flag is set to false and the member list is
				// emptied in place.
				Info.myGuild.SetGuildPostRewardData(false);
				Info.myGuild.PostRewardMemberInfos.Clear();
				if (null != PageGuildPostReward.obj)
				{
					// Here SetTabType is called rather than SetTabTypeData, switching an open page
					// back to the total tab.
					PageGuildPostReward.obj.SetTabType(PageGuildPostReward.PostRewardTabType.eTotal);
				}
						}
						return jEvt.m_eRetValue;
				}

				#endregion

				#region 公会福利
				protected JEvtSys.JError GuildGetWelfareShopInfo_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildGetWelfareShopInfo_S2C GuildSpeilInfo = new  GuildGetWelfareShopInfo_S2C ();
								// The reply is only parsed; nothing is stored and no page is
								// refreshed.
								GuildSpeilInfo.Deserialize (jEvt.m_jBuff);
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>   
				/// 购买兑换券物品
				/// </summary>
				protected JEvtSys.JError GuildBuyWelfareGift_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildBuyWelfareGift_S2C GuildSpeilInfo = new GuildBuyWelfareGift_S2C ();
								GuildSpeilInfo.Deserialize (jEvt.m_jBuff);

								//提示购买成功
								PageMgr.AddSystemMessage (STR.Get ("UI24289"), string.Empty, string.Empty, string.Empty);

								// Money is applied before SetMoneyInfo, so the welfare page shows
								// the new balance.
								Info.jAccountInfo.InsertMoney (GuildSpeilInfo.MoneyInfos, false);
								if (PageGuildWelfare.obj != null) {
										PageGuildWelfare.obj.SetMoneyInfo ();
								}

						}
						return jEvt.m_eRetValue;
				}
				#endregion

				#region 公会弹劾
				protected JEvtSys.JError GuildImpeach_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildImpeach_S2C _Return = new GuildImpeach_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								JClass.JGuildUserInfo gui;
								// The guild user dictionary is keyed by account ID. The old
								// master's grade is set to 2 only if that entry is still at the
								// master grade.
								if (Info.myGuild.m_infoGuild.m_dictGuildUserInfo.TryGetValue (_Return.OldMasterId, out gui)) {
										if (gui.m_byGrade == (byte)JDict.EGuildGrade.eGuildMaster) {
												gui.m_byGrade = 2;
										}
								}

								// The local account's grade is set to 1 both in its member entry
								// and in the guild's own m_byGrade, keeping the two in step.
								if (Info.myGuild.m_infoGuild.m_dictGuildUserInfo.TryGetValue (Info.jAccountInfo.m_nAccountUID, out gui)) {
										gui.m_byGrade = 1;
										Info.myGuild.m_infoGuild.m_byGrade = 1;
								}

								if (PageGuildInfo.obj != null) {
										// The guild info page is redrawn only when open, after
										// both grade changes.
										PageGuildInfo.obj.RefreshGuildInfo ();
								}
						}
						return jEvt.m_eRetValue;
				}
				#endregion

				#region  排行榜
				/// <summary>
				/// 获取公共排行榜
				/// </summary>
				public JEvtSys.JError GetCommonRankList_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GetCommonRankList_S2C _Return = new GetCommonRankList_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								if (PageRankingList.Obj != null) {
										// Rank data is never cached; if the ranking page is
										// closed, the reply is dropped.
										PageRankingList.Obj.InitData (_Return.iRankListType, _Return.myRank, _Return.myData, _Return.lRankListCommon);
								}
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// 获取个性排行榜
				/// </summary>
				public JEvtSys.JError GetPerEquipRankList_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GetPerEquipRankList_S2C _Return = new GetPerEquipRankList_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);

								if (PageRankingList.Obj != null) {
										// is_showModel picks the handler: InitPerWeaponData when
										// true, InitPerWeapon when false.
										if (PageRankingList.Obj.is_showModel)
												PageRankingList.Obj.InitPerWeaponData (_Return.iRankListType, _Return.myRank, _Return.myData, _Return.rankListPerEquip);
										else if (!PageRankingList.Obj.is_showModel)
												PageRankingList.Obj.InitPerWeapon (_Return.iRankListType, _Return.myRank, _Return.myData, _Return.rankListPerEquip);
								}
						}
						return jEvt.m_eRetValue;
				}

				/// <summary>
				/// 通过工会ID 获取工会信息(返回推荐成员前N)
				/// </summary>
				public JEvtSys.JError GetGuildInfoById_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								GuildGetInfoById_S2C _Return = new GuildGetInfoById_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								if (PageRankingList.Obj != null) {
										// The first argument is passed as null, and only the guild
										// recommend info from the reply is used.
										PageRankingList.Obj.OnClickFormATeamOperatorInfo (null, _Return.guildRecommendInfo);
								}
						}
						return jEvt.m_eRetValue;
				}
				#endregion 排行榜
				#region 组队竞技场
				/// <summary>
				/// 获取3v3组队的排名排点
				/// </summary>
				public JEvtSys.JError LJGet3v3Info_S2C_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								LJGet3v3Info_S2C _Return = new LJGet3v3Info_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// Rank and score are stored on the manager before branching, so
								// every type value sees them.
								PageTeamLenusManager.single.TeamLenusRank = _Return.Rank;
								PageTeamLenusManager.single.TeamLenusScore = _Return.Score;
								// type 0 shows the info panel if PageTeamLenus is open. Types 1, 2
								// and 3 each open a different manager panel, and any other value
								// only stores the data.
								if (_Return.type == 0 && PageTeamLenus.obj != null) {
										PageTeamLenus.obj.ShowInfoPanel ();
								}
								if (_Return.type == 1) {
										PageTeamLenusManager.single.OpenTeamLenusPanle ();
								} else if (_Return.type == 2) {
										PageTeamLenusManager.single.OpenTeamLenusToTeamForWaitingPanel ();
								} else if (_Return.type == 3) {
										PageTeamLenusManager.single.OpenTeamLenusToTeamForWaitingPanelForTeamMembers ();
								}
						}
						return jEvt.m_eRetValue;
				}
				#endregion
				#region 组队副本home界面
				/// <summary>
				/// 获取暴君信息
				/// </summary>
				public JEvtSys.JError RequestTyrantInfo_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								TyrantInfo_S2C _Return = new TyrantInfo_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// The page test relies on the object's implicit bool conversion
								// instead of a null comparison.
								if (PageTeamDungeon.obj) {
										PageTeamDungeon.obj.SetTyrantTeamInfo (_Return.TyrantGroupId, _Return.attacktimes, _Return.statelist);
								}
						}
						return jEvt.m_eRetValue;
				}
				/// <summary>
				/// 获取军师信息
				/// </summary>
				public JEvtSys.JError RequestKinghtInfo_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								KinghtInfo_S2C _Return = new KinghtInfo_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// The trial reply carries attack times plus two order values that
								// are passed straight to the page.
								if (PageTeamDungeon.obj) {
										PageTeamDungeon.obj.SetTrialTeamInfo (_Return.attacktimes, _Return.pOrder, _Return.sOrder);
								}
						}
						return jEvt.m_eRetValue;
				}
				#endregion
		
				#region 机关兽

				/// <summary>
				///  item制作
				/// </summary>
				protected JEvtSys.JError ItemMake_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								ItemMake_S2C _Return = new ItemMake_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								JDropInfo dropInfo = _Return.NewDropInfo;
								List<JClass.JMoneyInfo> moneyInfos = _Return.MoneyInfos;
								// Money is inserted with true, then NewDropInfo, then DropInfo is
								// inserted as a separate second drop.
								Info.jAccountInfo.InsertMoney (moneyInfos, true);
								Info.jAccountInfo.InsertItem (dropInfo);

								Info.jAccountInfo.InsertItem (_Return.DropInfo);

								// The drop effect is shown only for NewDropInfo, and only when it
								// holds at least one item or the money list has an entry.
								if (ConfigMgrHelper.GetItemNumInDropInfo (dropInfo) > 0 || moneyInfos.Count > 0) {
										PageMgr.obj.AddDropItemEffect (dropInfo);
								}
								if (PageCompose.obj != null) {
										// Any open compose page or gift box page is removed from
										// the top of the page stack.
										PageMgr.RemoveTop (PageCompose.obj);
								}

								if (PageComposeGiftBox.obj != null) {
										PageMgr.RemoveTop (PageComposeGiftBox.obj);
								}

								if (PageUnitInfo.obj != null) {
										PageUnitInfo.obj.ShowUpGradeInfoPanle (false);
								}

								//刷新背包界面
								if (PageAllItemBag.obj != null) {
										// The bag page is rebuilt on its current tab, so the user
										// stays where they were.
										PageAllItemBag.obj.InitData (PageAllItemBag.obj.GetTabType ());
								}
						}
						return jEvt.m_eRetValue;
				}
		
				/// <summary>
				/// 使用背包内的物品
				/// </summary>
				protected JEvtSys.JError BagItemUse_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								BagItemUse_S2C _Return = new BagItemUse_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								JClass.JConsumeItemInfo info = new JConsumeItemInfo ();
								// Searches the consumable dictionary's values in order for a
								// matching item ID, cast to short, and stops at the first match.
								// If nothing matches, the new empty JConsumeItemInfo made above is
								// used instead.
								foreach (var i in Info.jAccountInfo.m_dictComsumeItem) {
										if (i.Value.m_sConsumeItemID == (short)_Return.ItemId) {
												info = i.Value;
												break;
										}
								}
								// The count is set to the server's remaining amount, not
								// decremented locally. For example, using one of five gives
								// CurrentNum 4.
								info.m_nConsumeItemCnt = _Return.CurrentNum;
								Info.jAccountInfo.InsertItem (info, true);
				
				
								JDropInfo dropInfo = _Return.DropInfo;
								List<JClass.JMoneyInfo> moneyInfos = _Return.MoneyInfos;
								Info.jAccountInfo.InsertMoney (moneyInfos, true);
								Info.jAccountInfo.InsertItem (dropInfo);
								if (ConfigMgrHelper.GetItemNumInDropInfo (dropInfo) > 0 || moneyInfos.Count > 0) {
										// PageMultipleReward.obj is read right after PageMgr.Add,
										// so this depends on Add having set that singleton.
										PageMgr.Add ("PopupMultipleReward");
										PageMultipleReward.obj.SetReward (dropInfo, moneyInfos, false, -1, 0, string.Empty);
								}
								//刷新背包界面
								if (PageAllItemBag.obj != null) {
										PageAllItemBag.obj.InitData (PageAllItemBag.obj.GetTabType ());
								}
						} else {
						}
						return jEvt.m_eRetValue;
				}
				#endregion

				#region 英雄

				protected JEvtSys.JError HeroUpGrade_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								HeroUpGrade_S2C _Return = new HeroUpGrade_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// The TD message is keyed by the hero's config ID.
								PushMgr.SetTDMsg (_Return.ConfigId, "HeroUpGrade");

								JClass.JUnitInfo uinfo = Info.GetUnitInfoByID (_Return.ConfigId);
								//获取当前战斗力
								int tmpScore = Info.Dict.GetUnitBattleScore (uinfo);
								Info.GetUnitInfoByID (_Return.ConfigId).m_byUnitGrade = (UtilSys.JByte)_Return.NewGrade;

								//获取升级后的战斗力
								JClass.JUnitInfo _info = Info.GetUnitInfoByID (_Return.ConfigId);
								int tmpAfterScore = Info.Dict.GetUnitBattleScore (_info);

								// Costs and drops are applied after the score comparison; only the
								// grade change affects tmpAfterScore.
								Info.jAccountInfo.InsertMoney (_Return.MoneyInfos, false);
								Info.jAccountInfo.InsertItem (_Return.DropInfo);

								if (PageUnitInfo.obj != null) {
										PageUnitInfo.obj.ShowUpGradeInfoPanle (true);
										// The page floats the difference between the two scores,
										// for example 1200 to 1350 showing the gain.
										PageUnitInfo.obj.FloatFightPower (tmpScore, tmpAfterScore);
								}
								if (PageGate.obj != null) {
										PageGate.obj.LocalPlayerRefreshAvatar ();
								}

								//刷新成就
								Obj.RequestUnitExploreList ();

						}
						return jEvt.m_eRetValue;
			
				}

				/// <summary>
				/// 英雄信物提升
				/// </summary>
				protected JEvtSys.JError UpPersonalEquipControlLv_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								UpPersonalEquipControlLv_S2C _Return = new UpPersonalEquipControlLv_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// Same before and after scoring as the hero upgrade, but the
								// changed value is PersonalEquipControlLv and the cost is applied
								// in between.
								JClass.JUnitInfo uinfo = Info.GetUnitInfoByID ((short)_Return.unitId);
								//获取当前战斗力
								int tmpScore = Info.Dict.GetUnitBattleScore (uinfo);
								//更新英雄个人装备控制等级
								Info.GetUnitInfoByID ((short)_Return.unitId).PersonalEquipControlLv = _Return.currentLv;
								//扣除玩家消耗的灵魂之书
								Info.jAccountInfo.InsertMoney (_Return.consumeMoney, false);
								//获取当前战斗力
								JClass.JUnitInfo uinfo2 = Info.GetUnitInfoByID ((short)_Return.unitId);
								int tmpAfterScore = Info.Dict.GetUnitBattleScore (uinfo2);
								if (PageUnitInfo.obj != null) {
										PageUnitInfo.obj.ShowPersonalWeaponControlUpEffect (true);
										PageUnitInfo.obj.ShowPersonWeaponInfo ();
										PageUnitInfo.obj.FloatFightPower (tmpScore, tmpAfterScore);
										// The unit alarm check runs only inside the page branch,
										// after the weapon info is redrawn.
										AlarmIcon.CallAlarmCheck (AlarmEventType.Unit);
								}
						}
						return jEvt.m_eRetValue;
				}
	
				#endregion

				/// <summary>
				/// 物品合成
				/// </summary>
				protected JEvtSys.JError ItemCombining_S2C (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								ItemCombining_S2C _Return = new ItemCombining_S2C ();
								// The reply is parsed and not used further.
								_Return.Deserialize (jEvt.m_jBuff);
						}
						return jEvt.m_eRetValue;
				}
				#region 竞技场
				public JEvtSys.JError GetFightTourInfo_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								TowerGetInfo_S2C _Return = new TowerGetInfo_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// All three tower values are narrowed from the reply to short.
								Info.FightTowerInfo.MaxTourId = (short)_Return.TopFloor;
								Info.FightTowerInfo.CurChallengeNum = (short)_Return.ChallengeNum;
								Info.FightTowerInfo.CurSweapNum = (short)_Return.SweepNum;
						}
						return jEvt.m_eRetValue;
				}

				public JEvtSys.JError GetFightTourSweapInfo_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								TowerSweep_S2C _Return = new TowerSweep_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								// Builds two index-aligned lists with one entry per sweep round,
								// in the form GetRewardStrList expects.
								List<JDropInfo> dropInfoList = new List<JDropInfo> ();
								List<List<JClass.JMoneyInfo>> moneyInfoList = new List<List<JClass.JMoneyInfo>> ();
								foreach (LJDropMsg tmpDropMsg in _Return.SweepDropMsgs) {
										dropInfoList.Add (tmpDropMsg.DropInfo);
										moneyInfoList.Add (tmpDropMsg.MoneyInfos);
								}

								List<string> ListItems = RewardEffectUI.GetRewardStrList (dropInfoList, moneyInfoList);
								RewardEffectUI.ShowRewardEff (ListItems);
								//检测扫荡过程中的升级
								bool bLvUP = false;
								// Checks each round for a level-up. The round's exp reward goes
								// through GetCalcMaxAmount, and the level from that amount is
								// compared with the level from the current m_nExp.
								foreach (LJDropMsg sweepMsg in _Return.SweepDropMsgs) {
										// Once a level-up is found, bLvUP stops this inner loop
										// for all later rounds. The break only leaves the inner
										// loop, so the outer loop still inserts every round's
										// rewards.
										for (int i = 0; i < sweepMsg.MoneyInfos.Count && !bLvUP; ++i) {
												if (sweepMsg.MoneyInfos [i].m_byRewardType == (byte)EMoneyType.eExp) {
														int maxExp = Info.jAccountInfo.GetCalcMaxAmount (EMoneyType.eExp, sweepMsg.MoneyInfos [i].m_nRewardValue);
														int iLv = ConfigMgrHelper.GetAccountLv (Info.jAccountInfo.m_nExp);
														int iLv2 = ConfigMgrHelper.GetAccountLv (maxExp);
														if (iLv < iLv2) {
																bLvUP = true;
																break;
														}
												}		
										}
										//更新帐号掉落信息
										Info.jAccountInfo.InsertItem (sweepMsg.DropInfo);
										// Each round's money is inserted after its own check, so
										// the next round compares against the account as updated
										// by the earlier rounds.
										Info.jAccountInfo.InsertMoney (sweepMsg.MoneyInfos, true);
								}
								// The counts are taken from the reply rather than decremented
								// locally.
								Info.FightTowerInfo.CurSweapNum = (short)_Return.SweepNum;
								Info.FightTowerInfo.CurChallengeNum = (short)_Return.ChallengeNum;
								if (PageFightTourInfo.Obj != null) {
										PageFightTourInfo.Obj.SweapTourSucced (_Return.SweepDropMsgs);
								}
								// A single level-up popup is shown however many rounds crossed a
								// level.
								if (bLvUP) {
										PageMgr.Add ("PopupLevelUp");
										if ((bool)DungeonGate.Instance)
												DungeonGate.Instance.RefreshLab ();
								}
				
				
						}
						return jEvt.m_eRetValue;
				}
		
				/// <summary>
				/// 竞技场战斗开始
				/// </summary>
				public JEvtSys.JError GetFightTourBattleStart_ACK (JEvtSys.JEvent jEvt)
				{
						if (jEvt.IsOK ()) {
								TowerFightStart_S2C _Return = new TowerFightStart_S2C ();
								_Return.Deserialize (jEvt.m_jBuff);
								if (PageFightTourInfo.Obj != null) {
										// The whole start message is handed to the page, and the
										// battle starts only if PageFightTourInfo is open.
										PageFightTourInfo.Obj.StartBattle (_Return);
								}
						}
						return jEvt.m_eRetValue;
				}
				#endregion
		}
}
