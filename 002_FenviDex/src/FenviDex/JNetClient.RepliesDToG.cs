/*
 * Handles the server's replies for elite dungeons, equipment exp and promotion, buys, events,
 * guild, exploration and wanted discovery. Each handler checks IsOK and reads the reply through
 * jEvt.Read() in the server's write order. It writes the values into Info.jAccountInfo,
 * Info.myGuild or other shared Info and World state, and refreshes a page only while that page's
 * obj is set. It returns m_eRetValue whether or not the reply succeeded. Common layouts live in
 * shared helpers: ApplyUnitAndUsedItems, ApplyUnitAndMoney, ShowReward and SetMyGuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JClass;
using JEvtSys;
using UtilSys;

namespace FenviDex
{
    /// <summary>
    /// Reply handlers that InitializeJEvtMapper registers and no other part of JNetClient holds:
    /// elite dungeon, equipment exp items, promotions, buys, events, guild, exploration and wanted
    /// discovery. Each reads its reply in the order the server writes it and updates the account.
    /// </summary>
    partial class JNetClient : JEvtMapper
    {
        #region 精英地下城
        // The elite start and finish replies have the same layout as the normal dungeon's.
        protected JError OnDunEliteStart_ACK(JEvent jEvt)
        {
            return OnDunAdvStart_ACK(jEvt);
        }

        protected JError OnDunEliteFinish_ACK(JEvent jEvt)
        {
            return OnDunAdvFinish_ACK(jEvt);
        }

        protected JError OnEliteDunInitBuy_ACK(JEvent jEvt)
        {
            // Nothing is read from a failed reply, but its error code is still returned so the
            // caller can react.
            if (jEvt.IsOK())
            {
                JEliteInfo jEliteInfo = new JEliteInfo();
                int nCubic = 0;
                // The elite record replaces the one stored under its dungeon id, or is added if
                // there is none. Cubic is stored as received, replacing the old amount.
                jEvt.Read().Get(ref jEliteInfo).Get(ref nCubic);
                Info.jAccountInfo.m_dicEliteList[jEliteInfo.m_sDunID] = jEliteInfo;
                Info.jAccountInfo.m_nCubic = nCubic;
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 装备经验 / 进阶 / 技能
        // Equipment exp items: the reply carries the unit as it is now and the items used up.
        private JError ApplyUnitAndUsedItems(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JUnitInfo jUnitInfo = new JUnitInfo();
                JDropInfo jUsedItems = new JDropInfo();
                jEvt.Read().Get(ref jUnitInfo).Get(ref jUsedItems);
                // The unit record goes in first; then the drop info of the used items is removed
                // from the account.
                Info.jAccountInfo.InsertItem(jUnitInfo);
                Info.jAccountInfo.RemoveItem(jUsedItems);
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// The level-up, level-up-to-max and max-full replies share one layout.
        /// </summary>
        protected JError OnEquipItemLvUp_ACK(JEvent jEvt)
        {
            return ApplyUnitAndUsedItems(jEvt);
        }

        protected JError OnEquipItemLvUpMax_ACK(JEvent jEvt)
        {
            return ApplyUnitAndUsedItems(jEvt);
        }

        protected JError OnEquipItemLvUpMaxFull_ACK(JEvent jEvt)
        {
            return ApplyUnitAndUsedItems(jEvt);
        }

        // Promotions and skill level-ups: the unit as it is now and the money left after paying.
        private JError ApplyUnitAndMoney(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JUnitInfo jUnitInfo = new JUnitInfo();
                List<JMoneyInfo> listMoney = new List<JMoneyInfo>();
                jEvt.Read().Get(ref jUnitInfo).Get(ref listMoney);
                Info.jAccountInfo.InsertItem(jUnitInfo);
                // InsertMoney gets true here and in the other payment replies (donation, discovery
                // cooldown clear), but is called without it on the reward paths.
                Info.jAccountInfo.InsertMoney(listMoney, true);
            }
            return jEvt.m_eRetValue;
        }

        protected JError OneUnitPromotion_ACK(JEvent jEvt)
        {
            return ApplyUnitAndMoney(jEvt);
        }

        protected JError OneEquipPromotion_ACK(JEvent jEvt)
        {
            return ApplyUnitAndMoney(jEvt);
        }

        protected JError OneSkill_LevelUp_ACK(JEvent jEvt)
        {
            // The skill page is refreshed only after a successful reply and only while it is open,
            // using its current hero's unit id cast to short.
            JError ret = ApplyUnitAndMoney(jEvt);
            if (jEvt.IsOK() && PageUnitInfo.obj != null)
            {
                PageUnitInfo.obj.RefreshSkillInfo((short)PageUnitInfo.obj.CurrentHeroInfo.m_sUnitID, null);
            }
            return ret;
        }
        #endregion

        #region 购买
        protected JError OnGogiBuy_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                byte byBuyCnt = 0;
                int nCubic = 0;
                short sGogi = 0;
                // Buy count, cubic and gogi are read in this order, and each replaces the stored
                // value.
                jEvt.Read().Get(ref byBuyCnt).Get(ref nCubic).Get(ref sGogi);
                Info.jAccountInfo.m_byBuyGogiCnt = byBuyCnt;
                Info.jAccountInfo.m_nCubic = nCubic;
                Info.jAccountInfo.m_sGogi = sGogi;
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnWantedShopGogiBuy_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                byte byBuyCnt = 0;
                int nCubic = 0;
                short sGogi = 0;
                // Same layout as OnGogiBuy_ACK; only the buy counter it writes differs.
                jEvt.Read().Get(ref byBuyCnt).Get(ref nCubic).Get(ref sGogi);
                Info.jAccountInfo.m_byBuyWantedShopGogiCnt = byBuyCnt;
                Info.jAccountInfo.m_nCubic = nCubic;
                Info.jAccountInfo.m_sGogi = sGogi;
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGoldBuy_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                byte byBuyCnt = 0;
                int nCubic = 0;
                int nGold = 0;
                // Gold is read as an int, whereas gogi in the two replies above is a short.
                jEvt.Read().Get(ref byBuyCnt).Get(ref nCubic).Get(ref nGold);
                Info.jAccountInfo.m_byBuyGoldCnt = byBuyCnt;
                Info.jAccountInfo.m_nCubic = nCubic;
                Info.jAccountInfo.m_nGold = nGold;
            }
            return jEvt.m_eRetValue;
        }

        // Gogi and skill points with the seconds until each grows again.
        protected JError OnDynamicDataUpdate_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                short sGogi = 0;
                int nGogiRemainSec = 0;
                int nSkillPoint = 0;
                int nSkillPointRemainSec = 0;
                // The reply interleaves values and timers. The values go straight to fields, and
                // the remaining seconds go through the setters.
                jEvt.Read().Get(ref sGogi).Get(ref nGogiRemainSec).Get(ref nSkillPoint).Get(ref nSkillPointRemainSec);
                Info.jAccountInfo.m_sGogi = sGogi;
                Info.jAccountInfo.m_nSkillPoint = nSkillPoint;
                Info.jAccountInfo.SetGogiRemainTime(nGogiRemainSec);
                Info.jAccountInfo.SetSkillPointRemainTime(nSkillPointRemainSec);
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 活动
        // The events and the account's progress in each; the event alarm stays on while one is
        // unread.
        protected JError OnEventList_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                List<JEventInfo> listEvent = new List<JEventInfo>();
                Dictionary<short, JEventAccountInfo> dictAccountEvent = new Dictionary<short, JEventAccountInfo>();
                // The event list comes first in the reply and must be read to reach the account
                // progress behind it.
                jEvt.Read().Get(ref listEvent).Get(ref dictAccountEvent);
                // All returns true for an empty dictionary, so an account with no events counts as
                // having read everything; a single unread entry makes the flag false.
                Info.bAccountEventRead = dictAccountEvent.Values.All(e => e.m_bRead);
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnEventRead_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                Info.jAccountInfo.m_bEventRead = true;
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnEventCarnival_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JEventAccountInfo jCarnival = new JEventAccountInfo();
                jEvt.Read().Get(ref jCarnival);
                // The carnival counts as open only while its remaining finish time is above 0.
                Info.bCarnivalOpen = jCarnival.m_nFinishReaminTime > 0;
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnEventRewardRecipt_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JDropInfo jDropInfo = new JDropInfo();
                List<JMoneyInfo> listMoney = new List<JMoneyInfo>();
                jEvt.Read().Get(ref jDropInfo).Get(ref listMoney);
                ShowReward(jDropInfo, listMoney);
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnFrontADList_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                Dictionary<int, JFrontAdInfo> dictAD = new Dictionary<int, JFrontAdInfo>();
                jEvt.Read().Get(ref dictAD);
                // The ads are only counted into the log.
                GameDebug.Log("FrontADList : " + dictAD.Count);
            }
            return jEvt.m_eRetValue;
        }

        // Items and money go to the account before the reward popup shows them.
        private void ShowReward(JDropInfo jDropInfo, List<JMoneyInfo> listMoney)
        {
            // ProcessAccountExp sees the money list before InsertMoney adds it, and the items are
            // inserted before the popup is opened and filled.
            CommonFun.ProcessAccountExp(listMoney);
            Info.jAccountInfo.InsertMoney(listMoney);
            Info.jAccountInfo.InsertItem(jDropInfo);
            PageMgr.Add("PopupMultipleReward");
            PageMultipleReward.obj.SetReward(jDropInfo, listMoney);
        }
        #endregion

        #region 行会
        private void SetMyGuild(JGuildInfo jGuildInfo)
        {
            // The refresh runs after the guild data is stored, so the open page shows the new
            // guild.
            Info.myGuild.SetGuildInfo(jGuildInfo);
            if (PageGuildInfo.obj != null)
                PageGuildInfo.obj.SetPageGuild();
        }

        protected JError OnGuildCreate_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                // The guild is paid in gold (StaticInfo GuildCreateReqGold, as PageGuildCreate shows
                // it): the gold left follows the guild.
                JGuildInfo jGuildInfo = new JGuildInfo();
                // Gold is replaced by the amount left after payment; then the create page is
                // closed and the new guild stored.
                int nGold = 0;
                jEvt.Read().Get(ref jGuildInfo).Get(ref nGold);
                Info.jAccountInfo.m_nGold = nGold;
                if (PageGuildCreate.obj != null)
                    PageMgr.RemoveTop(PageGuildCreate.obj);
                SetMyGuild(jGuildInfo);
            }
            return jEvt.m_eRetValue;
        }

        // The account's guild (UID -1 when it has none: JGuildInterface's guildUID), then the
        // recommended guilds, which JGuildInterface keeps only once a guild info is set.
        protected JError OnGuildList_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JGuildInfo jGuildInfo = new JGuildInfo();
                List<JGuildRecommendInfo> listRecommend = new List<JGuildRecommendInfo>();
                jEvt.Read().Get(ref jGuildInfo).Get(ref listRecommend);
                // SetMyGuild is not used here because the page refresh has to wait until the
                // recommendations are stored as well.
                Info.myGuild.SetGuildInfo(jGuildInfo);
                Info.myGuild.listRecommends = listRecommend;
                if (PageGuildInfo.obj != null)
                    PageGuildInfo.obj.SetPageGuild();
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildKick_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                long nKickAccountUID = -1;
                jEvt.Read().Get(ref nKickAccountUID);
                // Only the local member list loses the kicked account; the open page then redraws
                // its member list.
                Info.myGuild.dicUser.Remove(nKickAccountUID);
                if (PageGuildInfo.obj != null)
                    PageGuildInfo.obj.RefreshGuildPerson();
            }
            return jEvt.m_eRetValue;
        }

        // Like leaving: the guild data is fetched again.
        protected JError OnGuildDisperse_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                // The new request's reply arrives in OnGuildList_ACK, which replaces the stored
                // guild info.
                Obj.GuildList_REQ();
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildDonate_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                int nGuildPoint = 0;
                int nTodayMyDonate = 0;
                int nMyDonatePoint = 0;
                List<JMoneyInfo> listMoney = new List<JMoneyInfo>();
                // Read order: guild points, today's donation, this account's donate points, then
                // the money left after paying.
                jEvt.Read().Get(ref nGuildPoint).Get(ref nTodayMyDonate).Get(ref nMyDonatePoint).Get(ref listMoney);
                Info.myGuild.guildPt = nGuildPoint;
                Info.myGuild.todayDonatePt = nTodayMyDonate;
                Info.jAccountInfo.m_nUserDonatePoint = nMyDonatePoint;
                Info.jAccountInfo.InsertMoney(listMoney, true);
                if (PageGuildInfo.obj != null)
                    PageGuildInfo.obj.RefreshPoint();
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildGongbangLvUp_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                int nGuildPoint = 0;
                jEvt.Read().Get(ref nGuildPoint);
                // GongbangLevelup receives the new guild point total from the reply.
                Info.myGuild.GongbangLevelup(nGuildPoint);
                if (PageGuildInfo.obj != null)
                    PageGuildInfo.obj.RefreshGuildInfo();
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildGongbangSkillLvUp_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                byte bySkillIdx = 0;
                int nGuildPoint = 0;
                jEvt.Read().Get(ref bySkillIdx).Get(ref nGuildPoint);
                // The reply gives only the skill index and the new guild points, so the skill is
                // raised locally by index.
                Info.myGuild.GongbangSkillLvup(bySkillIdx);
                Info.myGuild.guildPt = nGuildPoint;
                if (PageGuildBlackSmith.obj != null)
                    PageGuildBlackSmith.obj.RefreshSkillList();
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildJoinStateChange_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JGuildSetting jSetting = new JGuildSetting();
                jEvt.Read().Get(ref jSetting);
                Info.myGuild.setting = jSetting;
                if (PageGuildInfo.obj != null)
                    PageGuildInfo.obj.SetSettings(jSetting);
            }
            return jEvt.m_eRetValue;
        }

        // A guild that takes members at once answers with the guild joined.
        protected JError OnGuildJoinReq_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                bool bJoined = false;
                // The guild info is read only when the joined flag is true; otherwise nothing more
                // is read.
                jEvt.Read().Get(ref bJoined);
                if (bJoined)
                {
                    JGuildInfo jGuildInfo = new JGuildInfo();
                    jEvt.Read().Get(ref jGuildInfo);
                    SetMyGuild(jGuildInfo);
                }
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildJoinMasterList_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                List<JGuildJoinReqInfo> listJoinReq = new List<JGuildJoinReqInfo>();
                jEvt.Read().Get(ref listJoinReq);
                // The count is cast to byte, so 256 pending requests would show as 0.
                Info.myGuild.joinReqCnt = (byte)listJoinReq.Count;
                if (PageGuildInfo.obj != null)
                    PageGuildInfo.obj.SetRequestList(listJoinReq);
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildJoinAccept_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JGuildUserInfo jUserInfo = new JGuildUserInfo();
                jEvt.Read().Get(ref jUserInfo);
                // The accepted user joins the local member list, and the open page drops that
                // request before redrawing its members.
                Info.myGuild.JoinUser(jUserInfo);
                if (PageGuildInfo.obj != null)
                {
                    PageGuildInfo.obj.RemoveRequestUser(jUserInfo.m_nAccountUID);
                    PageGuildInfo.obj.RefreshGuildPerson();
                }
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnGuildJoinReject_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                long nAccountUID = -1;
                jEvt.Read().Get(ref nAccountUID);
                // A rejection changes no stored data; only the open page's request list shrinks.
                if (PageGuildInfo.obj != null)
                    PageGuildInfo.obj.RemoveRequestUser(nAccountUID);
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 经验副本
        protected JError OnExperienceGetInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                short sCount = 0;
                jEvt.Read().Get(ref sCount);
                // The list is cleared first so it holds exactly the sCount entries of this reply;
                // a count of 0 leaves it empty.
                Info.ExperienceInfos.Clear();
                for (short i = 0; i < sCount; i++)
                {
                    // Each entry is read into a fresh LJExperienceInfo through a Structure
                    // reference, then cast back before it is added.
                    Structure item = new LJExperienceInfo();
                    jEvt.Read().Get(ref item);
                    Info.ExperienceInfos.Add((LJExperienceInfo)item);
                }
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnExperienceExplore_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                JDropInfo jDropInfo = new JDropInfo();
                List<JMoneyInfo> listMoney = new List<JMoneyInfo>();
                jEvt.Read().Get(ref jDropInfo).Get(ref listMoney);
                ShowReward(jDropInfo, listMoney);
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnExperienceStart_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ExperienceBossStart_S2C prepare = new ExperienceBossStart_S2C();
                prepare.Deserialize(jEvt.Read());
                // The reward count and gold go to World statics, and the section id is stored as a
                // short, before StartBattle receives the whole reply.
                World.totalItemPut = prepare.RewardCount;
                World.totalGoldPut = prepare.Gold;
                Info.curSelectedExpID = (short)prepare.SectionId;
                Info.StartBattle(PartyType.Battle, prepare);
            }
            return jEvt.m_eRetValue;
        }

        // Filled like the normal dungeon result: the popup first, then the account.
        protected JError OnExperienceFinish_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ExperienceBossEnd_S2C result = new ExperienceBossEnd_S2C();
                result.Deserialize(jEvt.Read());
                // The world, when one exists, is told the run has finished before the result popup
                // opens.
                if (World.single != null)
                {
                    World.single.ReportFinishResult(true);
                }
                // A level-up sets both flags before the popup is added.
                if (result.IsLvUp)
                {
                    PageLevelUp.showLevelUpPage = true;
                    Info.b_isAccountLvUp = true;
                }
                PageBattleResultNew pageBattleResultNew = (PageBattleResultNew)PageMgr.Add("PopupBattleResultNew");
                pageBattleResultNew.InitData(result.IsSuccess, result.WarStar, result.AccountInfo, 0, result.GoldNum, result.DropInfo, result.DictUnitExp, true);
                // Exp and gogi are updated on success and failure alike. Gold, items, unit exp and
                // money are updated only when IsSuccess is true.
                Info.UpdateAccountExp(result.AccountInfo.m_nAccountExp, result.AccountInfo.AccountAddExp);
                Info.jAccountInfo.m_sGogi = result.AccountInfo.m_sGogi;
                if (result.IsSuccess)
                {
                    // GoldNum replaces the stored gold instead of being added to it.
                    Info.jAccountInfo.m_nGold = result.GoldNum;
                    Info.jAccountInfo.InsertItem(result.DropInfo);
                    Info.jAccountInfo.SetUnitExp(result.DictUnitExp);
                    Info.jAccountInfo.InsertMoney(result.MoneyInfos);
                }
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 通缉探索
        protected JError OnDiscoveryWantedInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                WantedDiscoveryInfo_S2C info = new WantedDiscoveryInfo_S2C();
                info.Deserialize(jEvt.Read());
                // The discovery info is only logged.
                GameDebug.Log("DiscoveryWanted times " + info.discoveryTimes + " last " + info.lastDiscoveryTime);
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnDiscoveryWantedClrearCD_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                WantedDiscoveryClearCD_S2C clear = new WantedDiscoveryClearCD_S2C();
                clear.Deserialize(jEvt.Read());
                // The cooldown cost goes through InsertMoney with true, like the other payments.
                Info.jAccountInfo.InsertMoney(clear.consumeInfo, true);
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnDiscoveryWanted_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                WantedDiscovery_S2C discovery = new WantedDiscovery_S2C();
                discovery.Deserialize(jEvt.Read());
                // A discovery gives items only, so ShowReward gets an empty money list.
                ShowReward(discovery.dropInfo, new List<JMoneyInfo>());
            }
            return jEvt.m_eRetValue;
        }

        protected JError OnDiscoveryWantedReward_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                WantedDiscoveryReward_S2C reward = new WantedDiscoveryReward_S2C();
                reward.Deserialize(jEvt.Read());
                // When getReward is false, no popup opens and the account is not changed.
                if (reward.getReward)
                {
                    ShowReward(reward.dropInfo, new List<JMoneyInfo>());
                }
            }
            return jEvt.m_eRetValue;
        }
        #endregion
    }
}
