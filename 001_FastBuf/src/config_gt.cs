/*
 * Turns tab-separated text rows into typed configuration records. Each class overrides Deserialize
 * to split one row on tab characters and assign column n to its n-th declared field. Each value is
 * either converted with the inherited ParseDecInt, ParseFloat or ParseBool helpers or stored as
 * raw text. getEntry and getStringEntry expose the row's key: every class deriving from
 * ConfigExtensible returns its column-0 value from getEntry and an empty string from
 * getStringEntry, while LabyrinthStatic_config, deriving from ConfigExtensibleStringKey, does the
 * reverse. Records share no state, and until Deserialize runs an instance's fields hold their
 * defaults (0, 0f, false or null). A small Helpers class adds static byte copying and an assertion
 * hook.
 */
namespace FastBuf {
  /// <summary>
  /// Holds one row of 32 columns: a key, a type value and thirty numbered reward IDs, all converted
  /// with ParseDecInt.
  /// </summary>
  public class GroupBox_config : ConfigExtensible {
    public int GroupBoxID;
    public int RewardType;
    public int RewardID_1;
    public int RewardID_2;
    public int RewardID_3;
    public int RewardID_4;
    public int RewardID_5;
    public int RewardID_6;
    public int RewardID_7;
    public int RewardID_8;
    public int RewardID_9;
    public int RewardID_10;
    public int RewardID_11;
    public int RewardID_12;
    public int RewardID_13;
    public int RewardID_14;
    public int RewardID_15;
    public int RewardID_16;
    public int RewardID_17;
    public int RewardID_18;
    public int RewardID_19;
    public int RewardID_20;
    public int RewardID_21;
    public int RewardID_22;
    public int RewardID_23;
    public int RewardID_24;
    public int RewardID_25;
    public int RewardID_26;
    public int RewardID_27;
    public int RewardID_28;
    public int RewardID_29;
    public int RewardID_30;
    /// <summary>
    /// Reads the row by position only, with no header lookup, so inserting or reordering a column
    /// in the source data shifts every later field. Columns past index 31 are ignored. A row with
    /// fewer than 32 fields throws IndexOutOfRangeException at the first missing index, after the
    /// earlier fields have already been overwritten, so the instance is left partly updated.
    /// </summary>
    public override void Deserialize(string buffer)
    {
      // Split keeps empty entries, so two adjacent tabs yield an empty string at that position and
      // a trailing tab adds one empty last field. An empty buffer gives a single empty field, and
      // a null buffer throws NullReferenceException here.
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      GroupBoxID = ParseDecInt(vals[0]);
      RewardType = ParseDecInt(vals[1]);
      // RewardID_n reads column n + 1: RewardID_1 takes column 2 and RewardID_30 takes column 31.
      RewardID_1 = ParseDecInt(vals[2]);
      RewardID_2 = ParseDecInt(vals[3]);
      RewardID_3 = ParseDecInt(vals[4]);
      RewardID_4 = ParseDecInt(vals[5]);
      RewardID_5 = ParseDecInt(vals[6]);
      RewardID_6 = ParseDecInt(vals[7]);
      RewardID_7 = ParseDecInt(vals[8]);
      RewardID_8 = ParseDecInt(vals[9]);
      RewardID_9 = ParseDecInt(vals[10]);
      RewardID_10 = ParseDecInt(vals[11]);
      RewardID_11 = ParseDecInt(vals[12]);
      RewardID_12 = ParseDecInt(vals[13]);
      RewardID_13 = ParseDecInt(vals[14]);
      RewardID_14 = ParseDecInt(vals[15]);
      RewardID_15 = ParseDecInt(vals[16]);
      RewardID_16 = ParseDecInt(vals[17]);
      RewardID_17 = ParseDecInt(vals[18]);
      RewardID_18 = ParseDecInt(vals[19]);
      RewardID_19 = ParseDecInt(vals[20]);
      RewardID_20 = ParseDecInt(vals[21]);
      RewardID_21 = ParseDecInt(vals[22]);
      RewardID_22 = ParseDecInt(vals[23]);
      RewardID_23 = ParseDecInt(vals[24]);
      RewardID_24 = ParseDecInt(vals[25]);
      RewardID_25 = ParseDecInt(vals[26]);
      RewardID_26 = ParseDecInt(vals[27]);
      RewardID_27 = ParseDecInt(vals[28]);
      RewardID_28 = ParseDecInt(vals[29]);
      RewardID_29 = ParseDecInt(vals[30]);
      RewardID_30 = ParseDecInt(vals[31]);
    }
    /// <summary>
    /// Returns the row's integer key, the value converted from column 0.
    /// </summary>
    public override int getEntry() {
      return GroupBoxID;
    }
    /// <summary>
    /// Returns an empty string because this record is keyed by the integer from getEntry; the same
    /// pair of overrides recurs in every class below except LabyrinthStatic_config.
    /// </summary>
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Holds an eight-column row: six integer columns followed by two text columns, Icon and quality.
  /// </summary>
  public class GuildAttendType_config : ConfigExtensible {
    public int ID;
    public int Type;
    public int SpendMoneyType;
    public int SpendMoneyCnt;
    public int GainResType;
    public int GainResCnt;
    public string Icon;
    public string quality;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      Type = ParseDecInt(vals[1]);
      SpendMoneyType = ParseDecInt(vals[2]);
      SpendMoneyCnt = ParseDecInt(vals[3]);
      GainResType = ParseDecInt(vals[4]);
      GainResCnt = ParseDecInt(vals[5]);
      // Text columns are assigned without conversion, so surrounding spaces or an empty cell are
      // kept exactly as they appear between the tabs.
      Icon = vals[6];
      quality = vals[7];
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Four integer columns; a row needs at least four tab-separated fields.
  /// </summary>
  public class GuildAttend_config : ConfigExtensible {
    public int ID;
    public int RewardType;
    public int RewardId;
    public int RewardCount;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      RewardType = ParseDecInt(vals[1]);
      RewardId = ParseDecInt(vals[2]);
      RewardCount = ParseDecInt(vals[3]);
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Keyed by Type from column 0, so rows sharing a Type value report the same getEntry key.
  /// </summary>
  public class GuildDonate_config : ConfigExtensible {
    public int Type;
    public int ReqGold;
    public int DonatePoint;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      Type = ParseDecInt(vals[0]);
      ReqGold = ParseDecInt(vals[1]);
      DonatePoint = ParseDecInt(vals[2]);
    }
    public override int getEntry() {
      return Type;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Ten columns: integers, two floats at positions 3 and 4, two more integers, then three trailing
  /// text columns.
  /// </summary>
  public class GuildDunAward_config : ConfigExtensible {
    public int GuildDunID;
    public int PreDunID;
    public int BossLv;
    public float AttackRatio;
    public float HPRatio;
    public int GuildBossID;
    public int ClearReward;
    public string NorType;
    public string BackImg;
    public string PortraitImg;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      GuildDunID = ParseDecInt(vals[0]);
      PreDunID = ParseDecInt(vals[1]);
      BossLv = ParseDecInt(vals[2]);
      // Float columns go through ParseFloat rather than ParseDecInt; how empty or malformed text
      // is handled is defined by that helper, not here.
      AttackRatio = ParseFloat(vals[3]);
      HPRatio = ParseFloat(vals[4]);
      GuildBossID = ParseDecInt(vals[5]);
      ClearReward = ParseDecInt(vals[6]);
      NorType = vals[7];
      BackImg = vals[8];
      PortraitImg = vals[9];
    }
    public override int getEntry() {
      return GuildDunID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Three columns keyed by ID from column 0.
  /// </summary>
  public class GuildGift_config : ConfigExtensible {
    public int ID;
    public string Count;
    public int Value;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      // Count is declared as a string and stored raw from column 1, unlike the integer ID and
      // Value around it, so any numeric use needs its own conversion.
      Count = vals[1];
      Value = ParseDecInt(vals[2]);
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Keyed by the level number in column 0. The text column GuildMark sits at position 5 between
  /// integer columns, so the conversion used changes per position rather than per block.
  /// </summary>
  public class GuildLv_config : ConfigExtensible {
    public int GuildLv;
    public int UserMaxCnt;
    public int GuildReqPoint;
    public int GongbangReqPoint;
    public int GongbangSkillReqPoint;
    public string GuildMark;
    public int GuildWarReqPoint;
    public int GuildMsgTopLimit;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      GuildLv = ParseDecInt(vals[0]);
      UserMaxCnt = ParseDecInt(vals[1]);
      GuildReqPoint = ParseDecInt(vals[2]);
      GongbangReqPoint = ParseDecInt(vals[3]);
      GongbangSkillReqPoint = ParseDecInt(vals[4]);
      GuildMark = vals[5];
      GuildWarReqPoint = ParseDecInt(vals[6]);
      GuildMsgTopLimit = ParseDecInt(vals[7]);
    }
    public override int getEntry() {
      return GuildLv;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Five columns with two text fields, SkillName at 2 and SkillIcon at 4; Index in column 0 is the
  /// key.
  /// </summary>
  public class GuildSkill_config : ConfigExtensible {
    public int Index;
    public int ReqLevel;
    public string SkillName;
    public int BuffID;
    public string SkillIcon;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      Index = ParseDecInt(vals[0]);
      ReqLevel = ParseDecInt(vals[1]);
      SkillName = vals[2];
      BuffID = ParseDecInt(vals[3]);
      SkillIcon = vals[4];
    }
    public override int getEntry() {
      return Index;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Only ID is converted; DunName, LvRange and TeamDunID stay as the raw text of columns 1 to 3,
  /// so whatever structure they carry is not checked when the row is read.
  /// </summary>
  public class GuildTask_config : ConfigExtensible {
    public int ID;
    public string DunName;
    public string LvRange;
    public string TeamDunID;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      DunName = vals[1];
      LvRange = vals[2];
      TeamDunID = vals[3];
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Eleven columns of which only column 0, the key, is converted; the remaining ten, including the
  /// reward and Consume columns, are stored as raw strings.
  /// </summary>
  public class GuildTask_reward_config : ConfigExtensible {
    public int GuildTask_type;
    public string GuildTask_Name;
    public string Icon;
    public string IconBg;
    public string BaseBigBg;
    public string BaseSmallBg;
    public string Coptain_reward;
    public string Member_reward;
    public string Coptain_Treward;
    public string Member_Treward;
    public string Consume;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      GuildTask_type = ParseDecInt(vals[0]);
      GuildTask_Name = vals[1];
      Icon = vals[2];
      IconBg = vals[3];
      BaseBigBg = vals[4];
      BaseSmallBg = vals[5];
      Coptain_reward = vals[6];
      Member_reward = vals[7];
      Coptain_Treward = vals[8];
      Member_Treward = vals[9];
      Consume = vals[10];
    }
    public override int getEntry() {
      return GuildTask_type;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Ten columns: seven integers in columns 0 to 6, then Name, Desc and BuffIcon as text.
  /// </summary>
  public class GuildWarBuff_config : ConfigExtensible {
    public int Index;
    public int GWarJob;
    public int MinVal;
    public int MaxVal;
    public int MaxDonate;
    public int CoolTime;
    public int MaintainTime;
    public string Name;
    public string Desc;
    public string BuffIcon;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      Index = ParseDecInt(vals[0]);
      GWarJob = ParseDecInt(vals[1]);
      // MinVal and MaxVal are read independently, so nothing here checks that MinVal does not
      // exceed MaxVal.
      MinVal = ParseDecInt(vals[2]);
      MaxVal = ParseDecInt(vals[3]);
      MaxDonate = ParseDecInt(vals[4]);
      CoolTime = ParseDecInt(vals[5]);
      MaintainTime = ParseDecInt(vals[6]);
      Name = vals[7];
      Desc = vals[8];
      BuffIcon = vals[9];
    }
    public override int getEntry() {
      return Index;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Twenty-two integer columns: R from column 0 as the key and C1 to C21 from columns 1 to 21, so
  /// field Cn matches column n.
  /// </summary>
  public class GuildWarMap_config : ConfigExtensible {
    public int R;
    public int C1;
    public int C2;
    public int C3;
    public int C4;
    public int C5;
    public int C6;
    public int C7;
    public int C8;
    public int C9;
    public int C10;
    public int C11;
    public int C12;
    public int C13;
    public int C14;
    public int C15;
    public int C16;
    public int C17;
    public int C18;
    public int C19;
    public int C20;
    public int C21;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      R = ParseDecInt(vals[0]);
      C1 = ParseDecInt(vals[1]);
      C2 = ParseDecInt(vals[2]);
      C3 = ParseDecInt(vals[3]);
      C4 = ParseDecInt(vals[4]);
      C5 = ParseDecInt(vals[5]);
      C6 = ParseDecInt(vals[6]);
      C7 = ParseDecInt(vals[7]);
      C8 = ParseDecInt(vals[8]);
      C9 = ParseDecInt(vals[9]);
      C10 = ParseDecInt(vals[10]);
      C11 = ParseDecInt(vals[11]);
      C12 = ParseDecInt(vals[12]);
      C13 = ParseDecInt(vals[13]);
      C14 = ParseDecInt(vals[14]);
      C15 = ParseDecInt(vals[15]);
      C16 = ParseDecInt(vals[16]);
      C17 = ParseDecInt(vals[17]);
      C18 = ParseDecInt(vals[18]);
      C19 = ParseDecInt(vals[19]);
      C20 = ParseDecInt(vals[20]);
      // C21 is the last index read, so a row needs at least 22 fields.
      C21 = ParseDecInt(vals[21]);
    }
    public override int getEntry() {
      return R;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Keyed by Hour from column 0, with two further integer columns.
  /// </summary>
  public class GuildWarMatching_config : ConfigExtensible {
    public int Hour;
    public int DiffBattleScore;
    public int DiffUserCount;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      Hour = ParseDecInt(vals[0]);
      DiffBattleScore = ParseDecInt(vals[1]);
      DiffUserCount = ParseDecInt(vals[2]);
    }
    public override int getEntry() {
      return Hour;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Eleven integer columns: ID and ContributionPoint, then three groups of type, ID and value.
  /// </summary>
  public class GuildWarReward_config : ConfigExtensible {
    public int ID;
    public int ContributionPoint;
    /// <summary>
    /// Group k (1 to 3) occupies columns 3k - 1, 3k and 3k + 1; for k = 2 that is RewardType2,
    /// RewardID2 and RewardValue2 at columns 5, 6 and 7.
    /// </summary>
    public int RewardType1;
    public int RewardID1;
    public int RewardValue1;
    public int RewardType2;
    public int RewardID2;
    public int RewardValue2;
    public int RewardType3;
    public int RewardID3;
    public int RewardValue3;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      ContributionPoint = ParseDecInt(vals[1]);
      RewardType1 = ParseDecInt(vals[2]);
      RewardID1 = ParseDecInt(vals[3]);
      RewardValue1 = ParseDecInt(vals[4]);
      RewardType2 = ParseDecInt(vals[5]);
      RewardID2 = ParseDecInt(vals[6]);
      RewardValue2 = ParseDecInt(vals[7]);
      RewardType3 = ParseDecInt(vals[8]);
      RewardID3 = ParseDecInt(vals[9]);
      RewardValue3 = ParseDecInt(vals[10]);
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Static helpers; sealed with a private constructor, so it can be neither inherited nor
  /// instantiated.
  /// </summary>
  internal sealed class Helpers {
    private Helpers() {}
    /// <summary>
    /// Has an empty body, so it checks nothing in any build; only the argument expression is
    /// evaluated at the call site.
    /// </summary>
    public static void DebugAssert(bool condition) {}
    /// <summary>
    /// Forwards to System.Buffer.BlockCopy, whose offsets and count are in bytes; that call throws
    /// if either array is null or a range runs past an array's end.
    /// </summary>
    public static void BlockCopy(byte[] from, int fromIndex, byte[] to, int toIndex, int count) {
      System.Buffer.BlockCopy(from, fromIndex, to, toIndex, count);
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Four columns; Desc in column 3 is the only text field.
  /// </summary>
  public class Help_config : ConfigExtensible {
    public int ID;
    public int ContentType;
    public int EltType;
    public string Desc;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      ContentType = ParseDecInt(vals[1]);
      EltType = ParseDecInt(vals[2]);
      Desc = vals[3];
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Keyed by UnitID; Scale and the x, y, z values come from columns 1 to 4 through ParseFloat.
  /// </summary>
  public class HeroUIPosition_config : ConfigExtensible {
    public int UnitID;
    public float Scale;
    public float x;
    public float y;
    public float z;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      UnitID = ParseDecInt(vals[0]);
      Scale = ParseFloat(vals[1]);
      x = ParseFloat(vals[2]);
      y = ParseFloat(vals[3]);
      z = ParseFloat(vals[4]);
    }
    public override int getEntry() {
      return UnitID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Twelve columns in which a bool at position 4 sits among integer and text columns.
  /// </summary>
  public class Item_config : ConfigExtensible {
    public int ItemID;
    public string Name;
    public int Grade;
    public int CompExpression;
    public bool CompPiece;
    public int CompReqPieceCnt;
    public int CompReqGold;
    public string Icon;
    public string Desc;
    public string EffDesc;
    public int SellPrice;
    public int PiecePrice;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ItemID = ParseDecInt(vals[0]);
      Name = vals[1];
      Grade = ParseDecInt(vals[2]);
      CompExpression = ParseDecInt(vals[3]);
      // The only column in the file read with ParseBool; the constant true passed as the second
      // argument is interpreted by that helper.
      CompPiece = ParseBool(vals[4], true);
      CompReqPieceCnt = ParseDecInt(vals[5]);
      CompReqGold = ParseDecInt(vals[6]);
      Icon = vals[7];
      Desc = vals[8];
      EffDesc = vals[9];
      SellPrice = ParseDecInt(vals[10]);
      PiecePrice = ParseDecInt(vals[11]);
    }
    public override int getEntry() {
      return ItemID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Seven columns: four integers, then GainIcon, GainName and GainDesc as text.
  /// </summary>
  public class KnightDungeon_config : ConfigExtensible {
    public int KnightID;
    public int Order;
    public int GainID;
    public int FriendGainID;
    public string GainIcon;
    public string GainName;
    public string GainDesc;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      KnightID = ParseDecInt(vals[0]);
      Order = ParseDecInt(vals[1]);
      GainID = ParseDecInt(vals[2]);
      FriendGainID = ParseDecInt(vals[3]);
      GainIcon = vals[4];
      GainName = vals[5];
      GainDesc = vals[6];
    }
    public override int getEntry() {
      return KnightID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Eleven integer columns: the group key in column 0 and BuffID1 to BuffID10 in columns 1 to 10,
  /// so BuffIDn matches column n.
  /// </summary>
  public class LabyrinthBuffGroup_config : ConfigExtensible {
    public int BuffGroupID;
    public int BuffID1;
    public int BuffID2;
    public int BuffID3;
    public int BuffID4;
    public int BuffID5;
    public int BuffID6;
    public int BuffID7;
    public int BuffID8;
    public int BuffID9;
    public int BuffID10;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      BuffGroupID = ParseDecInt(vals[0]);
      BuffID1 = ParseDecInt(vals[1]);
      BuffID2 = ParseDecInt(vals[2]);
      BuffID3 = ParseDecInt(vals[3]);
      BuffID4 = ParseDecInt(vals[4]);
      BuffID5 = ParseDecInt(vals[5]);
      BuffID6 = ParseDecInt(vals[6]);
      BuffID7 = ParseDecInt(vals[7]);
      BuffID8 = ParseDecInt(vals[8]);
      BuffID9 = ParseDecInt(vals[9]);
      BuffID10 = ParseDecInt(vals[10]);
    }
    public override int getEntry() {
      return BuffGroupID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Five columns: two integers, LbyBuffID being the key, then three text columns.
  /// </summary>
  public class LabyrinthBuff_config : ConfigExtensible {
    public int LbyBuffID;
    public int MagicEffID;
    public string Icon;
    public string FieldEffect;
    public string GetEffect;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      LbyBuffID = ParseDecInt(vals[0]);
      MagicEffID = ParseDecInt(vals[1]);
      Icon = vals[2];
      FieldEffect = vals[3];
      GetEffect = vals[4];
    }
    public override int getEntry() {
      return LbyBuffID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Same layout as LabyrinthBuffGroup_config: key in column 0 and EnemyDunIDn in column n for n
  /// from 1 to 10.
  /// </summary>
  public class LabyrinthEnemy_config : ConfigExtensible {
    public int EnemyGroupID;
    public int EnemyDunID1;
    public int EnemyDunID2;
    public int EnemyDunID3;
    public int EnemyDunID4;
    public int EnemyDunID5;
    public int EnemyDunID6;
    public int EnemyDunID7;
    public int EnemyDunID8;
    public int EnemyDunID9;
    public int EnemyDunID10;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      EnemyGroupID = ParseDecInt(vals[0]);
      EnemyDunID1 = ParseDecInt(vals[1]);
      EnemyDunID2 = ParseDecInt(vals[2]);
      EnemyDunID3 = ParseDecInt(vals[3]);
      EnemyDunID4 = ParseDecInt(vals[4]);
      EnemyDunID5 = ParseDecInt(vals[5]);
      EnemyDunID6 = ParseDecInt(vals[6]);
      EnemyDunID7 = ParseDecInt(vals[7]);
      EnemyDunID8 = ParseDecInt(vals[8]);
      EnemyDunID9 = ParseDecInt(vals[9]);
      EnemyDunID10 = ParseDecInt(vals[10]);
    }
    public override int getEntry() {
      return EnemyGroupID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// The one record in the file keyed by text: it derives from ConfigExtensibleStringKey and
  /// reports its key through getStringEntry.
  /// </summary>
  public class LabyrinthStatic_config : ConfigExtensibleStringKey {
    public string Type;
    public int Value;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      // Type is kept as the raw text of column 0, so keys differing only in case or surrounding
      // spaces are distinct strings.
      Type = vals[0];
      Value = ParseDecInt(vals[1]);
    }
    public override int getEntry() {
      // Returns 0 for every row, so an integer key cannot tell these rows apart.
      return 0;
    }
    public override string getStringEntry() {
      // Returns the column-0 text as this row's key.
      return Type;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Second widest row in the file after GroupBox_config: 30 columns, indices 0 to 29, so a row
  /// needs at least 30 fields.
  /// </summary>
  public class Labyrinth_config : ConfigExtensible {
    public int ID;
    public int LbyType;
    public int LbyDiff;
    public string Name;
    public int ReqLevel;
    public int LbyID;
    public int MidBoss;
    public int Boss;
    public int ClearReward;
    public string BgResource;
    public string TypeDesc;
    public string Desc;
    public string DescField;
    public int NoticeType;
    public string OpenTime;
    public string TypeBgCanBattle;
    public string TypeBgCanNotBattle;
    public string DiffBg;
    public string RewardTips;
    public string Rewards;
    public int BuffGroup;
    public int ClearLabyrinthPoint;
    public int Floor;
    public int EnemyEffID;
    public int FieldEffID1;
    public int FieldEffID2;
    public int RndField1;
    public int RndField2;
    public int RndField3;
    public int DunGroup;
    public override void Deserialize(string buffer)
    {
      // Text columns are 3, 9 to 12 and 14 to 19, with Rewards and OpenTime among them kept as raw
      // text; every other index from 0 to 29 goes through ParseDecInt.
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      LbyType = ParseDecInt(vals[1]);
      LbyDiff = ParseDecInt(vals[2]);
      Name = vals[3];
      ReqLevel = ParseDecInt(vals[4]);
      LbyID = ParseDecInt(vals[5]);
      MidBoss = ParseDecInt(vals[6]);
      Boss = ParseDecInt(vals[7]);
      ClearReward = ParseDecInt(vals[8]);
      BgResource = vals[9];
      TypeDesc = vals[10];
      Desc = vals[11];
      DescField = vals[12];
      NoticeType = ParseDecInt(vals[13]);
      OpenTime = vals[14];
      TypeBgCanBattle = vals[15];
      TypeBgCanNotBattle = vals[16];
      DiffBg = vals[17];
      RewardTips = vals[18];
      Rewards = vals[19];
      BuffGroup = ParseDecInt(vals[20]);
      ClearLabyrinthPoint = ParseDecInt(vals[21]);
      Floor = ParseDecInt(vals[22]);
      EnemyEffID = ParseDecInt(vals[23]);
      FieldEffID1 = ParseDecInt(vals[24]);
      FieldEffID2 = ParseDecInt(vals[25]);
      RndField1 = ParseDecInt(vals[26]);
      RndField2 = ParseDecInt(vals[27]);
      RndField3 = ParseDecInt(vals[28]);
      DunGroup = ParseDecInt(vals[29]);
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Five columns; LenusMembersId at column 1 is kept as raw text, while ScoreMin, ScoreMax and
  /// Score are converted separately with no check relating them.
  /// </summary>
  public class Lenus33Bot_config : ConfigExtensible {
    public int TeamID;
    public string LenusMembersId;
    public int ScoreMin;
    public int ScoreMax;
    public int Score;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      TeamID = ParseDecInt(vals[0]);
      LenusMembersId = vals[1];
      ScoreMin = ParseDecInt(vals[2]);
      ScoreMax = ParseDecInt(vals[3]);
      Score = ParseDecInt(vals[4]);
    }
    public override int getEntry() {
      return TeamID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Nine columns: the UnitID key, then seven floats in columns 1 to 7 (Scale and EAy0 to EAy5),
  /// then UintAni as an integer in column 8.
  /// </summary>
  public class Lenus33DiffPos_config : ConfigExtensible {
    public int UnitID;
    public float Scale;
    public float EAy0;
    public float EAy1;
    public float EAy2;
    public float EAy3;
    public float EAy4;
    public float EAy5;
    public int UintAni;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      UnitID = ParseDecInt(vals[0]);
      Scale = ParseFloat(vals[1]);
      EAy0 = ParseFloat(vals[2]);
      EAy1 = ParseFloat(vals[3]);
      EAy2 = ParseFloat(vals[4]);
      EAy3 = ParseFloat(vals[5]);
      EAy4 = ParseFloat(vals[6]);
      EAy5 = ParseFloat(vals[7]);
      UintAni = ParseDecInt(vals[8]);
    }
    public override int getEntry() {
      return UnitID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Six columns keyed by RandID; RankingMin and RankingMax are separate integers in columns 2 and
  /// 3, and RandIcon, RankRenown and Name are text.
  /// </summary>
  public class Lenus33Rank_config : ConfigExtensible {
    public int RandID;
    public string RandIcon;
    public int RankingMin;
    public int RankingMax;
    public string RankRenown;
    public string Name;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      RandID = ParseDecInt(vals[0]);
      RandIcon = vals[1];
      RankingMin = ParseDecInt(vals[2]);
      RankingMax = ParseDecInt(vals[3]);
      RankRenown = vals[4];
      Name = vals[5];
    }
    public override int getEntry() {
      return RandID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Four columns: three integers and RewardIcon as text in column 3.
  /// </summary>
  public class Liveness_config : ConfigExtensible {
    public int ID;
    public int Liveness;
    public int RandomBox;
    public string RewardIcon;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      ID = ParseDecInt(vals[0]);
      Liveness = ParseDecInt(vals[1]);
      RandomBox = ParseDecInt(vals[2]);
      RewardIcon = vals[3];
    }
    public override int getEntry() {
      return ID;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
namespace FastBuf {
  /// <summary>
  /// Four columns keyed by Index; TipStart and TipEnd are integers read independently from columns
  /// 1 and 2, and TipDesc is text.
  /// </summary>
  public class LoadingTip_config : ConfigExtensible {
    public int Index;
    public int TipStart;
    public int TipEnd;
    public string TipDesc;
    public override void Deserialize(string buffer)
    {
      string[] vals = buffer.Split('\t');
      int valsLen = vals.Length;
      Index = ParseDecInt(vals[0]);
      TipStart = ParseDecInt(vals[1]);
      TipEnd = ParseDecInt(vals[2]);
      TipDesc = vals[3];
    }
    public override int getEntry() {
      return Index;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
