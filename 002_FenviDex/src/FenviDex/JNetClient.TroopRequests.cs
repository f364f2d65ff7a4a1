/*
 * Builds and queues outgoing client-to-server requests for hero growth, equipment stars,
 * gemstones, seven-day events, friends, account grade, the consignment market, activities, troop
 * (team) play, boss info, nobility and dungeon sweeps. Nearly every method follows the same three
 * steps. It constructs a JEvtSys.JEvent tagged with the request's event ID, fills the matching
 * _C2S message from its arguments and writes it into the event, then passes the event to
 * PushSendEvt. The message is written either by its own Serialize(evt.m_jBuff) or through
 * evt.Write().Put, and a few requests carry only the event ID with no payload. Two requests first
 * compare the account level with configuration and send nothing when the check fails. No method
 * here waits for or reads a reply.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FenviDex
{
    partial class JNetClient : UtilSys.JEvtMapper
    {
        /// <summary>
        /// Public account id on this client instance, starting at 0. The requests in this file do
        /// not read it directly; the nobility-info and sweep-status messages take the account id
        /// through Info.jAccountInfo instead.
        /// </summary>
        public long m_nAccountUID = 0;

        /// <summary>
        /// Raises one destiny of a hero. heroId and DestiniyId are copied into the message
        /// unchanged, and no local check is made before sending.
        /// </summary>
        public void HeroDestiniyUpLevel_REQ(int heroId, int DestiniyId)
        {
            HeroDestiniyUpLevel_C2S send = new HeroDestiniyUpLevel_C2S();
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHeroDestiniyUpLevel_C2S);
            send.HeroId = heroId;
            send.DestiniyId = DestiniyId;
            // Every field has to be assigned before Serialize, because Serialize writes the
            // current values into the event buffer. Changes made to send after this line would not
            // appear in the request.
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Same two ids and the same shape as HeroDestiniyUpLevel_REQ. Only the event ID,
        /// LJHeroDestiniyActivation_C2S, separates activation from level-up on the wire.
        /// </summary>
        public void HeroDestiniyActivation_REQ(int heroId, int DestiniyId)
        {
            HeroDestiniyActivation_C2S send = new HeroDestiniyActivation_C2S();
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHeroDestiniyActivation_C2S);
            send.HeroId = heroId;
            send.DestiniyId = DestiniyId;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Only the hero id is sent, as a HeroUpStar_C2S. The client does not pass a target star or
        /// a cost.
        /// </summary>
        public void UnitPromotion_REQ(int heroId)
        {
            HeroUpStar_C2S upStarC2S = new HeroUpStar_C2S();
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHeroUpStar_C2S);
            upStarC2S.HeroId = heroId;
            upStarC2S.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// number is copied into Number with no range check, so a zero or negative count is sent
        /// exactly as given.
        /// </summary>
        public void UnitSoulExchange_REQ(int heroId, int number)
        {
            HeroSoulExchange_C2S upStarC2S = new HeroSoulExchange_C2S();
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHeroSoulExchange_C2S);
            upStarC2S.HeroId = heroId;
            upStarC2S.Number = number;
            upStarC2S.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        public void EquipStarsInfo_REQ()
        {
            // Row 10 of function_limitlevel_config supplies the minimum account level for this
            // request. That row has to exist, because its Level is read without a null check.
            var limiLv = ConfigMgr.getInstance().getByEntry<FastBuf.function_limitlevel_config>(10);

            // Sends only when the account level has reached the configured level. With Level 20,
            // account level 19 sends nothing and gives no feedback, while 20 or higher sends. The
            // request itself has no payload; only the event ID goes out.
            if (limiLv.Level <= Info.accountLv)
            {
                JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.eGetEquipStarsInfo_C2S);
                PushSendEvt(evt);
            }
        }

        /// <summary>
        /// Unlike most requests in this file, the equipment-star messages are written with
        /// evt.Write().Put(send) rather than their own Serialize call. Keep the form each message
        /// already uses.
        /// </summary>
        public void EquipStarsUp_REQ(int id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.eUpEquipStars_C2S);
            EquipStarsUp_C2S send = new EquipStarsUp_C2S();
            send.id = id;
            evt.Write().Put(send);
            PushSendEvt(evt);
        }

        /// <summary>
        /// starLineType goes into the message unchanged and is written through evt.Write().Put,
        /// like EquipStarsUp_REQ.
        /// </summary>
        public void EquipStarsBreak_REQ(int starLineType)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.eBreakEquipStars_C2S);
            EquipStarBreak_C2S send = new EquipStarBreak_C2S();
            send.starLineType = starLineType;
            evt.Write().Put(send);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Both gem query requests send a message object with no fields set, so the event ID alone
        /// distinguishes the bag-detail query from the info query.
        /// </summary>
        public void RequestGemBagInfo_REQ()
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneGetBagDetail_C2S);
            GemstoneGetBagDetail_C2S send = new GemstoneGetBagDetail_C2S();
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        public void RequestGemInfo_REQ()
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneGetInfos_C2S);
            GemstoneGetInfos_C2S send = new GemstoneGetInfos_C2S();
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// The parameter order does not match the field order: gemUID becomes GemstoneId and
        /// gemRabbetID becomes LocationId. No flag says whether the slot already holds a gem, so
        /// one call shape serves both cases.
        /// </summary>
        public void GemEquip_REQ(short gemRabbetID, long gemUID)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneInlayOrReplace_C2S);
            GemstoneInlayOrReplace_C2S send = new GemstoneInlayOrReplace_C2S();
            send.GemstoneId = gemUID;
            send.LocationId = gemRabbetID;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// 一键装备宝石（共批量替换）
        /// </summary>
        public void OneKeyLoadEquip_REQ(List<GemstoneUpdate> candidates)
        {
            // The whole batch travels in one message. Callers therefore build the complete
            // candidate list before calling, and an empty list still produces a request.
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneAllUpdate_C2S);
            GemstoneAllUpdate_C2S send = new GemstoneAllUpdate_C2S();
            send.gemstoneUpdates = candidates;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// 一键卸载宝石
        /// </summary>
        public void OneKeyUnloadEquip_REQ(List<GemstoneDown> equips)
        {
            // Like the batch equip, every entry in equips is sent in a single message. An empty
            // list still sends the event.
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneAllDown_C2S);
            GemstoneAllDown_C2S send = new GemstoneAllDown_C2S();
            send.gemstoneDowns = equips;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Removes by slot only. Unlike GemEquip_REQ, no gem id is sent, so the slot id alone
        /// identifies what comes off.
        /// </summary>
        public void GemUnEquip(short rabbetID)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneGetOff_C2S);
            GemstoneGetOff_C2S send = new GemstoneGetOff_C2S();
            send.LocationId = rabbetID;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// All ids in uids go out in one request. Duplicates are not filtered and an empty list is
        /// not skipped; both are sent as given.
        /// </summary>
        public void RequestGemRecycle(List<long> uids)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneResolve_C2S);
            GemstoneResolve_C2S send = new GemstoneResolve_C2S();
            send.GemstoneIds = uids;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Only the gem level is sent. Because it is a short, callers holding an int must cast
        /// before calling.
        /// </summary>
        public void RequestGemForge(short gemLevel)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGemstoneMake_C2S);
            GemstoneMake_C2S send = new GemstoneMake_C2S();
            send.GemstoneLevel = gemLevel;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// The target is stored in the static PageAchievement.requestData, not in the message,
        /// which carries only the event ID. A second call made before the first is answered
        /// replaces the stored target.
        /// </summary>
        public void GetSevenEventList_REQ(int requestTarget)
        {
            PageAchievement.requestData = requestTarget;
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetSevenEventList_C2S);
            PushSendEvt(evt);
        }

        /// <summary>
        /// id is sent as EventId with no local check.
        /// </summary>
        public void TakeSevenReward_REQ(int id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJTakeSevenReward_C2S);
            TakeSevenReward_C2S send = new TakeSevenReward_C2S();
            send.EventId = id;
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// No message object is built; the event ID is the entire request.
        /// </summary>
        public void ChargeGrowthPack_REQ()
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJChargeGrowthPack_C2S);
            PushSendEvt(evt);
        }

        /// <summary>
        /// The friend requests below each build one message named after its event and send it
        /// straight away.
        /// </summary>
        public void GetFriendInfos_C2S()
        {
            GetFriendInfos_C2S info = new GetFriendInfos_C2S();
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetFriendInfos_C2S);
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// SearchMsg defaults to an empty string when omitted. Whatever string is given is sent
        /// unchanged, with no trimming or length check.
        /// </summary>
        public void GetRecommendedFriendInfos_C2S(string SearchMsg = "")
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetRecommendedFriendInfos_C2S);
            GetRecommendedFriendInfos_C2S info = new GetRecommendedFriendInfos_C2S();
            info.SearchMsg = SearchMsg;        
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        public void GetFriendRequestInfos_C2S()
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetFriendRequestInfos_C2S);
            GetFriendRequestInfos_C2S info = new GetFriendRequestInfos_C2S();
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// id goes into RequestId.
        /// </summary>
        public void SendFriendRequest_C2S(long id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJSendFriendRequest_C2S);
            SendFriendRequest_C2S info = new SendFriendRequest_C2S();
            info.RequestId = id;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// id goes into RequestId and type into OptType. The type value is not validated here, so
        /// any int reaches the message.
        /// </summary>
        public void FriendRequestAcceptOrRefuse_C2S(long id,int type)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJFriendRequestAcceptOrRefuse_C2S);
            FriendRequestAcceptOrRefuse_C2S info = new FriendRequestAcceptOrRefuse_C2S();
            info.RequestId = id;
            info.OptType = type;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// id goes into FriendId. The receiving request below uses the same field under a different
        /// event.
        /// </summary>
        public void FriendPresentGogi_C2S(long id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJFriendPresentGogi_C2S);
            FriendPresentGogi_C2S info = new FriendPresentGogi_C2S();
            info.FriendId = id;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        public void FriendGetGogi_C2S(long id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJFriendGetGogi_C2S);
            FriendGetGogi_C2S info = new FriendGetGogi_C2S();
            info.FriendId = id;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// The message sent is the generic account-detail request: id is written as AccountId under
        /// LJGetAccountDetail_C2S.
        /// </summary>
        public void GetFriendDetail_C2S(long id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetAccountDetail_C2S);
            GetAccountDetail_C2S info = new GetAccountDetail_C2S();
            info.AccountId = id;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// id goes into FriendId.
        /// </summary>
        public void DeleteFriend_C2S(long id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJDeleteFriend_C2S);
            DeleteFriend_C2S info = new DeleteFriend_C2S();
            info.FriendId = id;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Sends a GetAttendInfo_C2S with no fields set.
        /// </summary>
        public void RequestDailySignInfo()
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetAttendInfo_C2S);
            GetAttendInfo_C2S send = new GetAttendInfo_C2S();
            send.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }


        /// <summary>
        /// Sends cmd as a raw string under the TestAddItem_C2S event through evt.Write().Put. No
        /// message object wraps it, and the client does not parse or check the text.
        /// </summary>
        public void GM_REQ(string cmd)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.TestAddItem_C2S);
            evt.Write().Put(cmd);
            PushSendEvt(evt);
        }
        /// <summary>
        /// Neither account-grade request carries any parameters; only the event ID differs between
        /// the query and the level-up.
        /// </summary>
        public void AccountGradeGet_REQ()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetAccountGradeInfo_C2S);
            GetAccountGradeInfo_C2S info = new GetAccountGradeInfo_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        public void AccountGradeUp_REQ()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJAccountGradeLevelUp_C2S);
            AccountGradeLevelUp_C2S info = new AccountGradeLevelUp_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Identical on the wire to RequestConsignSaleGetInfo: same event and an unfilled
        /// ConsignSaleGetInfo_C2S.
        /// </summary>
        public void RequestConsignSaleTokenInfo()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSaleGetInfo_C2S);
            ConsignSaleGetInfo_C2S info = new ConsignSaleGetInfo_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Shares LJConsignSale_C2S with RequestConsignSale but sets only ConfigId, MoneyType and
        /// MoneyNum. GoodsType, ItemId and Number keep whatever values a new ConsignSale_C2S starts
        /// with.
        /// </summary>
        public void RequestConsignTokenSale(int tokenId, byte moneyType, int moneyNum)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSale_C2S);
            ConsignSale_C2S info = new ConsignSale_C2S();
            info.ConfigId = tokenId;
            info.MoneyType = moneyType;
            info.MoneyNum = moneyNum;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// 寄售系统
        /// </summary>
        public void RequestAssociationSaleToSystem(int tokenId)
        {
            // tokenId is sent as ConfigId. Unlike the consign-sale requests, no price or money
            // type is included.
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJAssociationSale_C2S);
            AssociationSale_C2S info = new AssociationSale_C2S();
            info.ConfigId = tokenId;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// Same event and field as RequestCancelConsignSale: the long tokenId goes into GoodsId.
        /// </summary>
        public void RequestCancelConsignSaleToken(long tokenId)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCancelConsignSale_C2S);
            CancelConsignSale_C2S info = new CancelConsignSale_C2S();
            info.GoodsId = tokenId;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Uses the same event as RequestCancelMarketGetInfo, but GoodsType is never set, so the
        /// message carries the object's initial GoodsType.
        /// </summary>
        public void RequestTokenListInMarket(bool isRefesh)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCancelMarketGetInfo_C2S);
            CancelMarketGetInfo_C2S info = new CancelMarketGetInfo_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Same event as RequestCancelMarketBuyItem, except BuyNum is left at its initial value.
        /// </summary>
        public void RequestBuyTokenInMarket(long tokenId)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCancelMarketBuyItem_C2S);
            CancelMarketBuyItem_C2S info = new CancelMarketBuyItem_C2S();
            info.GoodsId = tokenId;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// No fields are set; the event ID alone makes the request.
        /// </summary>
        public void RequestClearRefeshCD()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCancelMarketClearCd_C2S);
            CancelMarketClearCd_C2S info = new CancelMarketClearCd_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends an unfilled ConsignSaleGetMyAttentions_C2S.
        /// </summary>
        public void RequestConsignSaleGetMyAttentions()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSaleGetMyAttentions_C2S);
            ConsignSaleGetMyAttentions_C2S info = new ConsignSaleGetMyAttentions_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// The attention request and its cancel below differ only in event ID; both send just
        /// GoodsId.
        /// </summary>
        public void RequestConsignSaleAttention(long GoodsId)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSaleAttention_C2S);
            ConsignSaleAttention_C2S info = new ConsignSaleAttention_C2S();
            info.GoodsId = GoodsId;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        public void RequestConsignSaleCancleAttention(long GoodsId)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSaleCancleAttention_C2S);
            ConsignSaleCancleAttention_C2S info = new ConsignSaleCancleAttention_C2S();
            info.GoodsId = GoodsId;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// GoodsType is the only field set.
        /// </summary>
        public void RequestCancelMarketGetInfo(short GoodsType)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCancelMarketGetInfo_C2S);
            CancelMarketGetInfo_C2S info = new CancelMarketGetInfo_C2S();
            info.GoodsType = GoodsType;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// All six filter and sort arguments are copied into the same-named fields. No combination
        /// is checked locally, so contradictory filters are sent as given.
        /// </summary>
        public void RequestConsignSaleGetItems(bool IsShowItem, short GoodsType, short ItemType, int ItemValue, int ItemLevel, bool IsAscending)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSaleGetItems_C2S);
            ConsignSaleGetItems_C2S info = new ConsignSaleGetItems_C2S();

            info.IsShowItem = IsShowItem;
            info.GoodsType = GoodsType;
            info.ItemType = ItemType;
            info.ItemValue = ItemValue;
            info.ItemLevel = ItemLevel;
            info.IsAscending = IsAscending;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }


        /// <summary>
        /// Identical on the wire to RequestConsignSaleTokenInfo.
        /// </summary>
        public void RequestConsignSaleGetInfo()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSaleGetInfo_C2S);
            ConsignSaleGetInfo_C2S info = new ConsignSaleGetInfo_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// Full listing request that sets every field the shorter overload leaves out. For example,
        /// MoneyType 1, MoneyNum 500 and Number 3 go out exactly as passed. MoneyType is a byte, so
        /// only values 0 to 255 can be given.
        /// </summary>
        public void RequestConsignSale(short GoodsType, long ItemId, int ConfigId, byte MoneyType, int MoneyNum, int Number)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJConsignSale_C2S);
            ConsignSale_C2S info = new ConsignSale_C2S();
            info.GoodsType = GoodsType;
            info.ItemId = ItemId;
            info.ConfigId = ConfigId;
            info.MoneyType = MoneyType;
            info.MoneyNum = MoneyNum;
            info.Number = Number;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// ItemId goes into GoodsId, the same field RequestCancelConsignSaleToken fills.
        /// </summary>
        public void RequestCancelConsignSale(long ItemId)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCancelConsignSale_C2S);
            CancelConsignSale_C2S info = new CancelConsignSale_C2S();
            info.GoodsId = ItemId;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// BuyNum is sent unchecked, so zero or a negative count is passed on as is.
        /// </summary>
        public void RequestCancelMarketBuyItem(long ItemId, int BuyNum)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCancelMarketBuyItem_C2S);
            CancelMarketBuyItem_C2S info = new CancelMarketBuyItem_C2S();
            info.GoodsId = ItemId;
            info.BuyNum = BuyNum;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Sends an ActivityGetList_C2S with no fields set.
        /// </summary>
        public void RequestNewActivityList()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJActivityGetList_C2S);
            ActivityGetList_C2S info = new ActivityGetList_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// nActivityID becomes ActivityId and nIndex becomes Index, both unchecked.
        /// </summary>
        public void RequestNewGetActivityReward(int nActivityID,int nIndex)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJActivityGetReward_C2S);
            ActivityGetReward_C2S info = new ActivityGetReward_C2S();
            info.ActivityId = nActivityID;
            info.Index = nIndex;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
       /// <summary>
       /// Sends LJHeroGetRecruitList_C2S with no fields set.
       /// </summary>
       public void RequestUnitExploreList()
       {
           JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHeroGetRecruitList_C2S);
           HeroGetRecruitList_C2S info = new HeroGetRecruitList_C2S();
           info.Serialize(jEvt.m_jBuff);
           PushSendEvt(jEvt);
       }
       /// <summary>
       /// heroId becomes ConfigId, location becomes PosIndex, and isChangeEquip becomes
       /// IsInterchange, which defaults to false.
       /// </summary>
       public void RequestHeroFightTeam(short heroId, short location, bool isChangeEquip = false)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHeroFightTeamSet_C2S);
            HeroFightTeamSet_C2S info = new HeroFightTeamSet_C2S();
            info.ConfigId = heroId;
            info.PosIndex = location;
            info.IsInterchange = isChangeEquip;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// Only the hero's ConfigId is sent. The message carries no skill list, and no levels are
        /// chosen locally.
        /// </summary>
        public void RequestHeroAllSkillLevelUp(short heroId)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHeroSkillAllLevelUp_C2S);
            HeroSkillAllLevelUp_C2S info = new HeroSkillAllLevelUp_C2S();
            info.ConfigId = heroId;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        /// <summary>
        /// openui is false unless the caller passes true. The flag is only carried in the message;
        /// nothing on this side acts on it.
        /// </summary>
        public void GetTroopInfo_C2S(bool isOpenUi = false)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetTroopInfo_C2S);
            GetTroopInfo_C2S info = new GetTroopInfo_C2S();
            info.openui = isOpenUi;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// TroopType defaults to 1 when omitted. The troop requests below copy their type argument
        /// into TroopType unchanged.
        /// </summary>
        public void GetTroopList_C2S(int type = 1)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetTroopList_C2S);
            GetTroopList_C2S info = new GetTroopList_C2S();
            info.TroopType = type;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// isReqForAutoMatch defaults to false and is sent alongside TroopType.
        /// </summary>
        public void RefreshWaitCount_C2S(int type,bool isReqForAutoMatch = false)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJRefreshWaitCount_C2S);
            RefreshWaitCount_C2S info = new RefreshWaitCount_C2S();
            info.TroopType = type;
            info.isReqForAutoMatch = isReqForAutoMatch;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// type goes into TroopType.
        /// </summary>
        public void CreateTroop_C2S(int type)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJCreateTroop_C2S);
            CreateTroop_C2S info = new CreateTroop_C2S();
            info.TroopType = type;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// The same event is sent whether isCancel is false (the default) or true; only the
        /// IsCancel field differs.
        /// </summary>
        public void AutoMatch_C2S(int type,bool isCancel = false)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJAutoMatch_C2S);
            AutoMatch_C2S info = new AutoMatch_C2S();
            info.TroopType = type;
            info.IsCancel = isCancel;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// troopId and type are sent together, so the troop id is paired with its TroopType.
        /// </summary>
        public void ApplyJoinTroop_C2S(long troopId,int type)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJApplyJoinTroop_C2S);
            ApplyJoinTroop_C2S info = new ApplyJoinTroop_C2S();
            info.TroopId = troopId;
            info.TroopType = type;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// minLv and maxLv go into MinLevel and MaxLevel as given. A minLv above maxLv is not
        /// rejected here.
        /// </summary>
        public void UpdateTroopInfo_C2S(long id, int type, int minLv, int maxLv)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJUpdateTroopInfo_C2S);
            UpdateTroopInfo_C2S info = new UpdateTroopInfo_C2S();
            info.troopId = id;
            info.TroopType = type;
            info.MinLevel = minLv;
            info.MaxLevel = maxLv;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// The troop id is the only field set.
        /// </summary>
        public void ExitTroop_C2S(long id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJExitTroop_C2S);
            ExitTroop_C2S info = new ExitTroop_C2S();
            info.TroopId = id;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// id goes into TroopId.
        /// </summary>
        public void GetApplyList_C2S(long id)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetApplyList_C2S);
            GetApplyList_C2S info = new GetApplyList_C2S();
            info.TroopId = id;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Accepting and refusing an applicant below send the same AccountId field under different
        /// event IDs.
        /// </summary>
        public void AgreeApply_C2S(long accountId)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJAgreeApply_C2S);
            AgreeApply_C2S info = new AgreeApply_C2S();
            info.AccountId = accountId;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        public void RefuseApply_C2S(long accountId)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJRefuseApply_C2S);
            RefuseApply_C2S info = new RefuseApply_C2S();
            info.AccountId = accountId;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// Sends an unfilled ClearApplyList_C2S; no troop id is included.
        /// </summary>
        public void ClearApplyList_C2S()
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJClearApplyList_C2S);
            ClearApplyList_C2S info = new ClearApplyList_C2S();
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// accountId goes into AccountId.
        /// </summary>
        public void GetTargetDetailInfo_C2S(long accountId)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetTargetDetailInfo_C2S);
            GetTargetDetailInfo_C2S info = new GetTargetDetailInfo_C2S();
            info.AccountId = accountId;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// Carries three identifiers, AccountId, TroopId and TroopType, each copied unchanged.
        /// </summary>
        public void KickTroop_C2S(long accountId,long troopId,int type)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJKickTroop_C2S);
            KickTroop_C2S info = new KickTroop_C2S();
            info.AccountId = accountId;
            info.TroopId = troopId;
            info.TroopType = type;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// Same three fields as KickTroop_C2S under a different event ID.
        /// </summary>
        public void HandOverCaption_C2S(long accountId, long troopId, int type)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJHandOverCaption_C2S);
            HandOverCaption_C2S info = new HandOverCaption_C2S();
            info.AccountId = accountId;
            info.TroopId = troopId;
            info.TroopType = type;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// Sends troopId and type but no friend or account id.
        /// </summary>
        public void FriendAgree_C2S(long troopId,int type)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJFriendAgree_C2S);
            FriendAgree_C2S info = new FriendAgree_C2S();
            info.TroopId = troopId;
            info.TroopType = type;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// TroopFightAgree_C2S and TroopFightRefuse_C2S both carry only TroopId; the event ID tells
        /// them apart.
        /// </summary>
        public void TroopFightAgree_C2S(long troopId)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJTroopFightAgree_C2S);
            TroopFightAgree_C2S info = new TroopFightAgree_C2S();
            info.TroopId = troopId;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        public void TroopFightRefuse_C2S(long troopId)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJTroopFightRefuse_C2S);
            TroopFightRefuse_C2S info = new TroopFightRefuse_C2S();
            info.TroopId = troopId;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
        /// <summary>
        /// isEndTime defaults to false and is sent as IsEndTime next to TroopId.
        /// </summary>
        public void TroopFightStart_C2S(long troopId, bool isEndTime = false)
        {
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJTroopFightStart_C2S);
            TroopFightStart_C2S info = new TroopFightStart_C2S();
            info.TroopId = troopId;
            info.IsEndTime = isEndTime;
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// 请求暴君信息
        /// </summary>
        public void RequestTyrantInfo()
        {
            // No fields are set; the event ID alone makes the request.
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.eBoss_TyrantInfo_C2S);
            TyrantInfo_C2S info = new TyrantInfo_C2S();
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        /// <summary>
        /// 请求剑圣信息
        /// </summary>
        public void RequestKinghtInfo()
        {
            // Same pattern as RequestTyrantInfo, under a different event ID.
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.eBoss_KinghtInfo_C2S);
            KinghtInfo_C2S info = new KinghtInfo_C2S();
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }

        public void RequestTop100AvgLv_REQ()
        {
           
            // Sends an unfilled LJTop100AvgLv_C2S.
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.eTop100AvgLv_C2S);
            LJTop100AvgLv_C2S info = new LJTop100AvgLv_C2S();
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        public void RequestGetAccountNobilityInfo_REQ()
        {
            // IsFuncOpenByType compares the account level with the Noble entry. When it returns
            // false, the method exits before any event is created, so nothing is sent and the
            // caller is not told.
            bool bIsOpen = ConfigMgrHelper.IsFuncOpenByType((short)EBasicConfig.Noble,Info.accountLv);
            if (!bIsOpen)
                return;
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGetAccountNobilityInfo_C2S);
            GetAccountNobilityInfo_C2S info = new GetAccountNobilityInfo_C2S();
            // The account id comes from Info.jAccountInfo, not from the m_nAccountUID field of
            // this instance.
            info.AccountId = Info.jAccountInfo.m_nAccountUID;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        public void RequestAccountNobility_UP_REQ(int iCurrentLv,int iUptoLv)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJAccountNobility_UP_C2S);
            AccountNobility_UP_C2S info = new AccountNobility_UP_C2S();
            info.iCurrentNobiLv = iCurrentLv;
            // The message carries the current level and the number of levels to rise, not the
            // target level. For example, iCurrentLv 3 and iUptoLv 5 send 3 and 2. An iUptoLv below
            // iCurrentLv yields a negative count, which is sent as is.
            info.iUpCurrentNobiLv = iUptoLv - iCurrentLv;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// 普通捐献
        /// </summary>
        public void RequestAccountNobilityDonate_REQ(int iType,int iGold,int iProps,int iNum)
        {
            // All four ints are copied unchanged; no local check relates iType to the other three
            // values.
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJAccountNobilityNormalDonate_C2S);
            AccountNobilityDonate_C2S info = new AccountNobilityDonate_C2S();
            info.iType = iType;
            info.iGold = iGold;
            info.iProps = iProps;
            info.iNum = iNum;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        
        /// <summary>
        /// 查询扫荡状态
        /// </summary>
        public void RequestDunAutoFightStatus_REQ()
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJDunAutoFightStatus_C2S);
            DunAutoFightStatus_C2S info = new DunAutoFightStatus_C2S();
            // As with the nobility query, the account id is read from Info.jAccountInfo.
            info.AccountID = Info.jAccountInfo.m_nAccountUID;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        public void RequestDunAutoFightStart_REQ(int sDunID, int iAutoFightNum)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJDunAutoFightStart_C2S);
            DunAutoFightStart_C2S info = new DunAutoFightStart_C2S();
            // The int dungeon id is cast to short, so it must lie between -32768 and 32767. Larger
            // values wrap in the default unchecked context; for example, 40000 becomes -25536.
            info.sDunID = (short)sDunID;
            info.iAutoFightNum = iAutoFightNum;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }
        public void RequestDunAutoFightEnd_REQ(int sDunID)
        {
            JEvtSys.JEvent jEvt = new JEvtSys.JEvent(JEvtSys.EEventID.LJDunAutoFightEnd_C2S);
            DunAutoFightEnd_C2S info = new DunAutoFightEnd_C2S();
            // Same short cast and range rule as RequestDunAutoFightStart_REQ.
            info.sDunID = (short)sDunID;
            info.Serialize(jEvt.m_jBuff);
            PushSendEvt(jEvt);
        }

        /// <summary>
        /// 获取护送队伍列表信息
        /// </summary>
        public void GuildTaskGetTeamList_C2S()
        {
            // Sends a GuildTaskGetTeamList_C2S with no fields set.
            JEvtSys.JEvent evt = new JEvtSys.JEvent(JEvtSys.EEventID.LJGuildTaskGetTeamList_C2S);
            GuildTaskGetTeamList_C2S info = new GuildTaskGetTeamList_C2S();
            info.Serialize(evt.m_jBuff);
            PushSendEvt(evt);
        }
    }
}
