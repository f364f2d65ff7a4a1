/*
 * Turns tab-separated text rows into typed configuration records, one class per table, each
 * derived from ConfigExtensible. Every Deserialize splits its row on tab characters and copies the
 * columns into public fields strictly by position. It converts each column with the inherited
 * ParseDecInt, ParseFloat or ParseBool helper, or keeps it as raw text. getEntry returns one
 * integer column as the record's key, and getStringEntry returns an empty string in every class
 * here. No constructor fills the fields, so a caller must run Deserialize on a row before reading
 * the fields or the key.
 */
using System;
namespace FastBuf
{
	/// <summary>
	/// Maps a 145-column row, indexes 0 through 144, onto one field per column: 119 integer
	/// columns, 12 float columns and 14 text columns.
	/// </summary>
	public class static_var_config: ConfigExtensible
	{
		/// <summary>
		/// Fields are declared in the same order as their column indexes, from
		/// GuildWarStartInterval at index 0 to SyntheticItem at index 144. The declaration list
		/// therefore doubles as a map of the row layout, and inserting a column means shifting
		/// every later index by hand.
		/// </summary>
		public int GuildWarStartInterval;
		public string DayResetTime;
		public int LimitTime_BattleBoss;
		public int ReqLevel_Evil;
		public int ReqLevel_Goddess;
		public int StartTime_Evil;
		public int StartTime_Goddess;
		public int FinishTime_Evil;
		public int FinishTime_Goddess;
		public int Count_Evil;
		public int Count_Goddess;
		public int GuildDunRevivalRefuse;
		public int GuildDunRevivalLimitTimes;
		public int GuildDunRevialCubic;
		public float GuildDunRevialRate;
		public int GuildDunTopLimit;
		public int GuildViceChairmanNum;
		public int GuildDunMaxBattleTeam;
		public string GuildDunOpenTime;
		public int PerFloated;
		public int PerBackpackMax;
		public int GemCompCount;
		public int TeamRaidMaxEnterTimes;
		public int TeamRaidEnterTimesRecoverPeriod;
		public int TeamRaidWaitingCount;
		public float SubdueHit;
		public int SubstitutionTime;
		public int AltarTicketId;
		public int AltarTicketNum;
		public int HeroSoulId;
		public int EliteRefreshTime;
		public int ExitGuildCd;
		public int LvGiftsVip;
		public int LvGiftsPrice;
		public int OneKeySweep;
		public int RecommendedFriendNum;
		public int FriendTopNum;
		public int FriendMaxGetNum;
		public int FriendGogiNum;
		public int LenusRecoverTime;
		public int PKWaitingCount;
		public int WorldChatLevel;
		public int WorldChatCD;
		public int TeamChatCD;
		public int GuildChatCD;
		public int SpeechTime;
		public int DamageReduce_PierceToNormal;
		public int WantedGoldNum;
		public int TeamPlatformSearchCD;
		public int SellPlatformSearchCD;
		public int MaxWantedHoldNum;
		public int MaxWantedOnSaleNum;
		public int MaxAdARoomCountPerPage;
		public int Count_Normal;
		public int Count_God;
		public string PvEPowerCorrect1;
		public string PvEPowerCorrect2;
		public string PvEPowerCorrect3;
		public string PvPPowerCorrect1;
		public string PvPPowerCorrect2;
		public string PvPPowerCorrect3;
		public int BuyGogi;
		public int WantedSearchCD;
		public int WantedSearchNum;
		public int WantedSearchFirest;
		public int DevilBossMaxHarmRecordNum;
		public int CombatRiotRatio;
		public string DevilBossRankRewardCount;
		public int WantedSceneLoadTimeout;
		public int BetSelectTime;
		public int BetStartTime;
		public int UnlockExploreBe;
		public int ORCId;
		public int MaxWantedRoomCe;
		public int WantedOpenFb;
		public int AutoBattleID;
		public int DunSweepLevel;
		public int AutoBattleDunID;
		public int AuctionFreeze;
		public int AuctionShelves;
		public int AuctionConcem;
		public int AuctionStall;
		public int ControlReduceRatio;
		public string CreatItem;
		public string CreatHero;
		public int AuctionGemLv;
		public int AuctionPerEquipLv;
		public int StrengthUpLimit;
		public int StrengthResumeTime;
		public int StrengthAddValue;
		public int ExpAddBeginDays;
		public int UnfinishedFeedbackRate;
		public int UnfishedFeedbackDayLimit;
		public float AVOID_COOLTIME_ORI;
		public float DEFENCE_COOLTIME_ORI;
		public int DungeonAutoPlayMaxCount;
		public int DungeonAutoPlayOneTime;
		public int MailAttachmentDays;
		public int MailGeneralDays;
		public int DunAutoPlayLevel;
		public int DonateMinGold;
		public int DonateMinRenown;
		public int PerEquipScoreBase;
		public int GuildTaskTime;
		public int KnightDunPlayMaxCount;
		public int Lenus33SelectTime;
		public int Lenus33IntegralWin;
		public int Lenus33IntegralCorrect;
		public int Lenus33IntegralLose;
		public int Lenus33MaxEnterTimes;
		public float BackMoveRate;
		public int Lenus33Diff;
		public int Lenus33DiffTime;
		public int Lenus33ReadyTime;
		public int Lenus33FightTime;
		public int FirstBattleScene;
		public int FirstBattleWeapon;
		public int Lenus33PlayerNum;
		public float NewFunctionTime;
		public float MoreNewFunctionTime;
		public int LenusDiffTime;
		public int LenusSelectTime;
		public float NewFunctionWaitTime;
		public int ActiveTime;
		public float CG_LagTime;
		public int StrengthWarning;
		public float MainUiBgmVolume;
		public int TeamDungeonPlayerNum;
		public int NotifyRenownValue;
		public int LenusDiffRate;
		public int AutoPlayCloseResultTime;
		public int Count_DayChallengeTower;
		public int Count_DaySweepTower;
		public string Cost_DayChallengeTower;
		public string Pk_Gain;
		public float DungeonCdDown;
		public float DungeonCdUp;
		public int ChatMsgExpire;
		public int ChatMsgSaveNum;
		public int ChatMsgGetTimeLimit;
		public int GmNoticeLevel;
		public int Blackmarket_RefreshTime;
		public string DownloadGift;
		public int SyntheticBoxPrice;
		public int SyntheticItem;
		/// <summary>
		/// Reads the columns by fixed index with no bounds check. A row with fewer than 145
		/// tab-separated parts throws IndexOutOfRangeException at the first missing index, and by
		/// then the earlier fields have already been overwritten, so a failed call can leave the
		/// object half updated. Columns beyond index 144 are ignored.
		/// </summary>
		public override void Deserialize(string buffer) {
			String data = buffer;
			// Split keeps empty entries, so two adjacent tabs give an empty string at that index
			// instead of shifting the later columns. An empty buffer splits into a single empty
			// element, so reading index 1 throws.
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			GuildWarStartInterval = ParseDecInt(fields[0]);
			// Text columns are stored exactly as split, with no trimming or parsing. A cell can
			// never contain a tab, because the tab is the separator.
			DayResetTime = fields[1];
			LimitTime_BattleBoss = ParseDecInt(fields[2]);
			ReqLevel_Evil = ParseDecInt(fields[3]);
			ReqLevel_Goddess = ParseDecInt(fields[4]);
			StartTime_Evil = ParseDecInt(fields[5]);
			StartTime_Goddess = ParseDecInt(fields[6]);
			FinishTime_Evil = ParseDecInt(fields[7]);
			FinishTime_Goddess = ParseDecInt(fields[8]);
			Count_Evil = ParseDecInt(fields[9]);
			Count_Goddess = ParseDecInt(fields[10]);
			GuildDunRevivalRefuse = ParseDecInt(fields[11]);
			GuildDunRevivalLimitTimes = ParseDecInt(fields[12]);
			GuildDunRevialCubic = ParseDecInt(fields[13]);
			// The float columns in this row, all read with ParseFloat, are indexes 14, 25, 93, 94,
			// 110, 118, 119, 122, 124, 126, 135 and 136. Only index 25 is rescaled after parsing.
			GuildDunRevialRate = ParseFloat(fields[14]);
			GuildDunTopLimit = ParseDecInt(fields[15]);
			GuildViceChairmanNum = ParseDecInt(fields[16]);
			GuildDunMaxBattleTeam = ParseDecInt(fields[17]);
			GuildDunOpenTime = fields[18];
			PerFloated = ParseDecInt(fields[19]);
			PerBackpackMax = ParseDecInt(fields[20]);
			GemCompCount = ParseDecInt(fields[21]);
			TeamRaidMaxEnterTimes = ParseDecInt(fields[22]);
			TeamRaidEnterTimesRecoverPeriod = ParseDecInt(fields[23]);
			TeamRaidWaitingCount = ParseDecInt(fields[24]);
			// This is the only column in the row scaled on load: the parsed number is divided by
			// 10000. A cell that ParseFloat reads as 2500 ends up as 0.25, and one read as 10000
			// ends up as 1.0, so any reader of SubdueHit sees the scaled value, not the table's.
			SubdueHit = ParseFloat(fields[25])/10000f;
			SubstitutionTime = ParseDecInt(fields[26]);
			AltarTicketId = ParseDecInt(fields[27]);
			AltarTicketNum = ParseDecInt(fields[28]);
			HeroSoulId = ParseDecInt(fields[29]);
			EliteRefreshTime = ParseDecInt(fields[30]);
			ExitGuildCd = ParseDecInt(fields[31]);
			LvGiftsVip = ParseDecInt(fields[32]);
			LvGiftsPrice = ParseDecInt(fields[33]);
			OneKeySweep = ParseDecInt(fields[34]);
			RecommendedFriendNum = ParseDecInt(fields[35]);
			FriendTopNum = ParseDecInt(fields[36]);
			FriendMaxGetNum = ParseDecInt(fields[37]);
			FriendGogiNum = ParseDecInt(fields[38]);
			LenusRecoverTime = ParseDecInt(fields[39]);
			PKWaitingCount = ParseDecInt(fields[40]);
			WorldChatLevel = ParseDecInt(fields[41]);
			WorldChatCD = ParseDecInt(fields[42]);
			TeamChatCD = ParseDecInt(fields[43]);
			GuildChatCD = ParseDecInt(fields[44]);
			SpeechTime = ParseDecInt(fields[45]);
			DamageReduce_PierceToNormal = ParseDecInt(fields[46]);
			WantedGoldNum = ParseDecInt(fields[47]);
			TeamPlatformSearchCD = ParseDecInt(fields[48]);
			SellPlatformSearchCD = ParseDecInt(fields[49]);
			MaxWantedHoldNum = ParseDecInt(fields[50]);
			MaxWantedOnSaleNum = ParseDecInt(fields[51]);
			MaxAdARoomCountPerPage = ParseDecInt(fields[52]);
			Count_Normal = ParseDecInt(fields[53]);
			Count_God = ParseDecInt(fields[54]);
			// Indexes 55 through 60 are six consecutive text columns, kept unparsed.
			PvEPowerCorrect1 = fields[55];
			PvEPowerCorrect2 = fields[56];
			PvEPowerCorrect3 = fields[57];
			PvPPowerCorrect1 = fields[58];
			PvPPowerCorrect2 = fields[59];
			PvPPowerCorrect3 = fields[60];
			BuyGogi = ParseDecInt(fields[61]);
			WantedSearchCD = ParseDecInt(fields[62]);
			WantedSearchNum = ParseDecInt(fields[63]);
			WantedSearchFirest = ParseDecInt(fields[64]);
			DevilBossMaxHarmRecordNum = ParseDecInt(fields[65]);
			CombatRiotRatio = ParseDecInt(fields[66]);
			DevilBossRankRewardCount = fields[67];
			WantedSceneLoadTimeout = ParseDecInt(fields[68]);
			BetSelectTime = ParseDecInt(fields[69]);
			BetStartTime = ParseDecInt(fields[70]);
			UnlockExploreBe = ParseDecInt(fields[71]);
			ORCId = ParseDecInt(fields[72]);
			MaxWantedRoomCe = ParseDecInt(fields[73]);
			WantedOpenFb = ParseDecInt(fields[74]);
			AutoBattleID = ParseDecInt(fields[75]);
			DunSweepLevel = ParseDecInt(fields[76]);
			AutoBattleDunID = ParseDecInt(fields[77]);
			AuctionFreeze = ParseDecInt(fields[78]);
			AuctionShelves = ParseDecInt(fields[79]);
			AuctionConcem = ParseDecInt(fields[80]);
			AuctionStall = ParseDecInt(fields[81]);
			ControlReduceRatio = ParseDecInt(fields[82]);
			CreatItem = fields[83];
			CreatHero = fields[84];
			AuctionGemLv = ParseDecInt(fields[85]);
			AuctionPerEquipLv = ParseDecInt(fields[86]);
			StrengthUpLimit = ParseDecInt(fields[87]);
			StrengthResumeTime = ParseDecInt(fields[88]);
			StrengthAddValue = ParseDecInt(fields[89]);
			ExpAddBeginDays = ParseDecInt(fields[90]);
			UnfinishedFeedbackRate = ParseDecInt(fields[91]);
			UnfishedFeedbackDayLimit = ParseDecInt(fields[92]);
			AVOID_COOLTIME_ORI = ParseFloat(fields[93]);
			DEFENCE_COOLTIME_ORI = ParseFloat(fields[94]);
			DungeonAutoPlayMaxCount = ParseDecInt(fields[95]);
			DungeonAutoPlayOneTime = ParseDecInt(fields[96]);
			MailAttachmentDays = ParseDecInt(fields[97]);
			MailGeneralDays = ParseDecInt(fields[98]);
			DunAutoPlayLevel = ParseDecInt(fields[99]);
			DonateMinGold = ParseDecInt(fields[100]);
			DonateMinRenown = ParseDecInt(fields[101]);
			PerEquipScoreBase = ParseDecInt(fields[102]);
			GuildTaskTime = ParseDecInt(fields[103]);
			KnightDunPlayMaxCount = ParseDecInt(fields[104]);
			Lenus33SelectTime = ParseDecInt(fields[105]);
			Lenus33IntegralWin = ParseDecInt(fields[106]);
			Lenus33IntegralCorrect = ParseDecInt(fields[107]);
			Lenus33IntegralLose = ParseDecInt(fields[108]);
			Lenus33MaxEnterTimes = ParseDecInt(fields[109]);
			BackMoveRate = ParseFloat(fields[110]);
			Lenus33Diff = ParseDecInt(fields[111]);
			Lenus33DiffTime = ParseDecInt(fields[112]);
			Lenus33ReadyTime = ParseDecInt(fields[113]);
			Lenus33FightTime = ParseDecInt(fields[114]);
			FirstBattleScene = ParseDecInt(fields[115]);
			FirstBattleWeapon = ParseDecInt(fields[116]);
			Lenus33PlayerNum = ParseDecInt(fields[117]);
			NewFunctionTime = ParseFloat(fields[118]);
			MoreNewFunctionTime = ParseFloat(fields[119]);
			LenusDiffTime = ParseDecInt(fields[120]);
			LenusSelectTime = ParseDecInt(fields[121]);
			NewFunctionWaitTime = ParseFloat(fields[122]);
			ActiveTime = ParseDecInt(fields[123]);
			CG_LagTime = ParseFloat(fields[124]);
			StrengthWarning = ParseDecInt(fields[125]);
			MainUiBgmVolume = ParseFloat(fields[126]);
			TeamDungeonPlayerNum = ParseDecInt(fields[127]);
			NotifyRenownValue = ParseDecInt(fields[128]);
			LenusDiffRate = ParseDecInt(fields[129]);
			AutoPlayCloseResultTime = ParseDecInt(fields[130]);
			Count_DayChallengeTower = ParseDecInt(fields[131]);
			Count_DaySweepTower = ParseDecInt(fields[132]);
			Cost_DayChallengeTower = fields[133];
			Pk_Gain = fields[134];
			DungeonCdDown = ParseFloat(fields[135]);
			DungeonCdUp = ParseFloat(fields[136]);
			ChatMsgExpire = ParseDecInt(fields[137]);
			ChatMsgSaveNum = ParseDecInt(fields[138]);
			ChatMsgGetTimeLimit = ParseDecInt(fields[139]);
			GmNoticeLevel = ParseDecInt(fields[140]);
			Blackmarket_RefreshTime = ParseDecInt(fields[141]);
			DownloadGift = fields[142];
			SyntheticBoxPrice = ParseDecInt(fields[143]);
			// Index 144 is the highest read, so the row has to split into at least 145 parts for
			// the call to finish.
			SyntheticItem = ParseDecInt(fields[144]);

		}

		/// <summary>
		/// The integer key is column 0, the same value stored in GuildWarStartInterval, so two rows
		/// with equal values in that column produce equal keys.
		/// </summary>
		public override int getEntry() { return GuildWarStartInterval; }
		/// <summary>
		/// Every class in this file returns string.Empty here, which leaves getEntry's integer as
		/// the only key value that can differ between records.
		/// </summary>
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Maps a nine-column row of integers, all parsed with ParseDecInt, keyed by ID from column 0.
	/// </summary>
	public class Statistics_config: ConfigExtensible
	{
		public int ID;
		public int HeroSkillLv;
		public int WeaponEnhanceLv;
		public int WeaponEvo;
		public int WeaponSkillCount;
		public int EquipSuitCount;
		public int EquipGS;
		public int StarImageLv;
		public int NobilityLv;
		/// <summary>
		/// Index 8 is the last column read, so a row needs at least nine tab-separated parts; a
		/// shorter row throws before NobilityLv is assigned.
		/// </summary>
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			ID = ParseDecInt(fields[0]);
			HeroSkillLv = ParseDecInt(fields[1]);
			WeaponEnhanceLv = ParseDecInt(fields[2]);
			WeaponEvo = ParseDecInt(fields[3]);
			WeaponSkillCount = ParseDecInt(fields[4]);
			EquipSuitCount = ParseDecInt(fields[5]);
			EquipGS = ParseDecInt(fields[6]);
			StarImageLv = ParseDecInt(fields[7]);
			NobilityLv = ParseDecInt(fields[8]);

		}

		public override int getEntry() { return ID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has eleven columns: an integer key at index 0, then ten float columns at indexes 1 through
	/// 10, read in declaration order.
	/// </summary>
	public class StatToAbility_config: ConfigExtensible
	{
		public int StatEnum;
		public float MaxHP;
		public float PhysicAttack;
		public float magicAttack;
		public float PhysicDefence;
		public float MagicDefence;
		public float Critical;
		public float ImmuneCritical;
		public float Hit;
		public float Dodge;
		public float Attack;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			StatEnum = ParseDecInt(fields[0]);
			MaxHP = ParseFloat(fields[1]);
			PhysicAttack = ParseFloat(fields[2]);
			// The lower-case field name does not change the layout: magicAttack takes index 3,
			// between PhysicAttack at index 2 and PhysicDefence at index 4.
			magicAttack = ParseFloat(fields[3]);
			PhysicDefence = ParseFloat(fields[4]);
			MagicDefence = ParseFloat(fields[5]);
			Critical = ParseFloat(fields[6]);
			ImmuneCritical = ParseFloat(fields[7]);
			Hit = ParseFloat(fields[8]);
			Dodge = ParseFloat(fields[9]);
			Attack = ParseFloat(fields[10]);

		}

		/// <summary>
		/// Keyed by StatEnum, the integer in column 0.
		/// </summary>
		public override int getEntry() { return StatEnum; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has ten columns keyed by ID; four are parsed as integers and six, including DunID and
	/// ChangeTime, are kept as raw text.
	/// </summary>
	public class StoryPoint_config: ConfigExtensible
	{
		public int ID;
		public string DunID;
		public string BigBg;
		public string ChangeTime;
		public int Dissolve;
		public string Desc;
		public int DescSpeed;
		public string Musiv;
		public string Av;
		public int ResType;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			ID = ParseDecInt(fields[0]);
			// DunID is stored as text rather than parsed, so no numeric check happens at load time
			// and any cell content is accepted.
			DunID = fields[1];
			BigBg = fields[2];
			ChangeTime = fields[3];
			Dissolve = ParseDecInt(fields[4]);
			Desc = fields[5];
			DescSpeed = ParseDecInt(fields[6]);
			Musiv = fields[7];
			Av = fields[8];
			// ResType at index 9 is the last column read, so the row needs at least ten parts.
			ResType = ParseDecInt(fields[9]);

		}

		public override int getEntry() { return ID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// The smallest table here: three columns, namely the integer key ItemID, the integer ItemType
	/// and Material kept as unparsed text.
	/// </summary>
	public class Synthetic_config: ConfigExtensible
	{
		public int ItemID;
		public int ItemType;
		public string Material;
		/// <summary>
		/// A row with fewer than three parts throws on fields[2] after ItemID and ItemType have
		/// already been assigned.
		/// </summary>
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			ItemID = ParseDecInt(fields[0]);
			ItemType = ParseDecInt(fields[1]);
			Material = fields[2];

		}

		public override int getEntry() { return ItemID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has fifteen columns: the GroupID key, Dungeon, Chapter, a Title string, and then StoryID1
	/// through StoryID11 at indexes 4 through 14 in order.
	/// </summary>
	public class TalkBoxReplay_config: ConfigExtensible
	{
		public int GroupID;
		public int Dungeon;
		public int Chapter;
		public string Title;
		public int StoryID1;
		public int StoryID2;
		public int StoryID3;
		public int StoryID4;
		public int StoryID5;
		public int StoryID6;
		public int StoryID7;
		public int StoryID8;
		public int StoryID9;
		public int StoryID10;
		public int StoryID11;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			GroupID = ParseDecInt(fields[0]);
			Dungeon = ParseDecInt(fields[1]);
			Chapter = ParseDecInt(fields[2]);
			Title = fields[3];
			// StoryIDn always comes from index n + 3, so StoryID1 reads index 4 and StoryID11
			// reads index 14. Adding a twelfth slot means a new field and a read of fields[15].
			StoryID1 = ParseDecInt(fields[4]);
			StoryID2 = ParseDecInt(fields[5]);
			StoryID3 = ParseDecInt(fields[6]);
			StoryID4 = ParseDecInt(fields[7]);
			StoryID5 = ParseDecInt(fields[8]);
			StoryID6 = ParseDecInt(fields[9]);
			StoryID7 = ParseDecInt(fields[10]);
			StoryID8 = ParseDecInt(fields[11]);
			StoryID9 = ParseDecInt(fields[12]);
			StoryID10 = ParseDecInt(fields[13]);
			StoryID11 = ParseDecInt(fields[14]);

		}

		public override int getEntry() { return GroupID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Its fourteen columns match TalkBox_config in order, type and ParseBool argument, so the same
	/// row is read the same way by both classes. A layout change to one table has to be copied by
	/// hand to the other for the two to stay alike.
	/// </summary>
	public class TalkBoxSub_config: ConfigExtensible
	{
		public int UID;
		public int GroupID;
		public int Order;
		public int Index;
		public bool Tutorial;
		public int Level;
		public int PreGroupID;
		public string DunID;
		public int ActionType;
		public float FloatParam;
		public int Emotion;
		public string StringParam;
		public string DynamicParam;
		public bool IsCanReplay;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			UID = ParseDecInt(fields[0]);
			GroupID = ParseDecInt(fields[1]);
			Order = ParseDecInt(fields[2]);
			Index = ParseDecInt(fields[3]);
			// Tutorial and IsCanReplay, at indexes 4 and 13, are the two boolean columns; both are
			// read with ParseBool using the same second argument, true.
			Tutorial = ParseBool(fields[4], true);
			Level = ParseDecInt(fields[5]);
			PreGroupID = ParseDecInt(fields[6]);
			DunID = fields[7];
			ActionType = ParseDecInt(fields[8]);
			FloatParam = ParseFloat(fields[9]);
			Emotion = ParseDecInt(fields[10]);
			StringParam = fields[11];
			// StringParam and DynamicParam, indexes 11 and 12, stay as raw text.
			DynamicParam = fields[12];
			IsCanReplay = ParseBool(fields[13], true);

		}

		/// <summary>
		/// Keyed by UID from column 0 rather than GroupID, so rows that share a GroupID still get
		/// distinct keys when their UIDs differ.
		/// </summary>
		public override int getEntry() { return UID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has six columns keyed by UnitID: two raw text columns, two integers, and LoadingTip, the
	/// last column, read as a boolean.
	/// </summary>
	public class TalkBoxUnit_config: ConfigExtensible
	{
		public int UnitID;
		public string Name;
		public string Icon;
		public int FullImageHeight;
		public int PosX;
		public bool LoadingTip;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			UnitID = ParseDecInt(fields[0]);
			Name = fields[1];
			Icon = fields[2];
			FullImageHeight = ParseDecInt(fields[3]);
			PosX = ParseDecInt(fields[4]);
			// LoadingTip at index 5 is the final read, so a row needs six parts; it uses the same
			// ParseBool argument, true, as the other boolean columns in this file.
			LoadingTip = ParseBool(fields[5], true);

		}

		public override int getEntry() { return UnitID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Matches TalkBoxSub_config column for column, with the same fourteen-column layout, types and
	/// key.
	/// </summary>
	public class TalkBox_config: ConfigExtensible
	{
		public int UID;
		public int GroupID;
		public int Order;
		public int Index;
		public bool Tutorial;
		public int Level;
		public int PreGroupID;
		public string DunID;
		public int ActionType;
		public float FloatParam;
		public int Emotion;
		public string StringParam;
		public string DynamicParam;
		public bool IsCanReplay;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			// Keyed by UID from index 0, the same column that keys the matching TalkBoxSub_config.
			UID = ParseDecInt(fields[0]);
			GroupID = ParseDecInt(fields[1]);
			Order = ParseDecInt(fields[2]);
			Index = ParseDecInt(fields[3]);
			Tutorial = ParseBool(fields[4], true);
			Level = ParseDecInt(fields[5]);
			PreGroupID = ParseDecInt(fields[6]);
			DunID = fields[7];
			ActionType = ParseDecInt(fields[8]);
			FloatParam = ParseFloat(fields[9]);
			Emotion = ParseDecInt(fields[10]);
			StringParam = fields[11];
			DynamicParam = fields[12];
			IsCanReplay = ParseBool(fields[13], true);

		}

		public override int getEntry() { return UID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has eighteen columns keyed by LenusId. Compared with TowerBot_config it has TeamNick at
	/// index 1 and no UnitUpgStep, so Nick, Lv, the three unit IDs and UnitGrade each sit one index
	/// later here.
	/// </summary>
	public class TeamBot_config: ConfigExtensible
	{
		public int LenusId;
		public string TeamNick;
		public string Nick;
		public int Lv;
		public int UnitID_1;
		public int UnitID_2;
		public int UnitID_3;
		public int UnitGrade;
		public string UnitStat_1;
		public string UnitStat_2;
		public string UnitStat_3;
		public string TeamBotBotEquip1;
		public string TeamBotBotEquip2;
		public string TeamBotBotEquip3;
		public int TeamBotGS1;
		public int TeamBotGS2;
		public int TeamBotGS3;
		public int GSNum;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			LenusId = ParseDecInt(fields[0]);
			TeamNick = fields[1];
			Nick = fields[2];
			Lv = ParseDecInt(fields[3]);
			UnitID_1 = ParseDecInt(fields[4]);
			UnitID_2 = ParseDecInt(fields[5]);
			UnitID_3 = ParseDecInt(fields[6]);
			UnitGrade = ParseDecInt(fields[7]);
			// Indexes 8 through 13 are kept as raw strings: three UnitStat columns followed by
			// three equipment columns. From this point on the layout matches TowerBot_config in
			// type and position.
			UnitStat_1 = fields[8];
			UnitStat_2 = fields[9];
			UnitStat_3 = fields[10];
			TeamBotBotEquip1 = fields[11];
			TeamBotBotEquip2 = fields[12];
			TeamBotBotEquip3 = fields[13];
			// The three GS integers fill indexes 14 through 16, and GSNum at index 17 is the last
			// column read.
			TeamBotGS1 = ParseDecInt(fields[14]);
			TeamBotGS2 = ParseDecInt(fields[15]);
			TeamBotGS3 = ParseDecInt(fields[16]);
			GSNum = ParseDecInt(fields[17]);

		}

		/// <summary>
		/// Keyed by LenusId from column 0.
		/// </summary>
		public override int getEntry() { return LenusId; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has thirteen columns keyed by TeamDunID. Integers and text are interleaved, and the last
	/// three columns, indexes 10 through 12, are all strings.
	/// </summary>
	public class TeamDun_config: ConfigExtensible
	{
		public int TeamDunID;
		public int SpecialStat;
		public int PerposeId;
		public int Grade;
		public string DunName;
		public string DunDesc;
		public int TeamDunBossID;
		public int Boxtype;
		public int FlopId;
		public int BoxID;
		public string ProPortrait;
		public string GradeBack;
		public string GradeName;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			TeamDunID = ParseDecInt(fields[0]);
			SpecialStat = ParseDecInt(fields[1]);
			PerposeId = ParseDecInt(fields[2]);
			Grade = ParseDecInt(fields[3]);
			DunName = fields[4];
			DunDesc = fields[5];
			// TeamDunBossID, Boxtype, FlopId and BoxID are four consecutive integer columns at
			// indexes 6 through 9.
			TeamDunBossID = ParseDecInt(fields[6]);
			Boxtype = ParseDecInt(fields[7]);
			FlopId = ParseDecInt(fields[8]);
			BoxID = ParseDecInt(fields[9]);
			ProPortrait = fields[10];
			GradeBack = fields[11];
			GradeName = fields[12];

		}

		public override int getEntry() { return TeamDunID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has the same eighteen-column width as TeamBot_config, but with UnitUpgStep at index 7
	/// instead of TeamNick at index 1. Nick through UnitGrade therefore sit one index earlier here,
	/// and from index 8 on both layouts match.
	/// </summary>
	public class TowerBot_config: ConfigExtensible
	{
		public int LenusId;
		public string Nick;
		public int Lv;
		public int UnitID_1;
		public int UnitID_2;
		public int UnitID_3;
		public int UnitGrade;
		public int UnitUpgStep;
		public string UnitStat_1;
		public string UnitStat_2;
		public string UnitStat_3;
		public string LenusBotEquip1;
		public string LenusBotEquip2;
		public string LenusBotEquip3;
		public int ArenaBotGS1;
		public int ArenaBotGS2;
		public int ArenaBotGS3;
		public int GSNum;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			LenusId = ParseDecInt(fields[0]);
			Nick = fields[1];
			Lv = ParseDecInt(fields[2]);
			UnitID_1 = ParseDecInt(fields[3]);
			UnitID_2 = ParseDecInt(fields[4]);
			UnitID_3 = ParseDecInt(fields[5]);
			UnitGrade = ParseDecInt(fields[6]);
			// UnitUpgStep takes index 7, the slot that TeamBot_config fills with UnitGrade; here
			// UnitGrade is one column earlier, at index 6.
			UnitUpgStep = ParseDecInt(fields[7]);
			UnitStat_1 = fields[8];
			UnitStat_2 = fields[9];
			UnitStat_3 = fields[10];
			LenusBotEquip1 = fields[11];
			LenusBotEquip2 = fields[12];
			LenusBotEquip3 = fields[13];
			ArenaBotGS1 = ParseDecInt(fields[14]);
			ArenaBotGS2 = ParseDecInt(fields[15]);
			ArenaBotGS3 = ParseDecInt(fields[16]);
			GSNum = ParseDecInt(fields[17]);

		}

		/// <summary>
		/// Keyed by LenusId from column 0.
		/// </summary>
		public override int getEntry() { return LenusId; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has ten columns keyed by LenusId. Nick at index 3 and the last three columns, BossIcon,
	/// OneReward and Reward, are the text columns; the rest are integers.
	/// </summary>
	public class TowerDun_config: ConfigExtensible
	{
		public int LenusId;
		public int ChapterID;
		public int DungeonType;
		public string Nick;
		public int Lv;
		public int DungeonID;
		public int Boss;
		public string BossIcon;
		public string OneReward;
		public string Reward;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			LenusId = ParseDecInt(fields[0]);
			ChapterID = ParseDecInt(fields[1]);
			DungeonType = ParseDecInt(fields[2]);
			Nick = fields[3];
			Lv = ParseDecInt(fields[4]);
			DungeonID = ParseDecInt(fields[5]);
			Boss = ParseDecInt(fields[6]);
			BossIcon = fields[7];
			// OneReward and Reward are stored as raw text and left unparsed.
			OneReward = fields[8];
			Reward = fields[9];

		}

		public override int getEntry() { return LenusId; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has thirteen integer columns: the UnitID key, then three groups of four columns, each
	/// holding Stat, GoalVal, EffType and EffValue.
	/// </summary>
	public class TrainingAchieveEffect_config: ConfigExtensible
	{
		public int UnitID;
		public int Stat1;
		public int GoalVal1;
		public int EffType1;
		public int EffValue1;
		public int Stat2;
		public int GoalVal2;
		public int EffType2;
		public int EffValue2;
		public int Stat3;
		public int GoalVal3;
		public int EffType3;
		public int EffValue3;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			UnitID = ParseDecInt(fields[0]);
			// Group n starts at index 4n - 3: group 1 spans indexes 1 to 4, group 2 spans 5 to 8,
			// and group 3 spans 9 to 12.
			Stat1 = ParseDecInt(fields[1]);
			GoalVal1 = ParseDecInt(fields[2]);
			EffType1 = ParseDecInt(fields[3]);
			EffValue1 = ParseDecInt(fields[4]);
			Stat2 = ParseDecInt(fields[5]);
			GoalVal2 = ParseDecInt(fields[6]);
			EffType2 = ParseDecInt(fields[7]);
			EffValue2 = ParseDecInt(fields[8]);
			Stat3 = ParseDecInt(fields[9]);
			GoalVal3 = ParseDecInt(fields[10]);
			EffType3 = ParseDecInt(fields[11]);
			EffValue3 = ParseDecInt(fields[12]);

		}

		public override int getEntry() { return UnitID; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has six columns: five integer columns starting with the Type key, then RandMinRate at index
	/// 5, the only float.
	/// </summary>
	public class TrainingType_config: ConfigExtensible
	{
		public int Type;
		public int Gold;
		public int Cash;
		public int ItemCount;
		public int RandMaxAdd;
		public float RandMinRate;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			Type = ParseDecInt(fields[0]);
			Gold = ParseDecInt(fields[1]);
			Cash = ParseDecInt(fields[2]);
			ItemCount = ParseDecInt(fields[3]);
			RandMaxAdd = ParseDecInt(fields[4]);
			// RandMinRate is kept exactly as ParseFloat returns it, unlike SubdueHit in
			// static_var_config, which is divided by 10000.
			RandMinRate = ParseFloat(fields[5]);

		}

		public override int getEntry() { return Type; }
		public override string getStringEntry() { return string.Empty; }

	}

	/// <summary>
	/// Has seven columns keyed by Step: indexes 0 through 5 are integers and PriceRate at index 6
	/// is the only float.
	/// </summary>
	public class Training_config: ConfigExtensible
	{
		public int Step;
		public int ReqUnitLv;
		public int MaxStatVal;
		public int ReqCount;
		public int MaxTrainingType;
		public int MonsterID;
		public float PriceRate;
		public override void Deserialize(string buffer) {
			String data = buffer;
			string[] fields = data.Split('\t');
			var fieldCount = fields.Length;
			Step = ParseDecInt(fields[0]);
			ReqUnitLv = ParseDecInt(fields[1]);
			MaxStatVal = ParseDecInt(fields[2]);
			ReqCount = ParseDecInt(fields[3]);
			MaxTrainingType = ParseDecInt(fields[4]);
			MonsterID = ParseDecInt(fields[5]);
			// PriceRate is stored unscaled. A row of exactly six parts throws here, after all six
			// integer fields have already been set.
			PriceRate = ParseFloat(fields[6]);

		}

		/// <summary>
		/// Keyed by Step from column 0, so rows are distinguished by that integer alone.
		/// </summary>
		public override int getEntry() { return Step; }
		public override string getStringEntry() { return string.Empty; }

	}

}
