/*
 * Builds and sends client-to-server request events, and handles server replies for the tower,
 * title and recharge features. Each reply handler acts only when the event reports success: it
 * decodes the payload from m_jBuff into a reply message, writes the results into the shared Info
 * state, refreshes any page whose static instance is non-null, and returns the event's result
 * code. Each request method creates a JEvent for one event ID and fills its buffer, either by
 * chaining Write().Put calls or by serializing a message object into m_jBuff. It then queues the
 * event with PushSendEvt. The order of the Put calls sets the field order on the wire, so the
 * server must read the fields in that same sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JClass;
using JDict;
using UtilSys;
using XNet.Libs.Utility;
using JEvtSys;

namespace FenviDex
{
    internal partial class JNetClient : JEvtMapper
    {
        #region 斗塔
        /// <summary>
        /// Handles the end of a tower fight. It decodes the result, decides whether the drops would
        /// raise the account level, stores the new sweep and challenge counts, and shows the result
        /// popup on both a win and a loss. When that popup finishes, the game returns to the
        /// DungeonGate scene.
        /// </summary>
        public JError GetFightTourBattleEnd_ACK(JEvent jEvt)
        {
            // Starts false and becomes true only when a reward entry in either drop list would
            // move the account to a higher level.
            bool bIsReward = false;
            if (jEvt.IsOK())
            {
                TowerFightEnd_S2C fight = new TowerFightEnd_S2C();
                fight.Deserialize(jEvt.m_jBuff);
                if (fight.IsWin)
                {
                    // Pass 0 scans FirstDropMsg and pass 1 scans DropMsg, so one loop body checks
                    // both reward lists.
                    for (int j = 0; j < 2; j++)
                    {
                        List<JMoneyInfo> moneyInfos = fight.FirstDropMsg.MoneyInfos;
                        if (j == 1)
                            moneyInfos = fight.DropMsg.MoneyInfos;
                        for (int i = 0; i < moneyInfos.Count; i++)
                        {
                            // Only entries whose reward type equals 60 take part in the level
                            // check. Every other entry is skipped here, but it is still granted
                            // below.
                            if (moneyInfos[i].m_byRewardType == 60)
                            {
                                // The entry's value goes to GetCalcMaxAmount with EMoneyType.eExp,
                                // and the result is turned into a level like an exp total. For
                                // example, if m_nExp maps to level 10 and the computed amount maps
                                // to level 11, then curLv < maxLv and the flag is set. This check
                                // reads m_nExp before the InsertMoney calls further down, so it
                                // compares against the account as it stood before this fight's
                                // drops are applied.
                                int curAmount = Info.jAccountInfo.GetCalcMaxAmount(EMoneyType.eExp, moneyInfos[i].m_nRewardValue);
                                int curLv = ConfigMgrHelper.GetAccountLv(Info.jAccountInfo.m_nExp);
                                int maxLv = ConfigMgrHelper.GetAccountLv(curAmount);
                                if (curLv < maxLv)
                                {
                                    bIsReward = true;
                                }
                            }
                        }
                    }
                    // The tower info request is sent only after a win.
                    Obj.RequestFigtTourInfo();
                }
                // These counters are overwritten from the reply on both a win and a loss. The
                // short casts truncate any value outside the Int16 range.
                Info.FightTowerInfo.CurSweapNum = (short)fight.SweepNum;
                Info.FightTowerInfo.CurChallengeNum = (short)fight.ChallengeNum;
                // The scene load is wrapped in a lambda so it is not run now. It runs only when
                // the popup calls ShowEndCallBack.
                Action openFightTower = () =>
                {
                    PageMgr.LoadScene("DungeonGate", "open_fight_tower");
                };
                // The title popup is added for both outcomes. Only the reward setup below depends
                // on a win.
                PageTitle ut = PageMgr.Add("PopupTitle") as PageTitle;
                if (fight.IsWin)
                {
                    // The popup receives both drop messages and the level flag. The items and
                    // money from both lists are then added to the account, the first-clear drops
                    // before the regular drops.
                    ut.SetFightTowerRewardsInfo(fight.FirstDropMsg, fight.DropMsg, bIsReward);
                    Info.jAccountInfo.InsertItem(fight.FirstDropMsg.DropInfo);
                    Info.jAccountInfo.InsertMoney(fight.FirstDropMsg.MoneyInfos, true);
                    Info.jAccountInfo.InsertItem(fight.DropMsg.DropInfo);
                    Info.jAccountInfo.InsertMoney(fight.DropMsg.MoneyInfos, true);
                }
                // The callback is assigned before ShowTitle, so it is already in place when the
                // popup starts showing.
                ut.ShowEndCallBack = openFightTower;
                ut.ShowTitle(EDunType.eNone, fight.IsWin, false);
            }
            // The server's code is returned even when the event is not OK, so the caller still
            // sees the failure.
            return (jEvt.m_eRetValue);
        }
        //购买挑战斗塔次数返回
        public JError GetFightTourBuyChallengeNum_ACK(JEvent jEvt)
        {
            // On success, this stores the new challenge count from the reply, adds the returned
            // items and money to the account, and tells the tower page if it is open. InsertMoney
            // gets false here, while the fight-end handler passes true.
            if (jEvt.IsOK())
            {
                TowerBuyChallengeNum_S2C sc = new TowerBuyChallengeNum_S2C();
                sc.Deserialize(jEvt.m_jBuff);
                Info.FightTowerInfo.CurChallengeNum = (short)sc.ChallengeNum;
                Info.jAccountInfo.InsertItem(sc.DropInfo);
                Info.jAccountInfo.InsertMoney(sc.MoneyInfos, false);
                // PageFightTower.Obj is null when the tower page is not open. In that case only
                // Info is updated.
                if (PageFightTower.Obj != null)
                    PageFightTower.Obj.BuyChallengeNumSucced();
            }
            return (jEvt.m_eRetValue);
        }
        #endregion 斗塔
        #region 称号
        /// <summary>
        /// On success, the title page refreshes with UpdateData(false) and the player head on the
        /// gate page refreshes. Each page is updated only if its instance exists.
        /// </summary>
        public JError GetAccountTitleUpdate_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                AccountTitleUpdate_S2C sc = new AccountTitleUpdate_S2C();
                sc.Deserialize(jEvt.m_jBuff);
                if (PageTitletInfo.Instance != null)
                    PageTitletInfo.Instance.UpdateData(false);
                if (PageGate.obj != null)
                    PageGate.obj.ChangePlayerHeadInfo();
            }
            return (jEvt.m_eRetValue);
        }
        /// <summary>
        /// Works the same way as the title update handler, except that it calls UpdateData with
        /// true.
        /// </summary>
        public JError GetAccountTitleDown_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                AccountTitleDown_S2C sc = new AccountTitleDown_S2C();
                sc.Deserialize(jEvt.m_jBuff);
                if (PageTitletInfo.Instance != null)
                    PageTitletInfo.Instance.UpdateData(true);
                if (PageGate.obj != null)
                    PageGate.obj.ChangePlayerHeadInfo();
            }
            return (jEvt.m_eRetValue);
        }
        /// <summary>
        /// Copies both title fields from the reply into Info.
        /// </summary>
        public JError GetAccountTitleGet_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                AccountTitleGet_S2C sc = new AccountTitleGet_S2C();
                sc.Deserialize(jEvt.m_jBuff);
                // Both fields are assigned before UpdateTitle runs, so any read of Info made from
                // that call sees the new values.
                Info.RankTitleUsed = sc.rankTitleUsed;
                Info.RankTitle = sc.rankTitle;
                if (PageEquipment.Instance != null)
                    PageEquipment.Instance.UpdateTitle();
            }
            return (jEvt.m_eRetValue);
        }
        #endregion 称号
        /// <summary>
        /// Fills the recharge panel with the entry list from the reply. It reuses the open panel,
        /// or opens PopupRechargePanel when none exists. Both branches decode the payload before
        /// using sc.entrys.
        /// </summary>
        public JError GetChargeInfo_S2C_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetChargeInfo_S2C sc = new GetChargeInfo_S2C();
                if (PageRechargePanel.obj != null)
                {
                    sc.Deserialize(jEvt.m_jBuff);
                    PageRechargePanel.obj.SetRechargeList(sc.entrys);
                }
                else
                {
                    // With no panel open, a new one is added under the key PopupRechargePanel and
                    // the list is set on it right away.
                    PageRechargePanel panel = PageMgr.Add("PopupRechargePanel") as PageRechargePanel;
                    sc.Deserialize(jEvt.m_jBuff);
                    panel.SetRechargeList(sc.entrys);
                }
            }
            return (jEvt.m_eRetValue);
        }
        /// <summary>
        /// Writes the abyss UID, then the unit-to-HP dictionary for each side, in that order.
        /// </summary>
        public void AbyssFinish_REQ(long nAbyssUID, Dictionary<long, float> dictMyUnitHP, Dictionary<long, float> dictOhterUnitHP)
        {
            JEvent jEvt = new JEvent(EEventID.eAbyssFinish_REQ);
            jEvt.Write().Put(nAbyssUID).Put(dictMyUnitHP).Put(dictOhterUnitHP);
            this.PushSendEvt(jEvt);
        }
        public void AbyssList_REQ()
        {
        }
        /// <summary>
        /// Serializes the message object straight into m_jBuff instead of chaining Put calls.
        /// </summary>
        public void TestAddLenusNum(Int16 nNum)
        {
            JEvent jEvt = new JEvent(EEventID.TestAddLenusNum_C2S);
            LJTestAddLenusNum_C2S msg = new LJTestAddLenusNum_C2S();
            msg.Num = nNum;
            msg.Serialize(jEvt.m_jBuff);
            this.PushSendEvt(jEvt);
        }
        public void AbyssReset_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eAbyssReset_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes the helper account UID as Int32 and the helper unit ID as Int16.
        /// </summary>
        public void AbyssStart_REQ(Int32 nHelperAccountUID, Int16 sHelperUnitID)
        {
            JEvent jEvt = new JEvent(EEventID.eAbyssStart_REQ);
            jEvt.Write().Put(nHelperAccountUID).Put(sHelperUnitID);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes five fields in this order: guest mail, auth code, new mail, login type byte and
        /// access token.
        /// </summary>
        public void AccountChange_REQ(string strGuestMail, Int16 sAuthCode, string strChangeMail, Byte byChangeLoginType, string strAccessToken)
        {
            JEvent jEvt = new JEvent(EEventID.eAccountChange_REQ);
            jEvt.Write().Put(strGuestMail).Put(sAuthCode).Put(strChangeMail).Put(byChangeLoginType).Put(strAccessToken);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Both enums are cast to byte so that each is written as one byte. Eight fields follow in
        /// a fixed order, and the server decodes them by position.
        /// </summary>
        public void AccountLogin_REQ(string strPlatformId, ELoginType eLoginType, string strAccessToken, string strChannelId, EOSType eOSType, string strOSVer, string strDev, string strMac)
        {
            byte byLoginType = (byte)eLoginType;
            byte byOSType = (byte)eOSType;
            JEvent jEvt = new JEvent(EEventID.eAccountLogin_REQ);
            jEvt.Write().Put(strPlatformId).Put(byLoginType).Put(strAccessToken).Put(strChannelId).Put(byOSType).Put(strOSVer).Put(strDev).Put(strMac);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Serializes a request message with no fields set into the event buffer.
        /// </summary>
        public void GetFightingState_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eCB_GetFightingState_C2S);
            GetFightingState_C2S msg = new GetFightingState_C2S();
            msg.Serialize(jEvt.m_jBuff);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes the nick, and then the unit ID from Info.jAccountInfo as it is at call time.
        /// </summary>
        public void AccountNickCreate_REQ(string strNick)
        {
            JEvent jEvt = new JEvent(EEventID.eAccountNickCreate_REQ);
            jEvt.Write().Put(strNick);
            jEvt.Write().Put(Info.jAccountInfo.m_sUnitID);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Uses the same serialize-into-m_jBuff pattern as GetFightingState_REQ, with a message
        /// whose fields are not set.
        /// </summary>
        public void GetStrongestForce_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.LJGetStrongestForce_C2S);
            GetStrongestForce_C2S msg = new GetStrongestForce_C2S();
            msg.Serialize(jEvt.m_jBuff);
            this.PushSendEvt(jEvt);
        }
        public void AccountSkillLevelUp_REQ(Int16 sSkillID)
        {
            JEvent jEvt = new JEvent(EEventID.eAccountSkill_LevelUp_REQ);
            jEvt.Write().Put(sSkillID);
            this.PushSendEvt(jEvt);
        }
        public void AccountWithdraw_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eAccountWithdraw_REQ);
            this.PushSendEvt(jEvt);
        }
        public void ArenaCooltimeBuy_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eArenaCooltimeBuy_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends the opponent UID and the win flag. It also sends, as verify data, the whole
        /// seconds since Info.battleStartTime.
        /// </summary>
        public void ArenaFinish_REQ(long nOtherAccountUID, bool bWin)
        {
            JEvent jEvt = new JEvent(EEventID.eArenaFinish_REQ);
            ArenaFinish_REQ msg = new ArenaFinish_REQ();
            msg.Win = bWin;
            msg.OtherAccountUID = nOtherAccountUID;
            // The cast truncates toward zero. For example, 125.8 minus 60.3 gives 65.5, which is
            // sent as 65.
            msg.VerifyData.times = (int)(UnityEngine.Time.realtimeSinceStartup - Info.battleStartTime);
            jEvt.Write().Put(msg);
            this.PushSendEvt(jEvt);
        }
        public void ArenaList_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eArenaList_REQ);
            this.PushSendEvt(jEvt);
        }
        public void ArenaPlayBuy_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eArenaPlayBuy_REQ);
            this.PushSendEvt(jEvt);
        }
        public void ArenaRank_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eArenaRank_REQ);
            this.PushSendEvt(jEvt);
        }
        public void ArenaRecord_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eArenaRecord_REQ);
            this.PushSendEvt(jEvt);
        }
        public void ArenaRefresh_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eArenaRefresh_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes the opponent UID, then the team dictionary keyed by a byte slot index.
        /// </summary>
        public void ArenaStart_REQ(long nOtherAccountUID, Dictionary<byte, JArenaTeamInfo> dictArenaTeamInfo)
        {
            JEvent jEvt = new JEvent(EEventID.eArenaStart_REQ);
            jEvt.Write().Put(nOtherAccountUID).Put(dictArenaTeamInfo);
            this.PushSendEvt(jEvt);
        }
        public void ArenaTeamSet_REQ(Dictionary<byte, JArenaTeamInfo> dictArenaTeamInfo)
        {
            JEvent jEvt = new JEvent(EEventID.eArenaTeamSet_REQ);
            jEvt.Write().Put(dictArenaTeamInfo);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends the two byte slot indexes to exchange.
        /// </summary>
        public void ArenaTeamSwap_REQ(byte byTeam1, byte byTeam2)
        {
            JEvent jEvt = new JEvent(EEventID.eArenaTeamSwap_REQ);
            jEvt.Write().Put(byTeam1).Put(byTeam2);
            this.PushSendEvt(jEvt);
        }
        public void Attend_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eAttend_REQ);
            this.PushSendEvt(jEvt);
        }
        public void BossList_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eBossList_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes one team info object with no separate key.
        /// </summary>
        public void BossTeamSet_REQ(JArenaTeamInfo jBossTeamInfo)
        {
            JEvent jEvt = new JEvent(EEventID.eBossTeamSet_REQ);
            jEvt.Write().Put(jBossTeamInfo);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// 组队Boss
        /// </summary>
        /// <param name="jBossTeamInfo"></param>
        public void TeamRaidTeamSet_REQ(JArenaTeamInfo jBossTeamInfo)
        {
            // Writes the team info under eBossTeamSet_REQ, the same event ID and payload layout
            // that BossTeamSet_REQ uses.
            JEvent jEvt = new JEvent(EEventID.eBossTeamSet_REQ);
            jEvt.Write().Put(jBossTeamInfo);
            this.PushSendEvt(jEvt);
        }

        public void ChapterReward_REQ(JChapterRewardinfo info)
        {
            JEvent jEvt = new JEvent(EEventID.eChapterReward_REQ);
            jEvt.Write().Put(info);
            this.PushSendEvt(jEvt);
        }
#region 购买魔力石
        public void ChargeCubicFinish_REQ()
        {
        }
        public void ChargeCubicFinish_REQ(string strProductID, string strAuthNum, string strToken, string strID, string strTransactionId)
        {
        }
        /// <summary>
        /// Only the product ID is sent to start the charge.
        /// </summary>
        public void ChargeCubicStart_REQ(string strProductID)
        {
            JEvent jEvt = new JEvent(EEventID.eChargeCubicStart_REQ);
            jEvt.Write().Put(strProductID);
            this.PushSendEvt(jEvt);
        }
#endregion

#region 购买成长礼包
        public void ChargeGrowthPackFinish_REQ(string strProductID, string strAuthNum, string strToken, string strID, string strTransactionId)
        {
        }
        /// <summary>
        /// Sends just the product ID, like ChargeCubicStart_REQ, but under the growth pack event
        /// ID.
        /// </summary>
        public void ChargeGrowthPackStart_REQ(string strProductID)
        {
            JEvent jEvt = new JEvent(EEventID.eChargeGrowthPackStart_REQ);
            jEvt.Write().Put(strProductID);
            this.PushSendEvt(jEvt);
        }
#endregion

#region 购买物品
        /// <summary>
        /// Writes the item ID as Int16 and the count as Int32.
        /// </summary>
        public void ConsumeItemBuy_REQ(Int16 sConsumeItemID, Int32 nCount)
        {
            JEvent jEvt = new JEvent(EEventID.eConsumeItemBuy_REQ);
            jEvt.Write().Put(sConsumeItemID).Put(nCount);
            this.PushSendEvt(jEvt);
        }
#endregion
        /// <summary>
        /// Sets the pack count on the message and serializes it into the event buffer.
        /// </summary>
        public void ConfirmDownloadPack(int packCount)
        {
            JEvent jEvt = new JEvent(EEventID.LJDownloadRescore_C2S);
            DownloadRescore_C2S msg = new DownloadRescore_C2S();
            msg.PackCount = packCount;
            msg.Serialize(jEvt.m_jBuff);
            this.PushSendEvt(jEvt);
        }

        public void CouponEnter_REQ(string strCouponUID)
        {
            JEvent jEvt = new JEvent(EEventID.eCouponEnter_REQ);
            jEvt.Write().Put(strCouponUID);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Sends the pull index as a single byte.
        /// </summary>
        public void DimensionPull_REQ(byte byPullIdx)
        {
            JEvent jEvt = new JEvent(EEventID.eDimensionPull_REQ);
            jEvt.Write().Put(byPullIdx);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Fills the fight result message. It also sets a verify time in whole seconds since
        /// Info.battleStartTime, and Gold from FlyManager.single.SumLatest read at send time.
        /// </summary>
        public void DunAdvFinish_REQ(Int16 sDunID, bool bSuccess, byte byStarCnt, List<long> listUnitUID)
        {
            JEvent jEvt = new JEvent(EEventID.eDunAdvFinish_REQ);
            LJDunFightFinished_C2S ptcC2SDunFightEnd = new LJDunFightFinished_C2S();
            ptcC2SDunFightEnd.DunID = sDunID;
            ptcC2SDunFightEnd.Success = bSuccess;
            ptcC2SDunFightEnd.Star = byStarCnt;
            ptcC2SDunFightEnd.UnitIds = listUnitUID;
            // This uses the same truncating seconds calculation as ArenaFinish_REQ.
            ptcC2SDunFightEnd.VerifyData.times = (int)(UnityEngine.Time.realtimeSinceStartup - Info.battleStartTime);
            ptcC2SDunFightEnd.Gold = FlyManager.single.SumGold;
            jEvt.Write().Put(ptcC2SDunFightEnd);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// The helper account UID is Int32, the helper unit ID is Int16, and the unit list holds
        /// Int16 IDs.
        /// </summary>
        public void DunAdvStart_REQ(Int16 sDunID, Int32 nHelperAccountUID, Int16 sHelperUnitID, List<Int16> units)
        {
            JEvent jEvt = new JEvent(EEventID.eDunAdvStart_REQ);
            LJDunFightPrepare_C2S ptcC2SDunFightStart = new LJDunFightPrepare_C2S();
            ptcC2SDunFightStart.DunId = sDunID;
            ptcC2SDunFightStart.HelperAccountUID = nHelperAccountUID;
            ptcC2SDunFightStart.HelperUnitID = sHelperUnitID;
            ptcC2SDunFightStart.Units = units;
            jEvt.Write().Put(ptcC2SDunFightStart);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Builds the same message type as DunAdvFinish_REQ under the elite event ID. VerifyData
        /// and Gold are not set here.
        /// </summary>
        public void DunEliteFinish_REQ(Int16 sDunID, bool bSuccess, byte byStarCnt, List<long> listUnitUID)
        {
            JEvent jEvt = new JEvent(EEventID.eDunEliteFinish_REQ);
            LJDunFightFinished_C2S ptcC2SEliteFightEnd = new LJDunFightFinished_C2S();
            ptcC2SEliteFightEnd.DunID = sDunID;
            ptcC2SEliteFightEnd.Success = bSuccess;
            ptcC2SEliteFightEnd.Star = byStarCnt;
            ptcC2SEliteFightEnd.UnitIds = listUnitUID;
            jEvt.Write().Put(ptcC2SEliteFightEnd);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Builds the same prepare message as DunAdvStart_REQ, but sends it under the elite start
        /// event ID.
        /// </summary>
        public void DunEliteStart_REQ(Int16 sDunID, Int32 nHelperAccountUID, Int16 sHelperUnitID, List<Int16> units)
        {
            JEvent jEvt = new JEvent(EEventID.eDunEliteStart_REQ);
            LJDunFightPrepare_C2S ptcC2SEliteFightStart = new LJDunFightPrepare_C2S();
            ptcC2SEliteFightStart.DunId = sDunID;
            ptcC2SEliteFightStart.HelperAccountUID = nHelperAccountUID;
            ptcC2SEliteFightStart.HelperUnitID = sHelperUnitID;
            ptcC2SEliteFightStart.Units = units;
            jEvt.Write().Put(ptcC2SEliteFightStart);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// The dungeon-style arguments map onto the boss end message: sExpID becomes SectionId,
        /// bSuccess becomes IsSuccess, and byStarCnt becomes WarStar.
        /// </summary>
        public void ExperienceFinish_REQ(Int16 sExpID, bool bSuccess, byte byStarCnt, List<long> listUnitUID)
        {
            JEvent jEvt = new JEvent(EEventID.LJExperienceBossEnd_C2S);
            ExperienceBossEnd_C2S ptcC2SEliteFightEnd = new ExperienceBossEnd_C2S();
            ptcC2SEliteFightEnd.SectionId = sExpID;
            ptcC2SEliteFightEnd.IsSuccess = bSuccess;
            ptcC2SEliteFightEnd.WarStar = byStarCnt;
            ptcC2SEliteFightEnd.UnitIds = listUnitUID;
            jEvt.Write().Put(ptcC2SEliteFightEnd);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// The dungeon ID is sent as the section ID, together with the list of unit IDs.
        /// </summary>
        public void ExperienceStart_REQ(Int16 sDunID, List<Int16> units)
        {
            JEvent jEvt = new JEvent(EEventID.LJExperienceBossStart_C2S);
            ExperienceBossStart_C2S ptcC2SEliteFightStart = new ExperienceBossStart_C2S();
            ptcC2SEliteFightStart.SectionId = sDunID;
            ptcC2SEliteFightStart.UnitIds = units;
            jEvt.Write().Put(ptcC2SEliteFightStart);
            this.PushSendEvt(jEvt);
        }

        //探索
        public void ExperienceGetInfo_REQ()
        {
            // Writes a message object with no fields set through Put, not through Serialize.
            JEvent jEvt = new JEvent(EEventID.LJExperienceGetInfo_C2S);
            ExperienceGetInfo_C2S msg = new ExperienceGetInfo_C2S();
            jEvt.Write().Put(msg);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// The one argument is sent as the section ID.
        /// </summary>
        public void ExperienceExplore_REQ(Int16 sDunID)
        {
            JEvent jEvt = new JEvent(EEventID.LJExperienceExplore_C2S);
            ExperienceExplore_C2S msg = new ExperienceExplore_C2S();
            msg.SectionId = sDunID;
            jEvt.Write().Put(msg);
            this.PushSendEvt(jEvt);
        }

        public void WantedDiscoveryInfo_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eDiscoveryWantedInfo_C2S);
            WantedDiscoveryInfo_C2S msg = new WantedDiscoveryInfo_C2S();
            jEvt.Write().Put(msg);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Writes a message object with no fields set, under the clear-CD event ID.
        /// </summary>
        public void WantedDiscoveryClearCD_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eDiscoveryWantedClrearCD_C2S);
            WantedDiscoveryClearCD_C2S msg = new WantedDiscoveryClearCD_C2S();
            jEvt.Write().Put(msg);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// The chapter ID is copied into the message before it is written.
        /// </summary>
        public void WantedDiscovery_REQ(int nChapterID)
        {
            JEvent jEvt = new JEvent(EEventID.eDiscoveryWanted_C2S);
            WantedDiscovery_C2S msg = new WantedDiscovery_C2S();
            msg.chapterID = nChapterID;
            jEvt.Write().Put(msg);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// The confirm argument becomes getReward on the message, next to the chapter ID.
        /// </summary>
        public void WantedDiscoveryReward_REQ(int nChapterID, bool confirm)
        {
            JEvent jEvt = new JEvent(EEventID.eDiscoveryWantedReward_C2S);
            WantedDiscoveryReward_C2S msg = new WantedDiscoveryReward_C2S();
            msg.chapterID = nChapterID;
            msg.getReward = confirm;
            jEvt.Write().Put(msg);
            this.PushSendEvt(jEvt);
        }

        public void DynamicDataUpdate_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eDynamicDataUpdate_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends only the dungeon ID as Int16.
        /// </summary>
        public void EliteDunInitBuy_REQ(Int16 sDunID)
        {
            JEvent jEvt = new JEvent(EEventID.eEliteDunInitBuy_REQ);
            jEvt.Write().Put(sDunID);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Sends the unit UID and the equip slot byte.
        /// </summary>
        public void EquipItemLvUp_REQ(long nUnitUID, byte byEquipIdx)
        {
            JEvent jEvt = new JEvent(EEventID.eEquipItemLvUp_REQ);
            jEvt.Write().Put(nUnitUID).Put(byEquipIdx);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Has the same payload as EquipItemLvUp_REQ but a different event ID.
        /// </summary>
        public void EquipItemLvUpMax_REQ(long nUnitUID, byte byEquipIdx)
        {
            JEvent jEvt = new JEvent(EEventID.eEquipItemLvUpMax_REQ);
            jEvt.Write().Put(nUnitUID).Put(byEquipIdx);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Sends only the unit UID, with no slot index.
        /// </summary>
        public void EquipItemLvUpMaxFull_REQ(long nUnitUID)
        {
            JEvent jEvt = new JEvent(EEventID.eEquipItemLvUpMaxFull_REQ);
            jEvt.Write().Put(nUnitUID);
            this.PushSendEvt(jEvt);
        }

        /// <summary>
        /// Sends the unit UID and an Int16 equip ID.
        /// </summary>
        public void EquipPromotion_REQ(long nUnitUID, Int16 sEquipID)
        {
            JEvent jEvt = new JEvent(EEventID.eEquipPromotion_REQ);
            jEvt.Write().Put(nUnitUID).Put(sEquipID);
            this.PushSendEvt(jEvt);
        }

        public void EventCarnival_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eEventCarnival_REQ);
            this.PushSendEvt(jEvt);
        }
        public void EventList_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eEventList_REQ);
            this.PushSendEvt(jEvt);
        }
        public void EventRead_REQ(Int16 sGroupID)
        {
            JEvent jEvt = new JEvent(EEventID.eEventRead_REQ);
            jEvt.Write().Put(sGroupID);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes the group ID, the event type byte and the step byte, in that order.
        /// </summary>
        public void EventRewardRecipt_REQ(Int16 sGroupID, byte byEventType, byte byStep)
        {
            JEvent jEvt = new JEvent(EEventID.eEventRewardRecipt_REQ);
            jEvt.Write().Put(sGroupID).Put(byEventType).Put(byStep);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends the caller's list of ad UIDs as one value.
        /// </summary>
        public void FrontADList_REQ(List<int> listADUID)
        {
            JEvent jEvt = new JEvent(EEventID.eFrontADList_REQ);
            jEvt.Write().Put(listADUID);
            this.PushSendEvt(jEvt);
        }
        public void GogiBuy_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGogiBuy_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// The buy count is sent as a short.
        /// </summary>
        public void GoldBuy_REQ(short buyCount)
        {
            JEvent jEvt = new JEvent(EEventID.eGoldBuy_REQ);
            jEvt.Write().Put(buyCount);
            this.PushSendEvt(jEvt);
        }
        public void GuildCreate_REQ(string strGuildName)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildCreate_REQ);
            jEvt.Write().Put(strGuildName);
            this.PushSendEvt(jEvt);
        }
        public void GuildDisperse_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGuildDisperse_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends one type byte.
        /// </summary>
        public void GuildDonate_REQ(byte byType)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildDonate_REQ);
            jEvt.Write().Put(byType);
            this.PushSendEvt(jEvt);
        }
        public void GuildGongbangLvUp_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGuildGongbangLvUp_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends one skill index byte.
        /// </summary>
        public void GuildGongbangSkillLvUp_REQ(byte bySkillIdx)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildGongbangSkillLvUp_REQ);
            jEvt.Write().Put(bySkillIdx);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// The long account UID is sent as is. GuildJoinReject_REQ below uses the same layout.
        /// </summary>
        public void GuildJoinAccept_REQ(long nOtherAccountUID)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildJoinAccept_REQ);
            jEvt.Write().Put(nOtherAccountUID);
            this.PushSendEvt(jEvt);
        }
        public void GuildJoinMasterList_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGuildJoinMasterList_REQ);
            this.PushSendEvt(jEvt);
        }
        public void GuildJoinReject_REQ(long nOtherAccountUID)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildJoinReject_REQ);
            jEvt.Write().Put(nOtherAccountUID);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes the guild UID and then lAccountID. When the caller leaves out lAccountID, -1 is
        /// sent.
        /// </summary>
        public void GuildJoinReq_REQ(int nGuildUID, long lAccountID = -1)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildJoinReq_REQ);
            jEvt.Write().Put(nGuildUID);
            jEvt.Write().Put(lAccountID);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes the whole settings object through one Put call.
        /// </summary>
        public void GuildJoinStateChange_REQ(JGuildSetting jSetting)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildJoinStateChange_REQ);
            jEvt.Write().Put(jSetting);
            this.PushSendEvt(jEvt);
        }
        public void GuildKick_REQ(long nKickAccountUID)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildKick_REQ);
            jEvt.Write().Put(nKickAccountUID);
            this.PushSendEvt(jEvt);
        }
        public void GuildList_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGuildList_REQ);
            this.PushSendEvt(jEvt);
        }
        public void GuildLvUp_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGuildLvUp_REQ);
            this.PushSendEvt(jEvt);
        }
        public void GuildMailSend_REQ(string strContent)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildMailSend_REQ);
            jEvt.Write().Put(strContent);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends the long UID of the target account.
        /// </summary>
        public void GuildMasterDelegate_REQ(long nTargetAccountUID)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildMasterDelegate_REQ);
            jEvt.Write().Put(nTargetAccountUID);
            this.PushSendEvt(jEvt);
        }
        public void GuildNotice_REQ(string strNotice)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildNotice_REQ);
            jEvt.Write().Put(strNotice);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends the search text as a single string.
        /// </summary>
        public void GuildSearch_REQ(string strGuilldName)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildSearch_REQ);
            jEvt.Write().Put(strGuilldName);
            this.PushSendEvt(jEvt);
        }
        public void GuildSkillIdxSel_REQ(byte bySkillIdx)
        {
            JEvent jEvt = new JEvent(EEventID.eGuildSkillIdxSel_REQ);
            jEvt.Write().Put(bySkillIdx);
            this.PushSendEvt(jEvt);
        }
        public void GuildWithdrawal_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGuildWithdrawal_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends the buff index byte.
        /// </summary>
        public void GWarDonateList_REQ(byte byBuffIdx)
        {
            JEvent jEvt = new JEvent(EEventID.eGWarDonateList_REQ);
            jEvt.Write().Put(byBuffIdx);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// The target account UID here is an int, unlike the long UIDs in the guild requests above.
        /// The job byte follows it.
        /// </summary>
        public void GWarJobChange_REQ(int nTargetAccountUID, byte byGWarJob)
        {
            JEvent jEvt = new JEvent(EEventID.eGWarJobChange_REQ);
            jEvt.Write().Put(nTargetAccountUID).Put(byGWarJob);
            this.PushSendEvt(jEvt);
        }
        public void GWarJobList_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eGWarJobList_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes one team info object, like BossTeamSet_REQ, under the guild war event ID.
        /// </summary>
        public void GWarTeamSet_REQ(JArenaTeamInfo jGWarTeamInfo)
        {
            JEvent jEvt = new JEvent(EEventID.eGWarTeamSet_REQ);
            jEvt.Write().Put(jGWarTeamInfo);
            this.PushSendEvt(jEvt);
        }
        public void HelperList_REQ()
        {
            JEvent jEvt = new JEvent(EEventID.eHelperList_REQ);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends the Int16 item ID.
        /// </summary>
        public void ItemCompose_REQ(Int16 sItemID)
        {
            JEvent jEvt = new JEvent(EEventID.eItemCompose_REQ);
            jEvt.Write().Put(sItemID);
            this.PushSendEvt(jEvt);
        }
        /// <summary>
        /// Writes the Int32 item ID, the reward type byte and the Int32 amount, in that order.
        /// </summary>
        public void ItemSell_REQ(Int32 sSellItemID, byte byRandomBoxRewardType, Int32 nSellAmount)
        {
            JEvent jEvt = new JEvent(EEventID.eItemSell_REQ);
            jEvt.Write().Put(sSellItemID).Put(byRandomBoxRewardType).Put(nSellAmount);
            this.PushSendEvt(jEvt);
        }

    }
}
