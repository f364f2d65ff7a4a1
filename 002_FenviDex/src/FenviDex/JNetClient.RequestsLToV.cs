/*
 * Builds client-to-server request events for labyrinth, team, mine, mail, quest, shop, skill,
 * story, sweep, unit, guild, dungeon, team-boss and equipment actions, and queues each one through
 * PushSendEvt. Each method creates a JEvent tagged with an EEventID and fills its payload in one
 * of three ways: chaining Put calls on Write(), calling Serialize on a message object into
 * m_jBuff, or adding nothing. Several battle-finish requests compute elapsed seconds from
 * UnityEngine.Time.realtimeSinceStartup minus Info.battleStartTime, so that start time must be
 * recorded when the battle begins. DunEvilStart_REQ reads Info.curSelectedDunID, and
 * QuestStoryChoose_C2S writes into Info.jAccountInfo after queueing.
 */
namespace FenviDex
{
    using JClass;
    using JEvtSys;

    internal partial class JNetClient : UtilSys.JEvtMapper
    {
        public void LabyrinthBuffGet_REQ(short sGetBuffID, byte byIdx)
        {
            // The buff ID and index are logged before the event is built, so the log shows the
            // request even if sending later fails.
            GameDebug.Log("LabyrinthBuffGet_REQ \nsGetBuffID: " + sGetBuffID.ToString() + "\nbyIdx: " + byIdx.ToString());
            JEvent objEvent = new JEvent(EEventID.eLabyrinthBuffGet_REQ);
            // Fields go into the buffer in the order of the Put chain: buff ID (short), then index
            // (byte). Reordering the calls changes the payload layout.
            objEvent.Write().Put(sGetBuffID).Put(byIdx);
            PushSendEvt(objEvent);
        }
        public void LabyrinthDunFinish_REQ(bool bSuccess, short sDunID, byte byIdx, System.Collections.Generic.Dictionary<long, float> dictUnit)
        {
            JEvent objEvent = new JEvent(EEventID.eLabyrinthDunFinish_REQ);
            // The three scalars are written first, then the whole unit dictionary as the last
            // field. The dictionary maps long keys to float values.
            objEvent.Write().Put(bSuccess).Put(sDunID).Put(byIdx).Put(dictUnit);
            PushSendEvt(objEvent);
        }

        public void LabyrinthFinish_REQ(short sFinishLbyID)
        {
            JEvent objEvent = new JEvent(EEventID.eLabyrinthFinish_REQ);
            // The payload is only the labyrinth ID being finished.
            objEvent.Write().Put(sFinishLbyID);
            PushSendEvt(objEvent);
        }

        public void LabyrinthGiveup_REQ(short sGiveupLbyID)
        {
            JEvent objEvent = new JEvent(EEventID.eLabyrinthGiveup_REQ);
            // The payload is only the labyrinth ID being given up.
            objEvent.Write().Put(sGiveupLbyID);
            PushSendEvt(objEvent);
        }

        public void LabyrinthStart_REQ(short sLbyID)
        {
            JEvent objEvent = new JEvent(EEventID.eLabyrinthStart_REQ);
            // The payload is only the labyrinth ID to start.
            objEvent.Write().Put(sLbyID);
            PushSendEvt(objEvent);
        }

        //////////////////////////////////////////////////////////////////////////////////////尤里乌斯迷宫
        public void GetLabyrinthData_C2S()
        {
            // This request uses a message object rather than raw fields, although no field of the
            // message is set before it is written.
            JEvent pEvent = new JEvent(EEventID.LJLabyrinthGetInfo_C2S);

            GetLabyrinthData_C2S data = new GetLabyrinthData_C2S();
            pEvent.Write().Put(data);
            PushSendEvt(pEvent);
        }

        /// <summary>
        /// 挑战尤里乌斯迷宫，type[0-2]，diff[0-1]
        /// </summary>
        public void StartBattleAboutLabyrinth_C2S(int type, int diff, System.Collections.Generic.List<short> heroList)
        {
            // type, diff and heroList are copied into the message unchecked. Range limits are left
            // to the receiving side.
            JEvent pEvent = new JEvent(EEventID.LJLabyrinthStartBattle_C2S);

            StartBattleAboutLabyrinth_C2S data = new StartBattleAboutLabyrinth_C2S();
            data.LabyType = type;
            data.LabyDiff = diff;
            data.Units = heroList;
            pEvent.Write().Put(data);
            PushSendEvt(pEvent);
        }

        /// <summary>
        /// 完成了尤利乌斯迷宫战斗
        /// </summary>
        public void FinishBattleAboutLabyrinth_C2S(int type, int diff, bool win, int star = 0, int time = 0)
        {
            JEvent pEvent = new JEvent(EEventID.LJLabyrinthFinishBattle_C2S);

            // star defaults to 0 when the caller omits it.
            FinishBattleAboutLabyrinth_C2S data = new FinishBattleAboutLabyrinth_C2S();

            data.LabyType = type;
            data.LabyDiff = diff;
            data.Win = win;
            data.star = star;

            // The fight duration is measured here, at send time, rather than passed in by the
            // caller.
            float fEnd = UnityEngine.Time.realtimeSinceStartup;
            // The elapsed seconds are truncated to an int. For example, a battleStartTime of 100.0
            // and a current time of 163.7 give 63.
            data.LastFightTime = (int)(fEnd - Info.battleStartTime);

            pEvent.Write().Put(data);
            PushSendEvt(pEvent);
        }

        public void LeaderUnitChange_REQ(short sUnitID)
        {
            JEvent objEvent = new JEvent(EEventID.eLeaderUnitChange_REQ);
            // The payload is only the new leader unit ID.
            objEvent.Write().Put(sUnitID);
            PushSendEvt(objEvent);
        }

        public void LenusList_REQ()
        {
            // No Write() call is made, so the event goes out with just its ID.
            JEvent objEvent = new JEvent(EEventID.eLenusList_REQ);
            PushSendEvt(objEvent);
        }

        public void LenusPlayBuy_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eLenusPlayBuy_REQ);
            PushSendEvt(objEvent);
        }

        public void LenusRank_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eLenusRank_REQ);
            PushSendEvt(objEvent);
        }

        public void LenusTeamSet_REQ(JArenaTeamInfo jLenusTeamInfo)
        {
            JEvent objEvent = new JEvent(EEventID.eLenusTeamSet_REQ);
            // The whole team info object is written as a single Put.
            objEvent.Write().Put(jLenusTeamInfo);
            PushSendEvt(objEvent);
        }

        public void MineGatherChangeUnit_REQ(long nMineUID, byte byType, System.Collections.Generic.List<long> listUnitUID)
        {
            JEvent objEvent = new JEvent(EEventID.eMineGatherChangeUnit_REQ);
            // The written order is mine UID (long), type (byte), then the list of unit UIDs.
            objEvent.Write().Put(nMineUID).Put(byType).Put(listUnitUID);
            PushSendEvt(objEvent);
        }
        public void MineGatherDelete_REQ(long nDelMineUID)
        {
            JEvent objEvent = new JEvent(EEventID.eMineGatherDelete_REQ);
            // The payload is only the UID of the mine to delete.
            objEvent.Write().Put(nDelMineUID);
            PushSendEvt(objEvent);
        }

        public void MineGatherHarvest_REQ(long nMineUID)
        {
            JEvent objEvent = new JEvent(EEventID.eMineGatherHarvest_REQ);
            // The payload is only the mine UID to harvest from.
            objEvent.Write().Put(nMineUID);
            PushSendEvt(objEvent);
        }

        public void MineGatherStateGet_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eMineGatherStateGet_REQ);
            PushSendEvt(objEvent);
        }

        public void MineRobCandleGet_REQ(long nMineHistoryUID)
        {
            // The payload is only the history entry UID.
            JEvent objEvent = new JEvent(EEventID.eMineRobCandleGet_REQ);
            objEvent.Write().Put(nMineHistoryUID);
            PushSendEvt(objEvent);
        }

        public void MineRobFinish_REQ(bool bWin, System.Collections.Generic.List<byte> listReplay)
        {
            JEvent objEvent = new JEvent(EEventID.eMineRobFinish_REQ);

            // The replay bytes and the win flag travel together with a timing field inside one
            // message object.
            MineRobFinish_C2S msg = new MineRobFinish_C2S();
            msg.ListReplay = listReplay;
            msg.Win = bWin;
            float fEnd = UnityEngine.Time.realtimeSinceStartup;
            // The duration uses the same realtimeSinceStartup minus battleStartTime calculation as
            // the labyrinth finish. For example, 100.0 to 145.9 gives 45.
            msg.VerifyData.times = (int)(fEnd - Info.battleStartTime);
            objEvent.Write().Put(msg);

            PushSendEvt(objEvent);
        }

        public void MineRobHistoryGet_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eMineRobHistoryGet_REQ);
            PushSendEvt(objEvent);
        }

        public void MineRobSearch_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eMineRobSearch_REQ);
            PushSendEvt(objEvent);
        }

        public void MineRobStart_REQ(System.Collections.Generic.List<short> units)
        {
            JEvent objEvent = new JEvent(EEventID.eMineRobStart_REQ);
            MineRobStart_C2S msg = new MineRobStart_C2S();
            // The unit list is assigned by reference into the message, not copied.
            msg.Units = units;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }

        public void MineBuyRobNum_C2S()
        {
            JEvent objEvent = new JEvent(EEventID.LJMineBuyRobNum_C2S);
            PushSendEvt(objEvent);
        }

        public void MineGetTopList_C2S(int floor)
        {
            JEvent objEvent = new JEvent(EEventID.LJMineGetTopList_C2S);
            MineGetTopList_C2S pMsg = new MineGetTopList_C2S();
            // The requested floor is passed through as TopFloor unchanged.
            pMsg.TopFloor = floor;
            objEvent.Write().Put(pMsg);
            PushSendEvt(objEvent);
        }

        public void MineReceiveTopReward_C2S()
        {
            JEvent objEvent = new JEvent(EEventID.LJMineReceiveTopReward_C2S);
            PushSendEvt(objEvent);
        }

        public void PostDetail_REQ(string nPostUID)
        {
            JEvent objEvent = new JEvent(EEventID.ePostDetail_REQ);
            // The post UID is written as a string.
            objEvent.Write().Put(nPostUID);
            PushSendEvt(objEvent);
        }

        public void PostList_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.ePostList_REQ);
            PushSendEvt(objEvent);
        }

        public void PostListReceipt_REQ(string nPostUID)
        {
            JEvent objEvent = new JEvent(EEventID.ePostListReceipt_REQ);
            // The payload is the same single string UID as PostDetail_REQ, but tagged with the
            // receipt event ID.
            objEvent.Write().Put(nPostUID);
            PushSendEvt(objEvent);
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        public void MailDelete_REQ(string nPostUID)
        {
            // Unlike the Write().Put requests, this message serializes itself directly into the
            // event's m_jBuff.
            MailDelete_C2S data = new MailDelete_C2S();

            JEvent objEvent = new JEvent(EEventID.LJMailDelete_C2S);
            data.MailId = nPostUID;
            // MailId must be set before Serialize, because only what the message holds at this
            // point ends up in the buffer.
            data.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        public void PremDimPullList_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.ePremDimPullList_REQ);
            PushSendEvt(objEvent);
        }
        public void DimensionBroadcastList_REQ()
        {
            // The event sent is eDimensionPullInfos_C2S, whose name differs from the method's. It
            // carries no payload.
            JEvent objEvent = new JEvent(EEventID.eDimensionPullInfos_C2S);
            PushSendEvt(objEvent);
        }

        public void QuestList_REQ()
        {
            // A message with no fields set is still serialized, so the buffer holds whatever its
            // default encoding is.
            QuestGetInfo_C2S data = new QuestGetInfo_C2S();
            JEvent objEvent = new JEvent(EEventID.LJQuestGetInfo_C2S);
            data.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        public void QuestReward_REQ(short sQuestID)
        {
            JEvent objEvent = new JEvent(EEventID.eQuestReward_REQ);
            // The payload is only the quest ID as a short. This goes through the older event ID,
            // not the LJ message path used below.
            objEvent.Write().Put(sQuestID);
            PushSendEvt(objEvent);
        }

        /// <summary>
        /// 领取任务奖励
        /// </summary>
        public void GetQuestReward_REQ(int QuestId, int Step, int RewardIndex = 1)
        {
            GameDebug.LogWarning("GetQuestReward_REQ  " + QuestId + ": " + Step);
            // The tracking key packs quest and step as QuestId * 100 + Step. For example, quest 12
            // at step 3 gives 1203, and steps 0–99 keep the keys of different quests apart.
            PushMgr.SetTDMsg(QuestId * 100 + Step, "Quest");
            QuestGetAward_C2S data = new QuestGetAward_C2S();
            JEvent objEvent = new JEvent(EEventID.LJQuestGetAward_C2S);
            data.QuestId = QuestId;
            data.Step = Step;
            // RewardIndex is 1 unless the caller picks another reward.
            data.RewardIndex = RewardIndex;
            data.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        /// <summary>
        /// 关闭指引
        /// </summary>
        public void QuestGuideFinish_REQ(int GuideType, int GuideId)
        {
            // The guide type and ID are logged as a warning before sending.
            GameDebug.LogWarning("QuestGuideFinish_REQ  " + GuideType + ": " + GuideId);
            QuestGuide_C2S data = new QuestGuide_C2S();
            JEvent objEvent = new JEvent(EEventID.LJQuestGuide_C2S);
            data.GuideType = GuideType;
            data.GuideId = GuideId;
            // Both guide fields are set before Serialize, which writes the message into m_jBuff.
            data.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        //发送剧情选择
        public void QuestStoryChoose_C2S(string sChoose)//0 ：抉择结盟当同盟 1 : 抉择结盟，结束战争
        {
            StoryChoose_C2S data = new StoryChoose_C2S();
            JEvent objEvent = new JEvent(EEventID.LJStoryChoose_C2S);
            data.ChooseResult = sChoose;
            // The choice string is serialized exactly as given. The trailing comment on the
            // signature lists the meaning of "0" and "1".
            data.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);

            // The local account is updated right after queueing, without waiting for any reply.
            // Local state therefore shows the choice even before the server has handled it.
            Info.jAccountInfo.StoryChoose = sChoose;
        }

        public void DailyTaskGetInfo_REQ()
        {
            DailyTaskGetInfo_C2S data = new DailyTaskGetInfo_C2S();
            JEvent objEvent = new JEvent(EEventID.LJDailyTaskGetInfo_C2S);
            // An empty message is serialized to ask for daily task info.
            data.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        public void DailyTaskGetAward_REQ(int index)
        {
            DailyTaskGetAward_C2S data = new DailyTaskGetAward_C2S();
            JEvent objEvent = new JEvent(EEventID.LJDailyTaskGetAward_C2S);
            data.AwardIndex = index;
            // The award slot index is serialized into m_jBuff after being set.
            data.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        public void ShopBuy_REQ(byte byShopType, int byIdx, int nAmount)
        {
            JEvent objEvent = new JEvent(EEventID.eShopBuy_REQ);
            // The written order is shop type (byte), index (int), then amount (int).
            objEvent.Write().Put(byShopType).Put(byIdx).Put(nAmount);
            PushSendEvt(objEvent);
        }

        public void ShopList_REQ(byte byShopType, byte refreshType = 0)
        {
            JEvent objEvent = new JEvent(EEventID.eShopList_REQ);
            // refreshType is always written, defaulting to 0, so the payload has the same shape
            // whether or not the caller passes it.
            objEvent.Write().Put(byShopType).Put(refreshType);
            PushSendEvt(objEvent);
        }

        public void ShopRefreshBuy_REQ(byte byShopType)
        {
            JEvent objEvent = new JEvent(EEventID.eShopRefreshBuy_REQ);
            // The payload is only the shop type whose refresh is bought.
            objEvent.Write().Put(byShopType);
            PushSendEvt(objEvent);
        }

        public void SkillLevelUp_REQ(long nUnitUID, short sSkillID, byte bType)
        {
            JEvent objEvent = new JEvent(EEventID.eSkill_LevelUp_REQ);
            // The written order is unit UID (long), skill ID (short), then type (byte).
            objEvent.Write().Put(nUnitUID).Put(sSkillID).Put(bType);
            PushSendEvt(objEvent);
        }

        public void SkillPointBuy_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eSkillPointBuy_REQ);
            // No payload, only the event ID.
            PushSendEvt(objEvent);
        }

        public void WantedShopGogiBuy_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eWantedShopGogiBuy_REQ);
            // No payload, only the event ID.
            PushSendEvt(objEvent);
        }


        public void Story_Update_REQ
        (
            long nStoryHistory0
            , long nStoryHistory64
            , long nStoryHistory128
        )
        {
            JEvent objEvent = new JEvent(EEventID.eStory_Update_REQ);
            // The three longs are written in parameter order. Swapping arguments at a call site
            // silently swaps the fields in the payload.
            objEvent.Write().Put(nStoryHistory0).Put(nStoryHistory64).Put(nStoryHistory128);
            PushSendEvt(objEvent);
        }


        public void SweepDunAdvFinish_REQ(short sDunID, short sUseSweep)
        {
            JEvent objEvent = new JEvent(EEventID.eSweepDunAdvFinish_REQ);
            // The written order is dungeon ID, then the count to use, both shorts.
            objEvent.Write().Put(sDunID).Put(sUseSweep);
            PushSendEvt(objEvent);
        }

        public void SweepDunEliteFinish_REQ(short sDunID, short sChapterID = -1)
        {
            JEvent objEvent = new JEvent(EEventID.eSweepDunEliteFinish_REQ);
            // The chapter ID is written before the dungeon ID, the reverse of the parameter order.
            // When the caller omits it, -1 is written.
            objEvent.Write().Put(sChapterID).Put(sDunID);
            PushSendEvt(objEvent);
        }

        public void SweepLabyrinthFinish_REQ(short sLbyID)
        {
            JEvent objEvent = new JEvent(EEventID.eSweepLabyrinthFinish_REQ);
            // The payload is only the labyrinth ID to sweep.
            objEvent.Write().Put(sLbyID);
            PushSendEvt(objEvent);
        }

        public void TopbarNewCheck_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.eTopbarNewCheck_REQ);
            // No payload, only the event ID.
            PushSendEvt(objEvent);
        }

        public void UnitCreate_REQ(short sUnitPieceID)
        {
            JEvent objEvent = new JEvent(EEventID.eUnitCreate_REQ);
            // The payload is the unit piece ID that the unit is created from.
            objEvent.Write().Put(sUnitPieceID);
            PushSendEvt(objEvent);
        }

        public void UnitExpPotion_REQ(long nUnitUID, short sConsumeItemID, int nUseCnt)
        {
            JEvent objEvent = new JEvent(EEventID.eUnitExpPotion_REQ);
            // The written order is unit UID (long), item ID (short), then use count (int).
            objEvent.Write().Put(nUnitUID).Put(sConsumeItemID).Put(nUseCnt);
            PushSendEvt(objEvent);
        }

        public void UnitGrowth_REQ(long nUnitUID)
        {
            JEvent objEvent = new JEvent(EEventID.eUnitGrowth_REQ);
            // The payload is only the unit UID.
            objEvent.Write().Put(nUnitUID);
            PushSendEvt(objEvent);
        }

        public void UnitPromotion_REQ(long nUnitUID)
        {
            JEvent objEvent = new JEvent(EEventID.eUnitPromotion_REQ);
            // The payload is only the unit UID.
            objEvent.Write().Put(nUnitUID);
            PushSendEvt(objEvent);
        }

        public void VIPProductBuy_REQ(byte byBuyStep)
        {
            JEvent objEvent = new JEvent(EEventID.eVIPProductBuy_REQ);
            // The payload is a single byte step value.
            objEvent.Write().Put(byBuyStep);
            PushSendEvt(objEvent);
        }

        public void GuildGetSignInfo_REQ()
        {
            // No payload, only the event ID.
            JEvent objEvent = new JEvent(EEventID.LJGuildGetSignInfoCmd);
            PushSendEvt(objEvent);
        }

        public void GuildSignOn_REQ(int nUnitIndex)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildSignCmd);
            // The payload is a single int index.
            objEvent.Write().Put(nUnitIndex);
            PushSendEvt(objEvent);
        }

        public void GuildAwardGift_REQ(int nUnitIndex)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildAwardGiftCmd);
            // The payload has the same single-int shape as GuildSignOn_REQ but a different event
            // ID.
            objEvent.Write().Put(nUnitIndex);
            PushSendEvt(objEvent);
        }

        public void GuildUpViceChairman_REQ(long nUnitIndex, int upOrDown = 1)//1：up ; 2 : down
        {
            JEvent objEvent = new JEvent(EEventID.eGuildUpViceChairman_REQ);
            // A long ID is followed by the direction int, which defaults to 1.
            objEvent.Write().Put(nUnitIndex).Put(upOrDown);
            PushSendEvt(objEvent);
        }

        //协议：请求公会日志
        public void GuildGetOptMsg_C2S()
        {
            JEvent pEvent = new JEvent(EEventID.LJGuildGetOptMsg_C2S);
            // An empty message is serialized to request the guild log.
            GuildGetOptMsg_C2S data = new GuildGetOptMsg_C2S();
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent);
        }

        // 提交挑战
        public void DunGoddessStart_REQ(System.Collections.Generic.List<short> units)
        {
            JEvent objEvent = new JEvent(EEventID.eDunGoddessStart_REQ);
            LJGuardianGoddessStart_Req msg = new LJGuardianGoddessStart_Req();
            // DunId is always sent as 0, whatever dungeon the caller is in.
            msg.DunId = 0;
            msg.Units = units;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }
        
        public void DunGoddessFinish_REQ(int points,int dunId,int costTime)
        {
            JEvent objEvent = new JEvent(EEventID.eDunGoddessFinish_REQ);
            LJGuardianGoddessFinish_Req msg = new LJGuardianGoddessFinish_Req();
            // The caller's dungeon ID, elapsed time and points are copied into the message. Unlike
            // the other finish requests, no duration is computed here.
            msg.DunId = dunId;
            msg.Times = costTime;
            msg.Points = points;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }

        public void DunEvilStart_REQ(System.Collections.Generic.List<short> units)
        {
            JEvent objEvent = new JEvent(EEventID.eDunKillDevilStart_REQ);
            DunEvilStart_Req msg = new DunEvilStart_Req();
            // The dungeon ID comes from Info.curSelectedDunID, not from a parameter, so that field
            // must be set before this call.
            msg.sDunID = Info.curSelectedDunID;
            msg.Units = units;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }

        public void DunEvilFinish_REQ(short sDunID, System.Collections.Generic.Dictionary<int, DunEvilDamage> damages, float progress, int time)
        {
            JEvent objEvent = new JEvent(EEventID.eDunKillDevilFinish_REQ);
            DunEvilFinish_Req msg = new DunEvilFinish_Req();
            // The damage dictionary maps int keys to DunEvilDamage values and is sent together
            // with progress and time.
            msg.sDunID = sDunID;
            msg.dictUnit = damages;
            msg.process = progress;
            msg.time = time;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }

        public void DunEvilRankList_REQ(int rankLevel, byte dayType)
        {
            JEvent objEvent = new JEvent(EEventID.eDunKillDevilRankList_REQ);
            DunEvilRankList_Req msg = new DunEvilRankList_Req();
            msg.LvSection = rankLevel;
            msg.type = dayType;
            // This request serializes the message into m_jBuff instead of using Write().Put.
            msg.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }
        public void DunGoddessUpHard_Req() 
        {
            // No payload, only the event ID.
            JEvent objEvent = new JEvent(EEventID.eDunGoddessUpHard_REQ);
            PushSendEvt(objEvent);
        }


        //火焰狱 伤害信息
        public void DunEvilHarmRankList_REQ()
        {
            // No payload, only the event ID.
            JEvent objEvent = new JEvent(EEventID.eDunKillDevilInfo_C2S);
            PushSendEvt(objEvent);
        }


        //火焰狱 剩余时间
        public void eDunDevilRemainSec_REQ()
        {
            // No payload, only the event ID.
            JEvent objEvent = new JEvent(EEventID.eDunDevilRemainSec_C2S);
            PushSendEvt(objEvent);
        }


        public void eGuardianGoddessInfo_REQ()
        {
            // No payload, only the event ID.
            JEvent objEvent = new JEvent(EEventID.eGuardianGoddessInfo_C2S);
            PushSendEvt(objEvent);
        }

        public void GodnessRankListInfo_REQ(int level)
        { 
            JEvent objEvent = new JEvent(EEventID.eDunGoddessRankList_C2S);
            LJDunGoddessRankList_C2S msg = new LJDunGoddessRankList_C2S();
            // The level section is the only field set before Serialize.
            msg.lvSection = level;
            msg.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        public void GetGodnessRankReward(int rank,int lv) 
        {
            JEvent objEvent = new JEvent(EEventID.eDunGoddessGetReward_C2S);
            LJDunGoddessGetReward_C2S msg = new LJDunGoddessGetReward_C2S();
            // Both the rank and its level are set before the message serializes itself.
            msg.rank = rank;
            msg.ranklv = lv;
            msg.Serialize(objEvent.m_jBuff);
            PushSendEvt(objEvent);
        }

        //公会团本
        #region
        public void GuildMapGetInfo_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapGetInfo_C2S);
            // Write() is called but nothing is put after it. LenusList_REQ, by contrast, skips
            // Write() entirely.
            objEvent.Write();
            PushSendEvt(objEvent);
        }

        public void GuildMapGetTopList_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapGetTopList_C2S);
            // As with the info request, Write() is opened with no fields.
            objEvent.Write();
            PushSendEvt(objEvent);
        }

        public void GuildMapGetAward_REQ(int nGuildDunID)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapGetAward_C2S);
            // The payload is the guild dungeon ID as an int.
            objEvent.Write().Put(nGuildDunID);
            PushSendEvt(objEvent);
        }

        public void GuildMapOpen_REQ(int nGuildDunID)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapOpen_C2S);
            // The payload is the guild dungeon ID as an int.
            objEvent.Write().Put(nGuildDunID);
            PushSendEvt(objEvent);
        }

        public void GuildMapEnter_REQ(int nGuildDunID)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapEnter_C2S);
            // The payload is the guild dungeon ID as an int.
            objEvent.Write().Put(nGuildDunID);
            PushSendEvt(objEvent);
        }
        
        public void GuildMapHeroRevive_REQ(long unitUID)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapHeroRevive_C2S);
            // The payload is the single unit UID to revive.
            objEvent.Write().Put(unitUID);
            PushSendEvt(objEvent);
        }

        public void GuildMapWarStart_REQ(int nGuildDunID, System.Collections.Generic.List<short> units)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapWarStart_C2S);
            GuildMapWarStart_C2S msg = new GuildMapWarStart_C2S();
            // The dungeon ID and unit list are wrapped in one message and written with a single
            // Put.
            msg.GuildDunId = nGuildDunID;
            msg.Units = units;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }

        public void GuildMapWarEnd_REQ(int nDunID, System.Collections.Generic.Dictionary<long, float> dictPartyHP, System.Collections.Generic.Dictionary<short, float> dictEnemyHurt)
        {
            JEvent objEvent = new JEvent(EEventID.LJGuildMapWarEnd_C2S);
            GuildMapWarEnd_C2S msg = new GuildMapWarEnd_C2S();
            msg.GuildDunId = nDunID;
            // Party HP is keyed by long and enemy hurt by short, and both dictionaries are
            // assigned by reference.
            msg.dictUnitHP = dictPartyHP;
            msg.listEnemyHurt = dictEnemyHurt;
            float fEnd = UnityEngine.Time.realtimeSinceStartup;
            // The duration is computed from battleStartTime as in the other finish requests. For
            // example, 200.0 to 290.4 gives 90.
            msg.VerifyData.times = (int)(fEnd - Info.battleStartTime);
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }
        #endregion

        // 英雄远征
        #region
        public void TeamBossGetInfos_REQ()
        {
            JEvent objEvent = new JEvent(EEventID.LJTeamBossGetInfos_C2S);
            // An empty message object is written as the payload.
            TeamBossGetInfos_C2S msg = new TeamBossGetInfos_C2S();
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }

        public void TeamBossGetInviteInfos_REQ(int type)
        {
            JEvent objEvent = new JEvent(EEventID.LJTeamBossGetInviteInfos_C2S);
            TeamBossGetInviteInfos_C2S msg = new TeamBossGetInviteInfos_C2S();
            // The type chooses which invite info is requested and is passed through unchanged.
            msg.InfoType = type;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }

        public void TeamBossGetRandomAward_REQ(short sDunID, int nRandTimes)
        {
            JEvent objEvent = new JEvent(EEventID.LJTeamBossGetRandomAward_C2S);
            TeamBossGetRandomAward_C2S msg = new TeamBossGetRandomAward_C2S();
            // The dungeon ID and the number of random draws are sent together in one message.
            msg.TeamDunId = sDunID;
            msg.RandomNum = nRandTimes;
            objEvent.Write().Put(msg);
            PushSendEvt(objEvent);
        }


        #endregion


        //协议：请求专属武器信息
        public void ExclusiveInfo_REQ()
        {
            JEvent pEvent = new JEvent(EEventID.eGetPersonalEquipList_C2S);
            LJPersonalEquipBag_C2S data = new LJPersonalEquipBag_C2S();
            // An empty message is serialized to request the equipment bag.
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent);
        }

        //协议：装备专属武器信息
        public void EquipExclusive_REQ(int unit_id, long equip_uid)
        {
            UsePersonalEquip_C2S data = new UsePersonalEquip_C2S();
            // The equipment UID goes into id and the unit into unitID. Note that the parameters
            // arrive in the order unit, then equipment.
            data.id = equip_uid;
            data.unitID = unit_id;

            JEvent pEvent = new JEvent(EEventID.eUsePersonalEquip_C2S);
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent);
        }

        //出售专属武器
        public void SellExclusiveEquip_REQ(System.Collections.Generic.List<long> ids)
        {
            SellPersonalEquip_C2S data = new SellPersonalEquip_C2S();
            // The UID list is assigned by reference, so changing it before Serialize runs changes
            // what is sent.
            data.ids = ids;

            JEvent pEvent = new JEvent(EEventID.eSellPersonalEquip_C2S);
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent); 
        }

        public void BuildPersonalWeapon_REQ(long equip_uid, int goldType)
        {
            BuildPersonalEquip_C2S data = new BuildPersonalEquip_C2S();
            data.id = equip_uid;
            // goldType is narrowed to a byte. Under the default unchecked conversion a value such
            // as 257 becomes 1.
            data.goldType = (byte)goldType;
            JEvent pEvent = new JEvent(EEventID.eBuildPersonalEquip_C2S);
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent); 
        }

        public void BuildPersonalEquipConfirm_REQ(long equip_uid, bool replaceEquip)
        {
            BuildPersonalEquipConfirm_C2S data = new BuildPersonalEquipConfirm_C2S();
            data.replaceEquip = replaceEquip;
            // The replace flag and the UID are both set before Serialize.
            data.equipUid = equip_uid;
            JEvent pEvent = new JEvent(EEventID.eBuildPersonalEquipConfirm_C2S);
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent); 
        }

        public void InheritagePersonalWeapon_REQ(long from_uid, long to_uid)
        {
            InheritPersonalEquip_C2S data = new InheritPersonalEquip_C2S();
            data.idFrom = from_uid;
            // The source and target UIDs map to idFrom and idTo in parameter order.
            data.idTo = to_uid;

            JEvent pEvent = new JEvent(EEventID.eInheritPersonalEquip_C2S);
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent); 
        }

        public void SmeltPersonalWeapon_REQ(long from_uid, long to_uid)
        {
            SmeltPersonalEquip_C2S data = new SmeltPersonalEquip_C2S();
            // This has the same from/to layout as inheritance but is sent with the smelt event ID.
            data.idFrom = from_uid;
            data.idTo = to_uid;

            JEvent pEvent = new JEvent(EEventID.eSmeltPersonalEquip_C2S);
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent); 
        }

        public void LookUpPersonalWeapon_REQ(long accountUid, int unitId)
        {
            LookupPersonalEquip_C2S data = new LookupPersonalEquip_C2S();
            // An account UID paired with a unit ID selects whose equipment is looked up.
            data.AccountUid = accountUid;
            data.UnitId = unitId;
            JEvent pEvent = new JEvent(EEventID.eLookupPersonalEquip_C2S);
            data.Serialize(pEvent.m_jBuff);
            PushSendEvt(pEvent); 
        }



        // 暂时没用
        public void ChangeWeapon_REQ(long id, System.Collections.Generic.List<int> locked_attr, byte type)
        {
        }

        public void GetEquipList_REQ()
        {
            // No payload, only the event ID.
            JEvent evt = new JEvent(EEventID.eGetEquipList_C2S);

            PushSendEvt(evt);
        }

        public void EquipLvUp_REQ(int key, int unitType, int equipId)
        {
            JEvent evt = new JEvent(EEventID.eEquipLvUp_C2S);
            EquipLvUp_C2S data = new EquipLvUp_C2S();
            // The key parameter is stored as upType, and the three fields are then serialized
            // together.
            data.upType = key;
            data.UnitType=unitType;
            data.EquipId=equipId;
            data.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }


        public void EquipRefine_REQ(int equipId, int unitType, System.Collections.Generic.Dictionary<int, int> itemList)
        {
            EquipRefine_C2S data = new EquipRefine_C2S();
            JEvent evt = new JEvent(EEventID.eEquipRefine_C2S);
            data.EquipID = equipId;
            data.UnitType = unitType;
            // The item dictionary, which maps int to int, is assigned by reference before
            // Serialize.
            data.itemList = itemList;
            data.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
      

        /// <summary>
        /// 获得宿命信息
        /// </summary>
        public void HeroGetDestiniyInfo_REQ(int heroId)
        {
            HeroGetDestiniyInfo_C2S data = new HeroGetDestiniyInfo_C2S();
            JEvent evt = new JEvent(EEventID.LJHeroGetDestiniyInfo_C2S);
            // The hero ID is the only field set before Serialize.
            data.HeroId = heroId;
            data.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
    }
}
