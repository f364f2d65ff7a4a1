/*
 * Converts game data objects to a growable byte list and back, for sending or storing. Writers
 * append values with Put overloads, and readers pull them back with Get overloads that advance a
 * private read index. A buffer is therefore normally either filled or consumed from the front.
 * Composite overloads write fields in a fixed order with no tags, and lists and dictionaries carry
 * an element count first, so every Get must mirror its Put field for field. Compress and
 * Decompress replace the whole byte list with its QuickLZ form and reset the read index, so
 * reading belongs after Decompress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using JClass;
using System.Text;
using System.Linq;
using UtilSys;
using Proto;

/// <summary>
/// 이벤트 발생 시 전송/보존할 Buff 클래스
/// </summary>
namespace JEvtSys
{
	/// 통신 데이터 구조체 형식 커스텀 class
	public class JEventBuff {
		//-----------------------------------------------------
		// 변수 선언 영역
		//-----------------------------------------------------

		// 버퍼 Byte화를 위한 List<Byte>
		public List<byte> m_listBuff;
		
		// Data read index
		private int m_nReadIdx;
		
		// data 압축 유무
		public bool m_bIsCompress;

        /// <summary>
        /// Compression level that Compress passes to QuickLZ.compress. It is public, so callers can
        /// change it after construction. Decompress takes only the bytes, so this value does not
        /// affect reading.
        /// </summary>
        public int lvCompress = 1;

        //-----------------------------------------------------
        // 생성자 영역
        //-----------------------------------------------------

        /// 기본 생성자
        public JEventBuff() 
		{
			// Starts an empty buffer with reading at offset 0. m_bIsCompress keeps its default of
			// false, so Compress will try to compress and Decompress returns true without touching
			// the bytes.
			m_listBuff = new List<byte>();
			m_nReadIdx = 0;
		}

        /// <summary>
        /// Same empty start as the default constructor, but with the compression level that
        /// Compress will use. The flag is set to false explicitly here.
        /// </summary>
        public JEventBuff(int lvCompressTo)
        {
            m_listBuff = new List<byte>();
            m_nReadIdx = 0;
            m_bIsCompress = false;
            lvCompress = lvCompressTo;
        }

        /// <summary>
        /// Wraps received bytes for reading. The list is built from the array's contents, so later
        /// changes to the array do not show up here. The buffer is flagged uncompressed, so Get
        /// calls read the bytes as they are, starting at offset 0.
        /// </summary>
        public JEventBuff(byte[] arBuff)
		{
			m_listBuff = new List<byte>(arBuff);
			m_nReadIdx = 0;
			m_bIsCompress = false;
		}
        /// <summary>
        /// Use this with bIsCompress set to true for bytes taken from a compressed buffer's ToData.
        /// The flag only records the state and the bytes stay compressed, so Decompress must run
        /// before any Get.
        /// </summary>
        public JEventBuff(byte[] arBuff, bool bIsCompress)
        {
            m_listBuff = new List<byte>(arBuff);
            m_nReadIdx = 0;
            m_bIsCompress = bIsCompress;
        }

        //-----------------------------------------------------
        // 추가 전체 Class들은 쉐이빙 자동 Serialize/Deserialize 하드코딩
        //-----------------------------------------------------

        #region 하드코딩(쓰지 말자)
        public JEventBuff Get(ref JAccountInfo obj)
		{
			// Reads every account field in exactly the order Put(JAccountInfo) writes them. The
			// format has no field tags or lengths. Inserting, removing or reordering a line here
			// without the same change in Put shifts every later field onto the wrong bytes.
			// Collection fields must already be non-null, because the collection overloads add
			// into the existing object rather than creating one. They also append to whatever that
			// object already holds, so a reused account object gains duplicates or throws on
			// repeated keys.
			Get(ref obj.m_nAccountUID);
			Get(ref obj.m_strMail);
			Get(ref obj.m_strNick);
			Get(ref obj.m_nExp);
			Get(ref obj.m_nGold);
			// The compiler picks which Get runs from each field's declared type. Changing a field
			// from int to long, for example, turns a 4-byte read into an 8-byte one, and
			// Put(JAccountInfo) must change with it.
			Get(ref obj.m_nCubic);
			Get(ref obj.m_sGogi);
			Get(ref obj.m_dictUnit);
			Get(ref obj.CommonItemDetails);
			Get(ref obj.m_dicEliteList);
			Get(ref obj.m_dictDunList);
			Get(ref obj.m_jLabyUpdateInfo);
			Get(ref obj.m_listLabyHistory);
			Get(ref obj.m_nGogiRemainSec);
			Get(ref obj.m_nSkillPoint);
			Get(ref obj.m_byBuySkillPointCnt);
			Get(ref obj.m_nSkillPointRemainSec);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_jGuildSkillInfo);
			Get(ref obj.m_sCandleCnt);
			Get(ref obj.m_nCandleRemainSec);
			Get(ref obj.m_sAuthCode);
			Get(ref obj.m_jAttendinfo);
			Get(ref obj.m_nLabyrinthPoint);
			Get(ref obj.m_bEventRead);

			// 원가 할인권
			Get(ref obj.m_byVIPStep);
			Get(ref obj.m_nVIPCubic);
			Get(ref obj.m_byBuyLenusPlayCnt);
			Get(ref obj.m_byBuyArenaPlayCnt);
			Get(ref obj.m_byBuyGogiCnt);
			Get(ref obj.m_byBuyGoldCnt);
			Get(ref obj.m_byBuyNormalShopCnt);
			Get(ref obj.m_byBuyLenusShopCnt);
			Get(ref obj.m_byBuyLabyrinthShopCnt);
			Get(ref obj.m_byBuyGuildShopCnt);
			Get(ref obj.m_byBuyAbyssShopCnt);
			Get(ref obj.m_byBuyArenaShopCnt);
			Get(ref obj.m_byBuyRestShopCnt);
			Get(ref obj.m_listChapterReward);
			Get(ref obj.m_byDailyFreeGoldPullCnt);
			Get(ref obj.m_nFreeGoldRemainSec);
			Get(ref obj.m_nFreeCubicRemainSec);
			Get(ref obj.m_dictAccountSkill);
			Get(ref obj.m_nStoryHistory0);
			Get(ref obj.m_nStoryHistory64);
			Get(ref obj.m_nStoryHistory128);
			Get(ref obj.m_jChargeDailyPack);
			Get(ref obj.m_bChargeFirst);
			Get(ref obj.m_bDimenCubicTenFirst);
			Get(ref obj.m_bChargeGrowthPack);   // 성장 이벤트

			Get(ref obj.m_byBuyBlackmarketShopCnt);     // 블랙장터 구매 정보(횟수)
			Get(ref obj.m_nBlackmarketRemainSec);       // 블랙장터 구매 정보(갱신 초)

			Get(ref obj.m_dictVIPProductBuyInfo);

			// [Group_War_define_Contrib] 고유유닛 레벨, 길드 상점 추가
			Get(ref obj.m_byBuyGuildWarShopCnt);
			Get(ref obj.m_nCurRestPoint);

			// [Point_System_define_Contrib] 포인트 시스템 지원(아레나, 유저배틀DP, 어비스)
			Get(ref obj.m_nArenaPoint);
			Get(ref obj.m_nUserDonatePoint);

			Get(ref obj.m_nAbyssPoint);
			Get(ref obj.m_nLenusPoint);

			Get(ref obj.m_nGuildWarPoint);

			Get(ref obj.m_bDimenPremCubicTenFirst);
			Get(ref obj.m_bIsExistFrontAd);
			
			Get(ref obj.m_sClientTimeout);

			Get(ref obj.m_listFirstBuy);
			Get(ref obj.m_GroupWarHonorPoint);

			// [WantedShopNew_define_Contrib] 구인게시라 상점 추가
			Get(ref obj.m_byBuyWantedShopGogiCnt);
			Get(ref obj.m_byBuyWantedShopRefreshCnt);

            Get(ref obj.m_nGemCrystal);
            Get(ref obj.m_nDragonCoin);
            Get(ref obj.m_iNobilityLv);

            Get(ref obj.FightTeams);

            Get(ref obj.StoryChoose);

            Get(ref obj.BloodTeamId);
            Get(ref obj.m_FriendshipPoint);
			// Returning this lets callers chain reads, as in buff.Get(ref a).Get(ref b). Every
			// overload in this class follows the same convention.
			return this;
		}

		/// <summary>
		/// Five fields in the same order as Put(JUnitMinInfo). This block is also the head of every
		/// JUnitInfo record, so changing it changes the layout of JUnitInfo, JUnitHPInfo and
		/// JHelperUnitInfo, plus every list and dictionary of them.
		/// </summary>
		public JEventBuff Get(ref JUnitMinInfo obj)
		{
			Get(ref obj.m_nUnitUID);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_nUnitExp);
			Get(ref obj.m_byUnitGrade);
			Get(ref obj.m_byUpgStep);

			return this;
		}

		public JEventBuff Get(ref JUnitInfo obj)
		{
			// A ref argument must match the parameter type exactly, so the object goes through a
			// JUnitMinInfo-typed local to reach the base overload. The fields specific to
			// JUnitInfo follow in the order Put(JUnitInfo) writes them.
			JClass.JUnitMinInfo minInfo = obj;
			Get(ref minInfo);
			Get(ref obj.m_listSkillLv);
			Get(ref obj.m_dictAdditionalSkill);
			Get(ref obj.Attrs);
			Get(ref obj.CurHp);
			Get(ref obj.PersonalEquipId);
			Get(ref obj.PersonalEquipScore);
			Get(ref obj.FightValue);
			Get(ref obj.PersonalEquipControlLv);
			// [PersonalEquip_define_Contrib]

			return this;
		}

		/// <summary>
		/// Each entry is a 2-byte key, cast to LJAttrTypeEnum, followed by a 4-byte float. Add
		/// throws ArgumentException on a key that is already present, including one left in obj
		/// before the call.
		/// </summary>
		public JEventBuff Get(ref Dictionary<LJAttrTypeEnum, float> obj)
		{
			// The attribute map is read with a 2-byte count, matching the width Put writes.
			short valCount = 0;
			Get(ref valCount);

			for (int i = 0; i < valCount; i++)
			{
				short key = 0;
				float val = 0;
				Get(ref key);
				Get(ref val);
				obj.Add((LJAttrTypeEnum)key, val);
			}

			return this;

		}

		/// <summary>
		/// Three fields, mirrored by Put(JItemInfo). The Dictionary&lt;long, JItemInfo&gt; and
		/// List&lt;JItemInfo&gt; readers call this once per element on a freshly created JItemInfo.
		/// </summary>
		public JEventBuff Get( ref JItemInfo obj)
		{
			Get(ref obj.m_nItemUID);
			Get(ref obj.m_sItemID);
			Get(ref obj.m_nItemCnt);

			return this;
		}

		/// <summary>
		/// Four fields in Put(JUnitPieceInfo) order. The List and Dictionary&lt;long, ...&gt;
		/// readers call this for each piece they create.
		/// </summary>
		public JEventBuff Get( ref JUnitPieceInfo obj)
		{
			Get(ref obj.m_nUnitPieceUID);
			Get(ref obj.m_sUnitPieceID);
			Get(ref obj.m_nUnitPieceCnt);
			Get(ref obj.m_bUnit);

			return this;
		}

		/// <summary>
		/// Mirrors Put(JItemPieceInfo): UID, ID, then count.
		/// </summary>
		public JEventBuff Get( ref JItemPieceInfo obj)
		{
			Get(ref obj.m_nItemPieceUID);
			Get(ref obj.m_sItemPieceID);
			Get(ref obj.m_nItemPieceCnt);

			return this;
		}

		/// <summary>
		/// Mirrors Put(JConsumeItemInfo). The fourth field, m_sSourceID, is part of the record, so
		/// both sides must include it.
		/// </summary>
		public JEventBuff Get( ref JConsumeItemInfo obj)
		{
			Get(ref obj.m_nConsumeItemUID);
			Get(ref obj.m_sConsumeItemID);
			Get(ref obj.m_nConsumeItemCnt);
			Get(ref obj.m_sSourceID);

			return this;
		}

        /// <summary>
        /// Mirrors Put(JNewCommonItemInfo): drop type, config id, then item count.
        /// List&lt;JNewCommonItemInfo&gt; reads one of these per element.
        /// </summary>
        public JEventBuff Get(ref JNewCommonItemInfo obj)
        {
            Get(ref obj.DropType);
            Get(ref obj.ItemConfigId);
            Get(ref obj.ItemNum);
            return this;
        }

        /// <summary>
        /// JDropInfo owns its layout. Its Deserialize reads from this buffer, advancing the same
        /// read index, and must consume exactly what JDropInfo.Serialize wrote in Put(JDropInfo).
        /// </summary>
        public JEventBuff Get(ref JDropInfo obj) {
            obj.Deserialize(this);

            return this;
        }

        /// <summary>
        /// Four fields in Put(JResultInfo) order.
        /// </summary>
        public JEventBuff Get( ref JResultInfo obj)
		{
			Get(ref obj.m_byRewardType);
			Get(ref obj.m_nUID);
			Get(ref obj.m_sID);
			Get(ref obj.m_nCurCount);

			return this;
		}

	    /// <summary>
	    /// Three fields in Put(JEquipmentInfo) order. Dictionary&lt;byte, JEquipmentInfo&gt; reads
	    /// one per entry after its 1-byte key.
	    /// </summary>
	    public JEventBuff Get(ref JEquipmentInfo obj)
		{
			Get(ref obj.m_byIdx);
			Get(ref obj.m_byLv);
			Get(ref obj.m_byUpgStep);

			return this;
		}

        // [PersonalEquip_define_Contrib]
        public JEventBuff Get(ref JPersonalEquipInfo obj)
	    {
	        // The order here is the one Put(JPersonalEquipInfo) writes. List<JPersonalEquipInfo>
	        // reads one of these per element into a new instance.
	        this.Get(ref obj.Id);
	        this.Get(ref obj.EquipID);
	        this.Get(ref obj.Attrs);
	        this.Get(ref obj.m_nPersonalEquipCnt);
	        this.Get(ref obj.Skills);
	        this.Get(ref obj.UnitID);
            this.Get(ref obj.MaxSkillCount);


            return this;
	    }

        /// <summary>
        /// Delegates to PersonalEquipAttr.Deserialize, which reads from this same buffer. It must
        /// stay in step with PersonalEquipAttr.Serialize, which Put(PersonalEquipAttr) calls.
        /// </summary>
        public JEventBuff Get(ref PersonalEquipAttr obj) {
            obj.Deserialize(this);            

            return this;
        }
        /// <summary>
        /// Reads a 2-byte count, then that many attributes, each a new instance appended to obj.
        /// The starting value of -1 is always overwritten by the read. A negative count in the
        /// stream simply yields no elements.
        /// </summary>
        public JEventBuff Get(ref List<PersonalEquipAttr> obj) {
            short valCount = -1;
            Get(ref valCount);

            for(short i = 0; i < valCount; ++i) {
                PersonalEquipAttr val = new PersonalEquipAttr();
                Get(ref val);
                obj.Add(val);
            }

            return this;
        }
        /// <summary>
        /// Same delegation as for PersonalEquipAttr: the skill type reads its own bytes, matching
        /// its Serialize.
        /// </summary>
        public JEventBuff Get(ref PersonalEquipSikll obj) {
            obj.Deserialize(this);

            return this;
        }
        /// <summary>
        /// 2-byte count, then one self-deserializing skill per element, appended after anything obj
        /// already holds.
        /// </summary>
        public JEventBuff Get(ref List<PersonalEquipSikll> obj) {
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i) {
                PersonalEquipSikll val = new PersonalEquipSikll();
                Get(ref val);
                obj.Add(val);
            }

            return this;
        }

        /// <summary>
        /// Four fields in Put(JEliteInfo) order. Used by both List&lt;JEliteInfo&gt; and
        /// Dictionary&lt;short, JEliteInfo&gt;.
        /// </summary>
        public JEventBuff Get( ref JEliteInfo obj)
		{
			Get(ref obj.m_sDunID);
			Get(ref obj.m_sRemainClearCount);
			Get(ref obj.m_byStar);
            Get(ref obj.m_byInitCount);

			return this;
		}

		/// <summary>
		/// Typical list reader: a 2-byte count, then for each element a fresh object that the
		/// element overload fills and Add appends. Most list readers in this class follow this
		/// pattern. The elements go after whatever obj already contains.
		/// </summary>
		public JEventBuff Get(ref List<JEliteInfo> obj)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JEliteInfo val = new JEliteInfo();
				Get(ref val);
				obj.Add(val);
			}

			return this;
		}

		/// <summary>
		/// Rank first, then the team collection. That collection must exist before the call,
		/// because collection overloads fill rather than create.
		/// </summary>
		public JEventBuff Get( ref JArenaMyInfo obj)
		{
			Get(ref obj.m_nRank);
			Get(ref obj.m_dictArenaTeam);

			return this;
		}

		/// <summary>
		/// Three unit UIDs in fixed order. Dictionary&lt;byte, JArenaTeamInfo&gt; reads one per
		/// entry after its 1-byte key.
		/// </summary>
		public JEventBuff Get( ref JArenaTeamInfo obj)
		{
			Get(ref obj.m_nUnitUID1);
			Get(ref obj.m_nUnitUID2);
			Get(ref obj.m_nUnitUID3);

			return this;
		}

		/// <summary>
		/// Seven fields in Put(JArenaOtherInfo) order. m_dictUnitInfo is filled in place, so a new
		/// JArenaOtherInfo must create it.
		/// </summary>
		public JEventBuff Get( ref JArenaOtherInfo obj)
		{
			Get(ref obj.m_nAccountUID);
			Get(ref obj.m_strNick);
			Get(ref obj.m_nAccountExp);
			Get(ref obj.m_nRank);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_dictUnitInfo);
			Get(ref obj.m_sAccountLv);

			return this;
		}

		/// <summary>
		/// Six fields in Put(JArenaRecordInfo) order, read once per element by
		/// List&lt;JArenaRecordInfo&gt;.
		/// </summary>
		public JEventBuff Get( ref JArenaRecordInfo obj)
		{
			Get(ref obj.m_strNick);
			Get(ref obj.m_nAccountExp);
			Get(ref obj.m_bWin);
			Get(ref obj.m_nGetRank);
			Get(ref obj.m_sLastArenaMinute);
			Get(ref obj.m_sUnitID);

			return this;
		}

		/// <summary>
		/// The two arrays carry no count. Their lengths come from the arrays already in obj, so the
		/// reader's arrays must be allocated to the same lengths as the writer's, or every later
		/// field lands on the wrong bytes. For example, if both held 4-byte values with lengths 3
		/// and 2, 20 bytes would be consumed before m_sLbyID.
		/// </summary>
		public JEventBuff Get( ref JLabyrinthProgInfo obj)
		{
			for(int i = 0; i < obj.m_anRemainDunID.Length; ++i)
			{
				Get(ref obj.m_anRemainDunID[i]);
			}

			for(int i = 0; i < obj.m_anRemainBuff.Length; ++i)
			{
				Get(ref obj.m_anRemainBuff[i]);
			}

			Get(ref obj.m_sLbyID);
			Get(ref obj.m_sLastLbyID);
			Get(ref obj.m_sCurFieldID);
			Get(ref obj.m_listCurBuff);
			Get(ref obj.m_dictRemainUnitHP);
			Get(ref obj.m_bMidBossKill);

			return this;
		}

		/// <summary>
		/// The labyrinth type enum travels as one byte, because Put(JLabyrinthUpdateInfo) casts it
		/// to byte. It is read into a byte and then cast back to JDict.ELbyType.
		/// </summary>
		public JEventBuff Get( ref JLabyrinthUpdateInfo obj)
		{
			byte eLbyType = 0;
			Get(ref eLbyType);
			obj.m_eLbyType = (JDict.ELbyType)eLbyType;

			Get(ref obj.m_sLbyID);
			Get(ref obj.m_sLastLbyID);
			Get(ref obj.m_byLbyType0Cnt);
			Get(ref obj.m_byLbyType1Cnt);
			Get(ref obj.m_byLbyType2Cnt);
			Get(ref obj.m_bIsCurDay);

			return this;
		}

		/// <summary>
		/// Mirrors Put(JAccountExpGogiInfo): experience, then m_sGogi, then AccountAddExp.
		/// </summary>
		public JEventBuff Get( ref JAccountExpGogiInfo obj)
		{
			Get(ref obj.m_nAccountExp);
			Get(ref obj.m_sGogi);
			Get(ref obj.AccountAddExp);

            return this;
		}

		/// <summary>
		/// Six fields in Put(JPostMainInfo) order. List&lt;JPostMainInfo&gt; reads one per element.
		/// </summary>
		public JEventBuff Get( ref JPostMainInfo obj)
		{
			Get(ref obj.m_nPostUID);
			Get(ref obj.m_strSenderNick);
			Get(ref obj.ConfigId);
			Get(ref obj.m_strPostTitle);
			Get(ref obj.m_bRead);
			Get(ref obj.m_nRemainTime);

			return this;
		}

		/// <summary>
		/// The reward list and m_Para follow the basic fields, so the reward list must be non-null
		/// before the read.
		/// </summary>
		public JEventBuff Get( ref JPostInfo obj)
		{
			Get(ref obj.m_nPostUID);
			Get(ref obj.m_strPostContent);
			Get(ref obj.m_bRead);
			Get(ref obj.m_listPostRewardInfo);
			Get(ref obj.m_Para);

            return this;
		}

		/// <summary>
		/// Mirrors Put(JRewardInfo). List&lt;JRewardInfo&gt; reads these one after another after
		/// its 2-byte count.
		/// </summary>
		public JEventBuff Get( ref JRewardInfo obj)
		{
			Get(ref obj.m_byRewardType);
			Get(ref obj.m_sRewardID);
			Get(ref obj.m_nRewardValue);

			return this;
		}

		/// <summary>
		/// Mirrors Put(JMoneyInfo). List&lt;JMoneyInfo&gt; reads one per element.
		/// </summary>
		public JEventBuff Get( ref JMoneyInfo obj)
		{
			Get(ref obj.m_byRewardType);
			Get(ref obj.m_nRewardValue);
			Get(ref obj.m_nGetValue);

			return this;
		}

		/// <summary>
		/// Mirrors Put(JArenaRankInfo): rank, nick, unit id, experience.
		/// </summary>
		public JEventBuff Get( ref JArenaRankInfo obj)
		{
			Get(ref obj.m_nRank);
			Get(ref obj.m_strNick);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_nAccountExp);

			return this;
		}

		/// <summary>
		/// The unit UID list is read into the existing collection, then the remaining fields in
		/// Put(JMineGatherInfo) order. Dictionary&lt;long, JMineGatherInfo&gt; reads one per entry.
		/// </summary>
		public JEventBuff Get( ref JMineGatherInfo obj)
		{
			Get(ref obj.m_nMineUID);
			Get(ref obj.m_listUnitUID);
			Get(ref obj.m_nGetPoint);
			Get(ref obj.m_nTotalBattleScore);
			Get(ref obj.m_byType);
			Get(ref obj.Lv);
			Get(ref obj.LastCalcTime);

			return this;
		}

		/// <summary>
		/// Mirrors Put(JGuildInfo) field by field. The two guild dictionaries are filled in place,
		/// so they must exist before the call.
		/// </summary>
		public JEventBuff Get( ref JGuildInfo obj)
		{
			Get(ref obj.m_nGuildUID);
			Get(ref obj.m_byGuildLv);
			Get(ref obj.m_strGuildName);
			Get(ref obj.m_strNotice);
			Get(ref obj.m_byUserCnt);
			Get(ref obj.m_byUserMaxCnt);
			Get(ref obj.m_nDonatePoint);
			Get(ref obj.m_nTodayMyDonatePoint);
			Get(ref obj.m_nMyDonatePoint);
			Get(ref obj.m_byGongbangLv);
			Get(ref obj.m_byGrade);
			Get(ref obj.m_dictGuildSkillLv);
			Get(ref obj.m_bySelGuildSkillIdx);
			Get(ref obj.m_dictGuildUserInfo);
			Get(ref obj.m_jSetting);
			Get(ref obj.m_byReqCnt);
			Get(ref obj.m_nGuildWarPoint);
			Get(ref obj.isHadPostRewardData);

            return this;
		}

		/// <summary>
		/// Two fields, the join flag and then the level limit.
		/// </summary>
		public JEventBuff Get( ref JGuildSetting obj)
		{
			Get(ref obj.m_bAllJoin);
			Get(ref obj.m_byLimitLv);

			return this;
		}

		/// <summary>
		/// The fields after m_nTodayDonatePoint were added later in sequence. They sit at the end
		/// of the record on both sides, and that placement keeps earlier offsets unchanged.
		/// Dictionary&lt;long, JGuildUserInfo&gt; reads one per entry.
		/// </summary>
		public JEventBuff Get( ref JGuildUserInfo obj)
		{
			Get(ref obj.m_nAccountUID);
			Get(ref obj.m_nAccountExp);
			Get(ref obj.m_strNick);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_byGrade);
			Get(ref obj.m_sLastConnectTime);
			Get(ref obj.m_nTodayDonatePoint);
			// [VIP_define_Contrib]
			Get(ref obj.VipRank);
			// [DragonJewel(HeroStarLvl)_define_Contrib]
			Get(ref obj.HeroStarLvl);
			Get(ref obj.FightValue);

			return this;
		}

		/// <summary>
		/// Eight fields in Put(JGuildRecommendInfo) order, ending with the setting record.
		/// </summary>
		public JEventBuff Get( ref JGuildRecommendInfo obj)
		{
			Get(ref obj.m_nGuildUID);
			Get(ref obj.m_byGuildLv);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_strGuildName);
			Get(ref obj.m_strGuildNotice);
			Get(ref obj.m_byUserCnt);
			Get(ref obj.m_byUserMaxCnt);
			Get(ref obj.m_jSetting);

			return this;
		}

		/// <summary>
		/// Guild UID, skill info collection, then m_nGuildName, the same order Put(JGuildSkillInfo)
		/// uses.
		/// </summary>
		public JEventBuff Get( ref JGuildSkillInfo obj)
		{
			Get(ref obj.m_nGuildUID);
			Get(ref obj.SkillInfos);
			Get(ref obj.m_nGuildName);

			return this;
		}

		/// <summary>
		/// Same leading fields as the guild user record, without grade or donation. This record
		/// ends after HeroStarLvl.
		/// </summary>
		public JEventBuff Get( ref JGuildJoinReqInfo obj)
		{
			Get(ref obj.m_nAccountUID);
			Get(ref obj.m_nAccountExp);
			Get(ref obj.m_strNick);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_sLastConnectTime);
			// [VIP_define_Contrib]
			Get(ref obj.VipRank);
			// [DragonJewel(HeroStarLvl)_define_Contrib]
			Get(ref obj.HeroStarLvl);

			return this;
		}

		/// <summary>
		/// HP first, then the nested unit record. List&lt;JAbyssUnitInfo&gt; reads one per element.
		/// </summary>
		public JEventBuff Get( ref JAbyssUnitInfo obj)
		{
			Get(ref obj.m_fHP);
			Get(ref obj.m_jUnitInfo);

			return this;
		}

		/// <summary>
		/// The unit list comes last, after six scalar fields. Dictionary&lt;byte, JAbyssInfo&gt;
		/// reads one record per entry.
		/// </summary>
		public JEventBuff Get( ref JAbyssInfo obj)
		{
			Get(ref obj.m_nAbyssUID);
			Get(ref obj.m_nAccountExp);
			Get(ref obj.m_sLeaderUnitID);
			Get(ref obj.m_strNick);
			Get(ref obj.m_byStep);
			Get(ref obj.m_bReward);
			Get(ref obj.m_listAbyssUnitInfo);

			return this;
		}

		/// <summary>
		/// Eight fields in Put(JMineRobHistory) order. List&lt;JMineRobHistory&gt; reads one per
		/// element.
		/// </summary>
		public JEventBuff Get( ref JMineRobHistory obj)
		{
			Get(ref obj.m_nUID);
			Get(ref obj.m_strNick);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_byType);
			Get(ref obj.m_nGetPoint);
			Get(ref obj.m_bWin);
			Get(ref obj.m_bIsGetCandle);
			Get(ref obj.m_nLastRegTime);


			return this;
		}

		/// <summary>
		/// Six fields in Put(JLenusRankInfo) order.
		/// </summary>
		public JEventBuff Get( ref JLenusRankInfo obj)
		{
			Get(ref obj.m_nRank);
			Get(ref obj.m_sLeaderUnitID);
			Get(ref obj.m_strNick);
			Get(ref obj.m_nScore);
			Get(ref obj.m_byLeague);
			Get(ref obj.m_nExp);


			return this;
		}

		/// <summary>
		/// Six fields in Put(JLenusMyRankInfo) order.
		/// </summary>
		public JEventBuff Get( ref JLenusMyRankInfo obj)
		{
			Get(ref obj.m_nRank);
			Get(ref obj.m_nScore);
			Get(ref obj.m_byLeague);
			Get(ref obj.m_byTopLeague);
			Get(ref obj.m_nTopRank);
			Get(ref obj.m_byStreakWin);

			return this;
		}

		/// <summary>
		/// Four fields in Put(JQuestInfo) order. Dictionary&lt;short, JQuestInfo&gt; reads one per
		/// entry after its 2-byte key.
		/// </summary>
		public JEventBuff Get( ref JQuestInfo obj)
		{
			Get(ref obj.m_sQuestID);
			Get(ref obj.m_nCurValue);
			Get(ref obj.m_byStep);
			Get(ref obj.m_byRewardStep);

			return this;
		}

		/// <summary>
		/// Mirrors Put(JPVPUserInfo). The unit list is handled through the Structure path, and the
		/// remaining fields follow it.
		/// </summary>
		public JEventBuff Get( ref JPVPUserInfo obj)
		{
			Get(ref obj.m_nAccountUID);
			Get(ref obj.m_sAccountLv);
			Get(ref obj.m_byLeague);
			Get(ref obj.m_nScore);
			// A ref argument must match the parameter type exactly, so m_listUnitList is held in a
			// Structure-typed local. This routes it to Get(ref Structure), which lets the object's
			// own Deserialize read its part, matching the Structure cast in Put(JPVPUserInfo).
			JClass.Structure unitList = obj.m_listUnitList;
			Get(ref unitList);
			Get(ref obj.m_nRoomUID);
			Get(ref obj.m_strNick);
			Get(ref obj.m_byStreakWin);
			Get(ref obj.ServerId);
			Get(ref obj.m_UnitId);

			return this;
		}

		/// <summary>
		/// Five scalar fields, then RewardInfos, filled in place.
		/// </summary>
		public JEventBuff Get( ref JAttendInfo obj)
		{
			Get(ref obj.m_byAttendDay);
			Get(ref obj.m_bIsReward);
			Get(ref obj.m_sAttendHero);
			Get(ref obj.m_sYear);
			Get(ref obj.m_sMonth);
			Get(ref obj.RewardInfos);

			return this;
		}

		/// <summary>
		/// Eight fields in Put(JShopInfo) order, ending with the price. Dictionary&lt;int,
		/// JShopInfo&gt; reads one per entry.
		/// </summary>
		public JEventBuff Get(ref JShopInfo obj)
		{
			Get(ref obj.m_byShopType);
			Get(ref obj.m_byProductInfo);
			Get(ref obj.m_byReqInfo);
			Get(ref obj.m_buyCount);
			Get(ref obj.m_limitType);
			Get(ref obj.m_limitNum);
			Get(ref obj.m_id);
			Get(ref obj.m_priceFloat);

			return this;
		}

		/// <summary>
		/// Event id, title, content, then start and finish, the same order Put(JEventInfo) uses.
		/// </summary>
		public JEventBuff Get(ref JEventInfo obj)
		{
			Get(ref obj.m_byEventID);
			Get(ref obj.m_strTitle);
			Get(ref obj.m_strContent);
			Get(ref obj.m_dStart);
			Get(ref obj.m_dFinish);

			return this;
		}

        /// <summary>
        /// Mirrors Put(JChatMsg), including the trailing account id, guild id and voice flag.
        /// </summary>
        public JEventBuff Get(ref JChatMsg obj)
        {
            // The message type enum is sent as one byte. It is read into a byte first and then
            // cast to JChatMsg.Type.
            byte enumVal = 0;

            Get(ref enumVal);
            obj.m_eType = (JChatMsg.Type)enumVal;


            Get(ref obj.m_strNick);
            Get(ref obj.m_sAccountLv);
            Get(ref obj.m_sUnitID);

            Get(ref obj.m_strMsg);
            Get(ref obj.m_dTime);
            Get(ref obj.m_AccountId);
            Get(ref obj.m_GuildId);
            Get(ref obj.isVoice);


            return this;
        }

        /// <summary>
        /// Three fields in Put(JChapterRewardinfo) order, read once per element by its list reader.
        /// </summary>
        public JEventBuff Get(ref JChapterRewardinfo obj)
        {
            Get(ref obj.m_sChapter);
            Get(ref obj.m_byDunType);
            Get(ref obj.m_byRewardIndex);            

            return this;
        }

        /// <summary>
        /// Mirrors Put(JResultRandomBoxInfo): reward type, reward id, count.
        /// </summary>
        public JEventBuff Get(ref JResultRandomBoxInfo obj)
        {
            Get(ref obj.m_byRewardType);
            Get(ref obj.m_sRewardID);
            Get(ref obj.m_nCount);

            return this;
        }

        /// <summary>
        /// Five fields in Put(JGWarJobInfo) order.
        /// </summary>
        public JEventBuff Get(ref JGWarJobInfo obj)
        {
            Get(ref obj.m_nAccountUID);
            Get(ref obj.m_sUnitID);
            Get(ref obj.m_strNick);
            Get(ref obj.m_nAccountExp);
            Get(ref obj.m_byJob);

            return this;
        }

        /// <summary>
        /// Unit, nick and experience, then the three donation values in order.
        /// </summary>
        public JEventBuff Get(ref JGWarDonateInfo obj)
        {
            Get(ref obj.m_sUnitID);
            Get(ref obj.m_strNick);
            Get(ref obj.m_nAccountExp);
            Get(ref obj.m_nGWarDonate1);
            Get(ref obj.m_nGWarDonate2);
            Get(ref obj.m_nGWarDonate3);

            return this;
        }

        /// <summary>
        /// Six fields in Put(JGWarRecord) order.
        /// </summary>
        public JEventBuff Get(ref JGWarRecord obj)
        {
            Get(ref obj.m_byResult);            
            Get(ref obj.m_strOtherGuildName);
            Get(ref obj.m_byOtherGuildLv);            
            Get(ref obj.m_dtRegDate);
            Get(ref obj.m_sOtherDBIdx);
            Get(ref obj.m_nOtherGuildUID);
            return this;
        }

        /// <summary>
        /// Seven fields in Put(JGWarResultInfo) order.
        /// </summary>
        public JEventBuff Get(ref JGWarResultInfo obj)        
        {
            Get(ref obj.m_nGuildUID);
            Get(ref obj.m_strGuildName);
            Get(ref obj.m_byGuildLv);
            Get(ref obj.m_sWin);
            Get(ref obj.m_sDraw);
            Get(ref obj.m_sLose);
            Get(ref obj.m_sDBIdx);

            return this;
        }

        /// <summary>
        /// The unit list is the last field, read into the existing collection.
        /// </summary>
        public JEventBuff Get(ref JGWarPVPUserInfo obj)
        {
            Get(ref obj.m_nAccountUID);
            Get(ref obj.m_sAccountLv);
            Get(ref obj.m_nRoomUID);
            Get(ref obj.m_strNick);
            Get(ref obj.m_byJob);
            Get(ref obj.m_listUnitList);

            return this;
        }

        /// <summary>
        /// Reads a full JUnitInfo record, including its JUnitMinInfo head, followed by m_fHP.
        /// </summary>
        public JEventBuff Get(ref JUnitHPInfo obj)
        {
            // The JUnitInfo-typed local is needed because ref parameters require an exact type
            // match. It selects the JUnitInfo overload instead of this one.
            JClass.JUnitInfo unitInfo = obj;
            Get(ref unitInfo);
            Get(ref obj.m_fHP);

            return this;
        }

        /// <summary>
        /// Reads a full JUnitInfo record, then the helper's nickname. Dictionary&lt;int,
        /// JHelperUnitInfo&gt; reads one per entry.
        /// </summary>
        public JEventBuff Get(ref JHelperUnitInfo obj)
        {
			// Same base-typed local as in Get(ref JUnitHPInfo), so the JUnitInfo fields come
			// first, as Put(JHelperUnitInfo) writes them.
			JClass.JUnitInfo unitInfo = obj;
			Get(ref unitInfo);
            Get(ref obj.m_strNick);

            return this;
        }

		/// <summary>
		/// Two position fields, X then Y.
		/// </summary>
		public JEventBuff Get(ref JGWarPosInfo obj)
		{
			Get(ref obj.m_byPosX);
			Get(ref obj.m_byPosY);

			return this;
		}
		/// <summary>
		/// Position, tile state, counts, then the enemy list. Both the tile dictionary and the tile
		/// list readers call this per tile.
		/// </summary>
		public JEventBuff Get(ref JGuildWarMapTile obj)
		{            
            Get(ref obj.m_byPosX);
			Get(ref obj.m_byPosY);

			Get(ref obj.m_sValue);
			Get(ref obj.m_byTeam);
            Get(ref obj.m_bBattle);

			Get(ref obj.m_byAllyCount);
			Get(ref obj.m_byEnemyCount);
			Get(ref obj.m_listEnemyInfo);

			return this;
		}

		/// <summary>
		/// Fourteen fields in Put(JGuildWarUser) order, ending with the unit list.
		/// Dictionary&lt;long, JGuildWarUser&gt; reads one per entry.
		/// </summary>
		public JEventBuff Get(ref JGuildWarUser obj)
		{
			Get(ref obj.m_nUID);
			Get(ref obj.m_sUnitID);
			Get(ref obj.m_byJob);
			Get(ref obj.m_byState);
			Get(ref obj.m_byTeam);
			Get(ref obj.m_sLv);
			Get(ref obj.m_strNick);
			Get(ref obj.m_byPosX);
			Get(ref obj.m_byPosY);
			Get(ref obj.m_nCoolTime);
			Get(ref obj.m_nRemainSkillCoolTime1);
			Get(ref obj.m_nRemainSkillCoolTime2);
			Get(ref obj.m_byScoutSkillMoveCnt);
			Get(ref obj.m_listUnitInfo);

			return this;
		}

		/// <summary>
		/// Server id, then the user dictionary filled in place. Dictionary&lt;byte,
		/// JGuildWarTeam&gt; reads one per entry.
		/// </summary>
		public JEventBuff Get(ref JGuildWarTeam obj)
		{
			Get(ref obj.m_nServerID);
			Get(ref obj.m_dicUsers);

			return this;
		}

		/// <summary>
		/// The map dictionary comes before the team dictionary, the same order
		/// Put(JGuildWarMapInfo) uses.
		/// </summary>
		public JEventBuff Get(ref JGuildWarMapInfo obj)
		{
                Get(ref obj.m_dicMap);        
			Get(ref obj.m_dicTeam);

			return this;
		}

        /// <summary>
        /// Team, account, then the old and new position records.
        /// </summary>
        public JEventBuff Get(ref JGWarUserUpdate obj)
        {
            Get(ref obj.m_byTeam);
            Get(ref obj.m_nAccountUID);
            Get(ref obj.m_jDelPosInfo);
            Get(ref obj.m_jNewPosInfo);

            return this;
        }

        /// <summary>
        /// Seven fields in Put(JLogUniversalInfo) order.
        /// </summary>
        public JEventBuff Get(ref JLogUniversalInfo obj)
        {
            Get(ref obj.m_nAccountUID);
            Get(ref obj.m_strMail);
            Get(ref obj.m_strNick);
            Get(ref obj.m_byLoginType);
            Get(ref obj.m_nLevel);
            Get(ref obj.m_strModel);
            Get(ref obj.m_sDBIdx);
            return this;
        }

        /// <summary>
        /// Four fields in Put(JLogPayinfo) order. Both the list reader and the Dictionary&lt;short,
        /// List&lt;JLogPayinfo&gt;&gt; reader use it.
        /// </summary>
        public JEventBuff Get(ref JLogPayinfo obj)
        {
            Get(ref obj.m_byPayType);
            Get(ref obj.m_sPayID);
            Get(ref obj.m_nCnt);
            Get(ref obj.m_byActiveID);

            return this;
        }

        /// <summary>
        /// Nine contribution and play-time fields. JContributeExtend reuses this as its head.
        /// </summary>
        public JEventBuff Get(ref JContribute obj)
        {
            Get(ref obj.m_nContribute);
            Get(ref obj.m_nConqure);
            Get(ref obj.m_sBattleCnt);
            Get(ref obj.m_sBattleWinCnt);
            Get(ref obj.m_nDonateRate);
            Get(ref obj.m_sUseScan);
            Get(ref obj.m_sMeteoEnemyKill);
            Get(ref obj.m_nPlayTimeMin);
            Get(ref obj.m_nPlayTimeSec);
            return this;
        }

        /// <summary>
        /// The base JContribute fields are read first, then the extended identity fields, mirroring
        /// Put(JContributeExtend).
        /// </summary>
        public JEventBuff Get(ref JContributeExtend obj)
        {
            // Passing through a JContribute-typed local selects the base overload, because a ref
            // argument must match the parameter type exactly.
            JContribute contribute = obj;
            Get(ref contribute);
            Get(ref obj.m_nGuildUID);
            Get(ref obj.m_nAccountUID);
            Get(ref obj.m_strNick);
            Get(ref obj.m_sDBIdx);
            Get(ref obj.m_sUnitID);
            Get(ref obj.m_byTeam);
            return this;
        }

        /// <summary>
        /// The HP list comes last and is filled in place.
        /// </summary>
        public JEventBuff Get(ref JGuildWarEnemyInfo obj)
        {
            Get(ref obj.m_nEnemyUID);
            Get(ref obj.m_sEnemyUnitID);
            Get(ref obj.m_byJob);
            Get(ref obj.m_listHP);

            return this;
        }

        /// <summary>
        /// The two flags, the two values, then the two remaining counts, in
        /// Put(JChargeDailyPackInfo) order.
        /// </summary>
        public JEventBuff Get(ref JChargeDailyPackInfo obj)
        {
            Get(ref obj.m_bChargeValue1);
            Get(ref obj.m_bChargeValue2);
            Get(ref obj.m_nChargeValue1);
            Get(ref obj.m_nChargeValue2);
            Get(ref obj.m_byRemainCount1);
            Get(ref obj.m_byRemainCount2);

            return this;
        }

        /// <summary>
        /// Six fields in Put(JEventBaseInfo) order. List&lt;JEventBaseInfo&gt; reads one per
        /// element.
        /// </summary>
        public JEventBuff Get(ref JEventBaseInfo obj)
        {
            Get(ref obj.m_sGroupID);
            Get(ref obj.m_byEventType);
            Get(ref obj.m_byStep);
            Get(ref obj.m_nValue);
            Get(ref obj.m_bAchieve);
             Get(ref obj.m_bReward);

            return this;
        }

        /// <summary>
        /// The event list is read first into the existing collection, then dates, the remaining
        /// time, the step and the read flag.
        /// </summary>
        public JEventBuff Get(ref JEventAccountInfo obj)
        {
            Get(ref obj.m_listEventInfo);
            Get(ref obj.m_dtStartDate);
            Get(ref obj.m_dtFinishDate);
            Get(ref obj.m_nFinishReaminTime);
            Get(ref obj.m_byCurStep);
            Get(ref obj.m_bRead);

            return this;
        }

        /// <summary>
        /// The event list comes first, followed by three scalar fields.
        /// </summary>
        public JEventBuff Get(ref JEventCarnivalInfo obj)
        {
            Get(ref obj.m_listEventInfo);
            Get(ref obj.m_byLastDay);
            Get(ref obj.m_nFinishReaminTime);
            Get(ref obj.m_nReceiptRemainTime);

            return this;
        }

        /// <summary>
        /// Four currency fields in Put(JCashCubicInfo) order.
        /// </summary>
        public JEventBuff Get(ref JCashCubicInfo obj)
        {
            Get(ref obj.m_nGetUseCashCubic);
            Get(ref obj.m_nCurCashCubic);
            Get(ref obj.m_nGetUseBonusCubic);
            Get(ref obj.m_nCurBonusCubic);

            return this;
        }

        /// <summary>
        /// Mirrors Put(JBossUserInfo) field by field, including the robot and ping fields at the
        /// end. List&lt;JBossUserInfo&gt; reads one per element.
        /// </summary>
        public JEventBuff Get(ref JBossUserInfo obj)
        {
            Get(ref obj.m_nServerID);
            Get(ref obj.m_nAccountUID);
            Get(ref obj.m_strNickTitle);
            Get(ref obj.m_strNick);
            Get(ref obj.m_sAccountLv);
            Get(ref obj.m_listUnitList);

            Get(ref obj.m_nRoomUID);
            Get(ref obj.m_sBossLv);

            Get(ref obj.m_nAdminHostID);
            Get(ref obj.m_sRevivalCnt);

            Get(ref obj.m_jGuildSkillInfo);

            Get(ref obj.IsRobot);
            Get(ref obj.WarPower);
            Get(ref obj.LenusRank);
            Get(ref obj.LenusByLeague);
            Get(ref obj.m_LeaderUnitID);
            Get(ref obj.m_nPing);
            Get(ref obj.m_bReadyState);

            return this;
        }

        /// <summary>
        /// UID, image address, link. Dictionary&lt;int, JFrontAdInfo&gt; reads one per entry.
        /// </summary>
        public JEventBuff Get(ref JFrontAdInfo obj)
        {
            Get(ref obj.m_nUID);
            Get(ref obj.m_strImgURL);
            Get(ref obj.m_strLink);

            return this;
        }

        /// <summary>
        /// The stat dictionary, filled in place, and then the save flag.
        /// </summary>
        public JEventBuff Get(ref JTrainingResult obj)
        {
            Get(ref obj.m_dictStatVal);
            Get(ref obj.m_bIsSave);

            return this;
        }

        /// <summary>
        /// Eight fields in Put(JChatUserInfoBase) order.
        /// </summary>
        public JEventBuff Get(ref JChatUserInfoBase obj)
        {
            Get(ref obj.m_sChannelNum);
            Get(ref obj.nHostID);
            Get(ref obj.m_nAccountUID);
            Get(ref obj.m_strNick);
            Get(ref obj.m_sAccountLv);
            Get(ref obj.m_sUnitID);
            Get(ref obj.m_nGuildUID);
            Get(ref obj.Vip);

            return this;
        }

		//-----------------------------------------------------
		// input 함수 ( overloading )
		//-----------------------------------------------------

		/// Struct input 함수
		public JEventBuff Put(JAccountInfo obj)
		{
			// Writes the account record with no tags, lengths or version marker. The reader
			// recovers fields purely by position, so this sequence and Get(ref JAccountInfo) must
			// stay identical. Nested records and collections write their own counts and fields
			// through the overloads picked from each field's declared type. A null list or
			// dictionary field throws NullReferenceException when its overload reads Count.
			Put(obj.m_nAccountUID);
			Put(obj.m_strMail);
			Put(obj.m_strNick);
			Put(obj.m_nExp);
			Put(obj.m_nGold);
			Put(obj.m_nCubic);
			Put(obj.m_sGogi);
			Put(obj.m_dictUnit);
			Put(obj.CommonItemDetails);
			Put(obj.m_dicEliteList);
			Put(obj.m_dictDunList);
			Put(obj.m_jLabyUpdateInfo);
			Put(obj.m_listLabyHistory);
			Put(obj.m_nGogiRemainSec);
			Put(obj.m_nSkillPoint);
			Put(obj.m_byBuySkillPointCnt);
			Put(obj.m_nSkillPointRemainSec);
			Put(obj.m_sUnitID);
			Put(obj.m_jGuildSkillInfo);
			Put(obj.m_sCandleCnt);
			Put(obj.m_nCandleRemainSec);
			Put(obj.m_sAuthCode);
			Put(obj.m_jAttendinfo);
			Put(obj.m_nLabyrinthPoint);
			Put(obj.m_bEventRead);

			// 원가 할인권
			Put(obj.m_byVIPStep);
			Put(obj.m_nVIPCubic);
			Put(obj.m_byBuyLenusPlayCnt);
			Put(obj.m_byBuyArenaPlayCnt);
			Put(obj.m_byBuyGogiCnt);
			Put(obj.m_byBuyGoldCnt);
			Put(obj.m_byBuyNormalShopCnt);
			Put(obj.m_byBuyLenusShopCnt);
			Put(obj.m_byBuyLabyrinthShopCnt);
			Put(obj.m_byBuyGuildShopCnt);
			Put(obj.m_byBuyAbyssShopCnt);
			Put(obj.m_byBuyArenaShopCnt);
			Put(obj.m_byBuyRestShopCnt);
			Put(obj.m_listChapterReward);
			Put(obj.m_byDailyFreeGoldPullCnt);
			Put(obj.m_nFreeGoldRemainSec);
			Put(obj.m_nFreeCubicRemainSec);
			Put(obj.m_dictAccountSkill);
			Put(obj.m_nStoryHistory0);
			Put(obj.m_nStoryHistory64);
			Put(obj.m_nStoryHistory128);
			Put(obj.m_jChargeDailyPack);

			Put(obj.m_bChargeFirst);
			Put(obj.m_bDimenCubicTenFirst);
			Put(obj.m_bChargeGrowthPack);   // 성장 이벤트

			Put(obj.m_byBuyBlackmarketShopCnt);     // 블랙장터 구매 정보(횟수)
			Put(obj.m_nBlackmarketRemainSec);       // 블랙장터 구매 정보(갱신 초)

			Put(obj.m_dictVIPProductBuyInfo);

			// [Group_War_define_Contrib] 고유유닛 레벨, 길드 상점 추가
			Put(obj.m_byBuyGuildWarShopCnt);
			Put(obj.m_nCurRestPoint);

			// [Point_System_define_Contrib] 포인트 시스템 지원(아레나, 유저배틀DP, 어비스)
			Put(obj.m_nArenaPoint);
			Put(obj.m_nUserDonatePoint);

			Put(obj.m_nAbyssPoint);
			Put(obj.m_nLenusPoint);

			Put(obj.m_nGuildWarPoint);
			Put(obj.m_bDimenPremCubicTenFirst);
			Put(obj.m_bIsExistFrontAd);

			Put(obj.m_sClientTimeout);

			Put(obj.m_listFirstBuy);
            Put(obj.m_GroupWarHonorPoint);

			// [WantedShopNew_define_Contrib] 구인게시라 상점 추가
			Put(obj.m_byBuyWantedShopGogiCnt);
			Put(obj.m_byBuyWantedShopRefreshCnt);

            Put(obj.m_nGemCrystal);
            Put(obj.m_nDragonCoin);
            Put(obj.m_iNobilityLv);

            Put(obj.FightTeams);
            Put(obj.StoryChoose);
            Put(obj.BloodTeamId);
            Put(obj.m_FriendshipPoint);
            return this;
		}

		/// Struct input 함수
		public JEventBuff Put(JUnitMinInfo obj)
		{
			// Five fields, the head of every JUnitInfo record on the wire.
			Put(obj.m_nUnitUID);
			Put(obj.m_sUnitID);
			Put(obj.m_nUnitExp);
			Put(obj.m_byUnitGrade);
			Put(obj.m_byUpgStep);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put(JUnitInfo obj)
		{
			// Casting to JUnitMinInfo picks the base overload, so the five base fields go first.
			// Get(ref JUnitInfo) reads them back the same way.
			Put((JUnitMinInfo)obj);
			Put(obj.m_listSkillLv);
			Put(obj.m_dictAdditionalSkill);
			Put(obj.Attrs);
			Put(obj.CurHp);
			Put(obj.PersonalEquipId);
			Put(obj.PersonalEquipScore);
			Put(obj.FightValue);
			Put(obj.PersonalEquipControlLv);
			// [PersonalEquip_define_Contrib]

			return this;
		}

		/// <summary>
		/// Writes a 2-byte entry count, then each key as a 2-byte short and its float in 4 bytes.
		/// At 6 bytes per entry, 3 attributes take 2 + 18 = 20 bytes. Convert.ToInt16 throws
		/// OverflowException above 32767 entries, and enum keys must fit in a short.
		/// </summary>
		public JEventBuff Put(Dictionary<LJAttrTypeEnum, float> obj)
		{
			Put(Convert.ToInt16(obj.Count));

			foreach (KeyValuePair<LJAttrTypeEnum, float> pair in obj)
			{
				Put((short)pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JItemInfo obj)
		{
			// UID, ID and count, in the order Get(ref JItemInfo) reads them.
			Put(obj.m_nItemUID);
			Put(obj.m_sItemID);
			Put(obj.m_nItemCnt);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JUnitPieceInfo obj)
		{
			Put(obj.m_nUnitPieceUID);
			Put(obj.m_sUnitPieceID);
			Put(obj.m_nUnitPieceCnt);
			Put(obj.m_bUnit);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JItemPieceInfo obj)
		{
			Put(obj.m_nItemPieceUID);
			Put(obj.m_sItemPieceID);
			Put(obj.m_nItemPieceCnt);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JConsumeItemInfo obj)
		{
			Put(obj.m_nConsumeItemUID);
			Put(obj.m_sConsumeItemID);
			Put(obj.m_nConsumeItemCnt);
			Put(obj.m_sSourceID);

			return this;
		}

        // [PersonalEquip_define_Contrib]
        public JEventBuff Put(JPersonalEquipInfo obj)
        {
            // The field order here is the one Get(ref JPersonalEquipInfo) reads back.
            Put(obj.Id);
            Put(obj.EquipID);
            Put(obj.Attrs);
            Put(obj.m_nPersonalEquipCnt);
            Put(obj.Skills);
            Put(obj.UnitID);
            Put(obj.MaxSkillCount);

            return this;
        }

        /// <summary>
        /// Drop type, config id, item count.
        /// </summary>
        public JEventBuff Put(JNewCommonItemInfo obj)
        {
            Put(obj.DropType);
            Put(obj.ItemConfigId);
            Put(obj.ItemNum);

            return this;
        }

        /// <summary>
        /// Serialization is delegated to PersonalEquipAttr, which appends its own bytes to this
        /// buffer.
        /// </summary>
        public JEventBuff Put(PersonalEquipAttr obj) {
            obj.Serialize(this);
            return this;
        }
        /// <summary>
        /// A 2-byte count, then each attribute's own serialized bytes. The reader relies on the
        /// count to know how many times to call Deserialize.
        /// </summary>
        public JEventBuff Put(List<PersonalEquipAttr> obj) {
            Put(Convert.ToInt16(obj.Count));

            foreach (PersonalEquipAttr val in obj) {
                Put(val);
            }
            return this;
        }
        /// <summary>
        /// Same count-then-elements layout as the attribute list, read back by Get(ref
        /// List&lt;PersonalEquipSikll&gt;).
        /// </summary>
        public JEventBuff Put(List<PersonalEquipSikll> obj) {
            Put(Convert.ToInt16(obj.Count));

            foreach (PersonalEquipSikll val in obj) {
                Put(val);
            }
            return this;
        }
        /// <summary>
        /// The skill type writes its own bytes through Serialize.
        /// </summary>
        public JEventBuff Put(PersonalEquipSikll obj) {
            obj.Serialize(this);
            return this;
        }

        /// <summary>
        /// JDropInfo writes its own layout, and Get(ref JDropInfo) calls the matching Deserialize.
        /// </summary>
        public JEventBuff Put(JDropInfo obj) {
            obj.Serialize(this);
            return this;
        }

        /// Struct input 함수
        public JEventBuff Put( JResultInfo obj)
		{
			// Four fields in the order Get(ref JResultInfo) reads them.
			Put(obj.m_byRewardType);
			Put(obj.m_nUID);
			Put(obj.m_sID);
			Put(obj.m_nCurCount);

			return this;
		}

		public JEventBuff Put(JEquipmentInfo obj)
		{
			Put(obj.m_byIdx);
			Put(obj.m_byLv);
			Put(obj.m_byUpgStep);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JEliteInfo obj)
		{
			// Four fields, matched by Get(ref JEliteInfo).
			Put(obj.m_sDunID);
			Put(obj.m_sRemainClearCount);
			Put(obj.m_byStar);
            Put(obj.m_byInitCount);

			return this;
		}

		/// Struct List input 함수
		public JEventBuff Put( List<JEliteInfo> obj)
		{
			// Convert.ToInt16 throws OverflowException for lists longer than 32767 rather than
			// wrapping. Nearly every list and dictionary writer here uses the same 2-byte count.
			Put(Convert.ToInt16(obj.Count));

			foreach (JEliteInfo val in obj)
			{
				Put(val);
			}

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JArenaMyInfo obj)
		{
			// Rank, then the team dictionary with its own count.
			Put(obj.m_nRank);
			Put(obj.m_dictArenaTeam);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JArenaTeamInfo obj)
		{
			Put(obj.m_nUnitUID1);
			Put(obj.m_nUnitUID2);
			Put(obj.m_nUnitUID3);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JArenaOtherInfo obj)
		{
			Put(obj.m_nAccountUID);
			Put(obj.m_strNick);
			Put(obj.m_nAccountExp);
			Put(obj.m_nRank);
			Put(obj.m_sUnitID);
			Put(obj.m_dictUnitInfo);
			Put(obj.m_sAccountLv);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JArenaRecordInfo obj)
		{
			Put(obj.m_strNick);
			Put(obj.m_nAccountExp);
			Put(obj.m_bWin);
			Put(obj.m_nGetRank);
			Put(obj.m_sLastArenaMinute);
			Put(obj.m_sUnitID);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JLabyrinthProgInfo obj)
		{
			// Array lengths are not written. The reader's arrays must already have the same
			// lengths for the fields after them to line up.
			for (int i = 0; i < obj.m_anRemainDunID.Length; ++i)
			{
				Put(obj.m_anRemainDunID[i]);
			}

			for (int i = 0; i < obj.m_anRemainBuff.Length; ++i)
			{
				Put(obj.m_anRemainBuff[i]);
			}

			Put(obj.m_sLbyID);
			Put(obj.m_sLastLbyID);
			Put(obj.m_sCurFieldID);
			Put(obj.m_listCurBuff);
			Put(obj.m_dictRemainUnitHP);
			Put(obj.m_bMidBossKill);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JLabyrinthUpdateInfo obj)
		{
			// The enum goes out as a single byte, matching the byte read and cast in Get(ref
			// JLabyrinthUpdateInfo).
			Put((byte)obj.m_eLbyType);
			Put(obj.m_sLbyID);
			Put(obj.m_sLastLbyID);
			Put(obj.m_byLbyType0Cnt);
			Put(obj.m_byLbyType1Cnt);
			Put(obj.m_byLbyType2Cnt);
			Put(obj.m_bIsCurDay);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JAccountExpGogiInfo obj)
		{
			// Experience, m_sGogi, then AccountAddExp.
			Put(obj.m_nAccountExp);
			Put(obj.m_sGogi);
			Put(obj.AccountAddExp);
            return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JPostMainInfo obj)
		{
			Put(obj.m_nPostUID);
			Put(obj.m_strSenderNick);
			Put(obj.ConfigId);
			Put(obj.m_strPostTitle);
			Put(obj.m_bRead);
			Put(obj.m_nRemainTime);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JPostInfo obj)
		{
			Put(obj.m_nPostUID);
			Put(obj.m_strPostContent);
			Put(obj.m_bRead);
			Put(obj.m_listPostRewardInfo);
			Put(obj.m_Para);

            return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JRewardInfo obj)
		{
			Put(obj.m_byRewardType);
			Put(obj.m_sRewardID);
			Put(obj.m_nRewardValue);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put(JMoneyInfo obj)
		{
			Put(obj.m_byRewardType);
			Put(obj.m_nRewardValue);
			Put(obj.m_nGetValue);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JArenaRankInfo obj)
		{
			Put(obj.m_nRank);
			Put(obj.m_strNick);
			Put(obj.m_sUnitID);
			Put(obj.m_nAccountExp);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JMineGatherInfo obj)
		{
			Put(obj.m_nMineUID);
			Put(obj.m_listUnitUID);
			Put(obj.m_nGetPoint);
			Put(obj.m_nTotalBattleScore);
			Put(obj.m_byType);
			Put(obj.Lv);
			Put(obj.LastCalcTime);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JGuildInfo obj)
		{
			// Eighteen fields in the order Get(ref JGuildInfo) reads them. The dictionaries write
			// their own 2-byte counts.
			Put(obj.m_nGuildUID);
			Put(obj.m_byGuildLv);
			Put(obj.m_strGuildName);
			Put(obj.m_strNotice);
			Put(obj.m_byUserCnt);
			Put(obj.m_byUserMaxCnt);
			Put(obj.m_nDonatePoint);
			Put(obj.m_nTodayMyDonatePoint);
			Put(obj.m_nMyDonatePoint);
			Put(obj.m_byGongbangLv);
			Put(obj.m_byGrade);
			Put(obj.m_dictGuildSkillLv);
			Put(obj.m_bySelGuildSkillIdx);
			Put(obj.m_dictGuildUserInfo);
			Put(obj.m_jSetting);
			Put(obj.m_byReqCnt);
			Put(obj.m_nGuildWarPoint);
			Put(obj.isHadPostRewardData);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JGuildSetting obj)
		{
			Put(obj.m_bAllJoin);
			Put(obj.m_byLimitLv);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JGuildUserInfo obj)
		{
			// The order matches Get(ref JGuildUserInfo), including the trailing VipRank,
			// HeroStarLvl and FightValue.
			Put(obj.m_nAccountUID);
			Put(obj.m_nAccountExp);
			Put(obj.m_strNick);
			Put(obj.m_sUnitID);
			Put(obj.m_byGrade);
			Put(obj.m_sLastConnectTime);
			Put(obj.m_nTodayDonatePoint);
			// [VIP_define_Contrib]
			Put(obj.VipRank);
			// [DragonJewel(HeroStarLvl)_define_Contrib]
			Put(obj.HeroStarLvl);
			Put(obj.FightValue);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JGuildRecommendInfo obj)
		{
			Put(obj.m_nGuildUID);
			Put(obj.m_byGuildLv);
			Put(obj.m_sUnitID);
			Put(obj.m_strGuildName);
			Put(obj.m_strGuildNotice);
			Put(obj.m_byUserCnt);
			Put(obj.m_byUserMaxCnt);
			Put(obj.m_jSetting);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JGuildSkillInfo obj)
		{
			Put(obj.m_nGuildUID);
			Put(obj.SkillInfos);
			Put(obj.m_nGuildName);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JGuildJoinReqInfo obj)
		{
			Put(obj.m_nAccountUID);
			Put(obj.m_nAccountExp);
			Put(obj.m_strNick);
			Put(obj.m_sUnitID);
			Put(obj.m_sLastConnectTime);
			// [VIP_define_Contrib]
			Put(obj.VipRank);
			// [DragonJewel(HeroStarLvl)_define_Contrib]
			Put(obj.HeroStarLvl);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JAbyssUnitInfo obj)
		{
			Put(obj.m_fHP);
			Put(obj.m_jUnitInfo);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JAbyssInfo obj)
		{
			Put(obj.m_nAbyssUID);
			Put(obj.m_nAccountExp);
			Put(obj.m_sLeaderUnitID);
			Put(obj.m_strNick);
			Put(obj.m_byStep);
			Put(obj.m_bReward);
			Put(obj.m_listAbyssUnitInfo);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JMineRobHistory obj)
		{
			Put(obj.m_nUID);
			Put(obj.m_strNick);
			Put(obj.m_sUnitID);
			Put(obj.m_byType);
			Put(obj.m_nGetPoint);
			Put(obj.m_bWin);
			Put(obj.m_bIsGetCandle);
			Put(obj.m_nLastRegTime);
			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JLenusRankInfo obj)
		{
			Put(obj.m_nRank);
			Put(obj.m_sLeaderUnitID);
			Put(obj.m_strNick);
			Put(obj.m_nScore);
			Put(obj.m_byLeague);
			Put(obj.m_nExp);
			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JLenusMyRankInfo obj)
		{
			Put(obj.m_nRank);
			Put(obj.m_nScore);
			Put(obj.m_byLeague);
			Put(obj.m_byTopLeague);
			Put(obj.m_nTopRank);
			Put(obj.m_byStreakWin);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JQuestInfo obj)
		{
			Put(obj.m_sQuestID);
			Put(obj.m_nCurValue);
			Put(obj.m_byStep);
			Put(obj.m_byRewardStep);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JPVPUserInfo obj)
		{
			Put(obj.m_nAccountUID);
			Put(obj.m_sAccountLv);
			Put(obj.m_byLeague);
			Put(obj.m_nScore);
			// Casting to Structure routes the unit list to Put(Structure), which calls its own
			// Serialize. This mirrors the Structure local in Get(ref JPVPUserInfo).
			Put((JClass.Structure)obj.m_listUnitList);
			Put(obj.m_nRoomUID);
			Put(obj.m_strNick);
			Put(obj.m_byStreakWin);
			Put(obj.ServerId);
			Put(obj.m_UnitId);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JAttendInfo obj)
		{
			Put(obj.m_byAttendDay);
			Put(obj.m_bIsReward);
			Put(obj.m_sAttendHero);
			Put(obj.m_sYear);
			Put(obj.m_sMonth);
			Put(obj.RewardInfos);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put( JShopInfo obj)
		{
			Put(obj.m_byShopType);
			Put(obj.m_byProductInfo);
			Put(obj.m_byReqInfo);
			Put(obj.m_buyCount);
			Put(obj.m_limitType);
			Put(obj.m_limitNum);
			Put(obj.m_id);
			Put(obj.m_priceFloat);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put(JEventInfo obj)
		{
			Put(obj.m_byEventID);
			Put(obj.m_strTitle);
			Put(obj.m_strContent);
			Put(obj.m_dStart);
			Put(obj.m_dFinish);

			return this;
		}

        public JEventBuff Put(JChatMsg obj)
        {
            // The message type is narrowed to one byte, matching the byte that Get(ref JChatMsg)
            // reads and casts back.
            Put((byte)obj.m_eType);

            Put(obj.m_strNick);
            Put(obj.m_sAccountLv);
            Put(obj.m_sUnitID);

            Put(obj.m_strMsg);
            Put(obj.m_dTime);
            Put(obj.m_AccountId);
            Put(obj.m_GuildId);
            Put(obj.isVoice);


            return this;
        }

        public JEventBuff Put(JChapterRewardinfo obj)
        {
            Put(obj.m_sChapter);
            Put(obj.m_byDunType);
            Put(obj.m_byRewardIndex);

            return this;
        }

        public JEventBuff Put(JResultRandomBoxInfo obj)
        {
            Put(obj.m_byRewardType);
            Put(obj.m_sRewardID);
            Put(obj.m_nCount);

            return this;
        }

        public JEventBuff Put(JGWarJobInfo obj)
        {
            Put(obj.m_nAccountUID);
            Put(obj.m_sUnitID);
            Put(obj.m_strNick);
            Put(obj.m_nAccountExp);
            Put(obj.m_byJob);

            return this;
        }

        public JEventBuff Put(JGWarDonateInfo obj)
        {
            Put(obj.m_sUnitID);
            Put(obj.m_strNick);
            Put(obj.m_nAccountExp);
            Put(obj.m_nGWarDonate1);
            Put(obj.m_nGWarDonate2);
            Put(obj.m_nGWarDonate3);

            return this;
        }

        public JEventBuff Put(JGWarRecord obj)
        {
            Put(obj.m_byResult);
            Put(obj.m_strOtherGuildName);
            Put(obj.m_byOtherGuildLv);
            Put(obj.m_dtRegDate);
            Put(obj.m_sOtherDBIdx);
            Put(obj.m_nOtherGuildUID);
            return this;
        }

        public JEventBuff Put(JGWarResultInfo obj)
        {
            Put(obj.m_nGuildUID);
            Put(obj.m_strGuildName);
            Put(obj.m_byGuildLv);
            Put(obj.m_sWin);
            Put(obj.m_sDraw);
            Put(obj.m_sLose);
            Put(obj.m_sDBIdx);

            return this;
        }

        public JEventBuff Put(JGWarPVPUserInfo obj)
        {
            Put(obj.m_nAccountUID);
            Put(obj.m_sAccountLv);
            Put(obj.m_nRoomUID);
            Put(obj.m_strNick);
            Put(obj.m_byJob);
            Put(obj.m_listUnitList);

            return this;
        }

        public JEventBuff Put(JUnitHPInfo obj)
        {
            // Casting to JUnitInfo writes the full unit record, its JUnitMinInfo head included,
            // before the HP value.
            Put((JUnitInfo)obj);
            Put(obj.m_fHP);

            return this;
        }

        public JEventBuff Put(JHelperUnitInfo obj)
        {
			// Same JUnitInfo prefix as in Put(JUnitHPInfo), followed by the helper's nickname.
			Put((JUnitInfo)obj);
            Put(obj.m_strNick);

            return this;
        }
		public JEventBuff Put(JGWarPosInfo obj)
		{
			Put(obj.m_byPosX);
			Put(obj.m_byPosY);

			return this;
		}
		/// Struct input 함수
		public JEventBuff Put(JGuildWarMapTile obj)
		{
			Put(obj.m_byPosX);
			Put(obj.m_byPosY);


			Put(obj.m_sValue);
			Put(obj.m_byTeam);
			Put(obj.m_bBattle);
			Put(obj.m_byAllyCount);
			Put(obj.m_byEnemyCount);
			Put(obj.m_listEnemyInfo);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put(JGuildWarUser obj)
		{
			Put(obj.m_nUID);			
			Put(obj.m_sUnitID);
			Put(obj.m_byJob);
			Put(obj.m_byState);
			Put(obj.m_byTeam);
			Put(obj.m_sLv);
			Put(obj.m_strNick);
			Put(obj.m_byPosX);
			Put(obj.m_byPosY);
			Put(obj.m_nCoolTime);
			Put(obj.m_nRemainSkillCoolTime1);
			Put(obj.m_nRemainSkillCoolTime2);
			Put(obj.m_byScoutSkillMoveCnt);
			Put(obj.m_listUnitInfo);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put(JGuildWarTeam obj)
		{
			Put(obj.m_nServerID);
			Put(obj.m_dicUsers);

			return this;
		}

		/// Struct input 함수
		public JEventBuff Put(JGuildWarMapInfo obj)
		{
            Put(obj.m_dicMap);            
			Put(obj.m_dicTeam);

			return this;
		}

        public JEventBuff Put(JGWarUserUpdate obj)
        {
            Put(obj.m_byTeam);
            Put(obj.m_nAccountUID);
            Put(obj.m_jDelPosInfo);
            Put(obj.m_jNewPosInfo);

            return this;
        }

        public JEventBuff Put(JLogUniversalInfo obj)
        {
            Put(obj.m_nAccountUID);
            Put(obj.m_strMail);
            Put(obj.m_strNick);
            Put(obj.m_byLoginType);
            Put(obj.m_nLevel);
            Put(obj.m_strModel);
            Put(obj.m_sDBIdx);

            return this;
        }

        public JEventBuff Put(JLogPayinfo obj)
        {
            Put(obj.m_byPayType);
            Put(obj.m_sPayID);
            Put(obj.m_nCnt);
            Put(obj.m_byActiveID);

            return this;
        }

        public JEventBuff Put(JContribute obj)
        {
            Put(obj.m_nContribute);
            Put(obj.m_nConqure);
            Put(obj.m_sBattleCnt);
            Put(obj.m_sBattleWinCnt);
            Put(obj.m_nDonateRate);
            Put(obj.m_sUseScan);
            Put(obj.m_sMeteoEnemyKill);
            Put(obj.m_nPlayTimeMin);
            Put(obj.m_nPlayTimeSec);
            return this;
        }

        public JEventBuff Put(JContributeExtend obj)
        {
            // The base contribution fields go first through the JContribute overload, then the
            // extended identity fields.
            Put((JContribute)obj);
            Put(obj.m_nGuildUID);
            Put(obj.m_nAccountUID);
            Put(obj.m_strNick);
            Put(obj.m_sDBIdx);
            Put(obj.m_sUnitID);
            Put(obj.m_byTeam);
            return this;
        }

        public JEventBuff Put(JGuildWarEnemyInfo obj)
        {
            Put(obj.m_nEnemyUID);
            Put(obj.m_sEnemyUnitID);            
            Put(obj.m_byJob);
            Put(obj.m_listHP);

            return this;
        }

        public JEventBuff Put(JChargeDailyPackInfo obj)
        {
            Put(obj.m_bChargeValue1);
            Put(obj.m_bChargeValue2);
            Put(obj.m_nChargeValue1);
            Put(obj.m_nChargeValue2);
            Put(obj.m_byRemainCount1);
            Put(obj.m_byRemainCount2);

            return this;
        }

        public JEventBuff Put(JEventBaseInfo obj)
        {
            Put(obj.m_sGroupID);
            Put(obj.m_byEventType);
            Put(obj.m_byStep);
            Put(obj.m_nValue);
            Put(obj.m_bAchieve);
             Put(obj.m_bReward);

            return this;
        }

        public JEventBuff Put(JEventAccountInfo obj)
        {
            Put(obj.m_listEventInfo);
            Put(obj.m_dtStartDate);
            Put(obj.m_dtFinishDate);
            Put(obj.m_nFinishReaminTime);
            Put(obj.m_byCurStep);
            Put(obj.m_bRead);

            return this;
        }

        public JEventBuff Put(JEventCarnivalInfo obj)
        {
            Put(obj.m_listEventInfo);
            Put(obj.m_byLastDay);
            Put(obj.m_nFinishReaminTime);
            Put(obj.m_nReceiptRemainTime);

            return this;
        }

        public JEventBuff Put(JCashCubicInfo obj)
        {
            Put(obj.m_nGetUseCashCubic);
            Put(obj.m_nCurCashCubic);
            Put(obj.m_nGetUseBonusCubic);
            Put(obj.m_nCurBonusCubic);

            return this;
        }

        /// <summary>
        /// Mirrors Get(ref JBossUserInfo) field by field.
        /// </summary>
        public JEventBuff Put(JBossUserInfo obj)
        {
            Put(obj.m_nServerID);
            Put(obj.m_nAccountUID);
            Put(obj.m_strNickTitle);
            Put(obj.m_strNick);
            Put(obj.m_sAccountLv);
            Put(obj.m_listUnitList);

            Put(obj.m_nRoomUID);
            Put(obj.m_sBossLv);

            Put(obj.m_nAdminHostID);
            Put(obj.m_sRevivalCnt);

            Put(obj.m_jGuildSkillInfo);

            Put(obj.IsRobot);
            Put(obj.WarPower);
            Put(obj.LenusRank);
            Put(obj.LenusByLeague);
            Put(obj.m_LeaderUnitID);
            Put(obj.m_nPing);
            Put(obj.m_bReadyState);

            return this;
        }

        public JEventBuff Put(JFrontAdInfo obj)
        {
            Put(obj.m_nUID);
            Put(obj.m_strImgURL);
            Put(obj.m_strLink);

            return this;
        }

        public JEventBuff Put(JTrainingResult obj)
        {
            Put(obj.m_dictStatVal);
            Put(obj.m_bIsSave);

            return this;
        }

        /// <summary>
        /// Eight fields in the order Get(ref JChatUserInfoBase) reads them.
        /// </summary>
        public JEventBuff Put(JChatUserInfoBase chatUserInfo)
        {
            Put(chatUserInfo.m_sChannelNum);
            Put(chatUserInfo.nHostID);
            Put(chatUserInfo.m_nAccountUID);
            Put(chatUserInfo.m_strNick);
            Put(chatUserInfo.m_sAccountLv);
            Put(chatUserInfo.m_sUnitID);
            Put(chatUserInfo.m_nGuildUID);
            Put(chatUserInfo.Vip);

            return this;
        }

        /// <summary>
        /// LJFriendInfo deserializes itself from this buffer. List&lt;LJFriendInfo&gt; calls this
        /// for each new element.
        /// </summary>
        public JEventBuff Get(ref LJFriendInfo info)
        {
            info.Deserialize(this);

            return this;
        }

        /// <summary>
        /// Account id then state, mirrored by Put(TroopFightState).
        /// </summary>
        public JEventBuff Get(ref TroopFightState info)
        {
            Get(ref info.AccountId);
            Get(ref info.state);

            return this;
        }


        /// <summary>
        /// Matches Get(ref TroopFightState): account id, then state.
        /// </summary>
        public JEventBuff Put(TroopFightState info)
        {
            Put(info.AccountId);
            Put(info.state);

            return this;
        }

        /// <summary>
        /// Account id, then the online and fighting flags.
        /// </summary>
        public JEventBuff Get(ref TroopMemberState info)
        {
            Get(ref info.AccountId);
            Get(ref info.IsOnline);
            Get(ref info.IsFighting);

            return this;
        }

        /// <summary>
        /// Same three fields as Get(ref TroopMemberState), in the same order.
        /// </summary>
        public JEventBuff Put(TroopMemberState info)
        {
            Put(info.AccountId);
            Put(info.IsOnline);
            Put(info.IsFighting);

            return this;
        }
        #endregion

        //-----------------------------------------------------
        // input 함수 ( overloading )
        //-----------------------------------------------------

        /// Struct input 함수
        public JEventBuff Put(JClass.Structure obj)
        {
            // Calls the object's own Serialize with this buffer. Whatever Serialize appends, the
            // matching Deserialize in Get(ref Structure) must consume.
            obj.Serialize(this);
            return this;
        }
        /// <summary>
        /// obj must already be an instance of the concrete type to fill, because this method only
        /// calls Deserialize and never assigns obj. The list and dictionary readers create one with
        /// new and pass it through a Structure-typed local.
        /// </summary>
        public JEventBuff Get(ref JClass.Structure obj)
        {
            obj.Deserialize(this);
            return this;
        }
        /// <summary>
        /// Reads a 2-byte count followed by key and value byte pairs. On a little-endian machine,
        /// the bytes 02 00 01 05 02 07 yield {1:5, 2:7}. Add throws ArgumentException if a key
        /// repeats in the stream or already exists in outbuff.
        /// </summary>
        public JEventBuff Get(ref Dictionary<byte, byte> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				byte key = 0;
				byte val = 0;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<short, bool> outbuff)
		{
			// Entries are 3 bytes each, a 2-byte key and then a 1-byte bool, where any nonzero
			// byte reads as true.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				short key = 0;
				bool val = false;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

        /// <summary>
        /// Each entry takes 8 bytes, a 4-byte key and a 4-byte value, so a 2-entry map consumes 2 +
        /// 16 = 18 bytes.
        /// </summary>
        public JEventBuff Get( ref Dictionary<int, int> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				int key = 0;
				int val = 0;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<int, long> outbuff)
		{
			// Entries are 12 bytes, a 4-byte key and an 8-byte value.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				int key = 0;
				long val = 0;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, bool> outbuff)
		{
			// Entries are 2 bytes, a 1-byte key and a 1-byte bool.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				byte key = 0;
				bool val = false;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<long> outbuff)
		{
			// 8 bytes per element after the 2-byte count. Elements are appended to whatever
			// outbuff already holds.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				long val = 0;
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<int> outbuff)
		{
			// 4 bytes per element. A count of 0 reads nothing beyond the 2-byte prefix.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				int val = 0;
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<short> outbuff)
		{
			// 2 bytes per element, so a 3-element list occupies 2 + 6 = 8 bytes.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				short val = 0;
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<float> outbuff)
		{
			// 4 bytes per element, decoded with BitConverter.ToSingle.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				float val = 0;
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// <summary>
		/// Each element is a length-prefixed UTF-8 string. A zero length yields string.Empty here,
		/// because val starts empty and Get(ref string) leaves it unchanged. A null element written
		/// by Put(List&lt;string&gt;) therefore comes back as an empty string.
		/// </summary>
		public JEventBuff Get(ref List<string> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				string val = string.Empty;
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}
		
		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<string, string> outbuff)
		{
			// A key or value written as null or empty comes back as string.Empty. Add throws on a
			// duplicate key.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				string key = string.Empty;
				string val = string.Empty;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, int> outbuff)
		{
			// 8-byte key and 4-byte value per entry.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				long key = 0;
				int val = 0;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<string, int> outbuff)
		{
			// Length-prefixed string keys with 4-byte values. Add throws if a key repeats.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				string key = string.Empty;
				int val = 0;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<byte> outbuff)
		{			
			// Unlike the other lists, the byte list uses a 4-byte int count, matching
			// Put(List<byte>). The same format carries a nested buffer's payload in Get(ref
			// JEventBuff). For example, 03 00 00 00 0A 0B 0C appends 10, 11 and 12 on a
			// little-endian machine.
			int valCount = -1;
			Get(ref valCount);
			for (int i = 0; i < valCount; ++i)
			{
				byte val = 0;
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<int, byte> outbuff)
		{
			// 4-byte key and 1-byte value per entry.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				int key = 0;
				byte val = 0;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<int, short> outbuff)
		{
			// 4-byte key and 2-byte value per entry.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				int key = 0;
				short val = 0;
				Get(ref key);
				Get(ref val);

				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<short, byte> outbuff)
		{
			// Uses the indexer instead of Add, so a repeated key overwrites the earlier value
			// rather than throwing. The same last-wins rule holds for every reader here that
			// assigns outbuff[key].
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				short key = 0;
				byte val = 0;
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// <summary>
		/// Each value is a fresh JUnitInfo filled after its 8-byte key. Because values are stored
		/// by indexer, a key already in outbuff is replaced by the new object.
		/// </summary>
		public JEventBuff Get(ref Dictionary<long, JUnitInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				long key = 0;
				JUnitInfo val = new JUnitInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, JItemInfo> outbuff)
		{
			// 8-byte key then an item record per entry. Repeated keys keep the last record.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				long key = 0;
				JItemInfo val = new JItemInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, JUnitPieceInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				long key = 0;
				JUnitPieceInfo val = new JUnitPieceInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, JItemPieceInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				long key = 0;
				JItemPieceInfo val = new JItemPieceInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, JConsumeItemInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				long key = 0;
				JConsumeItemInfo val = new JConsumeItemInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JUnitInfo> outbuff)
		{			
			// Each element is a complete JUnitInfo record, its JUnitMinInfo head included.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JUnitInfo val = new JUnitInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JUnitPieceInfo> outbuff)
		{			
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JUnitPieceInfo val = new JUnitPieceInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<LJ3V3UserInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				// The element is created as LJ3V3UserInfo but held as Structure so it can pass
				// through Get(ref Structure), which needs an exact Structure-typed variable. The
				// cast back on Add succeeds because the object's runtime type does not change.
				JClass.Structure val = new LJ3V3UserInfo();
				Get(ref val);
				outbuff.Add((LJ3V3UserInfo)val);
			}

			return this;
		}

	    public JEventBuff Get(ref List<PersonalEquip> outbuff)
	    {
	        short valCount = -1;
	        Get(ref valCount);

	        for (short i = 0; i < valCount; ++i)
	        {
	            // Same Structure round-trip as the 3v3 list. The element deserializes itself and
	            // is cast back to PersonalEquip.
	            Structure val = new PersonalEquip();
	            Get(ref val);
	            outbuff.Add((PersonalEquip)val);
	        }
	        return this;
	    }
        
		/// List Input 함수
		public JEventBuff Get(ref List<JItemInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JItemInfo val = new JItemInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JItemPieceInfo> outbuff)
		{			
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JItemPieceInfo val = new JItemPieceInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JConsumeItemInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JConsumeItemInfo val = new JConsumeItemInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JDropInfo> outbuff)
		{
			// Each element is a new JDropInfo that deserializes its own layout.
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JDropInfo val = new JDropInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JPersonalEquipInfo> outbuff)
		{			
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JPersonalEquipInfo val = new JPersonalEquipInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, JEquipmentInfo> outbuff)
		{
			// A 1-byte key followed by an equipment record. Repeated keys keep the last value.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				byte key = 0;
				JEquipmentInfo val = new JEquipmentInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

        /// List Input 함수
        public JEventBuff Get(ref List<JNewCommonItemInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                JNewCommonItemInfo val = new JNewCommonItemInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

		/// <summary>
		/// Elements are created as BagItemDetail and filled through Get(ref Structure), so their
		/// layout is whatever BagItemDetail's Deserialize reads.
		/// </summary>
		public JEventBuff Get(ref List<BagItemDetail> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);
			for (short i = 0; i < valCount; ++i)
			{
				Structure val = new BagItemDetail();
				Get(ref val);
				outbuff.Add((BagItemDetail)val);
			}

			return this;
		}

		public JEventBuff Get(ref List<BagItemInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);
			for (short i = 0; i < valCount; ++i)
			{
				Structure val = new BagItemInfo();
				Get(ref val);
				outbuff.Add((BagItemInfo)val);
			}

			return this;
		}
        /// Dictionary Input 함수
        public JEventBuff Get(ref Dictionary<short, JEliteInfo> outbuff)
		{
			// A 2-byte key and an elite record per entry, stored by indexer.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				short key = 0;
				JEliteInfo val = new JEliteInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, JArenaTeamInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				byte key = 0;
				JArenaTeamInfo val = new JArenaTeamInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<short, JQuestInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				short key = 0;
				JQuestInfo val = new JQuestInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, JUnitInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				byte key = 0;
				JUnitInfo val = new JUnitInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, List<JUnitInfo>> outbuff)
		{
			// Nested collection: each entry is a 1-byte key followed by a complete list record
			// with its own 2-byte count. A map of 2 teams with 3 units each has counts 2, 3 and 3
			// in the stream.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				byte key = 0;
				List<JUnitInfo> val = new List<JUnitInfo>();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, JGuildUserInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				long key = 0;
				JGuildUserInfo val = new JGuildUserInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JArenaOtherInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JArenaOtherInfo val = new JArenaOtherInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JArenaRecordInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JArenaRecordInfo val = new JArenaRecordInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JRewardInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JRewardInfo val = new JRewardInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JPostMainInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JPostMainInfo val = new JPostMainInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JMoneyInfo> outbuff)
		{	
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JMoneyInfo val = new JMoneyInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JArenaRankInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JArenaRankInfo val = new JArenaRankInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JGuildRecommendInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JGuildRecommendInfo val = new JGuildRecommendInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JGuildJoinReqInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JGuildJoinReqInfo val = new JGuildJoinReqInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, float> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				long key = 0;
				float val = 0;
				Get(ref key);
				Get(ref val);
				outbuff.Add(key, val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, JMineGatherInfo> outbuff)
		{
			// 8-byte key, then a mine record per entry, last value wins on repeats.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				long key = 0;
				JMineGatherInfo val = new JMineGatherInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JUnitMinInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				JUnitMinInfo val = new JUnitMinInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JAbyssUnitInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				JAbyssUnitInfo val = new JAbyssUnitInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, JAbyssInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				byte key = 0;
				JAbyssInfo val = new JAbyssInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<int, JShopInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				int key = 0;
				JShopInfo val = new JShopInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<long, JGuildWarUser> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				// The key here is read as an 8-byte long, matching Put.
				long key = 0;
				JGuildWarUser val = new JGuildWarUser();
				Get(ref key);
				Get(ref val);
				outbuff[(long)key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, JGuildWarMapTile> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				byte key = 0;
				JGuildWarMapTile val = new JGuildWarMapTile();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, Dictionary<byte, JGuildWarMapTile>> outbuff)
		{
			// Each outer entry holds a full inner Dictionary<byte, JGuildWarMapTile> record with
			// its own count. Each is read into a new dictionary, so tiles from different outer
			// keys never mix.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				byte key = 0;
				Dictionary<byte, JGuildWarMapTile> val = new Dictionary<byte, JGuildWarMapTile>();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<byte, JGuildWarTeam> outbuff)
		{
			// 1-byte key then a team record, each with its own user dictionary.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				byte key = 0;
				JGuildWarTeam val = new JGuildWarTeam();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<short, JEventAccountInfo> outbuff)
		{
			// 2-byte key then an event account record per entry.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				short key = 0;
				JEventAccountInfo val = new JEventAccountInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<int, JHelperUnitInfo> outbuff)
		{
			// 4-byte key then a helper record, which starts with a full JUnitInfo.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				int key = 0;
				JHelperUnitInfo val = new JHelperUnitInfo();
				Get(ref key);
				Get(ref val);
				outbuff[key] = val;
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JMineRobHistory> outbuff)
		{			
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				JMineRobHistory val = new JMineRobHistory();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JLenusRankInfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				JLenusRankInfo val = new JLenusRankInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JEventInfo> outbuff)
		{	
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				JEventInfo val = new JEventInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		public JEventBuff Get(ref List<JChatMsg> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				JChatMsg val = new JChatMsg();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

        public JEventBuff Get(ref List<JChapterRewardinfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                JChapterRewardinfo val = new JChapterRewardinfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Get(ref List<JResultRandomBoxInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                JResultRandomBoxInfo val = new JResultRandomBoxInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Get(ref List<JGWarJobInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                JGWarJobInfo val = new JGWarJobInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Get(ref List<JGWarDonateInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                JGWarDonateInfo val = new JGWarDonateInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Get(ref List<JGWarRecord> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                JGWarRecord val = new JGWarRecord();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Get(ref List<JUnitHPInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                JUnitHPInfo val = new JUnitHPInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

		/// List Input 함수
		public JEventBuff Get(ref List<JGuildWarMapTile> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JGuildWarMapTile val = new JGuildWarMapTile();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JLogPayinfo> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);

			for (short i = 0; i < valCount; ++i)
			{
				JLogPayinfo val = new JLogPayinfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Get(ref List<JContributeExtend> outbuff)
		{
			short valCount = -1;
			Get(ref valCount);
            
			for (short i = 0; i < valCount; ++i)
			{
				JContributeExtend val = new JContributeExtend();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		public JEventBuff Get(ref List<JGuildWarEnemyInfo> outbuff)
	{
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				JGuildWarEnemyInfo val = new JGuildWarEnemyInfo();
				Get(ref val);
				outbuff.Add(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Get(ref Dictionary<short, List<JLogPayinfo>> outbuff)
		{
			// Each entry is a 2-byte key followed by a full payment list with its own count. Add
			// throws if a key repeats.
			short valCount = -1;
			Get(ref valCount);

			for (int i = 0; i < valCount; ++i)
			{
				short key = 0;
				List<JLogPayinfo> val = new List<JLogPayinfo>();
				Get(ref key);
				Get(ref val);
				outbuff.Add(key, val);
			}

			return this;
		}

        public JEventBuff Get(ref List<JEventBaseInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                JEventBaseInfo val = new JEventBaseInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// <summary>
        /// Uses a 4-byte int count like List&lt;byte&gt;. Each byte is converted to JByte before
        /// being appended.
        /// </summary>
        public JEventBuff Get(ref List<JByte> outbuff)
        {
            int valCount = -1;
            Get(ref valCount);
            for (int i = 0; i < valCount; ++i)
            {
                byte val = 0;
                Get(ref val);
                outbuff.Add((JByte)val);
            }
            return this;
        }
        /// <summary>
        /// 4-byte key then an ad record per entry, stored by indexer.
        /// </summary>
        public JEventBuff Get(ref Dictionary<int, JFrontAdInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                int key = 0;
                JFrontAdInfo val = new JFrontAdInfo();
                Get(ref key);
                Get(ref val);
                outbuff[key] = val;
            }

            return this;
        }
     
        public JEventBuff Get(ref List<JBossUserInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                JBossUserInfo val = new JBossUserInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// Dictionary Input 함수
        public JEventBuff Get(ref Dictionary<byte, short> outbuff)
        {
            // 1-byte key and 2-byte value per entry, last value wins on repeats.
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                byte key = 0;
                short val = 0;
                Get(ref key);
                Get(ref val);

                outbuff[key] = val;
            }

            return this;
        }


        /// <summary>
        /// 4-byte key then a training result, whose stat dictionary is filled in the new object.
        /// </summary>
        public JEventBuff Get(ref Dictionary<int, JTrainingResult> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                int key = 0;
                JTrainingResult val = new JTrainingResult();
                Get(ref key);
                Get(ref val);
                outbuff[key] = val;
            }

            return this;
        }
        public JEventBuff Get(ref List<JLogUniversalInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                JLogUniversalInfo val = new JLogUniversalInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        public JEventBuff Get(ref List<JPVPUserInfo> outbuff)
        {
            short valCount = -1;
            Get(ref valCount);

            for (int i = 0; i < valCount; ++i)
            {
                JPVPUserInfo val = new JPVPUserInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// <summary>
        /// 2-byte count, then a 1-byte key and a self-deserializing LJFightUnitInfos per entry.
        /// </summary>
        public JEventBuff Get(ref Dictionary<byte, LJFightUnitInfos> dict)
        {
            short size = -1;
            Get(ref size);

            for (short i = 0; i < size; ++i)
            {
                byte key = 0;
                // Created as LJFightUnitInfos but held as Structure to reach Get(ref Structure),
                // then cast back when stored.
                JClass.Structure val = new LJFightUnitInfos();

                Get(ref key);
                Get(ref val);

                dict[key] = (LJFightUnitInfos)val;
            }
            return this;
        }
        public JEventBuff Get(ref List<LJFightUnitInfos> listUnitInfos)
	{
            // This list's count is a single byte read by Get(ref byte), so it covers at most 255
            // elements. It must match the byte count written by Put(List<LJFightUnitInfos>).
            byte length = 0;
            Get(ref length);
            for(int i = 0; i < length; i++)
            {
                JClass.Structure val = new LJFightUnitInfos();
                Get(ref val);
                listUnitInfos.Add(val as LJFightUnitInfos);
            }
                return this;
        }

		/// <summary>
		/// Writes the 2-byte count, then the key and value bytes in the dictionary's enumeration
		/// order. The reader depends only on the count matching the entries that follow, not on
		/// their order.
		/// </summary>
		public JEventBuff Put(Dictionary<byte, byte> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, byte> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		public JEventBuff Put(Dictionary<short, bool> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<short, bool> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<int, int> inbuff)
		{
			// 2-byte count, then a 4-byte key and a 4-byte value per entry, read back by Get(ref
			// Dictionary<int, int>).
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<int, int> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, bool> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, bool> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<long> inbuff)
		{
			// 2-byte count, then 8 bytes per element.
			Put(Convert.ToInt16(inbuff.Count));

			foreach (long val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<int> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (int val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<short> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (short val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<float> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (float val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// <summary>
		/// Each string writes its own 2-byte UTF-8 length, so the list record is the element count
		/// followed by length-prefixed strings. Null elements are written as length 0.
		/// </summary>
		public JEventBuff Put(List<string> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (string val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<string, string> inbuff)
		{
			// Keys and values are each length-prefixed strings, written pair by pair.
			Put(Convert.ToInt16(inbuff.Count));

			foreach(KeyValuePair<string, string> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}
		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, int> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach(KeyValuePair<long, int> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<string, int> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach(KeyValuePair<string, int> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<byte> inbuff)
		{
			// The count here is a 4-byte int instead of the usual short, so byte lists are not
			// limited to the short range. Get(ref List<byte>) reads the same 4-byte width.
			Put((int)inbuff.Count);

			foreach (byte val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<int, byte> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<int, byte> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<int, long> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<int, long> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<int, short> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<int, short> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<short, byte> inbuff)
		{
			// 2-byte count, then a 2-byte key and a 1-byte value per entry.
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<short, byte> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, JUnitInfo> inbuff)
		{
			// 2-byte count, then an 8-byte key and a full JUnitInfo record per entry.
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JUnitInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, JItemInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JItemInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, JUnitPieceInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JUnitPieceInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, JItemPieceInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JItemPieceInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, JConsumeItemInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JConsumeItemInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JUnitInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JUnitInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JUnitPieceInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JUnitPieceInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JItemInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JItemInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JItemPieceInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JItemPieceInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JConsumeItemInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JConsumeItemInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JPersonalEquipInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JPersonalEquipInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<PersonalEquip> inbuff)
		{
			// Each element is cast to Structure so its own Serialize writes it. This matches the
			// Structure-based read in Get(ref List<PersonalEquip>).
			Put(Convert.ToInt16(inbuff.Count));

			foreach (PersonalEquip val in inbuff)
			{
				Put((JClass.Structure)val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, JEquipmentInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, JEquipmentInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

        /// List Input 함수
        public JEventBuff Put(List<JNewCommonItemInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JNewCommonItemInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

		/// <summary>
		/// 2-byte count followed by each element. Get(ref List&lt;BagItemDetail&gt;) reads each one
		/// back through Get(ref Structure).
		/// </summary>
		public JEventBuff Put(List<BagItemDetail> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (BagItemDetail val in inbuff)
			{
				Put(val);
			}

			return this;
		}
		public JEventBuff Put(List<BagItemInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (BagItemInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}
        /// <summary>
        /// 2-byte count, then each drop record written by JDropInfo.Serialize.
        /// </summary>
        public JEventBuff Put(List<JDropInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JDropInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }
        /// Dictionary Input 함수
        public JEventBuff Put(Dictionary<short, JEliteInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<short, JEliteInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, JArenaTeamInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, JArenaTeamInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<short, JQuestInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<short, JQuestInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, JUnitInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, JUnitInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, List<JUnitInfo>> inbuff)
		{
			// Each value is a full list record with its own count, nested under a 1-byte key.
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, List<JUnitInfo>> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, JGuildUserInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JGuildUserInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JArenaOtherInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JArenaOtherInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JArenaRecordInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JArenaRecordInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JRewardInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JRewardInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<LJ3V3UserInfo> inbuff)
		{
			// The Structure cast sends each element through its own Serialize, mirroring Get(ref
			// List<LJ3V3UserInfo>).
			Put(Convert.ToInt16(inbuff.Count));

			foreach (LJ3V3UserInfo val in inbuff)
			{
				Put((JClass.Structure)val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JPostMainInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JPostMainInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JMoneyInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JMoneyInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JArenaRankInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JArenaRankInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JGuildRecommendInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JGuildRecommendInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JGuildJoinReqInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JGuildJoinReqInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, float> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, float> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}
        /// <summary>
        /// 2-byte count, then 6 bytes per entry: a 2-byte key and a 4-byte float.
        /// </summary>
        public JEventBuff Put(Dictionary<short, float> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (KeyValuePair<short, float> pair in inbuff)
            {
                Put(pair.Key);
                Put(pair.Value);
            }

            return this;
        }
        /// Dictionary Input 함수
        public JEventBuff Put(Dictionary<long, JMineGatherInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JMineGatherInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JUnitMinInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JUnitMinInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JAbyssUnitInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JAbyssUnitInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, JAbyssInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, JAbyssInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<int, JShopInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<int, JShopInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<long, JGuildWarUser> inbuff)
		{
			// Keys go out as 8-byte longs, which is the width Get(ref Dictionary<long,
			// JGuildWarUser>) reads.
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<long, JGuildWarUser> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, JGuildWarMapTile> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, JGuildWarMapTile> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}
		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, Dictionary<byte, JGuildWarMapTile>> inbuff)
		{
			// Each inner tile dictionary writes its own count after its 1-byte outer key.
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, Dictionary<byte, JGuildWarMapTile>> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<byte, JGuildWarTeam> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<byte, JGuildWarTeam> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<short, JEventAccountInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<short, JEventAccountInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<int, JHelperUnitInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<int, JHelperUnitInfo> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JMineRobHistory> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JMineRobHistory val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JLenusRankInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JLenusRankInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JEventInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JEventInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		public JEventBuff Put(List<JChatMsg> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JChatMsg val in inbuff)
			{
				Put(val);
			}

			return this;
		}

        public JEventBuff Put(List<JChapterRewardinfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JChapterRewardinfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Put(List<JResultRandomBoxInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JResultRandomBoxInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Put(List<JGWarJobInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JGWarJobInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Put(List<JGWarDonateInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JGWarDonateInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Put(List<JGWarRecord> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JGWarRecord val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Put(List<JUnitHPInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JUnitHPInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

		/// List Input 함수
		public JEventBuff Put(List<JGuildWarMapTile> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JGuildWarMapTile val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JLogPayinfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JLogPayinfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JContributeExtend> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JContributeExtend val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JGuildWarEnemyInfo> inbuff)
	{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JGuildWarEnemyInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

		/// Dictionary Input 함수
		public JEventBuff Put(Dictionary<short, List<JLogPayinfo>> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (KeyValuePair<short, List<JLogPayinfo>> pair in inbuff)
			{
				Put(pair.Key);
				Put(pair.Value);
			}

			return this;
		}

		/// List Input 함수
		public JEventBuff Put(List<JEventBaseInfo> inbuff)
		{
			Put(Convert.ToInt16(inbuff.Count));

			foreach (JEventBaseInfo val in inbuff)
			{
				Put(val);
			}

			return this;
		}

        /// <summary>
        /// Like List&lt;byte&gt;, this list uses a 4-byte int count. The foreach converts each
        /// JByte to byte, and each is written as one byte.
        /// </summary>
        public JEventBuff Put(List<JByte> inbuff)
        {
            Put((Int32)inbuff.Count);

            foreach (byte val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// Dictionary Input 함수
        public JEventBuff Put(Dictionary<int, JFrontAdInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (KeyValuePair<int, JFrontAdInfo> pair in inbuff)
            {
                Put(pair.Key);
                Put(pair.Value);
            }

            return this;
        }
     
        public JEventBuff Put(List<JBossUserInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JBossUserInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        public JEventBuff Put(Dictionary<byte, short> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (KeyValuePair<byte, short> pair in inbuff)
            {
                Put(pair.Key);
                Put(pair.Value);
            }

            return this;
        }

        public JEventBuff Put(Dictionary<int, JTrainingResult> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (KeyValuePair<int, JTrainingResult> pair in inbuff)
            {
                Put(pair.Key);
                Put(pair.Value);
            }

            return this;
        }
        
        public JEventBuff Put(List<JLogUniversalInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JLogUniversalInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        public JEventBuff Put(List<JPVPUserInfo> inbuff)
        {
            Put(Convert.ToInt16(inbuff.Count));

            foreach (JPVPUserInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// <summary>
        /// 2-byte count, then a 1-byte key and the value's own bytes per entry.
        /// </summary>
        public JEventBuff Put(Dictionary<byte, LJFightUnitInfos> infos)
        {
            Put(Convert.ToInt16(infos.Count));
            foreach (var item in infos)
            {
                Put(item.Key);
                Put(item.Value);
            }

            return this;
        }
        public JEventBuff Put(List<LJFightUnitInfos> listUnitInfos)
        {
            // The count is cast to byte, so only lengths 0 to 255 are represented. Get(ref
            // List<LJFightUnitInfos>) reads the count with Get(ref byte).
            int length = listUnitInfos.Count;
            Put((byte)length);
            for (int i = 0; i < length; i++)
            {
                Put(listUnitInfos[i]);
            }

            return this;
        }

        public JEventBuff Put(List<DunEvilDamage> list)
        {
            // 2-byte count through a direct short cast, then each element. The reader fills each
            // element through Get(ref Structure).
            int length = list.Count;
            Put((short)length);
            for(int i = 0; i < length; i++)
            {
                Put(list[i]);
            }

            return this;
        }

        public JEventBuff Get(ref List<DunEvilDamage> list)
        {
            // Each element is created as DunEvilDamage, filled through the Structure path and cast
            // back.
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                Structure val = new DunEvilDamage();
                Get(ref val);
                list.Add((DunEvilDamage)val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Put(List<LJFriendInfo> inbuff)
        {
            // 2-byte count, then each friend record through Put(LJFriendInfo).
            Put(Convert.ToInt16(inbuff.Count));
            foreach (LJFriendInfo val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 함수
        public JEventBuff Get(ref List<LJFriendInfo> outbuff)
        {
            // Each new LJFriendInfo deserializes itself and is appended to outbuff.
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                LJFriendInfo val = new LJFriendInfo();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// List Input 函数
        public JEventBuff Put(List<TroopFightState> inbuff)
        {
            // 2-byte count, then account id and state per element.
            Put(Convert.ToInt16(inbuff.Count));
            foreach (TroopFightState val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 函数
        public JEventBuff Get(ref List<TroopFightState> outbuff)
        {
            // Reads the count, then one TroopFightState per element through Get(ref
            // TroopFightState).
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                TroopFightState val = new TroopFightState();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        /// List Input 函数
        public JEventBuff Put(List<TroopMemberState> inbuff)
        {
            // 2-byte count, then three fields per member.
            Put(Convert.ToInt16(inbuff.Count));
            foreach (TroopMemberState val in inbuff)
            {
                Put(val);
            }

            return this;
        }

        /// List Input 函数
        public JEventBuff Get(ref List<TroopMemberState> outbuff)
        {
            // Reads the count, then one TroopMemberState per element.
            short valCount = -1;
            Get(ref valCount);

            for (short i = 0; i < valCount; ++i)
            {
                TroopMemberState val = new TroopMemberState();
                Get(ref val);
                outbuff.Add(val);
            }

            return this;
        }

        //-----------------------------------------------------
        // 압축
        //-----------------------------------------------------

        public bool Compress(bool force = false)
        {
            // 이미 압축 시도시 종료
            if (m_bIsCompress)
                return true;

            // An already-compressed buffer reports success without compressing again. Otherwise
            // the whole list, regardless of the read index, is passed to QuickLZ at lvCompress.
            // Any exception from the library becomes false, with the buffer left as it was.
            byte[] arResult = new byte[1];
            try
            {
                // The buffer is replaced only when the output is smaller. For example, 500 bytes
                // compressing to 520 returns false and keeps the original, unless force is true,
                // in which case the larger output is kept and flagged. A false result therefore
                // covers both a library failure and an output that did not shrink.
                arResult = QuickLZ.compress(m_listBuff.ToArray(), lvCompress);
            }
            catch
            {
                return false;
            }

            // 압축량 미달시 압축 취소
            if (arResult.Length >= m_listBuff.Count && !force)
                return false;

            // 압축데이터 적용
            m_listBuff = new List<byte>(arResult);
            // While compressed, the read index is -1, so a primitive Get before Decompress throws
            // from CopyTo or the list indexer instead of reading compressed bytes as values.
            m_nReadIdx = -1;
            m_bIsCompress = true;

            return true;
        }

        //-----------------------------------------------------
        // output 함수
        //-----------------------------------------------------
        public bool Decompress()
        {
            // 압축해제가 필요없을 시 종료
            if (!m_bIsCompress)
                return true;

            // An uncompressed buffer returns true untouched, so this can be called on any received
            // buffer. If QuickLZ throws, it returns false and leaves the compressed bytes and flag
            // in place.
            byte[] arResult;
            try
            {
                arResult = QuickLZ.decompress(m_listBuff.ToArray());
            }
            catch (Exception)
            {
                return false;
            }

            // 압축해제 데이터 적용
            m_listBuff = new List<byte>(arResult);
            // Reading restarts at offset 0 on the decompressed bytes, and clearing the flag lets a
            // later Compress run again.
            m_nReadIdx = 0;
            m_bIsCompress = false;

            return true;
        }

        /// <summary>
        /// Returns a new array of the entire buffer, compressed or not as the flag says, however
        /// far reading has gone. The receiver learns the compressed state separately, for example
        /// through the bool constructor.
        /// </summary>
        public byte[] ToData()
        {
            return m_listBuff.ToArray();
        }

        /// <summary>
        /// Reads a nested buffer written by Put(JEventBuff): a bool compression flag, then a 4-byte
        /// count and that many bytes. The bytes are appended to obj.m_listBuff rather than
        /// replacing it. obj's read index is not touched, and if the flag is true, obj must be
        /// decompressed before use.
        /// </summary>
        public JEventBuff Get(ref JEventBuff obj)
        {
            return Get(ref obj.m_bIsCompress).Get(ref obj.m_listBuff);
        }

        /// Int output 함수
        public JEventBuff Get(ref int outbuff)
		{
			// Copies 4 bytes at the read index and decodes them in BitConverter's platform byte
			// order, the order Put(int) used. CopyTo throws if fewer than 4 bytes remain, and the
			// index advances only after a successful copy. For example, 2C 01 00 00 gives 300 on a
			// little-endian machine.
			byte[] arBuff = new byte[4];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			outbuff = BitConverter.ToInt32(arBuff, 0);
			m_nReadIdx += 4;

			return this;
		}

		/// String output 함수
		public JEventBuff Get(ref string outbuff)
		{
			// The format is a 2-byte UTF-8 byte length followed by the bytes. A zero length reads
			// nothing and leaves outbuff unchanged, so the caller's initial value stands for both
			// null and empty. The length counts bytes, not characters: 03 00 41 42 43 reads "ABC".
			short strLength = 0;
			Get(ref strLength);

			if (strLength > 0)
			{
				byte[] arBuff = new byte[strLength];
				m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
				outbuff = System.Text.Encoding.UTF8.GetString(arBuff);
			}
			m_nReadIdx += strLength;

			return this;
		}

		/// Bool output 함수
		public JEventBuff Get(ref bool outbuff)
		{
			// One byte. BitConverter.ToBoolean treats any nonzero value as true, and Put(bool)
			// writes 1 or 0.
			byte[] arBuff = new byte[1];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			outbuff = BitConverter.ToBoolean(arBuff, 0);
			m_nReadIdx += 1;

			return this;
		}

		/// Short output 함수
		public JEventBuff Get(ref short outbuff)
		{
			// 2 bytes, signed. The length prefixes of strings and most collections are read
			// through this overload.
			byte[] arBuff = new byte[2];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			outbuff = BitConverter.ToInt16(arBuff, 0);
			m_nReadIdx += 2;

			return this;
		}

		/// Long output 함수
		public JEventBuff Get(ref long outbuff)
		{
			// 8 bytes, signed. The dictionary readers with long keys call this per key.
			byte[] arBuff = new byte[8];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			outbuff = BitConverter.ToInt64(arBuff, 0);
			m_nReadIdx += 8;

			return this;
		}

        /// UInt output 함수
        public JEventBuff Get(ref uint outbuff)
        {
            // Same 4 bytes as int but decoded unsigned, so FF FF FF FF reads as 4294967295 here
            // and as -1 through Get(ref int). The overload must match the type the writer used.
            byte[] arBuff = new byte[4];
            m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
            outbuff = BitConverter.ToUInt32(arBuff, 0);
            m_nReadIdx += 4;

            return this;
        }

        /// UShort output 함수
        public JEventBuff Get(ref ushort outbuff)
        {
            // 2 bytes decoded unsigned. 0xFFFF reads as 65535 here but -1 through Get(ref short).
            byte[] arBuff = new byte[2];
            m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
            outbuff = BitConverter.ToUInt16(arBuff, 0);
            m_nReadIdx += 2;

            return this;
        }

        /// Byte output 함수
        public JEventBuff Get(ref byte outbuff)
		{
			// Reads through the list indexer, which throws ArgumentOutOfRangeException past the
			// end or while the index is -1 after Compress.
			outbuff = m_listBuff[m_nReadIdx];
			++m_nReadIdx;

			return this;
		}

		/// Double output 함수
		public JEventBuff Get(ref double outbuff)
		{
			// 8 bytes decoded as an IEEE double.
			byte[] arBuff = new byte[8];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			outbuff = BitConverter.ToDouble(arBuff, 0);
			m_nReadIdx += 8;

			return this;
		}

		public JEventBuff Get(ref DateTime outbuff)
		{
			// Decodes an 8-byte DateTime.ToBinary value, which carries the Kind along with the
			// ticks. Local values are converted into the reading machine's time zone.
			byte[] arBuff = new byte[8];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			outbuff = DateTime.FromBinary(BitConverter.ToInt64(arBuff, 0));
			m_nReadIdx += 8;

			return this;
		}

		/// Float output 함수
		public JEventBuff Get(ref float outbuff)
		{
			// 4 bytes decoded as an IEEE single.
			byte[] arBuff = new byte[4];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			outbuff = BitConverter.ToSingle(arBuff, 0);
			m_nReadIdx += 4;

			return this;
		}

		/// JInt output 함수
		public JEventBuff Get(ref JInt outbuff)
		{
			// JInt travels as a plain 4-byte int and is rebuilt through an explicit conversion
			// from int. Only the int value is on the wire.
			int val = 0;

			byte[] arBuff = new byte[4];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			val = BitConverter.ToInt32(arBuff, 0);
			outbuff = (JInt)val;
			m_nReadIdx += 4;

			return this;
		}
		/// JFloat output 함수
		public JEventBuff Get(ref JFloat outbuff)
		{
			// Stored as a plain 4-byte float and converted to JFloat after decoding.
			float val = 0;

			byte[] arBuff = new byte[4];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			val = BitConverter.ToSingle(arBuff, 0);
			outbuff = (JFloat)val;
			m_nReadIdx += 4;

			return this;
		}
		/// JShort output 함수
		public JEventBuff Get(ref JShort outbuff)
		{
			// Stored as a plain 2-byte short and converted to JShort after decoding.
			short val = 0;

			byte[] arBuff = new byte[2];
			m_listBuff.CopyTo(m_nReadIdx, arBuff, 0, arBuff.Length);
			val = BitConverter.ToInt16(arBuff, 0);
			outbuff = (JShort)val;
			m_nReadIdx += 2;

			return this;
		}
		// -----------------------------------------------------
		/// JByte output 함수
		public JEventBuff Get(ref JByte outbuff)
		{
			// One raw byte, converted to JByte. Get(ref List<JByte>) uses the plain byte read
			// instead but produces the same values.
			byte val = 0;

			val = m_listBuff[m_nReadIdx];
			outbuff = (JByte)val;
			++m_nReadIdx;

			return this;
		}		
		public JEventBuff Get(ref object obj)
		{
			// obj is null on return. The method builds BinaryFormatter's serialization of a null
			// graph and consumes exactly that many bytes from the buffer. It throws
			// SerializationException if any of those bytes differ, so it only accepts data holding
			// that same byte sequence.
			obj = null;

			IFormatter formatter = new BinaryFormatter();
			Stream stream = new MemoryStream();
			formatter.Serialize(stream, obj);
			byte[] expected = ((MemoryStream)stream).ToArray();
			stream.Close();

			byte[] data = new byte[expected.Length];
			m_listBuff.CopyTo(m_nReadIdx, data, 0, data.Length);
			m_nReadIdx += data.Length;

			for (int i = 0; i < data.Length; ++i)
			{
				if (data[i] != expected[i])
					throw new SerializationException("Unexpected object data in buffer.");
			}

			return this;
		}

		/// Object input 함수
		public JEventBuff Put(object obj)
		{
			// This overload catches any argument whose static type has no closer-matching Put, and
			// serializes it with BinaryFormatter. The output has no length prefix of its own, so a
			// reader must know where the serialized object ends.
			IFormatter formatter = new BinaryFormatter();
			Stream stream = new MemoryStream();
			formatter.Serialize(stream, obj);
			m_listBuff.AddRange(((MemoryStream)stream).ToArray());

			return this;
		}

		/// JEventBuff input 함수
		public JEventBuff Put(JEventBuff obj)
		{
			// Embeds another buffer as a 1-byte compression flag plus its raw bytes with a 4-byte
			// count, written through Put(List<byte>). The inner buffer keeps its compressed state
			// through the round trip.
			return Put(obj.m_bIsCompress).Put(obj.m_listBuff);
		}

		/// Int input 함수
		public JEventBuff Put(int val)
		{
			// Appends 4 bytes in BitConverter's platform order. Each fixed-size Put below follows
			// the same pattern and pairs with the Get of the same type.
			m_listBuff.AddRange(BitConverter.GetBytes(val));

			return this;
		}

		///String input 함수
		public JEventBuff Put(string val)
		{
			// The length prefix counts UTF-8 bytes, not characters, and is cast to short. "abc"
			// writes 03 00 61 62 63, while a single character such as '가' alone needs 3 bytes.
			// Null and empty both write only the 2-byte zero, so the reader cannot tell them
			// apart.
			if (!string.IsNullOrEmpty(val))
			{
				byte[] arBuff = System.Text.Encoding.UTF8.GetBytes(val);
				short sLength = (short)arBuff.Length;

				Put(sLength);
				m_listBuff.AddRange(arBuff);
			}
			else
			{
				Put((short)0);
			}


            return this;
		}

		/// Bool input 함수
		public JEventBuff Put(bool val)
		{
			// GetBytes(bool) yields a single byte, 1 or 0.
			m_listBuff.AddRange(BitConverter.GetBytes(val));

			return this;
		}

		/// Short input 함수
		public JEventBuff Put(short val)
		{
			// 2 bytes. Length prefixes written with Convert.ToInt16 land here.
			m_listBuff.AddRange(BitConverter.GetBytes(val));

			return this;
		}

		/// Long input 함수
		public JEventBuff Put(long val)
		{
			// 8 bytes, used for the long keys of many dictionaries.
			m_listBuff.AddRange(BitConverter.GetBytes(val));

			return this;
		}

        /// UInt input 함수
        public JEventBuff Put(uint val)
        {
            // 4 bytes, the same width as int. Only the reading overload decides the sign.
            m_listBuff.AddRange(BitConverter.GetBytes(val));

            return this;
        }

        /// UShort input 함수
        public JEventBuff Put(ushort val)
        {
            // 2 bytes, read back by Get(ref ushort).
            m_listBuff.AddRange(BitConverter.GetBytes(val));

            return this;
        }

        /// Byte input 함수
        public JEventBuff Put(byte val)
		{
			// A single byte is appended directly, with no conversion.
			m_listBuff.Add(val);

			return this;
		}

		/// Double input 함수
		public JEventBuff Put(double val)
		{
			// 8 bytes of IEEE double.
			m_listBuff.AddRange(BitConverter.GetBytes(val));

			return this;
		}

		/// DateTime input 함수
		public JEventBuff Put(DateTime val)
		{
			// ToBinary packs the Kind together with the ticks into one long, which Get(ref
			// DateTime) unpacks with FromBinary.
			m_listBuff.AddRange(BitConverter.GetBytes(val.ToBinary()));

			return this;
		}

		/// float input 함수
		public JEventBuff Put(float val)
		{
			// 4 bytes of IEEE single.
			m_listBuff.AddRange(BitConverter.GetBytes(val));

			return this;
		}

		/// JInt input 함수
		public JEventBuff Put(JInt val)
		{
			// Converted to a plain int first, so these 4 bytes match what Get(ref JInt) and
			// Get(ref int) read.
			int s = (int)val;
			m_listBuff.AddRange(BitConverter.GetBytes(s));

			return this;
		}
		/// JFloat input 함수
		public JEventBuff Put(JFloat val)
		{
			// Converted to float, so the bytes are the same 4 that Get(ref JFloat) decodes.
			float s = (float)val;
			m_listBuff.AddRange(BitConverter.GetBytes(s));

			return this;
		}
		/// Jshort input 함수
		public JEventBuff Put(JShort val)
		{
			// Converted to short, giving the 2 bytes Get(ref JShort) reads.
			short s = (short)val;
			m_listBuff.AddRange(BitConverter.GetBytes(s));

			return this;
		}
		/// JByte input 함수
		public JEventBuff Put(JByte val)
		{
			// Converted to a plain byte and appended as one byte.
			byte s = (byte)val;
			m_listBuff.Add(s);

			return this;
		}

		/// <summary>
		/// Rewinds reading to the start without touching the bytes, so the same buffer can be
		/// parsed again. After Compress this moves the index off -1 even though the bytes are still
		/// compressed, so Decompress should come first.
		/// </summary>
		public void ResetReadIdx()
		{
			m_nReadIdx = 0;
		}
	}
}
