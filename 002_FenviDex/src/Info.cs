/*
 * Holds the client's shared game state as static members of one class, along with helpers that
 * answer questions about that state. The state includes the account snapshot in jAccountInfo, the
 * per-channel chat histories, server lists and URLs, screen and quality settings, and many
 * per-mode selections. Most helpers combine jAccountInfo with rows looked up through ConfigMgr to
 * decide things such as whether a dungeon is playable, what an upgrade costs or how large a unit's
 * ability total is, and most of them assume jAccountInfo is already set. Incoming chat passes
 * through the Add*ChatMsg methods, which trim each channel's list and then refresh whichever chat
 * page or alarm widget exists. InitScreen and InitReplacer each run their body once, guarded by a
 * flag. InitAfterServerList reads URLs that AddGameUrlByKey must have stored beforehand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using FastBuf;

using UnityEngine;
using UnityEngine.UI;

using JClass;
using JDict;
using JDictSys;
using FenviDex;
using UtilSys;

using RecruitUnitParam = ConfigMgrHelper.RecruitUnitParam;
using RecruitUnitParamType = ConfigMgrHelper.RecruitUnitParamType;

/// <summary>
/// Apart from the nested types, every member is static, so all callers share one copy of each value
/// for the life of the process; values persist across scene loads until some code overwrites or
/// clears them.
/// </summary>
public class Info
{
	/// <summary>
	/// Sender category of a chat line. The Add*ChatMsg methods choose it and GetChatColor turns it
	/// into a text colour. Max is 6, while Darenian and Gm come after it as 7 and 8, so a loop
	/// bounded by Max would not reach those two.
	/// </summary>
	public enum ChatFrom
	{
		None = -1,
		Echo = 0,
		Others = 1,
		OthersGuild = 2,
		System = 3,
		SystemError = 4,
		Team = 5,
		Max = 6,
		Darenian = 7,
		Gm = 8,
	}

	/// <summary>
	/// Implicit numbering gives System 1, Normal 2, Guild 3, Team 4, Private 5 and PKInvitation 6;
	/// None is 0 and Invalid is an alias of None. AddPrivateChatMsg and AddPKInvitation compare
	/// curChatTab against these values to decide between refreshing the open chat page and only
	/// raising an alarm.
	/// </summary>
	public enum ChatTabType
	{
		None,
		System = 1,
		Normal,
		Guild,
		Team,
		Private,
		PKInvitation,
		Invalid = None,     // no tab chosen yet: curChatTab starts there, PageChat opens on Normal
	}

	/// <summary>
	/// One stored chat line, kept in the per-channel lists below. The Add*ChatMsg methods set
	/// init_final when they add the line while no chat page is open.
	/// </summary>
	public class ChatContent
	{
		public DateTime date_time;
		public string final;
		public ChatFrom from;
		public short id;
		public bool init_final;
		public short lv;
		public string nick;
		public string text;
		public long accountid;
		public int guildid;
		public bool isVoice;
		public string VoicePath;
		public float voiceLength;
		public ChatTabType type;

		/// <summary>
		/// accountid and guildid default to -1, and type defaults to Normal. Non-voice text is
		/// stored as given and VoicePath stays null.
		/// </summary>
		public  ChatContent(ChatFrom fromTo, string nickTo, string textTo, short idTo, short lvTo, DateTime date_timeTo,
							bool isVoice = false, long accountid = -1, int guildid = -1, ChatTabType type = ChatTabType.Normal)
		{
			this.isVoice = isVoice;
			from = fromTo;
			nick = nickTo;
			if(!isVoice)
			{
				text = textTo;
			}
			else
			{
				// A voice payload must contain at least three '|'-separated parts: text, voice
				// path and length. For example, "hi|v.amr|3.5" gives text "hi", VoicePath "v.amr"
				// and voiceLength 3.5. If the length does not parse, TryParse writes 0 into
				// voiceLength.
				string[]list = textTo.Split('|');
				text = list[0];
				VoicePath = list[1];
				float.TryParse(list[2],out voiceLength);
			}
			id = idTo;
			lv = lvTo;
			date_time = date_timeTo;
			this.accountid = accountid;
			this.guildid = guildid;
			this.type = type;
		}
	}

	/// <summary>
	/// A team invitation always enters the base constructor as a non-voice ChatFrom.Others line on
	/// the Normal tab, and it carries the room UID and dungeon ID in addition.
	/// </summary>
	public class TeamInviteContent : ChatContent
	{
		public string nRoomUID;
		public short sDunID;

		public TeamInviteContent(string roomUID, short dunID, string nickTo, string textTo, short idTo, short lvTo, DateTime date_timeTo)
			: base(ChatFrom.Others, nickTo, textTo, idTo, lvTo, date_timeTo)
		{
			nRoomUID = roomUID;
			sDunID = dunID;
		}
	}

	/// <summary>
	/// bInvalid starts true. InvalidInvitation sets it to false for a given sender, and
	/// RemoveInvalidPKInvitation then drops every entry whose flag is false, so a true value marks
	/// an invitation that is still kept.
	/// </summary>
	public class PKInviteContent : ChatContent
	{
		public long nAccountUID;
		public bool bInvalid = true;

		public PKInviteContent(long nAccountUID, string nickTo, string textTo, short idTo, short lvTo, DateTime date_timeTo)
			: base(ChatFrom.Others, nickTo, textTo, idTo, lvTo, date_timeTo)
		{
			this.nAccountUID = nAccountUID;
		}
	}

	/// <summary>
	/// Record for one entry in the server list. State defaults to Void, and AddServerInfo rejects
	/// that value, so a record must get a real state before it is registered.
	/// </summary>
	public class ServerInfo
	{
		public ServerInfo()
		{
			Area = string.Empty;

			ID = 0;
			IP = string.Empty;
			Name = string.Empty;
			Port = 0;
			State = ServerState.Void;
		}

		public string Area
		{
			get;
			set;
		}

		public int ID
		{
			get;
			set;
		}

		public string IP
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public ushort Port
		{
			get;
			set;
		}

		public ServerState State
		{
			get;
			set;
		}
	}

	public class ServerRoleInfo : ServerInfo
	{
		public ServerRoleInfo()
		{
			RoleName = string.Empty;

			SetTime = 0;
			UnitID = -1;
		}

		/// <summary>
		/// Copies each base field from an existing server record and then applies the same role
		/// defaults as the parameterless constructor: an empty role name, SetTime 0 and UnitID -1.
		/// </summary>
		public ServerRoleInfo(ServerInfo info)
		{
			ID = info.ID;
			Area = info.Area;
			Name = info.Name;
			IP = info.IP;
			Port = info.Port;
			State = info.State;

			RoleName = string.Empty;

			SetTime = 0;
			UnitID = -1;
		}

		public string RoleName
		{
			get;
			set;
		}

		public short UnitID
		{
			get;
			set;
		}

		public int SetTime
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Address of an auxiliary server. SetOtherServerInfo stores a list of these for each main
	/// server ID, and GetOtherServerInfoByID indexes that list with a ServerType.
	/// </summary>
	public class OtherServerInfo
	{
		public OtherServerInfo()
		{
			IP = string.Empty;
			Port = 0;
		}

		public string IP
		{
			get;
			set;
		}

		public ushort Port
		{
			get;
			set;
		}
	}

	/// <summary>
	/// The values also serve as list positions in GetOtherServerInfoByID, so Chat reads element 0
	/// and NewPVP reads element 5; Max is one past the last usable index.
	/// </summary>
	public enum ServerType
	{
		Chat = 0,
		PVP = 1,
		GuildWar = 2,
		BossRaid = 3,
		PK = 4,
		NewPVP = 5,
		Max = 6
	}

	/// <summary>
	/// Void marks a record that has not been filled. AddServerInfo refuses Void, CheckCloseServer
	/// treats NoService as closed, and GetServerStatusColor and GetServerStatusText map each state
	/// for display.
	/// </summary>
	public enum ServerState
	{
		Void = -1,
		Normal = 0,
		Busy = 1,
		Recommend = 2,
		Full = 3,
		NoService = 4,
	}

	public static ELoginType eLoginType = ELoginType.eNone;
	public static bool failToGameCenterLogin = false;

	/// <summary>
	/// Minimum account level for elite dungeons. CheckPlayableDungeon compares accountLv against it
	/// before doing any progress checks.
	/// </summary>
	public const int ELITE_DUN_LEVEL = 5;
	/// <summary>
	/// 24 * 60 * 60 = 86400 seconds.
	/// </summary>
	public const int C_SEC_IN_DAY = 24 * 60 * 60;
	public const ChatFrom FROM_SYSTEM = ChatFrom.System;
	/// <summary>
	/// GetMaxSkillPoint returns 10 or 20 from these two constants. The same values are also reused
	/// elsewhere: 10 caps listBuyGoldRet in AddBuyGoldResult and is GetCurrentLeader's fallback ID,
	/// and 20 caps listPKInvitation in AddPKInvitation.
	/// </summary>
	public const int BASIC_SKILL_POINT_MAX = 10;
	public const int EXTEND_SKILL_POINT_MAX = 20;

	/// <summary>
	/// Backing store for jAccountInfo. It stays null until an account snapshot is assigned, and
	/// many helpers read it without checking for null.
	/// </summary>
	private static JAccountInfo _jAccountInfo = null;

	/// <summary>
	/// Assigning a new snapshot sets _lastLv to -1, so the next read of accountLv recomputes the
	/// level from the new experience value instead of returning the cached level of the previous
	/// snapshot.
	/// </summary>
	public static JAccountInfo jAccountInfo
	{
		get { return _jAccountInfo; }
		set
		{
			_jAccountInfo = value;
			_lastLv = -1;
		}
	}

	/// <summary>
	/// Prefers the guild name held in the account's guild skill info and falls back to myGuild.
	/// Each source counts only when its UID is zero or more and its name is non-empty; when neither
	/// qualifies the result is an empty string. Both jAccountInfo and its guild skill info must be
	/// non-null.
	/// </summary>
	public static string GuildName
	{
		get
		{
			if (0 <= jAccountInfo.m_jGuildSkillInfo.m_nGuildUID && !string.IsNullOrEmpty(jAccountInfo.m_jGuildSkillInfo.m_nGuildName))
			{
				return jAccountInfo.m_jGuildSkillInfo.m_nGuildName;
			}
			if (0 <= myGuild.guildUID && !string.IsNullOrEmpty(myGuild.guildName))
			{
				return myGuild.guildName;
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// Troop membership of the current player. IsCaptain scans its list for the entry that matches
	/// the account UID.
	/// </summary>
	public static TroopInfo mySelfTroopInfo = new TroopInfo();
	public static List<TroopFightState> troopFightStateList = new List<TroopFightState>();
	public static PartyType troopFightType = PartyType.TeamLenus;
	public static Dictionary<long,DateTime> troopInviteFriendUIDToTimeDic = new Dictionary<long,DateTime>();

	public const int MaxDunID = 75;
	public const int MaxHeroGrade = 25;
	/// <summary>
	/// Cached account level. -1 means the cache is stale: accountLv recomputes and stores the level
	/// on its next read. SetAccountExp and the jAccountInfo setter both reset it.
	/// </summary>
	private static int _lastLv = -1;

	/// <summary>
	/// Returns -1 when there is no account or when its UID is -1. Otherwise the level is computed
	/// once from m_nExp and cached until the experience or the snapshot changes.
	/// </summary>
	public static int accountLv
	{
		get
		{
			if (jAccountInfo == null || jAccountInfo.m_nAccountUID == -1) { return -1; }

			if (_lastLv < 0)
			{
				_lastLv = ConfigMgrHelper.GetAccountLv(jAccountInfo.m_nExp);
			}

			return _lastLv;
		}
	}

	public static Color mainCityPlayerRimColor = new Color();
	public static bool bUpdateMainCityData = false;

	public static JBloodBrotherInfo jBloodBrotherInfo = new JBloodBrotherInfo();
	public static JLabyProgClient labyrinthProg = new JLabyProgClient();
	public static JClass.JLabyrinthProgInfo lbyFieldProg = new JClass.JLabyrinthProgInfo();
	/// <summary>
	/// Guild data that GuildName falls back to and that CheckCanBuy(LJGuildGoodsInfo) reads
	/// donation points from.
	/// </summary>
	public static JGuildInterface myGuild = new JGuildInterface();
	public static JOptionInfo optionInfo = new JOptionInfo();

	public static bool recieveExternLogin = false;
	public static EChatPlayerJoinGroupState ChatPlayerJoinGroupState = EChatPlayerJoinGroupState.eLogin;
	public static bool bLoginFromChat = false;
	public static int nBossDifficult = 0;
	public static PartyType EPartyType = PartyType.None;
	public static bool bQuestTalk = false;
	public static int QuestStep = -1;
	public static bool b_iseQuestGuide = false;
	public static short s_qgGroupID = -100;
	public static JStoryHistory storyHistory = new JStoryHistory();
	public static string strAccessToken = string.Empty;
	public static string strPlatformId = string.Empty;
	public static string strChannelId = string.Empty;
	public static bool successExternLogin = false;
	public static List<Gold_Get_Info> listBuyGoldRet = new List<Gold_Get_Info>();
	public static JGemBagInfo jGemBag = new JGemBagInfo();
	public static NewUnitEquipItemInfo jNewUnitEquipItem = new NewUnitEquipItemInfo();
	public static NewDailyTaskInfo jDailyTaskInfo = new NewDailyTaskInfo();
	public static List<EquipStarsStatus> StarsInfos = new List<EquipStarsStatus>();
	public static List<LJExperienceInfo> ExperienceInfos = new List<LJExperienceInfo>();
	public static JFightTowerInfo FightTowerInfo = new JFightTowerInfo();

	// 채팅
	public static bool bShowChatGuildTab = false;
	/// <summary>
	/// Tab currently shown by the chat page. Starting at None means no private or PK message
	/// matches it, so those messages raise alarms until a tab is chosen.
	/// </summary>
	public static ChatTabType curChatTab = ChatTabType.None;
	/// <summary>
	/// Per-channel chat histories. Each Add*ChatMsg trims its list to fewer than sMaxChatContent
	/// entries before appending, so a list never holds more than sMaxChatContent entries and its
	/// newest entries are at the end.
	/// </summary>
	public static List<ChatContent> listChatContent = new List<ChatContent>();
	public static List<ChatContent> listSystemChatContent = new List<ChatContent>();
	public static List<string> listChatSystem = new List<string>();
	public static List<ChatContent> listGuildChatContent = new List<ChatContent>();
	public static List<ChatContent> listTeamChatContent = new List<ChatContent>();
	public static List<ChatContent> listPrivateChatContent = new List<ChatContent>();
	/// <summary>
	/// PK invitations, capped at 20 entries by AddPKInvitation, with the oldest at index 0.
	/// </summary>
	public static List<PKInviteContent> listPKInvitation = new List<PKInviteContent>();
	/// <summary>
	/// Set by AddPKInvitation for every new invitation; nothing in this class clears it.
	/// </summary>
	public static bool bNeedPKInvitationAlarm = false;
	/// <summary>
	/// Set by AddPrivateChatMsg for every private line, including the player's own echoed lines.
	/// </summary>
	public static bool bPrivateAlarm = false;
	public static short sCurChatCannel = -1;
	public static short sMaxChatCannel = 100;
	/// <summary>
	/// Per-channel history cap used by all the Add*ChatMsg trimming loops.
	/// </summary>
	public static short sMaxChatContent = 50;
	public static DateTime lastNormalCD = DateTime.MinValue;
	public static DateTime lastGuildCD = DateTime.MinValue;
	public static DateTime lastTeamChat = DateTime.MinValue;

	public static bool dict_loading = false;
	private static DictMgrCommon _data = new DictMgrCommon();

	public static bool bCanGetSigned;
	public static string strCmd;
	public static LJFunType openShopUIType;
	public static DateTime LenusRecoverTime;
	public static int partyUnitScore;
	public static TeamBossGetInfos_S2C teamRaidInfo;
	public static List<JResultRandomBoxInfo> listTeamRaidRandomBoxInfo;
	public static int GuildDunDamageValue;
	public static int GuildDunCurrentRank;
	public static EnumRankListType e_rankType;
	public static RankListPerEquip m_rankPweaponInfo;
	public static GameObject go_rankParent;
	public static int i_Rank;
	public static bool b_isAccountLvUp;
	public static bool b_isCloseMySelf;
	public static bool b_isUpateJazz;
	public static LJAccountNobilityInfo nobilityInfo;
	public static int RankTitleUsed;
	public static string RankTitle;

	/// <summary>
	/// Clears the two cached equipment and daily-task containers. Each one is skipped when it is
	/// null.
	/// </summary>
	public static void ClearInfoCache()
	{
		if (jNewUnitEquipItem != null)
			jNewUnitEquipItem.ClearUnitEqpipInfoData();

		if (jDailyTaskInfo != null)
			jDailyTaskInfo.ClearDailyTaskInfoData();
	}

	/// <summary>
	/// The order matters: the experience is stored first and the level cache is invalidated before
	/// accountLv is read, so PushMgr receives the level derived from the new experience rather than
	/// the old cached level.
	/// </summary>
	public static void SetAccountExp(int exp)
	{
		jAccountInfo.m_nExp = exp;
		_lastLv = -1;

		if (PushMgr.tdAccount != null)
		{
			PushMgr.tdAccount.SetLevel(accountLv);
		}
	}


	/// <summary>
	/// AccountRealExp holds the stored experience plus the gained amount; for example, nAccountExp
	/// 1000 with nAddExp 250 stores 1250. accountLv is computed only from nAccountExp.
	/// </summary>
	public static void UpdateAccountExp(int nAccountExp, int nAddExp)
	{
		// 경험치/레벨 갱신
		SetAccountExp(nAccountExp);
		AccountRealExp = nAccountExp + nAddExp;
	}

	public static int CurAccountGrade = 0;
	/// <summary>
	/// Written only by UpdateAccountExp in this class, as the stored experience plus the most
	/// recent gain.
	/// </summary>
	public static int AccountRealExp = 0;

	/// <summary>
	/// A VIP step with no entry in the purchase dictionary counts as not yet bought.
	/// </summary>
	public static bool AlreadyVIPProductBuy(byte vipStep)
	{
		return (jAccountInfo.m_dictVIPProductBuyInfo.ContainsKey(vipStep) ? jAccountInfo.m_dictVIPProductBuyInfo[vipStep] : false);
	}

	/// <summary>
	/// Treats a chapter as cleared when its last normal dungeon, which is the final element of the
	/// ID list from ConfigMgrHelper, appears in the account's cleared-dungeon dictionary. The list
	/// must contain at least one ID, because the code indexes Count - 1 without a check.
	/// </summary>
	public static bool CheckClearNormalChapter(short chapterID)
	{
		int lastDunID = -1;
		List<int> listDun = ConfigMgrHelper.GetListDunID(chapterID, EDunType.eDunNomal);
		lastDunID = listDun[listDun.Count - 1];

		return jAccountInfo.m_dictDunList.ContainsKey((short)lastDunID);
	}

	/// <summary>
	/// Wraps a single reward in a one-element list so the same cap check and message box apply as
	/// for a batch.
	/// </summary>
	public static bool CheckMoneyMaxAmount(EMoneyType type, int id, int val)
	{
		JRewardInfo rewardInfo = new JRewardInfo(type, id, val);
		List<JRewardInfo> listInfo = new List<JRewardInfo>();
		listInfo.Add(rewardInfo);

		return CheckMoneyMaxAmount(listInfo);
	}

	/// <summary>
	/// Returns true when any reward would push its currency over the account cap. Every offending
	/// reward adds its own line to one message, and one message box shows all of them, so a batch
	/// with two over-cap currencies produces a single box with two lines.
	/// </summary>
	public static bool CheckMoneyMaxAmount(List<JRewardInfo> listInfo)
	{
		bool bResult = false;

		string strMsg = STR.Get("UI1097");
		for (int i = 0; i < listInfo.Count; i++)
		{
			EMoneyType type = listInfo[i].m_eMoneyType;
			int id = listInfo[i].m_sRewardID;
			int val = listInfo[i].m_nRewardValue;
			int nCurAmount = jAccountInfo.GetAmount(type, id);
			int nMaxAmount = jAccountInfo.GetMaxAmount(type);

			// A maximum of zero or less means the currency has no cap. For example, holding 900
			// with a cap of 1000 and a reward of 200 gives 1100 > 1000, which flags that reward.
			if (nMaxAmount > 0 && nCurAmount + val > nMaxAmount)
			{
				bResult = true;
				strMsg += "\n" + STR.Get("UI1098", MoneyInfo.GetTypeName(type, id), nMaxAmount.ToString());
			}
		}

		// 메세지 박스 띄우기
		if (bResult == true)
		{
			PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
			pageMsgBox.SetTitle("UI0116");
			pageMsgBox.SetText(strMsg);
			pageMsgBox.SetBtnYes("UI0003", null);
		}

		return bResult;
	}

	/// <summary>
	/// A dungeon is playable when its config and its chapter config exist, the account meets the
	/// chapter's required level (and level 5 for elite dungeons), and the preceding dungeon of the
	/// same type has been cleared. Elite dungeons also require the normal dungeons of the same
	/// chapter to be cleared first.
	/// </summary>
	public static bool CheckPlayableDungeon(short sDunID)
	{
		Dungeon_config cfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(sDunID);
		if (cfg == null)
			return false;

		int nAccountLv = accountLv;

		if (cfg.DunType == (byte)EDunType.eDunElite && nAccountLv < ELITE_DUN_LEVEL)
			return false;

		Chapter_config chapter_info = ConfigMgr.getInstance().getByEntry<Chapter_config>(cfg.ChapterID);
		if (chapter_info == null)
			return false;

		if (nAccountLv < chapter_info.ReqLevel)
			return false;

		int remainChapter = -1;
		ArrayList list = ConfigMgr.getInstance().getList<Dungeon_config>();

		// Walks the dungeon configs in list order and remembers the last same-type ID that comes
		// before the first same-type ID at or above sDunID. With same-type IDs 101, 102 and 103
		// and sDunID 103, remainChapter becomes 102; for the first dungeon of its type it stays
		// -1.
		for (int i = 0; i < list.Count; i++)
		{
			Dungeon_config cfg_next = list[i] as Dungeon_config;
			if (cfg.DunType != cfg_next.DunType)
				continue;
			
			if (cfg_next.DunID >= sDunID)
				break;

			remainChapter = cfg_next.DunID;
		}

		// Elite progress is checked in m_dicEliteList and normal progress in m_dictDunList. When
		// remainChapter is -1 there is no predecessor, so the dungeon is open.
		if (cfg.DunType == (byte)EDunType.eDunElite)
		{
			if (!CheckClearNormalChapter((short)cfg.ChapterID))
				return false;

			if (remainChapter == -1)
				return true;

			return jAccountInfo.m_dicEliteList.ContainsKey((short)remainChapter);
		}
		else
		{
			if (remainChapter == -1)
				return true;

			return jAccountInfo.m_dictDunList.ContainsKey((short)remainChapter);
		}
	}

	/// <summary>
	/// A content type counts as unlocked when it is None, when TalkBoxMgr has no checker story for
	/// it (-1), or when that story has already been completed in storyHistory.
	/// </summary>
	public static bool ContentsUnlocked(LJFunType eContType)
	{
		if (eContType == LJFunType.None)
			return true;

		short unlockedCheckedID = TalkBoxMgr.single.GetUnlockedCheckerID((int)eContType);
		if (unlockedCheckedID == -1)
			return true;
		
		return storyHistory.AlreadyDone(unlockedCheckedID, true);
	}

	/// <summary>
	/// Both result flags are cleared and lastEvent is set before the SDK call, so ExternLoginResult
	/// can tell a result belonging to this login attempt apart from a result that follows a logout.
	/// </summary>
	public static void ExternLogin()
	{
		lastEvent = "login";
		recieveExternLogin = false;
		successExternLogin = false;

		GameSDK.Login();
	}

	/// <summary>
	/// A failure message is shown only when the last event was a login. failToGameCenterLogin is
	/// set to true on every result, whether the login succeeded or failed.
	/// </summary>
	public static void ExternLoginResult(bool success)
	{
		recieveExternLogin = true;
		successExternLogin = success;

		if (!success && lastEvent == "login")
		{
			PageMgr.AddSystemMessage("UI0917", string.Empty, string.Empty, string.Empty);
		}

		failToGameCenterLogin = true;
	}

	/// <summary>
	/// Logs out of and resets the SDK, clears the talk and quest data, and stores eNone as the
	/// saved login type in PlayerPrefs.
	/// </summary>
	public static void ExternLogout()
	{
		GameSDK.Logout();
		GameSDK.Reset();
		
		ClearAccountData();

		lastEvent = "logout";
		PlayerPrefs.SetInt("LoginType", (int)(ELoginType.eNone));
	}

	/// <summary>
	/// Clears only the talk box and quest state. Chat lists, jAccountInfo and the other static
	/// fields keep their values.
	/// </summary>
	public static void ClearAccountData()
	{
		TalkBoxMgr.single.ClearData();
		QuestMgr.Reset();
	}

	public static float GetAccountExpRatio(int nExp)
	{
		int nCurExp;
		int nCurMaxExp;
		return GetAccountExpRatio(nExp, out nCurExp, out nCurMaxExp);
	}

	/// <summary>
	/// Converts total experience into progress within the current level. prevExp is the threshold
	/// of the previous level and curMaxExp the threshold of the current one. For example,
	/// thresholds of 1000 and 1500 with nExp 1200 give nCurExp 200, nCurMaxExp 500 and a ratio of
	/// 0.4; the ratio is capped at 1.
	/// </summary>
	public static float GetAccountExpRatio(int nExp, out int nCurExp, out int nCurMaxExp)
	{
		int byAccountLv = ConfigMgrHelper.GetAccountLv(nExp);
		int prevExp = ConfigMgrHelper.GetAccountMaxExp((byte)(byAccountLv - 1));
		int curMaxExp = ConfigMgrHelper.GetAccountMaxExp((byte)byAccountLv);
		// A threshold of -1 means the current level has no next level, so the bar is shown as full
		// and both out values are 0.
		if (curMaxExp == -1)
		{
			nCurMaxExp = 0;
			nCurExp = 0;
			return 1.0f;
		}
		nCurMaxExp = ConfigMgrHelper.GetAccountMaxExp((byte)byAccountLv) - prevExp;
		nCurExp = nExp - prevExp;
		return Mathf.Min((float)nCurExp / (float)nCurMaxExp, 1.0f);
	}

	/// <summary>
	/// Returns the first row of the static variable config list; several helpers read tuning values
	/// such as AutoBattleDunID and LenusRecoverTime from it.
	/// </summary>
	public static FastBuf.static_var_config StaticConfig{ get { return ConfigMgr.getInstance().getList<FastBuf.static_var_config>()[0] as FastBuf.static_var_config; } }

	/// <summary>
	/// Returns the ID of the first learned account skill whose config type matches, in dictionary
	/// enumeration order, and -1 when there is no account or no match. Skills without a config are
	/// skipped.
	/// </summary>
	public static short GetAccountSkillIDByType(AccountSkillType type)
	{
		if (jAccountInfo == null || jAccountInfo.m_nAccountUID == -1) { return -1; }

		foreach (var kVal in jAccountInfo.m_dictAccountSkill)
		{
			AccountSkill_config cfgAccountSkill = ConfigMgr.getInstance().getByEntry<AccountSkill_config>(kVal.Key);
			if (cfgAccountSkill == null || cfgAccountSkill.Type != (byte)type) continue;
			return (short)cfgAccountSkill.ID;
		}

		return -1;
	}

	/// <summary>
	/// Returns the dungeon that follows the highest cleared one of the given type. Types other than
	/// normal and elite keep sTop at -1, and with no progress the first dungeon of the type is
	/// returned.
	/// </summary>
	public static short GetCurrentDungeon(EDunType eType)
	{
		short sTop = -1;

		switch (eType)
		{
		case EDunType.eDunNomal: sTop = jAccountInfo.m_sTopAdvDunID; break;
		case EDunType.eDunElite: sTop = jAccountInfo.m_sTopEliteDunID; break;
		}

		ArrayList list = ConfigMgr.getInstance().getList<Dungeon_config>();
		IEnumerator it = list.GetEnumerator();
		while (it.MoveNext())
		{
			Dungeon_config cfg0 = it.Current as Dungeon_config;
			if (cfg0.DunType != (byte)eType) continue;

			if (sTop <= 0)
				return (short)cfg0.DunID;

			// On finding the top cleared dungeon, the next list entry is returned if it has the
			// same type; if it has another type, the top one is returned again as the last of its
			// type. If the top dungeon is the final entry of the whole list, the loop ends and -1
			// is returned.
			if (cfg0.DunID == sTop)
			{
				if (!it.MoveNext()) break;
				Dungeon_config cfg1 = it.Current as Dungeon_config;
				if (cfg1.DunType != (byte)eType)
					return (short)cfg0.DunID;
				else
					return (short)cfg1.DunID;
			}
		}
		return -1;
	}

	/// <summary>
	/// Auto battle is enabled once the current normal dungeon ID is above the configured
	/// AutoBattleDunID; for example, an ID of 1010 against a threshold of 1005 enables it.
	/// </summary>
	public static bool CheckBattleAuto()
	{
		static_var_config constant = (static_var_config)ConfigMgr.getInstance().getList<static_var_config>()[0];
		bool bValue = GetCurrentDungeon(EDunType.eDunNomal) > constant.AutoBattleDunID;
		
		return bValue;
	}

	/// <summary>
	/// With no logged-in account UID every dungeon reports three stars. Otherwise normal dungeons
	/// read their byte value from m_dictDunList and other types read m_byStar from the elite list,
	/// and a dungeon that has not been played reports zero stars.
	/// </summary>
	public static byte GetDunStar(short sDunID)
	{
		if (JNetClient.Obj.m_nAccountUID == -1)
			return (byte)EDunStar.eThreeStar;

		EDunType eType = ConfigMgrHelper.GetDunType(sDunID);
		if (eType == EDunType.eDunNomal)
		{
			if (jAccountInfo.m_dictDunList.ContainsKey(sDunID))
				return jAccountInfo.m_dictDunList[sDunID];
		}
		else
		{
			if (jAccountInfo.m_dicEliteList.ContainsKey(sDunID))
				return (byte)jAccountInfo.m_dicEliteList[sDunID].m_byStar;
		}

		return (byte)EDunStar.eZeroStar;
	}

	/// <summary>
	/// With no account the fixed default sprite name is used; with an account the leader unit's
	/// icon is used, or an empty string when that unit has no config. bRing appends "_R".
	/// </summary>
	public static string GetLeaderSpriteName(bool bRing)
	{
		string strSprite = "iruril";
		if (jAccountInfo != null)
		{
			Unit_config cfgUnit = ConfigMgrHelper.GetUnitOrMonsterInfo(jAccountInfo.m_sUnitID);
			if (cfgUnit == null) { return string.Empty; }
			strSprite = cfgUnit.Icon;
		}
		if (bRing) { strSprite += "_R"; }
		return strSprite;
	}

	/// <summary>
	/// Among cleared normal dungeons with at least three stars, returns the last key met in
	/// dictionary enumeration order, or 0 when none qualifies.
	/// </summary>
	public static short GetMaxSweepableDun()
	{
		short sResult = 0;
		foreach (var kVal in jAccountInfo.m_dictDunList)
		{
			Dungeon_config cfgDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(kVal.Key);
			if (cfgDun == null)										continue;
			if (cfgDun.DunType != (byte)EDunType.eDunNomal)			continue;
			if (kVal.Value < (byte)EDunStar.eThreeStar)				continue;
			sResult = kVal.Key;
		}
		return sResult;
	}

	/// <summary>
	/// Only elite dungeons have a clear limit. An elite dungeon not yet in the account's list
	/// reports the static "EliteClearCount" value as still available. Other dungeon types, and
	/// unknown IDs, return -1.
	/// </summary>
	public static int GetRemainDungeonClearCount(short dunID)
	{
		Dungeon_config dungeonCfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunID);
		if (dungeonCfg == null) return -1;

		int type = dungeonCfg.DunType;
		switch (type)
		{
			case (int)EDunType.eDunElite:
			{
				if (!jAccountInfo.m_dicEliteList.ContainsKey(dunID))
					return (int)ConfigMgrHelper.GetOldStaticConfig("EliteClearCount");

				return jAccountInfo.m_dicEliteList[dunID].m_sRemainClearCount;
			}
		}

		return -1;
	}

	/// <summary>
	/// Adds every gold-exchange consumable with a positive count to the caller's list (the list is
	/// not cleared first) and returns the total sale value. For example, 3 items priced at 50 plus
	/// 2 priced at 100 return 350.
	/// </summary>
	public static int GetSellItems(ref List<JRewardInfo> listSellItem)
	{
		int value = 0;

		foreach (JConsumeItemInfo info in jAccountInfo.m_dictComsumeItem.Values)
		{
			ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sConsumeItemID);
			if (cfgItem == null)						continue;
			if (cfgItem.Type != (byte)EConsumeItemType.eChangeGold)					continue;
			if (info.m_nConsumeItemCnt <= 0)			continue;
			value += cfgItem.SellPrice * info.m_nConsumeItemCnt;
			//판매 소모품 
			JRewardInfo jRewardInfo = new JRewardInfo();
			jRewardInfo.m_sRewardID = info.m_sConsumeItemID;
			jRewardInfo.m_byRewardType = (byte)EMoneyType.eConsumeItem;
			jRewardInfo.m_nRewardValue = info.m_nConsumeItemCnt;
			listSellItem.Add(jRewardInfo);
		}

		return value;
	}

	/// <summary>
	/// Computes the same per-level progress ratio as GetAccountExpRatio, but with the unit level
	/// tables, capping the result at 1.
	/// </summary>
	public static float GetUnitExpRatio(int nExp)
	{
		int byUnitLv = ConfigMgrHelper.GetUnitLv(nExp);
		int prevExp = ConfigMgrHelper.GetUnitMaxExp(byUnitLv - 1);
		int diff = ConfigMgrHelper.GetUnitMaxExp(byUnitLv) - prevExp;
		int cur = nExp - prevExp;
		float ratio = Mathf.Min((float)cur / (float)diff, 1.0f);
		return ratio;
	}

	/// <summary>
	/// Looks the unit up first among the account's own units. Only when check_helper is true does
	/// it then search dictHelperUnit and finally jHelperUnit. A UID of -1 returns null silently;
	/// any other miss logs an error and returns null.
	/// </summary>
	public static JClass.JUnitInfo GetUnitInfo(long unitUID, bool check_helper = false)
	{
		if (jAccountInfo == null) { return null; }

		if (unitUID == -1) { return null; }

		JClass.JUnitInfo unitInfo = null;
		if (!jAccountInfo.m_dictUnit.TryGetValue(unitUID, out unitInfo))
		{
			if (check_helper)
			{
				// dictHelperUnit를 전체적으로 돌면서 찾는다
				foreach (var kValue in dictHelperUnit.Values)
				{
					if (kValue.m_nUnitUID != unitUID) continue;

					unitInfo = kValue;
					break;
				}

				if (unitInfo == null && jHelperUnit.m_nUnitUID != -1)
				{
					if (jHelperUnit.m_nUnitUID == unitUID)
						unitInfo = jHelperUnit;
				}
			}

			if (unitInfo == null)
			{
				GameDebug.LogError("Can not found unit UID(" + unitUID.ToString() + ")");
				return null;
			}
		}

		return unitInfo;
	}

	/// <summary>
	/// Linear scan for the first owned unit whose table ID matches; returns null when no owned unit
	/// matches or when there is no account.
	/// </summary>
	public static JClass.JUnitInfo GetUnitInfoByID(short unitID)
	{
		if (jAccountInfo == null) { return null; }

		Dictionary<long, JClass.JUnitInfo>.Enumerator enumerator;
		enumerator = jAccountInfo.m_dictUnit.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.m_sUnitID == unitID)
				return enumerator.Current.Value;
		}

		return null;
	}
	
	/// <summary>
	/// Returns the table IDs of up to three owned units with the highest battle scores, best first.
	/// Scores are keyed by table ID, so each owned unit must have a distinct m_sUnitID or
	/// Dictionary.Add throws.
	/// </summary>
	public static List<short> GetMaxBattleScoreParty()
	{
		Dictionary<short, int> scores = new Dictionary<short, int>();
		List<short> unit_ids = new List<short>();

		foreach (JUnitInfo info in jAccountInfo.m_dictUnit.Values)
		{
			scores.Add((short)info.m_sUnitID, Dict.GetUnitBattleScore(info));		
			unit_ids.Add((short)info.m_sUnitID);
		}

		int unit_count = scores.Count;
		// Bubble sort in descending order: each pass moves the highest remaining score to position
		// i. With scores A=500, B=900, C=700 and D=100 the order becomes B, C, A, D, and the range
		// returned is B, C, A.
		for (int i = 0; i < unit_count - 1; ++i)
		{
			for (int j = unit_count - 1; j > i; --j)
			{
				if (scores[unit_ids[j]] > scores[unit_ids[j-1]])
				{
					short tmp_unit_id = unit_ids[j];
					unit_ids[j] = unit_ids[j-1];
					unit_ids[j-1] = tmp_unit_id;
				}
			}
		}

		return unit_ids.GetRange(0, (unit_count < 3) ? unit_count : 3);
	}

	/// <summary>
	/// Piece requirements for reaching a grade are stored on the next grade's row, so grade 2 reads
	/// UnitGrade entry 3. totalCnt selects the cumulative count instead of the per-step count. A
	/// missing row gives 0.
	/// </summary>
	public static int GetUnitPieceCount_Max(byte grade, bool totalCnt = false)
	{
		UnitGrade_config cfgUnitGrade = ConfigMgr.getInstance().getByEntry<UnitGrade_config>((byte)(grade + 1));
		if (cfgUnitGrade == null) return 0;
		return totalCnt ? cfgUnitGrade.TotReqPieceCnt : cfgUnitGrade.ReqPieceCnt;
	}

	/// <summary>
	/// Unlike GetUnitPieceCount_Max, reads the row of the given grade itself and always returns its
	/// cumulative piece count.
	/// </summary>
	public static int GetUnitPieceCount_Total(byte grade)
	{
		UnitGrade_config cfgUnitGrade = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(grade);
		if (cfgUnitGrade == null) return 0;
		return cfgUnitGrade.TotReqPieceCnt;
	}

	/// <summary>
	/// Checks grade cap, unit level, materials and gold in that order and stops at the first
	/// failure, showing its message only when bShowMsg is set. All requirement strings come from
	/// the unit config and are indexed by the current grade minus one.
	/// </summary>
	public static bool CanUpgrade(int nTableID, bool bShowMsg = false)
	{
		JUnitInfo unitInfo = GetUnitInfoByID((short)nTableID);
		if (unitInfo == null)
			return false;

		int maxGrade = ((byte)unitInfo.m_byUnitGrade - 1);

		Unit_config cfgUnit = ConfigMgr.getInstance().getByEntry<Unit_config>(nTableID);
		if (cfgUnit == null) { return false; }

		List<string> introList = StrParser.ParseDecStringListEx(cfgUnit.Introduction, '_');
		// The number of '_'-separated introduction entries plus one is the highest grade, so three
		// entries mean grade 4 cannot be upgraded further.
		int lastGrade = introList.Count + 1;

		if ((byte)unitInfo.m_byUnitGrade >= lastGrade)
			return false;

		List<string> advancedList = StrParser.ParseDecStringListEx(cfgUnit.Advanced, '_');
		// Each '_'-separated Advanced entry is a '|' list whose first number is the required unit
		// level. A unit at grade 2 reads entry 1.
		List<int> levelList = StrParser.ParseDecIntListEx(advancedList[maxGrade], 0, '|');

		if (ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp) < levelList[0])
		{
			if (bShowMsg) PageMgr.AddSystemMessage(STR.Get("UI25594", levelList[0].ToString()), string.Empty, string.Empty, string.Empty);
			return false;
		}

		// Materials are grouped per grade with ',', and inside a group each '_' part is a
		// "type|id|num" cost; every part must be covered by the owned consumable count.
		List<string> materialList = StrParser.ParseDecStringListEx(cfgUnit.Material, ',');
		string materialStr = materialList[(byte)unitInfo.m_byUnitGrade - 1];
		List<string> str_materials = StrParser.ParseDecStringListEx(materialStr, '_');
		for (int i = 0, cnt = str_materials.Count; i < cnt; ++i)
		{
			PageUnitInfo.UpGradeCostModle cost = GetCostData(str_materials[i]);
			int nCurAmount = jAccountInfo.GetAmount(EMoneyType.eConsumeItem, cost.id);
			if (nCurAmount < cost.num)
			{
				if (bShowMsg) PageMgr.AddSystemMessage(STR.Get("UI25595"), string.Empty, string.Empty, string.Empty);
				return false;
			}
		}

		// The gold cost is also picked per grade from the ',' list; a cost of 0 or less skips the
		// gold check.
		List<string> goldList = StrParser.ParseDecStringListEx(cfgUnit.Currency, ',');
		PageUnitInfo.UpGradeCostModle goldCost = GetCostData(goldList[(byte)unitInfo.m_byUnitGrade - 1]);
		if (goldCost.num > 0 && jAccountInfo.m_nGold < goldCost.num)
		{
			if (bShowMsg) PageMgr.AddSystemMessage(STR.Get("UI25596"), string.Empty, string.Empty, string.Empty);
			return false;
		}

		return true;
	}

	/// <summary>
	/// Personal equipment control can be raised while the unit's current level is below the maximum
	/// that CommonFun gives for its table ID and grade minus one. An unknown UID returns false.
	/// </summary>
	public static bool CanUpgradePersonalControl(long unitUID)
	{
		JUnitInfo unitInfo = GetUnitInfo(unitUID);
		if (unitInfo == null)
			return false;
		int curPersonalControlLv = unitInfo.PersonalEquipControlLv;
		int maxPersonalControlLv = CommonFun.GetPersonalHeroControlMaxLv((short)unitInfo.m_sUnitID, (byte)unitInfo.m_byUnitGrade - 1);
		if (curPersonalControlLv >= maxPersonalControlLv)
			return false;
		return true;
	}

	/// <summary>
	/// Parses "type|id|num"; for example, "3|1001|5" gives type 3, id 1001 and num 5. A null or
	/// empty string returns null.
	/// </summary>
	public static PageUnitInfo.UpGradeCostModle GetCostData(string str)
	{
		if (str == null || str.Equals(string.Empty))
			return null;

		PageUnitInfo.UpGradeCostModle cost = new PageUnitInfo.UpGradeCostModle();
		List<int> costs = StrParser.ParseDecIntListEx(str, 0, '|');
		cost.type = costs[0];
		cost.id = costs[1];
		cost.num = costs[2];
		return cost;
	}

	//현재 접속중인 계정 소유 길드 존재

	public static bool IsExistGuild()
	{
		bool isExist = false;
		// Checks only the guild UID held in the account's guild skill info; -1 means no guild, and
		// so does a missing account.
		if (jAccountInfo != null)
		{
			// 소유 길드 존재
			if (jAccountInfo.m_jGuildSkillInfo.m_nGuildUID != -1)
			{
				isExist = true;
			}
		}
		return isExist;
	}


	public static bool isMyAccount(JBossUserInfo infoBoss)
	{
		return jAccountInfo.m_nAccountUID == infoBoss.m_nAccountUID;
	}

	/// <summary>
	/// Updates the remaining clear count only for elite dungeons that are already in the account's
	/// list; unknown IDs are ignored.
	/// </summary>
	public static void SetDungeonRemainCount(short sDunID, byte byCnt)
	{
		if (!jAccountInfo.m_dicEliteList.ContainsKey(sDunID))
			return;

		jAccountInfo.m_dicEliteList[sDunID].m_sRemainClearCount = byCnt;
	}

	/// <summary>
	/// Marks the content's checker story as completed. Content without a checker (-1) is left
	/// alone, which matches ContentsUnlocked treating it as always unlocked.
	/// </summary>
	public static void UnlockComplete(LJFunType eContType)
	{
		short unlockedCheckedID = TalkBoxMgr.single.GetUnlockedCheckerID((int)eContType);
		if (unlockedCheckedID == -1)
			return;

		storyHistory.Complete(unlockedCheckedID);
	}

	//사용한 스톤 증감
	public static void UseSweepItem(short sAmount)
	{
		// Subtracts from the first sweep-type consumable met in dictionary order only, and does
		// not keep the count at zero or above.
		foreach (JConsumeItemInfo info in jAccountInfo.m_dictComsumeItem.Values)
		{
			ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sConsumeItemID);
			if (cfgItem == null)						continue;
			if (cfgItem.Type != (byte)EConsumeItemType.eSweep)					continue;

			info.m_nConsumeItemCnt -= sAmount;
			break;
		}
	}

	/// <summary>
	/// Keeps only the newest 10 purchase results (the value of BASIC_SKILL_POINT_MAX), dropping the
	/// oldest from index 0 once an eleventh is added.
	/// </summary>
	public static void AddBuyGoldResult(Gold_Get_Info info)
	{
		listBuyGoldRet.Add(info);

		if (listBuyGoldRet.Count > BASIC_SKILL_POINT_MAX)
		{
			listBuyGoldRet.RemoveAt(0);
		}
	}

	/// <summary>
	/// Deletes the per-account achievement counters; the keys are the same ones that
	/// _get_key_for_google_achive maps to.
	/// </summary>
	private static void delete_google_achieve_key()
	{
		PlayerSettingAccount.DeleteKey("google_ach_unit_cnt");
		PlayerSettingAccount.DeleteKey("google_ach_dimension_pull");
		PlayerSettingAccount.DeleteKey("google_ach_lenus_play");
		PlayerSettingAccount.DeleteKey("google_ach_labyrinth_play");
		PlayerSettingAccount.DeleteKey("google_ach_abyss_play");
		PlayerSettingAccount.DeleteKey("google_ach_arena_play");
	}
	/// <summary>
	/// Equipment list that GetEquipScoreByType and GetUnitAbilityClient read; the two Update
	/// methods change entries in place by EquipID.
	/// </summary>
	public static List<EquipInfo> EquipsInfo = new List<EquipInfo>();
	/// <summary>
	/// Only the first entry with a matching EquipID is changed; if no entry matches, nothing
	/// happens.
	/// </summary>
	public static void UpdateEquipLvUpInfo(int equipId, int lv)
	{
		foreach (var item in EquipsInfo)
		{
			if (item.EquipID == equipId)
			{
				item.Level = lv;
				break;
			}
		}
	}

	public static void UpdateEquipRefineInfo(int equipId, int quality, int refine)
	{
		foreach (var item in EquipsInfo)
		{
			if (item.EquipID == equipId)
			{
				item.Quality = quality;
				item.Refine = refine;
				break;
			}
		}
	}
	
	/// <summary>
	/// Sums the power of all listed equipment. Each item's stat string is scaled by its level ratio
	/// plus its refine ratio, so ratios of 1.2 and 0.3 apply a factor of 1.5, and then weighted
	/// through CalAddPower. The configs for level, quality and equip ID must all exist.
	/// </summary>
	public static float GetEquipScoreByType(LJAttrTypeEnum type)
	{
		float sum_score = 0;
		float levelRatio = 1f;
		float refineRatio = 1f;

		foreach (var item in EquipsInfo)
		{
			levelRatio = ConfigMgr.getInstance().getByEntry<FastBuf.EquipLevel_config>(item.Level).Ratio;
			refineRatio = ConfigMgr.getInstance().getByEntry<FastBuf.Refine_config>(item.Quality).Ratio;
			string stat = ConfigMgr.getInstance().getByEntry<FastBuf.Equip_config>(item.EquipID).AddStat;
			sum_score += CalAddPower(LJStringToAttr.ToAttr(stat, levelRatio + refineRatio));
		}
		return sum_score;
	}

	/// <summary>
	/// For each star line with a non-zero current star, adds the break bonus once its break value
	/// reaches 100, plus every star image on that line whose StarID is at or below the current one.
	/// A line at star 3 therefore counts stars 1, 2 and 3.
	/// </summary>
	public static float GetStarsScoreByType()
	{
		float sum_score = 0;
		foreach (var item in StarsInfos)
		{
			if (item.id != 0)
			{
				if (item.breakValue >= 100)
				{
					FastBuf.StartImageBreak_config cfg_break = ConfigMgr.getInstance().getByEntry<FastBuf.StartImageBreak_config>(item.starLineType);
					sum_score += CalAddPower(LJStringToAttr.ToAttr(cfg_break.AddStat, 1f));
				}
				foreach (FastBuf.StarImage_config cfg in ConfigMgr.getInstance().getList<FastBuf.StarImage_config>())
				{
					if (cfg.StarLineType == item.starLineType && cfg.StarID <= item.id)
					{
						sum_score += CalAddPower(LJStringToAttr.ToAttr(cfg.AddStat, 1f));
					}
				}
			}
		}
		return sum_score;
	}
	/// <summary>
	/// Adds each gem's power, rounded up one gem at a time, and counts gems per suit; a SuitID of
	/// -1 means no suit. Each suit then adds GetEquipSuitScroe for its count, so two gems of suit 7
	/// add the score for (7, 2).
	/// </summary>
	public static int GetEquipedItemOnUnitScore(short unitId)
	{
		int score = 0;
		Dictionary<short, UnitEquipItem> unitEquips = null;
		Dictionary<int, int> gemSuitCnt = new Dictionary<int,int>();
		if (jNewUnitEquipItem.AllUnitEquipedItems.TryGetValue(unitId, out unitEquips))
		{
			foreach (var gem in unitEquips)
			{
				if (gem.Value != null)
				{
					score += (int)Math.Ceiling(CalAddPower(ConfigMgrHelper.GetGemsAllProperty(gem.Value)));
					FastBuf.Gem_config cfg_gem = ConfigMgr.getInstance().getByEntry<FastBuf.Gem_config>(gem.Value.ConfigId);
					if (cfg_gem != null && cfg_gem.SuitID != -1)
					{
						int cnt = 0;
						if (gemSuitCnt.TryGetValue(cfg_gem.SuitID, out cnt))
						{
							gemSuitCnt[cfg_gem.SuitID] = cnt + 1;
						}
						else
						{
							gemSuitCnt.Add(cfg_gem.SuitID, 1);
						}
					}
				}
			}
		}
		if (gemSuitCnt.Count > 0)
		{
			foreach (var suit in gemSuitCnt)
			{
				score += ConfigMgrHelper.GetEquipSuitScroe((short)suit.Key, (short)suit.Value);
			}
		}
		return score;
	}

	/// <summary>
	/// Returns the 32-character lowercase hex form of the MD5 digest, two characters per byte.
	/// </summary>
	public static string GenMd5Str(string strIn)
	{
		MD5 md5 = MD5.Create (); //实例化一个md5对像
		// 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
		byte[] md5res = md5.ComputeHash (Encoding.Default.GetBytes (strIn));
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < md5res.Length; i++)
		{
		sb.Append (md5res[i].ToString ("x2"));
		}
		return sb.ToString ();
	}

	/// <summary>
	/// Sends the selected server, leader unit and nickname for this platform user to the configured
	/// player-info URL. Nothing is sent when the URL is missing or there is no account.
	/// </summary>
	public static void RecordLoginServer()
	{
		string url = GetGameUrlByKey(GPlayerInfoUrl);
		if (string.IsNullOrEmpty(url))
		{
			GameDebug.LogError("Nonsense player info url.");
			return;
		}
		if (jAccountInfo == null)
		{
			GameDebug.LogError("Nonsense account info.");
			return;
		}

		//记录角色信息
		string gameid = "1";
		string userid = strPlatformId;
		// User IDs of 30 characters or more are cut to their first 29, so a 35-character ID is
		// sent as 29 characters; the shortened ID is used in both the query and the signature.
		if (userid.Length >= 30)
		{
			userid = userid.Substring(0, 29);
		}
		string serverid = _nSelectServerID.ToString();
		string icon = jAccountInfo.m_sUnitID.ToString();
		string nickname = jAccountInfo.m_strNick;
		// The signature covers only "gameid|userid|serverid", for example "1|abc|3"; icon and
		// nickname are outside it.
		string md5str = gameid + "|" + userid + "|" + serverid;
		string temp_sign = GenMd5Str(md5str);
		string request = url + "set?gameid=" + gameid + "&userid=" + userid + "&serverid=" + serverid +
						 "&icon=" + icon + "&nickname=" + nickname + "&sign=" + temp_sign;
		GameDebug.Log("record server :|| " + request);
		// The request is issued when the WWW object is constructed, and its response is not read
		// here.
		WWW www = new WWW(request);
	}

	/// <summary>
	/// True only when the troop entry whose account ID matches the player also has its captain flag
	/// set.
	/// </summary>
	public static bool IsCaptain()
	{
		foreach (var member in mySelfTroopInfo.list)
		{
			if (member.AccountId == jAccountInfo.m_nAccountUID && member.IsCaption)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Converts the fight-team UIDs into table IDs and skips empty slots marked -1. Every other UID
	/// must resolve through GetUnitInfo.
	/// </summary>
	public static List<short> GetUnitIdsToBattle()
	{
		List<short> unitIds = new List<short>();
		for (int i = 0; i < jAccountInfo.FightTeams.Count; ++i)
		{
			long unitUID = jAccountInfo.FightTeams[i];
			if (unitUID == -1) { continue; }

			JUnitInfo unitInfo = Info.GetUnitInfo(unitUID);
			unitIds.Add((short)unitInfo.m_sUnitID);
		}
		return unitIds;
	}

	/// <summary>
	/// Set to "login" by ExternLogin and to "logout" by ExternLogout; ExternLoginResult reads it.
	/// </summary>
	public static string lastEvent;
	

	/// <summary>
	/// Adds a normal-channel line. Notices stay System, and common messages are Echo when the nick
	/// matches the player's own. The list is trimmed, and the line goes to the open chat page,
	/// otherwise to the system alarm for notices, otherwise to the top-bar alarm.
	/// </summary>
	public static void AddChatMsg(JChatMsg jChatInfo, bool bLogin = false, bool bError = false, bool bChangeCh = false)
	{
		string nick = jChatInfo.m_strNick;
		string text = jChatInfo.m_strMsg;

		Info.ChatFrom from = Info.ChatFrom.System;
		if (bError) { from = Info.ChatFrom.SystemError; }
		else if (jChatInfo.m_eType == JChatMsg.Type.eCommon)
		{
			// The player's own lines lose their nick so they show without a name.
			if (nick == jAccountInfo.m_strNick) { from = Info.ChatFrom.Echo; nick = string.Empty; }
			else { from = Info.ChatFrom.Others; }
		}

		// A nick of "-" stands for no sender name and is stored as empty.
		if (nick == "-") { nick = string.Empty; }

		// 허용된 컨텐츠 수 유지
		while (listChatContent.Count >= sMaxChatContent)
		{
			listChatContent.RemoveAt(0);
		}
		
		// A timestamp from today is replaced with the local current time, so today's lines show
		// the time they arrived; lines dated another day keep the server time.
		DateTime c_time = jChatInfo.m_dTime;
		if (c_time.Date == DateTime.Now.Date)
			c_time = DateTime.Now;

		ChatContent content = new ChatContent(from, nick, text, jChatInfo.m_sUnitID, jChatInfo.m_sAccountLv, c_time, jChatInfo.isVoice, jChatInfo.m_AccountId, jChatInfo.m_GuildId);
		// init_final is also set on a channel change, in addition to when the chat page is not
		// open.
		if (PageChat.obj == null || bChangeCh) content.init_final = true;
		listChatContent.Add(content);

		// Exactly one target is refreshed: the open chat page takes priority, then the system
		// alarm for notices, then the top bar for everything else.
		if (PageChat.obj != null) { PageChat.obj.RefreshChatBox(); }
		// 시스템 메세지
		else if(jChatInfo.m_eType == JChatMsg.Type.eNotice)
		{
			//시스템 메시지 처리
			if(ChatSystemMsg.obj != null)
			{
				ChatSystemMsg.obj.ShowAlarm(from, text);
			}
		}
		else 
		{
			// Lines from a named sender other than System are shown as "nick:text" in the top bar.
			if (from != ChatFrom.System && nick.Length > 0) { text = nick + ":" + text; }

			if (TopBar.obj != null && !bLogin)
			{
				TopBar.obj.ShowChattingAlarm(from, text);
			}
		}
	}

	/// <summary>
	/// Guild-channel version of AddChatMsg. Without bNotice, lines are Echo for the player's own
	/// nick and OthersGuild otherwise. Unlike AddChatMsg, the player's nick is kept.
	/// </summary>
	public static void AddGuildChatMsg(JChatMsg jChatInfo, bool bLogin = false, bool bError = false, bool bNotice = false)
	{
		string nick = jChatInfo.m_strNick;
		string text = jChatInfo.m_strMsg;

		ChatFrom from = ChatFrom.System;
		if (bError) { from = ChatFrom.SystemError; }
		else if (!bNotice)
		{
			if (nick == jAccountInfo.m_strNick) { from = ChatFrom.Echo; }
			else { from = ChatFrom.OthersGuild; }
		}


		if (nick == "-") { nick = string.Empty; }

		// 허용된 컨텐츠 수 유지
		while (listGuildChatContent.Count >= sMaxChatContent)
		{
			listGuildChatContent.RemoveAt(0);
		}

		DateTime c_time = jChatInfo.m_dTime;
		if (c_time.Date == DateTime.Now.Date)
			c_time = DateTime.Now;

		ChatContent content = new ChatContent(from, nick, text, jChatInfo.m_sUnitID, jChatInfo.m_sAccountLv, c_time, jChatInfo.isVoice, jChatInfo.m_AccountId, jChatInfo.m_GuildId, ChatTabType.Guild);
		if (PageChat.obj == null) content.init_final = true;
		listGuildChatContent.Add(content);

		// The chat page suppresses every alarm. When instead the guild war page is open, only
		// System lines still raise an alarm. When neither page is open, every line does.
		bool bShowAlarm = true;
		// 페이지챗이 활성화 상태이면 페이지챗에서만 출력
		if (PageChat.obj != null)
		{
			PageChat.obj.RefreshChatBox();
			bShowAlarm = false;
		}
		// 페이지 길드전 플레이이면 길드전 플레이에서만 출력
		else if (PagePlayGuildWar.obj != null)
		{
			PagePlayGuildWar.obj.RefreshChatBox();
			if (from != ChatFrom.System)
				bShowAlarm = false;
		}
	
		// 위 분기문에서 알림창 갱신여부 판단했을 경우
		if (bShowAlarm == true)
		{
			// 시스템 메세지
			if (jChatInfo.m_eType == JChatMsg.Type.eNotice)
			{
				if (ChatSystemMsg.obj != null)
				{
					ChatSystemMsg.obj.ShowAlarm(from, text);
				}
			}
			else
			{
				// Here the prefix is skipped for Echo lines, whereas AddChatMsg skips it for
				// System lines.
				if (from != ChatFrom.Echo && nick.Length > 0) { text = nick + ":" + text; }

				if (TopBar.obj != null && !bLogin)
				{
					TopBar.obj.ShowChattingAlarm(from, text);
				}
			}
		}
	}

	/// <summary>
	/// Private-channel version. The private alarm flag is set and the red-dot check runs for every
	/// line, and the main UI chat preview is updated in addition to the chat page.
	/// </summary>
	public static void AddPrivateChatMsg(JChatMsg jChatInfo, bool bLogin = false, bool bError = false, bool bNotice = false)
	{
		string nick = jChatInfo.m_strNick;
		string text = jChatInfo.m_strMsg;

		bool bOthers = false;
		ChatFrom from = ChatFrom.System;
		if (bError){from = ChatFrom.SystemError;}
		else if (bNotice == false) 
        {
		    // Ownership is decided by account ID rather than by nick, and bOthers tells the chat
		    // page whether the alarm came from someone else.
		    if (jChatInfo.m_AccountId == jAccountInfo.m_nAccountUID){from = ChatFrom.Echo;} 
            else {from = ChatFrom.Others;bOthers = true;}
        }

		if (nick == "-") {nick = string.Empty;}

		// 허용된 컨텐츠 수 유지
		while (listPrivateChatContent.Count >= sMaxChatContent)
		{
			listPrivateChatContent.RemoveAt(0);
		}

		DateTime c_time = jChatInfo.m_dTime;
		if (c_time.Date == DateTime.Now.Date) c_time = DateTime.Now;

		ChatContent content = new ChatContent(from, nick, text, jChatInfo.m_sUnitID,
											  jChatInfo.m_sAccountLv, c_time, jChatInfo.isVoice,
											  jChatInfo.m_AccountId, jChatInfo.m_GuildId, ChatTabType.Private);
		if (PageChat.obj == null) content.init_final = true;
		listPrivateChatContent.Add(content);

		// 안읽은 귓속말이 존재
		bPrivateAlarm = true;
		// 빨간 점 보여주기 체크하기
		AlarmIcon._CheckAlarms_Chat();

		// 귓속말 알림.
		if (PageChat.obj != null) 
        {
            // If the private tab is showing, the page is refreshed; on any other tab the page only
            // shows a new-private alarm.
            if (curChatTab == ChatTabType.Private) 
		    {
			    PageChat.obj.RefreshChatBox();
		    }
            else
            {
                PageChat.obj.NewAlarmPrivate(bOthers);
            }
        }

		if (PageMainUi.obj != null)
		{
			PageMainUi.obj.UpdateChat();
		}
	}

	/// <summary>
	/// Builds a local notice message and stores it in the system channel. With the default bError
	/// true the line is SystemError. bNormalChat is not read.
	/// </summary>
	public static void AddSystemMsg(string nick, string msg, bool bNormalChat = true,
									bool bError = true, bool bNotice = false)
	{
		JChatMsg cJChat = new JChatMsg();
		// Because the type is always eNotice, an alarm is raised whenever the chat page is not
		// open.
		cJChat.m_eType = JChatMsg.Type.eNotice;
		cJChat.m_strNick = nick;
		cJChat.m_strMsg = msg;

		var from = ChatFrom.System;
		if (bError) { from = ChatFrom.SystemError; }
		else if (!bNotice)
		{
			if (nick == jAccountInfo.m_strNick) { from = ChatFrom.Echo; }
			else { from = ChatFrom.Team; }
		}


		if (nick == "-") { nick = string.Empty; }

		// 허용된 컨텐츠 수 유지
		while (listSystemChatContent.Count >= sMaxChatContent)
		{
			listSystemChatContent.RemoveAt(0);
		}

		DateTime c_time = cJChat.m_dTime;
		if (c_time.Date == DateTime.Now.Date)
			c_time = DateTime.Now;

		ChatContent content = new ChatContent(from, nick, msg, cJChat.m_sUnitID, cJChat.m_sAccountLv, c_time, cJChat.isVoice, cJChat.m_AccountId, cJChat.m_GuildId, ChatTabType.System);
		listSystemChatContent.Add(content);

		bool bShowAlarm = true;
		if (PageChat.obj != null)
		{
			PageChat.obj.RefreshChatBox();
			bShowAlarm = false;
		}
		// 시스템 메세지
		if (bShowAlarm == true && cJChat.m_eType == JChatMsg.Type.eNotice)
		{
			if (ChatSystemMsg.obj != null)
			{
				ChatSystemMsg.obj.ShowAlarm(from, msg);
			}
		}
	}

	/// <summary>
	/// Team-channel version. Without bNotice, lines are Echo for the player's own nick and Team
	/// otherwise. Outside the chat page only notice lines raise an alarm.
	/// </summary>
	public static void AddTeamChatMsg(JChatMsg jChatInfo, bool bLogin = false, bool bError = false, bool bNotice = false)
	{
		string nick = jChatInfo.m_strNick;
		string text = jChatInfo.m_strMsg;

		ChatFrom from = ChatFrom.System;
		if (bError) { from = ChatFrom.SystemError; }
		else if (!bNotice)
		{
			if (nick == jAccountInfo.m_strNick) { from = ChatFrom.Echo; }
			else { from = ChatFrom.Team; }
		}

		if (nick == "-") { nick = string.Empty; }

		// 허용된 컨텐츠 수 유지
		while (listTeamChatContent.Count >= sMaxChatContent)
		{
			listTeamChatContent.RemoveAt(0);
		}

		DateTime c_time = jChatInfo.m_dTime;
		if (c_time.Date == DateTime.Now.Date)
			c_time = DateTime.Now;

		ChatContent content = new ChatContent(from, nick, text, jChatInfo.m_sUnitID,
											  jChatInfo.m_sAccountLv, c_time, jChatInfo.isVoice,
											  jChatInfo.m_AccountId, jChatInfo.m_GuildId, ChatTabType.Team);
        listTeamChatContent.Add(content);

        bool bShowAlarm = true;
		if (PageChat.obj != null)
		{
			PageChat.obj.RefreshChatBox();
            bShowAlarm = false;
		}

		// 시스템 메세지
		if (bShowAlarm == true && jChatInfo.m_eType == JChatMsg.Type.eNotice)
		{
			if (ChatSystemMsg.obj != null)
			{
				ChatSystemMsg.obj.ShowAlarm(from, text);
			}
		}
	}

	public static void AddTeamInvitation(TeamInviteContent invitation)
	{
	}

	public static void RemoveTeamInvitation(string nRoomUID, short sDunID)
	{
	}

	/// <summary>
	/// Removes one oldest invitation when the list already holds 20 (the value of
	/// EXTEND_SKILL_POINT_MAX), then appends the new one and raises the PK alarm. The open chat
	/// page is refreshed if its PK tab is showing, or else gets a new-invitation alarm.
	/// </summary>
	public static void AddPKInvitation(PKInviteContent invitation)
	{
		if (listPKInvitation.Count >= EXTEND_SKILL_POINT_MAX)
		{
			listPKInvitation.RemoveAt(0);
		}

		listPKInvitation.Add(invitation);
		bNeedPKInvitationAlarm = true;

		if (null != PageChat.obj)
		{
			if (curChatTab == ChatTabType.PKInvitation)
			{
				PageChat.obj.RefreshChatBox();
			}
			else
			{
				PageChat.obj.NewAlarmPKInvitation(true);
			}
		}
	}

	/// <summary>
	/// Sets bInvalid to false on every invitation from the account, so that
	/// RemoveInvalidPKInvitation removes them later.
	/// </summary>
	public static void InvalidInvitation(long nAccountUID)
	{
		foreach (PKInviteContent invitation in listPKInvitation)
		{
			if (nAccountUID == invitation.nAccountUID)
			{
				invitation.bInvalid = false;
			}
		}
	}

	/// <summary>
	/// Removes the given invitation object when the list holds it; otherwise the list is unchanged.
	/// </summary>
	public static void RemovePKInvitation(PKInviteContent invitation)
	{
		if (listPKInvitation.Contains(invitation))
		{
			listPKInvitation.Remove(invitation);
		}
	}

	/// <summary>
	/// Matches are collected first and removed afterwards, because removing from a List while a
	/// foreach enumerates it throws.
	/// </summary>
	public static void RemovePKInvitation(long nAccountUID)
	{
		List<PKInviteContent> listRemove = new List<PKInviteContent>();
		foreach (PKInviteContent invitation in listPKInvitation)
		{
			if (nAccountUID == invitation.nAccountUID)
			{
				listRemove.Add(invitation);
			}
		}

		foreach (PKInviteContent invitation in listRemove)
		{
			listPKInvitation.Remove(invitation);
		}
	}

	/// <summary>
	/// Removes every invitation whose bInvalid is false, using the same collect-then-remove
	/// pattern.
	/// </summary>
	public static void RemoveInvalidPKInvitation()
	{
		List<PKInviteContent> listRemove = new List<PKInviteContent>();
		foreach (PKInviteContent invitation in listPKInvitation)
		{
			if (!invitation.bInvalid)
			{
				listRemove.Add(invitation);
			}
		}

		foreach (PKInviteContent invitation in listRemove)
		{
			listPKInvitation.Remove(invitation);
		}
	}

	/// <summary>
	/// Others and OthersGuild show light grey, System and SystemError share one yellow, and every
	/// other sender, such as Echo, Team or Gm, shows light blue.
	/// </summary>
	public static Color GetChatColor(ChatFrom from)
	{
		switch (from)
		{
			case ChatFrom.Others:
			case ChatFrom.OthersGuild:
				return new Color(0.9f, 0.9f, 0.9f);

			case ChatFrom.System:
				return new Color(0.9f, 0.9f, 0.0f);

			case ChatFrom.SystemError:
				return new Color(0.9f, 0.9f, 0.0f);

			default:
				return new Color(0.5f, 0.8f, 0.9f);
		}
	}

	/// <summary>
	/// Takes up to five newest lines from each of the five channel lists (newest are at the end),
	/// up to 25 in total, sorts them newest first, and returns at most five. Lines with equal
	/// timestamps may come out in any order, because List.Sort is not stable.
	/// </summary>
	public static List<ChatContent> GetTopFiveContents()
	{
		List<ChatContent> retValue = new List<ChatContent>();

		int nCount = 0;

		// listSystemChatContent에서 5개 선별
		for (int i = listSystemChatContent.Count - 1; i >= 0; i--)
		{
			if (nCount >= 5)
				break;

			retValue.Add(listSystemChatContent[i]);
			++nCount;
		}

		nCount = 0;

		// listChatContent에서 5개 선별
		for (int i = listChatContent.Count - 1; i >= 0; i--)
		{
			if (nCount >= 5)
				break;

			retValue.Add(listChatContent[i]);
			++nCount;
		}

		nCount = 0;

		// listGuildChatContent에서 5개 선별
		for (int i = listGuildChatContent.Count - 1; i >= 0; i--)
		{
			if (nCount >= 5)
				break;

			retValue.Add(listGuildChatContent[i]);
			++nCount;
		}

		nCount = 0;

		// listTeamChatContent에서 5개 선별
		for (int i = listTeamChatContent.Count - 1; i >= 0; i--)
		{
			if (nCount >= 5)
				break;

			retValue.Add(listTeamChatContent[i]);
			++nCount;
		}

		nCount = 0;

		// listPrivateChatContent에서 5개 선별
		for (int i = listPrivateChatContent.Count - 1; i >= 0; i--)
		{
			if (nCount >= 5)
				break;

			retValue.Add(listPrivateChatContent[i]);
			++nCount;
		}

		// 정렬
		retValue.Sort(delegate(ChatContent x, ChatContent y)
		                 {
							if (x.date_time > y.date_time) return -1;
							else if (x.date_time < y.date_time) return 1;
							else return 0;
		                 });

		if (retValue.Count > 5)
		{
			return retValue.GetRange(0, 5);
		}
		else
		{
			return retValue;
		}
	}

	/// <summary>
	/// True when the balance in the shop's refresh currency covers the price of the next refresh.
	/// </summary>
	public static bool CanRefreshShop(EShopType eType)
	{
		int price = GetShopRefreshPrice(eType);
		return jAccountInfo.GetMoneyVal(GetShopRefreshMoneyType(eType)) >= price;
	}

	/// <summary>
	/// True when the balance of the required currency is at least the listed price.
	/// </summary>
	public static bool CheckCanBuy(JShopInfo info)
	{
		return jAccountInfo.GetMoneyVal((EMoneyType)info.m_byReqType) >= info.m_nReqValue;
	}

	/// <summary>
	/// Guild goods can be bought only when the config exists, its reward string parses to at least
	/// one reward, and the guild's donation points exceed the config value.
	/// </summary>
	public static bool CheckCanBuy(LJGuildGoodsInfo info)
	{
		// 구매 가능 여부 초기화
		bool bCanBuy = false;
		GuildGift_config guildGifeCfg = ConfigMgr.getInstance().getByEntry<GuildGift_config>(info.GoodsId);

		if (guildGifeCfg != null)
		{
			List<JRewardInfo> tRewardInfo = ConfigMgrHelper.GetRewardFromString(guildGifeCfg.Count);
			if (tRewardInfo != null && tRewardInfo.Count > 0)
			{
				JRewardInfo tReward = tRewardInfo[0];
				int nowPoint = 0;
				if (myGuild != null && myGuild.m_infoGuild != null)
					nowPoint = myGuild.m_infoGuild.m_nDonatePoint;

				// The comparison is strict: a goods value of 500 needs 501 points or more, so
				// exactly 500 is not enough.
				if (nowPoint > guildGifeCfg.Value)
				{
					bCanBuy = true;
				}
			}
		}

		return bCanBuy;
	}

	public static int Checker_AllEquipLevelUp(long unitUID, bool checkPrice, bool showMessage = false)
	{
		return 0;
	}

	public static int Checker_EquipLevelUp(long unitUID, byte index, bool checkPrice, bool showMessage = false)
	{
		return 0;
	}

	public static int Checker_EquipPromotion(long unitUID, byte index, bool checkPrice, bool showMessage = false, Dictionary<short, int> items = null, Dictionary<short, int> pieces = null, Dictionary<short, HashSet<short>> needItems = null)
	{
		return 0;
	}

	/// <summary>
	/// Returns the gold cost of the next grade when growth is possible and 0 otherwise. A missing
	/// next-grade row means the top grade has been reached. The piece check uses the same
	/// grade-plus-one row via GetUnitPieceCount_Max, and gold is checked only when checkPrice is
	/// set.
	/// </summary>
	public static int Checker_UnitGrowth(long unitUID, bool checkPrice, bool showMessage = false)
	{
		JUnitInfo jUnitInfo = GetUnitInfo(unitUID);
		if (jUnitInfo == null) return 0;

		byte nextGrade = (byte)((byte)jUnitInfo.m_byUnitGrade + 1);
		UnitGrade_config cfgUnitGrade = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(nextGrade);
		if (cfgUnitGrade == null) {
			ShowMessage(showMessage, "UI0119");
			return 0;
		}

		// 조각이 충분한가 여부 확인
		int nNowPieceCount = jAccountInfo.GetAmount(EMoneyType.eUnitPiece, (short)jUnitInfo.m_sUnitID);
		int nNeedPieceCount = GetUnitPieceCount_Max((byte)jUnitInfo.m_byUnitGrade);

		if (nNowPieceCount < nNeedPieceCount)
		{
			ShowMessage(showMessage, "UI0140");
			return 0;
		}

		// 골드 충분한가 여부 확인
		if (checkPrice && jAccountInfo.m_nGold < cfgUnitGrade.ReqGold)
		{
			PageMgr.AddNotEnoughGold();
			return 0;
		}

		return cfgUnitGrade.ReqGold;
	}

	// 정수 레벨업 가능 여부 확인
	public static bool Checker_UnitLevelup(long unitUID)
	{
		// Level-up check: true when the unit is below the account level and all owned potions
		// together give enough experience to finish the current level.
		JUnitInfo jUnitinfo = GetUnitInfo(unitUID);
		if (jUnitinfo == null) return false;

		// 소모한 총 경험치 값
		float fUseTotalExpCount = 0.0f;

		foreach (JConsumeItemInfo info in jAccountInfo.m_dictComsumeItem.Values)
		{
			ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sConsumeItemID);
			if (cfgItem == null) continue;
			if (cfgItem.Type != (byte)EConsumeItemType.ePotion) continue;
			fUseTotalExpCount += (cfgItem.Value * info.m_nConsumeItemCnt);
		}

		// 한번에 모든 소모품을 사용했을때 레벨업 여부
		int byNowLevel = (byte)ConfigMgrHelper.GetUnitLv((int)jUnitinfo.m_nUnitExp);
		// levelUpMin is the experience still missing in the current level. For example, a
		// threshold of 5000 with 4200 experience needs 800, and two potions of 500 give 1000, so
		// the result is true.
		int levelUpMin = ConfigMgrHelper.GetUnitMaxExp(byNowLevel) - (int)jUnitinfo.m_nUnitExp;
		bool check = byNowLevel < accountLv && levelUpMin > 0 && levelUpMin <= fUseTotalExpCount;
		return check;
	}

	/// <summary>
	/// Promotion reads the row of the current upgrade step. It returns 0 when pieces are short or
	/// the grade is already 5 or more, and it checks gold only when checkPrice is set. On success
	/// it returns the next step's ReqGold, or 0 if that row is missing.
	/// </summary>
	public static int Checker_UnitPromotion(long unitUID, bool checkPrice, bool showMessage = false)
	{
		JUnitInfo jUnitInfo = GetUnitInfo(unitUID);
		if (jUnitInfo == null)
			return 0;

		UnitGrade_config upgradeUnitCfg = ConfigMgr.getInstance().getByEntry<UnitGrade_config>((byte)jUnitInfo.m_byUpgStep);
		if (upgradeUnitCfg == null)
		{
			ShowMessage(showMessage, "UI0125");
			return 0;
		}
		JUnitInfo refJUnitInfo = GetUnitInfo(unitUID);
		// 조각이 충분한가 여부 확인
		int nNowPieceCount = jAccountInfo.GetAmount(EMoneyType.eUnitPiece, (short)refJUnitInfo.m_sUnitID);
		int nNeedPieceCount = GetUnitPieceCount_Max((byte)jUnitInfo.m_byUnitGrade);

		if (nNowPieceCount < nNeedPieceCount || (byte)jUnitInfo.m_byUnitGrade >= 5)
		{
			return 0;
		}

		// 골드 충분한가 여부 확인
		if (checkPrice && jAccountInfo.m_nGold < upgradeUnitCfg.ReqGold)
		{
			PageMgr.AddNotEnoughGold();
			return 0;
		}

		UnitGrade_config nextCfg = ConfigMgr.getInstance().getByEntry<UnitGrade_config>((byte)jUnitInfo.m_byUpgStep + 1);
		if (nextCfg != null)
		{
			return nextCfg.ReqGold;
		}
		return 0;
	}

	/// <summary>
	/// Reports whether a relationship badge should show for the unit. Stage-0 bonds count as soon
	/// as the partner hero is owned; higher bonds count when the partner's star grade reaches the
	/// next stage's UnitStar while the bond is below stage 5. The scan stops at the first bond that
	/// qualifies.
	/// </summary>
	public static bool Checker_UnitRelationship(short sUnitUID)
	{
		JUnitInfo junitinfo = GetUnitInfoByID(sUnitUID);
		if (junitinfo == null)
			return false;

		JRelationshipInfo relationInfo = JHeroRelationship.getInstance().GetUnitRelationshipInfo(sUnitUID);
		if (relationInfo != null)
		{
			bool bOpnenc = false;
			bool bTense = false;
			bool bTenceSelf = curSelViewUnitUID < 0;

			foreach (var iter in relationInfo.dictRelationship)
			{
				Fetters_config cfg = ConfigMgr.getInstance().getByEntry<Fetters_config>(iter.Key);
				if (cfg != null)
				{
					JUnitInfo tHeroInfo = new JUnitInfo();
					if (iter.Value < 1)
					{
						//단계가 0단계인 경우에는 사용자가 이 영웅을 가지고 있는지만 보면 된다.
						tHeroInfo = GetUnitInfoByID((short)cfg.HeroID);
						if (tHeroInfo != null && (short)tHeroInfo.m_sUnitID > 0)
						{
							bTense = true;
							break;
						}
					}
					else
					{
						int nStar = 0;
						tHeroInfo = GetUnitInfoByID((short)cfg.HeroID);
						if (tHeroInfo != null && (short)tHeroInfo.m_sUnitID > 0)
						{
							//영웅의 등급
							UnitGrade_config reunitpromotionConfig = ConfigMgr.getInstance().getByEntry<UnitGrade_config>((byte)tHeroInfo.m_byUnitGrade);
							if (reunitpromotionConfig != null)
							{
								nStar = reunitpromotionConfig.Grade;
							}
						}

						FettersUp_config tFettersUpConfig = ConfigMgr.getInstance().getByEntry<FettersUp_config>(iter.Value + 1);
						if (tFettersUpConfig != null && nStar >= tFettersUpConfig.UnitStar)
						{
							bOpnenc = iter.Value < 5;
							break;
						}
					}
				}
			}

			// A stage-0 match always shows. An upgradable bond shows only while no unit is
			// selected for viewing (curSelViewUnitUID is 0 or more).
			return bTense || ((bOpnenc && !bTense) && !bTenceSelf);
		}

		return false;
	}

	/// <summary>
	/// Adds up the stars of every cleared dungeon whose config is in the chapter, using the normal
	/// or the elite progress dictionary; other dungeon types return 0.
	/// </summary>
	public static int GetChapterStar(short chapterID, EDunType eType)
	{
		int nValue = 0;
		if (eType == EDunType.eDunNomal)
		{
			foreach (var iter in jAccountInfo.m_dictDunList)
			{
				Dungeon_config cfgDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(iter.Key);
				if (cfgDun != null && cfgDun.ChapterID == chapterID)
				{
					nValue += iter.Value;
				}
			}
		}else if (eType == EDunType.eDunElite)
		{
			foreach (var iter in jAccountInfo.m_dicEliteList)
			{
				Dungeon_config cfgDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(iter.Key);
				if (cfgDun != null && cfgDun.ChapterID == chapterID)
				{
					nValue += (int)iter.Value.m_byStar;
				}
			}
		}
		return nValue;
	}

	/// <summary>
	/// Returns the ID of the last three-star entry met in enumeration order of the cleared-dungeon
	/// dictionary, or -1 when none has three stars.
	/// </summary>
	public static short GetDunIdByNearlyStar()
	{
		short p_Star_id = -1;
		foreach (var iter in jAccountInfo.m_dictDunList)
		{
			Dungeon_config cfgDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(iter.Key);
			if (cfgDun != null && iter.Value ==(byte)EDunStar.eThreeStar)
			{
				p_Star_id = (short)cfgDun.DunID;
			}
		}
		return p_Star_id;
	}

	// (메인, 랭킹, 증폭, 공방, 길드) 현재 유닛
	public static short GetCurrentLeader()
	{
		// Returns 1 with no account, the leader's table ID when the leader unit is owned, and
		// otherwise 10 (the value of BASIC_SKILL_POINT_MAX).
		if (jAccountInfo == null) { return 1; }

		foreach (JUnitInfo info in jAccountInfo.m_dictUnit.Values)
		{
			if (info.m_sUnitID == jAccountInfo.m_sUnitID)
				return (short)info.m_sUnitID;
		}

		return BASIC_SKILL_POINT_MAX;
	}

	// (메인, 랭킹, 증폭, 공방, 길드) 현재 유닛
	public static JUnitInfo GetCurrentLeaderInfo()
	{
		// Same search as GetCurrentLeader, but returns the unit record itself, or null.
		if (jAccountInfo == null) { return null; }

		foreach (JUnitInfo info in jAccountInfo.m_dictUnit.Values)
		{
			if (info.m_sUnitID == jAccountInfo.m_sUnitID)
				return info;
		}

		return null;
	}

	// Item Gain
	public static short curSelGainID = -1;
	/// <summary>
	/// Selected reward type for the item-gain view, starting at eNone.
	/// </summary>
	public static byte curSelGainType = (byte)JDict.ERandomBoxRewardType.eNone;

	/// <summary>
	/// Clears both output dictionaries and fills dictDun with dungeons that drop the reward. The
	/// item and unit cases search for the whole reward first and for its piece only when nothing
	/// drops the whole reward. An unknown reward type or a missing config returns false.
	/// </summary>
	public static bool GetGainList(byte byType, short sRewardID, ref Dictionary<int, Dungeon_config> dictDun, ref Dictionary<byte, JDictShopInfo> dictShop)
	{
		dictDun.Clear();
		dictShop.Clear();

		switch ((JDict.ERandomBoxRewardType)byType)
		{
			case JDict.ERandomBoxRewardType.eItem:
			case JDict.ERandomBoxRewardType.eItemPiece:
				{
					Item_config cfgItem = ConfigMgr.getInstance().getByEntry<Item_config>(sRewardID);
					if (cfgItem == null)
					{
						GameDebug.LogError("Wrong Item ID!!!");
						return false;
					}

					// && short-circuits, so the piece search runs only when the item search found
					// nothing.
					if (!GetGainList((byte)JDict.ERandomBoxRewardType.eItem, sRewardID, ref dictDun)
					&& !GetGainList((byte)JDict.ERandomBoxRewardType.eItemPiece, sRewardID, ref dictDun))
					{
					}
				}
				break;
			case JDict.ERandomBoxRewardType.eConsumeItem:
				{
					ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(sRewardID);
					if (cfgItem == null)
					{
						GameDebug.LogError("Wrong Consume Item ID!!!");
						return false;
					}

					if (!GetGainList((byte)JDict.ERandomBoxRewardType.eConsumeItem, sRewardID, ref dictDun))
					{
					}
				}
				break;
			case JDict.ERandomBoxRewardType.eUnit:
			case JDict.ERandomBoxRewardType.eUnitPiece:
				{
					Unit_config cfgItem = ConfigMgrHelper.GetUnitOrMonsterInfo(sRewardID);
					if (cfgItem == null)
					{
						GameDebug.LogError("Wrong Unit ID!!!");
						return false;
					}

					if (!GetGainList((byte)JDict.ERandomBoxRewardType.eUnit, sRewardID, ref dictDun)
						&& !GetGainList((byte)JDict.ERandomBoxRewardType.eUnitPiece, sRewardID, ref dictDun))
					{
					}
				}
				break;
			default:
				return false;
		}

		// dictShop is only cleared in this method, so in practice the result is whether any
		// dungeon source was found.
		return dictDun.Count + dictShop.Count > 0;
	}

	/// <summary>
	/// Searches normal dungeons first and falls back to elite dungeons only when no normal dungeon
	/// drops the reward. IDs that are already present are not added again, and only newly added
	/// dungeons count toward the result.
	/// </summary>
	public static bool GetGainList(byte byType, short sRewardID, ref Dictionary<int, Dungeon_config> dictDun)
	{
		bool bNor = false;
		bool bElite = false;

		ArrayList list = ConfigMgr.getInstance().getList<Dungeon_config>();
		for (int i = 0; i < list.Count; ++i)
		{
			Dungeon_config cfg = list[i] as Dungeon_config;
			if (cfg.DunType != (byte)JDict.EDunType.eDunNomal) continue;

			if (!IsContain(cfg.RandomBoxID, byType, sRewardID)) continue;

			if (!dictDun.ContainsKey(cfg.DunID))
			{
				dictDun.Add(cfg.DunID, cfg);
				bNor = true;
			}
		}

		// If normal dungeons supply the reward, elite dungeons are not listed at all.
		if (bNor) return bNor;

		for (int i = 0; i < list.Count; ++i)
		{
			Dungeon_config cfg = list[i] as Dungeon_config;
			if (cfg.DunType != (byte)JDict.EDunType.eDunElite) continue;

			if (!IsContain(cfg.RandomBoxID, byType, sRewardID)) continue;

			if (!dictDun.ContainsKey(cfg.DunID))
			{
				dictDun.Add(cfg.DunID, cfg);
				bElite = true;
			}
		}

		return bNor || bElite;
	}

	/// <summary>
	/// The basic shop and black market need level 1. The abyss shop keeps LJFunType.None and so
	/// takes whatever GetContentLevel gives for None, which is 1 when there is no config row. The
	/// other shops take their content's unlock level.
	/// </summary>
	public static int GetRequireShopLevel(byte byShop)
	{
		LJFunType funType = LJFunType.None;
		switch ((EShopType)byShop)
		{
			case EShopType.eShop:
			case EShopType.eShopBlackMarket:
				return 1;
			case EShopType.eShopLenus:			funType = LJFunType.Lenus;				break;
			case EShopType.eShopLabyrinth:		funType = LJFunType.Labyrinth;			break;
			case EShopType.eShopGuild:			funType = LJFunType.Guild;				break;
			case EShopType.eShopArena:			funType = LJFunType.MultiArena;			break;
			case EShopType.eShopAbyss:									break;
			case EShopType.eShopGuildWar:		funType = LJFunType.GuildBattle;		break;
		}

		return GetContentLevel(funType);
	}

	/// <summary>
	/// True when the random box's drop list contains an entry whose type and ID both match; a null
	/// drop list gives false.
	/// </summary>
	public static bool IsContain(int sRandomBoxID, byte byType, short sRewardID)
	{
		List<KeyValuePair<ERandomBoxRewardType, int>> items = ConfigMgrHelper.GetDropItems(sRandomBoxID);
		if (items != null)
		{
			foreach (KeyValuePair<ERandomBoxRewardType, int> kValue in items)
			{
				if (kValue.Key == (ERandomBoxRewardType)byType && sRewardID == kValue.Value)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// True when the reward list holds an entry for the same chapter, dungeon type and reward
	/// index.
	/// </summary>
	public static bool IsGetChapterReward(short chapterId, EDunType eType, byte index)
	{
		for (int i = 0; i < jAccountInfo.m_listChapterReward.Count; ++i)
		{
			if (jAccountInfo.m_listChapterReward[i].m_sChapter != chapterId)
				continue;
			if (jAccountInfo.m_listChapterReward[i].m_byDunType != (byte)eType)
				continue;
			if (jAccountInfo.m_listChapterReward[i].m_byRewardIndex != index)
				continue;

			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds the reward only when List.Contains finds no equal entry already present.
	/// </summary>
	public static void SetChapterReward(JChapterRewardinfo info)
	{
		if (!jAccountInfo.m_listChapterReward.Contains(info))
		{
			jAccountInfo.m_listChapterReward.Add(info);
		}
		return;
	}

	public static void SetMATEvent(EDunType dun_type, short param, int param_val = 0) 
	{
	}

	/// <summary>
	/// Shows the string ID as a system message only when showMessage is true.
	/// </summary>
	private static void ShowMessage(bool showMessage, string strID)
	{
		if (showMessage == false)
			return;
		PageMgr.AddSystemMessage(strID, string.Empty, string.Empty, string.Empty);
	}

    /// <summary>
    /// Returns DictMgrCommon.single, not the private _data instance.
    /// </summary>
    public static DictMgrCommon Dict
    {
        get
        {
            return DictMgrCommon.single;
        }
    }

	/// <summary>
	/// Maps ability types to string IDs. Zero or negative indices give an empty string, and types
	/// outside the switch pass an empty key to STR.Get.
	/// </summary>
	public static string GetAbilityName(short sEffectIdx)
	{
		if (sEffectIdx <= 0)
			return string.Empty;

		string strName = string.Empty;
		switch ((JDict.AbilityType)sEffectIdx)
		{
		case AbilityType.MaxHP:          strName = "UI0153"; break;
		case AbilityType.Attack:         strName = "UI0154"; break;
        case AbilityType.AttackPhysic:   strName = "UI24312"; break;
        case AbilityType.AttackMagic:    strName = "UI24313"; break;
		case AbilityType.PhysicDefence:  strName = "UI0155"; break;
		case AbilityType.MagicDefence:   strName = "UI0156"; break;
		case AbilityType.Critical:       strName = "UI0157"; break;
		case AbilityType.Dodge:          strName = "UI0158"; break;
		case AbilityType.Hit:            strName = "UI0159"; break;
		}

		return STR.Get(strName);
	}

	/// <summary>
	/// Builds the string key from the index, so 12 looks up "Attribute12". Zero or negative indices
	/// give an empty string.
	/// </summary>
	public static string GetAttrName(short sEffectIdx)
	{
		if (sEffectIdx <= 0)
			return string.Empty;
		return STR.Get("Attribute" + sEffectIdx);
	}

	/// <summary>
	/// Parses the equip's AddStat as '_'-separated "key|showType|value" parts; for example,
	/// "1|0|50_52|1|0.1" gives two entries. Every part must have three fields that parse, or
	/// int.Parse/float.Parse throws.
	/// </summary>
	public static List<EquipAttrCfg> GetAttrByEquipId(int id)
	{
		List<EquipAttrCfg> equipAttrList = new List<EquipAttrCfg>();
		string resAttr = ConfigMgr.getInstance().getByEntry<Equip_config>(id).AddStat;
		string[] attrList = resAttr.Split('_');

		foreach (var item in attrList)
		{
			EquipAttrCfg attrCfg = new EquipAttrCfg();
			string[] tmpArr = item.Split('|');

			attrCfg.AttrKey = int.Parse(tmpArr[0]);
			attrCfg.ShowType = int.Parse(tmpArr[1]);
			attrCfg.AttrValue = float.Parse(tmpArr[2]);

			equipAttrList.Add(attrCfg);
		}

		return equipAttrList;
	}

	public static string GetAbilityName(AbilityType type)
	{
		return GetAbilityName((short)type);
	}
    

	/// <summary>
	/// STR, DEX and WIS get their own colour tag around the stat name. Other values get no opening
	/// tag, but the closing tag is still appended.
	/// </summary>
	public static string GetSpecialStatStringWithColor(int specialState)
	{
		string specialString = string.Empty;
		string specialColor = string.Empty;
		switch ((BaseStatType)specialState)
		{
			case BaseStatType.STR:
				specialColor = "<color=#ff0000>";
				break;
			case BaseStatType.DEX:
				specialColor = "<color=#89da53>";
				break;
			case BaseStatType.WIS:
				specialColor = "<color=#53a6dd>";
				break;
		}
		specialString = specialColor + GetBaseStatName((BaseStatType)(byte)specialState);
		specialString += "</color>";
		return specialString;
	}
    

	/// <summary>
	/// Long names exist for STR, DEX and WIS; short names also include DUR. Types with no mapping
	/// pass an empty key to STR.Get.
	/// </summary>
	public static string GetBaseStatName(BaseStatType eType, bool bShort = false)
	{
		string str = string.Empty;
		if (bShort == false)
		{
			switch (eType)
			{
				case BaseStatType.STR:
					str = "UI21222";
					break;
				case BaseStatType.DEX:
					str = "UI21223";
					break;
				case BaseStatType.WIS:
					str = "UI21224";
					break;
			}
			return STR.Get(str);
		}
		else
		{
			switch (eType)
			{
				case BaseStatType.STR:
					str = "UI0506";
					break;
				case BaseStatType.DEX:
					str = "UI0507";
					break;
				case BaseStatType.WIS:
					str = "UI0508";
					break;
				case BaseStatType.DUR:
					str = "UI0509";
					break;
			}
			return STR.Get(str);
		}
	}

	/// <summary>
	/// Attribute enum values 4 and below are treated as base stats and values 51 and above as
	/// abilities; for example, 2 names a base stat, 53 an ability, and 10 gives "N/A".
	/// </summary>
	public static string GetAttrName(LJAttrTypeEnum type)
	{
		if ((int)type <= 4)
			return GetBaseStatName(type.ToBaseStatType());

		if ((int)type >= 51)
			return GetAbilityName(type.ToAbilityType());

		return "N/A";
	}

	// 보스 유닛 ID
	public static short GetBossID(short sDungeonID)
	{
		// Resolves a dungeon's MonGroup to a boss monster's unit ID. A missing config, a MonGroup
		// of 0 or less, or a missing boss config returns -1.
		Dungeon_config cfgDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(sDungeonID);
		if (cfgDun == null) { return -1; }

		short bossID = (short)cfgDun.MonGroup;
		if (bossID <= 0) { return -1; }

		// 몬스터 테이블
		Unit_config cfgBoss = ConfigMgrHelper.GetBossMonInfo(bossID);
		if (cfgBoss == null) { return -1; }

		return (short)cfgBoss.UnitID;
	}

	/// <summary>
	/// Reads the stored per-account counter for an achievement type; types without a key return 0.
	/// </summary>
	public static int GetPlayerPrefsGoogleAchieve(EGSAchieve eType)
	{
		string key = _get_key_for_google_achive(eType);
		if (!string.IsNullOrEmpty(key))
		{
			return PlayerSettingAccount.GetInt(key, 0, true);
		}

		return 0;
	}

	public static void SubmitScoreLeaderBoard(long score)
	{
	}
	
	public static void UpdateGoogleAchieve(EGSAchieve eType, int nVal, int nParam = -1, bool overWrite = false)
	{
	}

	/// <summary>
	/// Parses '_'-separated "type|id|value" rewards; parts with fewer than three fields are
	/// skipped, so "1|100|5_2|7" yields one reward.
	/// </summary>
	public static List<JRewardInfo> GetRewardsFromNorType(string norType)
	{
		string[] rewards = norType.Split('_');
		List<JRewardInfo> jRewards = new List<JRewardInfo>();
		foreach (string reward in rewards)
		{
			string[] info = reward.Split('|');
			if (info.Length >= 3)
				jRewards.Add(new JRewardInfo(System.Convert.ToByte(info[0]), System.Convert.ToInt32(info[1]), System.Convert.ToInt32(info[2])));
		}
		return jRewards;
	}

	/// <summary>
	/// Maps achievement types to their stored key names; unmapped types give an empty key, which
	/// both callers treat as nothing to read or write.
	/// </summary>
	private static string _get_key_for_google_achive(EGSAchieve eType)
	{
		switch (eType)
		{
		case EGSAchieve.eUnitCount:
			return "google_ach_unit_cnt";
		case EGSAchieve.eDimensionPull:
			return "google_ach_dimension_pull";
		case EGSAchieve.eLenusPlay:
			return "google_ach_lenus_play";
		case EGSAchieve.eLabyrinthPlay:
			return "google_ach_labyrinth_play";
		case EGSAchieve.eAbyssPlay:
			return "google_ach_abyss_play";
		case EGSAchieve.eArenaPlay:
			return "google_ach_arena_play";
		default:
			return string.Empty;
		}
	}
	 
	/// <summary>
	/// Stores the counter only for types that have a key.
	/// </summary>
	private static void _set_player_prefs_google_achieve(EGSAchieve eType, int nVal)
	{
		string strKey = _get_key_for_google_achive(eType);
		if (!string.IsNullOrEmpty(strKey))
		{
			PlayerSettingAccount.SetInt(strKey, nVal, true);
		}
	}

	/// <summary>
	/// Computes one ability total for a unit on the client side. Mode 1 adds base stats and all
	/// extra sources, mode 2 only base stats, and mode 3 only extra sources. Equipment, star
	/// images, personal equipment, gems and relationship bonuses make up the extra sources. MaxHP
	/// is then scaled by the unit's level HP rate and the total is rounded up.
	/// </summary>
	public static int GetUnitAbilityClient(JUnitInfo unitInfo,
		List<EquipInfo> equipsInfo,
		PersonalEquip firstWeapon, PersonalEquip secondWeapon,
		AbilityType type, int oneAll_twoOnlyUnit_threeAdditional)
	{
		// Mode 3 logs an error but is still computed.
		if (oneAll_twoOnlyUnit_threeAdditional == 3)
		{
			GameDebug.LogError("Don't set the param as 3!");
		}

		Unit_config cfg = ConfigMgrHelper.GetUnitOrMonsterInfo((short)unitInfo.m_sUnitID);

		// cul for unitInfo
		float result = 0;
		
		// The loop runs from 1 to the number of BaseStatType values, and each base stat converts
		// into the ability through PublicUtil.GetStatToAbility.
		if (oneAll_twoOnlyUnit_threeAdditional == 1 || oneAll_twoOnlyUnit_threeAdditional == 2)
		{
			var BaseStatLength = Enum.GetValues(typeof(BaseStatType)).Length;
			for (int i = 1; i <= BaseStatLength; i++)
			{
				// For Attack, only the unit's SpecialStat contributes; the other base stats are
				// skipped.
				if (type == AbilityType.Attack && i != cfg.SpecialStat) { continue; }

				float val = ConfigMgrHelper.GetUnitBaseStat(unitInfo, (BaseStatType)i, null, true);
				result += val * PublicUtil.GetStatToAbility((BaseStatType)i, type);
			}
		}

		if (oneAll_twoOnlyUnit_threeAdditional == 1 || oneAll_twoOnlyUnit_threeAdditional == 3)
		{
			// cul for equips
			LJAttrTypeEnum lJAttrTypeEnum = type.ToAttrType();
			float EquipLvRatio = 1f;
			float refineRatio = 1f;
			List<EquipAttrCfg> blongEquiAttrs = null;
			float blongEquipResult = 0f;
			// Each matching equip attribute is scaled by the level ratio plus the refine ratio of
			// that item; for example, 40 × (1.0 + 0.5) adds 60.
			foreach (var item in equipsInfo)
			{
				blongEquiAttrs = GetAttrByEquipId(item.EquipID);
				EquipLvRatio = ConfigMgr.getInstance().getByEntry<FastBuf.EquipLevel_config>(item.Level).Ratio;
				refineRatio = ConfigMgr.getInstance().getByEntry<FastBuf.Refine_config>(item.Quality).Ratio;
				foreach (var attr in blongEquiAttrs)
				{
					if (attr.AttrKey == (int)lJAttrTypeEnum)
					{
						blongEquipResult += attr.AttrValue * (EquipLvRatio + refineRatio);
					}
				}
			}
			
			result += blongEquipResult;

			float starLvRatio = 1f;
			float breakRatio = 1f;
			List<AttrData> addEquiAttrs = null;
			float addEquipResult = 0f;

			ArrayList Datas = ConfigMgr.getInstance().getList<FastBuf.StarImage_config>();
			Dictionary<int, Dictionary<int, List<StarImage_config>>> dicAllStarInfo
				= new Dictionary<int, Dictionary<int, List<StarImage_config>>>();

			// Groups every star image config by StarType and then by StarLineType, so the loop
			// below can fetch one line's images directly.
			foreach (FastBuf.StarImage_config item in Datas)
			{
				if (dicAllStarInfo.ContainsKey(item.StarType))
				{
					if (dicAllStarInfo[item.StarType].ContainsKey(item.StarLineType))
					{
						dicAllStarInfo[item.StarType][item.StarLineType].Add(item);
					}
					else
					{
						List<StarImage_config> lstTmp = new List<FastBuf.StarImage_config>();
						lstTmp.Add(item);
						dicAllStarInfo[item.StarType].Add(item.StarLineType, lstTmp);
					}
				}
				else
				{
					Dictionary<int, List<StarImage_config>> dicTmp = new Dictionary<int, List<StarImage_config>>();

					List<StarImage_config> lstTmp = new List<FastBuf.StarImage_config>();
					lstTmp.Add(item);

					dicTmp.Add(item.StarLineType, lstTmp);
					dicAllStarInfo.Add(item.StarType, dicTmp);
				}
			}


			// Each star line adds its break bonus once breakValue reaches 100, plus every image up
			// to the current star ID.
			foreach (var item in StarsInfos)
			{
				if (item.breakValue >= 100)
				{
					StartImageBreak_config starimageBreak = ConfigMgr.getInstance().getByEntry<StartImageBreak_config>(item.starLineType);
					Dictionary<LJAttrTypeEnum, float> fetterStatVal = LJStringToAttr.ToAttr(starimageBreak.AddStat, 1f);
					foreach (var attr in fetterStatVal)
					{
						if (attr.Key == lJAttrTypeEnum)
						{
							addEquipResult += attr.Value;
						}
					}
				}
				// Only StarType 1 is read, and every line in StarsInfos must have images under it,
				// or the indexer throws.
				foreach (var starimage in dicAllStarInfo[1][item.starLineType])
				{
					if (starimage.StarID <= item.id)
					{
						Dictionary<LJAttrTypeEnum, float> fetterStatVal = LJStringToAttr.ToAttr(starimage.AddStat, 1f);
						foreach (var attr in fetterStatVal)
						{
							if (attr.Key == lJAttrTypeEnum)
							{
								addEquipResult += attr.Value;
							}
						}
					}
				}
			}

			result += addEquipResult;

			// personal equip
			PersonalEquip personalEquip = jAccountInfo.m_jExclusiveBag.GetUnitPersonalEquip((short)unitInfo.m_sUnitID);
			FastBuf.PerEquipEnhance_config enhanceCfg = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquipEnhance_config>(unitInfo.PersonalEquipControlLv);
			float personalEquipResult = 0f;
			if (personalEquip != null)
			{
				foreach (PersonalEquipAttr attr in personalEquip.Attrs)
				{
					if ((int)lJAttrTypeEnum == attr.id)
					{
						personalEquipResult += attr.value * enhanceCfg.EnhanceRatio;
					}
				}
			}
			result += personalEquipResult;

			// gems
			float gemResult = 0f;
			// Adds the matching properties of every gem equipped on the unit; empty gem slots are
			// null and are skipped.
			Dictionary<short, UnitEquipItem> unitEquips = null;
			if (jNewUnitEquipItem.AllUnitEquipedItems.TryGetValue((short)unitInfo.m_sUnitID, out unitEquips))
			{
				foreach (var gem in unitEquips)
				{
					if (gem.Value != null)
					{
						Dictionary<LJAttrTypeEnum, float> gemProps = ConfigMgrHelper.GetGemsAllProperty(gem.Value);
						foreach (var prop in gemProps)
						{
							if (prop.Key == lJAttrTypeEnum)
							{
								gemResult += prop.Value;
							}
						}
					}
				}
			}
			result += gemResult;

			// Percentage bonuses from relationships are applied to the total accumulated so far,
			// so in mode 1 they also scale the base stats.
			result += RelationshipAddtional(unitInfo, type, result);
		}

		// The HP multiplier is applied last, after all additions, and in every mode.
		if(type == AbilityType.MaxHP)
		{
			result *= PublicUtil.GetUnitHPRate(cfg, ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp));
		}
		return (int)Math.Ceiling(result);
	}

	/// <summary>
	/// Returns the extra amount from the unit's relationship bonds. It is nonzero only when the
	/// unit has relationship info, the bond's partner hero is owned, and a bond above stage 0
	/// targets this attribute.
	/// </summary>
	private static float RelationshipAddtional(JUnitInfo junit, AbilityType abtype, float abval)
	{
		JRelationshipInfo LOVEInfo = JHeroRelationship.getInstance().GetUnitRelationshipInfo((short)junit.m_sUnitID);
		if (LOVEInfo == null) { return 0; }
		float resultValue = 0;
		JUnitInfo heroInfo = GetUnitInfoByID((short)LOVEInfo.heroId);
		if (heroInfo != null && (short)heroInfo.m_sUnitID > 0)
		{
			foreach (var fetteridx in LOVEInfo.dictRelationship.Keys)
			{
				int level = 0;
				LOVEInfo.dictRelationship.TryGetValue(fetteridx, out level);

				Fetters_config tFetters = ConfigMgr.getInstance().getByEntry<Fetters_config>(fetteridx);
				if (tFetters == null) continue;

				string[] startiers = { tFetters.Star1,tFetters.Star2,tFetters.Star3,tFetters.Star4,tFetters.Star5 };

				if (LOVEInfo.dictRelationship[fetteridx] > 0)
				{
					// The bond stage selects Star1 to Star5, where stage 1 uses Star1. Each tier
					// is "attribute|mode|value".
					string[] statinfo = startiers[LOVEInfo.dictRelationship[fetteridx] - 1].Split('|');
					int stattype = 0;
					int reloadtype = 1;
					float statetmp = 0;

					int.TryParse(statinfo[0], out stattype);
					int.TryParse(statinfo[1], out reloadtype);
					float.TryParse(statinfo[2], out statetmp);

					LJAttrTypeEnum eBaseTpye = abtype.ToAttrType();
					if ((int)eBaseTpye != stattype) continue;

					// Mode 1 adds a share of the current total, so a value of 0.1 on 1000 adds
					// 100; mode 0 adds the value itself; other modes add nothing.
					if (reloadtype == 1)//증가
					{
						resultValue += (abval * statetmp);
					}
					else if(reloadtype == 0)//고정
					{
						resultValue += statetmp;
					}
				}
			}
		}
		return resultValue;
	}

	// split style suge|280_str|62_dex|27_wis|105_maxhp_6083_atk|265
	public static List<AttrData> SplitAttr(string attrStr)
	{
		// Two-part entries show the raw value. Three-part entries with mode 1 show value × 100
		// with "%", so "12|1|0.15" shows 15%.
		List<AttrData> attrDataList = new List<AttrData>();

		string[] arrResult = attrStr.Split('_');

		foreach (var attrParams in arrResult)
		{
			AttrData attr = new AttrData();
			string[] tmp = attrParams.Split('|');

			if (tmp.Length == 2)
			{
				attr.Name = GetAttrName(short.Parse(tmp[0]));
				attr.Attr = tmp[1];
			}
			//1是百分比，0固定值
			else if (tmp.Length == 3)
			{
				attr.Name = GetAttrName(short.Parse(tmp[0]));
                if (int.Parse(tmp[1]) == 1)
				{
					attr.Attr = ((float)(float.Parse(tmp[2]) * 100)) + "%";
				}
				else
				{
					attr.Attr = tmp[2];
				}
			}

			attrDataList.Add(attr);
		}

		return attrDataList;
	}

	/// <summary>
	/// Same format as SplitAttr, but the value is stored as an integer: percentages are multiplied
	/// by 100 and rounded, so "3|1|0.15" gives 15, and plain values are parsed as they are.
	/// </summary>
	public static List<StarAttrData> SplitStarAttr(string attrStr)
	{
		List<StarAttrData> attrDataList = new List<StarAttrData>();

		string[] arrResult = attrStr.Split('_');

		foreach (var attrParams in arrResult)
		{
			StarAttrData attr = new StarAttrData();
			string[] tmp = attrParams.Split('|');

			if (tmp.Length == 2)
			{
				attr.AttrKey = int.Parse(tmp[0]);
				attr.Attr    = int.Parse(tmp[1]);
			}
			//1是百分比，0固定值
			else if (tmp.Length == 3)
			{
				attr.AttrKey = int.Parse(tmp[0]);
				if (int.Parse(tmp[1]) == 1)
				{
					attr.Attr = Mathf.RoundToInt(float.Parse(tmp[2]) * 100);
				}
				else
				{
					attr.Attr = int.Parse(tmp[2]);
				}
			}

			attrDataList.Add(attr);
		}

		return attrDataList;
	}

	/// <summary>
	/// Weighs each attribute by the AbilityRatio of its PerEquipGS row and sums the results; a
	/// ratio of 2 on a value of 30 gives 60. Attributes with no row are ignored.
	/// </summary>
	public static float CalAddPower(Dictionary<LJAttrTypeEnum, float> base_attr)
	{
		float sum_score = 0;
		foreach (var iter in base_attr)
		{
			PerEquipGS_config tPerEquipGSConfig = ConfigMgr.getInstance().getByEntry<PerEquipGS_config>((int)iter.Key);
			if (tPerEquipGSConfig != null)
			{
				sum_score += tPerEquipGSConfig.AbilityRatio * iter.Value;
			}
		}
		return sum_score;
	}

	/// <summary>
	/// Same weighting as above for integer attribute IDs and values.
	/// </summary>
	public static float CalAddPower(Dictionary<int, int> base_attr)
	{
		float sum_score = 0;
		foreach (var iter in base_attr)
		{
			PerEquipGS_config tPerEquipGSConfig = ConfigMgr.getInstance().getByEntry<PerEquipGS_config>(iter.Key);
			if (tPerEquipGSConfig != null)
			{
				sum_score += tPerEquipGSConfig.AbilityRatio * iter.Value;
			}
		}
		return sum_score;
	}

	/// <summary>
	/// Same weighting as above for short attribute IDs and float values.
	/// </summary>
	public static float CalAddPower(Dictionary<short, float> base_attr)
	{
		float sum_score = 0;
		foreach (var iter in base_attr)
		{
			PerEquipGS_config tPerEquipGSConfig = ConfigMgr.getInstance().getByEntry<PerEquipGS_config>(iter.Key);
			if (tPerEquipGSConfig != null)
			{
				sum_score +=  tPerEquipGSConfig.AbilityRatio * iter.Value;
			}
		}
		return sum_score;
	}

	public static short ApplicationVersion { get { return FastVersion.GetVersion(); } }

	/// <summary>
	/// Maps a source shader name to a replacement shader for each render effect. All five stay null
	/// until InitReplacer builds them.
	/// </summary>
	private static Dictionary<string, Shader> dicReplacerClone;
	private static Dictionary<string, Shader> dicReplacerDistortion;
	private static Dictionary<string, Shader> dicReplacerDissolve;
	private static Dictionary<string, Shader> dicReplacerSolid;
	private static Dictionary<string, Shader> dicReplacerChess;

	public static Dictionary<string, Shader> DicReplacerChess { get { return dicReplacerChess; } }
	public static Dictionary<string, Shader> DicReplacerSolid { get { return dicReplacerSolid; } }
	public static Dictionary<string, Shader> DicReplacerDissolve { get { return dicReplacerDissolve; } }
	public static Dictionary<string, Shader> DicReplacerDistortion { get { return dicReplacerDistortion; } }
	public static Dictionary<string, Shader> DicReplacerClone { get { return dicReplacerClone; } }

    public static bool MustSetResolution { get { return mustSetResolution; } set { mustSetResolution = value; } }

	// 전투 품질, 2 - 정상, 1 - 무조건 낮춤, 0 - 없음
	public static int QualityOfBattle { get { return qualityOfBattle; } set { qualityOfBattle = value; } }
	// 그림자 품질, 3 - 캐릭터+UI+지면, 2 - 캐릭터+UI, 1 - 캐릭터만, 0 - 없음
	public static int QualityOfShadow { get { return qualityOfShadow; } set { qualityOfShadow = value; } }
	// 이전 그림자 품질
	public static int CachedQualityOfShadow { get { return cachedQualityOfShadow; } set { cachedQualityOfShadow = value; } }
	// 파티클 출력 상태
	public static bool OpenParticle { get { return openParticle; } set { openParticle = value; } }
	// 노트4 여부 판단
	public static bool IsNeedNoticeNote4Warning { get { return Info.isNeedNoticeNote4Warning; } set { Info.isNeedNoticeNote4Warning = value; } }
	public static bool IsNote4Device { get { return isNote4Device; } set { isNote4Device = value; } }


	public static int WidthScreen { get { return widthScreen; } set { widthScreen = value; } }
	public static int HeightScreen { get { return heightScreen; } set { heightScreen = value; } }

	// UI 비율 계산
	public static float SCR2UI { get { return 1.0f / UI2SCR; } set { scr2UI = value; } }
	/// <summary>
	/// Scale from UI units to screen pixels; for example, a width of 1280 over a UI width of 1136
	/// gives about 1.127, and SCR2UI reads back about 0.887.
	/// </summary>
	public static float UI2SCR { get { return WidthScreen / UIWidth; } }

	/// <summary>
	/// Reference aspect ratios: about 1.778, exactly 1.6, and about 1.333.
	/// </summary>
	public static readonly float RATIO1609 = 1920f / 1080f;
	public static readonly float RATIO1610 = 1152f / 720f;
	public static readonly float RATIO0403 = 1024f / 768f;

	/// <summary>
	/// Reads the width of the page manager's root RectTransform; a width of zero or less falls back
	/// to 1136. The last value read is kept in uiWidth. PageMgr.obj must exist.
	/// </summary>
	public static float UIWidth { 
        get 
        {
            if (PageMgr.obj.transform != null) 
            {
                RectTransform rectTrans = (RectTransform)PageMgr.obj.transform;
                uiWidth = rectTrans.rect.width > 0 ? rectTrans.rect.width : 1136.0f;
            }
            return uiWidth; 
        } 
    }

	/// <summary>
	/// Current aspect ratio from the live screen size; for example, 1920 × 1080 gives about 1.778.
	/// </summary>
	public static float RatioScreen
	{
		get { return (float)Screen.width / (float)Screen.height; }
	}

	public static int WidthScreenOriginal { get { return widthScreenOriginal; } set { widthScreenOriginal = value; } }
	public static int HeightScreenOriginal { get { return heightScreenOriginal; } set { heightScreenOriginal = value; } }

	public static int VolPack{get { return volPack; }}
	public static bool IsDebugLog { get { return isDebugLog; } }
	public static string PackPathURL { get { return packPathURL; } }
	public static string PatchListURL { get { return patchListURL; } }
	public static string WebLinkURL { get { return webLinkURL; } }

	public static int RecommendServerID { get { return recommendServerID; } set { recommendServerID = value; } }

	public static Dictionary<int, ServerInfo> DictServers { get { return _dictServers; } }

	/// <summary>
	/// Runs once per process. It sets sleep, rotation and background options, records the original
	/// size, chooses low or high quality from the option and device memory, and scales the
	/// resolution so the shorter side is no larger than 480 or 720.
	/// </summary>
	public static void InitScreen()
	{
		if (initScreen == true)
			return;

		initScreen = true;

		// Running in the background is enabled only inside the editor, and the screen is never
		// allowed to sleep.
		Application.runInBackground = Application.isEditor;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;

		Screen.orientation = ScreenOrientation.AutoRotation;

		widthScreenOriginal = Screen.width;
		heightScreenOriginal = Screen.height;

		GameDebug.Log("Detected Screen(" + Screen.width + "x" + Screen.height + ")");
		GameDebug.Log("System Memory : " + SystemInfo.systemMemorySize + "MB");

		// Taking the larger and smaller sides makes the scaling the same whether the device
		// reports itself as portrait or landscape.
		int nBigger = (Screen.height > Screen.width) ? Screen.height : Screen.width;
		int nSmaller = (Screen.height < Screen.width) ? Screen.height : Screen.width;

		bool isLow = false;

		int optionQuality = Info.optionInfo.Get(JOptionInfo.EOptionType.Quality);

		// Option 1 chooses automatically: low on 1024 MB or less of memory with a short side of
		// 720 or less, except on a virtual device. Option 2 forces high and option 3 forces low.
		// Any other value leaves high.
		if (optionQuality == 1)
		{
			if (CheckVirtualDevice()) { isLow = false; }
			else if (SystemInfo.systemMemorySize <= 1024 && nSmaller <= 720) { isLow = true; }

		}
		else if (optionQuality == 2)
		{
			isLow = false;
		}
		else if (optionQuality == 3)
		{
			isLow = true;
		}

		// The short side is capped at 480 in low quality and 720 in high quality.
		int nBestHeight = (isLow == true) ? 480 : 720;

		QualitySettings.SetQualityLevel((isLow == true) ? (int)QualitySetting.eLow : (int)QualitySetting.eHigh, false);

		// Downscales only, keeping the aspect: 2560 × 1440 in high quality becomes 1280 × 720.
		// Screens already at or below the cap keep their size.
		if (nSmaller > nBestHeight)
		{
			Info.WidthScreen = Mathf.RoundToInt((float)nBigger / (float)nSmaller * nBestHeight);
			Info.HeightScreen = nBestHeight;

			GameDebug.Log("Final Resolution : " + Info.WidthScreen + "X" + Info.HeightScreen + " " + isLow);

			Screen.SetResolution(Info.WidthScreen, Info.HeightScreen, true);
		}

		string strDeviceModel = SystemInfo.deviceModel;
		// Devices whose model string contains either model code are flagged, and the warning is
		// needed unless the "stop_notice_note4" preference is nonzero.
		if (strDeviceModel.Contains("-N910") == true || strDeviceModel.Contains("-N916") == true)
		{
			isNote4Device = true;

			isNeedNoticeNote4Warning = UnityEngine.PlayerPrefs.GetInt("stop_notice_note4", 0) == 0;
		}
	}

	/// <summary>
	/// Runs once per process. For each effect it maps the same four source shader names to
	/// replacements loaded through Bundle.single.LoadShader. The one-time guard also protects
	/// Dictionary.Add, which throws on a repeated key.
	/// </summary>
	public static void InitReplacer()
	{
		if (initReplacer == true)
			return;

		initReplacer = true;

		dicReplacerDissolve = new Dictionary<string, Shader>();
		dicReplacerClone = new Dictionary<string, Shader>();
		dicReplacerDistortion = new Dictionary<string, Shader>();
		dicReplacerSolid = new Dictionary<string, Shader>();
		dicReplacerChess = new Dictionary<string, Shader>();

		dicReplacerDissolve.Add("JCR/MobileDiffuse", Bundle.single.LoadShader("MobileDissolveDiffuse", "CBG/Dissolve/Mobile/MobileDissolveDiffuse"));
		dicReplacerDissolve.Add("JCR/MobileSpecular", Bundle.single.LoadShader("MobileDissolveSpecular", "CBG/Dissolve/Mobile/MobileDissolveSpecular"));
		dicReplacerDissolve.Add("JCR/MobileAlphaTestDiffuse", Bundle.single.LoadShader("MobileDissolveAlphaCutoutDiffuse", "CBG/Dissolve/Mobile/MobileDissolveAlphaCutoutDiffuse"));
		dicReplacerDissolve.Add("JCR/MobileNormalSpecular", Bundle.single.LoadShader("MobileDissolveNormalDiffuse", "CBG/Dissolve/Mobile/MobileDissolveNormalDiffuse"));

		dicReplacerClone.Add("JCR/MobileDiffuse", Bundle.single.LoadShader("JCR-Clone", "JCR/Clone"));
		dicReplacerClone.Add("JCR/MobileSpecular", Bundle.single.LoadShader("JCR-Clone", "JCR/Clone"));
		dicReplacerClone.Add("JCR/MobileAlphaTestDiffuse", Bundle.single.LoadShader("JCR-CloneAlphaTest", "JCR/CloneAlphaTest"));
		dicReplacerClone.Add("JCR/MobileNormalSpecular", Bundle.single.LoadShader("JCR-Clone", "JCR/Clone"));

		dicReplacerDistortion.Add("JCR/MobileDiffuse", Bundle.single.LoadShader("JCR-Distortion", "JCR/Distortion"));
		dicReplacerDistortion.Add("JCR/MobileSpecular", Bundle.single.LoadShader("JCR-Distortion", "JCR/Distortion"));
		dicReplacerDistortion.Add("JCR/MobileAlphaTestDiffuse", Bundle.single.LoadShader("JCR-Distortion", "JCR/Distortion"));
		dicReplacerDistortion.Add("JCR/MobileNormalSpecular", Bundle.single.LoadShader("JCR-Distortion", "JCR/Distortion"));

		dicReplacerSolid.Add("JCR/MobileDiffuse", Bundle.single.LoadShader("JCR-MobileSolid", "JCR/MobileSolid"));
		dicReplacerSolid.Add("JCR/MobileSpecular", Bundle.single.LoadShader("JCR-MobileSolid", "JCR/MobileSolid"));
		dicReplacerSolid.Add("JCR/MobileAlphaTestDiffuse", Bundle.single.LoadShader("JCR-MobileSolidAlphaTest", "JCR/MobileSolidAlphaTest"));
		dicReplacerSolid.Add("JCR/MobileNormalSpecular", Bundle.single.LoadShader("JCR-MobileSolid", "JCR/MobileSolid"));

		dicReplacerChess.Add("JCR/MobileDiffuse", Bundle.single.LoadShader("JCR-MobileChessSpecular", "JCR/MobileChessSpecular"));
		dicReplacerChess.Add("JCR/MobileSpecular", Bundle.single.LoadShader("JCR-MobileChessSpecular", "JCR/MobileChessSpecular"));
		dicReplacerChess.Add("JCR/MobileAlphaTestDiffuse", Bundle.single.LoadShader("JCR-MobileChessAlphaTest", "JCR/MobileChessAlphaTest"));
		dicReplacerChess.Add("JCR/MobileNormalSpecular", Bundle.single.LoadShader("JCR-MobileChessNormal", "JCR/MobileChessNormal"));
	}

	public static void InitHockeyApp()
	{
		if (initHockeyApp == true)
			return;

		initHockeyApp = true;
	}
	
	public static string GetVersionString()
	{
		return FastVersion.GetStrVersion();
	}

	/// <summary>
	/// Reads "server_config.txt" from the streaming assets folder. The BUILD section supplies the
	/// server list URL, pack volume (default 0), debug logging (default false), game ID, test flag
	/// (default true) and channel; the BUNDLE section supplies the patch list URL. The channel is
	/// copied into strChannelId. It always returns true.
	/// </summary>
	public static bool InitFromLocalSetting()
	{
        string str = "server_config.txt";
        string psrc = System.IO.Path.Combine(Application.streamingAssetsPath, str);
        IniParser selectedFile = new IniParser(psrc, true);
        ServerListURL = selectedFile.GetSetting("BUILD", "SERVER");
		volPack = selectedFile.GetSettingInt("BUILD", "VOLPACK", 0);
		isDebugLog = selectedFile.GetSettingBool("BUILD", "DEBUGLOG", false);
        PlatformDefine.Instance.GameId = selectedFile.GetSetting("BUILD", "GAMEID");
        PlatformDefine.Instance.IsChuShouTest = selectedFile.GetSettingBool("BUILD", "ISCHUSHOUTEST", true);
        // 채널 정보 읽어 설정
        PlatformDefine.Instance.Channel = selectedFile.GetSetting("BUILD", "CHANNEL");
        strChannelId = PlatformDefine.Instance.Channel;

        patchListURL = selectedFile.GetSetting("BUNDLE", "PATCHURL");

        return true;
    }

    /// <summary>
    /// Reads URLs from dictGameUrls, so they must have been stored with AddGameUrlByKey beforehand;
    /// missing keys leave empty strings.
    /// </summary>
    public static void InitAfterServerList()
    {
        // 서버 리스트에서 로딩할 것들
        packPathURL = GetGameUrlByKey(Info.GConfigUrl);
        webLinkURL = GetGameUrlByKey(Info.GUpdateUrl);
        ResUpdateTool.PatchConfigURL = GetGameUrlByKey(Info.GPatchUrl);
    }

    /// <summary>
    /// Anything other than exactly "0" counts as an auth server, including a missing key, because a
    /// missing key returns an empty string.
    /// </summary>
    public static bool IsAuthServer()
    {
        return GetGameUrlByKey(GIsAuth) != "0";
    }

	public static bool isHideVip()
	{
		return true;
	}

    public static bool IsChinaJoyVersion()
    {
        return false;
    }

	/// <summary>
	/// Replaces an existing URL for the key or adds a new one.
	/// </summary>
	public static void AddGameUrlByKey(string strKey, string url)
	{
		if (dictGameUrls.ContainsKey(strKey) == true)
		{
			dictGameUrls[strKey] = url;
		}
		else
		{
			dictGameUrls.Add(strKey, url);
		}
	}

	/// <summary>
	/// Returns an empty string for unknown keys.
	/// </summary>
	public static string GetGameUrlByKey(string strKey)
	{
		if (dictGameUrls.ContainsKey(strKey) == true)
		{
			return dictGameUrls[strKey];
		}

		return string.Empty;
	}

	/// <summary>
	/// Empties the main server map, the auxiliary server lists and the ordered ID list together, so
	/// the three stay consistent.
	/// </summary>
	public static void ClearServerInfo()
	{
		_dictServers.Clear();
		_dictOtherServers.Clear();
		listServers.Clear();
	}

	/// <summary>
	/// Servers in the Void state are rejected with a log. Duplicate IDs are ignored and the first
	/// record is kept, and listServers keeps the order in which servers were added.
	/// </summary>
	public static void AddServerInfo(ServerInfo server)
	{
		if (server.State == ServerState.Void)
		{
			GameDebug.LogError("Could not add a nonsense server! ");
			return;
		}

		if (listServers.Contains(server.ID))
			return;

		_dictServers.Add(server.ID, server);
		listServers.Add(server.ID);
	}

	/// <summary>
	/// Returns null for an unknown server ID.
	/// </summary>
	public static ServerInfo GetServerInfoByID(int nID)
	{
		if (!_dictServers.ContainsKey(nID)) { return null; }
		return _dictServers[nID];
	}

	/// <summary>
	/// Returns the position in the order of addition, or -1 for an unknown ID.
	/// </summary>
	public static int GetServerIndexByID(int nID)
	{
		for (int i = 0, cnt = listServers.Count; i < cnt; ++i)
		{
			if (nID != listServers[i]) { continue; }
			return i;
		}
		return -1;
	}

	/// <summary>
	/// True when the graphics device name or vendor contains one of the emulator markers;
	/// InitScreen then skips the low-quality choice.
	/// </summary>
	public static bool CheckVirtualDevice()
	{
		string strDeviceName = SystemInfo.graphicsDeviceName.ToString();
		string strDeviceVendor = SystemInfo.graphicsDeviceVendor.ToString();
		if (strDeviceName.Contains("Emulator")) return true;
		if (strDeviceVendor.Contains("Emulated")) return true;
		if (strDeviceName.Contains("BlueStack")) return true;
		if (strDeviceVendor.Contains("BlueStack")) return true;
		return false;
	}

	/// <summary>
	/// Replaces or adds the whole auxiliary list for a server ID.
	/// </summary>
	public static void SetOtherServerInfo(int serverID, List<OtherServerInfo> listInfo)
	{
		if (_dictOtherServers.ContainsKey(serverID))
		{
			_dictOtherServers[serverID] = listInfo;
		}
		else
		{
			_dictOtherServers.Add(serverID, listInfo);
		}
	}

	/// <summary>
	/// Indexes the list by ServerType; when the list has no entry at that index, or the server is
	/// unknown, the result is null.
	/// </summary>
	public static OtherServerInfo GetOtherServerInfoByID(int serverID, ServerType type)
	{
		List<OtherServerInfo> listInfo;
		if (_dictOtherServers.ContainsKey(serverID) && _dictOtherServers.TryGetValue(serverID, out listInfo) && listInfo.Count > (int)type)
		{
			return listInfo[(int)type];
		}
		return null;
	}

	/// <summary>
	/// An unknown server counts as closed, as does one in the NoService state.
	/// </summary>
	public static bool CheckCloseServer(int nID)
	{
		ServerInfo info = GetServerInfoByID(nID);
		if (info != null)
		{
			return ServerState.NoService == info.State;
		}
		return true;
	}

	/// <summary>
	/// Keys into dictGameUrls for values loaded from the server list.
	/// </summary>
	public static readonly string GGameID = "GameId";
	public static readonly string GGameName = "GameName";
	public static readonly string GPatchUrl = "PatchUrl";
	public static readonly string GUpdateUrl = "UpdateUrl";
	public static readonly string GShareUrl = "ShareUrl";
	public static readonly string GIsAuth = "IsAuth";
	public static readonly string GPlayerInfoUrl = "PlayerInfoUrl";
	public static readonly string GChatUrl = "ChatUrl";
	public static readonly string GCommunityUrl = "CommunityUrl";
	public static readonly string GNoticeUrl = "NoticeUrl";
	public static readonly string GConfigUrl = "ConfigUrl";
	public static readonly string GServerInfoUrl = "ServerInfoUrl";
	public static readonly string GServerMaxIndex = "ServerMaxIndex";

	public static readonly string[] PACKAGEHOME = new string[] { "PackText", "PackEffect" };
	public static readonly string[] PACKAGENAMES = new string[] { "PackAnimation", "PackMusic", "PackSound", "PackText", "PackEffect", "PackTexture", "PackUI", "PackUnit", "PackCoroutine" };
	public static readonly string[] PACKAGENAMES_NEW = new string[] { "PackCoroutine" };
	public static readonly string[] PACKAGELAUNCHER = new string[] { "BundleAnimation", "BundleMusic", "BundleSound", "BundleTexture", "BundleUI", "BundleUnit" };
	public static readonly Color RimUnitHome = new Color32(199, 188, 167, 0);
	public static readonly Color RimUnitEditor = new Color32(132, 152, 186, 0);

	private static int heightBest = 720;
    /// <summary>
    /// Screen size captured when the type is initialised; InitScreen overwrites both values with
    /// the live size.
    /// </summary>
    private static int widthScreenOriginal = Screen.width;
    private static int heightScreenOriginal = Screen.height;

    private static bool mustSetResolution = false;
	private static bool isNeedNoticeNote4Warning = false;
    private static float ui2SCR = 1.0f;
    private static float uiWidth = 1136.0f;
    private static float scr2UI = 1.0f;
	private static int heightScreen = Screen.height;
	private static int widthScreen = Screen.width;
    private static int qualityOfShadow = 2;
    private static int cachedQualityOfShadow = 2;
    private static int qualityOfBattle = 2;
    private static bool openParticle = true;
    private static bool isNote4Device = false;

	private static bool initReplacer = false;
	private static bool initScreen = false;
	private static bool initHockeyApp = false;

	private static int volPack = 0;
	private static bool isDebugLog = false;
	private static string packPathURL = string.Empty;
	private static string patchListURL = string.Empty;
	private static string webLinkURL = string.Empty;
	private static int recommendServerID = 1;

	//서버 리스트 파일로 부터 읽어올 정보
	private static Dictionary<string, string> dictGameUrls = new Dictionary<string, string>();
	/// <summary>
	/// Server records by ID; listServers holds the same IDs in the order they were added.
	/// </summary>
	private static Dictionary<int, ServerInfo> _dictServers = new Dictionary<int, ServerInfo>();
	public static List<int> listServers = new List<int>();

	//다른 체험 서버 리스트
	public static Dictionary<int, List<OtherServerInfo>> _dictOtherServers = new Dictionary<int, List<OtherServerInfo>>();

	//인증서버에서 가져올 정보
	public static List<ServerRoleInfo> listServerRecord = new List<ServerRoleInfo>();

	/// <summary>
	/// Selected server ID, sent by RecordLoginServer and part of its signature.
	/// </summary>
	public static int _nSelectServerID = 1;

    /// <summary>
    /// Set by InitFromLocalSetting from the BUILD section's SERVER key.
    /// </summary>
    public static string ServerListURL = string.Empty;

	// Some
	public static string abyssDunName = "FieldAbyss";
	public static byte abyssResetCnt = 0;
	public static string arenaDunName = "FieldArena";
	public static Dictionary<bool, byte> arenaResult = new Dictionary<bool, byte>();
	public static bool bActivityHadRewardToGet = false;
	public static ArenaStart_ACK arenaBattleData = null;
	public static int nStrongestTeamWarPower = 0;
	public static bool bAccountEventRead = false;
	public static bool bAccrueConnectAchieve = false;
	public static bool bAccrueConnectOpen = false;
	public static bool bCarnivalAchieve = false;
	public static bool bCarnivalOpen = false;
	public static bool bEventAchieve = false;
	public static bool bShowDailyQuest = false;
	public static bool bShowPieceInven = false;
	public static byte byCurArenaRound = 1;
	public static byte byHelpContent = 0;
	public static EDunType curAdvDunType = EDunType.eDunNomal;
	public static int curArenaTopRank = 0;
	public static int curChapterStar = 0;
	public static JLabyrinthBattle curLbyBattle = new JLabyrinthBattle();
	public static short curSelectedDunID = -1;
	public static int m_nCurSelectedType = 0;
	public static short curSelectedExpID = -1;
	public static short curSelOnlyViewUnitID = -1;
	public static long curSelPosionUID = -1;
	public static short curSelViewComposeItemID = -1;
	public static byte curSelViewEquipItemIdx = 0;
	public static long curSelViewUnitUID = -1;
	public static PartyType curPartyType = PartyType.Abyss;
	public static Dictionary<long, float> dictAbyssRemainHP = new Dictionary<long, float>();
	public static Dictionary<int, JHelperUnitInfo> dictHelperUnit = new Dictionary<int, JHelperUnitInfo>();
	public static Dictionary<byte, JAbyssInfo> dictOtherAbyssInfo = new Dictionary<byte, JAbyssInfo>();
	public static Dictionary<long, float> dictUnitHPRatio = new Dictionary<long, float>();
	public static JGuildWarManager GuildWarManager = new JGuildWarManager();
	public static JGWarPVPUserInfo guildwarPVPEnemyInfo = new JGWarPVPUserInfo();
	public static JArenaTeamInfo guildwarTeamInfo = new JArenaTeamInfo();
	public static bool isBotPVP = false;
	public static bool isFromGain = false;
	public static bool isGetRewardDaily = false;
	public static bool isGetRewardQuest = false;
	public static bool isLbyFloorClear = false;
	public static bool isStartGuildWar = false;
	public static JAbyssInfo jAbyssInfo = null;
	public static JArenaOtherInfo jArenaEnemyInfo = null;
    public static bool bFirstRequestGuildInfo = false;
	public static JHelperUnitInfo jHelperUnit = new JHelperUnitInfo();
	public static byte lenusBuyPlayCnt = 0;
	public static string lenusDunName = "FieldLenus";
	public static JPVPUserInfo lenusSelfInfo = new JPVPUserInfo();
	public static JPVPUserInfo lenusMachingInfo = new JPVPUserInfo();
	public static JLenusMyRankInfo lenusMyRankInfo = new JLenusMyRankInfo();
	public static long PKInviteAccountUID = -1;
	/// <summary>
	/// Stored play count; LenusPlayRemain adds time-based recovery on top of it when read.
	/// </summary>
	private static short lenusPlayRemain = 0;
	public static int friendCount = 0;
	public static string combatDunName = "FieldLenus";
	public static float battleStartTime = 0;
	public static List<LJHeroRecruitInfo> unitExploreList = new List<LJHeroRecruitInfo>();
	public static DunAutoFightStatus dunAutoFightStatus = new DunAutoFightStatus();
	public static int iGoDup = -1;
	public static Vector3 JustWillTriggerCBPos = new Vector3(0f, 0f, 0f);
	public static JArenaTeamInfo lenusTeamInfo = new JArenaTeamInfo();
	public static JArenaTeamInfo arenaJpqxTeamInfo = new JArenaTeamInfo();
	public static JRandomLoadingTip LoadingTip = new JRandomLoadingTip();
	public static string mineRobDunName = "FieldMineRob";
	public static string mineRobEnemyNick = string.Empty;
	public static byte mineRobEnemyType = 0;
	public static LJFightUnitInfos mineRobEnemyUnitList = new LJFightUnitInfos();
	public static LJFightUnitInfos mineSelfUnitList = new LJFightUnitInfos();
	public static string nameDungeon = "FieldCave";
	public static byte normalSweepVal = 10;
	public static PartyList partyList = new PartyList();
	public static int preArenaTopRank = 0;
	public static byte preLenusTopLeague = 0;
	public static int preLenusTopRank = 0;
	public static List<KeyValuePair<short, byte>> questCompList = new List<KeyValuePair<short, byte>>();
    public static string raidDunName = "FieldForestRaid";
    public static JArenaTeamInfo raidPartyInfo = new JArenaTeamInfo();
    public static List<short> listTeamRaidParty = new List<short>();
    public static List<short> listAdAParty = new List<short>();
	public static JBossUserInfo AdASelfInfo = null;
    public static List<JBossUserInfo> raidUsers = new List<JBossUserInfo>();
    // 공용보스전
    public static List<JBossUserInfo> teamRaidUsers = new List<JBossUserInfo>();
	public static Dictionary<int, List<JChatUserInfoBase>> dictTeamRaidHelperInfo = new Dictionary<int, List<JChatUserInfoBase>>();
	public static Dictionary<long, float> dictTeamRaidHelperInviteRecord = new Dictionary<long, float>();
	public static List<PKUserInfo> PKUsers = new List<PKUserInfo>();
	public static AdventureRooEnd_S2C adventureRooEndRet = null;
	public static Dictionary<int, BetCharFighting> CombatUsers = new Dictionary<int, BetCharFighting>();
	public static Dictionary<int, List<JUnitInfo>> tutorialBatttleDataDic = new Dictionary<int, List<JUnitInfo>>();
	public static List<short> listPKParty = new List<short>();
	public static int employRoomCount = 0;
	public static int rewardArenaTopRank = 0;
	public static short sNextStartDunID = -1;
	public static short sRestartDunID = -1;

	/// <summary>
	/// Below the "LenusPlay" maximum, one play is recovered per LenusRecoverTime seconds since
	/// LenusRecoverTime, up to that maximum. For example, 2 stored plays, a maximum of 5, 7200
	/// seconds elapsed and 3600 seconds per play give 4. The setter stores the raw value.
	/// </summary>
	public static short LenusPlayRemain
	{
		get
		{
			float fRemain = lenusPlayRemain;
			if (lenusPlayRemain < ConfigMgrHelper.GetOldStaticConfig("LenusPlay"))
			{
				int nRecovered = 0;
				nRecovered = (int)(TimeMgr.getInstance().ServerDateTime - LenusRecoverTime).TotalSeconds / StaticConfig.LenusRecoverTime;
				fRemain = lenusPlayRemain + nRecovered > ConfigMgrHelper.GetOldStaticConfig("LenusPlay") ? ConfigMgrHelper.GetOldStaticConfig("LenusPlay") : lenusPlayRemain + nRecovered;
			}
			return (short)fRemain;
		}
		set { lenusPlayRemain = value; }
	}

	public static Color ToggleTextColor(bool isOn)
	{
		return isOn ? new Color(0.94509804f, 1f, 0f) : new Color(0.4392157f, 0.44705883f, 0.6313726f);
	}

	/// <summary>
	/// Returns the first VIP step in config list order that allows resetting the arena cooldown, or
	/// the top VIP level when no step allows it.
	/// </summary>
	public static byte byVIPForInitArena
	{
		get
		{
			foreach (VIP_config cfgVip in ConfigMgrHelper.GetVipConfigList())
			{
				if (cfgVip.ArenaCooltimeInit) return (byte)cfgVip.VIPStep;
			}
			return ConfigMgrHelper.GetVipMaxVipLevel();
		}
	}

	/// <summary>
	/// Returns the first VIP step that allows buying skill points, or the top VIP level when none
	/// does.
	/// </summary>
	public static byte byVIPForSkillBuy
	{
		get
		{
			foreach (VIP_config cfgVip in ConfigMgrHelper.GetVipConfigList())
			{
				if (cfgVip.BuySkillPoint) return (byte)cfgVip.VIPStep;
			}
			return ConfigMgrHelper.GetVipMaxVipLevel();
		}
	}

	/// <summary>
	/// Returns the first VIP step that allows ten-times sweeps; unlike the two properties above, it
	/// falls back to 0.
	/// </summary>
	public static byte byVIPForTenSweep
	{
		get
		{
			byte byStep = 0;
			foreach (VIP_config cfgVip in ConfigMgrHelper.GetVipConfigList())
			{
				if (cfgVip.DunTenSweep)
				{
					byStep = (byte)cfgVip.VIPStep;
					break;
				}
			}
			return byStep;
		}
	}

	/// <summary>
	/// When no labyrinth is selected, the type is the fixed value 3; otherwise it comes from the
	/// selected labyrinth's config.
	/// </summary>
	public static ELbyType curLbyType
	{
		get { return labyrinthProg.isNotSelected ? (ELbyType)3 : (ELbyType)ConfigMgrHelper.GetType(labyrinthProg.lbyID); }
	}

	public static float fVIPAbyssRewardRate
	{
		// Reads the abyss reward rate of the account's VIP step; that step must have a config.
		get { return ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep).AbyssRewardRate; }
	}

	public static bool isAdvEliteItemEvent
	{
		get { return PageEventList.CheckEvent(EEvent.eEliteDunItemIncrease); }
	}

	public static bool isAdvEliteUnitEvent
	{
		get { return PageEventList.CheckEvent(EEvent.eEliteDunUnitIncrease); }
	}

	public static bool isAdvNorItemEvent
	{
		get { return PageEventList.CheckEvent(EEvent.eDunItemIncrease); }
	}

	public static bool isLbyNotSelected
	{
		get { return labyrinthProg.isNotSelected; }
	}

	/// <summary>
	/// Compares the league configs for the previous and current top rank; both lookups must return
	/// a config.
	/// </summary>
	public static bool IsLenusLeagueChanged
	{
		get
		{
			RewardLenus_config preLeague = ConfigMgrHelper.GetLenusLeague(preLenusTopLeague, preLenusTopRank);
			RewardLenus_config curLeague = ConfigMgrHelper.GetLenusLeague(lenusMyRankInfo.m_byTopLeague, lenusMyRankInfo.m_nTopRank);
			return preLeague.LenusID != curLeague.LenusID;
		}
	}

	private static float _lbyPlayTime_for_log = 0f;
	/// <summary>
	/// Each assignment logs the new and the previous elapsed time to three decimals.
	/// </summary>
	public static float lbyPlayTime_for_log
	{
		get
		{
			return _lbyPlayTime_for_log;
		}
		set
		{
			float prevVal = _lbyPlayTime_for_log;
			_lbyPlayTime_for_log = value;
			GameDebug.Log("<color=#ffffff>Maze Play elapsed: " + _lbyPlayTime_for_log.ToString("0.000") + "</color>( " + prevVal.ToString("0.000") + " )");
		}
	}

	// lenus
	private static float timeLenusOpen = 0f;
	/// <summary>
	/// The setter stores an absolute deadline of now plus the value plus 3 seconds, or 0 for values
	/// of 0 or less. The getter subtracts the whole seconds of now from the deadline rounded up:
	/// setting 60 at 100.2 gives 163.2, and at 110.5 it reads 164 - 110 = 54. After the deadline
	/// the value goes negative.
	/// </summary>
	public static int lenusRemainOpenSec
	{
		get { return timeLenusOpen != 0f ? Mathf.CeilToInt(timeLenusOpen) - (int)Time.realtimeSinceStartup : 0; }
		set { timeLenusOpen = value > 0 ? Time.realtimeSinceStartup + value + 3f : 0f; }
	}

	//pvp open  Raid
	private static float timeRaidOpen = 0f;
	/// <summary>
	/// Same deadline scheme as lenusRemainOpenSec.
	/// </summary>
	public static int raidRemainOpenSec
	{
		get { return timeRaidOpen != 0f ? Mathf.CeilToInt(timeRaidOpen) - (int)Time.realtimeSinceStartup : 0; }
		set { timeRaidOpen = value > 0 ? Time.realtimeSinceStartup + value + 3f : 0f; }
	}

	public static Dictionary<int, GuildMapInfo> dictGuildDunInfo = new Dictionary<int, GuildMapInfo>();
	public static GuildMapInfo jGuildDunInfo = null;
	public static Dictionary<long, GuildMapHeroInfo> dictGuildDunUnit = new Dictionary<long, GuildMapHeroInfo>();
	public static List<GuildMapTopInfo> listGuildDunTopInfo = new List<GuildMapTopInfo>();
	#region Consigned Sale
	public static List<LJConsignSaleItemInfo> listTokensOnSale = new List<LJConsignSaleItemInfo>();
	#endregion

	public static int TeamRoomUID = -1;
	public static bool StrengthToggle = false;
	public static int i_rankStart = 1;
	public static int i_selectUnitID = -1;
	public static long i_otherAccountid = -1;
	public static bool NewNetBattle = false;

	/// <summary>
	/// Only in elite mode, and only when the VIP step has a config, does it ask whether to buy a
	/// reset of the selected elite dungeon, showing the price and "used / max" resets. Confirming
	/// runs the finish_buy_elite_dun_init command.
	/// </summary>
	public static void BuyEliteDungeonInit()
	{
		VIP_config cfgVip = ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep);
		if (cfgVip == null) { return; }

		if (curAdvDunType != EDunType.eDunElite) { return; }

		byte byInitCount = GetDungeonInitCount(curSelectedDunID);
		byte byMaxCnt = (byte)cfgVip.BuyEliteDunCnt;

		string costStr = GetVIPRefreshPrice(ERefreshBuyType.eBuyEliteDunCnt, curSelectedDunID).ToString();
		string strText = STR.Get("UI0560", costStr, byInitCount.ToString() + " / " + byMaxCnt.ToString());

		// The message box is described as one command string with ','-separated fields and
		// '/'-joined button actions.
		PageMgr.obj.ExcuteCommand("+MsgBox,Title:UI0116,Text:" + strText + ",BtnYes:UI0003/finish_buy_elite_dun_init,BtnNo:UI0118");
	}

	/// <summary>
	/// True when the account's VIP step allows at least one arena play purchase.
	/// </summary>
	public static bool CanBuyArenaPlayCnt()
	{
		VIP_config cfgVip = ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep);
		if (cfgVip == null) { return false; }
		return cfgVip.BuyArenaPlayCnt > 0;
	}

	public static bool CanBuySkillPoint()
	{
		VIP_config cfgVip = ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep);
		if (cfgVip == null) { return false; }
		return cfgVip.BuySkillPoint == true;
	}

	public static bool CanDunTenSweep()
	{
		VIP_config cfgVip = ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep);
		if (cfgVip == null) { return false; }
		return cfgVip.DunTenSweep == true;
	}

	public static bool CanInitArenaCooldown()
	{
		VIP_config cfgVip = ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep);
		if (cfgVip == null) { return false; }
		return cfgVip.ArenaCooltimeInit == true;
	}

	/// <summary>
	/// Greys out a button hierarchy: the first Image found, which is the parent's own Image when it
	/// has one, gets a black button sprite, and every other Image and Text is tinted grey. Only the
	/// parent's own Button and ButtonEffect are disabled.
	/// </summary>
	public static void ChangeGray(Transform parent)
	{
		if (parent == null) { return; }

		Image[] imgs = parent.GetComponentsInChildren<Image>() as Image[];
		for (int i = 0; i < imgs.Length; ++i)
		{
			if (i == 0)
			{
				Image img = imgs[i] as Image;
				if (img) ContainerSys.TexContainer.single.SetSprite("BtnNorBlack", img);
			}
			else
			{
				imgs[i].color = new Color(0.5f, 0.5f, 0.5f);
			}
		}

		Text[] texts = parent.GetComponentsInChildren<Text>() as Text[];
		for (int i = 0; i < texts.Length; ++i)
		{
			texts[i].color = new Color(0.5f, 0.5f, 0.5f);
		}

		Button btn = parent.GetComponent<Button>() as Button;
		if (btn != null)
		{
			btn.enabled = false;
		}

		ButtonEffect btnEff = parent.GetComponent<ButtonEffect>() as ButtonEffect;
		if (btnEff != null)
		{
			btnEff.enabled = false;
		}
	}

	/// <summary>
	/// Lists every content type from 1 up to but not including Max whose unlock level is at or
	/// below nLv. Types without a config row count as level 1.
	/// </summary>
	public static List<LJFunType> CheckContentByLevel(int nLv)
	{
		List<LJFunType> lists = new List<LJFunType>();

		for (int i = 1; i < (int)LJFunType.Max; ++i)
		{
			if (GetContentLevel((LJFunType)i) > nLv) { continue; }
			lists.Add((LJFunType)i);
		}
		
		return lists;
	}

	/// <summary>
	/// True while the number of purchases made is below the VIP allowance for that type.
	/// </summary>
	public static bool CheckCountVIPRefresh(ERefreshBuyType eType, short sDunID = -1)
	{
		return GetVIPRefreshCount(eType, sDunID) < GetVIPCount(eType);
	}

	#region 퀘스트 알림 
	public static void CheckQuestAlarm()
	{
		if (questCompList.Count == 0) return;

		bool bGetReward = false;
		for (int i = 0; i < questCompList.Count; ++i)
		{
			short sQuestID = questCompList[i].Key;
			JDictQuestInfo questInfo = QuestMgr.getInstance().GetQuestInfo(sQuestID);
			if (questInfo == null) continue;
		}

		if (bGetReward)
			isGetRewardQuest = bGetReward;
	}

	/// <summary>
	/// An empty sorted list clears the flag. A single quest with a record sets it only when its
	/// step is more than one ahead of its rewarded step. Anything else sets it.
	/// </summary>
	public static void CheckDailyQuestAlarm(Dictionary<short, JQuestInfo> dictList)
	{
		if (null == dictList) return;
		var sortList = SortDailyQuestList(dictList);
		if (0 == sortList.Count)
		{
			isGetRewardDaily = false;
			return;
		}
		if (1 == sortList.Count && null != sortList[0].Value)
		{
			isGetRewardDaily = (sortList[0].Value.m_byStep - sortList[0].Value.m_byRewardStep) > 1;
			return;
		}
		isGetRewardDaily = true;
	}

	/// <summary>
	/// Pairs every quest definition with the player's record, or with null when there is no record.
	/// Fully rewarded quests are skipped, and the list is sorted by step minus reward step, largest
	/// first. A quest at step 4 rewarded to step 1 has a gap of 3 and sorts ahead of gaps 0 to 2.
	/// </summary>
	public static List<KeyValuePair<JDictQuestInfo, JQuestInfo>> SortDailyQuestList(Dictionary<short, JQuestInfo> dictList)
	{
		List<KeyValuePair<JDictQuestInfo, JQuestInfo>> sortList = new List<KeyValuePair<JDictQuestInfo, JQuestInfo>>();
		foreach (KeyValuePair<short, JDictQuestInfo> iter in QuestMgr.getInstance().m_dictQuest)
		{
			JQuestInfo jQuestInfo = null;
			if (dictList.TryGetValue(iter.Key, out jQuestInfo))
			{
				if (iter.Value.m_dictStep.Count == jQuestInfo.m_byRewardStep)
					continue;

				if ((jQuestInfo.m_byStep - jQuestInfo.m_byRewardStep) > 1)
				{
					// A gap above one also sets the general quest reward flag, unless the daily
					// quest view is showing.
					if (!bShowDailyQuest)
						isGetRewardQuest = true;
				}
			}

			KeyValuePair<JDictQuestInfo, JQuestInfo> tmp = new KeyValuePair<JDictQuestInfo, JQuestInfo>(iter.Value, jQuestInfo);
			sortList.Add(tmp);
		}
		sortList.Sort(delegate(KeyValuePair<JDictQuestInfo, JQuestInfo> x, KeyValuePair<JDictQuestInfo, JQuestInfo> y)
		{
			int reward_x = 0;
			if (null != x.Value) { reward_x = x.Value.m_byStep - x.Value.m_byRewardStep; }
			int reward_y = 0;
			if (null != y.Value) { reward_y = y.Value.m_byStep - y.Value.m_byRewardStep; }

			if (reward_x > reward_y) return -1;
			else if (reward_x < reward_y) return 1;
			else return 0;
		});

		return sortList;
	}
	#endregion

	/// <summary>
	/// Unknown units count as full HP; stored ratios are clamped to the range 0 to 1.
	/// </summary>
	public static float GetAbyssHPRate(long uid)
	{
		if (!dictAbyssRemainHP.ContainsKey(uid)) return 1f;
		return Mathf.Clamp(dictAbyssRemainHP[uid], 0f, 1f);
	}

	/// <summary>
	/// Teams 1 to 3 get tinted colours with alpha 0.875; any other team gets opaque white.
	/// </summary>
	public static Color GetArenaTeamColor(byte byTeam)
	{
		float alpha = 0.875f;
		switch (byTeam)
		{
			case 1: return new Color(1f, 0.875f, 0.625f, alpha);
			case 2: return new Color(0.625f, 1f, 0.875f, alpha);
			case 3: return new Color(0.875f, 0.5f, 1f, alpha);
			default: return new Color(1f, 1f, 1f, 1f);
		}
	}

	public static string GetBotName(string botName)
	{
		if (!botName.Contains("@BotName")) return botName;
		return STR.Get(botName);
	}

	/// <summary>
	/// Content without a config row unlocks at level 1.
	/// </summary>
	public static int GetContentLevel(LJFunType eType)
	{
		function_limitlevel_config cfg = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>((int)eType);
		if (cfg != null) return cfg.Level;
		return 1;
	}

	public static string GetContentName(LJFunType eType)
	{
		function_limitlevel_config cfg = ConfigMgr.getInstance().getByEntry<function_limitlevel_config>((int)eType);
		if (cfg != null) return STR.Get(cfg.Name);
		return string.Empty;
	}

	/// <summary>
	/// Below the unlock level it shows the required level and returns false.
	/// </summary>
	public static bool FuncOpenLvReached(LJFunType type)
	{
		if (accountLv < GetContentLevel(type))
		{
			PageMgr.AddSystemMessage(STR.Get("UI24051", GetContentLevel(type).ToString()), string.Empty, string.Empty, string.Empty);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Elite dungeons not yet in the account's list have 0 resets.
	/// </summary>
	public static byte GetDungeonInitCount(short sDunID)
	{
		if (!jAccountInfo.m_dicEliteList.ContainsKey(sDunID)) return 0;
		return jAccountInfo.m_dicEliteList[sDunID].m_byInitCount;
	}

	public static byte GetDwarvenMineCount()
	{
		return (byte)ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep).MaxMineCnt;
	}

	public static string GetGatherTypeStr(byte type)
	{
		return STR.Get(type == 0 ? "UI0359" : "UI0360");
	}

	/// <summary>
	/// Colours the text by colour type 0 to 4 and appends " +step" when the step is positive. For
	/// example, type 2, step 3 and "Sword" give "&lt;color=#53a6dd&gt;Sword +3&lt;/color&gt;".
	/// Types outside 0 to 4 get no opening tag.
	/// </summary>
	public static string GetGradeColor(byte colorType, byte colorStep, string strParam)
	{
		string strColor = string.Empty;
		string strResult = string.Empty;
		switch (colorType)
		{
			case 0: strColor = "<color=#eeeeee>"; break;
			case 1: strColor = "<color=#41ff00>"; break;
			case 2: strColor = "<color=#53a6dd>"; break;
			case 3: strColor = "<color=#c057ed>"; break;
			case 4: strColor = "<color=#ff8315>"; break;
		}
		strResult = strColor + strParam;
		if (colorStep > 0)
		{
			strResult += " +" + colorStep.ToString();
		}
		strResult += "</color>";
		return strResult;
	}

	/// <summary>
	/// Colours by the promotion's ColorStep only (0 to 3), with no step suffix.
	/// </summary>
	public static string GetNameColor(UnitPromotion_config info, string strParam)
	{
		string strColor = string.Empty;
		string strResult = string.Empty;
		switch (info.ColorStep)
		{
			case 0: strColor = "<color=#eeeeee>"; break;
			case 1: strColor = "<color=#89da53>"; break;
			case 2: strColor = "<color=#53a6dd>"; break;
			case 3: strColor = "<color=#c057ed>"; break;
		}
		strResult = strColor + strParam;
		strResult += "</color>";
		return strResult;
	}

	/// <summary>
	/// When showColorName is set, the promotion's own localized name replaces strParam.
	/// </summary>
	public static string GetGradeColor(UnitPromotion_config info, string strParam, bool showColorName = false)
	{
		if (showColorName)
		{
			strParam = STR.Get(info.Name);
		}
		return GetGradeColor((byte)info.ColorType, (byte)info.ColorStep, strParam);
	}

	public static string GetItemEffect(ConsumeItem_config info)
	{
		switch ((EConsumeItemType)info.Type)
		{
			case EConsumeItemType.eSweep: return STR.Get("UI0867");
			case EConsumeItemType.ePotion: return STR.Get("UI0868", info.Value.ToString());
			case EConsumeItemType.eChangeGold: return STR.Get("UI0869", info.Value.ToString());
			case EConsumeItemType.eMagicStone: return STR.Get("UI1252");
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Builds a display name by reward kind; configs must exist for the kinds that are looked up.
	/// Money types strictly between 51 and 72 use the money type name instead, and a positive
	/// amount appends " x amount".
	/// </summary>
	public static string GetItemName(byte moneyType, int id, int amount)
	{
		string strName = string.Empty;
		EMoneyType eType = (EMoneyType)moneyType;
		switch (eType)
		{
			case EMoneyType.eUnitPiece:
				{
					Unit_config cfgUnit = ConfigMgrHelper.GetUnitOrMonsterInfo(id);
					strName = STR.Get("UI0044") + STR.Get(cfgUnit.Name);
				}
				break;
			case EMoneyType.eItem:
			case EMoneyType.eItemPiece:
				{
					Item_config cfgItem = ConfigMgr.getInstance().getByEntry<Item_config>(id);
					if (eType == EMoneyType.eItemPiece)
						strName = STR.Get("UI0044") + STR.Get(cfgItem.Name);
					else
						strName = STR.Get(cfgItem.Name);
				}
				break;
			case EMoneyType.eConsumeItem:
				{
					ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(id);
					strName = STR.Get(cfgItem.Name);
				}
				break;
			case EMoneyType.eGemstone:
				{
					Gem_config cfgGem = ConfigMgr.getInstance().getByEntry<Gem_config>(id);
					strName = "Lv." + cfgGem.GemLv + STR.Get(cfgGem.GemName);
				}
				break;
		}

		if ((int)eType > 51 && (int)eType < 72)
		{
			strName = MoneyInfo.GetTypeName(eType, -1);
		}

		if (amount > 0)
		{
			strName += " x " + amount.ToString();
		}
		return strName;
	}

	/// <summary>
	/// Minutes below 3 use a different format string; both formats embed the text from
	/// GetMinuteKorStr.
	/// </summary>
	public static string GetLastConnectStr(short minute)
	{
		if (minute < 3) return STR.Get("UI21551", GetMinuteKorStr(minute));
		return STR.Get("UI0218", GetMinuteKorStr(minute));
	}

	/// <summary>
	/// Zero or fewer hours give a fixed string, 24 hours or more are shown in whole days, and fewer
	/// are shown in hours; for example, 50 hours shows 2 days.
	/// </summary>
	public static string GetLastRobHourStr(short hour)
	{
		if (hour <= 0) return STR.Get("UI0994");
		int day = hour / 24;
		if (day > 0) return STR.Get("UI0995", day.ToString());
		return STR.Get("UI0996", hour.ToString());
	}

	public static string GetLbyFloorName(short sLbyID)
	{
		Labyrinth_config cfg = ConfigMgrHelper.GetLabyrinthInfo(sLbyID);
		if (cfg == null) return "LbyID: " + sLbyID;
		string strFloor = STR.Get("UI0085", cfg.Floor.ToString());
		return STR.Get(cfg.Name) + " " + strFloor;
	}

	/// <summary>
	/// League 0 with rank 100 or better is treated as league 12. Leagues with LeagueStep 0 show the
	/// name alone for rank 1 and the name plus a rank text otherwise; other leagues append their
	/// step number.
	/// </summary>
	public static string GetLeagueName(byte byLeagueID, int rank, bool nameOnly = false)
	{
		if (byLeagueID == 0 && rank <= 100)
		{
			byLeagueID = 12;
		}
		RewardLenus_config cfg = ConfigMgrHelper.GetLenusLeague(byLeagueID, rank);
		if (nameOnly) return STR.Get(cfg.LeagueName);

		if (cfg.LeagueStep == 0)
		{
			if (rank == 1) return STR.Get(cfg.LeagueName);
			return STR.Get(cfg.LeagueName) + " " + STR.Get("UI0474", rank.ToString());
		}
		return STR.Get(cfg.LeagueName) + cfg.LeagueStep;
	}

	/// <summary>
	/// Returns the first VIP step that offers the purchase type. Skill point and shop refresh types
	/// return 0 on the first config, so they need no VIP. The top VIP level is returned when
	/// nothing matches.
	/// </summary>
	public static byte GetLeastVIP(ERefreshBuyType eType)
	{
		foreach (VIP_config cfgVip in ConfigMgrHelper.GetVipConfigList())
		{
			switch (eType)
			{
				case ERefreshBuyType.eBuyGogiCnt:
					if (cfgVip.BuyGogiCnt > 0) return (byte)cfgVip.VIPStep;
					break;
				case ERefreshBuyType.eBuyGoldCnt:
					if (cfgVip.BuyGoldCnt > 0) return (byte)cfgVip.VIPStep;
					break;
				case ERefreshBuyType.eBuyEliteDunCnt:
					if (cfgVip.BuyEliteDunCnt > 0) return (byte)cfgVip.VIPStep;
					break;
				case ERefreshBuyType.eBuyLenusPlayCnt:
					if (cfgVip.BuyLenusPlayCnt > 0) return (byte)cfgVip.VIPStep;
					break;
				case ERefreshBuyType.eBuyArenaPlayCnt:
					if (cfgVip.BuyArenaPlayCnt > 0) return (byte)cfgVip.VIPStep;
					break;
				case ERefreshBuyType.eBuySkillPointCnt:
				case ERefreshBuyType.eBuyNormalShopCnt:
				case ERefreshBuyType.eBuyLenusShopCnt:
				case ERefreshBuyType.eBuyLabyrinthShopCnt:
				case ERefreshBuyType.eBuyGuildShopCnt:
				case ERefreshBuyType.eBuyAbyssShopCnt:
				case ERefreshBuyType.eBuyArenaShopCnt:
				case ERefreshBuyType.eBuyRestShopCnt:
				case ERefreshBuyType.eBuyBlackMarketShopCnt:
				case ERefreshBuyType.eBuyGuildWarShopCnt:
					return 0;
			}
		}
		return ConfigMgrHelper.GetVipMaxVipLevel();
	}

	/// <summary>
	/// Adds TopRewardCubic for each league above the previous one up to the current one, so going
	/// from league 2 to league 4 pays for leagues 3 and 4. It stops at the first missing config.
	/// </summary>
	public static int GetLenusRankReward(byte byPreLeague, int preRank, byte byCurLeague, int curRank)
	{
		int nReward = 0;
		for (byte byLeague = (byte)(byPreLeague + 1); byLeague <= byCurLeague; byLeague++)
		{
			RewardLenus_config cfg = ConfigMgr.getInstance().getByEntry<RewardLenus_config>(byLeague);
			if (cfg == null) break;
			nReward += cfg.TopRewardCubic;
		}
		return nReward;
	}

	public static int GetLenusTopRankReward()
	{
		return GetLenusRankReward(preLenusTopLeague, preLenusTopRank, lenusMyRankInfo.m_byTopLeague, lenusMyRankInfo.m_nTopRank);
	}

	/// <summary>
	/// Without a VIP config the cap is 10; a VIP step with ExtendSkillPoint raises it to 20.
	/// </summary>
	public static int GetMaxSkillPoint()
	{
		VIP_config cfgVip = ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep);
		if (cfgVip == null) return BASIC_SKILL_POINT_MAX;
		return cfgVip.ExtendSkillPoint ? EXTEND_SKILL_POINT_MAX : BASIC_SKILL_POINT_MAX;
	}

	/// <summary>
	/// Lists, comma-separated, the names of content unlocked between the two levels: present at
	/// nowLv but not at preLv.
	/// </summary>
	public static string GetNewContentString(int preLv, int nowLv)
	{
		List<LJFunType> preList = CheckContentByLevel(preLv);
		List<LJFunType> nowList = CheckContentByLevel(nowLv);
		string strResult = string.Empty;
		for (int i = 0; i < nowList.Count; ++i)
		{
			if (preList.Contains(nowList[i])) continue;
			strResult += (strResult.Length > 0 ? ", " : string.Empty) + GetContentName(nowList[i]);
		}
		return strResult;
	}

	/// <summary>
	/// Same difference as GetNewContentString, returned as a list of types.
	/// </summary>
	public static List<LJFunType> GetNewContent(int preLv, int nowLv)
	{
		List<LJFunType> preList = CheckContentByLevel(preLv);
		List<LJFunType> nowList = CheckContentByLevel(nowLv);
		for (int i = 0; i < preList.Count; ++i)
		{
			if (nowList.Contains(preList[i]))
				nowList.Remove(preList[i]);
		}
		return nowList;
	}

	/// <summary>
	/// A missing step writes an error text into questName and leaves questDesc as it was. Progress
	/// type 1 fills in the goal dungeon's name, types 10 to 16 fill in the goal number, and other
	/// types are localized without arguments.
	/// </summary>
	public static void GetQuestNameAndDesc(JDictQuestInfo dictQuest, byte cur_step, int cur_nVal, ref string questName, ref string questDesc)
	{
		if (!dictQuest.m_dictStep.ContainsKey(cur_step))
		{
			questName = "Can not found QuestStep (QuestID : " + dictQuest.m_sQuestID + ", Step : " + cur_step + ")";
			return;
		}

		questName = dictQuest.m_dictStep[cur_step].m_strQuestName;
		questDesc = dictQuest.m_dictStep[cur_step].m_strQuestDesc;

		if (dictQuest.m_byProgType == 1)
		{
			short sDunID = (short)dictQuest.m_dictStep[cur_step].m_nGoalValue1;
			questName = STR.Get(questName, ConfigMgrHelper.GetDungeonName(sDunID, false));
			questDesc = STR.Get(questDesc, ConfigMgrHelper.GetDungeonName(sDunID, true));
		}
		else if (dictQuest.m_byProgType >= 10 && dictQuest.m_byProgType <= 16)
		{
			int nGoal = dictQuest.m_dictStep[cur_step].m_nGoalValue1;
			questName = STR.Get(questName);
			questDesc = STR.Get(questDesc, nGoal.ToString());
		}
		else
		{
			questName = STR.Get(questName);
			questDesc = STR.Get(questDesc);
		}
	}

	/// <summary>
	/// Chooses the raid name by substring of the field name; unknown fields give an empty string.
	/// </summary>
	public static string GetRaidFieldName(string fieldName)
	{
		if (fieldName.Contains("Forest")) return STR.Get("UI1142");
		if (fieldName.Contains("Canyon")) return STR.Get("UI1143");
		return string.Empty;
	}

	/// <summary>
	/// Normal and Recommend are green, Busy is yellow, NoService is grey, and Full or anything else
	/// is red.
	/// </summary>
	public static Color GetServerStatusColor(ServerState serverState)
	{
		switch (serverState)
		{
			case ServerState.Normal: return Color.green;
			case ServerState.Busy: return Color.yellow;
			case ServerState.Recommend: return Color.green;
			case ServerState.Full: return Color.red;
			case ServerState.NoService: return Color.grey;
			default: return Color.red;
		}
	}

	public static string GetServerStatusText(ServerState serverState)
	{
		switch (serverState)
		{
			case ServerState.Normal: return STR.Get("UI0514");
			case ServerState.Busy: return STR.Get("UI0515");
			case ServerState.Recommend: return STR.Get("UI0517");
			case ServerState.Full: return STR.Get("UI21211");
			case ServerState.NoService: return STR.Get("UI0516");
			default: return STR.Get("UI0515");
		}
	}

	public static string GetShopName(byte byType)
	{
		switch ((EShopType)byType)
		{
			case EShopType.eShop: return STR.Get("UI0023");
			case EShopType.eShopAbyss: return STR.Get("UI0010") + " " + STR.Get("UI0023");
			case EShopType.eShopLabyrinth: return STR.Get("UI0078");
			case EShopType.eShopGuild: return STR.Get("UI0249");
			case EShopType.eShopArena: return STR.Get("UI0013") + " " + STR.Get("UI0023");
			case EShopType.eShopLenus: return STR.Get("UI0009") + " " + STR.Get("UI0023");
			case EShopType.eShopRest: return STR.Get("UI0523") + " " + STR.Get("UI0023");
			case EShopType.eShopBlackMarket: return STR.Get("UI0866");
			case EShopType.eShopGuildWar: return STR.Get("UI0250") + " " + STR.Get("UI0023");
			default: return string.Empty;
		}
	}

	/// <summary>
	/// Shop refresh helpers first map the shop to its refresh-purchase type and then use the
	/// generic VIP count and price lookups.
	/// </summary>
	public static byte GetShopRefreshCount(EShopType shopType)
	{
		return GetVIPRefreshCount(GetVIPRefreshType(shopType), -1);
	}

	public static EMoneyType GetShopRefreshMoneyType(EShopType shopType)
	{
		return (EMoneyType)ConfigMgrHelper.GetVipRefreshMoneyType((byte)GetVIPRefreshType(shopType));
	}

	public static int GetShopRefreshPrice(EShopType shopType)
	{
		return GetVIPRefreshPrice(GetVIPRefreshType(shopType), -1, 0);
	}

	/// <summary>
	/// Joins the attack kind and the range kind with "/" only when both are present.
	/// </summary>
	public static string GetSkillAttrStr(SkillAttrType attr, SkillRangeType range)
	{
		string strAttr = string.Empty;
		if (attr == SkillAttrType.Physic) strAttr += STR.Get("UI0705");
		if (attr == SkillAttrType.Magic) strAttr += STR.Get("UI0706");

		string strRange = string.Empty;
		if (range == SkillRangeType.Near) strRange += STR.Get("UI0707");
		if (range == SkillRangeType.Shoot) strRange += STR.Get("UI0708");

		return strAttr + (strAttr != string.Empty && strRange != string.Empty ? "/" : string.Empty) + strRange;
	}

	public static string GetTrainingTypeName(ETrainingType type)
	{
		string strName = string.Empty;
		switch (type)
		{
			case ETrainingType.eEasy: strName = STR.Get("UI1161"); break;
			case ETrainingType.eNormal: strName = STR.Get("UI1162"); break;
			case ETrainingType.eHard: strName = STR.Get("UI1163"); break;
			case ETrainingType.eHell: strName = STR.Get("UI1164"); break;
		}
		return strName;
	}

	/// <summary>
	/// Lists pierce, immunities and abnormal states, separated by commas. Units with ID below 1000
	/// read Immune == 1 as one immunity, while higher IDs map Immune 1 to 3 to different texts.
	/// Each abnormal state is listed once, and immunity effect texts have their [lv], [lv2] and
	/// [pr] placeholders removed.
	/// </summary>
	public static string GetUnitSpecialThings(Unit_config dictUnit)
	{
		string strResult = string.Empty;
		if (dictUnit.Pierce == 1)
		{
			strResult += STR.Get("UI0844");
		}

		if (dictUnit.UnitID < 1000)
		{
			if (dictUnit.Immune == 1)
			{
				strResult += (strResult == string.Empty ? string.Empty : ", ") + STR.Get("UI0863", STR.Get("UI0843"));
			}
		}
		else
		{
			string strImmune = string.Empty;
			if (dictUnit.Immune == 1) strImmune = STR.Get("UI1104");
			else if (dictUnit.Immune == 2) strImmune = STR.Get("UI1105");
			else if (dictUnit.Immune == 3) strImmune = STR.Get("UI1106");

			if (strImmune != string.Empty)
			{
				strResult += (strResult == string.Empty ? string.Empty : ", ") + STR.Get("UI0863", strImmune);
			}
		}

		// Tracks abnormal states already listed so that skills sharing an effect state do not
		// repeat it.
		List<AbnormalState> listState = new List<AbnormalState>();
		List<int> listSkill = ConfigMgrHelper.GetUnitSKill(dictUnit);
		for (int i = 0; i < listSkill.Count; ++i)
		{
			UnitSkill_config cfgSkill = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(listSkill[i]);
			List<short> listEffect = ConfigMgrHelper.GetSkillMagicEffect(cfgSkill);
			for (int j = 0; j < listEffect.Count; ++j)
			{
				MagicEffect_config cfgEffect = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(listEffect[j]);
				if (cfgEffect.AbState != 0 && !listState.Contains((AbnormalState)cfgEffect.AbState))
				{
					strResult += (strResult == string.Empty ? string.Empty : ", ") + STR.Get("UI0863", STR.Get(cfgEffect.DescHeader));
					listState.Add((AbnormalState)cfgEffect.AbState);
				}

				List<MagicEffectInfo> listInfo = ConfigMgrHelper.GetMagicEffectInfo(cfgEffect);
				for (int k = 0; k < listInfo.Count; ++k)
				{
					if (ConfigMgrHelper.IsImmuneEffect((LJAttrTypeEnum)listInfo[k].m_byType))
					{
						strResult += (strResult == string.Empty ? string.Empty : ", ") + STR.Get("UI0863", listInfo[k].m_strDesc.Replace("[lv]", string.Empty).Replace("[lv2]", string.Empty).Replace("[pr]", string.Empty));
					}
				}
			}
		}
		return strResult;
	}

	/// <summary>
	/// Returns the UID of the first owned unit with the table ID, or -1.
	/// </summary>
	public static long GetUnitUID(short sID)
	{
		foreach (KeyValuePair<long, JUnitInfo> kValue in jAccountInfo.m_dictUnit)
		{
			if (kValue.Value.m_sUnitID == sID) return kValue.Key;
		}
		return -1;
	}

	/// <summary>
	/// Returns the table ID of the unit with that UID, or -1.
	/// </summary>
	public static short GetUnitEntry(long uID)
	{
		JUnitInfo unitInfo;
		if (jAccountInfo.m_dictUnit.TryGetValue(uID, out unitInfo))
			return (short)unitInfo.m_sUnitID;
		return -1;
	}

	/// <summary>
	/// Without a VIP config the allowance is 15. Types without their own VIP column use the static
	/// "BuyMaxCnt".
	/// </summary>
	public static byte GetVIPCount(ERefreshBuyType eType)
	{
		VIP_config cfgVip = ConfigMgrHelper.GetVipConfigByStep(jAccountInfo.m_byVIPStep);
		if (cfgVip == null) return 15;

		switch (eType)
		{
			case ERefreshBuyType.eBuyGogiCnt: return (byte)cfgVip.BuyGogiCnt;
			case ERefreshBuyType.eBuyGoldCnt: return (byte)cfgVip.BuyGoldCnt;
			case ERefreshBuyType.eBuyEliteDunCnt: return (byte)cfgVip.BuyEliteDunCnt;
			case ERefreshBuyType.eBuyLenusPlayCnt: return (byte)cfgVip.BuyLenusPlayCnt;
			case ERefreshBuyType.eBuyArenaPlayCnt: return (byte)cfgVip.BuyArenaPlayCnt;
			default: return (byte)ConfigMgrHelper.GetOldStaticConfig("BuyMaxCnt");
		}
	}

	/// <summary>
	/// Purchase counts used so far by type. This switch, GetVIPRefreshPrice and SetVIPRefreshCount
	/// cover the same types, so a new type has to be added to all three. Unknown types log an error
	/// and return 0.
	/// </summary>
	public static byte GetVIPRefreshCount(ERefreshBuyType eType, short dunID = -1)
	{
		switch (eType)
		{
			case ERefreshBuyType.eBuyGogiCnt: return jAccountInfo.m_byBuyGogiCnt;
			case ERefreshBuyType.eBuyGoldCnt: return jAccountInfo.m_byBuyGoldCnt;
			case ERefreshBuyType.eBuyEliteDunCnt: return GetDungeonInitCount(dunID);
			case ERefreshBuyType.eBuyLenusPlayCnt: return jAccountInfo.m_byBuyLenusPlayCnt;
			case ERefreshBuyType.eBuyArenaPlayCnt: return jAccountInfo.m_byBuyArenaPlayCnt;
			case ERefreshBuyType.eBuySkillPointCnt: return jAccountInfo.m_byBuySkillPointCnt;
			case ERefreshBuyType.eBuyNormalShopCnt: return jAccountInfo.m_byBuyNormalShopCnt;
			case ERefreshBuyType.eBuyLenusShopCnt: return jAccountInfo.m_byBuyLenusShopCnt;
			case ERefreshBuyType.eBuyLabyrinthShopCnt: return jAccountInfo.m_byBuyLabyrinthShopCnt;
			case ERefreshBuyType.eBuyGuildShopCnt: return jAccountInfo.m_byBuyGuildShopCnt;
			case ERefreshBuyType.eBuyAbyssShopCnt: return jAccountInfo.m_byBuyAbyssShopCnt;
			case ERefreshBuyType.eBuyArenaShopCnt: return jAccountInfo.m_byBuyArenaShopCnt;
			case ERefreshBuyType.eBuyRestShopCnt: return jAccountInfo.m_byBuyRestShopCnt;
			case ERefreshBuyType.eBuyBlackMarketShopCnt: return jAccountInfo.m_byBuyBlackmarketShopCnt;
			case ERefreshBuyType.eBuyGuildWarShopCnt: return jAccountInfo.m_byBuyGuildWarShopCnt;
			case ERefreshBuyType.eBuyRaidPlayCnt: return PageRaid.playBuyCnt;
			case ERefreshBuyType.eWantedShopGogiCnt: return jAccountInfo.m_byBuyWantedShopGogiCnt;
			case ERefreshBuyType.eWantedShopCnt: return jAccountInfo.m_byBuyWantedShopRefreshCnt;
			case ERefreshBuyType.eBuyRefreshBlackMallCnt: return jAccountInfo.m_byBuyBlackShopMallRefreshCnt;
			default:
				JLog.ERR("Invalid ERefreshType - " + eType.ToString());
				return 0;
		}
	}

	/// <summary>
	/// The price depends on how many purchases have been made. For gold, a positive buyCount
	/// overrides the stored count. Unknown types log an error and return -1.
	/// </summary>
	public static int GetVIPRefreshPrice(ERefreshBuyType eType, short dunID = -1, byte buyCount = 0)
	{
		switch (eType)
		{
			case ERefreshBuyType.eBuyGogiCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyGogiCnt);
			case ERefreshBuyType.eBuyGoldCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, buyCount > 0 ? buyCount : jAccountInfo.m_byBuyGoldCnt);
			case ERefreshBuyType.eBuyEliteDunCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, GetDungeonInitCount(dunID));
			case ERefreshBuyType.eBuyLenusPlayCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyLenusPlayCnt);
			case ERefreshBuyType.eBuyArenaPlayCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyArenaPlayCnt);
			case ERefreshBuyType.eBuySkillPointCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuySkillPointCnt);
			case ERefreshBuyType.eBuyNormalShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyNormalShopCnt);
			case ERefreshBuyType.eBuyLenusShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyLenusShopCnt);
			case ERefreshBuyType.eBuyLabyrinthShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyLabyrinthShopCnt);
			case ERefreshBuyType.eBuyGuildShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyGuildShopCnt);
			case ERefreshBuyType.eBuyAbyssShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyAbyssShopCnt);
			case ERefreshBuyType.eBuyArenaShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyArenaShopCnt);
			case ERefreshBuyType.eBuyRestShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyRestShopCnt);
			case ERefreshBuyType.eBuyBlackMarketShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyBlackmarketShopCnt);
			case ERefreshBuyType.eBuyGuildWarShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyGuildWarShopCnt);
			case ERefreshBuyType.eBuyRaidPlayCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, PageRaid.playBuyCnt);
			case ERefreshBuyType.eWantedShopGogiCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyWantedShopGogiCnt);
			case ERefreshBuyType.eWantedShopCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyWantedShopRefreshCnt);
			case ERefreshBuyType.eBuyRefreshBlackMallCnt: return ConfigMgrHelper.GetVipReFreshPrice((byte)eType, jAccountInfo.m_byBuyBlackShopMallRefreshCnt);
			default:
				JLog.ERR("Invalid ERefreshType - " + eType.ToString());
				return -1;
		}
	}

	/// <summary>
	/// Shops without a refresh-purchase type return eNone.
	/// </summary>
	public static ERefreshBuyType GetVIPRefreshType(EShopType shopType)
	{
		switch (shopType)
		{
			case EShopType.eShop: return ERefreshBuyType.eBuyNormalShopCnt;
			case EShopType.eShopAbyss: return ERefreshBuyType.eBuyAbyssShopCnt;
			case EShopType.eShopArena: return ERefreshBuyType.eBuyArenaShopCnt;
			case EShopType.eShopGuild: return ERefreshBuyType.eBuyGuildShopCnt;
			case EShopType.eShopLabyrinth: return ERefreshBuyType.eBuyLabyrinthShopCnt;
			case EShopType.eShopLenus: return ERefreshBuyType.eBuyLenusShopCnt;
			case EShopType.eShopRest: return ERefreshBuyType.eBuyRestShopCnt;
			case EShopType.eShopBlackMarket: return ERefreshBuyType.eBuyBlackMarketShopCnt;
			case EShopType.eShopGuildWar: return ERefreshBuyType.eBuyGuildWarShopCnt;
			case EShopType.eShopGroupWar: return ERefreshBuyType.eWantedShopCnt;
			case EShopType.eBlackShopMall: return ERefreshBuyType.eBuyRefreshBlackMallCnt;
			default: return ERefreshBuyType.eNone;
		}
	}

	/// <summary>
	/// Unlisted tile colours stay white.
	/// </summary>
	public static Color GuildWarTileCol(GuildWarTile.TileColor type)
	{
		Color color = Color.white;
		switch (type)
		{
			case GuildWarTile.TileColor.eWhite: color = new Color(0.75f, 0.75f, 0.75f); break;
			case GuildWarTile.TileColor.eBlack: color = new Color(0.125f, 0.125f, 0.125f); break;
			case GuildWarTile.TileColor.eRed: color = new Color(0.5f, 0.25f, 0.25f); break;
			case GuildWarTile.TileColor.eBlue: color = new Color(0.25f, 0.25f, 0.5f); break;
			case GuildWarTile.TileColor.eWhite_Red: color = new Color(0.7f, 0.35f, 0.35f); break;
			case GuildWarTile.TileColor.eWhite_Blue: color = new Color(0.35f, 0.35f, 0.7f); break;
		}
		return color;
	}

	public static Color GuildWarUnitShaderCol(EGuildWarTeam team)
	{
		Color color = Color.white;
		switch (team)
		{
			case EGuildWarTeam.eRed: color = new Color(1f, 0.55f, 0.55f, 1f); break;
			case EGuildWarTeam.eBlue: color = new Color(0.55f, 0.55f, 1f, 1f); break;
		}
		return color;
	}

	/// <summary>
	/// Resets the arena round to 1, clears the enemy, and empties the results.
	/// </summary>
	public static void InitArenaInfo()
	{
		byCurArenaRound = 1;
		jArenaEnemyInfo = null;
		arenaResult.Clear();
	}

	/// <summary>
	/// Resets the labyrinth field progress. The ten remaining-dungeon and buff slots use -1 for
	/// empty, and the lists and dictionary are replaced with new ones.
	/// </summary>
	public static void LabyrinthUIInit()
	{
		PageLabyrinth.ResetPlayingLbyID();
		lbyFieldProg.m_sLbyID = -1;
		lbyFieldProg.m_sLastLbyID = -1;
		lbyFieldProg.m_sCurFieldID = -1;
		lbyFieldProg.m_anRemainDunID = new short[10];
		lbyFieldProg.m_anRemainBuff = new short[10];
		lbyFieldProg.m_listCurBuff = new List<short>();
		lbyFieldProg.m_dictRemainUnitHP = new Dictionary<long, float>();
		lbyFieldProg.m_bMidBossKill = false;
		for (int i = 0; i < 10; ++i)
		{
			lbyFieldProg.m_anRemainDunID[i] = -1;
			lbyFieldProg.m_anRemainBuff[i] = -1;
		}
	}

	public static string MoneyToString(float fMoney)
	{
		return fMoney.ToString();
	}

	public static void OpenPageSetParty(PartyType type)
	{
		PageSetParty page = (PageSetParty)PageMgr.Add("PopupSetParty");
		page.SetPartyType(type);
	}

	/// <summary>
	/// Disables the button and its effect, gives its image a new grey material on every call, and
	/// tints every graphic under it, including the button's own, grey.
	/// </summary>
	public static void SetButtonDisable(Button btn)
	{
		if (btn == null) return;

		btn.enabled = false;
		ButtonEffect btnEff = btn.GetComponent<ButtonEffect>();
		if (btnEff) btnEff.enabled = false;

		if (btn.image)
		{
			btn.image.material = new Material(Bundle.single.UiGreyShader);
		}

		MaskableGraphic[] graphics = btn.GetComponentsInChildren<MaskableGraphic>();
		for (int i = 0; i < graphics.Length; ++i)
		{
			graphics[i].color = Color.grey;
		}
	}

	public static void SetDungeonInitCount(short sDunID, byte byCnt)
	{
		if (!jAccountInfo.m_dicEliteList.ContainsKey(sDunID)) return;
		jAccountInfo.m_dicEliteList[sDunID].m_byInitCount = byCnt;
	}

	public static void SetShopRefreshCount(byte byShopType, byte byCnt)
	{
		SetVIPRefreshCount(GetVIPRefreshType((EShopType)byShopType), byCnt, -1);
	}

	public static void SetVIPRefreshCount(ERefreshBuyType eType, byte byCnt, short sDunID = -1)
	{
		switch (eType)
		{
			case ERefreshBuyType.eBuyGogiCnt: jAccountInfo.m_byBuyGogiCnt = byCnt; break;
			case ERefreshBuyType.eBuyGoldCnt: jAccountInfo.m_byBuyGoldCnt = byCnt; break;
			case ERefreshBuyType.eBuyEliteDunCnt: SetDungeonInitCount(sDunID, byCnt); break;
			case ERefreshBuyType.eBuyLenusPlayCnt: jAccountInfo.m_byBuyLenusPlayCnt = byCnt; break;
			case ERefreshBuyType.eBuyArenaPlayCnt: jAccountInfo.m_byBuyArenaPlayCnt = byCnt; break;
			case ERefreshBuyType.eBuySkillPointCnt: jAccountInfo.m_byBuySkillPointCnt = byCnt; break;
			case ERefreshBuyType.eBuyNormalShopCnt: jAccountInfo.m_byBuyNormalShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyLenusShopCnt: jAccountInfo.m_byBuyLenusShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyLabyrinthShopCnt: jAccountInfo.m_byBuyLabyrinthShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyGuildShopCnt: jAccountInfo.m_byBuyGuildShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyAbyssShopCnt: jAccountInfo.m_byBuyAbyssShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyArenaShopCnt: jAccountInfo.m_byBuyArenaShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyRestShopCnt: jAccountInfo.m_byBuyRestShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyBlackMarketShopCnt: jAccountInfo.m_byBuyBlackmarketShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyGuildWarShopCnt: jAccountInfo.m_byBuyGuildWarShopCnt = byCnt; break;
			case ERefreshBuyType.eBuyRaidPlayCnt: PageRaid.playBuyCnt = byCnt; break;
			case ERefreshBuyType.eWantedShopGogiCnt: jAccountInfo.m_byBuyWantedShopGogiCnt = byCnt; break;
			case ERefreshBuyType.eWantedShopCnt: jAccountInfo.m_byBuyWantedShopRefreshCnt = byCnt; break;
			case ERefreshBuyType.eBuyRefreshBlackMallCnt: jAccountInfo.m_byBuyBlackShopMallRefreshCnt = byCnt; break;
			default:
				JLog.ERR("Invalid ERefreshType - " + eType.ToString());
				break;
		}
	}

	/// <summary>
	/// Only the main hero shows buff text. Effects with an abnormal state are skipped, the
	/// descriptions are joined with commas, "[+]" is stripped, and the message stays for 2 seconds.
	/// </summary>
	public static void ShowBuffMessage(UnitBattle unit, SkillType skillType, byte skillLevel, byte unitGrade, List<short> effectList)
	{
		if (World.mainHero != unit) return;

		string strMsg = string.Empty;
		for (int i = 0; i < effectList.Count; ++i)
		{
			MagicEffect_config cfgEffect = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(effectList[i]);
			if (cfgEffect.AbState != 0) continue;

			if (strMsg != string.Empty) strMsg += ", ";
			strMsg += ConfigMgrHelper.GetMagicEffDesc(skillType, cfgEffect, skillLevel, unitGrade, false, false);
		}
		strMsg = strMsg.Replace("[+]", string.Empty);

		FlyToTheSky fly = PageMgr.AddSystemMessage(strMsg, string.Empty, string.Empty, string.Empty).GetComponent<FlyToTheSky>();
		fly.SetShowTime(2f);
	}

	/// <summary>
	/// Records the start time and stores the party type and fight data on World before loading the
	/// scene for the mode. The PvP-style modes use the new network battle loader when NewNetBattle
	/// is set. Unlisted party types load nothing.
	/// </summary>
	public static void StartBattle(PartyType type, LJFightPrepareResultBase fightData = null)
	{
		battleStartTime = Time.realtimeSinceStartup;
		World.partyType = type;
		World.fightData = fightData;

		switch (type)
		{
			case PartyType.Lenus:
			case PartyType.PK:
			case PartyType.AdA:
			case PartyType.Arena_Jpqx:
			case PartyType.TeamTyrantBattle:
			case PartyType.TeamTrialBattle:
			case PartyType.TeamLenus:
				if (NewNetBattle)
					XSingleton<JDRAppliaction>.S.LoadBattle();
				else
					PageMgr.LoadScene("BattleScene", string.Empty);
				break;
			case PartyType.Battle:
			case PartyType.Labyrinth:
			case PartyType.Abyss:
			case PartyType.GuildWar:
			case PartyType.Raid:
			case PartyType.BattleBoss:
			case PartyType.BattleMonster:
			case PartyType.GuildDun:
			case PartyType.TeamRaid:
			case PartyType.LabyrinthOfNew:
			case PartyType.Tutorial:
			case PartyType.Combat:
			case PartyType.TestTeamRaid:
				PageMgr.LoadScene("BattleScene", string.Empty);
				break;
			case PartyType.Arena_1:
			case PartyType.Arena_2:
			case PartyType.Arena_3:
			case PartyType.DwarvenRob:
				PageMgr.LoadScene("BattleTeam", string.Empty);
				break;
			case PartyType.Replay:
				PageMgr.LoadScene("BattleReplay", string.Empty);
				break;
		}
	}

	/// <summary>
	/// Only Lenus connects to the match server in advance.
	/// </summary>
	public static void PrepareBattle(PartyType type)
	{
		if (type == PartyType.Lenus)
		{
			PVPMatchClient.single.Connect();
		}
	}

	/// <summary>
	/// Shows at most level non-zero units, largest first, and appends seconds only when fewer than
	/// level units were shown and show_sec is set. For example, 90061 seconds with level 2 gives 1
	/// day 1 hour, while 61 seconds gives 1 minute 1 second.
	/// </summary>
	public static string TimeToString(int totalSec, int level = 2, bool show_sec = true)
	{
		int day = totalSec / 86400;
		totalSec %= 86400;
		int hour = totalSec / 3600;
		totalSec %= 3600;
		int min = totalSec / 60;
		totalSec %= 60;
		int sec = totalSec;

		int nCount = 0;
		string strResult = string.Empty;
		if (day > 0)
		{
			strResult += day.ToString() + STR.Get("UI0170");
			if (++nCount >= level) return strResult;
		}
		if (hour > 0)
		{
			strResult += (strResult.Length > 0 ? " " : string.Empty) + hour.ToString() + STR.Get("UI0171");
			if (++nCount >= level) return strResult;
		}
		if (min > 0)
		{
			strResult += (strResult.Length > 0 ? " " : string.Empty) + min.ToString() + STR.Get("UI0173");
			if (++nCount >= level) return strResult;
		}
		if (show_sec)
		{
			strResult += (strResult.Length > 0 ? " " : string.Empty) + sec.ToString() + STR.Get("UI0174");
		}
		return strResult;
	}

	/// <summary>
	/// Hours are rounded up, so 90001 seconds gives 01 day 02 hours and 86399 seconds gives 00 days
	/// 24 hours.
	/// </summary>
	public static string TimeToString_DDHH(int totalSec)
	{
		int day = totalSec / 86400;
		int hour = Mathf.CeilToInt(totalSec % 86400 / 3600f);
		return STR.Get("UI21585", day.ToString("00"), hour.ToString("00"));
	}

	/// <summary>
	/// Hours are not wrapped at 24, so 90061 seconds gives "25:01:01".
	/// </summary>
	public static string TimeToString_HHMMSS(int totalSec)
	{
		int hour = totalSec / 3600;
		int min = totalSec % 3600 / 60;
		int sec = totalSec % 60;
		return hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
	}

	/// <summary>
	/// Minutes are not wrapped at 60, so 3725 seconds gives "62:05".
	/// </summary>
	public static string TimeToString_MMSS(int totalSec)
	{
		int min = totalSec / 60;
		int sec = totalSec % 60;
		return min.ToString("00") + ":" + sec.ToString("00");
	}

	/// <summary>
	/// Below 5 minutes the text shows a fixed 5-minute phrase. Above 1440 minutes it shows whole
	/// days, above 60 whole hours, and otherwise minutes; for example, 130 gives 2 hours.
	/// </summary>
	private static string GetMinuteKorStr(short minute)
	{
		if (minute < 5) return STR.Get("UI0175", "5" + STR.Get("UI21552"));
		if (minute > 1440) return (minute / 1440).ToString() + STR.Get("UI0170");
		if (minute > 60) return (minute / 60).ToString() + STR.Get("UI0171");
		return minute.ToString() + STR.Get("UI0173");
	}

	/// <summary>
	/// Replaces or adds the info under its guild dungeon ID.
	/// </summary>
	public static void AddGuildDunInfo(GuildMapInfo info)
	{
		if (dictGuildDunInfo.ContainsKey(info.GuildDunId))
			dictGuildDunInfo[info.GuildDunId] = info;
		else
			dictGuildDunInfo.Add(info.GuildDunId, info);
	}

	/// <summary>
	/// Returns null when the ID is unknown.
	/// </summary>
	public static GuildMapInfo GetGuildDunInfo(int nGuildDunID)
	{
		GuildMapInfo info = null;
		dictGuildDunInfo.TryGetValue(nGuildDunID, out info);
		return info;
	}

	/// <summary>
	/// Returns the dungeon config of the current guild dungeon, logging when it is missing; with no
	/// current guild dungeon it returns null.
	/// </summary>
	public static Dungeon_config GetGuildDunConfig()
	{
		if (jGuildDunInfo != null)
		{
			Dungeon_config cfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(jGuildDunInfo.GuildDunId);
			if (cfg == null)
			{
				GameDebug.LogError("Can Not Find Dungeon Config | entry = " + jGuildDunInfo.GuildDunId.ToString());
			}
			return cfg;
		}
		return null;
	}

	public static GuildDunAward_config GetGuildDunAwardConfig()
	{
		if (jGuildDunInfo != null)
		{
			GuildDunAward_config cfg = ConfigMgr.getInstance().getByEntry<GuildDunAward_config>(jGuildDunInfo.GuildDunId);
			if (cfg == null)
			{
				GameDebug.LogError("Can Not Find Dungeon Award Config | entry = " + jGuildDunInfo.GuildDunId.ToString());
			}
			return cfg;
		}
		return null;
	}

	public static void SetGuildDunHero(GuildMapHeroInfo heroInfo)
	{
		if (dictGuildDunUnit.ContainsKey(heroInfo.HeroUId))
			dictGuildDunUnit[heroInfo.HeroUId] = heroInfo;
		else
			dictGuildDunUnit.Add(heroInfo.HeroUId, heroInfo);
	}

	/// <summary>
	/// Updates HP and revive count in place, or creates a new entry holding only those fields.
	/// </summary>
	public static void SetGuildDunHero(long heroUID, float fHPRate, int nReviveNum)
	{
		if (dictGuildDunUnit.ContainsKey(heroUID))
		{
			dictGuildDunUnit[heroUID].HPRate = fHPRate;
			dictGuildDunUnit[heroUID].AlreadyReviveNum = nReviveNum;
		}
		else
		{
			GuildMapHeroInfo heroInfo = new GuildMapHeroInfo();
			heroInfo.HeroUId = heroUID;
			heroInfo.HPRate = fHPRate;
			heroInfo.AlreadyReviveNum = nReviveNum;
			dictGuildDunUnit.Add(heroUID, heroInfo);
		}
	}

	/// <summary>
	/// Unknown heroes count as full HP.
	/// </summary>
	public static float GuildDunHeroHpRate(long unitUID)
	{
		GuildMapHeroInfo heroInfo;
		if (dictGuildDunUnit.TryGetValue(unitUID, out heroInfo)) return heroInfo.HPRate;
		return 1f;
	}

	/// <summary>
	/// Unknown heroes return -1 revives.
	/// </summary>
	public static int GuildDunHeroRevivalTime(long unitUID)
	{
		GuildMapHeroInfo heroInfo;
		if (dictGuildDunUnit.TryGetValue(unitUID, out heroInfo)) return heroInfo.AlreadyReviveNum;
		return -1;
	}

	/// <summary>
	/// A stage with PerposeId -1 counts as three stars. Otherwise the stars come from the boss info
	/// of that purpose ID, or 0 when there is none.
	/// </summary>
	public static int GetPreTeamRaidDunStar(int nDunID)
	{
		if (teamRaidInfo == null || teamRaidInfo.TeamBossInfos == null) return 0;

		TeamDun_config cfg = ConfigMgr.getInstance().getByEntry<TeamDun_config>(nDunID);
		if (cfg == null) return 0;

		int nStar = 0;
		TeamBossInfo bossInfo = new TeamBossInfo();
		if (cfg.PerposeId == -1)
		{
			nStar = 3;
		}
		else if (teamRaidInfo.TeamBossInfos.TryGetValue(cfg.PerposeId, out bossInfo))
		{
			nStar = bossInfo.WarStar;
		}
		return nStar;
	}

	public static void SetTeamRaidHelperInfo(int type, List<JChatUserInfoBase> listHelper)
	{
		if (dictTeamRaidHelperInfo.ContainsKey(type))
			dictTeamRaidHelperInfo[type] = listHelper;
		else
			dictTeamRaidHelperInfo.Add(type, listHelper);
	}

	/// <summary>
	/// Unknown types return a new empty list that is not stored.
	/// </summary>
	public static List<JChatUserInfoBase> GetTeamRaidHelperInfo(int type)
	{
		if (dictTeamRaidHelperInfo.ContainsKey(type)) return dictTeamRaidHelperInfo[type];
		return new List<JChatUserInfoBase>();
	}

	public static void SetTeamRaidHelperInvited(long accountId, float time)
	{
		if (dictTeamRaidHelperInviteRecord.ContainsKey(accountId))
			dictTeamRaidHelperInviteRecord[accountId] = time;
		else
			dictTeamRaidHelperInviteRecord.Add(accountId, time);
	}

	/// <summary>
	/// The int host ID is widened to long to match the keys written by SetTeamRaidHelperInvited;
	/// unknown IDs return 0.
	/// </summary>
	public static float GetTeamRaidHelperInvited(int nHostID)
	{
		if (dictTeamRaidHelperInviteRecord.ContainsKey(nHostID)) return dictTeamRaidHelperInviteRecord[nHostID];
		return 0f;
	}

	public static bool IsInRaidTeam(long nAccountUID)
	{
		foreach (JBossUserInfo user in teamRaidUsers)
		{
			if (nAccountUID == user.m_nAccountUID) return true;
		}
		return false;
	}

	/// <summary>
	/// Counts team raid members whose robot flag is not set.
	/// </summary>
	public static int GetTeamRaidNaturalPersonCount()
	{
		int nCount = 0;
		foreach (JBossUserInfo user in teamRaidUsers)
		{
			if (!user.IsRobot) nCount++;
		}
		return nCount;
	}

	/// <summary>
	/// Builds the player's boss-fight entry from the party list of the mode. AdA returns the cached
	/// AdASelfInfo when it is set. Other party types get only the account fields, and party slots
	/// that hold unowned IDs add null units.
	/// </summary>
	public static JBossUserInfo CreateSelfBossUserInfo(PartyType type)
	{
		JBossUserInfo userInfo = new JBossUserInfo();
		switch (type)
		{
			case PartyType.TeamRaid:
				for (int i = 0; i < listTeamRaidParty.Count; ++i)
				{
					userInfo.m_listUnitList.Add(GetUnitInfoByID(listTeamRaidParty[i]));
				}
				userInfo.WarPower = Dict.GetUnitBattleScore(listTeamRaidParty);
				break;
			case PartyType.AdA:
				if (AdASelfInfo != null) return AdASelfInfo;
				for (int i = 0; i < listAdAParty.Count; ++i)
				{
					userInfo.m_listUnitList.Add(GetUnitInfoByID(listAdAParty[i]));
				}
				userInfo.WarPower = Dict.GetUnitBattleScore(listAdAParty);
				break;
			case PartyType.PK:
				for (int i = 0; i < listPKParty.Count; ++i)
				{
					userInfo.m_listUnitList.Add(GetUnitInfoByID(listPKParty[i]));
				}
				userInfo.WarPower = Dict.GetUnitBattleScore(listPKParty);
				break;
		}
		userInfo.m_LeaderUnitID = jAccountInfo.m_sUnitID;
		userInfo.m_nAccountUID = jAccountInfo.m_nAccountUID;
		userInfo.m_sAccountLv = (short)accountLv;
		userInfo.m_strNick = jAccountInfo.m_strNick;
		userInfo.m_strNickTitle = string.IsNullOrEmpty(PageTeamRaid.TeamNickTitle) ? PageRaid.randomNickTitle : PageTeamRaid.TeamNickTitle;
		userInfo.m_nVipRank = jAccountInfo.m_byVIPStep;
		return userInfo;
	}

	public static EMoneyType GetRoomRewardMoneyType(GroupWarRewardType rewardType)
	{
		EMoneyType eType = EMoneyType.eNone;
		switch (rewardType)
		{
			case GroupWarRewardType.Equipment: eType = EMoneyType.ePersonEquip; break;
			case GroupWarRewardType.Gold: eType = EMoneyType.eGold; break;
			case GroupWarRewardType.Material: eType = EMoneyType.eConsumeItem; break;
			default: eType = EMoneyType.eNone; break;
		}
		return eType;
	}

	public static void ClearLastAccountCachedDatas()
	{
		PageTeamRaid.ClearCachedData();
	}

	/// <summary>
	/// Adds Value times count for the consumable of type 10 whose ID matches the configured
	/// AltarTicketId; a missing static config leaves the ID at 0.
	/// </summary>
	public static int GetTicketNum()
	{
		int nTicket = 0;
		int nTicketID = 0;
		static_var_config constant = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
		if (constant != null)
		{
			nTicketID = constant.AltarTicketId;
		}
		foreach (JConsumeItemInfo info in jAccountInfo.m_dictComsumeItem.Values)
		{
			ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sConsumeItemID);
			if (cfgItem == null) continue;
			if (cfgItem.Type == 10 && cfgItem.ConsumeItemID == nTicketID)
			{
				nTicket += cfgItem.Value * info.m_nConsumeItemCnt;
			}
		}
		return nTicket;
	}

	/// <summary>
	/// Expands each type-12 consumable into one entry per unit held, keyed 0, 1, 2 and so on, so
	/// two of item 5 and one of item 8 give {0:5, 1:5, 2:8}.
	/// </summary>
	public static Dictionary<long, int> GetWantedTokenInBag()
	{
		Dictionary<long, int> dictToken = new Dictionary<long, int>();
		long nIndex = 0;
		foreach (JConsumeItemInfo info in jAccountInfo.m_dictComsumeItem.Values)
		{
			ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sConsumeItemID);
			if (cfgItem != null && cfgItem.Type == 12)
			{
				for (int i = 0; i < info.m_nConsumeItemCnt; ++i)
				{
					dictToken.Add(nIndex++, (int)info.m_sConsumeItemID);
				}
			}
		}
		return dictToken;
	}

	/// <summary>
	/// Keeps held consumables of the given type that have an auction config for the auction type,
	/// keyed by a running index.
	/// </summary>
	public static Dictionary<long, JConsumeItemInfo> GetConsumeToAuction(int itemType, int type)
	{
		Dictionary<long, JConsumeItemInfo> dictItem = new Dictionary<long, JConsumeItemInfo>();
		long nIndex = 0;
		foreach (JConsumeItemInfo info in jAccountInfo.m_dictComsumeItem.Values)
		{
			if (info.m_nConsumeItemCnt > 0)
			{
				ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sConsumeItemID);
				if (cfgItem != null && itemType == cfgItem.Type)
				{
					Auction_config cfgAuction = ConfigMgrHelper.GetAuctionConfig((short)cfgItem.ConsumeItemID, type);
					if (cfgAuction != null)
					{
						dictItem.Add(nIndex++, info);
					}
				}
			}
		}
		return dictItem;
	}

	/// <summary>
	/// Keeps held consumables of the type, keyed by their item UID.
	/// </summary>
	public static Dictionary<long, JConsumeItemInfo> GetConsumeItemsByType(EConsumeItemType type)
	{
		Dictionary<long, JConsumeItemInfo> dictItem = new Dictionary<long, JConsumeItemInfo>();
		foreach (JConsumeItemInfo info in jAccountInfo.m_dictComsumeItem.Values)
		{
			if (info.m_nConsumeItemCnt > 0)
			{
				ConsumeItem_config cfgItem = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(info.m_sConsumeItemID);
				if (cfgItem != null && (int)type == cfgItem.Type)
				{
					dictItem.Add(info.m_nConsumeItemUID, info);
				}
			}
		}
		return dictItem;
	}

	public static void ClearLastAccountTags()
	{
		PageMainUi.showOnce = false;
	}

	/// <summary>
	/// On an auth server the VIP popup is blocked with a message and reported as blocked.
	/// </summary>
	public static bool PageAbadoned(string pageName)
	{
		if (IsAuthServer() && "PopupVIP" == pageName)
		{
			PageMgr.AddSystemMessage(STR.Get("UI24038"), string.Empty, string.Empty, string.Empty);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Announces a quest reward as one system message: the quest name, then money, consumables,
	/// gems, units and personal equipment. It does nothing if the quest ID is unknown, and the
	/// configs for every listed drop must exist.
	/// </summary>
	public static void SetQuestReward(JDropInfo infoDrop, List<JMoneyInfo> listMoney, int nQuestID = -1, byte bStep = 0)
	{
		StringBuilder strAppend = new StringBuilder();

		JDictQuestInfo jQuestInfo;
		if (!QuestMgr.getInstance().m_dictQuest.TryGetValue((short)nQuestID, out jQuestInfo))
			return;
		string strName = string.Empty;
		string strDesc = string.Empty;
		int nAchieveCnt = 0;
		GetQuestNameAndDesc(jQuestInfo, bStep, nAchieveCnt, ref strName, ref strDesc);

		strAppend.Append(STR.Get("UI24033") + " <color='#ffcc00'>" + strName + "</color> ");

		if (listMoney != null)
		{
			foreach (JMoneyInfo info in listMoney)
			{
				strAppend.Append(STR.Get("UI0373") + MoneyInfo.GetTypeName((EMoneyType)info.m_byRewardType, -1) + " x" + info.m_nGetValue + " ");
			}
		}

		foreach (BagItemDetail itemDetial in infoDrop.Commons)
		{
			if (itemDetial.Type == (byte)EDropItemType.ConsumeItem)
			{
				ConsumeItem_config cfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(itemDetial.ConfigId);
				strAppend.Append(STR.Get("UI0373") + STR.Get(cfg.Name) + " x" + itemDetial.ChangeNum + " ");
			}
		}

		foreach (SingleItemDetail itemDetial in infoDrop.SingleItems)
		{
			if (itemDetial.ItemType == (byte)ItemKind.Gem)
			{
				Gem_config cfg = ConfigMgr.getInstance().getByEntry<Gem_config>(itemDetial.ConfigId);
				strAppend.Append(STR.Get("UI0373") + STR.Get(cfg.GemName) + " x1 ");
			}
		}

		List<int> helpers = new List<int>();

		foreach (JUnitInfo unit in infoDrop.UnitInfos)
		{
			Unit_config cfg = ConfigMgr.getInstance().getByEntry<Unit_config>((short)unit.m_sUnitID);
			strAppend.Append(STR.Get("UI0373") + STR.Get(cfg.Prefixes) + " x1 ");
			helpers.Add((int)(short)unit.m_sUnitID);
		}

		foreach (JPersonalEquipInfo equip in infoDrop.Equips)
		{
            FastBuf.PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(equip.EquipID);
			strAppend.Append(STR.Get("UI0373") + STR.Get(cfg.Name) + " x1 ");
		}

		GameDebug.LogWarning("quest reward " + strAppend);
		PageMgr.AddSystemMessage(strAppend.ToString(), string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// Same summary without the quest name. Consumables and gems whose config is missing are left
	/// out.
	/// </summary>
	public static void SetRewardDesc(JDropInfo infoDrop, List<JMoneyInfo> listMoney)
	{
		StringBuilder strAppend = new StringBuilder();

		strAppend.Append(STR.Get("UI23040"));

		if (listMoney != null)
		{
			foreach (JMoneyInfo info in listMoney)
			{
				strAppend.Append(MoneyInfo.GetTypeName((EMoneyType)info.m_byRewardType, -1) + " x" + info.m_nGetValue + " ");
			}
		}

		foreach (BagItemDetail itemDetial in infoDrop.Commons)
		{
			if (itemDetial.Type == (byte)EDropItemType.ConsumeItem)
			{
				ConsumeItem_config cfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(itemDetial.ConfigId);
				if (cfg != null)
					strAppend.Append(STR.Get(cfg.Name) + " x" + itemDetial.ChangeNum + " ");
			}
		}
		foreach (SingleItemDetail itemDetial in infoDrop.SingleItems)
		{
			if (itemDetial.ItemType == (byte)ItemKind.Gem)
			{
				Gem_config cfg = ConfigMgr.getInstance().getByEntry<Gem_config>(itemDetial.ConfigId);

				if (cfg != null)
				{
					strAppend.Append(STR.Get(cfg.GemName) + " x1 ");
				}
			}
		}

		foreach (JUnitInfo unit in infoDrop.UnitInfos)
		{
			Unit_config cfg = ConfigMgr.getInstance().getByEntry<Unit_config>((short)unit.m_sUnitID);
			strAppend.Append(STR.Get("UI0373") + STR.Get(cfg.Prefixes) + " x1 ");
		}

		foreach (JPersonalEquipInfo equip in infoDrop.Equips)
		{
            FastBuf.PerEquip_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.PerEquip_config>(equip.EquipID);
			strAppend.Append(STR.Get("UI0373") + STR.Get(cfg.Name) + " x1 ");
		}

		PageMgr.AddSystemMessage(strAppend.ToString(), string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// Returns the owned units among the configs marked IsShow, in config list order.
	/// </summary>
	public static List<JUnitInfo> GetUnitInfoListRealExist()
	{
		List<JUnitInfo> retList = new List<JUnitInfo>();
		int nIndex = 0;

		ArrayList jUnitList = ConfigMgr.getInstance().getList<Unit_config>();
		foreach (Unit_config jUnitCfg in jUnitList)
		{
			if (!jUnitCfg.IsShow) { continue; }
			
			JUnitInfo jUnitInfo = Info.GetUnitInfoByID((short)jUnitCfg.UnitID);
			
			if (jUnitInfo != null) {
				retList.Add(jUnitInfo);
			}
		}
		return retList;
	}

	/// <summary>
	/// True only when every required unit is owned at or above its required level; a null list is
	/// false and an empty list is true.
	/// </summary>
	public static bool PreUnitInfoFulfils(List<RecruitUnitParam> _rParams)
	{
		if (_rParams == null) { return false; }
		for (int i = 0, cnt = _rParams.Count; i < cnt; ++i)
		{
			JUnitInfo _uInfo = GetUnitInfoByID((short)_rParams[i].param0);
			if (_uInfo == null) { return false; }

			if (ConfigMgrHelper.GetUnitLv((int)_uInfo.m_nUnitExp) < _rParams[i].param1)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Checks only requirements for the given table ID: true on the first that is met, false when
	/// the unit is not owned or when no requirement with that ID is met.
	/// </summary>
	public static bool PreUnitInfoFulfils(List<RecruitUnitParam> _rParams, int nTableID)
	{
		if (_rParams == null) { return false; }
		for (int i = 0, cnt = _rParams.Count; i < cnt; ++i)
		{
			if (_rParams[i].param0 != nTableID) { continue; }
			JUnitInfo _uInfo = GetUnitInfoByID((short)(_rParams[i].param0));
			if (_uInfo == null) { return false; }
			if (ConfigMgrHelper.GetUnitLv((int)_uInfo.m_nUnitExp) >= _rParams[i].param1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Combines an "owned/total" count of prerequisite heroes with the parameter descriptions,
	/// separated by a newline. List.Remove drops only the first -1 entry.
	/// </summary>
	public static string StringDescOfRecruitUnit(int nTableUnitID)
	{
		string strDesc = string.Empty;
		Unit_config cfgUnit = ConfigMgr.getInstance().getByEntry<Unit_config>(nTableUnitID);
		if (cfgUnit != null)
		{
			List<int> preHeroes = StrParser.ParseDecIntList(cfgUnit.RecruitPreHero, 0, '_');
			preHeroes.Remove(-1);
			int nTotal = preHeroes.Count;
			if (nTotal > 0)
			{
				int nOwned = 0;
				for (int i = 0; i < nTotal; ++i)
				{
					if (GetUnitInfoByID((short)preHeroes[i]) != null) nOwned++;
				}
				strDesc += STR.Get("UI25621") + "<color='#feec54'>(" + nOwned.ToString() + "/" + nTotal.ToString() + ")</color>";
			}
		}

		string strParamDesc = StringDescOfRecruitUnitParam(ConfigMgrHelper.GetRecruitParams(nTableUnitID), nTableUnitID);
		if (!string.IsNullOrEmpty(strDesc))
		{
			strDesc += "\n";
		}
		if (!string.IsNullOrEmpty(strParamDesc))
		{
			strDesc += strParamDesc;
		}
		return strDesc;
	}

	/// <summary>
	/// Joins the non-empty descriptions with newlines.
	/// </summary>
	public static string StringDescOfRecruitUnitParam(List<RecruitUnitParam> _rParams, int nTableUnitID)
	{
		string strDesc = string.Empty;
		if (_rParams != null)
		{
			for (int i = 0, cnt = _rParams.Count; i < cnt; ++i)
			{
				string strParam = StringDescOfRecruitUnitParam(_rParams[i], nTableUnitID);
				if (!string.IsNullOrEmpty(strParam))
				{
					if (i > 0 && !string.IsNullOrEmpty(strDesc))
					{
						strDesc += "\n";
					}
					strDesc += strParam;
				}
			}
		}
		return strDesc;
	}

	/// <summary>
	/// Returns the text for one recruit condition with its progress. eMoney shows nothing,
	/// eQuestOrMoney shows only while no story choice is set, and grade progress is shown minus
	/// one.
	/// </summary>
	public static string StringDescOfRecruitUnitParam(RecruitUnitParam _rParam, int nTableUnitID)
	{
		string strDesc = string.Empty;
		if (_rParam != null)
		{
			switch ((RecruitUnitParamType)_rParam.paramType)
			{
				case RecruitUnitParamType.eDungeonPassed:
					{
						Dungeon_config cfgDun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(_rParam.param0);
						if (cfgDun != null)
						{
							// The dungeon counts as passed when the top cleared normal dungeon ID
							// is at or above the required one, shown as (1/1) or (0/1).
							strDesc = STR.Get("UI24123", cfgDun.ChapterID.ToString() + "-" + cfgDun.OrderInChapter.ToString()) + "<color='#feec54'>(" + (jAccountInfo.m_sTopAdvDunID >= _rParam.param0 ? "1" : "0") + "/1)</color>";
						}
					}
					break;
				case RecruitUnitParamType.eSignInDays:
					strDesc = STR.Get("UI25625", _rParam.param0.ToString());
					break;
				case RecruitUnitParamType.eMoney:
					break;
				case RecruitUnitParamType.eQuestOrMoney:
					if (string.IsNullOrEmpty(jAccountInfo.StoryChoose))
					{
						Unit_config cfgUnit = ConfigMgr.getInstance().getByEntry<Unit_config>(nTableUnitID);
						if (cfgUnit != null)
						{
							strDesc = STR.Get(cfgUnit.RecruitDes) + "<color='#feec54'>(0/1)</color>";
						}
					}
					break;
				case RecruitUnitParamType.eUnitLv:
					{
						Unit_config cfgUnit = ConfigMgr.getInstance().getByEntry<Unit_config>(_rParam.param0);
						if (cfgUnit != null)
						{
							JUnitInfo unitInfo = GetUnitInfoByID((short)_rParam.param0);
							int nLv = 0;
							if (unitInfo != null)
							{
								nLv = ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);
							}
							strDesc = STR.Get("UI25601", STR.Get(cfgUnit.Prefixes), _rParam.param1.ToString()) + "<color='#feec54'>(" + nLv.ToString() + "/" + _rParam.param1.ToString() + ")</color>";
						}
					}
					break;
				case RecruitUnitParamType.eUnitGrade:
					{
						Unit_config cfgUnit = ConfigMgr.getInstance().getByEntry<Unit_config>(_rParam.param0);
						if (cfgUnit != null)
						{
							JUnitInfo unitInfo = GetUnitInfoByID((short)_rParam.param0);
							int nGrade = 0;
							if (unitInfo != null)
							{
								nGrade = (byte)unitInfo.m_byUnitGrade - 1;
							}
							int nNeedGrade = _rParam.param1 - 1;
							strDesc = STR.Get("UI25602", STR.Get(cfgUnit.Prefixes), nNeedGrade.ToString()) + "<color='#feec54'>(" + nGrade.ToString() + "/" + nNeedGrade.ToString() + ")</color>";
						}
					}
					break;
				case RecruitUnitParamType.eNobility:
					{
						Nobility_config cfgNobility = ConfigMgr.getInstance().getByEntry<Nobility_config>(_rParam.param0);
						if (cfgNobility != null)
						{
							strDesc = STR.Get("UI25372") + STR.Get(cfgNobility.Name) + "<color='#feec54'>(" + jAccountInfo.m_iNobilityLv.ToString() + "/" + _rParam.param0.ToString() + ")</color>";
						}
					}
					break;
				default:
					break;
			}
		}
		return strDesc;
	}

	/// <summary>
	/// Starts a local test raid with two human users: the first has the player's UID and the second
	/// UID -1. Each user gets three test units, table IDs 19 to 21 for the first and 20 to 22 for
	/// the second. It then turns on the new network battle and starts TestTeamRaid on a fixed
	/// dungeon.
	/// </summary>
	public static void StartTestTeamRaid()
	{
		teamRaidUsers.Clear();
		for (int i = 0; i < 2; ++i)
		{
			JBossUserInfo userInfo = new JBossUserInfo();
			userInfo.m_nAccountUID = i == 0 ? jAccountInfo.m_nAccountUID : -i;
			userInfo.m_sBossLv = 60;
			userInfo.IsRobot = false;
			userInfo.m_sAccountLv = 60;
			for (int j = 0; j < 3; ++j)
			{
				userInfo.m_listUnitList.Add(TestUnitInfo((short)(18 + i + j + 1)));
			}
			teamRaidUsers.Add(userInfo);
		}
		NewNetBattle = true;
		PageTeamRaid.SelectDunID = 10912;
		StartBattle(PartyType.TestTeamRaid, null);
	}

	/// <summary>
	/// Builds a strong test unit. Table IDs wrap into 1 to 21, so 22 becomes 1; the UID is the
	/// table ID times 10000. Base stats and abilities are stored as flat values with bonus entries
	/// offset by 1000, abilities are offset by 50 with ability 11 skipped, and keys 51 and 56 are
	/// then overwritten.
	/// </summary>
	public static JUnitInfo TestUnitInfo(short sTableID)
	{
		JUnitInfo unitInfo = new JUnitInfo();
		unitInfo.m_sUnitID = (short)((sTableID - 1) % 21 + 1);
		unitInfo.m_byUnitGrade = (byte)3;
		unitInfo.m_byUpgStep = (byte)5;
		unitInfo.m_nUnitExp = 80000;
		unitInfo.m_nUnitUID = sTableID * 10000;
		unitInfo.PersonalEquipId = 50008 + sTableID * 100;
		unitInfo.PersonalEquipScore = 5000;
		unitInfo.FightValue = 5000 + sTableID;
		for (int i = 0; i < 5; ++i)
		{
			unitInfo.m_listSkillLv.Add((byte)50);
		}
		foreach (TalnoTec.IXRANOWorld.CommonData.BaseStatType statType in Enum.GetValues(typeof(TalnoTec.IXRANOWorld.CommonData.BaseStatType)))
		{
			unitInfo.Attrs.Add((int)statType, 100000L);
			unitInfo.Attrs.Add((int)statType + 1000, 1000L);
		}
		foreach (TalnoTec.IXRANOWorld.CommonData.AbilityType abilityType in Enum.GetValues(typeof(TalnoTec.IXRANOWorld.CommonData.AbilityType)))
		{
			if ((int)abilityType != 11)
			{
				unitInfo.Attrs.Add((int)abilityType + 50, 500000L);
				unitInfo.Attrs.Add((int)abilityType + 1050, 1000L);
			}
		}
		unitInfo.Attrs[51] = 3000000L;
		unitInfo.Attrs[56] = 0L;
		return unitInfo;
	}

	/// <summary>
	/// Returns a one-entry skill-to-level dictionary.
	/// </summary>
	public static Dictionary<byte, byte> TestGuildSkill(byte skillID, byte lv)
	{
		Dictionary<byte, byte> dictSkill = new Dictionary<byte, byte>();
		dictSkill.Add(skillID, lv);
		return dictSkill;
	}

	public static Dictionary<byte, byte> TestAccountSkill(byte skillID, byte lv)
	{
		Dictionary<byte, byte> dictSkill = new Dictionary<byte, byte>();
		dictSkill.Add(skillID, lv);
		return dictSkill;
	}
}
