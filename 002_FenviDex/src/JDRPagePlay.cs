/*
 * Drives the in-battle HUD. Awake looks up every widget by path under this page and stores the
 * instance in the static obj. After that, battle code pushes state in through public methods: HP
 * and skill-energy gauges, portraits, skill and tag cooldowns, buff icons, floating damage
 * numbers, the combo count, charge and life-timer bars, and name subtitles. Each frame Update
 * turns a pad touch into a world direction for the current gate, turns keyboard keys into player
 * operations fired on the main unit view, and hides a timed notice. InitAfterLoadScene picks the
 * panels shown for the dungeon type, and Start, which runs after Awake, derives the pad centre and
 * touch thresholds that UpdateMoving relies on. DoQuit and BackScene set
 * quit_from_battle_manually, so OnDestroy skips its own TerminateBattle call.
 */
using Proto;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using JDRModel;
using ToolExtands;
using ContainerSys;
using System;
using System.Collections;
using System.Collections.Generic;
using TalnoTec.IXRANOWorld;
using TalnoTec.IXRANOWorld.CommonData;
using TalnoTec.IXRANOWorld.Elements;

/// <summary>
/// Every widget field starts null and is only filled in Awake, so the public update methods must
/// not run before Awake.
/// </summary>
public class JDRPagePlay : PageMgr
{
  /// <summary>
  /// Set as the last step of Awake and cleared in OnDestroy. UpdateMoving reads it to reach the pad
  /// visuals, and treats a null value as "no page" instead of failing.
  /// </summary>
  public static JDRPagePlay obj;
  /// <summary>
  /// When false, AddCombo returns at once, so the counter text stops changing.
  /// </summary>
  public bool show_combo = true;
  /// <summary>
  /// Holds Time.timeSinceLevelLoad at the last counted hit. A new hit less than 1 second later
  /// extends the combo; a later one restarts it at 1.
  /// </summary>
  private float timeToCombo;
  private int combo;
  private RectTransform trButtons;
  public bool quit_from_battle_manually;
  /// <summary>
  /// Keyed by the int value of SkillButton.Type. Awake adds keys 0 to 4, and SetSkillIcon addresses
  /// the skill slots as 2 plus the skill's list index.
  /// </summary>
  protected Dictionary<int, SkillButton> dicSkillBtn = new Dictionary<int, SkillButton>();
  private List<RectTransform> trSkillBtns = new List<RectTransform>();
  private GameObject m_objAllInfo;
  public Image m_imgFullScr;
  private Text txtCombo;
  public static float ST_GAUGE_WIDTH = 187f;
  public static float CHARGE_GAUGE_WIDTH = 310f;
  private Text m_txtTimeCount;
  private Button BtnQuit;
  private ToggleAuto BtnAuto;
  private GameObject m_objIcons;
  private Dictionary<int, UnitHp> m_dictUnitGauge = new Dictionary<int, UnitHp>();
  public Transform m_transUnitHps;
  /// <summary>
  /// Full fill widths, indexed by the int value of TeamViewType as RefreshHPUI uses it. The fill is
  /// hpRate times this width: a rate of 0.5 at index 0 gives 93.5. Index 1 also sizes the
  /// guild-arena enemy gauge.
  /// </summary>
  private float[] hpGaugeWidth = new float[7]
  {
    187f,
    176f,
    0.0f,
    0.0f,
    0.0f,
    0.0f,
    176f
  };
  private RectTransform m_rtGaugeSp;
  private Text m_txtSp;
  private CanvasGroup m_canvasCharge;
  private RectTransform m_rtGaugeCharge;
  /// <summary>
  /// Indexed by team type value. Awake fills 0, 1 and 6, plus 2 and 3 for the party frames, so
  /// slots 4 and 5 stay null. m_txtMainHeroHp follows the same layout.
  /// </summary>
  private RectTransform[] m_rtGaugeHp = new RectTransform[7];
  private Text[] m_txtMainHeroHp = new Text[7];
  /// <summary>
  /// Entry 0 and entry 1 are the two tag portrait roots. Their images are m_imgPortaitSelf[1] and
  /// [2], because m_imgPortaitSelf[0] is the main hero.
  /// </summary>
  private GameObject[] m_objPortaitTag = new GameObject[2];
  private Image[] m_imgPortaitSelf = new Image[3];
  private Text[] m_txtHpSelf = new Text[2];
  private GameObject[] m_objTeam = new GameObject[2];
  private Image[] m_imgPortaitTeam = new Image[2];
  private GameObject m_objFrameEnemy;
  private GameObject[] m_objPortaitEnemy = new GameObject[2];
  /// <summary>
  /// Entry 0 is the main enemy, and entries 1 and 2 are the extra enemies whose roots are
  /// m_objPortaitEnemy[0] and [1].
  /// </summary>
  private Image[] m_imgPortaitEnemy = new Image[3];
  private Text[] m_txtHpEnemy = new Text[2];
  /// <summary>
  /// The cooldown circle fill, the seconds label and the moving light for each tag slot. All three
  /// arrays share the tag slot index.
  /// </summary>
  private Image[] imgCool = new Image[2];
  private Text[] imgCoolSec = new Text[2];
  private Image[] imgCoolLight = new Image[2];
  private GameObject m_objMonster;
  private GameObject m_objNodeCount;
  private Text m_txtNodeCount;
  private GameObject m_objBossRect;
  private Image m_imgPortraitBoss;
  private Image m_imgPortraitBossGrey;
  private Text m_txtBossHP;
  /// <summary>
  /// Indexed by team type value. Awake fills only 0, 1 and 6.
  /// </summary>
  private GUIMagicEffectView[] Buffs = new GUIMagicEffectView[7];
  private GameObject m_obj3V3Portrait;
  private GameObject m_obj3V3FrameEnemy;
  private GameObject[] m_obj3V3PortraitEx = new GameObject[2];
  private GameObject[] m_obj3V3FrameEnemyEx = new GameObject[2];
  private Text[] m_txt3V3Name = new Text[2];
  private Image[] m_img3V3Portrait = new Image[2];
  private Image[] m_img3V3PortraitEnemy = new Image[3];
  private Text[] m_txtHP3V3 = new Text[2];
  /// <summary>
  /// Entry 0 is the main guild-arena enemy's text, and entries 1 and 2 are the extra enemies. Awake
  /// fills them in that order.
  /// </summary>
  private Text[] m_txtHP3V3Enemy = new Text[3];
  private RectTransform m_rtHPGuage3V3Enemy;
  private Image NotifyMessage;
  private Text NotifyText;
  private Sprite rememberAtkIcon;
  /// <summary>
  /// AutoEvent advances this value and InitAuto sets it from the unit's controller. Both push it to
  /// BtnAuto.
  /// </summary>
  private ToggleAuto.FightOperateMode operateMode;
  private Image imgMoving;
  private RectTransform trMoving;
  private RectTransform trPoint;
  /// <summary>
  /// The pad centre in screen pixels, computed once in Start from the pad's local position. A touch
  /// closer than distValideMoving to this point can take over the pad.
  /// </summary>
  private static Vector2 centerMoving;
  private bool animatingMoving;
  private bool pushMoving;
  private float rateAniMoving;
  public CanvasGroup groupShadow;
  public GameObject objSubtitle;
  public Text textName;
  public Text textNick;
  private int idSubtitle;
  /// <summary>
  /// Queues of inactive damage objects, keyed by kind. AddDamage and AddWord only take from them.
  /// When a queue is missing or empty, a fresh object is instantiated instead.
  /// </summary>
  public Dictionary<EnumDamage, Queue> DamagePool = new Dictionary<EnumDamage, Queue>();
  /// <summary>
  /// Transforms of critical damage texts, kept in display order. Ordinary damage texts are given
  /// the sibling index of the first one, so they are drawn beneath it.
  /// </summary>
  private List<Transform> listCritical = new List<Transform>();
  /// <summary>
  /// Used for avoided and immune hits.
  /// </summary>
  private static readonly Color COL_BAD = new Color32(128, 128, 128, byte.MaxValue);
  private static readonly Color COL_CRITICAL = new Color32(byte.MaxValue, 206, 45, byte.MaxValue);
  private static readonly Color COL_FRIENDLY = new Color32(237, 28, 36, byte.MaxValue);
  /// <summary>
  /// Used for any positive value, which AddDamage treats as healing.
  /// </summary>
  private static readonly Color COL_HEAL = new Color32(104, 255, 66, byte.MaxValue);
  private static readonly Color COL_NOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
  private static readonly Color COL_PIERCE = new Color32(byte.MaxValue, 54, 54, byte.MaxValue);
  /// <summary>
  /// In screen pixels, set in Start. Touches within this distance of the centre count as held but
  /// produce no movement.
  /// </summary>
  private static float distInvalideMoving = 0.0f;
  /// <summary>
  /// In screen pixels, set in Start. This is the radius around centerMoving inside which a new
  /// touch can take over the pad.
  /// </summary>
  private static float distValideMoving = 0.0f;
  /// <summary>
  /// The centre that touch offsets are measured from. It is reset to centerMoving whenever a new
  /// finger takes over the pad.
  /// </summary>
  private static Vector2 centerMovingTouch = Vector2.zero;
  /// <summary>
  /// A generation token for AnimateCharge. Each StartCharge increments it, and an older coroutine
  /// sees a larger value after its next frame and stops.
  /// </summary>
  private int uidCharge = 1;
  /// <summary>
  /// Scales the damage numbers. It keeps its default of 1 unless the BattleType_config entry for
  /// the dungeon type sets it.
  /// </summary>
  private float damageTextScale = 1f;
  /// <summary>
  /// Set in Awake to whether the ControlPad option equals 1.
  /// </summary>
  private static bool DYNAMIC_PAD = true;
  /// <summary>
  /// The seconds value last shown on the tag cooldown labels. Text is only rewritten when it
  /// changes.
  /// </summary>
  private float lastSec = -1f;
  /// <summary>
  /// The fingerId that owns the pad, or -1 when no touch does.
  /// </summary>
  private static int idMovingTouch = -1;
  private Vector2 scrTouchPos = Vector2.zero;
  private Vector3 curDir = Vector3.zero;
  /// <summary>
  /// byte.MaxValue cast to PlayerOperation means "no operation". This field holds the last keyboard
  /// state, so UpdateOperation only reports changes.
  /// </summary>
  private JDRUnit.PlayerOperation btnStateOnKey = (JDRUnit.PlayerOperation) byte.MaxValue;
  /// <summary>
  /// The operation last sent through InputFromUI, using the same byte.MaxValue "none" sentinel.
  /// InputFromUI ignores a repeat of it.
  /// </summary>
  private JDRUnit.PlayerOperation btnState = (JDRUnit.PlayerOperation) byte.MaxValue;
  /// <summary>
  /// The Time.time at which the notice hides, or -1 when none is pending.
  /// </summary>
  private float hideTime = -1f;
  private static float SUB_ALPHA_TIME = 0.2f;
  private static float SUB_FADE_OUT = 0.4f;
  private static float SUB_FLOW_TIME = 2.5f;
  private static float SUB_GAP = 0.2f;
  private static float SUB_HUIK_TIME = 0.3f;
  private static float SUB_NAME_FLOW = -150f;
  private static float SUB_NICK_FLOW = 100f;
  private static float SUB_OUT = 1000f;
  private static float SUB_REST_TIME = 0.4f;
  /// <summary>
  /// 0.2 + 2.5 = 2.7 seconds: the name starts SUB_GAP after the nick and flows for the same time.
  /// Static fields initialise in textual order, so SUB_GAP and SUB_FLOW_TIME must stay declared
  /// above this line.
  /// </summary>
  private static float SUB_TOTAL_TIME = JDRPagePlay.SUB_GAP + JDRPagePlay.SUB_FLOW_TIME;

  /// <summary>
  /// A direct cast of the application's current gate, so it is null when no gate is current.
  /// </summary>
  private JDRGate curGate => (JDRGate) XSingleton<JDRAppliaction>.S.Current;

  public void OnReleaseAtk(int btn) => this.ReleaseInputFromUI(btn);

  /// <summary>
  /// Stores the direction in curDir so that later FireOperation calls carry it, then passes it to
  /// the gate.
  /// </summary>
  public void MoveFromUI(Vector3 moveDir)
  {
    if (this.curGate == null)
      return;
    this.curDir = moveDir;
    this.curGate.OnMoveUnitTo(moveDir);
  }

  /// <summary>
  /// Meant to run after the battle scene loads. It sets each panel's visibility from the WorldView
  /// dungeon type and reads that type's damage text scale.
  /// </summary>
  public void InitAfterLoadScene()
  {
    this.m_imgFullScr.gameObject.SetActive(false);
    EDunType dunType = XSingleton<WorldView>.Singleton.DunType;
    // Local gates hide the menu button, so WantToQuit cannot be reached from it there.
    if (XSingleton<JDRAppliaction>.S.Current != null && XSingleton<JDRAppliaction>.S.Current is LocalGate)
      this.BtnQuit.gameObject.SetActive(false);
    this.m_objBossRect.SetActive(dunType == EDunType.DUT_WING_OF_ANCIENT_BEACON_BOSS || dunType == EDunType.DUT_TOWER_OF_BABEL_BOSS || EDunType.DUT_MOON_LIGHT_HEART == dunType);
    this.m_objFrameEnemy.SetActive(dunType == EDunType.DUT_SAND_TABLE || dunType == EDunType.DUT_MOIRA || dunType == EDunType.DUT_ARENA || EDunType.DUT_DEFENCE == dunType);
    this.m_objMonster.SetActive(dunType == EDunType.DUT_WING_OF_ANCIENT_BEACON_BOSS || EDunType.DUT_WING_OF_ANCIENT_BEACON == dunType);
    this.m_obj3V3Portrait.SetActive(EDunType.DUT_GUILD_ARENA == dunType);
    this.m_obj3V3FrameEnemy.SetActive(EDunType.DUT_GUILD_ARENA == dunType);
    this.m_objNodeCount.SetActive(dunType == EDunType.DUT_WING_OF_ANCIENT_BEACON_BOSS || EDunType.DUT_WING_OF_ANCIENT_BEACON == dunType);
    // The auto toggle only shows for these three dungeon types. It also shows when there is no
    // account info, otherwise only when CheckBattleAuto allows it.
    if (dunType == EDunType.DUT_WING_OF_ANCIENT_BEACON || dunType == EDunType.DUT_WING_OF_ANCIENT_BEACON_BOSS || dunType == EDunType.DUT_TOWER_OF_BABEL_BOSS)
    {
      bool bAuto = Info.jAccountInfo == null || Info.CheckBattleAuto();
      this.BtnAuto.SetActive(bAuto);
    }
    else
      this.BtnAuto.SetActive(false);
    // If no config entry exists for this type, damageTextScale keeps its previous value.
    BattleType_config byEntry = ConfigMgr.getInstance().getByEntry<BattleType_config>((int) dunType);
    if (byEntry == null)
      return;
    this.damageTextScale = byEntry.DamageTextScale;
  }

  public void ShowAllInfo(bool show) => this.m_objAllInfo.SetActive(show);

  public void ShowIcons(bool show) => this.m_objIcons.SetActive(show);

  /// <summary>
  /// Skill i goes to the button with key 2 + i, so only the first three skills have buttons. Any
  /// beyond that fail the ContainsKey check. A button is drawn disabled when the skill ID, cut to a
  /// short, is not in enableSkillList.
  /// </summary>
  public void SetSkillIcon(List<UnitSkill_config> listSkill, List<int> enableSkillList)
  {
    for (int index = 0; index < listSkill.Count; ++index)
    {
      SkillButton.Type key = (SkillButton.Type) (2 + index);
      if (this.dicSkillBtn.ContainsKey((int) key))
      {
        bool disabled = !enableSkillList.Contains((int) (short) listSkill[index].SkillID);
        SkillButton skillButton;
        if (this.dicSkillBtn.TryGetValue((int) key, out skillButton))
          skillButton.SetSkillIcon(listSkill[index], disabled);
      }
    }
    if (listSkill.Count <= 0)
      return;
    // For these two skill IDs in the first slot, the normal attack button gets the "IconNorStore"
    // sprite.
    if (listSkill[0].SkillID == 101 || listSkill[0].SkillID == 96)
      this.ChangeNorAtkIcon("IconNorStore");
  }

  public void ChangeNorAtkIcon(string spr) => TexContainer.single.SetSprite(spr, this.trButtons.FindChild("IconNor").GetComponent<Image>());

  /// <summary>
  /// Remaining = TotalTimeLength − ceil(elapsed), floored at 0. For example, 180 − ceil(12.3) =
  /// 167.
  /// </summary>
  public void UpdateBattleTime(float battleTimeElapsed)
  {
    int remainSeconds = XSingleton<WorldView>.Singleton.TotalTimeLength - Mathf.CeilToInt(battleTimeElapsed);
    if (remainSeconds < 0)
      remainSeconds = 0;
    this.m_txtTimeCount.text = remainSeconds.ToString();
  }

  public void UpdateCooltime(SkillButton.Type type, float rate, float sec)
  {
    SkillButton skillButton;
    if (!this.dicSkillBtn.TryGetValue((int) type, out skillButton))
      return;
    skillButton.UpdateCooltime(rate, sec);
  }

  /// <summary>
  /// A rate below 1 means the tag switch is cooling down. For each visible tag slot i, unitGroup[i
  /// + 1] is that tag's unit, and a dead tag unit has its circle hidden instead of drawn.
  /// </summary>
  public void UpdateTagCooltime(float rate, float sec)
  {
    JDRUnitView[] unitGroup = XSingleton<WorldView>.Singleton.GetUnitGroup(XSingleton<WorldView>.Singleton.mainUnitView);
    if ((double) rate < 1.0)
    {
      for (int index = 0; index < 2; ++index)
      {
        if (!((UnityEngine.Object) this.m_objPortaitTag[index] == (UnityEngine.Object) null) && this.m_objPortaitTag[index].activeSelf)
        {
          if (unitGroup != null && unitGroup.Length > index + 1 && unitGroup[index + 1].HP <= 0)
          {
            this.imgCool[index].gameObject.SetActive(false);
          }
          else
          {
            if (!this.imgCool[index].gameObject.activeSelf)
              this.imgCool[index].gameObject.SetActive(true);
            if ((double) this.lastSec != (double) sec)
              this.imgCoolSec[index].text = sec.ToString();
            RectTransform transform = (RectTransform) this.imgCoolLight[index].transform;
            this.imgCool[index].fillAmount = rate;
            // Spins the light to follow the fill edge, lagging by 0.02 of a turn. At rate 0.25 the
            // rotation is −(0.23 × 360) = −82.8°.
            transform.localEulerAngles = new Vector3(0.0f, 0.0f, (float) (((double) rate - 0.0199999995529652) * -360.0));
            // Puts the light on a 36-unit circle, clockwise from the top. Sine gives x and cosine
            // gives y, so rate 0.25 gives angle π/2 and position (36, 0).
            float angle = rate * 3.141593f * 2f;
            transform.anchoredPosition = new Vector2(Mathf.Sin(angle) * 36f, Mathf.Cos(angle) * 36f);
          }
        }
      }
    }
    else if ((double) rate >= 1.0)
    {
      for (int index = 0; index < 2; ++index)
      {
        if (!((UnityEngine.Object) this.m_objPortaitTag[index] == (UnityEngine.Object) null) && this.m_objPortaitTag[index].activeSelf)
          this.imgCool[index].gameObject.SetActive(false);
      }
    }
    // lastSec is updated only after both slots are drawn, so both labels get the same new value in
    // one call.
    this.RefreshTagButtonColor(rate);
    this.lastSec = sec;
  }

  /// <summary>
  /// Tag portraits are dimmed to 0.3 grey while the rate is below 1 and white when ready. A dead
  /// tag unit is always set back to white.
  /// </summary>
  public void RefreshTagButtonColor(float rate)
  {
    JDRUnitView[] unitGroup = XSingleton<WorldView>.Singleton.GetUnitGroup(XSingleton<WorldView>.Singleton.mainUnitView);
    Color color = Color.white;
    if ((double) rate < 1.0)
      color = new Color(0.3f, 0.3f, 0.3f, 1f);
    for (int index = 0; index < 2; ++index)
    {
      if (!((UnityEngine.Object) this.m_objPortaitTag[index] == (UnityEngine.Object) null) && this.m_objPortaitTag[index].activeSelf)
      {
        this.m_imgPortaitSelf[index + 1].color = color;
        if (unitGroup != null && unitGroup.Length > index + 1 && unitGroup[index + 1].HP <= 0)
          this.m_imgPortaitSelf[index + 1].color = Color.white;
      }
    }
  }

  public void ChangeCameraTarget(TeamViewType teamType, int index) => XSingleton<WorldView>.S.ChangeCameraTarget(teamType, index, true);

  /// <summary>
  /// Tries Unit_config with a "_R" suffix, then Monster_config with "_r". If the suffixed sprite is
  /// missing from TexContainer, the two suffix characters are removed. An icon X gives "X_R", or
  /// plain "X" when "X_R" does not exist. Returns empty when neither config has the ID.
  /// </summary>
  private string PortraitIcon(int unitID)
  {
    string str = string.Empty;
    Unit_config byEntry1 = ConfigMgr.getInstance().getByEntry<Unit_config>(unitID);
    if (byEntry1 != null)
    {
      str = byEntry1.Icon + "_R";
    }
    else
    {
      Monster_config byEntry2 = ConfigMgr.getInstance().getByEntry<Monster_config>(unitID);
      str = byEntry2 == null ? string.Empty : byEntry2.Icon + "_r";
    }
    if (!string.IsNullOrEmpty(str) && !TexContainer.single.IsSpriteExist(str))
      str = str.Remove(str.Length - 2, 2);
    return str;
  }

  /// <summary>
  /// heros[0] is the main portrait and heros[1] and heros[2] fill the two tag slots. With a count
  /// of 2, tag slot 0 shows and slot 1 hides. An empty list changes nothing.
  /// </summary>
  public void SetSelfPortrait(List<short> heros)
  {
    if (heros.Count <= 0)
      return;
    TexContainer.single.SetSprite(this.PortraitIcon((int) heros[0]), this.m_imgPortaitSelf[0]);
    for (int index = 0; index < 2; ++index)
    {
      if (index < heros.Count - 1)
      {
        this.m_objPortaitTag[index].SetActive(true);
        TexContainer.single.SetSprite(this.PortraitIcon((int) heros[index + 1]), this.m_imgPortaitSelf[index + 1]);
      }
      else
        this.m_objPortaitTag[index].SetActive(false);
    }
  }

  /// <summary>
  /// Same layout as SetSelfPortrait, but for guild-arena units. The extra slots also show each
  /// unit's nickname, looked up by AccountID. With a single hero, the whole 3V3 panel is hidden.
  /// </summary>
  public void SetPortrait3V3(List<JDRUnitView> heros)
  {
    if (heros.Count <= 0)
      return;
    TexContainer.single.SetSprite(this.PortraitIcon((int) ((JUnitMinInfo) heros[0].unitInfo).m_sUnitID), this.m_imgPortaitSelf[0]);
    if (heros.Count <= 1)
    {
      this.m_obj3V3Portrait.SetActive(false);
    }
    else
    {
      for (int index = 0; index < 2; ++index)
      {
        if (index < heros.Count - 1)
        {
          this.m_obj3V3PortraitEx[index].SetActive(true);
          TexContainer.single.SetSprite(this.PortraitIcon((int) ((JUnitMinInfo) heros[index + 1].unitInfo).m_sUnitID), this.m_img3V3Portrait[index]);
          this.m_txt3V3Name[index].text = XSingleton<WorldView>.S.GetNickName(heros[index + 1].AccountID);
        }
        else
          this.m_obj3V3PortraitEx[index].SetActive(false);
      }
    }
  }

  /// <summary>
  /// enemies[0] takes the main enemy image and up to two more fill the extra enemy slots. Unused
  /// slots are hidden and an empty list changes nothing.
  /// </summary>
  public void SetEnemyPortrait(List<short> enemies)
  {
    if (enemies.Count <= 0)
      return;
    TexContainer.single.SetSprite(this.PortraitIcon((int) enemies[0]), this.m_imgPortaitEnemy[0]);
    for (int index = 0; index < 2; ++index)
    {
      if (index < enemies.Count - 1)
      {
        this.m_objPortaitEnemy[index].SetActive(true);
        TexContainer.single.SetSprite(this.PortraitIcon((int) enemies[index + 1]), this.m_imgPortaitEnemy[index + 1]);
      }
      else
        this.m_objPortaitEnemy[index].SetActive(false);
    }
  }

  /// <summary>
  /// Unlike SetEnemyPortrait, an empty list hides the whole guild-arena enemy frame.
  /// </summary>
  public void SetEnemyPortrait3V3(List<short> enemies)
  {
    if (enemies.Count <= 0)
    {
      this.m_obj3V3FrameEnemy.SetActive(false);
    }
    else
    {
      TexContainer.single.SetSprite(this.PortraitIcon((int) enemies[0]), this.m_img3V3PortraitEnemy[0]);
      for (int index = 0; index < 2; ++index)
      {
        if (index < enemies.Count - 1)
        {
          this.m_obj3V3FrameEnemyEx[index].SetActive(true);
          TexContainer.single.SetSprite(this.PortraitIcon((int) enemies[index + 1]), this.m_img3V3PortraitEnemy[index + 1]);
        }
        else
          this.m_obj3V3FrameEnemyEx[index].SetActive(false);
      }
    }
  }

  /// <summary>
  /// The team type minus 2 picks the party slot, matching Awake where party buttons are wired to
  /// team types 2 and 3. Any other team type falls outside the two-slot arrays.
  /// </summary>
  public void SetExPortrait(JDRUnitView exUnit)
  {
    if ((UnityEngine.Object) null == (UnityEngine.Object) exUnit)
      return;
    int index = (int) exUnit.TeamType - 2;
    this.m_objTeam[index].SetActive(true);
    TexContainer.single.SetSprite(this.PortraitIcon((int) ((JUnitMinInfo) exUnit.unitInfo).m_sUnitID), this.m_imgPortaitTeam[index]);
  }

  /// <summary>
  /// Only acts for the same three dungeon types that InitAfterLoadScene shows the boss frame for.
  /// The color and grey images get the same sprite, and the color one is shown.
  /// </summary>
  public void SetBossPortait(int nBossID)
  {
    EDunType dunType = XSingleton<WorldView>.Singleton.DunType;
    if (dunType != EDunType.DUT_WING_OF_ANCIENT_BEACON_BOSS && dunType != EDunType.DUT_TOWER_OF_BABEL_BOSS && EDunType.DUT_MOON_LIGHT_HEART != dunType)
      return;
    string icon = this.PortraitIcon(nBossID);
    TexContainer.single.SetSprite(icon, this.m_imgPortraitBoss);
    TexContainer.single.SetSprite(icon, this.m_imgPortraitBossGrey);
    this.m_imgPortraitBoss.gameObject.SetActive(true);
    this.m_imgPortraitBossGrey.gameObject.SetActive(false);
  }

  public void SetBattleNodeCount(int nodeCount) => this.m_txtNodeCount.text = nodeCount.ToString();

  /// <summary>
  /// Uses the unit's team type value as the Buffs index and ignores values outside the array.
  /// </summary>
  public void BindBuffs(JDRUnitView unit)
  {
    int teamType = (int) unit.TeamType;
    if (teamType < 0 || teamType >= this.Buffs.Length)
      return;
    this.Buffs[teamType].owner = unit;
    this.Buffs[teamType].Refresh();
  }

  /// <summary>
  /// Also skips indices whose view was never assigned in Awake.
  /// </summary>
  public void RefreshBuffIcon(JDRUnitView unit)
  {
    int teamType = (int) unit.TeamType;
    if (teamType < 0 || teamType >= this.Buffs.Length || (UnityEngine.Object) null == (UnityEngine.Object) this.Buffs[teamType])
      return;
    this.Buffs[teamType].Refresh();
  }

  /// <summary>
  /// All paths are relative to this page, so renaming a node in the prefab breaks the lookup here.
  /// obj is assigned last, after every field is set.
  /// </summary>
  protected override void Awake()
  {
    base.Awake();
    Smart.BeginSearch((MonoBehaviour) this);
    Smart.IN("Info/ClipRU");
    this.txtCombo = Smart.CHILD<Text>("Count");
    Smart.OUT();
    Smart.IN("Info/ClipLD");
    this.imgMoving = Smart.CHILD<Image>("Pad");
    this.trMoving = this.imgMoving.GetComponent<RectTransform>();
    this.trPoint = Smart.CHILD<Image>("Pad/Point").GetComponent<RectTransform>();
    Smart.OUT();
    this.m_imgFullScr = this.transform.Find("FullScr").GetComponent<Image>();
    this.m_objAllInfo = this.transform.Find("Info").gameObject;
    this.m_txtTimeCount = this.transform.Find("Info/ClipCU/FrameTime/Time").GetComponent<Text>();
    this.BtnQuit = this.transform.Find("Info/ClipRU/BtnMenu").GetComponent<Button>();
    this.BtnAuto = this.transform.Find("Info/IconsNew/BtnAuto").GetComponent<ToggleAuto>();
    this.m_objIcons = this.transform.Find("Info/IconsNew").gameObject;
    this.BtnQuit.onClick.AddListener(() => this.WantToQuit());
    this.m_transUnitHps = this.transform.Find("Info/UnitHps");
    this.m_rtGaugeHp[0] = this.transform.Find("Info/ClipLU/Frame/GaugeHP/Fill").GetComponent<RectTransform>();
    this.m_rtGaugeHp[1] = this.transform.Find("Info/ClipRU/FrameEnemy/GaugeHP/Fill").GetComponent<RectTransform>();
    this.m_rtGaugeHp[6] = this.transform.Find("Info/ClipRU/BattleBoss/FrameBoss/GaugeHP/Fill").GetComponent<RectTransform>();
    this.m_txtMainHeroHp[0] = this.transform.Find("Info/ClipLU/Frame/TextHP").GetComponent<Text>();
    this.m_txtMainHeroHp[1] = this.transform.Find("Info/ClipRU/FrameEnemy/TextHP").GetComponent<Text>();
    this.m_txtMainHeroHp[6] = this.transform.Find("Info/ClipRU/BattleBoss/FrameBoss/TextHP").GetComponent<Text>();
    this.m_rtGaugeSp = this.transform.Find("Info/ClipLU/Frame/GaugeST/Fill").GetComponent<RectTransform>();
    this.m_txtSp = this.transform.Find("Info/ClipLU/Frame/TextST").GetComponent<Text>();
    this.m_canvasCharge = this.transform.Find("Info/ClipCD/Charge").GetComponent<CanvasGroup>();
    this.m_rtGaugeCharge = this.transform.Find("Info/ClipCD/Charge/Gauge").GetComponent<RectTransform>();
    this.m_objPortaitTag[0] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait1").gameObject;
    this.m_objPortaitTag[1] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait2").gameObject;
    this.m_imgPortaitSelf[0] = this.transform.Find("Info/ClipLU/Frame/Round/Portrait0").GetComponent<Image>();
    this.m_imgPortaitSelf[1] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait1/CharImg").GetComponent<Image>();
    this.m_imgPortaitSelf[2] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait2/CharImg").GetComponent<Image>();
    // Clicking the main portrait sends operation value 9 through the same path as a button press.
    this.transform.Find("Info/ClipLU/Frame/Round/Portrait0").GetComponent<Button>().onClick.AddListener((UnityAction) (() => this.InputFromUI(9)));
    for (int index = 0; index < 2; ++index)
    {
      string str = "Info/ClipLU/PortraitParty/Party" + index.ToString();
      this.m_rtGaugeHp[index + 2] = this.transform.Find(str + "/GaugeHP/Fill").GetComponent<RectTransform>();
      this.m_txtMainHeroHp[index + 2] = this.transform.Find(str + "/TextHP").GetComponent<Text>();
      this.m_objTeam[index] = this.transform.Find(str).gameObject;
      this.m_imgPortaitTeam[index] = this.transform.Find(str + "/Frame/CharImg").GetComponent<Image>();
      // Copied into a local declared inside the loop. In C# a for-loop variable is shared by all
      // iterations, so capturing index directly would give both buttons its final value.
      TeamViewType teamType = (TeamViewType) (2 + index);
      this.m_objTeam[index].GetComponentInChildren<Button>().onClick.AddListener((UnityAction) (() => this.ChangeCameraTarget(teamType, 0)));
    }
    this.m_objFrameEnemy = this.transform.Find("Info/ClipRU/FrameEnemy").gameObject;
    this.m_objMonster = this.transform.Find("Info/ClipRU/BattleMonster").gameObject;
    this.m_objNodeCount = this.transform.Find("Info/ClipRU/BattleMonster/NodeCount").gameObject;
    this.m_txtNodeCount = this.transform.Find("Info/ClipRU/BattleMonster/NodeCount/Amount").GetComponent<Text>();
    this.m_objBossRect = this.transform.Find("Info/ClipRU/BattleBoss").gameObject;
    this.m_imgPortraitBoss = this.transform.Find("Info/ClipRU/BattleBoss/FrameBoss/Portrait0/CharImg").GetComponent<Image>();
    this.m_imgPortraitBossGrey = this.transform.Find("Info/ClipRU/BattleBoss/FrameBoss/Portrait0/CharImgGrey").GetComponent<Image>();
    this.m_imgPortraitBoss.transform.GetComponent<Button>().onClick.AddListener((UnityAction) (() => this.ChangeCameraTarget(TeamViewType.Boss, 0)));
    this.m_txtBossHP = this.transform.Find("Info/ClipRU/BattleBoss/FrameBoss/TextHP").GetComponent<Text>();
    for (int index = 0; index < 2; ++index)
    {
      this.m_objPortaitEnemy[index] = this.transform.Find("Info/ClipRU/FrameEnemy/Portrait" + (index + 1).ToString()).gameObject;
      this.m_txtHpEnemy[index] = this.transform.Find("Info/ClipRU/FrameEnemy/Portrait" + (index + 1).ToString() + "/TextHP").GetComponent<Text>();
      this.imgCool[index] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait" + (index + 1).ToString() + "/Circle").GetComponent<Image>();
      this.imgCoolSec[index] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait" + (index + 1).ToString() + "/Circle/Second").GetComponent<Text>();
      this.imgCoolLight[index] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait" + (index + 1).ToString() + "/Circle/CLight").GetComponent<Image>();
      this.m_txtHpSelf[index] = this.transform.Find("Info/ClipLU/PortraitTag/Portrait" + (index + 1).ToString() + "/ImageHP/TextHP").GetComponent<Text>();
      this.m_obj3V3PortraitEx[index] = this.transform.Find("Info/ClipLU/Portrait3V3/Portrait" + (index + 1).ToString()).gameObject;
      this.m_obj3V3FrameEnemyEx[index] = this.transform.Find("Info/ClipRU/FrameEnemy3V3/Portrait" + (index + 1).ToString()).gameObject;
      this.m_txt3V3Name[index] = this.transform.Find("Info/ClipLU/Portrait3V3/Portrait" + (index + 1).ToString() + "/ImageName/TextName").GetComponent<Text>();
      this.m_img3V3Portrait[index] = this.transform.Find("Info/ClipLU/Portrait3V3/Portrait" + (index + 1).ToString() + "/CharImg").GetComponent<Image>();
      this.m_txtHP3V3[index] = this.transform.Find("Info/ClipLU/Portrait3V3/Portrait" + (index + 1).ToString() + "/ImageHP/TextHP").GetComponent<Text>();
      this.m_txtHP3V3Enemy[index + 1] = this.transform.Find("Info/ClipRU/FrameEnemy3V3/Portrait" + (index + 1).ToString() + "/TextHP").GetComponent<Text>();
    }
    for (int index = 0; index < 3; ++index)
    {
      this.m_imgPortaitEnemy[index] = this.transform.Find("Info/ClipRU/FrameEnemy/Portrait" + index.ToString() + "/CharImg").GetComponent<Image>();
      this.m_img3V3PortraitEnemy[index] = this.transform.Find("Info/ClipRU/FrameEnemy3V3/Portrait" + index.ToString() + "/CharImg").GetComponent<Image>();
    }
    // These keys are the SkillButton.Type values that UpdateCooltime and SetSkillIcon look up.
    this.dicSkillBtn.Add(0, this.transform.Find("Info/IconsNew/IconAvoid").GetComponent<SkillButton>());
    this.dicSkillBtn.Add(1, this.transform.Find("Info/IconsNew/IconDef").GetComponent<SkillButton>());
    this.dicSkillBtn.Add(2, this.transform.Find("Info/IconsNew/IconSkillA").GetComponent<SkillButton>());
    this.dicSkillBtn.Add(3, this.transform.Find("Info/IconsNew/IconSkillB").GetComponent<SkillButton>());
    this.dicSkillBtn.Add(4, this.transform.Find("Info/IconsNew/IconSkillC").GetComponent<SkillButton>());
    this.Buffs[0] = this.transform.Find("Info/ClipLU/Buffs").GetComponent<GUIMagicEffectView>();
    this.Buffs[1] = this.transform.Find("Info/ClipRU/FrameEnemy/Buffs").GetComponent<GUIMagicEffectView>();
    this.Buffs[6] = this.transform.Find("Info/ClipRU/BattleBoss/FrameBoss/Buffs").GetComponent<GUIMagicEffectView>();
    this.m_obj3V3Portrait = this.transform.Find("Info/ClipLU/Portrait3V3").gameObject;
    this.m_obj3V3FrameEnemy = this.transform.Find("Info/ClipRU/FrameEnemy3V3").gameObject;
    this.m_txtHP3V3Enemy[0] = this.transform.Find("Info/ClipRU/FrameEnemy3V3/TextHP").GetComponent<Text>();
    this.m_rtHPGuage3V3Enemy = this.transform.Find("Info/ClipRU/FrameEnemy3V3/GaugeHP/Fill").GetComponent<RectTransform>();
    this.groupShadow = this.transform.Find("Subtitle/Shadow/Image").GetComponent<CanvasGroup>();
    this.objSubtitle = this.transform.Find("Subtitle").gameObject;
    this.textName = this.transform.Find("Subtitle/Name").GetComponent<Text>();
    this.textNick = this.transform.Find("Subtitle/Nick").GetComponent<Text>();
    JDRPagePlay.DYNAMIC_PAD = Info.optionInfo.Get(JOptionInfo.EOptionType.ControlPad) == 1;
    this.NotifyMessage = transform.FindChild<Image>("NotifyMessage");
    NotifyText = transform.FindChild<Text>("NotifyText");
    this.trButtons = transform.Find("Info/IconsNew").GetComponent<RectTransform>();
    JDRPagePlay.obj = this;
  }

  /// <summary>
  /// A battle left without DoQuit or BackScene is ended here. obj is cleared so static users stop
  /// touching the destroyed page.
  /// </summary>
  protected override void OnDestroy()
  {
    base.OnDestroy();
    if (!this.quit_from_battle_manually)
      XSingleton<JDRAppliaction>.S.TerminateBattle();
    JDRPagePlay.obj = (JDRPagePlay) null;
  }

  /// <summary>
  /// Runs after Awake, so trMoving is set. Pad geometry is converted to screen pixels: at 1920×1080
  /// the dead zone is 38.4 px and the capture radius is 226.8 px.
  /// </summary>
  protected override void Start()
  {
    JDRPagePlay.centerMoving = new Vector2(this.trMoving.localPosition.x * Info.UI2SCR, this.trMoving.localPosition.y * Info.UI2SCR);
    JDRPagePlay.centerMovingTouch = JDRPagePlay.centerMoving;
    JDRPagePlay.distInvalideMoving = (float) ((double) Info.WidthScreen * 0.0200000004470348);
    JDRPagePlay.distValideMoving = (float) ((double) Info.HeightScreen * 0.210000008344651);
    CommandMgr.sharedMgr().AddSceneExitCallBack("JDRPagePlay", "new_battle_scene_exit");
    base.Start();
  }

  /// <summary>
  /// Shows a localised notice for 4.5 seconds. Update hides it, and a repeated call pushes the
  /// deadline back.
  /// </summary>
  public void ShowNotifyTalkTopic(string keyIndex)
  {
    NotifyMessage.ActiveSelfObject(true);
    hideTime = Time.time + 4.5f;
    NotifyText.text = STR.Get(keyIndex);
  }

  /// <summary>
  /// Movement is handled before key operations, so a FireOperation in the same frame uses the
  /// curDir just set. The notice hides once hideTime is positive and has passed.
  /// </summary>
  protected override void Update()
  {
    base.Update();
    this.UpdateMoving();
    this.UpdateOperation();
    if ((double) this.hideTime <= 0.0 || (double) this.hideTime >= (double) Time.time)
      return;
    NotifyMessage.ActiveSelfObject(false);
    this.hideTime = -1f;
  }

  public void OnPressAtk(int btn) => this.InputFromUI(btn);

  /// <summary>
  /// Both branches request quit and set quit_from_battle_manually before leaving, so OnDestroy does
  /// not call TerminateBattle itself. Local gates load DungeonGate, show the full-screen cover and
  /// terminate after 0.5 seconds. Other gates go through BackScene without the delayed terminate.
  /// </summary>
  public void DoQuit()
  {
    if (this.curGate == null)
      return;
    if (XSingleton<JDRAppliaction>.S.Current != null && XSingleton<JDRAppliaction>.S.Current is LocalGate)
    {
      this.curGate.RequestQuit();
      this.quit_from_battle_manually = true;
      JDRPagePlay.LoadScene("DungeonGate", "open_fight_tower");
      this.m_imgFullScr.gameObject.SetActive(true);
      CoroutineMgr.single.PerformAfterSeconds(0.5f, (UnityAction) (() => XSingleton<JDRAppliaction>.S.TerminateBattle()));
    }
    else
    {
      this.curGate.RequestQuit();
      this.quit_from_battle_manually = true;
      this.BackScene(false);
    }
  }

  /// <summary>
  /// Runs the "back_scene" command and queues a load callback: "open_fight_tower" for local gates,
  /// or "PopupLenus" for the sand table. It then covers the screen. Only when bExitNetInstant is
  /// true is the battle terminated, 0.5 seconds later.
  /// </summary>
  public void BackScene(bool bExitNetInstant = true)
  {
    this.ExcuteCommand("back_scene");
    if (XSingleton<JDRAppliaction>.S.Current != null && XSingleton<JDRAppliaction>.S.Current is LocalGate)
      CommandMgr.sharedMgr().AddSceneLoadCallBack("DungeonGate", "open_fight_tower");
    else if (XSingleton<WorldView>.Singleton.DunType == EDunType.DUT_SAND_TABLE)
      CommandMgr.sharedMgr().AddSceneLoadCallBack(JDRPagePlay.GateScene, "PopupLenus");
    this.m_imgFullScr.gameObject.SetActive(true);
    if (!bExitNetInstant)
      return;
    CoroutineMgr.single.PerformAfterSeconds(0.5f, (UnityAction) (() => XSingleton<JDRAppliaction>.S.TerminateBattle()));
  }

  /// <summary>
  /// In these four dungeon types the menu button opens a confirm box whose confirm command is
  /// "QuitBattleNew". In all others it only posts the "UI25487" message.
  /// </summary>
  private void WantToQuit()
  {
    if (XSingleton<WorldView>.Singleton.DunType == EDunType.DUT_SAND_TABLE || XSingleton<WorldView>.Singleton.DunType == EDunType.DUT_MOIRA || XSingleton<WorldView>.Singleton.DunType == EDunType.DUT_ARENA || EDunType.DUT_DEFENCE == XSingleton<WorldView>.Singleton.DunType)
    {
      PageMsgBox pageMsgBox = PageMgr.AddMsgBox();
      pageMsgBox.SetTitle(STR.Get("UI0000"));
      pageMsgBox.SetConfirm(STR.Get("UI0002"), "QuitBattleNew");
      pageMsgBox.SetBtnX((string) null);
    }
    else
      PageMgr.AddSystemMessage("UI25487", string.Empty);
  }

  /// <summary>
  /// Tells the main unit to switch auto, then moves the mode value up by one, wrapping to HAND when
  /// it reaches 2.
  /// </summary>
  public void AutoEvent()
  {
    if ((UnityEngine.Object) null != (UnityEngine.Object) XSingleton<WorldView>.Singleton.mainUnitView)
      XSingleton<WorldView>.Singleton.mainUnitView.FireOperation(JDRUnit.PlayerOperation.switch_auto, this.curDir);
    int nextMode = (int) this.operateMode + 1;
    this.operateMode = nextMode == 2 ? ToggleAuto.FightOperateMode.HAND : (ToggleAuto.FightOperateMode) nextMode;
    this.BtnAuto.SetAuto((int) this.operateMode);
  }

  public void InitAuto(JDRUnit.ControlBy control_by)
  {
    this.operateMode = control_by == JDRUnit.ControlBy.AI ? ToggleAuto.FightOperateMode.AUTO : ToggleAuto.FightOperateMode.HAND;
    this.BtnAuto.SetAuto((int) this.operateMode);
  }

  /// <summary>
  /// Negative dmg is damage and positive is healing. Zero is dropped unless it is an avoid, which
  /// still shows. Colours take the first match in this order: heal, avoid, friendly, critical,
  /// pierce, immune, normal. For example, dmg −50 that is both critical and pierce shows 50 in the
  /// critical colour.
  /// </summary>
  public void AddDamage(
    Vector3 posHit,
    int dmg,
    bool friendly,
    bool critical,
    bool avoid,
    bool immune,
    bool pierce,
    bool rival = false)
  {
    if (dmg == 0 && !avoid)
      return;
    EnumDamage key = EnumDamage.DAMAGE;
    string uiTemplate = "damage";
    string objName = "damage";
    GameObject gameObject;
    RectTransform component;
    // Reuses a pooled object when one is queued. Otherwise a new one is created from the "damage"
    // template and parented to this page.
    if (this.DamagePool.ContainsKey(key) && this.DamagePool[key].Count > 0)
    {
      gameObject = (GameObject) this.DamagePool[key].Dequeue();
      component = (RectTransform) gameObject.transform;
      gameObject.SetActive(true);
    }
    else
    {
      gameObject = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get(uiTemplate));
      gameObject.name = "Damage";
      component = (RectTransform) gameObject.transform;
      component.SetParent(this.transform);
    }
    if (objName == "damagecri")
      this.listCritical.Add(gameObject.transform);
    else if (this.listCritical.Count > 0 && (UnityEngine.Object) component != (UnityEngine.Object) null)
      component.SetSiblingIndex(this.listCritical[0].GetSiblingIndex());
    Damage damage = gameObject.GetComponent<Damage>();
    damage.posWorld = posHit;
    damage.Dmg = Mathf.Abs(dmg);
    damage.ScaleRevise = this.damageTextScale;
    if (dmg > 0)
    {
      damage.color = JDRPagePlay.COL_HEAL;
      damage.add_plus = true;
    }
    else if (avoid)
      damage.color = JDRPagePlay.COL_BAD;
    else if (friendly)
      damage.color = JDRPagePlay.COL_FRIENDLY;
    else if (critical)
      damage.color = JDRPagePlay.COL_CRITICAL;
    else if (pierce)
      damage.color = JDRPagePlay.COL_PIERCE;
    else if (immune)
      damage.color = JDRPagePlay.COL_BAD;
    else
      damage.color = JDRPagePlay.COL_NOR;
    // Pooled objects keep their old fields, so add_plus must be cleared for damage after an
    // earlier use as a heal.
    if (dmg < 0)
      damage.add_plus = false;
    damage.avoid = avoid;
    damage.immune = immune;
    damage.pierce = pierce;
    damage.rival = rival;
    damage.Init();
  }

  /// <summary>
  /// Same pooling as AddDamage, but the word is moved to the last sibling so it is drawn above the
  /// other texts. It always uses a fixed green colour.
  /// </summary>
  public void AddWord(Vector3 posHit, string word)
  {
    GameObject gameObject;
    RectTransform component;
    if (this.DamagePool.ContainsKey(EnumDamage.DAMAGEWORD) && this.DamagePool[EnumDamage.DAMAGEWORD].Count > 0)
    {
      gameObject = (GameObject) this.DamagePool[EnumDamage.DAMAGEWORD].Dequeue();
      component = (RectTransform) gameObject.transform;
      gameObject.SetActive(true);
    }
    else
    {
      gameObject = ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("damageword"));
      gameObject.name = "Damage";
      component = (RectTransform) gameObject.transform;
      component.SetParent(this.transform);
    }
    component.SetAsLastSibling();
    DamageWord damageWord = gameObject.GetComponent<DamageWord>();
    damageWord.posWorld = posHit;
    damageWord.word = word;
    damageWord.color = new Color32(47, byte.MaxValue, 104, byte.MaxValue);
    damageWord.Init();
  }

  public void ResetCombo() => this.combo = 0;

  /// <summary>
  /// Example: hits at 10.0 s, 10.8 s and 12.0 s count 1, 2, then 1 again, because the third hit is
  /// 1.2 s after the second.
  /// </summary>
  public void AddCombo()
  {
    if (!this.show_combo)
      return;
    if ((double) Time.timeSinceLevelLoad < (double) this.timeToCombo + 1.0)
      ++this.combo;
    else
      this.combo = 1;
    this.timeToCombo = Time.timeSinceLevelLoad;
    this.txtCombo.text = this.combo.ToString();
    if ((double) Time.timeSinceLevelLoad >= (double) this.timeToCombo + 0.5)
      return;
    this.StartAni("combo");
  }

  public void RemoveCriticalDamage(Transform tr) => this.listCritical.Remove(tr);

  /// <summary>
  /// A negative rate shows "0%". Otherwise the rate is clamped to [0, 1] and shown as ceil(rate ×
  /// 100) with a minimum of 1, so 0.004 and 0 both show "1%". Slot index 0 is a team's main unit,
  /// and higher indices are its extra units.
  /// </summary>
  public void RefreshHPUI(JDRUnitView unit, float hpRate)
  {
    string str = "0%";
    if ((double) hpRate >= 0.0)
    {
      hpRate = Mathf.Clamp(hpRate, 0.0f, 1f);
      str = Mathf.Max(1, Mathf.CeilToInt(hpRate * 100f)).ToString() + "%";
    }
    int slotIndex = XSingleton<WorldView>.Singleton.SlotIndex(unit);
    // In the guild arena, friendly and enemy main units use different gauges. Extra units only get
    // text: a friendly slot s writes m_txtHP3V3[s − 1] and an enemy slot s writes
    // m_txtHP3V3Enemy[s].
    if (XSingleton<WorldView>.Singleton.DunType == EDunType.DUT_GUILD_ARENA)
    {
      if (slotIndex == 0)
      {
        if (unit.IsFriendlyToMainUnit())
        {
          this.m_rtGaugeHp[0].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hpRate * this.hpGaugeWidth[0]);
          this.m_txtMainHeroHp[0].text = str;
        }
        else
        {
          this.m_rtHPGuage3V3Enemy.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hpRate * this.hpGaugeWidth[1]);
          this.m_txtHP3V3Enemy[0].text = str;
        }
      }
      else if (slotIndex > 0)
      {
        if (unit.IsFriendlyToMainUnit())
          this.m_txtHP3V3[slotIndex - 1].text = str;
        else
          this.m_txtHP3V3Enemy[slotIndex].text = str;
      }
      if (slotIndex >= 0 && slotIndex < 3)
      {
        switch (unit.TeamType)
        {
          case TeamViewType.Self:
            // At zero HP the portrait gets a new grey-shader material. Setting material back to
            // null restores the default.
            this.m_imgPortaitSelf[slotIndex].material = (double) hpRate > 0.0 ? (Material) null : new Material(Bundle.single.UiGreyShader);
            break;
          case TeamViewType.Enemy:
            this.m_img3V3PortraitEnemy[slotIndex].material = (double) hpRate > 0.0 ? (Material) null : new Material(Bundle.single.UiGreyShader);
            break;
        }
      }
    }
    else
    {
      if (slotIndex == 0)
      {
        int teamType = (int) unit.TeamType;
        // Outside the guild arena, the team type value indexes both the gauge and the width. Only
        // team types whose entries Awake filled can be drawn here.
        this.m_rtGaugeHp[teamType].SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hpRate * this.hpGaugeWidth[teamType]);
        this.m_txtMainHeroHp[teamType].text = str;
      }
      else if (slotIndex > 0)
      {
        switch (unit.TeamType)
        {
          case TeamViewType.Self:
            // Tag texts cover slots 1 and 2, so larger slot indices are skipped.
            if (slotIndex > this.m_txtHpSelf.Length)
              break;
            this.m_txtHpSelf[slotIndex - 1].text = str;
            break;
          case TeamViewType.Enemy:
            if (slotIndex > this.m_txtHpEnemy.Length)
              break;
            this.m_txtHpEnemy[slotIndex - 1].text = str;
            break;
        }
      }
      if (slotIndex >= 0 && slotIndex < 3)
      {
        switch (unit.TeamType)
        {
          case TeamViewType.Self:
            this.m_imgPortaitSelf[slotIndex].material = (double) hpRate > 0.0 ? (Material) null : new Material(Bundle.single.UiGreyShader);
            break;
          case TeamViewType.Ex1:
            this.m_imgPortaitTeam[0].material = (double) hpRate > 0.0 ? (Material) null : new Material(Bundle.single.UiGreyShader);
            break;
          case TeamViewType.Ex2:
            this.m_imgPortaitTeam[1].material = (double) hpRate > 0.0 ? (Material) null : new Material(Bundle.single.UiGreyShader);
            break;
          case TeamViewType.Enemy:
            this.m_imgPortaitEnemy[slotIndex].material = (double) hpRate > 0.0 ? (Material) null : new Material(Bundle.single.UiGreyShader);
            break;
          // The boss swaps between its color and grey images instead of changing material.
          case TeamViewType.Boss:
            this.m_imgPortraitBoss.gameObject.SetActive((double) hpRate > 0.0);
            this.m_imgPortraitBossGrey.gameObject.SetActive((double) hpRate <= 0.0);
            break;
        }
      }
    }
  }

  /// <summary>
  /// Width = cur / max × 187. With 50 of 200 that is 46.75, and the text reads "50/200" after
  /// truncating both values. Skill button colours are refreshed afterwards.
  /// </summary>
  public void RefreshSPUI(float curSkillEnergy, float maxSkillEnergy)
  {
    this.m_rtGaugeSp.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, curSkillEnergy / maxSkillEnergy * JDRPagePlay.ST_GAUGE_WIDTH);
    this.m_txtSp.text = ((int) curSkillEnergy).ToString() + "/" + ((int) maxSkillEnergy).ToString();
    foreach (SkillButton skillButton in this.dicSkillBtn.Values)
      skillButton.RefreshButtonColor();
  }

  /// <summary>
  /// Bumping the token before starting makes any charge coroutine already running stop after its
  /// next frame.
  /// </summary>
  public void StartCharge()
  {
    ++this.uidCharge;
    this.StartCoroutine(this.AnimateCharge(this.uidCharge));
  }

  /// <summary>
  /// Ends at once if the main unit is not charging when started. The fill follows the charge rate ×
  /// 310 and leaves the loop without waiting once full. The fade uses unscaled time, so it also
  /// runs while the game is paused.
  /// </summary>
  private IEnumerator AnimateCharge(int uid)
  {
    JDRUnitView unit = XSingleton<WorldView>.Singleton.mainUnitView;
    if ((UnityEngine.Object) unit == (UnityEngine.Object) null || !unit.IsCharging())
      yield break;
    this.m_canvasCharge.gameObject.SetActive(true);
    this.m_canvasCharge.alpha = 1f;
    while ((UnityEngine.Object) unit != (UnityEngine.Object) null && unit.IsCharging())
    {
      float rate = unit.GetChargeRate();
      this.m_rtGaugeCharge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rate * JDRPagePlay.CHARGE_GAUGE_WIDTH);
      if ((double) rate >= 1.0)
        break;
      yield return (object) null;
      if (uid < this.uidCharge)
        yield break;
    }
    // Holds full alpha for 0.5 s, then fades over another 0.5 s as alpha = 1 − 2 × elapsed.
    // Example: 0.75 s after the loop, elapsed is 0.25 and alpha is 0.5.
    float timeToFade = Time.unscaledTime + 0.5f;
    while (true)
    {
      float elapsed = Mathf.Max(0.0f, Time.unscaledTime - timeToFade);
      this.m_canvasCharge.alpha = Mathf.Max(0.0f, (float) (1.0 - (double) elapsed * 2.0));
      if ((double) this.m_canvasCharge.alpha == 0.0)
        break;
      yield return (object) null;
      if (uid < this.uidCharge)
        yield break;
    }
    this.m_canvasCharge.gameObject.SetActive(false);
  }

  public void StartLifeTimer() => this.StartCoroutine(this.AnimateLifeTimer());

  /// <summary>
  /// Shares the charge canvas, but the bar drains as (1 − rate) × 310. It stops when the unit sets
  /// stop_life_timer or the rate is exactly 1. It takes no uidCharge token, so StartCharge does not
  /// stop it.
  /// </summary>
  private IEnumerator AnimateLifeTimer()
  {
    JDRUnitView view = XSingleton<WorldView>.Singleton.mainUnitView;
    this.m_canvasCharge.gameObject.SetActive(true);
    this.m_canvasCharge.alpha = 1f;
    while (!view.stop_life_timer)
    {
      float rate = view.GetLifeTimerRate();
      this.m_rtGaugeCharge.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (float) (1.0 - (double) rate) * JDRPagePlay.CHARGE_GAUGE_WIDTH);
      if ((double) rate == 1.0)
        break;
      yield return (object) null;
    }
    float timeToFade = Time.unscaledTime + 0.5f;
    while (true)
    {
      float elapsed = Mathf.Max(0.0f, Time.unscaledTime - timeToFade);
      this.m_canvasCharge.alpha = Mathf.Max(0.0f, (float) (1.0 - (double) elapsed * 2.0));
      if ((double) this.m_canvasCharge.alpha != 0.0)
        yield return (object) null;
      else
        break;
    }
    this.m_canvasCharge.gameObject.SetActive(false);
  }

  /// <summary>
  /// Keyboard mapping. When several keys are held, the first in the order Z, X, C, V, Space, D
  /// wins. Only a change is forwarded, and letting go of all keys forwards the byte.MaxValue "none"
  /// value.
  /// </summary>
  private void UpdateOperation()
  {
    if (this.curGate == null || (UnityEngine.Object) this.curGate.GetMainUnitView() == (UnityEngine.Object) null || this.curGate.GetMainUnitView().GetLocalState() == TalnoTec.IXRANOWorld.Elements.JDRUnit.State.DIED)
      return;
    JDRUnit.PlayerOperation btn = (JDRUnit.PlayerOperation) byte.MaxValue;
    if (Input.GetKey(KeyCode.Z))
      btn = JDRUnit.PlayerOperation.e_Normal_attack;
    else if (Input.GetKey(KeyCode.X))
      btn = JDRUnit.PlayerOperation.e_Skill_X;
    else if (Input.GetKey(KeyCode.C))
      btn = JDRUnit.PlayerOperation.e_Skill_C;
    else if (Input.GetKey(KeyCode.V))
      btn = JDRUnit.PlayerOperation.e_Skill_V;
    else if (Input.GetKey(KeyCode.Space))
      btn = JDRUnit.PlayerOperation.e_World_Operate;
    else if (Input.GetKey(KeyCode.D))
      btn = JDRUnit.PlayerOperation.e_AVOID;
    if (this.btnStateOnKey == btn)
      return;
    this.btnStateOnKey = btn;
    this.InputFromUI((int) btn);
  }

  public Vector3 PadDir => this.curDir;

  /// <summary>
  /// btnState is recorded before the main unit check, so a press made while no main unit exists
  /// still blocks an identical press later.
  /// </summary>
  private void InputFromUI(int btn)
  {
    if (this.curGate == null || (int) this.btnState == btn)
      return;
    this.btnState = (JDRUnit.PlayerOperation) btn;
    if ((UnityEngine.Object) null == (UnityEngine.Object) XSingleton<WorldView>.Singleton.mainUnitView)
      return;
    XSingleton<WorldView>.Singleton.mainUnitView.FireOperation(this.btnState, this.curDir);
  }

  /// <summary>
  /// Resets the state to "none" and fires it, so the next press of the same button passes
  /// InputFromUI's repeat check.
  /// </summary>
  private void ReleaseInputFromUI(int btn)
  {
    this.btnState = (JDRUnit.PlayerOperation) byte.MaxValue;
    if ((UnityEngine.Object) null == (UnityEngine.Object) XSingleton<WorldView>.Singleton || (UnityEngine.Object) null == (UnityEngine.Object) XSingleton<WorldView>.Singleton.mainUnitView || (UnityEngine.Object) null == (UnityEngine.Object) XSingleton<WorldView>.Singleton.mainUnitView)
      return;
    XSingleton<WorldView>.Singleton.mainUnitView.FireOperation(this.btnState, this.curDir);
  }

  /// <summary>
  /// Does nothing while paused, without a living main unit, or while the pad is not active in the
  /// hierarchy. When unit brains are disabled it sends zero movement.
  /// </summary>
  public void UpdateMoving()
  {
    if ((double) Time.timeScale <= 0.0 || (UnityEngine.Object) XSingleton<WorldView>.Singleton == (UnityEngine.Object) null || (UnityEngine.Object) XSingleton<WorldView>.Singleton.mainUnitView == (UnityEngine.Object) null || XSingleton<WorldView>.Singleton.mainUnitView.Died() || (bool) (UnityEngine.Object) JDRPagePlay.obj && !JDRPagePlay.obj.trMoving.gameObject.activeInHierarchy)
      return;
    if (!XSingleton<WorldView>.Singleton.EnableUnitBrain)
    {
      this.MoveFromUI(Vector3.zero);
    }
    else
    {
      bool touching = false;
      bool moving = false;
      float angle = 0.0f;
      bool found = false;
      Vector2 position = Vector2.zero;
      // A touch that already owns the pad is used. Until one is found, the first touch within
      // distValideMoving of the centre takes ownership. With no match, ownership is released.
      foreach (Touch touch in Input.touches)
      {
        if (touch.fingerId == JDRPagePlay.idMovingTouch)
        {
          found = true;
          position = touch.position;
        }
        else if ((double) Vector2.Distance(touch.position, JDRPagePlay.centerMoving) < (double) JDRPagePlay.distValideMoving && !found)
        {
          found = true;
          position = touch.position;
          JDRPagePlay.idMovingTouch = touch.fingerId;
          JDRPagePlay.centerMovingTouch = JDRPagePlay.centerMoving;
        }
      }
      if (found)
      {
        if ((bool) (UnityEngine.Object) JDRPagePlay.obj)
          JDRPagePlay.obj.scrTouchPos = position;
        Vector2 normalized = position - JDRPagePlay.centerMovingTouch;
        float magnitude = normalized.magnitude;
        normalized.Normalize();
        // Converts the offset to a heading in degrees, where 57.29578 is degrees per radian. Acos
        // of y gives the angle from screen-up, and x supplies the sign. A touch straight right of
        // the centre gives (1, 0), so 90°, which rotates forward to world +X. Straight up gives
        // 0°, which is +Z.
        float degrees = Mathf.Acos(normalized.y) * 57.29578f;
        moving = (double) magnitude > (double) JDRPagePlay.distInvalideMoving;
        angle = (double) normalized.x > 0.0 ? degrees : -degrees;
        touching = true;
      }
      else
        JDRPagePlay.idMovingTouch = -1;
      // Touching is true even inside the dead zone, so the pad visual reacts to a touch that
      // produces no movement.
      if ((bool) (UnityEngine.Object) JDRPagePlay.obj)
        JDRPagePlay.obj.SetMoving(touching);
      if (moving)
      {
        Vector3 moveDir = Quaternion.Euler(0.0f, angle, 0.0f) * Vector3.forward;
        this.MoveFromUI(moveDir);
      }
      else
        this.MoveFromUI(Vector3.zero);
    }
  }

  /// <summary>
  /// Starts the pad animation only when the pressed state changes and no animation is running. The
  /// running coroutine reads pushMoving each frame and follows later changes.
  /// </summary>
  public void SetMoving(bool moving)
  {
    if (this.pushMoving == moving)
      return;
    this.pushMoving = moving;
    if (this.animatingMoving)
      return;
    this.StartCoroutine(this.AnimateMoving());
  }

  /// <summary>
  /// rateAniMoving moves toward 1 while pressed and toward 0 when released, at 6 per second, so a
  /// full change takes about 0.17 s. At rate 1 the pad is scaled 1.1, the point 1.2, and the pad
  /// alpha goes from 0.5 to 1.
  /// </summary>
  private IEnumerator AnimateMoving()
  {
    this.animatingMoving = true;
    float rateAdjust = -1f;
    Vector2 lastAnchoredPos = Vector2.zero;
    Vector2 lastCenterMoving = JDRPagePlay.centerMoving;
    while (true)
    {
      float spd = this.pushMoving ? Time.unscaledDeltaTime : -Time.unscaledDeltaTime;
      this.rateAniMoving = Mathf.Clamp(this.rateAniMoving + spd * 6f, 0.0f, 1f);
      // Scale and colour are only rewritten when the rate actually changed since the last frame.
      if ((double) rateAdjust != (double) this.rateAniMoving)
      {
        rateAdjust = this.rateAniMoving;
        float padScale = 1f + this.rateAniMoving * 0.1f;
        this.trMoving.localScale = Vector3.one * padScale;
        float pointScale = 1f + this.rateAniMoving * 0.2f;
        this.trPoint.localScale = Vector3.one * pointScale;
        this.imgMoving.color = new Color(1f, 1f, 1f, (float) ((double) this.rateAniMoving * 0.5 + 0.5));
      }
      if (this.pushMoving)
      {
        // The finger offset is converted from screen to UI units and clamped to a radius of 100,
        // so the knob stays inside the pad.
        Vector2 touchOffset = this.scrTouchPos - JDRPagePlay.centerMovingTouch;
        touchOffset *= Info.SCR2UI;
        Vector2 anchoredPosition = Vector2.ClampMagnitude(touchOffset, 100f);
        this.trPoint.anchoredPosition = anchoredPosition;
        lastAnchoredPos = anchoredPosition;
      }
      else
      {
        // After release the knob shrinks back toward the centre with the rate. The coroutine ends
        // once the rate reaches 0.
        this.trPoint.anchoredPosition = lastAnchoredPos * this.rateAniMoving;
        if ((double) this.rateAniMoving == 0.0)
          break;
      }
      yield return (object) null;
    }
    this.animatingMoving = false;
  }

  public void StartSubtitle(Unit_config info, float rest_time = -1f)
  {
    this.StartSubtitle(STR.Get(info.Prefixes), STR.Get(info.Name), rest_time);
  }

  public void StartSubtitle(Monster_config info, float rest_time = -1f)
  {
    this.StartSubtitle(STR.Get(info.Nick), STR.Get(info.Name), rest_time);
  }

  /// <summary>
  /// A rest_time of −1 selects the default 0.4 s delay before the animation starts.
  /// </summary>
  public void StartSubtitle(string nick, string name, float rest_time = -1f)
  {
    this.textNick.text = STR.Get(nick);
    this.textName.text = STR.Get(name);
    if ((double) rest_time == -1.0)
      rest_time = JDRPagePlay.SUB_REST_TIME;
    this.StartCoroutine(this.AnimateSubtitle(rest_time));
  }

  public override void UpdateFocus() => base.UpdateFocus();

  /// <summary>
  /// Each call takes a new id. When a newer subtitle starts, this one clears its alphas and stops
  /// after its next frame. The wait and the animation both use unscaled time. The nick plays from 0
  /// to 2.5 s and the name from 0.2 to 2.7 s.
  /// </summary>
  private IEnumerator AnimateSubtitle(float rest_time)
  {
    ++this.idSubtitle;
    int id = this.idSubtitle;
    float elapsed = 0.0f;
    while ((double) elapsed < (double) rest_time)
    {
      elapsed += Time.unscaledDeltaTime;
      yield return (object) null;
    }
    this.objSubtitle.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 10f);
    this.objSubtitle.SetActive(true);
    Color colNick = this.textNick.color;
    colNick.a = 0.0f;
    this.textNick.color = colNick;
    Color colName = this.textName.color;
    colName.a = 0.0f;
    this.textName.color = colName;
    float yNick = this.textNick.rectTransform.anchoredPosition.y;
    float yName = this.textName.rectTransform.anchoredPosition.y;
    this.groupShadow.alpha = 0.0f;
    elapsed = 0.0f;
    bool soundB = true;
    // The "flash" sound plays here and once more after SUB_GAP, when the name starts.
    SoundContainer.single.Play("flash", 1.4f, true);
    JDRModel.JDRDebug.Log((object) "Start AnimateSubtitle ");
    while ((double) elapsed < (double) JDRPagePlay.SUB_TOTAL_TIME)
    {
      elapsed += Time.unscaledDeltaTime;
      if ((double) elapsed > (double) JDRPagePlay.SUB_GAP && soundB)
      {
        soundB = false;
        SoundContainer.single.Play("flash", 1.4f, true);
      }
      if ((double) elapsed < (double) JDRPagePlay.SUB_FLOW_TIME)
      {
        float rateNick = Mathf.Min(1f, elapsed / JDRPagePlay.SUB_FLOW_TIME);
        // The flow term moves the nick from −100 to +100, and subtracting SUB_NICK_FLOW shifts
        // that to −200..0. At elapsed 1.25 the rate is 0.5, so x = −100.
        float flowNick = JDRPagePlay.SUB_NICK_FLOW * (rateNick * 2f - 1f);
        float outNick = 0.0f;
        // In the first 0.3 s the nick eases in from 1000 to the left, because (sin − 1) × 1000
        // starts at −1000. In the last 0.3 s it eases out 1000 to the right.
        if ((double) elapsed > (double) JDRPagePlay.SUB_FLOW_TIME - (double) JDRPagePlay.SUB_HUIK_TIME)
        {
          outNick = (float) (((double) elapsed - (double) JDRPagePlay.SUB_FLOW_TIME + (double) JDRPagePlay.SUB_HUIK_TIME) / (double) JDRPagePlay.SUB_HUIK_TIME);
          outNick = Mathf.Sin((float) ((double) outNick * 3.14159274101257 * 0.5));
          outNick *= JDRPagePlay.SUB_OUT;
        }
        else if ((double) elapsed < (double) JDRPagePlay.SUB_HUIK_TIME)
        {
          outNick = elapsed / JDRPagePlay.SUB_HUIK_TIME;
          outNick = Mathf.Sin((float) ((double) outNick * 3.14159274101257 * 0.5)) - 1f;
          outNick *= JDRPagePlay.SUB_OUT;
        }
        this.textNick.rectTransform.anchoredPosition = new Vector2((float) ((double) flowNick + (double) outNick - (double) JDRPagePlay.SUB_NICK_FLOW), yNick);
        float alphaNick = 1f;
        // The nick fades in over SUB_ALPHA_TIME and fades out over the last 0.2 s. At 2.4 s alpha
        // is 1 − (2.4 − 2.5 + 0.2) / 0.2 = 0.5.
        if ((double) elapsed > (double) JDRPagePlay.SUB_FLOW_TIME - (double) JDRPagePlay.SUB_ALPHA_TIME)
          alphaNick -= (float) (((double) elapsed - (double) JDRPagePlay.SUB_FLOW_TIME + (double) JDRPagePlay.SUB_ALPHA_TIME) / (double) JDRPagePlay.SUB_ALPHA_TIME);
        else if ((double) elapsed < (double) JDRPagePlay.SUB_FLOW_TIME)
          alphaNick = elapsed / JDRPagePlay.SUB_ALPHA_TIME;
        colNick.a = alphaNick;
        this.textNick.color = colNick;
      }
      float elapsedName = elapsed - JDRPagePlay.SUB_GAP;
      if ((double) elapsedName >= 0.0 && (double) elapsedName < (double) JDRPagePlay.SUB_FLOW_TIME)
      {
        float rateName = Mathf.Min(1f, elapsedName / JDRPagePlay.SUB_FLOW_TIME);
        float flowName = JDRPagePlay.SUB_NAME_FLOW * (rateName * 2f - 1f);
        float outName = 0.0f;
        if ((double) elapsedName > (double) JDRPagePlay.SUB_FLOW_TIME - (double) JDRPagePlay.SUB_HUIK_TIME)
        {
          outName = (float) (((double) elapsedName - (double) JDRPagePlay.SUB_FLOW_TIME + (double) JDRPagePlay.SUB_HUIK_TIME) / (double) JDRPagePlay.SUB_HUIK_TIME);
          outName = Mathf.Sin((float) ((double) outName * 3.14159274101257 * 0.5));
          outName *= JDRPagePlay.SUB_OUT;
        }
        else if ((double) elapsedName < (double) JDRPagePlay.SUB_HUIK_TIME)
        {
          outName = elapsedName / JDRPagePlay.SUB_HUIK_TIME;
          outName = Mathf.Sin((float) ((double) outName * 3.14159274101257 * 0.5)) - 1f;
          outName *= JDRPagePlay.SUB_OUT;
        }
        // The ease term is subtracted here, so the name enters from the right and leaves to the
        // left, opposite to the nick. The constant offset is −(−150 × 0.3) = +45.
        this.textName.rectTransform.anchoredPosition = new Vector2((float) ((double) flowName - (double) outName - (double) JDRPagePlay.SUB_NAME_FLOW * 0.300000011920929), yName);
        float alphaName = 1f;
        if ((double) elapsedName > (double) JDRPagePlay.SUB_FLOW_TIME - (double) JDRPagePlay.SUB_ALPHA_TIME)
          alphaName -= (float) (((double) elapsedName - (double) JDRPagePlay.SUB_FLOW_TIME + (double) JDRPagePlay.SUB_ALPHA_TIME) / (double) JDRPagePlay.SUB_ALPHA_TIME);
        else if ((double) elapsedName < (double) JDRPagePlay.SUB_FLOW_TIME)
          alphaName = elapsedName / JDRPagePlay.SUB_ALPHA_TIME;
        colName.a = alphaName;
        this.textName.color = colName;
      }
      // The shadow fades in over 0.3 s and out over the last 0.4 s. At 2.5 s alpha is 1 − (2.5 −
      // 2.7 + 0.4) / 0.4 = 0.5.
      float alphaShadow = 1f;
      if ((double) elapsed < (double) JDRPagePlay.SUB_HUIK_TIME)
        alphaShadow = elapsed / JDRPagePlay.SUB_HUIK_TIME;
      else if ((double) elapsed > (double) JDRPagePlay.SUB_TOTAL_TIME - (double) JDRPagePlay.SUB_FADE_OUT)
        alphaShadow = (float) (1.0 - ((double) elapsed - (double) JDRPagePlay.SUB_TOTAL_TIME + (double) JDRPagePlay.SUB_FADE_OUT) / (double) JDRPagePlay.SUB_FADE_OUT);
      this.groupShadow.alpha = alphaShadow;
      // Tilts the subtitle from 4° to 10° over the 2.7 s run.
      float rateRot = elapsed / JDRPagePlay.SUB_TOTAL_TIME;
      this.objSubtitle.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 4f + rateRot * 6f);
      yield return (object) null;
      if (id != this.idSubtitle)
      {
        colName.a = 0.0f;
        colNick.a = 0.0f;
        this.textName.color = colName;
        this.textNick.color = colNick;
        this.groupShadow.alpha = 0.0f;
        yield break;
      }
    }
    JDRModel.JDRDebug.Log((object) "End AnimateSubtitle ");
    // Only reached when the full run completes. A cancelled run leaves the panel active for the
    // newer subtitle.
    this.EndSubTitle();
  }

  public void EndSubTitle() => this.objSubtitle.SetActive(false);
}
