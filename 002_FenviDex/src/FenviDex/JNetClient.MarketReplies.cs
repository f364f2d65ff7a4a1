/*
 * Handles the server's replies for gem equipping and recycling, the seven-day event list, friends,
 * daily sign-in, account grade, token consignment and the auction market, and weekly activities.
 * Each handler takes a JEvent and reads m_jBuff only when IsOK holds, deserializing it into the
 * matching reply object. It then writes results into the shared Info state and refreshes whichever
 * pages are open, reaching them through their static obj or Obj members. Static request markers
 * such as PageAchievement.requestData and PageActivity.requestData decide whether a reply fills an
 * open page, opens a new popup, or only updates flags. Some handlers send follow-up requests of
 * their own, and every handler returns m_eRetValue unchanged.
 */
using UnityEngine;
using JClass;
using System.Collections.Generic;
using System;
using FenviDex;
using JEvtSys;
using UtilSys;

namespace FenviDex
{
    /// <summary>
    /// 玩家访问类
    /// </summary>
    partial class JNetClient : JEvtMapper
    {
        #region 接收


        #region 一键装备


        /// <summary>
        /// 一键装备接收
        /// </summary>
        protected JError OneKeyLoadEquip_ACK(JEvent jEvt)
        {
            // Every handler below has the same shape: the buffer is read only on success, and
            // m_eRetValue is returned either way, so a failed reply changes no state and only
            // passes its error code back.
            if (jEvt.IsOK())
            {
                // The reply carries one update entry for each gem the server placed, and the whole
                // list is handed to the unit page.
                GemstoneAllUpdate_S2C data = new GemstoneAllUpdate_S2C();
                data.Deserialize(jEvt.m_jBuff);
                int count = data.gemstoneUpdates.Count;

                // An empty update list skips all refresh work, including the gemstoneUpdates[0]
                // read below, which needs at least one entry.
                if (count > 0)
                {
                    // A null static obj means the unit page is not open, so its refresh is skipped
                    // rather than forced.
                    if (PageUnitInfo.obj != null)
                        PageUnitInfo.obj.ImplantEquipSucced(data.gemstoneUpdates);
                    // Only the first fight-team entry is compared, so FightTeams must hold at
                    // least one element or the indexer throws.
                    long nTeamUnitId = Info.jAccountInfo.FightTeams[0];
                    // Only the first update's LocationId picks the unit. Integer division by 100
                    // drops the last two digits, so a LocationId of 1203 gives 12, which is
                    // narrowed to Int16 for the lookup.
                    int nReqUnitId = data.gemstoneUpdates[0].LocationId / 100;
                    // The lookup must return a unit record, because m_nUnitUID is read from it
                    // directly.
                    long nReqUnitUnitId = Info.GetUnitInfoByID((Int16)(nReqUnitId)).m_nUnitUID;
                    // The gate's head info is redrawn only when the changed unit is the first
                    // fight-team unit and the gate page exists.
                    if (nTeamUnitId == nReqUnitUnitId && PageGate.obj != null)
                    {
                        PageGate.obj.ChangePlayerHeadInfo();
                    }
                    //更新背包信息
                    if (PageAllItemBag.obj != null)
                        PageAllItemBag.obj.InitData(PageAllItemBag.EBagTabType.eAll);
                }
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 一键卸载
        /// <summary>
        /// 一键卸载
        /// </summary>
        protected JError OneKeyUnloadEquip_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                // Mirrors OneKeyLoadEquip_ACK, but for a batch of removals.
                GemstoneAllDown_S2C data = new GemstoneAllDown_S2C();
                data.Deserialize(jEvt.m_jBuff);
                int count = data.gemstoneDowns.Count;
                // As in the equip reply, an empty list skips everything, including the
                // gemstoneDowns[0] read below.
                if (count > 0)
                {
                    // Unlike the equip reply, each removed gem is passed to the page one at a
                    // time, with its own LocationId and GemstoneId.
                    if (PageUnitInfo.obj != null)
                        for (int i = 0; i < count; i++)
                            PageUnitInfo.obj.UnloadGemSucced(data.gemstoneDowns[i].LocationId, data.gemstoneDowns[i].GemstoneId);
                    long nTeamUnitId = Info.jAccountInfo.FightTeams[0];
                    // As with equipping, only the first removal's LocationId divided by 100
                    // decides whether the gate head info refreshes, so a batch that spans several
                    // units compares just one of them.
                    int nReqUnitId = data.gemstoneDowns[0].LocationId / 100;
                    long nReqUnitUnitId = Info.GetUnitInfoByID((Int16)(nReqUnitId)).m_nUnitUID;
                    if (nTeamUnitId == nReqUnitUnitId && PageGate.obj != null)
                    {
                        PageGate.obj.ChangePlayerHeadInfo();
                    }
                    //更新背包信息
                    if (PageAllItemBag.obj != null)
                        PageAllItemBag.obj.InitData(PageAllItemBag.EBagTabType.eAll);
                }
            }
            return jEvt.m_eRetValue;
        }
        #endregion 一键卸载

        /// <summary>
        /// 宝石卸载
        /// </summary>
        protected JError OnGemUnequipDone_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                // A single removal carries its LocationId and GemstoneId directly, so no count
                // check is needed before using them.
                GemstoneGetOff_S2C data = new GemstoneGetOff_S2C();
                data.Deserialize(jEvt.m_jBuff);
                if (PageUnitInfo.obj != null)
                    PageUnitInfo.obj.UnloadGemSucced(data.LocationId, data.GemstoneId);
                long nTeamUnitId = Info.jAccountInfo.FightTeams[0];
                // The same division by 100 as in the batch handlers: a LocationId of 507 gives
                // unit id 5.
                int nReqUnitId = data.LocationId / 100;
                long nReqUnitUnitId = Info.GetUnitInfoByID((Int16)(nReqUnitId)).m_nUnitUID;
                if (nTeamUnitId == nReqUnitUnitId && PageGate.obj != null)
                {
                    PageGate.obj.ChangePlayerHeadInfo();
                }
                //更新背包信息
                if (PageAllItemBag.obj != null)
                    PageAllItemBag.obj.InitData(PageAllItemBag.EBagTabType.eAll);
            }
            return jEvt.m_eRetValue;
        }


        /// <summary>
        /// 宝石回收
        /// </summary>
        protected JError OnGemRecycle_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                // Recycling removes the listed gems from the bag, then grants the drop items and
                // money the reply carries.
                GemstoneResolve_S2C data = new GemstoneResolve_S2C();
                data.Deserialize(jEvt.m_jBuff);
                //更新背包数据

                List<UnitEquipItem> equipInBag = Info.jNewUnitEquipItem.UnitEquipItemsInBag;

                // Each recycled id removes at most one bag entry, the first whose UnioId matches.
                // Ids with no match are ignored, and a repeated id removes a second matching entry
                // only if one exists.
                foreach (long id in data.GemstoneIds)
                {
                    // List.Find returns null when nothing matches, which the check below relies
                    // on.
                    UnitEquipItem gem = equipInBag.Find(delegate(UnitEquipItem o)
                    {
                        return o.UnioId == id;
                    });
                    if (gem != null)
                    {
                        equipInBag.Remove(gem);
                    }
                }

                JDropInfo jDropInfo = data.DropInfo;
                // The drop is added to the account before the popup shows it, so the popup and the
                // account agree.
                Info.jAccountInfo.InsertItem(jDropInfo);

                // The reward popup opens only when the drop holds at least one item. The next
                // lines read PageMultipleReward.obj right after PageMgr.Add, so they depend on
                // that static being set once the popup has been added.
                if (ConfigMgrHelper.GetItemNumInDropInfo(jDropInfo) > 0)
                {
                    PageMgr.Add("PopupMultipleReward");
                    PageMultipleReward.obj.hide_parent = true;
                    PageMultipleReward.obj.SetReward((JDropInfo)jDropInfo, null, false, -1, 0, STR.Get("UI0373"));
                }

                // Every money entry in the reply is added, and each is passed true as the second
                // argument.
                foreach (JClass.JMoneyInfo reward in data.MoneyInfos)
                {
                    Info.jAccountInfo.InsertMoney(reward, true);
                }

                if (PageUnitInfo.obj != null)
                {
                    PageUnitInfo.obj.EquipRecycleSucced();
                }
                // The fast-resolve popup is closed if it is open, so the pages beneath it show the
                // updated bag.
                if (PopupEquipForgeFastResolve.obj != null)
                {
                    PageMgr.RemoveTop(PopupEquipForgeFastResolve.obj);
                }

                if (PageAllItemBag.obj != null)
                {
                    // Unlike the equip handlers, the bag keeps its current tab instead of
                    // switching to eAll.
                    PageAllItemBag.obj.InitData(PageAllItemBag.obj.GetTabType());
                }

                // The forge panel is shown again and its resolve selection is cleared, so recycled
                // gems do not stay selected.
                if (PopupExclusiveWeaponMain.Obj != null)
                {
                    PopupExclusiveWeaponMain.Obj.ShowEquipForgePanel();
                    PopupExclusiveWeaponMain.Obj.ClearSelectedEquipForgeForReSolve();
                }
            }
            return jEvt.m_eRetValue;
        }



        /// <summary>
        /// 宝石演化
        /// </summary>
        protected JError OnGemForge_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                // The whole reply is handed to PopupExclusiveWeaponMain.Obj. That page must be
                // open here, because Obj is dereferenced without the null check the other handlers
                // use.
                GemstoneMake_S2C data = new GemstoneMake_S2C();
                data.Deserialize(jEvt.m_jBuff);
                //更新背包数据
                PopupExclusiveWeaponMain.Obj.UpdateOnEquipForge_ACK(data);
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 七天好事

        protected JError OnGetSevenEventList_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                GetSevenEventList_S2C data = new GetSevenEventList_S2C();
                data.Deserialize(JEvt.m_jBuff);
                // The flag is reset first, then set true by the first entry whose Reward is true,
                // where the loop stops. An empty list leaves it false.
                PageAchievement.isCanGetReward = false;
                foreach (SevenEventInfo sevenEventInfo in data.list)
                {
                    if (sevenEventInfo.Reward)
                    {
                        PageAchievement.isCanGetReward = true;
                        break;
                    }
                }
                // requestData chooses the target. A value of 1 fills an already open page, 2 opens
                // PopupAchievement and fills it, and any other value only updates the reward flag
                // above.
                if (PageAchievement.requestData == 1)
                {
                    if (PageAchievement.obj != null)
                    {
                        PageAchievement.obj.SetEvtData(data.list, data.day);
                        PageAchievement.obj.RecieveReward = true;
                    }
                }
                else if (PageAchievement.requestData == 2)
                {
                    // The explicit cast throws InvalidCastException if PageMgr.Add returns
                    // something other than a PageAchievement for this name.
                    PageAchievement pageAchievement = (PageAchievement)PageMgr.Add("PopupAchievement");
                    pageAchievement.SetEvtData(data.list, data.day);
                    pageAchievement.RecieveReward = true;
                }
                // Reset after every successful reply, so a later list reply without a new marker
                // only updates the reward flag.
                PageAchievement.requestData = 0;
            }
            return JEvt.m_eRetValue;
        }

        protected JError OnTakeSevenReward_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                TakeSevenReward_S2C data = new TakeSevenReward_S2C();
                data.Deserialize(JEvt.m_jBuff);
                // Both the money and the drop items from the reward go into the account before any
                // UI work.
                Info.jAccountInfo.InsertMoney(data.JMoneyInfo, true);
                Info.jAccountInfo.InsertItem(data.DropInfo);
                if (null != PageAchievement.obj)
                {
                    // RecieveReward is cleared before GetSevenEventList_REQ(1) is sent.
                    // OnGetSevenEventList_ACK sets it back to true when it fills the page.
                    PageAchievement.obj.RecieveReward = false;
                }
                GetSevenEventList_REQ(1);
                // The reward effect uses the same drop and money records that were just added to
                // the account.
                RewardEffectUI.SetRewardInfo(data.DropInfo, data.JMoneyInfo, -1, 0);
            }
            return JEvt.m_eRetValue;
        }

        protected JError ChargeGrowthPack_REQ_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ChargeGrowthPack_C2S data = new ChargeGrowthPack_C2S();
                data.Deserialize(jEvt.m_jBuff);
                // The purchase flag is set on any successful reply, whether or not the growth-pack
                // page is open.
                Info.jAccountInfo.m_bChargeGrowthPack = true;
                if (null != PageEventGrowthPack.obj)
                {
                    PageEventGrowthPack.obj.ChargeOver(true);
                }
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 好友
        /// <summary>
        /// 获取好友列表
        /// </summary>
        protected JError GetFriendInfos_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetFriendInfos_S2C data = new GetFriendInfos_S2C();
                data.Deserialize(jEvt.m_jBuff);

                // An open friend page is reused. Otherwise PopupFriend is opened, so this reply
                // always ends with a visible friend list.
                PageFriend pageFriend = PageFriend.obj;
                if (pageFriend == null)
                    pageFriend = (PageFriend)PageMgr.Add("PopupFriend");
                // friendCount follows the size of the list the server sent, so an empty list sets
                // it to 0.
                Info.friendCount = data.FriendInfos.Count;
                pageFriend.SetFriendList(data.FriendInfos);
                pageFriend.SetGetNum(data.TodayGetNum);
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 获取好友请求列表
        /// </summary>
        protected JError GetFriendRequestInfos_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetFriendRequestInfos_S2C data = new GetFriendRequestInfos_S2C();
                data.Deserialize(jEvt.m_jBuff);

                // bHaveRequest is true only when at least one request arrived. It is updated even
                // when the request list page is closed.
                PageFriend.bHaveRequest = data.RequestInfos.Count > 0;
                if (PageFriendReqList.Obj != null)
                {
                    PageFriendReqList.Obj.SetRequestList(data.RequestInfos);
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 获取推荐好友列表
        /// </summary>
        protected JError GetRecommendedFriendInfos_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetRecommendedFriendInfos_S2C data = new GetRecommendedFriendInfos_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // The add page takes priority. Only when it is closed does the reply go to the
                // recommend popup, which is opened if needed.
                if (PageFriendAdd.obj != null)
                {
                    PageFriendAdd.obj.SetRecommendList(data.RecommendedInfos);
                }
                else
                {
                    PageFriendRecommend pageFriendRecommend = PageFriendRecommend.obj;
                    if (PageFriendRecommend.obj == null)
                        pageFriendRecommend = (PageFriendRecommend)PageMgr.Add("PopupFriendRecommend");
                    pageFriendRecommend.SetRecommendList(data.RecommendedInfos);
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 发送好友请求
        /// </summary>
        protected JError SendFriendRequest_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                SendFriendRequest_S2C data = new SendFriendRequest_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // Both pages may be open at once, so each one drops the RequestId. The system
                // message is shown in every success case.
                if (PageFriendRecommend.obj != null)
                {
                    PageFriendRecommend.obj.RefreshRecommendList(data.RequestId);
                }
                if (PageFriendAdd.obj != null)
                {
                    PageFriendAdd.obj.RefreshAddList(data.RequestId);
                }
                PageMgr.AddSystemMessage("UI21690");
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 添加好友，或者拒绝请求
        /// </summary>
        protected JError FriendRequestAcceptOrRefuse_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                FriendRequestAcceptOrRefuse_S2C data = new FriendRequestAcceptOrRefuse_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // The request page is told which request was handled and which choice was made.
                if (PageFriendReqList.Obj != null)
                {
                    PageFriendReqList.Obj.RefreshRequestList(data.RequestId, data.OptType);
                }
                // GetFriendInfos_C2S runs only when OptType is 1, while GetFriendRequestInfos_C2S
                // runs after every successful reply.
                if (data.OptType == 1)
                {
                    GetFriendInfos_C2S();
                }
                GetFriendRequestInfos_C2S();
            }
            else if (jEvt.m_eRetValue == JError.Error_HeIsAlreadyYourFriend)
            {
                // This error still triggers both fetches, so the lists catch up with the server,
                // and the error code is still returned.
                GetFriendInfos_C2S();
                GetFriendRequestInfos_C2S();
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 赠送好饭票成功
        /// </summary>
        protected JError FriendPresentGogi_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                FriendPresentGogi_S2C data = new FriendPresentGogi_S2C();
                data.Deserialize(jEvt.m_jBuff);
                if (PageFriend.obj != null)
                {
                    // The second argument is 1 here and 2 in FriendGetGogi_ACK, which tells the
                    // page which action the listed friends went through.
                    PageFriend.obj.RefreshFriendList(data.FriendIds, 1);
                }
                PageMgr.AddSystemMessage("UI21685");
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 领取好饭票成功
        /// </summary>
        protected JError FriendGetGogi_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                FriendGetGogi_S2C data = new FriendGetGogi_S2C();
                data.Deserialize(jEvt.m_jBuff);
                if (PageFriend.obj != null)
                {
                    PageFriend.obj.RefreshFriendList(data.FriendIds, 2);
                    PageFriend.obj.SetGetNum(data.TodayGetNum);
                }
                // The gained amount is CurrentGogi minus the stored m_sGogi, so it must be
                // computed before the next line overwrites it. For example, a stored 10 and a
                // CurrentGogi of 15 show 5.
                PageMgr.AddSystemMessage(STR.Get("UI21689", (data.CurrentGogi - Info.jAccountInfo.m_sGogi).ToString()));
                // The int from the reply is narrowed to short when it is stored.
                Info.jAccountInfo.m_sGogi = (short)data.CurrentGogi;
            }
            return jEvt.m_eRetValue;
        }


        /// <summary>
        /// 获取好友详细信息
        /// </summary>
        protected JError GetFriendDetail_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetAccountDetail_S2C data = new GetAccountDetail_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // The account details are routed to one destination: the equipment page if it is
                // open (PK info only), otherwise the main city, the ranking list, or a new detail
                // popup, in that order of precedence.
                if (null != PageEquipment.Instance)
                {
                    PageEquipment.Instance.SetPKInfo(data.PKMsg);
                }
                else
                {
                    // The flag is cleared as soon as this branch is taken, even when the gate
                    // conditions below fail and nothing is shown.
                    if (Info.bUpdateMainCityData)
                    {
                        Info.bUpdateMainCityData = false;

                        // The click-person page is filled only when the gate page exists and is
                        // either busy with its camera or has already created its model.
                        if (PageGate.obj != null && (PageGate.obj.GetCameraDoing() || PageGate.obj.isHadCreateModel))
                        {
                            if (PageClickPerson.obj != null)
                            {
                                // The troop and guild flags are derived from positive ids, so an
                                // id of 0 or below counts as not belonging.
                                PageClickPerson.obj.InitData(data.AccountDetail.AccountId, data.IsFriend, data.InfoMsg.TroopId > 0, data.AccountDetail.GuildId > 0, data.AccountDetail, data.InfoMsg);
                            }
                        }
                    }
                    else if (PageRankingList.Obj != null)
                    {
                        // Only the icon id, level and name from the account details are copied
                        // into the rank entry given to the ranking list.
                        RankInfo RankInfo1 = new RankInfo();
                        RankInfo1.unitid = data.AccountDetail.IconId;
                        RankInfo1.level = data.AccountDetail.Level;
                        RankInfo1.nickName = data.AccountDetail.CharName;
                        PageRankingList.Obj.OnClickFormATeamOperatorInfo(RankInfo1);
                    }
                    else
                    {
                        // Any open look pages are closed before the detail popup opens, so at most
                        // one of these views is on top.
                        if (PageFriendLook.obj != null)
                        {
                            PageMgr.RemoveTop(PageFriendLook.obj);
                        }
                        if (PageUserLook.obj != null)
                        {
                            PageMgr.RemoveTop(PageUserLook.obj);
                        }

                        PageFriendDetail pageFriendDetail = (PageFriendDetail)PageMgr.Add("PopupFriendDetail");
                        pageFriendDetail.SetInfo(data.AccountDetail);
                    }

                    // This runs after all three non-equipment branches, so a detail popup that is
                    // already open, or one opened just above, gets the PK info.
                    if (null != PageFriendDetail.obj)
                    {
                        PageFriendDetail.obj.SetPKInfo(data.PKMsg);
                    }
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 删除好友
        /// </summary>
        protected JError DeleteFriend_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                DeleteFriend_S2C data = new DeleteFriend_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // RemoveTop with no argument closes whatever page is on top before the friend list
                // is requested again.
                PageMgr.RemoveTop();
                GetFriendInfos_C2S();
                PageMgr.AddSystemMessage("UI21693");
            }
            return jEvt.m_eRetValue;
        }

        #endregion

        #region 签到
        protected JError GetDailySignInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                #region 签到
                GetAttendInfo_S2C rsp = new GetAttendInfo_S2C();
                rsp.Deserialize(jEvt.m_jBuff);
                // Sign-in is available exactly when the reward has not been taken, which is the
                // negation of m_bIsReward.
                Info.bCanGetSigned = !rsp.AttendInfo.m_bIsReward;
                if (PageActivity.obj != null) PageActivity.obj.SetSignInfo(rsp.AttendInfo);
                #endregion
            }
            return jEvt.m_eRetValue;
        }
        #endregion

        #region 主帐号等级信息
        /// <summary>
        /// 获取主账号等级信息推送
        /// </summary>
        protected JError OnAccountGradeInfoGet_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetAccountGradeInfo_S2C data = new GetAccountGradeInfo_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // Grade and exp are assigned directly here, while the level-up reply below stores
                // exp through SetAccountExp.
                Info.CurAccountGrade = data.AccountGrade;
                Info.AccountRealExp = data.AccountExp;
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 主账号等级提升推送
        /// </summary>
        /// <returns></returns>
        protected JError OnAccountGradeUp_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                AccountGradeLevelUp_S2C data = new AccountGradeLevelUp_S2C();
                data.Deserialize(jEvt.m_jBuff);
                Info.CurAccountGrade = data.AccountGrade;
                Info.SetAccountExp(data.CurrentExp);
                // The level-up popup opens only when IsLvUp is set. The 'as' cast yields null for
                // any other page type, and page is then used directly.
                if (data.IsLvUp)
                {
                    PageLevelUp page = PageMgr.Add("PopupLevelUp") as PageLevelUp;
                    page.OnlyCloseSelf = true;
                }
                if (PageAccountInfo.obj != null)
                {
                    PageAccountInfo.obj.SetInfo();
                }
                // The main task panel is refreshed on every grade reply, whether or not a level
                // was gained.
                if (PageMainUi.obj != null) PageMainUi.obj.ShowMainTaskPanelInfo();

            }

            return jEvt.m_eRetValue;
        }

        #endregion
        #region 拍卖

        /// <summary>
        /// 获取寄售齿轮信息
        /// </summary>
        protected JError ConsignSaleTokenInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSaleGetInfo_S2C data = new ConsignSaleGetInfo_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // The stored on-sale list is replaced as a whole. ConsignTokenSale_ACK later
                // appends to it, so this reply must have set it first.
                Info.listTokensOnSale = data.SaleInfos;
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 齿轮寄售
        /// </summary>
        protected JError ConsignTokenSale_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSale_S2C data = new ConsignSale_S2C();
                data.Deserialize(jEvt.m_jBuff);
                Info.jAccountInfo.InsertMoney(data.MoneyInfo, true);
                Info.jAccountInfo.InsertItem(data.DropInfo);
                // The new listing is appended to the list that ConsignSaleTokenInfo_ACK stored.
                Info.listTokensOnSale.Add(data.ItemInfo);
                if (PageAdA_Common.obj != null)
                {
                    // The confirmation message appears only while the consignment page is open.
                    PageMgr.AddSystemMessage(STR.Get("UI21884"));
                    PageAdA_Common.obj.RefreshMap();
                }
            }

            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// 商人回购齿轮到拍卖行
        /// </summary>
        protected JError AssociationSaleToSystem_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                AssociationSale_S2C data = new AssociationSale_S2C();
                data.Deserialize(jEvt.m_jBuff);
                Info.jAccountInfo.InsertMoney(data.MoneyInfo, true);
                // The bag item detail is converted into a consume-item record before it is added
                // to the account.
                JConsumeItemInfo JConsumeItemInfo = ConfigMgrHelper.BageItemDetailToJconsumeItemInfo(data.ItemDetail);
                Info.jAccountInfo.InsertItem(JConsumeItemInfo, true);
                if (PageAdA_Common.obj != null)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI21886"));
                    PageAdA_Common.obj.RefreshMap();
                }
            }

            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// 撤消寄售
        /// </summary>
        protected JError CancelConsignSaleToken_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                CancelConsignSale_S2C data = new CancelConsignSale_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // Cancelling a token consignment here changes no inventory. Only the message and
                // the map refresh follow, unlike CancelConsignSale_ACK, which returns the drop
                // items.
                if (PageAdA_Common.obj != null)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI21885"));
                    PageAdA_Common.obj.RefreshMap();
                }
            }

            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// 获取市场寄售齿轮列表
        /// </summary>
        protected JError TokenListInMarket_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                CancelMarketGetInfo_S2C data = new CancelMarketGetInfo_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // If the page is closed, it is opened and given the data. If it is open in Market
                // mode, it shows a message and refreshes. If it is open in any other mode, the
                // reply is dropped.
                if (PageAdA_Common.obj == null)
                {
                    PageAdA_Common pageAuction = (PageAdA_Common)PageMgr.Add("PageAdA_Common");
                    pageAuction.ConsignSaleTokenInMarket = data;
                }
                else if (PageAdA_Common.ShowType == AdAShowType.Market)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI21888"));
                    PageAdA_Common.obj.ConsignSaleTokenInMarket = data;
                    PageAdA_Common.obj.RefreshMap();
                }
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 市场购买齿轮寄售
        /// </summary>
        protected JError BuyTokenInMarket_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                CancelMarketBuyItem_S2C data = new CancelMarketBuyItem_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // The money record is built from the reply's type and amount, with m_nGetValue set
                // to 0, and passed with true. CancelMarketBuyItem_ACK builds a similar record but
                // passes false.
                JClass.JMoneyInfo moneyInfo = new JMoneyInfo();
                moneyInfo.m_byRewardType = data.MoneyType;
                moneyInfo.m_nRewardValue = data.MoneyNum;
                moneyInfo.m_nGetValue = 0;
                Info.jAccountInfo.InsertMoney(moneyInfo, true);
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 清除齿轮冷却时间
        /// </summary>
        protected JError ClearRefeshTokenInMarketCD_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                CancelMarketClearCd_S2C data = new CancelMarketClearCd_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // The money change from clearing the cooldown is applied before the map is
                // refreshed.
                Info.jAccountInfo.InsertMoney(data.MoneyInfo, true);
                if (PageAdA_Common.obj != null)
                {
                    PageAdA_Common.obj.RefreshMap();
                }
            }

            return jEvt.m_eRetValue;
        }

        #region 寄售
        /// <summary>
        /// 获取我关注的拍卖品
        /// </summary>
        protected JError ConsignSaleGetMyAttentions_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSaleGetMyAttentions_S2C data = new ConsignSaleGetMyAttentions_S2C();
                data.Deserialize(jEvt.m_jBuff);
                if (PageAuction.obj != null)
                {
                    PageAuction.obj.SetMyFocusList(data.MyAttentionInfos);
                }
            }

            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// 关注拍卖品
        /// </summary>
        protected JError ConsignSaleAttention_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSaleAttention_S2C data = new ConsignSaleAttention_S2C();
                data.Deserialize(jEvt.m_jBuff);
                if (PageAuction.obj != null)
                {
                    // The true and false arguments here and in the cancel reply mark the goods as
                    // watched or not watched.
                    PageAuction.obj.RefreshSaleItemState(data.GoodsId, true);
                }
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 取消关注拍卖品
        /// </summary>
        protected JError ConsignSaleCancleAttention_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSaleCancleAttention_S2C data = new ConsignSaleCancleAttention_S2C();
                data.Deserialize(jEvt.m_jBuff);
                if (PageAuction.obj != null)
                {
                    PageAuction.obj.RefreshSaleItemState(data.GoodsId, false);
                }
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 获取市场物品信息
        /// </summary>
        protected JError CancelMarketGetInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                CancelMarketGetInfo_S2C data = new CancelMarketGetInfo_S2C();
                data.Deserialize(jEvt.m_jBuff);
            }
            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// 获得拍卖商品信息
        /// </summary>
        protected JError ConsignSaleGetItems_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSaleGetItems_S2C data = new ConsignSaleGetItems_S2C();
                data.Deserialize(jEvt.m_jBuff);
                if (PageAuction.obj != null)
                {
                    // Every filter and sort field echoed back in the reply goes to the page along
                    // with the items.
                    PageAuction.obj.SetGoodsList(data.IsShowItem, data.GoodsType, data.ItemType, data.ItemValue, data.ItemLevel, data.IsAscending, data.ItemInfos);
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 从我的物品获取信息
        /// </summary>
        protected JError ConsignSaleGetInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSaleGetInfo_S2C data = new ConsignSaleGetInfo_S2C();
                data.Deserialize(jEvt.m_jBuff);

                if (PageAuction.obj != null)
                {
                    PageAuction.obj.SetMySaleInfos(data.SaleInfos);
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 从我的物品寄售
        /// </summary>
        protected JError ConsignSale_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ConsignSale_S2C data = new ConsignSale_S2C();
                data.Deserialize(jEvt.m_jBuff);
                //角色数据
                Info.jAccountInfo.InsertMoney(data.MoneyInfo, false);

                PageMgr.RemoveTop();

                // The consigned items are removed by using the same drop record the reply carries.
                Info.jAccountInfo.RemoveItem(data.DropInfo);

                if (PageAuction.obj != null)
                {
                    PageAuction.obj.AddMySaleInfo(data.ItemInfo);
                }
                if (PageAllItemBag.obj != null)
                {
                    // The confirmation message appears only when the bag is open, and the bag
                    // keeps its current tab.
                    PageMgr.AddSystemMessage("UI25806");
                    PageAllItemBag.obj.InitData(PageAllItemBag.obj.GetTabType());
                }
                if (PageUnitInfo.obj != null)
                {
                    PageUnitInfo.obj.RefEquipInBag();
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 撤销寄售
        /// </summary>
        protected JError CancelConsignSale_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                CancelConsignSale_S2C data = new CancelConsignSale_S2C();
                data.Deserialize(jEvt.m_jBuff);
                //物品数据
                Info.jAccountInfo.InsertItem(data.DropInfo);

                if (PageAuction.obj != null)
                {
                    PageAuction.obj.RemoveMySaleInfo(data.GoodsId);
                }
                PageMgr.AddSystemMessage("UI24136");
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 购买市场上的物品
        /// </summary>
        protected JError CancelMarketBuyItem_ACK(JEvent jEvt)
        {

            if (jEvt.IsOK())
            {
                CancelMarketBuyItem_S2C data = new CancelMarketBuyItem_S2C();
                data.Deserialize(jEvt.m_jBuff);
                //物品数据
                Info.jAccountInfo.InsertItem(data.DropInfo);
   
                // The purchased items are added first, the top page is closed, and then the price
                // is applied from the reply's type and amount.
                PageMgr.RemoveTop();
                //扣钱
                JClass.JMoneyInfo moneyInfo = new JMoneyInfo();
                moneyInfo.m_byRewardType = data.MoneyType;
                moneyInfo.m_nRewardValue = data.MoneyNum;
                Info.jAccountInfo.InsertMoney(moneyInfo, false);
                if (PageAuction.obj != null)
                {
                    // The remaining count from the reply is passed here, rather than the watch
                    // flag used in the attention replies.
                    PageAuction.obj.RefreshSaleItemState(data.GoodsId, data.RemainNum);
                }
                PageMgr.AddSystemMessage("UI24135");
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 复合物品
        /// </summary>
        protected JError AssociationSale_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                AssociationSale_S2C data = new AssociationSale_S2C();
                data.Deserialize(jEvt.m_jBuff);
                // Only money is applied, passed with false as the second argument, and no page is
                // refreshed.
                Info.jAccountInfo.InsertMoney(data.MoneyInfo, false);
            }
            return jEvt.m_eRetValue;
        }
        #endregion
        #endregion
        #region 周常事件和活动事件
        public JError NewActivityList_Ack(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ActivityGetList_S2C data = new ActivityGetList_S2C();
                data.Deserialize(jEvt.m_jBuff);

                // The pending-reward flag is computed from the full list on every successful
                // reply, whatever requestData holds.
                Info.bActivityHadRewardToGet = ConfigMgrHelper.IsActivityHadSomeThingTodo(data.ActivityList);

                // The list is shown only when requestData is 1, either on the open page or on a
                // newly opened PopupActivity. This handler reads requestData but does not change
                // it.
                if (PageActivity.requestData == 1)
                {
                    if (null != PageActivity.obj)
                    {
                        PageActivity.obj.SetActivity(data.ActivityList);
                    }
                    else
                    {
                        PageActivity pageActivity = (PageActivity)PageMgr.Add("PopupActivity");
                        pageActivity.SetActivity(data.ActivityList);
                    }
                }
                GameDebug.Log("NewActivityList_Ack-------ok");

                // After the list arrives, the bridge's flag is set to true, and then
                // FirstConnectChatSever is called on every successful list reply.
                if (null != Bridge.Obj)
                {
                    Bridge.Obj.isNetMustReqComplete = true;
                }

                FirstConnectChatSever();
            }
            return jEvt.m_eRetValue;
        }

        public JError NewGetActivityReward_Ack(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                ActivityGetReward_S2C data = new ActivityGetReward_S2C();
                data.Deserialize(jEvt.m_jBuff);

                // The whole reward reply is forwarded to the activity page only when that page is
                // open. Otherwise nothing is updated.
                if (null != PageActivity.obj)
                {
                    PageActivity.obj.GetReward(data);
                }
            }
            return jEvt.m_eRetValue;
        }
        #endregion
    }
}
