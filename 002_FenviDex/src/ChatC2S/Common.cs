/*
 * Declares the message identifiers of the chat client-to-server protocol as Nettention ProudNet
 * RmiID constants, numbered one after another from 5001 to 5046, each an integer cast to RmiID.
 * The Chinese comment above each constant names the action it stands for, from login and chat
 * through guild, duel, troop, sworn-brotherhood and invitation messages. RmiIDList then gathers a
 * chosen set of these constants into a single array for code that needs to walk them rather than
 * name them one by one.
 */
using Nettention.Proud;

namespace ChatC2S {
    /// <summary>
    /// The class holds only constants and one static array. C# copies const values into every
    /// assembly that references them at compile time, so after changing a number, every project
    /// that uses it must be rebuilt. Each value must stay unique, because two messages sharing a
    /// number could not be told apart.
    /// </summary>
    public class Common {
        // 登陆请求
        public const RmiID Login_REQ = (RmiID) 5001;

        // 聊天请求
        public const RmiID Chat_REQ = (RmiID) 5002;

        // 公会聊天
        public const RmiID ChatGuild_REQ = (RmiID) 5003;

        // 公会加入请求
        public const RmiID GuildJoin_REQ = (RmiID) 5004;

        // 公会加入请求成功通知
        public const RmiID GuildJoinAccept_REQ = (RmiID) 5005;

        // 公会退出
        public const RmiID GuildWithdrawal_REQ = (RmiID) 5006;

        // 公会成员踢出
        public const RmiID GuildKick_REQ = (RmiID) 5007;

        // 公会解散
        public const RmiID GuildDisperse_REQ = (RmiID) 5008;

        // 聊天频道转变
        public const RmiID ChatChannelChange_REQ = (RmiID) 5009;

        //玩家加入聊天组
        public const RmiID PlayerMoveJoinGroup_REQ = (RmiID) 5010;

        //玩家离开聊天组
        public const RmiID PlayerMoveLeaveGroup_REQ = (RmiID) 5011;

        //获取玩家在线离线工会成员列表
        public const RmiID GetGuildOnlineMember_REQ = (RmiID) 5012;

        // 语音聊天邀请
        public const RmiID RoomInvite_REQ = (RmiID) 5013;

        // 语音聊天邀请设置
        public const RmiID RoomInviteSet_REQ = (RmiID) 5014;

        // 天字号、密室发言，发送Int64damage
        public const RmiID PrivateChat_REQ = (RmiID) 5015;

        // 比武邀请
        public const RmiID PKInvite_REQ = (RmiID) 5016;

        // 比武邀请设置
        public const RmiID PKInviteSet_REQ = (RmiID) 5017;

        // 取消比武
        public const RmiID PKInviteCancel_REQ = (RmiID) 5018;

        //由于程序异常，比武拒绝
        public const RmiID PKInviteRefuse_NOT = (RmiID) 5019;

        //确认比武邀请 
        public const RmiID PKInviteConfirm_REQ = (RmiID) 5020;

        //好友系统，获取在线好友 
        public const RmiID GetOnlineFriendList_REQ = (RmiID) 5021;

        //邀请组队
        public const RmiID TroopInvite_REQ = (RmiID) 5022;

        //组队聊天
        public const RmiID TroopChat_REQ = (RmiID) 5023;

        //组队房间加入
        public const RmiID TroopEnter_REQ = (RmiID) 5024;

        //组队房间离开
        public const RmiID TroopLeave_REQ = (RmiID) 5025;

        //组队阵型改变
        public const RmiID TroopChangeFormation_REQ = (RmiID) 5026;

        //组队队长移交
        public const RmiID TroopHandOverCaption_REQ = (RmiID) 5027;

        //指派自动匹配
        public const RmiID TroopAutoMatch_REQ = (RmiID) 5028;

        //组队信息更新
        public const RmiID TroopUpdateTroopInfo_REQ = (RmiID) 5029;

        //组队匹配状态改变
        public const RmiID TroopMatchState_REQ = (RmiID) 5030;

        //组队战斗请求
        public const RmiID TroopRequestFight_REQ = (RmiID) 5031;

        //组队战斗开始请求
        public const RmiID TroopStartFight_REQ = (RmiID) 5032;

        //组队战斗接受请求
        public const RmiID TroopAgreeFight_REQ = (RmiID) 5033;

        //组队战斗拒绝请求
        public const RmiID TroopRefuseFight_REQ = (RmiID) 5034;

        /// <summary>
        /// Numbered 5035, it continues straight on from TroopRefuseFight_REQ at 5034, even though
        /// its name lacks the _REQ suffix the other request constants carry. It is also one of the
        /// constants listed in RmiIDList.
        /// </summary>
        public const RmiID GetTroopAllState = (RmiID) 5035;

        //组队申请入队 
        public const RmiID TroopApply_Req = (RmiID) 5036;

        //获取在线公会成员列表
        public const RmiID GetOnlineGuildUserList_REQ = (RmiID) 5037;

        //副本套话：邀请组队 
        public const RmiID AdventureRoomInvite_REQ = (RmiID) 5038;

        //副本套话：邀请组队回复
        public const RmiID AdventureRoomInvite_Response_REQ = (RmiID) 5039;

        //结拜邀请
        public const RmiID BloodBrotherRequest_REQ = (RmiID) 5040;

        //结拜邀请回复
        public const RmiID BloodBrotherAgreeOrRefuse_REQ = (RmiID) 5041;

        //结拜进入
        public const RmiID BloodBrotherRealEnter_REQ = (RmiID) 5042;

        //结拜创建成功
        public const RmiID BloodBrotherCreateSuc_REQ = (RmiID) 5043;

        //结拜解散成功
        public const RmiID BloodBrotherDissolveSuc_REQ = (RmiID) 5044;

        //邀请回复
        public const RmiID InviteResponse_REQ = (RmiID) 5045;

        //发送新消息
        public const RmiID Message_Send = (RmiID) 5046;

        /// <summary>
        /// Built once, when the class is first used, from the const values above, in ascending
        /// numeric order. It holds 32 entries: IDs 5001 to 5020, followed by IDs 5035 to 5046. A
        /// new constant appears here only if it is also added to this initializer by hand.
        /// </summary>
        public static RmiID[] RmiIDList = new RmiID[]
        {
            Login_REQ,
            Chat_REQ,
            ChatGuild_REQ,
            GuildJoin_REQ,
            GuildJoinAccept_REQ,
            GuildWithdrawal_REQ,
            GuildKick_REQ,
            GuildDisperse_REQ,
            ChatChannelChange_REQ,
            PlayerMoveJoinGroup_REQ,
            PlayerMoveLeaveGroup_REQ,
            GetGuildOnlineMember_REQ,
            RoomInvite_REQ,
            RoomInviteSet_REQ,
            PrivateChat_REQ,
            PKInvite_REQ,
            PKInviteSet_REQ,
            PKInviteCancel_REQ,
            PKInviteRefuse_NOT,
            PKInviteConfirm_REQ,
            GetTroopAllState,
            TroopApply_Req,
            GetOnlineGuildUserList_REQ,
            AdventureRoomInvite_REQ,
            AdventureRoomInvite_Response_REQ,
            BloodBrotherRequest_REQ,	
            BloodBrotherAgreeOrRefuse_REQ,
            BloodBrotherRealEnter_REQ,
            BloodBrotherCreateSuc_REQ,
            BloodBrotherDissolveSuc_REQ,
            InviteResponse_REQ,
            Message_Send,
        };

        /// <summary>
        /// The constructor has an empty body. Every other member is const or static, so an instance
        /// of Common carries no state of its own.
        /// </summary>
        public Common() {
        }
    }
}
