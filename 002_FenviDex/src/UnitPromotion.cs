/*
 * Shows the selected unit's current grade beside a preview of the next grade, with the piece
 * gauge, the gold price and the four stat rows, and sends the promotion request. Awake caches the
 * child widgets, wires the two buttons and refreshes; OnEnable registers the static obj and
 * refreshes again. RefreshPromotion clears errorMsg, then the gold check and then SetGroup's piece
 * check may each set it, so the piece message wins. SendMsg shows errorMsg instead of sending when
 * it is set, and records the unit's experience first. OnPromotionSuccess compares that saved
 * experience with the current one to choose its message.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.Linq;
using System.Security.Cryptography;
using JDict;
using JClass;

using UnityEngine.UI;
using UtilSys;

using FastBuf;
using FenviDex;
using ContainerSys;
using EffectSys;
public class UnitPromotion : PageTiny{
    
    public Image QualityFrame;
    private DynamicSlot _dynamicSlotPre;
    private DynamicSlot _dynamicSlotNext;
    private GameObject _arrow;
    /// <summary>
    /// Full width of the gauge image, read lazily in SetGroup while it is still zero or less.
    /// </summary>
    private float gauge_max_size;
    private Image gauge;
    private Text textInfo;
    private Button buttonDo;
    private Button buttonGain;
    private Image imgLight;
    private Text textMoney;
    private GameObject Price;
    /// <summary>
    /// Empty means the promotion may be sent; otherwise SendMsg shows this text and sends nothing.
    /// </summary>
    private string errorMsg;
    private GameObject MAXlevel;
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy only while it still points to this instance, so
    /// destroying an older instance keeps a newer one registered.
    /// </summary>
    public static UnitPromotion obj;
    /// <summary>
    /// Width of the ImageTop rect, cached in Awake; at max grade the current slot moves to half of
    /// it.
    /// </summary>
    private float imgTopWidth;
    /// <summary>
    /// Experience of the unit captured in SendMsg just before the request, compared in
    /// OnPromotionSuccess.
    /// </summary>
    private int unitLastExp;
	// Use this for initialization
	void Start () {
	}
    protected void OnEnable()
    {
        obj = this;
        RefreshPromotion();       
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (obj == this)
            obj = null;
    }
    
	// Update is called once per frame
	void Update () {
	}
    public void RefreshPromotion()
    {
        // A negative UID means no unit is selected, and the panel keeps whatever it showed before.
        if (Info.curSelViewUnitUID<0)
        {
            return;
        }
        errorMsg = string.Empty;
        _dynamicSlotPre.SetUnitUID(Info.curSelViewUnitUID);    
        // Without a config for the current grade the method stops before touching the buttons,
        // slots or stat rows.
        UnitGrade_config gradeInfotemp = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(Info.GetUnitInfo(Info.curSelViewUnitUID).m_byUnitGrade);
        if (gradeInfotemp == null)
            return;
        // The Clone result serves as the next-grade preview; only its grade is changed below.
        JClass.JUnitInfo nextUnitInfo = Info.GetUnitInfo(Info.curSelViewUnitUID).Clone();
        // Grade 5 is treated as the cap. The next slot, arrow, price and button are hidden,
        // MAXlevel is shown, and the current slot is centred at half the top width, e.g. 600 gives
        // x = 300.
        if(nextUnitInfo.m_byUnitGrade >= 5)
        {
            nextUnitInfo.m_byUnitGrade = nextUnitInfo.m_byUnitGrade;
            buttonDo.enabled = false;
            buttonDo.GetComponent<Image>().material = new Material(Bundle.single.UiGreyShader);
            Price.SetActive(false);
            Price.SetActive(false);
            MAXlevel.SetActive(true);
            buttonDo.gameObject.SetActive(false);
            RectTransform tmpTransform = _dynamicSlotPre.gameObject.transform as RectTransform;
            tmpTransform.anchoredPosition =new Vector2(imgTopWidth / 2, tmpTransform.anchoredPosition.y);
            _dynamicSlotNext.gameObject.SetActive(false);
            _arrow.gameObject.SetActive(false);
        }
        else
        {
            // Below the cap, the two-slot layout is restored with the current slot at x = 90 and
            // the button enabled with its normal material.
            RectTransform tmpTransform = _dynamicSlotPre.gameObject.transform as RectTransform;
            tmpTransform.anchoredPosition = new Vector2(90, tmpTransform.anchoredPosition.y);
            _arrow.gameObject.SetActive(true);
            _dynamicSlotNext.gameObject.SetActive(true);
            MAXlevel.SetActive(false);
            buttonDo.gameObject.SetActive(true);
            buttonDo.enabled = true;
            // The preview grade is one higher, e.g. 3 becomes 4, and the gold price comes from
            // that next grade's config.
            nextUnitInfo.m_byUnitGrade = (byte)(nextUnitInfo.m_byUnitGrade + 1);
            buttonDo.GetComponent<Image>().material = null;
            UnitGrade_config next_gradeInfotemp = ConfigMgr.getInstance().getByEntry<UnitGrade_config>(nextUnitInfo.m_byUnitGrade);
            if (next_gradeInfotemp != null)
            {
                // Too little gold sets the message, but the price stays visible.
                if (Info.jAccountInfo.m_nGold < next_gradeInfotemp.ReqGold)
                {
                    errorMsg =STR.Get("UI21454");
                }
                textMoney.text = next_gradeInfotemp.ReqGold.ToString();
                Price.SetActive(true);
            }
        }
        
        // Only the first static_var_config entry is used.
        static_var_config static_Varinfotemp = ConfigMgr.getInstance().getList<static_var_config>()[0] as static_var_config;
        foreach (var nd1 in Info.jAccountInfo.m_dictComsumeItem)
        {
            ConsumeItem_config cfgtemp = ConfigMgr.getInstance().getByEntry<ConsumeItem_config>(nd1.Value.m_sConsumeItemID);
            if (cfgtemp == null)
                continue;
            if(nd1.Value.m_sConsumeItemID == static_Varinfotemp.HeroSoulId)
            {
            }
        }
        Unit_config unitCfg = ConfigMgr.getInstance().getByEntry<Unit_config>(nextUnitInfo.m_sUnitID);
        _dynamicSlotNext.SetUnitInfo(nextUnitInfo);


        // Runs after the gold check so its piece message takes priority; isMax here means the
        // current grade reached 5.
        SetGroup(Info.GetUnitInfo(Info.curSelViewUnitUID).m_byUnitGrade >= 5);
        // Rows 1 to 4 map to BaseStatType values 1 to 4 and are found by the path suffix
        // "Atrribute" + i.
        for (int i=1;i<5;i++)
        {
            Text AttributeName = base.transform.FindChild("ImageBotttom/Attrributes/Atrribute" + i + "/TextAtrribute").GetComponent<Text>();
            Text AttributeNameNumber = base.transform.FindChild("ImageBotttom/Attrributes/Atrribute" + i + "/TextNumber").GetComponent<Text>();
            Text AttributeAdd = base.transform.FindChild("ImageBotttom/Attrributes/Atrribute" + i + "/TextAdd").GetComponent<Text>();
            BaseStatType bs = (BaseStatType)i;
            JClass.JUnitInfo unitInfoNow = Info.GetUnitInfo(Info.curSelViewUnitUID);
            AttributeName.text=Info.GetBaseStatName((BaseStatType)i) + STR.Get("UI0112");
            float baseAttribute = ConfigMgrHelper.GetUnitGrowthStat(unitInfoNow, bs);
            
                AttributeNameNumber.text = baseAttribute.ToString() ;
            
            float nextBaseAttribute = ConfigMgrHelper.GetUnitGrowthStat(nextUnitInfo, bs);
            // Rounds up to two decimals, e.g. 12.341 becomes CeilToInt(1234.1) = 1235, shown as
            // 12.35.
            AttributeNameNumber.text = (Mathf.CeilToInt(baseAttribute * 100)/100f).ToString();
            // The increase is taken from the two values rounded up to hundredths. For example,
            // next 13.002 gives 1301 and current 12.341 gives 1235, so 66 / 100 shows as 0.66.
            AttributeAdd.text = STR.Get("UI21965",((Mathf.CeilToInt(nextBaseAttribute *100) - Mathf.CeilToInt(baseAttribute*100))/100f).ToString());
            // At the cap there is no next grade, so the increase text is hidden.
            if(unitInfoNow.m_byUnitGrade>=5)
            {
                AttributeAdd.gameObject.SetActive(false);
            }
            else
            {
                AttributeAdd.gameObject.SetActive(true);
            }
        }
        AlarmIcon.CheckAlarms();                
    }

    /// <summary>
    /// Starts from a default message. If the level derived from the saved experience and the level
    /// from the current experience have different SkillCnt, it names the skill at index SkillCnt -
    /// 1, e.g. 2 to 3 reads SKills[2]. The index is checked against the list length first. It then
    /// saves the current experience so the next success compares against this state, and plays an
    /// effect on the next slot.
    /// </summary>
    public void OnPromotionSuccess()
    {
        string cntInfo = STR.Get("UI21655");
        JClass.JUnitInfo info = Info.GetUnitInfo(Info.curSelViewUnitUID);
        if (info != null)
        {
            UnitLevel_config oldLvlCFG = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(ConfigMgrHelper.GetUnitLv(unitLastExp));
            UnitLevel_config newLvlCFG = ConfigMgr.getInstance().getByEntry<UnitLevel_config>(ConfigMgrHelper.GetUnitLv((int)info.m_nUnitExp));

            if (oldLvlCFG != null && newLvlCFG != null && oldLvlCFG.SkillCnt != newLvlCFG.SkillCnt)
            {
                List<int> SKills = ConfigMgrHelper.GetUnitSKill(ConfigMgr.getInstance().getByEntry<Unit_config>(info.m_sUnitID));
                int skillIndex = newLvlCFG.SkillCnt - 1;
                if (skillIndex < SKills.Count)
                {
                    UnitSkill_config sklCFG = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(SKills[skillIndex]);
                    if (sklCFG != null)
                    {
                        cntInfo = STR.Get("UI24061", STR.Get(sklCFG.Name));
                    }
                }
            }

            unitLastExp = (int)info.m_nUnitExp;
        }

		PageMgr.AddSystemMessage(cntInfo, string.Empty, string.Empty, string.Empty);
         _dynamicSlotNext.AddEffect("RewardIcon", "Reward",false,1); 
    }

    /// <summary>
    /// Returns when the counts match; otherwise it reads skilllist[nextSkillCunt - 1], which needs
    /// nextSkillCunt between 1 and the list length.
    /// </summary>
    private void RefreshSkillIcon(int origonSkillCunt,int nextSkillCunt)
    {
        if (origonSkillCunt == nextSkillCunt)
            return;
        Unit_config _unit_Config = ConfigMgr.getInstance().getByEntry<Unit_config>(Info.GetUnitInfo(Info.curSelViewUnitUID).m_sUnitID);
        List<int> skilllist = ConfigMgrHelper.GetUnitSKill(_unit_Config);

        UnitSkill_config skillConfig = ConfigMgr.getInstance().getByEntry<UnitSkill_config>(skilllist[nextSkillCunt - 1]);
    }

    /// <summary>
    /// Child paths must match the page's hierarchy, since FindChild results are used without null
    /// checks. The top width is read once here.
    /// </summary>
    protected override void Awake()
    {
        _dynamicSlotPre = base.transform.FindChild("ImageTop/DynamicSlotPre").GetComponent<DynamicSlot>();
        _dynamicSlotNext = base.transform.FindChild("ImageTop/DynamicSlotNext").GetComponent<DynamicSlot>();
        _arrow = base.transform.FindChild("ImageTop/ImageArrow").gameObject;
        imgTopWidth = base.transform.FindChild("ImageTop").GetComponent<RectTransform>().rect.width;
        gauge = base.transform.FindChild("ImageTop/GaugeGroup/GaugeGroup/FrameGauge/Gauge").GetComponent<Image>();
        textInfo = base.transform.FindChild("ImageTop/GaugeGroup/GaugeGroup/FrameGauge/TxtGauge").GetComponent<Text>();
        buttonDo = base.transform.FindChild("ImgBom/ButtonDo").GetComponent<Button>();
        textMoney=base.transform.FindChild("ImgBom/Price/Text").GetComponent<Text>();
        Price = base.transform.FindChild("ImgBom/Price").gameObject;
        buttonGain = base.transform.FindChild("ImageTop/GaugeGroup/BtnGain").GetComponent<Button>();
        imgLight = base.transform.FindChild("ImageTop/GaugeGroup/GaugeGroup/Light").GetComponent<Image>();
        MAXlevel = base.transform.FindChild("ImgBom/MAXlevel").gameObject;
        buttonDo.onClick.AddListener(() => 
        {
            SendMsg();            
        });
        buttonGain.onClick.AddListener(() => 
        { 
            PopGainPage();
        });
        RefreshPromotion();
    }

    /// <summary>
    /// Runs on the promotion button. A pending error message is shown in place of the request.
    /// </summary>
    private void SendMsg()
    {
        if (errorMsg!= string.Empty)
        {
            PageMgr.AddSystemMessage(errorMsg, string.Empty, string.Empty, string.Empty);
            return;
        }
        JClass.JUnitInfo unitInfo = Info.GetUnitInfo(Info.curSelViewUnitUID);
        // Saved before the request so OnPromotionSuccess can tell whether the level's skill count
        // changed.
        unitLastExp = (int)unitInfo.m_nUnitExp;
        JNetClient.Obj.UnitPromotion_REQ(unitInfo.m_sUnitID);
    }

    private void SendSoulExchange()
    {
        JClass.JUnitInfo unitInfo = Info.GetUnitInfo(Info.curSelViewUnitUID);
        JNetClient.Obj.UnitSoulExchange_REQ(unitInfo.m_sUnitID, 1);
    }

    /// <summary>
    /// Sets gain type 0 and this unit's ID on Info before adding the PopupGainPlace page.
    /// </summary>
    private void PopGainPage()
    {
        JClass.JUnitInfo unitInfo = Info.GetUnitInfo(Info.curSelViewUnitUID);
        Info.curSelGainType = 0;
        Info.curSelGainID = unitInfo.m_sUnitID;
        PageMgr.Add("PopupGainPlace");

    }

    /// <summary>
    /// Fills the piece gauge from owned pieces against the requirement for the current grade. isMax
    /// changes only the label.
    /// </summary>
    private void SetGroup(bool isMax)
    {     
        // The width is read on the first call that finds it unset, then reused as the full length.
        if (gauge_max_size <= 0)
            gauge_max_size = gauge.rectTransform.rect.width;

        JClass.JUnitInfo unitInfo = Info.GetUnitInfo(Info.curSelViewUnitUID);
        Unit_config unitCFG = ConfigMgrHelper.GetUnitOrMonsterInfo(unitInfo.m_sUnitID);
        int curAmount = Info.jAccountInfo.GetAmount(EMoneyType.eUnitPiece, unitCFG.UnitID);
        int maxAmount = Info.GetUnitPieceCount_Max((byte)unitInfo.m_byUnitGrade);

        // A zero requirement is treated as 1 to avoid dividing by zero, and the ratio is clamped
        // to 0..1. For example, 30 of 50 gives 0.6, so the gauge is 60% wide and the message is
        // set; 60 of 50 gives 1 and lights imgLight.
        maxAmount = maxAmount == 0 ? 1 : maxAmount;
        float percent = Mathf.Max(0, (float)curAmount / (float)maxAmount);
        percent = percent > 1 ? 1 : percent;          
        imgLight.gameObject.SetActive(percent >= 1);
        // This overwrites a gold message set earlier in RefreshPromotion.
        if (percent < 1)
            errorMsg = STR.Get("UI21453");
        string textShow = string.Empty;
        // At the cap only the owned count is shown, e.g. "30" instead of "30/50".
        if (isMax)
        {
            textShow = curAmount.ToString();
        }
        else
        {
            textShow = curAmount + "/" + maxAmount;
        }
        gauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, percent * gauge_max_size);
        textInfo.text = textShow;
    }
}
