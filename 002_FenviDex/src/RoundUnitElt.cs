/*
 * A clickable unit entry in a list. Awake caches its child widgets and wires the button to
 * OnSelected(true). SetUnitInfo fills the entry from a unit record and its config, and OnSelected
 * passes a selection on to the unit info page and the equipment page when they exist.
 */
using UnityEngine;
using UnityEngine.UI;

using JClass;
using Proto;

public class RoundUnitElt : MonoBehaviour
{
    public JUnitInfo   UnitInfo;
    public int   ListIndex;

    private UUISpriteSelector       m_plateSp           = null;
    
    private UUISpriteSelector       m_teamLocationSp    = null;
    private Image                   m_imgIconR          = null;
    private AlarmIcon m_alarmIcon;
    private AlarmIcon m_alarmIconEx;

    private bool                _isSelected;                            //选中状态

    public void SetUnitInfo(JUnitInfo unitInfo, int nIndex)
    {
        // The icon is hidden first, so a null unit or a missing config leaves it hidden. A null
        // unit also keeps the previous UnitInfo, and a missing config updates UnitInfo but not
        // ListIndex.
        m_imgIconR.gameObject.SetActive(false);

        if (unitInfo == null)
            return;

        UnitInfo = unitInfo;

        FastBuf.Unit_config cfg = ConfigMgr.getInstance().getByEntry<FastBuf.Unit_config>(unitInfo.m_sUnitID);
        if (cfg == null)
            return;

        ListIndex = nIndex;

        // The plate sprite is picked by rarity.
        m_plateSp.SetIndex(cfg.Rare);
        m_imgIconR.gameObject.SetActive(true);
        ContainerSys.TexContainer.single.SetSprite(cfg.Icon + "_R", m_imgIconR);
        
        m_teamLocationSp.gameObject.SetActive(false);
        int teamInLocation = ConfigMgrHelper.HeroInFightTeamIndex(unitInfo.m_nUnitUID);
        // The team marker is shown only for team indexes 0 to 2 and stays hidden otherwise.
        if (teamInLocation >= 0 && teamInLocation < 3)
        {
            m_teamLocationSp.gameObject.SetActive(true);
            m_teamLocationSp.SetIndex(teamInLocation);
        }

        // Both alarm icons are keyed by unit ID.
        m_alarmIcon.param = unitInfo.m_sUnitID;
        m_alarmIconEx.param = unitInfo.m_sUnitID;
    }

    public void OnSelected(bool isSelected, bool isRefHeroTab = true, bool isRefData = false)
    {
        _isSelected = isSelected;
        _Resize();

        // The page is told only about a selection, never a deselection, and only when isRefHeroTab
        // is set.
        if (PageUnitInfo.obj != null && isSelected && isRefHeroTab)
        {
            PageUnitInfo.obj.HeroTabSelected(UnitInfo, ListIndex, isRefData);
            PageUnitInfo.obj.HighLightHeroElt(GetComponent<RectTransform>());
        }

        //装备界面武将点击赋值到CommonFun
        if (PageEquipment.Instance != null && isSelected)
        {
            // Clears the drag state and makes this unit the current drag target.
            CommonFun.curDragHeroName = "";
            CommonFun.curPointEnterHeroName = "";
            CommonFun.isDraggingTeamHero = false;
            CommonFun.CurDragInfo = this.UnitInfo;
        }
    }

    public void Resize()
    {
    }

    void _Resize()
    {
    }

    # region MonoBehaviour

    void Awake()
    {
        // Needs a UUISpriteSelector and a Button on this object, plus children HeadIconR,
        // TeamLocation, AlarmIcon and AlarmIcon_ex.
        m_plateSp       = GetComponent<UUISpriteSelector>();
        m_imgIconR      = transform.FindChild("HeadIconR").GetComponent<Image>();
        m_teamLocationSp = transform.FindChild("TeamLocation").GetComponent<UUISpriteSelector>();
        m_alarmIcon = transform.FindChild("AlarmIcon").GetComponent<AlarmIcon>();
        m_alarmIconEx = transform.FindChild("AlarmIcon_ex").GetComponent<AlarmIcon>();

        GetComponent<Button>().onClick.AddListener(() =>
        {
            OnSelected(true, true, false);
        });
    }

    void Start()
    {

    }

    void OnDestroy()
    {
    }

    # endregion
}
