/*
 * Pairs each request event ID with the ID of the reply it expects, and defines the event object
 * that carries an ID, a result code, a UID and a data buffer. JEventAck fills one shared table in
 * its static constructor before any use of the class. GetAckID answers lookups against that table
 * and gives eDefault for any ID that has no entry. JEvent does no encoding itself: Read and Write
 * both hand back the same JEventBuff instance, so whatever is written into an event is what a
 * later reader of that event sees. Write can also record the result code at the same time.
 */
namespace JEvtSys
{
    /// <summary>
    /// Static holder with no instances; all of its state is the single dictionary below, which
    /// every caller in the process shares.
    /// </summary>
    public static class JEventAck
    {
        /// <summary>
        /// Keys are request-side event IDs and values are the reply IDs paired with them. The field
        /// is public and static, so any code can read it, add entries or replace it after the
        /// constructor has run, and every later GetAckID call will see that change.
        /// </summary>
        public static System.Collections.Generic.Dictionary<EEventID, EEventID> m_dicEventPair;

        /// <summary>
        /// The runtime runs this once, before the first access to any member of JEventAck, so the
        /// table is full before GetAckID can read it. Dictionary.Add throws ArgumentException on a
        /// repeated key, so listing a request ID twice here makes that first access fail with a
        /// TypeInitializationException, and the class stays unusable for the rest of the process.
        /// </summary>
        static JEventAck()
        {
            // Created fresh here, so the table holds exactly the pairs added below and nothing
            // else.
            m_dicEventPair = new System.Collections.Generic.Dictionary<EEventID, EEventID>();
            // Most entries follow the pattern Name_REQ to Name_ACK. The order of the Add calls
            // does not change any lookup result; the only rule is that each key appears once.
            m_dicEventPair.Add(EEventID.eAccountLogin_REQ, EEventID.eAccountLogin_ACK);
            m_dicEventPair.Add(EEventID.eDunAdvStart_REQ, EEventID.eDunAdvStart_ACK);
            m_dicEventPair.Add(EEventID.eDunAdvFinish_REQ, EEventID.eDunAdvFinish_ACK);
            m_dicEventPair.Add(EEventID.eUnitExpPotion_REQ, EEventID.eUnitExpPotion_ACK);
            m_dicEventPair.Add(EEventID.eEquipItemLvUp_REQ, EEventID.eEquipItemLvUp_ACK);
            m_dicEventPair.Add(EEventID.eEquipItemLvUpMax_REQ, EEventID.eEquipItemLvUpMax_ACK);
            m_dicEventPair.Add(EEventID.eEquipItemLvUpMaxFull_REQ, EEventID.eEquipItemLvUpMaxFull_ACK);
            m_dicEventPair.Add(EEventID.eDunEliteStart_REQ, EEventID.eDunEliteStart_ACK);
            m_dicEventPair.Add(EEventID.eDunEliteFinish_REQ, EEventID.eDunEliteFinish_ACK);
            m_dicEventPair.Add(EEventID.eItemCompose_REQ, EEventID.eItemCompose_ACK);
            m_dicEventPair.Add(EEventID.eUnitCreate_REQ, EEventID.eUnitCreate_ACK);
            m_dicEventPair.Add(EEventID.eUnitGrowth_REQ, EEventID.eUnitGrowth_ACK);
            m_dicEventPair.Add(EEventID.eSweepDunAdvFinish_REQ, EEventID.eSweepDunAdvFinish_ACK);
            m_dicEventPair.Add(EEventID.eUnitPromotion_REQ, EEventID.eUnitPromotion_ACK);
            m_dicEventPair.Add(EEventID.eLabyrinthStart_REQ, EEventID.eLabyrinthStart_ACK);
            m_dicEventPair.Add(EEventID.eEquipPromotion_REQ, EEventID.eEquipPromotion_ACK);
            m_dicEventPair.Add(EEventID.eArenaList_REQ, EEventID.eArenaList_ACK);
            m_dicEventPair.Add(EEventID.eArenaTeamSet_REQ, EEventID.eArenaTeamSet_ACK);
            m_dicEventPair.Add(EEventID.eArenaStart_REQ, EEventID.eArenaStart_ACK);
            m_dicEventPair.Add(EEventID.eArenaFinish_REQ, EEventID.eArenaFinish_ACK);
            m_dicEventPair.Add(EEventID.eArenaRecord_REQ, EEventID.eArenaRecord_ACK);
            m_dicEventPair.Add(EEventID.eArenaRefresh_REQ, EEventID.eArenaRefresh_ACK);
            m_dicEventPair.Add(EEventID.eArenaPlayBuy_REQ, EEventID.eArenaPlayBuy_ACK);
            m_dicEventPair.Add(EEventID.eArenaCooltimeBuy_REQ, EEventID.eArenaCooltimeBuy_ACK);
            m_dicEventPair.Add(EEventID.eDynamicDataUpdate_REQ, EEventID.eDynamicDataUpdate_ACK);
            m_dicEventPair.Add(EEventID.eLabyrinthFinish_REQ, EEventID.eLabyrinthFinish_ACK);
            m_dicEventPair.Add(EEventID.eLabyrinthBuffGet_REQ, EEventID.eLabyrinthBuffGet_ACK);
            m_dicEventPair.Add(EEventID.eLabyrinthDunFinish_REQ, EEventID.eLabyrinthDunFinish_ACK);
            m_dicEventPair.Add(EEventID.eSkill_LevelUp_REQ, EEventID.eSkill_LevelUp_ACK);
            m_dicEventPair.Add(EEventID.eSkillPointBuy_REQ, EEventID.eSkillPointBuy_ACK);
            m_dicEventPair.Add(EEventID.eLabyrinthGiveup_REQ, EEventID.eLabyrinthGiveup_ACK);
            m_dicEventPair.Add(EEventID.eSweepDunEliteFinish_REQ, EEventID.eSweepDunEliteFinish_ACK);
            m_dicEventPair.Add(EEventID.ePostList_REQ, EEventID.ePostList_ACK);
            m_dicEventPair.Add(EEventID.ePostDetail_REQ, EEventID.ePostDetail_ACK);
            m_dicEventPair.Add(EEventID.ePostListReceipt_REQ, EEventID.ePostListReceipt_ACK);
            m_dicEventPair.Add(EEventID.eArenaRank_REQ, EEventID.eArenaRank_ACK);
            m_dicEventPair.Add(EEventID.eArenaTeamSwap_REQ, EEventID.eArenaTeamSwap_ACK);
            m_dicEventPair.Add(EEventID.eGuildCreate_REQ, EEventID.eGuildCreate_ACK);
            m_dicEventPair.Add(EEventID.eGuildList_REQ, EEventID.eGuildList_ACK);
            m_dicEventPair.Add(EEventID.eGuildWithdrawal_REQ, EEventID.eGuildWithdrawal_ACK);
            m_dicEventPair.Add(EEventID.eGuildKick_REQ, EEventID.eGuildKick_ACK);
            m_dicEventPair.Add(EEventID.eGuildDisperse_REQ, EEventID.eGuildDisperse_ACK);
            m_dicEventPair.Add(EEventID.eGuildDonate_REQ, EEventID.eGuildDonate_ACK);
            m_dicEventPair.Add(EEventID.eGuildNotice_REQ, EEventID.eGuildNotice_ACK);
            m_dicEventPair.Add(EEventID.eGuildLvUp_REQ, EEventID.eGuildLvUp_ACK);
            m_dicEventPair.Add(EEventID.eGuildGongbangLvUp_REQ, EEventID.eGuildGongbangLvUp_ACK);
            m_dicEventPair.Add(EEventID.eGuildGongbangSkillLvUp_REQ, EEventID.eGuildGongbangSkillLvUp_ACK);
            m_dicEventPair.Add(EEventID.eGuildMailSend_REQ, EEventID.eGuildMailSend_ACK);
            m_dicEventPair.Add(EEventID.eGuildSkillIdxSel_REQ, EEventID.eGuildSkillIdxSel_ACK);
            m_dicEventPair.Add(EEventID.eGuildJoinStateChange_REQ, EEventID.eGuildJoinStateChange_ACK);
            m_dicEventPair.Add(EEventID.eGuildJoinReq_REQ, EEventID.eGuildJoinReq_ACK);
            m_dicEventPair.Add(EEventID.eGuildJoinMasterList_REQ, EEventID.eGuildJoinMasterList_ACK);
            m_dicEventPair.Add(EEventID.eGuildJoinAccept_REQ, EEventID.eGuildJoinAccept_ACK);
            m_dicEventPair.Add(EEventID.eGuildJoinReject_REQ, EEventID.eGuildJoinReject_ACK);
            m_dicEventPair.Add(EEventID.eGuildSearch_REQ, EEventID.eGuildSearch_ACK);
            m_dicEventPair.Add(EEventID.eMineGatherChangeUnit_REQ, EEventID.eMineGatherChangeUnit_ACK);
            m_dicEventPair.Add(EEventID.eLeaderUnitChange_REQ, EEventID.eLeaderUnitChange_ACK);
            m_dicEventPair.Add(EEventID.eMineGatherStateGet_REQ, EEventID.eMineGatherStateGet_ACK);
            m_dicEventPair.Add(EEventID.eMineGatherDelete_REQ, EEventID.eMineGatherDelete_ACK);
            m_dicEventPair.Add(EEventID.eMineGatherHarvest_REQ, EEventID.eMineGatherHarvest_ACK);
            m_dicEventPair.Add(EEventID.eAbyssList_REQ, EEventID.eAbyssList_ACK);
            m_dicEventPair.Add(EEventID.eAbyssStart_REQ, EEventID.eAbyssStart_ACK);
            m_dicEventPair.Add(EEventID.eAbyssFinish_REQ, EEventID.eAbyssFinish_ACK);
            m_dicEventPair.Add(EEventID.eAbyssReset_REQ, EEventID.eAbyssReset_ACK);
            m_dicEventPair.Add(EEventID.eMineRobSearch_REQ, EEventID.eMineRobSearch_ACK);
            m_dicEventPair.Add(EEventID.eMineRobStart_REQ, EEventID.eMineRobStart_ACK);
            m_dicEventPair.Add(EEventID.eMineRobFinish_REQ, EEventID.eMineRobFinish_ACK);
            m_dicEventPair.Add(EEventID.eMineRobHistoryGet_REQ, EEventID.eMineRobHistoryGet_ACK);
            m_dicEventPair.Add(EEventID.eMineRobCandleGet_REQ, EEventID.eMineRobCandleGet_ACK);
            m_dicEventPair.Add(EEventID.eLenusList_REQ, EEventID.eLenusList_ACK);
            m_dicEventPair.Add(EEventID.eLenusTeamSet_REQ, EEventID.eLenusTeamSet_ACK);
            m_dicEventPair.Add(EEventID.eLenusSearch_REQ, EEventID.eLenusSearch_ACK);
            m_dicEventPair.Add(EEventID.eLenusRank_REQ, EEventID.eLenusRank_ACK);
            m_dicEventPair.Add(EEventID.eLenusFinish_REQ, EEventID.eLenusFinish_ACK);
            m_dicEventPair.Add(EEventID.eLenusPlayBuy_REQ, EEventID.eLenusPlayBuy_ACK);
            // P2P, CHS, GWS and BOSS groups further down use the same REQ to ACK pattern. The
            // table treats them no differently from the plain entries: a prefix is just part of
            // the enum member name.
            m_dicEventPair.Add(EEventID.eP2P_PVPMatchStart_REQ, EEventID.eP2P_PVPMatchStart_ACK);
            m_dicEventPair.Add(EEventID.eShopList_REQ, EEventID.eShopList_ACK);
            m_dicEventPair.Add(EEventID.eShopBuy_REQ, EEventID.eShopBuy_ACK);
            m_dicEventPair.Add(EEventID.eP2P_PVPLeave_REQ, EEventID.eP2P_PVPLeave_ACK);
            m_dicEventPair.Add(EEventID.eP2P_PVPFinish_REQ, EEventID.eP2P_PVPFinish_ACK);
            m_dicEventPair.Add(EEventID.eP2P_PVP_BotInfo_REQ, EEventID.eP2P_PVP_BotInfo_ACK);
            m_dicEventPair.Add(EEventID.eAttend_REQ, EEventID.eAttend_ACK);
            m_dicEventPair.Add(EEventID.eEventList_REQ, EEventID.eEventList_ACK);
            m_dicEventPair.Add(EEventID.eItemSell_REQ, EEventID.eItemSell_ACK);
            m_dicEventPair.Add(EEventID.eGogiBuy_REQ, EEventID.eGogiBuy_ACK);
            m_dicEventPair.Add(EEventID.eGoldBuy_REQ, EEventID.eGoldBuy_ACK);
            m_dicEventPair.Add(EEventID.eEliteDunInitBuy_REQ, EEventID.eEliteDunInitBuy_ACK);
            m_dicEventPair.Add(EEventID.eShopRefreshBuy_REQ, EEventID.eShopRefreshBuy_ACK);
            m_dicEventPair.Add(EEventID.eCHS_Login_REQ, EEventID.eCHS_Login_ACK);
            m_dicEventPair.Add(EEventID.eCHS_Chat_REQ, EEventID.eCHS_Chat_ACK);
            m_dicEventPair.Add(EEventID.eChapterReward_REQ, EEventID.eChapterReward_ACK);
            m_dicEventPair.Add(EEventID.eCHS_ChatGuild_REQ, EEventID.eCHS_ChatGuild_ACK);
            m_dicEventPair.Add(EEventID.eCHS_PrivateChat_REQ, EEventID.eCHS_PrivateChat_ACK);
            m_dicEventPair.Add(EEventID.eCHS_GuildJoin_REQ, EEventID.eCHS_GuildJoin_ACK);
            m_dicEventPair.Add(EEventID.eCHS_GuildJoinAccept_REQ, EEventID.eCHS_GuildJoinAccept_ACK);
            m_dicEventPair.Add(EEventID.eCHS_GuildWithdrawal_REQ, EEventID.eCHS_GuildWithdrawal_ACK);
            m_dicEventPair.Add(EEventID.eCHS_GuildKick_REQ, EEventID.eCHS_GuildKick_ACK);
            m_dicEventPair.Add(EEventID.eCHS_GuildDisperse_REQ, EEventID.eCHS_GuildDisperse_ACK);
            m_dicEventPair.Add(EEventID.eCHS_ChatOperNotice_REQ, EEventID.eCHS_ChatOperNotice_ACK);
            m_dicEventPair.Add(EEventID.eDimensionPull_REQ, EEventID.eDimensionPull_ACK);
            m_dicEventPair.Add(EEventID.eGWS_Login_REQ, EEventID.eGWS_Login_ACK);
            m_dicEventPair.Add(EEventID.eGWS_MatchApply_REQ, EEventID.eGWS_MatchApply_ACK);
            m_dicEventPair.Add(EEventID.eGWS_MatchListGet_REQ, EEventID.eGWS_MatchListGet_ACK);
            m_dicEventPair.Add(EEventID.eGWS_GuildListGet_REQ, EEventID.eGWS_GuildListGet_ACK);
            m_dicEventPair.Add(EEventID.eGWS_MatchOK_REQ, EEventID.eGWS_MatchOK_ACK);
            m_dicEventPair.Add(EEventID.eGWarTeamSet_REQ, EEventID.eGWarTeamSet_ACK);
            m_dicEventPair.Add(EEventID.eGWarDonateList_REQ, EEventID.eGWarDonateList_ACK);
            m_dicEventPair.Add(EEventID.eGWarJobList_REQ, EEventID.eGWarJobList_ACK);
            m_dicEventPair.Add(EEventID.eGWarJobChange_REQ, EEventID.eGWarJobChange_ACK);
            m_dicEventPair.Add(EEventID.eGWS_BuffDonate_REQ, EEventID.eGWS_BuffDonate_ACK);
            m_dicEventPair.Add(EEventID.eGWS_BuffDonateList_REQ, EEventID.eGWS_BuffDonateList_ACK);
            m_dicEventPair.Add(EEventID.eStory_Update_REQ, EEventID.eStory_Update_ACK);
            m_dicEventPair.Add(EEventID.eGWS_WarListGet_REQ, EEventID.eGWS_WarListGet_ACK);
            m_dicEventPair.Add(EEventID.eGWS_MatchCancel_REQ, EEventID.eGWS_MatchCancel_ACK);
            m_dicEventPair.Add(EEventID.eGWS_WarJoin_REQ, EEventID.eGWS_WarJoin_ACK);
            m_dicEventPair.Add(EEventID.eGWS_WarMove_REQ, EEventID.eGWS_WarMove_ACK);
            m_dicEventPair.Add(EEventID.eGWS_PVPFinish_REQ, EEventID.eGWS_PVPFinish_ACK);
            m_dicEventPair.Add(EEventID.eGWS_SkillMagicEye_REQ, EEventID.eGWS_SkillMagicEye_ACK);
            m_dicEventPair.Add(EEventID.eGWS_SkillMeteo_REQ, EEventID.eGWS_SkillMeteo_ACK);
            m_dicEventPair.Add(EEventID.eGWS_WarLeave_REQ, EEventID.eGWS_WarLeave_ACK);
            m_dicEventPair.Add(EEventID.eGWS_WarFinish_REQ, EEventID.eGWS_WarFinish_ACK);
            m_dicEventPair.Add(EEventID.eGWS_WarStart_REQ, EEventID.eGWS_WarStart_ACK);
            m_dicEventPair.Add(EEventID.eGWS_ToolCheck_REQ, EEventID.eGWS_ToolCheck_ACK);
            m_dicEventPair.Add(EEventID.eGWS_SoldierHPRecovery_REQ, EEventID.eGWS_SoldierHPRecovery_ACK);
            m_dicEventPair.Add(EEventID.eGWS_ScoutHeist_REQ, EEventID.eGWS_ScoutHeist_ACK);
            m_dicEventPair.Add(EEventID.eGWS_Ping_REQ, EEventID.eGWS_Ping_ACK);
            m_dicEventPair.Add(EEventID.eGWS_User_History_REQ, EEventID.eGWS_User_History_ACK);
            m_dicEventPair.Add(EEventID.eAccountSkill_LevelUp_REQ, EEventID.eAccountSkill_LevelUp_ACK);
            m_dicEventPair.Add(EEventID.eAccountNickCreate_REQ, EEventID.eAccountNickCreate_ACK);
            m_dicEventPair.Add(EEventID.eGWS_ToolUpdate_REQ, EEventID.eGWS_ToolUpdate_ACK);
            m_dicEventPair.Add(EEventID.eChargeCubicStart_REQ, EEventID.eChargeCubicStart_ACK);
            m_dicEventPair.Add(EEventID.eChargeCubicFinish_REQ, EEventID.eChargeCubicFinish_ACK);
            m_dicEventPair.Add(EEventID.eChargeGrowthPackStart_REQ, EEventID.eChargeGrowthPackStart_ACK);
            m_dicEventPair.Add(EEventID.eChargeGrowthPackFinish_REQ, EEventID.eChargeGrowthPackFinish_ACK);
            m_dicEventPair.Add(EEventID.ePremDimPullList_REQ, EEventID.ePremDimPullList_ACK);
            m_dicEventPair.Add(EEventID.eVIPProductBuy_REQ, EEventID.eVIPProductBuy_ACK);
            m_dicEventPair.Add(EEventID.eCHS_ChatChannelChange_REQ, EEventID.eCHS_ChatChannelChange_ACK);
            m_dicEventPair.Add(EEventID.eCB_Google_AccessToken_REQ, EEventID.eCB_Google_AccessToken_ACK);
            m_dicEventPair.Add(EEventID.eConsumeItemBuy_REQ, EEventID.eConsumeItemBuy_ACK);
            m_dicEventPair.Add(EEventID.eEventCarnival_REQ, EEventID.eEventCarnival_ACK);
            m_dicEventPair.Add(EEventID.eEventRewardRecipt_REQ, EEventID.eEventRewardRecipt_ACK);
            m_dicEventPair.Add(EEventID.eAccountChange_REQ, EEventID.eAccountChange_ACK);
            m_dicEventPair.Add(EEventID.eCouponEnter_REQ, EEventID.eCouponEnter_ACK);
            m_dicEventPair.Add(EEventID.eHelperList_REQ, EEventID.eHelperList_ACK);
            m_dicEventPair.Add(EEventID.eSweepLabyrinthFinish_REQ, EEventID.eSweepLabyrinthFinish_ACK);
            m_dicEventPair.Add(EEventID.eAccountWithdraw_REQ, EEventID.eAccountWithdraw_ACK);
            m_dicEventPair.Add(EEventID.eTopbarNewCheck_REQ, EEventID.eTopbarNewCheck_ACK);
            m_dicEventPair.Add(EEventID.eEventRead_REQ, EEventID.eEventRead_ACK);
            m_dicEventPair.Add(EEventID.eGuildMasterDelegate_REQ, EEventID.eGuildMasterDelegate_ACK);
            m_dicEventPair.Add(EEventID.eBOSS_MatchStart_REQ, EEventID.eBOSS_MatchStart_ACK);
            m_dicEventPair.Add(EEventID.eBOSS_RaidFinish_REQ, EEventID.eBOSS_RaidFinish_ACK);
            m_dicEventPair.Add(EEventID.eBossList_REQ, EEventID.eBossList_ACK);
            m_dicEventPair.Add(EEventID.eBossTeamSet_REQ, EEventID.eBossTeamSet_ACK);
            m_dicEventPair.Add(EEventID.eBOSS_RaidRevival_REQ, EEventID.eBOSS_RaidRevival_ACK);
            m_dicEventPair.Add(EEventID.eBOSS_RaidStart_REQ, EEventID.eBOSS_RaidStart_ACK);
            m_dicEventPair.Add(EEventID.eROOM_Create_REQ, EEventID.eROOM_Create_ACK);
            m_dicEventPair.Add(EEventID.eROOM_Enter_REQ, EEventID.eROOM_Enter_ACK);
            m_dicEventPair.Add(EEventID.eROOM_Start_REQ, EEventID.eROOM_Start_ACK);
            m_dicEventPair.Add(EEventID.eFrontADList_REQ, EEventID.eFrontADList_ACK);
            m_dicEventPair.Add(EEventID.eTraining_REQ, EEventID.eTraining_ACK);
            m_dicEventPair.Add(EEventID.eTrainingStepUp_REQ, EEventID.eTrainingStepUp_ACK);
            m_dicEventPair.Add(EEventID.eTraingingSave_REQ, EEventID.eTraingingSave_ACK);
            m_dicEventPair.Add(EEventID.eTraingingAuto_REQ, EEventID.eTraingingAuto_ACK);
            m_dicEventPair.Add(EEventID.eBossPlayBuy_REQ, EEventID.eBossPlayBuy_ACK);
            m_dicEventPair.Add(EEventID.eTranscend_REQ, EEventID.eTranscend_ACK);
            m_dicEventPair.Add(EEventID.eDunKillDevilStart_REQ, EEventID.eDunKillDevilStart_ACK);
            m_dicEventPair.Add(EEventID.eDunKillDevilFinish_REQ, EEventID.eDunKillDevilFinish_ACK);
            m_dicEventPair.Add(EEventID.eDunGoddessStart_REQ, EEventID.eDunGoddessStart_ACK);
            m_dicEventPair.Add(EEventID.eDunGoddessFinish_REQ, EEventID.eDunGoddessFinish_ACK);
            m_dicEventPair.Add(EEventID.eDunGoddessUpHard_REQ, EEventID.eDunGoddessUpHard_ACK);
            // The first of several pairs named with _C2S and _S2C suffixes. GetAckID handles them
            // exactly like the REQ and ACK pairs, since the table only stores the two enum values.
            m_dicEventPair.Add(EEventID.eGuardianGoddessInfo_C2S, EEventID.eGuardianGoddessInfo_S2C);
            // Pairs named Cmd and ResultCmd are also plain entries. The reply name is not derived
            // from the request name anywhere; each pairing exists only because of its own Add
            // line.
            m_dicEventPair.Add(EEventID.LJGuildGetSignInfoCmd, EEventID.LJGuildGetSignInfoResultCmd);
            m_dicEventPair.Add(EEventID.LJGuildSignCmd, EEventID.LJGuildSignResultCmd);
            m_dicEventPair.Add(EEventID.LJGuildAwardGiftCmd, EEventID.LJGuildAwardGiftResultCmd);
            m_dicEventPair.Add(EEventID.eGuildUpViceChairman_REQ, EEventID.eGuildUpViceChairman_ACK);
            m_dicEventPair.Add(EEventID.eGuildGetUserDetail_REQ, EEventID.eGuildGetUserDetail_ACK);
            m_dicEventPair.Add(EEventID.eDimensionPullInfos_C2S, EEventID.eDimensionPullInfos_S2C);
            m_dicEventPair.Add(EEventID.eEquipLvUp_C2S, EEventID.eEquipLvUp_S2C);
            m_dicEventPair.Add(EEventID.eGetEquipList_C2S, EEventID.eGetEquipList_S2C);
            m_dicEventPair.Add(EEventID.eEquipRefine_C2S, EEventID.eEquipRefine_S2C);
            m_dicEventPair.Add(EEventID.LJHeroGetDestiniyInfo_C2S, EEventID.LJHeroGetDestiniyInfo_S2C);

            m_dicEventPair.Add(EEventID.LJHeroDestiniyUpLevel_C2S, EEventID.LJHeroDestiniyUpLevel_S2C);
            m_dicEventPair.Add(EEventID.LJHeroDestiniyActivation_C2S, EEventID.LJHeroDestiniyActivation_S2C);
            m_dicEventPair.Add(EEventID.LJHeroUpStar_C2S, EEventID.LJHeroUpStar_S2C);
            m_dicEventPair.Add(EEventID.LJHeroSoulExchange_C2S, EEventID.LJHeroSoulExchange_S2C);
            m_dicEventPair.Add(EEventID.eGetEquipStarsInfo_C2S, EEventID.eGetEquipStarsInfo_S2C);
            m_dicEventPair.Add(EEventID.eUpEquipStars_C2S, EEventID.eUpEquipStars_S2C);


            m_dicEventPair.Add(EEventID.LJLabyrinthGetInfo_C2S, EEventID.LJLabyrinthGetInfo_S2C);
            // The reply is the enum member exactly as spelled here. A lookup of
            // LJLabyrinthStartBattle_C2S returns that member, whatever other members with similar
            // names exist.
            m_dicEventPair.Add(EEventID.LJLabyrinthStartBattle_C2S, EEventID.ljLabyrinthStartBattle_S2C);
            m_dicEventPair.Add(EEventID.LJLabyrinthFinishBattle_C2S, EEventID.LJLabyrinthFinishBattle_S2C);

            m_dicEventPair.Add(EEventID.LJDailyTaskGetInfo_C2S, EEventID.LJDailyTaskGetInfo_S2C);
            m_dicEventPair.Add(EEventID.LJDailyTaskGetAward_C2S, EEventID.LJDailyTaskGetAward_S2C);
            m_dicEventPair.Add(EEventID.LJGetSevenEventList_C2S, EEventID.LJGetSevenEventList_S2C);
            m_dicEventPair.Add(EEventID.LJTakeSevenReward_C2S, EEventID.LJTakeSevenReward_S2C);


            m_dicEventPair.Add(EEventID.LJChargeGrowthPack_C2S, EEventID.LJChargeGrowthPack_S2C);
            m_dicEventPair.Add(EEventID.LJGetAttendInfo_C2S, EEventID.LJGetAttendInfo_S2C);

            m_dicEventPair.Add(EEventID.LJExperienceGetInfo_C2S, EEventID.LJExperienceGetInfo_S2C);
            m_dicEventPair.Add(EEventID.LJExperienceExplore_C2S, EEventID.LJExperienceExplore_S2C);
            m_dicEventPair.Add(EEventID.LJExperienceBossStart_C2S, EEventID.LJExperienceBossStart_S2C);
            m_dicEventPair.Add(EEventID.LJExperienceBossEnd_C2S, EEventID.LJExperienceBossEnd_S2C);

            m_dicEventPair.Add(EEventID.LJConsignSaleGetInfo_C2S, EEventID.LJConsignSaleGetInfo_S2C);
            m_dicEventPair.Add(EEventID.LJConsignSale_C2S, EEventID.LJConsignSale_S2C);
            m_dicEventPair.Add(EEventID.LJAssociationSale_C2S, EEventID.LJAssociationSale_S2C);
            m_dicEventPair.Add(EEventID.LJCancelConsignSale_C2S, EEventID.LJCancelConsignSale_S2C);
            m_dicEventPair.Add(EEventID.LJCancelMarketGetInfo_C2S, EEventID.LJCancelMarketGetInfo_S2C);
            m_dicEventPair.Add(EEventID.LJCancelMarketBuyItem_C2S, EEventID.LJCancelMarketBuyItem_S2C);
            // A REQ and ACK pair placed among the C2S entries. Placement in this list has no
            // effect on lookups.
            m_dicEventPair.Add(EEventID.eWantedShopGogiBuy_REQ, EEventID.eWantedShopGogiBuy_ACK);
            m_dicEventPair.Add(EEventID.LJCancelMarketClearCd_C2S, EEventID.LJCancelMarketClearCd_S2C);

            m_dicEventPair.Add(EEventID.eDunGoddessRankList_C2S, EEventID.eDunGoddessRankList_S2C);
            m_dicEventPair.Add(EEventID.eDunGoddessGetReward_C2S, EEventID.eDunGoddessGetReward_S2C);

            m_dicEventPair.Add(EEventID.LJGemstoneGetInfos_C2S, EEventID.LJGemstoneGetInfos_S2C);
            m_dicEventPair.Add(EEventID.LJGemstoneGetBagDetail_C2S, EEventID.LJGemstoneGetBagDetail_S2C);
            m_dicEventPair.Add(EEventID.LJGemstoneInlayOrReplace_C2S, EEventID.LJGemstoneInlayOrReplace_S2C);
            m_dicEventPair.Add(EEventID.LJGemstoneGetOff_C2S, EEventID.LJGemstoneGetOff_S2C);
            m_dicEventPair.Add(EEventID.LJGemstoneMake_C2S, EEventID.LJGemstoneMake_S2C);
            m_dicEventPair.Add(EEventID.LJGemstoneResolve_C2S, EEventID.LJGemstoneResolve_S2C);

            m_dicEventPair.Add(EEventID.LJHeroGetRecruitList_C2S, EEventID.LJHeroGetRecruitList_S2C);
            m_dicEventPair.Add(EEventID.LJHeroFightTeamSet_C2S, EEventID.LJHeroFightTeamSet_S2C);
            m_dicEventPair.Add(EEventID.LJHeroSkillAllLevelUp_C2S, EEventID.LJHeroSkillAllLevelUp_S2C);


            m_dicEventPair.Add(EEventID.eBuildPersonalEquip_C2S, EEventID.eBuildPersonalEquip_S2C);
            m_dicEventPair.Add(EEventID.eInheritPersonalEquip_C2S, EEventID.eInheritPersonalEquip_S2C);
            m_dicEventPair.Add(EEventID.eUsePersonalEquip_C2S, EEventID.eUsePersonalEquip_S2C);
            m_dicEventPair.Add(EEventID.eSmeltPersonalEquip_C2S, EEventID.eSmeltPersonalEquip_S2C);
            m_dicEventPair.Add(EEventID.eLookupPersonalEquip_C2S, EEventID.eLookupPersonalEquip_S2C);

            m_dicEventPair.Add(EEventID.e3V3_GetInfo_C2S, EEventID.e3V3_GetInfo_S2C);
                
            m_dicEventPair.Add(EEventID.LJTowerGetInfo_C2S, EEventID.LJTowerGetInfo_S2C);
            m_dicEventPair.Add(EEventID.LJTowerSweep_C2S, EEventID.LJTowerSweep_S2C);
            m_dicEventPair.Add(EEventID.LJTowerFightStart_C2S, EEventID.LJTowerFightStart_S2C);
            m_dicEventPair.Add(EEventID.LJTowerFightEnd_C2S, EEventID.LJTowerFightEnd_S2C);
            // Each request type needs its own Add line in this constructor. A request ID without
            // one gets eDefault from GetAckID instead of a reply ID.
            m_dicEventPair.Add(EEventID.LJTowerBuyChallengeNum_C2S, EEventID.LJTowerBuyChallengeNum_S2C);

            //	打造洗练确认
            m_dicEventPair.Add(EEventID.eBuildPersonalEquipConfirm_C2S, EEventID.eBuildPersonalEquipConfirm_S2C);

            //获得月卡特权信息
            m_dicEventPair.Add(EEventID.LJGetChargeInfo_C2S, EEventID.LJGetChargeInfo_S2C);
        }

        /// <summary>
        /// Maps a request ID to its paired reply ID. For example, eShopBuy_REQ returns eShopBuy_ACK
        /// and LJTowerSweep_C2S returns LJTowerSweep_S2C. Any ID that is not a key returns
        /// eDefault, which is also the ID a JEvent holds before one is assigned. The lookup only
        /// runs from key to value, so passing a reply ID does not give back its request.
        /// </summary>
        public static EEventID GetAckID(EEventID eEventID)
        {
            // The ContainsKey check keeps an unknown ID from reaching the indexer, which would
            // throw KeyNotFoundException. With this check, an unknown ID quietly becomes eDefault
            // instead.
            if (m_dicEventPair.ContainsKey(eEventID))
                return m_dicEventPair[eEventID];

            // No pair above maps to eDefault, so with the table as built here a caller can compare
            // the result against eDefault to tell that no reply is registered.
            return EEventID.eDefault;
        }
    }

    /// <summary>
    /// One message unit: which event it is, the result code, the UID it was sent to or received
    /// from, and a buffer holding its payload. The index and No fields are carried along without
    /// being read anywhere in this class.
    /// </summary>
    public class JEvent
    {
        /// <summary>
        /// Set by the two constructors that take an ID; the other two leave it at eDefault until a
        /// caller assigns it.
        /// </summary>
        public EEventID m_eEventID;
        /// <summary>
        /// Every constructor starts this at eFRET_OK. It changes only through Write(JError) or
        /// direct assignment, and IsOK compares against it.
        /// </summary>
        public JError m_eRetValue;

        /// <summary>
        /// Every constructor creates a new buffer, so a freshly built event never shares its
        /// payload with another event. Because the field is public, it can still be reassigned
        /// later.
        /// </summary>
        public JEventBuff m_jBuff;
        /// <summary>
        /// The parameterless, byte-array and single-ID constructors set this to -1. Only the
        /// two-argument constructor takes a value from the caller.
        /// </summary>
        public long m_nUID;    //  send/recv UID...
        /// <summary>
        /// No constructor assigns this, so it starts at the int default of 0.
        /// </summary>
        public int index;

        /// <summary>
        /// The parameterless and byte-array constructors set this to -1. The two constructors that
        /// take an event ID do not touch it, so there it stays 0.
        /// </summary>
        public int No;
        /// <summary>
        /// Builds an empty event: ID eDefault, result OK, a new empty buffer, and UID and No both
        /// -1. The caller must assign m_eEventID before the event means anything to GetAckID or
        /// elsewhere.
        /// </summary>
        public JEvent()
        {
            m_eEventID = EEventID.eDefault;
            m_eRetValue = JError.eFRET_OK;
            m_jBuff = new JEventBuff();
            m_nUID = -1;
            No = -1;
        }

        /// <summary>
        /// Wraps the received bytes in a JEventBuff built from data. This constructor does not read
        /// an event ID out of the bytes, so m_eEventID stays eDefault until something assigns it.
        /// </summary>
        public JEvent(byte[] data)
        {
            m_eEventID = EEventID.eDefault;
            m_eRetValue = JError.eFRET_OK;
            m_jBuff = new JEventBuff(data);
            m_nUID = -1;
            No = -1;
        }

        /// <summary>
        /// For an event whose ID is known up front, with an empty buffer ready for Write. UID
        /// becomes -1 and No is left at 0.
        /// </summary>
        public JEvent(EEventID eEventID)
        {
            m_eEventID = eEventID;
            m_eRetValue = JError.eFRET_OK;
            m_jBuff = new JEventBuff();
            m_nUID = -1;
        }

        /// <summary>
        /// Like the single-ID constructor, but it stores the caller's UID in place of -1. No is
        /// also left at 0 here.
        /// </summary>
        public JEvent(EEventID eEventID, long nUID)
        {
            m_eEventID = eEventID;
            m_nUID = nUID;
            m_eRetValue = JError.eFRET_OK;
            m_jBuff = new JEventBuff();
        }
        
        /// <summary>
        /// Returns true for every event, whatever its ID or result, so any check on it always takes
        /// the waiting branch.
        /// </summary>
        public bool popupWaiting
        {
            get { return true; }
        }

        /// <summary>
        /// True only while m_eRetValue equals eFRET_OK. A new event is OK until Write(JError) or a
        /// direct assignment stores another code.
        /// </summary>
        public bool IsOK()
        {
            return m_eRetValue == JError.eFRET_OK;
        }

        /// <summary>
        /// Returns the buffer without calling ResetReadIdx, so the buffer keeps whatever read index
        /// it already had. Reading continues from where an earlier read on this event stopped.
        /// </summary>
        public JEventBuff Read()
        {
            return m_jBuff;
        }

        /// <summary>
        /// With bReset true, ResetReadIdx runs first, which lets the same payload be read again
        /// from the position that call sets. With false, this behaves exactly like Read().
        /// </summary>
        public JEventBuff Read(bool bReset)
        {
            if (bReset)
            {
                // Resets the shared buffer itself, not a copy, so any other holder of this
                // JEventBuff also sees the new read index.
                m_jBuff.ResetReadIdx();
            }
            return m_jBuff;
        }

        /// <summary>
        /// Stores the result code and returns the buffer so the caller can go on to write the
        /// payload. It returns the same buffer Read returns, so written data and read data are one
        /// and the same.
        /// </summary>
        public JEventBuff Write(JError eRet)
        {
            // Assigned before the buffer is returned, so IsOK reflects the new code even if the
            // caller writes nothing into the buffer.
            m_eRetValue = eRet;
            return m_jBuff;
        }

        /// <summary>
        /// Returns the payload buffer for writing and leaves m_eRetValue as it was: eFRET_OK for a
        /// fresh event, or whatever an earlier Write(JError) stored.
        /// </summary>
        public JEventBuff Write()
        {
            return m_jBuff;
        }
    }
}
