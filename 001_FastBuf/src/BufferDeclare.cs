/*
 * Turns tab-separated table rows into typed record objects, with one class per table; each class
 * derives from ConfigExtensible, except UnitAction_config, which derives from
 * ConfigExtensibleStringKey. Each Deserialize splits a single row on tab characters and walks the
 * cells with a local cursor idx. It assigns the cells to the public fields in a fixed column
 * order. Number and flag cells go through the inherited ParseDecInt, ParseFloat and ParseBool
 * helpers, and text cells are stored as they are. After Deserialize has filled the fields,
 * getEntry returns the integer key column and getStringEntry returns String.Empty;
 * UnitAction_config reverses this, returning 0 and its ActionID text. The order of the assignment
 * statements is the column layout, so moving, adding or removing one shifts every later column.
 */
using System;

namespace FastBuf
{
    //Transcend_config
    public class Transcend_config : ConfigExtensible
    {
        /// <summary>
        /// Reads ten columns by position: ID at 0, the text cells Name, Desc and Icon at 1–3, then
        /// three pairs of an int index and a float value at 4–5, 6–7 and 8–9. A row with fewer than
        /// ten cells makes splitArray[idx++] throw IndexOutOfRangeException partway through,
        /// leaving the fields assigned before it already changed. Cells past the tenth are ignored.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            // String.Split with a char array keeps empty entries, so two adjacent tabs yield an
            // empty cell that still takes up a column. A null buffer throws NullReferenceException
            // here, before any field is touched.
            string[] splitArray = buffer.Split(new char[] { '\t' });
            // idx is the column cursor: each splitArray[idx++] reads the current cell and then
            // advances by one, so the order of the lines below alone decides which column feeds
            // which field.
            int idx = 0;
            ID = ParseDecInt(splitArray[idx++]);
            Name = (splitArray[idx++]);
            Desc = (splitArray[idx++]);
            Icon = (splitArray[idx++]);
            EffIdx1 = ParseDecInt(splitArray[idx++]);
            EffValue1 = ParseFloat(splitArray[idx++]);
            EffIdx2 = ParseDecInt(splitArray[idx++]);
            EffValue2 = ParseFloat(splitArray[idx++]);
            EffIdx3 = ParseDecInt(splitArray[idx++]);
            // As the last cell, EffValue3 receives everything after the ninth tab, so any other
            // character left at the end of the row, such as a carriage return, is handed to
            // ParseFloat together with the number.
            EffValue3 = ParseFloat(splitArray[idx++]);
        }

        /// <summary>
        /// Returns the ID read from column 0 as this record's integer key; before Deserialize runs,
        /// it is 0 because int fields default to 0.
        /// </summary>
        public override int getEntry()
        {
            return ID;
        }
        /// <summary>
        /// Returns String.Empty because this table is keyed by the int ID; in this file, only
        /// UnitAction_config returns a non-empty text key.
        /// </summary>
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 10
        public int ID;
        public string Name;
        public string Desc;
        public string Icon;
        /// <summary>
        /// EffIdx1/EffValue1 through EffIdx3/EffValue3 are three parallel slots filled from
        /// adjacent column pairs, each int index paired with the float that follows it in the row.
        /// </summary>
        public int EffIdx1;
        public float EffValue1;
        public int EffIdx2;
        public float EffValue2;
        public int EffIdx3;
        public float EffValue3;
    }
    //Trap_config
    public class Trap_config : ConfigExtensible
    {
        /// <summary>
        /// Reads thirteen columns keyed by ArticleID at 0, a field named differently from the ID
        /// used by most other tables. FirstDistance at column 12 is the only numeric cell after the
        /// three raw text cells Res1–Res3 at 9–11, so a row needs at least 13 cells or the read of
        /// column 12 throws.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            ArticleID = ParseDecInt(splitArray[idx++]);
            TrapType = ParseDecInt(splitArray[idx++]);
            TriggerInterval = ParseFloat(splitArray[idx++]);
            TriggerRadius = ParseFloat(splitArray[idx++]);
            // TriggerInterval, TriggerRadius and TriggerHit (columns 2–4) go through ParseFloat,
            // while the neighbouring TriggerLimit and DetroySeconds (5–6) go through ParseDecInt,
            // so the same cell text is handled by a different helper depending on its column.
            TriggerHit = ParseFloat(splitArray[idx++]);
            TriggerLimit = ParseDecInt(splitArray[idx++]);
            DetroySeconds = ParseDecInt(splitArray[idx++]);
            TriggerCamp = ParseDecInt(splitArray[idx++]);
            BuffId = ParseDecInt(splitArray[idx++]);
            Res1 = (splitArray[idx++]);
            Res2 = (splitArray[idx++]);
            Res3 = (splitArray[idx++]);
            FirstDistance = ParseFloat(splitArray[idx++]);
        }

        /// <summary>
        /// Uses ArticleID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return ArticleID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 13
        public int ArticleID;
        public int TrapType;
        public float TriggerInterval;
        public float TriggerRadius;
        public float TriggerHit;
        public int TriggerLimit;
        public int DetroySeconds;
        public int TriggerCamp;
        public int BuffId;
        /// <summary>
        /// Res1 to Res3 keep the raw cell text without any parsing.
        /// </summary>
        public string Res1;
        public string Res2;
        public string Res3;
        public float FirstDistance;
    }
    //TrigAI_config
    public class TrigAI_config : ConfigExtensible
    {
        /// <summary>
        /// Eight columns alternate between integer codes and raw text: Id, Detection and
        /// SpecialType at 0–2 are ints, SpecialParameter at 3 is text, BehaviorType at 4 is an int,
        /// and BehaviorParameter, BehaviorEx1 and BehaviorEx2 fill 5–7 as text. The parameter cells
        /// are stored unparsed, so any inner structure they carry is left to the code that reads
        /// these fields.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            Id = ParseDecInt(splitArray[idx++]);
            Detection = ParseDecInt(splitArray[idx++]);
            SpecialType = ParseDecInt(splitArray[idx++]);
            SpecialParameter = (splitArray[idx++]);
            BehaviorType = ParseDecInt(splitArray[idx++]);
            BehaviorParameter = (splitArray[idx++]);
            BehaviorEx1 = (splitArray[idx++]);
            BehaviorEx2 = (splitArray[idx++]);
        }

        /// <summary>
        /// Returns Id from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return Id;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 8
        public int Id;
        public int Detection;
        public int SpecialType;
        public string SpecialParameter;
        public int BehaviorType;
        public string BehaviorParameter;
        public string BehaviorEx1;
        public string BehaviorEx2;
    }
    //Troop_config
    public class Troop_config : ConfigExtensible
    {
        /// <summary>
        /// Reads nine columns keyed by ID at 0. Levellist at column 2 and Ui at column 5 are kept
        /// as text, while the counts around them are parsed as ints. The tab split is the only
        /// splitting this method does, so a list written inside Levellist stays one unsplit string.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            ID = ParseDecInt(splitArray[idx++]);
            Name = (splitArray[idx++]);
            Levellist = (splitArray[idx++]);
            DunRepeat = ParseDecInt(splitArray[idx++]);
            Level = ParseDecInt(splitArray[idx++]);
            Ui = (splitArray[idx++]);
            TeamNum = ParseDecInt(splitArray[idx++]);
            ShoutTime = ParseDecInt(splitArray[idx++]);
            FunId = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns ID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return ID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 9
        public int ID;
        public string Name;
        public string Levellist;
        public int DunRepeat;
        public int Level;
        public string Ui;
        public int TeamNum;
        public int ShoutTime;
        public int FunId;
    }
    //tutorial_batttle_config
    public class tutorial_batttle_config : ConfigExtensible
    {
        /// <summary>
        /// Reads eight columns keyed by the lowercase id at 0; only UnitState at column 6 is text.
        /// isUserTeam at column 1 is read with ParseDecInt into an int, not with ParseBool, so it
        /// holds whatever integer the cell gives rather than a true or false value.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            id = ParseDecInt(splitArray[idx++]);
            isUserTeam = ParseDecInt(splitArray[idx++]);
            UnItID = ParseDecInt(splitArray[idx++]);
            Lv = ParseDecInt(splitArray[idx++]);
            UnitGrade = ParseDecInt(splitArray[idx++]);
            UnitUpgStep = ParseDecInt(splitArray[idx++]);
            UnitState = (splitArray[idx++]);
            SkillLevel = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns the lowercase id field from column 0; the other classes name their key fields
        /// differently, but every getEntry here returns an int field.
        /// </summary>
        public override int getEntry()
        {
            return id;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 8
        public int id;
        public int isUserTeam;
        public int UnItID;
        public int Lv;
        public int UnitGrade;
        public int UnitUpgStep;
        public string UnitState;
        public int SkillLevel;
    }
    //TutoTalkBox_config
    public class TutoTalkBox_config : ConfigExtensible
    {
        /// <summary>
        /// Reads fifteen columns keyed by UID at 0. Tutorial at column 4 and IsCanReplay at column
        /// 14, the last, are the two flag cells; like every ParseBool call in this file, they pass
        /// true as the second argument. DunID at column 7 stays text, even though the nearby Level
        /// and PreGroupID are ints.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            // GroupID, Order and Index (columns 1–3) are independent int columns; this method does
            // no grouping or sorting of records itself.
            UID = ParseDecInt(splitArray[idx++]);
            GroupID = ParseDecInt(splitArray[idx++]);
            Order = ParseDecInt(splitArray[idx++]);
            Index = ParseDecInt(splitArray[idx++]);
            Tutorial = ParseBool(splitArray[idx++], true);
            Level = ParseDecInt(splitArray[idx++]);
            PreGroupID = ParseDecInt(splitArray[idx++]);
            DunID = (splitArray[idx++]);
            ActionType = ParseDecInt(splitArray[idx++]);
            // FloatParam at column 9 is the only float in this row, and StringParam, Audio and
            // DynamicParam at 11–13 are raw text.
            FloatParam = ParseFloat(splitArray[idx++]);
            Emotion = ParseDecInt(splitArray[idx++]);
            StringParam = (splitArray[idx++]);
            Audio = (splitArray[idx++]);
            DynamicParam = (splitArray[idx++]);
            IsCanReplay = ParseBool(splitArray[idx++], true);
        }

        /// <summary>
        /// Returns UID from column 0 as the integer key, not GroupID or Order.
        /// </summary>
        public override int getEntry()
        {
            return UID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 15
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
        public string Audio;
        public string DynamicParam;
        public bool IsCanReplay;
    }
    //TwoerName_config
    public class TwoerName_config : ConfigExtensible
    {
        /// <summary>
        /// Reads three columns: the key TwoerID at 0 and two raw text cells. Any extra tab inside
        /// TwoerTxt would split off further cells, which are ignored, so TwoerTxt holds only the
        /// text up to that tab.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            TwoerID = ParseDecInt(splitArray[idx++]);
            TwoerName = (splitArray[idx++]);
            TwoerTxt = (splitArray[idx++]);
        }

        /// <summary>
        /// Returns TwoerID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return TwoerID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 3
        public int TwoerID;
        public string TwoerName;
        public string TwoerTxt;
    }
    //TyrantDungeon_config
    public class TyrantDungeon_config : ConfigExtensible
    {
        /// <summary>
        /// Reads five columns, all integers: TyrantID at 0 as the key, then Difficulty, Level,
        /// GainID and FriendGainID at 1–4. The row needs at least five cells; any further cells are
        /// ignored.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            TyrantID = ParseDecInt(splitArray[idx++]);
            Difficulty = ParseDecInt(splitArray[idx++]);
            Level = ParseDecInt(splitArray[idx++]);
            GainID = ParseDecInt(splitArray[idx++]);
            FriendGainID = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns TyrantID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return TyrantID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 5
        public int TyrantID;
        public int Difficulty;
        public int Level;
        public int GainID;
        public int FriendGainID;
    }
    //TyrantGroup_config
    public class TyrantGroup_config : ConfigExtensible
    {
        /// <summary>
        /// Reads eight columns keyed by TyrantGroupID at 0: three int boss ids, BOSSID1–BOSSID3, at
        /// 1–3, Times at 4, then the three text cells GainIcon, GainName and GainDesc at 5–7.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            TyrantGroupID = ParseDecInt(splitArray[idx++]);
            BOSSID1 = ParseDecInt(splitArray[idx++]);
            BOSSID2 = ParseDecInt(splitArray[idx++]);
            BOSSID3 = ParseDecInt(splitArray[idx++]);
            Times = ParseDecInt(splitArray[idx++]);
            GainIcon = (splitArray[idx++]);
            GainName = (splitArray[idx++]);
            GainDesc = (splitArray[idx++]);
        }

        /// <summary>
        /// Returns TyrantGroupID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return TyrantGroupID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 8
        public int TyrantGroupID;
        public int BOSSID1;
        public int BOSSID2;
        public int BOSSID3;
        public int Times;
        public string GainIcon;
        public string GainName;
        public string GainDesc;
    }
    //TyrantInfo_config
    public class TyrantInfo_config : ConfigExtensible
    {
        /// <summary>
        /// Reads five columns. BOSSName and BOSSImage at 1–2 are text cells between the int key and
        /// the two int ids MonsterID0 and MonsterID1 at 3–4. Those suffixes start at 0, unlike the
        /// 1-based BOSSID fields of TyrantGroup_config.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            TyrantBOSSID = ParseDecInt(splitArray[idx++]);
            BOSSName = (splitArray[idx++]);
            BOSSImage = (splitArray[idx++]);
            MonsterID0 = ParseDecInt(splitArray[idx++]);
            MonsterID1 = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns TyrantBOSSID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return TyrantBOSSID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 5
        public int TyrantBOSSID;
        public string BOSSName;
        public string BOSSImage;
        public int MonsterID0;
        public int MonsterID1;
    }
    //UnitAction_config
    public class UnitAction_config : ConfigExtensibleStringKey
    {
        /// <summary>
        /// Reads twenty-four columns with a text key: ActionID at column 0 is stored unparsed,
        /// which is what getStringEntry returns. Columns 1–4 mix the floats move, run and ground
        /// with the int max_atk at 3. The flags heavy, smart_roll and static_angle are 5–7, and
        /// size, effect and effMove are text at 8–10. Eight float timing cells fill 11–18, and the
        /// five text cells from bound to Raid_Board_Sound close the row at 19–23.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            ActionID = (splitArray[idx++]);
            move = ParseFloat(splitArray[idx++]);
            run = ParseFloat(splitArray[idx++]);
            max_atk = ParseDecInt(splitArray[idx++]);
            ground = ParseFloat(splitArray[idx++]);
            heavy = ParseBool(splitArray[idx++], true);
            smart_roll = ParseBool(splitArray[idx++], true);
            static_angle = ParseBool(splitArray[idx++], true);
            size = (splitArray[idx++]);
            effect = (splitArray[idx++]);
            effMove = (splitArray[idx++]);
            roll_ani_time = ParseFloat(splitArray[idx++]);
            def_ani_time = ParseFloat(splitArray[idx++]);
            tagout_time = ParseFloat(splitArray[idx++]);
            stand_time = ParseFloat(splitArray[idx++]);
            pain_time = ParseFloat(splitArray[idx++]);
            down_time = ParseFloat(splitArray[idx++]);
            tagin_time = ParseFloat(splitArray[idx++]);
            blocking_time = ParseFloat(splitArray[idx++]);
            bound = (splitArray[idx++]);
            Roll_Res_Evt = (splitArray[idx++]);
            Tagout_Res_Evt = (splitArray[idx++]);
            Tagin_Res_Evt = (splitArray[idx++]);
            Raid_Board_Sound = (splitArray[idx++]);
        }

        /// <summary>
        /// Returns 0 for every row because this record is keyed by text; the integer key cannot
        /// tell rows apart, and getStringEntry is the distinguishing key.
        /// </summary>
        public override int getEntry()
        {
            return 0;
        }
        /// <summary>
        /// Returns the ActionID text exactly as split from column 0, with no trimming, so any
        /// spaces in that cell are part of the key.
        /// </summary>
        public override string getStringEntry()
        {
            return ActionID;
        }



        // Public field, total 24
        public string ActionID;
        public float move;
        public float run;
        public int max_atk;
        public float ground;
        public bool heavy;
        public bool smart_roll;
        public bool static_angle;
        public string size;
        public string effect;
        public string effMove;
        public float roll_ani_time;
        public float def_ani_time;
        public float tagout_time;
        public float stand_time;
        public float pain_time;
        public float down_time;
        public float tagin_time;
        public float blocking_time;
        public string bound;
        public string Roll_Res_Evt;
        public string Tagout_Res_Evt;
        public string Tagin_Res_Evt;
        public string Raid_Board_Sound;
    }
    //UnitGrade_config
    public class UnitGrade_config : ConfigExtensible
    {
        /// <summary>
        /// Reads twelve columns keyed by Grade at 0. BaseStatGrowthRatio at column 6 is the only
        /// value rescaled on the way in; all other numeric cells are stored as the helpers return
        /// them.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            Grade = ParseDecInt(splitArray[idx++]);
            ReqPieceCnt = ParseDecInt(splitArray[idx++]);
            TotReqPieceCnt = ParseDecInt(splitArray[idx++]);
            ReqGold = ParseDecInt(splitArray[idx++]);
            TotReqGold = ParseDecInt(splitArray[idx++]);
            CreateUnitRetunCnt = ParseDecInt(splitArray[idx++]);
            // Dividing the float by the int 10000 gives a float result with no integer truncation.
            // If ParseFloat reads the cell 15000 as 15000, the field holds 1.5, and a cell of 250
            // gives 0.025. Code using this field works with the already-scaled ratio, not with the
            // raw cell value.
            BaseStatGrowthRatio = ParseFloat(splitArray[idx++]) / 10000;
            Frame = (splitArray[idx++]);
            SkillCnt = ParseDecInt(splitArray[idx++]);
            ModelStep = ParseDecInt(splitArray[idx++]);
            ShowGrade = ParseDecInt(splitArray[idx++]);
            SkillFrame = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns Grade from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return Grade;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 12
        public int Grade;
        public int ReqPieceCnt;
        public int TotReqPieceCnt;
        public int ReqGold;
        public int TotReqGold;
        public int CreateUnitRetunCnt;
        /// <summary>
        /// Holds the column-6 value already divided by 10000, not the raw cell.
        /// </summary>
        public float BaseStatGrowthRatio;
        public string Frame;
        public int SkillCnt;
        public int ModelStep;
        public int ShowGrade;
        public int SkillFrame;
    }
    //UnitLevel_config
    public class UnitLevel_config : ConfigExtensible
    {
        /// <summary>
        /// Reads five int columns keyed by Level at 0, with TotalExp, EffPoint, SkillCnt and
        /// SkillFrame at 1–4. UnitGrade_config has its own SkillCnt and SkillFrame columns, parsed
        /// independently of these.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            Level = ParseDecInt(splitArray[idx++]);
            TotalExp = ParseDecInt(splitArray[idx++]);
            EffPoint = ParseDecInt(splitArray[idx++]);
            SkillCnt = ParseDecInt(splitArray[idx++]);
            SkillFrame = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns Level from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return Level;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 5
        public int Level;
        public int TotalExp;
        public int EffPoint;
        public int SkillCnt;
        public int SkillFrame;
    }
    //UnitPromotion_config
    public class UnitPromotion_config : ConfigExtensible
    {
        /// <summary>
        /// Reads ten columns keyed by UpgStep at 0; Name at 1 and Frame at 5 are text.
        /// BaseStatRatio at column 9 is stored as ParseFloat returns it, with no division by 10000,
        /// unlike UnitGrade_config.BaseStatGrowthRatio, so each ratio is on whatever scale its own
        /// cells use.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            UpgStep = ParseDecInt(splitArray[idx++]);
            Name = (splitArray[idx++]);
            ColorStep = ParseDecInt(splitArray[idx++]);
            ModelStep = ParseDecInt(splitArray[idx++]);
            ColorType = ParseDecInt(splitArray[idx++]);
            Frame = (splitArray[idx++]);
            DemandLv = ParseDecInt(splitArray[idx++]);
            DemandGold = ParseDecInt(splitArray[idx++]);
            SkillCnt = ParseDecInt(splitArray[idx++]);
            BaseStatRatio = ParseFloat(splitArray[idx++]);
        }

        public override int getEntry()
        {
            // Returns UpgStep from column 0 as the integer key.
            return UpgStep;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 10
        public int UpgStep;
        public string Name;
        public int ColorStep;
        public int ModelStep;
        public int ColorType;
        public string Frame;
        public int DemandLv;
        public int DemandGold;
        public int SkillCnt;
        public float BaseStatRatio;
    }
    //UnitSkillLevel_config
    public class UnitSkillLevel_config : ConfigExtensible
    {
        /// <summary>
        /// Reads seven columns keyed by Level at 0. GoldDemand at column 1 is kept as text and not
        /// parsed, while Index1–Index5 at columns 2–6 are ints.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            Level = ParseDecInt(splitArray[idx++]);
            GoldDemand = (splitArray[idx++]);
            Index1 = ParseDecInt(splitArray[idx++]);
            Index2 = ParseDecInt(splitArray[idx++]);
            Index3 = ParseDecInt(splitArray[idx++]);
            Index4 = ParseDecInt(splitArray[idx++]);
            Index5 = ParseDecInt(splitArray[idx++]);
        }

        public override int getEntry()
        {
            // Returns Level from column 0 as the integer key; this class and UnitLevel_config both
            // key on a field named Level, each within its own type.
            return Level;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 7
        public int Level;
        public string GoldDemand;
        public int Index1;
        public int Index2;
        public int Index3;
        public int Index4;
        public int Index5;
    }
    //UnitSkill_config
    public class UnitSkill_config : ConfigExtensible
    {
        /// <summary>
        /// Reads forty-one columns keyed by SkillID at 0, so a row needs at least 41 cells, and
        /// ClearBufValue comes from column 40. Four cells are flags parsed with ParseBool:
        /// NearestAttack at 5, Concentrate at 23, Maintain at 24 and PressureAttack at 32.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            SkillID = ParseDecInt(splitArray[idx++]);
            Name = (splitArray[idx++]);
            Type = ParseDecInt(splitArray[idx++]);
            AttrType = ParseDecInt(splitArray[idx++]);
            RangeType = ParseDecInt(splitArray[idx++]);
            NearestAttack = ParseBool(splitArray[idx++], true);
            TriggerType = ParseDecInt(splitArray[idx++]);
            TriggerCDLength = ParseFloat(splitArray[idx++]);
            TriggerMaxTimes = ParseDecInt(splitArray[idx++]);
            // TriggerRangeStart and TriggerRangeEnd (columns 9–10) are read as two independent
            // floats, with no ordering enforced between them.
            TriggerRangeStart = ParseFloat(splitArray[idx++]);
            TriggerRangeEnd = ParseFloat(splitArray[idx++]);
            TriggerEffect = ParseDecInt(splitArray[idx++]);
            // TriggerRatioBase and TriggerRatioGrowth (12–13) are ints, while BaseRatio and
            // GrowthRatio (14–15) are floats; none of the four is rescaled here.
            TriggerRatioBase = ParseDecInt(splitArray[idx++]);
            TriggerRatioGrowth = ParseDecInt(splitArray[idx++]);
            BaseRatio = ParseFloat(splitArray[idx++]);
            GrowthRatio = ParseFloat(splitArray[idx++]);
            AddDamage = ParseDecInt(splitArray[idx++]);
            AddDamageGrowth = ParseDecInt(splitArray[idx++]);
            MagicEffect = (splitArray[idx++]);
            // Cooltime at column 19 goes through ParseDecInt, while TriggerCDLength at column 7
            // goes through ParseFloat, so the two timing columns are read with different helpers.
            Cooltime = ParseDecInt(splitArray[idx++]);
            UseEnergy = ParseDecInt(splitArray[idx++]);
            Tuff = ParseDecInt(splitArray[idx++]);
            God = ParseDecInt(splitArray[idx++]);
            Concentrate = ParseBool(splitArray[idx++], true);
            Maintain = ParseBool(splitArray[idx++], true);
            MissileCount = ParseDecInt(splitArray[idx++]);
            DamageRate = ParseFloat(splitArray[idx++]);
            Icon = (splitArray[idx++]);
            RandMax = ParseDecInt(splitArray[idx++]);
            Res_Ani = (splitArray[idx++]);
            Res_Evt = (splitArray[idx++]);
            Desc = (splitArray[idx++]);
            PressureAttack = ParseBool(splitArray[idx++], true);
            TriggerWeight = ParseDecInt(splitArray[idx++]);
            // ActiveHitBuff at column 34 is stored as raw text, between the int columns
            // TriggerWeight and SignID.
            ActiveHitBuff = (splitArray[idx++]);
            SignID = ParseDecInt(splitArray[idx++]);
            SkillScore = ParseDecInt(splitArray[idx++]);
            ScoreAdd = ParseDecInt(splitArray[idx++]);
            SkillActHeroId = ParseDecInt(splitArray[idx++]);
            ClearBufType = ParseDecInt(splitArray[idx++]);
            ClearBufValue = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns SkillID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return SkillID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 41
        public int SkillID;
        public string Name;
        public int Type;
        public int AttrType;
        public int RangeType;
        public bool NearestAttack;
        public int TriggerType;
        public float TriggerCDLength;
        public int TriggerMaxTimes;
        public float TriggerRangeStart;
        public float TriggerRangeEnd;
        public int TriggerEffect;
        public int TriggerRatioBase;
        public int TriggerRatioGrowth;
        public float BaseRatio;
        public float GrowthRatio;
        public int AddDamage;
        public int AddDamageGrowth;
        public string MagicEffect;
        public int Cooltime;
        public int UseEnergy;
        public int Tuff;
        public int God;
        public bool Concentrate;
        public bool Maintain;
        public int MissileCount;
        public float DamageRate;
        public string Icon;
        public int RandMax;
        public string Res_Ani;
        public string Res_Evt;
        public string Desc;
        public bool PressureAttack;
        public int TriggerWeight;
        public string ActiveHitBuff;
        public int SignID;
        public int SkillScore;
        public int ScoreAdd;
        public int SkillActHeroId;
        public int ClearBufType;
        public int ClearBufValue;
    }
    //Unit_config
    public class Unit_config : ConfigExtensible
    {
        /// <summary>
        /// Reads sixty-nine columns keyed by UnitID at 0, the widest row in this file, so the last
        /// field, PackNum, comes from column 68. Five cells are flags parsed with ParseBool:
        /// Concentrate at 12, Maintain at 13, NearestAttack at 16, Release at 50 and IsShow at 61.
        /// The four floats GrowthStat1–GrowthStat4 sit at columns 33–36, and HeroVolume at 67 is
        /// the only other float.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            UnitID = ParseDecInt(splitArray[idx++]);
            Prefixes = (splitArray[idx++]);
            Name = (splitArray[idx++]);
            Body = (splitArray[idx++]);
            // Woman at column 4 is parsed with ParseDecInt, not ParseBool, so it holds the cell's
            // integer rather than a flag; IsNew at column 64 is read the same way.
            Woman = ParseDecInt(splitArray[idx++]);
            Advanced = (splitArray[idx++]);
            Material = (splitArray[idx++]);
            Currency = (splitArray[idx++]);
            AdvancedPerEquipLevel = (splitArray[idx++]);
            Introduction = (splitArray[idx++]);
            Pierce = ParseDecInt(splitArray[idx++]);
            Immune = ParseDecInt(splitArray[idx++]);
            Concentrate = ParseBool(splitArray[idx++], true);
            Maintain = ParseBool(splitArray[idx++], true);
            Attr = ParseDecInt(splitArray[idx++]);
            Range = ParseDecInt(splitArray[idx++]);
            NearestAttack = ParseBool(splitArray[idx++], true);
            AtkId = (splitArray[idx++]);
            // SkillID1 to SkillID10 are separate int fields from the contiguous columns 18–27:
            // SkillIDn comes from column 17 + n, so SkillID5 is read from column 22.
            SkillID1 = ParseDecInt(splitArray[idx++]);
            SkillID2 = ParseDecInt(splitArray[idx++]);
            SkillID3 = ParseDecInt(splitArray[idx++]);
            SkillID4 = ParseDecInt(splitArray[idx++]);
            SkillID5 = ParseDecInt(splitArray[idx++]);
            SkillID6 = ParseDecInt(splitArray[idx++]);
            SkillID7 = ParseDecInt(splitArray[idx++]);
            SkillID8 = ParseDecInt(splitArray[idx++]);
            SkillID9 = ParseDecInt(splitArray[idx++]);
            SkillID10 = ParseDecInt(splitArray[idx++]);
            Res = (splitArray[idx++]);
            // ActionID at column 29 is kept as raw text, the same type that UnitAction_config
            // returns from getStringEntry.
            ActionID = (splitArray[idx++]);
            Icon = (splitArray[idx++]);
            CreateGrade = ParseDecInt(splitArray[idx++]);
            SpecialStat = ParseDecInt(splitArray[idx++]);
            GrowthStat1 = ParseFloat(splitArray[idx++]);
            GrowthStat2 = ParseFloat(splitArray[idx++]);
            GrowthStat3 = ParseFloat(splitArray[idx++]);
            GrowthStat4 = ParseFloat(splitArray[idx++]);
            Desc = (splitArray[idx++]);
            Per0 = ParseDecInt(splitArray[idx++]);
            Per1 = ParseDecInt(splitArray[idx++]);
            Fetters = (splitArray[idx++]);
            OutputType = ParseDecInt(splitArray[idx++]);
            SoulExchange = ParseDecInt(splitArray[idx++]);
            MineRatio = ParseDecInt(splitArray[idx++]);
            TaginSkillEnergy = ParseDecInt(splitArray[idx++]);
            TagoutSkillEnergy = ParseDecInt(splitArray[idx++]);
            SpecialEff1 = (splitArray[idx++]);
            radius = ParseDecInt(splitArray[idx++]);
            speed = ParseDecInt(splitArray[idx++]);
            AddPromotionReqLevel = ParseDecInt(splitArray[idx++]);
            Release = ParseBool(splitArray[idx++], true);
            Rare = ParseDecInt(splitArray[idx++]);
            Recruit = (splitArray[idx++]);
            RecruitDes = (splitArray[idx++]);
            RecruitPreHero = (splitArray[idx++]);
            // RecruitConsume at column 55 is an int, while the neighbouring Recruit, RecruitDes,
            // RecruitPreHero, ConsumeValue1, RecruitReward and RecruitStat cells are all stored as
            // text.
            RecruitConsume = ParseDecInt(splitArray[idx++]);
            ConsumeValue1 = (splitArray[idx++]);
            RecruitReward = (splitArray[idx++]);
            RecruitStat = (splitArray[idx++]);
            AiTree = (splitArray[idx++]);
            DungeonAi = (splitArray[idx++]);
            IsShow = ParseBool(splitArray[idx++], true);
            NoWeaponAni = (splitArray[idx++]);
            NoEffectAni = (splitArray[idx++]);
            IsNew = ParseDecInt(splitArray[idx++]);
            HeroSound = (splitArray[idx++]);
            // SoundTime at column 66 is kept as text and not parsed as a number, while the next
            // cell, HeroVolume, goes through ParseFloat.
            SoundTime = (splitArray[idx++]);
            HeroVolume = ParseFloat(splitArray[idx++]);
            PackNum = ParseDecInt(splitArray[idx++]);
        }

        public override int getEntry()
        {
            // Returns UnitID from column 0 as the integer key.
            return UnitID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 69
        public int UnitID;
        public string Prefixes;
        public string Name;
        public string Body;
        public int Woman;
        public string Advanced;
        public string Material;
        public string Currency;
        public string AdvancedPerEquipLevel;
        public string Introduction;
        public int Pierce;
        public int Immune;
        public bool Concentrate;
        public bool Maintain;
        public int Attr;
        public int Range;
        public bool NearestAttack;
        public string AtkId;
        public int SkillID1;
        public int SkillID2;
        public int SkillID3;
        public int SkillID4;
        public int SkillID5;
        public int SkillID6;
        public int SkillID7;
        public int SkillID8;
        public int SkillID9;
        public int SkillID10;
        public string Res;
        public string ActionID;
        public string Icon;
        public int CreateGrade;
        public int SpecialStat;
        public float GrowthStat1;
        public float GrowthStat2;
        public float GrowthStat3;
        public float GrowthStat4;
        public string Desc;
        public int Per0;
        public int Per1;
        public string Fetters;
        public int OutputType;
        public int SoulExchange;
        public int MineRatio;
        public int TaginSkillEnergy;
        public int TagoutSkillEnergy;
        public string SpecialEff1;
        public int radius;
        public int speed;
        public int AddPromotionReqLevel;
        public bool Release;
        public int Rare;
        public string Recruit;
        public string RecruitDes;
        public string RecruitPreHero;
        public int RecruitConsume;
        public string ConsumeValue1;
        public string RecruitReward;
        public string RecruitStat;
        public string AiTree;
        public string DungeonAi;
        public bool IsShow;
        public string NoWeaponAni;
        public string NoEffectAni;
        public int IsNew;
        public string HeroSound;
        public string SoundTime;
        public float HeroVolume;
        public int PackNum;
    }
    //VIP_config
    public class VIP_config : ConfigExtensible
    {
        /// <summary>
        /// Reads thirty-nine columns keyed by VIPStep at 0. Columns 1–9 are ints, AbyssRewardRate
        /// at 10 is the only float, and columns 11–15 are five flags parsed with ParseBool.
        /// OriginalCubic and SellCubic take 16–17, and the remaining 21 columns form seven LP
        /// groups of Type, ID and Cnt.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            VIPStep = ParseDecInt(splitArray[idx++]);
            GoalValue = ParseDecInt(splitArray[idx++]);
            FreeSweep = ParseDecInt(splitArray[idx++]);
            BuyGogiCnt = ParseDecInt(splitArray[idx++]);
            BuyGoldCnt = ParseDecInt(splitArray[idx++]);
            BuyEliteDunCnt = ParseDecInt(splitArray[idx++]);
            BuyLenusPlayCnt = ParseDecInt(splitArray[idx++]);
            BuyRaidPlayCnt = ParseDecInt(splitArray[idx++]);
            BuyArenaPlayCnt = ParseDecInt(splitArray[idx++]);
            MaxMineCnt = ParseDecInt(splitArray[idx++]);
            AbyssRewardRate = ParseFloat(splitArray[idx++]);
            BuySkillPoint = ParseBool(splitArray[idx++], true);
            ArenaCooltimeInit = ParseBool(splitArray[idx++], true);
            DunTenSweep = ParseBool(splitArray[idx++], true);
            ExtendSkillPoint = ParseBool(splitArray[idx++], true);
            DimPremiumPull = ParseBool(splitArray[idx++], true);
            OriginalCubic = ParseDecInt(splitArray[idx++]);
            SellCubic = ParseDecInt(splitArray[idx++]);
            // Group k of LP_Typek, LP_IDk and LP_Cntk starts at column 18 + 3·(k − 1), so group 1
            // is columns 18–20 and group 7 is 36–38, the last three. They are stored as 21
            // separate fields rather than an array, so code walking the groups must name each
            // field.
            LP_Type1 = ParseDecInt(splitArray[idx++]);
            LP_ID1 = ParseDecInt(splitArray[idx++]);
            LP_Cnt1 = ParseDecInt(splitArray[idx++]);
            LP_Type2 = ParseDecInt(splitArray[idx++]);
            LP_ID2 = ParseDecInt(splitArray[idx++]);
            LP_Cnt2 = ParseDecInt(splitArray[idx++]);
            LP_Type3 = ParseDecInt(splitArray[idx++]);
            LP_ID3 = ParseDecInt(splitArray[idx++]);
            LP_Cnt3 = ParseDecInt(splitArray[idx++]);
            LP_Type4 = ParseDecInt(splitArray[idx++]);
            LP_ID4 = ParseDecInt(splitArray[idx++]);
            LP_Cnt4 = ParseDecInt(splitArray[idx++]);
            LP_Type5 = ParseDecInt(splitArray[idx++]);
            LP_ID5 = ParseDecInt(splitArray[idx++]);
            LP_Cnt5 = ParseDecInt(splitArray[idx++]);
            LP_Type6 = ParseDecInt(splitArray[idx++]);
            LP_ID6 = ParseDecInt(splitArray[idx++]);
            LP_Cnt6 = ParseDecInt(splitArray[idx++]);
            LP_Type7 = ParseDecInt(splitArray[idx++]);
            LP_ID7 = ParseDecInt(splitArray[idx++]);
            LP_Cnt7 = ParseDecInt(splitArray[idx++]);
        }

        /// <summary>
        /// Returns VIPStep from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return VIPStep;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 39
        public int VIPStep;
        public int GoalValue;
        public int FreeSweep;
        public int BuyGogiCnt;
        public int BuyGoldCnt;
        public int BuyEliteDunCnt;
        public int BuyLenusPlayCnt;
        public int BuyRaidPlayCnt;
        public int BuyArenaPlayCnt;
        public int MaxMineCnt;
        public float AbyssRewardRate;
        public bool BuySkillPoint;
        public bool ArenaCooltimeInit;
        public bool DunTenSweep;
        public bool ExtendSkillPoint;
        public bool DimPremiumPull;
        public int OriginalCubic;
        public int SellCubic;
        public int LP_Type1;
        public int LP_ID1;
        public int LP_Cnt1;
        public int LP_Type2;
        public int LP_ID2;
        public int LP_Cnt2;
        public int LP_Type3;
        public int LP_ID3;
        public int LP_Cnt3;
        public int LP_Type4;
        public int LP_ID4;
        public int LP_Cnt4;
        public int LP_Type5;
        public int LP_ID5;
        public int LP_Cnt5;
        public int LP_Type6;
        public int LP_ID6;
        public int LP_Cnt6;
        public int LP_Type7;
        public int LP_ID7;
        public int LP_Cnt7;
    }
    //Wanted_config
    public class Wanted_config : ConfigExtensible
    {
        /// <summary>
        /// Reads twenty-seven columns keyed by WantedID at 0. Only Drop_stype and Drop_itemID at
        /// 5–6 and Prestige_New at 26, the last cell, are text; the other 24 columns are ints.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            WantedID = ParseDecInt(splitArray[idx++]);
            RaidID = ParseDecInt(splitArray[idx++]);
            Gogi = ParseDecInt(splitArray[idx++]);
            Prestige = ParseDecInt(splitArray[idx++]);
            Drop_ftype = ParseDecInt(splitArray[idx++]);
            Drop_stype = (splitArray[idx++]);
            Drop_itemID = (splitArray[idx++]);
            Sale_gold = ParseDecInt(splitArray[idx++]);
            // Sale_gold with its _top and _bottom cells (7–9), and likewise Sale_Prestige at
            // 10–12, are three independent ints each; no relation between a value and its top or
            // bottom is enforced while reading.
            Sale_gold_top = ParseDecInt(splitArray[idx++]);
            Sale_gold_bottom = ParseDecInt(splitArray[idx++]);
            Sale_Prestige = ParseDecInt(splitArray[idx++]);
            Sale_Prestige_top = ParseDecInt(splitArray[idx++]);
            Sale_Prestige_bottom = ParseDecInt(splitArray[idx++]);
            Buy_npctype = ParseDecInt(splitArray[idx++]);
            Buy_npcnumber = ParseDecInt(splitArray[idx++]);
            Gold_costtype = ParseDecInt(splitArray[idx++]);
            Gold_costnumber = ParseDecInt(splitArray[idx++]);
            Gold_rewardtype = ParseDecInt(splitArray[idx++]);
            Gold_rewardvalue = ParseDecInt(splitArray[idx++]);
            Lose_Gogicost = ParseDecInt(splitArray[idx++]);
            Sale_Paytype = ParseDecInt(splitArray[idx++]);
            Sale_Pay = ParseDecInt(splitArray[idx++]);
            AI_Paytype = ParseDecInt(splitArray[idx++]);
            AI_Pay = ParseDecInt(splitArray[idx++]);
            Friendship = ParseDecInt(splitArray[idx++]);
            GroupExp = ParseDecInt(splitArray[idx++]);
            Prestige_New = (splitArray[idx++]);
        }

        /// <summary>
        /// Returns WantedID from column 0 as the integer key.
        /// </summary>
        public override int getEntry()
        {
            return WantedID;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 27
        public int WantedID;
        public int RaidID;
        public int Gogi;
        public int Prestige;
        public int Drop_ftype;
        public string Drop_stype;
        public string Drop_itemID;
        public int Sale_gold;
        public int Sale_gold_top;
        public int Sale_gold_bottom;
        public int Sale_Prestige;
        public int Sale_Prestige_top;
        public int Sale_Prestige_bottom;
        public int Buy_npctype;
        public int Buy_npcnumber;
        public int Gold_costtype;
        public int Gold_costnumber;
        public int Gold_rewardtype;
        public int Gold_rewardvalue;
        public int Lose_Gogicost;
        public int Sale_Paytype;
        public int Sale_Pay;
        public int AI_Paytype;
        public int AI_Pay;
        public int Friendship;
        public int GroupExp;
        public string Prestige_New;
    }
    //Wanted_sale_config
    public class Wanted_sale_config : ConfigExtensible
    {
        /// <summary>
        /// Reads five columns keyed by LenusId at 0, not by WantedID. WantedID at column 2 is only
        /// a parsed int here, so nothing in this method prevents several rows from carrying the
        /// same WantedID.
        /// </summary>
        public override void Deserialize(string buffer)
        {
            string[] splitArray = buffer.Split(new char[] { '\t' });
            int idx = 0;
            LenusId = ParseDecInt(splitArray[idx++]);
            Nick = (splitArray[idx++]);
            WantedID = ParseDecInt(splitArray[idx++]);
            Sale_npctype = ParseDecInt(splitArray[idx++]);
            // The fifth cell goes to Buy_npcnumber, a field name also used in Wanted_config, while
            // the fourth goes to Sale_npctype.
            Buy_npcnumber = ParseDecInt(splitArray[idx++]);
        }

        public override int getEntry()
        {
            // Returns LenusId from column 0 as the integer key.
            return LenusId;
        }
        public override string getStringEntry()
        {
            return String.Empty;
        }



        // Public field, total 5
        public int LenusId;
        public string Nick;
        public int WantedID;
        public int Sale_npctype;
        public int Buy_npcnumber;
    }
}
