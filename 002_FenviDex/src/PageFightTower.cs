/*
 * Shows the tower floors one chapter at a time, with the chapter title and description, daily
 * challenge and sweep counters, and paging arrows. Awake finds the widgets, wires the buttons and
 * reads the first and last chapter IDs from config. Start then opens the chapter that holds the
 * next floor to clear. RefTourChapter fills the floor elements, texts and arrows, then refreshes
 * the counters and re-applies arrow visibility from player progress. UpdateFocus bobs the arrows
 * every frame, and the public refresh methods let the floor panel update the counters after a
 * purchase or sweep.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Proto;
using JClass;
using FastBuf;
using TalnoTec;

public class PageFightTower : PageTiny
{
    /// <summary>
    /// Static handle. OnEnable sets it only when it is empty, and OnDestroy clears it.
    /// </summary>
    public static PageFightTower Obj = null;

    private Text _textTitle = null;
    private Button _btnChangeFightTeam = null;
    private Button _btnQuit = null;

    private Button _btnBuyChallengeNum = null;
    private Text _textSweapValue = null;
    private Text _textChallengeValue = null;

    // 副本列表信息
    private Text _textDesc = null;
    private Button _btnPageUp = null;
    private RectTransform _rtPageUp = null;
    private Button _btnPageDown = null;
    private RectTransform _rtPageDown = null;
    private List<FightTourElt> _tourEltList = new List<FightTourElt>();
    /// <summary>
    /// The chapter currently shown. ChagePage steps from it.
    /// </summary>
    private short _curChapterId;
    /// <summary>
    /// Phase of the arrow bob, kept in [0, 2) so the sine completes one cycle per wrap.
    /// </summary>
    private float _rateArrowMove = 0;
    /// <summary>
    /// Resting x positions captured in Awake. The bob offset is added around them.
    /// </summary>
    private float _posPageUp = 0;
    private float _posPageDown = 0;

    // 最大最小章节ID
    private short _maxChapter;
    private short _minChapter;
    
    /// <summary>
    /// 成功购买挑战次数
    /// </summary>
    public void BuyChallengeNumSucced()
    {
        // Refreshes the counters before showing the success message.
        RefFightTowerInfo();
        PageMgr.AddSystemMessage(STR.Get("UI25549"), string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefFightTowerTextInfo()
    {
        // Public entry point, called by the floor detail panel after a sweep.
        RefFightTowerInfo();
    }

    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(false);

        _textTitle = transform.FindChild("Board/Obj_Top/Text_Title").GetComponent<Text>();
        _btnChangeFightTeam = transform.FindChild("Board/Obj_Bottom/Btn_ChangeFightTeam").GetComponent<Button>();
        if (_btnChangeFightTeam != null)
            _btnChangeFightTeam.onClick.AddListener(delegate () { PageMgr.Add("PopupUnitInfo"); });

        _btnQuit = transform.FindChild("Board/Obj_Bottom/Btn_Quit").GetComponent<Button>();
        if (_btnQuit != null)
            _btnQuit.onClick.AddListener(delegate () { PageMgr.RemoveTop(this); });

        _btnBuyChallengeNum = transform.FindChild("Board/Obj_Bottom/Btn_BuyChallengeNum").GetComponent<Button>();
        if (_btnBuyChallengeNum != null)
            _btnBuyChallengeNum.onClick.AddListener(delegate ()
                {
                    // A purchase is offered only while the challenge count is below the daily cap.
                    // At or above the cap, a message is shown instead.
                    ArrayList il = ConfigMgr.getInstance().getList<FastBuf.static_var_config>();
                    int maxChallengeNum = ((FastBuf.static_var_config)il[0]).Count_DayChallengeTower;

                    if (Info.FightTowerInfo.CurChallengeNum < maxChallengeNum)
                    {
                        ArrayList costlist = ConfigMgr.getInstance().getList<FastBuf.static_var_config>();
                        string costStrNext = ((FastBuf.static_var_config)costlist[0]).Cost_DayChallengeTower;

                        // The cost string is split on '|'. Field 0 is parsed as a money type
                        // number and field 2 as the amount, and with fewer than three fields
                        // nothing is shown. For example, "1|x|50" would show 50 of money type 1.
                        string[] strsInfoNext = costStrNext.Split('|');
                        if (strsInfoNext.Length >= 3)
                        {
                            string typeName = MoneyInfo.GetTypeName((EMoneyType)int.Parse(strsInfoNext[0]));
                            int costNumNext = int.Parse(strsInfoNext[2]);

                            PageMsgBox page = PageMgr.AddMsgBox();
                            page.SetTitle(STR.Get("UI0000"));
                            page.SetText(STR.Get("UI25562",
                                costNumNext.ToString() + STR.Get(typeName),
                                "1"));
                            // No purchase happens here; the yes button is tied only to the named
                            // action string.
                            page.SetBtnYes("UI0004", "buyFightTowerChallengeNum");
                            page.SetBtnNo("UI0005", null);
                        }
                    }
                    else
                    {
                        PageMgr.AddSystemMessage(STR.Get("UI25547"), string.Empty, string.Empty, string.Empty);
                    }
                });

        _textSweapValue = transform.FindChild("Board/Obj_Bottom/Text_Sweap/value").GetComponent<Text>();
        _textChallengeValue = transform.FindChild("Board/Obj_Bottom/Text_Chagllenge/value").GetComponent<Text>();

        _textDesc = transform.FindChild("Board/Obj_Body/Text_Desc").GetComponent<Text>();
        _btnPageUp = transform.FindChild("Board/Obj_Body/Btn_Up").GetComponent<Button>();
        // Each arrow's resting x is read here, before UpdateFocus starts moving it.
        if (_btnPageUp != null)
        {
            _rtPageUp = _btnPageUp.GetComponent<RectTransform>();
            _btnPageUp.onClick.AddListener(delegate () { ChagePage(-1); });
            _posPageUp = _rtPageUp.anchoredPosition.x;
        }
        _btnPageDown = transform.FindChild("Board/Obj_Body/Btn_Down").GetComponent<Button>();
        if (_btnPageDown != null)
        {
            _rtPageDown = _btnPageDown.GetComponent<RectTransform>();
            _btnPageDown.onClick.AddListener(delegate () { ChagePage(1); });
            _posPageDown = _rtPageDown.anchoredPosition.x;
        }
        // Up to ten floor elements, so RefTourChapter shows at most ten floors per chapter.
        for (int i = 0; i < 10; ++i)
        {
            FightTourElt elt = transform.FindChild("Board/Obj_Body/Obj_Tour/FightTourElt_" + (i+1)).GetComponent<FightTourElt>();
            if (elt != null)
            {
                _tourEltList.Add(elt);
            }
        }

        transform.FindChild("Board/Btn_Help").GetComponent<Button>().onClick.AddListener(delegate()
        {
            Info.byHelpContent = (int)EHelpType.eFightTower;
            PageMgr.Add("PopupHelp");
        });

        ArrayList chapterList = ConfigMgr.getInstance().getList<FastBuf.TwoerName_config>();
        int chapterNum = chapterList.Count;
        _maxChapter = (short)((FastBuf.TwoerName_config)chapterList[chapterNum - 1]).TwoerID;
        _minChapter = (short)((FastBuf.TwoerName_config)chapterList[0]).TwoerID;
    }

    void OnEnable()
    {
        if (Obj == null)
        {
            Obj = this;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Opens the chapter of floor MaxTourId + 1. When that floor has no config, for example
        // past the last floor, chapter 1 is used.
        InitChapter();
    }

    public override void UpdateFocus()
    {
        // Unscaled time keeps the bob running when the time scale is 0. The phase rises by 1.5 per
        // second and wraps at 2, so one cycle takes about 1.33 seconds. The arrows move up to 10
        // units, mirrored so that one moves left while the other moves right.
        _rateArrowMove += Time.unscaledDeltaTime * 1.5f;
        if (_rateArrowMove > 2)
        {
            _rateArrowMove -= 2;
        }

        float moveValue = Mathf.Sin(_rateArrowMove * Mathf.PI) * 10f;
        _rtPageUp.anchoredPosition = new Vector2(_posPageUp - moveValue, _rtPageUp.anchoredPosition.y);
        _rtPageDown.anchoredPosition = new Vector2(_posPageDown + moveValue, _rtPageDown.anchoredPosition.y);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Obj != null)
        {
            Obj = null;
        }
    }

    /// <summary>
    /// 初始化章节
    /// </summary>
    private void InitChapter()
    {
        TowerDun_config tourConfig = ConfigMgr.getInstance().getByEntry<TowerDun_config>(Info.FightTowerInfo.MaxTourId + 1);
        int tourChapter = tourConfig != null ? tourConfig.ChapterID : 1;
        RefTourChapter((short)tourChapter);
    }

    /// <summary>
    /// 刷新章节信息
    /// </summary>
    /// <param name="chapterId"></param>
    private void RefTourChapter(short chapterId)
    {
        // Negative IDs are ignored. Other unknown IDs still run: no floors match, every element is
        // hidden, and the title and description stay unchanged.
        if (chapterId < 0)
        {
            return;
        }

        _curChapterId = chapterId;

        // 获取关卡信息
        ArrayList tourList = ConfigMgr.getInstance().getList<FastBuf.TowerDun_config>();
        int showId = 0;
        foreach (TowerDun_config cfg in tourList)
        {
            if (cfg.ChapterID != chapterId)
            {
                continue;
            }
            // Floors are placed in config order; anything past the element count (10) is counted
            // but not shown, and leftover elements from a longer chapter are hidden below.
            if (showId < _tourEltList.Count)
            {
                _tourEltList[showId].gameObject.SetActive(true);
                // Each element receives its floor ID and the player's MaxTourId.
                _tourEltList[showId].SetTourInfo((short)cfg.LenusId, Info.FightTowerInfo.MaxTourId);
            }
            showId++;
        }
        for (int i = showId; i < _tourEltList.Count; ++i)
        {
            _tourEltList[i].gameObject.SetActive(false);
        }

        // 获取章节信息
        TwoerName_config towerData = ConfigMgr.getInstance().getByEntry<TwoerName_config>(chapterId);
        if(towerData != null)
        {  
            _textTitle.text = STR.Get(towerData.TwoerName);
            _textDesc.text = STR.Get(towerData.TwoerTxt);
        }
        
        // Arrows are first set from the config bounds. SetPageBtnVisible then applies player
        // progress, and its result wins when it runs.
        _btnPageDown.gameObject.SetActive(chapterId < _maxChapter);
        _btnPageUp.gameObject.SetActive(chapterId > _minChapter);

        RefFightTowerInfo();
        SetPageBtnVisible();
    }

    /// <summary>
    /// 刷新闯塔信息
    /// </summary>
    private void RefFightTowerInfo()
    {
        // Both counters use the same current/cap format key, with caps from the first static
        // config row.
        ArrayList il = ConfigMgr.getInstance().getList<FastBuf.static_var_config>();
        int maxSweapNum = ((FastBuf.static_var_config)il[0]).Count_DaySweepTower;
        int maxChallengeNum = ((FastBuf.static_var_config)il[0]).Count_DayChallengeTower;

        _textChallengeValue.text = STR.Get("UI25537", Info.FightTowerInfo.CurChallengeNum.ToString(), maxChallengeNum.ToString());
        _textSweapValue.text = STR.Get("UI25537", Info.FightTowerInfo.CurSweapNum.ToString(), maxSweapNum.ToString());
    }

    /// <summary>
    /// 切换页面(flg == 1， 切换下一页 / flg == -1， 切换上一页)
    /// </summary>
    /// <param name="flg"></param>
    private void ChagePage(short flg)
    {
        // Moves by flg and requires the target chapter to exist in config. If it does not, a
        // message for that direction is shown and the page stays put. Example: on chapter 3, flg 1
        // asks for chapter 4.
        int nextChapter = _curChapterId + flg;

        TwoerName_config towerData = ConfigMgr.getInstance().getByEntry<TwoerName_config>(nextChapter);
        if (towerData == null)
        {
            // 播放提示动画
            string sysStr = flg > 0 ? "UI25543" : "UI25544";
            PageMgr.AddSystemMessage(STR.Get(sysStr), string.Empty, string.Empty, string.Empty);
            return;
        }

        RefTourChapter((short)nextChapter);
    }

    private void SetPageBtnVisible()
    {
        // Limits paging down to the chapter holding the next floor to clear, and hides the up
        // arrow on chapter 1. When that floor has no config, the bounds-based visibility from
        // RefTourChapter stays.
        TowerDun_config tourConfig = ConfigMgr.getInstance().getByEntry<TowerDun_config>(Info.FightTowerInfo.MaxTourId + 1);
        if (tourConfig != null)
        {
            int maxChapterId = tourConfig.ChapterID;
            _btnPageDown.gameObject.SetActive(_curChapterId < maxChapterId);
            _btnPageUp.gameObject.SetActive(_curChapterId > 1);
        }
    }

}
