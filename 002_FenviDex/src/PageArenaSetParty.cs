/*
 * Lets the player fill a three-unit arena party from a filtered, sorted grid of owned units, shows
 * the opponent's team next to it, and sends the start request. Awake binds the UI objects and
 * Start builds the grid, loads the stored party and draws the enemy slots. A click goes through
 * ChangeParty, which adds or removes the unit and then calls SavePartyInfo to write the party to
 * Info.partyList and PlayerPrefs. Starting runs through CheckEmptyAllParty, which either shows a
 * message box or calls FinishStartArena. A slot UID of -1 means an empty slot everywhere in this
 * class, and the static obj is set in OnEnable and cleared in OnDestroy.
 */
using FastBuf;
using JClass;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageArenaSetParty : PageTiny
{
    /// <summary>
    /// Account UID of the opponent. It stays -1 unless Awake finds Info.jArenaEnemyInfo, and it is
    /// passed to GetEnemyTeamInfo and ArenaStart_REQ.
    /// </summary>
    public long nEnemyUID = -1;

    /// <summary>
    /// Index of the party now shown; it is passed to GetEnemyTeamInfo and changes only in
    /// NextParty.
    /// </summary>
    private byte byCurPartyIdx = 1;

    /// <summary>
    /// Party index asked for by CheckEmptyParty; NextParty copies it into byCurPartyIdx.
    /// </summary>
    private byte bySelPartyIdx = 1;

    /// <summary>
    /// Team UIDs by party key. Only key 0 is written here, by SetPartySlot and SavePartyInfo, and
    /// FinishStartArena sends each key plus one.
    /// </summary>
    private Dictionary<byte, JArenaTeamInfo> dictPartyInfo = new Dictionary<byte, JArenaTeamInfo>();
    private JArenaTeamInfo curPartyTeamInfo = new JArenaTeamInfo();

    public static PageArenaSetParty obj;

    private GameObject objEnemyPanel;

    private GameObject objStartBtn;

    /// <summary>
    /// Filled in Awake from EnemySlot0..2; these are display-only, with their buttons disabled and
    /// tooltips attached.
    /// </summary>
    private DynamicSlot[] listEnemySlot = new DynamicSlot[3];

    /// <summary>
    /// Rebuilt by SetInvenSlot, with one entry per unit that passes the current tab filter, kept in
    /// sorted order.
    /// </summary>
    private List<DynamicSlot> listInvenSlot = new List<DynamicSlot>();

    /// <summary>
    /// Filled in Awake from PartySlot0..2; the array length sets the party size for every loop over
    /// the party.
    /// </summary>
    private DynamicSlot[] listPartySlot = new DynamicSlot[3];

    /// <summary>
    /// Party size used in the confirmation text and in CheckEmptyAllParty's completeness check.
    /// </summary>
    private int nMaxPartyVal = 3;

    private RectTransform rtScrollRect;

    private Text textAtk;

    private Text textEnemyParty;

    private Transform tr_TabGroup;

    private Toggle toggle_All;

    private Toggle toggle_Str;

    private Toggle toggle_Dex;

    private Toggle toggle_Wis;

    private PageArenaSetParty.TabBaseStatType m_eCurTabType;

    /// <summary>
    /// Does nothing for -1 or when CheckSlot finds no room. For example, with the party [5,-1,-1]
    /// and an inventory click on unit 7, CheckSlot returns true at slot 1, InsertParty puts 7
    /// there, the inventory slot for 7 flips to selected, and the party is saved.
    /// </summary>
    public void ChangeParty(long unitUID, PageArenaSetParty.ESetType eType)
    {
        if (unitUID == -1L)
        {
            return;
        }
        if (!CheckSlot(unitUID))
        {
            return;
        }
        switch (eType)
        {
            case PageArenaSetParty.ESetType.eInven:
                InsertParty(unitUID);
                break;
            case PageArenaSetParty.ESetType.eParty:
                RemoveParty(unitUID);
                break;
        }
        foreach (DynamicSlot current in listInvenSlot)
        {
            if (current.slotUID != unitUID)
            {
                continue;
            }
            current.isSelect = !current.isSelect;
            break;
        }
        SavePartyInfo();
    }

    /// <summary>
    /// Clears isSelect on every inventory slot and greys and disables the team-marked ones.
    /// RefreshPartySlot must run after this, because it reselects and re-enables the current party
    /// members.
    /// </summary>
    public void ChangeToggle()
    {
        foreach (DynamicSlot current in listInvenSlot)
        {
            current.isSelect = false;
            if (current.isTeam)
            {
                current.SetBtnEnable(false);
                current.ChangeCol(new Color(0.4f, 0.4f, 0.4f));
            }
        }
        RefreshPartySlot();
        RefreshEnemySlot();
    }

    /// <summary>
    /// Returns true as soon as a party slot holds this unit or is empty. It is false only when all
    /// three slots hold other units, which stops a fourth unit from being added.
    /// </summary>
    private bool CheckSlot(long unitUID)
    {
        bool result = false;
        DynamicSlot[] partySlots = listPartySlot;
        for (int i = 0; i < partySlots.Length; i++)
        {
            DynamicSlot dynamicSlot = partySlots[i];
            if (dynamicSlot.slotUID == unitUID)
            {
                result = true;
                break;
            }
            if (dynamicSlot.slotUID == -1L)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// A party with all three slots empty only shows the UI0050 box. Otherwise each of the three
    /// numbered passes reads the Arena_1 list, and a pass whose list is short or has a -1 entry
    /// adds its number to the warning.
    /// </summary>
    public void CheckEmptyAllParty()
    {
        bool allEmpty = true;
        for (int i = 0; i < this.listPartySlot.Length; i++)
        {
            if (this.listPartySlot[i].slotUID != -1L)
            {
                allEmpty = false;
            }
        }
        if (allEmpty)
        {
            string text = STR.Get("UI0050");
            base.ExcuteCommand("+MsgBox,Title:UI0116,Text:" + text + ",BtnYes:UI0003");
            return;
        }
        // Command attached after the slash on the Yes button, so confirming the warning carries
        // this name.
        string str = "finish_start_arena";
        string incompleteParties = string.Empty;
        for (int j = 0; j < 3; j++)
        {
            Info.partyList.SetCurPartyType(PartyType.Arena_1);
            bool hasEmptySlot = false;
            Dictionary<int, long> curPartyList = Info.partyList.GetCurPartyList();
            foreach (KeyValuePair<int, long> current in curPartyList)
            {
                if (current.Value == -1L)
                {
                    hasEmptySlot = true;
                }
            }
            // For example, the list {0:12, 1:-1, 2:30} sets hasEmptySlot, so " " plus the UI0207
            // label for j+1 is appended.
            if (nMaxPartyVal > curPartyList.Count || hasEmptySlot)
            {
                string prevParties = incompleteParties;
                incompleteParties = prevParties + " " + STR.Get("UI0207", (j + 1).ToString());
            }
        }
        // Any incomplete party asks for confirmation instead of starting; without warnings the
        // match starts at once.
        if (incompleteParties.Length > 0)
        {
            string confirmText = STR.Get("UI0210", incompleteParties, nMaxPartyVal.ToString());
            confirmText += "\n";
            confirmText += STR.Get("UI0409");
            base.ExcuteCommand("+MsgBox,Title:UI0116,Text:" + confirmText + ",BtnYes:UI0003/" + str + ",BtnNo:UI0118");
            return;
        }
        FinishStartArena();
    }

    /// <summary>
    /// Selecting the party already shown does nothing. Moving to a higher index while the current
    /// party has a gap asks first and continues through next_arena_set_party. Moving down, or
    /// moving from a full party, goes straight to NextParty. For example, current 1, selected 2 and
    /// slots [4,-1,9] give the confirmation box.
    /// </summary>
    public void CheckEmptyParty(int nSelPartyIdx)
    {
        bySelPartyIdx = (byte)nSelPartyIdx;
        if (byCurPartyIdx == bySelPartyIdx)
        {
            return;
        }
        bool hasEmptySlot = false;
        bool allEmpty = true;
        for (int i = 0; i < this.listPartySlot.Length; i++)
        {
            if (this.listPartySlot[i].slotUID == -1L)
            {
                hasEmptySlot = true;
            }
            else
            {
                allEmpty = false;
            }
        }
        if (allEmpty)
        {
            string text = STR.Get("UI0050");
            base.ExcuteCommand("+MsgBox,Title:UI0116,Text:" + text + ",BtnYes:UI0003");
            return;
        }
        if (hasEmptySlot && byCurPartyIdx < bySelPartyIdx)
        {
            string confirmText = STR.Get("UI0210", STR.Get("UI0207", byCurPartyIdx.ToString()), nMaxPartyVal.ToString());
            confirmText = confirmText + "\n" + STR.Get("UI0409");
            base.ExcuteCommand("+MsgBox,Title:UI0116,Text:" + confirmText + ",BtnYes:UI0003/next_arena_set_party,BtnNo:UI0118");
            return;
        }
        NextParty();
    }

    /// <summary>
    /// Makes the picked party the current one and refreshes the slots; also run when the switch
    /// to a partly empty party is confirmed.
    /// </summary>
    public void NextParty()
    {
        byCurPartyIdx = bySelPartyIdx;
        ChangeToggle();
    }

    /// <summary>
    /// Builds a fresh dictionary whose keys are the stored keys plus one, so stored key 0 is sent
    /// as 1. Each of the three UIDs is converted through Info.GetUnitEntry. The page is removed
    /// before the request is sent.
    /// </summary>
    public void FinishStartArena()
    {
        Dictionary<byte, JArenaTeamInfo> dictionary = new Dictionary<byte, JArenaTeamInfo>();
        foreach (KeyValuePair<byte, JArenaTeamInfo> current in dictPartyInfo)
        {
            JArenaTeamInfo jArenaTeamInfo = new JArenaTeamInfo();
            jArenaTeamInfo.m_nUnitUID1 = Info.GetUnitEntry(current.Value.m_nUnitUID1);
            jArenaTeamInfo.m_nUnitUID2 = Info.GetUnitEntry(current.Value.m_nUnitUID2);
            jArenaTeamInfo.m_nUnitUID3 = Info.GetUnitEntry(current.Value.m_nUnitUID3);
            dictionary.Add((byte)(current.Key + 1), jArenaTeamInfo);
        }

        PageMgr.RemoveTop();
        FenviDex.JNetClient.Obj.ArenaStart_REQ(nEnemyUID, dictionary);
    }

    /// <summary>
    /// Lookups use path names under the page. The Smart.IN and Smart.OUT nesting decides which
    /// object each CHILD path is read from, so it must be kept when paths change.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetCommonFrameInfo(STR.Get("UI0193"), "Dynamic_MainBg_Fight", null, false, true);
        Smart.BeginSearch(this);
        Smart.IN("Board");
        toggle_All = Smart.CHILD<Toggle>("TabGroupFilter/TabAll");
        toggle_Str = Smart.CHILD<Toggle>("TabGroupFilter/TabSTR");
        toggle_Dex = Smart.CHILD<Toggle>("TabGroupFilter/TabDex");
        toggle_Wis = Smart.CHILD<Toggle>("TabGroupFilter/TabWIS");
        tr_TabGroup = Smart.CHILD<Transform>("TabGroupFilter");
        objStartBtn = Smart.CHILD("BtnStart").gameObject;
        Smart.IN("PartyInfo");
        textAtk = Smart.CHILD<Text>("Atk");
        for (int i = 0; i < listPartySlot.Length; i++)
        {
            // Each party slot is typed ArenaPartyList so it behaves as a party entry rather than
            // an inventory entry.
            listPartySlot[i] = Smart.CHILD<DynamicSlot>("PartySlot" + i.ToString());
            listPartySlot[i].slotType = DynamicSlot.ESlotType.ArenaPartyList;
        }
        Smart.OUT();
        objEnemyPanel = Smart.IN("EnemyInfo").gameObject;
        textEnemyParty = Smart.CHILD<Text>("Desc");
        for (int j = 0; j < listEnemySlot.Length; j++)
        {
            listEnemySlot[j] = Smart.CHILD<DynamicSlot>("EnemySlot" + j.ToString());
            listEnemySlot[j].SetBtnEnable(false);
            TooltipCreator.Add(listEnemySlot[j], true);
        }
        Smart.OUT();
        rtScrollRect = Smart.CHILD<RectTransform>("Inven/ScrollGroup/ScrollRect");
        Smart.OUT();
        // Without enemy info, nEnemyUID keeps -1.
        if (Info.jArenaEnemyInfo != null)
        {
            nEnemyUID = Info.jArenaEnemyInfo.m_nAccountUID;
        }
        // m_eCurTabType starts at ALL (0), so this call only recolours the tab labels and returns
        // early; the grid is first built in Start.
        SetUnitTableType(0);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }

    /// <summary>
    /// SetInvenSlot must come before SetPartySlot, because RefreshPartySlot marks party members by
    /// searching listInvenSlot.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        SetInvenSlot();
        SetPartySlot();
        RefreshEnemySlot();
        objEnemyPanel.SetActive(true);
        objStartBtn.SetActive(true);
        ChangeToggle();
    }

    /// <summary>
    /// A unit already in the party has its slot cleared, so an inventory click on a member removes
    /// it. Otherwise the unit goes into the first empty slot, and nothing happens if there is none.
    /// </summary>
    private void InsertParty(long unitUID)
    {
        bool notInParty = true;
        DynamicSlot[] partySlots = listPartySlot;
        for (int i = 0; i < partySlots.Length; i++)
        {
            DynamicSlot dynamicSlot = partySlots[i];
            if (dynamicSlot.slotUID == unitUID)
            {
                notInParty = false;
                dynamicSlot.Init();
                break;
            }
        }
        if (!notInParty)
        {
            return;
        }
        DynamicSlot[] slotsToFill = listPartySlot;
        for (int j = 0; j < slotsToFill.Length; j++)
        {
            DynamicSlot dynamicSlot = slotsToFill[j];
            if (dynamicSlot.slotUID == -1L)
            {
                dynamicSlot.SetUnitUID(unitUID);
                break;
            }
        }
    }

    /// <summary>
    /// Publishes this page as the static instance whenever it is enabled.
    /// </summary>
    private void OnEnable()
    {
        obj = this;
    }

    /// <summary>
    /// GetEnemyTeamInfo sets canShowEnemy by ref. When it returns null, the slots keep their
    /// previous contents.
    /// </summary>
    private void RefreshEnemySlot()
    {
        textEnemyParty.text = STR.Get("UI24127");
        bool canShowEnemy = false;
        // canShowEnemy comes back as true when the enemy units may be shown. When it is false, the slots
        // are marked unknown and their tooltips are turned off.
        List<JUnitInfo> enemyTeamInfo = PageArena.obj.GetEnemyTeamInfo(nEnemyUID, byCurPartyIdx, ref canShowEnemy);
        if (enemyTeamInfo == null)
        {
            return;
        }
        for (int i = 0; i < listEnemySlot.Length; i++)
        {
            listEnemySlot[i].Init();
            // A team with fewer than three units gives the trailing slots null info, so they show
            // as empty.
            if (i >= enemyTeamInfo.Count)
            {
                listEnemySlot[i].SetUnitInfo(null, false);
            }
            else
            {
                listEnemySlot[i].SetUnitInfo(enemyTeamInfo[i], false);
            }
            if (!canShowEnemy)
            {
                listEnemySlot[i].isUnknown = true;
            }
            TooltipCreator component = listEnemySlot[i].GetComponent<TooltipCreator>();
            if (component)
            {
                component.enabled = canShowEnemy;
            }
        }
    }

    /// <summary>
    /// Loads slots 0..2 from the Arena_1 list and sums the battle scores. A unit whose info is not
    /// found still fills its slot but adds 0 to the shown total.
    /// </summary>
    private void RefreshPartySlot()
    {
        int totalScore = 0;
        Info.partyList.SetCurPartyType(PartyType.Arena_1);
        for (int i = 0; i < listPartySlot.Length; i++)
        {
            long unitUID = Info.partyList.GetUnitUID(i);
            if (unitUID == -1L)
            {
                listPartySlot[i].Init();
            }
            else
            {
                listPartySlot[i].SetUnitUID(unitUID);
                JUnitInfo unitInfo = Info.GetUnitInfo(unitUID, false);
                if (unitInfo != null)
                {
                    totalScore += Info.Dict.GetUnitBattleScore(unitInfo);
                }
                RefreshTeamSelect(unitUID);
            }
        }
        textAtk.text = totalScore.ToString();
    }

    /// <summary>
    /// Checks every inventory slot, with no early break, and makes each match selected, clickable
    /// and white, which undoes the grey set by ChangeToggle.
    /// </summary>
    private void RefreshTeamSelect(long unitUID)
    {
        foreach (DynamicSlot current in listInvenSlot)
        {
            if (current.slotUID != unitUID)
            {
                continue;
            }
            current.isSelect = true;
            current.SetBtnEnable(true);
            current.ChangeCol(Color.white);
        }
    }

    /// <summary>
    /// Clears the first party slot holding the unit; a unit not in the party leaves the slots
    /// unchanged.
    /// </summary>
    private void RemoveParty(long unitUID)
    {
        DynamicSlot[] partySlots = listPartySlot;
        for (int i = 0; i < partySlots.Length; i++)
        {
            DynamicSlot dynamicSlot = partySlots[i];
            if (dynamicSlot.slotUID != unitUID)
            {
                continue;
            }
            dynamicSlot.Init();
            break;
        }
    }

    /// <summary>
    /// Clears Info.partyList and then calls Set only for non-empty indices, while the team record
    /// keeps -1 for empty ones. For example, slots [12,-1,30] give the team (12,-1,30) and list
    /// entries 0 and 2, and the attack text shows the scores of units 12 and 30 added together.
    /// </summary>
    private void SavePartyInfo()
    {
        int totalScore = 0;
        int filledCount = 0;
        Info.partyList.Clear();
        JArenaTeamInfo jArenaTeamInfo = new JArenaTeamInfo();
        for (int i = 0; i < this.listPartySlot.Length; i++)
        {
            long slotUID = this.listPartySlot[i].slotUID;
            switch (i)
            {
            case 0:
                jArenaTeamInfo.m_nUnitUID1 = slotUID;
                break;
            case 1:
                jArenaTeamInfo.m_nUnitUID2 = slotUID;
                break;
            case 2:
                jArenaTeamInfo.m_nUnitUID3 = slotUID;
                break;
            }
            if (slotUID != -1L)
            {
                Info.partyList.Set(i, slotUID);
                JUnitInfo unitInfo = Info.GetUnitInfo(slotUID, false);
                if (unitInfo != null)
                {
                    totalScore += Info.Dict.GetUnitBattleScore(unitInfo);
                }
                filledCount++;
            }
        }

        this.dictPartyInfo[0] = jArenaTeamInfo;
        this.curPartyTeamInfo = jArenaTeamInfo;
        Info.partyList.SaveToPlayerPrefs();
        this.textAtk.text = totalScore.ToString();
    }
    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so childCount stays constant during the
    /// loop and index-based iteration reaches every child.
    /// </summary>
    private void _clear_inven_list()
    {
        listInvenSlot.Clear();
        for (int childIdx = 0; childIdx < rtScrollRect.childCount; ++childIdx)
        {
            UnityEngine.GameObject.Destroy(rtScrollRect.GetChild(childIdx).gameObject);
        }
    }
    /// <summary>
    /// Rebuilds the inventory grid from scratch for the current tab, four slots per row.
    /// </summary>
    private void SetInvenSlot()
    {
        float rtScrollHeight = 0;
        float posY = 0;
        float posX = 0;
        float SLOT_PER_LINE = 4F;

        _clear_inven_list();

        List<JUnitInfo> list = new List<JUnitInfo>();
        foreach (JUnitInfo current in Info.jAccountInfo.m_dictUnit.Values)
        {
            // The list holds what GetUnitInfoByID returns for each owned unit's ID, not the
            // dictionary entries themselves; IDs it does not know are skipped.
            JUnitInfo unitInfoByID = Info.GetUnitInfoByID((short)current.m_sUnitID);
            if (unitInfoByID == null)
            {
                continue;
            }
            Unit_config unitOrMonsterInfo = ConfigMgrHelper.GetUnitOrMonsterInfo((short)unitInfoByID.m_sUnitID);
            // ALL keeps every unit. Other tabs keep a unit only when its config SpecialStat equals
            // the enum's numeric value.
            if (m_eCurTabType == PageArenaSetParty.TabBaseStatType.ALL)
            {
                list.Add(unitInfoByID);
            }
            else if ((byte)unitOrMonsterInfo.SpecialStat == (int)m_eCurTabType)
            {
                list.Add(unitInfoByID);
            }
        }
        // Orders by higher exp first, then higher upgrade step, then higher grade, and finally
        // ascending unit ID.
        list.Sort(delegate (JUnitInfo xInfo, JUnitInfo yInfo)
        {
            if (xInfo.m_nUnitExp > yInfo.m_nUnitExp)
            {
                return -1;
            }
            if (xInfo.m_nUnitExp < yInfo.m_nUnitExp)
            {
                return 1;
            }
            if (xInfo.m_byUpgStep > yInfo.m_byUpgStep)
            {
                return -1;
            }
            if (xInfo.m_byUpgStep < yInfo.m_byUpgStep)
            {
                return 1;
            }
            if (xInfo.m_byUnitGrade > yInfo.m_byUnitGrade)
            {
                return -1;
            }
            if (xInfo.m_byUnitGrade < yInfo.m_byUnitGrade)
            {
                return 1;
            }
            if (xInfo.m_sUnitID < yInfo.m_sUnitID)
            {
                return -1;
            }
            if (xInfo.m_sUnitID > yInfo.m_sUnitID)
            {
                return 1;
            }
            return 0;
        });
        int slotIndex = 0;
        listInvenSlot.Clear();
        foreach (JUnitInfo invenUnit in list)
        {
            GameObject gameObject = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("DynamicSlot"));
            gameObject.name = "Elt" + slotIndex.ToString("000");
            RectTransform rectTransform = (RectTransform)gameObject.transform;
            rectTransform.SetParent(rtScrollRect);
            UtilSys.JUtil.InitTransform(rectTransform);
            float slotScale = 0.63f;
            rectTransform.localScale = new Vector3(slotScale, slotScale, slotScale);

            // Starts a new row every four slots. For example, index 4 moves to row 1, column 0.
            if (slotIndex >= SLOT_PER_LINE && slotIndex % SLOT_PER_LINE == 0)
            {
                posY += 1f;
                posX = 0f;
            }
            // Columns run leftward from x=170 in steps of the scaled width plus 18. Rows run down
            // from just under the top in steps of the scaled height plus 10. With a height of 100
            // and a scale of 0.63, row 1 has y = -3 - 31.5 - 73 = -107.5.
            float width = 170f - posX * (rectTransform.rect.width * slotScale + 18f);
            float height = -3f - rectTransform.rect.height * slotScale / 2f - posY * (rectTransform.rect.height * slotScale + 10f);
            rectTransform.anchorMin = new Vector2(0.5f, 1f);
            rectTransform.anchorMax = new Vector2(0.5f, 1f);
            rectTransform.anchoredPosition = new Vector2(width, height);
            // Tracks the bottom edge of the latest slot; in the example above this is -107.5 -
            // 31.5 = -139, which later becomes a content height of 139.
            rtScrollHeight = rectTransform.anchoredPosition.y - (rectTransform.rect.height / 2f * slotScale);
            posX += 1f;
            DynamicSlot component = rectTransform.GetComponent<DynamicSlot>();
            component.slotType = DynamicSlot.ESlotType.ArenaPartyInven;
            component.SetUnitUID(invenUnit.m_nUnitUID);
            listInvenSlot.Add(component);
            slotIndex++;
        }
        // ChangeToggle clears every isSelect again, and its RefreshPartySlot reselects the party
        // members.
        SetInvenSlotChecked();
        ChangeToggle();

        // An empty filter leaves rtScrollHeight at 0, so the content height becomes 0.
        rtScrollRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -rtScrollHeight);

    }

    /// <summary>
    /// Marks selected each inventory slot whose UID equals one of party indices 0..2 in the Arena_1
    /// list.
    /// </summary>
    private void SetInvenSlotChecked()
    {
        Info.partyList.SetCurPartyType(PartyType.Arena_1);
        for (int i = 0; i < 3; i++)
        {
            long unitUID = Info.partyList.GetUnitUID(i);
            using (List<DynamicSlot>.Enumerator enumerator = this.listInvenSlot.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DynamicSlot current = enumerator.Current;
                    if (unitUID == current.slotUID)
                    {
                        current.isSelect = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies the three stored Arena_1 UIDs into party key 0 and redraws the party slots.
    /// </summary>
    private void SetPartySlot()
    {
        Info.partyList.SetCurPartyType(PartyType.Arena_1);
        JArenaTeamInfo info = new JArenaTeamInfo();
        for (int i = 0; i < 3; i++)
        {
            long unitUID = Info.partyList.GetUnitUID(i);
            if (i == 0)
            {
                info.m_nUnitUID1 = unitUID;
            }
            else
            {
                if (i == 1)
                {
                    info.m_nUnitUID2 = unitUID;
                }
                else
                {
                    if (i == 2)
                    {
                        info.m_nUnitUID3 = unitUID;
                    }
                }
            }
        }
        this.dictPartyInfo[0] = info;
        this.RefreshPartySlot();
    }

    /// <summary>
    /// Greys and disables every inventory slot for this unit and tags it with the team number.
    /// </summary>
    private void SetTeamMark(long unitEntry, byte byTeam)
    {
        foreach (DynamicSlot current in listInvenSlot)
        {
            if (current.slotUID != unitEntry)
            {
                continue;
            }
            current.SetBtnEnable(false);
            current.SetTeam(byTeam, true);
            current.ChangeCol(new Color(0.4f, 0.4f, 0.4f));
        }
    }

    /// <summary>
    /// The tab labels are recoloured on every call, but the grid is rebuilt only when the tab
    /// actually changes.
    /// </summary>
    public void SetUnitTableType(int type)
    {
        SetTabNameColorInfo();
        PageArenaSetParty.TabBaseStatType tabBaseStatType = (PageArenaSetParty.TabBaseStatType)type;
        if (tabBaseStatType == m_eCurTabType)
        {
            return;
        }
        m_eCurTabType = tabBaseStatType;
        SetInvenSlot();
    }

    private void SetTabNameColorInfo()
    {
        SetTabNameColor(toggle_All);
        SetTabNameColor(toggle_Str);
        SetTabNameColor(toggle_Dex);
        SetTabNameColor(toggle_Wis);
    }

    private void SetTabNameColor(Toggle toggle)
    {
        // Uses the first Text under the toggle as its label.
        Text componentInChildren = toggle.GetComponentInChildren<Text>();
        componentInChildren.color = Info.ToggleTextColor(toggle.isOn);
    }

    /// <summary>
    /// Chooses ChangeParty's action: eInven goes through InsertParty and eParty goes through
    /// RemoveParty.
    /// </summary>
    public enum ESetType
    {
        eInven,
        eParty
    }

    /// <summary>
    /// Numeric values are compared with a unit's SpecialStat byte; ALL (0) means no filter.
    /// </summary>
    private enum TabBaseStatType
    {
        ALL,
        STR,
        DEX,
        WIS,
        DUR
    }
}
