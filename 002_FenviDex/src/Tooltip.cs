/*
 * Shows one reusable tooltip panel for many kinds of UI elements. Each public ShowTooltip overload
 * first calls the private parameterless ShowTooltip, which activates the object, raises its canvas
 * above the focused page, and clears the texts and the countdown. The overload then fills the
 * name, level and description texts from config tables or the passed data, and ends with
 * SetPosition on the element to attach to. SetPosition stores that element as owner and starts a
 * coroutine that waits a frame, sizes the frame from the texts' preferred sizes, anchors it at the
 * element and keeps it inside its parent. Update hides the panel once owner is gone and runs the
 * remaining-time countdown while endTime is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Proto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FastBuf;
using JDict;
using JClass;

public class Tooltip : MonoBehaviour
{
    /// <summary>
    /// Canvas on this object; ShowTooltip() sets its sortingOrder one above the focused page so the
    /// panel draws over it.
    /// </summary>
    private Canvas canvas;

    public enum AttachDir
    {
        Up,
        Down,
        Left,
        Right,
        NewDown,
    }

    /// <summary>
    /// Margin in parent units, used both between the element and the frame and as the minimum
    /// distance kept from the parent's edges when clamping.
    /// </summary>
    private const float GAP = 10f;
    /// <summary>
    /// Floor on the element size used for the Up, Left and Right offsets, so small elements still
    /// push the frame at least 70 units plus GAP from their centre.
    /// </summary>
    private const float MIN_ELT_SIZE = 140f;

    private RectTransform m_rtFrame;
    private RectTransform m_rtArrow;
    private GameObject m_objLine;
    private Text m_textName;
    private Text m_textLevel;
    private Text m_textDesc;
    private Text m_textRemain;

    /// <summary>
    /// Element the tooltip is attached to, set by SetPosition; Update hides the panel as soon as
    /// this becomes null, for example when the element is destroyed.
    /// </summary>
    Transform owner;
    /// <summary>
    /// Absolute Time.timeSinceLevelLoad at which the countdown ends; -1 means no countdown. It is
    /// compared with -1 exactly, so only that sentinel disables the timer.
    /// </summary>
    float endTime = -1f;
    /// <summary>
    /// String key passed to STR.Get with the formatted remaining time. ShowTooltip() does not reset
    /// it, so a value set by the money overload stays for later countdowns.
    /// </summary>
    string remainTimeTitle = "UI0445";
    /// <summary>
    /// Name text colour and font size captured in Awake, because the magic-effect overloads restyle
    /// the name text and ShowTooltip() must restore them.
    /// </summary>
    Color originalColor;
    int originalFontSize;
    /// <summary>
    /// Object that opened this tooltip; Update calls its RefreshTooltip when a countdown reaches
    /// zero.
    /// </summary>
    TooltipCreator creator;

    public void SetCreator(TooltipCreator creator)
    {
        this.creator = creator;
    }

    /// <summary>
    /// Fixed sample text attached above the given transform, with no arrow.
    /// </summary>
    public void ShowTestTooltip(Transform tran)
    {
        ShowTooltip();

        m_textName.text = "TEST";
        m_textDesc.text = "Test Tooltip....";
        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Item slot tooltip. With an amount of 3 the name reads "&lt;item&gt; x 3"; with 0 or less no
    /// suffix is added.
    /// </summary>
    public void ShowTooltip(DynamicSlot slot, bool anotherInfo = false)
    {
        ShowTooltip();

        int amount = slot.GetAmount();
        m_textName.text = slot.GetItemName() + ((amount > 0) ? " x " + amount : string.Empty);

        // The description is appended with += onto the empty text left by ShowTooltip(), in the
        // warm colour, only when the slot returns a non-empty string.
        string tailInfo = slot.GetItemDesc(true, anotherInfo);
        if (!string.IsNullOrEmpty(tailInfo))
            m_textDesc.text += "<color=#eeddaa>" + tailInfo + "</color>";

        SetPosition(slot.transform, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Looks up the skill config by the element's skill ID and shows it to the left of the element.
    /// </summary>
    public void ShowTooltip(SkillElt elt)
    {
        ShowTooltip(ConfigMgr.getInstance().getByEntry<FastBuf.UnitSkill_config>(elt.GetSkillID()), elt.transform, Tooltip.AttachDir.Left);
    }

    /// <summary>
    /// Skill tooltip for the currently viewed unit. The level is the skill level that unit has, at
    /// least 1, or 1 when no unit info is found. The description joins a type block, the skill
    /// description and the level-dependent action text, and the frame is shown with an arrow.
    /// </summary>
    public void ShowTooltip(FastBuf.UnitSkill_config cfg, Transform tran, Tooltip.AttachDir dir = Tooltip.AttachDir.Left)
    {
        ShowTooltip();

        byte nSkillLevel = 1;
        JUnitInfo junit = Info.GetUnitInfo(Info.curSelViewUnitUID);
        if (junit != null)
        {
            // 실제 장착(걸려있는)중인 스킬 레벨
            nSkillLevel = (byte)Mathf.Max(1, ConfigMgrHelper.GetSkillLevel(junit, (short)cfg.SkillID));
        }

        // Without unit info, the unit config comes from the separately stored view-only unit ID
        // instead of the unit's own ID.
        Unit_config unitCfg = null;
        if (junit != null)
            unitCfg = ConfigMgrHelper.GetUnitOrMonsterInfo((short)junit.m_sUnitID);
        else
            unitCfg = ConfigMgrHelper.GetUnitOrMonsterInfo(Info.curSelOnlyViewUnitID);

        m_textName.text = STR.Get(cfg.Name);
        m_textLevel.text = STR.Get("UI0135", nSkillLevel.ToString());

        string strTypeTooltip = string.Empty;
        switch ((SkillType)cfg.Type)
        {
            case SkillType.Active:        // 액티브
            case SkillType.Buff:          // 특성
                // Inside the Active/Buff case, a raw type of 1 gets the attribute and range text
                // and any other value in these cases gets a fixed label; cooldown follows, and the
                // energy line only when the cost is positive.
                string attr = (cfg.Type == 1) ?
                    Info.GetSkillAttrStr((SkillAttrType)cfg.AttrType, (SkillRangeType)cfg.RangeType) : STR.Get("UI0710");
                strTypeTooltip += attr + "\n";
                strTypeTooltip += STR.Get("UI0449", cfg.Cooltime.ToString()) + "\n";
                float useEnergy = cfg.UseEnergy;
                if (useEnergy > 0f)
                    strTypeTooltip += STR.Get("UI0971", useEnergy.ToString()) + "\n";
                break;
            case SkillType.Tag:           // 태그
                strTypeTooltip = STR.Get("UI0712") + "\n";
                break;
            case SkillType.Passive:       // 패시브
                strTypeTooltip = STR.Get("UI0713") + "\n";
                break;
            default:
                strTypeTooltip = string.Empty;
                break;
        }

        string skillActStr = "<color=#eeddaa>" + STR.Get(cfg.Desc) + "</color>";
        skillActStr += "<color=#aaccff>" + ConfigMgrHelper.GetSkillActionStr(cfg, nSkillLevel, false) + "</color>";
        strTypeTooltip += skillActStr;
        // The immunity note is added only when unit info exists, the unit config has Immune set to
        // 1, and the skill's raw type is 3.
        if (junit != null)
        {
            // 몬스터의 면역 표시
            if (unitCfg.Immune == 1 && cfg.Type == 3)
                strTypeTooltip += " <color=#aaccff>" + STR.Get("UI1113") + "</color>";
        }
        m_textDesc.text = strTypeTooltip;

        // Passes true for showArrow, so the arrow is shown and, for Left, the frame is pushed 15
        // units further away.
        SetPosition(tran, dir, true);
    }

    /// <summary>
    /// Account skill tooltip. The level comes from the account info, and the effect text is built
    /// from the magic effect config that the skill's EffectID points to.
    /// </summary>
    public void ShowTooltip(AccountSkillElt elt)
    {
        ShowTooltip();

        short nSkillID = elt.GetSkillID();
        AccountSkill_config cfg = ConfigMgr.getInstance().getByEntry<AccountSkill_config>(nSkillID);
        byte nSkillLevel = Info.jAccountInfo.GetAccountSkillLevel(nSkillID);

        m_textName.text = STR.Get(cfg.Name);
        m_textLevel.text = STR.Get("UI0135", nSkillLevel.ToString());

        string str = "<color=#eeddaa>" + STR.Get(cfg.Desc) + "</color>";
        MagicEffect_config magicEffectCfg = ConfigMgr.getInstance().getByEntry<MagicEffect_config>(cfg.EffectID);
        str += "\n<color=#aaccff>" + ConfigMgrHelper.GetMagicEffDesc(SkillType.Buff, magicEffectCfg, nSkillLevel, 1, true, false) + "</color>";
        m_textDesc.text = str;

        SetPosition(elt.transform, Tooltip.AttachDir.Left, true);
    }

    /// <summary>
    /// Magic effect tooltip. The whole effect description goes into the name text, which takes the
    /// description's font size and colour so it reads as body text. When time remains, endTime is
    /// set before SetPosition, so the sizing coroutine adds room for the countdown line.
    /// </summary>
    public void ShowTooltip(MagicEffectElt elt)
    {
        ShowTooltip();

        m_textName.text = "<color=#aaccff>" + ConfigMgrHelper.GetMagicEffDesc(SkillType.Buff, elt.info, elt.level, 1, true, false) + "</color>";
        m_textName.fontSize = m_textDesc.fontSize;
        m_textName.color = m_textDesc.color;

        if (elt.GetRemainSec() > 0f)
            endTime = Time.timeSinceLevelLoad + elt.GetRemainSec();

        SetPosition(elt.transform, Tooltip.AttachDir.Down);
    }

    /// <summary>
    /// Same layout and countdown as the MagicEffectElt overload, for the view variant of the
    /// element.
    /// </summary>
    public void ShowTooltip(MagicEffectEltView elt)
    {
        ShowTooltip();

        m_textName.text = "<color=#aaccff>" + ConfigMgrHelper.GetMagicEffDesc(SkillType.Buff, elt.info, elt.level, 1, true, false) + "</color>";
        m_textName.fontSize = m_textDesc.fontSize;
        m_textName.color = m_textDesc.color;

        if (elt.GetRemainSec() > 0f)
            endTime = Time.timeSinceLevelLoad + elt.GetRemainSec();

        SetPosition(elt.transform, Tooltip.AttachDir.Down);
    }

    /// <summary>
    /// Chapter reward tooltip. An already claimed reward greys the name and the whole description:
    /// the grey tag opened here is closed only after the item line is appended below. An unclaimed
    /// reward shows current stars over the required count, for example 7/10.
    /// </summary>
    public void ShowTooltip(ChapterRewardElt elt, Transform tran)
    {
        ShowTooltip();

        m_textName.text = STR.Get("UI0545", elt.nNeedCount.ToString());
        if (elt.isAlreadyGet)
        {
            m_textDesc.text = "<color=#999999>";
            m_textDesc.text += STR.Get("UI0901");
            m_textName.text = "<color=#999999>" + m_textName.text + "</color>";
        }
        else
        {
            m_textDesc.text = STR.Get("UI0900") + " : " + Info.curChapterStar + "/" + elt.nNeedCount;
        }

        int amount = elt.slotForTooltip.GetAmount();
        m_textDesc.text += "\n" + elt.slotForTooltip.GetItemName() + ((amount > 0) ? " x " + amount : string.Empty);

        if (elt.isAlreadyGet)
            m_textDesc.text += "</color>";

        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Lists what a random box can drop. Each drop pool entry is parsed into item IDs, and every ID
    /// adds one "&lt;name&gt; X&lt;param&gt;" line chosen by the entry's key, read as a money type.
    /// An unknown box ID logs an error and returns after ShowTooltip() has already activated the
    /// panel with empty texts and no position update.
    /// </summary>
    public void ShowTooltip(LivenessRewardElt elt, Transform tran)
    {
        ShowTooltip();

        List<KeyValuePair<int, drop_pool_config>> listDropPool = ConfigMgrHelper.GetDropPoolCfg(elt.nRandomBoxId);
        if (listDropPool == null)
        {
            GameDebug.LogError("Invalid RandomBoxID: " + elt.nRandomBoxId);
            return;
        }

        string strRewardDesc = string.Empty;
        List<KeyValuePair<int, drop_pool_config>> listDoneDropPool = new List<KeyValuePair<int, drop_pool_config>>();
        foreach (var item in listDropPool)
        {
            // Skips an entry equal to one already processed, so repeated pool entries are listed
            // once.
            if (listDoneDropPool.Contains(item))
                continue;
            listDoneDropPool.Add(item);

            List<int> dropItemIDList = StrParser.ParseDecIntList(item.Value.drop_item_entry);
            foreach (int dropItemID in dropItemIDList)
            {
                // The key picks how the name is found: unit, item and consumable types look up
                // their config and skip the line when it is missing, while currency types use a
                // fixed string key. Keys not listed add nothing.
                switch ((EMoneyType)item.Key)
                {
                    case EMoneyType.eUnitPiece:
                        Unit_config unit_Cfg = ConfigMgr.getInstance().getByEntry<Unit_config>(dropItemID);
                        if (null != unit_Cfg)
                            strRewardDesc += STR.Get(unit_Cfg.Name) + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eItem:
                    case EMoneyType.eItemPiece:
                        Item_config item_Cfg = ConfigMgr.getInstance().getByEntry<Item_config>(dropItemID);
                        if (null != item_Cfg)
                            strRewardDesc += STR.Get(item_Cfg.Name) + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eConsumeItem:
                        ConsumeItem_config consumeItem_Cfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(dropItemID);
                        if (null != consumeItem_Cfg)
                            strRewardDesc += STR.Get(consumeItem_Cfg.Name) + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eGold:
                        strRewardDesc += STR.Get("UI0101") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eCubic:
                        strRewardDesc += STR.Get("UI0369") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eArenaPoint:
                        strRewardDesc += STR.Get("UI0481") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eGuildDonatePoint:
                        strRewardDesc += STR.Get("UI1063") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eUserDonatePoint:
                        strRewardDesc += STR.Get("UI1063") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eAbyssPoint:
                        strRewardDesc += STR.Get("UI0480") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eLenusPoint:
                        strRewardDesc += STR.Get("UI0433") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eGogi:
                        strRewardDesc += STR.Get("UI0482") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eExp:
                        strRewardDesc += STR.Get("UI1080") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eLabyrinthPoint:
                        strRewardDesc += STR.Get("UI0076") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eMineCandle:
                        strRewardDesc += STR.Get("UI0535") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eRestPoint:
                        strRewardDesc += STR.Get("UI0523") + " X" + item.Value.drop_item_param + "\n";
                        break;
                    case EMoneyType.eGuildWarPoint:
                        strRewardDesc += STR.Get("UI1065") + " X" + item.Value.drop_item_param + "\n";
                        break;
                }
            }

        }

        m_textName.text = STR.Get("UI0471");
        m_textDesc.text = strRewardDesc;

        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Currency tooltip with the type name as title. Only eGogi adds a description: the current
    /// count against a static config value, purchases used against the VIP limit, and the recovery
    /// interval.
    /// </summary>
    public void ShowTooltip(EMoneyType moneyType, Transform tran)
    {
        ShowTooltip();

        m_textName.text = MoneyInfo.GetTypeName(moneyType);

        switch (moneyType)
        {
            case EMoneyType.eGogi:
                {
                    short curGogiCnt = Info.jAccountInfo.m_sGogi;
                    byte buyCount = Info.jAccountInfo.m_byBuyGogiCnt;
                    byte maxBuyCount = Info.GetVIPCount(ERefreshBuyType.eBuyGogiCnt);

                    m_textDesc.text += STR.Get("UI1037", curGogiCnt.ToString(), ConfigMgrHelper.GetOldStaticConfig("ArenaPaly").ToString()) + "\n";
                    m_textDesc.text += STR.Get("UI1031", buyCount.ToString(), maxBuyCount.ToString()) + "\n";
                    m_textDesc.text += STR.Get("UI1032", ((short)ConfigMgrHelper.GetOldStaticConfig("GogiRecTime")).ToString() + STR.Get("UI0173")) + "\n";

                    m_textDesc.text += "<color=#eeddaa>" + STR.Get("UI1033") + "</color>";

                    // The countdown to the next recovery runs only while the count is below the
                    // configured maximum, and it switches the countdown title key.
                    if (curGogiCnt < (short)ConfigMgrHelper.GetOldStaticConfig("MaxGogi"))
                    {
                        endTime = Time.timeSinceLevelLoad + RemainTime.Get(RemainTime.EType.eLoop_Gogi);
                        remainTimeTitle = "UI1034";
                    }
                }
                break;
        }

        SetPosition(tran, Tooltip.AttachDir.Down);
    }
    /// <summary>
    /// Event reward tooltip. The title depends on the event type, and other types leave it empty.
    /// When the reward is already taken, both texts are greyed: the tag opened in the description
    /// is closed after the reward list.
    /// </summary>
    public void ShowTooltip(JEventBaseInfo eventInfo, Transform tran)
    {
        ShowTooltip();
        switch ((ELocalEvent)eventInfo.m_byEventType)
        {
            case ELocalEvent.eLimitedPeriodChargeDailyCubic:
                m_textName.text = STR.Get("UI1070", eventInfo.m_byStep.ToString());
                break;
            case ELocalEvent.eEventFinish:
                m_textName.text = STR.Get("UI1071");
                break;
        }
        if (eventInfo.m_bReward)
        {
            m_textDesc.text = "<color=#999999>";
            m_textName.text = "<color=#999999>" + m_textName.text + "</color>";
        }


        List<JRewardInfo> listRewardInfo = ConfigMgrHelper.GetEventRewardInfo(eventInfo.m_sGroupID, eventInfo.m_byEventType, eventInfo.m_byStep);
        // Rewards whose name comes back empty are skipped, but the separator still depends on the
        // index, so a skipped first entry means the next name is not preceded by a newline.
        for (int i = 0; i < listRewardInfo.Count; ++i)
        {
            string strReward = Info.GetItemName(listRewardInfo[i].m_byRewardType, listRewardInfo[i].m_sRewardID, listRewardInfo[i].m_nRewardValue);
            if (!string.IsNullOrEmpty(strReward))
                m_textDesc.text += (i == 0 ? string.Empty : "\n") + strReward;
        }
        if (eventInfo.m_bReward)
        {
            m_textDesc.text += "</color>";
        }
        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// PvP user tooltip: nickname when present, account level, and score.
    /// </summary>
    public void ShowTooltip(JPVPUserInfo userInfo, Transform tran)
    {
        ShowTooltip();

        if (!string.IsNullOrEmpty(userInfo.m_strNick))
            m_textName.text = STR.Get(userInfo.m_strNick);
        m_textLevel.text = STR.Get("UI0135", userInfo.m_sAccountLv.ToString());
        m_textDesc.text = STR.Get("UI0052", userInfo.m_nScore.ToString());

        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Arena opponent tooltip: nickname when present, account level, and rank number appended after
    /// a label.
    /// </summary>
    public void ShowTooltip(JArenaOtherInfo userInfo, Transform tran)
    {
        ShowTooltip();

        if (!string.IsNullOrEmpty(userInfo.m_strNick))
            m_textName.text = STR.Get(userInfo.m_strNick);
        m_textLevel.text = STR.Get("UI0135", userInfo.m_sAccountLv.ToString());
        m_textDesc.text = STR.Get("UI0426") + userInfo.m_nRank.ToString();

        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Returns without showing anything when the element is null or when either config for its
    /// WantedID is missing, so all lookups are checked before the panel is activated.
    /// </summary>
    public void ShowTooltip(AdA_WantedElt wantedInfo, Transform tran)
    {
        if (null == wantedInfo)
            return;

        ConsumeItem_config consumeItem_config = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(wantedInfo.WantedID);
        if (null == consumeItem_config)
            return;

        Wanted_config wanted_config = ConfigMgr.getInstance().getByEntry<Wanted_config>(wantedInfo.WantedID);
        if (null == wanted_config)
            return;

        ShowTooltip();

        m_textName.text = STR.Get(consumeItem_config.Name);
        m_textLevel.text = string.Empty;
        m_textDesc.text = STR.Get(consumeItem_config.Desc);

        SetPosition(tran, Tooltip.AttachDir.Left);
    }

    /// <summary>
    /// A value of -1 shows nothing. Otherwise the panel is activated, but it is positioned only
    /// when the consumable config exists.
    /// </summary>
    public void ShowTooltip(int nTranscendIdx, Transform tran)
    {
        if (nTranscendIdx == -1)
            return;

        ShowTooltip();

        ConsumeItem_config consumeItem_Cfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(nTranscendIdx);
        if (null != consumeItem_Cfg)
        {
            if (!string.IsNullOrEmpty(consumeItem_Cfg.Name))
                m_textName.text = STR.Get(consumeItem_Cfg.Name);
            if (!string.IsNullOrEmpty(consumeItem_Cfg.Desc))
                m_textDesc.text = "<color=#eeddaa>" + STR.Get(consumeItem_Cfg.Desc) + "</color>";

            SetPosition(tran, Tooltip.AttachDir.Up);

            m_objLine.SetActive(!string.IsNullOrEmpty(consumeItem_Cfg.Name));
        }
    }
    /// <summary>
    /// Free-text tooltip. Empty arguments leave the cleared fields empty, and the divider follows
    /// whether a name was given.
    /// </summary>
    public void ShowTooltip(string strName, string strDesc, Transform tran)
    {
        ShowTooltip();

        if (!string.IsNullOrEmpty(strName))
            m_textName.text = strName;
        if (!string.IsNullOrEmpty(strDesc))
        {
            m_textDesc.text = "<color=#eeddaa>" + strDesc + "</color>";
        }

        SetPosition(tran, Tooltip.AttachDir.Up);
        m_objLine.SetActive(!string.IsNullOrEmpty(strName));
    }


    /// <summary>
    /// Party reward tooltip; only BattleMonster fills content. The reward ID at rewardIndex is
    /// used, or -1 when the index is past the end of the array. An empty drop list shows a grey
    /// placeholder line.
    /// </summary>
    public void ShowTooltip(PartyType battleType, int rewardIndex, Transform tran)
    {
        ShowTooltip();

        switch (battleType)
        {
            case PartyType.BattleMonster:
                m_textName.text = STR.Get("UI21596");

                int[] rewards = DataActiveDup.Obj.GetRewardsByDupId();
                int rewardsid = rewards.Length > rewardIndex ? rewards[rewardIndex] : -1;

                var listDropPool = ConfigMgrHelper.GetDropPoolCfg(rewardsid);
                if (listDropPool.Count <= 0)
                    m_textDesc.text += "<color=#999999>" + STR.Get("UI21682") + "</color>";


                // idx counts every parsed item ID, including those whose name is empty, and only
                // the very first ID suppresses the leading newline.
                int idx = 0;
                foreach (var pair in listDropPool)
                {
                    List<int> dropItemIDList = StrParser.ParseDecIntList(pair.Value.drop_item_entry);
                    foreach (int itemID in dropItemIDList)
                    {
                        string name = Info.GetItemName((byte)pair.Value.drop_type, (short)itemID, pair.Value.drop_item_param);
                        if (!string.IsNullOrEmpty(name))
                            m_textDesc.text += "<color=#999999>" + (idx == 0 ? string.Empty : "\n") + name + "</color>";
                        ++idx;
                    }
                }

                break;
        }

        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    protected void HideSelf()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Caches the child components by fixed path under this transform, so the prefab must contain
    /// Frame with Arrow, Line, Name, Level, Desc and Remain, plus a BackHideButton. Clicking that
    /// button hides the whole panel.
    /// </summary>
    void Awake()
    {
        m_rtFrame = Any.CHILD<RectTransform>(transform, "Frame");
        m_rtArrow = Any.CHILD<RectTransform>(transform, "Frame/Arrow");
        m_objLine = Any.CHILD(transform, "Frame/Line").gameObject;
        m_textName = Any.CHILD<Text>(transform, "Frame/Name");
        m_textLevel = Any.CHILD<Text>(transform, "Frame/Level");
        m_textDesc = Any.CHILD<Text>(transform, "Frame/Desc");
        m_textRemain = Any.CHILD<Text>(transform, "Frame/Remain");
        canvas = GetComponent<Canvas>();
        originalFontSize = this.m_textName.fontSize;
        originalColor = this.m_textName.color;


        Button backHide = Any.CHILD<Button>(transform, "BackHideButton");
        backHide.onClick.AddListener(() =>
        {
            HideSelf();
        });
    }

    /// <summary>
    /// Drops the reference to the creator when this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        creator = null;
    }

    /// <summary>
    /// Records owner for Update and hides the frame until the coroutine has measured it.
    /// </summary>
    void SetPosition(Transform tran, Tooltip.AttachDir dir, bool showArrow = false)
    {
        owner = tran;

        // size를 계산하기 위해 한 프레임 기다린다.
        // 플레이어 자신의 스킬테이블에서의 툴팁출력일 때에는 1프레임의 delay 없이 호출되어
        // Layout 설정 등에서 아직 update되지 않은 프레임 정보를 참조하는 문제를 방지.
        m_rtFrame.gameObject.SetActive(false);
        // Each call starts its own coroutine on this component; the coroutine does the sizing and
        // placement one frame later.
        StartCoroutine(_SetPosition(tran, dir, showArrow));
    }

    IEnumerator _SetPosition(Transform tran, Tooltip.AttachDir dir, bool showArrow = false)
    {
        // WaitForSeconds(0) still suspends the coroutine until a later frame, which gives the Text
        // components time to update their preferred sizes for the new strings.
        yield return new WaitForSeconds(0f);

        m_rtFrame.gameObject.SetActive(true);

        // Width example: a description 300 wide gives min(426, 355) = 355. A name 100 wide gives
        // 150, and a level 60 wide adds 110, so the header needs 260. The larger value, 355, wins.
        // A level 50 or narrower adds no width.
        float width = Mathf.Min(426f, m_textDesc.preferredWidth + 55f);
        float headerWidth = m_textName.preferredWidth + 50f;
        if (m_textLevel.preferredWidth > 50f)
            headerWidth += m_textLevel.preferredWidth + 50f;
        width = Mathf.Max(width, headerWidth);
        m_rtFrame.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        // The divider is shown only when there is description text to separate.
        m_objLine.SetActive((m_textDesc.preferredWidth > 0f));

        // Height example: a description 120 high gives max(180, 205) = 205. With no description
        // the height is the name height plus 50. An active countdown adds 40 for the
        // remaining-time line.
        float height = Mathf.Max(180f, m_textDesc.preferredHeight + 85f);
        if (m_textDesc.preferredWidth == 0f)
            height = m_textName.preferredHeight + 50f;
        if (endTime != -1f)
            height += 40f;

        m_rtFrame.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        Canvas parentCanvas = tran.GetComponentInParent<Canvas>();
        RectTransform rtElt = (RectTransform)tran;


        Vector3 eltPos = rtElt.position;
        // With a camera the element's world position becomes viewport coordinates in 0..1, which
        // are used directly as the frame's anchor. Without a camera the raw position is used as
        // the anchor instead.
        Vector3 eltPosView = parentCanvas.worldCamera ? parentCanvas.worldCamera.WorldToViewportPoint(eltPos) : eltPos;
        m_rtFrame.anchorMax = m_rtFrame.anchorMin = eltPosView;

        // pos is the frame's offset from that anchor. min and max give the frame's extent relative
        // to the anchor and are used below to keep it inside the parent.
        Vector2 pos = Vector2.zero;
        Vector2 pivot = Vector2.one * 0.5f;
        Vector2 min = Vector2.zero;
        Vector2 max = Vector2.zero;

        switch (dir)
        {
            case Tooltip.AttachDir.Up:
                // Example: an element 100 high gives max(140, 100) * 0.5 + 10 = 80 above its
                // centre, and pivot y 0 makes the frame grow upward from there.
                pos.y = Mathf.Max(MIN_ELT_SIZE, rtElt.rect.height) * 0.5f + GAP;
                pivot.y = 0f;

                // Arrow를 가운데로 
                if (m_rtFrame.anchorMin.x <= 0.5f)
                    pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * 0.5f - 5f;
                else
                    pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * -0.5f + 5f;

                min.x = m_rtFrame.rect.width * -0.5f + pos.x;
                max.x = m_rtFrame.rect.width * 0.5f + pos.x;
                min.y = pos.y;
                max.y = pos.y + m_rtFrame.rect.height;
                break;

            case Tooltip.AttachDir.Down:
                // Down uses Min rather than Max, so an element 100 high gives min(140, 100) * -0.5
                // - 10 = -60, and an element taller than 140 is treated as 140. Pivot y 1 hangs
                // the frame below.
                pos.y = Mathf.Min(MIN_ELT_SIZE, rtElt.rect.height) * -0.5f - GAP;
                pivot.y = 1f;

                // Arrow를 가운데로 
                if (m_rtFrame.anchorMin.x <= 0.5f)
                    pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * 0.5f - 5f;
                else
                    pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * -0.5f + 5f;

                min.x = m_rtFrame.rect.width * -0.5f + pos.x;
                max.x = m_rtFrame.rect.width * 0.5f + pos.x;
                min.y = pos.y - m_rtFrame.rect.height;
                max.y = pos.y;
                break;

            case Tooltip.AttachDir.Left:
                // Left places the frame's right edge half the element width, at least 70, plus GAP
                // to the left of the element's centre. Pivot x 1 makes it extend leftward, and the
                // frame is centred vertically.
                pos.x = Mathf.Max(MIN_ELT_SIZE, rtElt.rect.width) * -0.5f - GAP;
                pivot.x = 1f;

                if (showArrow)
                    pos.x -= 15f;

                min.y = m_rtFrame.rect.height * -0.5f;
                max.y = m_rtFrame.rect.height * 0.5f;
                min.x = pos.x - m_rtFrame.rect.width;
                max.x = pos.x;
                break;

            case Tooltip.AttachDir.Right:
                pos.x = Mathf.Max(MIN_ELT_SIZE, rtElt.rect.width) * 0.5f + GAP;
                pivot.x = 0f;

                min.y = m_rtFrame.rect.height * -0.5f;
                max.y = m_rtFrame.rect.height * 0.5f;
                min.x = pos.x;
                max.x = pos.x + m_rtFrame.rect.width;
                break;

            case Tooltip.AttachDir.NewDown:
                // NewDown uses the same size term as Down but adds 20 instead of subtracting GAP,
                // so the frame's top sits 20 units above that edge.
                pos.y = Mathf.Min(MIN_ELT_SIZE, rtElt.rect.height) * -0.5f + 20;
                pivot.y = 1f;

                // Arrow를 가운데로 
                if (m_rtFrame.anchorMin.x <= 0.5f)
                    pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * 0.5f - 5f;
                else
                    pos.x = (m_rtFrame.rect.width - rtElt.rect.width) * -0.5f + 5f;

                min.x = m_rtFrame.rect.width * -0.5f + pos.x;
                max.x = m_rtFrame.rect.width * 0.5f + pos.x;
                min.y = pos.y - m_rtFrame.rect.height;
                max.y = pos.y;
                break;
        }

        m_rtFrame.pivot = pivot;
        RectTransform frameParent = (RectTransform)m_rtFrame.parent;

        // Clamping works in parent units: parent height times the anchor's viewport y gives the
        // anchor position. Example: parent 1080 high, anchor y 0.05 and min.y -260 give 54 - 260 =
        // -206, which is below 10, so pos.y rises by 216. Only one side per axis is corrected, so
        // a frame larger than the parent still overflows.
        if (frameParent.rect.height * eltPosView.y + min.y < GAP)
        {
            pos.y += GAP - (frameParent.rect.height * eltPosView.y + min.y);
        }
        else if (frameParent.rect.height * eltPosView.y + max.y > frameParent.rect.height - GAP)
        {
            pos.y += (frameParent.rect.height - GAP) - (frameParent.rect.height * eltPosView.y + max.y);
        }

        // The same correction on the horizontal axis, keeping GAP from the left or right edge of
        // the parent.
        if (frameParent.rect.width * eltPosView.x + min.x < GAP)
        {
            pos.x += GAP - (frameParent.rect.width * eltPosView.x + min.x);
        }
        else if (frameParent.rect.width * eltPosView.x + max.x > frameParent.rect.width - GAP)
        {
            pos.x += (frameParent.rect.width - GAP) - (frameParent.rect.width * eltPosView.x + max.x);
        }

        m_rtFrame.anchoredPosition = pos;

        // Arrow y is the negative of the frame offset, so after clamping the arrow stays level
        // with the element's centre. For Left the arrow sits at x 0 unflipped; for any other
        // direction it moves to minus the frame width and is mirrored with a negative x scale.
        m_rtArrow.gameObject.SetActive(showArrow);
        Vector2 arrowPos = m_rtArrow.anchoredPosition;
        arrowPos.y = -pos.y;
        if (dir == Tooltip.AttachDir.Left)
        {
            arrowPos.x = 0f;
            m_rtArrow.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            arrowPos.x = -m_rtFrame.rect.width;
            m_rtArrow.localScale = new Vector3(-1f, 1f, 1f);
        }
        m_rtArrow.anchoredPosition = arrowPos;
    }


    /// <summary>
    /// Fills the name with three values from the first static_var_config entry, and leaves it empty
    /// when that entry is not a static_var_config.
    /// </summary>
    public void ShowTooltip(StrengthMainUi stmUi)
    {
        ShowTooltip();

        static_var_config effectcfg = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        if (null != effectcfg)
        {
            m_textName.text = STR.Get("UI24172", effectcfg.StrengthResumeTime.ToString(), effectcfg.StrengthAddValue.ToString(), effectcfg.StrengthUpLimit.ToString());
        }
        SetPosition(stmUi.transform, Tooltip.AttachDir.Down);
    }

    public void ShowTooltip(TipAddAccountExp stmUi)
    {
        ShowTooltip();
        m_textName.text = STR.Get("UI1080");
        SetPosition(stmUi.transform, Tooltip.AttachDir.Up);
    }

    public void ShowTooltip(TipAddUnitExp stmUi)
    {
        ShowTooltip();
        m_textName.text = STR.Get("UI25414");
        SetPosition(stmUi.transform, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Shared reset that every overload calls before writing its content; it clears texts, arrow,
    /// countdown and name styling so nothing from the previous tooltip carries over.
    /// </summary>
    void ShowTooltip()
    {
        gameObject.SetActive(true);
        // Reads the focused page's canvas, so a page must be focused whenever a tooltip opens.
        canvas.sortingOrder = PageMgr.focused.canvas.sortingOrder + 1;
        m_rtArrow.gameObject.SetActive(false);
        m_textName.text = string.Empty;
        m_textLevel.text = string.Empty;
        m_textDesc.text = string.Empty;
        m_textRemain.gameObject.SetActive(false);
        m_textName.fontSize = this.originalFontSize;
        m_textName.color = this.originalColor;
        this.endTime = -1f;
    }

    /// <summary>
    /// Skill tooltip for a given skill and level, without a unit lookup or immunity note. The level
    /// is the value cast to byte, so values above 255 wrap. No arrow is passed to SetPosition.
    /// </summary>
    public void ShowTooltip(Transform tran, PersonalEquipSikll _skill, Tooltip.AttachDir dir = Tooltip.AttachDir.Left)
    {
        ShowTooltip();

        FastBuf.UnitSkill_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.UnitSkill_config>(_skill.id);
        byte nSkillLevel = (byte)_skill.value;

        m_textName.text = STR.Get(cfg.Name);
        m_textLevel.text = STR.Get("UI0135", nSkillLevel.ToString());

        string strTypeTooltip = string.Empty;
        switch ((SkillType)cfg.Type)
        {
            case SkillType.Active:        // 액티브
            case SkillType.Buff:          // 특성
                string attr = (cfg.Type == 1) ?
                    Info.GetSkillAttrStr((SkillAttrType)cfg.AttrType, (SkillRangeType)cfg.RangeType) : STR.Get("UI0710");
                strTypeTooltip += attr + "\n";
                strTypeTooltip += STR.Get("UI0449", cfg.Cooltime.ToString()) + "\n";
                float useEnergy = cfg.UseEnergy;
                if (useEnergy > 0f)
                    strTypeTooltip += STR.Get("UI0971", useEnergy.ToString()) + "\n";
                break;
            case SkillType.Tag:           // 태그
                strTypeTooltip = STR.Get("UI0712") + "\n";
                break;
            case SkillType.Passive:       // 패시브
                strTypeTooltip = STR.Get("UI0713") + "\n";
                break;
            default:
                strTypeTooltip = string.Empty;
                break;
        }
        strTypeTooltip += "<color=#eeddaa>" + STR.Get(cfg.Desc) + "</color>";
        strTypeTooltip += "<color=#aaccff>" + ConfigMgrHelper.GetSkillActionStr(cfg, nSkillLevel, false) + "</color>";
        m_textDesc.text = strTypeTooltip;

        SetPosition(tran, dir);
    }

    /// <summary>
    /// Reward tooltip built from a type code: types 52 to 71 inclusive use the money type name and
    /// description, and type 5 uses the consumable config. Any other type leaves the title empty
    /// and shows only the amount suffix. The frame is always placed above the target.
    /// </summary>
    public void ShowTooltip(Transform tran, TooltipCreator.TeamLenusGrdeRewardModle data, Tooltip.AttachDir dir = Tooltip.AttachDir.Left)
    {
        ShowTooltip();

        int amount = data.value;
        string title = string.Empty;
        string desc = string.Empty;
        
        if (data.type > 51 && data.type < 72)
        {
            title = MoneyInfo.GetTypeName((EMoneyType)data.type);
            desc = MoneyInfo.GetMoneyDesc((EMoneyType)data.type);
        }
        if (data.type == 5)
        {
            ConsumeItem_config item_cfg = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(data.itemId);
            title = STR.Get(item_cfg.Name);
            desc = STR.Get(item_cfg.Desc);
        }
        m_textName.text = title + ((amount > 0) ? " x " + amount : string.Empty);

        if (!string.IsNullOrEmpty(desc))
            m_textDesc.text += "<color=#eeddaa>" + desc + "</color>";
        
        SetPosition(tran, Tooltip.AttachDir.Up);
    }

    /// <summary>
    /// Runs every frame while the panel is active. It hides the panel once owner is null, and while
    /// a countdown is set it refreshes the remaining-time text, except in a LabyrinthField world,
    /// where the countdown is neither shown nor advanced.
    /// </summary>
    void Update()
    {
        if (owner == null)
        {
            gameObject.SetActive(false);
        }

        if (endTime != -1f)
        {
            if (World.single == null || World.single.eWorldType != World.Type.LabyrinthField)
            {
                if (m_textRemain.gameObject.activeSelf == false)
                {
                    m_textRemain.gameObject.SetActive(true);
                }
                // The remaining seconds are clamped at 0 and rounded up, so 0.2 s shows as 1 until
                // it is exactly 0. At that point endTime returns to -1 and the creator rebuilds
                // the tooltip.
                float remainSec = Mathf.Max(0f, endTime - Time.timeSinceLevelLoad);
                m_textRemain.text = STR.Get(remainTimeTitle, Info.TimeToString(Mathf.CeilToInt(remainSec), 2, true).ToString());
                if (remainSec == 0f)
                {
                    this.endTime = -1f;
                    this.creator.RefreshTooltip();
                }
            }
        }
    }
}
