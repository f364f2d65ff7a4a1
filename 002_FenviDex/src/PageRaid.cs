/*
 * Runs the raid lobby page. Awake finds its UI, restores the nick title stored as base64 in
 * account settings, and sends a boss-list request unless receive_ack is already set. The
 * _RefreshUI coroutine then waits for the static receive_ack before filling the start panel and
 * party slots, building level choices from todayRaidIDs, and selecting the last played raid.
 * Static fields hold the raid data shared across the page's lifetime. The start command validates
 * the party and play count, then stores the chosen id for matching. Selecting a raid fades a
 * curtain, refreshes the boss info and reward slots, and fades it back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UtilSys;
using ContainerSys;
using FastBuf;
using JDict;
using JClass;
using FenviDex;
using System.Collections;
using System.Collections.Generic;
using System;

public class PageRaid : PageMgr
{
    private ButtonEffect m_effRaidLv;

    private Transform m_trSelectLvPanel;
    private Text m_txtBossName;
    private Text m_txtBossNick;
    private Image m_imgBoss;
    private UIColorAnim m_animCurtain;
    private Text m_txtInfoGrade;
    private Text m_txtInfoLv;
    private Text m_txtInfoType;
    private Text m_txtInfoField;
    private Text m_txtInfoFieldEff;
    private Text m_txtInfoHint;

    private GameObject m_pnClosed;
    private Text m_txtClosed;
    private GameObject m_pnBuy;
    private Text m_txtBuyCubic;
    private Text m_txtMaxBuy;
    private Text m_txtCurBuy;
    private GameObject m_pnStart;
    private Button m_btnRaidLv;
    private Text m_txtRaidLvCur;
    private Text m_txtSelectLvCancel;
    private JRaidRewardSlot[] m_raidRewards;
    private Text m_txtInitTime;
    private Text m_txtRemainCnt;
    private InputField m_uiNickInput;        // 닉네임 입력
    private DynamicSlot[] m_raidPartys;      // 파티 구성

    /// <summary>
    /// Settings key for the nick title, whose value is stored as base64 of its UTF-8 bytes.
    /// </summary>
    public const string NICK_TITLE_SUBSTR = "raid_nick_title_"; // 닉네임 저장 키

    private short m_curRaidID = -1;
    /// <summary>
    /// Static, so playRaidID outlives the page. It is set by the start command or by Start_NOT.
    /// </summary>
    private static short m_playRaidID = -1;

    public static short playRaidID
    {
        get { return m_playRaidID; }
    }

    public static string randomNickTitle
    {
        // Picks a random key from default_title_id and localises it through STR.Get.
        get { return STR.Get(default_title_id[UnityEngine.Random.Range(0, default_title_id.Length)]); }
    }

    public string nickTitle
    {
        get { return m_uiNickInput.text; }
    }

    /// <summary>
    /// Sets the play raid id directly, without any of the checks the start command makes.
    /// </summary>
    public static void Start_NOT(short sRaidID)
    {
        m_playRaidID = sRaidID;
    }

    /// <summary>
    /// Covers three cases. If the VIP step allows no purchases, it shows the road to the least VIP
    /// level that does. If the purchase-count check fails, it shows a different message. Otherwise
    /// it opens a confirmation box whose yes button sends finish_buy_raid_play_cnt.
    /// </summary>
    public void BuyRaidPlayCnt()
    {
        VIP_config cfg = ConfigMgrHelper.GetVipConfigByStep(Info.jAccountInfo.m_byVIPStep);
        if (cfg == null)
            return;

        if (cfg.BuyRaidPlayCnt < 1)
        {
            int lv = Info.GetLeastVIP(ERefreshBuyType.eBuyRaidPlayCnt);
            AddRoadToVIP(STR.Get("UI0547", lv.ToString()), lv);
            return;
        }
        else if (!Info.CheckCountVIPRefresh(ERefreshBuyType.eBuyRaidPlayCnt, -1))
        {
            AddRoadToVIP("UI1093");
            return;
        }

        byte vipBuyCnt = (byte)cfg.BuyRaidPlayCnt;
        string costCubic = Info.GetVIPRefreshPrice(ERefreshBuyType.eBuyRaidPlayCnt, -1).ToString();
        // The count text is playBuyCnt over the VIP limit; 1 bought with a limit of 3 shows "1/3".
        string msg = STR.Get("UI1228", costCubic, playBuyCnt.ToString() + "/" + vipBuyCnt.ToString());

        ExcuteCommand("+MsgBox,Title:UI0669,Text:" + msg + ",BtnYes:UI0003/finish_buy_raid_play_cnt,BtnNo:UI0118");  
    }

    public void CallHelpPopup()
    {
        AddHelp(EHelpType.eRaid);
    }

    /// <summary>
    /// Filters banned words, then stores the result. Empty text deletes the key, so Awake falls
    /// back to a random title; null neither saves nor deletes.
    /// </summary>
    public void ChangeNick(string text)
    {
        // 금칙어 체크
        STR.ReplaceBanChat(ref text);
        m_uiNickInput.text = text;

        // 글이 있는 경우에만 저장
        if (text != null)
        {
            if (text != string.Empty)
            {
                // Encoded as base64 of UTF-8 bytes, matching the decoding in Awake.
                string b64String = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
                PlayerSettingAccount.SetString(NICK_TITLE_SUBSTR, b64String);
            }
            else
            {
                PlayerSettingAccount.DeleteKey(NICK_TITLE_SUBSTR);
            }
        }
    }

    public override void ExcuteCommand(string cmd)
    {
        switch (cmd)
        {
            case "raid_start_matching":
                // Every level entry has to pass CheckReqLevel for the current raid; the first
                // failure returns here without a message.
                for (int i = 0; i < m_objRaidLvs.Length; ++i)
                {
                    if (!m_objRaidLvs[i].CheckReqLevel(m_curRaidID)) return;
                }

                // The party type is switched to Raid before existEmptySlot is checked, so the
                // check applies to the raid party.
                Info.partyList.SetCurPartyType(PartyType.Raid);
                if (Info.partyList.existEmptySlot)
                {
                    AddSystemMessage(STR.Get("UI0811"));
                    return;
                }

                if (remainPlayCnt <= 0)
                {
                    AddSystemMessage(STR.Get("UI1229"));
                    return;
                }

                // Stores the id both statically and in account settings, so SetLastPlayedRaidID
                // reselects it next time.
                m_playRaidID = m_curRaidID;
                PlayerSettingAccount.SetInt("last_played_raid_id_", playRaidID, true);

                RaidLevelPanelHide();
                Add("PopupRaidMatching");
                break;
            case "raid_play_buy":
                BuyRaidPlayCnt();
                break;
        }

        // The base class receives every command, including the two handled above.
        base.ExcuteCommand(cmd);
    }

    public void FinishBuyRaidPlayCnt()
    {
        if (Info.jAccountInfo.m_nCubic < Info.GetVIPRefreshPrice(ERefreshBuyType.eBuyRaidPlayCnt, -1))
        {
            AddNotEnoughCubic();
            return;
        }
    }

    public void RaidLevelPanelHide()
    {
        // Returns at once if the panel is already inactive.
        if (!m_trSelectLvPanel.gameObject.activeSelf)
            return;

        for (int i = 0; i < m_objRaidLvs.Length; ++i)
            m_objRaidLvs[i].Hide();

        // Each call adds a new TweenUIAlpha that waits 0.05 s, fades for 0.05 s, then calls
        // RaidLevelPanelHideFinish to deactivate the panel and re-enable the level button.
        TweenUIAlpha tweenhide = m_trSelectLvPanel.gameObject.AddComponent<TweenUIAlpha>();
        tweenhide.alphaFrom = 1f;
        tweenhide.alphaTo = 0f;
        tweenhide.algType = TweenUI.Alg.Linear;
        tweenhide.startdelay = 0.05f;
        tweenhide.duration = 0.05f;
        tweenhide.next_function = RaidLevelPanelHideFinish;
        tweenhide.BeginTween();
    }

    public void RaidLevelPanelHideFinish()
    {
        m_btnRaidLv.enabled = true;
        m_effRaidLv.enabled = true;
        m_trSelectLvPanel.gameObject.SetActive(false);
    }

    public void RaidLevelPanelShow()
    {
        // The cancel label copies the current level text.
        m_txtSelectLvCancel.text = m_txtRaidLvCur.text;

        m_trSelectLvPanel.gameObject.SetActive(true);
        TweenUIAlpha tweenshow = m_trSelectLvPanel.gameObject.AddComponent<TweenUIAlpha>();
        tweenshow.alphaFrom = 0f;
        tweenshow.alphaTo = 1f;
        tweenshow.algType = TweenUI.Alg.Linear;
        tweenshow.duration = 0.1f;
        tweenshow.BeginTween();

        for (int i = 0; i < m_objRaidLvs.Length; ++i)
            m_objRaidLvs[i].Show(i);

        // The level button stays disabled while the panel is open; RaidLevelPanelHideFinish
        // restores it.
        m_btnRaidLv.enabled = false;
        m_effRaidLv.enabled = false;
    }

    public void RefreshPartyInfo()
    {
        if (Info.raidPartyInfo == null)
        {
            GameDebug.LogError("'Info.raidPartyInfo' is null!");
            return;
        }

        if (Info.raidPartyInfo.isEmpty)
        {
            // 만약 없다면 자동으로 저장된 파티 중에서 대표를 맡는다.
            List<long> tempUidList = new List<long>();
            // Takes up to three uids from the saved raid party, in the order of that dictionary's
            // values.
            tempUidList.AddRange(Info.partyList.GetFromPlayerPrabs(PartyType.Raid).Values);

            if (tempUidList.Count > 0)
                Info.raidPartyInfo.m_nUnitUID1 = tempUidList[0];
            if (tempUidList.Count > 1)
                Info.raidPartyInfo.m_nUnitUID2 = tempUidList[1];
            if (tempUidList.Count > 2)
                Info.raidPartyInfo.m_nUnitUID3 = tempUidList[2];
        }

        GameDebug.Log(Info.raidPartyInfo.log);

        // The slot type is set before SetUnitUID, and exactly three slots are filled, matching the
        // three created in Awake.
        for (int i = 0; i < m_raidPartys.Length; ++i)
            m_raidPartys[i].slotType = DynamicSlot.ESlotType.ArenaPartyList;

        m_raidPartys[0].SetUnitUID(Info.raidPartyInfo.m_nUnitUID1);
        m_raidPartys[1].SetUnitUID(Info.raidPartyInfo.m_nUnitUID2);
        m_raidPartys[2].SetUnitUID(Info.raidPartyInfo.m_nUnitUID3);

        for (int i = 0; i < m_raidPartys.Length; ++i)
        {
            // 파티 변경 버튼 비활성화 처리
            m_raidPartys[i].SetBtnEnable(false);
        }
    }

    // 도전 횟수, 레이드 열림 여부
    public void RefreshStartInfo()
    {
        // At most one panel ends up visible: closed if opening seconds remain, else start if plays
        // remain, else buy with the used and maximum counts.
        m_pnClosed.SetActive(false);
        m_pnBuy.SetActive(false);
        m_pnStart.SetActive(false);

        if (remainOpenSec > 0)
        {
            m_pnClosed.SetActive(true);
            return;
        }

        if (remainPlayCnt > 0)
        {
            m_txtRemainCnt.text = STR.Get("UI1201", remainPlayCnt.ToString());
            m_pnStart.SetActive(true);
            return;
        }

        int maxBuy = 0;
        int curBuy = Info.GetVIPRefreshCount(ERefreshBuyType.eBuyRaidPlayCnt, -1);

        VIP_config cfg = ConfigMgrHelper.GetVipConfigByStep(Info.jAccountInfo.m_byVIPStep);
        // maxBuy stays 0 when the VIP step has no config.
        if (cfg != null)
            maxBuy = cfg.BuyRaidPlayCnt;

        m_txtMaxBuy.text = STR.Get("UI1203", maxBuy.ToString());
        m_txtCurBuy.text = STR.Get("UI1204", curBuy.ToString(), maxBuy.ToString());

        m_pnBuy.SetActive(true);
    }

    public void RefreshTodayRaidIDs()
    {
        // Ids whose config is missing are skipped, so m_objRaidLvs holds only valid entries.
        List<JRaidLvObj> raidLvs = new List<JRaidLvObj>(todayRaidIDs.Count);

        for (int i = 0; i < todayRaidIDs.Count; ++i)
        {
            Raid_config cfg = ConfigMgr.getInstance().getByEntry<Raid_config>(todayRaidIDs[i]);
            if (cfg == null) continue;

            GameObject prfRaid = ContainerMonitor.Instantiate<GameObject>(prefabRaidLv);
            // Names use the index in todayRaidIDs, so a skipped id leaves a gap, as in RaidLv00
            // followed by RaidLv02.
            prfRaid.name = "RaidLv" + i.ToString("00");
            RectTransform rctr = (RectTransform)prfRaid.transform;
            rctr.SetParent(m_trSelectLvPanel);
            rctr.InitTransform();

            raidLvs.Add(new JRaidLvObj(prfRaid, cfg));
        }
        // Show(i) later receives positions in this array, not indexes in todayRaidIDs.
        m_objRaidLvs = raidLvs.ToArray();
    }

    public void SetParty()
    {
        Info.OpenPageSetParty(PartyType.Raid);
    }

    public void SetRaidID(short sRaidID)
    {
        // The level panel is hidden even when the id is unchanged; only a new id starts the
        // curtain refresh.
        RaidLevelPanelHide();
        if (m_curRaidID != sRaidID)
        {
            m_curRaidID = sRaidID;
            StartCoroutine(_ChangeRaidID(sRaidID));
        }
    }

#region Tools
    /// <summary>
    /// Localisation keys for randomNickTitle.
    /// </summary>
    private static string[] default_title_id = new string[] { "UI1152", "UI1153", "UI1154", "UI1155", "UI1156", "UI1157", "UI1158", "UI1159" };
#endregion
#region Overrides
    protected override void Awake()
    {
        base.Awake();

        Smart.BeginSearch(this);
        {
            Smart.IN("Board");
            {
                Smart.IN("RaidBossInfo");
                {
                    Smart.IN("RaidBoss");
                    {
                        m_imgBoss = Smart.CHILD<Image>("imgBoss");
                        m_txtBossName = Smart.CHILD<Text>("nameBg/nameBoss");
                        m_txtBossNick = Smart.CHILD<Text>("nameBg/nameBoss/nickBoss");

                        Smart.IN("InfoType");
                        {
                            m_txtInfoGrade = Smart.CHILD<Text>("grade");
                            m_txtInfoLv = Smart.CHILD<Text>("lv");
                            m_txtInfoType = Smart.CHILD<Text>("type");
                            m_txtInfoField = Smart.CHILD<Text>("field");
                            m_txtInfoFieldEff = Smart.CHILD<Text>("fieldEff");
                            m_txtInfoHint = Smart.CHILD<Text>("hint");
                        }
                        Smart.OUT();
                    }
                    Smart.OUT();

                    m_animCurtain = Smart.CHILD<UIColorAnim>("Curtain");

                    Smart.IN("Rewards");
                    {
                        m_raidRewards = new JRaidRewardSlot[4];
                        for (int i = 0; i < 4; ++i)
                        {
                            m_raidRewards[i] = new JRaidRewardSlot();
                            m_raidRewards[i].Init(Smart.CHILD("slot" + i));
                        }
                    }
                    Smart.OUT();

                    Smart.IN("RaidLevelInfo");
                    {
                        m_btnRaidLv = Smart.CHILD<Button>("RaidLevel");
                        m_effRaidLv = Smart.CHILD<ButtonEffect>("RaidLevel");
                        m_txtRaidLvCur = Smart.CHILD<Text>("RaidLevel/CurLv");
                        m_trSelectLvPanel = Smart.CHILD("RaidLevel/SelectPanel");
                        m_txtSelectLvCancel = Smart.CHILD<Text>("RaidLevel/SelectPanel/Cancel/Text");
                    }
                    Smart.OUT();
                }
                Smart.OUT();

                Smart.IN("RaidMyInfo");
                {
                    m_uiNickInput = Smart.CHILD<InputField>("RaidNickTitle/Input");
                    // The stored title is decoded and filtered for banned words again. If it ends
                    // up empty, a random title is shown but not saved.
                    byte[] strTemp = Convert.FromBase64String(PlayerSettingAccount.GetString(NICK_TITLE_SUBSTR, string.Empty));
                    string strNickTitle = System.Text.Encoding.UTF8.GetString(strTemp);
                    STR.ReplaceBanChat(ref strNickTitle);
                    m_uiNickInput.text = strNickTitle;
                    // Finishing an edit saves the title through ChangeNick.
                    m_uiNickInput.onEndEdit.AddListener((string text) => { ChangeNick(text); } );
                    if (string.IsNullOrEmpty(m_uiNickInput.text))
                    {
                        m_uiNickInput.text = randomNickTitle;
                    }

                    // Three party slots, named slot1 to slot3.
                    m_raidPartys = new DynamicSlot[3];
                    for (int i = 0; i < 3; i++)
                    {
                        m_raidPartys[i] = Smart.CHILD<DynamicSlot>("RaidParty/PartyInfo/slot" + (i + 1));
                    }

                    m_pnClosed = Smart.CHILD("PanelClosed").gameObject;
                    m_txtClosed = Smart.CHILD<Text>("PanelClosed/txtClosed");

                    m_pnBuy = Smart.IN("PanelBuy").gameObject;
                    {
                        m_txtBuyCubic = Smart.CHILD<Text>("BuyCubic");
                        m_txtMaxBuy = Smart.CHILD<Text>("MaxBuy");
                        m_txtCurBuy = Smart.CHILD<Text>("CurBuy");
                    }
                    Smart.OUT();

                    m_pnStart = Smart.IN("PanelStart").gameObject;
                    {
                        m_txtInitTime = Smart.CHILD<Text>("InitTime");
                        m_txtRemainCnt = Smart.CHILD<Text>("RemainCnt");
                    }
                    Smart.OUT();
                }
                Smart.OUT();
            }
            Smart.OUT();
        }
        Smart.OUT();
        Smart.OUT();

        // Fixed texts, with the buy price read once at Awake.
        m_txtClosed.text = STR.Get("UI1206");
        m_txtBuyCubic.text = STR.Get("UI1202", Info.GetVIPRefreshPrice(ERefreshBuyType.eBuyRaidPlayCnt, -1).ToString());
        m_txtInitTime.text = STR.Get("UI1200");

        // The request goes out only while receive_ack is false; _RefreshUI polls the same flag.
        if(!receive_ack)
            JNetClient.Obj.BossList_REQ();
        StartCoroutine(_RefreshUI());
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }

    protected override void Start()
    {
        base.Start();

        MusicContainer.single.Play("quantum");
    }

    private IEnumerator _ChangeRaidID(short sRaidID)
    {
        // The curtain fades in over 0.2 s, the content is swapped after 0.4 s while covered, and
        // then it fades out.
        m_animCurtain.FadeIn(0.2f);

        yield return new WaitForSeconds(0.4f);

        _refresh_raidboss_ui(sRaidID);

        m_animCurtain.FadeOut(0.2f);
    }

    private void _refresh_raidboss_ui(short sRaidID)
    {
        // Resolves raid, dungeon and monster configs in turn. Any missing link is logged as fatal
        // and leaves the previous content on screen.
        Raid_config raidCfg = ConfigMgr.getInstance().getByEntry<Raid_config>(sRaidID);
        if (raidCfg == null)
        {
            JLog.FATAL("Invalid Raid ID " + sRaidID);
            return;
        }

        Dungeon_config dunCfg = ConfigMgr.getInstance().getByEntry<Dungeon_config>(raidCfg.RaidDunID);
        if (dunCfg == null)
        {
            JLog.FATAL("Invalid Raid DunID " + sRaidID + ", " + raidCfg.RaidDunID);
            return;
        }

        Monster_config monCfg = ConfigMgr.getInstance().getByEntry<Monster_config>(raidCfg.RaidBossID);
        if (monCfg == null)
        {
            JLog.FATAL("Invalid Raid BossID " + sRaidID + ", " + raidCfg.RaidBossID);
            return;
        }

        m_txtBossNick.text = STR.Get(monCfg.Nick);
        m_txtBossName.text = STR.Get(monCfg.Name);
        TexContainer.single.SetSprite(raidCfg.BossFullImage, m_imgBoss);
        
        // A fully transparent boss image is made opaque white once a sprite is set.
        if (m_imgBoss.color.a == 0)
            m_imgBoss.color = Color.white;

        m_txtInfoGrade.text = STR.Get(raidCfg.GradeName);
        m_txtInfoLv.text = raidCfg.RaidLv.ToString();
        m_txtInfoType.text = STR.Get(raidCfg.BossType);
        m_txtInfoField.text = Info.GetRaidFieldName(dunCfg.Background);

        FieldEffect_config currentEffect = ConfigMgr.getInstance().getByEntry<FieldEffect_config>(fieldBuffID);
        // With no config for the static fieldBuffID, a fixed localised text is shown instead.
        m_txtInfoFieldEff.text = currentEffect != null ? ConfigMgrHelper.FieldEffect_Color_Name(currentEffect) : STR.Get("UI0237");
        m_txtInfoHint.text = STR.Get(raidCfg.BossHint);

        SetRewardSlot(raidCfg.RewardGold, (short)raidCfg.RewardRandomBoxID);
        m_txtRaidLvCur.text = STR.Get(raidCfg.GradeName);
    }

    private IEnumerator _RefreshUI()
    {
        // Polls every frame. The order of steps matters: the level entries from
        // RefreshTodayRaidIDs exist before SetLastPlayedRaidID selects a raid.
        while (receive_ack == false)
        {
            yield return null;
        }

        RefreshStartInfo();
        RefreshPartyInfo();
        RefreshTodayRaidIDs();
        SetLastPlayedRaidID();

        // The revival count is reset on each lobby load.
        revivalCnt = 0;

        if (PageLoading.obj != null)
        {
            PageLoading.obj.CompleteLoading();
        }

        // Clearing the flag makes the next Awake send a fresh request.
        receive_ack = false;
    }

    private void OnEnable()
    {
        obj = this;
    }

    private void SetLastPlayedRaidID()
    {
        // Selection: the saved id if today's list holds it; the first id of today if the saved id
        // has no config; otherwise the first raid of today with the same RaidLv. For example,
        // saved 12 (level 3) with today [20 at level 2, 21 at level 3] selects 21, and with no
        // level match the saved id is kept.
        short lastPlayedRaidID = (short)PlayerSettingAccount.GetInt("last_played_raid_id_", -1, true);
        Raid_config lastPlayedRaidConfig = ConfigMgr.getInstance().getByEntry<Raid_config>(lastPlayedRaidID);
        if (lastPlayedRaidConfig == null && todayRaidIDs.Count > 0)
        {
            lastPlayedRaidID = todayRaidIDs[0];
        }

        bool existInTodayRaidList = false;
        for (int i = 0; i < todayRaidIDs.Count; ++i)
        {
            if (lastPlayedRaidID != todayRaidIDs[i])
                continue;

            existInTodayRaidList = true;
            break;
        }

        if (false == existInTodayRaidList)
        {
            short selectedRaidID = lastPlayedRaidID;
            foreach (var raidID in todayRaidIDs)
            {
                Raid_config raidConfig = ConfigMgr.getInstance().getByEntry<Raid_config>(raidID);
                if (raidConfig == null)
                    continue;

                if ((lastPlayedRaidConfig.RaidLv == raidConfig.RaidLv))
                {
                    selectedRaidID = raidID;
                    break;
                }
            }

            SetRaidID(selectedRaidID);
        }
        else
        {
            SetRaidID(lastPlayedRaidID);
        }
    }

    private void SetRewardSlot(int nGold, short sRandomBoxID)
    {
        List<JDictRandomBoxRewardInfo> dictRandomBoxAValue = ConfigMgrHelper.GetRandomBoxRewardInfoes(sRandomBoxID);
        if (dictRandomBoxAValue == null)
        {
            GameDebug.LogError("Invalid RandomBoxID: " + sRandomBoxID);
            return;
        }

        JDictRandomBoxRewardInfo goldInfo = new JDictRandomBoxRewardInfo();
        goldInfo.m_byRewardType = (byte)ERandomBoxRewardType.eGold;
        goldInfo.m_nMinCnt = nGold;
        goldInfo.m_nMaxCnt = nGold;
        // Gold is appended as a fixed reward after the box rewards, with min and max equal to
        // nGold.
        dictRandomBoxAValue.Add(goldInfo);

        for (int i = 0; i < dictRandomBoxAValue.Count; ++i)
        {
            // Only the first m_raidRewards.Length (4) entries are shown, so a long list can push
            // gold out. A group box entry is skipped and leaves its slot unchanged.
            if (i >= m_raidRewards.Length)
                break; // 일단 여기까지만 루프

            ERandomBoxRewardType type = (ERandomBoxRewardType)dictRandomBoxAValue[i].m_byRewardType;
            if (type == ERandomBoxRewardType.eGroupBox)
                continue;

            DynamicSlot slot = m_raidRewards[i].slot;
            // The piece flag is on only for unit and item pieces.
            slot.showPiece = type == ERandomBoxRewardType.eUnitPiece || type == ERandomBoxRewardType.eItemPiece;

            switch (type)
            {
                case ERandomBoxRewardType.eUnit:
                case ERandomBoxRewardType.eUnitPiece:       slot.SetUnitID(dictRandomBoxAValue[i].m_sRewardID);               break;
                case ERandomBoxRewardType.eItem:
                case ERandomBoxRewardType.eItemPiece:       slot.SetItemID(dictRandomBoxAValue[i].m_sRewardID);                break;
                case ERandomBoxRewardType.eConsumeItem:     slot.SetConsumeItemID(dictRandomBoxAValue[i].m_sRewardID); break;
                // Other types are cast to a money type and show the minimum count.
                default:                                    slot.SetETC((EMoneyType)type, dictRandomBoxAValue[i].m_nMinCnt);   break;
            }

            // The amount reads "5" when min equals max, or "3~7" for a range.
            if (dictRandomBoxAValue[i].m_nMinCnt == dictRandomBoxAValue[i].m_nMaxCnt)
            {
                slot.SetAmountText(dictRandomBoxAValue[i].m_nMinCnt.ToString());
            }
            else
            {
                slot.SetAmountText(dictRandomBoxAValue[i].m_nMinCnt.ToString() + "~" + dictRandomBoxAValue[i].m_nMaxCnt.ToString());
            }

            TooltipCreator.Add(slot, false);
        }
    }

    /// <summary>
    /// Level choice entries, rebuilt by RefreshTodayRaidIDs.
    /// </summary>
    private JRaidLvObj[] m_objRaidLvs;
    public static short fieldBuffID = -1;               // 현재 필드 버프
    public static byte playBuyCnt = 0;                  // 레이드 도전 횟수 구입 유무 및 횟수
    public static bool receive_ack = false;             // 레이드 정보 수령 체크
    public static int remainOpenSec = 0;                // 레이드 남은 개방 시간
    public static short remainPlayCnt = 5;              // 레이드 잔여 도전 가능 횟수
    public static List<short> todayRaidIDs = new List<short>();     // 오늘 오픈 된 레이드 ID
    public static short revivalCnt = 0;                 // 레이드 몇 회 부활했는지 저장하는 변수
    public static int roomUID = -1;                     // 레이드에 입장한 방UID (leave_room_ack처리용)
#endregion
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only if it still points at this instance.
    /// </summary>
    public static PageRaid obj;
    public UnityEngine.GameObject prefabRaidLv;
}
