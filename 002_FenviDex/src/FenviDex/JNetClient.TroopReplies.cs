/*
 * Handles the server's replies for unit recruitment, fight-team changes, skill upgrades, a GM
 * command and the whole troop (party) flow: creating, listing, matching, joining, leaving,
 * kicking, handing over the captain role and starting a fight. Each handler checks jEvt.IsOK(),
 * deserializes a response object from jEvt.m_jBuff, updates shared client state (mostly
 * Info.mySelfTroopInfo), then refreshes whichever pages exist through their static obj or Instance
 * fields. Many handlers then relay the change to the other members through JDRChatClient.single,
 * always addressing every member except the local account. Several handlers read the old troop
 * state before replacing it, so that order matters. Every handler returns jEvt.m_eRetValue whether
 * or not it succeeded.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using JClass;
using FenviDex;
using JEvtSys;
using UtilSys;
using System.Collections.Generic;

namespace FenviDex
{
    partial class JNetClient : JEvtMapper
    {
        // 招募单位--------------

        public JError GetUnitExploreList_Ack(JEvent jEvt)
        {
            // On failure nothing is touched and the error code is returned as is; on success the
            // server's recruit list becomes Info.unitExploreList and some entries may have
            // IsRecruit forced off.
            if (jEvt.IsOK())
            {
                HeroGetRecruitList_S2C resp = new HeroGetRecruitList_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                // Clear empties the previous list object before the reference is swapped, so any
                // code still holding that old list object sees it empty.
                Info.unitExploreList.Clear();
                Info.unitExploreList = resp.HeroRecruitInfos;

                foreach (LJHeroRecruitInfo heroRecruit in Info.unitExploreList)
                {
                   // Recruit parameters are looked up per entry by its ConfigId; of the two
                   // subsets taken from them, only the count of the one for the number 4 is read
                   // below.
                   List< ConfigMgrHelper.RecruitUnitParam> list =  ConfigMgrHelper.GetRecruitParams(heroRecruit.ConfigId);
                   List< ConfigMgrHelper.RecruitUnitParam> type3Params = ConfigMgrHelper.GetRecruitParam(list,3);
                   List< ConfigMgrHelper.RecruitUnitParam> type4Params = ConfigMgrHelper.GetRecruitParam(list,4);

                   // An entry with at least one such parameter is marked not recruitable while the
                   // account's StoryChoose is null or empty. Example: StoryChoose "" and
                   // type4Params.Count 1 gives IsRecruit false; with StoryChoose set, or a count
                   // of 0, the server's value is kept.
                   if (type4Params.Count > 0)
                   {
                       if (string.IsNullOrEmpty(Info.jAccountInfo.StoryChoose))
                           heroRecruit.IsRecruit = false;
                   }
                  
                }
                // The list is stored even when no unit page exists; only the refresh call is
                // skipped.
                if (null != PageUnitInfo.obj)
                {
                    PageUnitInfo.obj.UpdateUnLockInfo();
                }
            }
            return jEvt.m_eRetValue;
        }

        // 上阵下阵消息
        public JError GetChangeFightTeamResult_ACK(JEvent jEvt)
        {
            // After a successful change: both pages that can show the team are updated, the leader
            // is taken from FightTeams, this player's entry in the troop is rebuilt and the other
            // troop members are told the new formation.
            if (jEvt.IsOK())
            { 
                HeroFightTeamSet_S2C resp = new HeroFightTeamSet_S2C();
                resp.Deserialize(jEvt.m_jBuff);
               
                if (PageUnitInfo.obj != null)
                {
                    // ConfigId, PosIndex and IsInterchange from the response go unchanged to both
                    // the unit page and the equipment page.
                    PageUnitInfo.obj.ChangeFightTeamSuccess(resp.ConfigId, resp.PosIndex, resp.IsInterchange);
                }

				if (PageEquipment.Instance != null) 
				{
					PageEquipment.Instance.ChangeFightTeamSuccess(resp.ConfigId, resp.PosIndex, resp.IsInterchange);
					// The equipment page first applies the change, then re-initialises its team
					// hero data and hero list in that order.
					PageEquipment.Instance.InitTeamHeroData();
					PageEquipment.Instance.InitHeroList();
				}

                // Assumes FightTeams holds at least one entry; the hero in slot 0 is treated as
                // the leader.
                long playerHeroId = Info.jAccountInfo.FightTeams[0];
                JUnitInfo unitInfo = Info.GetUnitInfo(playerHeroId);
                if (unitInfo != null)
                {
                    // The leader's unit id is cast to short, stored on the account and sent with
                    // LeaderUnitChange_REQ; if GetUnitInfo returns null, neither the stored id nor
                    // the gate page's head info changes.
                    Info.jAccountInfo.m_sUnitID = (short)unitInfo.m_sUnitID;
                    JNetClient.Obj.LeaderUnitChange_REQ((short)unitInfo.m_sUnitID);

					if(PageGate.obj != null)
					{
						PageGate.obj.ChangePlayerHeadInfo();
					}
                }

                // 更新组队信息
                int headUnitId = -1;
                // headUnitId stays -1 unless some hero resolves; -1 tells the loop below to keep
                // the member's existing UnitId.
                List<int> newUnits = new List<int>();
                int pos = 0;
                // Heroes whose unit info is missing are skipped and do not advance pos, so the
                // head is the first hero that resolves. Example: FightTeams [a, b, c] with a
                // unresolved gives headUnitId = b's unit and newUnits [b's unit, c's unit].
                foreach (long fightHeroId in Info.jAccountInfo.FightTeams)
                {
                    JUnitInfo fightUnitInfo = Info.GetUnitInfo(fightHeroId);
                    if (fightUnitInfo != null)
                    {
                        if (pos == 0)
                        {
                            headUnitId = (short)fightUnitInfo.m_sUnitID; ;
                        }
                        // Unit ids are narrowed to short and then widened to int to fit the list.
                        newUnits.Add((short)fightUnitInfo.m_sUnitID);
                        ++pos;
                    }
                }
                
                // Only the local player's entry is changed and the loop stops at the first match;
                // the member's units field takes the newUnits list object itself.
                foreach(TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
		        {
			        if (memberInfo.AccountId == Info.jAccountInfo.m_nAccountUID)
                    {
				        memberInfo.units = newUnits;
                        // With no resolvable hero the member keeps its previous head UnitId.
                        if (headUnitId >= 0)
                        {
                            memberInfo.UnitId = headUnitId;
                        }
				        break;
			        }
		        }
                if (PageOwnTeamDetal.obj != null)
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                }
                // Recipients are built from the troop after the update and leave out the local
                // account.
                List<long> accountIds = new List<long>();
                foreach (TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
                {
                    if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        accountIds.Add(memberInfo.AccountId);
                    }
                }

                // The formation notice carries the local account id and the same newUnits list
                // stored above.
                if (JDRChatClient.single != null)
                {
                    JDRChatClient.single.TroopChangeFormation_REQ(accountIds, Info.jAccountInfo.m_nAccountUID, newUnits);
                }

                // The raid room page refreshes both its party and its war power figures when it
                // exists.
                if (PageTeamRaidRoomInfo.obj != null)
                {
                    PageTeamRaidRoomInfo.obj.RefreshPartyInfo();
					PageTeamRaidRoomInfo.obj.RefreshWarPower();
                }
            }

            return jEvt.m_eRetValue;
        }

        public JError GetHeroAllSkillLevelUp_ACK(JEvent jEvt)
        {
            // Money from the response is merged into the account before the skill refresh, and it
            // is merged even when no unit page exists.
            if (jEvt.IsOK())
            {
                HeroSkillAllLevelUp_S2C resp = new HeroSkillAllLevelUp_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                Info.jAccountInfo.InsertMoney(resp.MoneyInfos);

                if (PageUnitInfo.obj != null)
                {
                    // The page receives the hero's ConfigId with its new skills.
                    PageUnitInfo.obj.RefreshSkillInfo(resp.ConfigId, resp.Skills);
                }
            }
            return jEvt.m_eRetValue;
        }



        //------GM 命令---------------
        protected JError OnGM_ACK(JEvent JEvt)
        {
            // Success only shows a fixed system message; the three other arguments are empty
            // strings.
            if (JEvt.IsOK())
                PageMgr.AddSystemMessage("GM Command Is Finish. Please Login again!", string.Empty, string.Empty, string.Empty);

            return JEvt.m_eRetValue;
        }


        //---------------------------组队数据-------------------------
        /// <summary>
        /// 获取队伍信息;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError GetTroopInfo_S2C(JEvent jEvt)
        {
            // On success the troop info is always stored, but all page handling is skipped while
            // World.single is not null.
            if (jEvt.IsOK())
            {
                GetTroopInfo_S2C resp = new GetTroopInfo_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                Info.mySelfTroopInfo = resp.info;

                if(World.single == null)
                {
                    // With openui set, the detail page is created when missing only if the main
                    // scene has focus; otherwise only an existing detail page is refreshed.
                    if (resp.openui == true)
                    {
                        if (PageMgr.obj.IsFocusMainScene())
                        {
                            if (PageOwnTeamDetal.obj == null)
                            {
                                // A newly added detail page is filled with detail, target and
                                // auto-match data in the same order as an existing one.
                                PageOwnTeamDetal teamDetal = PageMgr.Add("PopupFormATeamDetail") as PageOwnTeamDetal;
                                teamDetal.SetTeamDetailInfo(resp.info);
                                teamDetal.SetTeamTargetInfo(resp.info);
                                teamDetal.SetAutoMatchInfo(resp.info.Matching);
                            }
                            else
                            {
                                PageOwnTeamDetal.obj.SetTeamDetailInfo(resp.info);
                                PageOwnTeamDetal.obj.SetTeamTargetInfo(resp.info);
                                PageOwnTeamDetal.obj.SetAutoMatchInfo(resp.info.Matching);
                            }
                        }
                        else
                        {
                            if (PageOwnTeamDetal.obj != null)
                            {
                                PageOwnTeamDetal.obj.SetTeamDetailInfo(resp.info);
                                PageOwnTeamDetal.obj.SetTeamTargetInfo(resp.info);
                                PageOwnTeamDetal.obj.SetAutoMatchInfo(resp.info.Matching);
                            }
                        }
                    }
                    else
                    {
                        // Without openui, the main UI's team info is refreshed first whatever the
                        // scene.
                        if (PageMainUi.obj != null)
                        {
                            PageMainUi.obj.SetFormATeamInfo();
                        }

                        // In the main scene nothing further happens.
                        if (PageMgr.obj.IsFocusMainScene())
                        {
                        }
                        else
                        {
                            // Outside the main scene, an open team list page is removed and a
                            // detail page is added and filled in its place.
                            if (PageFormATeam.obj != null)
                            {
                                PageMgr.RemoveTop(PageFormATeam.obj);
                                PageOwnTeamDetal teamDetal = PageMgr.Add("PopupFormATeamDetail") as PageOwnTeamDetal;
                                teamDetal.SetTeamDetailInfo(resp.info);
                                teamDetal.SetTeamTargetInfo(resp.info);
                                teamDetal.SetAutoMatchInfo(resp.info.Matching);
                            }

                            // An existing detail page is refreshed while the troop has members and
                            // removed when the list is empty. Example: list.Count 0 leads to
                            // RemoveTop on the detail page.
                            if (PageOwnTeamDetal.obj != null)
                            {
                                if (resp.info.list.Count > 0)
                                {
                                    PageOwnTeamDetal.obj.SetTeamDetailInfo(resp.info);
                                    PageOwnTeamDetal.obj.SetTeamTargetInfo(resp.info);
                                    PageOwnTeamDetal.obj.SetAutoMatchInfo(resp.info.Matching);
                                }
                                else
                                {
                                    PageMgr.RemoveTop(PageOwnTeamDetal.obj);
                                }
                            }
                        }
                    }
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 获取队伍列表信息;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError GetTroopList_S2C(JEvent jEvt)
        {
            // Only TroopType is copied into the local troop state; the member list goes to the
            // team list page, which is created if missing.
            if (jEvt.IsOK())
            {
                GetTroopList_S2C resp = new GetTroopList_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                Info.mySelfTroopInfo.TroopType = resp.TroopType;

                if (PageFormATeam.obj == null)
                {
                    // A new page gets the list before the wait counts, an existing one gets the
                    // wait counts first; the auto-match flag comes from local state, not from this
                    // response.
                    PageFormATeam teamInfo = PageMgr.Add("PopupFormATeam") as PageFormATeam;
                    teamInfo.InitData(resp.TroopType);
                    teamInfo.SetFormATeamListByType(resp.list);
                    teamInfo.SetInMatchMemberData(resp.WaitCaptionCount,resp.WaitMembercount);
                    teamInfo.SetTypeTitleInfoByType(resp.TroopType);
                    teamInfo.SetAutoMatchInfo(Info.mySelfTroopInfo.Matching);

                }
                else
                {
                    PageFormATeam.obj.InitData(resp.TroopType);
                    PageFormATeam.obj.SetInMatchMemberData(resp.WaitCaptionCount, resp.WaitMembercount);
                    PageFormATeam.obj.SetFormATeamListByType(resp.list);
                    PageFormATeam.obj.SetTypeTitleInfoByType(resp.TroopType);
                    PageFormATeam.obj.SetAutoMatchInfo(Info.mySelfTroopInfo.Matching);
                }
            }
            return jEvt.m_eRetValue;
        }

        // 更新刷新待匹配人数
        protected JError RefreshWaitCount_S2C(JEvent jEvt)
        {
            // Wait counts are shown on the team list page if it exists; when the response asks for
            // auto match, the client either asks the player what to do or requests matching at
            // once.
            if (jEvt.IsOK())
            {
                RefreshWaitCount_S2C resp = new RefreshWaitCount_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                if (PageFormATeam.obj != null)
                {
                    PageFormATeam.obj.SetInMatchMemberData(resp.WaitCaptionCount, resp.WaitMembercount);
                }

                bool isReqForAutoMatch = resp.isReqForAutoMatch;
                if (isReqForAutoMatch)
                {
                    // With no waiting captains (count 0 or below) a message box offers two choices
                    // instead of matching directly.
                    if (resp.WaitCaptionCount <= 0)
                    {
                        PageMsgBox msgBox = PageMgr.AddMsgBox();
                        msgBox.SetTitle("UI0000");
                        msgBox.SetText("UI25795");
                        // The first button (UI25796) requests auto match and the second (UI21404)
                        // creates a troop; each reads the troop type when clicked, not when the
                        // box is built.
                        msgBox.SetBtnEvent("UI25796", (GameObject obj) =>
                        {
                            // Troop type defaults to 1 when no team list page exists at click
                            // time; otherwise the page's selected type is used.
                            int troopType = 1;
                            if (PageFormATeam.obj != null)
                            {
                                troopType = PageFormATeam.obj.m_nSelectedTypeId;
                            }
                            JNetClient.Obj.AutoMatch_C2S(troopType,false);

                        }, "UI21404", (GameObject obj) =>
                        {
                            int troopType = 1;
                            if (PageFormATeam.obj != null)
                            {
                                troopType = PageFormATeam.obj.m_nSelectedTypeId;
                            }
                            JNetClient.Obj.CreateTroop_C2S(troopType);

                        });
                    }
                    else
                    {
                        // With captains waiting, auto match is requested at once using the same
                        // default of 1 or the selected type.
                        int troopType = 1;
                        if (PageFormATeam.obj != null)
                        {
                            troopType = PageFormATeam.obj.m_nSelectedTypeId;
                        }
                        JNetClient.Obj.AutoMatch_C2S(troopType,false);
                    }
                }
                
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 创建队伍;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError CreateTroop_S2C(JEvent jEvt)
        {
            // The new troop replaces local state, the team list page is closed, and a detail page
            // is shown or updated with detail and target data but no auto-match data.
            if (jEvt.IsOK())
            {
                CreateTroop_S2C resp = new CreateTroop_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                Info.mySelfTroopInfo = resp.info;

                if (PageFormATeam.obj != null)
                {
                    PageMgr.RemoveTop(PageFormATeam.obj);
                }

                if (PageOwnTeamDetal.obj == null)
                {
                    PageOwnTeamDetal teamDetal = PageMgr.Add("PopupFormATeamDetail") as PageOwnTeamDetal;
                    teamDetal.SetTeamDetailInfo(resp.info);
                    teamDetal.SetTeamTargetInfo(resp.info);
                }
                else
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(resp.info);
                    PageOwnTeamDetal.obj.SetTeamTargetInfo(resp.info);
                }
            }
            return jEvt.m_eRetValue;
        }
        
        /// <summary>
        /// 自动匹配;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError AutoMatch_S2C(JEvent jEvt)
        {
            // Compares the response against the local troop, sends chat notices, then stores the
            // response and drives the match state of whichever page is open.
            if (jEvt.IsOK())
            {
                AutoMatch_S2C resp = new AutoMatch_S2C();
                resp.Deserialize(jEvt.m_jBuff);

				// Success needs at least two members and a member count different from the local
				// troop's. Example: local 1, response 3 gives true; local 2, response 2 gives
				// false; response 1 gives false.
				bool matchSuccess = resp.info.list.Count >= 2 && resp.info.list.Count != Info.mySelfTroopInfo.list.Count;
                bool Match_quitschange = false;

				// True whenever the Matching flag in the response differs from the local one.
				Match_quitschange = Info.mySelfTroopInfo.Matching == resp.info.Matching ? false : true ;
					
					
				// Only when matching has just turned off does the player get message UI25797 and
				// the gate page its new matching state.
				if(resp.info.Matching == false && Match_quitschange == true)
				{
					PageMgr.AddSystemMessage("UI25797",string.Empty,string.Empty,string.Empty);
					if(PageGate.obj != null)
					{
						PageGate.obj.SetTroopMatchingState(resp.info.Matching);
					}
				}
                // A matching-state notice goes out when the flag changed or a match succeeded;
                // recipients come from the response list minus the local account.
                if (Match_quitschange  || matchSuccess)
                {
                    List<long> accountIds = new List<long>();
                    foreach (TroopMemberInfo memberInfo in resp.info.list)
                    {
                        if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                        {
                            accountIds.Add(memberInfo.AccountId);
                        }
                    }
                    JDRChatClient.single.TroopMatchState_REQ(accountIds, resp.info.Matching,resp.info.TroopId);
                }

                // Notifies the members of the new party that the local player joined.
                if (matchSuccess)
                {
                    List<long> accountIds = new List<long>();
                    foreach (TroopMemberInfo memberInfo in resp.info.list)
                    {
                        if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                        {
                            accountIds.Add(memberInfo.AccountId);
                        }
                    }
                    // Key UI25443 is formatted with an empty string as its argument.
                    string systemChatMessage = string.Empty;
                    systemChatMessage = string.Format(STR.Get("UI25443"), string.Empty);

                    JDRChatClient.single.TroopEnter_REQ(accountIds, systemChatMessage, Info.jAccountInfo.m_nAccountUID);
                }

                // Local party state is replaced only after both chat notices have been built from
                // the new member list.
                Info.mySelfTroopInfo = resp.info;

                // On cancel, the main UI is refreshed only in the main scene, and the detail page
                // stops matching in preference to the team list page.
                if (resp.IsCancel == true)
                {
                    if (PageMgr.obj.IsFocusMainScene())
                    {
                        PageMainUi.obj.SetFormATeamInfo();
                    }

                    if (PageOwnTeamDetal.obj != null)
                    {
                        PageOwnTeamDetal.obj.StopMatch();
                    }
                    else if (PageFormATeam.obj != null)
                    {
                        PageFormATeam.obj.StopMatch();
                    }
                }
                else
                {
					// Otherwise the main UI is refreshed if present and the team list page takes
					// priority over the detail page.
					if (PageMainUi.obj != null)
					{
						PageMainUi.obj.SetFormATeamInfo();
					}

                    if (PageFormATeam.obj != null)
                    {
                        // A successful match on the list page stops matching and adds a detail
                        // page; no data setters are called on it here.
                        if (matchSuccess)
                        {
                            PageFormATeam.obj.StopMatch();

                            PageOwnTeamDetal teamDetal = PageMgr.Add("PopupFormATeamDetail") as PageOwnTeamDetal;
                        }
                        else
                        {
							// Without success the list page is put into its matching state.
							PageFormATeam.obj.StartMatch();
                        }
                    }
                    else if (PageOwnTeamDetal.obj != null)
                    {
                        // On the detail page, success stops matching and refreshes detail and
                        // target from the response; otherwise matching starts.
                        if (matchSuccess)
                        {
                            PageOwnTeamDetal.obj.StopMatch();
                            PageOwnTeamDetal.obj.SetTeamDetailInfo(resp.info);
                            PageOwnTeamDetal.obj.SetTeamTargetInfo(resp.info);
                        }
						else
						{
							PageOwnTeamDetal.obj.StartMatch();
						}
                    }
                }
                
              
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 申请加入队伍;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError ApplyJoinTroop_S2C(JEvent jEvt)
        {
            // The captain is the first non-null member flagged IsCaption; the id stays -1 when
            // info is null or no member is flagged.
            if (jEvt.IsOK())
            {
                ApplyJoinTroop_S2C resp = new ApplyJoinTroop_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                long captionAccountId = -1;

                if (resp.info != null)
                {
                    foreach (TroopMemberInfo member in resp.info.list)
                    {
                        if (member != null && member.IsCaption)
                        {
                            captionAccountId = member.AccountId;
                            break;
                        }
                    }
                }
                // The message and the chat request run only when info is present, and the id sent
                // can still be -1 if no captain was found.
                if (resp.info != null)
                {
                    PageMgr.AddSystemMessage(STR.Get("UI25455"),string.Empty,string.Empty,string.Empty);

                    if (JDRChatClient.single != null)
                    {
                        // The apply request goes to the captain's account with an empty text.
                        JDRChatClient.single.TroopApply_Req(captionAccountId, string.Empty);
                    }
                }
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 队长更新队伍信息;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError UpdateTroopInfo_S2C(JEvent jEvt)
        {
            // The troop is replaced, only the target section of the detail page is redrawn, then
            // troop id, type and level range go to every other member.
            if (jEvt.IsOK())
            {
                UpdateTroopInfo_S2C resp = new UpdateTroopInfo_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                Info.mySelfTroopInfo = resp.info;

                if (PageOwnTeamDetal.obj != null)
                {
                    PageOwnTeamDetal.obj.SetTeamTargetInfo(resp.info);
                }

                List<long> accountIds = new List<long>();
                foreach (TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
                {
                    if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        accountIds.Add(memberInfo.AccountId);
                    }
                }
                JDRChatClient.single.TroopUpdateTroopInfo_REQ(accountIds,resp.info.TroopId,resp.info.TroopType,resp.info.MinLevel,resp.info.MaxLevel);
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 退出队伍;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError ExitTroop_S2C(JEvent jEvt)
        {
            // Leaving resets local troop state, closes or refreshes the UI, then tells the former
            // members.
            if (jEvt.IsOK())
            {
                ExitTroop_S2C resp = new ExitTroop_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                // The old reference is kept because the leave notice must be addressed to the
                // members from before the reset.
                TroopInfo oldTroopInfo = Info.mySelfTroopInfo;
                
                // The empty troop uses TroopId -1 with both levels at 0.
                TroopInfo newTroopInfo = new TroopInfo();
                newTroopInfo.list.Clear();
                newTroopInfo.MaxLevel = 0;
                newTroopInfo.MinLevel = 0;
                newTroopInfo.TroopId = -1;
                Info.mySelfTroopInfo = newTroopInfo;


                // In the main scene only the main UI is refreshed; elsewhere the detail page is
                // removed, or else whatever page is on top.
                if (PageMgr.obj.IsFocusMainScene())
                {
                    if (PageMainUi.obj != null)
                    {
                        PageMainUi.obj.SetFormATeamInfo();
                    }
                }
                else
                {
                    if (PageOwnTeamDetal.obj != null)
                    {
                        PageMgr.RemoveTop(PageOwnTeamDetal.obj);
                    }
                    else
                    {
                        PageMgr.RemoveTop();
                    }
                }

                // Recipients are the old members minus the local account.
                List<long> accountIds = new List<long>();
                foreach (TroopMemberInfo memberInfo in oldTroopInfo.list)
                {
                    if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        accountIds.Add(memberInfo.AccountId);
                    }
                }
                string chatSystemMessage = string.Empty;
                // Key UI25798 is formatted with the local player's nick.
                chatSystemMessage = string.Format(STR.Get("UI25798"), Info.jAccountInfo.m_strNick);

                JDRChatClient.single.TroopLeave_REQ(accountIds, chatSystemMessage, Info.jAccountInfo.m_nAccountUID);
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        ///请求加入队伍列表;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError GetApplyList_S2C(JEvent jEvt)
        {
            // The applicant list goes to the friend list page, which is added if missing.
            if (jEvt.IsOK())
            {
                GetApplyList_S2C resp = new GetApplyList_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                if (PageFormATeamFriendList.obj == null)
                {
                    PageFormATeamFriendList friedList = PageMgr.Add("PopupFormATeamFriendList") as PageFormATeamFriendList;
                    friedList.SetReqInList(resp.list);
                }
                else
                {
                    PageFormATeamFriendList.obj.SetReqInList(resp.list);
                }

                if (PageOwnTeamDetal.obj != null)
                {
                    // The detail page's red mark is on only for a non-empty list. Example: Count 0
                    // gives false, Count 2 gives true.
                    PageOwnTeamDetal.obj.SetReqInListRed((resp.list.Count > 0) ? true : false);
                }
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 回应申请好友列表：同意或者组队
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError AgreeApply_S2C(JEvent jEvt)
        {
            // On success the newly joined member is found, state is replaced, the applicant list
            // is re-requested and the other members get a join notice.
            if (jEvt.IsOK())
            {
                AgreeApply_S2C resp = new AgreeApply_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                // The nick is that of the first member in the new list who is absent from the
                // local troop. Example: old [A, B], new [A, B, C] gives C's nick; an empty nick
                // lets the search go on.
                string nickName = string.Empty;
                foreach (TroopMemberInfo member in resp.info.list)
                {
                    if (string.IsNullOrEmpty(nickName))
                    {
                        bool haveInOldTroop = false;
                        foreach (TroopMemberInfo OldMember in Info.mySelfTroopInfo.list)
                        {
                            if (OldMember.AccountId == member.AccountId)
                            {
                                haveInOldTroop = true;
                                break;
                            }
                        }
                        if (!haveInOldTroop)
                        {
                            nickName = member.NickName;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // State is replaced only after the comparison above, which needs the old list.
                Info.mySelfTroopInfo = resp.info;

                // The applicant list is requested again for the new troop id so it drops the
                // accepted player.
                JNetClient.Obj.GetApplyList_C2S(Info.mySelfTroopInfo.TroopId);
                if (PageOwnTeamDetal.obj != null)
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(resp.info);


                }

                // Recipients come from the new list minus the local account, so the new member is
                // included.
                List<long> accountIds = new List<long>();
                foreach (TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
                {
                    if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        accountIds.Add(memberInfo.AccountId);
                    }
                }
                string systemChatMessage = string.Empty;
                // Key UI25443 is formatted with the joined nick, which stays empty if no new
                // member was found.
                systemChatMessage = string.Format(STR.Get("UI25443"), nickName);

                JDRChatClient.single.TroopEnter_REQ(accountIds, systemChatMessage, Info.jAccountInfo.m_nAccountUID);
            }
            else
            {
                // If the server says the applicant is already in a troop, the applicant list is
                // still re-requested when local troop info exists.
                if (jEvt.m_eRetValue == JEvtSys.JError.eFRET_TroopAlreadyTroop)
                {
                    if (Info.mySelfTroopInfo != null)
                    {
                        JNetClient.Obj.GetApplyList_C2S(Info.mySelfTroopInfo.TroopId);
                    }
                }
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 拒绝申请列表;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError RefuseApply_S2C(JEvent jEvt)
        {
            // Success only re-requests the applicant list for the current troop id; the response
            // fields are not read.
            if (jEvt.IsOK())
            {
                RefuseApply_S2C resp = new RefuseApply_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                JNetClient.Obj.GetApplyList_C2S(Info.mySelfTroopInfo.TroopId);


            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// 清空申请列表;
        /// </summary>
        /// <param name="jevt"></param>
        /// <returns></returns>
        protected JError ClearApplyList_S2C(JEvent jEvt)
        {
            // The friend list page is shown or updated with a null list, and an existing detail
            // page is redrawn from the unchanged local troop.
            if (jEvt.IsOK())
            {
                ClearApplyList_S2C resp = new ClearApplyList_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                if (PageFormATeamFriendList.obj == null)
                {
                    PageFormATeamFriendList friedList = PageMgr.Add("PopupFormATeamFriendList") as PageFormATeamFriendList;
                    friedList.SetReqInList(null);
                }
                else
                {
                    PageFormATeamFriendList.obj.SetReqInList(null);
                }

                if (PageOwnTeamDetal.obj != null)
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                }
            }

            return jEvt.m_eRetValue;
        }

        protected JError GetTargetDetailInfo_S2C(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetTargetDetailInfo_S2C resp = new GetTargetDetailInfo_S2C();
                resp.Deserialize(jEvt.m_jBuff);
            }

            return jEvt.m_eRetValue;
        }
        private long GetAccountIdOfBeKickOut(List<TroopMemberInfo> oldMemberList, List<TroopMemberInfo> newMemberList)
        {
            // Returns an account found in the old list but not in the new one, or 0 if none is
            // missing; when several are missing, the last in old order wins. Example: old [1, 2,
            // 3], new [1] gives 3.
            long accountId = 0;
            List<long> oldTroop = new List<long>();
            foreach (TroopMemberInfo member in oldMemberList)
            {
                oldTroop.Add(member.AccountId);
            }
            List<long> newTroop = new List<long>();
            foreach (TroopMemberInfo member in newMemberList)
            {
                newTroop.Add(member.AccountId);
            }
            foreach (long account in oldTroop)
            {
                if (!newTroop.Contains(account))
                {
                    accountId = account;
                }
            }
            return accountId;
        }

        protected JError KickTroop_S2C(JEvent jEvt)
        {
            // On success the kicked account is found, removed locally and announced to the
            // remaining members and the kicked one.
            if (jEvt.IsOK())
            {
                KickTroop_S2C resp = new KickTroop_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                // The snapshot copies the scalar fields and a fresh list holding the same member
                // objects, so removals below leave the snapshot's list intact.
                TroopInfo oldTroopInfo = new TroopInfo();
                oldTroopInfo.isHadReqInList = Info.mySelfTroopInfo.isHadReqInList;
                oldTroopInfo.Matching = Info.mySelfTroopInfo.Matching;
                oldTroopInfo.MaxLevel = Info.mySelfTroopInfo.MaxLevel;
                oldTroopInfo.MinLevel = Info.mySelfTroopInfo.MinLevel;
                oldTroopInfo.TroopId = Info.mySelfTroopInfo.TroopId;
                oldTroopInfo.TroopType = Info.mySelfTroopInfo.TroopType;

                List<TroopMemberInfo> listTmp = new List<TroopMemberInfo>();
                foreach (TroopMemberInfo member in Info.mySelfTroopInfo.list)
                {
                    listTmp.Add(member);
                }
                oldTroopInfo.list = listTmp;


                // The kicked account is the one in the snapshot but not in the response.
                long accountId = GetAccountIdOfBeKickOut(oldTroopInfo.list, resp.info.list);

                string nickName = string.Empty;
                // The nick comes from the snapshot because the kicked member is not in the
                // response.
                foreach (TroopMemberInfo member in oldTroopInfo.list)
                {
                    if (member.AccountId == accountId)
                    {
                        nickName = member.NickName;
                        break;
                    }
                }


                // Only the kicked member's entry is removed from local state; the response is not
                // stored here, so other local fields are kept.
                for (int i = 0; i < Info.mySelfTroopInfo.list.Count; ++i)
                {
                    TroopMemberInfo member = Info.mySelfTroopInfo.list[i];

                    if (member != null && member.AccountId == accountId)
                    {
                        Info.mySelfTroopInfo.list.Remove(member);
                    }
                }

                // UI updates and the chat notice happen only while World.single is null.
                if (World.single == null)
                {
                    List<long> accountIds = new List<long>();
                    foreach (TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
                    {
                        if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                        {
                            accountIds.Add(memberInfo.AccountId);
                        }
                    }

                    // The kicked account is added so it also receives the leave notice.
                    accountIds.Add(accountId);

                    if (PageMainUi.obj != null)
                    {
                        PageMainUi.obj.SetFormATeamInfo();
                    }

                    // In the main scene only the earlier refresh applies; elsewhere the main UI is
                    // refreshed again and the detail page shows the response.
                    if (PageMgr.obj.IsFocusMainScene())
                    {
                    }
                    else
                    {
                        if (PageMainUi.obj != null)
                        {
                            PageMainUi.obj.SetFormATeamInfo();
                        }

                        if (PageOwnTeamDetal.obj)
                        {
                            PageOwnTeamDetal.obj.SetTeamDetailInfo(resp.info);
                        }
                    }

                    // Key UI25799 is formatted with the kicked nick, and the notice names the
                    // kicked account as the leaver.
                    string chatSystemMessage = string.Format(STR.Get("UI25799"), nickName);
                    JDRChatClient.single.TroopLeave_REQ(accountIds, chatSystemMessage, accountId);
                }
            }
            return jEvt.m_eRetValue;
        }

        protected JError HandOverCaption_S2C(JEvent jEvt)
        {
            // The troop is replaced and pages refreshed, then the new captain's account id is sent
            // to the other members.
            if (jEvt.IsOK())
            {
                HandOverCaption_S2C resp = new HandOverCaption_S2C();
                resp.Deserialize(jEvt.m_jBuff);
                Info.mySelfTroopInfo = resp.info;

                if (PageMainUi.obj != null)
                {
                    PageMainUi.obj.SetFormATeamInfo();
                }

                if (PageOwnTeamDetal.obj != null)
                {
                    PageOwnTeamDetal.obj.SetTeamDetailInfo(Info.mySelfTroopInfo);
                }

                string nickNameTmp = string.Empty;
                long accountTmp = 0;
                List<long> accountIds = new List<long>();
                foreach (TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
                {
                    if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        accountIds.Add(memberInfo.AccountId);
                    }
                    // The captain search covers the local player too, unlike the recipient filter;
                    // if several are flagged, the last one wins.
                    if (memberInfo.IsCaption)
                    {
                        nickNameTmp = memberInfo.NickName;
                        accountTmp = memberInfo.AccountId;
                    }
                }

                string systemChatMessage = string.Empty;
                systemChatMessage = string.Format(STR.Get("UI25800"), nickNameTmp);
                JDRChatClient.single.TroopHandOverCaption_REQ(accountIds, accountTmp);
            }

            return jEvt.m_eRetValue;
        }


        protected JError FriendAgree_S2C(JEvent jEvt)
        {
            // The troop is replaced; a detail page is created and filled only if missing, an
            // existing one is not refreshed here.
            if (jEvt.IsOK())
            {
                FriendAgree_S2C resp = new FriendAgree_S2C();
                resp.Deserialize(jEvt.m_jBuff);
                Info.mySelfTroopInfo = resp.info;

                if (PageOwnTeamDetal.obj == null)
                {
                    PageOwnTeamDetal teamDetal = PageMgr.Add("PopupFormATeamDetail") as PageOwnTeamDetal;
                    teamDetal.SetTeamDetailInfo(Info.mySelfTroopInfo);
                    teamDetal.SetTeamTargetInfo(Info.mySelfTroopInfo);
                }

                long accountTmp = 0;
                List<long> accountIds = new List<long>();
                foreach (TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
                {
                    if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        accountIds.Add(memberInfo.AccountId);
                    }
                }

                string systemChatMessage = string.Empty;
                // The join notice uses key UI25443 with the local player's nick.
                systemChatMessage = string.Format(STR.Get("UI25443"), Info.jAccountInfo.m_strNick);

                JDRChatClient.single.TroopEnter_REQ(accountIds, systemChatMessage, Info.jAccountInfo.m_nAccountUID);
            }

            return jEvt.m_eRetValue;
        }

        protected JError TroopFightAgree_S2C(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
           }

            return jEvt.m_eRetValue;
        }

        protected JError TroopFightRefuse_S2C(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
            }

            return jEvt.m_eRetValue;
        }

        protected JError TroopFightStart_S2C(JEvent jEvt)
        {
            // Recipients come from the local troop minus the local account; the fight start
            // carries the troop id, an empty message and false, and no response field is read.
            if (jEvt.IsOK())
            {
                TroopFightStart_S2C resp = new TroopFightStart_S2C();
                resp.Deserialize(jEvt.m_jBuff);

                long CaptionId = 0;
                List<long> accountIds = new List<long>();
                foreach (TroopMemberInfo memberInfo in Info.mySelfTroopInfo.list)
                {
                    if (memberInfo.AccountId != Info.jAccountInfo.m_nAccountUID)
                    {
                        accountIds.Add(memberInfo.AccountId);
                    }
                }
                string systemChatMessage = string.Empty;

                JDRChatClient.single.TroopStartFight_REQ(accountIds, Info.mySelfTroopInfo.TroopId, systemChatMessage,false);
            }
            else
            {
            }

            return jEvt.m_eRetValue;
        }
    }
}
