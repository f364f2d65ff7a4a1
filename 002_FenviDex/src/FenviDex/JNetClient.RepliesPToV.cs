/*
 * Applies server replies to client state for the account, shop, quest, sweep, guild dungeon, team
 * boss and unit features. Each JProtoAttr handler receives a JEvent and reads its payload only
 * when IsOK() holds. The payload is read either with chained Read().Get calls in a fixed field
 * order or by deserializing a generated S2C message. The handler then writes the result into the
 * shared Info and Info.jAccountInfo state and refreshes whichever pages have a live static obj.
 * Some handlers send a follow-up request, such as QuestList_REQ, ShopList_REQ, GuildMapGetInfo_REQ
 * or RequestUnitExploreList, so one reply leads to a fresh list. Each handler returns
 * jEvt.m_eRetValue whether or not the payload was applied, and both sweep replies funnel into
 * SweepFinish.
 */
namespace FenviDex 
{
	using System;
	using System.Linq;
	using UnityEngine;
	using UtilSys;
	using System.Collections.Generic;
	using JEvtSys;
	using JDict;
	using FastBuf;

	partial class JNetClient : JEvtMapper
	{
		//--------------------------------------------------------------------------------------------
		[JProtoAttr(typeof(PostListReceipt_ACK))]
		protected JError OnPostListReceipt_ACK( JEvent jEvt )
		{
			// On a failed reply nothing is read from the buffer, and the server's error code is
			// passed straight back.
			if (jEvt.IsOK()) {
				JDropInfo jDropInfo = new JDropInfo();
				List<JClass.JMoneyInfo> listMoney = new List<JClass.JMoneyInfo>();
				// The Get chain must follow the server's write order, drop info first and then the
				// money list; reordering the calls would misread every later field.
				jEvt.Read().Get(ref jDropInfo).Get(ref listMoney);

				// ProcessAccountExp is given the money list before InsertMoney stores it, and
				// OnQuestReward_ACK keeps the same order.
				CommonFun.ProcessAccountExp(listMoney);
				Info.jAccountInfo.InsertMoney(listMoney);
				Info.jAccountInfo.InsertItem(jDropInfo);

				// MultipleRewardUI
				PageMgr.Add("PopupMultipleReward");
				// The popup is filled with the same drop and money objects that were just inserted
				// into the account.
				PageMultipleReward.obj.SetReward(jDropInfo, listMoney);

				if (PageFriend.obj != null)
					PageFriend.obj.ReceiveItem();

				//update teambadge
				if (PageGuildInfo.obj)
					PageGuildInfo.obj.RefreshPoint();

				if(PageShop.obj)
					PageShop.obj.RefreshMoney();
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(MailDelete_S2C))]
		protected JError OnMailDelete_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				MailDelete_S2C msg = new MailDelete_S2C();
				msg.Deserialize(jEvt.m_jBuff);
				
				// The confirmation is shown by string key, and the friend page is then refreshed
				// with the same ReceiveItem call used after collecting post rewards.
				PageMgr.AddSystemMessage("UI21693", string.Empty, string.Empty, string.Empty);
				
				if(PageFriend.obj != null)
					PageFriend.obj.ReceiveItem();
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(PremDimPullList_ACK))]
		protected JError OnPremDimPullList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				short sSelectIndex = -1;
				List<short> listIndex = new List<short>();
				bool bLatest = false;
				int nPremDimPullCount = 0;
				// bLatest has to be read even though only the other three values are passed on,
				// because nPremDimPullCount follows it in the buffer.
				jEvt.Read().Get(ref sSelectIndex).Get(ref listIndex).Get(ref bLatest).Get(ref nPremDimPullCount);

				if (PageDimension.obj == null)
					PageMgr.Add("PopupDimension");
				// SetPremUnit is called on the type rather than on obj, so the call itself does
				// not need the page instance that PageMgr.Add was just asked to create.
				PageDimension.SetPremUnit(sSelectIndex, listIndex, nPremDimPullCount);
			}
			return jEvt.m_eRetValue;
		}

		
		[JProtoAttr(typeof(DimensionBroadcastList_ACK))]
		protected JError OnDimensionBroadcastList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				// The broadcast payload is decoded as DimensionPullInfos_S2C, and its Infos are
				// applied only if the dimension page is open; otherwise they are dropped.
				DimensionPullInfos_S2C msg = new DimensionPullInfos_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				if (PageDimension.obj != null)
					PageDimension.obj.SetBroadcastInfo(msg.Infos);
			}
			return jEvt.m_eRetValue;
		}
			
		[JProtoAttr( typeof( QuestList_ACK ) )]
		protected JError OnQuestList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				QuestGetInfo_S2C msg = new QuestGetInfo_S2C();
				msg.Deserialize(jEvt.m_jBuff);
				// The last random quest id is kept per account with a default of -1. For example,
				// if the stored value is 12 and the reply carries 15, the flag is raised and 15 is
				// saved, and a later reply that still carries 15 changes nothing.
				int nSaveCurQuestId = PlayerSettingAccount.GetInt("save_questId", -1, true);
				if (nSaveCurQuestId != msg.RandomQuestInfo.QuestId)
				{
					TaskDataMgr.bOpenRandomQuestUI = true;
					PlayerSettingAccount.SetInt("save_questId", msg.RandomQuestInfo.QuestId, true);
				}
				// The main-line list is sorted in place first, so QuestMgr receives the already
				// sorted TaskInfos.
				TaskDataMgr.SortMainLineQuestList(msg.TaskInfos);
				QuestMgr.getInstance().SortList(msg.TaskInfos, msg.RandomQuestInfo);

				if (null != PageStoryQuestList.obj)
				{
					PageStoryQuestList.obj.SetList();
				}

				// This branch is entered only after OnQuestGuideFinish_ACK has copied a GuideType
				// of 4 into nQuestType and then requested this list.
				if (TaskDataMgr.nQuestType == 4)
				{
					// QuestGuide_S2C 는 QuestList_ACK 보다 빨리오는데.. 
					//				 QuestList_ACK 의 데이터를 받아 세팅 후 창을 오픈하기 때문에 타이밍의 문제가 발생한다. 
					if (TaskDataMgr.bDelayDrawReward)
						TaskDataMgr.bDelayDrawReward = false;
					else
					{
						// A reward is requested only when Step is ahead of RewardStep by more than
						// one. For example, Step 5 with RewardStep 3 requests step 4, while Step 4
						// with RewardStep 3 requests nothing.
						LJQuestInfo info = QuestMgr.getInstance().GetGuideQuestInfo(EQuestProgType.eQuest_Guide);
						if (info != null && info.Step - info.RewardStep > 1)
						{
							GetQuestReward_REQ(info.QuestId, info.RewardStep + 1, 1);
						}
					}											
					// Both guide values are cleared here, so the QuestList_REQ sent by the reward
					// reply does not enter this branch again.
					TaskDataMgr.nQuestType = 0;
					TaskDataMgr.nQuestGuideId = 0;	
				}

				if(PageMainUi.obj != null)
					PageMainUi.obj.ShowMainTaskPanelInfo();
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr( typeof( QuestReward_ACK ) )]
		protected JError OnQuestReward_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				QuestGetAward_S2C msg = new QuestGetAward_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				// 리워드 정보를 먼저 세팅함. (이팩트를 먼저 보여줄것이기 때문)
				RewardEffectUI.SetRewardInfo(msg.DropInfo, msg.MoneyInfos, msg.QuestId, (byte)msg.Step);
				// The reward effect data is captured first, and then exp, money and items are
				// applied in the same order as for post rewards.
				CommonFun.ProcessAccountExp(msg.MoneyInfos);
				Info.jAccountInfo.InsertMoney(msg.MoneyInfos, false);
				Info.jAccountInfo.InsertItem(msg.DropInfo);

				// The list is re-requested so OnQuestList_ACK re-sorts it with the reward step the
				// server just advanced.
				QuestList_REQ();
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr( typeof( QuestGuideFinish_ACK ) )]
		protected JError OnQuestGuideFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				QuestGuide_S2C msg = new QuestGuide_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				// 퀘스트 타입을 퀘스트 중이라고 바꿈.
				TaskDataMgr.nQuestGuideId = msg.GuideId;
				// These values must be set before QuestList_REQ, because the branch in
				// OnQuestList_ACK reads them when the list reply arrives.
				TaskDataMgr.nQuestType = msg.GuideType;

				// 가이드 완료시 퀘스트 창이 뜨에.;;
				QuestList_REQ();
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof (StoryChoose_S2C))]
		protected JError QuestStoryChoose_S2C(JEvent jEvt)
		{
			if(jEvt.IsOK())
			{
				StoryChoose_S2C msg = new StoryChoose_S2C();
				msg.Deserialize(jEvt.m_jBuff);				
			}

			return jEvt.m_eRetValue;
		}
					
		// 상점 구매 응답
		[JProtoAttr( typeof( ShopBuy_ACK ) )]
		protected JError OnShopBuy_ACK(JEvent jEvt)
		{
			if( jEvt.IsOK() )
			{		
				byte shopTabType = 0;
				int iProductUID = 0;
				int buyCount = 0;
				List<JClass.JMoneyInfo> listMoney = new List<JClass.JMoneyInfo>();	
				List<JClass.JMoneyInfo> listMemory = new List<JClass.JMoneyInfo>();
				JDropInfo jDropInfo = new JDropInfo();			

				// The read order is tab type, product uid, money list, drop info and then buy
				// count; buy count comes last even though it is declared earlier.
				jEvt.Read().Get(ref shopTabType).Get(ref iProductUID).Get(ref listMoney).Get(ref jDropInfo).Get(ref buyCount);

				// 그라데이션 스톤 정보 따로 설정 한다. 
				JClass.EMoneyType eMoneyType = JClass.EMoneyType.eNone;
				// The product's Count field is split on '|' and examined only when it has exactly
				// three parts. Part 1 becomes the money type, and money entries of that reward
				// type are copied into listMemory for the effect.
				Shop_config product = ConfigMgr.getInstance().getByEntry<Shop_config>(iProductUID);
				if (product != null)
				{
					string[] nCount = product.Count.Split('|');
					if (nCount.Count() == 3)
					{
						// Convert.ToInt16 throws a FormatException if part 1 is not numeric, and
						// that exception escapes this handler.
						eMoneyType = (JClass.EMoneyType)Convert.ToInt16(nCount[1]);
						listMemory.AddRange(listMoney.Where(jMoneyInfo => jMoneyInfo.m_byRewardType == (int)eMoneyType).ToList());

						// 그라데이션 스톤 구매시 리워드 이팩트 팝업으로 보여준다.
						if (int.Parse(nCount[1]) == 5)
						{
							// Part 0 is looked up as a consume item id. If that item's Type is 14,
							// which the inline note names as the gradation item type, the money
							// type becomes eGemstone.
							ConsumeItem_config consumeItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(int.Parse(nCount[0]));
							if (consumeItem != null)
							{
								if (consumeItem.Type == 14 /*Item_config.eTYPE.ITEM_CONSUME_GRADATION*/)
									eMoneyType = JClass.EMoneyType.eGemstone;
							}
						}
					}					
				}				

				Info.jAccountInfo.InsertMoney(listMoney);
				Info.jAccountInfo.InsertItem(jDropInfo);

                // eGemstone uses the drop-item effect built from jDropInfo alone. Any other
                // outcome, including a missing product or a Count without three parts (which
                // leaves eNone and an empty listMemory), goes through RewardEffectUI with quest id
                // -1 and step 0.
                if (eMoneyType == JClass.EMoneyType.eGemstone)
                {
                    PageMgr.obj.AddDropItemEffect(jDropInfo);
                }
				else
				{
					RewardEffectUI.SetRewardInfo(jDropInfo, listMemory, -1, (byte)0);
				}
					

				if( null != PageShop.obj)
				{
					// The byte tab type is cast to EShopType, so the page updates the buy count on
					// the tab the server names.
					PageShop.obj.UpdateBuyCount(( EShopType )shopTabType, iProductUID, buyCount);
					PageShop.obj.RefreshMoney();
				}
				else if (null != PageAdA_Shop.obj)
				{
					// The AdA shop is refreshed only when the main shop page is not open.
					PageAdA_Shop.obj.RefreshMoneyAndCost();
				}
			}

			return jEvt.m_eRetValue;
		}

		// 상점 리스트 접수 응답
		[JProtoAttr( typeof( ShopList_ACK ) )]
		protected JError OnShopList_ACK(JEvent jEvt)
		{
			if( jEvt.IsOK() )
			{				
				byte shopTabType = 0;
				int refreshCount = 0;
				int gemstoneRefreshCount = 0;
				Dictionary<int, JClass.JShopInfo> listShopInfo = new Dictionary<int, JClass.JShopInfo>();

				// The read order is tab type, the product dictionary, the refresh count and the
				// gemstone refresh count.
				jEvt.Read().Get(ref shopTabType).Get(ref listShopInfo).Get(ref refreshCount).Get(ref gemstoneRefreshCount);

				// The int refresh count is narrowed to a byte, so a value above 255 wraps; for
				// example, 300 is stored as 44.
				Info.SetShopRefreshCount(shopTabType, (byte)refreshCount);

				foreach(JClass.JShopInfo shopInfo in listShopInfo.Values)
				{
					string[] symbol;
					string[] reqSymbol;

					// 상품정보 스트링을 파싱한다
					symbol = shopInfo.m_byProductInfo.Split('|');
					// 재화정보 스트링을 파싱한다.
					reqSymbol = shopInfo.m_byReqInfo.Split('|');

					// Product strings are expected as id|type|count and cost strings as
					// type|value. For example, "1203|2|10" gives id 1203, type 2 and count 10; a
					// string with fewer parts throws IndexOutOfRangeException.
					shopInfo.m_sProductID = Convert.ToInt16(symbol[0]);
					shopInfo.m_byProductType = Convert.ToByte(symbol[1]);
					shopInfo.m_nProductCount = int.Parse(symbol[2]);
					shopInfo.m_byReqType = Convert.ToByte(reqSymbol[0]);
					shopInfo.m_nReqValue = int.Parse(reqSymbol[1]);

                    // Remaining stock is the limit minus the amount bought. For a limited product
                    // with limit 3 and 3 bought, remaining is 0 and m_bIsBuy becomes true;
                    // eNoLimit products always get false.
                    int remainCount = shopInfo.m_limitNum - shopInfo.m_buyCount;
					if(shopInfo.m_limitType == JClass.EShopLimitType.eNoLimit)
                    {
                        shopInfo.m_bIsBuy = false;
                    }
                    else
                    {
                        // 판매 한계치 확인
						if(remainCount <= 0)
							shopInfo.m_bIsBuy = true;
						else
							shopInfo.m_bIsBuy = false;
                    }
				}

				if( null != PageShop.obj)
				{
					// The parsed dictionary reaches the UI only through an open shop page, and
					// otherwise the parse result is discarded.
					PageShop.obj.SetItemList(( EShopType )shopTabType, listShopInfo, refreshCount, gemstoneRefreshCount);
				}
			}
			return jEvt.m_eRetValue;
		}

		// 상점 리프레쉬 구매 응답
		[JProtoAttr( typeof( ShopRefreshBuy_ACK ) )]
		protected JError OnShopRefreshBuy_ACK(JEvent jEvt)
		{
			if( jEvt.IsOK() )
			{
				byte shopTabType = 0;
				byte moneyType = 0;
				byte refreshCount = 0;
				int cost = 0;

				// The field order here differs from the declaration order: tab type, refresh
				// count, money type and then cost.
				jEvt.Read().Get(ref shopTabType).Get(ref refreshCount).Get(ref moneyType).Get(ref cost);

				Info.jAccountInfo.InsertMoney(moneyType, cost);

				// The refresh count is stored before the list is re-requested, so the
				// OnShopList_ACK reply runs after it is set.
				Info.SetShopRefreshCount(shopTabType, refreshCount);

				if( null != PageShop.obj)
					PageShop.obj.RefreshMoney();
				else if (null != PageAdA_Shop.obj)
				{
					PageAdA_Shop.obj.RefreshMoneyAndCost();
				}
				PageMgr.AddSystemMessage("UI0548", string.Empty, string.Empty, string.Empty);

				// The same tab is re-requested, and its reply is re-parsed through OnShopList_ACK.
				ShopList_REQ(shopTabType);
			}
			return jEvt.m_eRetValue;
		}

		// 스킬포인트 구입 성공
		[JProtoAttr( typeof( SkillPointBuy_ACK ) )]
		protected JError OnSkillPointBuy_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				byte skillPointCnt = 0;
				int curSkillPoint = 0;
				byte moneyType = 0;
				int moneyValue = 0;

				// The read order is purchase count, current skill points, money type and money
				// value.
				jEvt.Read().Get(ref skillPointCnt).Get(ref curSkillPoint).Get(ref moneyType).Get(ref moneyValue);

				Info.jAccountInfo.InsertMoney(moneyType, moneyValue);

				// Both skill values are overwritten with the server's totals rather than
				// incremented.
				Info.jAccountInfo.m_nSkillPoint = curSkillPoint;
				Info.jAccountInfo.m_byBuySkillPointCnt = skillPointCnt;

				PageUnitInfo.obj.RefreshSkillPt();
			}

			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(Story_Update_ACK))]
		protected JError OnStory_Update_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				long nStoryHistory0 = 0;
				long nStoryHistory64 = 0;
				long nStoryHistory128 = 0;

				// The three 64-bit values are copied as they arrive and replace the held history
				// fields rather than merging with them.
				jEvt.Read().Get(ref nStoryHistory0).Get(ref nStoryHistory64).Get(ref nStoryHistory128);

				Info.jAccountInfo.m_nStoryHistory0 = nStoryHistory0;
				Info.jAccountInfo.m_nStoryHistory64 = nStoryHistory64;
				Info.jAccountInfo.m_nStoryHistory128 = nStoryHistory128;				
			}

			return jEvt.m_eRetValue;
		}

		//-----------------------------------------------------------------------------
		[JProtoAttr(typeof(SweepDunAdvFinish_ACK))]
		protected JError OnSweepDunAdvFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JDropInfo> jDropInfo = new List<JDropInfo>();
				int nCurGold = 0;
				JClass.JAccountExpGogiInfo levelInfo = new JClass.JAccountExpGogiInfo();
				int nGetAccountExp = 0;
				bool bLvUp = false;
				short sUseSweep = 0;
				List<BagItemDetail> consumeItemAddReward = new List<BagItemDetail>();
				int remainTime = 0;
				int nextRewardMoney = 0;
				short unit_id = -1;
				// The read order is fixed by the server: drops, gold, level info, level-up flag,
				// sweep items used, extra rewards, remaining time, next reward money, unit id and,
				// last, the gained exp.
				jEvt.Read().Get(ref jDropInfo).Get(ref nCurGold).Get(ref levelInfo).Get(ref bLvUp).Get(ref sUseSweep).Get(ref consumeItemAddReward).Get(ref remainTime).Get(ref nextRewardMoney).Get(ref unit_id).Get(ref nGetAccountExp);
				Info.jAccountInfo.SetBlackMarketRemainTime(remainTime);

				Info.jAccountInfo.InsertMoney(56, nextRewardMoney, false);
				
				// 쓸어담기 연출
				SweepFinish(jDropInfo, nCurGold, nGetAccountExp, levelInfo, bLvUp, sUseSweep, consumeItemAddReward);
				if (PageGuildInfo.obj)
					PageGuildInfo.obj.RefreshPoint();

				if (PageShop.obj)
					PageShop.obj.RefreshMoney();

				// The quest list is re-requested only when a random quest of the dungeon-count
				// kind exists, so other sweeps send no extra request.
				if (QuestMgr.getInstance().CheckRandomQuestExist(EQuestProgType.eQuest_Dun_Count))
				{
					QuestList_REQ();
				}
				// The event receives the unit id read from the reply and the number of drop
				// entries in the result.
				Info.SetMATEvent(EDunType.eDunNomal, unit_id, jDropInfo.Count);
			}

			return jEvt.m_eRetValue;
		}
		//-----------------------------------------------------------------------------

		//-----------------------------------------------------------------------------
		[JProtoAttr( typeof( SweepDunEliteFinish_ACK ) )]
		protected JError OnSweepDunEliteFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				List<JDropInfo> jDropInfo = new List<JDropInfo>();
				int nCurGold = 0;
				int nGetAccountExp = 0;
				short sEliteDunId = 0;
				bool bLvUp = false;
				short sUseSweep = 0;
				List<JClass.JEliteInfo> jEliteInfo = new List<JClass.JEliteInfo>();
				List<BagItemDetail> consumeItemAddReward = new List<BagItemDetail>();
				int remainTime = 0;
				int nextRewardMoney = 0;
				List<int> missionid = new List<int>();
				// Unlike the adventure reply, this payload carries elite dungeon info and mission
				// ids but no level info, which is why levelInfo is built locally below.
				jEvt.Read().Get(ref jDropInfo).Get(ref nCurGold).Get(ref nGetAccountExp).Get(ref sEliteDunId).Get(ref bLvUp).Get(ref sUseSweep).Get(ref jEliteInfo).Get(ref consumeItemAddReward).Get(ref remainTime).Get(ref nextRewardMoney).Get(ref missionid);
				Info.jAccountInfo.Insert(jEliteInfo);

				Info.jAccountInfo.InsertMoney(56, nextRewardMoney, false);
				Info.jAccountInfo.SetBlackMarketRemainTime(remainTime);

				// The reply carries only the exp gained, so the sweep starts from the exp held now and
				// the stamina stays as held.
				JClass.JAccountExpGogiInfo levelInfo = new JClass.JAccountExpGogiInfo();
				// The larger of the two held exp values is used. For example, with AccountRealExp
				// at 1200 and m_nExp at 1150, the sweep starts from 1200.
				levelInfo.m_nAccountExp = Math.Max(Info.AccountRealExp, Info.jAccountInfo.m_nExp);
				levelInfo.m_sGogi = Info.jAccountInfo.m_sGogi;
				// AccountAddExp is the value SweepFinish passes on to UpdateAccountExp together
				// with the starting exp.
				levelInfo.AccountAddExp = nGetAccountExp;
				SweepFinish(jDropInfo, nCurGold, nGetAccountExp, levelInfo, bLvUp, sUseSweep, consumeItemAddReward);
				if (PageGuildInfo.obj)
					PageGuildInfo.obj.RefreshPoint();

				if (PageShop.obj)
					PageShop.obj.RefreshMoney();
			}
			return jEvt.m_eRetValue;
		}

		//-----------------------------------------------------------------------------


		//-----------------------------------------------------------------------------
		[JProtoAttr( typeof( SweepLabyrinthFinish_ACK ) )]
		protected JError OnSweepLabyrinthFinish_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JDropInfo jDropInfo = new JDropInfo();
				short sAreaIndex = -1;
				short sSlotIndex = -1;
				int nTotalLabyrinthPoint = 0;
				int nNextRewardMoney = 0;
				jEvt.Read().Get(ref jDropInfo).Get(ref sAreaIndex).Get(ref sSlotIndex).Get(ref nTotalLabyrinthPoint).Get(ref nNextRewardMoney);

				JClass.JMoneyInfo moneyInfo = new JClass.JMoneyInfo();
				moneyInfo.m_byRewardType = 61;
				// The gain is the new total minus the held points, and it is computed before the
				// InsertMoney calls below receive the new total. For example, held 400 and total
				// 450 give a gain of 50 and a reward value of 450.
				moneyInfo.m_nGetValue = nTotalLabyrinthPoint - Info.jAccountInfo.m_nLabyrinthPoint;
				moneyInfo.m_nRewardValue = nTotalLabyrinthPoint;
				List<JClass.JMoneyInfo> labyrinthPointInfo = new List<JClass.JMoneyInfo>();
				labyrinthPointInfo.Add(moneyInfo);
				Info.jAccountInfo.InsertMoney((byte)53, nNextRewardMoney, false);
				Info.jAccountInfo.InsertMoney((byte)61, nTotalLabyrinthPoint, false);

				Info.jAccountInfo.InsertItem(jDropInfo);

				// The finished area and slot are recorded before the labyrinth page refreshes its
				// UI.
				Info.labyrinthProg.Finish(sAreaIndex, sSlotIndex);

				PageMgr.Add("PopupMultipleReward");
				PageMultipleReward.obj.SetReward(jDropInfo, labyrinthPointInfo);

				// ui를 갱신;;
				if (PageLabyrinth.obj != null)
					PageLabyrinth.obj.RefreshUI();

				VBPlugin.Obj.IgaActivity("labyrinth");
				
				// The slot index is passed where the sweep handlers pass a unit id, with 0 as the
				// count.
				Info.SetMATEvent(EDunType.eDunLabyrinth, sSlotIndex, 0);
			}
			return jEvt.m_eRetValue;
		}

		//-----------------------------------------------------------------------------


		[JProtoAttr(typeof(TopbarNewCheck_ACK))]
		protected JError OnTopbarNewCheck_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				bool isNewMail = false;
				bool isMailExist = false;
				bool isGetQuest = false;
				bool isDayEventExist = false;
				bool isEventExist = false;
				bool isAchieveEventExist = false;
				bool isGuildQuestNew = false;
				bool isAccrueConnectExist = false;
				bool isAccrueConnectNew = false;
				bool isAccListRead = false;
				bool isStartGuildWar = false;
				int nTeamBossRemainTime = -1;
				// nTeamBossRemainTime is read before isStartGuildWar, which is the reverse of the
				// declaration order.
				jEvt.Read().Get(ref isNewMail).Get(ref isMailExist).Get(ref isGetQuest).Get(ref isDayEventExist).Get(ref isEventExist).Get(ref isAchieveEventExist).Get(ref isGuildQuestNew).Get(ref isAccrueConnectExist).Get(ref isAccrueConnectNew).Get(ref isAccListRead).Get(ref nTeamBossRemainTime).Get(ref isStartGuildWar);
				PageFriend.bPostExist = isMailExist;
				PageFriend.bPostNew = isNewMail;
				// The post list is fetched only when there is new mail and the friend page is open
				// to show it.
				if (isNewMail)
				{
					if(PageFriend.obj != null)
						PostList_REQ();
				}

				Info.isGetRewardQuest = isGetQuest;
				Info.bCarnivalOpen = isEventExist;
				Info.bCarnivalAchieve = isAchieveEventExist;
				Info.bEventAchieve = isGuildQuestNew;
				Info.bAccrueConnectOpen = isAccrueConnectExist;
				Info.bAccrueConnectAchieve = isAccrueConnectNew;
				Info.bAccountEventRead = isAccListRead;
				Info.isStartGuildWar = isStartGuildWar;
				// The value read as nTeamBossRemainTime feeds both the eGuildWarRemainTime timer
				// and TopBar.prev_guild_war_remain_time.
				RemainTime.Set(RemainTime.EType.eGuildWarRemainTime, nTeamBossRemainTime);
				TopBar.prev_guild_war_remain_time = nTeamBossRemainTime;
				if (null != TopBar.obj)
				{
					TopBar.obj.UpdateNewCheck();
				}
				if (null != PageMainUi.obj)
				{
					PageMainUi.obj.RefMainUiFuncBtn();
					
				}
				test++;
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(GuildMapGetInfo_ACK))]
		protected JError OnGuildMapGetInfo_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapGetInfo_S2C msg = new GuildMapGetInfo_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				Info.GuildDunDamageValue = msg.CurrentHurtValue;
				Info.GuildDunCurrentRank = msg.CurrentRank;
				foreach (GuildMapInfo info in msg.GuildInfo)
				{
					// Each dungeon entry is stored in Info before the page is opened or refreshed,
					// so either path reads the updated data.
					Info.AddGuildDunInfo(info);
				}

				if (null == PageGuildDungeonList.obj)
				{
					PageMgr.Add("GuildDungeonList");
				}
				else
				{
					PageGuildDungeonList.obj.RefreshUI();
				}
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(GuildMapGetTopList_ACK))]
		protected JError OnGuildMapGetTopList_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapGetTopList_S2C msg = new GuildMapGetTopList_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				Info.listGuildDunTopInfo = msg.TopInfos;

				// The rank page is added unconditionally and filled only if its obj is set after
				// the add.
				PageMgr.Add("GuildDungeonDamageRank");
				if( null != PageGuildDungeonDamageRank.obj)
				{
					PageGuildDungeonDamageRank.obj.SetDamageRankList();
				}
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(GuildMapGetAward_ACK))]
		protected JError OnGuildMapGetAward_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapGetAward_S2C msg = new GuildMapGetAward_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				Info.jAccountInfo.InsertMoney(msg.JMoneyInfos);
				Info.jAccountInfo.InsertItem(msg.DropInfo);

				// MultipleRewardUI
				PageMgr.Add("PopupMultipleReward");
				PageMultipleReward.obj.SetReward(msg.DropInfo, msg.JMoneyInfos);

				if (null != PageGuildDungeonList.obj)
				{
					// Dungeon info is re-requested only while the list page is open, and its reply
					// then runs the RefreshUI path in OnGuildMapGetInfo_ACK.
					Obj.GuildMapGetInfo_REQ();
				}
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(GuildMapOpen_ACK))]
		protected JError OnGuildMapOpen_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapOpen_S2C msg = new GuildMapOpen_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				Info.jGuildDunInfo = msg.DunInfo;
				// GuildDunId is narrowed to short, so an id outside the short range would wrap.
				Info.curSelectedDunID = (short)Info.jGuildDunInfo.GuildDunId;

				PageMgr.Add("GuildDungeonInfo");

				// The team number is applied after the page is added, only if the add produced a
				// live obj.
				if (PageGuildDungeonInfo.obj != null)
					PageGuildDungeonInfo.obj.SetTeamNum(msg.WarNum);
			}
			return jEvt.m_eRetValue;
		}
						
		[JProtoAttr(typeof(GuildMapEnter_ACK))]
		protected JError OnGuildMapEnter_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapEnter_S2C msg = new GuildMapEnter_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				// Hero states are stored before the party page opens, so the page reads them when
				// it is built.
				foreach (GuildMapHeroInfo info in msg.HeroInfos)	
				{
					Info.SetGuildDunHero(info);
				}

				Info.OpenPageSetParty(PartyType.GuildDun);
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(GuildMapHeroRevive_ACK))]
		protected JError OnGuildMapHeroRevive_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapHeroRevive_S2C msg = new GuildMapHeroRevive_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				// The revived hero is written with 1.0f and the server's revive count before the
				// party inventory is redrawn.
				Info.SetGuildDunHero(msg.HeroId, 1.0f, msg.AlreadyReviveNum);

				if (null != PageSetParty.obj)
				{
					PageSetParty.obj.RefreshAllInven();
				}
				Info.jAccountInfo.InsertMoney( (byte)53, msg.CurCubic, true );
				PageMgr.AddSystemMessage(STR.Get("UI21303"), string.Empty, string.Empty, string.Empty);
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(GuildMapWarStart_ACK))]
		protected JError OnGuildMapWarStart_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapWarStart_S2C msg = new GuildMapWarStart_S2C();

				// This message is deserialized from jEvt.Read(), whereas the other S2C messages
				// here read m_jBuff directly.
				msg.Deserialize(jEvt.Read());

				Info.jGuildDunInfo = msg.DunInfo;

				// The dungeon info is stored first, and StartBattle then receives the whole
				// message.
				Info.StartBattle(PartyType.GuildDun, msg);
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(GuildMapWarEnd_ACK))]
		protected JError OnGuildMapWarEnd_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				GuildMapWarEnd_S2C msg = new GuildMapWarEnd_S2C();
				msg.Deserialize(jEvt.m_jBuff);
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(TeamBossGetInfos_ACK))]
		protected JError OnTeamBossGetInfos_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				TeamBossGetInfos_S2C msg = new TeamBossGetInfos_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				// The whole message is kept in Info before the TeamRaid page is added, so the page
				// reads it from there.
				Info.teamRaidInfo = msg;

				PageMgr.Add("TeamRaid");
			}
			return jEvt.m_eRetValue;
		}

		[JProtoAttr(typeof(TeamBossGetRandomAward_ACK))]
		protected JError OnTeamBossGetRandomAward_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK()) {
				TeamBossGetRandomAward_S2C msg = new TeamBossGetRandomAward_S2C();
				msg.Deserialize(jEvt.m_jBuff);

				// UI 처리
				if (null != PageTeamRaidFightCount.obj)
				{
					// The card result is applied only if the fight count page is open.
					PageTeamRaidFightCount.obj.TurnCardSucceed(msg);
				}
			}
			return jEvt.m_eRetValue;
		}

		//-------------------------------------------------------------------
		//-- Unit
		//-------------------------------------------------------------------
		// 유닛 탐색 응답
		[JProtoAttr( typeof( UnitCreate_ACK ) )]
		protected JError OnUnitCreate_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				JDropInfo jResultDropInfo = new JDropInfo();
				JClass.JUnitInfo jResultUnitInfo = new JClass.JUnitInfo();
				List<JClass.JMoneyInfo> jResultMoneyInfo = new List<JClass.JMoneyInfo>();
				List<PersonalEquip> jResultEquip = new List<PersonalEquip>();
				BagItemDetail jConsumItem = new BagItemDetail();
				// A ref argument must match the parameter type exactly, so the bag item is read
				// through a JClass.Structure variable.
				JClass.Structure jBagItemResult = jConsumItem;

				jEvt.Read().Get(ref jResultDropInfo).Get(ref jBagItemResult).Get(ref jResultMoneyInfo);
					

				// Null money entries are skipped.
				foreach (JClass.JMoneyInfo jInfo in jResultMoneyInfo)
				{
					if( jInfo != null )
						Info.jAccountInfo.InsertMoney(jInfo);
				}

				// Each equipment entry in the drop is converted with the helper into a
				// PersonalEquip.
				foreach (var j in jResultDropInfo.Equips)
				{
					PersonalEquip pEquip = new PersonalEquip();
					pEquip = ConfigMgrHelper.JPersonalEquipInfoToPersonEquip(j);
					jResultEquip.Add(pEquip);
				}

				// Exactly one created unit is expected. With any other count the error is logged,
				// and the page receives the empty JUnitInfo built above.
				if (jResultDropInfo.UnitInfos.Count == 1)
				{
					jResultUnitInfo = jResultDropInfo.UnitInfos[0];
				}
				else
				{
					GameDebug.LogError("OnUnitCreate_ACK :: jResultDropInfo.UnitInfos.Count is Error!  It's data :"+jResultDropInfo.UnitInfos.Count);
				}


				Info.jAccountInfo.InsertItem(jResultDropInfo);

				if (PageSetParty.obj != null)
					PageSetParty.obj.SetInvenSlot(false);

				if (null != PageUnitInfo.obj)
				{
					PageUnitInfo.obj.ExploreUnitSucced(jResultUnitInfo.m_nUnitUID, jResultUnitInfo);
				}
				// The explore list is re-requested so the inventory shows the new unit.
				Obj.RequestUnitExploreList();

				// 소환 google achieve update
				Info.UpdateGoogleAchieve(EGSAchieve.eUnitCount, Info.jAccountInfo.m_dictUnit.Count);
            }
			return jEvt.m_eRetValue;
		}

		// 경험치 아이템 사용 응답
		[JProtoAttr( typeof( UnitExpPotion_ACK ) )]
		protected JError OnUnitExpPotion_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				Dictionary<long, int> jIncreaseExp = new Dictionary<long, int>();
				JClass.JResultInfo jResultInfo = new JClass.JResultInfo();
				BagItemDetail jUseItem = new BagItemDetail();
				JClass.Structure jBagItemResult = jUseItem;

				// The exp values are keyed by a long unit uid, and they are read before the used
				// bag item.
				jEvt.Read().Get(ref jIncreaseExp).Get(ref jBagItemResult);

				// 소모재화를 인벤에서 차감 // 유닛정보 갱신
				Info.jAccountInfo.InsertItem(jUseItem, true);
				Info.jAccountInfo.SetUnitExp(jIncreaseExp);

				// The strongest-force value is re-requested because the unit exp has just changed.
				Obj.GetStrongestForce_REQ();
				// 인벤의 내용을 갱신하기 위한 명령
				Obj.RequestUnitExploreList();
			}
			return jEvt.m_eRetValue;
		}

		//-------------------------------------------------------------------
		// Unit Evolution		
		[JProtoAttr(typeof(UnitGrowth_ACK))]
		protected JError OnUnitGrowth_ACK(JEvent jEvt)
		{
			if (jEvt.IsOK())
			{
				int nResultGold = 0;
				long nResultUnitUID = -1;
				byte byNowGrade = 0;
				JClass.JUnitPieceInfo jUnitPieceInfo = new JClass.JUnitPieceInfo();

				jEvt.Read().Get(ref nResultGold).Get(ref nResultUnitUID).Get(ref byNowGrade).Get(ref jUnitPieceInfo);

				// Gold is overwritten with the server's resulting total, not reduced locally.
				Info.jAccountInfo.m_nGold = nResultGold;

				Info.jAccountInfo.InsertItem(jUnitPieceInfo, true);
				Info.jAccountInfo.SetUnitGrade(nResultUnitUID, byNowGrade);

				// The evolution effect is instantiated from the "UnitEvolutionEffect" entry in the
				// UI container and played immediately.
				GameObject clone = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("UnitEvolutionEffect"));
				clone.GetComponent<UnitEvolutionEffect>().ShowGrowthEffect();
			}

			return jEvt.m_eRetValue;
		}

		[JProtoAttr( typeof( VIPProductBuy_ACK ) )]
		protected JError OnVIPProductBuy_ACK( JEvent jEvt )
		{
			if( jEvt.IsOK() )
			{		
				byte l_Idx = 0;
				int iCubic = 0;
				JDropInfo jDropInfo = new JDropInfo();	
				List<JClass.JMoneyInfo> listMoney = new List<JClass.JMoneyInfo>();			
				
				jEvt.Read().Get(ref l_Idx).Get(ref iCubic).Get(ref jDropInfo).Get(ref listMoney);
				
				// Cubic is overwritten with the server value before the money list and items are
				// added.
				Info.jAccountInfo.m_nCubic = iCubic;

				Info.jAccountInfo.InsertMoney(listMoney);
				Info.jAccountInfo.InsertItem(jDropInfo);
				
				// Whichever branch runs, the entry for this product index ends up true.
				if (Info.jAccountInfo.m_dictVIPProductBuyInfo.ContainsKey(l_Idx))
				{
					Info.jAccountInfo.m_dictVIPProductBuyInfo[l_Idx] = true;
				}
				else
				{
					Info.jAccountInfo.m_dictVIPProductBuyInfo.Add(l_Idx, true);
				}
				
				if(TopBar.obj)
					TopBar.obj.RefreshButtonPos();

				if(PageEventFirstPay.obj)
					PageEventFirstPay.obj.RefreshButton();
				
				PageMgr.Add("PopupMultipleReward");
				PageMultipleReward.obj.SetReward(jDropInfo, listMoney);

				if(PageVIP.obj)
					PageVIP.obj.RefreshVIPInfo();
			}

			return jEvt.m_eRetValue;
		}

		/// <summary>
		/// Shared by both sweep handlers. Stamina, exp and the used sweep items are applied first,
		/// then both item lists, and the result popup opens only after the account state is
		/// updated.
		/// </summary>
		void SweepFinish(List<JDropInfo> listResultDrop, int nCurGold, int nGetAccountExp, JClass.JAccountExpGogiInfo expInfo, bool bLvUp, short sUseSweep, List<BagItemDetail> listConsumeItemAddReward)
		{
			Info.jAccountInfo.m_sGogi = expInfo.m_sGogi;
			Info.UpdateAccountExp(expInfo.m_nAccountExp, expInfo.AccountAddExp);
			Info.UseSweepItem(sUseSweep);

			for (int i = 0; i < listResultDrop.Count; i++)
			{
				Info.jAccountInfo.InsertItem(listResultDrop[i]);
			}

			for (int i = 0; i < listConsumeItemAddReward.Count; i++)
			{
				Info.jAccountInfo.InsertItem(listConsumeItemAddReward[i], false);
			}

			// The page returned by PageMgr.Add is cast to PageSweepResult, and the cast throws
			// InvalidCastException if the popup is another page type.
			PageSweepResult _pageSweepResult = (PageSweepResult)PageMgr.Add("PopupSweepResult");
			_pageSweepResult.SetResult(listResultDrop, nCurGold, nGetAccountExp, sUseSweep, listConsumeItemAddReward);

			// On level up only the level-up flag is set here, and the dungeon gate's lab is
			// refreshed if a gate instance exists.
			if (bLvUp == true)
			{
				PageLevelUp.showLevelUpPage = true;
				// 레벨업 했을때 던전에서 도감 보기를 하면 에러가 남.. -_- 일단 조건문으로 별로 부하주지 않게 처리함.
				if (DungeonGate.Instance)
					DungeonGate.Instance.RefreshLab();	
			}
		}


		[JProtoAttr(typeof(GuildGetSignInfo_ACK))]
		protected JError OnGuildGetSignInfo_ACK(JEvent JEvt)
		{
			if (JEvt.IsOK())
			{
				int nSignMsg = -1;
				int nSignAwardType = -1;
				int nSignType = -1;

				// The read order is message, award type and then sign type, which differs from the
				// order of the assignments below.
				JEvt.Read().Get(ref nSignMsg).Get(ref nSignAwardType).Get(ref nSignType);

				Info.myGuild.m_guildSignData.m_signMsg = nSignMsg;
				Info.myGuild.m_guildSignData.m_signType = nSignType;
				Info.myGuild.m_guildSignData.m_signAwardType = nSignAwardType;

				// An open attendance page is reinitialised; otherwise the popup is created and
				// initialised from the sign data just stored.
				if (PageGuildAttend.obj)
					PageGuildAttend.obj.InitData();
				else
				{
					PageGuildAttend page = (PageGuildAttend)PageMgr.Add("PopupGuildAttend");
					page.InitData();
				}
			}
			return JEvt.m_eRetValue;
		}

	}
}
