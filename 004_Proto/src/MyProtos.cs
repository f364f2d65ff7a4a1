using System.IO;


namespace Proto
{
	public enum EventType
	{
		/// <summary>
		/// 开始刷英雄
		/// </summary>
		StartHero = 1,
		/// <summary>
		/// 停止当前怪物波次
		/// </summary>
		EnemyWait = 2,
		/// <summary>
		/// 成群出现
		/// </summary>
		EnemyBlitzNear = 3,
		/// <summary>
		/// 按一定时间间隔生成
		/// </summary>
		EnemyBlitzTimer = 4,
		/// <summary>
		/// 如果队上有英雄, 按时间生成, 否则生成下一波怪物
		/// </summary>
		EnemyBlitzDependent = 5,
		/// <summary>
		/// No doc is given for this kind. The numeric value is what identifies the event, so
		/// existing numbers must not be renumbered.
		/// </summary>
		LabyrinthEnemy = 6,
		/// <summary>
		/// 给队伍加buff, Param1: buffName, Param2: step
		/// </summary>
		LabyrinthBuff = 7,
		/// <summary>
		/// Values 8 to 13 follow on from the earlier ones. New kinds should take unused numbers so
		/// that stored or sent values keep their meaning.
		/// </summary>
		TeamStartHero = 8,
		TeamStartEnemy = 9,
		StartEnemy = 10,
		EnemyBlitzRound = 11,
		/// <summary>
		/// 创建场景物体, Param1: 序号
		/// </summary>
		WorldObject = 12,
		/// <summary>
		/// 创建NPC, Param1: 输序
		/// </summary>
		StartNPC = 13,
		// The names the battle logic spawns by: the same kinds as above.
		Enemy = StartEnemy,
		EnemyTrigger = EnemyBlitzNear,
		EnemyDelay = EnemyBlitzTimer,
		NPCGroup = StartNPC
	}
	/// <summary>
	/// 错误码
	/// </summary>
	public enum ErrorCode
	{
		/// <summary>
		/// 版本错误
		/// </summary>
		VersionError = -1,
		/// <summary>
		/// 通用错误
		/// </summary>
		Error = 0,
		/// <summary>
		/// 没有错误
		/// </summary>
		OK = 1,
		/// <summary>
		/// 登录失败
		/// </summary>
		LoginFailure = 2,
		/// <summary>
		/// 加入房间失败
		/// </summary>
		JoinSimulater = 3,
		/// <summary>
		/// 没有找到房间索引
		/// </summary>
		NoFoundSimluaterIndex = 4,
		/// <summary>
		/// 发送的玩家的UserKey和服务器不同
		/// </summary>
		UserKeyError = 5,
		/// <summary>
		/// The account is on the room's black list.
		/// </summary>
		ERR_InBlackList,
		// The gates' names for the codes above.
		Success = OK,
		ERR_None = Error,
		ERR_RoomLogin_Success = OK,
		ERR_RoomLogin_Failed = LoginFailure,
		ERR_RoomLogin_NotRegist = JoinSimulater,
		ERR_Not_InRoomSimulater = NoFoundSimluaterIndex,
		ERR_RoomLogin_LoginKeyInvalid = UserKeyError
	}
	/// <summary>
	/// 游戏版本
	/// </summary>
	public enum GameVersion : int
	{
		/// <summary>
		/// 大版本号
		/// </summary>
		Master = 1,
		/// <summary>
		/// 小版本号
		/// </summary>
		Major = 0,
		/// <summary>
		/// 开发版本号
		/// </summary>
		Develop = 9
	}
	/// <summary>
	/// 怪物类型
	/// </summary>
	public enum EnemyType
	{
		/// <summary>
		/// 弱小怪物
		/// </summary>
		Weak = 1,
		/// <summary>
		/// 强悍的怪物
		/// </summary>
		Strong,
		/// <summary>
		/// Boss怪物
		/// </summary>
		Boss,
		/// <summary>
		/// Boss的仆人
		/// </summary>
		BossAssistant
	}
	/// <summary>
	/// 序列化接口, FastBinary将会优先使用这个接口
	/// </summary>
	public interface ISerializerable
	{
		/// <summary>
		/// 从二进制解析对象
		/// </summary>
		/// <param name="reader"></param>
		void ParseFormBinary(BinaryReader reader);
		/// <summary>
		/// 写入到二进制
		/// </summary>
		/// <param name="writer"></param>
		void ToBinary(BinaryWriter writer);
	}
}
