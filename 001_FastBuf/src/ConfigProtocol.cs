/*
 * Turns single tab-separated rows of game data tables into typed record objects, and holds the
 * packed version number of this format. Each record class overrides Deserialize to split one row
 * on tabs and copy the cells into public fields by fixed column position. Numeric and boolean
 * cells go through the ParseDecInt, ParseFloat and ParseBool helpers of the base class; every
 * other cell is stored as raw text. After loading, getEntry gives the row's integer key and
 * getStringEntry its string key; every class here except the leader-board one is keyed by an
 * integer and returns an empty string key. FastVersion reads its own Version attribute once, in
 * its static constructor, and packs the three digits into one number for comparison.
 */
namespace FastBuf
{
	/// <summary>
	/// Dungeon row of 29 columns, indexes 0 to 28, keyed by DunID. The cell order in the table must
	/// match the indexes in Deserialize exactly, because nothing checks headers or names.
	/// </summary>
	public class Dungeon_config : ConfigExtensible
	{
		public int DunID;
		public int ChapterID;
		public int OrderInChapter;
		public int NextDunID;
		public int DunType;
		public string DunName;
		public string Background;
		public int Level;
		public int MonsterGrade;
		public float AttackRatio;
		public float DefenceRatio;
		public float HPRatio;
		public float CooltimeRatio;
		public float abStateRatio;
		public int Gogi;
		public int Gold;
		public int RandomBoxID;
		public int FirstPerfectBoxID;
		public int GroupExp;
		public int UnitExp;
		public int SweepItem;
		public float SweepCount;
		public int MonGroup;
		/// <summary>
		/// NPCGroup, DunDesc, GainShow and NPC keep the raw cell text; this class does no further
		/// splitting of them.
		/// </summary>
		public string NPCGroup;
		public string DunDesc;
		public string GainShow;
		public int RecommendAbility;
		public int ForceHeroID;
		public string NPC;

		/// <summary>
		/// Split on tab keeps empty cells, so two adjacent tabs give an empty string at that index
		/// and later columns keep their positions. A row with fewer than 29 cells throws
		/// IndexOutOfRangeException at the first missing index, after the earlier fields have
		/// already been assigned. Cells past index 28 are ignored.
		/// </summary>
		public override void Deserialize(string buffer)
		{
			// Only tab separates cells, so a trailing carriage return left on the row stays inside
			// the last cell, which here is NPC at index 28.
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			// Fields are filled in column order, so if a parse helper throws partway through, the
			// object keeps the values set before that cell.
			DunID = ParseDecInt(splitArray[0]);
			ChapterID = ParseDecInt(splitArray[1]);
			OrderInChapter = ParseDecInt(splitArray[2]);
			NextDunID = ParseDecInt(splitArray[3]);
			DunType = ParseDecInt(splitArray[4]);
			DunName = splitArray[5];
			Background = splitArray[6];
			Level = ParseDecInt(splitArray[7]);
			MonsterGrade = ParseDecInt(splitArray[8]);
			// AttackRatio through abStateRatio, indexes 9 to 13, are the float cells of the row.
			AttackRatio = ParseFloat(splitArray[9]);
			DefenceRatio = ParseFloat(splitArray[10]);
			HPRatio = ParseFloat(splitArray[11]);
			CooltimeRatio = ParseFloat(splitArray[12]);
			abStateRatio = ParseFloat(splitArray[13]);
			Gogi = ParseDecInt(splitArray[14]);
			Gold = ParseDecInt(splitArray[15]);
			RandomBoxID = ParseDecInt(splitArray[16]);
			FirstPerfectBoxID = ParseDecInt(splitArray[17]);
			GroupExp = ParseDecInt(splitArray[18]);
			UnitExp = ParseDecInt(splitArray[19]);
			SweepItem = ParseDecInt(splitArray[20]);
			// SweepCount is read as a float, while SweepItem just before it is an integer.
			SweepCount = ParseFloat(splitArray[21]);
			MonGroup = ParseDecInt(splitArray[22]);
			NPCGroup = splitArray[23];
			DunDesc = splitArray[24];
			GainShow = splitArray[25];
			RecommendAbility = ParseDecInt(splitArray[26]);
			ForceHeroID = ParseDecInt(splitArray[27]);
			NPC = splitArray[28];
		}

		/// <summary>
		/// The key is DunID from column 0; nothing here detects two rows with the same DunID.
		/// </summary>
		public override int getEntry()
		{
			return DunID;
		}

		/// <summary>
		/// For an integer-keyed record the string key is always string.Empty, so it cannot tell
		/// rows apart; only getEntry distinguishes them.
		/// </summary>
		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Four-column row keyed by Lv itself rather than by a separate id column, so two rows for the
	/// same level give the same key.
	/// </summary>
	public class EquipLevel_config : ConfigExtensible
	{
		public int Lv;
		public float Ratio;
		public int ReqGold;
		public int EvoStep;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Lv = ParseDecInt(splitArray[0]);
			// Ratio is the only fractional cell of the row.
			Ratio = ParseFloat(splitArray[1]);
			ReqGold = ParseDecInt(splitArray[2]);
			EvoStep = ParseDecInt(splitArray[3]);
		}

		public override int getEntry()
		{
			return Lv;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Six-column row keyed by EquipID; AddStat at index 5 is the last cell and keeps its raw text.
	/// </summary>
	public class Equip_config : ConfigExtensible
	{
		public int EquipID;
		public int UnitType;
		public int EquipIndex;
		public string Icon;
		public string Name;
		public string AddStat;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			EquipID = ParseDecInt(splitArray[0]);
			UnitType = ParseDecInt(splitArray[1]);
			EquipIndex = ParseDecInt(splitArray[2]);
			Icon = splitArray[3];
			Name = splitArray[4];
			AddStat = splitArray[5];
		}

		public override int getEntry()
		{
			return EquipID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Twelve columns, indexes 0 to 11, keyed by Id. Only Id, Order and Time are parsed; every
	/// other cell, including Bool and Value, stays as text. EventKey_Charge_config and
	/// EventKey_Hit_config read the identical layout.
	/// </summary>
	public class EventKey_AddBuff_config : ConfigExtensible
	{
		public int Id;
		public string Res;
		public string KeyType;
		public string Name;
		public int Order;
		public float Time;
		public string Key;
		public string Filter;
		public string Cmd;
		public string Value;
		public string Bool;
		public string Other;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Id = ParseDecInt(splitArray[0]);
			Res = splitArray[1];
			KeyType = splitArray[2];
			Name = splitArray[3];
			Order = ParseDecInt(splitArray[4]);
			// Time at index 5 is the one float cell, while Order at index 4 is an integer.
			Time = ParseFloat(splitArray[5]);
			Key = splitArray[6];
			Filter = splitArray[7];
			Cmd = splitArray[8];
			Value = splitArray[9];
			Bool = splitArray[10];
			Other = splitArray[11];
		}

		public override int getEntry()
		{
			return Id;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Same twelve-column layout and Id key as EventKey_AddBuff_config.
	/// </summary>
	public class EventKey_Charge_config : ConfigExtensible
	{
		public int Id;
		public string Res;
		public string KeyType;
		public string Name;
		public int Order;
		public float Time;
		public string Key;
		public string Filter;
		public string Cmd;
		public string Value;
		public string Bool;
		public string Other;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Id = ParseDecInt(splitArray[0]);
			Res = splitArray[1];
			KeyType = splitArray[2];
			Name = splitArray[3];
			Order = ParseDecInt(splitArray[4]);
			Time = ParseFloat(splitArray[5]);
			Key = splitArray[6];
			Filter = splitArray[7];
			Cmd = splitArray[8];
			Value = splitArray[9];
			Bool = splitArray[10];
			Other = splitArray[11];
		}

		public override int getEntry()
		{
			return Id;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Same twelve-column layout and Id key as EventKey_AddBuff_config.
	/// </summary>
	public class EventKey_Hit_config : ConfigExtensible
	{
		public int Id;
		public string Res;
		public string KeyType;
		public string Name;
		public int Order;
		public float Time;
		public string Key;
		public string Filter;
		public string Cmd;
		public string Value;
		public string Bool;
		public string Other;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Id = ParseDecInt(splitArray[0]);
			Res = splitArray[1];
			KeyType = splitArray[2];
			Name = splitArray[3];
			Order = ParseDecInt(splitArray[4]);
			Time = ParseFloat(splitArray[5]);
			Key = splitArray[6];
			Filter = splitArray[7];
			Cmd = splitArray[8];
			Value = splitArray[9];
			Bool = splitArray[10];
			Other = splitArray[11];
		}

		public override int getEntry()
		{
			return Id;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Row of 28 columns, indexes 0 to 27, keyed by iD.
	/// </summary>
	public class Event_config : ConfigExtensible
	{
		/// <summary>
		/// The event types (EventType) the client names: the daily total charge event, under both
		/// names its callers use (ELocalEvent's eLimitedPeriodChargeDailyCubic).
		/// </summary>
		public static class GameEvent
		{
			public const byte W_DailyTotalCharge = 2;
			/// <summary>
			/// Both names are const, so each use is replaced by the value 2 at compile time.
			/// Changing W_DailyTotalCharge changes both names together, but callers in other
			/// assemblies keep the old value until they are rebuilt.
			/// </summary>
			public const byte DailyTotleCharge = W_DailyTotalCharge;
		}
		public int iD;
		public int GroupID;
		/// <summary>
		/// EventType is an int, while the GameEvent constants are byte; a comparison widens the
		/// byte, so 2 matches an EventType of 2.
		/// </summary>
		public int EventType;
		public int PrecedeGroupID;
		public int StartDate;
		public int LimitLv;
		public int ProgressPeriod;
		public bool GMTool;
		public string Icon;
		public int CarnivalOpenDay;
		public string TapTitle;
		public string MainTitle;
		public string Desc;
		public int Step;
		public int GoalValue1;
		public int GoalValue2;
		public int RewardType1;
		public int RewardID1;
		public int RewardValue1;
		public int RewardType2;
		public int RewardID2;
		public int RewardValue2;
		public int RewardType3;
		public int RewardID3;
		public int RewardValue3;
		public int RewardType4;
		public int RewardID4;
		public int RewardValue4;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			iD = ParseDecInt(splitArray[0]);
			GroupID = ParseDecInt(splitArray[1]);
			EventType = ParseDecInt(splitArray[2]);
			PrecedeGroupID = ParseDecInt(splitArray[3]);
			StartDate = ParseDecInt(splitArray[4]);
			LimitLv = ParseDecInt(splitArray[5]);
			ProgressPeriod = ParseDecInt(splitArray[6]);
			// GMTool is the only bool in the row, read from index 7 through ParseBool with true as
			// its second argument; ParseBool decides what that argument does.
			GMTool = ParseBool(splitArray[7], true);
			Icon = splitArray[8];
			CarnivalOpenDay = ParseDecInt(splitArray[9]);
			TapTitle = splitArray[10];
			MainTitle = splitArray[11];
			Desc = splitArray[12];
			Step = ParseDecInt(splitArray[13]);
			// Goals and rewards sit in fixed slots: two goals at 14 and 15, then four reward
			// triples of type, id and value starting at 16, 19, 22 and 25. For example, the third
			// reward's value is at 16 + 3×2 + 2 = 24.
			GoalValue1 = ParseDecInt(splitArray[14]);
			GoalValue2 = ParseDecInt(splitArray[15]);
			RewardType1 = ParseDecInt(splitArray[16]);
			RewardID1 = ParseDecInt(splitArray[17]);
			RewardValue1 = ParseDecInt(splitArray[18]);
			RewardType2 = ParseDecInt(splitArray[19]);
			RewardID2 = ParseDecInt(splitArray[20]);
			RewardValue2 = ParseDecInt(splitArray[21]);
			RewardType3 = ParseDecInt(splitArray[22]);
			RewardID3 = ParseDecInt(splitArray[23]);
			RewardValue3 = ParseDecInt(splitArray[24]);
			RewardType4 = ParseDecInt(splitArray[25]);
			RewardID4 = ParseDecInt(splitArray[26]);
			RewardValue4 = ParseDecInt(splitArray[27]);
		}

		public override int getEntry()
		{
			return iD;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Three-column row keyed by EvoStep itself; TeamLevel and MinLevel follow at indexes 1 and 2.
	/// </summary>
	public class EvoStep_TeamLevel_config : ConfigExtensible
	{
		public int EvoStep;
		public int TeamLevel;
		public int MinLevel;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			EvoStep = ParseDecInt(splitArray[0]);
			TeamLevel = ParseDecInt(splitArray[1]);
			MinLevel = ParseDecInt(splitArray[2]);
		}

		public override int getEntry()
		{
			return EvoStep;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Four columns keyed by Id; Begin and End at indexes 1 and 2 are integers, and Times at index
	/// 3 is a float.
	/// </summary>
	public class ExpAdd_config : ConfigExtensible
	{
		public int Id;
		public int Begin;
		public int End;
		public float Times;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Id = ParseDecInt(splitArray[0]);
			Begin = ParseDecInt(splitArray[1]);
			End = ParseDecInt(splitArray[2]);
			Times = ParseFloat(splitArray[3]);
		}

		public override int getEntry()
		{
			return Id;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Eleven columns keyed by BossId. Only BossId and DunID are parsed; the five skill
	/// descriptions fill indexes 6 to 10 as text.
	/// </summary>
	public class ExperienceBoss_config : ConfigExtensible
	{
		public int BossId;
		public string BossName;
		public int DunID;
		public string Icon;
		public string Res;
		public string BossDescription;
		public string SkillDescription1;
		public string SkillDescription2;
		public string SkillDescription3;
		public string SkillDescription4;
		public string SkillDescription5;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			BossId = ParseDecInt(splitArray[0]);
			BossName = splitArray[1];
			DunID = ParseDecInt(splitArray[2]);
			Icon = splitArray[3];
			Res = splitArray[4];
			BossDescription = splitArray[5];
			SkillDescription1 = splitArray[6];
			SkillDescription2 = splitArray[7];
			SkillDescription3 = splitArray[8];
			SkillDescription4 = splitArray[9];
			SkillDescription5 = splitArray[10];
		}

		public override int getEntry()
		{
			return BossId;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Keyed by ChapterID at index 0; ChID at index 2 is a separate integer cell and is not the
	/// key.
	/// </summary>
	public class ExperienceChapter_config : ConfigExtensible
	{
		public int ChapterID;
		public string Name;
		public int ChID;
		public string Description;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			ChapterID = ParseDecInt(splitArray[0]);
			Name = splitArray[1];
			ChID = ParseDecInt(splitArray[2]);
			Description = splitArray[3];
		}

		public override int getEntry()
		{
			return ChapterID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Eight columns keyed by EventID; every cell except EventName and EventDescription is parsed
	/// as an integer.
	/// </summary>
	public class ExperienceEvent_config : ConfigExtensible
	{
		public int EventID;
		public int EventType;
		public string EventName;
		public string EventDescription;
		public int EventLevel;
		public int Drop_scheme;
		public int Gold;
		public int DunID;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			EventID = ParseDecInt(splitArray[0]);
			EventType = ParseDecInt(splitArray[1]);
			EventName = splitArray[2];
			EventDescription = splitArray[3];
			EventLevel = ParseDecInt(splitArray[4]);
			Drop_scheme = ParseDecInt(splitArray[5]);
			Gold = ParseDecInt(splitArray[6]);
			DunID = ParseDecInt(splitArray[7]);
		}

		public override int getEntry()
		{
			return EventID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Eleven columns keyed by ExperienceID. EventProbability at index 8 is a float, while EventID
	/// and Weight at indexes 9 and 10 stay as text, so any list in those cells is not split here.
	/// </summary>
	public class Experience_config : ConfigExtensible
	{
		public int ExperienceID;
		public int ChapterID;
		public int Floor;
		public int Exp;
		public int Gogi;
		public int ExploreBoxID;
		public int InformationBoxID;
		public int BossId;
		public float EventProbability;
		public string EventID;
		public string Weight;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			ExperienceID = ParseDecInt(splitArray[0]);
			ChapterID = ParseDecInt(splitArray[1]);
			Floor = ParseDecInt(splitArray[2]);
			Exp = ParseDecInt(splitArray[3]);
			Gogi = ParseDecInt(splitArray[4]);
			ExploreBoxID = ParseDecInt(splitArray[5]);
			InformationBoxID = ParseDecInt(splitArray[6]);
			BossId = ParseDecInt(splitArray[7]);
			EventProbability = ParseFloat(splitArray[8]);
			EventID = splitArray[9];
			Weight = splitArray[10];
		}

		public override int getEntry()
		{
			return ExperienceID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Limits the attribute to classes, at most once per class, which is what lets FastVersion take
	/// element 0 as its single version.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
	public class VersionAttribute : System.Attribute
	{
		public short Master;
		public short Major;
		public short Develop;

		/// <summary>
		/// Stores all three parts before checking them, then throws if any part is above 9, since
		/// each part must fit one decimal digit of the number packed by FastVersion.GetVersion.
		/// Negative values pass this check.
		/// </summary>
		public VersionAttribute(short master, short major, short develop)
		{
			Master = master;
			Major = major;
			Develop = develop;

			// Attribute constructors run when reflection reads the attribute, not at compile time.
			// An out-of-range value such as 10 therefore surfaces when FastVersion's static
			// constructor calls GetCustomAttributes, wrapped in a TypeInitializationException on
			// the first use of FastVersion.
			if (Master > 9 || Major > 9 || Develop > 9)
				throw new System.Exception(string.Format("version max then 9:{0}.{1}.{2}", Master, Major, Develop));
		}
	}

	/// <summary>
	/// Version 1.2.5 packs to 1×100 + 2×10 + 5 = 125 in GetVersion and prints as "1.25" in
	/// GetStrVersion.
	/// </summary>
	[Version(1, 2, 5)]
	public class FastVersion
	{
		/// <summary>
		/// Set once by the static constructor and read by every static method; nothing reassigns
		/// it.
		/// </summary>
		static private VersionAttribute current;
		/// <summary>
		/// Runs before the first access to any FastVersion member. Passing false reads only
		/// attributes declared on FastVersion itself. The class must keep exactly one Version
		/// attribute: with none, versions[0] throws and every later call to FastVersion fails with
		/// TypeInitializationException.
		/// </summary>
		static FastVersion()
		{
			System.Type clsType = typeof(FastVersion);

			object[] versions = clsType.GetCustomAttributes(typeof(VersionAttribute), false);

			// GetCustomAttributes is filtered by VersionAttribute, so the element is of that type
			// and the as cast does not yield null.
			current = versions[0] as VersionAttribute;
		}

		/// <summary>
		/// With every part at most 9 the result is at most 999, so the cast to short cannot
		/// overflow; for example, 1, 2 and 5 give 125.
		/// </summary>
		static public short GetVersion()
		{
			return (short)(current.Master * 100 + current.Major * 10 + current.Develop);
		}

		/// <summary>
		/// The format puts a dot only after Master and joins Major and Develop directly, so 1, 2
		/// and 5 print "1.25" rather than "1.2.5".
		/// </summary>
		static public string GetStrVersion()
		{
			return string.Format("{0}.{1}{2}", current.Master, current.Major, current.Develop);
		}

		/// <summary>
		/// Compares against the packed form, so a caller must pass 125 for version 1.2.5; a
		/// difference in any digit returns false.
		/// </summary>
		static public bool CompareVersion(int version)
		{
			return GetVersion() == version;
		}
	}

	/// <summary>
	/// Five integer columns keyed by ID; every cell is parsed, so the row has no text fields.
	/// </summary>
	public class FettersUp_config : ConfigExtensible
	{
		public int ID;
		public int ResType;
		public int ResID;
		public int Number;
		public int UnitStar;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			ID = ParseDecInt(splitArray[0]);
			ResType = ParseDecInt(splitArray[1]);
			ResID = ParseDecInt(splitArray[2]);
			Number = ParseDecInt(splitArray[3]);
			UnitStar = ParseDecInt(splitArray[4]);
		}

		public override int getEntry()
		{
			return ID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Eight columns keyed by ID; HeroID at index 2 is parsed, while the five star cells at indexes
	/// 3 to 7 stay as raw text.
	/// </summary>
	public class Fetters_config : ConfigExtensible
	{
		public int ID;
		public string Name;
		public int HeroID;
		public string Star1;
		public string Star2;
		public string Star3;
		public string Star4;
		public string Star5;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			ID = ParseDecInt(splitArray[0]);
			Name = splitArray[1];
			HeroID = ParseDecInt(splitArray[2]);
			Star1 = splitArray[3];
			Star2 = splitArray[4];
			Star3 = splitArray[5];
			Star4 = splitArray[6];
			Star5 = splitArray[7];
		}

		public override int getEntry()
		{
			return ID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Five columns keyed by BuffID; ColVal at index 2 is kept as text rather than parsed.
	/// </summary>
	public class FieldEffect_config : ConfigExtensible
	{
		public int BuffID;
		public string Name;
		public string ColVal;
		public int MagicEffID;
		public string Icon;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			BuffID = ParseDecInt(splitArray[0]);
			Name = splitArray[1];
			ColVal = splitArray[2];
			MagicEffID = ParseDecInt(splitArray[3]);
			Icon = splitArray[4];
		}

		public override int getEntry()
		{
			return BuffID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Three columns keyed by FlopCount itself, so the key is the count value; FlopCost and
	/// CostMoneyType follow at indexes 1 and 2.
	/// </summary>
	public class FlopCost_config : ConfigExtensible
	{
		public int FlopCount;
		public int FlopCost;
		public int CostMoneyType;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			FlopCount = ParseDecInt(splitArray[0]);
			FlopCost = ParseDecInt(splitArray[1]);
			CostMoneyType = ParseDecInt(splitArray[2]);
		}

		public override int getEntry()
		{
			return FlopCount;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Two-column row keyed by FlopPoolId; PoolWeight keeps the raw second cell.
	/// </summary>
	public class FlopPool_config : ConfigExtensible
	{
		public int FlopPoolId;
		public string PoolWeight;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			FlopPoolId = ParseDecInt(splitArray[0]);
			PoolWeight = splitArray[1];
		}

		public override int getEntry()
		{
			return FlopPoolId;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Two-column row keyed by FlopId; FlopPool keeps the raw second cell.
	/// </summary>
	public class FlopReward_config : ConfigExtensible
	{
		public int FlopId;
		public string FlopPool;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			FlopId = ParseDecInt(splitArray[0]);
			FlopPool = splitArray[1];
		}

		public override int getEntry()
		{
			return FlopId;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Four columns keyed by Id; Material, Output_result and ComposeDesc stay as raw text.
	/// </summary>
	public class Foundry_config : ConfigExtensible
	{
		public int Id;
		public string Material;
		public string Output_result;
		public string ComposeDesc;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Id = ParseDecInt(splitArray[0]);
			Material = splitArray[1];
			Output_result = splitArray[2];
			ComposeDesc = splitArray[3];
		}

		public override int getEntry()
		{
			return Id;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Thirteen columns keyed by Id. OpenTime and OpenDay stay as text, while IsOpenByTime at index
	/// 4 is read as an integer rather than through ParseBool.
	/// </summary>
	public class function_limitlevel_config : ConfigExtensible
	{
		public int Id;
		public string ModulName;
		public int Level;
		public int Dungeon;
		public int IsOpenByTime;
		public string OpenTime;
		public string OpenDay;
		public string NormalPic;
		public string Name;
		public int RemindLevel;
		public string FunctionDes;
		public string ConditionDes;
		public int NpcId;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Id = ParseDecInt(splitArray[0]);
			ModulName = splitArray[1];
			Level = ParseDecInt(splitArray[2]);
			Dungeon = ParseDecInt(splitArray[3]);
			IsOpenByTime = ParseDecInt(splitArray[4]);
			OpenTime = splitArray[5];
			OpenDay = splitArray[6];
			NormalPic = splitArray[7];
			Name = splitArray[8];
			RemindLevel = ParseDecInt(splitArray[9]);
			FunctionDes = splitArray[10];
			ConditionDes = splitArray[11];
			NpcId = ParseDecInt(splitArray[12]);
		}

		public override int getEntry()
		{
			return Id;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Six columns keyed by Id; OpenDay and OpenTime sit at indexes 2 and 3, the reverse of their
	/// order in function_limitlevel_config.
	/// </summary>
	public class GameNotice_config : ConfigExtensible
	{
		public int Id;
		public int NoticeLevel;
		public string OpenDay;
		public string OpenTime;
		public int SpaceTime;
		public string Desc;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			Id = ParseDecInt(splitArray[0]);
			NoticeLevel = ParseDecInt(splitArray[1]);
			OpenDay = splitArray[2];
			OpenTime = splitArray[3];
			SpaceTime = ParseDecInt(splitArray[4]);
			Desc = splitArray[5];
		}

		public override int getEntry()
		{
			return Id;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Five integer columns keyed by GemAttributeRangeID; MinValue and MaxValue are read as given,
	/// with no check of their order.
	/// </summary>
	public class GemAttributeRange_config : ConfigExtensible
	{
		public int GemAttributeRangeID;
		public int AttributeLv;
		public int AttributeType;
		public int MinValue;
		public int MaxValue;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			GemAttributeRangeID = ParseDecInt(splitArray[0]);
			AttributeLv = ParseDecInt(splitArray[1]);
			AttributeType = ParseDecInt(splitArray[2]);
			MinValue = ParseDecInt(splitArray[3]);
			MaxValue = ParseDecInt(splitArray[4]);
		}

		public override int getEntry()
		{
			return GemAttributeRangeID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Six columns keyed by GemMakeID; GainGem at index 5 stays as text.
	/// </summary>
	public class GemMake_config : ConfigExtensible
	{
		public int GemMakeID;
		public int ExpendCount;
		public string GemName;
		public string Icon;
		public string Frame;
		public string GainGem;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			GemMakeID = ParseDecInt(splitArray[0]);
			ExpendCount = ParseDecInt(splitArray[1]);
			GemName = splitArray[2];
			Icon = splitArray[3];
			Frame = splitArray[4];
			GainGem = splitArray[5];
		}

		public override int getEntry()
		{
			return GemMakeID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Three columns keyed by MinorAttributeID; RandPros keeps its raw text.
	/// </summary>
	public class GemMinorAttribute_config : ConfigExtensible
	{
		public int MinorAttributeID;
		public int AttributeLv;
		public string RandPros;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			MinorAttributeID = ParseDecInt(splitArray[0]);
			AttributeLv = ParseDecInt(splitArray[1]);
			RandPros = splitArray[2];
		}

		public override int getEntry()
		{
			return MinorAttributeID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Six columns keyed by ID at index 0, not by GemSuitID at index 1, so several rows can share a
	/// GemSuitID with different SuitCount values and still have distinct keys.
	/// </summary>
	public class GemSuit_config : ConfigExtensible
	{
		public int ID;
		public int GemSuitID;
		public int SuitCount;
		public int SuitSkill;
		public string SuitName;
		public string SuitInfo;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			ID = ParseDecInt(splitArray[0]);
			GemSuitID = ParseDecInt(splitArray[1]);
			SuitCount = ParseDecInt(splitArray[2]);
			SuitSkill = ParseDecInt(splitArray[3]);
			SuitName = splitArray[4];
			SuitInfo = splitArray[5];
		}

		public override int getEntry()
		{
			return ID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Three columns keyed by GemTitleID; TotleBg keeps its raw text.
	/// </summary>
	public class GemTitleBg_config : ConfigExtensible
	{
		public int GemTitleID;
		public int GemEvo;
		public string TotleBg;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			GemTitleID = ParseDecInt(splitArray[0]);
			GemEvo = ParseDecInt(splitArray[1]);
			TotleBg = splitArray[2];
		}

		public override int getEntry()
		{
			return GemTitleID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Fifteen columns, indexes 0 to 14, keyed by GemID. GemMainAttribute and GainFragment stay as
	/// text, while GemMinorAttribute at index 8 is an integer.
	/// </summary>
	public class Gem_config : ConfigExtensible
	{
		public int GemID;
		public int GemType;
		public string GemName;
		public string Icon;
		public string Frame;
		public int GemLv;
		public int GemEvo;
		public string GemMainAttribute;
		public int GemMinorAttribute;
		public int MinorAttributeCount;
		public int MinorAttributeRepeatCount;
		public string GainFragment;
		public int GainGold;
		public int GainType;
		public int SuitID;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			GemID = ParseDecInt(splitArray[0]);
			GemType = ParseDecInt(splitArray[1]);
			GemName = splitArray[2];
			Icon = splitArray[3];
			Frame = splitArray[4];
			GemLv = ParseDecInt(splitArray[5]);
			GemEvo = ParseDecInt(splitArray[6]);
			GemMainAttribute = splitArray[7];
			GemMinorAttribute = ParseDecInt(splitArray[8]);
			MinorAttributeCount = ParseDecInt(splitArray[9]);
			MinorAttributeRepeatCount = ParseDecInt(splitArray[10]);
			GainFragment = splitArray[11];
			GainGold = ParseDecInt(splitArray[12]);
			GainType = ParseDecInt(splitArray[13]);
			SuitID = ParseDecInt(splitArray[14]);
		}

		public override int getEntry()
		{
			return GemID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Nine columns keyed by ID; two reward triples of type, id and value start at indexes 3 and 6.
	/// </summary>
	public class GoddessRanking_config : ConfigExtensible
	{
		public int ID;
		public int Rank;
		public int Level;
		public int RewardType1;
		public int RewardID1;
		public int RewardValue1;
		public int RewardType2;
		public int RewardID2;
		public int RewardValue2;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			ID = ParseDecInt(splitArray[0]);
			Rank = ParseDecInt(splitArray[1]);
			Level = ParseDecInt(splitArray[2]);
			RewardType1 = ParseDecInt(splitArray[3]);
			RewardID1 = ParseDecInt(splitArray[4]);
			RewardValue1 = ParseDecInt(splitArray[5]);
			RewardType2 = ParseDecInt(splitArray[6]);
			RewardID2 = ParseDecInt(splitArray[7]);
			RewardValue2 = ParseDecInt(splitArray[8]);
		}

		public override int getEntry()
		{
			return ID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Five columns keyed by ID; Step at index 2 is a bool read through ParseBool with true as its
	/// second argument, and AchieveID stays as text.
	/// </summary>
	public class GoogleAchieve_config : ConfigExtensible
	{
		public int ID;
		public int Type;
		public bool Step;
		public string AchieveID;
		public int Value;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			ID = ParseDecInt(splitArray[0]);
			Type = ParseDecInt(splitArray[1]);
			Step = ParseBool(splitArray[2], true);
			AchieveID = splitArray[3];
			Value = ParseDecInt(splitArray[4]);
		}

		public override int getEntry()
		{
			return ID;
		}

		public override string getStringEntry()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// The only class here keyed by a string: it derives from ConfigExtensibleStringKey, has a
	/// single column, and its key is the whole first cell.
	/// </summary>
	public class GoogleLeaderBoard_config : ConfigExtensibleStringKey
	{
		public string LeaderBoardID;

		public override void Deserialize(string buffer)
		{
			string[] splitArray = buffer.Split(new char[]{'\t'});
			int valLength = splitArray.Length;


			// A row with no tab splits into a one-element array, so the entire row becomes
			// LeaderBoardID; any cells after a tab are ignored.
			LeaderBoardID = splitArray[0];
		}

		/// <summary>
		/// Always 0, so the integer key cannot tell these rows apart; getStringEntry returns
		/// LeaderBoardID instead.
		/// </summary>
		public override int getEntry()
		{
			return 0;
		}

		public override string getStringEntry()
		{
			return LeaderBoardID;
		}
	}
}
