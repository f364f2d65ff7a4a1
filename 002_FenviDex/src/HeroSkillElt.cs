/*
 * Shows one hero skill slot: its icon, level badge, lock state and unlock text, and reports
 * selection to PageUnitInfo.obj. RefreshInfo fills the slot for the current hero and treats a
 * negative unit UID as preview. DisplayPreviewInfo fills it for a preview and rewires the button
 * to open a detail tip instead of selecting. Awake caches child objects by fixed names, so those
 * children must exist before either fill method runs. Any level-up effect added under effpoint is
 * removed when the slot is disabled.
 */
using System;
using FastBuf;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class HeroSkillElt : MonoBehaviour
{
    [HideInInspector]
    public Image _imgSkillIcon;

    private Text _textSkillLv;
    private GameObject _objSelected;
    private GameObject _objSkillLv;
    private Button _btnElt;

    private RectTransform _rtEffPoint;
    
    private int _heroLv = 0; // 显示的统帅等级

    private bool _isUnLock = false;
    private bool _isSelected = false;

    private short _skillId = -1;
    private short _skillLv = -1;
    private int _needGold = -1; //做研究所需要的费用（下一级信息解锁）

    // 技能名称
    private string _skillName;
    private int _skillIndex;
    private Text _textOpenLv;

    public int HeroSkillIndex
    {
        get { return _skillIndex; }
    }

    public short HeroSkillConfgId
    {
        get { return _skillId; }
    }

    public short HeroSkillLv
    {
        get { return _skillLv; }
    }

    public bool HeroSkillIsUnLock
    {
        get { return _isUnLock; }
    }

    public string HeroSkillName
    {
        get { return _skillName; }
    }

    public void OnSelected(bool isSelected)
    {
        // Only a change of state updates the highlight and notifies the page, so clicking an
        // already selected slot does nothing.
        if (_isSelected == isSelected)
        {
            return;
        }
        this._objSelected.SetActive(isSelected);
        this._isSelected = isSelected;
        
        if (PageUnitInfo.obj != null)
        {
            PageUnitInfo.obj.HeroSkillSelected(_skillIndex);
        }
    }
    //预览下显示技能详细数据
    public void ShowPreviewSkillDetail()
    {
        if (PageUnitInfo.obj != null)
        {
            PageUnitInfo.obj.ShowPreviewSkillDetailTip(true, _skillId);
        }
    }

    public void RefreshInfo(short sSkillID, byte bySkillLv, int nSkillIdx, int totalSkillCnt,bool showEffect = false)
    {
        UnitSkill_config conf = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(sSkillID);
        if (conf == null)
        {
            return;
        }
        var heroInfo = PageUnitInfo.obj.CurrentHeroInfo;
        bool isPreview = (heroInfo.m_nUnitUID < 0);
        _heroLv = ConfigMgrHelper.GetUnitLv((int)heroInfo.m_nUnitExp);
        _skillId = sSkillID;
        _skillLv = bySkillLv;
        _skillIndex = nSkillIdx; 
        // Skills at index totalSkillCnt or above are locked, as is every skill in preview; with 2
        // skills, indexes 0 and 1 unlock and index 2 stays locked.
        _isUnLock = !(nSkillIdx >= totalSkillCnt || isPreview);
        ContainerSys.TexContainer.single.SetSprite(conf.Icon, _imgSkillIcon);
        // Only locked, non-preview icons get the grey material, and a new one is created on each
        // refresh.
        _imgSkillIcon.material = isPreview || _isUnLock ? null : new Material(Bundle.single.UiGreyShader);
        _textSkillLv.text = _skillLv.ToString();
        // Preview already forces _isUnLock to false, so the badge shows exactly when the skill is
        // unlocked.
        _objSkillLv.SetActive(! (isPreview || !_isUnLock));
        _objSelected.SetActive(_isSelected);
        byte nextSkillLv = (byte)(bySkillLv + 1);
        // Fills _needGold by reference with the cost data for the next skill level.
        ConfigMgrHelper.GetSkillLevelUpInfo(nextSkillLv, nSkillIdx, ref _needGold);
        _skillName = STR.Get(conf.Name);

        if (showEffect)
        {
            Any3D.AddGUIEffect(this.transform.FindChild("effpoint"), "LvUpSkill", "LvUp");
        }

        //未解锁处理
        bool isShowLv = true;
        if (PageUnitInfo.obj != null)
        {
            // A UID of 0 is neither preview nor counted here, so its locked skills hide the unlock
            // text too.
            isShowLv = PageUnitInfo.obj.CurrentHeroInfo.m_nUnitUID > 0; // 预览时不显示开启olv
        }
        _textOpenLv.gameObject.SetActive(!_isUnLock && isShowLv);
        if (!_isUnLock)
        {
            _textOpenLv.text = ConfigMgrHelper.GetUnitSkillOpenDesc(nSkillIdx);
        }
    }

    public void DisplayPreviewInfo(short sSkillID, int nSkillIdx, int totalSkillCnt)
    {
        UnitSkill_config conf = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(sSkillID);
        if (conf == null)
        {
            return;
        }
        const bool isPreview = true;
        _skillId = sSkillID;
        _skillLv = 1;
        _skillIndex = nSkillIdx; 
        // With isPreview fixed true, _isUnLock is always false and the icon is never greyed.
        _isUnLock = !(nSkillIdx >= totalSkillCnt || isPreview);
        ContainerSys.TexContainer.single.SetSprite(conf.Icon, _imgSkillIcon);
        _imgSkillIcon.material = isPreview || _isUnLock ? null : new Material(Bundle.single.UiGreyShader);

        // Clearing listeners also drops the selection handler added in Awake, so afterwards the
        // button only opens the detail tip.
        _btnElt.onClick.RemoveAllListeners();
        _btnElt.onClick.AddListener(()=>
        {
            this.ShowPreviewSkillDetail();
        });
    }
    void Awake()
    {
        _btnElt = this.transform.GetComponent<Button>();
        if (_btnElt != null)
        {
            _btnElt.onClick.AddListener(() =>
            {
                this.OnSelected(true);
            });
        }

        this._imgSkillIcon = this.transform.FindChild("Img_HeroSkill").GetComponent<Image>();
        this._textSkillLv = this.transform.FindChild("Img_Lv/Text_Lv").GetComponent<Text>();

        this._objSkillLv = this.transform.FindChild("Img_Lv").gameObject;
        this._objSelected = this.transform.FindChild("Img_Selected").gameObject;

        _rtEffPoint = this.transform.FindChild("effpoint").GetComponent<RectTransform>();
        _textOpenLv = this.transform.FindChild("Text_OpenLv").GetComponent<Text>();
    }
    void Start () {
	
	}
	
	void Update () {
    }

    void OnDisable()
    {
        // Removes the effect component and its spawned child so a later re-enable starts without a
        // leftover level-up effect.
        GUIEffect ef = _rtEffPoint.GetComponent<GUIEffect>();
        if (ef != null)
        {
            Destroy(ef);
        }

        Transform trEf = _rtEffPoint.FindChild("GUIEff");
        if (trEf != null)
            DestroyObject(trEf.gameObject);
    }

}
