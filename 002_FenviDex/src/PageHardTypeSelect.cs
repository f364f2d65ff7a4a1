/*
 * Builds the difficulty picker for one labyrinth type. PageHardTypeSelect destroys its scroll list
 * and creates one HardTypeItem for each Labyrinth_config of ConfigMgrHelper.nCurSelLabytype. It
 * wires each item's button to OnClickBtnHardType, then preselects the most recently finished
 * difficulty. Selecting a difficulty fills the reward slots, the gogi cost and the name text, and
 * stores m_nCurDiff; OnClickBtnBack and OpenAutoPage read it to check stamina and start a battle
 * through PageLabyrinthOfNew.obj. LabyrithItem is a separate tile for one labyrinth type: it
 * checks open weekdays against server time and, on click, writes its type into the page and into
 * ConfigMgrHelper's shared static selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using FastBuf;
using JClass;

/// <summary>
/// One difficulty tile in the scroll list. Awake resolves its child widgets, so it must run before
/// SetHardTypeInfo or SetSelectedState are called.
/// </summary>
public class HardTypeItem : MonoBehaviour
{
    public Button m_btnHardType;                  // 타입 버튼
    Image m_imgHardType;                 // 타입 이미지
    Image m_imgSelected;            // 선택 이펙트
    Image m_imgLock;                    //난이도 열림 상태
    Text m_txtNeedstateTitle;
    Text m_txtNeedState;                    //필요 상태
    GridLayoutGroup m_gridStar;     //개수에 따라 내용
    Text m_txtHardType;                     // 타입 텍스트
    private Transform m_objHardstar;

    /// <summary>
    /// Filled once by Awake with every img_star_normal object found, in index order; SetStarInfo
    /// switches on a prefix of it.
    /// </summary>
    private List<GameObject> starNormalList = new List<GameObject>();   //星级（显示不同的数量）
    private List<GameObject> starList = new List<GameObject>();   //星级（显示不同的数量）

    private int m_nStarMaxCnt = 3;

    /// <summary>
    /// Set by SetHardTypeInfo: true when this difficulty is at most the highest fightable
    /// difficulty for its type.
    /// </summary>
    private bool isOpen;
    Text txt_power;
    void Awake()
    {
        m_btnHardType = Any.CHILD<Button>(transform, "btn_hardtype");
        m_imgHardType = Any.CHILD<Image>(transform, "img_hardtype");
        m_imgLock = Any.CHILD<Image>(transform, "obj_lock/img_lock");
        m_imgSelected = Any.CHILD<Image>(transform, "img_sellected");
        m_gridStar = Any.CHILD<GridLayoutGroup>(transform, "obj_hardstar");
        m_txtHardType = Any.CHILD<Text>(transform, "txt_hardtype");
        m_txtNeedState = Any.CHILD<Text>(transform, "obj_lock/txt_needstate_title/txt_needstate");
        m_txtNeedstateTitle = Any.CHILD<Text>(transform, "obj_lock/txt_needstate_title");
        m_objHardstar = Any.CHILD(transform, "obj_hardstar");
        txt_power = Any.CHILD<Text>(transform, "txt_power");
        Transform starNormalTrans = null;
        int starIndex = 1;
        // Scans obj_labyrith_star_item_1, _2, … and stops at the first index without an
        // img_star_normal child, so the star count follows the prefab; a gap in the numbering ends
        // the scan early.
        while (true)
        {
            starNormalTrans = transform.FindChild("obj_hardstar/obj_labyrith_star_item_" + starIndex + "/img_star_normal");
            if (starNormalTrans == null)
            {
                break;
            }
            else
            {
                starNormalList.Add(starNormalTrans.gameObject);
                starIndex++;
            }
        }
    }

    /// <summary>
    /// 设置难度的相关信息
    /// </summary>
    /// <param name="config">Config.</param>
    public void SetHardTypeInfo(Labyrinth_config config,bool isInFight, bool isPass,bool isHadInPro = false)
    {
        // 显示已选(先全部设置为没有选择，在增加显示的，不然选择下一项时，上一项的还是显示)
        SetSelectedState(false);

        // The dungeon is looked up with the globally selected type and this row's difficulty. If
        // no Dungeon_config exists, the power text keeps whatever it showed before.
        int dunGeonId = ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, config.LbyDiff);
        Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunGeonId);
        string diffName = string.Empty;
        if (dunConfig != null)
        {
            diffName = dunConfig.DunName;
            txt_power.text = STR.Get("UI21521") + " " + dunConfig.RecommendAbility;
        }

        m_txtHardType.text = STR.Get(diffName);

        // 图标设置
        ContainerSys.TexContainer.single.SetSprite(config.DiffBg, m_btnHardType.image);
        ContainerSys.TexContainer.single.SetSprite(config.DiffBg + "_Icon", m_imgHardType);

        // 是否开启
        isOpen = config.LbyDiff <= ConfigMgrHelper.GetCanFigtMaxDiff(config.LbyType);
        m_imgLock.gameObject.SetActive(false);

        // The requirement text is filled for every row, then emptied below when the row turns out
        // to be open.
        m_txtNeedState.text = STR.Get("UI21459", ConfigMgrHelper.ChangeIndexToStringByCommon(config.LbyDiff - 2));

        isInFight = ConfigMgrHelper.GetIsInProgressByTypeAndDiff(config.LbyType, config.LbyDiff);
        if (isOpen)
        {
            LabyrinthData curSelClientData = ConfigMgrHelper.GetCurSelClientDataByType(ConfigMgrHelper.nCurSelLabytype);
            LabyrinthData lastFinishData = ConfigMgrHelper.InitCurSelLabyrinthDataByType(ConfigMgrHelper.nCurSelLabytype);
            isInFight = lastFinishData.LastFightDiff == config.LbyDiff && lastFinishData.IsHadSelectedAndFight;
            //星
        
            int currentStarNum = 0;
            // Star rule while the best star count is below 3: rows under maxDiff show 3 stars, and
            // every row from maxDiff up shows maxStar. Example: maxDiff 4, maxStar 2 gives row 3 →
            // 3 stars, rows 4 and 5 → 2 stars.
            if (lastFinishData.maxStar < 3)
            {
                currentStarNum = config.LbyDiff < lastFinishData.maxDiff ? 3 : lastFinishData.maxStar;
            }
            else
            {
                // Once maxStar is 3, rows up to and including maxDiff show 3 stars and rows above
                // show none. Example: maxDiff 4 gives row 4 → 3 and row 5 → 0.
                currentStarNum = config.LbyDiff < lastFinishData.maxDiff + 1 ? 3 : 0;
            }
            // A count of zero skips SetStarInfo, so the star objects keep whatever active state
            // they already had.
            if (currentStarNum != 0)
            {
                SetStarInfo(currentStarNum);
            }
            m_txtNeedState.text = string.Empty;
        }
        else
        {
            // Locked rows hide the requirement text and show only its title, replaced by a
            // localized string inside a white color tag.
            m_txtNeedState.gameObject.SetActive(false);
            m_txtNeedstateTitle.gameObject.SetActive(true);
            m_txtNeedstateTitle.text = "<color='#ffffff'>" + STR.Get("UI25435") + "</color>";
        }

        // Disabling the Button component stops locked rows from firing the click listener added by
        // PageHardTypeSelect.SetHardTypeList.
        m_btnHardType.enabled = isOpen;

        // Locked rows get a new greyscale Material on each call; open rows set the material to
        // null, which makes Unity UI use its default material.
        m_btnHardType.image.material = isOpen ? null : new Material(Bundle.single.UiGreyShader);
        m_imgHardType.material = isOpen ? null : new Material(Bundle.single.UiGreyShader);
        // The star row is shown only for open difficulties.
        m_objHardstar.gameObject.SetActive(isOpen);
    }

    /// <summary>
    /// 设置问号是否显示
    /// </summary>
    /// <param name="select">If set to <c>true</c> select.</param>
    public void SetSelectedState(bool select)
    {
        m_imgSelected.gameObject.SetActive(select);
    }

    /// <summary>
    /// 设置星星的数量
    /// </summary>
    /// <param name="starNum">Star number.</param>
    private void SetStarInfo(int starNum)
    {
        // Activates the first starNum entries and never deactivates any, so a later call with a
        // smaller count leaves earlier stars on. index advances for null entries too, so positions
        // stay aligned with the star numbering.
        int index = 0;
        foreach (var obj in starNormalList)
        {
            if(obj != null)
            if (index < starNum)
            {
                obj.SetActive(true);
            }
            index++;
        }
    }
}

/// <summary>
/// Tile for one labyrinth type. It shows the type's name, its last finished difficulty and whether
/// the type is open today.
/// </summary>
public class LabyrithItem : MonoBehaviour
{
    Button m_btnLabyrith;         //깜빡이면 클릭, 없으면 클릭 안됨. selector 가 있네
    Text m_txtValue;            // 몇막
    Text m_txtTitle;            // 사원
    Image m_imgLock;              // 잠금처리(테두리에 도색)
    Image m_imgSelect;        //몇막 선택 이펙츠
    Text m_txtLock;              //이전의 던젼부터 풀 수 있습니다.
    Text m_txtOpen;         // 썸머콜라보던젼x주에 열립니다.(btn_Labyrith 선택시)    

    UUISpriteSelector m_mazeSelector;


    /// <summary>
    /// -1 until SetLabyrithItemInfo runs; the parameterless OnClickBntLabyrith ignores clicks while
    /// it is -1.
    /// </summary>
    public int m_nCurItemType = -1; // 사원 종류
    void Awake()
    {
        m_btnLabyrith = Any.CHILD<Button>(transform, "btn_labyrith");
        m_mazeSelector = m_btnLabyrith.GetComponent<UUISpriteSelector>();

        m_txtValue = Any.CHILD<Text>(transform, "txt_title/txt_value");
        m_txtTitle = Any.CHILD<Text>(transform, "txt_title");
        m_imgLock = Any.CHILD<Image>(transform, "img_lock");
        m_imgSelect = Any.CHILD<Image>(transform, "img_select");
        m_txtLock = Any.CHILD<Text>(transform, "txt_lock");
        m_txtOpen = Any.CHILD<Text>(transform, "txt_open");

        m_txtTitle.text = STR.Get("UI0011");

        m_txtLock.gameObject.SetActive(false);
    }

    public void SetLabyrithItemInfo(int itemType)
    {
        m_nCurItemType = itemType;

        LabyrinthData curSelClientData = ConfigMgrHelper.GetCurSelClientDataByType(itemType);

        LabyrinthData lastFinishData = ConfigMgrHelper.InitCurSelLabyrinthDataByType(itemType);

        // With no client data for the type, the method returns before changing any widget.
        if (curSelClientData == null)
        {
            return;
        }
        m_imgLock.gameObject.SetActive(true);
        // The highlight is shown only when the page exists and its selected type is this tile's
        // type.
        m_imgSelect.gameObject.SetActive(PageLabyrinthOfNew.obj != null &&
            PageLabyrinthOfNew.obj.m_nCurSelectedType == m_nCurItemType);

        // Stored difficulties of zero or below fall back to 1, for both the current selection and
        // the last finished difficulty.
        int curSelDiff = curSelClientData.CurSelFightDiff > 0 ? curSelClientData.CurSelFightDiff : 1;
        int fininshDiff = lastFinishData.LastFightDiff > 0 ? lastFinishData.LastFightDiff : 1;

        //  先取出当前选择的难度,再取出最近完成的难度
        Labyrinth_config labConfig = ConfigMgrHelper.GetLabyrithConfigById(itemType, curSelDiff);

        if (labConfig != null)
        {
            m_txtTitle.text = STR.Get(labConfig.Name);
            // UI21406 is formatted with the 1-based type number and the last finished difficulty.
            m_txtValue.text = STR.Get("UI21406", (labConfig.LbyType + 1).ToString(), fininshDiff.ToString());

            //检查开放时间
            Boolean IsOpenTimeRight = false;
            // DayOfWeek runs from Sunday = 0 to Saturday = 6. dayV is the previous weekday,
            // wrapping Sunday (0) to Saturday (6).
            int serverDay = (int)TimeMgr.getInstance().ServerDateTime.DayOfWeek; //전투 날짜
            int dayV = serverDay == 0 ? 6 : serverDay - 1; //이전날
            int hour = TimeMgr.getInstance().ServerDateTime.Hour;
            int index = labConfig.OpenTime.IndexOf(serverDay.ToString());

            // A game day begins at 05:00 server time. From 05:00 on, today's digit must occur in
            // OpenTime; before 05:00, the previous day's digit counts. Example: OpenTime "135" on
            // Tuesday 04:00 checks dayV 1 and is open; Tuesday 06:00 checks 2 and is closed.
            if (index > -1 && hour >= 5)//새로운 전투 날짜
            {
                IsOpenTimeRight = true;
            }
            index = labConfig.OpenTime.IndexOf(dayV.ToString());
            if (index > -1 && hour < 5)//이전날 개방
            {
                IsOpenTimeRight = true;
            }

            if (IsOpenTimeRight)
            {
                 //开放状态
                m_mazeSelector.SetSpriteName(labConfig.TypeBgCanBattle);

                // Old listeners are removed first, so refreshing the tile several times still
                // leaves a single click handler.
                m_btnLabyrith.onClick.RemoveAllListeners();
                m_btnLabyrith.onClick.AddListener(() =>
                {
                    OnClickBntLabyrith(m_nCurItemType);
                });
            }
            else
            { // 没有开放状态
                // Closed types show their opening-days text, taken from the page, and a greyscale
                // button material; no new click listener is added on this path.
                int minLv = ConfigMgrHelper.GetLabyrinthMinReqLvByType(itemType);
                if (PageLabyrinthOfNew.obj != null)
                {
                    m_txtOpen.text = STR.Get("UI21419", PageLabyrinthOfNew.obj.GetOpenTimeStr(labConfig.LbyType));
                    m_txtOpen.gameObject.SetActive(true);
                }
                m_mazeSelector.SetSpriteName(labConfig.TypeBgCanBattle);
                m_btnLabyrith.image.material = new Material(Bundle.single.UiGreyShader);
            }

            // The lock overlay is shown exactly when the type is closed right now.
            m_imgLock.gameObject.SetActive(!IsOpenTimeRight);
        }
    }

    //根据类型返回描述的字符创
    private string GetNoticeStrByNoticeType(int type)
    {
        string result = string.Empty;
        switch (type)
        {
            case 1:
                result = STR.Get("UI21400");   //毎週一、二・五日
                break;
            case 2:
                result = STR.Get("UI21401");  //毎週三、六日
                break;
            case 3:
                result = STR.Get("UI21402");  //毎週四、日
                break;
            default: break;
        }
        return result;
    }

        //按钮选择
    public void OnClickBntLabyrith(int typeIndex)
    {
        // Without the labyrinth page this does nothing. Otherwise the type is written to both the
        // page field and the ConfigMgrHelper global before RefreshBossTypeInfo is called.
        if (PageLabyrinthOfNew.obj != null)
        {
            PageLabyrinthOfNew.obj.m_nCurSelectedType = typeIndex;
            ConfigMgrHelper.nCurSelLabytype = typeIndex;
            GameDebug.Log("33 Labyrinthitem >>>>>>>> nCurSelLabytype <color=#ffff00>" + ConfigMgrHelper.nCurSelLabytype + "</color>");
            PageLabyrinthOfNew.obj.RefreshBossTypeInfo();
        }
    }

    /// <summary>
    /// 设置界面的选中状况
    /// </summary>
    /// <param name="selected">If set to <c>true</c> selected.</param>
    public void SetItemSelected(bool selected)
    {
        m_imgSelect.gameObject.SetActive(selected);
    }

    /// <summary>
    /// Parameterless variant that clicks with the stored type.
    /// </summary>
    public void OnClickBntLabyrith()
    {
        if (m_nCurItemType != -1)
            OnClickBntLabyrith(m_nCurItemType);
    }
}

/// <summary>
/// Difficulty selection page. The list, the selected difficulty and the battle start all key off
/// ConfigMgrHelper.nCurSelLabytype together with m_nCurDiff.
/// </summary>
public class PageHardTypeSelect : Page
{
    /// <summary>
    /// Points to the enabled instance; OnDestroy clears it only if it still refers to this page.
    /// </summary>
    public static PageHardTypeSelect obj;

    Text m_txtTitle; // 标题
    Button m_btnBack;           // 开始（왼쪽 버튼)
    Button m_btnAutoPlay;      //自动战斗
    Button m_btnClose;       // x버튼
    ScrollRect m_scrollRectGroup;   // 滚动组
    Transform m_trScrollRectList;            // 滚动列表
    Text m_txtCurSelHardTypeTitle;               // 当前选择的难度文本
    Text m_txtCurSelHardType; //  当前选择的难度
    Text m_txtBtnBack;// 도전 확인

    Button m_btnArrowLeft;    // 左箭头
    Button m_btnArrowRight;    // 右箭头

    /// <summary>
    /// Set by SetHardTypeData and passed to SetHardTypeList, where it drives the passed and
    /// in-progress queries.
    /// </summary>
    int m_nabyType = 0; // 타입
    /// <summary>
    /// 1-based difficulty last chosen through OnClickBtnHardType; OnClickBtnBack and OpenAutoPage
    /// use it to find the dungeon.
    /// </summary>
    int m_nCurDiff; // 현재 보스난이도

    private List<DynamicSlot> rewardList = new List<DynamicSlot>();
    private Text textCostGogi;

    private List<HardTypeItem> hardTypeList = new List<HardTypeItem>();

    private GameObject m_goAutoBattleNum;

    protected override void Awake()
    {
        base.Awake();

        ShowConmonFrame(true);
        this.pageFrameController.FreshAllMoneyInfo(false);
        SetCommonFrameInfo(STR.Get("UI21383"), "default", null, false, true);

        Smart.BeginSearch(this);

        //Base
        Smart.IN("obj_board");

        m_txtTitle = Smart.CHILD<Text>("obj_bginfo/txt_title");
        m_btnBack = Smart.CHILD<Button>("btn_back");
        m_btnClose = Smart.CHILD<Button>("btn_close");
        m_txtBtnBack = Smart.CHILD<Text>("btn_back/txt_back");
        m_btnArrowLeft = Smart.CHILD<Button>("btn_arrow_left");
        m_btnArrowRight = Smart.CHILD<Button>("btn_arrow_right");
        m_txtCurSelHardTypeTitle = Smart.CHILD<Text>("txt_curselect_title");
        m_txtCurSelHardType = Smart.CHILD<Text>("txt_curselect_title/txt_curselect");
        m_scrollRectGroup = Smart.CHILD<ScrollRect>("obj_hardtype/scrollrect_group");
        m_trScrollRectList = Smart.CHILD<Transform>("obj_hardtype/scrollrect_group/obj_list");
        m_btnAutoPlay = Smart.CHILD<Button>("btn_auto");
        m_goAutoBattleNum = Smart.CHILD("AutoBattleNum").gameObject;
        // Collects up to four reward slots, skips any that are missing, and hides them until a
        // difficulty is selected.
        for (int i = 1; i <= 4; i++)
        {
            DynamicSlot reward = Smart.CHILD<DynamicSlot>("Obj_CostInfo/Obj_Drop/Slot_Reward_" + i);
            if (reward != null)
            {
                rewardList.Add(reward);
                reward.gameObject.SetActive(false);
            }
        }
        textCostGogi = Smart.CHILD<Text>("Obj_CostInfo/Obj_Cost/Text_GogiNum");

        Smart.OUT();

        // The list is built first, so m_nCurDiff is already set when CheckAutoPlay may call
        // OnClickBtnBack.
        SetHardTypeData(Info.m_nCurSelectedType);

        InitData();
        CheckAutoPlay();
    }

    void InitData()
    {
        m_txtTitle.text = STR.Get("UI21383");
        m_txtCurSelHardTypeTitle.text = STR.Get("UI21451");
        InitEvent();
    }

    /// <summary>
    /// Listeners are added without removing earlier ones, so this should run only once, as it does
    /// from Awake through InitData.
    /// </summary>
    void InitEvent()
    {
        m_btnBack.onClick.AddListener(() =>
        {
            OnClickBtnBack();
        });
        m_btnClose.onClick.AddListener(() =>
        {
            OnClickBtnClose();
        });
        m_btnArrowLeft.onClick.AddListener(() =>
        {
            OnClickBtnArrowLeft();
        });
        m_btnArrowRight.onClick.AddListener(() =>
        {
            OnClickBtnArrowRight();
        });
        m_btnAutoPlay.onClick.AddListener(() =>
        {
         
            OpenAutoPage();
        });
    }

    /// <summary>
    /// 设置当前选择的难度文本
    /// </summary>
    public void SetHardTypeData(int lbyType)
    {
        m_nabyType = lbyType;
        m_txtCurSelHardType.text = STR.Get(string.Empty);
        SetHardTypeList(m_nabyType);
    }

    //检查自动战斗
    private void CheckAutoPlay()
    {
        // When the auto-play count is zero or more, the counter display is refreshed and a battle
        // starts at once with the preselected difficulty.
        if (Info.jAccountInfo.m_autoPlayedCount >= 0)
        {
            if (AutoBattleNum.obj != null)
            {
                AutoBattleNum.obj.SetNum();
            }
            OnClickBtnBack();
        }
    }
    #region func

    void OnClickBtnBack()
    {
        // Resolves the dungeon for the current type and m_nCurDiff and returns silently if none
        // exists. If the dungeon's gogi cost exceeds the account's gogi, it shows UI24191 and
        // stops.
        int dunGeonId = ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, m_nCurDiff);
        Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunGeonId);
        if (dunConfig == null)
        {
            return;
        }
        int costCoin = dunConfig.Gogi;
        //체력이 부족한 경우
        if (costCoin > Info.jAccountInfo.m_sGogi)
        {
            PageMgr.AddSystemMessage("UI24191");
            return;
        }
        // Logs newCurSeletDiff before it is reassigned below, so the logged value is the previous
        // selection.
        GameDebug.Log("11 Labyrinth >>>>>>>> nCurSelLabytype <color=#ffff00>" + ConfigMgrHelper.nCurSelLabytype + "</color>" +
            "  newCurSeletDiff <color=#ffff00>" + ConfigMgrHelper.newCurSeletDiff + "</color>"
            );

        // The chosen difficulty and type are stored and saved to client labyrinth data before the
        // labyrinth page is asked to start the battle.
        ConfigMgrHelper.newCurSeletDiff = m_nCurDiff;
        ConfigMgrHelper.newLastLabType = ConfigMgrHelper.nCurSelLabytype;

        ConfigMgrHelper.UpdateClientLabyrinthData(ConfigMgrHelper.nCurSelLabytype, m_nCurDiff);
        if (PageLabyrinthOfNew.obj != null)
        {
            PageLabyrinthOfNew.obj.OnClickBtnStartBattle();
        }
    }

    void OnClickBtnClose()
    {
        ExcuteCommand("close_page");
    }

    void OnClickBtnArrowLeft()
    {
        // Each arrow shifts the scroll by 0.3 of the normalized range; OnListMove clamps the
        // result.
        OnListMove(-0.3f);
    }

    void OnClickBtnArrowRight()
    {
        OnListMove(0.3f);
    }

    //滚动列表信息的初始化，通过类型获取数据
    public void SetHardTypeList(int lbyType)
    {
        // Children are gathered into a list first, then destroyed, so index-based traversal of the
        // parent is not affected by the removal.
        List<GameObject> removeList = new List<GameObject>();

        for (int i = 0; i < m_trScrollRectList.childCount; i++)
        {
            if (m_trScrollRectList.GetChild(i) != null)
                removeList.Add(m_trScrollRectList.GetChild(i).gameObject);
        }

        int removeCount = removeList.Count;

        for (int i = 0; i < removeCount; i++)
        {
            GameObject.Destroy(removeList[i]);
        }

        // Cleared so that hardTypeList indices match the freshly created items, which SetHardState
        // relies on.
        hardTypeList.Clear();

        float nextX = 0.0f;
        List<Labyrinth_config> labConfigList = new List<Labyrinth_config>();

        // Configs come from the global selected type, not from the lbyType argument.
        labConfigList = ConfigMgrHelper.GetAllLabyrithByType(ConfigMgrHelper.nCurSelLabytype);

        int count = labConfigList.Count;

        bool isHadPassed = ConfigMgrHelper.GetLabyIsPassedByType(lbyType);
        bool isInProgress = ConfigMgrHelper.GetLabyIsProgressByType(lbyType);

        //逐一实例化数据生成难度列表
        for (int i = 0; i < count; i++)
        {
            GameObject item = ContainerSys.ContainerMonitor.Instantiate<GameObject>(UIContainer.single.Get("obj_hardtype_item"));
            item.name = "obj_hardtypeitem_" + i;

            RectTransform itemRectTrans = (RectTransform)item.transform;
            itemRectTrans.SetParent(m_trScrollRectList);
            UtilSys.JUtil.InitTransform(itemRectTrans);
            itemRectTrans.anchorMin = new Vector2(0, 1);
            itemRectTrans.anchorMax = new Vector2(0, 1);
            // Items are anchored top-left and spaced by their width plus 9. Example: width 200
            // places them at x = 0, 209, 418.
            itemRectTrans.anchoredPosition = new Vector3((itemRectTrans.rect.width + 9) * i, 0);

            // hardTypeItem update
            HardTypeItem hardItem = itemRectTrans.GetComponent<HardTypeItem>();
            // A per-iteration copy, because the click lambda would otherwise capture the shared
            // for-loop variable and see its final value.
            var index = i;
            Labyrinth_config config = labConfigList[index];
            bool isPass = ConfigMgrHelper.GetIsPassedByTypeAndDiff(config.LbyType, config.LbyDiff);
            bool isInFight = ConfigMgrHelper.GetIsInProgressByTypeAndDiff(config.LbyType, config.LbyDiff);
            hardItem.m_btnHardType.onClick.RemoveAllListeners();
            hardItem.m_btnHardType.onClick.AddListener(() =>
            {
                // Clicks pass isClcik = true, so a manual selection does not move the scroll
                // position.
                OnClickBtnHardType(index, true, isHadPassed, isInProgress);
            });
            hardItem.SetHardTypeInfo(labConfigList[index], isInFight, isPass, isHadPassed || isInProgress);
            hardTypeList.Add(hardItem);
            // After the loop nextX is the right edge of the last item (418 + 200 = 618 in the
            // example above), and it becomes the content width; with no configs it stays 0.
            nextX = itemRectTrans.anchoredPosition.x + itemRectTrans.rect.width;
        }

        ((RectTransform)m_trScrollRectList).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, nextX);

        // 인스턴스 데이터(현재 선택 던젼)
        int curSelDiffIen = -1;
        LabyrinthData curSelClientData = null;
        curSelClientData = ConfigMgrHelper.GetCurSelClientDataByType(ConfigMgrHelper.nCurSelLabytype);
        //取得当前选中的难度（如果有保存则读取保存的）
        if (curSelClientData != null && curSelClientData.CurSelFightDiff > 0)
        {
            curSelDiffIen = curSelClientData.CurSelFightDiff;
        }
        else
        { // 如果没有, 默认1난이도
            curSelDiffIen = 1;
        }

        //최근 승리난이도
        LabyrinthData lastFinishData = ConfigMgrHelper.InitCurSelLabyrinthDataByType(ConfigMgrHelper.nCurSelLabytype);
        //최근 승리 난이도, 최소 1부터 시작
        int fininshDiff = lastFinishData.LastFightDiff >= 1 ? lastFinishData.LastFightDiff : 1;

        OnClickBtnHardType(fininshDiff - 1, false, false, false);
    }

    // difficulty Click Event
    void OnClickBtnHardType(int index, bool isClcik = true, bool pass = false, bool fight = false)
    {
        // index is 0-based and the difficulty is index + 1. Missing client data or config shows a
        // system message and returns before m_nCurDiff or any widget changes.
        int curSelDiff = -1;
        LabyrinthData curSelClientData = null;
        curSelClientData = ConfigMgrHelper.GetCurSelClientDataByType(ConfigMgrHelper.nCurSelLabytype);

        if (curSelClientData == null)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21674"));
            return;
        }

        Labyrinth_config labConfig = ConfigMgrHelper.GetLabyrinthConfig(ConfigMgrHelper.nCurSelLabytype, index + 1);
        if (labConfig == null)
        {
            PageMgr.AddSystemMessage(STR.Get("UI21675"));
            return;
        }

        string prefixNameStr = string.Empty;

        bool isHadPassCurDiff = false;
        bool isHadFightCurDiff = false;

        isHadFightCurDiff = fight;

        int rewardIndex = 0;
        // Rewards holds entries separated by '_', each written as type|id|value. Example:
        // "1|100|5_2|200|1" fills two slots and hides the rest. Entries with fewer than three
        // fields give a default JRewardInfo, entries beyond the slot count are ignored, and
        // non-numeric fields make Parse throw.
        string[] rewards = labConfig.Rewards.Split('_');
        foreach (var reward in rewardList)
        {
            bool active = rewardIndex < rewards.Length;
            if (active)
            {
                //保存数据
                string[] rewardSingle = rewards[rewardIndex].Split('|');

                JRewardInfo rewardInfo = new JRewardInfo();
                if (rewardSingle.Length > 2)
                {
                    rewardInfo.m_byRewardType = byte.Parse(rewardSingle[0]);
                    rewardInfo.m_sRewardID = int.Parse(rewardSingle[1]);
                    rewardInfo.m_nRewardValue = int.Parse(rewardSingle[2]);
                }
                reward.SetRewardInfo(rewardInfo);
            }
            reward.gameObject.SetActive(active);
            rewardIndex++;
        }

        int dunGeonId = ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, index + 1);
        Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunGeonId);
        if (dunConfig != null)
        {
            // If no dungeon is found, the cost text keeps its previous value.
            textCostGogi.text = dunConfig.Gogi.ToString();
        }

        // 已选状态
        SetHardState(index);
        int labyrinthDiff = index + 1;
        m_nCurDiff = labyrinthDiff;

        List<Labyrinth_config> labConfigList = new List<Labyrinth_config>();
        labConfigList = ConfigMgrHelper.GetAllLabyrithByType(ConfigMgrHelper.nCurSelLabytype);
        int count = labConfigList.Count;

        int fininshDiff = labyrinthDiff;
        //横向滚动位置调整
        if (!isClcik)
        {
            //横向归0
            m_scrollRectGroup.horizontalNormalizedPosition = 0f;
            // The scroll is reset to 0 and, after 0.1 s, set to difficulty / count. Example:
            // difficulty 3 of 10 gives 0.3, difficulty 10 of 10 gives 1.0, and difficulty 1 stays
            // at 0.
            float normalizedPosition = (fininshDiff == 1 ? 0f : (float) fininshDiff / (float) count);

            PerformAfterSeconds(0.1f, () =>
            {
                m_scrollRectGroup.horizontalNormalizedPosition = normalizedPosition;
            });
        }

        int dunid = ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, index + 1);
        Dungeon_config cDunGeon = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunid);

        string dunName = string.Empty;
        if (cDunGeon != null)
        {
            dunName = cDunGeon.DunName;
        }
        // The dungeon name is wrapped in a color tag; a missing dungeon yields the localized
        // result for an empty key.
        m_txtCurSelHardType.text = "<color='#EFF8A2'>" + STR.Get(dunName) + "</color>";
    }

    /// <summary>
    /// 设置难度的状态
    /// </summary>
    /// <param name="index">Index.</param>
    void SetHardState(int index)
    {
        // Exactly the tile at index is marked selected; an out-of-range index leaves every tile
        // unselected.
        for (int i = 0; i < hardTypeList.Count; i++)
        {
            HardTypeItem hardTypeItem = hardTypeList[i];
            if (hardTypeItem != null)
            {
                hardTypeItem.SetSelectedState(index == i);
            }
        }
    }
    #endregion

    /// <summary>
    /// 滚动
    /// </summary>
    /// <param name="movement">Movement.</param>
    protected void OnListMove(float movement)
    {
        // Keeps the position within [0, 1]. Example: 0.8 + 0.3 gives 1.0, and 0.1 − 0.3 gives 0.
        float k = this.m_scrollRectGroup.horizontalNormalizedPosition;
        k = Mathf.Min(k + movement, 1.0f);
        k = Mathf.Max(k, 0.0f);
        m_scrollRectGroup.horizontalNormalizedPosition = k;
    }

    /// <summary>
    /// 打开自动战斗界面
    /// </summary>
    public void OpenAutoPage()
    {
        // Runs the same dungeon and gogi checks as OnClickBtnBack, then allows auto play only when
        // the current difficulty counts as 3 stars under the same rule HardTypeItem uses.
        int dunGeonId = ConfigMgrHelper.GetDunIdByLabyrithTypeAndDiff(ConfigMgrHelper.nCurSelLabytype, m_nCurDiff);
        Dungeon_config dunConfig = ConfigMgr.getInstance().getByEntry<Dungeon_config>(dunGeonId);
        if (dunConfig == null)
        {
            return;
        }
        int costCoin = dunConfig.Gogi;

        //체력이 부족한 경우
        if (costCoin > Info.jAccountInfo.m_sGogi)
        {
            PageMgr.AddSystemMessage("UI24191");
            return;
        }

        Labyrinth_config labConfig = ConfigMgrHelper.GetLabyrithConfigById(ConfigMgrHelper.nCurSelLabytype, m_nCurDiff);
        //enable check
        LabyrinthData lastFinishData = ConfigMgrHelper.InitCurSelLabyrinthDataByType(ConfigMgrHelper.nCurSelLabytype);
        int currentStarNum = 0;
        if (lastFinishData.maxStar < 3)
        {
            currentStarNum = labConfig.LbyDiff < lastFinishData.maxDiff ? 3 : lastFinishData.maxStar;
        }
        else
        {
            currentStarNum = labConfig.LbyDiff < lastFinishData.maxDiff + 1 ? 3 : 0;
        }
        // Example: with maxStar 3 and maxDiff 4, difficulty 4 is allowed and difficulty 5 is
        // refused. With maxStar 2 and maxDiff 4, difficulty 3 is allowed and difficulty 4 is
        // refused.
        if (currentStarNum < 3)
        {
            PageMgr.AddSystemMessage("UI24195");
            return;
        }

        //打开
        PageAutoPlay pageAuto = (PageAutoPlay)PageMgr.Add("PopupAutoPlay");
        // The popup is told this is not a dungeon run and how much gogi each run costs.
        if (pageAuto != null)
        {
            pageAuto.isDun = false;
            pageAuto.m_useGogi = dunConfig.Gogi;
        }
    }

    //自动战斗更新
    public void OpenAutoPlayed(int dunPlayOneTime)
    {
        // Uses up one auto-play run, refreshes the counter and starts the next battle with the
        // current difficulty.
        Info.jAccountInfo.m_autoPlayedCount = Info.jAccountInfo.m_autoPlayedCount - 1;
        if (AutoBattleNum.obj != null)
        {
            AutoBattleNum.obj.SetNum();
        }
        OnClickBtnBack();
    }
    void OnEnable()
    {
        obj = this;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
        {
            obj = null;
        }
    }
}
