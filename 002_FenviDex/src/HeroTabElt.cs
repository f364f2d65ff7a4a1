/*
 * Drives one hero tab in a unit list: Awake caches the child widgets and makes a click call
 * OnSelected(true), SetHeroInfo stores the hero and its index, and RefWidget redraws the tab from
 * the unit's config. OnSelected shifts the tab left when it is selected, redraws it, and can
 * notify PageUnitInfo of the choice. RefWidget writes into the cached widgets, so Awake must have
 * run first.
 */
using UnityEngine;
using JClass;
using ContainerSys;
using UnityEngine.UI;
using FastBuf;

public class HeroTabElt : MonoBehaviour
{

    // 上阵队伍最大成员数
    const int TeamMaxNum = 3;
    /// <summary>
    /// X anchor while selected; SetHeroInfo makes -0.5 the resting X, so selecting moves the tab
    /// 6.8 units left.
    /// </summary>
    const float _offsetPosX = -7.3f;

    Vector2 _orginPos;
    Button _btnElt;
    Image _imgSelected;
    Image _imgUnSelected;
    Image _imgHeroIcon;
    Text _textLv;
    Text _textName;
    /// <summary>
    /// Stays -1 until SetHeroInfo gets a non-null hero.
    /// </summary>
    int _index = -1;
    JUnitInfo _heroInfo;
    bool _isSelected;
    Image _imgExplore;
    Image _imgTeamFlg;

    AlarmIcon _alarmIcon;

    public HeroTabElt()
    {
    }

    public void RefHeroInfo()
    {
        RefWidget();
    }

    public JUnitInfo HeroInfo
    {
        get { return _heroInfo; }
    }

    public int HeroTabIndex
    {
        get { return _index; }
    }

    /// <summary>
    /// With isRefHeroTab false the tab moves and redraws without calling back into the page;
    /// isRefData is only passed on to HeroTabSelected.
    /// </summary>
    public void OnSelected(bool isSelected, bool isRefHeroTab = true, bool isRefData = false)
    {
        // Deselecting restores the X and Y recorded by SetHeroInfo, or (0,0) if it has not been
        // called.
        Vector2 pos = _orginPos;
        if (isSelected)
        {
            pos = new Vector2(_offsetPosX, _orginPos.y);
        }
        GetComponent<RectTransform>().anchoredPosition = pos;
        _isSelected = isSelected;
        RefWidget();
        if (PageUnitInfo.obj != null && isRefHeroTab)
        {
            PageUnitInfo.obj.HeroTabSelected(_heroInfo, _index, isRefData);
        }
    }

    public void SetHeroInfo(JUnitInfo heroInfo, int index)
    {
        // A null hero keeps the previous hero and index, but the position is still recorded and
        // the tab redrawn.
        if (heroInfo != null)
        {
            _heroInfo = heroInfo;
            _index = index;
        }
        // Only X is reset; the current Y is kept so the list's vertical layout holds.
        _orginPos = new Vector2(-0.5f, GetComponent<RectTransform>().anchoredPosition.y);
        RefWidget();
    }

    private void RefWidget()
    {
        if (_heroInfo == null)
            return;

        // 战机配置
        Unit_config unitConfig = ConfigMgr.getInstance().getByEntry<Unit_config>(_heroInfo.m_sUnitID);
        if (unitConfig != null)
        {
            string icon = unitConfig.Icon;
            string selectIconName = icon + "_Tab_" + (_isSelected ? "Select" : "Unselect") + "_Icon";
            TexContainer.single.SetSprite(selectIconName, _imgHeroIcon);
            // A UID of 0 or below greys the icon with a new material on each redraw; a positive
            // UID clears the material.
            _imgHeroIcon.material = _heroInfo.m_nUnitUID > 0 ? null : new Material(Bundle.single.UiGreyShader);
            // shine
            Transform shineTF = _imgHeroIcon.transform.FindChild("Shine");
            if (shineTF != null)
            {
                // The shine child copies the sprite just set, so it follows the selected or
                // unselected icon.
                shineTF.GetComponent<Image>().sprite = _imgHeroIcon.sprite;
            }
            
            // For example, Rare 3 with a positive UID gives "Dynamic_Unit_Unselect_Bg_3";
            // otherwise the grey background is used.
            string unselectBg = _heroInfo.m_nUnitUID > 0 ? "Dynamic_Unit_Unselect_Bg_" + unitConfig.Rare : "Dynamic_Unit_Unselect_Bg_Gry";
            string selectBg = "Dynamic_Unit_Select_Bg_" + unitConfig.Rare;
            TexContainer.single.SetSprite(unselectBg, _imgUnSelected);
            TexContainer.single.SetSprite(selectBg, _imgSelected);
            _imgUnSelected.gameObject.SetActive(!_isSelected);
            _imgSelected.gameObject.SetActive(_isSelected);

            LJHeroRecruitInfo heroInfo = ConfigMgrHelper.GetCanExploreUnit((short)unitConfig.UnitID);
            bool isCanRecruit = heroInfo == null ? false : heroInfo.IsRecruit;
            // The explore marker shows only on an unselected, recruitable tab.
            _imgExplore.gameObject.SetActive(isCanRecruit && !_isSelected);
            _textName.text = STR.Get(unitConfig.Prefixes);
            // A recruitable unit shows its own label first; otherwise a positive UID shows a
            // prefix plus the level derived from its experience, and any other unit shows a fixed
            // string.
            string nameStr = isCanRecruit ? STR.Get("UI24121") : _heroInfo.m_nUnitUID > 0 ? STR.Get("UI0110") + ConfigMgrHelper.GetUnitLv((int)_heroInfo.m_nUnitExp) : STR.Get("UI24315");
            _textLv.text = nameStr;
            int teamIndex = ConfigMgrHelper.HeroInFightTeamIndex(_heroInfo.m_nUnitUID);
            // An index of -1 hides the flag; index 0 shows sprite "Dynamic_Unit_Team_1".
            _imgTeamFlg.gameObject.SetActive(teamIndex != -1 ? true : false);
            if (teamIndex != -1)
            {
                TexContainer.single.SetSprite("Dynamic_Unit_Team_" + (teamIndex + 1), _imgTeamFlg);
            }
            _alarmIcon.param = unitConfig.UnitID;

        }

    }

    void Awake()
    {
        _imgSelected = transform.FindChild("Img_SeletedBg").GetComponent<Image>();
        _imgUnSelected = transform.FindChild("Img_UnSeletedBg").GetComponent<Image>();
        _imgHeroIcon = transform.FindChild("Img_HeroIcon").GetComponent<Image>();
        _textLv = transform.FindChild("Text_Lv").GetComponent<Text>();
        _textName = transform.FindChild("Text_Name").GetComponent<Text>();
        _imgExplore = transform.FindChild("Img_Explore").GetComponent<Image>();
        _btnElt = transform.GetComponent<Button>();
        _imgTeamFlg = transform.FindChild("Img_TeamFlg").GetComponent<Image>();
        if (_btnElt != null)
        {
            // A click selects this tab and notifies the page with the default flags.
            _btnElt.onClick.AddListener(() =>
            {
                OnSelected(true);
            });
        }
        _alarmIcon = transform.FindChild("Img_Alarm").GetComponent<AlarmIcon>();
    }

    void Start()
    {

    }

    void Update()
    {

    }


}
