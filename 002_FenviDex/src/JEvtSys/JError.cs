namespace JEvtSys
{
	//合理利用Error Code 可以避免监听多个Event，请参考 RegFrontError 相关内容
    public enum JError
    {
		/// <summary>
		/// Codes below zero are general failures, zero is success, and values above zero are
		/// specific refusals the client can branch on, so a single result handler can cover many
		/// requests.
		/// </summary>
		eFRET_REG_MAX = -6,
		eFRET_CacheLoadFalse = -5,
		/// <summary>
		/// The app cannot proceed until it is updated; retrying the same request with the current
		/// build will keep returning this code.
		/// </summary>
		eFRET_VERSION_NOT_MATCH = -4,			// 版本号不匹配，需要更新app
        /// <summary>
        /// Negative values must stay distinct from every positive code, because callers may test
        /// the sign alone to tell a general failure from a specific refusal.
        /// </summary>
        eFRET_SERVER_ERROR      = -3,
        eFRET_InvalidArgument   = -2,
        eFRET_FAILED = -1,
        /// <summary>
        /// This is the only success value; any other member, positive or negative, means the
        /// request did not complete.
        /// </summary>
        eFRET_OK = 0,
        /// <summary>
        /// Although positive, this reports a failure that the server side already dealt with, so it
        /// is not a second success value.
        /// </summary>
        eFRET_DB_EXCEPTION_HANDLED = 1,
        eFRET_GOGI_NOT_ENOUGH   = 2,		// 고기 부족
        eFRET_NOT_ENOUGH        = 3,		// 자원 부족
        eFRET_STATE_ERROR       = 4,		// 상태 에러
        eFRET_MONEY_NOT_ENOUGH  = 5,		// 돈 부족
        eFRET_DUN_TYPE_ERROR    = 6,
        /// <summary>
        /// Means the remaining play count is used up, not that the content is locked.
        /// </summary>
        eFRET_PLAY_NOTENABLE	= 7,		// 사용 가능한 횟수 없음
        /// <summary>
        /// Returned when a unit is created with a generationID that already exists, so it is a
        /// duplicate rather than a missing resource.
        /// </summary>
        eFRET_UNIT_EXISTS_NOT_CREATE = 8,	// 이미 있는 영웅(generationID)
        eFRET_UNIT_NOT_EXISTS   = 9,
        eFRET_ARENA_USER_FIND_NOT  = 10,    // 상대가 없음.
        eFRET_ARENA_DFN_NOT_EXISTS  = 11,    // 상대가 설정한 방위는 실제 존재 안함.

        /// <summary>
        /// From here on, members keep their explicit numbers rather than relying on order, so the
        /// client and server only agree while every value stays unchanged.
        /// </summary>
        eFRET_DUN_STAR_NOT_ENOUGH       = 12,
        eFRET_SKILL_POINT_BUY_COUNT_NOT_ENOUGH  = 13,
        eFRET_ARENA_PLAY_NOT_ENOUGH     = 14,
        eFRET_ARENA_PLAYING             = 15,
        eFRET_ARENA_RANK_LOW            = 16,
        eFRET_BUY_COUNT_NOT_ENOUGH            = 17,
        eFRET_ARENA_START_COOLTIME      = 18,
        
        eFRET_GUILD_MAX_LV                  = 19,
        eFRET_GUILD_LV_GONGBANG_LV          = 20,
        eFRET_GONGBANG_LV_SKILL_LV          = 21,
        eFRET_GUILD_JOIN_ALREADY            = 22,
        eFRET_GUILD_JOIN_REQ_ALREADY        = 23,
        eFRET_GUILD_MAX_COUNT               = 24,
        eFRET_GUILD_REQ_MAX_COUNT           = 25,
        eFRET_GUILD_DONATE_DAILY            = 26,
        eFRET_GUILD_NAME_EXIST              = 27,
        
        eFRET_LIMIT_LV                      = 28,
        eFRET_MINE_ROB_TARGET_CANT_FIND     = 29,
        eFRET_MINE_ROB_CANDLE_NOT_ENOUGH    = 30,
        eFRET_ABYSS_RESET_CNT_NOT_ENOUGH    = 31,
        eFRET_WRONG_AUTH_CODE               = 32,
        
        eFRET_VIP_STEP_NOT_ENABLE           = 33,
        
        eFRET_GUILD_MASTER_NOT              = 34,
        
        eFRET_GUILD_WAR_APPLY_ALREADY       = 35,            // 이미 신청한 유니온 전쟁
        /// <summary>
        /// The request was made but has not yet been accepted, which is different from never having
        /// applied.
        /// </summary>
        eFRET_GUILD_WAR_NOT_JOIN            = 36,            // 아직 통과하지 못하다 (신청 후 우선 순위 중심 부대 신청)
        eFRET_GUILD_WAR_NOT_FIND            = 37,            // 찾지 않는 유니온 전쟁
        eFRET_GUILD_WAR_NOT_MOVE            = 38,            // 화성이 아직 도착하지 않았습니다.
        eFRET_GUILD_WAR_NOT_MOVE_PVP        = 39,
        eFRET_GUILD_WAR_METEO_POS_NOT       = 40,
        eFRET_ACCOUNT_NICK_CREATE_EMPTY     = 41,
        eFRET_ACCOUNT_NICK_CREATE_OVERLAP   = 42,
        eFRET_ACCOUNT_NICK_CREATE_ALREADY   = 43,
        
        /// <summary>
        /// Despite the ENOUGH suffix, this and the next code report that a requirement was not met.
        /// </summary>
        eFRET_GUILD_WAR_MATCH_LEVEL_ENOUGH  = 44,           // 직속 BD 수준이 부족합니다.
        eFRET_GUILD_WAR_MATCH_TIME_ENOUGH   = 45,           // 경기 시간 이상
        
        eFRET_GUILD_WAR_CHAGNE_TIME_NOT     = 46,           // 경기 2 개 시간 미달되다
        
        eFRET_CHARGE_CUBIC_AUTH_NUM_EXISTS  = 47,           // 교 충전 -GM
        eFRET_DIM_PREM_PULL_VIP_LV_LIMIT    = 48,           // 약혼창 VIP 레벨 제한
        eFRET_NICK_STR_FILTER				= 49,			// 닉 네임 문자열 필터 (예: 확인, 욕 등)
        eFRET_ACCOUNT_ALREADY_EXIST			= 50,			// 계정 활성화 이미 존재
        eFRET_COUPON_NOT_EXIST              = 51,           // 티켓번호가 없음.
        eFRET_COUPON_ALREADY_USE_COUPON     = 52,
        eFRET_COUPON_ALREADY_USE_USER       = 53,
        eFRET_COUPON_EXPIRE_DATE            = 54,           // 모티 date.
        
        eFRET_FRIEND_SEARCH_WRONG_NICK_LEN	= 55,
        
        eFRET_GUILD_NOT_EXISTS				= 56,
        /// <summary>
        /// The supporting leader unit was changed, so the data the client shows for it is out of
        /// date.
        /// </summary>
        eFRET_HELPER_LEADER_UNIT_ID_CHANGE  = 57,           // 지원 중인 장교 변경 (프론트 엔드 유저에게 닉 네임 변경)
        eFRET_CHARGE_VERIFY_FAIL            = 58,           // 결제 실패
        /// <summary>
        /// A war entry that has already been submitted cannot be withdrawn at this stage.
        /// </summary>
        eFRET_GUILD_WAR_CANCEL_PREPARE_WAR  = 59,           // 행성 경기 신청을 취소 이미 비행기를 신청 취소 할 수 없다. (비행기 모든 사람의 경기를 바꿀 수 있습니다)
        eFRET_GUILD_WAR_SEARCH_GUILD_DISPERSE_NOT = 60,      // 기사단에 결합 규칙 다른 기사단은 해산 할 수 없습니다.
        
        // 무한의 계곡 - 초과 진행 안됨.
        eFRET_LABYRINTH_CONTINUE_CANT_SWEEP = 61,

        // 왕은 보내본 기준 불가능합니다.
        eFRET_GUILD_MASTER_CANT_WITHDRAW    = 62,

        eFRET_GUILD_WAR_SEARCH_GUILD_KICK_NOT = 63,
        
        eFRET_ACCOUNT_BLOCK                            = 64,
        eFRET_TRAINING_NOT_REACH_MAXVAL                = 65,    // 최대 한계치로 레벨이 도달하지 않은 때
        eFRET_TRAINING_REACH_MAXLV                     = 66,    // 최대 레벨에 도달하지 않았을 때
        eFRET_UNIT_NOT_REACH_MAX_GRADE                 = 67,    // 입문 애슝 장급 달성하지 않음
        eFRET_UNIT_TRANSCEND_MAX_LEVEL                 = 68,    // 기능 최대 레벨이 달성하지 않음
        eFRET_START_TIME_NOT                           = 69,
        eFRET_PLAY_NOT_ENOUGH                          = 70,
        /// <summary>
        /// Rejects a second simultaneous connection to the same raid.
        /// </summary>
        eFRET_RAID_OVERLAP_CONNECT_NOT	               = 71,	// 다수의 조구 커넥트 금지
        eFRET_TRAINING_NOT_OPTION = 72,    // 훈련소에 건물을 선택하지 않음
        eFRET_ACCOUNT_NOT_LOGIN = 73,    // 디버깅 메시지 요청하지만 로그인되지 않음.
        eFRET_TIME_NO_ENOUGH                         = 74,   // 무행동 시간 부족
        eFRET_CUBIC_NO_ENOUGH                        = 75,   // 부화 중엔 큐빅 찾기
        eFRET_GuildDonatePoint_NO_ENOUGH             = 76,   // 기부 포인트 없음
        
        /// <summary>
        /// The target player is offline, so requests aimed at that player cannot be delivered.
        /// </summary>
        eFRET_PLAYER_NOT_ONLINE                      = 77,   // 2016.08.26 로열 요청 오프 확인
        
        eFRET_SET_LINEUP                             = 78,    // 포진 설정
        
        eFRET_ACCOUNT_NOT_EXISTS                     = 79,		// 계정이 없어
        eFRET_SHOP_DAY_BUY_COUNT_NOT_ENOUGH          = 80,	// 일일 구매 수량 초과
        eFRET_SHOP_WEEK_BUY_COUNT_NOT_ENOUGH         = 81,	// 주간 구매 수량 초과
        /// <summary>
        /// The same account logged in from another address, which usually means this session has
        /// been replaced.
        /// </summary>
        eFRET_P2P_OTHER_ADDRESS_LOGIN                = 82,
        
        eFRET_AUTOFIGHT_ING                          = 83,   // 오토파이트 진행 중
        eFRET_AUTOFIGHT_NUM_ERROR                    = 84,   // 초과 본인 수량
        eFRET_AUTOFIGHT_NOTEXSIT                     = 85,	// 정보를 데이터베이스에 받지 못 함
        eFRET_CreateFightRoom_Failure                = 86,	// 방에서 대전할 수 없음
        
        eFRET_RankList_OutOfRange                    = 87,
        
        eFRET_AccountTitleError                      = 88,
        eFRET_AccountTitleIsUsed                     = 89,
        eFRET_AccountTitleIsNotUsed                  = 90,
        
        //-----------------------------1000~
        Error_NotInGuild                               = 1001,
        Error_OtherNotInGuild                          = 1002,
        Error_ThisTypeIsAlreadySign                    = 1003,
        Error_ThisSignAwardIsAlreadyGet                = 1004,
        Error_ThisDayNotSign                           = 1005,
        Error_ThisWeekNotSignCompletly                 = 1006,
        Error_GuildNotOptToYourself                    = 1007,
        Error_GuildGradeNotEnough                      = 1008,
        Error_GuildIsAlreadyViceChairman               = 1009,
        Error_GuildViceChairmanNumReachTopLimit        = 1010,
        Error_GuildIsNotViceChairman                   = 1011,
        Error_ThisDunIsNotFinish                       = 1012,
        Error_ThisDunAwardIsAlreadyGet                 = 1013,
        Error_ThisDunEnterNumIsReachMax                = 1014,
        Error_GuildExitCding                           = 1015,
        Error_HeroCurrentHpNotEmpty                    = 1016,
        Error_GuildMasterIsActive                      = 1017,
        Error_GuildViceIsActive                        = 1018,

        Error_GuildTaskYouAlreadyInTeam                = 1019,
        Error_GuildTaskPointTeamNotExist               = 1020,
        Error_GuildTaskTeamNumAlreadyReachTopLimit     = 1021,
        Error_GuildTaskNotInTeam                       = 1022,
        Error_GuildTaskNotExit                         = 1023,
        Error_GuildTaskNotKick                         = 1024,
        Error_GuildTaskNotDisperse                     = 1025,
        Error_AlreadyNotMasterNotImpeach               = 1026,
        
        Error_HeroStarIsAlireadyReachTopLimit          = 1101,
        Error_HeroNotHasThisDestiny                    = 1105,
        Error_HeroDestinyLevelReachTopLimit            = 1106,
        Error_DestinyHeroStarNotEnough                 = 1107,
        Error_DestinyHeroNotExist                      = 1108,
        Error_HeroSoulNotEnough                        = 1109,
        Error_HeroRecruitNotReachCondition             = 1110,
        Error_HeroLevelNotEnough                       = 1111,
        Error_HeroGradeReachMax                        = 1112,
        /// <summary>
        /// 1113 through 1115 report why the personal weapon is capped: the general system limit,
        /// the account level, or the unit's grade level.
        /// </summary>
        Error_HeroPersonalEquipControlMax              = 1113,//专属武器系统限制,注意这个错误码只在神器的保存其二级错误码的字面值到
        Error_HeroPersonalEquipControlMaxForAccountLv  = 1114,//玩家账号等级限制
        Error_HeroPersonalEquipControlMaxForUnitGradeLv= 1115,//武将升阶等级限制
        
        Error_GemstoneNumberNotEnough                  = 1201,
        Error_GemstoneLocationNotOpen                  = 1202,
        Error_GemstoneLevelAlreadyMaxLevel             = 1203,
        Error_GemstoneTypeNotMatch                     = 1204,
        Error_GemstoneLocationAlreadyHasStone          = 1205,
        Error_GemstoneAlreadyWear                      = 1206,
        Error_GemstoneNotExist                         = 1207,
        Error_HeroLvNotEnough                          = 1208,  //武将等级不足

        Error_DailyTaskGiftIsAlreadyAward              = 1301,
        Error_DailyTaskCurrentActivePointNotEnough     = 1302,
        Error_GrowPackIsAlreadyCharged                 = 1303,
        Error_QuestNotCompleteSoCannotGetReward        = 1304,
        Error_NoQuestRewardToGet                       = 1305,

        eFRET_Equip_NOT_Exist						   = 1401,
        eFRET_Equip_Used							   = 1402,
        eFRET_Equip_UnUsed							   = 1403,

        /// <summary>
        /// The client and server configuration tables differ; the usual cure is to update the data,
        /// because retrying will not help.
        /// </summary>
        eFRET_Unit_Client_NOT_Match_Server             = 1404,//客户端服务器配置表不一致
        eFRET_UNIT_NOT_EXIST_InConfig                  = 1405,//配置表中不存在该英雄
        eFRET_PersonalEquip_NOT_EXIST_InConfig         = 1406,//配置表中不存在该神器
        eFRET_Unit_Can_Not_Use_Person_Equip            = 1407,//该英雄不能使用神器
        eFRET_Unit_Part_Used_Person_Equip              = 1408,//该英雄只有主手可以使用神器
        eFRET_Personal_Equip_All_Prperties_Locked      = 1409,//参与锁定的所有属性都已经被锁定
        eFRET_Personal_Equip_Locked_Prperty_Not_Exist  = 1410,//被锁定的属性在神器的配置属性中并不存在
        eFRET_Personal_Equip_GoldType_Not_Exist        = 1411,//购买锁定属性所提交的黄金的类型不存在
        eFRET_Personal_Equip_Random_Property_Error     = 1412,//无效的随机属性
        eFRET_Personal_Equip_Bag_Overflow               = 1413, //已超过神器背包上限
        eFRET_Personal_Equip_UNIT_LEVEL_NOT_ENOUGH      = 1414, //武将等级不够
        eFRET_Personal_Equip_Not_Exist                  = 1415,//没有神器


        /// <summary>
        /// The START names in this group refer to the star system, not to starting something.
        /// </summary>
        eFRET_START_TYPE_NOT_EXIST                     = 1501, // 星级 타입이 존재하지 않습니다.
        eFRET_START_IS_MAX                             = 1502, // 이미 별자리 최대치를 달성했습니다.
        eFRET_START_DUN_NOT_FINISH                     = 1503, // 해당 던전이 존재하지 않음.
        eFRET_START_UPGRADE_START_ID_ERROR             = 1504, // 별자리 업그레이드 필요한 별 종류가 서로 일치하지 않습니다.
        eFRET_START_IS_Not_MAX                         = 1505, // 별자리 최대치가 아니어서 렌즈를 던지지 못함.

        Error_HeIsAlreadyYourFriend                    = 1601,
        Error_RequestIsSended                          = 1602,   
        Error_ItsNotRequestForYou                      = 1603,
        Error_PresentNumReachMax                       = 1604,
        Error_AlreadyPresentGogiToFriend               = 1605,
        Error_GetNumReachMax                           = 1606,
        Error_FriendNotPresentGogiToMe                 = 1607,
        Error_AlreadyGetGogiWithFriend                 = 1608,
        Error_NotYourFriend                            = 1609,
        Error_YourFriendNumReachTopLimit               = 1610,
        Error_EachFriendNumReachTopLimit               = 1611,
        Error_CanotRequestFriendToYourSelf             = 1612,
        
        Error_ExperiencePreFloorNotFinish              = 1701,
        Error_ExperienceExplorValueReachTopLimit       = 1702,
        Error_ExperienceRemianNumNotEnough             = 1703,
        Error_ExperienceHasNotEventId                  = 1704,
        Error_ExperienceSectionNotOpen                 = 1705,

        Error_ExperienceExplorValueNotFull             = 1706,
        Error_ExperienceBossStarNotFull                = 1707,

        Error_ConsignSaleCountReachTopLimit            = 1801,
        Error_ConsignMarketRefreshCding                = 1802,
        Error_ConsignMarketHaveNoItemSale              = 1803,
        Error_ConsignSaleItemAlreadySaleOrTakeDown     = 1804,
        Error_ConsignSaleAttentionNumReachTopLimit     = 1805,
        Error_ConsignSaleGoodsAlreadyAttention         = 1806,
        Error_ConsignSaleGoodsNotAttention             = 1807,
        Error_ConsignSaleGoodsNumNotEnough             = 1808,
        Error_ConsginSaleGoodsAuditTimeNotEnd          = 1809,
        Error_ConsignSaleSaleCoolTime				   = 1810,
        
        Error_MineCurrentRobNumIsFull                  = 1901,
        Error_MineTodayBuyRobNumReachLimit             = 1902,
        Error_TopRewardIsAlreadyGet                    = 1903,
        Error_NotInTopAndNoAward                       = 1904,
        Error_MineCurrentPositionIsMax                 = 1905,
        Error_MineCurrentUnitIsUsed                    = 1906,

        Error_AccountGradeAlreadyReachMaxLimit         = 2001,
        Error_AccountLevelNotEnough                    = 2002,
        Error_DunProgressNotEnough                     = 2003,

        Error_ActivityNotOpen                          = 2101,
        Error_ActivityNotComplete                      = 2102,
        Error_ActivityRewardAlreadyGet                 = 2103,
        
        Error_AlreadyInBloodTeam                       = 2201,
        Error_NotInBloodTeam                           = 2202,
        Error_BloodTeamNotExist                        = 2203,
        Error_BloodTeamNotChapter                      = 2204,
        Error_NumberAlreadyInBloodTeam                 = 2205,

        Error_TowerFloorNotReachAndNotSweep            = 2301, // 炼狱塔：层数不够没有扫荡
        Error_TowerSweepNumNotEnough                   = 2302,
        Error_TowerChallengeNumAlreadyReachMax         = 2303,
        Error_TowerPreChallengeFloorNotPass            = 2304,
        Error_TowerChallengeNumNotEnough               = 2305,
        
        //-----------------------------5,000~ client error
        eFRET_CHAT_INPUT_FAST                          = 5000,
        eFRET_CHAT_CHANNEL_NOT_EXIST                   = 5001,
        eFRET_CHAT_CHANNEL_MAX_USER                    = 5002,
        eFRET_CHAT_INVALID_WORD_USE                    = 5003,
        eFRET_GODDESS_TIMES_NOT_ENOUGH                 = 5004,
        eFRET_GODDESS_HARD_NOT_MATCH                   = 5005,
        eFRET_GODDESS_HARD_NOT_UP                      = 5006,
        eFRET_FUNCTION_LEVEL_NOT_ENOUGH                = 5007,
        eFRET_GOLD_NOT_ENOUGH                          = 5008,
        eFRET_EQUIP_LV_FULL                            = 5009,
        eFRET_EQUIP_ITEM_NOT_ENOUGH                    = 5010,
        eFRET_ACTIVE_NOT_TURN_ON_TIME                  = 5011,
        eFRET_EQUIP_QUAILT_NOT_UP                      = 5012,
        eFRET_UNIT_LINEUP_NUMBER_ENOUGH                = 5013,
        eFRET_LABY_PASS                                = 5014,
        eFRET_LABY_UNIT_NOT_RIGHT                      = 5015,
        eFRET_DUN_PER_NOT_PASS                         = 5016,
        eFRET_LABY_SELECT_LOSE                         = 5017,
        eFRET_LOGIN_BUSY                               = 5018,
        eFRET_DUN_NO_FIGHTING                          = 5019,
        eFRET_UNIT_SKILL_LEVEL_MAX                     = 5020,
        eFRET_Lenus_Num_NOT_ENOUGH                     = 5021,                // 라이노스 개수
        
        //-----------------------------6,000~ 방
        eFRET_ROOM_NOT_FIND = 6000,
        eFRET_ROOM_MEMBER_IN = 6001,
        eFRET_ROOM_MEMBER_IN_OTHER = 6002,
        eFRET_ROOM_MEMBER_NOT_IN = 6003,
        eFRET_ROOM_MEMBER_FULL = 6004,
        eFRET_ROOM_NO_WAIT = 6005,
        eFRET_ROOM_SET_LINEUP = 6006,
        eFRET_ROOM_Matching_Playing = 6007,
        eFRET_ROOM_NOT_MASTER = 6008,
        eFRET_ROOM_NOT_PLAY = 6009,
        eFRET_ROOM_DUN_NOT_FIND = 6010,
        eFRET_ROOM_DAY_NOTIMES = 6011,
        eFRET_ROOM_PLAYING = 6012,
        eFRET_ROOM_REWARD_ALREADY = 6013,
        eFRET_ROOM_LOAD_TIMEOUT                        = 6014,        //Load 시간 초과.
        eFRET_ROOM_WANTED_NOTEXIST                     = 6015,        //악마 방이 존재하지 않음.
        eFRET_ROOM_WANTED_CONFIG_NOTEXIST              = 6016,        //악마 방 설정 정보가 존재하지 않음.
        eFRET_ROOM_GOLD_WANTED_NOTENOUGH               = 6017,        //추가 보상 금화가 부족합니다.
        eFRET_ROOM_WANTED_IN_USE					   = 6018,		//악명 방 사용 불가 (던전이 시작되었습니다)
        eFRET_War_Power_Not_Enough                     = 6019,      // 출정명이 부족함.
        eFRET_ROOM_NoMatching                          = 6020,      // 팀을 검색하세요.
        
        eFRET_ROOM_HostInfo_Not_Found                  = 6021,
        eFRET_ROOM_UserInfo_Not_Found                  = 6022,
        
        eFRET_Wanted_Discovery_Times_Not_Enough        = 6023,
        eFRET_Wanted_Discovery_CD_Limit                = 6024,
        eFRET_Wanted_Discovery_Dun_Not_Finish          = 6025,
        
        eFRET_Wanted_Bag_Overflow                      = 6026,       // 용병 가방 공간 부족
        
        
        /// <summary>
        /// Returned when the party cannot set off because not every member has pressed ready.
        /// </summary>
        eFRET_ROOM_WAIT_ALL_READY                      = 6027,      // 2017.05.11 
        								 						// 큰 팀이 움직이는 방은 출장 불가
        								 						// 파티장：출정준비가 누르지 않았습니다.
        
        eFRET_ROOM_ROBOT_NOT_KICK                      = 6028,          // 로봇 추방 금지
        //-----------------------------6,100~ 즉석 팀
        eFRET_PK_IN_GROUP = 6100,
        eFRET_PK_GROUP_PLAYING = 6101,
        eFRET_PK_GROUP_FULL = 6102,
        eFRET_PK_NOT_FIND_PLAYER = 6104,
        eFRET_PK_NOT_IN_GROUP = 6105,
        eFRET_PK_MEMBER_NOTENOUGHT = 6106,
        eFRET_PK_NOT_FIND_GROUP = 6107,
        eFRET_PK_GROUP_NOT_PLAYING = 6108,
        eFRET_PK_Invite_Timeout = 6109,  // 초대 시간 초과.
        eFRET_PK_OPT_Timeout = 6110, // 조작 시간 초과.
        eFRET_PK_Not_Cancel = 6111, // 확정 후 취소 불가

        //-----------------------------6,200~ BetPVP
        eFRET_BetPVP_NOT_FIND                          = 6200,
        eFRET_BetPVP_NOT_Begin                         = 6201,

        //--------------------------------------------6300-~ shop
        Error_GoldNotEnough							= 6300,
        Error_CubicNotEnough                        = 6301,
        Error_UserDonatePointNotEnough              = 6302,
        Error_GogiNotEnough							= 6303,
        Error_ArenaPointNotEnough					= 6304,
        Error_AbyssPointNotEnough						= 6305,
        Error_LenusPointNotEnough						= 6306,			// 라이노스 수가 부족합니다.
        Error_LenusNumBUYLimit						= 6307,			// 라이노스 수 1 회 구입 얻은 구입이 불가능합니다.
        Error_LenusNotOpen							= 6308,			// 라이노스 수 상점 개방되지 않음
        Error_LabyrinthPointNotEnough				= 6309,			// 라비린스 포인트가 부족합니다.
        Error_LabyrinthNotOpen						= 6310,			// 라비린스 상점이 개방되지 않았습니다.
        /// <summary>
        /// Returned when the labyrinth difficulty requested is not allowed; the note on this line
        /// limits it to about 4 to 5.
        /// </summary>
        Error_LabyinthDiffError				        = 6311,			// 라비린스 미궁 포인트가 부족하다. 여기는 최대한 4 ~ 5
        Error_RestPointNotEnough					= 6312,    // 라비린스 휴식 포인트가 부족함
        Error_GroupWarPointNotEnough                = 6313,
        Error_GuildWarPointNotEnough                = 6314,
        Error_GemCrystalNotEnough                   = 6315,
        Error_DragonCoinNotEnough                   = 6316,
        Error_FriendshipPointNotEnough              = 6317,
        
        eFRET_ShopData_Not_Exist					= 6400,

        eFRET_TroopMemberFull						= 6500,			// 인원 수 초과
        /// <summary>
        /// The level thresholds of 38 and 40 are enforced on the server, so showing them in the
        /// client does not change them.
        /// </summary>
        eFRET_TroopNotEnoughLevel					= 6501,			// 레벨 제한 38, 40
        eFRET_TroopNotExist							= 6502,			// 부대가 존재하지 않습니다.
        eFRET_TroopAlreadyApply						= 6503,			// 부대 신청을 바꿀 수 있습니다
        eFRET_TroopNotCaption						= 6504,			// 대장 아니 (부대 행동에서 화살표 이동)
        eFRET_TroopNotAgreeFight					= 6506,			// 부대원 다들 동의 (다들 시작)
        eFRET_TroopAlreadyTroop						= 6507,			// 이미 부대
        eFRET_TroopNotTroopMember					= 6508,			// 부대원 아니
        eFRET_NotAttackTimes						= 6509,			// 참여횟수가 맞지 않았습니다.
        eFRET_Matching								= 6510,			// 파티 매칭 중화 (프런트의 임시 금지, 앞면 임시 해앟)
        /// <summary>
        /// The ready window ran out before every member was ready.
        /// </summary>
        eFRET_ReadyTimeEnd                          = 6511,         // 준비 시간 종료. Member 모두 ready 되지 않은 채로 timeout.
        eFRET_TroopStateError                       = 6512,         // 부대원 대장 모두 최초 클라이언트 접속 후 서버와 통신을 하지 않은 상태

        eFRET_NotEnoughLevelPartakeActive			= 6513,			// 요구 등급이 충족되지 않습니다 참가 이벤트

        eFRET_MAIL_Expire							= 7001,			// 메일 초과
        eFRET_MAIL_AlreadyReceived					= 7002,			// 이미 수령했습니다
        eFRET_MAIL_NotAttachment					= 7003,			// 버퍼가 없음
        eFRET_MAIL_NoArriveReceiveTime				= 7004,			// 아직 수령시간에 도착하지 않았습니다.
        eFRET_MAIL_NoArrive_Condition				= 7005,			// 수신 멤버 등급 도달하지 못함
        eFRET_MAIL_NOT_EXISTS						= 7006,			// 메일이 존재하지 않음
        eFRET_Mail_Attachment_NotDelete             = 7007,         // 보상 아이템을 삭제할 수 없다.
        
        eFRET_Nobility_LV_ISMAX                     = 7101,         // 귀족 레벨이 이미 최대.
        eFRET_Nobility_LV_UP_Error                  = 7102,         // 귀족 레벨 업이 불가능 함
        eFRET_Nobility_Donate_ISMAX                 = 7103,         // 모든 기부 회차.
        eFRET_Nobility_DonateNumError               = 7104,         // 기부 번호 오는 잘못 오세요 가입 버전 다운로드 얻기 - > 업그레이드가 안되어있으면 업그레이드
        
        eFRET_PVP_Matching                          = 7201,         // PVP 매칭중.
	
	    /// <summary>
	    /// The session was ended and the client has to connect again before it can send anything
	    /// more.
	    /// </summary>
	    eFRET_RE_LOGIN                              = 7301, 		// 대화 종료, 다시 접속 바랍니다.
	    eFRET_USER_SPEECHING                        = 7302,			// 타인 대화중

	    // the names the boss and P2P servers' answers use
	    eRET_OK                                     = eFRET_OK,
	    Success                                     = eFRET_OK,
	    eRET_ALREADY_DOIN                           = 7401,
	    eHTTP_HANDLER                               = 7402,
	    eRET_TEAM_MATCHING_NOT_FOUND                = 7403,
	    DB_ERROR                                    = 7404,
	    eRET_INVAILD_USER_CLASS                     = 7405,
    }
}
