/*
 * Keeps a static table of alarm flags, keyed by alarm icon type and an integer parameter, and
 * shows or hides every registered icon's graphic from that table. InitAlarmEvent maps server event
 * ids to alarm categories. CheckAlarms then runs either the full sweep (for eDefault) or only the
 * checks mapped to the given id, through CallAlarmCheck, and afterwards refreshes the icons. The
 * check methods compute conditions from account, config and page state and write them through
 * _VisibleChanged; CheckVisible reads them back per icon. Instances join the static list in Awake
 * and leave it in OnDestroy. FreeGacha icons are refreshed only by CheckAlarms_Time, all other
 * icons by _CheckAlarmsVisible(false).
 */
using FastBuf;
using JClass;
using JEvtSys;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlarmIcon : MonoBehaviour
{
    /// <summary>
    /// Keyed by item id as a short, matching the lookup in _CheckAlarms_Item; that method empties
    /// this set before it reads from it.
    /// </summary>
    public static Dictionary<short, HashSet<short>> needItems = new Dictionary<short, HashSet<short>>();

    /// <summary>
    /// The outer key is the icon type and the inner key is the parameter; parameter -1 holds the
    /// aggregate flag most checks write. Both readers treat a missing type or parameter as false,
    /// so an icon stays hidden until its check has run once.
    /// </summary>
    private static Dictionary<AlarmIconType, Dictionary<int, bool>> alarmList = new Dictionary<AlarmIconType, Dictionary<int, bool>>();

    /// <summary>
    /// Live instances, added in Awake and removed in OnDestroy; _CheckAlarmsVisible walks this list
    /// to refresh icons.
    /// </summary>
    private static List<AlarmIcon> alarms = new List<AlarmIcon>();

    /// <summary>
    /// Read by GuideTxt icons, which show when the -1 entry of any one of these five types is true.
    /// </summary>
    private static AlarmIconType[] slide_types = new AlarmIconType[]
    {
        AlarmIconType.Unit,
        AlarmIconType.Friend,
        AlarmIconType.Quest,
        AlarmIconType.DailyMission,
        AlarmIconType.Post
    };

    /// <summary>
    /// One event id can map to several categories. For example, eQuestList_ACK maps to Quest and
    /// Task, and eAttend_ACK maps to Attend and Activity, so one event can run several checks.
    /// </summary>
    private static Dictionary<EEventID, HashSet<AlarmEventType>> Event2Alarm = new Dictionary<EEventID, HashSet<AlarmEventType>>();

    /// <summary>
    /// Selects which flag CheckVisible reads, unless multiType has entries; it also decides whether
    /// the icon belongs to the time refresh path.
    /// </summary>
    public AlarmIconType type;

    /// <summary>
    /// Inner key used with type or multiType; the default -1 reads the aggregate flag of the type.
    /// </summary>
    public int param = -1;

    /// <summary>
    /// When non-empty, this replaces type: the icon shows if any listed type has a true flag at
    /// param. A FreeGacha icon with these entries is still refreshed only on the time path.
    /// </summary>
    public List<AlarmIconType> multiType = new List<AlarmIconType>();

    /// <summary>
    /// Optional flicker effect on the same object, switched on and off together with this component
    /// in OnEnable and OnDisable.
    /// </summary>
    private AlphaFlicker alpha;

    /// <summary>
    /// Its enabled state is the icon's visibility; CheckVisible does nothing when it is absent.
    /// </summary>
    private MaskableGraphic graphic;

    public bool isVisible
    {
        get
        {
            bool result;
            // Unity's bool conversion is also false for a destroyed component, so a destroyed
            // graphic reports not visible.
            if (this.graphic)
            {
                result = this.graphic.enabled;
            }
            else
            {
                result = false;
            }
            return result;
        }
    }

    /// <summary>
    /// Last account level seen by Update; a change is recorded but triggers no check.
    /// </summary>
    private int storeLev = 0;

    /// <summary>
    /// Last gold amount seen by Update. It starts at 0, so the first frame with any nonzero gold
    /// triggers an equip check.
    /// </summary>
    private int storeGold = 0;

    /// <summary>
    /// Gold, level and consumable changes all rerun the equip check, because star map affordability
    /// depends on gold, account level and one consume item count.
    /// </summary>
    public void CheckChangeGold()
    {
        AlarmIcon.CheckAlarmsEquip();
    }

    public void CheckChangeLevel()
    {
        AlarmIcon.CheckAlarmsEquip();
    }

    public void CheckChangeConsume()
    {
        AlarmIcon.CheckAlarmsEquip();
    }

    /// <summary>
    /// Must run before CheckAlarms is called with a specific event id; until then every id is
    /// unmapped and that call returns without refreshing anything. Running it twice adds nothing,
    /// because the categories are kept in sets.
    /// </summary>
    public static void InitAlarmEvent()
    {
        AlarmIcon.AddAlarmEvent(EEventID.eGetPersonalEquipList_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.eQuestList_ACK, AlarmEventType.Quest);
        AlarmIcon.AddAlarmEvent(EEventID.eTopbarNewCheck_ACK, AlarmEventType.Topbar);
        AlarmIcon.AddAlarmEvent(EEventID.eSkill_LevelUp_ACK, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJHeroSkillAllLevelUp_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJHeroDestiniyUpLevel_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJHeroDestiniyActivation_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneResolve_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneMake_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneInlayOrReplace_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneGetOff_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.LJHeroGetRecruitList_S2C, AlarmEventType.Unit);
        AlarmIcon.AddAlarmEvent(EEventID.eEquipRefine_S2C, AlarmEventType.Equip);
        AlarmIcon.AddAlarmEvent(EEventID.eUpEquipStars_S2C, AlarmEventType.Equip);
        AlarmIcon.AddAlarmEvent(EEventID.eBreakEquipStars_S2C, AlarmEventType.Equip);
        AlarmIcon.AddAlarmEvent(EEventID.eAttend_ACK, AlarmEventType.Attend);
        AlarmIcon.AddAlarmEvent(EEventID.ePostDetail_ACK, AlarmEventType.Mail);
        AlarmIcon.AddAlarmEvent(EEventID.ePostListReceipt_ACK, AlarmEventType.Mail);
        AlarmIcon.AddAlarmEvent(EEventID.ePostList_ACK, AlarmEventType.Mail);
        AlarmIcon.AddAlarmEvent(EEventID.LJGetFriendRequestInfos_S2C, AlarmEventType.FriendRequst);
        AlarmIcon.AddAlarmEvent(EEventID.LJGetSevenEventList_S2C, AlarmEventType.SevenDayGift);
        AlarmIcon.AddAlarmEvent(EEventID.LJActivityGetList_S2C, AlarmEventType.Activity);
        AlarmIcon.AddAlarmEvent(EEventID.LJActivityGetReward_S2C, AlarmEventType.Activity);
        AlarmIcon.AddAlarmEvent(EEventID.LJGetAttendInfo_S2C, AlarmEventType.Activity);
        AlarmIcon.AddAlarmEvent(EEventID.eAttend_ACK, AlarmEventType.Activity);
        AlarmIcon.AddAlarmEvent(EEventID.eQuestList_ACK, AlarmEventType.Task);
        AlarmIcon.AddAlarmEvent(EEventID.LJQuestGetInfo_S2C, AlarmEventType.MainTask);
        AlarmIcon.AddAlarmEvent(EEventID.eEquipLvUp_S2C, AlarmEventType.Gem);

        // These gemstone events also reach the unit check through UnitEquipItem, which
        // CallAlarmCheck routes to _CheckAlarms_Unit. LJGemstoneAllUpdate_S2C and
        // LJGemstoneAllDown_S2C reach it only this way.
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneResolve_S2C, AlarmEventType.UnitEquipItem);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneMake_S2C, AlarmEventType.UnitEquipItem);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneInlayOrReplace_S2C, AlarmEventType.UnitEquipItem);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneAllUpdate_S2C, AlarmEventType.UnitEquipItem);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneAllDown_S2C, AlarmEventType.UnitEquipItem);
        AlarmIcon.AddAlarmEvent(EEventID.LJGemstoneGetOff_S2C, AlarmEventType.UnitEquipItem);
        AlarmIcon.AddAlarmEvent(EEventID.LJDailyTaskGetInfo_S2C, AlarmEventType.DailyTask);
        AlarmIcon.AddAlarmEvent(EEventID.LJGetAccountNobilityInfo_S2C, AlarmEventType.Nobility);
        AlarmIcon.AddAlarmEvent(EEventID.LJAccountNobility_UP_S2C, AlarmEventType.Nobility);
        AlarmIcon.AddAlarmEvent(EEventID.LJAccountNobilityNormalDonate_S2C, AlarmEventType.Nobility);
    }

    /// <summary>
    /// Fetches the set for the event or starts a new one, adds the category, and stores the set
    /// under the event id. Adding the same pair again leaves a single entry.
    /// </summary>
    public static void AddAlarmEvent(EEventID e, AlarmEventType t)
    {
        HashSet<AlarmEventType> hashSet;

        if (Event2Alarm.TryGetValue(e, out hashSet))
        {
            if (!hashSet.Contains(t))
            {
                hashSet.Add(t);
            }
        }
        else
        {
            hashSet = new HashSet<AlarmEventType>();
            hashSet.Add(t);
        }
        if (Event2Alarm.ContainsKey(e))
        {
            Event2Alarm[e] = hashSet;
        }
        else
        {
            Event2Alarm.Add(e, hashSet);
        }
    }

    /// <summary>
    /// Without account info it returns at once, and no icons are refreshed. eDefault runs a fixed
    /// sweep of eight checks, which does not include mail, attendance, activity, task, nobility or
    /// gacha. An id with no mapping returns before the refresh at the end.
    /// </summary>
    public static void CheckAlarms(EEventID eventid = EEventID.eDefault)
    {
        if (Info.jAccountInfo == null)
        {
            return;
        }
        if (eventid == EEventID.eDefault)
        {
            AlarmIcon._CheckAlarms_Unit();
            AlarmIcon._CheckAlarms_Item();
            AlarmIcon._CheckAlarms_Quest();
            AlarmIcon._CheckAlarms_Topbar();
            AlarmIcon._CheckAlarms_Gate();
            AlarmIcon.CheckAlarmsEquip();
            AlarmIcon._CheckAlarms_GuildJoin();
            AlarmIcon._CheckAlarm_Gem();
        }
        else if (!Event2Alarm.ContainsKey(eventid))
        {
            return;
        }
        else
        {
            HashSet<AlarmEventType> hashSet = Event2Alarm[eventid];
            foreach (AlarmEventType alarmEventType in hashSet)
            {
                AlarmIcon.CallAlarmCheck(alarmEventType);
            }
        }
        // Only non-time icons are refreshed here; FreeGacha icons wait for CheckAlarms_Time.
        AlarmIcon._CheckAlarmsVisible(false);
    }

    /// <summary>
    /// Routes one category to its check method. Quest reruns the item check before the quest check.
    /// Unit and UnitEquipItem share the unit check. A category with no case here runs nothing.
    /// </summary>
    public static void CallAlarmCheck(AlarmEventType t)
    {
        switch (t)
        {
            case AlarmEventType.Equip:
                AlarmIcon.CheckAlarmsEquip();
                break;

            case AlarmEventType.Gate:
                AlarmIcon._CheckAlarms_Gate();
                break;

            case AlarmEventType.Item:
                AlarmIcon._CheckAlarms_Item();
                break;

            case AlarmEventType.Quest:
                AlarmIcon._CheckAlarms_Item();
                AlarmIcon._CheckAlarms_Quest();
                break;

            case AlarmEventType.Topbar:
                AlarmIcon._CheckAlarms_Topbar();
                break;

            case AlarmEventType.Unit:
                AlarmIcon._CheckAlarms_Unit();
                break;

            case AlarmEventType.Attend:
                AlarmIcon._CheckAlarms_Attend();
                break;

            case AlarmEventType.Mail:
                AlarmIcon._CheckAlarms_Mail();
                break;

            case AlarmEventType.FriendRequst:
                AlarmIcon._CheckAlarms_FriendRequest();
                break;

            case AlarmEventType.Activity:
                AlarmIcon._CheckAkarns_Activity();
                break;

            case AlarmEventType.Task:
                AlarmIcon._CheckAlarms_Task();
                break;

            case AlarmEventType.Gem:
                AlarmIcon._CheckAlarm_Gem();
                break;

            case AlarmEventType.UnitEquipItem:
                AlarmIcon._CheckAlarms_Unit();
                break;

            case AlarmEventType.DailyTask:
                AlarmIcon._CheckAlarm_DailyTask();
                break;

            case AlarmEventType.MainTask:
                AlarmIcon._CheckAlarms_MainTask();
                break;
            case AlarmEventType.Nobility:
                AlarmIcon._CheckAlarms_Nobility();
                break;
        }
    }

    /// <summary>
    /// The time path: it recomputes only the gacha flags and refreshes only FreeGacha icons, so it
    /// is independent of the event-driven checks.
    /// </summary>
    public static void CheckAlarms_Time()
    {
        if (Info.jAccountInfo == null)
        {
            return;
        }
        AlarmIcon._CheckAlarms_Gacha();
        AlarmIcon._CheckAlarmsVisible(true);
    }

    public static void CheckDailyTaskAlarm()
    {
        AlarmIcon._CheckAlarm_DailyTask();
    }

    /// <summary>
    /// Precedence is multiType first, then the special aggregate types, then the plain type with
    /// param. For example, multiType {Unit, Quest} with param -1 shows the icon when either
    /// aggregate flag is true.
    /// </summary>
    public void CheckVisible()
    {
        if (this.graphic == null)
        {
            return;
        }
        bool visible = false;
        int count = this.multiType.Count;
        if (count > 0)
        {
            int i = 0;
            while (i < count)
            {
                if (AlarmIcon._CheckAlarmVisible(this.multiType[i], this.param))
                {
                    visible = true;
                    break;
                }
                i++;
            }
        }
        else if (this.type == AlarmIconType.GuideTxt)
        {
            // GuideTxt always reads parameter -1 and ignores this icon's param.
            visible = AlarmIcon._CheckAlarmVisible(AlarmIcon.slide_types, -1);
        }
        else if (this.type == AlarmIconType.BtnSlideMid)
        {
            // Slide buttons and main UI nav buttons pass the Type value that
            // MainUiFunClient_config rows use for that button group: 2, 3, 6 and 5 here.
            visible = AlarmIcon.CheckAlarmVisibleBtnSidle(2);
        }
        else if (this.type == AlarmIconType.BtnSlideBottom)
        {
            visible = AlarmIcon.CheckAlarmVisibleBtnSidle(3);
        }
        else if (this.type == AlarmIconType.MainUIMoreFunc)
        {
            visible = AlarmIcon.CheckAlarmsMainUiNavAndMorFucVisible(6);
        }
        else if (this.type == AlarmIconType.MainUINav)
        {
            visible = AlarmIcon.CheckAlarmsMainUiNavAndMorFucVisible(5);
        }
        else
        {
            visible = AlarmIcon._CheckAlarmVisible(this.type, this.param);
        }
        this.graphic.enabled = visible;
    }

    /// <summary>
    /// Writes three FreeGacha entries. Entry 0 means at least 10 tickets; entries 1 and -1 mean the
    /// free cash pull timer has run out or at least one ticket is held. With 3 tickets and the
    /// timer running, 0 is false and 1 and -1 are true; with 12 tickets all three are true.
    /// </summary>
    private static void _CheckAlarms_Gacha()
    {
        bool freeGoldReady = RemainTime.Get(RemainTime.EType.eFreeGacha_Gold) <= 0 && (byte)ConfigMgrHelper.GetOldStaticConfig("DailyFreeGoldCnt") - Info.jAccountInfo.m_byDailyFreeGoldPullCnt > 0;
        bool freeCashReady = RemainTime.Get(RemainTime.EType.eFreeGacha_Cash) <= 0;
        int ticketNum = Info.GetTicketNum();
        AlarmIcon._VisibleChanged(AlarmIconType.FreeGacha, 0, ticketNum >= 10);
        AlarmIcon._VisibleChanged(AlarmIconType.FreeGacha, 1, freeCashReady || ticketNum > 0);
        AlarmIcon._VisibleChanged(AlarmIconType.FreeGacha, -1, freeCashReady || ticketNum > 0);
    }

    /// <summary>
    /// Writes one NeedItem flag per configured item, keyed by the item id, from whether that id is
    /// present in needItems, which is emptied first.
    /// </summary>
    private static void _CheckAlarms_Item()
    {
        AlarmIcon.needItems.Clear();
        ArrayList list = ConfigMgr.getInstance().getList<Item_config>();
        for (int i = 0; i < list.Count; i++)
        {
            Item_config item_config = list[i] as Item_config;
            AlarmIcon._VisibleChanged(AlarmIconType.NeedItem, item_config.ItemID, AlarmIcon.needItems.ContainsKey((short)item_config.ItemID));
        }
    }

    /// <summary>
    /// Refreshes non-time icons itself, so it works when called directly; called through
    /// CheckAlarms, the icons refresh again afterwards.
    /// </summary>
    public static void _CheckAlarms_Quest()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.Quest, -1, Info.isGetRewardQuest);
        AlarmIcon._CheckAlarmsVisible(false);
    }

    /// <summary>
    /// Groups the star image configs by StarType and then StarLineType, reads the owned count of
    /// consume item 37, and walks the star line statuses until one has an affordable step. It then
    /// writes the StarMap flag and the Equip aggregate and refreshes the icons.
    /// </summary>
    private static void CheckAlarmsEquip()
    {
        bool anyAlarm = false;
        bool refineAlarm = false;
        bool starMapAlarm = false;
        ArrayList starConfigs = ConfigMgr.getInstance().getList<StarImage_config>();
        Dictionary<int, Dictionary<int, List<StarImage_config>>> starsByType = new Dictionary<int, Dictionary<int, List<StarImage_config>>>();
        foreach (StarImage_config starImage_config in starConfigs)
        {
            if (starsByType.ContainsKey(starImage_config.StarType))
            {
                if (starsByType[starImage_config.StarType].ContainsKey(starImage_config.StarLineType))
                {
                    starsByType[starImage_config.StarType][starImage_config.StarLineType].Add(starImage_config);
                }
                else
                {
                    List<StarImage_config> lineStars = new List<StarImage_config>();
                    lineStars.Add(starImage_config);
                    starsByType[starImage_config.StarType].Add(starImage_config.StarLineType, lineStars);
                }
            }
            else
            {
                Dictionary<int, List<StarImage_config>> starsByLine = new Dictionary<int, List<StarImage_config>>();
                List<StarImage_config> newLineStars = new List<StarImage_config>();
                newLineStars.Add(starImage_config);
                starsByLine.Add(starImage_config.StarLineType, newLineStars);
                starsByType.Add(starImage_config.StarType, starsByLine);
            }
        }
        // Stays 0 if the item is not owned; the first matching entry is used.
        int starItemCount = 0;
        foreach (KeyValuePair<long, JConsumeItemInfo> consumeItem in Info.jAccountInfo.m_dictComsumeItem)
        {
            if (consumeItem.Value.m_sConsumeItemID == 37)
            {
                starItemCount = consumeItem.Value.m_nConsumeItemCnt;
                break;
            }
        }
        foreach (EquipStarsStatus status in Info.StarsInfos)
        {
            // Lines with breakValue of 100 or more are skipped entirely.
            if (status.breakValue < 100)
            {
                // A partly broken line lights the alarm when gold covers that line's break cost;
                // if the line has no break config, it does not.
                if (status.breakValue > 0 && status.breakValue < 100)
                {
                    StartImageBreak_config breakConfig = ConfigMgr.getInstance().getByEntry<StartImageBreak_config>(status.starLineType);
                    if (breakConfig != null && Info.jAccountInfo.m_nGold >= breakConfig.Cost)
                    {
                        starMapAlarm = true;
                        break;
                    }
                }
                else if (status.id == 0)
                {
                    string[] costParts = starsByType[1][status.starLineType][0].Cost.Split(new char[]
                    {
                        '|'
                    });
                    int cost = int.Parse(costParts[2]);
                    // For example, a cost field of 5 needs 6 or more items; exactly 5 does not
                    // light the alarm.
                    if (cost < starItemCount && Info.accountLv >= starsByType[1][status.starLineType][0].Level)
                    {
                        starMapAlarm = true;
                        break;
                    }
                }
                else
                {
                    // Walks the line's stars by position. If the status id matches a star before
                    // the last one, the next star's cost is compared and the walk stops either
                    // way. Reaching the last index checks the break cost against gold instead.
                    // With stars [s1, s2, s3], id s2 compares s3's cost, while id s3 reaches the
                    // break cost check.
                    int index = 0;
                    foreach (StarImage_config star in starsByType[1][status.starLineType])
                    {
                        if (index == starsByType[1][status.starLineType].Count - 1)
                        {
                            StartImageBreak_config lastBreakConfig = ConfigMgr.getInstance().getByEntry<StartImageBreak_config>(status.starLineType);
                            if (lastBreakConfig != null && Info.jAccountInfo.m_nGold >= lastBreakConfig.Cost)
                            {
                                starMapAlarm = true;
                                // This break leaves only the inner loop, so the outer loop goes on
                                // to the remaining statuses with starMapAlarm already set.
                                break;
                            }
                        }
                        else if (status.id == star.StarID)
                        {
                            string[] nextCostParts = starsByType[1][status.starLineType][index + 1].Cost.Split(new char[]
                            {
                                '|'
                            });
                            int nextCost = int.Parse(nextCostParts[2]);
                            if (nextCost < starItemCount)
                            {
                                starMapAlarm = true;
                                break;
                            }
                            break;
                        }
                        index++;
                    }
                }
            }
        }
        AlarmIcon._VisibleChanged(AlarmIconType.StarMap, -1, starMapAlarm);
        // Both equipAlarm and refineAlarm are false on every path here, so the Equip aggregate
        // equals starMapAlarm.
        bool equipAlarm = false;
        AlarmIcon._VisibleChanged(AlarmIconType.Equip, 2, equipAlarm);
        anyAlarm = (refineAlarm || starMapAlarm || equipAlarm);
        AlarmIcon._VisibleChanged(AlarmIconType.Equip, -1, anyAlarm);
        AlarmIcon._CheckAlarmsVisible(false);
    }

    private static void _CheckAlarm_DailyTask()
    {
        // The daily task info object decides this flag through RefDailyTaskAlarm.
        AlarmIcon._VisibleChanged(AlarmIconType.DailyMission, -1, Info.jDailyTaskInfo.RefDailyTaskAlarm());
    }

    /// <summary>
    /// For every unit config: a unit that is not owned gets a recruit flag; an owned unit gets its
    /// level-up, personal control, skill, equip, upgrade and personal weapon flags. The -1
    /// aggregates for Unit and UnitRecruit are written after the loop.
    /// </summary>
    private static void _CheckAlarms_Unit()
    {
        bool anyUnitAlarm = false;
        bool anyRecruit = false;
        ArrayList unitConfigs = ConfigMgr.getInstance().getList<Unit_config>();
        Dictionary<long, JConsumeItemInfo> potions = Info.GetConsumeItemsByType(EConsumeItemType.ePotion);
        foreach (Unit_config unit_config in unitConfigs)
        {
            // Cleared first because the owned branch never writes UnitRecruit, so a unit that has
            // just been obtained loses its old recruit flag.
            AlarmIcon._VisibleChanged(AlarmIconType.UnitRecruit, unit_config.UnitID, false);
            JUnitInfo unitInfo = Info.GetUnitInfoByID((short)unit_config.UnitID);
            if (unitInfo == null)
            {
                // Units 8, 11 and 23 are left out of recruiting, so their recruit flag stays
                // false.
                if (unit_config.UnitID != 8 && unit_config.UnitID != 11 && unit_config.UnitID != 23)
                {
                    LJHeroRecruitInfo recruitInfo = ConfigMgrHelper.GetCanExploreUnit((short)unit_config.UnitID);
                    bool canRecruit = recruitInfo != null && recruitInfo.IsRecruit;
                    AlarmIcon._VisibleChanged(AlarmIconType.UnitRecruit, unit_config.UnitID, canRecruit);
                    if (canRecruit)
                    {
                        anyUnitAlarm = true;
                        anyRecruit = true;
                    }
                }
            }
            else
            {
                bool unitAlarm = false;
                bool canLevelUp = Info.Checker_UnitLevelup(unitInfo.m_nUnitUID);
                // Level-up also needs at least one potion-type consumable in the bag.
                canLevelUp &= (potions.Count > 0);
                AlarmIcon._VisibleChanged(AlarmIconType.UnitLevelUp, (short)unitInfo.m_sUnitID, canLevelUp);
                if (canLevelUp)
                {
                    unitAlarm = true;
                }
                bool canUpgradeControl = Info.CanUpgradePersonalControl(unitInfo.m_nUnitUID);
                AlarmIcon._VisibleChanged(AlarmIconType.UnitPersonalWeaponControl, (short)unitInfo.m_sUnitID, canUpgradeControl);
                AlarmIcon._VisibleChanged(AlarmIconType.UnitPersonalWeaponControlBtnStrenth, (short)unitInfo.m_sUnitID, canUpgradeControl);
                if (canUpgradeControl)
                {
                    unitAlarm = true;
                }
                // The two conditions are gathered over all skills separately. One skill below the
                // unit level and any skill whose next level is affordable together set the flag.
                // For example, with skills [5, 10], unit level 8 and costs 200 and 50 against 100
                // gold, the flag is true. m_listSkillLv needs at least skillCount entries.
                bool canSkillLevelUp = false;
                int unitLv = ConfigMgrHelper.GetUnitLv((int)unitInfo.m_nUnitExp);
                int skillCount = ConfigMgrHelper.GetUnitSkillCountByUnitGrade((byte)unitInfo.m_byUnitGrade);
                bool skillBelowUnitLv = false;
                bool enoughGold = false;
                for (int i = 0; i < skillCount; i++)
                {
                    if ((int)unitInfo.m_listSkillLv[i] < unitLv)
                    {
                        skillBelowUnitLv = true;
                    }
                    int skillCost = 0;
                    int nextSkillLv = (int)(unitInfo.m_listSkillLv[i] + 1);
                    ConfigMgrHelper.GetSkillLevelUpInfo(nextSkillLv, i, ref skillCost);
                    if (Info.jAccountInfo.m_nGold >= skillCost)
                    {
                        enoughGold = true;
                    }
                }
                canSkillLevelUp = (enoughGold && skillBelowUnitLv);
                AlarmIcon._VisibleChanged(AlarmIconType.UnitSkillLevelUp, (short)unitInfo.m_sUnitID, canSkillLevelUp);
                if (canSkillLevelUp)
                {
                    unitAlarm = true;
                }
                // A bag item qualifies when its gem level is no higher than the unit's level and
                // the unit has nothing in that EquipType slot, or has an item there with a lower
                // score. If the unit has no equipped entry at all, any qualifying item counts.
                bool betterEquip = false;
                Dictionary<short, UnitEquipItem> equipedItems;
                Info.jNewUnitEquipItem.AllUnitEquipedItems.TryGetValue((short)unitInfo.m_sUnitID, out equipedItems);
                List<UnitEquipItem> bagItems = Info.jNewUnitEquipItem.UnitEquipItemsInBag;
                if (bagItems != null && bagItems.Count > 0)
                {
                    foreach (UnitEquipItem bagItem in bagItems)
                    {
                        if (bagItem != null)
                        {
                            Gem_config gemConfig = ConfigMgr.getInstance().getByEntry<Gem_config>(bagItem.ConfigId);
                            if (gemConfig != null && gemConfig.GemLv <= unitLv)
                            {
                                short key = (short)bagItem.EquipType;
                                UnitEquipItem unitEquipItem = null;
                                if (equipedItems != null && equipedItems.TryGetValue(key, out unitEquipItem))
                                {
                                    float bagItemScore = Info.jNewUnitEquipItem.GetUnitEquipItemScore(bagItem);
                                    float equipedItemScore = Info.jNewUnitEquipItem.GetUnitEquipItemScore(unitEquipItem);
                                    if (equipedItemScore < bagItemScore)
                                    {
                                        betterEquip = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    betterEquip = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (betterEquip)
                {
                    unitAlarm = true;
                }
                AlarmIcon._VisibleChanged(AlarmIconType.UnitEquipItem, (short)unitInfo.m_sUnitID, betterEquip);
                // The per-unit Unit flag covers level-up, personal control, skill and equip only;
                // upgrade and personal weapon feed only the -1 aggregate below.
                AlarmIcon._VisibleChanged(AlarmIconType.Unit, (short)unitInfo.m_sUnitID, unitAlarm);
                if (unitAlarm)
                {
                    anyUnitAlarm = true;
                }
                bool canUpgrade = Info.CanUpgrade((short)unitInfo.m_sUnitID, false);
                if (canUpgrade)
                {
                    anyUnitAlarm = true;
                }
                AlarmIcon._VisibleChanged(AlarmIconType.UnitUpgrade, (short)unitInfo.m_sUnitID, canUpgrade);
                bool controlUpgradable = Info.CanUpgradePersonalControl(unitInfo.m_nUnitUID);
                bool hasBetterWeapon = Info.jAccountInfo.m_jExclusiveBag.HasMorePowerfulWeapon((short)unitInfo.m_sUnitID);
                bool personalWeaponAlarm = controlUpgradable || hasBetterWeapon;
                if (personalWeaponAlarm)
                {
                    anyUnitAlarm = true;
                }
                // The replace button shows only for a stronger weapon; the PersonalWeapon flag
                // shows for that or for an upgradable control.
                AlarmIcon._VisibleChanged(AlarmIconType.PersonalWeaponBtnReplace, (short)unitInfo.m_sUnitID, hasBetterWeapon);
                AlarmIcon._VisibleChanged(AlarmIconType.PersonalWeapon, (short)unitInfo.m_sUnitID, personalWeaponAlarm);
            }
        }
        AlarmIcon._VisibleChanged(AlarmIconType.Unit, -1, anyUnitAlarm);
        AlarmIcon._VisibleChanged(AlarmIconType.UnitRecruit, -1, anyRecruit);
    }

    /// <summary>
    /// Type 5 writes MainUINav and any other value writes MainUIMoreFunc, both at parameter -1.
    /// </summary>
    private static void _CheckAlarms_MainUINavAndMorFuc(byte mainUiFuncType)
    {
        bool visible = AlarmIcon.CheckAlarmsMainUiNavAndMorFucVisible(mainUiFuncType);
        AlarmIconType addType = (mainUiFuncType == 5) ? AlarmIconType.MainUINav : AlarmIconType.MainUIMoreFunc;
        AlarmIcon._VisibleChanged(addType, -1, visible);
    }

    /// <summary>
    /// Scans the MainUiFunClient configs of the given Type whose AlarmType is not -1, and returns
    /// true at the first row whose (AlarmType, AlarmParam) flag is set. Unlike
    /// CheckAlarmVisibleBtnSidle, it does not check whether the function is open.
    /// </summary>
    private static bool CheckAlarmsMainUiNavAndMorFucVisible(byte mainUiFuncType)
    {
        bool result = false;
        ArrayList list = ConfigMgr.getInstance().getList<MainUiFunClient_config>();
        foreach (MainUiFunClient_config mainUiFunClient_config in list)
        {
            byte type = (byte)mainUiFunClient_config.Type;
            int alarmType = mainUiFunClient_config.AlarmType;
            if (mainUiFuncType == type && alarmType != -1)
            {
                int alarmParam = mainUiFunClient_config.AlarmParam;
                bool visible = AlarmIcon._GetAlarmIconVisibleByType((AlarmIconType)alarmType, alarmParam);
                if (visible)
                {
                    result = true;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// true selects only FreeGacha icons and false selects all others, so the two refresh paths
    /// never overlap.
    /// </summary>
    private static void _CheckAlarmsVisible(bool timeType)
    {
        foreach (AlarmIcon alarmIcon in AlarmIcon.alarms)
        {
            if (alarmIcon.GetTimeType() == timeType)
            {
                alarmIcon.CheckVisible();
            }
        }
    }

    /// <summary>
    /// Returns the stored flag, or false when the type or the parameter has never been written.
    /// </summary>
    private static bool _CheckAlarmVisible(AlarmIconType typeTo, int paramTo)
    {
        bool result;
        if (!AlarmIcon.alarmList.ContainsKey(typeTo))
        {
            result = false;
        }
        else if (!AlarmIcon.alarmList[typeTo].ContainsKey(paramTo))
        {
            result = false;
        }
        else
        {
            result = AlarmIcon.alarmList[typeTo][paramTo];
        }
        return result;
    }

    /// <summary>
    /// true at the first type whose flag is set; an empty array gives false.
    /// </summary>
    private static bool _CheckAlarmVisible(AlarmIconType[] typeTo, int paramTo)
    {
        foreach (AlarmIconType alarmType in typeTo)
        {
            if (AlarmIcon._CheckAlarmVisible(alarmType, paramTo))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Like the nav scan, but a row counts only when IsFuncOpenByType accepts its LimitLevelId, so
    /// locked functions cannot light the slide buttons.
    /// </summary>
    private static bool CheckAlarmVisibleBtnSidle(int type)
    {
        ArrayList list = ConfigMgr.getInstance().getList<MainUiFunClient_config>();
        foreach (MainUiFunClient_config mainUiFunClient_config in list)
        {
            int configType = (int)mainUiFunClient_config.Type;
            int alarmType = mainUiFunClient_config.AlarmType;
            if (type == configType && alarmType != -1 && ConfigMgrHelper.IsFuncOpenByType(mainUiFunClient_config.LimitLevelId))
            {
                if (AlarmIcon._CheckAlarmVisible((AlarmIconType)alarmType, mainUiFunClient_config.AlarmParam))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static void _CheckAlarms_Gate()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.ProgressGuildWar, -1, Info.isStartGuildWar);
    }

    /// <summary>
    /// Writes several -1 flags. EventList lights for unread events, an achieved event, or an unread
    /// account event. VIP1Reward lights after a first charge while VIP product 1 has not been
    /// bought.
    /// </summary>
    private static void _CheckAlarms_Topbar()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.Post, -1, PageFriend.bPostNew);
        AlarmIcon._VisibleChanged(AlarmIconType.Attend, -1, !Info.jAccountInfo.m_jAttendinfo.m_bIsReward);
        AlarmIcon._VisibleChanged(AlarmIconType.EventList, -1, !Info.jAccountInfo.m_bEventRead || Info.bEventAchieve || !Info.bAccountEventRead);
        AlarmIcon._VisibleChanged(AlarmIconType.CarnivalList, -1, Info.bCarnivalAchieve);
        AlarmIcon._VisibleChanged(AlarmIconType.AccrueConnect, -1, Info.bAccrueConnectAchieve);
        AlarmIcon._VisibleChanged(AlarmIconType.VIP1Reward, -1, Info.jAccountInfo.m_bChargeFirst && !Info.AlreadyVIPProductBuy(1));
    }

    private static void _CheckAlarms_Attend()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.Attend, -1, !Info.jAccountInfo.m_jAttendinfo.m_bIsReward);
    }

    private static void _CheckAlarms_Mail()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.Post, -1, PageFriend.bPostNew);
        // Mail and friend request checks both write Friend with the same expression, so either one
        // leaves it current.
        AlarmIcon._VisibleChanged(AlarmIconType.Friend, -1, PageFriend.bHaveRequest || PageFriend.bPostNew);
    }

    private static void _CheckAlarms_FriendRequest()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.FriendRequst, -1, PageFriend.bHaveRequest);
        AlarmIcon._VisibleChanged(AlarmIconType.Friend, -1, PageFriend.bHaveRequest || PageFriend.bPostNew);
    }

    private static void _CheckAlarms_SevenDayGift()
    {
        // Writes the CarnivalList flag, which _CheckAlarms_Topbar also writes from a different
        // source.
        AlarmIcon._VisibleChanged(AlarmIconType.CarnivalList, -1, PageAchievement.isCanGetReward);
    }

    private static void _CheckAkarns_Activity()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.ActivityOfNew, -1, Info.bActivityHadRewardToGet || Info.bCanGetSigned);
    }

    private static void _CheckAlarms_Task()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.Task, -1, PageStoryQuestList.isCanReward);
    }

    private static void _CheckAlarms_MainTask()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.MainTask, -1, QuestMgr.getInstance().IsHaveMainQuest());
    }

    /// <summary>
    /// Lights when the three renown levels add up to more than the nobility level. It is cleared
    /// when the nobility level already reaches the last config row's NobilityLv. For example, 3 + 2
    /// + 1 = 6 against level 5 lights it, unless the last row's level is 5 or less. An empty list
    /// makes index -1 throw.
    /// </summary>
    private static void _CheckAlarms_Nobility()
    {
        bool visible = false;
        if (Info.nobilityInfo != null)
        {
            visible = (Info.nobilityInfo.iRenownExpLv + Info.nobilityInfo.iRenownFightLv + Info.nobilityInfo.iRenownWealthLv > Info.nobilityInfo.iNobilityLv);
            ArrayList list = ConfigMgr.getInstance().getList<Nobility_config>();
            if (list != null && ((Nobility_config)list[list.Count - 1]).NobilityLv <= Info.nobilityInfo.iNobilityLv)
            {
                visible = false;
            }
        }
        AlarmIcon._VisibleChanged(AlarmIconType.Nobility, -1, visible);
    }

    /// <summary>
    /// Only a guild master's flag is written; for anyone else the earlier value is kept.
    /// </summary>
    private static void _CheckAlarms_GuildJoin()
    {
        if (Info.myGuild != null && Info.myGuild.isMaster)
        {
            AlarmIcon._VisibleChanged(AlarmIconType.Guild, -1, Info.myGuild.joinReqCnt > 0);
        }
    }

    /// <summary>
    /// Writes one per-unit flag and refreshes at once, outside the event mapping.
    /// </summary>
    public static void CheckAlarms_Relationship(short sUnitID)
    {
        AlarmIcon._VisibleChanged(AlarmIconType.Relatoinship, (int)sUnitID, Info.Checker_UnitRelationship(sUnitID));
        AlarmIcon._CheckAlarmsVisible(false);
    }

    public static void _CheckAlarms_Chat()
    {
        AlarmIcon._VisibleChanged(AlarmIconType.Chat, -1, Info.bPrivateAlarm);
        AlarmIcon._CheckAlarmsVisible(false);
    }

    /// <summary>
    /// Without a gem bag, the earlier Gem flag is kept.
    /// </summary>
    public static void _CheckAlarm_Gem()
    {
        if (Info.jGemBag != null)
        {
            bool visible = Info.jGemBag.GemAlarmCheck();
            AlarmIcon._VisibleChanged(AlarmIconType.Gem, -1, visible);
        }
    }

    /// <summary>
    /// Inserts or overwrites one flag, creating the inner table on the first write for a type; no
    /// icon changes until a refresh runs.
    /// </summary>
    private static void _VisibleChanged(AlarmIconType addType, int addParam, bool visible)
    {
        Dictionary<int, bool> dictionary;
        if (!AlarmIcon.alarmList.TryGetValue(addType, out dictionary))
        {
            dictionary = new Dictionary<int, bool>();
            dictionary.Add(addParam, visible);
            AlarmIcon.alarmList.Add(addType, dictionary);
        }
        else if (!dictionary.ContainsKey(addParam))
        {
            dictionary.Add(addParam, visible);
        }
        else
        {
            dictionary[addParam] = visible;
        }
    }

    /// <summary>
    /// Same lookup as _CheckAlarmVisible; the nav and more-function scan uses this one.
    /// </summary>
    private static bool _GetAlarmIconVisibleByType(AlarmIconType addType, int addParam)
    {
        Dictionary<int, bool> dictionary = null;
        bool result;
        if (!AlarmIcon.alarmList.TryGetValue(addType, out dictionary))
        {
            result = false;
        }
        else if (!dictionary.ContainsKey(addParam))
        {
            result = false;
        }
        else
        {
            result = dictionary[addParam];
        }
        return result;
    }

    /// <summary>
    /// Caches the graphic and the flicker before anything can call CheckVisible. The Contains check
    /// keeps the static list free of duplicates.
    /// </summary>
    private void Awake()
    {
        this.graphic = base.GetComponent<MaskableGraphic>();
        this.alpha = base.GetComponent<AlphaFlicker>();
        if (!AlarmIcon.alarms.Contains(this))
        {
            AlarmIcon.alarms.Add(this);
        }
    }

    /// <summary>
    /// FreeGacha is the only time type, decided by type alone and not by multiType.
    /// </summary>
    private bool GetTimeType()
    {
        return this.type == AlarmIconType.FreeGacha;
    }

    /// <summary>
    /// Removing the icon here stops the static list from holding destroyed components across
    /// scenes.
    /// </summary>
    private void OnDestroy()
    {
        if (AlarmIcon.alarms.Contains(this))
        {
            AlarmIcon.alarms.Remove(this);
        }
    }

    private void OnDisable()
    {
        if (this.alpha != null)
        {
            this.alpha.enabled = false;
        }
    }

    private void OnEnable()
    {
        if (this.alpha != null)
        {
            this.alpha.enabled = true;
        }
    }

    /// <summary>
    /// Sets the first visibility from whatever the table already holds, without running any check.
    /// </summary>
    private void Start()
    {
        this.CheckVisible();
    }

    /// <summary>
    /// Polls every frame. A gold change reruns the equip check, which also refreshes the non-time
    /// icons. Info.jAccountInfo is read without the null guard CheckAlarms uses, so the account
    /// info must exist while an icon is active.
    /// </summary>
    private void Update()
    {
        if (this.storeLev != Info.accountLv)
        {
            this.storeLev = Info.accountLv;
        }
        if (this.storeGold != Info.jAccountInfo.m_nGold)
        {
            this.storeGold = Info.jAccountInfo.m_nGold;
            this.CheckChangeGold();
        }
    }
}
