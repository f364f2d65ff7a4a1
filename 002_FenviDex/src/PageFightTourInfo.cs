/*
 * Shows the detail panel for one tower floor and lets the player sweep it or challenge it. Awake
 * finds every widget by path, hides the hero, boss and reward nodes, and wires the buttons.
 * SetFightTourInfo must then be called with a floor ID. It stores the ID in _tourId and uses it to
 * fill the title, enemy icons, rewards and sweep counters. The button handlers and SweapTourSucced
 * read that stored _tourId, so they act on the floor that was set last, and every refresh reads
 * progress and remaining counts from Info.FightTowerInfo. StartBattle turns the battle-start reply
 * into camp data and hands it to JDRAppliaction to load the fight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Proto;
using JClass;
using FastBuf;
using TalnoTec;

/// <summary>
/// 闯塔副本界面
/// </summary>
public class PageFightTourInfo : PageTiny
{
    /// <summary>
    /// Static handle to the live instance. OnEnable sets it only when it is empty, and OnDestroy
    /// clears it.
    /// </summary>
    public static PageFightTourInfo Obj;

    private Text _textChapterTitleName = null;      // 副本关卡头
    private Text _textTourName = null;              // 关底BOSS名字
    private Text _textBestFightLv = null;           // 关底BOSS推荐战力
    private GameObject _objBossIcon = null;         // BOSS ICon
    private Image _imgBossIcon = null;
    /// <summary>
    /// Awake fills this list and _heroIconList in matching order, so index i in both lists refers
    /// to the same hero slot, and SetFightTourInfo relies on that pairing.
    /// </summary>
    private List<GameObject> _heroObjList = new List<GameObject>();   // 英雄节点
    private List<Image> _heroIconList = new List<Image>();            // 英雄头像
    /// <summary>
    /// Awake fills this with up to six slots. RefTourPassReward fills them in order, with
    /// first-clear rewards ahead of regular ones.
    /// </summary>
    private List<DynamicSlot> _rewardSlotList = new List<DynamicSlot>();     // 奖励节点

    private Text _textSweapNum = null;
    private Button _btnSweapTen = null;
    private Text _textSweapTen = null;
    private Button _btnSweap = null;
    private Button _btnChallenge = null;

    private Button _btnQuit = null;

    /// <summary>
    /// Stays -1 until SetFightTourInfo accepts a floor that has a config. The sweep and challenge
    /// handlers send this value.
    /// </summary>
    private short _tourId = -1;

    /// <summary>
    /// 设置关卡信息
    /// </summary>
    /// <param name="tourId"></param>
    public void SetFightTourInfo(short tourId)
    {
        // An unknown floor ID returns before anything changes, which leaves _tourId and the panel
        // as they were.
        TowerDun_config tourConfig = ConfigMgr.getInstance().getByEntry<TowerDun_config>(tourId);
        if (tourConfig == null)
        {
            return;
        }

        _tourId = tourId;

        TwoerName_config chapterConfig = ConfigMgr.getInstance().getByEntry<TwoerName_config>(tourConfig.ChapterID);
        if (chapterConfig != null)
        {
            // Turns the floor ID into a display number from 1 to 10. Floor 23 gives 3, and floor
            // 30 gives 0, which becomes 10.
            int showId = tourId % 10;
            showId = showId == 0 ? 10 : showId;
            // The second text key is built by adding the dungeon type to a base key number, so
            // each type reads its own text entry.
            _textChapterTitleName.text = STR.Get("UI25552", showId.ToString()) + " " + STR.Get("UI" + (25552 + tourConfig.DungeonType));
        }

        _textTourName.text = STR.Get(tourConfig.Nick);
        _textBestFightLv.text = STR.Get("UI25539") + STR.Get("UI0236", tourConfig.Lv.ToString());

        // Normal and hard floors show up to three hero icons, and boss floors show the single boss
        // icon. This method only switches nodes on; Awake starts them hidden.
        switch (tourConfig.DungeonType)
        {
            case FightTourDropType.FightTour_Easy:
            case FightTourDropType.FightTour_Hard:
                {
                    int slotIndex = 0;
                    // The loop walks the icon list and takes the monster ID at the same index. A
                    // slot becomes visible only when its unit config exists and the sprite is set
                    // successfully.
                    List<int> monsterId = ConfigMgrHelper.GetFightTourHeroId(tourId);
                    foreach (Image iconImg in _heroIconList)
                    {
                        Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>(monsterId[slotIndex]);
                        if (unitConfig != null)
                        {
                            if (ContainerSys.TexContainer.single.SetSprite(unitConfig.Icon, _heroIconList[slotIndex]))
                            {
                                _heroObjList[slotIndex].SetActive(true);
                            }
                        }
                        slotIndex++;
                    }
                }
                break;

            case FightTourDropType.FightTour_Boss:
                {
                    if(ContainerSys.TexContainer.single.SetSprite(tourConfig.BossIcon, _imgBossIcon))
                    {
                        _objBossIcon.SetActive(true);
                    }
                }
                break;
        }

        // Rewards and sweep state both depend on player progress, so they are refreshed here and
        // again after a sweep.
        RefTourPassReward(tourId);

        RefSweapInfo();
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    public void StartBattle(TowerFightStart_S2C result)
    {
        // The floor is taken from the server reply, not from _tourId. A missing config aborts
        // without loading a battle.
        short challengeFloor = (short)result.ChallengeFloor;
        TowerDun_config tourInfo = ConfigMgr.getInstance().getByEntry<TowerDun_config>((int)challengeFloor);
        if (tourInfo == null)
        {
            return;
        }

        // Maps a camp byte to the participants on that side. The left camp is always added from
        // the reply, and the right camp only for non-boss floors that have enemy data.
        Dictionary<byte, List<LocalFightUserData>> dicCampData = new Dictionary<byte, List<LocalFightUserData>>();

        // 玩家方信息
        List<LocalFightUserData> listCamp1 = new List<LocalFightUserData>();
        // Increments for every entry, null ones included, so it always equals the entry's position
        // in FightUnitInfos.
        int unitControlId = 0;
        foreach (LJFightUnitInfos p in result.FightUnitInfos)
        {
            if (p != null)
            {
                LocalFightUserData localData = new LocalFightUserData();
                localData.NickName = STR.Get(p.CharName);
                localData.unitsInfo = p.Units;
                localData.FightValue = p.FightPoint;
                // A non-positive account ID is shifted down by the entry's position, so entries
                // without a server ID stay distinct. Three entries with ID 0 become 0, -1 and -2.
                localData.AccountID = p.AccountId > 0 ? p.AccountId : p.AccountId - unitControlId; // 防止服务器ID等于0时，会重复
                localData.AccountLv = (byte)p.CharLevel;
                localData.CampType = 1;
                // Only the first entry on a non-hard floor gets control value 0. Every other
                // entry, and every entry on a hard floor, gets 2.
                localData.ControlBy = (unitControlId == 0 && tourInfo.DungeonType != FightTourDropType.FightTour_Hard) ? (byte)0 : (byte)2;
                foreach(System.Collections.Generic.KeyValuePair<short, byte> it in p.Skills)
                {
                    localData.dictAccountSkill.Add((byte)it.Key, it.Value);
                }
                listCamp1.Add(localData);
            }
            unitControlId++;
        }

        dicCampData.Add((byte)EFightCampType.FightCamp_Left, listCamp1);

        // 玩家对手信息
        if(tourInfo.DungeonType != FightTourDropType.FightTour_Boss)
        {
            List<LocalFightUserData> listCamp2 = new List<LocalFightUserData>();
            LocalFightUserData enemyData = ConfigMgrHelper.GetNewFightTourEnemyData((short)challengeFloor);
            if (enemyData != null)
            {
                listCamp2.Add(enemyData);
                dicCampData.Add((byte)EFightCampType.FightCamp_RIGHT, listCamp2);
            }
        }

        // Easy and hard floors map to fixed dungeon kinds, and boss floors use the dungeon ID from
        // their own config. Any other type keeps the simple default.
        int dungeonId = (int)EDungeonType.DungeonSimple;
        switch (tourInfo.DungeonType)
        {
            case FightTourDropType.FightTour_Easy:
                dungeonId = (int)EDungeonType.DungeonSimple;
                break;

            case FightTourDropType.FightTour_Hard:
                dungeonId = (int)EDungeonType.DungeonConfictPK;
                break;

            case FightTourDropType.FightTour_Boss:
                dungeonId = tourInfo.DungeonID;
                break;
        }

        // The gate is switched to one built from the floor and camps before LoadBattle runs.
        LocalGate localGate = new LocalGate(dungeonId, challengeFloor, dicCampData);
        JDRAppliaction.S.ChangeGate(localGate);
        JDRAppliaction.S.LoadBattle();
    }

    /// <summary>
    /// 设置通关奖励
    /// </summary>
    /// <param name="tourId"></param>
    private void RefTourPassReward(short tourId)
    {
        TowerDun_config tourConfig = ConfigMgr.getInstance().getByEntry<TowerDun_config>(tourId);
        if (tourConfig == null)
        {
            return;
        }

        // Both lists come from config for this floor. The flag picks which of the two lists is
        // returned.
        List<JRewardInfo> firstRewardList = ConfigMgrHelper.GetFightTowerRewards((short)tourId, true);
        List<JRewardInfo> usualRewardList = ConfigMgrHelper.GetFightTowerRewards((short)tourId, false);

        // A cleared floor skips its first-clear rewards by starting the index past them. Example
        // with 2 first and 3 regular rewards: on an uncleared floor, slots 0–1 get the first
        // rewards and slots 2–4 the regular ones. On a cleared floor, slots 0–2 get the regular
        // ones and the loop stops at slot 3.
        bool isPassRecord = tourId <= Info.FightTowerInfo.MaxTourId;
        int showIndex = isPassRecord ? firstRewardList.Count : 0;
        foreach (DynamicSlot slot in _rewardSlotList)
        {
            if (showIndex < firstRewardList.Count)
            {
                slot.gameObject.SetActive(true);
                slot.SetRewardInfo(firstRewardList[showIndex], true);
            }
            else
            {
                int usualIdx = showIndex - firstRewardList.Count;
                if (usualIdx >= usualRewardList.Count)
                {
                    // Stops once both lists are used up.
                    break;
                }
                slot.gameObject.SetActive(true);
                slot.SetRewardInfo(usualRewardList[usualIdx], false);
            }
            showIndex++;
        }
    }

    /// <summary>
    /// 扫荡副本成功，刷新界面
    /// </summary>
    public void SweapTourSucced(List<LJDropMsg> dropMsgList)
    {
        // Rebuilds counts, buttons and reward rows from Info.FightTowerInfo. It then refreshes the
        // tower page's counters when that page's static handle is set.
        RefSweapInfo();
        RefTourPassReward(_tourId);

        // 刷新闯塔界面的次数信息
        if (PageFightTower.Obj != null)
        {
            PageFightTower.Obj.RefFightTowerTextInfo();
        }
    }

    /// <summary>
    /// 显示扫荡信息
    /// </summary>
    private void RefSweapInfo()
    {
        // The daily sweep cap is read from the first row of the static config list.
        ArrayList il = ConfigMgr.getInstance().getList<FastBuf.static_var_config>();
        int maxSweapNum = ((FastBuf.static_var_config)il[0]).Count_DaySweepTower;
        _textSweapNum.text = STR.Get("UI25537", Info.FightTowerInfo.CurSweapNum.ToString(), maxSweapNum.ToString());

        // Both sweep buttons need remaining sweeps and a cleared floor. Challenge needs an
        // uncleared floor that is exactly MaxTourId + 1, plus remaining sweeps and remaining
        // challenges. With MaxTourId 12, only floor 13 can be challenged.
        bool isPassRecord = _tourId <= Info.FightTowerInfo.MaxTourId;
        ChangeButtonState(_btnSweapTen, Info.FightTowerInfo.CurSweapNum > 0 && isPassRecord);
        ChangeButtonState(_btnSweap, Info.FightTowerInfo.CurSweapNum > 0 && isPassRecord);
        ChangeButtonState(_btnChallenge, !isPassRecord 
            && Info.FightTowerInfo.CurSweapNum > 0 
            && Info.FightTowerInfo.CurChallengeNum > 0
            && _tourId == Info.FightTowerInfo.MaxTourId + 1);

        // The ten-sweep label shows the current remaining count, because that button's handler
        // sweeps that many.
        _textSweapTen.text = STR.Get("UI25541", Info.FightTowerInfo.CurSweapNum.ToString());
    }

    /// <summary>
    /// Disabling turns off both the Button and its ButtonEffect and assigns a grey material.
    /// Enabling sets the material to null, which makes the Image use its default. A ButtonEffect
    /// and an Image must be present on the button.
    /// </summary>
    private void ChangeButtonState(Button btn, bool isEnable)
    {
        btn.enabled = isEnable;
        btn.GetComponent<ButtonEffect>().enabled = isEnable;
        btn.GetComponent<Image>().material = isEnable ? null : new Material(Bundle.single.UiGreyShader);
    }

    /// <summary>
    /// 扫荡闯塔副本
    /// </summary>
    private void SweapTour(short sweapNum)
    {
        // Sends a request only when the asked count is within the remaining sweeps, and otherwise
        // shows a message. A floor with no config returns quietly.
        TowerDun_config tourConfig = ConfigMgr.getInstance().getByEntry<TowerDun_config>(_tourId);
        if (tourConfig == null)
        {
            return;
        }

        if (sweapNum <= Info.FightTowerInfo.CurSweapNum)
        {
            FenviDex.JNetClient.Obj.RequestFigtTourSweap(_tourId, sweapNum);
        }
        else
        {
            PageMgr.AddSystemMessage(STR.Get("UI25548"), string.Empty, string.Empty, string.Empty);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(false);

        _textChapterTitleName = transform.FindChild("Board/Img_Bg/Obj_Title/Text_TitleName").GetComponent<Text>();
        _textTourName = transform.FindChild("Board/Img_Bg/Obj_TourMonsterInfo/Text_TourName").GetComponent<Text>();
        _textBestFightLv = transform.FindChild("Board/Img_Bg/Obj_TourMonsterInfo/Text_BestLv").GetComponent<Text>();

        // Three hero slots. Each starts hidden until SetFightTourInfo finds a unit for it.
        for (int i = 0; i < 3; ++i)
        {
            GameObject heroObj = transform.FindChild("Board/Img_Bg/Obj_TourMonsterInfo/Img_HeroBg_" + (i+1)).gameObject;
            if (heroObj != null)
            {
                _heroObjList.Add(heroObj);
                _heroIconList.Add(heroObj.transform.FindChild("Image").GetComponent<Image>());
            }
            heroObj.SetActive(false);
        }

        _objBossIcon = transform.FindChild("Board/Img_Bg/Obj_TourMonsterInfo/Img_Boss").gameObject;
        _imgBossIcon = _objBossIcon.transform.FindChild("Image").GetComponent<Image>();
        _objBossIcon.SetActive(false);

        // Up to six reward slots, each hidden until filled. Paths without a DynamicSlot are
        // skipped, so the list can be shorter.
        for (int i = 0; i < 6; ++i)
        {
            DynamicSlot slot = transform.FindChild("Board/Img_Bg/Obj_Rewad/Img_Reward/Reward_" + (i + 1)).GetComponent<DynamicSlot>();
            if (slot != null)
            {
                _rewardSlotList.Add(slot);
                slot.gameObject.SetActive(false);
            }
        }

        _textSweapNum = transform.FindChild("Board/Img_Bg/Obj_Bottom/Text_SweapNum/value").GetComponent<Text>();

        _btnSweapTen = transform.FindChild("Board/Img_Bg/Obj_Bottom/Btn_SweapTen").GetComponent<Button>();
        _textSweapTen = transform.FindChild("Board/Img_Bg/Obj_Bottom/Btn_SweapTen/Text").GetComponent<Text>();
        if (_btnSweapTen != null)
            _btnSweapTen.onClick.AddListener(delegate() { SweapTour(Info.FightTowerInfo.CurSweapNum); });

        _btnSweap = transform.FindChild("Board/Img_Bg/Obj_Bottom/Btn_Sweap").GetComponent<Button>();
        if (_btnSweap != null)
            _btnSweap.onClick.AddListener(delegate() { SweapTour(1); } );

        _btnChallenge = transform.FindChild("Board/Img_Bg/Obj_Bottom/Btn_Challenge").GetComponent<Button>();
        if (_btnChallenge != null)
            _btnChallenge.onClick.AddListener(delegate() { if (_tourId >= 2 
                                                                                             && CommonFun.DownloadPack((int)StreamingAssetDownload.FTDownloadType.TYPE_SINGLE_MODE)) return;

                                                                                            TowerDun_config tourConfig = ConfigMgr.getInstance().getByEntry<TowerDun_config>(_tourId);
                                                                                            if (tourConfig != null)
                                                                                            {
                                                                                                FenviDex.JNetClient.Obj.RequestFigtTourBattleStart(_tourId);
                                                                                            } });

        _btnQuit = transform.FindChild("Btn_Eqit").GetComponent<Button>();
        if (_btnQuit)
        {
            _btnQuit.onClick.AddListener(delegate () { PageMgr.RemoveTop(this); });
        }
    }

    void OnEnable()
    {
        // Keeps the first registered instance; another enabled instance does not replace it.
        if (Obj == null)
        {
            Obj = this;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Any instance being destroyed clears the static handle.
        if (Obj != null)
        {
            Obj = null;
        }
    }
}
