using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FastBuf;
using JClass;

/// <summary>
/// The party setup popup (PopupSetParty) shared by the fights that pick three units: dungeons,
/// the abyss, raids, the team raid, Lenus, the guild war, the guild dungeon, PK and the
/// labyrinth. SetPartyType picks the saved party (Info.partyList, kept in PlayerPrefs per party
/// type) and fills the slots; clicking a unit in the inventory puts it in the first free party
/// slot, clicking a party slot takes it out. Dungeon fights can also take one helper unit from
/// the helper list. The start button sends the party to wherever the party type goes; the team
/// setting answers close this page.
/// </summary>
public class PageSetParty : PageTiny
{
    public static PageSetParty obj = null;

    const int PARTY_SIZE = 3;
    const float SLOT_PER_LINE = 4f;
    const float SLOT_SCALE = 0.63f;

    private PartyType ePartyType = PartyType.Battle;

    private DynamicSlot[] listPartySlot = new DynamicSlot[PARTY_SIZE];
    private List<DynamicSlot> listInvenSlot = new List<DynamicSlot>();
    private RectTransform rtScrollRect;
    private Text textAtk;
    private Button btnStart;

    /// <summary>
    /// Helper units on offer, by the helper's account UID, in the server's order.
    /// </summary>
    private List<KeyValuePair<int, JHelperUnitInfo>> listHelper = new List<KeyValuePair<int, JHelperUnitInfo>>();

    protected override void Awake()
    {
        base.Awake();
        obj = this;
        Smart.BeginSearch(this);
        Smart.IN("Board");
        btnStart = Smart.CHILD<Button>("BtnStart");
        Smart.IN("PartyInfo");
        textAtk = Smart.CHILD<Text>("Atk");
        for (int i = 0; i < PARTY_SIZE; i++)
        {
            listPartySlot[i] = Smart.CHILD<DynamicSlot>("PartySlot" + i.ToString());
        }
        Smart.OUT();
        rtScrollRect = Smart.CHILD<RectTransform>("Inven/ScrollGroup/ScrollRect");
        Smart.OUT();
        btnStart.onClick.AddListener(OnClickStart);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    private void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// Loads the saved party of this type, drops the units that can no longer fight in it
    /// (labyrinth, abyss and guild dungeon keep HP between fights) and builds the page. Dungeon
    /// fights also ask for the helper list.
    /// </summary>
    public void SetPartyType(PartyType type)
    {
        ePartyType = type;
        Info.partyList.SetCurPartyType(type);
        Info.partyList.CheckDisableUnit();
        listHelper.Clear();
        for (int i = 0; i < PARTY_SIZE; i++)
        {
            listPartySlot[i].slotType = _partySlotType();
        }
        SetInvenSlot(true);
        if (type == PartyType.Battle || type == PartyType.Abyss)
        {
            FenviDex.JNetClient.Obj.HelperList_REQ();
        }
    }

    /// <summary>
    /// The helper list answer: the helpers in listSlotInfo's order (account UIDs), each found in
    /// dictHelperUnit, join the inventory after the account's own units.
    /// </summary>
    public void SetHelperUserInvenSlot(Dictionary<int, JHelperUnitInfo> dictHelperUnit, List<int> listSlotInfo)
    {
        listHelper.Clear();
        foreach (int accountUID in listSlotInfo)
        {
            JHelperUnitInfo helper;
            if (dictHelperUnit.TryGetValue(accountUID, out helper))
            {
                listHelper.Add(new KeyValuePair<int, JHelperUnitInfo>(accountUID, helper));
            }
        }
        SetInvenSlot(false);
    }

    /// <summary>
    /// A unit's HP or revive state changed (guild dungeon revive): the inventory and the party are
    /// rebuilt.
    /// </summary>
    public void RefreshAllInven()
    {
        SetInvenSlot(false);
    }

    /// <summary>
    /// Puts an inventory unit in the party (eInven) or takes a party unit out (eParty), then saves
    /// the party. Nothing happens when the party is full and the unit is not in it.
    /// </summary>
    public void ChangeParty(long unitUID, ESetType eType)
    {
        if (unitUID == -1L)
        {
            return;
        }
        int idx = _partyIndexOf(unitUID);
        if (eType == ESetType.eParty || idx >= 0)
        {
            if (idx >= 0)
            {
                listPartySlot[idx].Init();
            }
        }
        else
        {
            int free = _partyIndexOf(-1L);
            if (free < 0)
            {
                return;
            }
            // Only one helper may join: another helper already in the party is replaced.
            if (_helperAccountOf(unitUID) != -1)
            {
                for (int i = 0; i < PARTY_SIZE; i++)
                {
                    if (listPartySlot[i].slotUID != -1L && _helperAccountOf(listPartySlot[i].slotUID) != -1)
                    {
                        listPartySlot[i].Init();
                        free = i;
                        break;
                    }
                }
            }
            _setSlotUnit(listPartySlot[free], unitUID);
        }
        SavePartyInfo();
        _refreshSelect();
    }

    /// <summary>
    /// Guild dungeon inventory clicks: a unit with no HP left cannot join; the player is asked
    /// whether to revive it instead (Yes sends "finish_revive_guild_dun,uid", the revive answer
    /// calls RefreshAllInven).
    /// </summary>
    public void CheckUnitState(long unitUID, ESetType eType)
    {
        if (Info.GuildDunHeroHpRate(unitUID) <= 0f && _partyIndexOf(unitUID) < 0)
        {
            JUnitInfo unitInfo = Info.GetUnitInfo(unitUID);
            Unit_config cfg = unitInfo != null ? ConfigMgrHelper.GetUnitOrMonsterInfo((short)unitInfo.m_sUnitID) : null;
            PageMsgBox msgBox = PageMgr.AddMsgBox();
            msgBox.SetTitle("UI0116");
            msgBox.SetText(cfg != null ? STR.Get(cfg.Name) : string.Empty);
            msgBox.SetBtnYes("UI0004", "finish_revive_guild_dun," + unitUID.ToString());
            msgBox.SetBtnNo("UI0005", null);
            return;
        }
        ChangeParty(unitUID, eType);
    }

    /// <summary>
    /// Rebuilds the inventory grid (own units by score, then the helpers), four slots per row,
    /// and the party slots from the saved party. bResetScroll puts the list back at its top.
    /// </summary>
    public void SetInvenSlot(bool bResetScroll)
    {
        listInvenSlot.Clear();
        for (int i = rtScrollRect.childCount - 1; i >= 0; --i)
        {
            Destroy(rtScrollRect.GetChild(i).gameObject);
        }

        List<JUnitInfo> list = new List<JUnitInfo>(Info.jAccountInfo.m_dictUnit.Values);
        list.Sort(delegate(JUnitInfo x, JUnitInfo y)
        {
            int c = Info.Dict.GetUnitBattleScore(y).CompareTo(Info.Dict.GetUnitBattleScore(x));
            return c != 0 ? c : ((short)x.m_sUnitID).CompareTo((short)y.m_sUnitID);
        });
        foreach (KeyValuePair<int, JHelperUnitInfo> helper in listHelper)
        {
            list.Add(helper.Value);
        }

        float bottom = 0f;
        for (int slotIndex = 0; slotIndex < list.Count; ++slotIndex)
        {
            GameObject go = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            go.name = "Elt" + slotIndex.ToString("000");
            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(rt);
            rt.localScale = new Vector3(SLOT_SCALE, SLOT_SCALE, SLOT_SCALE);
            float col = slotIndex % SLOT_PER_LINE;
            float row = Mathf.Floor(slotIndex / SLOT_PER_LINE);
            float w = rt.rect.width * SLOT_SCALE;
            float h = rt.rect.height * SLOT_SCALE;
            rt.anchorMin = new Vector2(0.5f, 1f);
            rt.anchorMax = new Vector2(0.5f, 1f);
            rt.anchoredPosition = new Vector2(-1.5f * (w + 18f) + col * (w + 18f), -3f - h / 2f - row * (h + 10f));
            bottom = rt.anchoredPosition.y - h / 2f;

            DynamicSlot slot = go.GetComponent<DynamicSlot>();
            slot.slotType = _invenSlotType();
            _setSlotUnit(slot, list[slotIndex].m_nUnitUID);
            if (ePartyType == PartyType.GuildDun)
            {
                if (Info.GuildDunHeroHpRate(list[slotIndex].m_nUnitUID) <= 0f)
                {
                    slot.ChangeCol(new Color(0.4f, 0.4f, 0.4f));
                }
            }
            listInvenSlot.Add(slot);
        }
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -bottom);
        if (bResetScroll)
        {
            rtScrollRect.anchoredPosition = new Vector2(rtScrollRect.anchoredPosition.x, 0f);
        }

        for (int i = 0; i < PARTY_SIZE; i++)
        {
            _setSlotUnit(listPartySlot[i], Info.partyList.GetUnitUID(i));
        }
        SavePartyInfo();
        _refreshSelect();
    }

    /// <summary>
    /// Writes the party slots into Info.partyList, saves it and shows the party's total score.
    /// </summary>
    private void SavePartyInfo()
    {
        int score = 0;
        Info.partyList.Clear();
        for (int i = 0; i < PARTY_SIZE; i++)
        {
            long uid = listPartySlot[i].slotUID;
            if (uid == -1L)
            {
                continue;
            }
            Info.partyList.Set(i, uid);
            JUnitInfo unitInfo = Info.GetUnitInfo(uid, true);
            if (unitInfo != null)
            {
                score += Info.Dict.GetUnitBattleScore(unitInfo);
            }
        }
        Info.partyList.SaveToPlayerPrefs();
        textAtk.text = score.ToString();
    }

    /// <summary>
    /// Sends the party where its type goes. An empty party shows an error instead.
    /// </summary>
    void OnClickStart()
    {
        if (Info.partyList.IsEmpty())
        {
            ExcuteCommand("+MsgBox,Title:UI0116,Text:" + STR.Get("UI0050") + ",BtnYes:UI0003");
            return;
        }

        int helperAccount = -1;
        short helperUnit = -1;
        List<short> units = new List<short>();
        foreach (long uid in Info.partyList.GetCurPartyList().Values)
        {
            int account = _helperAccountOf(uid);
            if (account != -1)
            {
                helperAccount = account;
                helperUnit = PartyList.GetUnitTableID(uid);
                continue;
            }
            units.Add(PartyList.GetUnitTableID(uid));
        }
        JArenaTeamInfo team = Info.partyList.GetPartyAsArenaTeam();

        switch (ePartyType)
        {
            case PartyType.Battle:
                {
                    Dungeon_config dun = ConfigMgr.getInstance().getByEntry<Dungeon_config>(Info.curSelectedDunID);
                    Info.curPartyType = PartyType.Battle;
                    if (dun != null && dun.DunType == (int)JDict.EDunType.eDunElite)
                        FenviDex.JNetClient.Obj.DunEliteStart_REQ(Info.curSelectedDunID, helperAccount, helperUnit, units);
                    else
                        FenviDex.JNetClient.Obj.DunAdvStart_REQ(Info.curSelectedDunID, helperAccount, helperUnit, units);
                    PageMgr.RemoveTop(this);
                }
                break;
            case PartyType.Abyss:
                Info.curPartyType = PartyType.Abyss;
                FenviDex.JNetClient.Obj.AbyssStart_REQ(helperAccount, helperUnit);
                PageMgr.RemoveTop(this);
                break;
            case PartyType.Raid:
                FenviDex.JNetClient.Obj.BossTeamSet_REQ(team);
                break;
            case PartyType.TeamRaid:
                FenviDex.JNetClient.Obj.TeamRaidTeamSet_REQ(team);
                break;
            case PartyType.Lenus:
                FenviDex.JNetClient.Obj.LenusTeamSet_REQ(team);
                break;
            case PartyType.GuildWar:
                FenviDex.JNetClient.Obj.GWarTeamSet_REQ(team);
                break;
            case PartyType.GuildDun:
                if (Info.jGuildDunInfo != null)
                {
                    FenviDex.JNetClient.Obj.GuildMapWarStart_REQ(Info.jGuildDunInfo.GuildDunId, units);
                }
                PageMgr.RemoveTop(this);
                break;
            case PartyType.BattleBoss:
                // the active boss: its dungeon was picked by PageActiveBossChallenge
                Info.curPartyType = PartyType.BattleBoss;
                FenviDex.JNetClient.Obj.DunEvilStart_REQ(units);
                PageMgr.RemoveTop(this);
                break;
            case PartyType.PK:
                Info.listPKParty.Clear();
                Info.listPKParty.AddRange(units);
                if (PagePKMain.obj != null)
                {
                    PagePKMain.obj.RefreshPartyInfo();
                }
                PageMgr.RemoveTop(this);
                break;
            default:
                // The labyrinth's party is only kept: its floor fight reads the saved party.
                PageMgr.RemoveTop(this);
                break;
        }
    }

    private DynamicSlot.ESlotType _invenSlotType()
    {
        switch (ePartyType)
        {
            case PartyType.Labyrinth: return DynamicSlot.ESlotType.UnitLbyInven;
            case PartyType.Abyss: return DynamicSlot.ESlotType.AbyssPartyInven;
            case PartyType.DwarvenMine: return DynamicSlot.ESlotType.DwarvenPartyInven;
            case PartyType.GuildDun: return DynamicSlot.ESlotType.GuildDunInven;
            default: return DynamicSlot.ESlotType.UnitPartyInven;
        }
    }

    private DynamicSlot.ESlotType _partySlotType()
    {
        switch (ePartyType)
        {
            case PartyType.Labyrinth: return DynamicSlot.ESlotType.UnitLbyParty;
            case PartyType.Abyss: return DynamicSlot.ESlotType.AbyssPartyList;
            case PartyType.DwarvenMine: return DynamicSlot.ESlotType.DwarvenPartyList;
            default: return DynamicSlot.ESlotType.UnitPartyList;
        }
    }

    // Shows a unit in a slot; helper units are not in the account's unit list, so they are shown
    // from their helper info.
    private void _setSlotUnit(DynamicSlot slot, long unitUID)
    {
        slot.Init();
        if (unitUID == -1L)
        {
            return;
        }
        JUnitInfo unitInfo = Info.GetUnitInfo(unitUID, true);
        if (unitInfo != null)
        {
            slot.SetUnitInfo(unitInfo);
        }
    }

    private int _partyIndexOf(long unitUID)
    {
        for (int i = 0; i < PARTY_SIZE; i++)
        {
            if (listPartySlot[i].slotUID == unitUID)
            {
                return i;
            }
        }
        return -1;
    }

    private int _helperAccountOf(long unitUID)
    {
        foreach (KeyValuePair<int, JHelperUnitInfo> helper in listHelper)
        {
            if (helper.Value.m_nUnitUID == unitUID)
            {
                return helper.Key;
            }
        }
        return -1;
    }

    // Inventory units in the party are shown selected.
    private void _refreshSelect()
    {
        foreach (DynamicSlot slot in listInvenSlot)
        {
            slot.isSelect = Info.partyList.IsExist(slot.slotUID);
        }
    }

    public enum ESetType
    {
        eInven,
        eParty
    }
}
