/*
 * Handles server acknowledgements for guild sign-in and gifts, tower and goddess dungeons,
 * exclusive weapons, outfits, daily tasks, hero stars and souls, equipment stars and gems. Most
 * handlers first check IsOK. They then read the payload either through chained Get calls or a
 * packet's Deserialize. They write the result into the shared Info state and refresh any UI page
 * whose static obj or Instance is present. Some handlers send follow-up requests: GuildList_REQ,
 * GetStrongestForce_REQ, and RequestGemInfo_REQ, which runs after the gem bag has been rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using FastBuf;
using JClass;
using JEvtSys;

using Proto;

namespace FenviDex
{
	partial class JNetClient : UtilSys.JEvtMapper
	{
        #region 工會簽到

        /// <summary>
        /// Reads six ints, and the Get chain must follow the server's write order exactly. It
        /// stores the sign state, donate points, guild points and cubic, and shows the contribution
        /// gained as a reward. It then refreshes the attend page, or opens it if it is closed.
        /// </summary>
        protected JError OnGuildSignOn_ACK(JEvent JEvt)
		{
            if (JEvt.IsOK())
            {
                int nUpdateSign = -1;
                int nSignMsg = -1;
                int nSignType = -1;
                int myguild_cubic = -1;
                int myguildDonate = -1;
                int myguildpoint = -1;
                GuildSign_Ack jRole = new GuildSign_Ack();
                // Each Get reads the next field from the event buffer, so reordering these calls
                // would shift every value into the wrong variable.
                JEvt.Read().Get(ref nUpdateSign).Get(ref nSignMsg).Get(ref nSignType).Get(ref myguild_cubic).Get(ref myguildDonate).Get(ref myguildpoint);
               
                // The gain must be taken before the stored donate points are overwritten two lines
                // below. For example, stored 120 and server 150 give a reward value of 30.
                int nChangeContriButioPoint = myguildDonate - Info.jAccountInfo.m_nUserDonatePoint;
                Info.myGuild.m_guildSignData.m_signMsg = nSignMsg;
                Info.myGuild.m_guildSignData.m_signType = nSignType;
                Info.jAccountInfo.m_nUserDonatePoint = myguildDonate;
                Info.myGuild.guildPt = myguildpoint;
                Info.jAccountInfo.m_nCubic  = myguild_cubic;
                JClass.JRewardInfo jRewardInfo = new JClass.JRewardInfo();
                jRewardInfo.m_byRewardType = (byte)JRewardType.TypeGuildContribution;
                jRewardInfo.m_nRewardValue = nChangeContriButioPoint;
                jRewardInfo.m_sRewardID = (short)-1;
                // The reward popup is added first, and only then is PageMultipleReward.obj used to
                // fill in the reward.
                PageMgr.Add("PopupMultipleReward");
                PageMultipleReward.obj.SetReward(jRewardInfo);
                // The attend page is refreshed in place when it is already open. Otherwise it is
                // opened through PageMgr and initialised, so it always shows the new sign state.
                if (PageGuildAttend.obj)
                {
                    PageGuildAttend.obj.InitData();
                }
                else
                {
                    PageGuildAttend jPage = (PageGuildAttend)PageMgr.Add("PopupGuildAttend");
                    jPage.InitData();
                }
            }

			return JEvt.m_eRetValue;
		}

        #endregion

        #region 簽到禮

        /// <summary>
        /// Reads a leading int, the award type, a drop and a money list, in that order. Money is
        /// credited whether or not a page is open. The attend page refresh and the reward popup
        /// happen only while the attend page exists.
        /// </summary>
        protected JError OnGuildAwardGift_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                int nReserved = -1;
                int nSignAwardType = -1;
                JDropInfo jDrop = new JDropInfo();
                List<JClass.JMoneyInfo> moneyInfoList = new List<JClass.JMoneyInfo>();

                JEvt.Read().Get(ref nReserved).Get(ref nSignAwardType).Get(ref jDrop).Get(ref moneyInfoList);

                Info.myGuild.m_guildSignData.m_signAwardType = nSignAwardType;
                Info.jAccountInfo.InsertMoney(moneyInfoList, true);
                if (PageGuildAttend.obj)
                {
                    PageGuildAttend.obj.InitData();
                    PageMgr.Add("PopupMultipleReward");
                    PageMultipleReward.obj.SetReward(jDrop, moneyInfoList, false, -1, 0, string.Empty);
                }
            }

            return JEvt.m_eRetValue;
        }
        #endregion

        #region 任命副會長回應
        /// <summary>
        /// Defaults stand for fields the payload does not overwrite. The local grade and the guild
        /// list refresh only happen while the guild info page is open, and grade is narrowed to a
        /// byte.
        /// </summary>
        protected JError OnGuildUpVoiceChairman_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                int uid = -1;
                int type = 1;
                int grade = 0;
                
                JEvt.Read().Get(ref uid).Get(ref type).Get(ref grade);
                if (null != PageGuildInfo.obj)
                {
                    JGuildUserInfo targetInfo = null;
                    // If the uid is not in the cached member dictionary, no grade is stored, but
                    // the guild list is still requested again.
                    if (Info.myGuild.m_infoGuild.m_dictGuildUserInfo.TryGetValue(uid, out targetInfo))
                    {
                        targetInfo.m_byGrade = (byte)grade;
                    }
                    // Asks the server for the guild list again so the page receives fresh member
                    // data after the appointment.
                    Obj.GuildList_REQ();
                }
            }
            return JEvt.m_eRetValue;
        }
        #endregion default

        #region 查看工會成員狀態
        protected JError OnGuildGetUserDetail_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                int nTargetUID = -1;
                string userIntro = string.Empty;
                int titleId = -1;
                int position = -1;
                int status = -1;
                // Reads the member detail fields in the server's order. The values stay local to
                // this method and are not stored in Info.
                JEvt.Read().Get(ref nTargetUID).Get(ref userIntro).Get(ref titleId).Get(ref position).Get(ref status);
            }
            return JEvt.m_eRetValue;
        }
        #endregion

        #region 公會留言功能

        /// <summary>
        /// Deserializes the guild operation messages from the raw buffer. They are handed to the
        /// guild info page only while it is open, and otherwise they are not stored.
        /// </summary>
        protected JError OnGuildGetOptMsg_S2C(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GuildGetOptMsg_S2C jPacket = new GuildGetOptMsg_S2C();

                jPacket.Deserialize(jEvt.m_jBuff);
                if (PageGuildInfo.obj != null)
                {
                    PageGuildInfo.obj.SetGuildActionList(jPacket.OptMsgs);
                }
            }
            return jEvt.m_eRetValue;
        }

        #endregion

        #region 锁妖塔副本
        /// <summary>
        /// Starts a boss battle for the demon tower. The start packet is deserialized from
        /// jEvt.Read() and passed whole to Info.StartBattle with PartyType.BattleBoss.
        /// </summary>
        protected JError OnDunDevilStart_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                // The item and gold put counters are zeroed before the battle starts, so totals
                // from a previous run do not carry into this one.
                World.totalItemPut = 0;
                World.totalGoldPut = 0;
                DunEvilStart_Ack jTeamLevelList = new DunEvilStart_Ack();
                jTeamLevelList.Deserialize(jEvt.Read());
                Info.StartBattle(PartyType.BattleBoss, jTeamLevelList);
            }

            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// Reports the finish to the running World if one exists. It then adds each dropped item to
        /// the account and opens the result popup with the drops and maxProcess.
        /// </summary>
        protected JError OnDunDevilFinish_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                if (World.single != null)
                {
                    World.single.ReportFinishResult(true);
                }
                DunEvilFinish_Ack ack = new DunEvilFinish_Ack();
                ack.Deserialize(jEvt.m_jBuff);

                foreach (JDropInfo one in ack.resultDropInfos)
                {
                    Info.jAccountInfo.InsertItem(one);
                }

                PageActiveGodnessResult co = (PageActiveGodnessResult)PageMgr.Add("PopupActiveGodnessResult");
                co.GodnessLastPoint = ack.maxProcess;
                // This path passes no money lists to the result page, while the goddess finish
                // handler passes ack.MoneyInfo.
                co.OpenPage(ack.resultDropInfos, PartyType.BattleBoss, null);

            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// Records the dungeon id, narrowed to short, as the current selection before starting a
        /// BattleMonster battle with the same packet.
        /// </summary>
        protected JError OnDunGoddessStart_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                World.totalItemPut = 0;
                World.totalGoldPut = 0;
                LJGuardianGoddessStart_Ack ack = new LJGuardianGoddessStart_Ack();
                ack.Deserialize(jEvt.m_jBuff);
                Info.curSelectedDunID = (short)ack.DunId;
                Info.StartBattle(PartyType.BattleMonster, ack);
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// Applies goddess dungeon rewards. Items go in one drop at a time. Each money list is
        /// inserted and then, in a second pass over the same lists, passed to ProcessAccountExp.
        /// The result popup then gets the drops together with the money lists.
        /// </summary>
        protected JError OnDunGoddessFinish_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                if (World.single != null)
                {
                    World.single.ReportFinishResult(true);
                }

                LJGuardianGoddessFinish_Ack ack = new LJGuardianGoddessFinish_Ack();
                ack.Deserialize(jEvt.m_jBuff);

                foreach (JDropInfo one in ack.DropInfo)
                {
                    Info.jAccountInfo.InsertItem(one);
                }

                foreach (List<JClass.JMoneyInfo> oneDropInfo in ack.MoneyInfo)
                {
                    Info.jAccountInfo.InsertMoney(oneDropInfo, false);
                }

                // This second loop runs after every money list has been inserted, so
                // ProcessAccountExp sees the account with all currency already applied.
                for (int i = 0; i < ack.MoneyInfo.Count; i++)
                {
                    CommonFun.ProcessAccountExp(ack.MoneyInfo[i]);
                }

                PageActiveGodnessResult co = (PageActiveGodnessResult)PageMgr.Add("PopupActiveGodnessResult");
                co.GodnessLastPoint = ack.maxProcess;
                co.OpenPage(ack.DropInfo, PartyType.BattleMonster, ack.MoneyInfo);
            }
            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// On success, shows a confirm box built from the string key UI1083. The payload is not
        /// read.
        /// </summary>
        protected JError OnDunGoddessUpHard_Ack(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                PageMsgBox jMBox = PageMgr.AddMsgBox();
                jMBox.SetConfirm("UI1083", string.Empty, false);
            }
            return jEvt.m_eRetValue;
        }
        protected JError OnDunEvilRankList_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                DunEvilRankList_Ack jRankList = new DunEvilRankList_Ack();
                jRankList.Deserialize(jEvt.m_jBuff);
                // Forwards the deserialized rank list straight to the rank reward page through its
                // static Obj.
                PageActiveBossRankReward.Obj.SetActRankInfo(jRankList.RabkList);
            }
            return jEvt.m_eRetValue;
        }
        //鎖妖塔傷害排行榜
        protected JError OnDunEvilHarmRankList_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                DunEvilInfo_S2C jRankList = new DunEvilInfo_S2C();
                jRankList.Deserialize(jEvt.m_jBuff);

                // The harm ranking records are deserialized even when the page is closed, but they
                // are applied only if the page exists.
                if (null != PageActiveHarmRank.Obj)
                {
                    PageActiveHarmRank.Obj.SetCardsInfo(jRankList.recordList);
                }
            }
            return jEvt.m_eRetValue;
        }

        //获取鎖妖塔剩余时间

        protected JError OnDunEvilGetRemainSec_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                DunEvilGetRemainSec_S2C jRankList = new DunEvilGetRemainSec_S2C();
                jRankList.Deserialize(jEvt.m_jBuff);
                // PageMgr.Add returns the page object, which is cast to Component so the
                // PageActiveBossChallenge script can be fetched with GetComponent. It is opened
                // with the remaining seconds and surplusNum.
                PageActiveBossChallenge value = ((Component)PageMgr.Add("PopupActiveBossChallenge")).GetComponent<PageActiveBossChallenge>();
                value.OpenPage(jRankList.RemainSec, jRankList.surplusNum);            
            }
            return jEvt.m_eRetValue;
        }

        #region 鎮妖塔(守護女神)
        /// <summary>
        /// Opens the team dungeon page with the goddess tower info, but only if that page already
        /// exists.
        /// </summary>
        protected JError OnGuardianGoddessInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                LJGuardianGoddessInfo jPacket = new LJGuardianGoddessInfo();
                jPacket.Deserialize(jEvt.m_jBuff);
                if (PageTeamDungeon.obj != null)
                {
                    PageTeamDungeon.obj.OpenPage(jPacket);
                }
            }
            return jEvt.m_eRetValue;
        }

        protected JError GetGodnessRankInfo_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                LJDunGoddessRankList_S2C jPacket = new LJDunGoddessRankList_S2C();
                jPacket.Deserialize(jEvt.m_jBuff);
                if (PageGodnessRank.obj != null)
                {
                    PageGodnessRank.obj.RefeshRankList(jPacket);
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// Credits the reward money and items before anything else. It then marks the reward as
        /// taken on the rank page when present and always shows the multiple-reward popup with the
        /// same drop and money.
        /// </summary>
        protected JError GetGodnessRankReward_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                LJDunGoddessGetReward_S2C jPacket = new LJDunGoddessGetReward_S2C();
                jPacket.Deserialize(jEvt.m_jBuff);
                // 处理道具
                Info.jAccountInfo.InsertMoney(jPacket.listResultMoneyInfo, true);
                Info.jAccountInfo.InsertItem(jPacket.jResultDropInfo);

                if (PageGodnessRank.obj != null)
                {
                    PageGodnessRank.obj.RefeshGetReward(true);
                }
                PageMgr.Add("PopupMultipleReward");
                PageMultipleReward.obj.SetReward(jPacket.jResultDropInfo, jPacket.listResultMoneyInfo, false, -1, 0, string.Empty); 
            }
            return jEvt.m_eRetValue;
        }
        #endregion
        #endregion

        #region 专属武具
        // 获取专属武器背包
        protected JError OnPersonalEquipBag_ACK(JEvent JEvt)
        {
            // Replaces the exclusive weapon bag contents with the server's bag through Init.
            if (JEvt.IsOK())
            {
                LJPersonalEquipBag_S2C jResponse = new LJPersonalEquipBag_S2C();
                jResponse.Deserialize(JEvt.m_jBuff);

                Info.jAccountInfo.m_jExclusiveBag.Init(jResponse.Bag);
                GameDebug.Log("OnPersonalEquipBag_ACK-------ok");
            }
            return JEvt.m_eRetValue;
        }


        // 使用或替换专属武器
        protected JError OnPersonalEquipExclusive_ACK(JEvent JEvt)
        {
            // Applies an equip or swap, where the packet carries the new id, the previous id and
            // the unit id. Battle score is read from the same unit info before and after
            // RefreshNewEquip, so the unit page can float the difference.
            if (JEvt.IsOK())
            {
                UsePersonalEquip_S2C resPacket = new UsePersonalEquip_S2C();
                resPacket.Deserialize(JEvt.m_jBuff);

                JClass.JUnitInfo beforeEqUnitInfo = Info.GetUnitInfoByID((short)resPacket.unitID);
                int unitScoreOld = Info.Dict.GetUnitBattleScore(beforeEqUnitInfo);

                Info.jAccountInfo.m_jExclusiveBag.RefreshNewEquip(resPacket.id, resPacket.oldId, resPacket.unitID);

                int unitScoreNew = Info.Dict.GetUnitBattleScore(beforeEqUnitInfo);

                // The unit id is converted to the server unit UID, which the hero page and the
                // fight-team comparison below both use.
                long serverUnitUID = CommonFun.GetUnitUIDByUnitId(resPacket.unitID);
                if (PageExclusiveWeaponBag.obj != null)
                {
                    // When the exclusive weapon bag page is open, the top page is removed so the
                    // player returns to what was under it.
                    PageMgr.RemoveTop();
                }

                if (PageUnitInfo.obj != null)
                {
                    PageUnitInfo.OpenHeroPageByTab(serverUnitUID, resPacket.id, 4); //专属武器是装备头上第五栏位置
                    PageUnitInfo.obj.FloatFightPower(unitScoreOld, unitScoreNew);
                }


                if (PageAllItemBag.obj!=null)
                {
                    if (PageUnitInfo.obj == null) PageUnitInfo.OpenHeroPageByTab(serverUnitUID, resPacket.id, 4); //没有打开的话 这里打开 免得穿戴没有显示
                    PageAllItemBag.obj.InitData(PageAllItemBag.EBagTabType.eAll);
                    // After refreshing the full bag view, that bag page is removed through
                    // RemoveTop, passing the page itself.
                    PageMgr.RemoveTop(PageAllItemBag.obj);
                }


                // Only the first slot of RealyFightTeam is compared, so changes on other team
                // members do not touch the gate scene.
                if (serverUnitUID == Info.jAccountInfo.RealyFightTeam[0])//出战英雄更换专属武器时，要修改主角武器
                {
                    if (PageGate.obj != null) PageGate.obj.ChangeCityPalyerWeapon();
                }
            }
            return JEvt.m_eRetValue;
        }

        // 出售专属武器
        protected JError OnSellExclusiveEquip_ACK(JEvent JEvt)
        {
            // Removes the sold ids from the exclusive bag and converts consumeInfo into a consume
            // item to set the exclusive gold total. It then refreshes the open bag pages and
            // announces ChangeNum through the UI25846 message.
            if (JEvt.IsOK())
            {
                SellPersonalEquip_S2C resPacket = new SellPersonalEquip_S2C();
                resPacket.Deserialize(JEvt.m_jBuff);

                Info.jAccountInfo.m_jExclusiveBag.RemoveEquips(resPacket.ids);

                JClass.JConsumeItemInfo bageItem = global::ConfigMgrHelper.BageItemDetailToJconsumeItemInfo(resPacket.consumeInfo);
                Info.jAccountInfo.SetExclusiveGoldTotal(bageItem);

                if (PageExclusiveWeaponBag.obj != null)
                {
                    PageExclusiveWeaponBag.obj.Refresh();
                }

                if (PageAllItemBag.obj != null)
                {
                    PageAllItemBag.obj.InitData(PageAllItemBag.obj.GetTabType());
                }

                // Setting the rebuild tab while it is already the current tab makes the main popup
                // redraw it with the new totals. Other tabs are left alone.
                if (PopupExclusiveWeaponMain.Obj != null && PopupExclusiveWeaponMain.Obj.curTabType == PopupExclusiveWeaponMain.TabToggleType.TypeReBuild)
                {
                    PopupExclusiveWeaponMain.Obj.SetTabToggleType(PopupExclusiveWeaponMain.TabToggleType.TypeReBuild);
                }
                PageMgr.AddSystemMessage(STR.Get("UI25846", resPacket.consumeInfo.ChangeNum.ToString()), string.Empty, string.Empty, string.Empty);
            }
            return JEvt.m_eRetValue;
        }

        // 强化专属武器
        protected JError OnUpdateExclusiveWeapon_ACK(JEvent JEvt)
        {
            return JEvt.m_eRetValue;
        }
        // 取下专属武器
        protected JError UnUsePersonalEquip_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
            }
            return JEvt.m_eRetValue;
        }
        #endregion

        #region 混沌天工錘
        //回应客户端重铸
        protected JError BuildPersonalEquip_ACK(JEvent JEvt)
        {
            // Forwards the rebuild result to the exclusive weapon main popup through its static
            // Obj. The following confirm, inherit and smelt handlers work the same way with their
            // own packets and update methods.
            if (JEvt.IsOK())
            {
                BuildPersonalEquip_S2C resPacket = new BuildPersonalEquip_S2C();
                resPacket.Deserialize(JEvt.m_jBuff);
                PopupExclusiveWeaponMain.Obj.UpdateOnBuild_ACK(resPacket);
            }
            return JEvt.m_eRetValue;
        }

        //回应客户端重铸确定
        protected JError BuildPersonalEquipConfirm_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                BuildPersonalEquipConfirm_S2C resPacket = new BuildPersonalEquipConfirm_S2C();
                resPacket.Deserialize(JEvt.m_jBuff);
                PopupExclusiveWeaponMain.Obj.UpdateBuildPersonalEquipConfirm_ACK(resPacket);
            }
            return JEvt.m_eRetValue;
        }


        //回应客户端传承
        protected JError InheritagePersonalEquip_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                InheritPersonalEquip_S2C resPacket = new InheritPersonalEquip_S2C();
                resPacket.Deserialize(JEvt.m_jBuff);
                PopupExclusiveWeaponMain.Obj.UpdateOnInheritage_ACK(resPacket);
            }
            return JEvt.m_eRetValue;
        }


        //回应客户端洗练萃取
        protected JError SmeltPersonalEquip_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                SmeltPersonalEquip_S2C resPacket = new SmeltPersonalEquip_S2C();
                resPacket.Deserialize(JEvt.m_jBuff);
                PopupExclusiveWeaponMain.Obj.UpdateOnSmelt_ACK(resPacket);
            }
            return JEvt.m_eRetValue;
        }

        //回应客户端进入天工锤页面
        protected JError LookUpPersonalEquip_ACK(JEvent JEvt)
        {
            // Adds the weapon info popup, then uses its static obj to show the looked-up equipment
            // on the TypePeRank effect panel.
            if (JEvt.IsOK())
            {
                LookupPersonalEquip_S2C resPacket = new LookupPersonalEquip_S2C();
                resPacket.Deserialize(JEvt.m_jBuff);


                PageMgr.Add("PopupPersonalWeaponInfo");
                PopupPersonalWeaponInfo.obj.ShowEffectPanle(resPacket.Equip, PopupExclusiveWeaponMain.EffectPanelType.TypePeRank, false);
            }
            return JEvt.m_eRetValue;
        }
        #endregion

        #region 服饰

        /// <summary>
        /// Info.EquipsInfo is pointed at the deserialized list, replacing any previous list. The
        /// equipment page, if open, rebuilds from it.
        /// </summary>
        protected JError OnGetEquipList_Ack(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GetEquipList_S2C jUseEquip = new GetEquipList_S2C();
                jUseEquip.Deserialize(jEvt.m_jBuff);
                Info.EquipsInfo = jUseEquip.list;

                if (PageEquipment.Instance != null)
                {
                    PageEquipment.Instance.InitEquipData();
                }


                GameDebug.Log("OnGetEquipList_Ack----------ok");
            }
            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// Each entry applies only when its result equals this event's return value. Gold is
        /// reduced by that entry's CostGold, and the level is updated in Info and the open pages.
        /// An Account_NO_Lord entry only sets a flag, so the gold-short popup appears at most once.
        /// For example, two matching entries and one Account_NO_Lord entry give two upgrades, both
        /// costs deducted and one popup.
        /// </summary>
        protected JError OnEquipLvUp_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                EquipLvUp_S2C jLvUp = new EquipLvUp_S2C();
                jLvUp.Deserialize(jEvt.m_jBuff);
                bool IsGetGoldNotEnough = false;
                foreach (EquipCurInfo one in jLvUp.list)
                {

                    if (one.result == (int)jEvt.m_eRetValue)
                    {
                        Info.jAccountInfo.m_nGold -= one.CostGold;
                        Info.UpdateEquipLvUpInfo(one.EquipId, one.CurEquIpLv);
                        if (PageEquipment.Instance != null)
                        {
                            PageEquipment.Instance.UpdateLvUpEquip(one.EquipId, one.CurEquIpLv);
                            PageEquipment.Instance.ShowCostGold();
                        }


                        if (PageEquipmentLevUp.Instance != null)
                        {
                            PageEquipmentLevUp.Instance.UpdateLvUpEquip(one.EquipId, one.CurEquIpLv);
                        }

                    }
                    else if (one.result == (int)JErrorCode.Account_NO_Lord)
                    {
                        IsGetGoldNotEnough = true;
                    }
                }
                if (IsGetGoldNotEnough)
                {
                    PageMgr.AddNotEnoughGold();
                }
                // The strongest-force request is sent after every level-up reply, whether or not
                // any entry applied.
                GetStrongestForce_REQ();
            }
            return jEvt.m_eRetValue;
        }
        /// <summary>
        /// Converts the returned bag items and copies their counts onto matching consume items
        /// already held. It then subtracts CostGold and stores the refine quality and last refine
        /// in Info and the equipment page.
        /// </summary>
        protected JError OnEquipRefine_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                EquipRefine_S2C jRefine = new EquipRefine_S2C();
                jRefine.Deserialize(jEvt.m_jBuff);
                List<JConsumeItemInfo> temp = new List<JConsumeItemInfo>();
                foreach (BagItemDetail one in jRefine.resultItemList)
                {
                    JClass.JConsumeItemInfo bageItem = global::ConfigMgrHelper.BageItemDetailToJconsumeItemInfo(one);
                    temp.Add(bageItem);
                }
                foreach (JConsumeItemInfo one in temp)
                {
                    JConsumeItemInfo temp2 = null;

                    // Only items already in the account dictionary are updated. A returned UID
                    // with no entry is not added.
                    if (Info.jAccountInfo.m_dictComsumeItem.TryGetValue(one.m_nConsumeItemUID, out temp2))
                    {
                        temp2.m_nConsumeItemCnt = one.m_nConsumeItemCnt;

                    }
                }
                Info.jAccountInfo.m_nGold -= jRefine.CostGold;
                Info.UpdateEquipRefineInfo(jRefine.EquipId, jRefine.resultQuality, jRefine.lastRefine);
                if (PageEquipment.Instance != null)
                {
                    PageEquipment.Instance.UpdateRefineEquip(jRefine.EquipId, jRefine.resultQuality, jRefine.lastRefine);
                }
                // Refining changes the equipment, so the strongest-force value is requested again
                // afterwards.
                GetStrongestForce_REQ();
            }
            return jEvt.m_eRetValue;
        }

        #endregion

        #region 命格系统
        protected JError OnHeroGetDestiniyInfo_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                HeroGetDestiniyInfo_S2C jPacket = new HeroGetDestiniyInfo_S2C();
                jPacket.Deserialize(JEvt.m_jBuff);             
            }
            return JEvt.m_eRetValue;
        }

        protected JError OnHeroDestiniyUpLevel_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                HeroDestiniyUpLevel_S2C jPacket = new HeroDestiniyUpLevel_S2C();
                jPacket.Deserialize(JEvt.m_jBuff);
                // The top page is closed before the level-up currency is set from MoneyType and
                // CurrentNum.
                PageMgr.RemoveTop();
                Info.jAccountInfo.InsertMoney((byte)jPacket.MoneyType, jPacket.CurrentNum, false);
            }
            return JEvt.m_eRetValue;
        }

        protected JError OnHeroDestiniyActivation_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                HeroDestiniyActivation_S2C jPacket = new HeroDestiniyActivation_S2C();
                jPacket.Deserialize(JEvt.m_jBuff);
            }
            return JEvt.m_eRetValue;
        }
        #endregion defalut

        #region 每日任務
        /// <summary>
        /// Active points and claimed rewards are initialised before the task list is refreshed. The
        /// daily task page then redraws from Info.jDailyTaskInfo.
        /// </summary>
        protected JError OnDailyTaskGetInfo_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                DailyTaskGetInfo_S2C jPacket = new DailyTaskGetInfo_S2C();
                jPacket.Deserialize(JEvt.m_jBuff);

                // 刷活跃
                Info.jDailyTaskInfo.InitTaskActiveReward(jPacket.CurrentActivePoint, jPacket.AlreadyAwardList);
                // 刷列表
                Info.jDailyTaskInfo.RefTaskList(jPacket.TaskInfos);
                if (PageDailyTask.obj)
                    PageDailyTask.obj.SetDailyTaskInfo();
            }
            return JEvt.m_eRetValue;
        }

        /// <summary>
        /// Marks the award index on the daily task page if open. It then credits the money and
        /// items and shows them in the multiple-reward popup.
        /// </summary>
        protected JError OnDailyTaskGetAward_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                DailyTaskGetAward_S2C jPacket = new DailyTaskGetAward_S2C();
                jPacket.Deserialize(JEvt.m_jBuff);

                if (PageDailyTask.obj)
                {
                    PageDailyTask.obj.RefreshDrawReward(jPacket.AwardIndex);
                }

                // 获得物品
                JDropInfo jDropInfo = jPacket.DropInfo;
                List<global::JClass.JMoneyInfo> jMoneyInfo = jPacket.MoneyInfos;
                Info.jAccountInfo.InsertMoney(jMoneyInfo, true);
                Info.jAccountInfo.InsertItem(jDropInfo);

                PageMgr.Add("PopupMultipleReward");
                PageMultipleReward.obj.SetReward(jDropInfo, jMoneyInfo, false, -1, 0, string.Empty);  
            }
            return JEvt.m_eRetValue;
        }
        #endregion 
     
        #region 武將升星
        /// <summary>
        /// Sets gold to the server's current amount and inserts the unit pieces. It then checks
        /// that the currently viewed unit is the promoted hero before storing the new star grade.
        /// </summary>
        protected JError OnUnitPromotion_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                HeroUpStar_S2C jPromotion = new HeroUpStar_S2C();
                jPromotion.Deserialize(JEvt.m_jBuff);
                Info.jAccountInfo.InsertMoney((byte)JMoneyType.Gold, jPromotion.CurrentGoldNum, false);
                Info.jAccountInfo.InsertItem(jPromotion.UnitPieceInfo, true);
                JClass.JUnitInfo unitInfo = Info.GetUnitInfo(Info.curSelViewUnitUID, false);
                Unit_config TableUnit = ConfigMgrHelper.GetUnitOrMonsterInfo((short)unitInfo.m_sUnitID);
                // On a mismatch the method returns eFRET_InvalidArgument. By then gold and pieces
                // have already been updated, but the star grade has not. For example, a viewed
                // unit 101 with a reply for 205 changes nothing about stars.
                if ((short)unitInfo.m_sUnitID != jPromotion.HeroId)
                {
                    return JError.eFRET_InvalidArgument;
                }
                unitInfo.m_byUnitGrade = new UtilSys.JByte((byte)jPromotion.HeroStar);
            }
            return JEvt.m_eRetValue;
        }
        #endregion

        #region 武魂轉換
        protected JError OnUnitSoulExchange_ACK(JEvent JEvt)
        {
            if (JEvt.IsOK())
            {
                HeroSoulExchange_S2C jExchange = new HeroSoulExchange_S2C();
                jExchange.Deserialize(JEvt.m_jBuff);
                // Takes the first row of the static var config list, so that list must hold at
                // least one row. Its HeroSoulId identifies the hero soul item.
                static_var_config var_config = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
                Dictionary<long,JClass.JConsumeItemInfo>.Enumerator eor = Info.jAccountInfo.m_dictComsumeItem.GetEnumerator();
                // Walks every consume item and skips those without a ConsumeItem config. Any item
                // whose id matches HeroSoulId gets the server's HeroSoul.Num as its count.
                while(eor.MoveNext())
                {
                    ConsumeItem_config ItemTable = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(eor.Current.Value.m_sConsumeItemID);
                    if(ItemTable == null)
                    {
                        continue;
                    }
                    if(eor.Current.Value.m_sConsumeItemID == var_config.HeroSoulId)
                    {                     
                        eor.Current.Value.m_nConsumeItemCnt = jExchange.HeroSoul.Num; 
                    }
                    
                }
                // After the soul count is set, the hero piece info is inserted and a system
                // message is shown.
                Info.jAccountInfo.InsertItem(jExchange.HeroPieceInfo ,true);//插入万用将魂碎片
                PageMgr.AddSystemMessage(STR.Get("UI21659"), string.Empty, string.Empty, string.Empty);
            }
            return JEvt.m_eRetValue;
        }
        #endregion

        #region 寶物合成
        /// <summary>
        /// Info.StarsInfos is replaced by the server's list, and the equipment page rebuilds its
        /// star view if open.
        /// </summary>
        protected JError OnGetEquipStarsInfo_ACK(JEvent JEvt)
        {
            if(JEvt.IsOK())
            {
                EquipStarsInfo_S2C jInfo = new EquipStarsInfo_S2C();
                jInfo.Deserialize(JEvt.m_jBuff);
                Info.StarsInfos = jInfo.infos;
                if(PageEquipment.Instance != null)
                {
                    PageEquipment.Instance.InitStars();
                }
            }
            return JEvt.m_eRetValue;
        }
        
        /// <summary>
        /// Sets the count of every held consume item whose id equals consumeId to totalItemCnt. It
        /// then updates the id of the first star status matching both type and starLineType.
        /// </summary>
        protected JError OnUpEquipStars_ACK(JEvent JEvt)
        {
            if(JEvt.IsOK())
            {
                EquipStarsUp_S2C jUp = new EquipStarsUp_S2C();
                jUp.Deserialize(JEvt.m_jBuff);
                foreach (JConsumeItemInfo item in Info.jAccountInfo.m_dictComsumeItem.Values)
                {
                    if (item.m_sConsumeItemID == jUp.consumeId)
                    {
                        item.m_nConsumeItemCnt = jUp.totalItemCnt;
                    }
                }
                foreach(EquipStarsStatus one in Info.StarsInfos)
                {
                    if(one.type == jUp.star.type && one.starLineType == jUp.star.starLineType)
                    {
                        one.id = jUp.star.id;
                        // The loop stops at the first match, so only one status entry per type and
                        // line pair is changed.
                        break;
                    }
                }
                if(PageEquipment.Instance)
                {
                    PageEquipment.Instance.UpdateCurStar(jUp.star);
                }
                GetStrongestForce_REQ();
            }
            return JEvt.m_eRetValue;
        }
        
        /// <summary>
        /// Applies the spent currency, then copies id and breakValue onto the first star status
        /// matching type and starLineType. After that it refreshes the break line and requests the
        /// strongest force.
        /// </summary>
        protected JError OnBreakEquipStars_ACK(JEvent JEvt)
        {
            if(JEvt.IsOK())
            {
                EquipStarBreak_S2C jBreak = new EquipStarBreak_S2C();
                jBreak.Deserialize(JEvt.m_jBuff);
                Info.jAccountInfo.InsertMoney(jBreak.consumeInfo, false);
                foreach(EquipStarsStatus one in Info.StarsInfos)
                {
                    if(one.type == jBreak.star.type && one.starLineType == jBreak.star.starLineType)
                    {
                        one.id = jBreak.star.id;
                        one.breakValue = jBreak.star.breakValue;
                        break;
                    }
                }
                if(PageEquipment.Instance != null)
                {
                    PageEquipment.Instance.UpdateCurBreakLine(jBreak.star);
                }
                GetStrongestForce_REQ();
            }
            return JEvt.m_eRetValue;
        }
        #endregion

        # region 宝珠子系统
        /// <summary>
        /// Rebuilds the gem bag only when the packet carries a list. A null list leaves the current
        /// bag untouched. Gems whose config id has no Gem config are skipped.
        /// </summary>
        protected JError OnGemBagInfoGet_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GemstoneGetBagDetail_S2C jPacket = new GemstoneGetBagDetail_S2C();
                jPacket.Deserialize(jEvt.m_jBuff);

                if (null != jPacket.GemstoneBagInfos)
                {
                    Info.jNewUnitEquipItem.UnitEquipItemsInBag.Clear();
                    foreach (LJGemstoneInfo jGemInfo in jPacket.GemstoneBagInfos)
                    {
                        Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(jGemInfo.ConfigId);
                        if (null != gemConfig)
                        {
                            // The bag item takes its id, level and type from Gem_config, and its
                            // additional attributes and sale cooldown from the server.
                            UnitEquipItem tempEquipItem = new UnitEquipItem(jGemInfo.Id, (short)gemConfig.GemID, jGemInfo.SaleCoolTime, ConfigMgrHelper.GetGemsMainPropertyToList(gemConfig.GemID), jGemInfo.AttrInfos, (UnitEquipItemType)gemConfig.GemType, (short)gemConfig.GemLv);
                            Info.jNewUnitEquipItem.UnitEquipItemsInBag.Add(tempEquipItem);
                        }
                    }
                }
                // The equipped-gem request is sent after the bag is rebuilt, even when the bag
                // list was null.
                Obj.RequestGemInfo_REQ();
            }

            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// Clears and rebuilds the gems equipped on units from GemstoneDic when it is present.
        /// </summary>
        protected JError OnGemInfoGet_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GemstoneGetInfos_S2C jPacket = new GemstoneGetInfos_S2C();
                jPacket.Deserialize(jEvt.m_jBuff);
                if (null != jPacket.GemstoneDic)
                {
                    Info.jNewUnitEquipItem.AllUnitEquipedItems.Clear();
                    foreach (KeyValuePair<short, LJGemstoneInfo> jInfo_kvp in jPacket.GemstoneDic)
                    {
                        Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(jInfo_kvp.Value.ConfigId);
                        if (null != gemConfig)
                        { 
                           UnitEquipItem tempInfo = new UnitEquipItem();
                           tempInfo.UnioId = jInfo_kvp.Value.Id;
                           tempInfo.ConfigId = (short)jInfo_kvp.Value.ConfigId;
                           tempInfo.BaseAttr = ConfigMgrHelper.GetGemsMainPropertyToList(tempInfo.ConfigId);
                           tempInfo.AdditionAttr = jInfo_kvp.Value.AttrInfos;
                           tempInfo.CdTime = jInfo_kvp.Value.SaleCoolTime;
                           tempInfo.EquipType  = (UnitEquipItemType)gemConfig.GemType;
                           tempInfo.Lv = (short)gemConfig.GemLv;
                           // The dictionary key packs two values. Key / 100 and Key % 100 become
                           // the first two arguments of AddEquipItemOnUnit; for example, 1203
                           // gives 12 and 3.
                           Info.jNewUnitEquipItem.AddEquipItemOnUnit((short)(jInfo_kvp.Key / 100), (short)(jInfo_kvp.Key % 100), tempInfo);
                        }
                    }
                }
            }
            return jEvt.m_eRetValue;
        }

        /// <summary>
        /// Tells the unit page about the inlay or replace, then checks whether the affected unit is
        /// the first fight-team member and refreshes the full bag view.
        /// </summary>
        protected JError OnGemEquipDone_ACK(JEvent jEvt)
        {
            if (jEvt.IsOK())
            {
                GemstoneInlayOrReplace_S2C jPacket = new GemstoneInlayOrReplace_S2C();
                jPacket.Deserialize(jEvt.m_jBuff);

                if (null != PageUnitInfo.obj)
                {
                    PageUnitInfo.obj.ImplantEquipSucced(jPacket.LocationId, jPacket.GemstoneId, jPacket.ReplaceId);
                }

                long teammateUid = Info.jAccountInfo.FightTeams[0];
                // LocationId uses the same packing as the equipped gem keys, so dividing by 100
                // gives the unit id. For example, 1203 gives unit 12.
                int unitId = jPacket.LocationId / 100;
                long toChangeUnitUid = Info.GetUnitInfoByID((short)unitId).m_nUnitUID;

                // The gate head info is refreshed only when the changed unit is the first member
                // of FightTeams.
                if (teammateUid == toChangeUnitUid)
                {
                    if (null != PageGate.obj)
                    {
                        PageGate.obj.ChangePlayerHeadInfo();
                    }
                }

                if (null != PageAllItemBag.obj)
                {
                    PageAllItemBag.obj.InitData(PageAllItemBag.EBagTabType.eAll);
                }
            }
            return jEvt.m_eRetValue;
        }
        #endregion
    }
}
