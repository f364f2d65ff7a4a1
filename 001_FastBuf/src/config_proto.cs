/*
 * Turns tab-separated text lines into typed records, with one class per table and each class
 * deriving from ConfigExtensible. Every class follows the same path. Deserialize splits its line
 * on tab characters and assigns each column by fixed position to a public field. Numeric and
 * boolean columns go through the inherited ParseDecInt, ParseFloat and ParseBool helpers, and text
 * columns are kept as raw strings. getEntry then returns the field read from column 0, and
 * getStringEntry returns string.Empty in every class. No state is shared between instances, and
 * fields hold parsed values only after Deserialize has run on that instance.
 */
namespace FastBuf {

/// <summary>
/// PushNotice_config reads four columns. Column 0 becomes the integer Id that getEntry returns.
/// Columns 1 to 3 are kept as unparsed text, so OpenDay and OpenTime carry whatever format the
/// table used.
/// </summary>
public class PushNotice_config : ConfigExtensible
{
    
	public int Id;
    
    public string OpenDay;
    
    public string OpenTime;
    
    public string Desc;
    
    public override void Deserialize(string buffer)
    {
        // Split uses the default options, so empty columns stay as empty strings and later columns
        // keep their positions; "7\t\t\tx" gives four parts with OpenDay and OpenTime empty. Extra
        // parts are ignored. A line with fewer than four parts makes parts_[3] throw
        // IndexOutOfRangeException after Id and the earlier fields have already been overwritten.
        string[] parts_ = buffer.Split('\t');
        
        Id = ParseDecInt(parts_[0]);
        
        OpenDay = parts_[1];
        
        OpenTime = parts_[2];
        
        Desc = parts_[3];
    }
    
    /// <summary>
    /// Returns Id as set by the last Deserialize call. On an instance that was never deserialized
    /// it is 0, the int default.
    /// </summary>
    public override int getEntry()
    {
        
        return Id;
        
    }
    
    /// <summary>
    /// Returns string.Empty rather than any column, so this record offers no text key; every class
    /// below does the same.
    /// </summary>
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// Quest_config holds one quest row of 19 columns, indexes 0 to 18. getEntry returns Index from
/// column 0, not QuestID. QuestID (column 1) and QuestStep (column 2) may repeat across rows
/// without changing what getEntry returns.
/// </summary>
public class Quest_config : ConfigExtensible
{
    
	public int Index;
    
    public int QuestID;
    
    public int QuestStep;
    
    public int LimitLv;
    
    public int QuestCondition;
    
    public int ConditionValue;
    
    public int ClickEvent;
    
    public bool IsMajorQuest;
    
    public int RelateNpcId;
    
    public string QuestName;
    
    public string QuestDesc;
    
    public int QuestType;
    
    public string Tag;
    
    public int Condition;
    
    public string AddCondition;
    
    public int RewardsType;
    
    public string RewardsOne;
    
    public string RewardsTwo;
    
    public string OpenDesc;
    
    public override void Deserialize(string buffer)
    {
        // Columns map by position only. Inserting a column in the source table shifts every later
        // field; for example, a new column after index 9 would send the old QuestDesc text into
        // QuestType's ParseDecInt call. A tab inside a text field such as QuestName splits it into
        // two parts and shifts the rest.
        string[] parts_ = buffer.Split('\t');
        
        Index = ParseDecInt(parts_[0]);
        
        QuestID = ParseDecInt(parts_[1]);
        
        QuestStep = ParseDecInt(parts_[2]);
        
        LimitLv = ParseDecInt(parts_[3]);
        
        QuestCondition = ParseDecInt(parts_[4]);
        
        ConditionValue = ParseDecInt(parts_[5]);
        
        ClickEvent = ParseDecInt(parts_[6]);
        
        // ParseBool receives true as its second argument here and for every bool column in this
        // document; what that argument does is decided in ConfigExtensible.
        IsMajorQuest = ParseBool(parts_[7], true);
        
        RelateNpcId = ParseDecInt(parts_[8]);
        
        // Columns 9, 10, 12, 14, 16, 17 and 18 are stored as raw strings. Any inner structure they
        // hold, such as the reward text in RewardsOne and RewardsTwo, is not parsed here.
        QuestName = parts_[9];
        
        QuestDesc = parts_[10];
        
        QuestType = ParseDecInt(parts_[11]);
        
        Tag = parts_[12];
        
        Condition = ParseDecInt(parts_[13]);
        
        AddCondition = parts_[14];
        
        RewardsType = ParseDecInt(parts_[15]);
        
        RewardsOne = parts_[16];
        
        RewardsTwo = parts_[17];
        
        // Column 18 is the last one read, so a line needs at least 18 tabs. Split only cuts at
        // tabs, so a trailing carriage return or space stays inside OpenDesc.
        OpenDesc = parts_[18];
    }
    
    public override int getEntry()
    {
        
        return Index;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// Raid_config reads 18 columns (0 to 17), mixing ints, four float ratios and four text columns.
/// getEntry returns RaidID from column 0.
/// </summary>
public class Raid_config : ConfigExtensible
{
    
	public int RaidID;
    
    public int RaidType;
    
    public int RaidLv;
    
    public float AttackRatio;
    
    public float HPRatio;
    
    public float CooltimeRatio;
    
    public float abStateRatio;
    
    public int RaidDunID;
    
    public int RaidBossID;
    
    public int RewardRandomBoxID;
    
    public int RewardGold;
    
    public string BossType;
    
    public string GradeName;
    
    public string BossHint;
    
    public string BossFullImage;
    
    public int MaxRaidType;
    
    public int MinRaidID;
    
    public int MaxRaidID;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        RaidID = ParseDecInt(parts_[0]);
        
        RaidType = ParseDecInt(parts_[1]);
        
        RaidLv = ParseDecInt(parts_[2]);
        
        // Columns 3 to 6 go through ParseFloat in the order AttackRatio, HPRatio, CooltimeRatio,
        // abStateRatio. If two of these are swapped in the source table, both still parse as
        // floats and the values simply trade places.
        AttackRatio = ParseFloat(parts_[3]);
        
        HPRatio = ParseFloat(parts_[4]);
        
        CooltimeRatio = ParseFloat(parts_[5]);
        
        abStateRatio = ParseFloat(parts_[6]);
        
        RaidDunID = ParseDecInt(parts_[7]);
        
        RaidBossID = ParseDecInt(parts_[8]);
        
        RewardRandomBoxID = ParseDecInt(parts_[9]);
        
        RewardGold = ParseDecInt(parts_[10]);
        
        BossType = parts_[11];
        
        GradeName = parts_[12];
        
        BossHint = parts_[13];
        
        BossFullImage = parts_[14];
        
        // MaxRaidType, MinRaidID and MaxRaidID are read per row from columns 15 to 17. This class
        // does not check that MinRaidID is at most MaxRaidID or that RaidID lies between them.
        MaxRaidType = ParseDecInt(parts_[15]);
        
        MinRaidID = ParseDecInt(parts_[16]);
        
        MaxRaidID = ParseDecInt(parts_[17]);
    }
    
    public override int getEntry()
    {
        
        return RaidID;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RandName_config reads four columns. Entry (column 0) is what getEntry returns. The name pieces
/// and symbol in columns 1 to 3 are kept exactly as written, including empty strings for empty
/// columns.
/// </summary>
public class RandName_config : ConfigExtensible
{
    
	public int Entry;
    
    public string Name_first;
    
    public string Name_last;
    
    public string Sp_symbol;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        Entry = ParseDecInt(parts_[0]);
        
        Name_first = parts_[1];
        
        Name_last = parts_[2];
        
        Sp_symbol = parts_[3];
    }
    
    public override int getEntry()
    {
        
        return Entry;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RandomBox_config reads one box row of 102 columns: RandomBoxID at 0, ProbSumIgnore at 1, then 20
/// reward slots. Each slot has five columns in the order probability, type, id, minimum count,
/// maximum count. Slot n starts at column 2 + 5 × (n − 1); for slot 20 that is 2 + 95 = 97, so it
/// spans 97 to 101. The slots are separate named fields rather than an array, so code that picks a
/// slot by number must select the matching field itself.
/// </summary>
public class RandomBox_config : ConfigExtensible
{
    
	public int RandomBoxID;
    
    public bool ProbSumIgnore;
    
    /// <summary>
    /// Each RewardProb_n is a float, while its type, id and counts are ints. Nothing in this class
    /// checks that MinCnt_n ≤ MaxCnt_n or that the probabilities add up to any total.
    /// </summary>
    public float RewardProb_1;
    
    public int RewardType_1;
    
    public int RewardID_1;
    
    public int MinCnt_1;
    
    public int MaxCnt_1;
    
    public float RewardProb_2;
    
    public int RewardType_2;
    
    public int RewardID_2;
    
    public int MinCnt_2;
    
    public int MaxCnt_2;
    
    public float RewardProb_3;
    
    public int RewardType_3;
    
    public int RewardID_3;
    
    public int MinCnt_3;
    
    public int MaxCnt_3;
    
    public float RewardProb_4;
    
    public int RewardType_4;
    
    public int RewardID_4;
    
    public int MinCnt_4;
    
    public int MaxCnt_4;
    
    public float RewardProb_5;
    
    public int RewardType_5;
    
    public int RewardID_5;
    
    public int MinCnt_5;
    
    public int MaxCnt_5;
    
    public float RewardProb_6;
    
    public int RewardType_6;
    
    public int RewardID_6;
    
    public int MinCnt_6;
    
    public int MaxCnt_6;
    
    public float RewardProb_7;
    
    public int RewardType_7;
    
    public int RewardID_7;
    
    public int MinCnt_7;
    
    public int MaxCnt_7;
    
    public float RewardProb_8;
    
    public int RewardType_8;
    
    public int RewardID_8;
    
    public int MinCnt_8;
    
    public int MaxCnt_8;
    
    public float RewardProb_9;
    
    public int RewardType_9;
    
    public int RewardID_9;
    
    public int MinCnt_9;
    
    public int MaxCnt_9;
    
    public float RewardProb_10;
    
    public int RewardType_10;
    
    public int RewardID_10;
    
    public int MinCnt_10;
    
    public int MaxCnt_10;
    
    public float RewardProb_11;
    
    public int RewardType_11;
    
    public int RewardID_11;
    
    public int MinCnt_11;
    
    public int MaxCnt_11;
    
    public float RewardProb_12;
    
    public int RewardType_12;
    
    public int RewardID_12;
    
    public int MinCnt_12;
    
    public int MaxCnt_12;
    
    public float RewardProb_13;
    
    public int RewardType_13;
    
    public int RewardID_13;
    
    public int MinCnt_13;
    
    public int MaxCnt_13;
    
    public float RewardProb_14;
    
    public int RewardType_14;
    
    public int RewardID_14;
    
    public int MinCnt_14;
    
    public int MaxCnt_14;
    
    public float RewardProb_15;
    
    public int RewardType_15;
    
    public int RewardID_15;
    
    public int MinCnt_15;
    
    public int MaxCnt_15;
    
    public float RewardProb_16;
    
    public int RewardType_16;
    
    public int RewardID_16;
    
    public int MinCnt_16;
    
    public int MaxCnt_16;
    
    public float RewardProb_17;
    
    public int RewardType_17;
    
    public int RewardID_17;
    
    public int MinCnt_17;
    
    public int MaxCnt_17;
    
    public float RewardProb_18;
    
    public int RewardType_18;
    
    public int RewardID_18;
    
    public int MinCnt_18;
    
    public int MaxCnt_18;
    
    public float RewardProb_19;
    
    public int RewardType_19;
    
    public int RewardID_19;
    
    public int MinCnt_19;
    
    public int MaxCnt_19;
    
    public float RewardProb_20;
    
    public int RewardType_20;
    
    public int RewardID_20;
    
    public int MinCnt_20;
    
    public int MaxCnt_20;
    
    public override void Deserialize(string buffer)
    {
        // Every slot is read even when unused, so a row for a box with only two rewards still
        // needs all 102 columns. What an empty numeric column yields depends on ParseFloat and
        // ParseDecInt.
        string[] parts_ = buffer.Split('\t');
        
        RandomBoxID = ParseDecInt(parts_[0]);
        
        // ProbSumIgnore is read from column 1, but no method in this class uses it.
        ProbSumIgnore = ParseBool(parts_[1], true);
        
        // For slot 1, columns 2, 3, 4, 5 and 6 fill RewardProb_1, RewardType_1, RewardID_1,
        // MinCnt_1 and MaxCnt_1. Each later slot repeats the same five-column pattern, shifted by
        // 5.
        RewardProb_1 = ParseFloat(parts_[2]);
        
        RewardType_1 = ParseDecInt(parts_[3]);
        
        RewardID_1 = ParseDecInt(parts_[4]);
        
        MinCnt_1 = ParseDecInt(parts_[5]);
        
        MaxCnt_1 = ParseDecInt(parts_[6]);
        
        RewardProb_2 = ParseFloat(parts_[7]);
        
        RewardType_2 = ParseDecInt(parts_[8]);
        
        RewardID_2 = ParseDecInt(parts_[9]);
        
        MinCnt_2 = ParseDecInt(parts_[10]);
        
        MaxCnt_2 = ParseDecInt(parts_[11]);
        
        RewardProb_3 = ParseFloat(parts_[12]);
        
        RewardType_3 = ParseDecInt(parts_[13]);
        
        RewardID_3 = ParseDecInt(parts_[14]);
        
        MinCnt_3 = ParseDecInt(parts_[15]);
        
        MaxCnt_3 = ParseDecInt(parts_[16]);
        
        RewardProb_4 = ParseFloat(parts_[17]);
        
        RewardType_4 = ParseDecInt(parts_[18]);
        
        RewardID_4 = ParseDecInt(parts_[19]);
        
        MinCnt_4 = ParseDecInt(parts_[20]);
        
        MaxCnt_4 = ParseDecInt(parts_[21]);
        
        RewardProb_5 = ParseFloat(parts_[22]);
        
        RewardType_5 = ParseDecInt(parts_[23]);
        
        RewardID_5 = ParseDecInt(parts_[24]);
        
        MinCnt_5 = ParseDecInt(parts_[25]);
        
        MaxCnt_5 = ParseDecInt(parts_[26]);
        
        RewardProb_6 = ParseFloat(parts_[27]);
        
        RewardType_6 = ParseDecInt(parts_[28]);
        
        RewardID_6 = ParseDecInt(parts_[29]);
        
        MinCnt_6 = ParseDecInt(parts_[30]);
        
        MaxCnt_6 = ParseDecInt(parts_[31]);
        
        RewardProb_7 = ParseFloat(parts_[32]);
        
        RewardType_7 = ParseDecInt(parts_[33]);
        
        RewardID_7 = ParseDecInt(parts_[34]);
        
        MinCnt_7 = ParseDecInt(parts_[35]);
        
        MaxCnt_7 = ParseDecInt(parts_[36]);
        
        RewardProb_8 = ParseFloat(parts_[37]);
        
        RewardType_8 = ParseDecInt(parts_[38]);
        
        RewardID_8 = ParseDecInt(parts_[39]);
        
        MinCnt_8 = ParseDecInt(parts_[40]);
        
        MaxCnt_8 = ParseDecInt(parts_[41]);
        
        RewardProb_9 = ParseFloat(parts_[42]);
        
        RewardType_9 = ParseDecInt(parts_[43]);
        
        RewardID_9 = ParseDecInt(parts_[44]);
        
        MinCnt_9 = ParseDecInt(parts_[45]);
        
        MaxCnt_9 = ParseDecInt(parts_[46]);
        
        RewardProb_10 = ParseFloat(parts_[47]);
        
        RewardType_10 = ParseDecInt(parts_[48]);
        
        RewardID_10 = ParseDecInt(parts_[49]);
        
        MinCnt_10 = ParseDecInt(parts_[50]);
        
        MaxCnt_10 = ParseDecInt(parts_[51]);
        
        RewardProb_11 = ParseFloat(parts_[52]);
        
        RewardType_11 = ParseDecInt(parts_[53]);
        
        RewardID_11 = ParseDecInt(parts_[54]);
        
        MinCnt_11 = ParseDecInt(parts_[55]);
        
        MaxCnt_11 = ParseDecInt(parts_[56]);
        
        RewardProb_12 = ParseFloat(parts_[57]);
        
        RewardType_12 = ParseDecInt(parts_[58]);
        
        RewardID_12 = ParseDecInt(parts_[59]);
        
        MinCnt_12 = ParseDecInt(parts_[60]);
        
        MaxCnt_12 = ParseDecInt(parts_[61]);
        
        RewardProb_13 = ParseFloat(parts_[62]);
        
        RewardType_13 = ParseDecInt(parts_[63]);
        
        RewardID_13 = ParseDecInt(parts_[64]);
        
        MinCnt_13 = ParseDecInt(parts_[65]);
        
        MaxCnt_13 = ParseDecInt(parts_[66]);
        
        RewardProb_14 = ParseFloat(parts_[67]);
        
        RewardType_14 = ParseDecInt(parts_[68]);
        
        RewardID_14 = ParseDecInt(parts_[69]);
        
        MinCnt_14 = ParseDecInt(parts_[70]);
        
        MaxCnt_14 = ParseDecInt(parts_[71]);
        
        RewardProb_15 = ParseFloat(parts_[72]);
        
        RewardType_15 = ParseDecInt(parts_[73]);
        
        RewardID_15 = ParseDecInt(parts_[74]);
        
        MinCnt_15 = ParseDecInt(parts_[75]);
        
        MaxCnt_15 = ParseDecInt(parts_[76]);
        
        RewardProb_16 = ParseFloat(parts_[77]);
        
        RewardType_16 = ParseDecInt(parts_[78]);
        
        RewardID_16 = ParseDecInt(parts_[79]);
        
        MinCnt_16 = ParseDecInt(parts_[80]);
        
        MaxCnt_16 = ParseDecInt(parts_[81]);
        
        RewardProb_17 = ParseFloat(parts_[82]);
        
        RewardType_17 = ParseDecInt(parts_[83]);
        
        RewardID_17 = ParseDecInt(parts_[84]);
        
        MinCnt_17 = ParseDecInt(parts_[85]);
        
        MaxCnt_17 = ParseDecInt(parts_[86]);
        
        RewardProb_18 = ParseFloat(parts_[87]);
        
        RewardType_18 = ParseDecInt(parts_[88]);
        
        RewardID_18 = ParseDecInt(parts_[89]);
        
        MinCnt_18 = ParseDecInt(parts_[90]);
        
        MaxCnt_18 = ParseDecInt(parts_[91]);
        
        RewardProb_19 = ParseFloat(parts_[92]);
        
        RewardType_19 = ParseDecInt(parts_[93]);
        
        RewardID_19 = ParseDecInt(parts_[94]);
        
        MinCnt_19 = ParseDecInt(parts_[95]);
        
        MaxCnt_19 = ParseDecInt(parts_[96]);
        
        // Slot 20 is the last group and takes columns 97 to 101, matching 2 + 5 × 19 = 97.
        RewardProb_20 = ParseFloat(parts_[97]);
        
        RewardType_20 = ParseDecInt(parts_[98]);
        
        RewardID_20 = ParseDecInt(parts_[99]);
        
        MinCnt_20 = ParseDecInt(parts_[100]);
        
        // Column 101 is the highest index read. A line with 101 parts or fewer throws
        // IndexOutOfRangeException at the first missing index, and the fields assigned before that
        // point keep their new values.
        MaxCnt_20 = ParseDecInt(parts_[101]);
    }
    
    public override int getEntry()
    {
        
        return RandomBoxID;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RankHeroPos_config holds a per-unit scale plus three 3D positions. Columns 2–4, 5–7 and 8–10
/// fill (x1,y1,z1), (x2,y2,z2) and (x3,y3,z3), and all ten values after UnitID go through
/// ParseFloat.
/// </summary>
public class RankHeroPos_config : ConfigExtensible
{
    
	public int UnitID;
    
    public float Scale;
    
    public float x1;
    
    public float y1;
    
    public float z1;
    
    public float x2;
    
    public float y2;
    
    public float z2;
    
    public float x3;
    
    public float y3;
    
    public float z3;
    
    public override void Deserialize(string buffer)
    {
        // A line needs 11 columns (indexes 0 to 10). The three points are stored as separate plain
        // floats, not as vector objects, so any code that needs a point must assemble it from its
        // three fields.
        string[] parts_ = buffer.Split('\t');
        
        UnitID = ParseDecInt(parts_[0]);
        
        Scale = ParseFloat(parts_[1]);
        
        x1 = ParseFloat(parts_[2]);
        
        y1 = ParseFloat(parts_[3]);
        
        z1 = ParseFloat(parts_[4]);
        
        x2 = ParseFloat(parts_[5]);
        
        y2 = ParseFloat(parts_[6]);
        
        z2 = ParseFloat(parts_[7]);
        
        x3 = ParseFloat(parts_[8]);
        
        y3 = ParseFloat(parts_[9]);
        
        z3 = ParseFloat(parts_[10]);
    }
    
    public override int getEntry()
    {
        
        return UnitID;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RankingList_config reads three integer columns. StartLevel and EndLevel are stored as given,
/// with no check that StartLevel ≤ EndLevel, and getEntry returns ID.
/// </summary>
public class RankingList_config : ConfigExtensible
{
    
	public int ID;
    
    public int StartLevel;
    
    public int EndLevel;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        StartLevel = ParseDecInt(parts_[1]);
        
        EndLevel = ParseDecInt(parts_[2]);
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
/// ReCharge_config reads nine columns. ProductID (column 1) stays a string, while Entry (column 0)
/// is the int that getEntry returns, so a row carries two separate identifiers of different types.
/// RequirePrice, ProductVal and ProductVal_First are ints from ParseDecInt, so how out-of-range
/// values behave depends on that helper.
/// </summary>
public class ReCharge_config : ConfigExtensible
{
    
	public int Entry;
    
    public string ProductID;
    
    public int ProductType;
    
    public string Name;
    
    public string Icon;
    
    public string IconBg;
    
    public int RequirePrice;
    
    public int ProductVal;
    
    public int ProductVal_First;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        Entry = ParseDecInt(parts_[0]);
        
        ProductID = parts_[1];
        
        ProductType = ParseDecInt(parts_[2]);
        
        Name = parts_[3];
        
        Icon = parts_[4];
        
        IconBg = parts_[5];
        
        RequirePrice = ParseDecInt(parts_[6]);
        
        ProductVal = ParseDecInt(parts_[7]);
        
        ProductVal_First = ParseDecInt(parts_[8]);
    }
    
    public override int getEntry()
    {
        
        return Entry;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// Refine_config reads eight columns, and getEntry returns EvoStep. Ratio and Equip_Essence
/// (columns 5 and 6) are floats; the rest are ints or text.
/// </summary>
public class Refine_config : ConfigExtensible
{
    
	public int EvoStep;
    
    public string Name;
    
    public int ColorStep;
    
    public int ColorType;
    
    public string Frame;
    
    public float Ratio;
    
    public float Equip_Essence;
    
    public int IconLv;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        EvoStep = ParseDecInt(parts_[0]);
        
        Name = parts_[1];
        
        ColorStep = ParseDecInt(parts_[2]);
        
        ColorType = ParseDecInt(parts_[3]);
        
        Frame = parts_[4];
        
        Ratio = ParseFloat(parts_[5]);
        
        Equip_Essence = ParseFloat(parts_[6]);
        
        IconLv = ParseDecInt(parts_[7]);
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
/// RefreshBuyCount_config holds Type and MoneyType, then sixteen ints ReqValue0 to ReqValue15.
/// ReqValue15 sits in column 17, so a row needs 18 columns, and getEntry returns Type.
/// </summary>
public class RefreshBuyCount_config : ConfigExtensible
{
    
	public int Type;
    
    public int MoneyType;
    
    public int ReqValue0;
    
    public int ReqValue1;
    
    public int ReqValue2;
    
    public int ReqValue3;
    
    public int ReqValue4;
    
    public int ReqValue5;
    
    public int ReqValue6;
    
    public int ReqValue7;
    
    public int ReqValue8;
    
    public int ReqValue9;
    
    public int ReqValue10;
    
    public int ReqValue11;
    
    public int ReqValue12;
    
    public int ReqValue13;
    
    public int ReqValue14;
    
    public int ReqValue15;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        Type = ParseDecInt(parts_[0]);
        
        MoneyType = ParseDecInt(parts_[1]);
        
        // ReqValue numbering starts at 0 but its columns start at 2, so ReqValueK reads column K +
        // 2: ReqValue0 is column 2 and ReqValue10 is column 12.
        ReqValue0 = ParseDecInt(parts_[2]);
        
        ReqValue1 = ParseDecInt(parts_[3]);
        
        ReqValue2 = ParseDecInt(parts_[4]);
        
        ReqValue3 = ParseDecInt(parts_[5]);
        
        ReqValue4 = ParseDecInt(parts_[6]);
        
        ReqValue5 = ParseDecInt(parts_[7]);
        
        ReqValue6 = ParseDecInt(parts_[8]);
        
        ReqValue7 = ParseDecInt(parts_[9]);
        
        ReqValue8 = ParseDecInt(parts_[10]);
        
        ReqValue9 = ParseDecInt(parts_[11]);
        
        ReqValue10 = ParseDecInt(parts_[12]);
        
        ReqValue11 = ParseDecInt(parts_[13]);
        
        ReqValue12 = ParseDecInt(parts_[14]);
        
        ReqValue13 = ParseDecInt(parts_[15]);
        
        ReqValue14 = ParseDecInt(parts_[16]);
        
        ReqValue15 = ParseDecInt(parts_[17]);
    }
    
    public override int getEntry()
    {
        
        return Type;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// Renown_config reads four integer columns. getEntry returns ID, while RenownLevel, RenownType and
/// RenownNum are plain fields.
/// </summary>
public class Renown_config : ConfigExtensible
{
    
	public int ID;
    
    public int RenownLevel;
    
    public int RenownType;
    
    public int RenownNum;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        RenownLevel = ParseDecInt(parts_[1]);
        
        RenownType = ParseDecInt(parts_[2]);
        
        RenownNum = ParseDecInt(parts_[3]);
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
/// Rest_config reads two columns, and getEntry returns Hour. For the line "5\t10", the pieces "5"
/// and "10" go to ParseDecInt for Hour and Point. A line with no tab gives one part, so parts_[1]
/// throws after Hour has been set.
/// </summary>
public class Rest_config : ConfigExtensible
{
    
	public int Hour;
    
    public int Point;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        Hour = ParseDecInt(parts_[0]);
        
        Point = ParseDecInt(parts_[1]);
    }
    
    public override int getEntry()
    {
        
        return Hour;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RewardAbyss_config reads six int columns. RandomBoxID in column 5 is an int like
/// RandomBox_config.RandomBoxID, but this class neither resolves nor checks it.
/// </summary>
public class RewardAbyss_config : ConfigExtensible
{
    
	public int ID;
    
    public int AccountLv;
    
    public int Step;
    
    public int Gold;
    
    public int AbyssPoint;
    
    public int RandomBoxID;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        AccountLv = ParseDecInt(parts_[1]);
        
        Step = ParseDecInt(parts_[2]);
        
        Gold = ParseDecInt(parts_[3]);
        
        AbyssPoint = ParseDecInt(parts_[4]);
        
        RandomBoxID = ParseDecInt(parts_[5]);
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
/// RewardArenaTopRank_config reads two int columns, Rank and Cubic, and getEntry returns Rank.
/// </summary>
public class RewardArenaTopRank_config : ConfigExtensible
{
    
	public int Rank;
    
    public int Cubic;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        Rank = ParseDecInt(parts_[0]);
        
        Cubic = ParseDecInt(parts_[1]);
    }
    
    public override int getEntry()
    {
        
        return Rank;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RewardArena_config returns RankMin from getEntry, so a row is identified by the low end of its
/// range. No method here uses RankMax. The three renown columns stay raw strings.
/// </summary>
public class RewardArena_config : ConfigExtensible
{
    
	public int RankMin;
    
    public int RankMax;
    
    public string RankRenown;
    
    public string WinRenown;
    
    public string LoseRenown;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        RankMin = ParseDecInt(parts_[0]);
        
        RankMax = ParseDecInt(parts_[1]);
        
        RankRenown = parts_[2];
        
        WinRenown = parts_[3];
        
        LoseRenown = parts_[4];
    }
    
    public override int getEntry()
    {
        
        return RankMin;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RewardLenus_config reads 13 columns (0 to 12). IsScore is read with ParseDecInt, not ParseBool,
/// so whatever integer column 1 holds is kept as is.
/// </summary>
public class RewardLenus_config : ConfigExtensible
{
    
	public int LenusID;
    
    public int IsScore;
    
    public int DemotionScore;
    
    public int ScoreMin;
    
    public int ScoreMax;
    
    public int TopRewardCubic;
    
    public string LeagueName;
    
    public int LeagueStep;
    
    public string LeagueIcon;
    
    public string RankRenown;
    
    public string WinRenown;
    
    public string LoseRenown;
    
    public int MatchmakingTime;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        LenusID = ParseDecInt(parts_[0]);
        
        IsScore = ParseDecInt(parts_[1]);
        
        DemotionScore = ParseDecInt(parts_[2]);
        
        ScoreMin = ParseDecInt(parts_[3]);
        
        ScoreMax = ParseDecInt(parts_[4]);
        
        TopRewardCubic = ParseDecInt(parts_[5]);
        
        LeagueName = parts_[6];
        
        LeagueStep = ParseDecInt(parts_[7]);
        
        LeagueIcon = parts_[8];
        
        // RankRenown, WinRenown and LoseRenown keep the same order as in RewardArena_config, but
        // sit at columns 9 to 11 here instead of 2 to 4.
        RankRenown = parts_[9];
        
        WinRenown = parts_[10];
        
        LoseRenown = parts_[11];
        
        MatchmakingTime = ParseDecInt(parts_[12]);
    }
    
    public override int getEntry()
    {
        
        return LenusID;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// RewardStatic_config reads four columns, and getEntry returns PostTitleType. A tab inside
/// PostContents, the last column read, cuts it at that tab and the rest is ignored. A tab in
/// PostTitle or PostSender shifts the later columns.
/// </summary>
public class RewardStatic_config : ConfigExtensible
{
    
	public int PostTitleType;
    
    public string PostTitle;
    
    public string PostSender;
    
    public string PostContents;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        PostTitleType = ParseDecInt(parts_[0]);
        
        PostTitle = parts_[1];
        
        PostSender = parts_[2];
        
        PostContents = parts_[3];
    }
    
    public override int getEntry()
    {
        
        return PostTitleType;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// SevenDayEvent_config reads 11 columns, and getEntry returns EventID. PreEvent, EventRepeat and
/// RewardId are read as ints and are not resolved to other rows here.
/// </summary>
public class SevenDayEvent_config : ConfigExtensible
{
    
	public int EventID;
    
    public int EventOpenday;
    
    public int TabType;
    
    public int EventType;
    
    public int EventParam;
    
    public int EventCondition;
    
    public int PreEvent;
    
    public int EventRepeat;
    
    public string EventName;
    
    public int RewardId;
    
    public string EventIcon;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        EventID = ParseDecInt(parts_[0]);
        
        EventOpenday = ParseDecInt(parts_[1]);
        
        TabType = ParseDecInt(parts_[2]);
        
        EventType = ParseDecInt(parts_[3]);
        
        EventParam = ParseDecInt(parts_[4]);
        
        EventCondition = ParseDecInt(parts_[5]);
        
        PreEvent = ParseDecInt(parts_[6]);
        
        EventRepeat = ParseDecInt(parts_[7]);
        
        EventName = parts_[8];
        
        RewardId = ParseDecInt(parts_[9]);
        
        EventIcon = parts_[10];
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
/// Shop_config reads 12 columns. Count (column 2) and ReqValueType (column 3) are kept as raw text,
/// not parsed. Fix and SelectOne go through ParseBool with true as the second argument.
/// </summary>
public class Shop_config : ConfigExtensible
{
    
	public int ID;
    
    public int Type;
    
    public string Count;
    
    public string ReqValueType;
    
    public bool Fix;
    
    public bool SelectOne;
    
    public int LimitType;
    
    public int LimitNum;
    
    public int Float;
    
    public int FloatNum;
    
    public int ValueMax;
    
    public int ValueMin;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        Type = ParseDecInt(parts_[1]);
        
        Count = parts_[2];
        
        ReqValueType = parts_[3];
        
        Fix = ParseBool(parts_[4], true);
        
        SelectOne = ParseBool(parts_[5], true);
        
        LimitType = ParseDecInt(parts_[6]);
        
        LimitNum = ParseDecInt(parts_[7]);
        
        // The int field named Float is read with ParseDecInt, not ParseFloat; only the declared
        // field type decides which helper runs.
        Float = ParseDecInt(parts_[8]);
        
        FloatNum = ParseDecInt(parts_[9]);
        
        ValueMax = ParseDecInt(parts_[10]);
        
        ValueMin = ParseDecInt(parts_[11]);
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
/// Shop_Group_config reads three columns. Effect_Rate and ProductGroup are kept as unparsed
/// strings, and getEntry returns ID.
/// </summary>
public class Shop_Group_config : ConfigExtensible
{
    
	public int ID;
    
    public string Effect_Rate;
    
    public string ProductGroup;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        Effect_Rate = parts_[1];
        
        ProductGroup = parts_[2];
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
/// Shop_Show_config reads three columns. ProductID is a string, as in ReCharge_config, while ID is
/// the int that getEntry returns.
/// </summary>
public class Shop_Show_config : ConfigExtensible
{
    
	public int ID;
    
    public int Type;
    
    public string ProductID;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        Type = ParseDecInt(parts_[1]);
        
        ProductID = parts_[2];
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
/// SkillEffMgr_config reads four columns, and getEntry returns ID. Effect and Node are raw text,
/// and ShowLev is an int.
/// </summary>
public class SkillEffMgr_config : ConfigExtensible
{
    
	public int ID;
    
    public string Effect;
    
    public string Node;
    
    public int ShowLev;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        Effect = parts_[1];
        
        Node = parts_[2];
        
        ShowLev = ParseDecInt(parts_[3]);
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
/// SkillEntry_config stores SkillId, SkillLevel and SkillWeight as single text columns. If they
/// hold several values, those values are not split here, and getEntry returns SkillEntryId.
/// </summary>
public class SkillEntry_config : ConfigExtensible
{
    
	public int SkillEntryId;
    
    public string SkillId;
    
    public string SkillLevel;
    
    public string SkillWeight;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        SkillEntryId = ParseDecInt(parts_[0]);
        
        SkillId = parts_[1];
        
        SkillLevel = parts_[2];
        
        SkillWeight = parts_[3];
    }
    
    public override int getEntry()
    {
        
        return SkillEntryId;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// SkillRatio_config reads two int columns, and getEntry returns SkillCount.
/// </summary>
public class SkillRatio_config : ConfigExtensible
{
    
	public int SkillCount;
    
    public int ReplaceRatio;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        SkillCount = ParseDecInt(parts_[0]);
        
        ReplaceRatio = ParseDecInt(parts_[1]);
    }
    
    public override int getEntry()
    {
        
        return SkillCount;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// StarImage_config reads nine columns, and getEntry returns StarID. AddStat (column 6) and Cost
/// (column 8) are kept as raw strings.
/// </summary>
public class StarImage_config : ConfigExtensible
{
    
	public int StarID;
    
    public int StarType;
    
    public string StarName;
    
    public string ImageName;
    
    public int StarLineType;
    
    public int OrderInStar;
    
    public string AddStat;
    
    public int Level;
    
    public string Cost;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        StarID = ParseDecInt(parts_[0]);
        
        StarType = ParseDecInt(parts_[1]);
        
        StarName = parts_[2];
        
        ImageName = parts_[3];
        
        StarLineType = ParseDecInt(parts_[4]);
        
        OrderInStar = ParseDecInt(parts_[5]);
        
        AddStat = parts_[6];
        
        Level = ParseDecInt(parts_[7]);
        
        Cost = parts_[8];
    }
    
    public override int getEntry()
    {
        
        return StarID;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// StartImageBreak_config returns StarLineType from getEntry, a name also used for column 4 of
/// StarImage_config. Cost is an int here but a string in StarImage_config, so the two columns are
/// parsed differently.
/// </summary>
public class StartImageBreak_config : ConfigExtensible
{
    
	public int StarLineType;
    
    public string AddStat;
    
    public int Cost;
    
    public int MinBreak;
    
    public int MaxBreak;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        StarLineType = ParseDecInt(parts_[0]);
        
        AddStat = parts_[1];
        
        Cost = ParseDecInt(parts_[2]);
        
        MinBreak = ParseDecInt(parts_[3]);
        
        MaxBreak = ParseDecInt(parts_[4]);
    }
    
    public override int getEntry()
    {
        
        return StarLineType;
        
    }
    
    public override string getStringEntry()
    {
        
        return string.Empty;
        
    }
    
}

/// <summary>
/// StaticInfo_config reads three columns. Type is kept as text, and Value is always read with
/// ParseFloat regardless of what Type holds.
/// </summary>
public class StaticInfo_config : ConfigExtensible
{
    
	public int ID;
    
    public string Type;
    
    public float Value;
    
    public override void Deserialize(string buffer)
    {
        string[] parts_ = buffer.Split('\t');
        
        ID = ParseDecInt(parts_[0]);
        
        Type = parts_[1];
        
        Value = ParseFloat(parts_[2]);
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
}
