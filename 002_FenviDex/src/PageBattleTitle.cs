/*
 * Runs the title screen shown at the start of a battle, at the start of a round, or when a battle
 * ends. It can show a result title, up to three stars that fly into place, a clear-time counter,
 * and a queue of rewards revealed one at a time, followed by command buttons. Each public
 * Set*Reward method calls _set, queues RewardID entries through the _set_* and AddReward* helpers,
 * adds buttons, then calls SetForReward and StartTitle. The _StartTitle coroutine resets the
 * animation state and sets timeToStart. Update stays idle until timeToStart is nonzero, then
 * drives the animations and turns queued entries into RewardElt components. The static obj holds
 * the most recently enabled instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ContainerSys;
using FastBuf;
using JDict;
using UnityEngine;
using UnityEngine.UI;

public class PageBattleTitle : Page
{
    /// <summary>
    /// Parent transform for the item slots that _MakeDynamicSlot creates.
    /// </summary>
    public Transform trSlots;

    /// <summary>
    /// Counts the "RwdClipItemNN" holders made in _StartReward, so each item reward clip gets its
    /// own child name.
    /// </summary>
    int cntClip;
    /// <summary>
    /// Counts slots made by _MakeDynamicSlot and gives them the two-digit names "Item00", "Item01"
    /// and so on.
    /// </summary>
    int cntDynamic;
    /// <summary>
    /// Counts the reward objects made in _StartReward and gives them the three-digit names
    /// "Slot000", "Slot001" and so on.
    /// </summary>
    int cntSlot;

    // auto next param
    bool autoNext = false;

    /// <summary>
    /// Seconds a star takes to travel from its start pose to its end pose; after this its glow
    /// starts to fade.
    /// </summary>
    static float STAR_CLIP_TIME = 2f;
    /// <summary>
    /// Speed, in local units per second, that the spring point in _update_star steers toward.
    /// </summary>
    static float STAR_MAX_SPD = 100f;
    /// <summary>
    /// Delay between stars: star i starts STAR_NEXT_GAP * i seconds after _init_star, so stars
    /// start at 0, 0.3 and 0.6 s.
    /// </summary>
    static float STAR_NEXT_GAP = 0.3f;
    /// <summary>
    /// Degrees of spin around the forward axis that each star mesh unwinds to zero while it flies.
    /// </summary>
    static float STAR_ROT = 520f;
    /// <summary>
    /// How fast the spring velocity can change, in units per second per second.
    /// </summary>
    static float STAR_SPD_SPD = 40f;
    /// <summary>
    /// Per star: true while the glow alpha is still fading; it is cleared once the alpha reaches
    /// 0.25.
    /// </summary>
    bool[] glowStar = new bool[3] { true, true, true };
    public MeshRenderer[] mrGlow;
    public Transform[] trStarEnd;
    public Transform[] trStarMesh;
    public Transform[] trStarStart;
    bool passLevUp = false;

    /// <summary>
    /// Start position and rotation of each star, captured from trStarStart only the first time
    /// _init_star runs, so later calls reset to the same pose.
    /// </summary>
    Vector3[] posStar;
    Quaternion[] rotStar;
    /// <summary>
    /// Per star: true until the "accpower" sound has been played once.
    /// </summary>
    bool[] soundStar = new bool[3] { true, true, true };
    /// <summary>
    /// Velocity and current point of the spring that each star follows before it lerps onto its end
    /// position.
    /// </summary>
    Vector3[] spdStar;
    float[] timeStar = new float[3];
    Vector3[] springStar;

    public CanvasGroup cgLoseDesc;
    /// <summary>
    /// Time each tape strip starts its animation; tape 1 runs TAPE_TIME_GAP seconds behind tape 0.
    /// </summary>
    float[] timeToTape = new float[2];
    static float TAPE_HIDE_TIME = 1.9f;
    public MeshRenderer[] mrTapes;
    static float TAPE_SHOW_TIME = 0.8f;
    static float TAPE_TIME_GAP = 1f;

    public CanvasGroup cgTime;
    /// <summary>
    /// Clear time in whole seconds, set by SetupTime; 0 makes _init_time skip the counter.
    /// </summary>
    int sec = 0;
    static float CLEAR_COUNT_TIME = 1.2f;
    static float CLEAR_FADING_TIME = 0.3f;
    static float CLEAR_SHOW_TIME = 1f;
    static float CLEAR_SOUND_GAP = 0.07f;
    /// <summary>
    /// Unscaled time at which the counter starts; 0 makes _update_time return at once.
    /// </summary>
    float timeToClearTime = 0;
    float timeToSoundGap = 0;
    public Text txtTime;

    float[] elapsedAddWord = new float[2];
    float[] elapsedWord = new float[2];
    static float HIDE_WORD_TIME = 1.7f;
    Vector3[] originAddWordPos = new Vector3[2];
    Vector3[] originWordPos = new Vector3[2];
    /// <summary>
    /// Base tint of a word renderer; _update_word blends it halfway toward white during the flash.
    /// </summary>
    static Color ORIGIN_MAIN_COL = new Color32(0x89, 0x54, 0x1C, 0xFF);
    /// <summary>
    /// Radius of the arc that _update_word moves a word along; the X_TO_RADIAN factors turn an x
    /// offset into an angle on it.
    /// </summary>
    static float RADIUS = 50;
    static float SHOW_FULL_WORD_TIME = 0.6f;
    static float SHOW_WORD_TIME = 0.4f;
    float timeToAddWord = 0f;
    float timeToAddWordStart = 0f;
    float timeToWord = 0f;
    static float WORD_TIME = 4f;
    static float WORD_TIME_IF_HIDE = 2.9f;
    static float X_TO_RADIAN_E = 0.02f;
    static float X_TO_RADIAN_S = 0.02f;
    Transform trAddWord;
    Transform trWord;

    /// <summary>
    /// Makes the vibration and talk-box check run once, on the first frame the primary button is
    /// shown.
    /// </summary>
    bool doFirst = true;
    static float DECO_HIDE_TIME = 2.1f;
    static float DECO_MOVE_TIME = 4f;
    static float DECO_SHOW_TIME = 0.5f;

    /// <summary>
    /// Set in OnEnable, so it points to the last enabled instance; OnDestroy clears it only when it
    /// still refers to the instance being destroyed.
    /// </summary>
    public static PageBattleTitle obj;
    /// <summary>
    /// Called at the end of ShowStart, after the page has been removed from PageMgr.
    /// </summary>
    public Action ShowTitleFinishCallBack;

    /// <summary>
    /// Index 0 is returned by AddButton, 1 by AddButtonEx and 2 by AddButtonEx2; textCommand holds
    /// the matching labels at the same indices.
    /// </summary>
    public Button[] btnCommand;
    public Camera cam;
    public Renderer shadowRenderer;
    public Text[] textCommand;
    public Transform trReward;
    public Transform trBg;
    public Transform trTitleBg;
    public Transform trTitleStart;
    public Transform trSeparator;
    public Text txtTitle;
    public Text txtExp;

    /// <summary>
    /// Seconds after timeToStart before Update starts revealing rewards or showing buttons.
    /// </summary>
    static float REWARD_SHOW_TIME = 1.8f;
    /// <summary>
    /// RewardElt components already started, in start order; the last one's IsOverTime gates the
    /// next reveal.
    /// </summary>
    List<RewardElt> listRwdAcc = new List<RewardElt>();

    /// <summary>
    /// One pending reward entry. Each constructor fills only the fields its category uses. Item and
    /// unit entries can gather up to three slots or units in their lists, and those lists stay
    /// aligned by index.
    /// </summary>
    public class RewardID
    {
        public int amount;
        public bool both_left = false;
        public RewardCategory cat = RewardCategory.None;
        public string desc = string.Empty;
        public List<DynamicSlot> listSlot = new List<DynamicSlot>();
        public List<int> listUnitExpAmount = new List<int>();
        public List<float> listUnitRateE = new List<float>();
        public List<float> listUnitRateS = new List<float>();
        public List<Unit_config> listUnits = new List<Unit_config>();
        /// <summary>
        /// Material kind for ChestMaterial, or the level or unit id for GuildWar, Arena and
        /// LenusScore; it stays -1 when a constructor does not set it.
        /// </summary>
        public int material_type = -1;
        /// <summary>
        /// Start and end fill ratios used to animate a bar; a value above 1 means the bar passes
        /// one or more level-ups.
        /// </summary>
        public float rate_e = 0f;
        public float rate_s = 0f;

        public RewardID(RewardCategory catTo, int amountTo)
        {
            cat = catTo;
            amount = amountTo;
        }

        /// <summary>
        /// Used for UserExp: amount is the exp gained and the rates are the bar's start and end
        /// ratios.
        /// </summary>
        public RewardID(RewardCategory catTo, int amountTo, float rateS, float rateE)
        {
            cat = catTo;
            rate_s = rateS;
            rate_e = rateE;
            amount = amountTo;
        }

        public RewardID(RewardCategory catTo, int typeTo, int amountTo)
        {
            cat = catTo;
            material_type = typeTo;
            amount = amountTo;
        }

        /// <summary>
        /// Used for GuildWar, with typeTo carrying the guild level, amountTo the score, descTo the
        /// guild name and both_leftTo choosing the left-hand side.
        /// </summary>
        public RewardID(RewardCategory catTo, int typeTo, int amountTo, string descTo, bool both_leftTo)
        {
            cat = catTo;
            material_type = typeTo;
            amount = amountTo;
            desc = descTo;
            both_left = both_leftTo;
        }

        /// <summary>
        /// Used for Arena and LenusScore; the float second value is stored in rate_s rather than
        /// acting as a ratio.
        /// </summary>
        public RewardID(RewardCategory catTo, int typeTo, int amountTo, float rateS, string descTo, bool both_leftTo)
        {
            cat = catTo;
            amount = amountTo;
            material_type = typeTo;
            rate_s = rateS;
            desc = descTo;
            both_left = both_leftTo;
        }

        /// <summary>
        /// Starts a ChestItem group with its first slot; AddRewardItem appends to it later.
        /// </summary>
        public RewardID(DynamicSlot slot)
        {
            cat = RewardCategory.ChestItem;
            listSlot.Add(slot);
        }

        /// <summary>
        /// Starts a UnitsExp group; AddRewardUnitExp appends later units to the same four parallel
        /// lists.
        /// </summary>
        public RewardID(Unit_config info, int exp, float rateS, float rateE)
        {
            cat = RewardCategory.UnitsExp;
            listUnits.Add(info);
            listUnitRateS.Add(rateS);
            listUnitRateE.Add(rateE);
            listUnitExpAmount.Add(exp);
        }

        /// <summary>
        /// Starts a UnitsHP group; listUnitExpAmount stays empty for HP entries.
        /// </summary>
        public RewardID(Unit_config info, float rateS, float rateE)
        {
            cat = RewardCategory.UnitsHP;
            listUnits.Add(info);
            listUnitRateS.Add(rateS);
            listUnitRateE.Add(rateE);
        }
    }

    /// <summary>
    /// FIFO queue of rewards still to be revealed; Update starts listRwdID[0] and then removes it.
    /// </summary>
    List<RewardID> listRwdID = new List<RewardID>();

    /// <summary>
    /// winCount goes into amount, loseCount into rate_s and nick into desc.
    /// </summary>
    public void AddRewardArena(int unitID, int winCount, float loseCount, string nick, bool both_left)
    {
        listRwdID.Add(new RewardID(RewardCategory.Arena, unitID, winCount, loseCount, nick, both_left));
    }

    public void AddRewardCubic(int amount)
    {
        listRwdID.Add(new RewardID(RewardCategory.ChestCubic, amount));
    }

    public void AddRewardGold(int amount)
    {
        listRwdID.Add(new RewardID(RewardCategory.ChestGold, amount));
    }

    public void AddRewardGuildWar(int material_type, int amount, string desc, bool both_left)
    {
        listRwdID.Add(new RewardID(RewardCategory.GuildWar, material_type, amount, desc, both_left));
    }

    /// <summary>
    /// The scan keeps the last ChestItem entry that has at most two slots, so each group fills to
    /// three before a new one starts. For example, with groups of 3 and 1 slots the new slot joins
    /// the second. The slot starts inactive, with its button disabled, and is registered with the
    /// tooltip system.
    /// </summary>
    public DynamicSlot AddRewardItem()
    {
        RewardID rewardID = null;
        foreach (RewardID rwd in listRwdID)
        {
            if (rwd.cat != RewardCategory.ChestItem)
                continue;
            if (rwd.listSlot.Count > 2)
                continue;
            rewardID = rwd;
        }
        DynamicSlot slot = _MakeDynamicSlot();
        if (rewardID == null)
            listRwdID.Add(new RewardID(slot));
        else
            rewardID.listSlot.Add(slot);
        slot.SetBtnEnable(false);
        TooltipCreator.Add(slot, false);
        return slot;
    }

    public void AddRewardLenusScore(int unitID, int add_score, float bonus_score, string nick, bool both_left)
    {
        listRwdID.Add(new RewardID(RewardCategory.LenusScore, unitID, add_score, bonus_score, nick, both_left));
    }

    public void AddRewardMaterial(int material_type, int amount)
    {
        listRwdID.Add(new RewardID(RewardCategory.ChestMaterial, material_type, amount));
    }

    /// <summary>
    /// Groups unit-exp rewards the same way as items, up to three units per entry; the four lists
    /// grow together so index k describes one unit.
    /// </summary>
    public void AddRewardUnitExp(Unit_config info, int exp, float rateS, float rateE)
    {
        RewardID rewardID = null;
        foreach (RewardID rwd in listRwdID)
        {
            if (rwd.cat != RewardCategory.UnitsExp)
                continue;
            if (rwd.listUnits.Count > 2)
                continue;
            rewardID = rwd;
        }
        if (rewardID == null)
        {
            listRwdID.Add(new RewardID(info, exp, rateS, rateE));
            return;
        }
        rewardID.listUnits.Add(info);
        rewardID.listUnitRateS.Add(rateS);
        rewardID.listUnitRateE.Add(rateE);
        rewardID.listUnitExpAmount.Add(exp);
    }

    /// <summary>
    /// Same grouping as AddRewardUnitExp, but no exp amount is appended.
    /// </summary>
    public void AddRewardUnitHP(Unit_config info, float rateS, float rateE)
    {
        RewardID rewardID = null;
        foreach (RewardID rwd in listRwdID)
        {
            if (rwd.cat != RewardCategory.UnitsHP)
                continue;
            if (rwd.listUnits.Count > 2)
                continue;
            rewardID = rwd;
        }
        if (rewardID == null)
        {
            listRwdID.Add(new RewardID(info, rateS, rateE));
            return;
        }
        rewardID.listUnits.Add(info);
        rewardID.listUnitRateS.Add(rateS);
        rewardID.listUnitRateE.Add(rateE);
    }

    public void AddRewardUserExp(int exp, float rateS, float rateE)
    {
        listRwdID.Add(new RewardID(RewardCategory.UserExp, exp, rateS, rateE));
    }

    /// <summary>
    /// Clones the "dynamicslot" prefab from UIContainer, names it with cntDynamic and parents it
    /// under trSlots. It leaves the slot inactive, sized to 100 by 100.
    /// </summary>
    DynamicSlot _MakeDynamicSlot()
    {
        GameObject origin = UIContainer.single.Get("dynamicslot");
        GameObject go = ContainerMonitor.Instantiate<GameObject>(origin);
        // The "00" format pads to two digits but does not cap: the 101st slot is named "Item100".
        go.name = ("Item" + cntDynamic.ToString("00"));
        go.SetActive(false);
        cntDynamic++;

        go.transform.SetParent(trSlots);

        RectTransform rt = (RectTransform)go.transform;

        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100);

        return go.GetComponent<DynamicSlot>();
    }

    /// <summary>
    /// Starts revealing one queued entry. It shifts every element already shown by the new total,
    /// creates a reward GameObject under trReward, picks the RewardElt subclass for the category,
    /// and links it to a clip child found by name.
    /// </summary>
    void _StartReward(RewardID id)
    {
        RewardCategory cat = id.cat;
        // The second argument tells each element whether more than four elements are already on
        // screen.
        foreach (RewardElt elt in listRwdAcc)
            elt.Shift(listRwdAcc.Count + 1, (listRwdAcc.Count > 4));
        GameObject obj = new GameObject("Reward" + listRwdAcc.Count.ToString("00"));
        obj.layer = 13;
        // This replaces the name passed to the constructor, so the object ends up named "Slot###".
        obj.name = ("Slot" + cntSlot.ToString("000"));
        cntSlot++;
        obj.transform.parent = trReward;

        // strClip names the child "RwdClip"+strClip that becomes trGUI. A ChestMaterial entry
        // whose type is neither 0 nor 1 leaves it empty, and no trGUI is assigned.
        string strClip = string.Empty;

        if (id.cat == RewardCategory.ChestGold)
            strClip = "Gold";
        else if (id.cat == RewardCategory.ChestCubic)
            strClip = "Cubic";
        else if (id.cat == RewardCategory.ChestMaterial)
        {
            if (id.material_type == 0)
                strClip = "DragonCoin";
            else if (id.material_type == 1)
                strClip = "Abyss";
        }
        else if (id.cat == RewardCategory.UserExp)
            strClip = "UserLv";
        else if (id.cat == RewardCategory.UnitsHP)
            strClip = "UnitsHP";
        else if (id.cat == RewardCategory.UnitsExp)
            strClip = "UnitsExp";
        else if (id.cat == RewardCategory.GuildWar)
        {
            if (id.both_left)
                strClip = "GuildWar_L";
            else
                strClip = "GuildWar_R";
        }
        else if (id.cat == RewardCategory.LenusScore || id.cat == RewardCategory.Arena)
        {
            if (id.both_left)
                strClip = "LenusScore_L";
            else
                strClip = "LenusScore_R";
        }
        else if (id.cat == RewardCategory.ChestItem)
        {
            // Item rewards get a fresh inactive RectTransform holder, at half scale on the UI
            // layer, so the FindChild call below finds a child unique to this entry, such as
            // "RwdClipItem03".
            strClip = "Item" + cntClip.ToString("00");
            GameObject oc = new GameObject("RwdClip" + strClip);
            oc.transform.SetParent(transform);
            oc.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            oc.transform.localPosition = Vector3.zero;
            oc.AddComponent<RectTransform>();
            oc.layer = 5;
            oc.SetActive(false);
            ++cntClip;
        }
        
        // Gold, cubic, material and item entries fall through to RewardEltChest.
        RewardElt elt2;
        if (id.cat == RewardCategory.UserExp)
            elt2 = obj.AddComponent<RewardEltUserLv>();
        else if (id.cat == RewardCategory.UnitsHP || id.cat == RewardCategory.UnitsExp)
            elt2 = obj.AddComponent<RewardEltUnits>();
        else if (id.cat == RewardCategory.GuildWar)
        {
            elt2 = obj.AddComponent<RewardEltGuildWar>();
            // GuildWar and Lenus or Arena elements stop at a different fraction of their move
            // path, and the left-hand entry plays mirrored.
            elt2.MOVE_END_POS_RATE = 0.4f;
            elt2.reverse_showing = id.both_left;
        }
        else if (id.cat == RewardCategory.LenusScore || id.cat == RewardCategory.Arena)
        {
            elt2 = obj.AddComponent<RewardEltLenusScore>();
            (elt2 as RewardEltLenusScore).isArena = (id.cat == RewardCategory.Arena);
            elt2.MOVE_END_POS_RATE = 0.3f;
            elt2.reverse_showing = id.both_left;
        }
        else
            elt2 = obj.AddComponent<RewardEltChest>();
        elt2.category = cat;
        // idxOrder is the number of elements started before this one, counting from 0.
        elt2.idxOrder = listRwdAcc.Count;
        elt2.trCam = cam.transform;
        if (!String.IsNullOrEmpty(strClip))
            elt2.trGUI = transform.FindChild("RwdClip" + strClip);
        elt2.rid = id;
        // In VS layouts the element is not tracked. listRwdAcc then stays empty, so Update starts
        // the next queued entry on the very next frame instead of waiting for IsOverTime.
        if (!both_showing)
            listRwdAcc.Add(elt2);
    }

    /// <summary>
    /// Adds a retry button and, after a win, a next-stage button. For adventure stages these appear
    /// only after the account's top adventure progress, with the mask removed, reaches the
    /// BattleEnd step, unless that progress is exactly TalkEnd while the selected dungeon is
    /// BattleStart. For elite stages they need any elite stage cleared.
    /// </summary>
    public void CheckAddButtonEx(bool bSuccess)
    {
        bool ShowStage = false;
        if (Info.curSelectedDunID <= (int)EDunType.STAGE_MAX_ID_ADV)
        {
            if (Info.jAccountInfo.m_sTopAdvDunID - (int)EDunType.STAGE_MASK_ADV >= (int)DunUtil.EAdvTopStepSetting.BattleEnd)
            {
                if (Info.jAccountInfo.m_sTopAdvDunID - (int)EDunType.STAGE_MASK_ADV != (int)DunUtil.EAdvTopStepSetting.TalkEnd ||
                    Info.curSelectedDunID != (int)DunUtil.EAdvTopStepSetting.BattleStart)
                    ShowStage = true;
            }
        }
        else
        {
            if (Info.jAccountInfo.m_sTopEliteDunID >= (int)EDunType.STAGE_FIRST_ID_ELITE)
                ShowStage = true;
        }

        if (ShowStage)
        {
            Button btn = AddButtonEx(STR.Get("UI0362"));
            btn.onClick.AddListener(() =>
                {
                    World.single.Restart();
                }
            );

            // 다음스테이지 도전버튼
            if (bSuccess == true && Info.CheckPlayableDungeon((short)(Info.curSelectedDunID + 1)) == true)
            {
                btn = AddButtonEx2(STR.Get("UI0767"));
                btn.onClick.AddListener(() =>
                    {
                        World.single.NextStart();
                    }
                );
            }
        }
    }

    /// <summary>
    /// After a win, queues the gold delta, the abyss points for this step, then drops and unit HP.
    /// The button and music are added whether the battle was won or lost.
    /// </summary>
    public void SetAbyssReward(bool bSuccess, byte byStep, int nGold, JDropInfo jDrop)
    {
        if (_set(bSuccess) == true)
        {
            _set_gold(nGold);
            ArrayList lstConfigs = ConfigMgr.getInstance().getList<RewardAbyss_config>();
            // Uses the first config row for this step that has nonzero AbyssPoint; rows with 0 are
            // skipped.
            for (int i = 0; i < lstConfigs.Count; ++i)
            {
                RewardAbyss_config cfgRwd = lstConfigs[i] as RewardAbyss_config;
                if (cfgRwd.Step != byStep)
                    continue;
                if (cfgRwd.AbyssPoint == 0)
                    continue;
                // Points are scaled by the VIP rate and rounded up; for example, 15 points at a
                // rate of 1.1 give 16.5, queued as 17.
                _set_material(1, Mathf.CeilToInt(cfgRwd.AbyssPoint * Info.fVIPAbyssRewardRate));
                break;
            }
            _set_drop(jDrop);
            _set_unit_hp();
        }

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
            {
                World.single.Restart();
            }
        );

        SetForReward(bSuccess);
        StartTitle();

        Info.UpdateGoogleAchieve(EGSAchieve.eAbyssPlay, 1);
    }

    /// <summary>
    /// Shows the VS word with both sides at once. When another arena round follows, it increments
    /// the round and makes the button go to "&gt;BattleTeam". It also arms a 6-unit
    /// eNextArenaBattle timer so that Update can issue the same command without a click.
    /// </summary>
    public void SetArenaReward(bool bSuccess, bool bNextArena)
    {
        _set(bSuccess);
        SetWord("VS", 2f);
        both_showing = true;

        Button btn = AddButton(STR.Get("UI0770"));
        if (bNextArena)
        {
            Info.byCurArenaRound++;

            btn.onClick.AddListener(() =>
            {
                PageMgr.obj.ExcuteCommand(">BattleTeam");
            }
            );
            Any.CHILD<Text>(btn, "Text").text = STR.Get("UI0227");

            autoNext = true;

            RemainTime.Set(RemainTime.EType.eNextArenaBattle, 6);
        }
        else
        {
            btn.onClick.AddListener(() =>
            {
                PageMgr.obj.ExcuteCommand("back_scene");
            }
            );
        }
        SetForReward(bSuccess);
        StartTitle();

        Info.UpdateGoogleAchieve(EGSAchieve.eArenaPlay, 1);
    }

    /// <summary>
    /// Gold and drops are queued only when the battle was won and bDie is false.
    /// </summary>
    public void SetBossRaidReward(bool bSuccess, bool bDie, int nGold, JDropInfo jDrop)
    {
        if (_set(bSuccess) == true)
        {
            if (bDie == false)
            {
                _set_gold(nGold);
                _set_drop(jDrop);
            }
        }

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
            {
                PageMgr.obj.ExcuteCommand("back_scene");
            }
        );

        SetForReward(bSuccess);
        StartTitle();
    }

    /// <summary>
    /// After a win, the "PopupBattleTitle" object is hidden if found and the fight-count page is
    /// pushed. Otherwise it leaves the scene and queues "req_team_raid" for when the gate scene
    /// loads.
    /// </summary>
    protected void SetTeamRaidBackQueue(bool bSuccess)
    {
        if (bSuccess)
        {
            GameObject obj = GameObject.Find("PopupBattleTitle");
            if (null != obj)
            {
                obj.SetActive(false);
            }

            PageMgr.Add("TeamRaidFightCount");
        }
        else
        {
            PageMgr.obj.ExcuteCommand("back_scene");
            CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "req_team_raid", 0);
        }
    }

    /// <summary>
    /// Queues no rewards; the button calls SetTeamRaidBackQueue with the captured bSuccess.
    /// </summary>
    public void SetTeamRaidReward(bool bSuccess, bool bDie, int nGold)
    {
        if (_set(bSuccess) == true)
        {
        }

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
            {
                SetTeamRaidBackQueue(bSuccess);
            }
        );

        SetForReward(bSuccess);
        StartTitle();
    }

    /// <summary>
    /// Rewards are revealed in queue order: gold, account exp, drop items and unit exp. The star
    /// count is set first so its animation runs alongside them.
    /// </summary>
    public void SetDunReward(bool bSuccess, byte byStar, int nExp, int nGold, JDropInfo jDrop, Dictionary<long, int> unitExp)
    {
        if (_set(bSuccess) == true)
        {
            SetupStar(byStar);
            _set_gold(nGold);
            _set_account_exp(nExp);
            _set_drop(jDrop);
            _set_unit_exp(unitExp);
        }

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
            {
                PageMgr.LoadScene(PageMgr.GateScene, "+PopupSelectZone,Type:1");
            }
        );

        // The tag gives tutorial code a handle, "BtnDunBack", on this button.
        btn.gameObject.AddComponent<TutorialTag>().SetTag("BtnDunBack");

        SetForReward(bSuccess);
        StartTitle();
    }

    /// <summary>
    /// Adds no button, so the shadow stays hidden. The page leaves by running delay_cmd after delay
    /// seconds, through DelayBack.
    /// </summary>
    public void SetGuildWarPVPReward(bool bSuccess, float delay, string delay_cmd)
    {
        _set(bSuccess);
        SetForReward(bSuccess);
        StartTitle(0.2f);
        DelayBack(delay, delay_cmd);
    }

    /// <summary>
    /// Maps the result byte to a title, and any value other than win or draw is shown as "Lose". It
    /// then queues two GuildWar entries, left then right, and adds a back button and a details
    /// button.
    /// </summary>
    public void SetGuildWarReward(byte byResult, List<JClass.JContributeExtend> listRed, List<JClass.JContributeExtend> listBlue)
    {
        string str = "Lose";
        switch ((JDict.EGWarResult)byResult)
        {
            case JDict.EGWarResult.eWin:
                str = "Victory";
                break;

            case JDict.EGWarResult.eDraw:
                str = "Draw";
                break;

            case JDict.EGWarResult.eLose:
                str = "Lose";
                break;
        }

        Setup(str);
        SetWord("VS", 2f);
        both_showing = true;
        // Setup sets lose from the title; clearing it here stops the lose-only paths in Update and
        // the tape code from applying to this layout.
        lose = false;
        int[] lvs = new int[2];
        int[] scores = new int[2];
        string[] names = new string[2] { string.Empty, string.Empty };
        // The left-hand slot always shows team 1's guild. If the user is on team 1 it is their own
        // guild, otherwise the enemy's. A team value other than 1 or 2 leaves levels and scores at
        // 0 and names empty.
        if (Info.GuildWarManager.ownUser.m_byTeam == 1)
        {
            lvs[0] = Info.GuildWarManager.own_guild.lv;
            scores[0] = Info.GuildWarManager.own_guild.score;
            names[0] = Info.GuildWarManager.own_guild.name;

            lvs[1] = Info.GuildWarManager.enemy_guild.lv;
            scores[1] = Info.GuildWarManager.enemy_guild.score;
            names[1] = Info.GuildWarManager.enemy_guild.name;
        }
        else if (Info.GuildWarManager.ownUser.m_byTeam == 2)
        {
            lvs[0] = Info.GuildWarManager.enemy_guild.lv;
            scores[0] = Info.GuildWarManager.enemy_guild.score;
            names[0] = Info.GuildWarManager.enemy_guild.name;

            lvs[1] = Info.GuildWarManager.own_guild.lv;
            scores[1] = Info.GuildWarManager.own_guild.score;
            names[1] = Info.GuildWarManager.own_guild.name;
        }
        // The guild level goes into material_type and the score into amount.
        AddRewardGuildWar(lvs[0], scores[0], names[0], true);
        AddRewardGuildWar(lvs[1], scores[1], names[1], false);

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
            {
                PageMgr.obj.ExcuteCommand(">Guild");
            }
        );
        btn = AddButtonEx(STR.Get("UI0769"));
        btn.onClick.AddListener(() =>
            {
                _set_detail_guildwar(names[0], names[1], listRed, listBlue);
            }
        );
        // This layout plays its music directly instead of going through SetForReward.
        MusicContainer.single.Play((byResult == (byte)JDict.EGWarResult.eWin) ? "win" : "lose", false);
        StartTitle();
    }

    /// <summary>
    /// bDungeon doubles as bShowTime, so the clear time appears only for dungeon fights. A dungeon
    /// win queues unit HP; any other win queues the labyrinth point delta and drops.
    /// </summary>
    public void SetLabyrinthReward(bool bSuccess, bool bDungeon, JDropInfo jDrop = null, int nLabyrinthPoint = 0)
    {
        if (_set(bSuccess, bDungeon) == true)
        {
            if (bDungeon == true)
            {
                _set_unit_hp();
            }
            else
            {
                _set_material(0, nLabyrinthPoint);
                _set_drop(jDrop);
            }
        }

        // The label is "UI0988" for dungeons; otherwise it is "UI0990" on the last floor and
        // "UI0989" elsewhere.
        string strBtn = bDungeon ? "UI0988" : (ConfigMgrHelper.isLastFloor(Info.labyrinthProg.lbyID) ? "UI0990" : "UI0989");
        Button btn = AddButton(STR.Get(strBtn));
        btn.onClick.AddListener(() =>
        {
            OnClickBtnExit();
        }
        );

        SetForReward(bSuccess);
        StartTitle();

        if (bDungeon == true)
            Info.UpdateGoogleAchieve(EGSAchieve.eLabyrinthPlay, 1);
    }

    /// <summary>
    /// Registers "open_Labyrinth" to run when the gate scene loads.
    /// </summary>
    private void OnClickBtnExit()
    {
        CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "open_Labyrinth", 0f);
    }

    /// <summary>
    /// Same VS layout as the arena; the button runs "back_scene" through the instance held in the
    /// static obj field.
    /// </summary>
    public void SetLenusReward(bool bSuccess)
    {
        _set(bSuccess);
        SetWord("VS", 2f);
        both_showing = true;

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
            {
                obj.ExcuteCommand("back_scene");
            }
        );
        SetForReward(bSuccess);
        StartTitle(0.2f);
        Info.UpdateGoogleAchieve(EGSAchieve.eLenusPlay, 1);
    }

    /// <summary>
    /// Gold is shown as a raw amount, not a delta, and only when there is no consume item (ConfigId
    /// -1); otherwise the consume item is shown instead. Cubic is added as a raw amount when it is
    /// positive.
    /// </summary>
    public void SetMineRobReward(bool bSuccess, int nGold, int nCubic, BagItemDetail jConsume)
    {
        if (_set(bSuccess) == true)
        {
            if (nGold > 0 && jConsume.ConfigId == -1)
            {
                _set_gold(nGold, false);
            }
            else if (jConsume.ConfigId != -1)
            {
                _set_consumeitem(jConsume);
            }           
            if (nCubic > 0)
            {
                _set_cubic(nCubic, false);
            }
        }

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
        {
            PageMgr.LoadScene(PageMgr.GateScene, "+PopupDwarvenMine");
        }
        );

        SetForReward(bSuccess);
        StartTitle();
    }

    /// <summary>
    /// Finds every PageBattleTitle whose word is set to something other than "Victory" or "Lose",
    /// meaning Start or Round pages. It removes each from PageMgr and destroys its parent. A page
    /// whose word is still empty is left alone.
    /// </summary>
    void _find_start_page_destroy()
    {
        PageBattleTitle[] arPBTs = UnityEngine.Object.FindObjectsOfType<PageBattleTitle>();
        for (int i = 0; i < arPBTs.Length; i++)
        {
            PageBattleTitle pbt = arPBTs[i];
            if (string.IsNullOrEmpty(pbt.word) == true)
                continue;
            if (pbt.word == "Victory" || pbt.word == "Lose")
                continue;
            PageMgr.RemoveTop(pbt);
            Destroy(pbt.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Clears leftover start or round pages before Setup sets this page's own word. It then sets
    /// the result title and, on a win, the elapsed time truncated to whole seconds. It returns
    /// bSuccess so that callers queue rewards only on a win.
    /// </summary>
    bool _set(bool bSuccess, bool bShowTime = true)
    {
        _find_start_page_destroy();

        if (bSuccess)
        {
            Setup("Victory");
            if (bShowTime)
                SetupTime((int)World.single.GetElapsed());
        }
        else
        {
            Setup("Lose");
        }
        return bSuccess;
    }

    /// <summary>
    /// nExp is the new total exp; the reward shows the difference from the stored account exp. The
    /// end ratio is raised by one for each level gained: a bar at 0.8 that ends one level up at 0.3
    /// runs from 0.8 to 1.3.
    /// </summary>
    void _set_account_exp(int nExp)
    {
        int gap_exp = nExp - Info.jAccountInfo.m_nExp;
        float rateS = Info.GetAccountExpRatio(Info.jAccountInfo.m_nExp);
        float rateE = Info.GetAccountExpRatio(nExp);
        int gup_step = (ConfigMgrHelper.GetAccountLv(nExp) - ConfigMgrHelper.GetAccountLv(Info.jAccountInfo.m_nExp));
        rateE += gup_step;
        AddRewardUserExp(gap_exp, rateS, rateE);
    }

    void _set_consumeitem(BagItemDetail info)
    {
        DynamicSlot slot = AddRewardItem();
        slot.SetConsumeItemID((short)info.ConfigId, info.ChangeNum);
    }

    /// <summary>
    /// With bComp true, nCubic is a new total and the delta from the account is shown; for example,
    /// a total of 150 with 100 held shows 50.
    /// </summary>
    void _set_cubic(int nCubic, bool bComp = true)
    {
        int cubic = nCubic;
        if (bComp)
            cubic = nCubic - Info.jAccountInfo.m_nCubic;
        AddRewardCubic(cubic);
    }

    void _set_detail_guildwar(string guildNameRed, string guildNameBlue, List<JClass.JContributeExtend> listRed, List<JClass.JContributeExtend> listBlue)
    {
        PageGuildWarDetailResult page = (PageGuildWarDetailResult)PageMgr.Add("PopupGuildWarDetailResult");
        page.SetGuildName(guildNameRed, guildNameBlue);
        page.SetInfo(listRed, listBlue);
    }

    /// <summary>
    /// Units are queued first, then common items by type; common items of any other type are not
    /// queued.
    /// </summary>
    void _set_drop(JDropInfo drop)
    {
        foreach (JClass.JUnitInfo info in drop.UnitInfos)
            _set_unit(info);
        foreach (BagItemDetail cInfo in drop.Commons)
        {
            if ((int)EItemType.eUNIT_PIECE == cInfo.Type)
                _set_unit_piece(cInfo);
            else if ((int)EItemType.eCONSUME == cInfo.Type)
                _set_consumeitem(cInfo);
            else if ((int)EItemType.eITEM_PIECE == cInfo.Type)
                _set_item_piece(cInfo);
            else if ((int)EItemType.eEQUIP == cInfo.Type)
                _set_item(cInfo);
        }
    }

    /// <summary>
    /// Same total-versus-delta rule as _set_cubic, but against the account gold.
    /// </summary>
    void _set_gold(int nGold, bool bComp = true)
    {
        int gold = nGold;
        if (bComp)
            gold = nGold - Info.jAccountInfo.m_nGold;
        AddRewardGold(gold);
    }

    /// <summary>
    /// Equipment slot with a 30f alarm icon for the item.
    /// </summary>
    void _set_item(BagItemDetail info)
    {
        DynamicSlot slot = AddRewardItem();
        slot.SetItemID((short)info.ConfigId, info.ChangeNum);
        slot.AddNeedItemAlarmIcon((short)info.ConfigId, 30f);
    }

    /// <summary>
    /// Like _set_item, but the slot is flagged to show a piece.
    /// </summary>
    void _set_item_piece(BagItemDetail info)
    {
        DynamicSlot slot = AddRewardItem();
        slot.showPiece = true;
        slot.SetItemID((short)info.ConfigId, info.ChangeNum);
        slot.AddNeedItemAlarmIcon((short)info.ConfigId, 30f);
    }

    /// <summary>
    /// Type 0 is a labyrinth point total, converted to a delta. Type 1 is taken as given. Any other
    /// type queues 0.
    /// </summary>
    void _set_material(int type, int amount)
    {
        int mater = 0;
        if (type == 0)
            mater = amount - Info.jAccountInfo.m_nLabyrinthPoint;
        else if (type == 1)
            mater = amount;
        AddRewardMaterial(type, mater);
    }

    void _set_money(JClass.EMoneyType eType, int amount)
    {
        DynamicSlot slot = AddRewardItem();
        slot.SetETC(eType, amount);
    }

    /// <summary>
    /// Shows the unit with a count of 1 and its upgrade step.
    /// </summary>
    void _set_unit(JClass.JUnitInfo info)
    {
        DynamicSlot slot = AddRewardItem();
        slot.SetUnitID((short)info.m_sUnitID, 1, (byte)info.m_byUpgStep);
    }

    /// <summary>
    /// Keys are unit UIDs and values are new exp totals. Units missing from the account or without
    /// config are skipped, and levels gained are added to the end ratio as in _set_account_exp.
    /// </summary>
    void _set_unit_exp(Dictionary<long, int> unitExp)
    {
        foreach (KeyValuePair<long, int> kv in unitExp)
        {
            if (!Info.jAccountInfo.m_dictUnit.ContainsKey(kv.Key))
                continue;
            short unitID = (short)Info.jAccountInfo.m_dictUnit[kv.Key].m_sUnitID;
            Unit_config monInfo = ConfigMgrHelper.GetUnitOrMonsterInfo(unitID);
            if (monInfo == null)
                continue;
            int origin_exp = (int)Info.jAccountInfo.m_dictUnit[kv.Key].m_nUnitExp;
            int gap_exp = kv.Value - origin_exp;

            float rateS = Info.GetUnitExpRatio(origin_exp);
            float rateE = Info.GetUnitExpRatio(kv.Value);
            int gup_st = (ConfigMgrHelper.GetUnitLv(kv.Value) - ConfigMgrHelper.GetUnitLv(origin_exp));
            rateE += gup_st;
            AddRewardUnitExp(monInfo, gap_exp, rateS, rateE);
        }
    }

    /// <summary>
    /// For each hero that has a pre-battle HP ratio recorded under its UID, it queues a bar from
    /// that ratio to the current HP rate. Null heroes and heroes without a record are skipped.
    /// </summary>
    void _set_unit_hp()
    {
        if (World.single.heroes == null)
            return;
        for (int i = 0; i < World.single.heroes.Length; ++i)
        {
            UnitBattle battle = World.single.heroes[i];
            if (battle == null)
                continue;
            float exRateS = 0f;
            if (!Info.dictUnitHPRatio.TryGetValue(battle.unitInfo.m_nUnitUID, out exRateS))
                continue;

            float rate = battle.GetCurHPRate();
            AddRewardUnitHP(battle.info, exRateS, rate);
        }
    }

    /// <summary>
    /// Unit piece slot with upgrade step 0.
    /// </summary>
    void _set_unit_piece(BagItemDetail info)
    {
        DynamicSlot slot = AddRewardItem();
        slot.showPiece = true;
        slot.SetUnitID((short)info.ConfigId, info.ChangeNum, 0);
    }

    /// <summary>
    /// Delays the result music while the main camera's FieldCamera is in Finalize mode. Without a
    /// main camera or FieldCamera it plays at once.
    /// </summary>
    IEnumerator _WaitAndPlayMusic(string music)
    {
        FieldCamera fc = null;
        if (Camera.main)
            fc = Camera.main.GetComponent<FieldCamera>();
        while (fc)
        {
            if (fc.mode != FieldCamera.Mode.Finalize)
                break;
            yield return null;
        }
        MusicContainer.single.Play(music, false);
    }

    /// <summary>
    /// Stops the main hero's forced movement. It starts the win or lose music unless there is no
    /// World or it is a tutorial.
    /// </summary>
    void SetForReward(bool win)
    {
        if (World.mainHero != null)
        {
            World.mainHero.mustMoving = false;
        }

        if (World.single == null || World.single.isTutorial == true)
        {
            return;
        }

        StartCoroutine(_WaitAndPlayMusic(win ? "win" : "lose"));
    }

    /// <summary>
    /// Drops are queued whether or not the battle was won, with baseDrop after jDrop. A win sets
    /// three stars and shows the pass-level-up prompt once, after which the flag is cleared.
    /// </summary>
    public void SetBattleDunReward(bool bSuccess, JDropInfo jDrop, JDropInfo baseDrop)
    {        
        _set(bSuccess);
        _set_drop(jDrop);
        if (baseDrop != null)
            _set_drop(baseDrop);

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
        {
            PageMgr.obj.ExcuteCommand("back_scene");
        }
        );
        if (bSuccess)
        {
            SetupStar(3);
            if (passLevUp)
            {
                PageMsgBox msg = PageMgr.AddMsgBox();
                msg.SetTitle("UI21241");
                msg.SetText("UI21242");
                msg.SetBtnYes("UI0003", "pass_lev_up");
                msg.SetBtnNo("UI0118", string.Empty);
                passLevUp = false;
            }            
        }
        SetForReward(bSuccess);
        StartTitle();
    }

    public void SetGuildDunReward(bool bSuccess)
    {
        if (_set(bSuccess) == true)
        {
            _set_unit_hp();
        }

        Button btn = AddButton(STR.Get("UI0770"));
        btn.onClick.AddListener(() =>
            {
                World.single.Restart();
            }
        );

        SetForReward(bSuccess);
        StartTitle();
    }

    /// <summary>
    /// Write-only; SetBattleDunReward reads and clears the flag.
    /// </summary>
    public bool PassLevUp
    {
        set { passLevUp = value; }
    }

    /// <summary>
    /// Allocates the star arrays once, sized by trStarStart. On every call it hides each mesh, puts
    /// the spring back at the start point and gives it an initial speed along the star's local up
    /// axis. It also staggers start times and restores the glow tint and flags.
    /// </summary>
    void _init_star()
    {
        bool fnew = false;
        if (spdStar == null)
        {
            fnew = true;
            spdStar = new Vector3[trStarStart.Length];
            springStar = new Vector3[trStarStart.Length];
            posStar = new Vector3[trStarStart.Length];
            rotStar = new Quaternion[trStarStart.Length];
        }
        for (int i = 0; i < trStarStart.Length; ++i)
        {
            if (fnew)
            {
                posStar[i] = trStarStart[i].localPosition;
                rotStar[i] = trStarStart[i].localRotation;
            }
            trStarMesh[i].gameObject.SetActive(false);
            springStar[i] = posStar[i];
            spdStar[i] = (rotStar[i] * Vector3.up) * STAR_MAX_SPD;
            timeStar[i] = Time.unscaledTime + (STAR_NEXT_GAP * i);
            mrGlow[i].material.SetColor("_TintColor", new Color32(0xB0, 0x6D, 0x4E, 0x80));
            soundStar[i] = glowStar[i] = true;
        }
    }

    void _update_star()
    {
        // Only the first star stars animate; with star 0, set by default or by a Lose layout, none
        // appear.
        for (int i = 0; i < star; ++i)
            _update_star(i);
    }

    /// <summary>
    /// Animates one star once its start time has passed. ratio goes from 0 to 1 over
    /// STAR_CLIP_TIME. The position is a cosine ease between a spring point that steers toward the
    /// end and the end itself, so at ratio 1 it sits exactly at the end. At etime 1 s, ratio is
    /// 0.5, ratioMove 0.5 and ratioRot about 0.71.
    /// </summary>
    void _update_star(int i)
    {
        float etime = Time.unscaledTime - timeStar[i];
        if (etime < 0)
            return;

        if (soundStar[i])
        {
            soundStar[i] = false;
            // Played once per star, on its first active frame.
            SoundContainer.single.Play("accpower", 1f, false);
        }
        if (!trStarMesh[i].gameObject.activeSelf)
            trStarMesh[i].gameObject.SetActive(true);

        float ratio = Mathf.Min(1f, etime / STAR_CLIP_TIME);

        float ratioMove = 0.5f - Mathf.Cos(ratio * Mathf.PI) * 0.5f;
        float ratioRot = Mathf.Sin(ratio * Mathf.PI * 0.5f);

        Vector3 pos = trStarEnd[i].localPosition;
        if (ratio < 1f)
        {
            Vector3 moveVec = pos - springStar[i];
            // Steering: the velocity is pushed toward full speed pointed at the end, changing by
            // at most STAR_SPD_SPD per second.
            Vector3 newSpd = moveVec.normalized * STAR_MAX_SPD - spdStar[i];

            spdStar[i] += newSpd.normalized * STAR_SPD_SPD * Time.unscaledDeltaTime;
            springStar[i] += (spdStar[i] * Time.unscaledDeltaTime);
            trStarStart[i].localPosition = Vector3.Lerp(springStar[i], pos, ratioMove);
        }
        else
            trStarStart[i].localPosition = pos;
        trStarStart[i].localRotation = Quaternion.Lerp(rotStar[i], trStarEnd[i].localRotation, ratioRot);
        // The mesh spin runs from STAR_ROT degrees down to 0 with the same sine ease as the
        // rotation.
        trStarMesh[i].localRotation = Quaternion.AngleAxis(Mathf.Lerp(STAR_ROT, 0, ratioRot), Vector3.forward);

        if (etime > STAR_CLIP_TIME)
        {
            if (glowStar[i])
            {
                // The glow alpha drops from 0.5 to 0.25 over the second after arrival: 0.5 at
                // etime 2 s and 0.375 at 2.5 s. It reaches 0.25 at 3 s, after which the glow stops
                // updating.
                float ra = 0.5f - Mathf.Min((etime - STAR_CLIP_TIME) * 0.25f, 0.25f);
                Color color = mrGlow[i].material.GetColor("_TintColor");
                color.a = ra;
                mrGlow[i].material.SetColor("_TintColor", color);
                if (ra == 0.25f)
                    glowStar[i] = false;
            }
        }
    }

    /// <summary>
    /// Places both tapes off their visible range and stamps their start time. The second tape is
    /// shown only when there are rewards or the battle was lost.
    /// </summary>
    void _init_tape()
    {
        mrTapes[0].material.mainTextureOffset = new Vector2(-0.5f, 0f);
        mrTapes[1].material.mainTextureOffset = new Vector2(1f, 0f);
        for (int i = 0; i < 2; ++i)
        {
            timeToTape[i] = Time.unscaledTime;
            mrTapes[i].material.mainTextureScale = new Vector2(0.5f, 1f);
            mrTapes[i].gameObject.SetActive((i == 0 || reward || lose));
        }
    }

    /// <summary>
    /// Tape 0 always animates, and tape 1 only with rewards or a loss. On a loss outside VS
    /// layouts, the lose description fades in over 1 s once tape 1's lagged time reaches 0.
    /// </summary>
    void _update_tape()
    {
        _update_tape(0);
        if (reward || lose)
            _update_tape(1);
        if (lose && !both_showing)
        {
            float rt = Time.unscaledTime - timeToTape[1] - TAPE_TIME_GAP;
            if (rt < 0)
                return;
            float rxp = Mathf.Min(rt, 1f);
            cgLoseDesc.gameObject.SetActive(true);
            cgLoseDesc.alpha = rxp;
        }
    }

    /// <summary>
    /// Scrolls a tape's texture offset. Tape 0 slides from -0.5 to 0.25 over TAPE_SHOW_TIME. When
    /// hide is set it slides on toward 1 after TAPE_HIDE_TIME. Tape 1 lags by TAPE_TIME_GAP and
    /// uses 0.5 minus the offset, so it runs from 1 to 0.25 as a mirror of tape 0.
    /// </summary>
    void _update_tape(int i)
    {
        float rt = Time.unscaledTime - timeToTape[i];
        if (i > 0)
            rt -= TAPE_TIME_GAP;
        if (rt < 0)
        {
            PageMgr.RemoveTop();
            Destroy(transform.parent.gameObject);
            return;
        }

        float rxp = 0.25f;
        if (rt < TAPE_SHOW_TIME)
            rxp = (rt / TAPE_SHOW_TIME) * 0.75f - 0.5f;
        else if (hide && rt > TAPE_HIDE_TIME)
            rxp = ((rt - TAPE_HIDE_TIME) / TAPE_SHOW_TIME) * 0.75f + 0.25f;
        if (i > 0)
            rxp = 0.5f - rxp;
        mrTapes[i].material.mainTextureOffset = new Vector2(rxp, 0f);
    }

    /// <summary>
    /// Does nothing without a clear time. Otherwise it hides the counter and schedules it for
    /// CLEAR_SHOW_TIME seconds ahead, and moves and scales tape 0 to sit behind it.
    /// </summary>
    void _init_time()
    {
        if (sec == 0)
            return;
        if (txtTime == null)
        {
            GameDebug.LogWarning("PageBattleTitle has no TimeUI");
            return;
        }
        txtTime.gameObject.SetActive(false);
        txtTime.text = "0:00";
        cgTime.alpha = 0f;
        timeToClearTime = Time.unscaledTime + CLEAR_SHOW_TIME;
        mrTapes[0].transform.localPosition = new Vector3(0, 25f, 130f);
        mrTapes[0].transform.localScale = new Vector3(1.9f, 2f, 0.7f);
    }

    /// <summary>
    /// Fades the counter in over CLEAR_FADING_TIME and counts from 0 up to sec over
    /// CLEAR_COUNT_TIME. For sec 95, halfway through gives 47.5, rounded to 48 and shown as "0:48";
    /// the final value shows "1:35".
    /// </summary>
    void _update_time()
    {
        if (timeToClearTime == 0)
            return;

        float rt = Time.unscaledTime - timeToClearTime;
        if (rt < 0)
            return;

        float ra = 1f;
        if (rt < CLEAR_FADING_TIME)
            ra = Mathf.Min(1f, rt / CLEAR_FADING_TIME);
        if (cgTime.alpha != ra)
            cgTime.alpha = ra;
        if (!txtTime.gameObject.activeSelf)
            txtTime.gameObject.SetActive(true);

        float rxc = Mathf.Clamp(rt / CLEAR_COUNT_TIME, 0f, 1f);
        int nsec = Mathf.RoundToInt(sec * rxc);

        // A tick sound every CLEAR_SOUND_GAP seconds while counting; subtracting the gap keeps the
        // leftover time, so ticks do not drift.
        if (rxc < 1f)
        {
            timeToSoundGap += Time.unscaledDeltaTime;
            if (timeToSoundGap > CLEAR_SOUND_GAP)
            {
                SoundContainer.single.Play("countfast", 1.2f, false);
                timeToSoundGap -= CLEAR_SOUND_GAP;
            }
        }

        int min = nsec / 60;
        int sec2 = nsec % 60;
        string str = min.ToString() + ":" + sec2.ToString("00");
        if (txtTime.text != str)
            txtTime.text = str;
    }

    void _init_word()
    {
    }

    void _update_word()
    {
    }

    /// <summary>
    /// Moves a word along an arc and turns it as it shows or hides. For origin x 50, sr is -1 and
    /// er is 1 radian, so z goes from about 23 to about -23 as rate goes from 0 to 1.
    /// </summary>
    void _update_word(float elapsed_word, Transform tr, float origin_pos_x, float rate)
    {
        float rt = Time.unscaledTime - elapsed_word;
        if (rt < 0)
            return;

        Vector3 pos = tr.localPosition;
        float sr = origin_pos_x * -X_TO_RADIAN_S;
        float er = origin_pos_x * X_TO_RADIAN_E;

        float or = sr * (1f - rate) + er * rate;

        float ox = (Mathf.Cos(sr) - 1f) * -RADIUS;
        float ox2 = (Mathf.Cos(er) - 1f) * RADIUS;

        pos.z = ox * (1f - rate) + ox2 * rate;
        tr.localPosition = pos;

        float ro, ro2;
        // Hiding mirrors showing: after HIDE_WORD_TIME the word turns back over SHOW_WORD_TIME and
        // is deactivated once ro reaches 0.
        if (hide && rt > HIDE_WORD_TIME)
        {
            ro = Mathf.Clamp((HIDE_WORD_TIME + SHOW_WORD_TIME - rt) / SHOW_WORD_TIME, 0f, 1f);
            ro2 = 1f - Mathf.Cos(ro * Mathf.PI * 0.5f);
            if (ro <= 0f)
                tr.gameObject.SetActive(false);
        }
        else
        {
            ro = Mathf.Clamp(rt / SHOW_WORD_TIME, 0f, 1f);
            ro2 = Mathf.Sin(ro * Mathf.PI * 0.5f);
            tr.gameObject.SetActive(true);
        }
        // The yaw is 60 degrees plus up to 120 more as it shows, plus the arc angle converted from
        // radians.
        Quaternion rot = Quaternion.AngleAxis(60f + (120f * ro2) + (or * 57.29578f), Vector3.up);

        tr.localRotation = rot;
        // Flash: rc rises from 0 to 1 between 0.4 and 0.8 s and falls back by 1.2 s; the tint
        // reaches at most halfway to white.
        float rc = 0f;
        if (rt < (SHOW_WORD_TIME * 2))
        {
            rc = Mathf.Clamp((rt - SHOW_WORD_TIME) / SHOW_WORD_TIME, 0f, 1f);
        }
        else if (rt < (SHOW_WORD_TIME * 3))
        {
            rc = Mathf.Clamp(((SHOW_WORD_TIME * 3) - rt) / SHOW_WORD_TIME, 0f, 1f);
        }
        tr.GetComponent<Renderer>().material.SetColor("_Color", Color.Lerp(ORIGIN_MAIN_COL, Color.white, rc * 0.5f));
    }

    void _update_deco()
    {
    }

    /// <summary>
    /// Runs cmd through PageMgr after delay seconds, counted on Time.timeSinceLevelLoad rather than
    /// the unscaled clock the animations use.
    /// </summary>
    void DelayBack(float delay, string cmd)
    {
        StartCoroutine(_DelayBack(delay, cmd));
    }

    IEnumerator _DelayBack(float delay, string cmd)
    {
        float old = Time.timeSinceLevelLoad;
        while (Time.timeSinceLevelLoad < old + delay)
            yield return null;
        // The command is skipped if PageMgr is gone by then.
        if (PageMgr.obj)
            PageMgr.obj.ExcuteCommand(cmd);
    }

    /// <summary>
    /// Waits delay seconds, then prepares the screen. It notes whether rewards exist, resets stars
    /// and the counter, and destroys children of trReward whose names start with "Reward". It shows
    /// the shadow only if a button was added, and publishes the reward total.
    /// </summary>
    IEnumerator _StartTitle(float delay)
    {
        float old = Time.timeSinceLevelLoad;
        while (Time.timeSinceLevelLoad < old + delay)
            yield return null;
        reward = listRwdID.Count > 0;
        _init_star();
        _init_time();
        listRwdAcc.Clear();
        foreach (Transform child in trReward)
        {
            if (child.name.StartsWith("Reward"))
                Destroy(child.gameObject);
        }
        fadeShadow = enableBtn || enableBtnEx || enableBtnEx2;
        shadowRenderer.gameObject.SetActive(fadeShadow);
        RewardElt.totalReward = listRwdID.Count;
        // Gameplay UI is hidden only when this page will offer a button.
        if (enableBtn || enableBtnEx || enableBtnEx2)
        {
            if (PagePlay.obj)
                PagePlay.obj.HideUI();
        }
        // Update treats 0 as not started, so setting this is what starts the screen. Delay is
        // added again here: with delay 0.2 the clock starts another 0.2 s after the wait ends.
        timeToStart = Time.unscaledTime + delay;
    }

    void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// Idles until _StartTitle has set timeToStart, then runs the stars, counter and shadow every
    /// frame.
    /// </summary>
    void Update()
    {
        if (timeToStart == 0)
            return;
        _update_star();
        _update_time();

        float rt = Time.unscaledTime - timeToStart;
        // The shadow alpha rises to 0.25 over the first 0.5 s and then stops updating.
        if(fadeShadow)
        {
            fadeShadow = true;
            float ra = Mathf.Min(rt, 0.5f);
            shadowRenderer.material.SetColor("_TintColor", new Color(0, 0, 0, ra * 0.5f));
            if (ra == 0.5f)
                fadeShadow = false;
        }
        {
            // Fires the next arena round once the timer armed in SetArenaReward passes its check;
            // clearing autoNext keeps it from firing twice.
            if (autoNext == true && RemainTime.Check(RemainTime.EType.eNextArenaBattle) == true)
            {
                PageMgr.obj.ExcuteCommand(">BattleTeam");
                autoNext = false;
            }

	        if (rt > REWARD_SHOW_TIME)
	        {
                // A Start or Round page set up with bShowNewbie removes itself here, since
                // ShowStart was not run for it.
                if (word == "Start" || word.Contains("Round"))
                {
                    if (bShowNewbie == true)
                    {
                        PageMgr.RemoveTop();
                        Destroy(transform.parent.gameObject);
                    }
                }
                // Reveals one queued entry at a time, once the previous element reports
                // IsOverTime. Buttons appear on the frame after the queue runs empty, without
                // waiting for the last element.
                if (listRwdID.Count > 0)
                {
                    if (listRwdAcc.Count == 0 || listRwdAcc[listRwdAcc.Count - 1].IsOverTime())
                    {
                        _StartReward(listRwdID[0]);
                        listRwdID.RemoveAt(0);
                    }
                }
                else
                {
                    if (enableBtn)
                    {
                        btnCommand[0].gameObject.SetActive(true);
                        if (doFirst)
                        {
                            // Vibrates only during auto play with the vibration option set to 1.
                            if (World.single != null && World.single.IsAuto
                                    && Info.optionInfo.Get(JOptionInfo.EOptionType.Vibration) == 1)
                                Handheld.Vibrate();

                            if (!lose)
                            {
                                if (World.single != null && World.single.appreciate_complete == true && World.single.isAdvOrElite == true)
                                    PageMgr.CheckAutoStartTalkBox(EAutoStartType.eDungeonReward, Info.curSelectedDunID.ToString());
                            }
                            doFirst = false;
                        }
                    }
                    if (enableBtnEx)
                        btnCommand[1].gameObject.SetActive(true);
                    if (enableBtnEx2)
                        btnCommand[2].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Marks the primary button to be shown and clears hide so the title stays up. An empty string
    /// keeps the existing label.
    /// </summary>
    public Button AddButton(string str = "")
    {
        enableBtn = true;
        hide = false;
        if (!String.IsNullOrEmpty(str))
            textCommand[0].text = str;
        return btnCommand[0];
    }

    protected override void Awake()
    {
        base.Awake();
        // Passes false to ShowConmonFrame as soon as the page wakes.
        ShowConmonFrame(false);
    }

    public Button AddButtonEx(string str = "")
    {
        enableBtnEx = true;
        hide = false;
        if (!String.IsNullOrEmpty(str))
            textCommand[1].text = str;
        return btnCommand[1];
    }

    public Button AddButtonEx2(string str = "")
    {
        enableBtnEx2 = true;
        hide = false;
        if (!String.IsNullOrEmpty(str))
            textCommand[2].text = str;
        return btnCommand[2];
    }

    bool enableBtn = false;
    bool enableBtnEx = false;
    bool enableBtnEx2 = false;

    /// <summary>
    /// Set by the VS layouts: rewards start without waiting on each other and the lose description
    /// is suppressed.
    /// </summary>
    bool both_showing = false;
    /// <summary>
    /// Copied from Setup's bShowNewbie argument; Update uses it to remove a Start or Round page by
    /// itself.
    /// </summary>
    bool bShowNewbie = false;

    /// <summary>
    /// When true, the tape and word animations play their hide phase. Setup and SetWord set it;
    /// adding a button or stars clears it.
    /// </summary>
    bool hide = false;
    bool fadeShadow = true;
    bool reward = false;
    bool lose = false;

    /// <summary>
    /// Title keyword given to Setup: "Start", "Victory", "Lose" or a text containing "Round".
    /// </summary>
    string word = string.Empty;
    string add_word = string.Empty;
    float add_word_delay = 0f;

    float timeToStart = 0f;

    int star = 0;
    /// <summary>
    /// Picks the background: the plain one for results and the title strip for Start or Round; the
    /// separator appears only for Round. Start without bShowNewbie and every Round run ShowStart. A
    /// Round title appends everything after the first five characters, so "Round3" gives the
    /// localized prefix plus "3".
    /// </summary>
    public void Setup(string str, bool bShowNewbie = false)
    {
        this.bShowNewbie = bShowNewbie;

        trBg.gameObject.SetActive(str != "Start" && !str.Contains("Round"));
        trTitleBg.gameObject.SetActive(str == "Start" || str.Contains("Round"));

        trSeparator.gameObject.SetActive(str != "Start" && str.Contains("Round"));        
        string title = string.Empty;
        if (str == "Start")
        {
            if (bShowNewbie == false)
            {
                StartCoroutine(ShowStart(0));
            }
        }
        else if (str == "Victory")
        {            
            title = STR.Get("UI21393");
        }
        else if (str == "Lose")
        {
            title = STR.Get("UI21394");
        }
        else if (str.Contains("Round"))
        {
            title = STR.Get("UI21395") + str.Substring(5);
            StartCoroutine(ShowStart(1, title));
        }
        word = str;
        txtTitle.text = title;

        hide = true;
        lose = str == "Lose";
    }

    /// <summary>
    /// Caps the count at 3. With exactly 2 stars, end 0 moves 60% of the way toward end 1 and end 1
    /// becomes its x mirror. For example, x -100 and 0 become -40 and 40. Any star clears hide.
    /// </summary>
    public void SetupStar(int num_star)
    {
        star = Mathf.Min(3, num_star);
        {
            if (star == 2)
            {
                trStarEnd[0].localPosition = (trStarEnd[0].localPosition * 0.4f) + (trStarEnd[1].localPosition * 0.6f);
                Vector3 vPos = trStarEnd[0].localPosition;
                vPos.x = -vPos.x;
                trStarEnd[1].localPosition = vPos;
            }
        }

        if (star > 0)
            hide = false;
    }

    public void SetupTime(int secClearTime)
    {
        sec = secClearTime;
    }

    /// <summary>
    /// Stores the added word and its delay and sets hide.
    /// </summary>
    public void SetWord(string str, float delay = 0f)
    {
        hide = true;
        add_word = str;
        add_word_delay = delay;
    }

    /// <summary>
    /// Flags the World as showing a battle title before the delayed start begins.
    /// </summary>
    public void StartTitle(float delay = 0f)
    {
        if (World.single != null)                
            World.single.show_battle_title = true;
        StartCoroutine(_StartTitle(delay));
    }

    /// <summary>
    /// Destroys every sibling under the parent, this page's own object included, and clears the
    /// static obj only if it still points here.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        foreach (Transform child in transform.parent)
        {
            Destroy(child.gameObject);
        }
        if (obj == this)
        {
            Destroy(obj);
            obj = null;
        }
    }
    /// <summary>
    /// Slides the title strip in from x -1065 over 0.3 s, then pops in either the start graphic
    /// (index 0) or the round text (index 1) from scale 3 to 1 over 0.1 s. After holding 1 s, it
    /// slides the strip out to x 1065, removes the top page and invokes ShowTitleFinishCallBack.
    /// </summary>
    public System.Collections.IEnumerator ShowStart(int index, string str = "")
    {
        trTitleBg.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1065, 50);
        trTitleBg.gameObject.SetActive(true);
        TweenUIPosition tw_upos = trTitleBg.gameObject.AddComponent<TweenUIPosition>();
        tw_upos.Add(new TweenPoint(0, 50, 0.3f));
        tw_upos.algType = TweenUI.Alg.Faster;
        tw_upos.BeginTween();
        yield return new WaitForSeconds(0.6f);
        Transform trStart = null;
        if (index == 0)
        {
            trStart = trTitleStart;
        }
        else if(index == 1)
        {
            txtTitle.text = str;
            trStart =txtTitle.GetComponent<Transform>();
        }
        trStart.gameObject.SetActive(true);
        trStart.localScale = new Vector3(4, 4, 1);
        TweenUIScale tw_scale = trStart.gameObject.AddComponent<TweenUIScale>();
        tw_scale.scaleFrom = new Vector2(3, 3);
        tw_scale.scaleTo = Vector2.one;
        tw_scale.duration = 0.1f;
        tw_scale.algType = TweenUI.Alg.Faster;
        tw_scale.BeginTween();
        yield return new WaitForSeconds(1f);
        tw_upos = trTitleBg.gameObject.AddComponent<TweenUIPosition>();
        tw_upos.Add(new TweenPoint(1065, 50, 0.4f));
        tw_upos.algType = TweenUI.Alg.Faster;
        tw_upos.duration = 0.5f;
        tw_upos.BeginTween();
        yield return new WaitForSeconds(0.5f);
        PageMgr.RemoveTop();
        if (ShowTitleFinishCallBack != null)
            ShowTitleFinishCallBack();
        yield return null;
    }
}
