/*
 * Drives the in-battle HUD for dungeon-style battles, on top of PagePlayAtk. It shows boss damage
 * and progress, a monster-point reward gauge, animated boss and support HP bars, raid and
 * team-raid party frames, portrait swaps on tag, an animated name subtitle, tag cooldown dials,
 * ping lights and a short countdown. Callers push numbers such as HP rates, damage, points and
 * ping, and the page resizes RectTransforms on the horizontal axis or toggles child objects it
 * finds by path. The progress field is shared by the boss and monster paths, and each init resets
 * it. InitBossFrame must run before the boss refreshes and InitMonsterUI before SumPoint is set,
 * because the refreshes use what they cache. SetButtonActive decides per world type which panels
 * are visible and which command the escape button runs.
 */
using FastBuf;
using JDict;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PagePlayDungeon : PagePlayAtk
{
    #region constant values
    public static float HP_DUN_BOSS = 174f;
    /// <summary>
    /// ST_GAUGE_WIDTH is the full pixel width of the skill energy bar in RefreshSkillEnergy, and
    /// ST_TEAMHP_WIDTH is the full width of a tag hero's portrait HP fill in _update_portrait_hp.
    /// </summary>
    public static float ST_GAUGE_WIDTH = 186f;
    public static float ST_TEAMHP_WIDTH = 186f;
    public static float[] HP_GAUGE_WIDTH = new float[2] { 174f, 174f };
    /// <summary>
    /// The three raid init methods size the enemy HP frame to this value plus 90, which is 264
    /// pixels.
    /// </summary>
    public static float HP_GAUGE_BOSS = 174f;
    public static float HP_GAUGE_RAID_PARTY = 135f;
    /// <summary>
    /// ZERO and ONE are used for slot bounds and for choosing between the boss frame (0) and the
    /// support frame (1).
    /// </summary>
    private const int ZERO = 0;
    private const int ONE = 1;
    // Heroes in one group: the main hero and the two tag heroes.
    private const int MAX_GROUP_UNIT = 3;
    // magic_effects slots: the player's buffs, and the debuffs shown on the first enemy.
    private enum BUFF_ID
    {
        MY_BUFF = 0,
        MY_DEBUFF = 1,
    }
    #endregion

    #region members
    private Dictionary<byte, ChapterRewardElt> dictChapterReward = new Dictionary<byte, ChapterRewardElt>();
    /// <summary>
    /// Cached by InitBossFrame; while it is null, RefreshBossUI only stores the rate in hpRate so
    /// the frame can pick it up once it exists.
    /// </summary>
    private UIUnitHPFrame uiBossFrame = null;
    /// <summary>
    /// Completion fraction from 0 to 1, shared by both modes: 1 minus the boss HP rate in boss
    /// battles, or sumPoint / maxPoint in monster battles.
    /// </summary>
    private float progress = 0f;
    public float Progress { get { return progress; } }
    /// <summary>
    /// Totals already recorded by WriteBattleData; each call records only the difference since the
    /// previous call, then advances these.
    /// </summary>
    float lastTime = 0;
    int lastHp = 0;
    /// <summary>
    /// Total boss damage, rounded up by RefreshBossUI; WriteBattleData splits it into per-unit
    /// deltas.
    /// </summary>
    private int curDamageHp = 0;
    public int CurDamageHp { get { return curDamageHp; } }
    /// <summary>
    /// Boss HP rate waiting to be applied; it starts at 1 (full) and is applied when InitBossFrame
    /// builds the frame.
    /// </summary>
    private float hpRate = 1f;

    /// <summary>
    /// Time and damage per unit, keyed by UnitID; InitBossFrame creates a fresh dictionary, so
    /// showing the boss info again discards earlier records.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, DunEvilDamage> dictUnitDamages = null;

    // UI refference
    public Image[] imgHP = null;
    /// <summary>
    /// Index 0 is the boss bar and index 1 the support bar; the bright image is a white overlay
    /// that AnimateHP fades while HP drops.
    /// </summary>
    public Image[] imgHPBright = null;

    public UIUnitHPFrame uiEnemyHPFrame = null; // Raid

    /// <summary>
    /// Frames for the other players in a raid, filled in order by the raid init methods and matched
    /// later by netCharUID.
    /// </summary>
    public UIUnitHPFrame[] uiParty; // Raid

    /// <summary>
    /// Percentage text under each animated HP bar, with the same indexing as imgHP.
    /// </summary>
    public Text[] textHP = null;

    /// <summary>
    /// During a subtitle the shadow group fades in and the icon group gets the inverse alpha, so
    /// the two cross-fade.
    /// </summary>
    public CanvasGroup groupIcons;
    public CanvasGroup groupShadow;

    public GameObject objSubtitle = null;
    public Text textName = null;
    public Text textNick = null;
    /// <summary>
    /// Incremented by every AnimateSubtitle run; an older run that sees a different value stops, so
    /// only the newest subtitle keeps animating.
    /// </summary>
    int idSubtitle = 0;
    /// <summary>
    /// Points to the most recently enabled instance and is cleared only by that instance's
    /// OnDestroy.
    /// </summary>
    public  static PagePlayDungeon obj;

    #region getter, setter - 인게임 UI를 숨기고 보여줌

    public Button btnMenu;
    public Image[] imgPortrait;// 0번째는 항상 mainHero
    public Image[] imgPortraitEnemy;
    public Image[] imgSpecailState;//0번째는 항상 mainHero
    public Text[] textSpecailState;


    public Image imgSkillEnergy = null;
    public Image[] imgStars = null;
    public GameObject objAuto;
    public GameObject objGetGold;
    public GameObject objGetItem;
    public GameObject objResultStar;
    public CanvasGroup portraitTag;
    public Text textSkillEnergy = null;
    public ToggleAuto tggAuto = null;
    public Text txtGoldAmount;
    public Text txtItemAmount;
    public Text txtResultStar;
    public GameObject UnitHps;
    /// <summary>
    /// Found in Awake and started hidden; OnClickRivalBtn flips it.
    /// </summary>
    GameObject BtnRivalBoard;

    public GameObject objBoss;
    public GameObject objMonster;
    public Text txtDamage;

    /// <summary>
    /// Full width of the progress gauge, read from its layout before InitMonsterUI shrinks the
    /// gauge to zero.
    /// </summary>
    private float maxProgGauge = 0f;
    private Image imgProgGauge = null;
    public Text txtPointAmount;
    int sumPoint = 0;
    /// <summary>
    /// Setting this redraws the monster gauge right away, so InitMonsterUI must have cached the
    /// gauge image and thresholds first.
    /// </summary>
    public int SumPoint
    {
        get { return sumPoint; }
        set {
            sumPoint = value;
            RefreshMonsterUI();
        }
    }

    public GameObject AutoBattleNum;
    public GameObject PingImageGTran;
    public GameObject PingImageYTran;
    public GameObject PingImageRTran;

    /// <summary>
    /// Number of reward thresholds; the points array must have exactly this many, with the last one
    /// treated as the maximum.
    /// </summary>
    private readonly int len = 4;
    /// <summary>
    /// Per-reward glow objects (Eff1 and Eff0), cached so RefreshMonsterUI can turn them on without
    /// a path lookup.
    /// </summary>
    private Transform[] imgEffects = new Transform[4];
    private Transform[] img0Effects = new Transform[4];
    /// <summary>
    /// Stays -1 until InitMonsterUI reads the last threshold.
    /// </summary>
    int maxPoint = -1;
    private float[] points;
    #endregion
    #endregion


    //BossFrame 먼저 만든 후에 다른 UI보다 나중에 초기화
    public void InitBossFrame()
    {
        // Resets the counters so per-battle damage and WriteBattleData deltas start from zero.
        dictUnitDamages = new Dictionary<int, DunEvilDamage>();
        lastTime = 0;
        lastHp = 0;
        curDamageHp = 0;
        progress = 0;
        uiBossFrame = objBoss.transform.Find("FrameBoss").GetComponent<UIUnitHPFrame>();
        if (null != uiBossFrame)
        {
            // The boss comes from the selected dungeon's MonGroup; if that config is missing, -1
            // is passed on.
            var config = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
            int monid = config != null ? config.MonGroup : -1;

              Unit_config info = ConfigMgrHelper.GetBossMonInfo((short)monid);
            if (info != null)
            {
                // Applies hpRate, which may hold a rate that RefreshBossUI received before this
                // frame existed.
                uiBossFrame.SetRBoss(info.UnitID);
                uiBossFrame.SetHPRate(hpRate, EPotEff.None);
            }
        }
        txtDamage.text = "0";
    }

    public void RefreshBossUI(float rate, float damage)
    {
        if (null != uiBossFrame)
        {
            // For example, rate 0.25 gives progress 0.75.
            progress = 1 - rate;
            uiBossFrame.SetHPRate(rate, EPotEff.None);
            // Rounded up, so 1234.2 damage shows as 1235.
            curDamageHp = Mathf.CeilToInt(damage);
            txtDamage.text = curDamageHp.ToString();
        }
        else
            hpRate = rate;
    }


    #region Monster Item

    //MonsterItem 먼저 만든 후에 다른 UI보다 나중에 초기화
    public void InitMonsterUI()
    {
        progress = 0f;
        // Gauge width is captured first, then the gauge is collapsed to zero so progress can grow
        // it back.
        imgProgGauge = objMonster.transform.Find("FrameGauge/Gauge").GetComponent<Image>();
        maxProgGauge = imgProgGauge.rectTransform.rect.width;

        imgProgGauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0);
        txtPointAmount.text = "0";

       points = DataActiveDup.Obj.GetPointsByDupId();

        // A wrong length is only logged; the loop below still indexes all len entries.
        if (points.Length != len)
        {
            GameDebug.LogError("Check point length!");
        }
        // The last threshold sets the scale; the int cast drops any fraction.
        maxPoint  = (int)points[len-1];
        for (int i = 0; i < len; i++)
        {
             // Places each reward marker in proportion to its threshold: with a 400-pixel gauge
             // and points {10, 20, 30, 40}, marker 0 sits at x = 100 and marker 3 at 400.
             float  x = maxProgGauge * points[i] / maxPoint;

            objMonster.transform.Find("FrameGauge/Reward" + i).GetComponent<RectTransform>()
                .anchoredPosition = new Vector2(x, 0);
            imgEffects[i] = objMonster.transform.Find("FrameGauge/Reward" + i + "/Eff1");
            img0Effects[i] = objMonster.transform.Find("FrameGauge/Reward" + i + "/Eff0");




            objMonster.transform.Find("FrameGauge/Reward" + i + "/Text")
            .GetComponent<Text>().text = points[i].ToString();

            // Registers a tooltip on each reward box, indexed by reward position.
            TooltipCreator.Add(PartyType.BattleMonster, i, objMonster.transform.Find("FrameGauge/Reward" + i + "/BoxImage"));

        }
    }

    void RefreshMonsterUI()
    {
        txtPointAmount.text = sumPoint.ToString();
        // For example, sumPoint 25 with maxPoint 40 gives 0.625, so a 400-pixel gauge is drawn 250
        // wide.
        progress = (float)sumPoint / (float)maxPoint;
        imgProgGauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, maxProgGauge * progress);
        // Lights rewards in order and stops at the first one not reached, which assumes the
        // thresholds ascend; rewards already lit are never switched off here.
        for (int i = 0; i < len; i++)
        {
            if (sumPoint >= points[i])
            {

                imgEffects[i].gameObject.SetActive(true);
                img0Effects[i].gameObject.SetActive(true);
                // Sprite index 1 on the background and box marks a reward as reached.
                objMonster.transform.Find("FrameGauge/Reward" + i + "/bg")
                    .GetComponent<UUISpriteSelector>().SetIndex(1);

                objMonster.transform.Find("FrameGauge/Reward" + i + "/BoxImage")
                   .GetComponent<UUISpriteSelector>().SetIndex(1);


            }
            else
                break;
        }
    }

    #endregion

    public void WriteBattleData()
    {
        // Damage records are kept only when the party type is BattleBoss.
        if (World.partyType == PartyType.BattleBoss )
        { // 보스가 맞는지 확인하는 조건 
            // The unit that slot 0 of magic_effects follows is the one credited; ChangePortrait
            // calls this before moving slot 0 to the new main hero, so the elapsed time and damage
            // go to the unit active until then.
            if (null != magic_effects[0].owner) // 확인
            {
                int idMon = magic_effects[0].owner.info.UnitID;
                static_var_config config = ConfigMgr.getInstance().GetFirstKey<static_var_config>();
                
                short limTime = (short)config.LimitTime_BattleBoss;

                // With limit 180, useTime 150 and nothing recorded yet, 30 is recorded; lastTime
                // then becomes 30, so a later call at useTime 100 records 50. The short cast
                // truncates.
                short spentTime = (short)(limTime - useTime - lastTime); // 사용시간
                // Only the damage added since the previous call is credited to this unit.
                int useHP = curDamageHp - lastHp; // 사용HP

                //// container
                if (dictUnitDamages.ContainsKey(idMon))
                {
                    // update
                    dictUnitDamages[idMon].time += spentTime;
                    // A unit that was active more than once accumulates both its time and its
                    // damage.
                    dictUnitDamages[idMon].damageHp += useHP;
                }
                else
                {
                    // insert
                    DunEvilDamage uMonSet = new DunEvilDamage();
                    uMonSet.time = spentTime;
                    uMonSet.damageHp = useHP;
                    dictUnitDamages.Add(idMon, uMonSet);
                }

                // Advances the baselines so the same span is never counted twice.
                lastTime += spentTime;
                lastHp += useHP;
            }
        }
    }

    // Common boss UI update
    public void initCommonBossUI_After_All_AddUnits()
    {
        RectTransform tr_rect = (RectTransform)objTime.transform;
        tr_rect = (RectTransform)uiEnemyHPFrame.transform;
        // The frame is widened to HP_GAUGE_BOSS + 90 before the boss is assigned.
        tr_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PagePlayDungeon.HP_GAUGE_BOSS + 90f);

        if (uiEnemyHPFrame != null)
        {
            // The guild boss ID comes from the guild dungeon award config; without that config the
            // frame keeps its previous boss.
            FastBuf.GuildDunAward_config guildDunAwardConfig = Info.GetGuildDunAwardConfig();
            if (guildDunAwardConfig != null)
            {
                uiEnemyHPFrame.SetRaidBoss((short)guildDunAwardConfig.GuildBossID);
            }

            // Starts the bar at the guild boss's stored HP, for example 3000 / 12000 = 0.25.
            float fDamageCurHPRate = (float)(Info.jGuildDunInfo.CurHP) / (float)(Info.jGuildDunInfo.MaxHP);
            // A rate of zero or below is logged and the frame is left unchanged.
            if (fDamageCurHPRate <= 0f)
            {
                GameDebug.LogError("Guild Boss Invalid HP!");
            }
            else
            {
                uiEnemyHPFrame.SetHPRate(fDamageCurHPRate, EPotEff.None);
            }
        }

        // imgPortraitEnemy
        imgPortraitEnemy[1].transform.parent.gameObject.SetActive(false);
        imgPortraitEnemy[2].transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Change Hp
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="friendly"></param>
    public override void PortraitHpChange(int idx, bool friendly, bool isHeal)
    {
        // Base handling runs first; the checks below apply only to this page's three portrait
        // slots.
        base.PortraitHpChange(idx, friendly, isHeal);

        if (idx < ZERO || idx >= MAX_GROUP_UNIT)
        {
            return;
        }

        Image[] imgPortraits = (friendly == true) ? imgPortrait : imgPortraitEnemy;
        // Hidden slots get neither the effect nor an HP update.
        if (imgPortraits[idx].transform.parent.gameObject.activeSelf == false)
        {
            return;
        }

        if (idx > imgPortraits.Length - 1)
        {
            GameDebug.LogError("Out of Portrait idx = " + idx + ", " + imgPortraits.Length + ", " + friendly);
            return;
        }

        Transform pos = imgPortraits[idx].transform.parent;
        if (pos == null)
        {
            return;
        }

        // The effect plays for any valid slot, but _update_portrait_hp ignores slot 0, so only tag
        // slots get their HP bar redrawn.
        AddPortraitEff(pos, idx, friendly, isHeal);
        _update_portrait_hp(idx, friendly);
    }

    #region Boss Frame (for PVPBoss, RaidBoss)
    //0 is Boss, 1 is Support

    /// <summary>
    /// <para>Boss의 체력바 관련 함수</para>  
    /// </summary>
    /// <param name="rate"></param>
    /// <param name="main_frame">main is boss, sub is support</param>
    public void SetHPRate(float rate, bool main_frame = true)
    {
        // main_frame selects index 0 (boss); otherwise index 1 (support).
        int index = (main_frame) ? ZERO : ONE; // boss is zero, support is one

        // The animation starts from the width currently drawn, not from the last target: 93.5 of
        // 187 pixels gives 0.5.
        rateHPToStart[index] = imgHP[index].rectTransform.sizeDelta.x / hpGaugeWidth[index];
        rateHPToTarget[index] = rate;
        // Unscaled time keeps the drop easing going even when the time scale changes.
        timeHPDropToStart[index] = Time.unscaledTime;

        // Only one coroutine runs per bar; a running one reads the new start and target values on
        // its next frame.
        if (!animatingHP[index])
        {
            StartCoroutine(AnimateHP(index));
        }

        if (rate == 0f)
        {
            StopCoroutine(AnimateHP(index));
            // At zero the white drop overlay is switched off.
            imgHPBright[index].enabled = false;
        }

        // The main frame greys the hero portrait at slot 0, the support frame greys the enemy
        // portrait at slot 0; a new grey material is created on each call at zero.
        Image imgRaidPortrait = (main_frame == true) ? imgPortrait[ZERO] : imgPortraitEnemy[ZERO];
        imgRaidPortrait.material = ((rate > 0f) ? null : new Material(Bundle.single.UiGreyShader));

        // Rounded up, so 0.421 shows as 43%.
        textHP[index].text = Mathf.Ceil(rate * 100f) + "%";
    }

    private void _update_portrait_hp(int idx, bool friendly)
    {
        // Only slots 1 and 2, the tag heroes, are handled here; slot 0 is drawn elsewhere.
        if (idx <= ZERO || idx >= MAX_GROUP_UNIT)
        {
            return;
        }
        Transform trParent = (friendly == true) ? imgPortrait[idx].transform.parent : imgPortraitEnemy[idx].transform.parent;
        if (trParent.gameObject.activeSelf == false)
        {
            return;
        }

        float rate = ZERO;
        if (friendly == true)
        {
            // Heroes are indexed without a length check, while enemies are checked; a missing
            // enemy leaves the rate at 0, which greys the portrait.
            rate = World.single.heroes[idx].GetCurHPRate();
        }
        else
        {
            if (World.single.enemies != null && World.single.enemies.Length > idx)
            {
                rate = World.single.enemies[idx].GetCurHPRate();
            }
        }

        Image imgPortraits = (friendly == true) ? imgPortrait[idx] : imgPortraitEnemy[idx];
        if (null != imgPortraits)
        {
            // Grey at zero HP, normal material otherwise.
            imgPortraits.material = rate > ZERO ? null : new Material(Bundle.single.UiGreyShader);
        }

        Image imgHP = Any.CHILD<Image>(trParent, "HPFrame/Fill");
        if (imgHP)
        {
            // For example, a rate of 0.5 gives a 93-pixel fill out of 186.
            imgHP.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rate * ST_TEAMHP_WIDTH);
        }
        else
        {
            GameDebug.Log("<color=#ff0000>cannot found!</color" + idx + " " + friendly);
        }

        // Hp 위치가 캐릭터 형태에 따라 바뀜
        Text textHP = Any.CHILD<Text>(trParent, "ImageHP/TextHP");
        if (textHP)
        {
            textHP.text = Mathf.Ceil(rate * 100f) + "%";
        }
        else
        {
            // Falls back to a TextHP child directly under the slot when the ImageHP layout is
            // absent.
            textHP = Any.CHILD<Text>(trParent, "TextHP");
            if (textHP)
            {
                textHP.text = Mathf.Ceil(rate * 100f) + "%";
            }
        }
    }

    /// <summary>
    /// Full widths used by AnimateHP: 187 for the boss bar and 174 for the support bar, separate
    /// from the static HP_GAUGE_WIDTH.
    /// </summary>
    float[] hpGaugeWidth = new float[] { 187f, 174f };
    bool[] animatingHP = new bool[2];
    float[] rateHPToStart = new float[2];
    float[] rateHPToTarget = new float[2];
    float[] timeHPDropToStart = new float[2];
    /// <summary>
    /// Rises move linearly at 0.5 of the bar per scaled second, so going from 0.2 to 0.8 takes 1.2
    /// s. Drops ease over one third of a second of unscaled time while the bright overlay fades
    /// out. The loop ends when the target is reached, and on the same frame if start equals target.
    /// </summary>
    IEnumerator AnimateHP(int idx)
    {
        animatingHP[idx] = true;

        while (true)
        {
            if (rateHPToStart[idx] < rateHPToTarget[idx])
            {
                // 높을 때
                float rateHP = imgHP[idx].rectTransform.sizeDelta.x / hpGaugeWidth[idx];
                // MoveTowards never overshoots, so the exact equality check below does end the
                // rise.
                rateHP = Mathf.MoveTowards(rateHP, rateHPToTarget[idx], Time.deltaTime * 0.5f);
                imgHP[idx].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rateHP * hpGaugeWidth[idx]);
                imgHPBright[idx].enabled = false;
                if (rateHP == rateHPToTarget[idx])
                {
                    break;
                }
            }
            else if (rateHPToStart[idx] > rateHPToTarget[idx])
            {
                // 낮을 때
                float sec = Time.unscaledTime - timeHPDropToStart[idx];
                // mv runs from 0 to 1 over 1/3 s; rate equals sin(mv·π/2), so the drop is fast at
                // first and slows near the target.
                float mv = Mathf.Clamp(sec * 3f, 0f, 1f);

                float rate = Mathf.Cos(Mathf.PI * (mv - 1f) * 0.5f);
                float rate2 = 1f - rate;

                // Blends from start to target; for start 0.8, target 0.2 and mv 0.5, rate ≈ 0.707
                // and the bar shows about 0.376.
                float rateHP = rateHPToStart[idx] * rate2 + rateHPToTarget[idx] * rate;
                imgHP[idx].rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rateHP * hpGaugeWidth[idx]);
                imgHPBright[idx].enabled = true;
                // The overlay's alpha is 1 − rate, so it is fully visible at the start of a drop
                // and gone at the end.
                imgHPBright[idx].color = new Color(1f, 1f, 1f, rate2);
                if (mv >= 1f)
                {
                    break;
                }
            }
            else
            {
                break;
            }
            yield return null;
        }
        // Cleared so the next SetHPRate starts a new coroutine.
        animatingHP[idx] = false;

    }
    #endregion

    #region Raid (RaidBossFrame)
    public void EscapeRaid()
    {
        // A confirm box; Yes runs the back_scene command and No closes without a command.
        PageMsgBox msgBoxObj = PageMgr.AddMsgBox();
        msgBoxObj.SetTitle(STR.Get("UI0000"));
        msgBoxObj.SetText(STR.Get("UI0002"));
        msgBoxObj.SetBtnYes(STR.Get("UI0004"), "back_scene");
        msgBoxObj.SetBtnNo(STR.Get("UI0005"), null);
        msgBoxObj.stop_battle = false;
    }

    public void initRaidUI_After_All_AddUnits()
    {
        RectTransform tr_rect = (RectTransform)objTime.transform;
        tr_rect = (RectTransform)uiEnemyHPFrame.transform;
        // Same widening as the guild boss setup.
        tr_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PagePlayDungeon.HP_GAUGE_BOSS + 90f);

        if (uiEnemyHPFrame != null)
        {
            // The raid boss ID comes from the config of PageRaid.playRaidID, and the bar starts
            // full.
            Raid_config dungeon_config = ConfigMgr.getInstance().getByEntry<Raid_config>(PageRaid.playRaidID);
            if (dungeon_config != null)
            {
                uiEnemyHPFrame.SetRaidBoss((short)dungeon_config.RaidBossID);
            }
            uiEnemyHPFrame.SetHPRate(1f, EPotEff.None);
        }

        // imgPortraitEnemy
        imgPortraitEnemy[1].transform.parent.gameObject.SetActive(false);
        imgPortraitEnemy[2].transform.parent.gameObject.SetActive(false);

        // The first two party frames are shown even if fewer other players fill them.
        uiParty[0].gameObject.SetActive(true);
        uiParty[1].gameObject.SetActive(true);

        int idx = ZERO;
        // Frames are filled in order, skipping users without units and the local account; once
        // every frame is used, the remaining users are passed over.
        for (int n = ZERO;n < Info.raidUsers.Count;n++)
        {
            if (idx >= uiParty.Length)
            {
                continue;
            }
            if (Info.raidUsers[n].m_listUnitList.Count <= ZERO)
            {
                continue;
            }
            if (Info.isMyAccount(Info.raidUsers[n]))
            {
                continue;
            }

			uiParty[idx].frametype = EHPFrame.RaidParty;
            uiParty[idx].SetUser(Info.raidUsers[n].m_sAccountLv, Info.raidUsers[n].m_strNick);
            // Each frame shows the user's first listed unit.
            uiParty[idx].SetUnit(Info.raidUsers[n].m_listUnitList[0], Info.raidUsers[n].m_nAccountUID);
            // Hides the Out marker, which RaidLeaveUser shows when that user leaves.
            Image imgOut = Any.CHILD<Image>(uiParty[idx].transform, "Out");
            if (imgOut)
            {
                imgOut.gameObject.SetActive(false);
            }

            idx++;
        }
    }

    public void RaidLeaveUser(JClass.JBossUserInfo userLeave)
    {
        for (int i = ZERO;i < uiParty.Length;i++)
        {
            if (uiParty[i] == null)
            {
                continue;
            }

            // Any frame showing one of the leaving user's characters is emptied and marked Out.
            if (userLeave.listNetCharUIDs.Contains(uiParty[i].netCharUID))
            {
                uiParty[i].SetHPRate(ZERO, EPotEff.None);
                uiParty[i].SetPortrait(-1, string.Empty);

                Image imgOut = Any.CHILD<Image>(uiParty[i].transform, "Out");
                if (imgOut)
                {
                    imgOut.gameObject.SetActive(true);
                }
            }
        }
    }

    public void SetRaidHPRate(string strNetCharUID, float fHPRate, EPotEff effType)
    {
        // A UID that matches the raid boss updates the boss frame, and the effect type is not
        // passed on for the boss.
        if (World.single != null && strNetCharUID.Equals(World.single.raidBoss.GetNetCharUID()))
        {
            if (uiEnemyHPFrame != null)
            {
                uiEnemyHPFrame.SetHPRate(fHPRate, EPotEff.None);
            }
        }
        else
        {
            // Otherwise the first party frame with a matching, non-empty UID gets both the rate
            // and the effect.
            foreach (UIUnitHPFrame uiUnitFrame in uiParty)
            {
                if (!string.IsNullOrEmpty(uiUnitFrame.netCharUID) && uiUnitFrame.netCharUID.Equals(strNetCharUID))
                {
                    uiUnitFrame.SetHPRate(fHPRate, effType);
                    break;
                }
            }
        }
    }

    public void TagPartyUI(string strTagOutNetUID, string strTaginNetUID, short tagInUnitID)
    {
        // Replaces the tagged-out unit in place, so later SetRaidHPRate calls with the tagged-in
        // UID find this frame.
        foreach (UIUnitHPFrame uiUnitFrame in uiParty)
        {
            if (!string.IsNullOrEmpty(uiUnitFrame.netCharUID) && uiUnitFrame.netCharUID.Equals(strTagOutNetUID))
            {
                uiUnitFrame.SetPortrait(tagInUnitID, strTaginNetUID);
            }
        }
    }
    #endregion


    #region Subtitle
    public void StartSubtitle(Unit_config info, float rest_time = -1f)
    {
        // For units, the Prefixes string is shown as the nick line.
        StartSubtitle(STR.Get(info.Prefixes), STR.Get(info.Name), rest_time);
    }

    public void StartSubtitle(Monster_config info, float rest_time = -1f)
    {
        StartSubtitle(STR.Get(info.Nick), STR.Get(info.Name), rest_time);
    }

    public void StartSubtitle(string nick, string name, float rest_time = -1f)
    {
        textNick.text = nick;
        textName.text = name;

        // -1 stands for the default wait of SUB_REST_TIME (0.4 s).
        if (rest_time == -1f)
            rest_time = SUB_REST_TIME;

        // Starting a new subtitle bumps idSubtitle, so an earlier run stops after its next frame.
        StartCoroutine(AnimateSubtitle(rest_time));
    }

    public override void UpdateFocus()
    {
        base.UpdateFocus();
    }

    /// <summary>
    /// SUB_OUT is how far, in pixels, each text slides in and out; SUB_HUIK_TIME is how long that
    /// slide takes.
    /// </summary>
    static float SUB_OUT = 1000f;
    static float SUB_FLOW_TIME = 2.5f;  // 중간에 화면에 있는 시간
    static float SUB_GAP = 0.2f;
    /// <summary>
    /// One subtitle lasts 2.7 s: the name line starts SUB_GAP after the nick and both flow for
    /// SUB_FLOW_TIME.
    /// </summary>
    static float SUB_TOTAL_TIME = SUB_GAP + SUB_FLOW_TIME;
    static float SUB_REST_TIME = 0.4f;  //이미지 뜨기전의 대기시간
    /// <summary>
    /// Drift across a line's life: the nick moves between −100 and +100, and the name, with the
    /// negative value, moves the other way.
    /// </summary>
    static float SUB_NICK_FLOW = 100f;
    static float SUB_NAME_FLOW = -150f;
    static float SUB_ALPHA_TIME = 0.2f;
    static float SUB_HUIK_TIME = 0.3f;
    static float SUB_FADE_OUT = 0.4f;

    /// <summary>
    /// Waits in unscaled time, then shows two text lines that slide in, drift, and slide out on a
    /// tilting banner, cross-fading a shadow against the icons. The page UI is hidden for the
    /// duration and shown again at the end.
    /// </summary>
    IEnumerator AnimateSubtitle(float rest_time)
    {
        ++idSubtitle;
        int id = idSubtitle;

        float elapsed = 0f;
        while (elapsed < rest_time)
        {
            elapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        // Starts tilted 10°, then the loop sets the tilt from 4° toward 10°.
        objSubtitle.transform.localEulerAngles = new Vector3(0f, 0f, 10f);

        objSubtitle.SetActive(true);
        // The rest of the play UI is hidden while the subtitle shows.
        if (PagePlay.obj)
            PagePlay.obj.HideUI();

        // Both lines start transparent; their y positions are kept so only x is animated.
        Color colNick = textNick.color;
        colNick.a = 0f;
        textNick.color = colNick;

        Color colName = textName.color;
        colName.a = 0f;
        textName.color = colName;

        float yNick = textNick.rectTransform.anchoredPosition.y;
        float yName = textName.rectTransform.anchoredPosition.y;

        groupShadow.alpha = 0f;

        elapsed = 0f;
        bool soundB = true;
        // A flash sound plays at the start and once more after SUB_GAP, when the name line begins.
        ContainerSys.SoundContainer.single.Play("flash", 1.4f, true
            );
        while (elapsed < SUB_TOTAL_TIME)
        {
            elapsed += Time.unscaledDeltaTime;

            if (elapsed > SUB_GAP && soundB)
            {
                soundB = false;
                ContainerSys.SoundContainer.single.Play("flash", 1.4f, true);
            }

            if (elapsed < SUB_FLOW_TIME)
            {
                float a = Mathf.Min(1f, elapsed / SUB_FLOW_TIME);
                // Drift from −100 to +100 over 2.5 s; subtracting SUB_NICK_FLOW below shifts the
                // range to −200 to 0.
                float ofsNick = SUB_NICK_FLOW * (a * 2 - 1);

                float addOfsNick = 0;
                // In the last 0.3 s the nick eases out to +1000; in the first 0.3 s it eases in
                // from −1000. For example, at 0.15 s the offset is (sin(π/4) − 1)·1000 ≈ −293.
                if (elapsed > SUB_FLOW_TIME - SUB_HUIK_TIME)
                {
                    addOfsNick = (elapsed - SUB_FLOW_TIME + SUB_HUIK_TIME) / SUB_HUIK_TIME;
                    addOfsNick = Mathf.Sin(addOfsNick * Mathf.PI * 0.5f);
                    addOfsNick = addOfsNick * SUB_OUT;
                }
                else if ((elapsed < SUB_HUIK_TIME))
                {
                    addOfsNick = elapsed / SUB_HUIK_TIME;
                    addOfsNick = Mathf.Sin(addOfsNick * Mathf.PI * 0.5f) - 1;
                    addOfsNick = addOfsNick * SUB_OUT;
                }

                textNick.rectTransform.anchoredPosition
                    = new Vector2(ofsNick + addOfsNick - SUB_NICK_FLOW, yNick);

                float alphaNick = 1f;
                // Alpha rises as elapsed / 0.2 and, in the final 0.2 s of the flow, falls from 1
                // to 0.
                if (elapsed > SUB_FLOW_TIME - SUB_ALPHA_TIME)
                    alphaNick -= ((elapsed - SUB_FLOW_TIME + SUB_ALPHA_TIME) / (SUB_ALPHA_TIME));
                else if (elapsed < SUB_FLOW_TIME)
                    alphaNick = elapsed / SUB_ALPHA_TIME;
                colNick.a = alphaNick;
                textNick.color = colNick;
            }

            // The name runs on the same curves as the nick, delayed by SUB_GAP.
            float elapsedName = elapsed - SUB_GAP;
            if (elapsedName >= 0 && elapsedName < SUB_FLOW_TIME)
            {
                float a = Mathf.Min(1f, elapsedName / SUB_FLOW_TIME);
                float ofsName = SUB_NAME_FLOW * (a * 2 - 1);

                float addOfsName = 0;
                if (elapsedName > SUB_FLOW_TIME - SUB_HUIK_TIME)
                {
                    addOfsName = (elapsedName - SUB_FLOW_TIME + SUB_HUIK_TIME) / SUB_HUIK_TIME;
                    addOfsName = Mathf.Sin(addOfsName * Mathf.PI * 0.5f);
                    addOfsName = addOfsName * SUB_OUT;
                }
                else if ((elapsedName < SUB_HUIK_TIME))
                {
                    addOfsName = elapsedName / SUB_HUIK_TIME;
                    addOfsName = Mathf.Sin(addOfsName * Mathf.PI * 0.5f) - 1;
                    addOfsName = addOfsName * SUB_OUT;
                }

                // The slide offset is subtracted, so the name enters from +1000 and leaves toward
                // −1000, the side opposite the nick.
                textName.rectTransform.anchoredPosition
                    = new Vector2(ofsName - addOfsName - SUB_NAME_FLOW * 0.3f, yName);

                float alphaName = 1f;
                if (elapsedName > SUB_FLOW_TIME - SUB_ALPHA_TIME)
                    alphaName -= ((elapsedName - SUB_FLOW_TIME + SUB_ALPHA_TIME) / (SUB_ALPHA_TIME));
                else if (elapsedName < SUB_FLOW_TIME)
                    alphaName = elapsed / SUB_ALPHA_TIME;
                colName.a = alphaName;
                textName.color = colName;
            }

            // The shadow fades in over the first 0.3 s and out over the last 0.4 s; the icons get
            // the inverse.
            float alphaShadow = 1f;
            if (elapsed < SUB_HUIK_TIME)
                alphaShadow = elapsed / SUB_HUIK_TIME;
            else if (elapsed > SUB_TOTAL_TIME - SUB_FADE_OUT)
                alphaShadow = 1f - ((elapsed - SUB_TOTAL_TIME + SUB_FADE_OUT) / SUB_FADE_OUT);
            groupShadow.alpha = alphaShadow;
            groupIcons.alpha = 1f - alphaShadow;


            // The tilt grows linearly from 4° to 10° over the whole run.
            float rateRot = elapsed / SUB_TOTAL_TIME;
            objSubtitle.transform.localEulerAngles = new Vector3(0f, 0f, 4 + rateRot * 6);

            yield return null;

            // A newer subtitle has started: this run clears its texts and groups and stops without
            // restoring the UI, leaving that to the newer run.
            if (id != idSubtitle)
            {
                colName.a = 0f;
                colNick.a = 0f;
                textName.color = colName;
                textNick.color = colNick;
                groupShadow.alpha = 0f;
                groupIcons.alpha = 0f;
                yield break;
            }
        }

        // Restores the play UI and icons, then hides the banner.
        if (PagePlay.obj)
            PagePlay.obj.ShowUI();

        groupIcons.alpha = 1f;

        objSubtitle.SetActive(false);
    }
    #endregion


    #region Teamleague Raid (TeamleagueRaid)
    public void initTeamRaidUI_After_All_AddUnits()
    {
        RectTransform tr_rect = (RectTransform)objTime.transform;
        tr_rect = (RectTransform)uiEnemyHPFrame.transform;
        // Same widening as the other raid setups.
        tr_rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PagePlayDungeon.HP_GAUGE_BOSS + 90f);

        if (uiEnemyHPFrame != null)
        {
            // The boss ID comes from the config of PageTeamRaid.SelectDunID, and the bar starts
            // full.
            TeamDun_config dungeon_info = ConfigMgr.getInstance().getByEntry<TeamDun_config>(PageTeamRaid.SelectDunID);
            if (dungeon_info != null)
            {
                uiEnemyHPFrame.SetRaidBoss((short)dungeon_info.TeamDunBossID);
            }

            uiEnemyHPFrame.SetHPRate(1f, EPotEff.None);
        }

        // imgPortraitEnemy
        imgPortraitEnemy[1].transform.parent.gameObject.SetActive(false);
        imgPortraitEnemy[2].transform.parent.gameObject.SetActive(false);

        // Same filling rules as the raid setup, except that each frame is activated only when a
        // user is placed in it and the name comes from GetName.
        int idx = ZERO;
        for (int n = ZERO; n < Info.teamRaidUsers.Count; n++)
        {
            if (idx >= uiParty.Length)
            {
                continue;
            }
            if (Info.teamRaidUsers[n].m_listUnitList.Count <= ZERO)
            {
                continue;
            }
            if (Info.isMyAccount(Info.teamRaidUsers[n]))
            {
                continue;
            }

            uiParty[idx].gameObject.SetActive(true);
            uiParty[idx].frametype = EHPFrame.RaidParty;
            uiParty[idx].SetUser(Info.teamRaidUsers[n].m_sAccountLv, Info.teamRaidUsers[n].GetName());
            uiParty[idx].SetUnit(Info.teamRaidUsers[n].m_listUnitList[0], Info.teamRaidUsers[n].m_nAccountUID);

            Image imgOut = Any.CHILD<Image>(uiParty[idx].transform, "Out");
            if (imgOut)
            {
                imgOut.gameObject.SetActive(false);
            }

            idx++;
        }
    }

    public void TeamRaidLeaveUser(JClass.JBossUserInfo userLeave)
    {
        for (int i = ZERO; i < uiParty.Length; i++)
        {
            if (uiParty[i] == null)
            {
                continue;
            }

            // Same handling as RaidLeaveUser: the frame is zeroed, its portrait cleared and the
            // Out marker shown.
            if (userLeave.listNetCharUIDs.Contains(uiParty[i].netCharUID))
            {
                uiParty[i].SetHPRate(ZERO, EPotEff.None);
                uiParty[i].SetPortrait(-1, string.Empty);

                Image imgOut = Any.CHILD<Image>(uiParty[i].transform, "Out");
                if (imgOut)
                {
                    imgOut.gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion

    #region tag button ui representation
    /// <summary>
    /// Tag 파티 버튼
    /// </summary>
    public void AddTagEffect() //  Tag
    {
    }

    /// <summary>
    /// Tag Button의 portrait 교체 함수
    /// </summary>
    public void ChangePortrait()
    {
        if (World.single)
        {
            // Records the outgoing unit's time and damage before buff slot 0 is moved to the new
            // main hero.
            WriteBattleData();
            magic_effects[ZERO].owner = World.mainHero;
            RefreshBuffIcon((int)BUFF_ID.MY_BUFF);
        }

        // Three slots; those beyond the hero count are hidden.
        for (int i = ZERO; i < MAX_GROUP_UNIT; ++i)
        {
            if (i >= World.single.heroes.Length)
            {
                imgPortrait[i].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                UnitBattle unit = World.single.heroes[i];
                Unit_config info = unit.info;
                // The portrait sprite name is the unit's Icon followed by _r.
                ContainerSys.TexContainer.single.SetSprite(info.Icon + "_r", imgPortrait[i]);

                string[] special_state_key = new string[] { "STR", "DEX", "WIS" };
                // SpecialStat 1 to 3 selects STR, DEX or WIS; for example, 2 picks the DEX sprite
                // and text key UI21223. Other values leave the slot as it was.
                if (info.SpecialStat - 1 >= ZERO && info.SpecialStat - 1 < special_state_key.Length)
                {
                    ContainerSys.TexContainer.single.SetSprite(special_state_key[info.SpecialStat - 1], imgSpecailState[i]);
                    int strid = 21221 + info.SpecialStat;
                    textSpecailState[i].text = STR.Get("UI" + strid);
                }

                // Tag slots only: a dead hero is greyed, but the material is not reset to normal
                // for a living one here.
                if (i > ZERO)
                {
                    if (unit.GetCurHPRate() <= ZERO)
                    {
                        imgPortrait[i].material = new Material(Bundle.single.UiGreyShader);
                    }

                    Text textHP = Any.CHILD<Text>(imgPortrait[i].transform.parent, "ImageHP/TextHP");
                    if (textHP)
                    {
                        textHP.text = Mathf.Ceil(unit.GetCurHPRate() * 100f) + "%";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tag 파티 버튼에서 적 평션의 이미지를 교체
    /// 0번으로 몬스터의 이미지를 교체하는 용도'
    /// </summary>
    public void ChangePortraitEnemy()
    {
        if (World.single)
        {
            // Debuff slot 1 follows the first enemy.
            magic_effects[(int)BUFF_ID.MY_DEBUFF].owner = World.single.enemies[ZERO];
            RefreshBuffIcon((int)BUFF_ID.MY_DEBUFF);
        }
        for (int i = ZERO; i < MAX_GROUP_UNIT; ++i)
        {
            if (i >= World.single.enemies.Length)
            {
                imgPortraitEnemy[i].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                UnitBattle unit = World.single.enemies[i];
                Unit_config info = unit.info;
                ContainerSys.TexContainer.single.SetSprite(info.Icon + "_r", imgPortraitEnemy[i]);

                if (i > ZERO)
                {
                    Image imgHP = Any.CHILD<Image>(imgPortraitEnemy[i].transform.parent, "HPFrame/Fill");
                    if (imgHP)
                    {
                        // The fill is half the HP rate, so a full-HP enemy fills half the image.
                        imgHP.fillAmount = (unit.GetCurHPRate() * 0.5f);
                    }

                    Text textHP = Any.CHILD<Text>(imgPortraitEnemy[i].transform.parent, "TextHP");
                    if (textHP)
                    {
                        textHP.text = Mathf.Ceil(unit.GetCurHPRate() * 100f) + "%";
                    }
                }
            }
        }
    }
    #endregion

    public void ExcuteCmdEscape()
    {
        // Runs the escape command that SetButtonActive chose for this battle type.
        ExcuteCommand(cmdEscape);
    }

    public void OnClickRivalBtn()
    {
        BtnRivalBoard.active = !BtnRivalBoard.active;
    }

    public override void ExcuteCommand(string cmd)
    {
        // Commands handled here still reach base.ExcuteCommand, except for the cases that return
        // early.
        if (cmd == "escape_raid")
        {
            EscapeRaid();
        }
        else if (cmd == "escape_publichouse")
        {

        }
        else if (cmd == "quit_battle")
        {
            // Set before the per-type cleanup below.
            World.single.appreciate_complete = true;
            switch (World.single.eWorldType)
            {
            case World.Type.PVP:
                break;
            case World.Type.Combat:
                break;
            case World.Type.TeamRaid:
                break;

            case World.Type.GuildWarPVP:
                {
                    // Sends each surviving enemy's HP rate keyed by unit UID; Dictionary.Add
                    // throws if two enemies share a UID.
                    Dictionary<long, float> dicUnitHPRate = new Dictionary<long, float>();

                    for (int n = ZERO;n < World.single.enemies.Length;n++)
                    {
                        UnitBattle tgt = World.single.enemies[n];
                        if (tgt == null)
                        {
                            continue;
                        }
                        float fHP = tgt.GetCurHPRate();
                        dicUnitHPRate.Add(tgt.unitInfo.m_nUnitUID, fHP);
                    }

                    FenviDex.JGuildClient.Obj.GWarBattlePVPFinish_REQ(dicUnitHPRate);
                }
                break;
            case World.Type.Abyss:
                {
                    // The Abyss case returns right after requesting the list, so the base command
                    // is skipped.
                    FenviDex.JNetClient.Obj.AbyssList_REQ();
                }
                return;
            case World.Type.Battle:
                {
                    // −1 keeps the auto-battle counter hidden by the check in SetButtonActive.
                    Info.jAccountInfo.m_autoPlayedCount = -1;
                    // Labyrinth queues a gate-scene callback and falls through to the base
                    // command; the other Battle paths load a scene and return without it.
                    if (Info.curPartyType == PartyType.Labyrinth)
                    { 
                        // 라비린스
                        CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "req_Labyrinth", 0f); 
                    }
                    else
                    {
                        if (World.single.curDunType == EDunType.eDunExperience)
                        {
                            // 체험던전
                            PageMgr.LoadScene(PageMgr.GateScene, "+PopupExperienceInfo");
                        }
                        else
                        {
                            CommonFun.OpenPageSelectZone();
                        }
                        return;
                    }
                }
                break;
            case World.Type.PK:
                {
                    // With the battle title page present, the PK connection is shut down;
                    // otherwise an end request is sent.
                    if (null != PageBattleTitleNew.obj)
                    {
                        if (FenviDex.JPKClient.Obj != null)
                        {
                            FenviDex.JPKClient.Obj.Shutdown("Client Shutown Connect");
                        }
                    }
                    else
                    {
                        // guild dungeon, abyss dungeon 공통
                        CoroutineMgr.single.PKBattleEnd_REQ(false, ZERO, true);
                    }
                }
                break;
            case World.Type.Tutorial:
                break;
            case World.Type.Arena:
                PageMgr.Back(true);
                break;
            case World.Type.BattleMonster:
                CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "openActiveProtectGod", 0f);
                break;
            case World.Type.BattleBoss:
                CommandMgr.sharedMgr().AddSceneLoadCallBack(PageMgr.GateScene, "openActiveMonster", 0f);
                break;
            default:
                {
                    
                }
                break;
            
            } //setType
        }
        base.ExcuteCommand(cmd);
    }

    /// <summary>
    /// 스킬 아이콘 이미지를 요청하기 위함(컨테이너에 넣기 위함)
    /// </summary>
    /// <returns></returns>
    public List<string> GetMyHeroSkillIconNames()
    {
        List<string> ret = new List<string>();

        // Returns an empty list when there is no world or hero array.
        if (World.single == null || World.single.heroes == null)
        {
            return ret;
        }

        foreach (UnitBattle tgtHero in World.single.heroes)
        {
            if (tgtHero == null)
                continue;

            List<int> lstSkillId = ConfigMgrHelper.GetUnitSKill(tgtHero.info);
            foreach (short skillId in lstSkillId)
            {
                UnitSkill_config config = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skillId);
                if (config == null)
                {
                    continue;
                }

                // Only skill types 1 and 2 contribute icons; duplicates across heroes are kept.
                if (config.Type != 1 && config.Type != 2)
                {
                    continue;
                }
                ret.Add(config.Icon);
            }
        }
        return ret;
    }

    #region hide, show UI
    public void HideAutoBtn()
    {
        if (objAuto)
        {
            objAuto.SetActive(false);
        }
    }
    public override void HideUI()
    {
        // Hides the same children that ShowUI shows, plus the HP and damage canvases when present.
        base.HideUI();
        //Clip 3 : portrait
        transform.FindChild("ClipRU").gameObject.SetActive(false);
        transform.FindChild("ClipLU").gameObject.SetActive(false);
        //Clip 6 : skill button
        transform.FindChild("ClipCD").gameObject.SetActive(false);
        //Clip 1 : time HP SP
        transform.FindChild("ClipCU").gameObject.SetActive(false);
        //Clip 2 : combo
        transform.FindChild("ClipLD").gameObject.SetActive(false);
        //Clip 4 : Skill Icon
        transform.FindChild("Icons").gameObject.SetActive(false);
        if (null != UnitHps)
        {
            UnitHps.SetActive(false);
        }
        if (null != DamageCanvas)
        {
            DamageCanvas.SetActive(false);
        }
    }

    public void RefreshSkillEnergy(float curSkillEnergy, float maxSkillEnergy)
    {
        // For example, 45 of 100 gives a bar 0.45 × 186 ≈ 84 pixels wide and the text "45/100".
        float rate = curSkillEnergy / maxSkillEnergy;

        imgSkillEnergy.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rate * ST_GAUGE_WIDTH);
        textSkillEnergy.text = Mathf.FloorToInt(curSkillEnergy) + "/" + Mathf.FloorToInt(maxSkillEnergy);

        foreach (SkillButton skillBtn in dicSkillBtn.Values)
        {
            skillBtn.RefreshButtonColor();
        }

        // Tag checkers turn their images white when Check passes and grey otherwise.
        for (int i = ZERO; i < tagSkillEnergyChecker.Count; i++)
        {
            Color col = tagSkillEnergyChecker[i].Check(true) ? Color.white : Color.grey;
            Image[] imgs = tagSkillEnergyChecker[i].GetComponentsInChildren<Image>();
            for (int j = ZERO; j < imgs.Length; j++)
            {
                imgs[j].color = col;
            }
        }
    }

    public void SetButtonActive()
    {
        // The enemy HP frame is shown only for the world types listed.
        if (World.single.eWorldType == World.Type.PVP
            || World.single.eWorldType == World.Type.Abyss
            || World.single.eWorldType == World.Type.GuildWarPVP
            || World.single.eWorldType == World.Type.Raid
            || World.single.eWorldType == World.Type.TeamRaid
            || World.single.eWorldType == World.Type.GuildDun
            || World.single.eWorldType == World.Type.PK
            || World.single.eWorldType == World.Type.Combat
            || World.single.eWorldType == World.Type.Arena
           )
        {
            uiEnemyHPFrame.gameObject.SetActive(true);
        }
        else
        {
            uiEnemyHPFrame.gameObject.SetActive(false);
        }

        // The menu button is hidden in PVP and TeamRaid, but the NewNetBattle check below shows it
        // again regardless of type.
        if (World.single.eWorldType == World.Type.PVP || World.single.eWorldType == World.Type.TeamRaid)
        {
            if (null != btnMenu)
            {
                btnMenu.gameObject.SetActive(false);
            }
        }
        else
        {
            btnMenu.gameObject.SetActive(true);
        }





        if (Info.NewNetBattle)
        {
            btnMenu.gameObject.SetActive(true);
        }






        // Stars and gold are shown only in plain Battle; the item panel is always hidden.
        bool active = World.single.eWorldType == World.Type.Battle;

        objResultStar.SetActive(active);
        objGetGold.SetActive(active);
        active = false;
        objGetItem.SetActive(active);
        // The boss panel is shown for BattleBoss or any tutorial, and the monster panel only for
        // BattleMonster.
        objBoss.SetActive(World.single.eWorldType == World.Type.BattleBoss || World.single.isTutorial);
        objMonster.SetActive(World.single.eWorldType == World.Type.BattleMonster);

        // Escape command priority: tutorial, then raid types, then boss or monster battles;
        // Labyrinth below overrides all of them, and other types keep the base value.
        if (World.single.isTutorial)
        {
            objBoss.transform.Find("Damage").gameObject.SetActive(false);
            cmdEscape = "+MsgBox,Title:UI0000,Text:UI1149,BtnYes:UI0004/enter_contents_gate,BtnNo:UI0005";
        }
        else if (World.single.eWorldType == World.Type.Raid || World.single.eWorldType == World.Type.TeamRaid)
        {
            cmdEscape = "escape_raid";
        }
        else if (World.single.eWorldType == World.Type.BattleBoss || World.single.eWorldType == World.Type.BattleMonster)
        {
            cmdEscape = "+MsgBox,Title:UI0000,Text:UI0002,BtnYes:UI0004/backToGodnessOrEvil,BtnNo:UI0005";
        }

        if (Info.curPartyType == PartyType.Labyrinth)
        { // 라비린스
            cmdEscape = "+MsgBox,Title:UI0000,Text:UI0002,BtnYes:UI0004/backToLabyrinth,BtnNo:UI0005";
        }

        // The counter appears only in lobby battles or when the world type's underlying value is
        // 0, and only while autoPlayedCount is not negative.
        if ((World.single.isLbyBattle) || (int)World.single.eWorldType == 0)
        {
            if (null != AutoBattleNum && Info.jAccountInfo.m_autoPlayedCount >= 0)
            {
                AutoBattleNum.SetActive(true);
                AutoBattleNum.transform.GetComponent<AutoBattleNum>().SetNum();
            }

        }
    }
    public override void ShowUI()
    {
        // The mirror of HideUI, re-showing the same children and canvases.
        base.ShowUI();
        //Clip 3 : portrait
        transform.FindChild("ClipRU").gameObject.SetActive(true);
        transform.FindChild("ClipLU").gameObject.SetActive(true);
        //Clip 6 : skill button
        transform.FindChild("ClipCD").gameObject.SetActive(true);
        //Clip 1 : time HP SP
        transform.FindChild("ClipCU").gameObject.SetActive(true);
        //Clip 2 : combo
        transform.FindChild("ClipLD").gameObject.SetActive(true);
        //Clip 4 : Skill Icon
        transform.FindChild("Icons").gameObject.SetActive(true);
        if (null != UnitHps)
        {
            UnitHps.SetActive(true);
        }
        if (null != DamageCanvas)
        {
            DamageCanvas.SetActive(true);
        }
    }
    #endregion

    #region base function
    protected override void Awake()
    {
        base.Awake();
        ShowConmonFrame(false);

        // Pixel-perfect rendering is turned on for this page's canvas.
        GetComponent<Canvas>().pixelPerfect = true;

        BtnRivalBoard = transform.FindChild("ClipRU/BtnRival/BtnRivalBoard").gameObject;
        BtnRivalBoard.active = false;

        // The tag panel starts 300 pixels left of its layout position and does not take clicks;
        // AnimateTagBtn slides it back.
        RectTransform rect = (RectTransform)portraitTag.transform;
        portraitTagOriPos = rect.anchoredPosition;
        rect.anchoredPosition += Vector2.right * -300;
        portraitTag.blocksRaycasts = false;
        _SnapTagBtn();

        // 튜토리얼에서 tag버튼 잠금용
        Smart.BeginSearch(transform.FindChild("ClipLU/PortraitTag"));


        string BASE_FILTER = string.Empty;
        // Caches the cooldown circle, seconds text and light for the two tag portraits, Portrait1
        // and Portrait2.
        for (int i = 0; i < 2; i++)
        {
            BASE_FILTER = string.Format("Portrait{0}/", i + 1);
            Portrait[i] = Smart.CHILD(BASE_FILTER).gameObject;

            imgCool[i] = Smart.CHILD<Image>(BASE_FILTER + "Circle");
            imgCoolSec[i] = Smart.CHILD<Text>(BASE_FILTER + "Circle/Second");
            imgCoolLight[i] = Smart.CHILD<Image>(BASE_FILTER + "Circle/CLight");
        }

        // Ends the search that BeginSearch opened.
        Smart.OUT();


        // 배틀 HP 바 카운트 
        Button btnAuto = transform.FindChild("Icons/BtnAuto").GetComponent<Button>();
        btnAuto.onClick.AddListener(() => { World.single.SetAutoFromButton(); });

        
        // These canvases are found by name in the scene and drawn with the UI camera.
        UnitHps = GameObject.Find("HpCanvas");
        UnitHps.GetComponent<Canvas>().worldCamera = PageMgr.GetUICam();
        
        DamageCanvas = GameObject.Find("DamageCanvas");
        DamageCanvas.GetComponent<Canvas>().worldCamera = PageMgr.GetUICam();
        
    

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared only if it still points here, so a newer enabled page stays registered.
        if (obj == this)
            obj = null;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        obj = this;
    }

    protected override void Start()
    {
        base.Start();
        // Only slot 0 gets a checker; it is set from the SkillEnergyTag value, and
        // RefreshSkillEnergy recolors whatever is in this list.
        for (int i = 0; i < imgPortrait.Length; ++i)
        {
            if (i > 0)
                continue;

            SkillEnergyChecker checker = imgPortrait[i].transform.parent.GetComponent<SkillEnergyChecker>();
            if (checker != null)
            {
                checker.Set(ConfigMgrHelper.GetOldStaticConfig("SkillEnergyTag"), false);
                tagSkillEnergyChecker.Add(checker);
            }
        }

        StartCoroutine(AnimateTagBtn());
    }

    Vector2 portraitTagOriPos = Vector2.zero;
    private void _SnapTagBtn()
    {
        RectTransform rect = (RectTransform)portraitTag.transform;
        // Moves the panel by rateShowAtkBtn of its remaining distance; with −300 left and a rate
        // of 0.5 it ends at −150, and at rate 1 it reaches its layout position.
        rect.anchoredPosition += (portraitTagOriPos - rect.anchoredPosition) * rateShowAtkBtn;
        portraitTag.alpha = rateShowAtkBtn;
    }
    IEnumerator AnimateTagBtn()
    {
        while (true)
        {
            _SnapTagBtn();

            // Clicks are enabled only once the panel is fully shown.
            if (rateShowAtkBtn >= 1f)
            {
                portraitTag.blocksRaycasts = true;
                break;
            }

            yield return null;
        }
    }

    private List<SkillEnergyChecker> tagSkillEnergyChecker = new List<SkillEnergyChecker>();

    Image[] imgCool = new Image[2];
    Text[] imgCoolSec = new Text[2];
    Image[] imgCoolLight = new Image[2];
    GameObject[] Portrait = new GameObject[2];

    /// <summary>
    /// 초상화 흑백화 처리
    /// </summary>
    /// <param name="rate"></param>
    public void RefreshTagButtonColor(float rate)
    {
        // Group index 0 is the main hero, so Portrait[i] shows hero i + 1.
        UnitBattle[] heros = World.single.GetUnitGroup(World.mainHero);
        Color gray_color = Color.white;
        // Portraits are dimmed while the cooldown runs; a dead tag hero is reset to white.
        if (rate < 1f)
            gray_color = new Color(0.3f, 0.3f, 0.3f, 1f);
        for (int i = ZERO; i < MAX_GROUP_UNIT - ONE; ++i)
        {
            if (Portrait[i] == null)
                continue;
            if (Portrait[i].activeSelf == false)
                continue;

            Portrait[i].transform.FindChild("CharImg").GetComponent<Image>().color = gray_color;
            if (heros != null && heros.Length > i + 1)
            {
                if (heros[i + 1].hp <= ZERO)
                {
                    Portrait[i].transform.FindChild("CharImg").GetComponent<Image>().color = Color.white;
                }
            }
        }
    }

    public void UpdateTagCooltime(float rate, string sec)
    {
        UnitBattle[] heroes = World.single.GetUnitGroup(World.mainHero);

        // Below 1 the cooldown is still running; a dead tag hero's circle is hidden instead of
        // drawn.
        if (rate < 1f)
        {
            for (int i = ZERO; i < MAX_GROUP_UNIT - ONE; ++i)
            {
                if (Portrait[i] == null)
                    continue;

                if (Portrait[i].activeSelf == false)
                    continue;

                if (heroes != null && heroes.Length > i + 1)
                {
                    if (heroes[i + 1].hp <= ZERO)
                    {
                        imgCool[i].gameObject.SetActive(false);
                        continue;
                    }
                }

                if (!imgCool[i].gameObject.activeSelf)
                    imgCool[i].gameObject.SetActive(true);

                // The text is written only when it changes.
                if (imgCoolSec[i].text != sec)
                    imgCoolSec[i].text = sec;

                RectTransform rectLight = (RectTransform)imgCoolLight[i].transform;
                imgCool[i].fillAmount = rate;
                // The light follows the fill edge on a 36-pixel radius, clockwise from the top;
                // rate 0.25 places it at (36, 0), rotated −82.8°.
                rectLight.localEulerAngles = new Vector3(0f, 0f, (rate - 0.02f) * -360f);
                float radian = rate * Mathf.PI * 2;
                rectLight.anchoredPosition = new Vector2(Mathf.Sin(radian) * 36, Mathf.Cos(radian) * 36);
            }
        }
        else if (rate >= 1f)
        {
            // At 1 or above the cooldown is done and the circles are hidden.
            for (int i = 0; i < MAX_GROUP_UNIT - ONE; ++i)
            {
                if (Portrait[i] == null)
                    continue;
                if (Portrait[i].activeSelf == false)
                    continue;
                imgCool[i].gameObject.SetActive(false);
            }
        }

        RefreshTagButtonColor(rate);
    }

    protected override void Update()
    {
        base.Update();
        if (World.single != null)
        {
            // Ping comes from the boss client in TeamRaid and from the P2P client in PVP and PK;
            // other types do not update the lights.
            if (World.single.eWorldType == World.Type.TeamRaid)
            {
                ShowPing(FenviDex.JBossClient.Obj.GetPing());
            }
            else if (World.single.eWorldType == World.Type.PVP || World.single.eWorldType == World.Type.PK)
            {
                ShowPing(FenviDex.JP2PClient.Obj.GetPing());
            }
        }
    }

    private void ShowPing(int ping)
    {
        // Exactly one light is shown: PingImageGTran below 100, PingImageYTran from 100 to 199,
        // PingImageRTran at 200 and above; for example, 150 shows Y.
        if (ping < 100)
        {
            PingImageGTran.SetActive(true);
            PingImageYTran.SetActive(false);
            PingImageRTran.SetActive(false);
        }
        else if (ping < 200)
        {
            PingImageGTran.SetActive(false);
            PingImageYTran.SetActive(true);
            PingImageRTran.SetActive(false);
        }
        else
        {
            PingImageGTran.SetActive(false);
            PingImageYTran.SetActive(false);
            PingImageRTran.SetActive(true);
        }
    }
    public void UnitHpActive(bool bo)
    {
        if (UnitHps != null)
        {
            UnitHps.SetActive(bo);
        }
    }

    /// <summary>
    /// 감성 양갈래 보스 배틀에서 보스체력을 보여줄지 한다.
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowDungenBossInfo(bool isShow)
    {
        if (null != objBoss)
        {
            objBoss.SetActive(isShow);
            // Showing or hiding alike re-runs InitBossFrame, which resets the damage records.
            InitBossFrame();
        }
    }
    public Transform GetHeroTrans(int pos, out int nOutPos)
    {
        // pos is 1-based; only pos 2 or higher with an active slot returns that portrait, so pos 3
        // gives imgPortrait[2] and 3, while anything else falls back to slot 0 and reports 1.
        if (ZERO < (pos - ONE) && imgPortrait[pos - ONE].transform.parent.gameObject.activeSelf == true)
        {
            nOutPos = pos;
            return imgPortrait[pos - ONE].transform;
        }

        nOutPos = ONE;
        return imgPortrait[ZERO].transform;
    }

    private GameObject objTimeDown;
    private Text txtTimeDown;
    private float timeStart;
    private const int LimitTime = 5;

    public void SetTimeDown()
    {
        // The countdown objects are looked up on first use and then reused.
        if (null == objTimeDown)
        {
            objTimeDown = transform.FindChild("TimeDown").gameObject;
            txtTimeDown = transform.FindChild("TimeDown/Text").GetComponent<Text>();
        }
        objTimeDown.SetActive(true);
        // Each call restarts the countdown and starts another coroutine, and all running
        // coroutines read the same timeStart.
        timeStart = Time.timeSinceLevelLoad;
        StartCoroutine(LastTenTimeDown());
    }

    IEnumerator LastTenTimeDown()
    {
        while (true)
        {
            // Whole seconds since the start: at 2.7 s time is 2 and "3" is shown; values 5 down to
            // 0 appear, and the panel hides once more than 5 full seconds have passed.
            int time = (int)(Time.timeSinceLevelLoad - timeStart);
            if (time <= LimitTime)
            {
                txtTimeDown.text = (LimitTime - time).ToString();
            }
            else
            {
                objTimeDown.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }
    #endregion

    static UnityEngine.Events.UnityAction ajv;

    private static float RAID_X_TIME = -130f;
}
