/*
 * Builds the client's table for routing server responses. InitializeJEvtMapper adds one entry per
 * response id into m_jevtMapper, and each entry points at a handler method on this JNetClient
 * instance. Most ids come from JMSG_ALL_PIDS, and a few come from the JMSG_ALL_PIDS_NOTICE,
 * JMSG_ALL_PIDS_GM and JMSG_ALL_PIDS_RANK groups. Every Add runs unconditionally, so the table's
 * contents are fixed entirely by this one method. AlarmIcon.InitAlarmEvent runs only after the
 * whole table has been filled.
 */
using UnityEngine;
using UtilSys;


namespace FenviDex
{
    /// <summary>
    ///  这个是每一个账号的所有的数据操作
    /// </summary>
    partial class JNetClient : JEvtMapper
    {
		#region 实现账户的逻辑操作
		/// <summary>
		/// Overrides the JEvtMapper hook to fill m_jevtMapper. Each argument such as
		/// this.OnDownloadRescore_ACK is a method group converted to a delegate bound to this
		/// instance, so a response dispatched through the table acts on this account's client. To
		/// handle a new response id, add an entry here; an id never added here has no route in this
		/// table.
		/// </summary>
		protected override void InitializeJEvtMapper()
        {

			// This entry is registered first and outside any region. Keep each id to a single Add,
			// because what happens to a repeated id is decided by m_jevtMapper.Add, not by this
			// method.
			m_jevtMapper.Add(JMSG_ALL_PIDS.DownloadRescore_ACK, this.OnDownloadRescore_ACK);//下载资源组

			#region 账户操作
			// Both account entries follow the pattern most of this method uses: an id ending in
			// _ACK bound to a handler named On plus the same stem.
			m_jevtMapper.Add(JMSG_ALL_PIDS.AccountLogin_ACK, this.OnAccountLogin_ACK);//账户登录
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFightingState_ACK, this.OnGetFightingState_ACK);//获取战斗状态
			#endregion
			
			#region 地下城操作
			// Start and finish acknowledgements for normal and elite dungeon runs get separate
			// ids, so each response is dispatched on its own id.
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunAdvStart_ACK, this.OnDunAdvStart_ACK);//开始和怪物战斗
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunAdvFinish_ACK, this.OnDunAdvFinish_ACK);//战斗结束
			m_jevtMapper.Add(JMSG_ALL_PIDS.UnitExpPotion_ACK, this.OnUnitExpPotion_ACK);//英雄加经验
			m_jevtMapper.Add(JMSG_ALL_PIDS.EliteDunStart_ACK, this.OnDunEliteStart_ACK);//开启精英地下城
			m_jevtMapper.Add(JMSG_ALL_PIDS.EliteDunFinish_ACK, this.OnDunEliteFinish_ACK);//精英地下城战斗结束
			// The three equipment level-up outcomes (plain, up to max, and max-full) each have
			// their own id and their own handler, so changing one outcome's behaviour does not
			// touch the other two.
			m_jevtMapper.Add(JMSG_ALL_PIDS.EquipItemLvUp_ACK, this.OnEquipItemLvUp_ACK);//使用增加经验的装备
			m_jevtMapper.Add(JMSG_ALL_PIDS.EquipItemLvUpMax_ACK, this.OnEquipItemLvUpMax_ACK);//增加经验值到极限（不会升级）
			m_jevtMapper.Add(JMSG_ALL_PIDS.EquipItemLvUpMaxFull_ACK, this.OnEquipItemLvUpMaxFull_ACK);//装备满级(道具除外)
			m_jevtMapper.Add(JMSG_ALL_PIDS.ItemCompose_ACK, this.OnItemCompose_ACK);//物品合成
			m_jevtMapper.Add(JMSG_ALL_PIDS.UnitCreate_ACK, this.OnUnitCreate_ACK);//抽英雄(英魂)
			m_jevtMapper.Add(JMSG_ALL_PIDS.UnitGrowth_ACK, this.OnUnitGrowth_ACK);//英雄增益（进阶，突破等等统一接口）
			// The sweep reward entry sits with the dungeon ids. Its elite counterpart,
			// SweepDunEliteFinish_ACK, is registered further down inside the labyrinth region.
			m_jevtMapper.Add(JMSG_ALL_PIDS.SweepDunAdvFinish_ACK, this.OnSweepDunAdvFinish_ACK);//扫荡完成物品奖励展示	
			// These two handlers are named without the On prefix, so a search for On-prefixed
			// handler names will not find them. They are also distinct from OnUnitPromotion_ACK,
			// which is registered later for UnitPromotion_ACK.
			m_jevtMapper.Add(JMSG_ALL_PIDS.OneUnitPromotion_ACK, this.OneUnitPromotion_ACK);//英雄进阶（庸气石突破）
			m_jevtMapper.Add(JMSG_ALL_PIDS.OneEquipPromotion_ACK, this.OneEquipPromotion_ACK);//装备进阶（庸气石突破）
			#endregion

			#region 迷宫
			m_jevtMapper.Add(JMSG_ALL_PIDS.LabyrinthStart_ACK, this.OnLabyrinthStart_ACK);//开始迷宫
			// The id is generically named DynamicDataUpdate_ACK rather than carrying a Labyrinth
			// prefix, so this pairing is only discoverable through this line and its comment.
			m_jevtMapper.Add(JMSG_ALL_PIDS.DynamicDataUpdate_ACK, this.OnDynamicDataUpdate_ACK);		//迷宫的复活操作
			m_jevtMapper.Add(JMSG_ALL_PIDS.LabyrinthFinish_ACK, this.OnLabyrinthFinish_ACK);//大层完成
			m_jevtMapper.Add(JMSG_ALL_PIDS.LabyrinthBuffGet_ACK, this.OnLabyrinthBuffGet_ACK);//获取迷宫增益
			m_jevtMapper.Add(JMSG_ALL_PIDS.LabyrinthDunFinish_ACK, this.OnLabyrinthDunFinish_ACK);//迷宫结束
			// This id is listed in the labyrinth region but has no _ACK suffix, and its handler
			// uses the One prefix. Match both names exactly as written when moving or editing the
			// entry.
			m_jevtMapper.Add(JMSG_ALL_PIDS.SkillLevelUp, this.OneSkill_LevelUp_ACK);//升级技能
			m_jevtMapper.Add(JMSG_ALL_PIDS.LabyrinthGiveup_ACK, this.OnLabyrinthGiveup_ACK);//放弃迷宫
			m_jevtMapper.Add(JMSG_ALL_PIDS.SweepDunEliteFinish_ACK, this.OnSweepDunEliteFinish_ACK); //扫荡精英地下城结束
			m_jevtMapper.Add(JMSG_ALL_PIDS.SkillPointBuy_ACK, this.OnSkillPointBuy_ACK); //购买技能点
			#endregion

			#region 邮件
			// Three of the mail ids use the Post stem, while the delete id uses Mail, so a search
			// for one stem will find only part of the mail handling.
			m_jevtMapper.Add(JMSG_ALL_PIDS.PostList_ACK, this.OnPostList_ACK);//信件列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.PostDetail_ACK, this.OnPostDetail_ACK);//信件读取
			m_jevtMapper.Add(JMSG_ALL_PIDS.PostListReceipt_ACK, this.OnPostListReceipt_ACK);//信件领取
			m_jevtMapper.Add(JMSG_ALL_PIDS.MailDelete_ACK, this.OnMailDelete_ACK); //删除邮件
			#endregion

			#region 竞技场
			// The arena region has ten entries, from the target list through the friend team swap.
			// Each maps one-to-one onto an On-prefixed handler with the same stem as its id.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaList_ACK, this.OnArenaList_ACK);//目标列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaTeamSet_ACK, this.OnArenaTeamSet_ACK);//队伍编成
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaStart_ACK, this.OnArenaStart_ACK);//竞技战斗	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaFinish_ACK, this.OnArenaFinish_ACK);//竞技结束	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaRecord_ACK, this.OnArenaRecord_ACK);//历史战绩	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaRefresh_ACK, this.OnArenaRefresh_ACK);//竞技刷新	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaPlayBuy_ACK, this.OnArenaPlayBuy_ACK);//竞技购买	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaCooltimeBuy_ACK, this.OnArenaCooltimeBuy_ACK);//冷却购买	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaRank_ACK, this.OnArenaRank_ACK);//排行	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ArenaTeamSwap_ACK, this.OnArenaTeamSwap_ACK);//友情队伍	
			#endregion

			#region 行会
			// The guild region has eighteen entries. The five ids from GuildJoinStateChange_ACK to
			// GuildJoinReject_ACK cover the whole join-request flow, and each has its own handler.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildCreate_ACK, this.OnGuildCreate_ACK);//行会创建
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildList_ACK, this.OnGuildList_ACK);//行会列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildWithdrawal_ACK, this.OnGuildWithdrawal_ACK);//行会脱离（解散）
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildKick_ACK, this.OnGuildKick_ACK);//行会踢出
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildDisperse_ACK, this.OnGuildDisperse_ACK);//行会解散
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildDonate_ACK, this.OnGuildDonate_ACK);//行会捐赠
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildNotice_ACK, this.OnGuildNotice_ACK);//改变公告
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildLvUp_ACK, this.OnGuildLvUp_ACK);//行会升级
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildGongbangLvUp_ACK, this.OnGuildGongbangLvUp_ACK);//行会码头升级
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildGongbangSkillLvUp_ACK, this.OnGuildGongbangSkillLvUp_ACK);//行会技能升级
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMailSend_ACK, this.OnGuildMailSend_ACK);//行会奖励发送
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildSkillIdxSel_ACK, this.OnGuildSkillIdxSel_ACK);//行会技能布局
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildJoinStateChange_ACK, this.OnGuildJoinStateChange_ACK);//行会加入状态切换
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildJoinReq_ACK, this.OnGuildJoinReq_ACK);//行会加入请求
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildJoinMasterList_ACK, this.OnGuildJoinMasterList_ACK);//行会会长加入列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildJoinAccept_ACK, this.OnGuildJoinAccept_ACK);//行会加入批准
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildJoinReject_ACK, this.OnGuildJoinReject_ACK);//行会加入拒绝
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildSearch_ACK, this.OnGuildSearch_ACK);//行会查找	
			#endregion

			#region 英雄
			// The leader change is the only entry in the hero region.
			m_jevtMapper.Add(JMSG_ALL_PIDS.LeaderUnitChange_ACK, this.OnLeaderUnitChange_ACK);//切换领队
			#endregion
			#region 采集
			// The first three mining entries cover gathering: changing the unit, fetching the
			// state, and harvesting. The entries after them cover robbing, purchases and the
			// leaderboard.
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineGatherChangeUnit_ACK, this.OnMineGatherChangeUnit_ACK);//采集更行部队
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineGatherStateGet_ACK, this.OnMineGatherStateGet_ACK);//采集状态获取
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineGatherHarvest_ACK, this.OnMineGatherHarvest_ACK);//采集收获
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineRobSearch_ACK, this.OnMineRobSearch_ACK);//抢夺搜索
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineRobStart_ACK, this.OnMineRobStart_ACK);//抢夺开始
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineRobFinish_ACK, this.OnMineRobFinish_ACK);//抢夺完了
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineRobHistoryGet_ACK, this.OnMineRobHistoryGet_ACK);//抢夺履历获取
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineRobCandleGet_ACK, this.OnMineRobCandleGet_ACK);//抢夺蜡烛获取
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineBuyRobNum_ACK, this.OnMineBuyRobNum_ACK);//抢夺次数购买
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineGetTopList_ACK, this.OnMineGetTopList_ACK);//抢夺获取排行列表
			// This is the one mining entry without a trailing comment. It registers the handler
			// for claiming the leaderboard reward and follows the leaderboard fetch entry.
			m_jevtMapper.Add(JMSG_ALL_PIDS.MineReceiveTopReward_ACK, this.OnMineReceiveTopReward_ACK);
			#endregion
			#region 深渊
			// The four abyss ids cover list, start, finish and reset, each with its own handler.
			m_jevtMapper.Add(JMSG_ALL_PIDS.AbyssList_ACK, this.OnAbyssList_ACK);//深渊列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.AbyssStart_ACK, this.OnAbyssStart_ACK);//深渊地下城开始
			m_jevtMapper.Add(JMSG_ALL_PIDS.AbyssFinish_ACK, this.OnAbyssFinish_ACK);//深渊地下城结束
			m_jevtMapper.Add(JMSG_ALL_PIDS.AbyssReset_ACK, this.OnAbyssReset_ACK);//深渊重置
			#endregion
			#region 英雄王
			// Unlike the arena region, this region registers only list, team set, rank and
			// purchase ids, with no start or finish entries.
			m_jevtMapper.Add(JMSG_ALL_PIDS.LenusList_ACK, this.OnLenusList_ACK);//英雄王目标列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.LenusTeamSet_ACK, this.OnLenusTeamSet_ACK);//英雄王队伍编成
			m_jevtMapper.Add(JMSG_ALL_PIDS.LenusRank_ACK, this.OnLenusRank_ACK);//英雄王排行
			m_jevtMapper.Add(JMSG_ALL_PIDS.LenusPlayBuy_ACK, this.OnLenusPlayBuy_ACK);//英雄王购买
			#endregion
			#region 事件
			// A single sign-in event acknowledgement. Guild sign-in and daily sign-in have their
			// own ids further down.
			m_jevtMapper.Add(JMSG_ALL_PIDS.Attend_ACK, this.OnAttend_ACK);//签到活动
			#endregion
			#region 商店
			// Listing and buying use separate ids. The shop refresh purchase is registered in the
			// money purchase region.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ShopList_ACK, this.OnShopList_ACK);//商店列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.ShopBuy_ACK, this.OnShopBuy_ACK);//商店购买
			#endregion
			#region 任务
			// The first three quest ids are _ACK responses with On-prefixed handlers. The
			// story-choice entry uses an _S2C id and a handler with no On prefix.
			m_jevtMapper.Add(JMSG_ALL_PIDS.QuestList_ACK, this.OnQuestList_ACK);//任务列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.QuestReward_ACK, this.OnQuestReward_ACK);//任务奖励
			m_jevtMapper.Add(JMSG_ALL_PIDS.QuestGuideFinish_ACK, this.OnQuestGuideFinish_ACK);//任务引导结束
			m_jevtMapper.Add(JMSG_ALL_PIDS.QuestStoryChoose_S2C, this.QuestStoryChoose_S2C);//故事性任务选择
			#endregion
			#region 活动
			// The id and handler stems differ here: ActivityList_ACK is routed to OnEventList_ACK,
			// so searching for ActivityList will not find the handler.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ActivityList_ACK, this.OnEventList_ACK);//活动开始
			#endregion
			#region 出售物品
			// The item sale has a single response id.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ItemSell_ACK, this.OnItemSell_ACK);//物品出售
			#endregion
			#region 金钱购买
			// This region has five purchase ids (gogi, wanted-shop gogi, gold, elite dungeon
			// count, shop refresh), and each one dispatches to its own handler.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GogiBuy_ACK, this.OnGogiBuy_ACK);//勾玉购买
			m_jevtMapper.Add(JMSG_ALL_PIDS.WantedShopGogiBuy_ACK, this.OnWantedShopGogiBuy_ACK);//政庁商店勾玉购买
			m_jevtMapper.Add(JMSG_ALL_PIDS.GoldBuy_ACK, this.OnGoldBuy_ACK);//骰子购买
			m_jevtMapper.Add(JMSG_ALL_PIDS.EliteDunInitBuy_ACK, this.OnEliteDunInitBuy_ACK);//精英地下城次数购买
			m_jevtMapper.Add(JMSG_ALL_PIDS.ShopRefreshBuy_ACK, this.OnShopRefreshBuy_ACK);//商店刷新购买
			#endregion
			#region 奖励
			// The chapter reward is the only entry in the reward region.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ChapterReward_ACK, this.OnChapterReward_ACK);//章节奖励
			#endregion
			#region 维度
			// A single dimension pull acknowledgement. The pull probability list is registered
			// later as PremDimPullList_ACK.
			m_jevtMapper.Add(JMSG_ALL_PIDS.DimensionPull_ACK, this.OnDimensionPull_ACK);//维度鬼牌
			#endregion
			#region 联合舰队
			// The ids spell Gwar while the handlers spell GWar, and the last entry's handler has
			// no On prefix. Keep names exactly as written.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GwarTeamSet_ACK, this.OnGWarTeamSet_ACK);//联合舰队编成
			m_jevtMapper.Add(JMSG_ALL_PIDS.GwarDonateList_ACK, this.OnGWarDonateList_ACK);//联合舰队捐赠列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.GwarJobList_ACK, this.OnGWarJobList_ACK);//联合舰队职位列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.GwarJobChange_ACK, this.OnGWarJobChange_ACK);//联合舰队职位变更
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetStrongestForce_ACK, this.GetStrongestForce_ACK);//获取最强战力信息
			#endregion
			#region 
			// This entry sits in the region with an empty name.
			m_jevtMapper.Add(JMSG_ALL_PIDS.AccountSkill_LevelUp_ACK, this.OnAccountSkill_LevelUp_ACK);//账户技能升级
			#endregion
			#region 剧情动画
			// The id Story_Update has no _ACK suffix, but its handler name adds one.
			m_jevtMapper.Add(JMSG_ALL_PIDS.Story_Update, this.OnStory_Update_ACK);//剧情更新
			#endregion
			#region 命名
			// Account nickname creation has a single response id.
			m_jevtMapper.Add(JMSG_ALL_PIDS.AccountNickCreate_ACK, this.OnAccountNickCreate_ACK);//账户命名
			#endregion
			#region 充值立方
			// Starting and finishing the cubic recharge are separate responses, each with its own
			// handler.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ChargeCubicStart_ACK, this.OnChargeCubicStart_ACK);//开始充值
			m_jevtMapper.Add(JMSG_ALL_PIDS.ChargeCubicFinish_ACK, this.OnChargeCubicFinish_ACK);//充值结束
			#endregion
			#region 增长包
			// The growth pack start and finish entries. A third growth-pack id,
			// ChargeGrowthPack_REQ_ACK, is registered much later under its own region.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ChargeGrowthPackStart_ACK, this.OnChargeGrowthPackStart_ACK);//开始增长包购买
			m_jevtMapper.Add(JMSG_ALL_PIDS.ChargeGrowthPackFinish_ACK, this.OnChargeGrowthPackFinish_ACK);//增长包购买结束
			#endregion
			#region 抽奖
			// A single entry for the draw probability list.
			m_jevtMapper.Add(JMSG_ALL_PIDS.PremDimPullList_ACK, this.OnPremDimPullList_ACK);//抽奖概率列表
			#endregion
			#region VIP礼包购买
			// The VIP package purchase has one response id.
			m_jevtMapper.Add(JMSG_ALL_PIDS.VIPProductBuy_ACK, this.OnVIPProductBuy_ACK);//VIP礼包购买
			#endregion
			#region 购买消耗品
			// A single consumable purchase acknowledgement.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ConsumeItemBuy_ACK, this.OnConsumeItemBuy_ACK);//消费领取
			#endregion
			#region 活动
			// The carnival event and its reward receipt are registered as separate ids.
			m_jevtMapper.Add(JMSG_ALL_PIDS.EventCarnival_ACK, this.OnEventCarnival_ACK);//活动
			m_jevtMapper.Add(JMSG_ALL_PIDS.EventRewardRecipt_ACK, this.OnEventRewardRecipt_ACK);//活动领取
			#endregion
			#region 账户改变
			// Account change has its own response id, separate from account login.
			m_jevtMapper.Add(JMSG_ALL_PIDS.AccountChange_ACK, this.OnAccountChange_ACK);//账户改变
			#endregion
			#region 礼包码
			// Coupon code redemption has one response id.
			m_jevtMapper.Add(JMSG_ALL_PIDS.CouponEnter_ACK, this.OnCouponEnter_ACK);//礼包码兑换
			#endregion
			#region 助战队
			// The helper team list is the only helper-related entry.
			m_jevtMapper.Add(JMSG_ALL_PIDS.HelperList_ACK, this.OnHelperList_ACK);//助战队列表
			#endregion
			#region 扫荡迷宫
			// Batch labyrinth sweep is registered apart from the labyrinth regions above.
			m_jevtMapper.Add(JMSG_ALL_PIDS.SweepLabyrinthFinish_ACK, this.OnSweepLabyrinthFinish_ACK);//批量扫荡迷宫
			#endregion
			#region 提款
			// Account withdrawal maps to a single handler.
			m_jevtMapper.Add(JMSG_ALL_PIDS.AccountWithdraw_ACK, this.OnAccountWithdraw_ACK);//账户提款
			#endregion
			#region 顶栏新标识检测
			// Registered without a trailing comment. It routes the top-bar new-badge check
			// response.
			m_jevtMapper.Add(JMSG_ALL_PIDS.TopbarNewCheck_ACK, this.OnTopbarNewCheck_ACK);
			#endregion
			#region 活动标记
			// From here on most entries omit this. before the handler name. A method group used
			// inside an instance method still binds to this instance, so these entries behave the
			// same as the earlier ones.
			m_jevtMapper.Add(JMSG_ALL_PIDS.EventRead_ACK, OnEventRead_ACK);
			#endregion
			#region 会长号令
			// The id has no _ACK suffix, while its handler name adds one.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMasterDelegate, OnGuildMasterDelegate_ACK);
			#endregion
			#region 前置广告
			// A single entry for the front advertisement list.
			m_jevtMapper.Add(JMSG_ALL_PIDS.FrontADList_ACK, OnFrontADList_ACK);
			#endregion
			#region 世界BOSS
			// This region registers only the boss list and team setup ids.
			m_jevtMapper.Add(JMSG_ALL_PIDS.BossList_ACK, OnBossList_ACK);//Boss列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.BossTeamSet_ACK, OnBossTeamSet_ACK);//boss队伍编成
			#endregion
			#region 行会地图
			// The guild map region has eight entries covering info, ranking, award, open, enter,
			// hero revive, and battle start and end.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapGetInfo_ACK, OnGuildMapGetInfo_ACK);//获取行会地图信息
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapGetTopList_ACK, OnGuildMapGetTopList_ACK);//获取行会地图排行榜
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapGetAward_ACK, OnGuildMapGetAward_ACK);//获取行会地图奖励
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapOpen_ACK, OnGuildMapOpen_ACK);//开启行会地图
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapEnter_ACK, OnGuildMapEnter_ACK);//进入行会地图
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapHeroRevive_ACK, OnGuildMapHeroRevive_ACK);//复活英雄
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapWarStart_ACK, OnGuildMapWarStart_ACK);//开始行会地图战斗
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildMapWarEnd_ACK, OnGuildMapWarEnd_ACK);//结束行会地图战斗
			#endregion
			#region 历代装备
			// The legacy equipment event registers an info fetch and a random award claim.
			m_jevtMapper.Add(JMSG_ALL_PIDS.TeamBossGetInfos_ACK, OnTeamBossGetInfos_ACK);//获取历代装备活动相关信息
			m_jevtMapper.Add(JMSG_ALL_PIDS.TeamBossGetRandomAward_ACK, OnTeamBossGetRandomAward_ACK);//领取历代装备奖励
			#endregion
			#region 签到
			// This region has four guild entries: sign info, signing on, claiming the gift, and
			// the basic position upgrade.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildGetSignInfo_ACK, OnGuildGetSignInfo_ACK);//获取行会签到相关信息
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildSignOn_ACK, OnGuildSignOn_ACK);//行会签到
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildAwardGift_ACK, OnGuildAwardGift_ACK);//领取行会签到奖品
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildUpVoiceChairman_ACK, OnGuildUpVoiceChairman_ACK);//行会基本职位升级
			#endregion
			#region 控制行会动作	
			// These two guild entries have no trailing comments. The second uses an _S2C id, the
			// suffix used by later regions such as troops and guild tasks.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildGetUserDetail_ACK, OnGuildGetUserDetail_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildGetOptMsg_S2C, OnGuildGetOptMsg_S2C);
			#endregion
			#region 迷宫
			// This second labyrinth region registers _S2C ids for data and battle start and
			// finish. They are separate from the labyrinth _ACK ids registered near the top.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetLabyrinthData_S2C, OnGetLabyrinthData_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.StartBattleAboutLabyrinth_S2C, OnStartBattleAboutLabyrinth_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.FinishBattleAboutLabyrinth_S2C, OnFinishBattleAboutLabyrinth_S2C);
			#endregion
			#region 地下城
			// Nine dungeon entries for the devil, goddess, evil ranking and guardian goddess
			// modes. The handler for DunGoddessUpHard_ACK ends in _Ack with a different case.
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunDevilStart_ACK, OnDunDevilStart_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunDevilFinish_ACK, OnDunDevilFinish_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunGoddessStart_ACK, OnDunGoddessStart_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunGoddessFinish_ACK, OnDunGoddessFinish_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunEvilRankList_ACK, OnDunEvilRankList_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunGoddessUpHard_ACK, OnDunGoddessUpHard_Ack);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunEvilHarmRankList_ACK, OnDunEvilHarmRankList_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DunEvilGetRemainSec_ACK, OnDunEvilGetRemainSec_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuardianGoddessInfo_ACK, OnGuardianGoddessInfo_ACK);
			#endregion
			#region 背包
			// A single entry for the personal equipment bag.
			m_jevtMapper.Add(JMSG_ALL_PIDS.PersonalEquipBag_ACK, OnPersonalEquipBag_ACK);
			#endregion
			#region 公告
			// This is the only id taken from JMSG_ALL_PIDS_NOTICE.
			m_jevtMapper.Add(JMSG_ALL_PIDS_NOTICE.DimensionBroadcastList_ACK, OnDimensionBroadcastList_ACK);
			#endregion
			#region 装备操作
			// The equipment list handler ends in _Ack, while the level-up and refine handlers end
			// in _ACK.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetEquipList_ACK, OnGetEquipList_Ack);
			m_jevtMapper.Add(JMSG_ALL_PIDS.EquipLvUp_ACK, OnEquipLvUp_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.EquipRefine_ACK, OnEquipRefine_ACK);
			#endregion
			#region 装备打造
			// The personal equipment crafting region has eight entries, and six of their handlers,
			// from BuildPersonalEquip_ACK onward, have no On prefix.
			m_jevtMapper.Add(JMSG_ALL_PIDS.PersonalEquipExclusive_ACK, OnPersonalEquipExclusive_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.SellExclusiveEquip_ACK, OnSellExclusiveEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.BuildPersonalEquip_ACK, BuildPersonalEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.SmeltPersonalEquip_ACK, SmeltPersonalEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.InheritagePersonalEquip_ACK, InheritagePersonalEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.UnUsePersonalEquip_ACK, UnUsePersonalEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.LookUpPersonalEquip_ACK, LookUpPersonalEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.BuildPersonalEquipConfirm_ACK, BuildPersonalEquipConfirm_ACK);
			#endregion
			#region 英雄命格
			// The destiny ids and handlers use the spelling Destiniy, and any new entries must
			// match it exactly.
			m_jevtMapper.Add(JMSG_ALL_PIDS.HeroGetDestiniyInfo_ACK, OnHeroGetDestiniyInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.HeroDestiniyUpLevel_ACK, OnHeroDestiniyUpLevel_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.HeroDestiniyActivation_ACK, OnHeroDestiniyActivation_ACK);
			#endregion
			#region 英雄进阶
			// Hero promotion and soul exchange responses.
			m_jevtMapper.Add(JMSG_ALL_PIDS.UnitPromotion_ACK, OnUnitPromotion_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.UnitSoulExchange_ACK, OnUnitSoulExchange_ACK);
			#endregion
			#region 装备升星
			// The equipment star region has three ids: info, star up and star break.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetEquipStarsInfo_ACK, OnGetEquipStarsInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.UpEquipStars_ACK, OnUpEquipStars_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.BreakEquipStars_ACK, OnBreakEquipStars_ACK);
			#endregion
			#region 魔宝管理
			// The gem region has eight entries. The one-key load and unload handlers have no On
			// prefix.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GemInfoGet_ACK, OnGemInfoGet_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GemEquipDone_ACK, OnGemEquipDone_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.OneKeyLoadEquip_ACK, OneKeyLoadEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.OneKeyUnloadEquip_ACK, OneKeyUnloadEquip_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GemUnequipDone_ACK, OnGemUnequipDone_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GemBagInfoGet_ACK, OnGemBagInfoGet_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GemRecycle_ACK, OnGemRecycle_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GemForge_ACK, OnGemForge_ACK);
			#endregion
			#region 每日任务
			// The daily task info and award claim are separate responses.
			m_jevtMapper.Add(JMSG_ALL_PIDS.DailyTaskGetInfo_ACK, OnDailyTaskGetInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DailyTaskGetAward_ACK, OnDailyTaskGetAward_ACK);
			#endregion
			#region 七日活动
			// The seven-day event list and reward claim have their own ids.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetSevenEventList_ACK, OnGetSevenEventList_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.TakeSevenReward_ACK, OnTakeSevenReward_ACK);
			#endregion 
			#region 新增报时间限时
			// A growth-pack id that is distinct from ChargeGrowthPackStart_ACK and
			// ChargeGrowthPackFinish_ACK, each of which is bound to its own handler.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ChargeGrowthPack_REQ_ACK, ChargeGrowthPack_REQ_ACK);

			#endregion
			#region 好友系统
			//推荐好友
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetRecommendedFriendInfos_ACK, GetRecommendedFriendInfos_ACK);
			//添加好友
			m_jevtMapper.Add(JMSG_ALL_PIDS.SendFriendRequest_ACK, SendFriendRequest_ACK);
			//获取好友请求列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFriendRequestInfos_ACK, GetFriendRequestInfos_ACK);
			//处理好友添加请求
			m_jevtMapper.Add(JMSG_ALL_PIDS.FriendRequestAcceptOrRefuse_ACK, FriendRequestAcceptOrRefuse_ACK);
			//获取好友列表
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFriendInfos_ACK, GetFriendInfos_ACK);
			//赠送勾玉
			m_jevtMapper.Add(JMSG_ALL_PIDS.FriendPresentGogi_ACK, FriendPresentGogi_ACK);
			//领取勾玉
			m_jevtMapper.Add(JMSG_ALL_PIDS.FriendGetGogi_ACK, FriendGetGogi_ACK);
			//点击好友获取战力
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFriendDetail_ACK, GetFriendDetail_ACK);
			//删除好友
			m_jevtMapper.Add(JMSG_ALL_PIDS.DeleteFriend_ACK, DeleteFriend_ACK);
			#endregion
			#region GM CMD
			// A single entry keyed by JMSG_ALL_PIDS_GM.ALL_GM sends GM command responses to
			// OnGM_ACK.
			m_jevtMapper.Add(JMSG_ALL_PIDS_GM.ALL_GM, OnGM_ACK);
			#endregion
			#region 签到
			// Daily sign-in info is separate from the guild and event sign-in ids above.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetDailySignInfo_ACK, GetDailySignInfo_ACK);
			#endregion 
			#region 天降异宝
			// Four entries cover the experience feature: info, explore, start and finish.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ExperienceGetInfo_ACK, OnExperienceGetInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ExperienceExplore_ACK, OnExperienceExplore_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ExperienceStart_ACK, OnExperienceStart_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ExperienceFinish_ACK, OnExperienceFinish_ACK); 
			#endregion
			#region 勾玉通缉
			// The ids keep the spelling ClrearCD as it stands, and the handler matches it.
			m_jevtMapper.Add(JMSG_ALL_PIDS.DiscoveryWantedInfo_ACK, OnDiscoveryWantedInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DiscoveryWantedClrearCD_ACK, OnDiscoveryWantedClrearCD_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DiscoveryWanted_ACK, OnDiscoveryWanted_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DiscoveryWantedReward_ACK, OnDiscoveryWantedReward_ACK);
			#endregion
			#region 商会委托
			// The consignment market region has ten entries, and none of its handlers uses the On
			// prefix.
			m_jevtMapper.Add(JMSG_ALL_PIDS.TokenListInMarket_ACK, TokenListInMarket_ACK);	
			m_jevtMapper.Add(JMSG_ALL_PIDS.ClearRefeshTokenInMarketCD_ACK, ClearRefeshTokenInMarketCD_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ConsignSaleGetMyAttentions_ACK, ConsignSaleGetMyAttentions_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ConsignSaleAttention_ACK, ConsignSaleAttention_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ConsignSaleCancleAttention_ACK, ConsignSaleCancleAttention_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ConsignSaleGetItems_ACK, ConsignSaleGetItems_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ConsignSaleGetInfo_ACK, ConsignSaleGetInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ConsignSale_ACK, ConsignSale_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.CancelConsignSale_ACK, CancelConsignSale_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.CancelMarketBuyItem_ACK, CancelMarketBuyItem_ACK);
			#endregion
			#region 远古女神排名
			// Goddess rank info and reward claim, with the spelling Godness as in the ids.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetGodnessRankInfo_ACK, GetGodnessRankInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetGodnessRankReward_ACK, GetGodnessRankReward_ACK);
			#endregion
			#region 账户爵位服务端
			// Account grade info and the grade-up response.
			m_jevtMapper.Add(JMSG_ALL_PIDS.AccountGradeInfoGet_ACK, OnAccountGradeInfoGet_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.AccountGradeUp_ACK, OnAccountGradeUp_ACK);
			#endregion
			#region 当前活动-
			
			// Both handlers end in _Ack while their ids end in _ACK.
			m_jevtMapper.Add(JMSG_ALL_PIDS.NewActivityList_ACK, NewActivityList_Ack);
			m_jevtMapper.Add(JMSG_ALL_PIDS.NewGetActivityReward_ACK, NewGetActivityReward_Ack);
			#endregion
			#region 高级雇佣
			// A single entry for the unit explore list.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetUnitExploreList_ACK, GetUnitExploreList_Ack);
			#endregion
			#region 获取排行（服务器）
			// The first of several ids taken from JMSG_ALL_PIDS_RANK.
			m_jevtMapper.Add(JMSG_ALL_PIDS_RANK.GetLJTop100AvgLv_ACK, GetLJTop100AvgLv_ACK);
			#endregion
			#region 编辑防守队
			// Defence team edit result; the handler name mirrors the id.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetChangeFightTeamResult_ACK, GetChangeFightTeamResult_ACK);
			#endregion
			#region 主角技能提升
			// A single entry for the protagonist's all-skill level-up.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetHeroAllSkillLevelUp_ACK, GetHeroAllSkillLevelUp_ACK);
			#endregion
			#region 组队
			// The troop region has nineteen entries, all with _S2C ids bound to handlers of the
			// same name. They cover creation, matching, applications, kicks, captain handover and
			// troop battle consent.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetTroopInfo_S2C, GetTroopInfo_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetTroopList_S2C, GetTroopList_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.RefreshWaitCount_S2C, RefreshWaitCount_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.CreateTroop_S2C, CreateTroop_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.AutoMatch_S2C, AutoMatch_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ApplyJoinTroop_S2C, ApplyJoinTroop_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.UpdateTroopInfo_S2C, UpdateTroopInfo_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ExitTroop_S2C, ExitTroop_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetApplyList_S2C, GetApplyList_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.AgreeApply_S2C, AgreeApply_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.RefuseApply_S2C, RefuseApply_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ClearApplyList_S2C, ClearApplyList_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetTargetDetailInfo_S2C, GetTargetDetailInfo_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.KickTroop_S2C, KickTroop_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.HandOverCaption_S2C, HandOverCaption_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.FriendAgree_S2C, FriendAgree_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.TroopFightAgree_S2C, TroopFightAgree_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.TroopFightRefuse_S2C, TroopFightRefuse_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.TroopFightStart_S2C, TroopFightStart_S2C);
			#endregion
			#region 血盟
			// Creating, fetching and dissolving blood teams are three separate _S2C entries.
			m_jevtMapper.Add(JMSG_ALL_PIDS.CreateBloodTeam_S2C, CreateBloodTeam_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetBloodTeamInfos_S2C, GetBloodTeamInfos_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.DissolveBloodTeam_S2C, DissolveBloodTeam_S2C);
			#endregion
			#region 暴君模式骑士模式
			// Tyrant and knight mode info requests each have an id. The knight spelling Kinght
			// must match exactly.
			m_jevtMapper.Add(JMSG_ALL_PIDS.RequestTyrantInfo_ACK, RequestTyrantInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.RequestKinghtInfo_ACK, RequestKinghtInfo_ACK);
			#endregion
			#region 行会任务
			// The guild task region has eight entries, including the welfare shop and impeachment,
			// which share this region.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildTaskGetTeamList_S2C, GuildTaskGetTeamList_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildTaskGetMyTeamInfo_S2C, GuildTaskGetMyTeamInfo_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildTaskPublish_S2C, GuildTaskPublish_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildTaskJoinTeam_S2C, GuildTaskJoinTeam_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildTaskExitTeam_S2C, GuildTaskExitTeam_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildGetWelfareShopInfo_S2C, GuildGetWelfareShopInfo_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildBuyWelfareGift_S2C, GuildBuyWelfareGift_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GuildImpeach_S2C, GuildImpeach_S2C);
			#endregion
			#region 贵族
			// The nobility region has three entries: info, upgrade and donation.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetAccountNobilityInfo_ACK, GetAccountNobilityInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetAccountNobility_UP_ACK, GetAccountNobility_UP_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetAccountNobilityDonate_ACK, GetAccountNobilityDonate_ACK);
			#endregion
			#region 挂机
			// The auto-fight status, start and end ids come from JMSG_ALL_PIDS_RANK even though
			// they are not ranking responses.
			m_jevtMapper.Add(JMSG_ALL_PIDS_RANK.GetDunAutoFightStatus_ACK, GetDunAutoFightStatus_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS_RANK.GetDunAutoFightStart_ACK, GetDunAutoFightStart_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS_RANK.GetDunAutoFightEnd_ACK, GetDunAutoFightEnd_ACK);
			#endregion
			#region 获取排行
			// Common and personal equipment rankings, also from the RANK id group.
			m_jevtMapper.Add(JMSG_ALL_PIDS_RANK.GetCommonRankList_ACK, GetCommonRankList_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS_RANK.GetPerEquipRankList_ACK, GetPerEquipRankList_ACK);
			#endregion
			#region 行会
			//查看其他行会
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetGuildInfoById_ACK, GetGuildInfoById_ACK);
			#endregion
			#region 使用道具
			// Bag item use and item making are both _S2C ids.
			m_jevtMapper.Add(JMSG_ALL_PIDS.BagItemUse_S2C, BagItemUse_S2C);
			m_jevtMapper.Add(JMSG_ALL_PIDS.ItemMake_S2C, ItemMake_S2C);
			#endregion
			#region 竞魂组队
			// This id combines an _S2C and an _ACK suffix.
			m_jevtMapper.Add(JMSG_ALL_PIDS.LJGet3v3Info_S2C_ACK, LJGet3v3Info_S2C_ACK);
			#endregion
			#region 英雄升级
			// Hero upgrade is registered here, apart from the hero region near the top.
			m_jevtMapper.Add(JMSG_ALL_PIDS.HeroUpGrade_S2C, HeroUpGrade_S2C);
			#endregion
			#region 物品合成
			// This is a separate id from ItemCompose_ACK, which is registered near the top for
			// item composition.
			m_jevtMapper.Add(JMSG_ALL_PIDS.ItemCombining_S2C, ItemCombining_S2C);
			#endregion
			#region 专属装备强化
			// The personal equipment control-level upgrade has one entry.
			m_jevtMapper.Add(JMSG_ALL_PIDS.UpPersonalEquipControlLv_S2C, UpPersonalEquipControlLv_S2C);
			#endregion
			#region 杂兵战
			// The fight tour region has five entries, spelling Sweap as it stands.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFightTourInfo_ACK, GetFightTourInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFightTourSweapInfo_ACK, GetFightTourSweapInfo_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFightTourBattleStart_ACK, GetFightTourBattleStart_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFightTourBattleEnd_ACK, GetFightTourBattleEnd_ACK);
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetFightTourBuyChallengeNum_ACK, GetFightTourBuyChallengeNum_ACK);
			#endregion
			#region 账户爵位
			//账户爵位升级
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetAccountTitleUpdate_ACK, GetAccountTitleUpdate_ACK);
			//账户爵位取消升级
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetAccountTitleDown_ACK, GetAccountTitleDown_ACK);
			//获取账户爵位领取
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetAccountTitleGet_ACK, GetAccountTitleGet_ACK);
			#endregion
			#region 充值
			// Recharge info is the last table entry before the alarm setup.
			m_jevtMapper.Add(JMSG_ALL_PIDS.GetChargeInfo_S2C_ACK, GetChargeInfo_S2C_ACK);
			#endregion
			// Runs only after every Add above has completed, so whatever InitAlarmEvent does
			// happens once the response table is full.
			AlarmIcon.InitAlarmEvent();
		}
		#endregion
	}
}
