namespace ChatS2C
{
	/// <summary>
	/// Holds the server-to-client message IDs as compile-time constants, numbered in one contiguous
	/// block from 4001 to 4071. C# copies const values into each assembly that reads them, so after
	/// changing a number, every assembly that uses it must be rebuilt. The client and the server
	/// must agree on each number, so renumbering an existing entry changes which message a received
	/// ID means. The class has no instance members; it is used only through its constants and the
	/// static list at the end.
	/// </summary>
	public class Common
	{
		/// <summary>
		/// 登陆通知
		/// @param[in] nLoginRet 登陆结果 0:成功登陆, 其他登陆失败
		/// @param[in] nUserID 登陆流水ID 用户登陆完毕向服务器请求其他信息的key
		/// @param[in] strLoginMsg 是否顶号
		/// @param [in] busy 是否忙碌
		/// @param [in] compStatus 竞技场
		/// @see C2S::Login
		/// </summary>
		public const Nettention.Proud.RmiID Login_ACK = (Nettention.Proud.RmiID)4001;
		/// <summary>
		/// 聊天消息同步
		/// @param [out] msg 要发送的消息
		/// </summary>
		public const Nettention.Proud.RmiID Chat_ACK = (Nettention.Proud.RmiID)4002;
		/// <summary>
		/// 聊天消息
		/// @see C2S::Chat
		/// @param [out] msg 要发送的消息
		/// </summary>
		public const Nettention.Proud.RmiID Chat_NOT = (Nettention.Proud.RmiID)4003;
		/// <summary>
		/// 公会聊天消息同步
		/// @param [out] msg 要发送的消息 next add guild channel stirng
		/// <param name="nChannelType">频道类型</param>
		/// </summary>
		public const Nettention.Proud.RmiID ChatGuild_ACK = (Nettention.Proud.RmiID)4004;
		/// <summary>
		/// 公会聊天消息
		/// @see C2S::ChatGuild
		/// @param [out] msg 要发送的消息 next add guild channel stirng
		/// <param name="nChannelType">频道类型</param>
		/// </summary>
		public const Nettention.Proud.RmiID ChatGuild_NOT = (Nettention.Proud.RmiID)4005;
		/// <summary>
		/// 加入公会通知
		/// @see C2S::GuildJoinLaunch
		/// @param [out] nAccountID 用户流水号
		/// @param [out] nGuildID 公会流水号
		/// @param [out] nRet 加入公会结果 0:成功, NotFindAccount:用户不存在, NotFindGuild:公会不存在, AlreadyExistGuildMember:已经是公会成员
		/// </summary>
		public const Nettention.Proud.RmiID GuildJoin_ACK = (Nettention.Proud.RmiID)4006;
		/// <summary>
		/// 退出公会通知
		/// @see C2S::GuildWithdrawal
		/// @param [out] nAccountID 用户流水号
		/// @param [out] nGuildID 公会流水号
		/// @param [out] nRet 退出公会结果 0:成功, NotFindAccount:用户不存在, NotFindGuild:公会不存在, NotFindGuildMember:没有公会成员不明
		/// </summary>
		public const Nettention.Proud.RmiID GuildWithdrawal_ACK = (Nettention.Proud.RmiID)4007;
		/// <summary>
		/// 解散公会通知
		/// @see C2S::GuildDisperse
		/// @param [out] nAccountID 用户流水号
		/// @param [out] nGuildID 公会流水号
		/// @param [out] nRet 退出公会结果 0:成功, NotFindAccount:用户不存在, NotUserIncharge:无权限禁止操作, NotFindGuild:公会不存在
		/// </summary>
		public const Nettention.Proud.RmiID GuildDisperse_ACK = (Nettention.Proud.RmiID)4008;
		/// <summary>
		/// 加入公会通知
		/// @see C2S::GuildJoinAccept
		/// @param [out] nAccountID 用户流水号
		/// @param [out] nGuildID 公会流水号
		/// <param name="nRet">接收请求1或者拒绝请求-1</param>
		/// </summary>
		public const Nettention.Proud.RmiID GuildJoinAccept_NOT = (Nettention.Proud.RmiID)4009;
		/// <summary>
		/// 踢人退出公会
		/// @see C2S::GuildKick
		/// @param [out] nGuildID 公会流水号
		/// @param [out] nWhomAID 被提人ID
		/// </summary>
		public const Nettention.Proud.RmiID GuildKick_NOT = (Nettention.Proud.RmiID)4010;
		/// <summary>
		/// 切换聊天频道
		/// @see C2S::ChatChannelChange
		/// @param [out] nChannelType 要切换为的频道类型 0:世界频道, 1:公会频道
		/// @param [out] nRet 切换结果 0:成功切换 -1:公会频道时没有加入公会
		/// </summary>
		public const Nettention.Proud.RmiID ChatChannelChange_ACK = (Nettention.Proud.RmiID)4011;
		/// <summary>
		/// 管理员消息通知
		/// @see C2S::ChatOperNotice
		/// @param [out] getMsg 收到的管理员消息
		/// @param [out] strTargetName 目标名词（xx公会，world）
		/// @param [out] currentTime 发言时间（时间戳）
		/// </summary>
		public const Nettention.Proud.RmiID ChatOperNotice_NOT = (Nettention.Proud.RmiID)4012;
		/// <summary>
		/// 公会在线玩家返回
		/// @see C2S::GetGuildOnlineMember
		/// @param [out] lstMemberList 公会成员列表
		/// </summary>
		public const Nettention.Proud.RmiID GetGuildOnlineMember_ACK = (Nettention.Proud.RmiID)4013;
		/// <summary>
		/// 发生错误
		/// @param [out] 错误号,由另外的xml进行定义
		/// @param [out] 附加错误信息(过载或短缺时为备注,包装后无用)
		/// </summary>
		public const Nettention.Proud.RmiID SendError = (Nettention.Proud.RmiID)4014;
		/// <summary>
		/// 组队邀请
		/// @see S2C::RoomInvite_Set 服务器收到房主的邀请后发给被邀请者
		/// @param [out] strSender 邀请者
		/// @param [out] nType 类型（1组队 2好友）
		/// </summary>
		public const Nettention.Proud.RmiID RoomInviteToTarget_NOT = (Nettention.Proud.RmiID)4015;
		/// <summary>
		/// 邀请结果
		/// @see S2C::RoomInvite_Set 用于发送给邀请者邀请结果
		/// @param [out] nRet 邀请结果 0:邀请成功 100:在线人数不足 101:有人拒绝邀请
		/// @param [out] strResponse 留言
		/// @param [out] nType 类型（1组队 2好友）
		/// @param [out] nPlayerID 接收人ID 只用于类型为1时
		/// @param [out] strPlayerName 接收人name 只用于类型为1时
		/// </summary>
		public const Nettention.Proud.RmiID RoomInviteResult_NOT = (Nettention.Proud.RmiID)4016;
		/// <summary>
		/// 设置邀请结果
		/// @see C2S::RoomInvite 设置邀请结果，也会通知邀请者
		/// @param [out] nRet 邀请结果 0:组队房间在创建 100:在线人数不足 101:有人拒绝邀请
		/// @param [out] strResponse 如果被拒绝，说明被邀请者回应了什么（如果是非队长回应，strResponse为空）
		/// @param [out] nType 类型（1组队 2好友）
		/// </summary>
		public const Nettention.Proud.RmiID RoomInviteSet_ACK = (Nettention.Proud.RmiID)4017;
		/// <summary>
		/// 私聊消息
		/// @see C2S::PrivateChat
		/// @param [out] getMsg 收到的私聊消息
		/// @param [out] strTargetPlayerName 目标昵称
		/// @param [out] currentTime 发言时间（时间戳）
		/// @param [out] shortPlayerInfo 用户信息
		/// </summary>
		public const Nettention.Proud.RmiID PrivateChat_NOT = (Nettention.Proud.RmiID)4018;
		/// <summary>
		/// This and the next line carry no summary; 4019 is the invite result acknowledgement.
		/// Unlike the room-invite pair, where the notice to the invited player (4015) comes before
		/// the result (4016), here the result comes first. The numbers follow declaration order,
		/// not the order in which the messages are exchanged.
		/// </summary>
		public const Nettention.Proud.RmiID PKInviteResult_ACK = (Nettention.Proud.RmiID)4019;
		/// <summary>
		/// Notice sent to the invited player of a PK invite, numbered 4020. Its number sits between
		/// the result acknowledgement (4019) and PKInviteSet_ACK (4021).
		/// </summary>
		public const Nettention.Proud.RmiID PKInviteToTarget_NOT = (Nettention.Proud.RmiID)4020;
		/// <summary>
		/// 设置邀请结果
		/// @see C2S::PKInvite 设置邀请结果，也会通知邀请者
		/// @param [out] nRet 邀请结果 0:创建Room，放赛 100:A在线人数不足 101:B拒绝邀请
		/// @param [out] strResponse 如果被拒绝，说明被邀请者回应了什么（如果是非队长回应，strResponse为空）
		/// @param [out] nType 类型()
		/// </summary>
		public const Nettention.Proud.RmiID PKInviteSet_ACK = (Nettention.Proud.RmiID)4021;
		/// <summary>
		/// The next three IDs (4022 to 4024) cover cancel, refuse and confirm notices for a PK
		/// invite. They have no summary, so their payloads are not stated here.
		/// </summary>
		public const Nettention.Proud.RmiID PKInviteCancel_NOT = (Nettention.Proud.RmiID)4022;
		/// <summary>
		/// Refusal notice for a PK invite, 4023. It lies between the cancel notice (4022) and the
		/// confirm notice (4024).
		/// </summary>
		public const Nettention.Proud.RmiID PKInviteRefuse_NOT = (Nettention.Proud.RmiID)4023;
		/// <summary>
		/// Confirmation notice for a PK invite, 4024. It is the last of the PK entries; the
		/// friend-list reply follows at 4025.
		/// </summary>
		public const Nettention.Proud.RmiID PKInviteConfirm_NOT = (Nettention.Proud.RmiID)4024;
		/// <summary>
		/// 好友列表返回
		/// @see C2S::GetOnlineFriendList
		/// @param [out] OnlineFriendList 在线好友列表
		/// </summary>
		public const Nettention.Proud.RmiID GetOnlineFriendList_ACK = (Nettention.Proud.RmiID)4025;
		/// <summary>
		/// 创建/加入小队回应
		/// @see C2S::TroopInvite
		/// @param [out] nRet 操作结果 成功返回小队，失败返回相应错误码
		/// @param [out] nType 操作类型
		/// @param [out] troopInfo 小队信息
		/// @param [out] lstTroopTeamInfo 小队信息(利用Room代码复用)
		/// </summary>
		public const Nettention.Proud.RmiID TroopInvite_ACK = (Nettention.Proud.RmiID)4026;
		/// <summary>
		/// 小队成员变化
		/// @see C2S::TroopInvite_Set 测试，当队长为prayerid通知队长和参加者有变化
		/// @param [out] vtTeamNotMem 通知小队
		/// @param [out] nMembers 增加人员昵称
		/// </summary>
		public const Nettention.Proud.RmiID TroopInvite_NOT = (Nettention.Proud.RmiID)4027;
		/// <summary>
		/// In this pair the notice (4028) is numbered before the acknowledgement (4029), the
		/// reverse of the chat and guild chat pairs above. Code that relies on an _ACK having the
		/// lower number of a pair does not hold here.
		/// </summary>
		public const Nettention.Proud.RmiID TroopChat_NOT = (Nettention.Proud.RmiID)4028;
		/// <summary>
		/// Acknowledgement for troop chat, 4029, one above its notice. It is followed by
		/// TroopEnter_ACK at 4030.
		/// </summary>
		public const Nettention.Proud.RmiID TroopChat_ACK = (Nettention.Proud.RmiID)4029;
		/// <summary>
		/// 玩家加入队伍信息(废弃的)
		/// @see C2S::TroopEnter
		/// @param [out] nRet 操作结果 成功返回小队，失败返回相应错误码
		/// @param [out] troopInfo 小队信息
		/// @param [out] lstTroopTeamInfo 小队信息(利用Room代码复用)
		/// </summary>
		public const Nettention.Proud.RmiID TroopEnter_ACK = (Nettention.Proud.RmiID)4030;
		/// <summary>
		/// 小队人员变化,用于加入事件，离开事件，小队信息变化事件
		/// @see C2S::TroopEnter
		/// @param [out] vtTeamNotMem 通知小队
		/// @param [out] nMembers 增加人员昵称
		/// </summary>
		public const Nettention.Proud.RmiID TroopEnter_NOT = (Nettention.Proud.RmiID)4031;
		/// <summary>
		/// 玩家离开小队
		/// @see C2S::TroopLeave
		/// @param [out] nID 和值相关,返回的错误码
		/// </summary>
		public const Nettention.Proud.RmiID TroopLeave_ACK = (Nettention.Proud.RmiID)4032;
		/// <summary>
		/// 玩家离开小队通知成员（废）
		/// @see C2S::TroopLeave
		/// @param [out] vtTeamNotMem 通知小队
		/// @param [out] nMembers 离开人员昵称
		/// </summary>
		public const Nettention.Proud.RmiID TroopLeave_NOT = (Nettention.Proud.RmiID)4033;
		/// <summary>
		/// 改变阵形相应
		/// @see C2S::TroopChangeFormation
		/// @param [out] nRet 错误码
		/// @param [out] nCurrentFormation 小队改变后的阵形
		/// @param [out] nCurrentUsed 小队剩余时间
		/// </summary>
		public const Nettention.Proud.RmiID TroopChangeFormation_ACK = (Nettention.Proud.RmiID)4034;
		/// <summary>
		/// 改变阵形通知（全体成员）
		/// @see C2S::TroopChangeFormation
		/// @param [out] vtTeamNotMem 通知小队
		/// @param [out] currentFormation 阵形
		/// </summary>
		public const Nettention.Proud.RmiID TroopChangeFormation_NOT = (Nettention.Proud.RmiID)4035;
		/// <summary>
		/// 转让队长回应
		/// @see C2S::TroopHandOverCaption
		/// @param [out] nRet 错误码
		/// </summary>
		public const Nettention.Proud.RmiID TroopHandOverCaption_ACK = (Nettention.Proud.RmiID)4036;
		/// <summary>
		/// 转让队长通知（队员类型都由整体处理）
		/// @see C2S::TroopHandOverCaption
		/// @param [out] vtTeamNotMem 通知小队
		/// <param name="oldCaption">原先队长名称</param>
		/// <param name="currentCaption">现在队长名称</param>
		/// </summary>
		public const Nettention.Proud.RmiID TroopHandOverCaption_NOT = (Nettention.Proud.RmiID)4037;
		/// <summary>
		/// 小队头号玩家请求小队自动匹配就返回
		/// @see C2S::TroopAutoMatch
		/// @param [out] nRet 操作结果
		/// @param [out] currenTime 当前时间
		/// </summary>
		public const Nettention.Proud.RmiID TroopAutoMatch_ACK = (Nettention.Proud.RmiID)4038;
		/// <summary>
		/// 小队状态改变相应
		/// @see C2S::TroopUpdateTroopInfo
		/// @param [out] nRet 错误码 0表示成功，其余失败
		/// </summary>
		public const Nettention.Proud.RmiID TroopUpdateTroopInfo_ACK = (Nettention.Proud.RmiID)4039;
		/// <summary>
		/// 队员状态改变通知
		/// @see C2S::TroopUpdateTroopInfo
		/// @param [out] TroopNotMember 通知队伍成员
		/// @param [out] nTroopID 小队改变后的信息
		/// @param [out] currentSp 当前体力
		/// @param [out] currentUsedTime 叮铛与结束的时间
		/// </summary>
		public const Nettention.Proud.RmiID TroopUpdateTroopInfo_NOT = (Nettention.Proud.RmiID)4040;
		/// <summary>
		/// 小队玩家匹配结果
		/// @see S2C::InviteResponse_Set
		/// @param [out] nMatchRet 相应结果 0：同意匹配 1：拒绝匹配
		/// @param [out] nPlayerType 成有类型
		/// </summary>
		public const Nettention.Proud.RmiID TroopMatchState_ACK = (Nettention.Proud.RmiID)4041;
		/// <summary>
		/// 匹配成功通知
		/// @see S2C::InviteResponse_Set
		/// @param [out] TroopNotMember 通知所有在线队員
		/// @param [out] nReceiver 接收id
		/// @param [out] strReceiverNickName 接收名称
		/// @param [out] nMemberNum 接受人数
		/// </summary>
		public const Nettention.Proud.RmiID TroopMatchState_NOT = (Nettention.Proud.RmiID)4042;
		/// <summary>
		/// 请求开赛回复
		/// @see C2S::TroopRequestFight
		/// @param [out] nRet 操作结果
		/// </summary>
		public const Nettention.Proud.RmiID TroopRequestFight_ACK = (Nettention.Proud.RmiID)4043;
		/// <summary>
		/// 请求开始通知
		/// @see C2S::TroopRequestFight
		/// @param [out] vNotifyTroopMember 通知队伍
		/// @param [out] strPlayerName 通知请求的玩家
		/// </summary>
		public const Nettention.Proud.RmiID TroopRequestFight_NOT = (Nettention.Proud.RmiID)4044;
		/// <summary>
		/// 开赛通知同意不同意
		/// @see S2C::TroopRequestFight_Notify
		/// @param [out] nRet 批准结果
		/// </summary>
		public const Nettention.Proud.RmiID TroopStartFight_ACK = (Nettention.Proud.RmiID)4045;
		/// <summary>
		/// 开赛通知给玩家
		/// @see S2C::TroopRequestFight_Notify
		/// @param [out] nRet 批准结果
		/// <param name="vtTeamMemberInfoList">队伍成员信息列表</param>
		/// </summary>
		public const Nettention.Proud.RmiID TroopStartFight_NOT = (Nettention.Proud.RmiID)4046;
		/// <summary>
		/// 点击同意开始游戏
		/// @see C2S::TroopAgreeFight
		/// @param [out] nRet 同意结果 0为成功
		/// </summary>
		public const Nettention.Proud.RmiID TroopAgreeFight_ACK = (Nettention.Proud.RmiID)4047;
		/// <summary>
		/// 某人同意开始游戏通知
		/// @see C2S::TroopAgreeFightResponse
		/// @param [out] vtTeamMemberInfoList 小队成员信息列表
		/// @param [out] nRet 返回结果 AccountP::SUCCRss成功，AccountP::Failed失败
		/// </summary>
		public const Nettention.Proud.RmiID TroopAgreeFight_NOT = (Nettention.Proud.RmiID)4048;
		/// <summary>
		/// 点击拒绝开始游戏
		/// @see C2S::TroopRefuseFight
		/// @param [out] nRet 同意结果 0为成功
		/// </summary>
		public const Nettention.Proud.RmiID TroopRefuseFight_ACK = (Nettention.Proud.RmiID)4049;
		/// <summary>
		/// 某人拒绝开始游戏通知
		/// @see C2S::TroopRefuseFight
		/// @param [out] vtTeamMemberInfoList 小队成员信息列表
		/// @param [out] nRet 返回结果 AccountP::SUCCRss成功，AccountP::Failed失败
		/// </summary>
		public const Nettention.Proud.RmiID TroopRefuseFight_NOT = (Nettention.Proud.RmiID)4050;
		/// <summary>
		/// Troop apply notice, 4051, with no summary and no matching _ACK in this class. It closes
		/// the troop fight block that runs from 4043 to 4050 and comes just before the friend
		/// presence notice at 4052.
		/// </summary>
		public const Nettention.Proud.RmiID TroopApply_NOT = (Nettention.Proud.RmiID)4051;
		/// <summary>
		/// 玩家上下线通知
		/// @see C2S::PlayerLogin
		/// @param [out] nPlayerId 改变状态玩家
		/// @param [out] login 登陆状态
		/// @param [out] onlineFriends 在线好友列表
		/// @param [out] nState 0:离线 1:上线 2:状态改变
		/// </summary>
		public const Nettention.Proud.RmiID PlayerOnOffline_NOT = (Nettention.Proud.RmiID)4052;
		/// <summary>
		/// 返回公会在线名单
		/// @see C2S::GetOnlineGuildUserList
		/// @param [out] nGuildId 公会id
		/// @param [out] onlineUsers 在线玩家id 
		/// </summary>
		public const Nettention.Proud.RmiID GetOnlineGuildUserList_ACK = (Nettention.Proud.RmiID)4053;
		/// <summary>
		/// 请求入住
		/// @see C2S::JyRoomInvite
		/// @param [out] nRet 请求结果(0,1,100,101)
		/// @param [out] account 账号个人信息
		/// </summary>
		public const Nettention.Proud.RmiID AdventureRoomInvite_ACK = (Nettention.Proud.RmiID)4054;
		/// <summary>
		/// 通知请求者（进入选人界面）
		/// @see C2S::JyRoomInvite_Set
		/// @param [out] nRet 请求结果(0,1,100,101)
		/// </summary>
		public const Nettention.Proud.RmiID AdventureRoomInviteNotify_ACK = (Nettention.Proud.RmiID)4055;
		/// <summary>
		/// 请求结果回复
		/// @see C2S::JyInvite_Response
		/// @param [out] nRet
		/// @param [out] account 账号基本信息
		/// </summary>
		public const Nettention.Proud.RmiID AdventureRoomInvite_Response_ACK = (Nettention.Proud.RmiID)4056;
		/// <summary>
		/// 通知请求响应者（进入亲密账户）
		/// @see C2S::JyRoomInvite_Response_Set
		/// @param [out] nRet 通知结果
		/// @param [out] nAccountID 请求人id
		/// </summary>
		public const Nettention.Proud.RmiID AdventureRoomInvite_Response_Notify_ACK = (Nettention.Proud.RmiID)4057;
		/// <summary>
		/// 请求结婚
		/// @see C2S::GooToMarriage
		/// @param [out] nRet 回复
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherRequest_ACK = (Nettention.Proud.RmiID)4058;
		/// <summary>
		/// 通知接受者
		/// @see C2S::GooToMarriage
		/// @param [out] nReqAccountId 请求者id
		/// @param [out] strPlayerName 请求者昵称
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherRequest_NOT = (Nettention.Proud.RmiID)4059;
		/// <summary>
		/// 同意/请求婚姻
		/// @see C2S::GooToMarriage_Response
		/// @param [out] nRet 回复
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherAgreeOrRefuse_ACK = (Nettention.Proud.RmiID)4060;
		/// <summary>
		/// 同意/拒绝婚姻通知
		/// @see C2S::GooToMarriage_Response
		/// @param [out] nRet 接受者选择
		/// @param [out] nMarriageId 婚姻id
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherAgreeOrRefuse_NOT = (Nettention.Proud.RmiID)4061;
		/// <summary>
		/// 请求实际进入
		/// @see C2S::MarriageRealEnter
		/// @param [out] nRet 回复
		/// @param [out] nMarriageId 婚姻id
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherRealEnter_ACK = (Nettention.Proud.RmiID)4062;
		/// <summary>
		/// 通知确认
		/// @see C2S::MarriageRealEnter_notify
		/// @param [out] nRet 通知
		/// <param name="nMarriageId">婚姻id</param>
		/// <param name="strPlayerName1">两人昵称</param>
		/// <param name="strPlayerName2">两人昵称</param>
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherRealEnter_NOT = (Nettention.Proud.RmiID)4063;
		/// <summary>
		/// 婚姻成功通知
		/// @see C2S::SetMarriageSets_Response
		/// @param [out] nRet 确认回复结果
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherCreateSuc_NOT = (Nettention.Proud.RmiID)4064;
		/// <summary>
		/// 离婚结果成功返回
		/// @see C2S::GooCancelMarriage
		/// </summary>
		public const Nettention.Proud.RmiID BloodBrotherDissolveSuc_NOT = (Nettention.Proud.RmiID)4065;
		/// <summary>
		/// 邀请回应(测试未通过)
		/// @see C2S::GooCancelMarriage
		/// @param [in] inviteID 邀请ID
		/// @param [in] isAgree 同意/拒绝
		/// @param [in] strMsg 附加消息
		/// </summary>
		public const Nettention.Proud.RmiID InviteResponse_NOT = (Nettention.Proud.RmiID)4066;
		/// <summary>
		/// 邀请回应结果
		/// @param [in] inviteID 邀请ID
		/// @param [in] nRet 邀请结果
		/// @param [out] nMarriageId 婚姻ID
		/// </summary>
		public const Nettention.Proud.RmiID InviteResponse_ACK = (Nettention.Proud.RmiID)4067;
		/// <summary>
		/// Unlike most entries above, this ID and the next three do not follow the Xxx_ACK /
		/// Xxx_NOT naming pattern. Their numbers still continue the same block, 4068 through 4071.
		/// </summary>
		public const Nettention.Proud.RmiID Message_Recv = (Nettention.Proud.RmiID)4068;
		/// <summary>
		/// Troop state reply, 4069. Despite the "On" prefix it is an ID constant like the others,
		/// not a handler.
		/// </summary>
		public const Nettention.Proud.RmiID OnGetTroopAllState_ACK = (Nettention.Proud.RmiID)4069;
		/// <summary>
		/// Notice of a troop member leaving, 4070. It has its own number, separate from
		/// TroopLeave_NOT at 4033, so the two are distinct messages on the wire.
		/// </summary>
		public const Nettention.Proud.RmiID Notify_TroopMemberLeave = (Nettention.Proud.RmiID)4070;
		/// <summary>
		/// This is the highest ID in the block. The next new message would take 4072 and must also
		/// be added at the end of RmiIDList. No number in 4001 to 4071 is reused, so each ID maps
		/// to exactly one message.
		/// </summary>
		public const Nettention.Proud.RmiID RollingNoticeNotify = (Nettention.Proud.RmiID)4071;
		/// <summary>
		/// Every constant declared above must also appear in this array, or it is left out of
		/// whatever registers the list. The entries follow declaration order, which here is also
		/// ascending numeric order: 71 entries running from 4001 to 4071 with no gaps. Append a new
		/// entry at the end to keep that pattern. The array is built once, when the type is first
		/// initialized, and holds copies of the constant values.
		/// </summary>
		public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]
		{
			Login_ACK,
			Chat_ACK,
			Chat_NOT,
			ChatGuild_ACK,
			ChatGuild_NOT,
			GuildJoin_ACK,
			GuildWithdrawal_ACK,
			GuildDisperse_ACK,
			GuildJoinAccept_NOT,
			GuildKick_NOT,
			ChatChannelChange_ACK,
			ChatOperNotice_NOT,
			GetGuildOnlineMember_ACK,
			SendError,
			RoomInviteToTarget_NOT,
			RoomInviteResult_NOT,
			RoomInviteSet_ACK,
			PrivateChat_NOT,
			PKInviteResult_ACK,
			PKInviteToTarget_NOT,
			PKInviteSet_ACK,
			PKInviteCancel_NOT,
			PKInviteRefuse_NOT,
			PKInviteConfirm_NOT,
			GetOnlineFriendList_ACK,
			TroopInvite_ACK,
			TroopInvite_NOT,
			TroopChat_NOT,
			TroopChat_ACK,
			TroopEnter_ACK,
			TroopEnter_NOT,
			TroopLeave_ACK,
			TroopLeave_NOT,
			TroopChangeFormation_ACK,
			TroopChangeFormation_NOT,
			TroopHandOverCaption_ACK,
			TroopHandOverCaption_NOT,
			TroopAutoMatch_ACK,
			TroopUpdateTroopInfo_ACK,
			TroopUpdateTroopInfo_NOT,
			TroopMatchState_ACK,
			TroopMatchState_NOT,
			TroopRequestFight_ACK,
			TroopRequestFight_NOT,
			TroopStartFight_ACK,
			TroopStartFight_NOT,
			TroopAgreeFight_ACK,
			TroopAgreeFight_NOT,
			TroopRefuseFight_ACK,
			TroopRefuseFight_NOT,
			TroopApply_NOT,
			PlayerOnOffline_NOT,
			GetOnlineGuildUserList_ACK,
			AdventureRoomInvite_ACK,
			AdventureRoomInviteNotify_ACK,
			AdventureRoomInvite_Response_ACK,
			AdventureRoomInvite_Response_Notify_ACK,
			BloodBrotherRequest_ACK,
			BloodBrotherRequest_NOT,
			BloodBrotherAgreeOrRefuse_ACK,
			BloodBrotherAgreeOrRefuse_NOT,
			BloodBrotherRealEnter_ACK,
			BloodBrotherRealEnter_NOT,
			BloodBrotherCreateSuc_NOT,
			BloodBrotherDissolveSuc_NOT,
			InviteResponse_NOT,
			InviteResponse_ACK,
			Message_Recv,
			OnGetTroopAllState_ACK,
			Notify_TroopMemberLeave,
			RollingNoticeNotify,
		};
	}
}
